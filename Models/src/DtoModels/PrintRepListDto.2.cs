/*
 * Pairs one print template with the ticket contents to be printed with it. Both members start as
 * new, non-null instances, so callers can add tickets straight away. Neither setter raises a
 * notification, and the class is marked serializable.
 */
using System.Collections.Generic;
using Models.PrintModels;

namespace Models.DtoModels
{
    /// <summary>
    /// 打印模板实例与模板内容
    /// </summary>
    [System.Serializable]
    public class PrintRepListDto:BaseModel
    {
        private t_print_modelDto _repmodel = new t_print_modelDto();

        public t_print_modelDto repmodel
        {
            get => _repmodel;
            set => _repmodel = value;
        }

        //<summary>
        //打印模板及订单内容实例
        //</summary>
        private List<PrnTicketInfo> _printcontentlist = new List<PrnTicketInfo>();
        public List<PrnTicketInfo> printcontentlist
        {
            get => _printcontentlist;
            // Accepts null, which replaces the initial empty list.
            set => _printcontentlist = value;
        }
    }
}
