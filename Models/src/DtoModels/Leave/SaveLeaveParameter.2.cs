/*
 * A save request that pairs an operation type, 1 by default, with a visit record. The visit record
 * starts as a new, empty LeaveInfoDto.
 */
using Models.DtoModels.Leave;

namespace Models.DtoModels.Leave
{
    public class SaveLeaveParameter : BaseModel
    {
        /// <summary>
        /// Reads and writes the public field m_opertype, so both always hold the same value;
        /// changes raise no notice.
        /// </summary>
        public int opertype { get { return m_opertype; }
            set { m_opertype = value; } }

        public int m_opertype = 1;

        private LeaveInfoDto _leave = new LeaveInfoDto();
        public LeaveInfoDto leave { get {
                return _leave;
            }
             set {
                _leave = value;
                this.RaisePropertyChanged("leave");
            }
    }
}
}
