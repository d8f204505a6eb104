/*
 * Represents one node of a checkbox tree whose check state has three values: true, false, or null
 * for a mix. Setting IsChecked pushes a true or false value down to every descendant. The parent
 * then recomputes its state from its children, and this repeats up to the root. Only IsExpanded
 * and IsChecked notify the view; text, codes, parent and children do not.
 */
using Models;
using System.Collections.ObjectModel;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    public class TreeItem : NotificationObject
    {
        public TreeItem()
        {
            children = new ObservableCollection<TreeItem>();
        }

        //树节点名称
        private string _text;
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        //编码
        private string _typeid;
        public string typeid
        {
            get
            {
                return _typeid;
            }
            set
            {
                _typeid = value;
            }
        }
        //层级
        private string _levelid;
        public string levelid
        {
            get
            {
                return _levelid;
            }
            set
            {
                _levelid = value;
            }
        }
        //父节点
        private TreeItem _parent;
        /// <summary>
        /// Never set by this class. Whoever builds the tree must assign it when adding a node to
        /// children, or changes to that node will not reach its ancestors.
        /// </summary>
        public TreeItem parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
        //子节点
        private ObservableCollection<TreeItem> _children;
        public ObservableCollection<TreeItem> children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
            }
        }

        private bool _isExpanded;
        public virtual bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }

            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, true, true); }
        }

        #region 方法
        /// <summary>
        /// Children get updateParent false so that each one does not re-verify this node; instead
        /// this node reports to its own parent once, after all its children are set. The
        /// equal-value check ends the upward recursion when a recomputed state is unchanged. A null
        /// value is never pushed down, so marking a node mixed leaves its children as they are.
        /// </summary>
        void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == _isChecked) { return; }

            _isChecked = value;
            if (updateChildren && _isChecked.HasValue)
            {
                foreach (var child in this.children)
                {
                    child.SetIsChecked(_isChecked, true, false);
                }
            }
            if (updateParent && parent != null) { parent.VerifyStatus(); }

            RaisePropertyChanged(nameof(IsChecked));
        }
        /// <summary>
        /// 更改父类节点的状态
        /// </summary>
        void VerifyStatus()
        {
            // Example: children true, true, false give true at first, then null at the third
            // child, and the loop stops there. Children true, true give true, and a node with no
            // children gets null.
            bool? status = null;
            for (int i = 0; i < this.children.Count; i++)
            {
                var current = this.children[i].IsChecked;
                if (i == 0) { status = current; }
                else if (status != current)
                {
                    status = null;
                    break;
                }
            }
            // Passes updateChildren false so that a recomputed result does not overwrite the
            // children it was computed from.
            SetIsChecked(status, false, true);
        }
        #endregion
    }
}
