/*
 * Groups the print data for one main order: its header record and a list of per-delivery entries.
 * Both start as new empty objects, so reading them before any assignment does not return null.
 */
using System.Collections.Generic;

namespace  Models.PrintModels
{
    /// <summary>
    /// 主单打印信息
    /// </summary>
    public class ReceivePrintInfoDto : BaseModel
    {
        /// <summary>
        /// 主单打印信息
        /// </summary>
        private t_recprint_infoDto _print = new t_recprint_infoDto();
        /// <summary>
        /// The setter accepts null and stores it as given.
        /// </summary>
        public t_recprint_infoDto print
        {
            get { return _print; }
            set
            {
                _print = value;
                RaisePropertyChanged("print");
            }
        }

        /// <summary>
        /// 子表信息
        /// </summary>
        private List<ReceivePrintInfoListDto> _list = new List<ReceivePrintInfoListDto>();
        /// <summary>
        /// Only replacing the whole list raises a notice. Changes made in place to the List do not.
        /// </summary>
        public List<ReceivePrintInfoListDto> list
        {
            get { return _list; }
            set
            {
                _list = value;
                RaisePropertyChanged("list");
            }
        }
    }
}
