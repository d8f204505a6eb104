/*
 * Wraps one promotion for selection in a list. It holds the promotion's master record, rule,
 * product or type, free-item list and the sale lines it applies to, along with running totals for
 * quantity, amount, free quantity and amount reduced. The remark getter builds a readable line
 * from the billtype on promMaster and from values in promRule and the totals. promMaster must
 * therefore be set before remark is read, and promRule as well for types 5 to 8.
 */
using System.Collections.Generic;
using Models.DtoModels;

namespace Models.DtoModels
{
    public class promotionInfo : NotificationObject
    {
        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }


        private t_mp_pt_masterDto _promMaster;

        public t_mp_pt_masterDto promMaster
        {
            get { return _promMaster; }
            set { _promMaster = value; }
        }


        private t_mp_pt_product_or_typeDto _promProductOrTypes;

        public t_mp_pt_product_or_typeDto promProductOrTypes
        {
            get { return _promProductOrTypes; }
            set { _promProductOrTypes = value; }
        }


        private List<t_mp_pt_product_or_typeDto> _PresentList;

        public List<t_mp_pt_product_or_typeDto> PresentList
        {
            get { return _PresentList; }
            set { _PresentList = value; RaisePropertyChanged("PresentList"); }
        }


        private t_mp_pt_ruleDto _promRule;

        public t_mp_pt_ruleDto promRule
        {
            get { return _promRule; }
            set { _promRule = value; }
        }

        /// <summary>
        /// Starts as an empty list, whereas PresentList starts null and must be assigned before
        /// items are added.
        /// </summary>
        private List<t_sale_detail_tmpDto> _FullDetailList = new List<t_sale_detail_tmpDto>();

        public List<t_sale_detail_tmpDto> FullDetailList
        {
            get { return _FullDetailList; }
            set { _FullDetailList = value; }
        }


        /// <summary>
        /// The four totals start at 0 and their setters have no logic. remark reads totalGiveQty
        /// and totalReduceAmt as they stand at the moment it is called.
        /// </summary>
        private decimal _saleQty = 0;

        public decimal saleQty
        {
            get { return _saleQty; }
            set { _saleQty = value; }
        }
        private decimal _saleAmt = 0;

        public decimal saleAmt
        {
            get { return _saleAmt; }
            set { _saleAmt = value; }
        }
        private decimal _totalGiveQty = 0;

        public decimal totalGiveQty
        {
            get { return _totalGiveQty; }
            set { _totalGiveQty = value; }
        }
        private decimal _totalReduceAmt = 0;

        public decimal totalReduceAmt
        {
            get { return _totalReduceAmt; }
            set { _totalReduceAmt = value; }
        }

        public virtual string remark
        {
            get
            {
                // Each case fills a fixed text with rule values. For billtype 6 with amt 100,
                // reduceamt 10 and totalReduceAmt 30 it returns 满100元立减10元，优惠总金额30. Any
                // type outside 4 to 8, including an unset 0, returns an empty string.
                switch (promMaster.billtype)
                {
                    case 4://买A送B
                        return string.Format("买指定商品送{0}个同类商品", totalGiveQty);
                    case 5://买A送价格最便宜的B
                        return string.Format("买指定商品满{0}赠送价格最便宜的商品，赠送数量{1}", promRule.qty, totalGiveQty);
                    case 6://满X元商品优惠Y元
                        return string.Format("满{0}元立减{1}元，优惠总金额{2}", promRule.amt, promRule.reduceamt, totalReduceAmt);
                    case 7://满X赠Y
                        return string.Format("消费{0}元以上，赠送{1}个赠品，赠送数量{2}", promRule.amt, promRule.giveqty, totalGiveQty);
                    case 8://消费满X元打折
                        return string.Format("消费满{0}元，全场打{1}折", promRule.amt, promRule.discount);
                    default:
                        return "";
                }
            }
        }
    }
}
