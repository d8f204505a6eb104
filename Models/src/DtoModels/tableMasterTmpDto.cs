/*
 * Extends a table record with the state of the bill open on it. That state covers selection in the
 * table view, the temporary bill, the joint-payment table and bill lists, bill type, service
 * charge, minimum-spend override, guest count, print flags and pay methods. Only isSelected and
 * tmp raise change notifications through the inherited RaisePropertyChanged. Every other property
 * is a plain field wrapper, so a bound view shows their new values only after it reads the object
 * again.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    [Serializable]
    public class tableMasterTmpDto :t_table_infoDto
    {
        /// <summary>
        /// 当前房台是否选中
        /// </summary>
        public bool isSelected
        {
            // Raising "isSelected" lets a bound table tile redraw its highlight as soon as the
            // flag changes. The default of false means no table starts selected.
            get{return _isSelected;}
            set{ this._isSelected=value;RaisePropertyChanged("isSelected");}
        }
        private bool _isSelected=false;

        /// <summary>
        /// 临时账单
        /// </summary>
        public t_sale_master_tmpDto tmp
        {
            get { return this._tmp; }
            set { this._tmp = value; RaisePropertyChanged("tmp"); }
        }
        /// <summary>
        /// Starts as a new empty bill, so tmp is not null on a fresh object. Assigning null through
        /// the setter removes that guarantee.
        /// </summary>
        private t_sale_master_tmpDto _tmp=new t_sale_master_tmpDto();

        /// <summary>
        /// 是否联合买单房台 0.否   1.是
        /// </summary>
        public int unionPayFlag
        {
            get { return _unionPayFlag; }
            // The setter raises no notification, so a view bound to unionPayFlag does not refresh
            // when it changes.
            set { this._unionPayFlag = value; }
        }
        private int _unionPayFlag;


        /// <summary>
        /// 联合买单使用的房台ID集合
        /// </summary>
        public string unionTableIds
        {
            // The whole set of IDs is held as one string. Nothing in this class splits, joins or
            // checks it.
            get { return _unionTableIds; }
            set { this._unionTableIds = value; }
        }
        private string _unionTableIds;

	

        /// <summary>
        /// 联合买单使用的房台编码集合
        /// </summary>
        public string unionTableCodes
        {
            get { return _unionTableCodes; }
            set { this._unionTableCodes = value; }
        }
        private string _unionTableCodes;

        /// <summary>
        /// 联合买单使用的房台名称集合
        /// </summary>
        public string unionTablNames
        {
            get { return _unionTablNames; }
            set { this._unionTablNames = value; }
        }
        private string _unionTablNames;



        /// <summary>
        /// 房台单据类型    1.餐饮开单   2.美容开单
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { this._billtype = value; }
        }
        /// <summary>
        /// Defaults to 1, so an object created without setting billtype counts as the first bill
        /// type listed above.
        /// </summary>
        private int _billtype=1;


        /// <summary>
        /// 原房台ID
        /// </summary>
        public string unitableid
        {
            get { return _unitableid; }
            set { this._unitableid = value; }
        }
        private string _unitableid;

        /// <summary>
        /// 新房台id
        /// </summary>
        public string newtableid
        {
            get { return _newtableid; }
            set { this._newtableid = value; }
        }
        private string _newtableid;
        /// <summary>
        /// 数据隔离id
        /// </summary>
        public int dataiflag
        {
            get { return _dataiflag; }
            set { this._dataiflag = value; }
        }
        private int _dataiflag;
        /// <summary>
        /// 联合买单总Ids
        /// </summary>
        public string unionSaleIds
        {
            get { return _unionSaleIds; }
            set { this._unionSaleIds = value; }
        }
        private string _unionSaleIds;

        /// <summary>
        /// 服务费
        /// </summary>
        public decimal serviceamt
        {
            get { return _serviceamt; }
            set { this._serviceamt = value; }
        }
        private decimal _serviceamt;

        /// <summary>
        /// 用户手动修改的低消金额
        /// </summary>
        public decimal lowamt
        {
            // The default is zero, so an override that was never set reads the same as an explicit
            // zero amount.
            get { return _lowamt; }
            set { this._lowamt = value; }
        }
        private decimal _lowamt;

        /// <summary>
        /// 结帐人数
        /// </summary>
        public int person
        {
            get { return _person; }
            set { this._person = value; }
        }
        private int _person;

        /// <summary>
        /// 是否打印厨打单  0打印厨打        1不打印厨打
        /// </summary>
        public int printkdflag
        {
            get { return _printkdflag; }
            set { this._printkdflag = value; }
        }
        private int _printkdflag;


        /// <summary>
        /// 付款方式
        /// </summary>
        public List<t_sale_paywayDto> payways
        {
            get { return _payways; }
            set { this._payways = value; }
        }
        /// <summary>
        /// Starts null, unlike tmp. Callers must assign a list before adding pay methods to it.
        /// </summary>
        private List<t_sale_paywayDto> _payways;


        /// <summary>
        /// 账单Guid号
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { this._saleid = value; }
        }
        private string _saleid;

        /// <summary>
        /// 末单是否已打印消费预付单
        /// </summary>
        public int prnpreflag
        {
            set { this._prnpreflag = value; }
            get { return _prnpreflag; }
        }
        /// <summary>
        /// Declared without an access modifier, so it is private like the other fields.
        /// </summary>
        int _prnpreflag;
    }
}
