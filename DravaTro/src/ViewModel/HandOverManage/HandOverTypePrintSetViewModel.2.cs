/*
 * Lets the user pick which product types a hand-over print setting applies to, then saves that
 * choice. The constructor loads every product type and ticks those saved under the chosen setting
 * kind. If nothing is saved yet, it ticks all of them. The OK command turns the ticked types into
 * rows stamped with store, machine, user and time, and saves them under the same kind. When
 * nothing is ticked, it first sets a flag and may switch a product parameter from "1" to "0".
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DetailModel;
using Models.DtoModels;
using StyleCommon.CommControls.CButton;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls.CTextbox;
using StyleCommon.CommControls.CTextBlock.CNavigationBar;
using StyleCommon.ExportExcel;
using StyleCommon.RelayCommand;
using StyleCommon.WIN;
using StyleCommon.WIN.LoadMask;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using static ComBusinessLayer.WebApiBusiness.ApiHandOverBusiness;

namespace DravaTro.ViewModel.HandOverManage
{
    /// <summary>
    ///    类型设置
    /// </summary> 
    public class HandOverTypePrintSetViewModel : BaseViewModel
    {
        IProductBusiness _iProductBusiness = new ProductBusiness();  
        IApiHandOverBusiness _iApiHandOverBusiness = new ApiHandOverBusiness();
        IHandOverBusiness _iHandOverBusiness = new HandOverBusiness();
        /// <summary>
        /// Fixed at construction. It sets the window title, which saved rows are loaded, the
        /// typeflag written on each row and the parameter key used by SetDontPrompt.
        /// </summary>
        private EnumHandOverTypePrintSetType _type;

        //是否取消产品参数
        public bool CancelParaFlag = false;

        private ObservableCollection<t_bi_typeDto> _typeList = new ObservableCollection<t_bi_typeDto>();
        public ObservableCollection<t_bi_typeDto> TypeList
        {
            get
            {
                return _typeList;
            }
            set
            {
                _typeList = value;
                RaisePropertyChanged(() => TypeList);
            }
        }

        private bool _selectAll;
        public bool selectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                RaisePropertyChanged(() => selectAll);
            }
        }
        /// <summary>
        /// 页面加载
        /// 初始化数据
        /// </summary>
        public HandOverTypePrintSetViewModel(EnumHandOverTypePrintSetType type)
        {
            _type = type;
            // Every product type is loaded before the saved rows are read, so the saved rows can
            // be matched against this list by typeid.
            var list = _iProductBusiness.QueryProductTypeList();
            TypeList = list.ToObservableCollection();

            //设置窗体标题
            switch (_type)
            {
                case EnumHandOverTypePrintSetType.ProTypeSet:
                    WinTitle = "产品类型打印设置"; break;
                case EnumHandOverTypePrintSetType.TypeSet:
                    WinTitle = "类型打印设置"; break;
                default:
                    break;
            }

            //查询交接单已选类型
            var query = _iHandOverBusiness.GetTypeHandOverPrnSetList((int)_type);
            // With saved rows, only types whose typeid matches a saved row are ticked. A saved
            // typeid with no type in the list is ignored, and a repeated typeid just ticks the
            // same item again.
            if (query != null && query.Count() > 0)
            {
                foreach (var handOverType in query)
                {
                    var found = TypeList.FirstOrDefault(c => c.typeid.Equals(handOverType.typeid));
                    if (found != null)
                    {
                        found.IsSelected = true;
                    }
                }
            }
            else
            {
                // Having no saved rows counts as everything selected, so both the select-all box
                // and every item start ticked.
                selectAll = true;
                foreach (var item in TypeList)
                {
                    item.IsSelected = true;
                }
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand.
                return new RelayCommand(CancelCommandClick, false);
            }
        }
        private void CancelCommandClick()
        {
            BaseClose();
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandClick, false);
            }
        }
        private void OkCommandClick()
        {
            // Takes a snapshot of the ticked items at the moment OK is pressed.
            var lstType = TypeList.ToList().FindAll(c => c.IsSelected);
            // An empty selection does not stop the save. It still calls SetHandOverTypeSet with an
            // empty list once SetDontPrompt has run.
            if (lstType.Count() == 0)
            {
                CancelParaFlag = true;
                SetDontPrompt();
            }
            List<t_type_handover_prnDto> handOverTypes = new List<t_type_handover_prnDto>();
            foreach (var type in lstType)
            {
                // One row per ticked type. createtime and updatetime come from two separate GetNow
                // calls.
                handOverTypes.Add(new t_type_handover_prnDto
                {
                    spid = CommBusiness.SPID,
                    sid = CommBusiness.SID,
                    typeid = type.typeid,
                    machno = CommBusiness.GetMachNo(),
                    typeflag = (int)_type,
                    status = 1,
                    createtime = CommBusiness.GetNow(),
                    updatetime = CommBusiness.GetNow(),
                    operid = CommBusiness.systemParam.SysUserModel.userid,
                    opername = CommBusiness.systemParam.SysUserModel.name
                });
            }

            // The whole list is sent together with the kind as an int, so the saved set for this
            // kind is described by this call alone.
            var result = _iHandOverBusiness.SetHandOverTypeSet((int)_type, handOverTypes, false);
            // On failure the message is shown and the window stays open, so the user can retry.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.SaveSuccessfully);
            BaseOKClose();
        }

        /// <summary>
        /// 同步参数 产品类型打印设置 的订阅按钮
        /// </summary>
        private void SetDontPrompt()
        {
            string key = "";
            switch (_type)
            {
                case EnumHandOverTypePrintSetType.ProTypeSet:
                    key = "handover_pro_prn_typeset"; break;
                case EnumHandOverTypePrintSetType.TypeSet:
                    key = "handover_type_prn_typeset"; break;
                default:
                    break;
            }
            IParamBusiness _iParamBusiness = new ParamBusiness();
            t_bi_parameter param = _iParamBusiness.GetParameter(CommBusiness.GetSPID(), CommBusiness.GetSID(), key, "CProductPara");
            // The value changes only when it is exactly "1": it becomes "0" and is written back.
            // Any other value causes no update call.
            if (param.value == "1")
            {
                param.value = "0"; //4.0产品参数不显示
                _iParamBusiness.UpdateParameter(param);
            }
        }
    }
}
