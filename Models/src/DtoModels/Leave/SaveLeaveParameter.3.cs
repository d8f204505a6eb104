/*
 * Wraps one LeaveInfoDto with an operation code that defaults to 1. The outer opertype and
 * leave.opertype are separate values; setting one never changes the other. Only replacing leave
 * raises a change notification. leave starts as a new instance rather than null.
 */
namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 请假、存货
    /// </summary>
    public class SaveLeaveParameter : BaseModel
    {
        /// <summary>
        /// 操作类型1请假2续假3销假
        /// </summary>
        public int opertype
        {
            get { return m_opertype; }
            set
            {
                this.m_opertype = value;
            }
        }
        /// <summary>
        /// Public backing field, so it can be changed directly without going through opertype.
        /// </summary>
        public int m_opertype = 1;

        private LeaveInfoDto _leave = new LeaveInfoDto();
        /// <summary>
        /// 请假参数
        /// </summary>
        public LeaveInfoDto leave
        {
            get
            {
                return _leave;
            }
            set
            {
                // Replacing the object notifies bindings; changes made inside the existing
                // LeaveInfoDto are not reported here.
                _leave = value;
                this.RaisePropertyChanged("leave");
            }
        }
    }
}
