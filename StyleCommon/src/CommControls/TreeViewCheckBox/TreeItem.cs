/*
 * A tree node with a three-state check box whose state flows both ways. Checking or unchecking a
 * node pushes that state to every descendant, and each change then asks the parent to recompute
 * from its children. A parent becomes true or false when all its children agree, and null when
 * they differ.
 */
using System.Collections.ObjectModel;
using Models;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    public class TreeItem : NotificationObject
    {
        private string _text;
        private string _typeid;
        private string _levelid;
        private TreeItem _parent;
        private ObservableCollection<TreeItem> _children;
        private bool _isExpanded = false;
        private bool? _isChecked = false;

        public TreeItem()
        {
            // Starts with an empty list so the check loops also run on leaf nodes. Parent is not
            // filled in automatically, so whoever adds a child must set its parent for upward
            // updates to happen.
            this.children = new ObservableCollection<TreeItem>();
        }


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


        public virtual bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }


        public bool? IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                SetIsChecked(value, true, true);
            }
        }



        void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Returning on an unchanged value ends the recursion where downward and upward updates
            // meet.
            if(value == _isChecked)
                return;

            _isChecked = value;

            if(updateChildren && _isChecked.HasValue) {
                foreach(TreeItem child in this.children) {
                    // Children are told not to update the parent, so this node is recomputed once
                    // below instead of once per child; a null state is never pushed down.
                    child.SetIsChecked(_isChecked, true, false);
                }
            }

            if(updateParent && parent != null)
                parent.VerifyCheckedState();

            RaisePropertyChanged("IsChecked");
        }

        void VerifyCheckedState()
        {
            bool? state = null;
            // For example, children true and false give null, all true gives true, and an empty
            // list leaves null.
            for(int i = 0; i < this.children.Count; ++i) {
                bool? current = this.children[i].IsChecked;
                if(i == 0) {
                    state = current;
                }
                else if(state != current) {
                    state = null;
                    break;
                }
            }
            // Passes false for children so the computed state does not overwrite them, then
            // continues upward.
            SetIsChecked(state, false, true);
        }

    }
}
