/*
 * Carries one C1StudentLicence row as private fields behind get/set properties: an int id, ten
 * string areas and one DateTime area, with no checks or computation.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1StudentLicence; every property is a bare get/set over its field.
    /// </summary>
    public class C1StudentLicence
    {
        /// <summary>
        /// Unset fields keep the language defaults: 0 for id and null for the string areas.
        /// </summary>
        int id;
        string area1;
        string area2;
        /// <summary>
        /// area3 is the only non-string area; as a non-nullable DateTime it holds DateTime.MinValue
        /// until set, so an unset date shows only as that value.
        /// </summary>
        DateTime area3;
        string area4;
        string area5;
        string area6;
        string area7;
        string area8;
        string area9;
        string area10;
        /// <summary>
        /// The areas are numbered, not named, so which value goes in which area rests wholly on the
        /// code that fills the object.
        /// </summary>
        string area11;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Area1
        {
            get { return area1; }
            set { area1 = value; }
        }

        public string Area2
        {
            get { return area2; }
            set { area2 = value; }
        }

        public DateTime Area3
        {
            get { return area3; }
            set { area3 = value; }
        }

        public string Area4
        {
            get { return area4; }
            set { area4 = value; }
        }

        public string Area5
        {
            get { return area5; }
            set { area5 = value; }
        }

        public string Area6
        {
            get { return area6; }
            set { area6 = value; }
        }

        public string Area7
        {
            get { return area7; }
            set { area7 = value; }
        }

        public string Area8
        {
            get { return area8; }
            set { area8 = value; }
        }

        public string Area9
        {
            get { return area9; }
            set { area9 = value; }
        }

        public string Area10
        {
            get { return area10; }
            set { area10 = value; }
        }

        public string Area11
        {
            get { return area11; }
            set { area11 = value; }
        }
    }
}
