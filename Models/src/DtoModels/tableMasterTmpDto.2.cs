/*
 * Extends the table record with what the open-table and reservation screens need. It adds a
 * selection flag, the temporary sale bill attached to the table, combined-table data, a service
 * charge, a minimum spend, a guest count and payment lines. Only isSelected and tmp raise change
 * notifications. The other members are plain storage that callers read and write.
 */
using System;
using System.Collections.Generic;
namespace Models.DtoModels
{
    [Serializable]
    public class tableMasterTmpDto : t_table_infoDto
    {
        private bool _isSelected;

        public bool isSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("isSelected");}
        }


        /// <summary>
        /// Created at construction, so tmp is never null unless a caller assigns null. Each new
        /// record gets its own empty bill object.
        /// </summary>
        private t_sale_master_tmpDto _tmp =new t_sale_master_tmpDto ();

        public t_sale_master_tmpDto tmp
        {
            get { return _tmp; }
            set { _tmp = value;RaisePropertyChanged("tmp");}
        }
        /// <summary>
        /// 组合台标志
        /// </summary>
        public int unionPayFlag
        {
            get { return _unionPayFlag; }
            set { _unionPayFlag = value; }
        }
        private int _unionPayFlag;
        /// <summary>
        /// 组合台IDS
        /// </summary>
        public string unionTableIds
        {
            get { return _unionTableIds; }
            set { _unionTableIds = value; }
        }
        private string _unionTableIds;
        /// <summary>
        /// 组合台codes
        /// </summary>
        public string unionTableCodes
        {
            get { return _unionTableCodes; }
            set { _unionTableCodes = value; }
        }
        private string _unionTableCodes;
        /// <summary>
        /// 组合台Names
        /// </summary>
        public string unionTablNames
        {
            get { return _unionTablNames; }
            set { _unionTablNames = value; }
        }
        private string _unionTablNames;
        /// <summary>
        /// 开台户数
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        /// <summary>
        /// Defaults to 1 rather than 0, so a new record counts as one when nothing assigns it.
        /// </summary>
        private int _billtype = 1;
        /// <summary>
        /// 解除合台时次桌ID
        /// </summary>
        public string unitableid
        {
            get { return _unitableid; }
            set { _unitableid = value; }
        }
        private string _unitableid;
        /// <summary>
        /// 转台后新桌台ID
        /// </summary>
        public string newtableid
        {
            get { return _newtableid; }
            set { _newtableid = value; }
        }
        private string _newtableid;
        public int dataiflag { get; set; }
        /// <summary>
        /// 组合台主台的saledids
        /// </summary>
        public string unionSaleIds { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal serviceamt { get; set; }
        /// <summary>
        /// Like serviceamt, this decimal is 0 when never assigned.
        /// </summary>
        private decimal _lowamt;
        /// <summary>
        /// 最低消费
        /// </summary>
        public decimal lowamt
        {
            get { return _lowamt; }
            set { _lowamt = value; }
        }
        /// <summary>
        /// 开台人数
        /// </summary>
        public int person { get; set; }
        /// <summary>
        /// 是否已打印开台单
        /// </summary>
        public int printkdflag { get; set; }
        /// <summary>
        /// Null until assigned. No list is created here, so callers must check for null or create
        /// the list before adding payments.
        /// </summary>
        public List<t_sale_paywayDto> payways { get; set; }
    }
}
