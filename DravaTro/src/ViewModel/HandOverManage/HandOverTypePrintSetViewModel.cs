/*
 * Backs three settings dialogs. HandOverTypePrintSetViewModel loads every product type and ticks
 * the ones already saved for its EnumHandOverTypePrintSetType, or all of them when none are saved.
 * On OK it writes one record per ticked type for this terminal. With nothing ticked it also turns
 * the matching bureau parameter off. SelectMachineViewModel and SelectUserViewModel follow one
 * pattern: the constructor ticks the items named in a comma-separated string, a query filters the
 * full list into a working list and returns to page 1, and the page commands bind ten-row slices
 * of it.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static StyleCommon.CommControls.CMessageBox.CMessageBox;

namespace DravaTro.ViewModel.HandOverManage
{
    public class HandOverTypePrintSetViewModel : BaseViewModel
    {
        IProductBusiness bpBusiness = new ProductBusiness();
        IApiHandOverBusiness ahBusinees = new ApiHandOverBusiness();
        IHandOverBusiness hanOverBusiness = new HandOverBusiness();
        /// <summary>
        /// Which setting set this dialog edits. Its int value is the typeflag used both to load
        /// saved rows and to stamp new ones, and SetDefaultParameter uses it to pick the parameter
        /// code.
        /// </summary>
        EnumHandOverTypePrintSetType type;

        /// <summary>
        /// Holds every product type. The IsSelected flag on each item is the tick state that the
        /// grid shows and OKClick reads.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _TypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> TypeList
        {
            get
            {
                return _TypeList;
            }
            set
            {
                _TypeList = value;
                this.RaisePropertyChanged(() => TypeList);
            }
        }

        /// <summary>
        /// The constructor sets this only when no saved rows exist, that is, when every type starts
        /// ticked.
        /// </summary>
        private bool _selectAll;
        public bool selectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                this.RaisePropertyChanged(() => selectAll);
            }
        }

        // 判读传过来的是产品类型参数还是类型参数
        public HandOverTypePrintSetViewModel(EnumHandOverTypePrintSetType type)
        {
            // The type flag is stored before anything else because OKClick and SetDefaultParameter
            // both read it later. The full type list must be loaded before the saved rows are
            // applied, since the loop below marks items inside it.
            this.type = type;
            var typeListTemp = bpBusiness.QueryProductTypeList();
            TypeList = typeListTemp?.ToObservableCollection();
            switch (type)
            {
                case EnumHandOverTypePrintSetType.ProTypeSet:
                    WinTitle = "产品类型参数";
                    break;
                case EnumHandOverTypePrintSetType.TypeSet:
                    WinTitle = "类型参数";
                    break;
                default:
                    break;
            }
            // Saved rows are matched to TypeList by typeid. Rows whose type is no longer in the
            // list are ignored, and a repeated typeid just ticks the same item again.
            var pPrnSetList = hanOverBusiness.GetTypeHandOverPrnSetList((int)type);
            if (pPrnSetList != null && pPrnSetList.Count() > 0)
            {
                foreach (var item in pPrnSetList)
                {
                    //给类型参数赋值 是否选中
                    var machItem =TypeList.FirstOrDefault(c => c.typeid.Equals(item.typeid));
                    if (machItem != null)
                    {
                        machItem.IsSelected = true;
                    }
                }
            }
            else
            {
                // With no saved rows every type starts ticked, so pressing OK without changes
                // stores the full list for this terminal.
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
                return new RelayCommand(CancelClick);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OKClick);
            }
        }
        /// <summary>
        /// Set to true by OKClick when it saves with no types ticked. Nothing in this class resets
        /// it.
        /// </summary>
        public bool CancelParaFlag = false;

        /// <summary>
        /// 取消
        /// </summary>
        private void CancelClick()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OKClick()
        {
            //根据选中的gird筛选
            List<t_bi_typeDto> pTypeList = TypeList.ToList().FindAll(c => c.IsSelected);
            // With nothing ticked, the setting's on/off parameter is switched off first. The save
            // below still runs, with an empty list.
            if (pTypeList.Count() == 0)
            {
                CancelParaFlag = true;
                SetDefaultParameter();
            }
            //保存类型参数设置
            List<t_type_handover_prnDto> pTypePrnSetList = new List<t_type_handover_prnDto>();
            // Builds one record per ticked type. Each record is stamped with this terminal's
            // number, the dialog's typeflag, status 1, the current time as both create and update
            // time, and the logged-in user. Example: three ticked types give three records that
            // differ only in typeid.
            foreach (var item in pTypeList)
            {
                //字段信息
                pTypePrnSetList.Add(new t_type_handover_prnDto
                {
                     spid= CommBusiness.SPID,//--供应商标示
                      sid = CommBusiness.SID, // --服务器标示
                       typeid = item.typeid,
                       machno = CommBusiness.GetMachNo(),
                       typeflag = (int)type,
                       status = 1, //  --状态：1-可用,0-删除
                       createtime = CommBusiness.GetNow(),
                       updatetime = CommBusiness.GetNow(),
                       operid = CommBusiness.systemParam.SysUserModel.userid,
                       opername = CommBusiness.systemParam.SysUserModel.name
                } );
            }

            // The whole list for this typeflag is sent in one call.
            var result = hanOverBusiness.SetHandOverTypeSet((int)type, pTypePrnSetList,false);

            // On failure the dialog stays open and shows the returned message, so the user can
            // change the ticks and retry. On success it confirms, then closes with an OK result.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxButton.OK);
            }
            else
            {
                CMessageBox.ShowOK(ConstantMessages.SaveSuccessfully, "");
                this.BaseOKClose();
            }
        }
        /// <summary>
        /// 设置默认参数
        /// </summary>
        private void SetDefaultParameter()
        {
            // Maps the dialog kind to the code of the parameter that holds its on/off flag.
            string parameterCode = "";
            switch (type)
            {
                case EnumHandOverTypePrintSetType.ProTypeSet:
                    parameterCode = ConstantParaCode.HANDOVER_PRODUCT_PARA_SETFLAG;
                    break;
                case EnumHandOverTypePrintSetType.TypeSet:
                    parameterCode = ConstantParaCode.HANDOVER_TYPE_SETFLAG;
                    break;
                default:
                    break;
            }

            IParamBusiness ibp = new ParamBusiness();
            // Reads the bureau-level parameter for this supplier and server. It is written back
            // only when its value is "1", so a flag that is already off causes no update.
            t_bi_parameter tParameterModel = ibp.GetParameter(CommBusiness.GetSPID(), CommBusiness.GetSID(), parameterCode, ConstantParaSysFlag.BUREAU);
            if (tParameterModel.value == "1")
            {
                tParameterModel.value = "0";
                ibp.UpdateParameter(tParameterModel);
            }
        }
    }

    public class SelectMachineViewModel : BaseViewModel
    {
        IProductBusiness bpBusiness = new ProductBusiness();
        IHandOverBusiness hanOverBusiness = new HandOverBusiness();
        ISysMachineBusiness machineBusiness = new SysMachineBusiness();
        /// <summary>
        /// Every terminal, loaded once. The IsSelected flags on these objects are the selection
        /// state shared by all pages and searches, and OKClick checks this list.
        /// </summary>
        public List<sys_machineDto> ALLMachineList ;
        /// <summary>
        /// The current search result that paging slices. Every query reassigns it, either to the
        /// full list itself or to a new filtered list.
        /// </summary>
        private List<sys_machineDto> machList;
        private ObservableCollection<sys_machineDto> _MachineList = new ObservableCollection<sys_machineDto>();
        /// <summary>
        /// 绑定列表
        /// </summary>
        public ObservableCollection<sys_machineDto> BindMachineList
        {
            get
            {
                return _MachineList;
            }
            set
            {
                _MachineList = value;
                this.RaisePropertyChanged(() => BindMachineList);
            }
        }

        private bool _selectAll;
        public bool selectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                this.RaisePropertyChanged(() => selectAll);
            }
        }

        private string _InputCode = "";
        /// <summary>
        /// 界面上输入的代码
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                this.RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// Carries page size, row count, page count and current page for the view. PageSize is
        /// fixed at 10 in the constructor, and the other values are updated on each query and each
        /// page move.
        /// </summary>
        private Models.ReportModels.PageFooterModel _PageFooter = new Models.ReportModels.PageFooterModel();
        public Models.ReportModels.PageFooterModel PageFooter
        {
            get
            {
                return _PageFooter;
            }
            set
            {
                _PageFooter = value;
                this.RaisePropertyChanged(() => PageFooter);
            }
        }
        /// <summary>
        /// 选择的机台编码
        /// </summary>
        /// <param name="selectMachNoList"></param>
        public SelectMachineViewModel(string selectMachNoList)
        {
            // The full list has to exist before the preselection and the first query, because both
            // read it.
            ALLMachineList = machineBusiness.QueryMachineList();
            PageFooter.PageSize = 10;
            // Each comma-separated entry is compared with a terminal code exactly. Entries with no
            // match are ignored. Example: "01,02,99" ticks terminals 01 and 02 only.
            string[] selectMachNoListTemp = selectMachNoList.Split(',');
            if (selectMachNoListTemp != null && selectMachNoListTemp.Count()>0)
            {
                foreach (var item in selectMachNoListTemp)
                {
                    //给机台参数信息赋值 是否选中
                    var machItem = ALLMachineList.FirstOrDefault(c => c.code.Equals(item));
                    if (machItem != null)
                    {
                        machItem.IsSelected = true;
                    }
                }
            }

            // Builds the first page without a filter, since InputCode starts empty.
            QueryCommandClick();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryCommandClick()
        {
            // Blank or whitespace input shows all terminals. Otherwise a terminal matches when its
            // code equals the input exactly or its name contains it. Both comparisons are
            // case-sensitive.
            machList = ALLMachineList;
            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                machList = ALLMachineList.Where(a =>a.code.Equals(InputCode)|| a.name.Contains(InputCode))?.ToList();
            }

            // RowCount has to be set before CalcPageCount runs. Every new query goes back to page
            // 1.
            PageFooter.RowCount = machList.Count;
            PageFooter.CalcPageCount();

            BindMachineListFunc(1);
        }


        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="curPage"></param>
        private void BindMachineListFunc(int curPage)
        {
            // Example: PageSize 10 and curPage 3 skip 20 rows and show rows 21–30, and the last
            // page may hold fewer. The page is a new collection of the same objects, so a tick
            // made on it lands on the matching item in ALLMachineList.
            this.BindMachineList = machList.Skip(PageFooter.PageSize * (curPage - 1)).Take(PageFooter.PageSize).ToObservableCollection();
            PageFooter.CurrentPage = curPage;
        }
        /// <summary>
        /// 上一页
        /// </summary>
        private void PageUpCommandClick()
        {
            // Moving back stops at page 1.
            if (PageFooter.CurrentPage > 1)
            {
                BindMachineListFunc(PageFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void PageDownCommandClick()
        {
            // Moving forward stops at the PageCount calculated by the last query.
            if (PageFooter.CurrentPage < PageFooter?.PageCount)
            {
                BindMachineListFunc(PageFooter.CurrentPage + 1);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelClick);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OKClick);
            }
        }
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(QueryCommandClick);
            }
        }
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(PageUpCommandClick);
            }
        }
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(PageDownCommandClick);
            }
        }
        #region Event
        /// <summary>
        /// 取消
        /// </summary>
        private void CancelClick()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OKClick()
        {
            // Checks the full list, not just the visible page, so a terminal ticked on another
            // page or hidden by the search still counts. With none ticked the dialog stays open.
            if (ALLMachineList.Any(c => c.IsSelected) == false)
            {
                CMessageBox.Show("请选择机台", CMessageBoxButton.OK);
                return;
            }

            this.BaseOKClose();
        }


        #endregion
    }
    public class SelectUserViewModel : BaseViewModel
    {
        IUserBusiness userBusiness = new UserBusiness();
        /// <summary>
        /// Every sales user, loaded once. Their IsSelected flags keep the picks across pages and
        /// searches, and OKClick checks this list.
        /// </summary>
        public List<sys_userDto> ALLUserList;
        /// <summary>
        /// The current search result that paging slices. Each query reassigns it.
        /// </summary>
        private List<sys_userDto> UserList;
        private ObservableCollection<sys_userDto> _UserList = new ObservableCollection<sys_userDto>();
        /// <summary>
        /// 绑定列表
        /// </summary>
        public ObservableCollection<sys_userDto> BindUserList
        {
            get
            {
                return _UserList;
            }
            set
            {
                _UserList = value;
                this.RaisePropertyChanged(() => BindUserList);
            }
        }

        private bool _selectAll;
        public bool selectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                this.RaisePropertyChanged(() => selectAll);
            }
        }

        private string _InputCode = "";
        /// <summary>
        /// 界面上输入的代码
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                this.RaisePropertyChanged(() => InputCode);
            }
        }

        private Models.ReportModels.PageFooterModel _PageFooter = new Models.ReportModels.PageFooterModel();
        public Models.ReportModels.PageFooterModel PageFooter
        {
            get
            {
                return _PageFooter;
            }
            set
            {
                _PageFooter = value;
                this.RaisePropertyChanged(() => PageFooter);
            }
        }
        /// <summary>
        /// 选择的用户
        /// </summary>
        /// <param name="selectUserList"></param>
        public SelectUserViewModel(string selectUserList)
        {
            // The full list has to be loaded before the preselection and the first query, because
            // both read it.
            ALLUserList = userBusiness.QuerySaleUserDtoList();
            PageFooter.PageSize = 10;
            // Entries are matched against userid, while the search below matches code and name.
            // Entries that match no user are ignored.
            string[] selectMachNoListTemp = selectUserList.Split(',');
            if (selectMachNoListTemp != null && selectMachNoListTemp.Count() > 0)
            {
                foreach (var item in selectMachNoListTemp)
                {
                    //给用户参数信息赋值 是否选中
                    var machItem = ALLUserList.FirstOrDefault(c => c.userid.Equals(item));
                    if (machItem != null)
                    {
                        machItem.IsSelected = true;
                    }
                }
            }

            // Shows the first page of all users, since InputCode starts empty.
            QueryCommandClick();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryCommandClick()
        {
            UserList = ALLUserList;
            // Same rule as the terminal search: the whole list when the input is blank, otherwise
            // an exact code match or a name containing the input.
            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                UserList = ALLUserList.Where(a => a.code.Equals(InputCode) || a.name.Contains(InputCode))?.ToList();
            }

            // The row count feeds CalcPageCount, and every query restarts at page 1.
            PageFooter.RowCount = UserList.Count;
            PageFooter.CalcPageCount();

            BindUserListFunc(1);
        }


        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="curPage"></param>
        private void BindUserListFunc(int curPage)
        {
            // Example: PageSize 10 and curPage 2 show users 11–20. The items are the same objects
            // as in ALLUserList, so ticks on this page are kept in the full list.
            this.BindUserList = UserList.Skip(PageFooter.PageSize * (curPage - 1)).Take(PageFooter.PageSize).ToObservableCollection();
            PageFooter.CurrentPage = curPage;
        }
        /// <summary>
        /// 上一页
        /// </summary>
        private void PageUpCommandClick()
        {
            // Moving back stops at page 1.
            if (PageFooter.CurrentPage > 1)
            {
                BindUserListFunc(PageFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void PageDownCommandClick()
        {
            // Moving forward stops at the page count from the last query.
            if (PageFooter.CurrentPage < PageFooter?.PageCount)
            {
                BindUserListFunc(PageFooter.CurrentPage + 1);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelClick);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OKClick);
            }
        }
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(QueryCommandClick);
            }
        }
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(PageUpCommandClick);
            }
        }
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(PageDownCommandClick);
            }
        }
        #region Event
        /// <summary>
        /// 取消
        /// </summary>
        private void CancelClick()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OKClick()
        {
            // Counts ticks across the whole list, including users on other pages or hidden by the
            // search. With none ticked the dialog stays open.
            if (ALLUserList.Any(c => c.IsSelected) == false)
            {
                CMessageBox.Show("请选择用户", CMessageBoxButton.OK);
                return;
            }

            this.BaseOKClose();
        }
        #endregion
    }

}
