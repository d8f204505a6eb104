/*
 * Models a node of a checkbox tree whose IsChecked is tri-state. Setting it pushes a true or false
 * value down to every descendant, then asks the parent to recompute from its children, and this
 * repeats up to the root. Set does the work for both directions, and its two flags keep the
 * downward pass from touching parents and the upward pass from touching children. A parent becomes
 * null when its children disagree and takes their shared value when they all agree. IsExpanded and
 * IsChecked notify bindings when they change; the other properties raise no notification.
 */
using System.Collections.ObjectModel;
using Models;

namespace StyleCommon.CommControls.TreeViewCheckBox
{
    public class TreeItem : NotificationObject
    {
        #region 字段
        /// <summary>
        /// 名称
        /// </summary>
        private string _text;

        /// <summary>
        /// 唯一标记
        /// </summary>
        private string _typeid;

        /// <summary>
        /// 层级，用来决定是哪个级别的，可以理解为G1，G2这样子，方便后端，0.0.1等
        /// </summary>
        private string _levelid;
        /// <summary>
        /// 父节点
        /// </summary>
        private TreeItem _parent;

        /// <summary>
        /// 孩子节点
        /// </summary>
        private ObservableCollection<TreeItem> _children;

        /// <summary>
        /// 节点状态
        /// </summary>
        private bool _isExpanded;
        #endregion

        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// 唯一标记
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }

        /// <summary>
        /// 层级，用来决定是哪个级别的，可以理解为G1，G2这样子，方便后端，0.0.1等
        /// </summary>
        public string levelid
        {
            get { return _levelid; }
            set { _levelid = value; }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        public TreeItem parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// 孩子节点
        /// </summary>
        public ObservableCollection<TreeItem> children
        {
            get { return _children; }
            set { _children = value; }
        }

        /// <summary>
        /// 节点展开状态
        /// </summary>
        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }
        #endregion

        #region CheckBox
        /// <summary>
        /// 默认选中状态，（只是为了记录三种未知状况true,false,null）
        /// </summary>
        private bool? _IsChecked = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TreeItem()
        {
            // Starts every node with an empty, non-null child list, which Set and
            // UpdateCheckStateByObserverState iterate without checking.
            children = new ObservableCollection<TreeItem>();
        }


        /// <summary>
        /// 点击事件处理三种状态trur,false,null
        /// </summary>
        public bool? IsChecked
        {
            get { return _IsChecked; }
            set
            {
                //触发时带入的 updateChildren: true, updateParent: true是为了更新子节点和父节点
                Set(value, true, true);
            }
        }

        /// <summary>
        /// 点击事件处理 
        /// This method is used to set the IsChecked value for the parent and child nodes..
        ///             IsChecked是点击节点时候的变化
        ///             recursiveUpdateChildren 是否需要更新所有子级
        ///             updateParent 是否需要更新上级
        /// </summary>
        private void Set(bool? value, bool recursiveUpdateChildren, bool updateParent)
        {
            //三种状态比较
            if (value == _IsChecked)
                return;

            // The equality check just above stops the upward recursion once a node's value is
            // unchanged, and it also means assigning the same value again raises no notification.
            _IsChecked = value;

            //需要更新子级时，把当前状态传给所有子级
            if (recursiveUpdateChildren && _IsChecked.HasValue)
            {
                //知道此节点状态的方法更新孩子的节点状态，更新父节点传的false，recursiveUpdateChildren传true都是为了更新子节点，不需要update父节点
                foreach (TreeItem child in children)
                {
                    // Children are told not to update their parent. Otherwise the first child
                    // changed would make this node recompute from half-updated children, for
                    // example [true, false] turning this node null mid-loop, and the later
                    // children would then receive that null.
                    child.Set(_IsChecked, true, false);
                }
            }

            //需要更新上级时，让父节点根据其所有子级重新计算状态
            if (updateParent && parent != null)
            {
                // Runs after the children were updated, so the parent sees their final values. A
                // null value skips the downward pass above and leaves the children as they were.
                parent.UpdateCheckStateByObserverState();
            }
            // Raised last, so after a click an ancestor's notification fires before this node's
            // own.
            RaisePropertyChanged(nameof(IsChecked));
        }

        /// <summary>
        /// 观察者模式，在点击子级的时候
        ///   如果存在的状态是不一样了就让其变空状态（视情况而定这种状态）
        ///   如果都是true或者false时候就会赋值本身的节点状态
        /// </summary>
        private void UpdateCheckStateByObserverState()
        {
            // The initial value only matters when there are no children, giving null; otherwise it
            // is replaced at i == 0.
            bool? state = (children.Count > 0) ? children[0]._IsChecked : null;
            for (int i = 0; i < children.Count; i++)
            {
                var item = children[i];
                var f = item.IsChecked;
                if (i == 0)
                {
                    state = f;
                    continue;
                }
                // Trace: children [true, true, false] give true at i = 0, keep true at i = 1, and
                // switch to null with an early break at i = 2.
                if (state != f)
                {
                    state = null;
                    break;
                }
            }
            //改变父节点状态，改变父节点状态就是改变自己状态，此时recursiveUpdateChildren传false为了杜绝此种情况死循环，需要更新的会重新在Set方法循环体里面更，传false，updateParent传true是为了更新自己的父节点如此反复
            Set(state, false, true);
        }
        #endregion
    }
}
