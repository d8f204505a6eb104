/*
 * Backs the blacklist settings screen: three settings are read from the parameter store by Init
 * and written back as soon as the bound property changes. It also keeps a list of blacklisted
 * app-order customers that can be refreshed and unblocked one at a time. Init raises isinit while
 * it loads, so the setters skip parameterSet, then clears it and loads the list. After that, every
 * edit of BlacklistAuthorityFlag, RemoveBlacklistFlag or BlackDay goes through parameterSet to
 * UpdateParameter. RemoveBlacklistFlagVisibility follows the EnableBlackList value.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels.ScanOrder;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;
using SeviceLayer;
using Models;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    /// <summary>
    /// 黑名单设置
    /// </summary>
    public class BlacklistSettingViewModel : BaseViewModel
    {
        #region 属性
        private string m_BlacklistAuthorityFlag;
        private string m_RemoveBlacklistFlag;
        private ObservableCollection<BlockOrderDto> m_BlockOrderList;
        private BlockOrderDto m_SelectBlockOrder;

        /// <summary>
        /// 允许编辑黑名单
        /// </summary>
        public string BlacklistAuthorityFlag
        {
            get { return m_BlacklistAuthorityFlag; }
            set
            {
                m_BlacklistAuthorityFlag = value;

                // Stored under the parameter code CancelBlockAuthority, and skipped while Init is
                // loading so that reading a value does not save it again.
                if (isinit == false)
                {
                    parameterSet("CancelBlockAuthority", value);
                }
                RaisePropertyChanged("BlacklistAuthorityFlag");
            }
        }
        /// <summary>
        /// 允许解除黑名单
        /// </summary>
        public string RemoveBlacklistFlag
        {
            get { return m_RemoveBlacklistFlag; }
            set
            {
                m_RemoveBlacklistFlag = value;

                // Stored under EnableBlackList, which parameterSet also uses to show or hide the
                // unblock button.
                if (isinit == false)
                {
                    parameterSet("EnableBlackList", value);
                }
                RaisePropertyChanged("RemoveBlacklistFlag");
            }
        }

        public GetBlockOrderParmDto GetBlockOrderParmDto
        {
            get { return m_GetBlockOrderParmDto; }
            set { m_GetBlockOrderParmDto = value; RaisePropertyChanged("GetBlockOrderParmDto"); }
        }

        /// <summary>
        /// Sent unchanged to GetBlockOrderList on every refresh; nothing in this class sets its
        /// fields.
        /// </summary>
        public GetBlockOrderParmDto m_GetBlockOrderParmDto = new GetBlockOrderParmDto();

        /// <summary>
        /// 已加入黑名单
        /// </summary>
        public ObservableCollection<BlockOrderDto> BlockOrderList
        {
            get { return m_BlockOrderList; }
            set { m_BlockOrderList = value; RaisePropertyChanged("BlockOrderList"); }
        }
        /// <summary>
        /// 选择的黑名单
        /// </summary>
        public BlockOrderDto SelectBlockOrder
        {
            get { return m_SelectBlockOrder; }
            set { m_SelectBlockOrder = value; RaisePropertyChanged("SelectBlockOrder"); }
        }

        /// <summary>
        /// True only while Init is loading; the three setting setters check it to tell a load from
        /// a user edit.
        /// </summary>
        private bool _isinit;
        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool isinit
        {
            get { return _isinit; }
            set { _isinit = value; }
        }

        /// <summary>
        /// Starts collapsed, so the unblock button stays hidden unless EnableBlackList is "1".
        /// </summary>
        public Visibility m_RemoveBlacklistFlagVisibility = Visibility.Collapsed;

        /// <summary>
        /// 是否需要解除黑名单按钮
        /// </summary>
        public Visibility RemoveBlacklistFlagVisibility
        {
            get { return m_RemoveBlacklistFlagVisibility; }
            set { m_RemoveBlacklistFlagVisibility = value; RaisePropertyChanged("RemoveBlacklistFlagVisibility"); }
        }

        /// <summary>
        /// 未下单天数
        /// </summary>
        public int BlackDay
        {
            get { return m_BlackDay; }
            set
            {
                m_BlackDay = value;
                // Saved as text under NoOrderDays, e.g. 7 is stored as "7".
                if (!isinit)
                    parameterSet("NoOrderDays", value.ToString());
                RaisePropertyChanged("BlackDay");
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public ICommand GetBackCommand
        {
            get { return new RelayCommand(GetBack); }
        }

        /// <summary>
        /// 解除黑名单
        /// </summary>
        public ICommand RemoveBackCommand
        {
            get { return new RelayCommand(RemoveBack); }
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(Query); }
        }

        public int m_BlackDay;
        IParamBusiness paramBusiness = new ParamBusiness();

        #endregion

        /// <summary>
        /// Callback run by GetBack; it may be null, hence the null-conditional call there.
        /// </summary>
        Action aaction;

        public BlacklistSettingViewModel(Action action)
        {
            aaction = action;
        }

        public void Init()
        {


            // Must be set before the assignments below and cleared after them, otherwise each
            // loaded value would be written straight back to the parameter store.
            isinit = true;
            //是否编辑黑名单
            t_bi_parameter pa = paramBusiness.GetParameter(CommBusiness.SID, "EnableBlackList", "0");
            // A null parameter leaves the flag and the button visibility as they were.
            if (pa != null)
            {
                RemoveBlacklistFlag = pa.value;
                // Visibility is set here because parameterSet, which normally keeps it in step, is
                // not called during loading; any value other than "1" leaves it collapsed.
                if (pa.value == "1")
                {
                    RemoveBlacklistFlagVisibility = Visibility.Visible;
                }
            }

            //是否编辑黑名单
            t_bi_parameter p = paramBusiness.GetParameter(CommBusiness.SID, "CancelBlockAuthority", "0");
            if (p != null)
            {
                BlacklistAuthorityFlag = p.value;
            }

            //获取配置黑名单天（如果配置则默认按照配置查询）
            t_bi_parameter p_NoOrderDays = paramBusiness.GetParameter(CommBusiness.SID, "NoOrderDays", "0");
            if (p_NoOrderDays != null)
            {
                int iNoOrderDays;
                // A value that does not parse leaves iNoOrderDays at 0, so "abc" loads as 0 days.
                int.TryParse(p_NoOrderDays.value, out iNoOrderDays);
                BlackDay = iNoOrderDays;
            }

            isinit = false;
            // Called after isinit is cleared, so the list loads once the settings are in place.
            RefreshData();
        }

        /// <summary>
        /// 获取已加入了黑名单列表
        /// </summary>
        private void RefreshData()
        {
            BusinessResult result = CommBusiness.scanCodeOrderBusiness.GetBlockOrderList(GetBlockOrderParmDto);
            // On failure the current list stays as it is and no message is shown.
            if (result.Success)
            {
                BlockOrderList = (result.Data as List<BlockOrderDto>).ToObservableCollection();
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        void GetBack()
        {
            aaction?.Invoke();
        }

        /// <summary>
        /// 解除黑名单
        /// </summary>
        void RemoveBack()
        {
            if (SelectBlockOrder == null)
            {
                CMessageBox.Show("请选择黑名单记录", 3, "");
                return;
            }

            // Only the openid of the selected row is sent; the list is then reloaded from the
            // service rather than the row being removed locally.
            BusinessResult result = CommBusiness.scanCodeOrderBusiness.UnBlockByAppOrder(SelectBlockOrder.openid);
            if (result.Success)
            {
                RefreshData();
            }
            else
            {
                CMessageBox.Show(result.Message, 3, "");
            }
        }

        /// <summary>
        /// 初始化赋值数据库值
        /// </summary>
        private void parameterSet(string code, string value)
        {

            t_bi_parameter Model = new t_bi_parameter()
            {
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                code = code,
                value = value
            };
            // Every change is written at once, with no separate save step; afterwards only the
            // exact values "1" and "0" of EnableBlackList change the button, and any other value
            // leaves its visibility as it was.
            paramBusiness.UpdateParameter(Model);

            //增加是否编辑黑名单设置
            if (code == "EnableBlackList" && value == "1")
            {
                RemoveBlacklistFlagVisibility = Visibility.Visible;
            }
            if (code == "EnableBlackList" && value == "0")
            {
                RemoveBlacklistFlagVisibility = Visibility.Collapsed;
            }
        }
        #region 查询

        void Query()
        {
            RefreshData();
        }
        #endregion
    }
}
