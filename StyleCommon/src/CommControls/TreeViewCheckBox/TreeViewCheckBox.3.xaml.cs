/*
 * Shows product categories as a checkbox tree of up to four levels under one root node, and turns
 * the checked state back into a comma-delimited id string plus the matching category records.
 * InitTree queries every category through the product business object and keeps the result in
 * listType. It builds TreeItem nodes under a hidden holder node and binds the holder's children to
 * treeViewMine. itemchange later walks that bound tree and looks each checked id up in listType,
 * so its result reflects the data from the latest InitTree call. The context-menu handlers add,
 * remove or prune nodes in the same tree, finding a node's parent through its parent field or by
 * searching down from the holder.
 */
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CheckCom;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    /// <summary>
    /// TreeViewCheckBox.xaml 的交互逻辑
    /// </summary>
    public partial class TreeViewCheckBox : BaseUserControl
    {
        /// <summary>
        /// Created with the control and used by InitTree to fetch the full category list.
        /// </summary>
        ComBusinessLayer.IBaseBusiness.IProductBusiness _ProductBusiness = new ComBusinessLayer.BaseBusiness.ProductBusiness();
        private DataTable _productlist;
        /// <summary>
        /// Bindable table: the setter switches to the wait cursor, stores the value and raises the
        /// Productlist notification, then restores the arrow cursor.
        /// </summary>
        public DataTable Productlist
        {
            get { return _productlist; }
            set
            {
                Cursor = Cursors.Wait;
                _productlist = value;
                RaisePropertyChanged("Productlist");
                Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Categories from the last InitTree query, which itemchange resolves checked ids against;
        /// it starts as an empty list and becomes null if the query returns null.
        /// </summary>
        List<Models.DtoModels.t_bi_typeDto> listType = new List<Models.DtoModels.t_bi_typeDto>();
        public TreeViewCheckBox()
        {
            InitializeComponent();
        }

     

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns early in the designer; the tree itself is filled by InitTree, not here.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Hidden holder node set by InitTree; its children collection is the ItemsSource of
        /// treeViewMine, and it is where parent searches and pruning start.
        /// </summary>
        TreeItem list ;
        /// <summary>
        /// 返回整个树的选择情况 备用
        /// </summary>
        public Models.DtoModels.BusinessResult itemchange()
        {
            // The result starts as failure with an empty message and stays so only when listType
            // is null.
            bool state = false;
            string msg = "";
            ObservableCollection<Models.DtoModels.t_bi_typeDto> ptypelist = new ObservableCollection<Models.DtoModels.t_bi_typeDto>();
            if (listType == null)
            {
                return new Models.DtoModels.BusinessResult(state, msg, ptypelist);
            }
            string typeids = "";
            // The only top-level item is the root node, so the nested loops below read levels 1 to
            // 4 and the root's own check state is never reported.
            foreach (var item in treeViewMine.Items)
            {
                TreeItem typerow = item as TreeItem;
                if (typerow.children.Count > 0)
                {
                    List<TreeItem> typelist = typerow.children.ToList();
                    foreach (var itemtype in typelist)
                    {
                        if (itemtype.IsChecked == true)
                        {
                            // Each level wraps its id in as many commas as its depth: checked
                            // level-1 id 3 and level-2 id 7 give ",3,,,7,,", which splits on
                            // commas into empty strings plus "3" and "7", the form InitTree
                            // accepts back as seltypeids.
                            typeids += "," + itemtype.typeid + ",";
                            if (listType.Where(c => c.typeid == itemtype.typeid).FirstOrDefault() != null)
                            {
                                // Adds the first record whose typeid matches; a checked node with
                                // no matching record still appears in the id string but not in the
                                // list.
                                ptypelist.Add(listType.Where(c => c.typeid == itemtype.typeid).FirstOrDefault());
                            }
                        }

                        if (itemtype.children.Count > 0)
                        {
                            List<TreeItem> typelistchild = itemtype.children.ToList();
                            foreach (var itemtypechild in typelistchild)
                            {
                                if (itemtypechild.IsChecked == true)
                                {
                                    typeids += ",," + itemtypechild.typeid + ",,";
                                    if (listType.Where(c => c.typeid == itemtypechild.typeid).FirstOrDefault() != null)
                                    {
                                        ptypelist.Add(listType.Where(c => c.typeid == itemtypechild.typeid).FirstOrDefault());
                                    }
                                }

                                if (itemtypechild.children.Count > 0)
                                {
                                    List<TreeItem> typelistchildchild = itemtypechild.children.ToList();
                                    foreach (var itemtypechildchild in typelistchildchild)
                                    {
                                        if (itemtypechildchild.IsChecked == true)
                                        {
                                            typeids += ",,," + itemtypechildchild.typeid + ",,,";
                                            if (listType.Where(c => c.typeid == itemtypechildchild.typeid).FirstOrDefault() != null)
                                            {
                                                ptypelist.Add(listType.Where(c => c.typeid == itemtypechildchild.typeid).FirstOrDefault());
                                            }
                                        }

                                        if (itemtypechildchild.children.Count > 0)
                                        {
                                            List<TreeItem> typelistchildchildchild = itemtypechildchild.children.ToList<TreeItem>();
                                            if (typelistchildchildchild != null)
                                            {
                                                foreach (var itemtypechildchildchild in typelistchildchildchild)
                                                {
                                                    if (itemtypechildchildchild.IsChecked == true)
                                                    {
                                                        typeids += ",,,," + itemtypechildchildchild.typeid + ",,,,";
                                                        if (listType.Where(c => c.typeid == itemtypechildchildchild.typeid).FirstOrDefault() != null)
                                                        {
                                                            ptypelist.Add(listType.Where(c => c.typeid == itemtypechildchildchild.typeid).FirstOrDefault());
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
            // Reached for any tree, even one with nothing checked, in which case msg is empty and
            // the list has no items.
            state = true;
            msg = typeids;
            return new Models.DtoModels.BusinessResult(state, msg, ptypelist);
        }

        /// <summary>
        /// 加载树
        /// </summary>
        /// <param name="seltypeids">,3,4,5,</param>
        public void InitTree(string seltypeids = "")
        {
            ///大概思路
            ///1、初始化对象标签
            ///2、初始化大分类(第一级结点)，默认父结点
            ///3、逐级插入
            ///4、如果参数不为空则设置选中结点
            //1、初始化对象
            list = new TreeItem();

            //根节点
            TreeItem root = new TreeItem();
            // The root carries no typeid, so it is checked only through the "-1" case below.
            root.text = "产品分类";
            root.levelid = "0";
            list.children.Add(root);
            // Only the root gets a parent link here; category nodes built below have none, so
            // removal and pruning fall back to FindParentItem for them.
            root.parent = list;

            //2、初始化分类对象
            listType = new List<Models.DtoModels.t_bi_typeDto>();

            string seltype = seltypeids;
            if (string.IsNullOrEmpty(seltype))
            {
                seltype = "";
            }
            // Splitting ",3,4,5," gives "", "3", "4", "5", ""; nodes are checked by exact token
            // match, so typeid 34 is not selected by "3" and the empty tokens match nothing.
            string[] selecttypeidarr = seltype.Split(',');
            // "-1" means select all: the root here and every category node further down are
            // checked.
            if (seltype == "-1")
            {
                root.IsChecked = true;
            }

            List<Models.DtoModels.t_bi_typeDto> classlist1 = new List<Models.DtoModels.t_bi_typeDto>();
            List<Models.DtoModels.t_bi_typeDto> classlist2 = new List<Models.DtoModels.t_bi_typeDto>();
            List<Models.DtoModels.t_bi_typeDto> classlist3 = new List<Models.DtoModels.t_bi_typeDto>();
            List<Models.DtoModels.t_bi_typeDto> classlist4 = new List<Models.DtoModels.t_bi_typeDto>();

            // A null result ends the method before the tree is rebound, although list already
            // points to the new holder.
            listType = _ProductBusiness.QueryProductTypeList();
            if (listType == null)
            {
                return;
            }
            // Level-1 records are the top categories; deeper levels are linked through parent-id
            // fields, level 2 by typeid1, level 3 by typeid2 and level 4 by typeid3, each compared
            // with the typeid of the node being filled.
            classlist1 = listType.Where(a => a.level == 1).ToList();
            //3、逐级初始化
            if (classlist1 != null)
            {
                foreach (var itemclass1 in classlist1)
                {
                    TreeItem classrow1 = new TreeItem();
                    classrow1.text = itemclass1.name;
                    classrow1.typeid = itemclass1.typeid;
                    classrow1.levelid = "1";
                    
                    if (!string.IsNullOrWhiteSpace(seltype))
                    {
                        // Convert.ToString turns the typeid into the same text form as the split
                        // tokens before the lookup.
                        if (selecttypeidarr?.ToList().IndexOf(Convert.ToString(classrow1.typeid)) >= 0)
                        {
                            classrow1.IsChecked = true;
                        }
                    }

                    //根节点全选
                    if (seltype == "-1")
                    {
                        classrow1.IsChecked = true;
                    }
                    root.children.Add(classrow1);


                    // listType is filtered again for every parent node, so build time grows with
                    // the number of categories times the number of parents.
                    classlist2 = listType.Where(a => a.level == 2 && a.typeid1 == itemclass1.typeid).ToList();
                    if (classlist2 != null)
                    {
                        foreach (var itemclass2 in classlist2)
                        {
                            TreeItem classrow2 = new TreeItem();
                            classrow2.text = itemclass2.name;
                            classrow2.typeid = itemclass2.typeid;
                            classrow2.levelid = "2";
                            if (!string.IsNullOrWhiteSpace(seltype))
                            {
                                if (selecttypeidarr?.ToList().IndexOf(Convert.ToString(classrow2.typeid)) >= 0)
                                {
                                    classrow2.IsChecked = true;
                                }
                            }
                            //根节点全选
                            if (seltype == "-1")
                            {
                                classrow2.IsChecked = true;
                            }
                            classrow1.children.Add(classrow2);


                            classlist3 = listType.Where(a => a.level == 3 && a.typeid2 ==
                         itemclass2.typeid).ToList();
                            if (classlist3 != null)
                            {
                                foreach (var itemclass3 in classlist3)
                                {
                                    TreeItem classrow3 = new TreeItem();
                                    classrow3.text = itemclass3.name;
                                    classrow3.typeid = itemclass3.typeid;
                                    classrow3.levelid = "3";
                                    if (!string.IsNullOrWhiteSpace(seltype))
                                    {
                                        if (selecttypeidarr?.ToList().IndexOf(Convert.ToString(classrow3.typeid)) >= 0)
                                        {
                                            classrow3.IsChecked = true;
                                        }
                                    }
                                    //根节点全选
                                    if (seltype == "-1")
                                    {
                                        classrow3.IsChecked = true;
                                    }
                                    classrow2.children.Add(classrow3);

                                    // Level 4 is the deepest level built; records with a higher
                                    // level never enter the tree.
                                    classlist4 = listType.Where(a => a.level == 4 && a.typeid3 == itemclass3.typeid).ToList();
                                    if (classlist4 != null)
                                    {
                                        foreach (var itemclass4 in classlist4)
                                        {
                                            TreeItem classrow4 = new TreeItem();
                                            classrow4.text = itemclass4.name;
                                            classrow4.typeid = itemclass4.typeid;
                                            classrow4.levelid = "4";
                                            if (!string.IsNullOrWhiteSpace(seltype))
                                            {
                                                if (selecttypeidarr?.ToList().IndexOf(Convert.ToString(classrow4.typeid)) >= 0)
                                                {
                                                    classrow4.IsChecked = true;
                                                }
                                            }
                                            //根节点全选
                                            if (seltype == "-1")
                                            {
                                                classrow4.IsChecked = true;
                                            }
                                            classrow3.children.Add(classrow4);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Binding the holder's children makes the root the single top-level row.
            treeViewMine.ItemsSource = list.children;

            // Items[0] is the root; expanding it shows the level-1 categories on load.
            TreeItem firtstnote = treeViewMine.Items[0] as TreeItem;
            firtstnote.IsExpanded = true;
        }

        private void treeViewMine_MouseDown(object sender, MouseButtonEventArgs e)
        {
           
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Adds a child under the selected item and links its parent, so later removal finds it
            // without a search; with nothing selected nothing happens.
            TreeItem treeitem = treeViewMine.SelectedItem as TreeItem;
            if (treeitem != null)
            {
                TreeItem item = new TreeItem();
                item.text = "新节点";
                treeitem.children.Add(item);
                item.parent = treeitem;
            }
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            TreeItem treeitem = treeViewMine.SelectedItem as TreeItem;
            // The parent comes from the node's parent link if set, otherwise from a search
            // starting at the holder; with nothing selected or no parent found, nothing is
            // removed. Removing the root takes it out of the holder's children, the collection
            // bound to the tree.
            TreeItem parentitem = treeitem == null ? null : treeitem.parent ?? FindParentItem(list, treeitem);
            if (parentitem != null)
                parentitem.children.Remove(treeitem);
        }

        private static TreeItem FindParentItem(TreeItem node, TreeItem target)
        {
            // Depth-first search from node comparing children with target by ==; returns the node
            // whose children contain target, or null when target is node itself or not below it.
            if (node == null) { return null; }
            foreach (TreeItem child in node.children)
            {
                if (child == target) { return node; }
                TreeItem found = FindParentItem(child, target);
                if (found != null) { return found; }
            }
            return null;
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            // Pruning starts at the hidden holder, so the root itself is removed when it is
            // checked.
            MyPrune(list);
        }

        // 按选择状态裁剪（只删除叶子）
        private bool MyPrune(TreeItem item)
        {
            // 判断是否已经是叶子
            while (true)
            {
                // The pass over children restarts after each removal, because a child that prunes
                // itself has changed the collection being enumerated; the loop ends after a pass
                // that removes nothing.
                bool removed = false;
                // 遍历子节点
                foreach (var child in item.children)
                {
                    // 删除后重新遍历
                    if (MyPrune(child))
                    {
                        removed = true;
                        break;
                    }
                }
                if (!removed) break;
            }

            // Nodes whose check state is null (undetermined) are kept.
            if (item.IsChecked != null)
            {
                // 判断是否叶子并已选中
                TreeItem parentitem = item.parent ?? FindParentItem(list, item);
                // A checked node is removed after its children are pruned, together with any
                // unchecked descendants still under it: for checked A with checked child B and
                // unchecked child C, B goes first, then A with C. The holder has no parent, so it
                // stays.
                if (item.IsChecked == true && parentitem != null)
                {
                    // 移除自己
                    parentitem.children.Remove(item);
                    return true;
                }
            }
            return false;
        }

        private void TreeViewItem_Selected(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Walks up the visual tree, starting with the given item itself.
        /// </summary>
        /// <typeparam name="T">The exact type of the queried item.</typeparam>
        /// <param name="child">The item to start from.</param>
        /// <returns>The first item whose type is exactly the submitted
        /// type parameter. If no matching item can be found, a null
        /// reference is being returned.</returns>
        private static DependencyObject TryFindParent<T>(DependencyObject child)
        {
            // Compares the exact runtime type, so subclasses of T do not match; at the top of the
            // visual tree GetParent yields null and the loop ends with null.
            while (child != null && child.GetType() != typeof(T))
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child;
        }

        private ContextMenu Mymenu()
        {
            // Each call makes a new menu with one item wired to itemgetptargg_Click.
            ContextMenu menu = new ContextMenu();
            MenuItem menuitem = new MenuItem();
            menuitem.Header = "获取父节点";
            menuitem.Click += new RoutedEventHandler(itemgetptargg_Click);
            menu.Items.Add(menuitem);
            return menu;
        }

        private void itemgetptargg_Click(object sender, RoutedEventArgs e)
        {
            // Shows fixed text in an OK/Cancel box; the button pressed is not read.
            MessageBox.Show("id", "id", MessageBoxButton.OKCancel, MessageBoxImage.Information);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Any checkbox click clears Productlist, raising its change notification with a null
            // table.
            Productlist = null;
        }

        private void treeViewMine_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
