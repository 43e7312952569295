/*
 * Presents a single stored update preference as four radio-style booleans. Assigning any of them
 * records that option and raises notifications for all of them, so the other options read false.
 * The constructor loads the saved option and replaces NotSet with a default, saving it at once.
 * SavePreferences writes the current choice back.
 */
using SelectDesktop.Tools;
namespace SelectDesktop.ViewModels {
    using DevExpress.Mvvm;

    public class UpdatePreferencesViewModel : BindableBase {

        private SelectDesktop.Tools.UpdatePreference _updatePreference;

        public bool AutoDownloadAutoInstall {
            get { return (_updatePreference == SelectDesktop.Tools.UpdatePreference.AutoDownloadAutoInstall); }
            // The assigned value is never read, so assigning true or false both select this
            // option.
            set { _updatePreference = SelectDesktop.Tools.UpdatePreference.AutoDownloadAutoInstall; UpdateBooleanOptions(); }
        }

        public bool AutoDownloadPromptToInstall {
            get { return (_updatePreference == SelectDesktop.Tools.UpdatePreference.AutoDownloadPromptToInstall); }
            set { _updatePreference = SelectDesktop.Tools.UpdatePreference.AutoDownloadPromptToInstall; UpdateBooleanOptions(); }
        }

        public bool PromptToDownloadPromptToInstall {
            get { return (_updatePreference == SelectDesktop.Tools.UpdatePreference.PromptToDownloadPromptToInstall); }
            set { _updatePreference = SelectDesktop.Tools.UpdatePreference.PromptToDownloadPromptToInstall; UpdateBooleanOptions(); }
        }

        public bool NoUpdates {
            get { return (_updatePreference == SelectDesktop.Tools.UpdatePreference.NoUpdates); }
            set { _updatePreference = SelectDesktop.Tools.UpdatePreference.NoUpdates; UpdateBooleanOptions(); }
        }

		/// <summary>
		/// The constructor replaces NotSet, so this reads true once construction completes.
		/// </summary>
		public bool ValidSelection {
			get { return (_updatePreference != Tools.UpdatePreference.NotSet); }
		}

		/// <summary>
		/// Raising every option lets bindings for the previously chosen option refresh to false.
		/// </summary>
		protected void UpdateBooleanOptions() {
            base.RaisePropertyChanged("AutoDownloadAutoInstall");
            base.RaisePropertyChanged("AutoDownloadPromptToInstall");
            base.RaisePropertyChanged("PromptToDownloadPromptToInstall");
            base.RaisePropertyChanged("NoUpdates");
			base.RaisePropertyChanged("ValidSelection");
        }

        private bool _allowCancel;
        public bool AllowCancel { get { return _allowCancel; } }

        /// <summary>
        ///  Iniitalize default selection based on user preferences
        /// </summary>
        public UpdatePreferencesViewModel() {
            // This is computed before the default is written below, so AllowCancel is false only
            // when no preference had been stored yet.
            _allowCancel = (Properties.Settings.Default.UpdateOption != (int)Tools.UpdatePreference.NotSet);

            if (Properties.Settings.Default.UpdateOption == (int)Tools.UpdatePreference.NotSet) {
                // This is saved immediately, so the stored option is no longer NotSet even if
                // SavePreferences is never called.
                Properties.Settings.Default.UpdateOption = (int)Tools.UpdatePreference.PromptToDownloadPromptToInstall;
                Properties.Settings.Default.Save();
            }

            // Any stored integer is cast straight to the enum, with no range check.
            _updatePreference = (SelectDesktop.Tools.UpdatePreference)Properties.Settings.Default.UpdateOption;
            
            UpdateBooleanOptions();
            base.RaisePropertyChanged("AllowCancel");
        }

        /// <summary>
        ///  Save select options to default settings
        /// </summary>
        public void SavePreferences() {
            // Until this runs, toggling the options changes only the in-memory choice.
            Properties.Settings.Default.UpdateOption = (int)_updatePreference;
            Properties.Settings.Default.Save();
        }
    }
}
