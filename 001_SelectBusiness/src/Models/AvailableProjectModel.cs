/*
 * A saved project's name, last modification time and identifier.
 */
using System;

namespace SelectBusiness.Models
{
    public class AvailableProjectModel
    {
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
        public Guid ProjectID { get; set; }
    }
}
