/*
 * Builds and reads a checkable product-category tree under a single "全部" node, and returns what
 * the user checked. InitTree loads every category record from the product business layer into
 * _TypeList and nests level-1 to level-4 records by matching each child's typeid1, typeid2 or
 * typeid3 to its parent's typeid, checking the nodes whose ids were passed in. The TreeView binds
 * to the children of a hidden root. itemchange later walks the same nodes and looks up the checked
 * ones in _TypeList, so InitTree must run first. Context-menu handlers add or remove nodes through
 * each node's parent link.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    /// <summary>
    /// TreeViewCheckBox.xaml 的交互逻辑
    /// </summary>
    public partial class TreeViewCheckBox : BaseControls.BaseUserControl
    {
        /// <summary>
        /// Hidden holder whose only child is the "全部" node; its children collection is the
        /// TreeView's ItemsSource, and it is the one node recursionSelected can never remove
        /// because it has no parent.
        /// </summary>
        TreeItem root;
        private DataTable _Productlist;

        /// <summary>
        /// Every checkbox Click in the XAML goes to BtnReset_Click, so any check or uncheck sets
        /// this to null and raises the change notice.
        /// </summary>
        public DataTable Productlist
        {
            get { return _Productlist; }
            set {
                // The wait cursor stays up while PropertyChanged handlers run synchronously inside
                // RaisePropertyChanged, and the arrow returns once they finish.
                this.Cursor = Cursors.Wait;
                _Productlist = value;
                RaisePropertyChanged("Productlist");
                this.Cursor = Cursors.Arrow;
            }
        }

        private IProductBusiness _ProductService = new ProductBusiness();
        /// <summary>
        /// Flat list of every category record, replaced on each InitTree call; itemchange resolves
        /// checked typeids back to records through it.
        /// </summary>
        private List<t_bi_typeDto> _TypeList = new List<Models.DtoModels.t_bi_typeDto>();



        public TreeViewCheckBox()
        {
            InitializeComponent();
        }



        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {

            bool isInDesignMode = System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
        }

        private static void brandChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }



        /// <summary>
        /// Collects checked nodes into a result of (success flag, id string, category records). The
        /// id string wraps every id in its own commas, so checked ids 5 and 7 give ",5,,7,", and a
        /// caller can search it for ",7," without partial matches.
        /// </summary>
        public BusinessResult itemchange()
        {
            bool flag = false;
            string selected = "";
            var Producttypelist = new ObservableCollection<t_bi_typeDto>();
            // Returns false with an empty string and empty list only when no category list is
            // held; once a list exists the flag is true even if nothing is checked.
            if (_TypeList == null) { return new Models.DtoModels.BusinessResult(flag, selected, Producttypelist); }

            //选中的返回
            string ids = "";
            // The only top item is the "全部" node, so its own check state is never read, and the
            // loop named itemlevel2 already visits level-1 categories.
            foreach (TreeItem itemlevel1 in treeViewMine.Items)
            {
                if (itemlevel1.children.Count > 0)
                {
                    // ToList iterates over a snapshot of the children collection, so a change to
                    // that collection during the walk does not break the loop.
                    foreach (var itemlevel2 in itemlevel1.children.ToList())
                    {
                        if (itemlevel2.IsChecked.Value)
                        {
                            ids += "," + itemlevel2.typeid + ",";
                            // FirstOrDefault takes the first record with a matching typeid; an id
                            // with no record still goes into the string but adds nothing to the
                            // list.
                            if (_TypeList.Where(c => c.typeid == itemlevel2.typeid).FirstOrDefault() != null)
                            {
                                Producttypelist.Add(_TypeList.Where(c => c.typeid == itemlevel2.typeid).FirstOrDefault());
                            }
                        }
                        if (itemlevel2.children.Count > 0)
                        {
                            foreach (var itemlevel3 in itemlevel2.children.ToList())
                            {
                                if (itemlevel3.IsChecked.Value)
                                {
                                    ids += "," + itemlevel3.typeid + ",";
                                    if (_TypeList.Where(c => c.typeid == itemlevel3.typeid).FirstOrDefault() != null)
                                    {
                                        Producttypelist.Add(_TypeList.Where(c => c.typeid == itemlevel3.typeid).FirstOrDefault());
                                    }
                                }
                                if (itemlevel3.children.Count > 0)
                                {
                                    foreach (var itemlevel4 in itemlevel3.children.ToList())
                                    {
                                        if (itemlevel4.IsChecked.Value)
                                        {
                                            ids += "," + itemlevel4.typeid + ",";
                                            if (_TypeList.Where(c => c.typeid == itemlevel4.typeid).FirstOrDefault() != null)
                                            {
                                                Producttypelist.Add(_TypeList.Where(c => c.typeid == itemlevel4.typeid).FirstOrDefault());
                                            }
                                        }
                                        if (itemlevel4.children.Count > 0)
                                        {
                                            // This fifth depth covers children of level-4
                                            // categories, which InitTree never creates but
                                            // MenuItemAddSibling_Click can add.
                                            List<TreeItem> ItemsSource_level5 = itemlevel4.children.ToList();
                                            if (ItemsSource_level5 != null)
                                            {
                                                foreach (var itemlevel5 in ItemsSource_level5)
                                                {
                                                    if (itemlevel5.IsChecked.Value)
                                                    {
                                                        ids += "," + itemlevel5.typeid + ",";
                                                        if (_TypeList.Where(c => c.typeid == itemlevel5.typeid).FirstOrDefault() != null)
                                                        {
                                                            Producttypelist.Add(_TypeList.Where(c => c.typeid == itemlevel5.typeid).FirstOrDefault());
                                                        }

                                                    }

                                                }
                                            }

                                        }

                                    }
                                }

                            }
                        }

                    }
                }
            }

            flag = true;
            selected = ids;
            return new Models.DtoModels.BusinessResult(flag, selected, Producttypelist);
        }



        #region 初始化树
        /// <summary>
        /// Rebuilds the whole tree. An empty or null seltypeids checks only the "全部" node, "-1"
        /// checks every category node, and anything else is split on commas with each piece
        /// compared as a string to a node's typeid; for example "3,8" checks the nodes whose typeid
        /// prints as 3 or 8.
        /// </summary>
        public void InitTree(string seltypeids = "")
        {
            root = new TreeItem();
            TreeItem citem = new TreeItem() { text = "全部", levelid = "0" };
            root.children.Add(citem);
            citem.parent = root;

            _TypeList = new List<t_bi_typeDto>();

            // Null becomes "" so Split and the later comparisons always have a string to work on.
            if (string.IsNullOrEmpty(seltypeids)) { seltypeids = ""; }
            string[] selectedids = seltypeids.Split(',');

            //全部
            if (seltypeids == "")
            {
                citem.IsChecked = true;
            }



            List<t_bi_typeDto> levellist1 = new List<Models.DtoModels.t_bi_typeDto>();
            List<t_bi_typeDto> levellist2 = new List<Models.DtoModels.t_bi_typeDto>();
            List<t_bi_typeDto> levellist3 = new List<Models.DtoModels.t_bi_typeDto>();
            List<t_bi_typeDto> levellist4 = new List<Models.DtoModels.t_bi_typeDto>();



            // If the query returns null, the method stops here before binding, so the TreeView
            // keeps whatever it showed before.
            _TypeList = _ProductService.QueryProductTypeList();
            if (_TypeList == null) { return; }

            // Only records with level 1 become top categories; a lower-level record whose
            // typeid1/typeid2/typeid3 matches no parent never appears in the tree.
            levellist1 = _TypeList.Where(a => a.level == 1).ToList();
            if (levellist1 != null)
            {
                foreach (var level1 in levellist1)
                {
                    TreeItem item1 = new TreeItem() { text = level1.name, typeid = level1.typeid, levelid = "1" };
                    // This gate skips matching when nothing was passed; "-1" still goes through it
                    // but matches no real id unless a typeid prints as -1.
                    if (!string.IsNullOrWhiteSpace(seltypeids) && seltypeids != null)
                    {
                        if (selectedids.ToList()?.IndexOf(Convert.ToString(item1.typeid)) >= 0)
                        {
                            item1.IsChecked = true;
                        }
                    }
                    if (seltypeids == "-1")
                    {
                        item1.IsChecked = true;
                    }
                    citem.children.Add(item1);

                    // A level-2 record hangs under a level-1 node when its typeid1 equals that
                    // node's typeid; level 3 uses typeid2 and level 4 uses typeid3.
                    levellist2 = _TypeList.Where(a => a.level == 2 && a.typeid1 == level1.typeid).ToList();

                    if (levellist2 != null)
                    {
                        foreach (var level2 in levellist2)
                        {
                            TreeItem item2 = new TreeItem() { text = level2.name, typeid = level2.typeid, levelid = "2" };

                            if (!string.IsNullOrWhiteSpace(seltypeids) && seltypeids != null)
                            {
                                if (selectedids.ToList()?.IndexOf(Convert.ToString(item2.typeid)) >= 0)
                                {
                                    item2.IsChecked = true;
                                }
                            }
                            if (seltypeids == "-1")
                            {
                                item2.IsChecked = true;
                            }
                            item1.children.Add(item2);
                            levellist3 = _TypeList.Where(a => a.level == 3 && a.typeid2 == level2.typeid).ToList();

                            if (levellist3 != null)
                            {
                                foreach (var level3 in levellist3)
                                {
                                    TreeItem item3 = new TreeItem() { text = level3.name, typeid = level3.typeid, levelid = "3" };

                                    if (!string.IsNullOrWhiteSpace(seltypeids) && seltypeids != null)
                                    {
                                        if (selectedids.ToList()?.IndexOf(Convert.ToString(item3.typeid)) >= 0)
                                        {
                                            item3.IsChecked = true;
                                        }
                                    }
                                    if (seltypeids == "-1")
                                    {
                                        item3.IsChecked = true;
                                    }
                                    item2.children.Add(item3);

                                    // Items built in these loops get no parent link, unlike the
                                    // "全部" node and nodes added through the menu, so removal by
                                    // parent works only on the latter.
                                    levellist4 = _TypeList.Where(a => a.level == 4 && a.typeid3 == level3.typeid).ToList();

                                    if (levellist4 != null)
                                    {
                                        foreach (var level4 in levellist4)
                                        {
                                            TreeItem item4 = new TreeItem() { text = level4.name, typeid = level4.typeid, levelid = "4" };
                                            if (!string.IsNullOrWhiteSpace(seltypeids) && seltypeids != null)
                                            {
                                                if (selectedids.ToList()?.IndexOf(Convert.ToString(item4.typeid)) >= 0)
                                                {
                                                    item4.IsChecked = true;
                                                }
                                            }
                                            if (seltypeids == "-1")
                                            {
                                                item4.IsChecked = true;
                                            }
                                            item3.children.Add(item4);

                                        }
                                    }

                                }

                            }


                        }

                    }
                }
            }





            //DataBind TreeView
            treeViewMine.ItemsSource = root.children;

            (treeViewMine.Items[0] as TreeItem).IsExpanded = true;
        }



        #endregion

        #region 增删节点
        //新增子节点
        private void MenuItemAddSibling_Click(object sender, RoutedEventArgs e) {
            TreeItem selectNode = treeViewMine.SelectedItem as TreeItem;
            if (selectNode != null)
            {
                // The new node sits as the last child of the selected node with a placeholder name
                // and no typeid.
                TreeItem newNode = new TreeItem() { text = "未输入名称" };
                selectNode.children.Add(newNode); //新节点加到选中节点的子节点
                newNode.parent = selectNode;     //赋值父节点－不然新增的没有父节点。
            }
        }

        //删除
        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Removal goes through the parent's children collection; a node without a parent link
            // has its parent found by searching from the root.
            TreeItem treeitem = treeViewMine.SelectedItem as TreeItem;
            if (treeitem == null) { return; }

            TreeItem parentitem = treeitem.parent ?? FindParentItem(root, treeitem);
            if (parentitem != null)
            {
                parentitem.children.Remove(treeitem);
            }
        }

        private static TreeItem FindParentItem(TreeItem node, TreeItem target)
        {
            if (node == null) { return null; }
            foreach (TreeItem child in node.children)
            {
                if (child == target) { return node; }
                TreeItem found = FindParentItem(child, target);
                if (found != null) { return found; }
            }
            return null;
        }


        /// <summary>
        /// Removes every checked node that has a parent, starting from the hidden root, so the "全部"
        /// node and any menu-added nodes can go.
        /// </summary>
        private void BtnDelAll_Click(object sender, RoutedEventArgs e)
        {
            recursionSelected(root);
        }
        /// <summary>
        /// Children are handled before their parent, and a node returns true only when it removed
        /// itself. A checked child with a parent removes itself, and the parent's scan restarts,
        /// because foreach cannot continue over a collection that was just changed. A scan with no
        /// removal ends the loop.
        /// </summary>
        private bool recursionSelected(TreeItem titem) {
            bool removed = true;
            while (removed)
            {
                removed = false;
                foreach (TreeItem childitem in titem.children)
                {
                    if (recursionSelected(childitem))
                    {
                        removed = true;
                        break;
                    }
                }
            }
            // A null (indeterminate) check state counts as not checked and keeps the node.
            if (titem.IsChecked.HasValue)
            {
                if (titem.IsChecked.Value && titem.parent!=null)
                {
                    titem.parent.children.Remove(titem);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 单个删除
        private void HandleRemoveBtnPreview(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion

        #region 右键菜单

        /// <summary>
        /// Climbs visual parents until the object's runtime type is exactly T, not a subclass, and
        /// returns null when the top is passed without a match.
        /// </summary>
        private static DependencyObject FindParent<T>(DependencyObject obj)
        {
            while (obj != null && obj.GetType() != typeof(T))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj;
        }

        /// <summary>
        /// Builds a one-item menu whose click only shows a message box; nothing is added to the
        /// tree.
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            ContextMenu contextMenu = new ContextMenu();
            MenuItem menuItem1 = new MenuItem();
            menuItem1.Header = "新增";
            menuItem1.Click += ContextMenu_Click;
            contextMenu.Items.Add(menuItem1);
            return contextMenu;
        }
        private void ContextMenu_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("新增节点(菜单关联Command,可以通过Brand流线化和直接Command绑定等自定义方式进行调用", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
        }
        #endregion

        #region 重置查询
        /// <summary>
        /// Wired to every checkbox in the XAML template, so it runs on each user check or uncheck,
        /// after the two-way binding has already written IsChecked.
        /// </summary>
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            Productlist = null;
        }
        #endregion

        #region

        private void HandleRowPreviewLeftMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void HandleRowPreviewLeftMouseButtonDown2(object sender, MouseButtonEventArgs e)
        {
        }


        #endregion
    }
}
