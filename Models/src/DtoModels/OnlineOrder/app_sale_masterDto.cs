/*
 * Holds one online order header together with its lines in detail and its payments in payInfos. It
 * turns the raw codes into display values: orderstatustext and mealtypetext map integer codes to
 * labels, orderusername masks openid, and productprice and total compute amounts from rramt. The
 * derived properties recompute from other fields on every read, so they keep no state of their
 * own. Only createtime, IsSelected and the setters of orderstatustext and orderusername raise
 * change notifications. The other auto properties change silently, so a bound view picks up their
 * new values only when one of those notifications fires or the object is replaced.
 */
using System.Collections.Generic;

namespace Models.DtoModels.OnlineOrder
{
    public class app_sale_masterDto : BaseModel
    {
        /// <summary>
        /// 袋子金额
        /// </summary>
        public decimal bagamt { get; set; }

        /// <summary>   0待确认  1已接单  2已出单  3已完成  5用户取消  10餐厅拒绝接单 
        /// </summary>
        public int orderstatus { get; set; }

        public string vipid { get; set; }

        public decimal amt { get; set; }

        public int personnum { get; set; }
        /// <summary>
        /// 服务员ID
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public int sid { get; set; }

        public string ordernumber { get; set; }
        public string cancelremark { get; set; }

        public string tableid { get; set; }
        /// <summary>
        /// 默认类别0-堂食  1-打包  2-外卖
        /// </summary>
        public int mealtype { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string tel { get; set; }

        public int id { get; set; }

        public string flowno { get; set; }
        /// <summary>
        /// 账套
        /// </summary>
        public string payid { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string customername { get; set; }

        /// <summary>
        /// Backing field for createtime so that its setter can raise a notification; the time is
        /// kept as text and never parsed here.
        /// </summary>
        private string _createtime;

        public string createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value;
                // Fires after the field is stored, so a listener that reads createtime in response
                // sees the new value.
                RaisePropertyChanged("createtime");
            }
        }
        /// <summary>
        /// 送餐地址
        /// </summary>
        public string address { get; set; }
        public string saleid { get; set; }
        public string openid { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int cnt { get; set; }
        /// <summary>
        /// 门店操作员ID
        /// </summary>
        public string operid { get; set; }
        /// <summary>
        /// 配送费
        /// </summary>
        public decimal psprice { get; set; }
        /// <summary>
        /// 应收
        /// </summary>
        public decimal rramt { get; set; }
        /// <summary>
        /// 0未支付  1已有支付方式   3已支付
        /// </summary>
        public int paystatus { get; set; }
        /// <summary>
        /// 商品明细
        /// </summary>
        public List<app_sale_detailDto> detail { get; set; }
        public string updatetime { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public List<app_sale_paywayDto> payInfos { get; set; }
        /// <summary>
        /// 桌码，堂食扫桌码
        /// </summary>
        public string tablecode { get; set; }
        /// <summary>
        /// 自动开单标志
        /// </summary>
        public int autogenedflag { get; set; }
        /// <summary>
        /// 餐桌状态
        /// </summary>
        public int tablestatus { get; set; }
        /// <summary>
        /// 餐桌桌号
        /// </summary>
        public string tableno { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno { get; set; }
        /// <summary>
        /// 会员手机
        /// </summary>
        public string vipmobile { get; set; }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string vipname { get; set; }
        /// <summary>
        /// 餐桌名称
        /// </summary>
        public string tablename { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal dscamt { get; set; }

        public string takecode { get; set; }
        /// <summary>   订单状态  0待接单 1已接单 2已出单 3已完成  10餐厅拒绝接单  11用户取消
        /// </summary>
        public string orderstatustext
        {
            get
            {
                // Starts empty, so any code without a case below, including 5, shows as an
                // empty label.
                var label = string.Empty;
                // For example, orderstatus 10 yields the restaurant-rejected label, while
                // orderstatus 3 yields the completed label.
                switch (orderstatus)
                {
                    case 0:
                        label = "待接单";
                        break;
                    case 1:
                        label = "已接单";
                        break;
                    case 2:
                        label = "已出单";
                        break;
                    case 3:
                        label = "已完成";
                        break;
                    case 10:
                        label = "餐厅拒绝接单";
                        break;
                    case 11:
                        label = "用户取消";
                        break;
                }
                return label;
            }
            set
            {
                // The assigned value is discarded; setting this property only tells listeners to
                // read the getter again, and the getter still derives the text from orderstatus.
                RaisePropertyChanged("orderstatustext");
            }
        }

        public string mealtypetext
        {
            get
            {
                var label = string.Empty;
                // Codes 1, 2 and 3 map to the packed, delivery and dine-in labels; 0 or any other
                // value gives an empty string.
                switch (mealtype)
                {
                    case 1:
                        label = "打包";
                        break;
                    case 2:
                        label = "外卖";
                        break;
                    case 3:
                        label = "堂食";
                        break;
                }
                return label;
            }
        }

        public string orderusername
        {
            get
            {
                // A null, empty or whitespace openid yields an empty string, so the masked name
                // appears only when an id is present.
                if (!string.IsNullOrWhiteSpace(openid))
                {

                    // Keeps the last six characters after the prefix; for a 28-character openid
                    // this is Substring(22), which covers characters 22 to 27.
                    return "尾号:"+openid.Substring(openid.Length - 6);
                }
                return "";
            }
            set
            {
                // As with orderstatustext, the value is ignored and only a notification is raised.
                RaisePropertyChanged("orderusername");
            }
        }
        /// <summary>
        /// View-only selection flag that carries no order data.
        /// </summary>
        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                // Raised on every set, even when the value has not changed.
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 阻止时间
        /// </summary>
        public string blocktime { get; set; }
        /// <summary>
        /// 商品费用
        /// </summary>
        public decimal productprice
        {
            get
            {
                // Meal type 2 removes the bag amount; for example, rramt 58 with bagamt 2 gives
                // 56.
                if (mealtype == 2)
                {
                    return rramt - bagamt;
                }
                // Meal type 3 removes the delivery fee psprice instead; every other meal type
                // returns rramt unchanged, with neither fee removed.
                if (mealtype == 3)
                {
                    return rramt - psprice;
                }
                return rramt;
            }
        }
        /// <summary>
        /// 优惠劵
        /// </summary>
        public decimal couponamt { get; set; }
        /// <summary>
        /// 总计
        /// </summary>
        public decimal total
        {
            // Subtracts only the coupon amount from the receivable, leaving dscamt, bagamt and
            // psprice out; for example, rramt 100 and couponamt 10 give 90. The value is
            // recomputed on every read and raises no notification.
            get { return rramt - couponamt; }
        }
        /// <summary>
        /// 推送分店
        /// </summary>
        public string onlinecode { get; set; }
    }
}
