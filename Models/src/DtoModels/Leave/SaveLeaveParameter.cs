/*
 * Request body for saving a hospitality bill, pairing an operation code with the bill object to
 * act on.
 */
namespace Models.DtoModels.Leave
{
    public class SaveLeaveParameter : BaseModel
    {
        /// <summary>
        /// 操作类型, 1.hb-ca-新增或修改, 2. ca直接删除，3.HB审批, 4.HB取消审批，
        /// 5.ERP审批， 6, ERP取消审批, 7, 终止招待(对于未审核的单据等同于ERP审批)，
        /// </summary>
        public int opertype
        {
            get { return m_opertype; }
            set
            {
                m_opertype = value;
            }
        }
        /// <summary>
        /// 对应招待对象：PROMOTELEAVE
        /// </summary>
        private LeaveInfoDto _leave = new LeaveInfoDto();
        public LeaveInfoDto leave
        {
            get { return _leave; }
            set
            {
                _leave = value;
                RaisePropertyChanged("leave");
            }
        }

        /// <summary>
        /// Public backing field of opertype, so writing here and writing through the property are
        /// the same thing. It starts at 1, and neither path raises a notification.
        /// </summary>
        public int m_opertype = 1;


        public SaveLeaveParameter()
        {
        }           

    }
}
