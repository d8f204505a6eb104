/*
 * Describes one cooking-option group: its options, the per-product option links, and its rules for
 * editing quantities, a required minimum and a cap. groupInfo turns these flags into a rule
 * phrase, and groupTips appends that phrase to the group name. ListBoxHeight and ListBoxPageCount
 * size the option list from ProductCookList. They use two items per row and eight per page when
 * any entry allows quantity editing, and three per row and twelve per page otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.DtoModels
{

    /// <summary>
    /// 加工组
    /// </summary>
    [Serializable]
    public class t_cook_groupDto : BaseModel
    {
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 加工组id
        /// </summary>
        public string groupid { get; set; }
        /// <summary>
        /// 加工组名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 加工组内的每一种产品允许改数量标记
        /// </summary>
        public int editqtyflag { get; set; }

        public List<t_cook_infoDto> DetailList
        {
            get { return _DetailList; }
            set
            {
                _DetailList = value;
                RaisePropertyChanged("DetailList");
            }
        }

        public List<t_product_cookDto> ProductCookList
        {
            get { return _t_product_cookDto; }
            set
            {
                _t_product_cookDto = value;
                RaisePropertyChanged("ProductCookList");
            }
        }
        /// <summary>
        /// 强制加料标记
        /// </summary>
        public int mandatoryflag { get; set; }

        /// <summary>
        /// 强制加料份数
        /// </summary>
        public decimal mandatoryqty { get; set; }

        /// <summary>
        /// 限制加料标记
        /// </summary>
        public int maximumflag { get; set; }

        //限制加料份数
        public decimal maximum { get; set; }

        public virtual string groupTips
        {
            // When there are rules, the hint is the name, a full-width colon, the rules and
            // another full-width colon; when there are none, it is just the name.
            get { if (!string.IsNullOrWhiteSpace(groupInfo)) return name + "：" + groupInfo + "："; return name; }
        }

        public virtual decimal ListBoxHeight
        {
            get
            {
                if (ProductCookList == null || ProductCookList.Count == 0) return 0;

                int height = 0;
                if (ProductCookList.Any(i => i.editqtyflag == 1))
                {
                    var count = ProductCookList.Count;
                    // Rounds up to whole rows of 70 units each, so 5 entries make 3 rows and a
                    // height of 210.
                    height = (count / 2 + (count % 2 > 0 ? 1 : 0)) * 70;
                }
                else
                {
                    // At three per row, 7 entries make 3 rows and a height of 210.
                    var count = ProductCookList.Count; height = (count / 3 + (count % 3 > 0 ? 1 : 0)) * 70;
                }
                // Capped at four rows, so 9 entries at two per row (5 rows, 350) still return 280.
                return height > 280 ? 280 : height;
            }
            // The setter ignores the assigned value; any assignment only raises a change notice so
            // bindings re-read the computed height.
            set
            {
                RaisePropertyChanged("ListBoxHeight");
            }
        }

        public virtual int ListBoxPageCount
        {
            get
            {
                if (ProductCookList == null || ProductCookList.Count == 0) return 0;
                if (ProductCookList.Any(i => i.editqtyflag == 1))
                {
                    var count = ProductCookList.Count;
                    // Rounds up, so 9 entries give 2 pages of 8.
                    return count / 8 + (count % 8 > 0 ? 1 : 0);
                }
                else
                {
                    var count = ProductCookList.Count;
                    return count / 12 + (count % 12 > 0 ? 1 : 0);
                }
            }
        }

        public int gisort { get; set; }

        List<t_cook_infoDto> _DetailList;
        List<t_product_cookDto> _t_product_cookDto;

        /// <summary>
        /// Joins the enabled rules with a full-width comma in a fixed order: multiple quantities,
        /// then the minimum, then the maximum. For example, mandatoryqty 1 and maximum 3 with both
        /// flags set give the minimum phrase followed by the maximum phrase. With every flag off,
        /// the result is an empty string.
        /// </summary>
        public virtual string groupInfo
        {
            get
            {
                var result = "";
                if (editqtyflag == 1) { result = "可多份选择"; }
                if (mandatoryflag == 1)
                {
                    if (!string.IsNullOrWhiteSpace(result)) result += "，";
                    result += string.Format("至少选择{0}份", mandatoryqty);
                }
                if (maximumflag == 1)
                {
                    if (!string.IsNullOrWhiteSpace(result)) result += "，";
                    result += string.Format("最多可选{0}份", maximum);
                }
                return result;
            }
        }
    }
}
