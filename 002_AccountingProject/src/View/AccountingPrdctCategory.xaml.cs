/*
 * Screen for a product category tree that shows up to three levels. On load it hooks Backspace on
 * the host window for back navigation, reads the logged-in user's insert and delete rights, and
 * clears the inputs. LoadCategory builds the tree from provider queries by parent id. A selection
 * is kept as text in slctcat, and SelectCtgID turns that text back into an id, either from a " -
 * id" suffix or by looking up the name. The insert and delete buttons check the rights, validate
 * the input, call the provider, and then reload the tree and clear the text boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using AccountingProject.Facade;
using AccountingProject.Entity;
using AccountingProject.DataAccess;

namespace AccountingProject.View
{
    public partial class AccountingPrdctCategory : UserControl
    {
        AccountingMsgBox accmsgbox = null;
        AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Text of the selected node: either a bare category name or "name - id", and empty when
        /// nothing usable is selected. Its format must stay in step with LoadCategory and
        /// SelectCtgID.
        /// </summary>
        public String slctcat = "";
        /// <summary>
        /// The insert and delete rights start false and change only when UserAuthentication finds
        /// the user.
        /// </summary>
        bool is_ins = false;
        bool is_del = false;
        public AccountingPrdctCategory()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            // The handler is attached to the whole window so Backspace works wherever the focus
            // is. The Unloaded delegate detaches it, so the window does not keep calling into a
            // control that has left the screen.
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };
            UserAuthentication();
            ClearText();
            txtName.Focus();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                // Root mode makes GoBack return to the first page in the frame's history instead
                // of the previous page.
                frame.BackNavigationMode = BackNavigationMode.Root;
                frame.GoBack();
            }
        }

        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (frame != null)
                {
                    frame.GoBack();
                }
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertProductCategory();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnUnderSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertProductCategoryUnder();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del)
            {
                DeleteProductCategory();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            LoadCategory();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tree = sender as TreeView;

            // Top-level nodes, and second-level nodes that have children, are TreeViewItems, so
            // their header name is used. Leaf entries are plain "name - id" strings and are kept
            // as they are. Anything else clears the selection.
            if (tree.SelectedItem is TreeViewItem)
            {
                TreeViewItem treeitem = tree.SelectedItem as TreeViewItem;
                slctcat = treeitem.Header.ToString();
            }
            else if (tree.SelectedItem is string)
            {
                slctcat = tree.SelectedItem.ToString();
            }
            else
            {
                slctcat = "";
            }
        }

        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Root categories are those with parent id 0. A child that has children of its own becomes
        /// a TreeViewItem holding a string list of those grandchildren, and a child without
        /// children becomes a "name - id" string. Deeper levels are never queried. One provider
        /// call is made per displayed category, and the method is called again after every insert
        /// and delete.
        /// </summary>
        private void LoadCategory()
        {

            // ItemsSource is reset before Items.Clear, because WPF does not allow the Items
            // collection to be changed while ItemsSource is set.
            tvMenu.ItemsSource = null;
            tvMenu.Items.Clear();

            TreeView tree = tvMenu;
            System.Collections.Generic.List<C1ProductsCategory> pclist = C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(0);
            
            TreeViewItem myNode = null;
            TreeViewItem treeitemunder = null;
            System.Collections.Generic.List<object> lst = null;
            foreach (C1ProductsCategory p in pclist)
            {
                System.Collections.Generic.List<C1ProductsCategory> subpclist = C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(p.ID);
                myNode = new TreeViewItem();
                lst = new System.Collections.Generic.List<object>();
                if (subpclist.Count > 0)
                {
                    foreach (C1ProductsCategory sub in subpclist)
                    {
                        System.Collections.Generic.List<C1ProductsCategory> subunderlist = C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(sub.ID);
                        treeitemunder = new TreeViewItem();
                        if (subunderlist.Count > 0)
                        {
                            TreeViewItem t1 = new TreeViewItem();
                            System.Collections.Generic.List<object> lst1 = new System.Collections.Generic.List<object>();
                            t1.Header = sub.PrdctCtgName;
                            foreach (C1ProductsCategory s1 in subunderlist)
                            {
                                // A grandchild named Vida with id 12 appears as "Vida - 12".
                                // SelectCtgID later splits on the dash to read the id back.
                                lst1.Add(s1.PrdctCtgName + " - " + s1.ID);
                                t1.ItemsSource = lst1;

                            }
                            lst.Add(t1);
                        }
                        else
                        {
                            // A second-level category without children appears as "name - id", so
                            // it is selected as a string and its id comes from the suffix.
                            lst.Add(sub.PrdctCtgName + " - " + sub.ID);
                        }

                        treeitemunder.Header = sub.PrdctCtgName;
                        treeitemunder.ItemsSource = lst;
                    }
                }
                else
                {
                }
                myNode.Header = p.PrdctCtgName;
                // When the root has no children, lst stays empty and the node shows no children.
                myNode.ItemsSource = lst;

                tree.Items.Add(myNode);
            }
        }

        private void ClearText()
        {
            txtName.Text = "";
            txtCtgUnderName.Text = "";
            txtName.Focus();
        }

        /// <summary>
        /// A dash is rejected because SelectCtgID treats the first dash in a selected entry as the
        /// separator before the id, so a dash in a name would break that parsing.
        /// </summary>
        private bool CheckUserInput()
        {
            if (txtName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ana Kategori Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtName.Focus();
                return false;
            }
            else if (txtName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtName.Focus();
                return false;
            }

            return true;
        }

        private bool CheckUserInputUnder()
        {
            if (txtCtgUnderName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Alt Kategori Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCtgUnderName.Focus();
                return false;
            }
            else if (txtCtgUnderName.Text.Contains("-"))
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen \"-\" İşareti Kullanmayınız!", "warning");
                accmsgbox.ShowDialog();
                txtCtgUnderName.Focus();
                return false;
            }

            return true;
        }

        private void InsertProductCategory()
        {
            if (CheckUserInput())
            {

                // Parent id 0 marks a root category, the same value LoadCategory queries for the
                // top level.
                C1ProductsCategory pc = new C1ProductsCategory()
                {
                    PrdctCtgName = txtName.Text.Trim(),
                    PrdctCtgDetail = "",
                    PrdctCtgUpperID = 0
                };

                bool ispc = C1ProductsCategory_Provider.InsertC1ProductsCategory(pc);
                if (ispc)
                {
                    accmsgbox = new AccountingMsgBox("", "Ana Kategori Başarıyla Eklendi.", "ok");
                    accmsgbox.ShowDialog();

                    LoadCategory();
                    ClearText();

                }
            }
        }

        private void InsertProductCategoryUnder()
        {
            if (CheckUserInputUnder())
            {
                // A result of -1 means the selection could not be resolved to an id. SelectCtgID
                // runs a second time in the initializer below, so a name-based selection is looked
                // up twice.
                if (slctcat != "" && SelectCtgID() != -1)
                {
                    C1ProductsCategory pc = new C1ProductsCategory()
                    {
                        PrdctCtgName = txtCtgUnderName.Text.Trim(),
                        PrdctCtgDetail = "",
                        PrdctCtgUpperID = SelectCtgID()
                    };

                    bool ispc = C1ProductsCategory_Provider.InsertC1ProductsCategory(pc);
                    if (ispc)
                    {
                        accmsgbox = new AccountingMsgBox("", "Alt Kategori Başarıyla Eklendi.", "ok");
                        accmsgbox.ShowDialog();

                        LoadCategory();
                        ClearText();

                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Kategori Seçiniz!", "warning");
                    accmsgbox.ShowDialog();
                }
            }
        }

        /// <summary>
        /// "Vida - 12" splits into "Vida " and " 12", and Convert.ToInt32 ignores the surrounding
        /// whitespace to give 12. Text without a dash is a node header, so the name is looked up
        /// instead. Returns -1 when no category has that name.
        /// </summary>
        private int SelectCtgID()
        {
            int ctgid = -1;

            if (slctcat.Contains("-"))
            {
                String[] ctgarr = slctcat.Split('-');
                ctgid = Convert.ToInt32(ctgarr[1]);
            }
            else
            {
                C1ProductsCategory pc = C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgName(slctcat);
                if (pc != null)
                {
                    ctgid = pc.ID;
                }
            }

            return ctgid;
        }
        /// <summary>
        /// Deletion requires, in this order, a selection, no child categories, no products in the
        /// category, and a Yes in the confirmation dialog. Only a successful delete reloads the
        /// tree.
        /// </summary>
        private void DeleteProductCategory()
        {
            if (slctcat != "")
            {
                int catID = SelectCtgID();
                System.Collections.Generic.List<C1ProductsCategory> subpclist = C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(catID);
                if (subpclist.Count == 0)
                {
                    if (!ControlPrdctCtgIsContainsPrdct(catID))
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        // ShowDialog returns true only when Yes was pressed. Pressing No, or
                        // closing the window without a button, returns false.
                        if (accmsgboxdr.ShowDialog().Value)
                        {
                            // An exception from the delete call is caught here, and no message is
                            // shown.
                            try
                            {
                                int id = catID;
                                bool isok = C1ProductsCategory_Provider.DeleteC1ProductsCategory(id);

                                if (isok)
                                {
                                    accmsgbox = new AccountingMsgBox("", "Kategori Silindi.", "ok");
                                    accmsgbox.ShowDialog();

                                    LoadCategory();
                                    ClearText();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                    accmsgbox = new AccountingMsgBox("Bu Kategori Silinemez!", "Bu Kategoriye Ürün Eklenmiş.", "warning");
                    accmsgbox.ShowDialog();
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Bu Kategori Silinemez!", "Öncelikle Alt Kategorileri Siliniz.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Kategori Seçiniz!", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Returns true when at least one product refers to the category, that is, when the
        /// provider's count is not zero.
        /// </summary>
        private bool ControlPrdctCtgIsContainsPrdct(int id)
        {
            bool isok = true;

            int prcount = C1Products_Provider.ControlC1ProductsPrdctCategoryID(id);
            if (prcount == 0)
            {
                isok = false;
            }

            return isok;
        }

        /// <summary>
        /// Reads USER/login from settings.ini in the executable's folder, falling back to a single
        /// space. If no user matches, both rights stay false and every insert or delete only shows
        /// a message.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile myini = new IniFile(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "settings.ini");
            String username = myini.GetString("USER", "login", " ");

            C1Users u = C1Users_Provider.GetC1UsersByUserName(username);
            if (u != null)
            {
                is_ins = u.IsInsert;
                is_del = u.IsDelete;
            }
        }
    }
}
