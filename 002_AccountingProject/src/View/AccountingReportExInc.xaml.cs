/*
 * Builds two three-level category trees, one for expense types and one for income types, with each
 * node labelled "name - ID (amount ₺)". LoadExData and LoadIncData start from the types whose
 * upper ID is 0 and fetch two more levels by parent ID. For every node they query a cashiering sum
 * keyed by that same "name - ID" text, using exits for expenses and entries for income. A node's
 * amount is its own sum plus the sums beneath it. Both builders run from the control's Loaded
 * handler and again from each tree's own Loaded handler, and each clears its tree first, so reruns
 * replace items rather than adding to them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System.Data;
using System.Windows.Forms;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingReportExInc.xaml
    /// </summary>
    public partial class AccountingReportExInc : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reassigned to a new empty table by each tree build, and set to null by the income report
        /// button.
        /// </summary>
        DataTable dt = null;
        public AccountingReportExInc()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            // Each Loaded adds another Unloaded delegate bound to that load's window; once the
            // KeyDown handler is gone, the removals in the older delegates do nothing.
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            LoadExData();
            LoadIncData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (navFrame != null)
            {
                // Root mode sends GoBack to the frame's first page, and it stays set, so a later
                // Backspace also goes to the first page.
                navFrame.BackNavigationMode = BackNavigationMode.Root;
                navFrame.GoBack();
            }
        }

        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navFrame != null)
                {
                    // Goes back under whatever back mode the frame currently has.
                    navFrame.GoBack();
                }
            }
        }

        private void btnReportInc_Click(object sender, RoutedEventArgs e)
        {
            dt = null;
            // The wait window receives a null table and only the key text.
            WaitWindowExcel wW = new WaitWindowExcel(dt,"exinctype");
            wW.ShowDialog();
        }

        private void btnReportEx_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Fires when the tree itself loads, so the expense tree is rebuilt and every sum query
        /// already run by UserControl_Loaded is repeated.
        /// </summary>
        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            LoadExData();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        /// <summary>
        /// Fills tvExMenu with level-one expense types as expandable items. Level-two types appear
        /// as expandable items when they have children and as plain label strings when they do not,
        /// and level-three types always appear as label strings. Types below the third level are
        /// never fetched, so their amounts are not counted anywhere.
        /// </summary>
        private DataTable LoadExData()
        {
            dt = CreateDTINC();

            // ItemsSource is cleared before Items.Clear because WPF throws when Items is changed
            // directly while ItemsSource is set.
            tvExMenu.ItemsSource = null;
            tvExMenu.Items.Clear();

            System.Windows.Controls.TreeView _tv = tvExMenu;
            System.Windows.Controls.TreeViewItem _tvi1 = null;
            System.Windows.Controls.TreeViewItem _tvi2 = null;
            System.Collections.Generic.List<object> _tvi3 = null;

            // Upper ID 0 selects the top-level types, and an empty list leaves the tree empty.
            System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> Type1Dt = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(0);
            foreach (AccountingProject.Entity.C1ExpenseType type1 in Type1Dt)
            {
                _tvi1 = new System.Windows.Controls.TreeViewItem();
                _tvi3 = new System.Collections.Generic.List<object>();

                // Running total of this level-one type's children, with each child counted as its
                // own sum plus its grandchildren.
                decimal type1total = new decimal();
                int type1id = type1.ID;
                string type1name = type1.ExName;
                // The "name - ID" text is both the shown label and the key for the sum query; for
                // example, name "Fuel" and ID 7 give "Fuel - 7".
                string type1admin = type1name + " - " + type1id;

                // Children are found by the parent's ID, and a type with none keeps an empty child
                // list and shows only its own sum.
                System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> Type1ID = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(type1.ID);
                if (Type1ID.Count > 0)
                {
                    foreach (AccountingProject.Entity.C1ExpenseType type2 in Type1ID)
                    {
                        _tvi2 = new System.Windows.Controls.TreeViewItem();
                        decimal type2total = new decimal();
                        int type2id = type2.ID;
                        string type2name = type2.ExName;
                        string type2admin = type2name + " - " + type2id;

                        System.Collections.Generic.List<AccountingProject.Entity.C1ExpenseType> Type2ID = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(type2.ID);
                        if (Type2ID.Count > 0)
                        {
                            System.Windows.Controls.TreeViewItem _tvi = new System.Windows.Controls.TreeViewItem();
                            System.Collections.Generic.List<object> _tvi33 = new System.Collections.Generic.List<object>();
                            foreach (AccountingProject.Entity.C1ExpenseType type3 in Type2ID)
                            {
                                int type3id = type3.ID;
                                string type3name = type3.ExName;
                                string type3admin = type3name + " - " + type3id;
                                string type3refid = type3admin;

                                // Sum of exits recorded under this level-three label; a leaf has
                                // no children, so this is its whole amount.
                                decimal retamt = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(type3admin);

                                // Children's sums build up here for both the level-two header and
                                // the level-one total.
                                type2total = type2total + retamt;

                                if (retamt != 0)
                                {
                                    // The "#,#.00" format uses the current culture's separators;
                                    // for example, 1234.5 becomes "1.234,50 ₺" under Turkish
                                    // culture.
                                    _tvi33.Add(type3refid + " (" + retamt.ToString("#,#.00 ₺") + ")");
                                }
                                else
                                {
                                    // Zero is written as literal text because "#,#.00" would
                                    // format it as just a separator and two zeros, with no leading
                                    // digit.
                                    _tvi33.Add(type3refid + " (0,00 ₺)");
                                }

                                // The same list is reassigned on each pass, and after the loop it
                                // holds every child label.
                                _tvi.ItemsSource = _tvi33;
                            }

                            string type22name = type2.ExName + " - " + type2.ID;

                            decimal type22totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(type22name);

                            // This adds the node's own sum to its children's: own 100 with
                            // children 40 and 60 gives a header amount of 200.
                            decimal type22ta = type22totalt3 + type2total;

                            if (type22ta != 0)
                            {
                                _tvi.Header = type22name + " (" + type22ta.ToString("#,#.00 ₺") + ")";
                            }
                            else
                            {
                                _tvi.Header = type22name + " (0,00 ₺)";
                            }

                            _tvi3.Add(_tvi);
                        }
                        else
                        {
                            string type22name = type2.ExName + " - " + type2.ID;

                            // A childless level-two type shows only its own exit sum, as a plain
                            // string rather than an expandable item.
                            decimal retamt22 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(type22name);
                            if (retamt22 != 0)
                            {
                                _tvi3.Add(type22name + " (" + retamt22.ToString("#,#.00 ₺") + ")");
                            }
                            else
                            {
                                _tvi3.Add(type22name + " (0,00 ₺)");
                            }
                        }

                        string type1name2 = type2admin;

                        // This uses the same key as type22name, so the level-two own sum is
                        // queried again. With type2total it forms the amount added to the
                        // level-one total, and a type with no children contributes just its own
                        // sum.
                        decimal type11totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(type1name2);

                        decimal type11ta = type11totalt3 + type2total;

                        // Example: level-two amounts of 200 and 50 make type1total 250 before the
                        // level-one type's own sum is added.
                        type1total = type1total + type11ta;

                        if (type11ta != 0)
                        {
                            _tvi2.Header = type1name2 + " (" + type11ta.ToString("#,#.00 ₺") + ")";
                        }
                        else
                        {
                            _tvi2.Header = type1name2 + " (0,00 ₺)";
                        }
                        _tvi2.ItemsSource = _tvi3;
                    }
                }

                string type1name3 = type1admin;

                decimal type1totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(type1name3);

                // Level-one amount is its own sum plus every level-two amount; for example, own 10
                // with children totalling 250 gives 260.
                decimal type1ta = type1totalt3 + type1total;

                if (type1ta != 0)
                {
                    _tvi1.Header = type1name3 + " (" + type1ta.ToString("#,#.00 ₺") + ")";
                }
                else
                {
                    _tvi1.Header = type1name3 + " (0,00 ₺)";
                }

                // A fresh child list is made for each level-one type, so each top item shows only
                // its own children.
                _tvi1.ItemsSource = _tvi3;
                _tv.Items.Add(_tvi1);
            }

            return dt;
        }

        /// <summary>
        /// Rebuilds the income tree when the tree itself loads, on top of the build already done by
        /// UserControl_Loaded.
        /// </summary>
        private void TreeViewInc_Loaded(object sender, RoutedEventArgs e)
        {
            LoadIncData();
        }

        private void TreeViewInc_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        /// <summary>
        /// Mirrors LoadExData for income types, reading children by income upper ID and summing
        /// cashiering entries instead of exits. The labels, the zero text and the roll-up of sums
        /// work the same way.
        /// </summary>
        private DataTable LoadIncData()
        {
            dt = CreateDTINC();

            tvIncMenu.ItemsSource = null;
            tvIncMenu.Items.Clear();

            System.Windows.Controls.TreeView _tv = tvIncMenu;
            System.Windows.Controls.TreeViewItem _tvi1 = null;
            System.Windows.Controls.TreeViewItem _tvi2 = null;
            System.Collections.Generic.List<object> _tvi3 = null;

            // Root income types are selected by upper ID 0, just as in the expense tree.
            System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> Type1Dt = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(0);
            foreach (AccountingProject.Entity.C1IncomeType type1 in Type1Dt)
            {
                _tvi1 = new System.Windows.Controls.TreeViewItem();
                _tvi3 = new System.Collections.Generic.List<object>();

                decimal type1total = new decimal();
                int type1id = type1.ID;
                string type1name = type1.IncName;
                string type1admin = type1name + " - " + type1id;

                System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> Type2ID = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(type1.ID);
                if (Type2ID.Count > 0)
                {
                    foreach (AccountingProject.Entity.C1IncomeType type2 in Type2ID)
                    {
                        _tvi2 = new System.Windows.Controls.TreeViewItem();
                        decimal type2total = new decimal();
                        int type2id = type2.ID;
                        string type2name = type2.IncName;
                        string type2admin = type2name + " - " + type2id;

                        System.Collections.Generic.List<AccountingProject.Entity.C1IncomeType> Type22ID = AccountingProject.Facade.C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(type2.ID);
                        if (Type22ID.Count > 0)
                        {
                            System.Windows.Controls.TreeViewItem _tvi = new System.Windows.Controls.TreeViewItem();
                            System.Collections.Generic.List<object> _tvi33 = new System.Collections.Generic.List<object>();
                            foreach (AccountingProject.Entity.C1IncomeType type3 in Type22ID)
                            {
                                int type3id = type3.ID;
                                string type3name = type3.IncName;
                                string type3admin = type3name + " - " + type3id;
                                string type3refid = type3admin;

                                decimal retamt = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(type3admin);

                                type2total = type2total + retamt;

                                if (retamt != 0)
                                {
                                    _tvi33.Add(type3refid + " (" + retamt.ToString("#,#.00 ₺") + ")");
                                }
                                else
                                {
                                    _tvi33.Add(type3refid + " (0,00 ₺)");
                                }

                                _tvi.ItemsSource = _tvi33;
                            }

                            string type22name = type2.IncName + " - " + type2.ID;

                            // The level-two type's own entry sum, which is added to its children's
                            // total for the header.
                            decimal type22totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(type22name);

                            decimal type22ta = type22totalt3 + type2total;

                            if (type22ta != 0)
                            {
                                _tvi.Header = type22name + " (" + type22ta.ToString("#,#.00 ₺") + ")";
                            }
                            else
                            {
                                _tvi.Header = type22name + " (0,00 ₺)";
                            }

                            _tvi3.Add(_tvi);
                        }
                        else
                        {
                            string type22name = type2.IncName + " - " + type2.ID;

                            decimal retamt22 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(type22name);
                            if (retamt22 != 0)
                            {
                                _tvi3.Add(type22name + " (" + retamt22.ToString("#,#.00 ₺") + ")");
                            }
                            else
                            {
                                _tvi3.Add(type22name + " (0,00 ₺)");
                            }
                        }

                        string type1name2 = type2admin;

                        // As in the expense tree, this repeats the level-two own-sum query and
                        // adds own plus children to the level-one total.
                        decimal type11totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(type1name2);

                        decimal type11ta = type11totalt3 + type2total;

                        type1total = type1total + type11ta;

                        if (type11ta != 0)
                        {
                            _tvi2.Header = type1name2 + " (" + type11ta.ToString("#,#.00 ₺") + ")";
                        }
                        else
                        {
                            _tvi2.Header = type1name2 + " (0,00 ₺)";
                        }
                        _tvi2.ItemsSource = _tvi3;
                    }
                }

                string type1name3 = type1admin;

                decimal type1totalt3 = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(type1name3);

                // Example: own 0 with children of 120 and 30 shows 150, and when everything is
                // zero the node shows "0,00 ₺".
                decimal type1ta = type1totalt3 + type1total;

                if (type1ta != 0)
                {
                    _tvi1.Header = type1name3 + " (" + type1ta.ToString("#,#.00 ₺") + ")";
                }
                else
                {
                    _tvi1.Header = type1name3 + " (0,00 ₺)";
                }

                _tvi1.ItemsSource = _tvi3;
                _tv.Items.Add(_tvi1);
            }

            return dt;
        }

        /// <summary>
        /// Builds a new, empty table with one int column and two string columns; each tree build
        /// replaces dt with one of these.
        /// </summary>
        private DataTable CreateDTINC()
        {
            DataTable dataTable = new DataTable
            {
                Columns =
                       {
                            {"DTID", typeof(int)},
                            {"INCNAME", typeof(string)},
                            {"INCAMONT", typeof(string)},                            
                       }
            };

            return dataTable;
        }
    }
}
