/*
 * Describes one combo-set group and keeps its summary line, CombGroupText, in step with selectqty
 * and CombDetailList. Assigning either one raises its own notification, then rebuilds the text,
 * which raises another.
 */
using System.Collections.Generic;
using System.Linq;

namespace Models.DtoModels
{
    public class combGroupDto : BaseModel
    {
        public string groupid { get; set; }
        public string groupname { get; set; }

        public decimal selectqty { get { return _selectqty; } set { _selectqty = value; RaisePropertyChanged("selectqty"); GenGroupText(); } }

        /// <summary>
        /// Changing repeatflag does not rebuild CombGroupText; call GenGroupText afterwards.
        /// Neither does changing items inside the list, since only assigning the list triggers a
        /// rebuild.
        /// </summary>
        public int repeatflag { get; set; }

        public List<t_bi_comb_setDto> CombDetailList { get { return _combDetailList; } set { _combDetailList = value; RaisePropertyChanged("CombDetailList"); GenGroupText(); } }

        public string CombGroupText { get { return _combGroupText; } set { _combGroupText = value; RaisePropertyChanged("CombGroupText"); } }
        /// <summary>
        /// With detail qty 1 and 2, inputqty 1 and 0, selectqty 2 and repeatflag 1, the text
        /// becomes "[ 3 份 / 2多选类 / 1项 ]"; a null list gives zeros for both sums.
        /// </summary>
        public void GenGroupText()
        {
            decimal groupqty = 0;
            if (CombDetailList != null)
                groupqty = CombDetailList.Sum(c=>c.qty);

            var selqty = selectqty;
            var help = repeatflag == 1 ? "多选" : "单选";
            decimal attqty = 0;
            if (CombDetailList != null)
                attqty = CombDetailList.Sum(c => c.inputqty);

            CombGroupText = string.Format("[ {0} 份 / {1}{2}类 / {3}项 ]",groupqty,selqty,help,attqty);
        }

        private decimal _selectqty;
        private List<t_bi_comb_setDto> _combDetailList;
        private string _combGroupText;
    }
}
