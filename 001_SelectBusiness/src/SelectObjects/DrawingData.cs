using System;

namespace SelectBusiness.SelectObjects
{
    #region DrawingData Class

    /// <summary>
    /// Holder for a single instance of drawing data. Used mainly for 2D drawing data and paths.
    /// </summary>
    public class DrawingData
    {
        #region Public Properties

        /// <summary>Holds reference to the drawing index.</summary>
        public int Index { get; set; }

        /// <summary>Holds reference to the drawing name.</summary>
        public string Name { get; set; }

        /// <summary>
        /// Kind and SubKind are free text stored as given, and nothing here checks their values.
        /// </summary>
        public string Kind { get; set; }

        public string SubKind { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>Constructor</summary>
        /// <param name="index">Unique ID of drawing paths</param>
        /// <param name="name">Name of drawing paths</param>
        public DrawingData(int index, string name, string kind, string subKind)
        {
            // No checks are made, so null strings and a repeated Index are accepted as given.
            this.Index = index;
            this.Name = name;
            this.Kind = kind;
            this.SubKind = subKind;
        }

        #endregion Constructors
    }

    #endregion DrawingData Class
}
