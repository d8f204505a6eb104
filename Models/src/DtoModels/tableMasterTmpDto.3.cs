/*
 * Extends t_table_infoDto with state for a table in the sale flow: a selection flag, the temporary
 * sale master it is linked to, and the bill type. It also holds the ids, codes and sale keys of
 * joined tables, the main table id, a target table for a move, and a numeric code naming which
 * move, merge or split is being done. Only isSelected and tmp raise change notifications; the
 * other properties are plain stores.
 */
using Models.ClientModels;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class tableMasterTmpDto : t_table_infoDto
    {
        private bool _isSelected = false;
        /// <summary>
        /// Notifies through RaisePropertyChanged on every set, so table-selection views can react.
        /// </summary>
        public bool isSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                this.RaisePropertyChanged("isSelected");
            }
        }

        /// <summary>
        /// Initialised to a new instance, so reading members of tmp on a freshly built object does
        /// not hit null. The setter still accepts any value, including null.
        /// </summary>
        private t_sale_master_tmpDto _tmp = new t_sale_master_tmpDto();
        public t_sale_master_tmpDto tmp
        {
            get { return _tmp; }
            set
            {
                _tmp = value;
                this.RaisePropertyChanged("tmp");
            }
        }

        /// <summary>
        /// Defaults to 1 and raises no notification when changed.
        /// </summary>
        private int _billtype = 1;
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        private int _unionPayFlag;
        /// <summary>
        /// 联台结算标志
        /// 联台开台时设置为1，并增加字段上的1 避免已点灰菜操作并非伪删除记录导致结算报错alter table dbo.t_table_info  add unionPayFlag int default 0  
        /// 联台收银完毕，增加字段上的1 避免已点灰菜操作并非伪删除记录导致结算报错alter table dbo.t_table_info  add unionPayFlag int default 0   
        /// </summary>
        public int unionPayFlag
        {
            get { return _unionPayFlag; }
            set { _unionPayFlag = value; }
        }

        private string _unionTableIds;
        /// <summary>
        /// 联台台位ids
        /// </summary>
        public string unionTableIds
        {
            get { return _unionTableIds; }
            set { _unionTableIds = value; }
        }

        private string _unionTableCodes;
        /// <summary>
        /// 联台台位编号
        /// </summary>
        public string unionTableCodes
        {
            get { return _unionTableCodes; }
            set { _unionTableCodes = value; }
        }


        private string _unitableid;
        /// <summary>
        /// 主台台位id编号
        /// </summary>
        public string unitableid
        {
            get { return _unitableid; }
            set { _unitableid = value; }
        }

        private string _newtableid;
        /// <summary>
        /// 转台台位id编号;如果是转菜该字段不用填写
        /// </summary>
        public string newtableid
        {
            get { return _newtableid; }
            set { _newtableid = value; }
        }

        private int _dataiflag;
        /// <summary>
        /// 业务标识0转菜，1转台，2单台并联台，3单台并主台，4单台并主台，5联台并单台， 6拆分主台，7联台拆分主台
        /// </summary>
        public int dataiflag
        {
            get { return _dataiflag; }
            set { _dataiflag = value; }
        }
        private string _unionSaleIds;
        /// <summary>
        /// 联台所有底单日期时间戳（sale_date+create_date）
        /// </summary>
        public string unionSaleIds
        {
            get { return _unionSaleIds; }
            set { _unionSaleIds = value; }
        }
    }
}
