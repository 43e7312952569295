/*
 * Drives a settings screen with tabs for users, general settings, tax rates, expense and income
 * type trees, customer discount groups, and company and bank details. UserControl_Loaded first
 * copies the logged-in user's rights into is_ins, is_del and is_edt, then fills each tab. Click
 * handlers check those flags before calling the matching Insert, Update or Delete helper, which
 * validates the form, calls a static Facade provider, shows a message box and reloads that tab.
 * Tree selections are kept as header text in slctcat and slctinc, and cmp holds the company record
 * between load and save.
 */
#pragma warning disable 1591

using System;

namespace AccountingProject.View
{
    partial class AccountingSettings
    {
        /// <summary>
        /// Reused for yes/no confirmations. Each delete builds a new instance and goes ahead only
        /// when ShowDialog returns true.
        /// </summary>
        private AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Reused for informational, warning and success dialogs. Each message replaces the
        /// previous instance.
        /// </summary>
        private AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Company record read by LoadCompanyDetails and written back by UpdateCompanyDetails, so
        /// the load must run first. It stays null until then.
        /// </summary>
        AccountingProject.Entity.C1CompanyDetails cmp = null;

        public AccountingSettings()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Header text of the selected expense tree node, in the form "Name - ID"; empty means
        /// nothing is selected. Set by TreeView_SelectedItemChanged, cleared by ClearTextEx and
        /// parsed by SelectCtgID.
        /// </summary>
        string slctcat = "";
        /// <summary>
        /// Same role as slctcat for the income tree, parsed by SelectCtgIDInc.
        /// </summary>
        string slctinc = "";

        /// <summary>
        /// Permission flags copied from the logged-in user's record. They start false, so if that
        /// user cannot be found, every handler gated on them shows its no-permission path instead
        /// of changing data.
        /// </summary>
        bool is_ins=false;
        bool is_del=false;
        bool is_edt=false;

        /// <summary>
        /// Order matters here. UserAuthentication must run before the tabs are filled so the flags
        /// and admin-only visibility are settled, and LoadCompanyDetails must fill cmp before any
        /// company save. Each Load call is followed by its Clear call, so every tab starts in
        /// insert mode with empty inputs.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            UserAuthentication();

            LoadData();
            LoadSettingsData();
            ClearText();

            LoadExData();
            ClearTextEx();

            LoadIncData();
            ClearTextInc();

            LoadDiscData();
            ClearTextDisc();

            LoadPrsData();
            ClearTextPrs();

            LoadKdv();
            ClearTextKdv();

            LoadBank();

            LoadCompanyDetails();
        }

        /// <summary>
        /// Looks up the user stored under key login in section USER of settings.ini beside the
        /// executable; the fallback value is a single space. Admins see the user management tab and
        /// its two group boxes, and other users have them collapsed. If no user matches, visibility
        /// stays as declared in the markup and the flags stay false.
        /// </summary>
        private void UserAuthentication()
        {
            AccountingProject.DataAccess.IniFile ini = new DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\" + "settings.ini");
            string usr_id = ini.GetString("USER", "login", " ");

            // The provider resolves the user by exact user name; a null result skips all of the
            // rights and visibility handling below.
            AccountingProject.Entity.C1Users c1auths = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(usr_id);
            if (c1auths != null)
            {
                if (!c1auths.IsAdmin)
                {
                    this.tabusr.Visibility = System.Windows.Visibility.Collapsed;
                    this.gbusr1.Visibility = System.Windows.Visibility.Collapsed;
                    this.gbusr2.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.tabusr.Visibility = System.Windows.Visibility.Visible;
                    this.gbusr1.Visibility = System.Windows.Visibility.Visible;
                    this.gbusr2.Visibility = System.Windows.Visibility.Visible;
                }
                is_ins = c1auths.IsInsert;
                is_del = c1auths.IsDelete;
                is_edt = c1auths.IsEdit;
            }
        }

        /// <summary>
        /// Gates InsertUser on is_ins. The save, update and delete handlers further down use a
        /// similar pattern with is_ins, is_edt or is_del, choosing between the helper and a
        /// no-permission dialog.
        /// </summary>
        private void btnSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertUser();
            }
            else { 
               accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
               accmsgbox.ShowDialog();
            }
        }

        private void btnUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_edt)
            {
                UpdateUSer();
            }
            else { 
               accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
               accmsgbox.ShowDialog();
            }
        }

        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearText();
        }

        /// <summary>
        /// Cancelling an edit is the same as clearing, because ClearText also restores the
        /// insert-mode buttons and unlocks the user name field.
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearText();
        }

        private void btnDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteUser();
            }
            else {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Loads the focused grid row into the form and switches to edit mode. The user name
        /// becomes read-only, so UpdateUSer can match it back to the same ID, and Save/Clear are
        /// swapped for Update/Cancel. Any exception, such as an ID cell that is not an int, is
        /// swallowed and the click does nothing further.
        /// </summary>
        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                object idValue = gcUsers.GetFocusedRowCellValue("ID");
                // With no focused row the cell value is null, so the handler returns before the
                // cast.
                if (idValue == null) return;
                int id = (int)idValue;
                AccountingProject.Entity.C1Users usr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByID(id);
                if (usr != null)
                {
                    txtName.Text = usr.NameSurname;
                    txtPwd.Text = usr.Pwd;
                    txtUserName.Text = usr.UserName;
                    ceIsActive.IsChecked = usr.IsActiveUser;
                    ceIsAdmin.IsChecked = usr.IsAdmin;
                    txtUserName.IsReadOnly = true;

                    btnSave.Visibility = System.Windows.Visibility.Collapsed;
                    btnClear.Visibility = System.Windows.Visibility.Collapsed;
                    btnUpdate.Visibility = System.Windows.Visibility.Visible;
                    btnCancel.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception) { }
        }

        private void ceIsAdmin_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Binds all users to gcUsers and adds two text columns for display. IsAdm and IsAct hold
        /// labels derived from the IsAdmin and IsActiveUser bool columns. The columns are added
        /// only when the table has at least one row, and a null table is bound as is, which empties
        /// the grid.
        /// </summary>
        private void LoadData()
        {
            System.Data.DataTable dt = AccountingProject.Facade.C1Users_Provider.GetAllUsers();

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("IsAdm", Type.GetType("System.String"));
                    dt.Columns.Add("IsAct", Type.GetType("System.String"));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Data.DataRow rw = dt.Rows[i];
                        // Direct casts require these cells to hold bool values, so a DBNull in
                        // either column throws here.
                        bool adm = (bool)rw["IsAdmin"];
                        bool act = (bool)rw["IsActiveUser"];
                        if (adm)
                        {
                            rw["IsAdm"] = "yetki var";
                        }
                        else
                        {
                            rw["IsAdm"] = "yetki yok";
                        }
                        if (act)
                        {
                            rw["IsAct"] = "Aktif";
                        }
                        else
                        {
                            rw["IsAct"] = "Pasif";
                        }
                    }
                }
            }


            this.gcUsers.ItemsSource = dt;
        }

        /// <summary>
        /// Returns the user form to insert mode: empty fields, editable user name, Save/Clear shown
        /// and Update/Cancel hidden. Called on load and after each successful insert, update or
        /// delete of a user.
        /// </summary>
        private void ClearText()
        {
            txtName.Text = "";
            txtUserName.Text = "";
            txtPwd.Text = "";
            ceIsActive.IsChecked = false;
            ceIsAdmin.IsChecked = false;
            txtUserName.IsReadOnly = false;

            btnSave.Visibility = System.Windows.Visibility.Visible;
            btnClear.Visibility = System.Windows.Visibility.Visible;
            btnUpdate.Visibility = System.Windows.Visibility.Collapsed;
            btnCancel.Visibility = System.Windows.Visibility.Collapsed;

            txtName.Focus();
        }

        /// <summary>
        /// Requires a user name and a password, while the full name may stay empty. Checks run in
        /// that order on the raw text, and the first empty field is focused before false is
        /// returned.
        /// </summary>
        private bool CheckUserInput()
        {
            if (txtUserName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Kullanıcı Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtUserName.Focus();
                return false;
            }
            else if (txtPwd.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şifre Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPwd.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the ID the provider finds for the trimmed user name. InsertUser treats 0 as a
        /// free name, and UpdateUSer compares the value with the edited row's ID.
        /// </summary>
        private int ControlUserName()
        {
            string usrname = txtUserName.Text.Trim();
            int id = Facade.C1Users_Provider.C1ControlUserName(usrname);

            return id;
        }

        /// <summary>
        /// Creates a user only when the input is valid and the name is not taken. The active and
        /// admin boxes map to their flags, with a null checkbox state counted as unchecked through
        /// GetValueOrDefault. On success the grid is reloaded and the form cleared; a taken name
        /// shows a warning and focuses the user name field.
        /// </summary>
        private void InsertUser()
        {
            if (CheckUserInput())
            {
                if (ControlUserName() == 0)
                {

                    AccountingProject.Entity.C1Users user = new AccountingProject.Entity.C1Users();

                    string name = txtName.Text.Trim();
                    string usrname = txtUserName.Text.Trim();
                    string pwd = txtPwd.Text.Trim();

                    user.NameSurname = name;
                    user.Pwd = pwd;
                    user.UserName = usrname;
                    user.IsActiveUser = ceIsActive.IsChecked.GetValueOrDefault() == true;
                    // New users get insert, delete and edit rights set to true regardless of the
                    // form; only active and admin status come from the checkboxes.
                    user.IsInsert = true;
                    user.IsDelete = true;
                    user.IsEdit = true;
                    user.IsAdmin = ceIsAdmin.IsChecked.GetValueOrDefault() == true;
                    // RecordDate is stamped only on insert. UpdateUSer keeps the value read from
                    // the stored record.
                    user.RecordDate = DateTime.Now;
                    bool result = AccountingProject.Facade.C1Users_Provider.InsertC1Users(user);

                    if (result)
                    {
                        accmsgbox = new AccountingMsgBox("", "Kullanıcı Başarıyla Eklendi.", "ok");
                        accmsgbox.ShowDialog();
                        LoadData();
                        ClearText();
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Bu Kullanıcı Adı Sistemde Kayıtlı", "Lütfen Başka Kullanıcı Adı Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtUserName.Focus();
                }
            }
        }

        /// <summary>
        /// Saves the edited user back to the focused row. The update runs only when the user name
        /// resolves to that same row's ID, which holds for the record opened by btnEdit_Click
        /// because its name field is read-only. Rights are set to true on each save, as in
        /// InsertUser.
        /// </summary>
        private void UpdateUSer()
        {
            if (CheckUserInput())
            {
                // The target row comes from the grid focus at save time, not from the moment Edit
                // was clicked.
                object idValue = gcUsers.GetFocusedRowCellValue("ID");
                if (idValue == null) return;
                int id = (int)idValue;
                // Example: editing ID 7 whose name resolves to 7 proceeds; a name that resolves to
                // any other ID skips the update without a message.
                if (ControlUserName() == id)
                {
                    AccountingProject.Entity.C1Users usr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByID(id);

                    string name = txtName.Text.Trim();
                    string usrname = txtUserName.Text.Trim();
                    string pwd = txtPwd.Text.Trim();

                    usr.NameSurname = name;
                    usr.Pwd = pwd;
                    usr.UserName = usrname;
                    usr.IsActiveUser = ceIsActive.IsChecked.GetValueOrDefault() == true;
                    usr.IsInsert = true;
                    usr.IsDelete = true;
                    usr.IsEdit = true;
                    usr.IsAdmin = ceIsAdmin.IsChecked.GetValueOrDefault() == true;
                    bool result = AccountingProject.Facade.C1Users_Provider.UpdateC1Users(usr);

                    if (result)
                    {
                        accmsgbox = new AccountingMsgBox("", "Kullanıcı Başarıyla Güncellendi.", "ok");
                        accmsgbox.ShowDialog();
                        LoadData();
                        ClearText();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the focused user after a yes/no confirmation. The account whose stored user name
        /// is exactly demo cannot be deleted; that comparison is case-sensitive. Provider
        /// exceptions are swallowed, so the grid and form stay as they were.
        /// </summary>
        private void DeleteUser()
        {
            object idValue = gcUsers.GetFocusedRowCellValue("ID");
            if (idValue == null) return;
            int id = (int)idValue;
            AccountingProject.Entity.C1Users usr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByID(id);
            if (usr != null)
            {
                if (usr.UserName != "demo")
                {
                    accmsgboxdr = new AccountingMsgBoxDR("", "");
                    if (accmsgboxdr.ShowDialog() == true)
                    {
                        try
                        {
                            bool result = AccountingProject.Facade.C1Users_Provider.DeleteC1Users(id);

                            if (result)
                            {
                                accmsgbox = new AccountingMsgBox("", "Kullanıcı Silindi.", "info");
                                accmsgbox.ShowDialog();
                                LoadData();
                                ClearText();
                            }
                        }
                        catch (Exception) { }
                    }
                }
                else {
                    accmsgbox = new AccountingMsgBox("", "Demo Kullanıcısı Silinemez.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
        }

        private void btnProductFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void btnCustomerFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Saves two settings and requires insert rights. The IsLocal flag, "1" or "0" from
        /// ceLocalDB, goes into the application settings and is saved before the database settings
        /// row is touched, so it persists even when the later update fails. DefaultDiscount becomes
        /// "0" when ceTotalSales is checked and "1" otherwise.
        /// </summary>
        private void btnAllSettingSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                string old_isloc = Properties.Settings.Default.IsLocal;
                string new_isloc = ceLocalDB.IsChecked.GetValueOrDefault() == true ? "1" : "0";

                Properties.Settings.Default.IsLocal = new_isloc;
                Properties.Settings.Default.Save();

                // When the provider returns no settings row, nothing more happens after the
                // IsLocal save, not even a message.
                AccountingProject.Entity.C1Settings set = AccountingProject.Facade.C1Settings_Provider.GetAllC1Settings();
                if (set != null)
                {
                    if (ceTotalSales.IsChecked.GetValueOrDefault() == true)
                    {
                        set.DefaultDiscount = "0";
                    }
                    else
                    {
                        set.DefaultDiscount = "1";
                    }

                    bool result = AccountingProject.Facade.C1Settings_Provider.UpdateC1Settings(set);
                    if (result)
                    {
                        // A change of IsLocal needs a restart, so after the message the
                        // application is asked to shut down, one second passes, and a new
                        // AccountingProject.exe is started from the startup folder. Without a
                        // change only the success message appears.
                        if (old_isloc != new_isloc)
                        {
                            accmsgbox = new AccountingMsgBox("Ayarlar Başarıyla Güncellendi.", "Program Yeniden Başlatılacak.", "ok");
                            accmsgbox.ShowDialog();

                            System.Windows.Application.Current.Shutdown();
                            System.Threading.Thread.Sleep(1000);
                            string path = System.Windows.Forms.Application.StartupPath + @"/AccountingProject.exe";
                            System.Diagnostics.Process.Start(path);
                        }
                        else
                        {
                            accmsgbox = new AccountingMsgBox("", "Ayarlar Başarıyla Güncellendi.", "ok");
                            accmsgbox.ShowDialog();
                        }

                    }

                }
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }

        }

        private void btnKdvSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertKdv();
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }

        }

        private void btnKdvClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextKdv();
        }

        private void btnKdvDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteKdv();
            }
            else {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// ceTotalSales and ceGain act as a pair of radio buttons: checking one unchecks the other,
        /// so LoadSettingsData only needs to check one of them.
        /// </summary>
        private void ceTotalSales_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ceGain.IsChecked = false;
        }

        private void ceGain_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ceTotalSales.IsChecked = false;
        }

        /// <summary>
        /// Reflects saved settings in the form. IsLocal "1" checks ceLocalDB and any other value
        /// unchecks it. When the IsDemoProg resource is "1", the connection text is blanked and the
        /// local database box hidden. DefaultDiscount "0" selects ceTotalSales; any other value,
        /// including null, selects ceGain, whose handler unchecks the other box.
        /// </summary>
        private void LoadSettingsData()
        {
            string isloc = Properties.Settings.Default.IsLocal;
            if (isloc == "1")
            {
                ceLocalDB.IsChecked = true;
            }
            else {
                ceLocalDB.IsChecked = false;
            }

            bool isdemoprog = Properties.Resources.IsDemoProg == "1" ? true : false;
            if (isdemoprog)
            {
                txtBaglantiBilgileri.Text = "";
                ceLocalDB.Visibility = System.Windows.Visibility.Collapsed;
            }

            AccountingProject.Entity.C1Settings set = AccountingProject.Facade.C1Settings_Provider.GetAllC1Settings();
            if (set != null)
            {
                if (set.DefaultDiscount == "0")
                {
                    ceTotalSales.IsChecked = true;
                }
                else
                {
                    ceGain.IsChecked = true;
                }
            }

        }

        /// <summary>
        /// Binds the tax rate grid and rewrites each KdvRate cell into display text with a percent
        /// prefix, so a stored 18 shows as "% 18". Only the bound table changes, and deletion reads
        /// the ID column rather than this text.
        /// </summary>
        private void LoadKdv()
        {
            System.Data.DataTable dt = AccountingProject.Facade.C1KDVRate_Provider.GetAllC1KDVRate();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Data.DataRow rw = dt.Rows[i];

                        string name = rw["KdvRate"].ToString();
                        name = "% " + name;
                        rw["KdvRate"] = name;
                    }
                }
            }
            this.gcKDV.ItemsSource = dt;
        }

        /// <summary>
        /// Clears the tax rate inputs. This tab has no edit mode, so no buttons are toggled.
        /// </summary>
        private void ClearTextKdv()
        {
            txtKdvRate.Text = "";
            txtKdvDetail.Text = "";


            txtKdvRate.Focus();
        }

        /// <summary>
        /// Only the rate is required; the detail may be empty.
        /// </summary>
        private bool CheckUserInputKdv()
        {
            if (txtKdvRate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Vergi Oranı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtKdvRate.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts the trimmed rate and detail as text with no numeric parsing, then reloads the
        /// grid and clears the inputs on success.
        /// </summary>
        private void InsertKdv()
        {
            if (CheckUserInputKdv())
            {
                bool result = AccountingProject.Facade.C1KDVRate_Provider.InsertC1KDVRate
                (new AccountingProject.Entity.C1KDVRate()
                {
                    KdvRate = txtKdvRate.Text.Trim(),
                    KdvDetail = txtKdvDetail.Text.Trim()
                });

                if (result)
                {
                    accmsgbox = new AccountingMsgBox("", "Vergi Oranı Başarıyla Eklendi.", "ok");
                    accmsgbox.ShowDialog();
                    LoadKdv();
                    ClearTextKdv();
                }
            }



        }

        /// <summary>
        /// Asks for confirmation before looking at the focused row, so with no focused row the
        /// method returns right after the dialog. Deletes by the ID cell of gcKDV, and provider
        /// exceptions are swallowed.
        /// </summary>
        private void DeleteKdv()
        {
            accmsgboxdr = new AccountingMsgBoxDR("", "");
            if (accmsgboxdr.ShowDialog() == true)
            {
                try
                {

                    object idValue = gcKDV.GetFocusedRowCellValue("ID");
                    if (idValue == null) return;
                    int id = (int)idValue;
                    bool result = AccountingProject.Facade.C1KDVRate_Provider.DeleteC1KDVRate(id);
                    if (result)
                    {
                        accmsgbox = new AccountingMsgBox("", "Vergi Oranı Başarıyla Silindi.", "info");
                        accmsgbox.ShowDialog();
                        LoadKdv();
                        ClearTextKdv();
                    }

                }
                catch (Exception) { }
            }


        }

       


        /// <summary>
        /// Expense tab gates: saving a main type or a sub-type needs is_ins, deleting needs is_del.
        /// </summary>
        private void btnExSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertEx();
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }

        }

        private void btnExUnderSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertExUnder();
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }


        }

        private void btnExDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteEx();
            }
            else {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Rebuilds the tree when the TreeView itself loads, in addition to the call from
        /// UserControl_Loaded.
        /// </summary>
        private void TreeView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            LoadExData();
        }

        /// <summary>
        /// Records the selected expense node's header. Root nodes, and middle nodes with children,
        /// are TreeViewItem objects, so their Header is read. Leaves are plain strings in an
        /// ItemsSource list, so the item itself is the text. Either way the value has the form
        /// "Name - ID", which SelectCtgID splits later.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            System.Windows.Controls.TreeView tv = sender as System.Windows.Controls.TreeView;
            if (tv.SelectedItem is System.Windows.Controls.TreeViewItem)
            {
                System.Windows.Controls.TreeViewItem selectedItem = tv.SelectedItem as System.Windows.Controls.TreeViewItem;
                slctcat = selectedItem.Header.ToString();
            }
            else if (tv.SelectedItem is string)
            {
                slctcat = tv.SelectedItem.ToString();
            }
        }

        private void TreeView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the expense tree to at most three levels from ExUpperID links, where 0 marks a
        /// root, and labels each node "Name - ID". Level-one entries are TreeViewItems. A level-two
        /// entry is a TreeViewItem only when it has children and a string otherwise, and
        /// level-three entries are strings. Each parent costs one provider call to fetch its
        /// children.
        /// </summary>
        private void LoadExData()
        {
            // ItemsSource must be cleared before Items.Clear, because WPF refuses direct changes
            // to Items while an ItemsSource is set.
            tvMenu.ItemsSource = null;
            tvMenu.Items.Clear();

            System.Windows.Controls.TreeView m1 = tvMenu;
            // Roots are the types whose ExUpperID is 0, the same value InsertEx gives to new main
            // types.
            System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> munexmen = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(0);

            System.Windows.Controls.TreeViewItem treeViewItem = null;
            System.Windows.Controls.TreeViewItem subtreeViewItem = null;
            System.Collections.Generic.List<object> returnsubchilds = null;
            foreach (AccountingProject.Entity.C1ExpenseType munmen in munexmen)
            {
                System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> subexmen =
                    AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(munmen.ID);

                treeViewItem = new System.Windows.Controls.TreeViewItem();
                // A fresh child list for each root, so a root without children gets an empty list.
                returnsubchilds = new System.Collections.Generic.List<object>();
                if (subexmen.Count > 0)
                {
                    foreach (AccountingProject.Entity.C1ExpenseType sm in subexmen)
                    {
                        System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> subsubexmen =
                            AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(sm.ID);

                        subtreeViewItem = new System.Windows.Controls.TreeViewItem();
                        // Children that have children of their own become TreeViewItems so the
                        // third level can be shown. The rest stay strings, which the selection
                        // handler also accepts.
                        if (subsubexmen.Count > 0)
                        {
                            System.Windows.Controls.TreeViewItem sstreeViewItem = new System.Windows.Controls.TreeViewItem();
                            System.Collections.Generic.List<object> returnsubsubchilds = new System.Collections.Generic.List<object>();

                            // The header format must match SelectCtgID's split, with the name
                            // before the '-' and the ID after it. Example: "Rent - 12" splits into
                            // "Rent " and " 12", and Convert.ToInt32 accepts the surrounding
                            // spaces, giving 12.
                            sstreeViewItem.Header = sm.ExName + " - " + sm.ID;
                            foreach (AccountingProject.Entity.C1ExpenseType ssm in subsubexmen)
                            {
                                returnsubsubchilds.Add(ssm.ExName + " - " + ssm.ID);
                                sstreeViewItem.ItemsSource = returnsubsubchilds;
                            }
                            returnsubchilds.Add(sstreeViewItem);
                        }
                        else
                        {
                            returnsubchilds.Add(sm.ExName + " - " + sm.ID);
                        }
                        subtreeViewItem.Header = sm.ExName + " - " + sm.ID;
                        subtreeViewItem.ItemsSource = returnsubchilds;
                    }
                }
                else
                {

                }
                // The root's header is set after its children are gathered, and its ItemsSource is
                // the list built above.
                treeViewItem.Header = munmen.ExName + " - " + munmen.ID;
                treeViewItem.ItemsSource = returnsubchilds;

                m1.Items.Add(treeViewItem);
            }
        }

        /// <summary>
        /// Clears both expense inputs and the stored selection, so InsertExUnder and DeleteEx
        /// refuse until the tree selection changes again.
        /// </summary>
        private void ClearTextEx()
        {
            txtExName.Text = "";
            txtExUnderName.Text = "";
            slctcat = "";

            txtExName.Focus();
        }

        /// <summary>
        /// Main type names must be non-empty and must not contain '-', because node headers join
        /// name and ID with " - " and SelectCtgID splits on every '-'. A name like "Car-Rent" would
        /// give the header "Car-Rent - 12", whose second piece "Rent " is not a number.
        /// </summary>
        private bool CheckUserInputEx()
        {
            if (txtExName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ana Gider Türü Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtExName.Focus();
                return false;
            }
            else if (txtExName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtExName.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same two rules as CheckUserInputEx, applied to the sub-type name field.
        /// </summary>
        private bool CheckUserInputExUnder()
        {
            if (txtExUnderName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Alt Gider Türü Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtExUnderName.Focus();
                return false;
            }
            else if (txtExUnderName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtExUnderName.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a root expense type: ExUpperID 0 puts it at the top level of the tree. The name is
        /// stored untrimmed.
        /// </summary>
        private void InsertEx()
        {
            if (CheckUserInputEx())
            {
                bool result = AccountingProject.Facade.C1ExpenseType_Provider.InsertC1ExpenseType
               (new AccountingProject.Entity.C1ExpenseType()
               {
                   ExName = txtExName.Text,
                   ExDetail = "",
                   ExUpperID = 0
               });
                if (result)
                {
                    accmsgbox = new AccountingMsgBox("", "Ana Gider Türü Başarıyla Eklendi.", "ok");
                    accmsgbox.ShowDialog();
                    LoadExData();
                    ClearTextEx();
                }
            }
        }

        /// <summary>
        /// Adds a child under the selected expense node, checking depth first, then input, then
        /// selection. With no selection, ControlExDepth returns false, the input is still
        /// validated, and the select-a-type warning follows. The new item's parent ID comes from
        /// SelectCtgID.
        /// </summary>
        private void InsertExUnder()
        {

            if (!ControlExDepth())
            {
                if (CheckUserInputExUnder())
                {
                    if (slctcat != "")
                    {
                        bool result = AccountingProject.Facade.C1ExpenseType_Provider.InsertC1ExpenseType
                       (new AccountingProject.Entity.C1ExpenseType()
                       {
                           ExName = txtExUnderName.Text,
                           ExDetail = "",
                           ExUpperID = SelectCtgID()
                       });
                        if (result)
                        {
                            accmsgbox = new AccountingMsgBox("", "Alt Gider Türü Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();
                            LoadExData();
                            ClearTextEx();
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Gider Türü Seçiniz!", "warning");
                        accmsgbox.ShowDialog();

                    }


                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Bu Alt Gider Türüne Alt Gider Türü ",
                            "Eklenemez! En Fazla 3 Derinlik Yapılabilir.", "warning");
                accmsgbox.ShowDialog();
            }

        }


        /// <summary>
        /// Turns the stored header back into an ID. When a '-' is present, the second piece of the
        /// split is parsed. Otherwise the whole text is looked up as a type name, and -1 is
        /// returned when nothing matches. Headers built by LoadExData always contain '-', so the
        /// name lookup serves only text without one.
        /// </summary>
        private int SelectCtgID()
        {
            int id = -1;
            if (slctcat.Contains("-"))
            {
                string[] arr = slctcat.Split('-');
                id = Convert.ToInt32(arr[1]);
            }
            else
            {
                AccountingProject.Entity.C1ExpenseType exty = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExName(slctcat);

                if (exty != null)
                {
                    id = exty.ID;
                }
            }
            return id;
        }

        /// <summary>
        /// Deletes the selected expense type only when it has no children, so a branch has to be
        /// emptied from the bottom up. Requires a selection and then a confirmation; provider
        /// exceptions are swallowed.
        /// </summary>
        private void DeleteEx()
        {

            if (slctcat != "")
            {
                int id = SelectCtgID();

                // Children are found by asking for the types whose parent is this ID, and an empty
                // list is the only case that allows deletion.
                System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> exty = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(id);
                if (exty != null)
                {
                    if (exty.Count == 0)
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        if (accmsgboxdr.ShowDialog() == true)
                        {
                            try
                            {
                                int subid = id;
                                bool result = AccountingProject.Facade.C1ExpenseType_Provider.DeleteC1ExpenseType(subid);
                                if (result)
                                {
                                    accmsgbox = new AccountingMsgBox("", "Gider Türü Silindi.", "info");
                                    accmsgbox.ShowDialog();
                                    LoadExData();
                                    ClearTextEx();
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("Bu Gider Türü Silinemez!", "Öncelikle Alt Gider Türlerini Siliniz.", "warning");
                        accmsgbox.ShowDialog();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Gider Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();

            }

        }

        /// <summary>
        /// Returns true when the selected node is already at the third level, where a child would
        /// make a fourth. Example: root A (ID 1, parent 0), B (ID 5, parent 1), C (ID 9, parent 5).
        /// Selecting C: its parent B has parent 1, not 0, so true and the insert is blocked.
        /// Selecting B: its parent A has parent 0, so false, and the new item lands at level three.
        /// A root, an empty selection or an unknown ID gives false.
        /// </summary>
        private bool ControlExDepth()
        {
            bool res = false;

            if (slctcat != "")
            {
                int id = SelectCtgID();

                AccountingProject.Entity.C1ExpenseType exty = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByID(id);
                if (exty != null)
                {
                    if (exty.ExUpperID != 0)
                    {
                        AccountingProject.Entity.C1ExpenseType sub1exty = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByID(exty.ExUpperID);
                        if (sub1exty != null)
                        {
                            if (sub1exty.ExUpperID != 0)
                            {
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                        }
                    }
                    else
                    {
                        res = false;
                    }
                }
            }



            return res;
        }

        /// <summary>
        /// The income tab repeats the expense tab's flow with the IncomeType providers, tvIncMenu
        /// and slctinc in place of slctcat.
        /// </summary>
        private void btnIncSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertInc();
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }

        }

        private void btnIncUnderSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertIncUnder();
            }
            else {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }


        }

        private void btnIncDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteInc();
            }
            else {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void TreeViewInc_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            LoadIncData();
        }

        /// <summary>
        /// Mirrors TreeView_SelectedItemChanged and stores the "Name - ID" header in slctinc.
        /// </summary>
        private void TreeViewInc_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            System.Windows.Controls.TreeView tv = sender as System.Windows.Controls.TreeView;
            if (tv.SelectedItem is System.Windows.Controls.TreeViewItem)
            {
                System.Windows.Controls.TreeViewItem selectedItem = tv.SelectedItem as System.Windows.Controls.TreeViewItem;
                slctinc = selectedItem.Header.ToString();
            }
            else if (tv.SelectedItem is string)
            {
                slctinc = tv.SelectedItem.ToString();
            }
        }

        private void TreeViewInc_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }


        /// <summary>
        /// Builds the income tree the same way LoadExData builds the expense tree, using IncUpperID
        /// links with 0 for roots.
        /// </summary>
        private void LoadIncData()
        {
            tvIncMenu.ItemsSource = null;
            tvIncMenu.Items.Clear();

            System.Windows.Controls.TreeView m1 = tvIncMenu;
            System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> muincmen = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(0);

            System.Windows.Controls.TreeViewItem treeViewItem = null;
            System.Windows.Controls.TreeViewItem subtreeViewItem = null;
            System.Collections.Generic.List<object> returnsubchilds = null;
            foreach (AccountingProject.Entity.C1IncomeType munmen in muincmen)
            {
                System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> subincmen =
                    AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(munmen.ID);

                treeViewItem = new System.Windows.Controls.TreeViewItem();
                returnsubchilds = new System.Collections.Generic.List<object>();
                if (subincmen.Count > 0)
                {
                    foreach (AccountingProject.Entity.C1IncomeType sm in subincmen)
                    {
                        System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> subsubincmen =
                            AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(sm.ID);

                        subtreeViewItem = new System.Windows.Controls.TreeViewItem();
                        if (subsubincmen.Count > 0)
                        {
                            System.Windows.Controls.TreeViewItem sstreeViewItem = new System.Windows.Controls.TreeViewItem();
                            System.Collections.Generic.List<object> returnsubsubchilds = new System.Collections.Generic.List<object>();

                            sstreeViewItem.Header = sm.IncName + " - " + sm.ID;
                            foreach (AccountingProject.Entity.C1IncomeType ssm in subsubincmen)
                            {
                                returnsubsubchilds.Add(ssm.IncName + " - " + ssm.ID);
                                sstreeViewItem.ItemsSource = returnsubsubchilds;
                            }
                            returnsubchilds.Add(sstreeViewItem);
                        }
                        else
                        {
                            returnsubchilds.Add(sm.IncName + " - " + sm.ID);
                        }
                        subtreeViewItem.Header = sm.IncName + " - " + sm.ID;
                        subtreeViewItem.ItemsSource = returnsubchilds;
                    }
                }
                else
                {

                }
                treeViewItem.Header = munmen.IncName + " - " + munmen.ID;
                treeViewItem.ItemsSource = returnsubchilds;

                m1.Items.Add(treeViewItem);
            }
        }

        /// <summary>
        /// Clears both income inputs and slctinc, so child inserts and deletes need a new tree
        /// selection.
        /// </summary>
        private void ClearTextInc()
        {
            txtIncName.Text = "";
            txtIncUnderName.Text = "";
            slctinc = "";

            txtIncName.Focus();
        }

        /// <summary>
        /// Same non-empty and no '-' rules as the expense names, for the same header parsing
        /// reason.
        /// </summary>
        private bool CheckUserInputInc()
        {
            if (txtIncName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ana Gelir Türü Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtIncName.Focus();
                return false;
            }
            else if (txtIncName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtIncName.Focus();
                return false;
            }

            return true;
        }

        private bool CheckUserInputIncUnder()
        {
            if (txtIncUnderName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Alt Gelir Türü Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtIncUnderName.Focus();
                return false;
            }
            else if (txtIncUnderName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtIncUnderName.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a root income type with IncUpperID 0. Unlike InsertEx, the name is trimmed before
        /// saving, although the '-' check ran on the untrimmed text.
        /// </summary>
        private void InsertInc()
        {
            if (CheckUserInputInc())
            {
                bool result = AccountingProject.Facade.C1IncomeType_Provider.InsertC1IncomeType
               (new AccountingProject.Entity.C1IncomeType()
               {
                   IncName = txtIncName.Text.Trim(),
                   IncDetail = "",
                   IncUpperID = 0
               });
                if (result)
                {
                    accmsgbox = new AccountingMsgBox("", "Ana Gelir Türü Başarıyla Eklendi.", "ok");
                    accmsgbox.ShowDialog();
                    LoadIncData();
                    ClearTextInc();
                }
            }
        }

        /// <summary>
        /// Same check order as InsertExUnder: depth, then input, then selection. The parent ID
        /// comes from SelectCtgIDInc.
        /// </summary>
        private void InsertIncUnder()
        {

            if (!ControlIncDepth())
            {
                if (CheckUserInputIncUnder())
                {
                    if (slctinc != "")
                    {
                        bool result = AccountingProject.Facade.C1IncomeType_Provider.InsertC1IncomeType
                       (new AccountingProject.Entity.C1IncomeType()
                       {
                           IncName = txtIncUnderName.Text.Trim(),
                           IncDetail = "",
                           IncUpperID = SelectCtgIDInc()
                       });
                        if (result)
                        {
                            accmsgbox = new AccountingMsgBox("", "Alt Gelir Türü Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();
                            LoadIncData();
                            ClearTextInc();
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Gelir Türü Seçiniz!", "warning");
                        accmsgbox.ShowDialog();

                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Bu Alt Gelir Türüne Alt Gelir Türü ",
                            "Eklenemez! En Fazla 3 Derinlik Yapılabilir.", "warning");
                accmsgbox.ShowDialog();
            }

        }


        /// <summary>
        /// Parses slctinc the same way as SelectCtgID: "Salary - 3" gives 3. Text without '-' is
        /// looked up by income name, and -1 is returned when nothing matches.
        /// </summary>
        private int SelectCtgIDInc()
        {
            int id = -1;
            if (slctinc.Contains("-"))
            {
                string[] arr = slctinc.Split('-');
                id = Convert.ToInt32(arr[1]);
            }
            else
            {
                AccountingProject.Entity.C1IncomeType incty = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncName(slctinc);

                if (incty != null)
                {
                    id = incty.ID;
                }
            }
            return id;
        }

        /// <summary>
        /// Removes a leaf income type after confirmation. A type that still has children is refused
        /// with a warning.
        /// </summary>
        private void DeleteInc()
        {

            if (slctinc != "")
            {
                int id = SelectCtgIDInc();

                System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> incty = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(id);
                if (incty != null)
                {
                    if (incty.Count == 0)
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        if (accmsgboxdr.ShowDialog() == true)
                        {
                            try
                            {
                                int subid = id;
                                bool result = AccountingProject.Facade.C1IncomeType_Provider.DeleteC1IncomeType(subid);
                                if (result)
                                {
                                    accmsgbox = new AccountingMsgBox("", "Gelir Türü Silindi.", "info");
                                    accmsgbox.ShowDialog();
                                    LoadIncData();
                                    ClearTextInc();
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("Bu Gelir Türü Silinemez!", "Öncelikle Alt Gelir Türlerini Siliniz.", "warning");
                        accmsgbox.ShowDialog();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Gelir Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();

            }
        }

        /// <summary>
        /// Three-level limit for income types, computed as in ControlExDepth: true only when the
        /// selected node's parent has a non-zero parent of its own.
        /// </summary>
        private bool ControlIncDepth()
        {
            bool res = false;

            if (slctinc != "")
            {
                int id = SelectCtgIDInc();

                AccountingProject.Entity.C1IncomeType incty = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByID(id);
                if (incty != null)
                {
                    if (incty.IncUpperID != 0)
                    {
                        AccountingProject.Entity.C1IncomeType subincty = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByID(incty.IncUpperID);
                        if (subincty != null)
                        {
                            if (subincty.IncUpperID != 0)
                            {
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                        }
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Discount tab: customer group names with a discount value. The group named Normal is
        /// locked against edit and delete by ControlDiscNormal, and insert, update and delete are
        /// gated on the permission flags.
        /// </summary>
        private void btnDiscSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertDisc();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnDiscUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_edt)
            {
                UpdateDisc();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnDiscClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextDisc();
        }

        private void btnDiscCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextDisc();
        }

        private void btnDiscDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteDisc();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Loads the focused discount row into the form and switches to edit mode, but only after
        /// ControlDiscNormal allows it; the Normal group shows a warning instead. Exceptions are
        /// swallowed.
        /// </summary>
        private void btnDiscEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ControlDiscNormal())
            {
                try
                {
                    object idValue = gcDisc.GetFocusedRowCellValue("ID");
                    if (idValue == null) return;
                    int id = (int)idValue;
                    AccountingProject.Entity.C1DiscountRate disc = AccountingProject.Facade.C1DiscountRate_Provider.GetC1DiscountRateByID(id);
                    if (disc != null)
                    {
                        txtCstGroupName.Text = disc.CstGroupName;
                        txtDiscName.Text = disc.DiscName;
                        txtDiscDetail.Text = disc.DiscDetail;

                        btnDiscSave.Visibility = System.Windows.Visibility.Collapsed;
                        btnDiscClear.Visibility = System.Windows.Visibility.Collapsed;
                        btnDiscUpdate.Visibility = System.Windows.Visibility.Visible;
                        btnDiscCancel.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Binds discounts and prefixes DiscName with "% " for display, so a stored 10 shows as "%
        /// 10". btnDiscEdit_Click reloads the record by ID, so the form receives the stored value
        /// rather than the prefixed text.
        /// </summary>
        private void LoadDiscData()
        {
            System.Data.DataTable dt = AccountingProject.Facade.C1DiscountRate_Provider.GetAllC1DiscountRate();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        System.Data.DataRow rw = dt.Rows[i];

                        string name = rw["DiscName"].ToString();
                        name = "% " + name;
                        rw["DiscName"] = name;
                    }
                }
            }
            this.gcDisc.ItemsSource = dt;
        }

        /// <summary>
        /// Returns the discount form to insert mode and focuses the group name field.
        /// </summary>
        private void ClearTextDisc()
        {
            txtCstGroupName.Text = "";
            txtDiscName.Text = "";
            txtDiscDetail.Text = "";

            btnDiscSave.Visibility = System.Windows.Visibility.Visible;
            btnDiscClear.Visibility = System.Windows.Visibility.Visible;
            btnDiscUpdate.Visibility = System.Windows.Visibility.Collapsed;
            btnDiscCancel.Visibility = System.Windows.Visibility.Collapsed;

            txtCstGroupName.Focus();
        }

        /// <summary>
        /// Group name and discount value are required; the detail may be empty.
        /// </summary>
        private bool CheckUserInputDisc()
        {
            if (txtCstGroupName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Grubu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCstGroupName.Focus();
                return false;
            }
            else if (txtDiscName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen İskonto Oranı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtDiscName.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Provider lookup of the trimmed group name. Callers treat 0 as an unused name and any
        /// other value as the ID of the row that owns it.
        /// </summary>
        private int ControlCstGroupName()
        {
            int id = Facade.C1DiscountRate_Provider.C1ControlCstGroupName(txtCstGroupName.Text.Trim());

            return id;
        }

        /// <summary>
        /// Returns false after a warning when the focused row's group name is exactly Normal, and
        /// false without a warning when no row is focused. Both btnDiscEdit_Click and DeleteDisc
        /// stop on false.
        /// </summary>
        private bool ControlDiscNormal()
        {
            object idValue = gcDisc.GetFocusedRowCellValue("ID");
            if (idValue == null) return false;
            int id = (int)idValue;
            AccountingProject.Entity.C1DiscountRate disc = AccountingProject.Facade.C1DiscountRate_Provider.GetC1DiscountRateByID(id);
            string name = disc.CstGroupName;

            if (name == "Normal")
            {
                accmsgbox = new AccountingMsgBox("", "Bu Kayıt Silinemez ve Değiştirilemez!", "warning");
                accmsgbox.ShowDialog();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Inserts a group only when the trimmed name is unused. The discount value is stored
        /// untrimmed.
        /// </summary>
        private void InsertDisc()
        {
            if (CheckUserInputDisc())
            {
                if (ControlCstGroupName() == 0)
                {
                    bool result = AccountingProject.Facade.C1DiscountRate_Provider.InsertC1DiscountRate
                   (new AccountingProject.Entity.C1DiscountRate()
                   {
                       CstGroupName = txtCstGroupName.Text.Trim(),
                       DiscName = txtDiscName.Text,
                       DiscDetail = txtDiscDetail.Text.Trim()
                   });

                    if (result)
                    {
                        accmsgbox = new AccountingMsgBox("", "Müşteri Grup Başarıyla Eklendi.", "ok");
                        accmsgbox.ShowDialog();
                        LoadDiscData();
                        ClearTextDisc();
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Bu Müşteri Grup Kayıtlı!", "Lütfen Başka Bir Müşteri Grup Giriniz.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Saves when the group name is unused or already belongs to the row being edited. Example:
        /// editing ID 4 without renaming gets 4 back, so it saves; renaming it to a name owned by
        /// ID 7 gets 7 back, so the duplicate warning shows. The provider lookup can run twice in
        /// the condition.
        /// </summary>
        private void UpdateDisc()
        {
            if (CheckUserInputDisc())
            {
                object idValue = gcDisc.GetFocusedRowCellValue("ID");
                if (idValue == null) return;
                int id = (int)idValue;
                if (ControlCstGroupName() == 0 || ControlCstGroupName() == id)
                {
                    AccountingProject.Entity.C1DiscountRate disc = AccountingProject.Facade.C1DiscountRate_Provider.GetC1DiscountRateByID(id);
                    if (disc != null)
                    {
                        disc.CstGroupName = txtCstGroupName.Text.Trim();
                        disc.DiscName = txtDiscName.Text;
                        disc.DiscDetail = txtDiscDetail.Text.Trim();

                        bool result = AccountingProject.Facade.C1DiscountRate_Provider.UpdateC1DiscountRate(disc);
                        if (result)
                        {
                            accmsgbox = new AccountingMsgBox("", "Müşteri Grup Başarıyla Güncellendi.", "ok");
                            accmsgbox.ShowDialog();
                            LoadDiscData();
                            ClearTextDisc();
                        }
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Bu Müşteri Grup Kayıtlı!", "Lütfen Başka Bir Müşteri Grup Giriniz.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Deletes the focused group after ControlDiscNormal passes and the user confirms. The ID
        /// is read again after the dialog, so the row focused at that moment is the one deleted.
        /// </summary>
        private void DeleteDisc()
        {
            if (ControlDiscNormal())
            {
                accmsgboxdr = new AccountingMsgBoxDR("", "");
                if (accmsgboxdr.ShowDialog() == true)
                {
                    try
                    {
                        object idValue = gcDisc.GetFocusedRowCellValue("ID");
                        if (idValue == null) return;
                        int id = (int)idValue;
                        bool result = AccountingProject.Facade.C1DiscountRate_Provider.DeleteC1DiscountRate(id);
                        if (result)
                        {
                            accmsgbox = new AccountingMsgBox("", "Müşteri Grupı Silindi.", "info");
                            accmsgbox.ShowDialog();
                            LoadDiscData();
                            ClearTextDisc();
                        }

                    }
                    catch (Exception) { }
                }
            }

        }

        /// <summary>
        /// Saving company details is gated on insert rights. LoadCompanyDetails creates the record
        /// when it is missing, so this path always updates an existing cmp.
        /// </summary>
        private void btnCmpSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                UpdateCompanyDetails();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }



        }

        /// <summary>
        /// Adds a bank account for the company. All five fields must be filled and must not exactly
        /// match a stored bank. When the new bank is marked as default, every stored bank is first
        /// set to "0", so the new one becomes the only default. The combo list is reloaded before
        /// the success message.
        /// </summary>
        private void btnAddBank_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                if (CheckUserInputBank())
                {
                    if (!ControlBank())
                    {
                        AccountingProject.Entity.C1CompanyBank bank = new AccountingProject.Entity.C1CompanyBank();
                        bank.CmpAccountNo = txtCmpAccount.Text.Trim();
                        bank.CmpBankName = txtCmpBankName.Text.Trim();
                        bank.CmpBranchCode = txtCmpBranchCode.Text.Trim();
                        bank.CmpBranchName = txtCmpBranchName.Text.Trim();
                        bank.CmpIban = txtCmpIban.Text.Trim();
                        // The default flag is kept as the string "1" or "0", which LoadBank(int),
                        // ControlIsDefBank and the default handler all compare against.
                        bank.IsDefBank = ceIsDefBank.IsChecked.GetValueOrDefault() == true ? "1" : "0";

                        if (bank.IsDefBank == "1")
                        {
                            System.Collections.Generic.List<AccountingProject.Entity.C1CompanyBank> bnklst = 
                            AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBankList();

                            foreach (AccountingProject.Entity.C1CompanyBank stbnk in bnklst)
                            {
                                stbnk.IsDefBank = "0"; 
                                AccountingProject.Facade.C1CompanyBank_Provider.UpdateC1CompanyBank(stbnk);
                            }

                        }

                        bool result = AccountingProject.Facade.C1CompanyBank_Provider.InsertC1CompanyBank(bank);

                        if (result)
                        {

                            LoadBank();
                            accmsgbox = new AccountingMsgBox("", "Banka Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Bu Banka Sistemde Kayıtlı.", "warning");
                        accmsgbox.ShowDialog();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }




        }



        /// <summary>
        /// Updates the bank selected in cbeBank with the form values. It does not clear other
        /// banks' default flags; ceIsDefBank_Checked does that when the box becomes checked.
        /// </summary>
        private void btnEditBank_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_edt)
            {
                if (CheckUserInputBank())
                {

                    int id = (int)cbeBank.EditValue;
                    AccountingProject.Entity.C1CompanyBank bank = AccountingProject.Facade.C1CompanyBank_Provider.GetC1CompanyBankByID(id);
                    if (bank != null)
                    {
                        bank.CmpAccountNo = txtCmpAccount.Text.Trim();
                        bank.CmpBankName = txtCmpBankName.Text.Trim();
                        bank.CmpBranchCode = txtCmpBranchCode.Text.Trim();
                        bank.CmpBranchName = txtCmpBranchName.Text.Trim();
                        bank.CmpIban = txtCmpIban.Text.Trim();
                        bank.IsDefBank = ceIsDefBank.IsChecked.GetValueOrDefault() == true ? "1" : "0";

                        bool result = AccountingProject.Facade.C1CompanyBank_Provider.UpdateC1CompanyBank(bank);

                        if (result)
                        {
                            LoadBank();
                            accmsgbox = new AccountingMsgBox("", "Banka Başarıyla Güncellendi.", "ok");
                            accmsgbox.ShowDialog();
                        }

                    }

                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Güncelleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the bank selected in cbeBank, then reloads the list and clears the form. With no
        /// selection the method returns early.
        /// </summary>
        private void btnDeleteBank_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                if (cbeBank.EditValue == null) return;
                int id = (int)cbeBank.EditValue;

                bool result = AccountingProject.Facade.C1CompanyBank_Provider.DeleteC1CompanyBank(id);
                if (result)
                {

                    LoadBank();
                    accmsgbox = new AccountingMsgBox("", "Banka Başarıyla Silindi.", "ok");
                    accmsgbox.ShowDialog();
                    ClearTextBank();
                }
            }
        }

        /// <summary>
        /// Fills the bank fields from the chosen combo entry. A null EditValue makes the cast
        /// throw, and the exception is swallowed, so the fields stay as they are.
        /// </summary>
        private void cbeBank_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                int id = (int)cbeBank.EditValue;
                LoadBank(id);
            }
            catch (Exception) { }
        }

        private void btnNewBank_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextBank();
        }

        /// <summary>
        /// Makes the bank selected in cbeBank the only default by rewriting every bank's flag: "1"
        /// for the selected ID and "0" for all others. It runs whenever the box becomes checked,
        /// including when LoadBank(int) or LoadCompanyDetails set it in code. With no selection the
        /// cast throws before any update.
        /// </summary>
        private void ceIsDefBank_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                int id = (int)cbeBank.EditValue;
                System.Collections.Generic.List<AccountingProject.Entity.C1CompanyBank> bnklst =
                AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBankList();
                foreach (AccountingProject.Entity.C1CompanyBank stbnk in bnklst)
                {

                    if (stbnk.ID == id)
                    {
                        stbnk.IsDefBank = "1";
                    }
                    else
                    {
                        stbnk.IsDefBank = "0";
                    }
                    AccountingProject.Facade.C1CompanyBank_Provider.UpdateC1CompanyBank(stbnk);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads the company record into cmp. When none exists, a default row is inserted and read
        /// back, and the form is left empty. Otherwise the company fields are copied into the form,
        /// the bank combo text is set to the stored bank name, and the logo is loaded from the Icon
        /// folder beside the executable when CmpImg is not empty. A missing or unreadable image
        /// file is ignored.
        /// </summary>
        private void LoadCompanyDetails()
        {
            cmp = AccountingProject.Facade.C1CompanyDetails_Provider.GetC1CompanyDetails();

            if (cmp == null)
            {
                AccountingProject.Facade.C1CompanyDetails_Provider.InsertC1CompanyDetails();
                cmp = AccountingProject.Facade.C1CompanyDetails_Provider.GetC1CompanyDetails();
            }
            else
            {
                txtCmpAccount.Text = cmp.CmpAccountNo;
                txtCmpAdress.Text = cmp.CmpAdress;
                txtCmpBankName.Text = cmp.CmpBankName;
                cbeBank.Text = cmp.CmpBankName;
                txtCmpBranchCode.Text = cmp.CmpBranchCode;
                txtCmpBranchName.Text = cmp.CmpBranchName;
                // If the box was unchecked, this fires ceIsDefBank_Checked, which acts on
                // cbeBank's current EditValue.
                ceIsDefBank.IsChecked = true;
                txtCmpFax.Text = cmp.CmpFax;
                txtCmpIban.Text = cmp.CmpIban;
                txtCmpMail.Text = cmp.CmpMail;
                txtCmpName.Text = cmp.CmpName;
                txtCmpTaxNo.Text = cmp.CmpTaxNo;
                txtCmpTaxOffice.Text = cmp.CmpTaxOffice;
                txtCmpTel1.Text = cmp.CmpTel1;
                txtCmpTel2.Text = cmp.CmpTel2;
                txtCmpTitle.Text = cmp.CmpTitle;
                txtCmpWebSite.Text = cmp.CmpWebSite;
                if (cmp.CmpImg != "")
                {
                    try
                    {
                        string dir = System.Windows.Forms.Application.StartupPath + "/Icon";
                        string path = dir + "\\" + cmp.CmpImg;
                        imgLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(path));
                    }
                    catch (Exception) { }

                }
            }


        }

        /// <summary>
        /// All five bank fields are required and are checked in form order; the first empty one is
        /// focused.
        /// </summary>
        private bool CheckUserInputBank()
        {
            if (txtCmpAccount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Hesap No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCmpAccount.Focus();
                return false;
            }
            else if (txtCmpBankName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Banka Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCmpBankName.Focus();
                return false;
            }
            else if (txtCmpBranchCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCmpBranchCode.Focus();
                return false;
            }
            else if (txtCmpBranchName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCmpBranchName.Focus();
                return false;
            }
            else if (txtCmpIban.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Iban Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCmpIban.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when a stored bank matches all five fields exactly. Stored values are compared with
        /// the untrimmed text box contents, case-sensitively, and the loop stops at the first
        /// match.
        /// </summary>
        private bool ControlBank()
        {
            bool res = false;
            System.Data.DataTable dt = AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBank();
            foreach (System.Data.DataRow rw in dt.Rows)
            {
                if (rw["CmpBankName"].ToString() == txtCmpBankName.Text &&
                   rw["CmpAccountNo"].ToString() == txtCmpAccount.Text &&
                   rw["CmpBranchCode"].ToString() == txtCmpBranchCode.Text &&
                   rw["CmpBranchName"].ToString() == txtCmpBranchName.Text &&
                   rw["CmpIban"].ToString() == txtCmpIban.Text)
                {
                    res = true;
                    break;
                }
                else
                {
                    res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// True when any stored bank has IsDefBank "1". UpdateCompanyDetails refuses to save
        /// without such a bank.
        /// </summary>
        private bool ControlIsDefBank()
        {
            bool res = false;
            System.Data.DataTable dt = AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBank();
            foreach (System.Data.DataRow rw in dt.Rows)
            {
                if (rw["IsDefBank"].ToString() == "1")
                {
                    res = true;
                    break;
                }
                else
                {
                    res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// Rebinds the bank combo to the full bank table; the form fields are left as they are.
        /// </summary>
        private void LoadBank()
        {
            System.Data.DataTable dt = AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBank();
            cbeBank.ItemsSource = dt;

        }

        /// <summary>
        /// Copies one bank into the form. IsDefBank "1" checks the default box, which in turn fires
        /// ceIsDefBank_Checked.
        /// </summary>
        private void LoadBank(int id)
        {
            AccountingProject.Entity.C1CompanyBank bank = AccountingProject.Facade.C1CompanyBank_Provider.GetC1CompanyBankByID(id);
            if (bank != null)
            {
                txtCmpAccount.Text = bank.CmpAccountNo;
                txtCmpBankName.Text = bank.CmpBankName;
                txtCmpBranchCode.Text = bank.CmpBranchCode;
                txtCmpBranchName.Text = bank.CmpBranchName;
                txtCmpIban.Text = bank.CmpIban;
                ceIsDefBank.IsChecked = bank.IsDefBank == "1" ? true : false;
            }

        }

        /// <summary>
        /// Empties the bank fields and the combo text for a new entry. Unchecking the default box
        /// does not fire the Checked handler.
        /// </summary>
        private void ClearTextBank()
        {
            cbeBank.Text = "";
            txtCmpAccount.Text = "";
            txtCmpBankName.Text = "";
            txtCmpBranchCode.Text = "";
            txtCmpBranchName.Text = "";
            txtCmpIban.Text = "";
            ceIsDefBank.IsChecked = false;
            txtCmpBankName.Focus();
        }

        /// <summary>
        /// Saves the form into cmp, which LoadCompanyDetails must have filled, and needs a default
        /// bank to exist first. The logo is written only when imgLogo holds a BitmapImage built
        /// from a MemoryStream. In that case a new file named imgLogo_ plus the current tick count
        /// and .jpg goes under Icon, and its name is stored in CmpImg.
        /// </summary>
        private void UpdateCompanyDetails()
        {
            if (ControlIsDefBank())
            {
                cmp.CmpAccountNo = txtCmpAccount.Text.Trim();
                cmp.CmpAdress = txtCmpAdress.Text.Trim();
                cmp.CmpBankName = txtCmpBankName.Text.Trim();
                cmp.CmpBranchCode = txtCmpBranchCode.Text.Trim();
                cmp.CmpBranchName = txtCmpBranchName.Text.Trim();
                cmp.CmpFax = txtCmpFax.Text.Trim();
                cmp.CmpIban = txtCmpIban.Text.Trim();
                cmp.CmpMail = txtCmpMail.Text.Trim();
                cmp.CmpName = txtCmpName.Text.Trim();
                cmp.CmpTaxNo = txtCmpTaxNo.Text.Trim();
                cmp.CmpTaxOffice = txtCmpTaxOffice.Text.Trim();
                cmp.CmpTel1 = txtCmpTel1.Text.Trim();
                cmp.CmpTel2 = txtCmpTel2.Text.Trim();
                cmp.CmpTitle = txtCmpTitle.Text.Trim();
                cmp.CmpWebSite = txtCmpWebSite.Text.Trim();
                // The date is stored as text in the current culture's format.
                cmp.CmpRecDate = DateTime.Now.ToString();

                string dir = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Icon\\");

                // The tick count makes each saved logo file name unique, so earlier logo files are
                // not overwritten.
                string filename = "imgLogo_" + DateTime.Now.Ticks + ".jpg";
                string path = dir + "\\" + filename;

                // Outcomes by image source. A null source leaves w null, reading StreamSource
                // throws, and CmpImg becomes empty. A BitmapImage loaded from a file URI, as in
                // LoadCompanyDetails, has a null StreamSource, so SaveFileOnDisk fails with w
                // already set and CmpImg keeps its previous name. A source that is not a
                // BitmapImage fails the cast, leaving w null, so CmpImg is cleared.
                System.Windows.Media.Imaging.BitmapImage w = null;
                try
                {
                    w = (System.Windows.Media.Imaging.BitmapImage)this.imgLogo.Source;
                    System.IO.MemoryStream memory = (System.IO.MemoryStream)w.StreamSource;
                    SaveFileOnDisk(memory, path);
                    cmp.CmpImg = filename;
                }
                catch (Exception)
                {
                    if (w == null)
                    {
                        cmp.CmpImg = "";
                    }
                }

                bool result = AccountingProject.Facade.C1CompanyDetails_Provider.UpdateC1CompanyDetails(cmp);
                if (result)
                {
                    accmsgbox = new AccountingMsgBox("", "Firma Bilgileri Başarıyla Güncellendi.", "ok");
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Banka Seçimi Yapılmaış!", "Lütfen Faturada Gözükecek Banka Seçiniz.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Writes the image in ms as a JPEG no larger than 150 by 100 pixels, keeping its aspect
        /// ratio through ResizeImage. The decoded image is copied into new bitmaps before resizing.
        /// Any failure is rethrown as a plain Exception whose message carries the original one, and
        /// UpdateCompanyDetails catches it.
        /// </summary>
        private void SaveFileOnDisk(System.IO.MemoryStream ms, string FileName)
        {
            try
            {
                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                System.Drawing.Bitmap newBitmap = new System.Drawing.Bitmap(img);

                System.Drawing.Bitmap objsourcebitmap = new System.Drawing.Bitmap(newBitmap);
                System.Drawing.Graphics grfx = System.Drawing.Graphics.FromImage(objsourcebitmap);
                grfx.DrawImage(img, 0, 0, img.Width, img.Height);

                System.Drawing.Bitmap outputBitmap = ResizeImage(objsourcebitmap, new System.Drawing.Size(150, 100));
                outputBitmap.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                img.Dispose();
                newBitmap.Dispose();
                objsourcebitmap.Dispose();
                grfx.Dispose();
            }
            catch (Exception e2)
            {
                throw new Exception("Resim Ekleme Hatası : " + e2.Message);
            }
        }
        /// <summary>
        /// Scales to fit inside size with one factor for both axes, the smaller of the width and
        /// height ratios. For 150x100, a 600x300 image gives 0.25 and 0.333, so 0.25 and 150x75. A
        /// 75x50 image gives 2 for both, so it is enlarged to 150x100. Results are truncated to
        /// int. The source bitmap is disposed, so callers must not use it afterwards.
        /// </summary>
        public static System.Drawing.Bitmap ResizeImage(System.Drawing.Bitmap imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            System.Drawing.Bitmap b = new System.Drawing.Bitmap(destWidth, destHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b);
            // Bicubic interpolation is used for the single DrawImage into the target bitmap.
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            imgToResize.Dispose();
            return b;
        }

        /// <summary>
        /// The personnel tab handlers use the same permission gates as the other tabs: is_ins for
        /// save, is_edt for update and is_del for delete.
        /// </summary>
        private void btnPrsSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertPrs();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnPrsUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_edt)
            {
                UpdatePrs();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnPrsClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextPrs();
        }

        private void btnPrsCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearTextPrs();
        }

        private void btnPrsDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (is_del)
            {
                DeletePrs();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnPrsEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }


        private void LoadPrsData()
        {


        }

        private void ClearTextPrs()
        {

        }

        private bool CheckUserInputPrs()
        {

            return true;
        }

        private int ControlPrsName()
        {
            int id = 0;
            return id;
        }

        private void InsertPrs()
        {


        }

        private void UpdatePrs()
        {


        }

        private void DeletePrs()
        {

        }
    }
}

#pragma warning restore 1591
