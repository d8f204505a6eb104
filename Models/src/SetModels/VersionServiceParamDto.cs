/*
 * Holds service switches as string properties named by number; each setter stores the value and
 * raises a change notification. Service609 alone starts at "0", while the other two start empty.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 版本服务参数
    /// </summary>
    public class VersionServiceParamDto : NotificationObject
    {
        string _Service603 = "";//预约生成空订单
        public virtual string Service603 { get => _Service603; set { _Service603 = value; RaisePropertyChanged(() => Service603); } }

        string _Service606 = "";//自动预结
        public virtual string Service606 { get => _Service606; set { _Service606 = value; RaisePropertyChanged(() => Service606); } }

        string _Service609 = "0";//微信预约下单餐桌同步生成订单
        public virtual string Service609 { get => _Service609; set { _Service609 = value; RaisePropertyChanged(() => Service609); } }

    }
}
