/*
 * Describes one group of a combo and keeps a display summary, CombGroupText, in step with it.
 * Assigning selectqty or CombDetailList stores the value, notifies, then calls GenGroupText, which
 * rebuilds and notifies the text. A new repeatflag, or edits to items already in the list, show up
 * in the text only after GenGroupText runs again.
 */
namespace Models.DtoModels
{
    using System.Collections.Generic;
    using System.Linq;

    public class combGroupDto : BaseModel
    {
        private string _groupid;
        private string _groupname;
        private decimal _selectqty;
        private int _repeatflag;
        private List<t_bi_comb_setDto> _CombDetailList;
        private string _CombGroupText;

        public string groupid
        {
            get => _groupid;
            set => _groupid = value;
        }

        public string groupname
        {
            get => _groupname;
            set => _groupname = value;
        }

        public decimal selectqty
        {
            get => _selectqty;
            set
            {
                _selectqty = value;
                RaisePropertyChanged(nameof(selectqty));
                // Runs after the field is stored, so the rebuilt text reads the new quantity.
                GenGroupText();
            }
        }

        public int repeatflag
        {
            get => _repeatflag;
            set => _repeatflag = value;
        }

        public List<t_bi_comb_setDto> CombDetailList
        {
            get => _CombDetailList;
            set
            {
                _CombDetailList = value;
                RaisePropertyChanged(nameof(CombDetailList));
                // A null list is allowed; GenGroupText then counts it as zero.
                GenGroupText();
            }
        }

        public string CombGroupText
        {
            get => _CombGroupText;
            set
            {
                _CombGroupText = value;
                RaisePropertyChanged(nameof(CombGroupText));
            }
        }

        /// <summary>
        /// Sums qty and inputqty across the detail list, treating a null list as 0. For example,
        /// qty values 1 and 2, selectqty 2, repeatflag 0 and inputqty total 1 produce
        /// "选3份,小计2,数量允许小于等于,单品合计1". Because decimal keeps its scale, 2.0M prints as "2.0".
        /// </summary>
        public void GenGroupText()
        {
            var itemqty = 0M;
            if (CombDetailList != null)
            {
                itemqty = CombDetailList.Sum(c => c.qty);
            }

            var xj = _selectqty;
            // Only the value 1 selects the first wording; every other value, 0 included, selects
            // the second.
            var repeatStr = repeatflag == 1 ? "不可重复" : "数量允许小于等于";
            var danpinqty = 0M;
            if (CombDetailList != null)
            {
                danpinqty = CombDetailList.Sum(c => c.inputqty);
            }
            
            // Assigns through the property so the rebuilt text also raises its own notification.
            CombGroupText = $"选{itemqty}份,小计{xj},{repeatStr},单品合计{danpinqty}";
        }
    }
}
