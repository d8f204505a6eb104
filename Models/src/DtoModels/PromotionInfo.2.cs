/*
 * Holds one promotion applied to a sale: the template header, its rule, the matching
 * product-or-type entry, the gift choices and the sale lines that qualify, plus the quantities and
 * amounts gathered for it. The remark property builds a display summary by switching on
 * promMaster.billtype and formatting values from promRule or totalGiveQty. Only IsSelected and
 * PresentList call RaisePropertyChanged, so those two are the members a bound view follows; the
 * others are plain stores.
 */
using Models.ClientModels;
using Models.LocalModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    public class promotionInfo : NotificationObject
    {
        bool isSel;
        /// <summary>
        /// The setter calls RaisePropertyChanged on every assignment, with no check that the value
        /// changed.
        /// </summary>
        public bool IsSelected { get { return isSel; } set { isSel = value; RaisePropertyChanged("IsSelected"); } }

        t_mp_pt_masterDto master;
        /// <summary>
        /// 促销模板主表
        /// </summary>
        public t_mp_pt_masterDto promMaster { get { return master; } set { master = value; } }

        t_mp_pt_product_or_typeDto product;
        /// <summary>
        /// 满减选择了的满足条件的商品
        /// </summary>
        public t_mp_pt_product_or_typeDto promProductOrTypes { get { return product; } set { product = value; } }

        List<t_mp_pt_product_or_typeDto> presentList;
        /// <summary>
        ///  买赠模板指定的可以兑换的赠品列表.  为任意满足的商品默认赠送第一条、选中的商品赠送此商品
        /// </summary>
        public List<t_mp_pt_product_or_typeDto> PresentList { get { return presentList; } set { presentList = value; RaisePropertyChanged("PresentList"); } }

        t_mp_pt_ruleDto rule;
        /// <summary>
        /// 满减模板的规则
        /// </summary>
        public t_mp_pt_ruleDto promRule { get { return rule; } set { rule = value; } }

        /// <summary>
        /// Starts as an empty list, so qualifying lines can be added without a null check; the
        /// setter still accepts null.
        /// </summary>
        List<t_sale_detail_tmpDto> fullDetailList = new List<t_sale_detail_tmpDto>();
        /// <summary>
        /// 满足此模板的消费明细列表   折扣促销时用于以明细列表的消费金额算促销减价，和满减一样（所以和detaliList二选一）
        /// </summary>
        public List<t_sale_detail_tmpDto> FullDetailList { get { return fullDetailList; } set { fullDetailList = value; } }

        /// <summary>
        /// 一开始从前台读到满足该模板的销售数量
        /// </summary>
        public decimal saleQty { get; set; }

        /// <summary>
        /// 一开始从前台读到满足该模板的销售金额
        /// </summary>
        public decimal saleAmt { get; set; }

        /// <summary>
        ///  赠订单数量  (总赠送行的数量，用作赠送判断和赠送划线的记录)
        /// </summary>
        public decimal totalGiveQty { get; set; }

        /// <summary>
        /// 实际减价金额      （汇总金额行的）
        /// </summary>
        public decimal totalReduceAmt { get; set; }

        /// <summary>
        ///  满减的模板条件   以及  折扣的模板折扣
        /// </summary>
        public virtual string remark
        {
            // Reading remark needs promMaster set, and codes 5 to 8 also read promRule; any other
            // billtype yields an empty string.
            get
            {
                switch (promMaster.billtype)
                {
                    //满赠订单  赠送面比行带
                    case 4:
                        // Uses the total over all gift rows, so totalGiveQty 2 gives 共2份赠品.
                        return string.Format("共{0}份赠品", totalGiveQty);
                    //满赠面比例
                    case 5:
                        // For example, qty 3 and discount 50 give 每满3件赠50%.
                        return String.Format("每满{0}件赠{1}%", promRule.qty, promRule.discount);
                    //满减
                    case 6:
                        // Decimals keep their scale when formatted, so amt 100.00 and reduceamt 20
                        // give 满100.00减20.
                        return String.Format("满{0}减{1}", promRule.amt, promRule.reduceamt, totalReduceAmt);
                    //满赠(集合)
                    case 7:
                        // The required count comes from promRule.amt and the gift count from
                        // promRule.giveqty, so amt 3 and giveqty 1 give 满3件赠1件.
                        return string.Format("满{0}件赠{1}件", promRule.amt, promRule.giveqty, totalGiveQty);
                    //订单折扣
                    case 8:
                        // For example, amt 200 and discount 8.5 give 订单满200,享8.5折.
                        return String.Format("订单满{0},享{1}折", promRule.amt, promRule.discount);
                    default:
                        return "";
                }
            }
        }
    }
}
