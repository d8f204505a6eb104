/*
 * ReceivePrintInfoDto pairs one t_recprint_infoDto header with a list of ReceivePrintInfoListDto
 * groups, and each group pairs a jobno with a list of PrnTicketInfo. Setters at both levels store
 * the value and raise a notification with the property name.
 */
using System;
using System.Collections.Generic;

namespace Models.PrintModels
{
    public class ReceivePrintInfoDto : BaseModel
    {
        /// <summary>
        /// Both members start as new empty instances, so a fresh object can be read and appended to
        /// without null checks; a setter can still store null.
        /// </summary>
        private t_recprint_infoDto _print = new t_recprint_infoDto();
        private List<ReceivePrintInfoListDto> _list = new List<ReceivePrintInfoListDto>();

        public t_recprint_infoDto print
        {
            get
            {
                return this._print;
            }

            set
            {
                this._print = value;
                RaisePropertyChanged("print");
            }
        }

        public List<ReceivePrintInfoListDto> list
        {
            get
            {
                return this._list;
            }

            set
            {
                this._list = value;
                RaisePropertyChanged("list");
            }
        }
    }

    public class ReceivePrintInfoListDto : BaseModel
    {
        public String jobno
        {
            get
            {
                return this._jobno;
            }

            set
            {
                this._jobno = value;
                RaisePropertyChanged("jobno");
            }
        }

        public List<PrnTicketInfo> list
        {
            get
            {
                return this._list;
            }

            set
            {
                this._list = value;
                RaisePropertyChanged("list");
            }
        }

        /// <summary>
        /// jobno starts as an empty string rather than null, and the ticket list starts empty.
        /// </summary>
        private String _jobno = "";
        private List<PrnTicketInfo> _list = new List<PrnTicketInfo>();
    }
}
