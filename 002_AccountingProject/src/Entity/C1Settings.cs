/*
 * Carries one C1Settings row as private fields behind get/set properties: local and FTP image
 * paths, a default discount and two version values, with no checks, defaults or path handling.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1Settings; every property is a bare get/set over its field.
    /// </summary>
    public class C1Settings
    {
        int id;
        string productimgpath;
        string customerimgpath;
        /// <summary>
        /// defaultdiscount is held as text, not as a number, so nothing here parses it.
        /// </summary>
        string defaultdiscount;
        string systemversion;
        /// <summary>
        /// systemversion is text and systemversionsirasi an int; they are set separately and
        /// nothing here keeps them consistent.
        /// </summary>
        int systemversionsirasi;
        /// <summary>
        /// The FTP paths are independent of the local paths above; no path is joined, checked or
        /// derived from another here.
        /// </summary>
        string ftpproductimgpath;
        string ftpcustomerimgpath;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string ProductImgPath
        {
            get { return productimgpath; }
            set { productimgpath = value; }
        }

        public string CustomerImgPath
        {
            get { return customerimgpath; }
            set { customerimgpath = value; }
        }

        public string DefaultDiscount
        {
            get { return defaultdiscount; }
            set { defaultdiscount = value; }
        }

        public string SystemVersion
        {
            get { return systemversion; }
            set { systemversion = value; }
        }

        public int SystemVersionSirasi
        {
            get { return systemversionsirasi; }
            set { systemversionsirasi = value; }
        }

        public string FtpProductImgPath
        {
            get { return ftpproductimgpath; }
            set { ftpproductimgpath = value; }
        }

        public string FtpCustomerImgPath
        {
            get { return ftpcustomerimgpath; }
            set { ftpcustomerimgpath = value; }
        }
    }
}
