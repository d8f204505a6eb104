/*
 * Holds one promotion as applied to a sale, together with its master record, product or category
 * scope, rule, gift list, quantities, amounts and detail lines, and turns these into a short
 * display text chosen by the master's bill type. Only IsSelected and PresentList raise change
 * notifications; the other setters store silently, so bound views are not told when they change.
 */
using System.Collections.Generic;

namespace Models.DtoModels
{
    /// <summary>
    /// 会员促销活动使用情况
    /// </summary>
    public class promotionInfo:NotificationObject
    {
        private bool _IsSelected = false;

        /// <summary>
        /// The setter raises the notification on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                _IsSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
        /// <summary>
        /// 商品促销
        /// </summary>
        private t_mp_pt_masterDto _promMaster;

        public t_mp_pt_masterDto promMaster
        {
            get => _promMaster;
            set => _promMaster = value;
        }

        /// <summary>
        /// 涉及到指定商品或分类
        /// </summary>
        private t_mp_pt_product_or_typeDto _promProductOrTypes;

        public t_mp_pt_product_or_typeDto promProductOrTypes
        {
            get => _promProductOrTypes;
            set => _promProductOrTypes = value;
        }

        /// <summary>
        /// 赠品列表
        /// </summary>
        private List<t_mp_pt_product_or_typeDto> _PresentList;

        public List<t_mp_pt_product_or_typeDto> PresentList
        {
            get => _PresentList;
            set
            {
                _PresentList = value;
                RaisePropertyChanged(nameof(PresentList));
            }
        }

        /// <summary>
        /// 规则详情
        /// </summary>
        private t_mp_pt_ruleDto _promRule;

        public t_mp_pt_ruleDto promRule
        {
            get => _promRule;
            set => _promRule = value;
        }

        /// <summary>
        /// 参加活动的菜品数量
        /// </summary>
        private decimal _saleQty;

        public decimal saleQty
        {
            get => _saleQty;
            set => _saleQty = value;
        }
        /// <summary>
        /// 参加活动菜品的总金额
        /// </summary>
        private decimal _saleAmt;

        public decimal saleAmt
        {
            get => _saleAmt;
            set => _saleAmt = value;
        }

        /// <summary>
        /// 本次总赠送数量
        /// </summary>
        private decimal _totalGiveQty;

        public decimal totalGiveQty
        {
            get => _totalGiveQty;
            set => _totalGiveQty = value;
        }

        /// <summary>
        /// 满减取整的金额
        /// </summary>
        private decimal _totalReduceAmt;

        public decimal totalReduceAmt
        {
            get => _totalReduceAmt;
            set => _totalReduceAmt = value;
        }

        /// <summary>
        /// Starts as an empty list so callers can add lines straight away; the setter can still
        /// replace the whole list.
        /// </summary>
        private List<t_sale_detail_tmpDto> _FullDetailList=new List<t_sale_detail_tmpDto>();

        public List<t_sale_detail_tmpDto> FullDetailList
        {
            get => _FullDetailList;
            set => _FullDetailList = value;
        }

        /// <summary>
        /// Reads promMaster.billtype, so promMaster must be set before this is read, and bill types
        /// 5 to 8 also read promRule. For example, bill type 6 with rule amt 100, reduceamt 10 and
        /// totalReduceAmt 20 gives "满100减10,20元". Any bill type not listed gives an empty string.
        /// </summary>
        public virtual string remark
        {
            get
            {
                switch (promMaster.billtype)
                {
                    // Bill type 4 shows only the total give quantity and reads nothing from the
                    // rule.
                    case 4:
                        return string.Format("赠{0}杯", totalGiveQty);
                    case 5:
                        // The % sign is appended straight after the rule's discount value, so the
                        // text shows the value exactly as stored.
                        return $"满{promRule.qty}赠{promRule.discount}%";
                    case 6:
                        return $"满{promRule.amt}减{promRule.reduceamt},{totalReduceAmt}元";
                    case 7:
                        return $"满{promRule.amt}赠{promRule.giveqty}杯,{totalGiveQty}杯";
                    case 8:
                        return $"满{promRule.amt}折{promRule.discount}%";
                    default:
                        return "";
                }
            }
        }
    }
}
