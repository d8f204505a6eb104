/*
 * Loads the cashier and ordering shortcut key lists once, in the constructor, by calling
 * GetShortcutkeyList with two parameter constants, and exposes them as bindable collections.
 * Nothing reloads them afterwards, so changed shortcut settings appear only in a new instance.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using SeviceLayer;
using DravaTro.ViewModelHelper;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel.IndexManage
{
    public class ShortcutKeyViewModel : BaseViewModel
    {
        /// <summary>
        /// A business object is created for each instance and is used only during construction.
        /// </summary>
        ComBusinessLayer.IBaseBusiness.IParamBusiness ParamBLL = new ParamBusiness();

        private ObservableCollection<t_bi_shortcutkey> _TableShortcutkeyList { get; set; }
        private ObservableCollection<t_bi_shortcutkey> _PosShortcutkeyList { get; set; }

        public ObservableCollection<t_bi_shortcutkey> TableShortcutkeyList { get { return _TableShortcutkeyList; } set { _TableShortcutkeyList = value; RaisePropertyChanged(() => TableShortcutkeyList); } }

        public ObservableCollection<t_bi_shortcutkey> PosShortcutkeyList { get { return _PosShortcutkeyList; } set { _PosShortcutkeyList = value; RaisePropertyChanged(() => PosShortcutkeyList); } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ShortcutKeyViewModel()
        {
            //加载收银快捷键
            PosShortcutkeyList = ViewModelHelper.BaseHelper.ToObservableCollection(ParamBLL.GetShortcutkeyList(Constants.SYS_PoshortcutKeyPARAMETER));
            //加载点餐快捷键
            TableShortcutkeyList = ViewModelHelper.BaseHelper.ToObservableCollection(ParamBLL.GetShortcutkeyList(Constants.SYS_TableshortcutKeyPARAMETER));
        }
    }
}
