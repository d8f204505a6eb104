/*
 * Extends a sale master record with the table's code, name, area, table type, sort order and
 * reservation flag, so one object carries an order together with the table it sits on. Only code
 * and name pass changes to bindings, through the inherited RaisePropertyChanged. The remaining
 * properties write their private fields without any notification.
 */
namespace Models.DtoModels
{
    public class tableMasterTmpForDBDto:t_sale_master_tmpDto
    {
        /// <summary>
        /// 桌台代码
        /// </summary>
        public string code
        {
            get { return _code; }
            // The field is stored first, then the change is announced, so a listener reading code
            // in the handler already sees the new value.
            set { _code = value;RaisePropertyChanged(nameof(code)); }
        }
        /// <summary>
        /// 桌台名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value;RaisePropertyChanged(nameof(name)); }
        }
        /// <summary>
        /// 对应reids新桌台代码
        /// </summary>
        public string newtableid
        {
            get { return _newtableid; }
            // Unlike code and name, this setter raises no change notification, so a view bound
            // here keeps the value it read when the binding was made.
            set { _newtableid = value; }
        }

        /// <summary>
        /// 区域编号
        /// </summary>
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string areaname
        {
            get { return _areaname; }
            set { _areaname = value; }
        }
        /// <summary>
        /// 桌台类型
        /// </summary>
        public string tabletypename
        {
            get { return _tabletypename; }
            set { _tabletypename = value; }
        }
        /// <summary>
        /// 桌台顺序
        /// </summary>
        public int isort { get; set; }
        /// <summary>
        /// 预定标志：0：普通；1：预定
        /// </summary>
        public int reservationflag { get; set; }
        /// <summary>
        /// These backing fields start as null, so a new instance reports null for code, name and
        /// the area and type texts until they are assigned.
        /// </summary>
        private string _code;
        private string _name;
        private string _newtableid;
        private string _areaid;
        private string _areaname;
        private string _tabletypename;
    }
}
