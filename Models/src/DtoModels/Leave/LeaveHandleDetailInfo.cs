/*
 * Two data holders: LeaveDetailInfoDto carries scalar header fields and one DetailInfo, which
 * wraps a count and an ObservableCollection of LeaveProduct. Only the setters of detailList and
 * list call the base RaisePropertyChanged. Every other property is a plain auto-property that
 * changes without any notice.
 */
using System;
using System.Collections.ObjectModel;

namespace Models.DtoModels.Leave
{
    public class LeaveDetailInfoDto : NotificationObject
    {
        private DetailInfo detailInfo;

        public DateTime createtime { get; set; }
        public string salename { get; set; }
        public string saleid { get; set; }
        public string name { get; set; }
        public string mobile { get; set; }
        public DetailInfo detailList
        {
            get
            {
                return this.detailInfo;
            }
            set
            {
                this.detailInfo = value;
                // The compiler does not check this string literal against the property name, so
                // renaming the property means changing this text too.
                base.RaisePropertyChanged("detailList");
            }
        }
        public string memo { get; set; }
        public int spid { get; set; }
        public string billno { get; set; }
        public int sid { get; set; }
        public DateTime validate { get; set; }
    }

    public class DetailInfo : NotificationObject
    {
        private ObservableCollection<LeaveProduct> p;

        /// <summary>
        /// count is set on its own and is not derived from list, so the two can disagree.
        /// </summary>
        public int count { get; set; }
        public ObservableCollection<LeaveProduct> list
        {
            get
            {
                return this.p;
            }
            set
            {
                this.p = value;
                base.RaisePropertyChanged("list");
            }
        }
    }
}
