/*
 * Lets staff find a day's delivery orders that the online service has but the local database
 * lacks, and record the ones they tick. CheckBill validates the date range and fetches the day's
 * online orders through GetBillList. It keeps only those whose getLocalBillCount is zero and
 * places them in MasterList. OK then walks MasterList, checks each ticked order again, saves it
 * with SaveBill and marks its gentext. If anything was saved it uploads sales, and then it reports
 * the counts.
 */
using DravaTro.ViewModelHelper;
using TelriVo.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Google.Protobuf.Collections;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    public class TakeOutCheckLocalBillViewModel : BaseViewModel
    {
        #region 字段

        private DateTime _StartDate;
        /// <summary>
        /// Created up front and only cleared and refilled by CheckBill, so the bound view keeps the
        /// same collection and OK can read Count without a null check.
        /// </summary>
        ObservableCollection<t_takeout_order_master_ModelDto> _MasterList = new ObservableCollection<t_takeout_order_master_ModelDto>();

        #endregion

        #region 属性
        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; RaisePropertyChanged("StartDate"); }
        }

        private DateTime _EndDate;
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; RaisePropertyChanged("EndDate"); }
        }

        public ObservableCollection<t_takeout_order_master_ModelDto> MasterList
        {
            get { return _MasterList; }
            set { _MasterList = value; RaisePropertyChanged("MasterList"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseCommand
        {
            get { return new RelayCommand(Close); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OKCommand
        {
            get { return new RelayCommand(OK); }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand CheckCommand
        {
            get { return new RelayCommand(CheckBill); }
        }
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>

        public TakeOutCheckLocalBillViewModel()
        {
            // Both dates start at today's midnight, so the default range passes the one-day check
            // in CheckBill.
            StartDate = DateTime.Now.Date;
            EndDate = DateTime.Now.Date;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            _closeAction?.Invoke();
        }

        /// <summary>
        /// 补录
        /// </summary>
        private void OK()
        {
            // An empty list means no query has been run or the last query found nothing missing.
            if (MasterList.Count <= 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("没有获取到网上订单", 3, "");
                return;
            }

            if (!MasterList.Any(c => c.IsSelected))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请勾选可补录的订单", 3, "");
                return;
            }
            Log4NetService.NotesToFile("开始补录外卖订单");

            int successcount = 0;
            int faildcount = 0;
            // The two counters are captured by the lambda and read after DoLoading for the upload
            // decision and the summary.
            WPFLoadingHelper.DoLoading(() =>
            {
                foreach (var item in MasterList)
                {
                    if (item.IsSelected)
                    {
                        int TypeCode = 0;
                        // takeout 1 maps to MeiTuanTakeout and 2 to ElemeTakeout; any other value
                        // keeps TypeCode 0 and is looked up with that.
                        if (item.takeout == 1)//美团外卖
                        {
                            TypeCode = (int)PayTypeEnum.MeiTuanTakeout;
                        }
                        else if (item.takeout == 2)//饿了么外卖
                        {
                            TypeCode = (int)PayTypeEnum.ElemeTakeout;
                        }

                        // Checked again so that an order recorded locally since the query is
                        // skipped; such an order counts as neither success nor failure.
                        int localBillCount = CommBusiness.takeOutOrderBusiness.getLocalBillCount(item.orderview, TypeCode);
                        if (localBillCount <= 0)
                        {
                            // The order's own creation time is passed to SaveBill, with null for
                            // the second argument.
                            if (CommBusiness.takeOutOrderBusiness.SaveBill(item, null, item.ordercreatetime))
                            {
                                item.gentext = "成功！";
                                successcount++;
                            }
                            else
                            {
                                // The failure marker goes in front of whatever gentext already
                                // held.
                                item.gentext = "失败！" + item.gentext;
                                faildcount++;
                            }
                        }
                    }
                }
            });

            if (successcount > 0)
            {
                // Runs once after all saves, and only if at least one succeeded.
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSaleInfo(false);
            }

            // Both counts are zero when every ticked order already had a local bill, e.g. three
            // ticked and all found locally gives the nothing-to-record message.
            if ((successcount > 0) || (faildcount > 0))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK(string.Format("补录外卖订单：成功补录{0}笔，失败{1}笔", successcount, faildcount), "", 3);
                Log4NetService.NotesToFile(string.Format("补录外卖订单：成功补录{0}笔，失败{1}笔", successcount, faildcount));
            }
            else
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("没有可补录的外卖单", "", 3);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void CheckBill()
        {
            if (EndDate < StartDate)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("结束日期不能小于开始日期!", 3, "");
                return;
            }

            // Any positive span is refused, so start and end must be the same date: start on the
            // 1st and end on the 2nd gives TotalDays 1 and is rejected.
            if ((EndDate - StartDate).TotalDays > 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("每次补录不能超过一天！", 3, "");
                return;
            }

            List<t_takeout_order_master_ModelDto> list = GetBillList();

            // A null list means GetBillList already showed a message or got no result, and
            // MasterList is left untouched.
            if (list == null) return;
            if (list.Count == 0)
            {
                MasterList.Clear();
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("所有外卖单已完结！", "", 3);
                return;
            }

            List<t_takeout_order_master_ModelDto> qList = new List<t_takeout_order_master_ModelDto>();
            WPFLoadingHelper.DoLoading(() =>
            {
                foreach (t_takeout_order_master_ModelDto masterdto in list)
                {
                    int TypeCode = 0;
                    // Same takeout-to-pay-type mapping as in OK; other values are looked up with
                    // TypeCode 0.
                    if (masterdto.takeout == 1)//美团外卖
                    {
                        TypeCode = (int)PayTypeEnum.MeiTuanTakeout;
                    }
                    else if (masterdto.takeout == 2)//饿了么外卖
                    {
                        TypeCode = (int)PayTypeEnum.ElemeTakeout;
                    }

                    int localBillCount = CommBusiness.takeOutOrderBusiness.getLocalBillCount(masterdto.orderview, TypeCode);

                    // Orders with at least one local bill are dropped, so only those missing
                    // locally are offered.
                    if (localBillCount <= 0)
                    {
                        qList.Add(masterdto);
                    }
                }
            });

            // Cleared and refilled in place rather than replaced, so the bound collection stays
            // the same object.
            MasterList.Clear();
            foreach (var item in qList)
            {
                MasterList.Add(item);
            }

            // When every online order already exists locally, the message is shown and BaseClose
            // is called.
            if (MasterList.Count <= 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("没有找到订单！", "", 3);
                BaseClose();
                return;
            }
        }

        /// <summary>
        /// 获取网上订单
        /// </summary>
        private List<t_takeout_order_master_ModelDto> GetBillList()
        {
            // Offline mode stops before any call to the service and returns null after the
            // warning.
            if (!CommBusiness.systemParam.IsOnline)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 3, "");
                return null;
            }

            BusunessResult MasterResult = null;
            WPFLoadingHelper.DoLoading(() =>
            {
                MasterResult = CommBusiness.takeOutOrderBusiness.QueryOrder(StartDate, EndDate);
            });

            // A null result returns without a message, and CheckBill treats it like a failed
            // query.
            if (MasterResult == null)
            {
                return null;
            }

            if (!MasterResult.Success)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(MasterResult.Message, 3, "");
                return null;
            }

            // The result carries an object array whose element at index 1 holds the list of order
            // masters.
            object[] Data = MasterResult.ArrayData;

            List<t_takeout_order_master_ModelDto> List = (List<t_takeout_order_master_ModelDto>)Data[1];

            return List;

        }

    }
}
