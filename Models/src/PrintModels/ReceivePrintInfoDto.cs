/*
 * Pairs a treat-ticket print record with its list of per-job entries, forming the result of
 * printing treat tickets.
 */
using Models;
using System.Collections.Generic;

namespace Models.PrintModels
{
    /// <summary>
    /// 请客小票打印结果
    /// </summary>
    public class ReceivePrintInfoDto : BaseModel
    {
        /// <summary>
        /// 请客小票打印结果
        /// </summary>
        public ReceivePrintInfoDto()
        {

        }

        /// <summary>
        /// Both print and list are created up front, so a new instance never holds null here unless
        /// a caller assigns null through the setter.
        /// </summary>
        private t_recprint_infoDto __print = new t_recprint_infoDto();
        /// <summary>
        /// 打印请客小票对象
        /// </summary>
        public t_recprint_infoDto print
        {
            get { return __print; }
            set
            {
                __print = value;
                this.RaisePropertyChanged("print");
            }
        }


     

        /// <summary>
        /// Adding entries to list raises no notification; only assigning a new list does.
        /// </summary>
        private List<ReceivePrintInfoListDto> __list = new List<ReceivePrintInfoListDto>();
        /// <summary>
        /// 请客票明细
        /// </summary>
        public List<ReceivePrintInfoListDto> list
        {
            get { return __list; }
            set
            {
                __list = value;
                this.RaisePropertyChanged("list");
            }
        }
    }
}
