/*
 * Builds a checkbox tree of product categories, up to four levels, from a flat list returned by
 * the business layer, and reads back which categories are checked. InitTree must run first: it
 * queries the type list, caches it in typelist, nests nodes under one "top" node using each row's
 * level and parent-id fields, pre-checks nodes from an id string or "A", and binds the result to
 * the TreeView. itemchange then walks the bound nodes and returns the checked ids as a string plus
 * their matching DTOs. Every checkbox click resets Productlist, which raises its change
 * notification, and the private handlers below add, remove or prune nodes around the selected
 * item.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Models.DtoModels;
using System.Collections.Generic;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    /// <summary>
    /// 多级checkbox treeview自定义控件
    /// </summary>
    public partial class TreeViewCheckBox : BaseUserControl
    {
        /// <summary>
        /// Invisible holder whose children collection is the TreeView's ItemsSource; it always
        /// holds the single "top" node that InitTree creates, and it is the starting point for
        /// AllChecked pruning.
        /// </summary>
        private TreeItem _root;
        DataTable productlist;
        /// <summary>
        /// One business object per control instance; only QueryProductTypeList is called on it.
        /// </summary>
        IProductBusiness pb = new ProductBusiness();
        /// <summary>
        /// Flat list of all category rows at every level, replaced on each InitTree call and used
        /// by itemchange to map a checked typeid back to its DTO; before InitTree it is empty
        /// rather than null.
        /// </summary>
        List<t_bi_typeDto> typelist = new List<t_bi_typeDto>();

        public TreeViewCheckBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this shows the wait cursor, stores the table and raises the "Productlist" change
        /// notification through the base class, then restores the arrow cursor, so the wait cursor
        /// only covers whatever listeners run during that notification.
        /// </summary>
        public DataTable Productlist
        {
            get
            {
                return productlist;
            }
            set
            {
                Cursor = Cursors.Wait;
                productlist = value;
                RaisePropertyChanged("Productlist");
                Cursor = Cursors.Arrow;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
        }

        #region 事件
        private static void StatusCheckBox_Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 返回所选typeid集合
        /// </summary>
        /// <returns></returns>
        public BusinessResult itemchange()
        {
            // Defaults used when InitTree found no category data: false, an empty message and an
            // empty collection.
            bool result = false;
            string msg = "";
            var returntypelist = new ObservableCollection<t_bi_typeDto>();
            if (typelist == null)
            {
                return new BusinessResult(result, msg, returntypelist);
            }

            string selecttypeids = "";//所选typeid集合
            // Items is _root.children, so this loop normally sees only the "top" node; its own
            // check state is never read, and collection starts at level 1 below it.
            foreach (TreeItem item in this.treeViewMine.Items)
            {
                if (item.children.Count > 0)
                {
                    foreach (var level1Item in item.children.ToList())
                    {
                        //级别1
                        if (level1Item.IsChecked.Value)
                        {
                            // Each id is wrapped in commas on both sides, so checked ids 5 and 7
                            // give ",5,,7,"; a caller can test membership by searching for ",5,"
                            // without matching 15 or 57.
                            selecttypeids += "," + level1Item.typeid + ",";
                            // Uses the first DTO with this typeid; a checked node with no matching
                            // row still adds its id to the string but adds nothing to the returned
                            // list.
                            if (typelist.Where(c => c.typeid == level1Item.typeid).FirstOrDefault() != null)
                            {
                                returntypelist.Add(typelist.Where(c => c.typeid == level1Item.typeid).FirstOrDefault());
                            }
                        }
                        // Children are visited whether or not the parent is checked, so a checked
                        // child under an unchecked parent is still collected, and a checked parent
                        // does not imply its children.
                        if (level1Item.children.Count > 0)
                        {
                            foreach (var level2Item in level1Item.children.ToList())
                            {
                                //级别2
                                if (level2Item.IsChecked.Value)
                                {
                                    selecttypeids += "," + level2Item.typeid + ",";

                                    if (typelist.Where(c => c.typeid == level2Item.typeid).FirstOrDefault() != null)
                                    {
                                        returntypelist.Add(typelist.Where(c => c.typeid == level2Item.typeid).FirstOrDefault());
                                    }
                                }
                                if (level2Item.children.Count > 0)
                                {
                                    foreach (var level3Item in level2Item.children.ToList())
                                    {
                                        //级别3
                                        if (level3Item.IsChecked.Value)
                                        {
                                            selecttypeids += "," + level3Item.typeid + ",";

                                            if (typelist.Where(c => c.typeid == level3Item.typeid).FirstOrDefault() != null)
                                            {
                                                returntypelist.Add(typelist.Where(c => c.typeid == level3Item.typeid).FirstOrDefault());
                                            }
                                        }
                                        if (level3Item.children.Count > 0)
                                        {
                                            var level4Items = level3Item.children.ToList();
                                            //级别4
                                            if (level4Items != null)
                                            {
                                                foreach (var level4Item in level4Items)
                                                {
                                                    if (level4Item.IsChecked.Value)
                                                    {
                                                        selecttypeids += "," + level4Item.typeid + ",";

                                                        if (typelist.Where(c => c.typeid == level4Item.typeid).FirstOrDefault() != null)
                                                        {
                                                            returntypelist.Add(typelist.Where(c => c.typeid == level4Item.typeid).FirstOrDefault());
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

            // Success is reported even when nothing is checked; then msg is an empty string and
            // the list is empty.
            result = true;
            msg = selecttypeids;

            return new BusinessResult(result, msg, returntypelist);
        }

        /// <summary>
        /// 根据选中typeids显示
        /// </summary>
        /// <param name="seltypeids"></param>
        public void InitTree(string seltypeids = "")
        {
            // Each call builds a fresh tree, so check and expand state from an earlier call is
            // discarded once ItemsSource is reassigned below.
            _root = new TreeItem();
            TreeItem item = new TreeItem();
            // The top node has no typeid and levelid "top", which is why itemchange skips its
            // check state.
            item.text = "统计品种";
            item.levelid = "top";

            _root.children.Add(item);
            item.parent = _root;

            typelist = new List<t_bi_typeDto>();
            string tmpids = seltypeids;
            if (string.IsNullOrEmpty(tmpids))
            {
                tmpids = "";
            }
            // Tokens are compared exactly, with no trimming, so "5, 7" selects id 5 but not 7,
            // because the second token is " 7"; an empty input gives one empty token, which the
            // whitespace checks below ignore.
            string[] selids = tmpids.Split(',');
            // "A" selects everything: the top node here and every node at each level below.
            if (tmpids == "A")
            {
                item.IsChecked = true;
            }

            List<t_bi_typeDto> typelist2 = new List<t_bi_typeDto>();
            List<t_bi_typeDto> typelist3 = new List<t_bi_typeDto>();
            List<t_bi_typeDto> typelist4 = new List<t_bi_typeDto>();

            // When the query returns null the method stops before binding, so the TreeView keeps
            // its previous source and itemchange will then report false.
            typelist = pb.QueryProductTypeList();
            if (typelist == null)
            {
                return;
            }
            //级别1
            var typelist1 = typelist.Where(a => a.level == 1)?.ToList();
            // Nesting follows parent-id fields on each row: level 2 rows point to their level 1
            // parent through typeid1, level 3 rows through typeid2, level 4 rows through typeid3.
            // Rows whose parent id matches no shown node are never displayed, and each level
            // rescans the whole typelist.
            if (typelist1 != null)
            {
                foreach (var ty1 in typelist1)
                {
                    TreeItem item1 = new TreeItem();
                    item1.text = ty1.name;
                    item1.typeid = ty1.typeid;
                    item1.levelid = "1";
                    // A node is pre-checked when its typeid, converted to a string, equals one of
                    // the tokens; for "3,12" nodes 3 and 12 are checked but not 1 or 2.
                    if (!string.IsNullOrWhiteSpace(tmpids) && selids != null && selids.ToList()?.IndexOf(Convert.ToString(item1.typeid)) >= 0)
                    {
                        item1.IsChecked = true;
                    }
                    if (tmpids == "A")
                    {
                        item1.IsChecked = true;
                    }
                    // The node is added after its check state is set, so it appears already
                    // checked.
                    item.children.Add(item1);

                    // Level 2 rows whose typeid1 equals this level 1 id; Where never returns null,
                    // so an empty result just adds no children.
                    typelist2 = typelist.Where(a => a.level == 2 && a.typeid1 == ty1.typeid)?.ToList();
                    if (typelist2 != null)
                    {
                        foreach (var ty2 in typelist2)
                        {
                            TreeItem item2 = new TreeItem();
                            item2.text = ty2.name;
                            item2.typeid = ty2.typeid;
                            item2.levelid = "2";
                            if (!string.IsNullOrWhiteSpace(tmpids) && selids != null && selids.ToList()?.IndexOf(Convert.ToString(item2.typeid)) >= 0)
                            {
                                item2.IsChecked = true;
                            }
                            if (tmpids == "A")
                            {
                                item2.IsChecked = true;
                            }
                            item1.children.Add(item2);

                            // Level 3 rows are matched to their level 2 parent through typeid2.
                            typelist3 = typelist.Where(a => a.level == 3 && a.typeid2 == ty2.typeid)?.ToList(); ;
                            if (typelist3 != null)
                            {
                                foreach (var ty3 in typelist3)
                                {
                                    TreeItem item3 = new TreeItem();
                                    item3.text = ty3.name;
                                    item3.typeid = ty3.typeid;
                                    item3.levelid = "3";
                                    if (!string.IsNullOrWhiteSpace(tmpids) && selids != null && selids.ToList()?.IndexOf(Convert.ToString(item3.typeid)) >= 0)
                                    {
                                        item3.IsChecked = true;
                                    }
                                    if (tmpids == "A")
                                    {
                                        item3.IsChecked = true;
                                    }
                                    item2.children.Add(item3);

                                    // Level 4 rows are matched to their level 3 parent through
                                    // typeid3; nothing below level 4 is built.
                                    typelist4 = typelist.Where(a => a.level == 4 && a.typeid3 == ty3.typeid)?.ToList();
                                    if (typelist4 != null)
                                    {
                                        foreach (var ty4 in typelist4)
                                        {
                                            TreeItem item4 = new TreeItem();
                                            item4.text = ty4.name;
                                            item4.typeid = ty4.typeid;
                                            item4.levelid = "4";
                                            if (!string.IsNullOrWhiteSpace(tmpids) && selids != null && selids.ToList()?.IndexOf(Convert.ToString(item4.typeid)) >= 0)
                                            {
                                                item4.IsChecked = true;
                                            }
                                            if (tmpids == "A")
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
            // Binding _root.children shows the "top" node as the single root; the next line
            // expands it through the two-way IsExpanded binding in the item container style, which
            // needs the bound item to exist at index 0.
            this.treeViewMine.ItemsSource = _root.children;

            var t = new TreeItem();
            ((TreeItem)this.treeViewMine.Items[0]).IsExpanded = true;
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddOneLevel(object sender, RoutedEventArgs e)
        {
            // Adds a child labelled "一级菜单" under the selected node and sets its parent link so
            // Remove can later detach it; nothing happens when no node is selected.
            var curItem = this.treeViewMine.SelectedItem as TreeItem;
            if (curItem == null)
            {
                return;
            }
            else
            {
                TreeItem item = new TreeItem();
                item.text = "一级菜单";
                curItem.children.Add(item);
                item.parent = curItem;
            }
        }
        #endregion
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Remove(object sender, RoutedEventArgs e)
        {
            // Detaches the selected node from its parent's children, which removes it and its
            // subtree from the view through the binding. A node loaded by InitTree has no parent
            // link, so its parent is found by a search from the root.
            var curItem = this.treeViewMine.SelectedItem as TreeItem;
            var parentItem = curItem == null ? null : curItem.parent ?? FindParentItem(_root, curItem);
            if (parentItem == null)
            {
                return;
            }
            parentItem.children.Remove(curItem);

        }

        private static TreeItem FindParentItem(TreeItem node, TreeItem target)
        {
            if (node == null)
            {
                return null;
            }
            foreach (TreeItem child in node.children)
            {
                if (child == target)
                {
                    return node;
                }
                TreeItem found = FindParentItem(child, target);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllChecked(object sender, RoutedEventArgs e)
        {
            // Prunes every checked node, starting from the invisible root.
            CheckChecks(_root);
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CheckChecks(TreeItem item)
        {
            // Depth first: when a child removes itself (returns true), the children collection has
            // changed, so instead of continuing this enumeration, which would throw, the whole
            // node is checked again from the start. After all children are processed, a checked
            // node that has a parent removes itself and reports true.
            foreach (var child in item.children)
            {
                if (CheckChecks(child))
                    return CheckChecks(item);
            }
            // An indeterminate (null) check state counts as unchecked, so such nodes are kept.
            if (item.IsChecked.HasValue)
            {
                var parentItem = item.parent ?? FindParentItem(_root, item);
                if (item.IsChecked.Value && parentItem != null)
                {
                    parentItem.children.Remove(item);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #region 测试事件
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void CheckBox_Click(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            // Runs on every checkbox click in the tree, after the two-way binding has already
            // updated IsChecked, so listeners to the Productlist change see the new check state.
            Productlist =null;
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Climbs the visual tree until the element's exact runtime type is T, so subclasses of T
        /// do not match; returns null when no ancestor matches.
        /// </summary>
        private static DependencyObject GetVisualParentTargetTypes<T>(DependencyObject sender)
        {

            while (sender != null && sender.GetType() != typeof(T))
            {
                sender = VisualTreeHelper.GetParent(sender);
            }

            return sender;
        }
        /// <summary>
        /// Each call builds a new menu with one item wired to OnTreeChanged, so handlers do not
        /// pile up on a shared menu.
        /// </summary>
        private ContextMenu GetMenuItem()
        {
            var _contextMenu = new ContextMenu();
            MenuItem mi = new MenuItem();
            mi.Header = "测试";
            mi.Click += this.OnTreeChanged;
            _contextMenu.Items.Add(mi);
            return _contextMenu;
        }
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeChanged(object sender, RoutedEventArgs e)
        {

            // Shows fixed debug text in an OK/Cancel box; the returned button is ignored, so both
            // choices behave the same.
            MessageBox.Show(@" #sender传过来不知道是什么,可以与传过来的值进行转换#
                                var tree = sender as TreeItem;
                                foreach (var item in _contextMenu.Items)
                                {
                                    var menu = item as MenuItem;
                                    if (menu == null)
                                        continue;
                                    menu.Click += OnTreeChanged;

                                }
                MessageBoxResult result = MessageBox.Show(""Cancel your operation?"", 
                         ""System Notice"", MessageBoxButton.OKCancel, MessageBoxImage.Question);
             ", "调试", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

    }
}
