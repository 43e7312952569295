/*
 * A serializable, user-owned named group of base-model indexes; each new instance gets a fresh ID
 * and an empty index list.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.Models
{
    [Serializable]
    public class CustomFamilyModel
    {
        public Guid ID { get; set; }
        public Guid UserId { get; set; }
        public string Name { get; set; }
        public List<int> BaseModelIndexes { get; set; }
        
        public CustomFamilyModel()
        {
            ID = Guid.NewGuid();
            BaseModelIndexes = new List<int>();
        }
    }
}
