/*
 * Carries one C1Users row as private fields behind get/set properties: the account's names, Pwd
 * text, record date and five bool flags, with no checks or computation.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1Users; every property is a bare get/set over its field.
    /// </summary>
    public class C1Users
    {
        int id;
        string username;
        /// <summary>
        /// pwd holds whatever text is set; nothing in this class transforms or compares it.
        /// </summary>
        string pwd;
        string namesurname;
        /// <summary>
        /// recorddate holds DateTime.MinValue until set.
        /// </summary>
        DateTime recorddate;
        /// <summary>
        /// The five flags are plain bools, false until set, and independent: isadmin being true
        /// does not set the other flags here.
        /// </summary>
        bool isactiveuser;
        bool isinsert;
        bool isedit;
        bool isdelete;
        bool isadmin;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string UserName
        {
            get { return username; }
            set { username = value; }
        }

        public string Pwd
        {
            get { return pwd; }
            set { pwd = value; }
        }

        public string NameSurname
        {
            get { return namesurname; }
            set { namesurname = value; }
        }

        public DateTime RecordDate
        {
            get { return recorddate; }
            set { recorddate = value; }
        }

        public bool IsActiveUser
        {
            get { return isactiveuser; }
            set { isactiveuser = value; }
        }

        public bool IsInsert
        {
            get { return isinsert; }
            set { isinsert = value; }
        }

        public bool IsEdit
        {
            get { return isedit; }
            set { isedit = value; }
        }

        public bool IsDelete
        {
            get { return isdelete; }
            set { isdelete = value; }
        }

        public bool IsAdmin
        {
            get { return isadmin; }
            set { isadmin = value; }
        }
    }
}
