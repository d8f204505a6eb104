/*
 * Holds one reason code with its text. Setting typeid also fills typename with a fixed label when
 * the id matches one of seven GlobalConstants reason types: refuse, return, gift, urge, customer
 * cancel, close order or notify chef. Unlike the other objects it is not marked Serializable, and
 * no property raises a notification.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// 拒绝原由
    /// </summary>
    public class t_bi_reason_infoDto : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        
        public string code { get; set; }
        public string value { get; set; }

        private string _typeid;
        public string typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
                // Each constant is compared by string equality in turn. A null or unmatched id
                // leaves typename as it was, so an earlier label stays instead of being cleared.
                if (value == GlobalConstants.ReaonTypeIdDishRefuseReason)
                {
                    typename = "拒绝原由";
                }
                else if (value == GlobalConstants.ReaonTypeIdDishReturnReason)
                {
                    typename = "退菜原因";
                }
                else if (value == GlobalConstants.ReaonTypeIdDishPresentReason)
                {
                    typename = "赠送原因";
                }
                else if(value == GlobalConstants.ReaonTypeIdDishUrgeReason)
                {
                    typename = "催菜原因";
                }
                else if (value == GlobalConstants.ReaonTypeIdCustomerCancleOrderReason)
                {
                    typename = "顾客取消订单原因";
                }
                else if (value == GlobalConstants.ReaonTypeIdCloseOrderReason)
                {
                    typename = "关闭订单原因";
                }
                else if(value == GlobalConstants.ReaonTypeIdNoticeChefReason)
                {
                    typename = "通知厨师原因";
                }
            }
        }

        /// <summary>
        /// typename can also be set directly, but a later typeid that matches a constant overwrites
        /// it.
        /// </summary>
        private string _typename;
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }

    }
}
