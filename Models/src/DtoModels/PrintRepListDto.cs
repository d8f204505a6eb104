/*
 * Holds one print template model together with the ticket content lines to print. Both start as
 * new, non-null instances, and their setters store the value without calling RaisePropertyChanged.
 */
using Models.PrintModels;

using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    [Serializable]
    public class PrintRepListDto : BaseModel
    {

        private t_print_modelDto _repmodel = new t_print_modelDto();

        public t_print_modelDto repmodel
        {
            get { return _repmodel; }
            set { _repmodel = value; }
        }

        private List<PrnTicketInfo> _printcontentlist = new List<PrnTicketInfo>();

        public List<PrnTicketInfo> printcontentlist
        {
            get { return _printcontentlist; }
            set { _printcontentlist = value; }
        }
    }
}
