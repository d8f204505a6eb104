/*
 * Loads the POS and table shortcut-key lists at construction, asking a parameter business object
 * for each with a different constant, and exposes each as an observable collection. Setting either
 * property raises a change notice so bound views reload it.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using Models.DBModels;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 快捷键VM
    /// </summary>
    public class ShortcutKeyViewModel : BaseViewModel
    {
        #region 变量
        private ObservableCollection<t_bi_shortcutkey> _tableShortcutkeyList;

        /// <summary>
        /// 桌台快捷键
        /// </summary>
        public ObservableCollection<t_bi_shortcutkey> TableShortcutkeyList
        {
            get { return _tableShortcutkeyList; }
            set
            {
                _tableShortcutkeyList = value;
                // This name must match the property exactly or bound views won't refresh; the
                // notice fires even if the same collection is set again.
                this.RaisePropertyChanged("TableShortcutkeyList");
            }
        }

        private ObservableCollection<t_bi_shortcutkey> _posShortcutkeyList;

        /// <summary>
        /// POS快捷键
        /// </summary>
        public ObservableCollection<t_bi_shortcutkey> PosShortcutkeyList
        {
            get { return _posShortcutkeyList; }
            set
            {
                _posShortcutkeyList = value;
                this.RaisePropertyChanged("PosShortcutkeyList");
            }
        }
        #endregion

        #region 实例化
        /// <summary>
        /// Field initializers run before the constructor body, so this object exists when the
        /// constructor queries it.
        /// </summary>
        private IParamBusiness paramBusinessBase = new ParamBusiness();
        #endregion


        /// <summary>
        /// 构造
        /// </summary>
        public ShortcutKeyViewModel()
        {
            // Assigning through the properties rather than the fields raises each change notice.
            this.PosShortcutkeyList = BaseHelper.ToObservableCollection(paramBusinessBase.GetShortcutkeyList(Constants.SYS_PoshortcutKeyPARAMETER));
            this.TableShortcutkeyList = BaseHelper.ToObservableCollection(paramBusinessBase.GetShortcutkeyList(Constants.SYS_TableshortcutKeyPARAMETER));
        }
    }
}
