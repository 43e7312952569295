/*
 * Serializable view model for a user's profile, language, measurement units and selected table
 * IDs. It also keeps two private lists that remember the last selected table for each units
 * setting, one for compressor view and one for condensing-unit view. Get and Set look up or update
 * an entry by units. SetCompTables and SetCondUnitTables replace a whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Marked Serializable, so every field, including the two private table lists, is part of the
    /// serialized state.
    /// </summary>
    [Serializable]
    public class UserDetailsViewModel : ViewModelBase
    {
        #region Properties

        public Guid UserId { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public string Company { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }

        public string Language { get; set; }
        public MeasurementUnits Units { get; set; }
        public bool IsFirstLogin { get; set; }
        public List<Guid> SelectedTableIds { get; set; }

        /// <summary>
        /// Created lazily on first access and may stay null until then; SetCompTables also creates
        /// it when needed.
        /// </summary>
        List<SelectedTableViewModel> _compTables = null;
        private List<SelectedTableViewModel> CompressorSelectedTables
        {
            get
            {
                if (_compTables == null)
                {
                    _compTables = new List<SelectedTableViewModel>();
                }
                return _compTables;
            }
        }

        List<SelectedTableViewModel> _cuTables = null;
        private List<SelectedTableViewModel> CondensingUnitSelectedTables
        {
            get
            {
                if (_cuTables == null)
                {
                    _cuTables = new List<SelectedTableViewModel>();
                }
                return _cuTables;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Each new instance gets a fresh random UserId, SI units and IsFirstLogin set to true.
        /// </summary>
        public UserDetailsViewModel()
        {
            UserId = Guid.NewGuid();
            FirstName = string.Empty;
            Surname = string.Empty;
            Company = string.Empty;
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            AddressLine3 = string.Empty;
            Country = string.Empty;
            Postcode = string.Empty;
            PhoneNumber = string.Empty;
            EmailAddress = string.Empty;
            Language = string.Empty;
            Units = MeasurementUnits.SI;
            IsFirstLogin = true;
            SelectedTableIds = new List<Guid>();
        }

        #endregion


        //Restores the last selected table for the given units
        public Guid GetSelectedTableId( MeasurementUnits units, bool isCondensingUnit )
        {
            // Returns the first entry matching the units, so if a replaced list holds duplicates,
            // later ones are ignored.
            if ( isCondensingUnit )
            {
                foreach ( var m in CondensingUnitSelectedTables )
                {
                    if ( m.Units == units ) return m.SelectedTableId;
                }
            }
            else
            {
                foreach ( var m in CompressorSelectedTables )
                {
                    if ( m.Units == units ) return m.SelectedTableId;
                }
            }

            return Guid.Empty; //no saved table for the requested units
        }

        //Saves the last selected table for the given units
        public void SetSelectedTableId( MeasurementUnits units, bool isCondensingUnit, Guid selectedTableId )
        {
            // Updates the existing entry for these units or adds one, so Set alone keeps at most
            // one entry per units value.
            if ( isCondensingUnit )
            {
                var model = CondensingUnitSelectedTables.Where( s => s.Units == units ).FirstOrDefault();
                if ( model != null )
                {
                    model.SelectedTableId = selectedTableId;
                }
                else
                {
                    CondensingUnitSelectedTables.Add( new SelectedTableViewModel { Units = units, SelectedTableId = selectedTableId } );
                }
            }
            else
            {
                var model = CompressorSelectedTables.Where( s => s.Units == units ).FirstOrDefault();
                if ( model != null )
                {
                    model.SelectedTableId = selectedTableId;
                }
                else
                {
                    CompressorSelectedTables.Add( new SelectedTableViewModel { Units = units, SelectedTableId = selectedTableId } );
                }
            }
        }

        /// <summary>
        /// Replaces all compressor entries with the array's contents; AddRange throws on a null
        /// array, and duplicate units are kept as given.
        /// </summary>
        public void SetCompTables( SelectedTableViewModel[] tables )
        {
            if ( _compTables == null ) { _compTables = new List<SelectedTableViewModel>(); }
            else { _compTables.Clear(); }

            _compTables.AddRange( tables );
        }

        /// <summary>
        /// Same replacement for the condensing-unit list.
        /// </summary>
        public void SetCondUnitTables( SelectedTableViewModel[] tables )
        {
            if ( _cuTables == null ) { _cuTables = new List<SelectedTableViewModel>(); }
            else { _cuTables.Clear(); }

            _cuTables.AddRange( tables );
        }
    }
}
