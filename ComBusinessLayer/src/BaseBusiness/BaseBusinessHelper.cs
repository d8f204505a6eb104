/*
 * Holds the shared enumerations that the business interfaces pass around.
 * IBarCodeBusiness.GetCodeType returns an EnumBarcode, and IPCMoneyDetailBusiness.SaveFlow takes
 * an EnumPCMoneyType. IOrderLogBusiness tags logs with EnumOrderLogType, using Pay by default for
 * payment logs. IPrintService.PrintHandle and IPrnModelBusiness.AllPrnContent report an
 * EnumPrinterStatus. In EnumOrderLogType, TempPay and UpUnionSaleMasterTmp are both 11, so they
 * compare equal and a switch cannot hold a case for each. In EnumPrinterStatus only Normal is
 * positive; every other state is negative.
 */
using System;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 客显类型
    /// </summary>
    public enum DisplayInfoType:uint
    {
        /// <summary>
        /// The enum is backed by uint, so no member can be negative. Dark is 0, so it is also the
        /// value of a default or zero-initialised DisplayInfoType.
        /// </summary>
        Dark=0,
        /// <summary>
        /// Each value is set explicitly, so moving or inserting members leaves the existing numbers
        /// unchanged. Casting a uint above 4 still yields a DisplayInfoType, just not a named one.
        /// </summary>
        Price=1,
        Total=2,
        Payment=3,
        /// <summary>
        /// Change, at 4, is the highest named value. Enum.IsDefined tells whether a cast number is
        /// one of these five.
        /// </summary>
        Change=4,
    }

    /// <summary>
    /// 商品金额处理方式
    /// </summary>
    public enum EnumAmountHandle
    {
        /// <summary>
        /// 不处理
        /// </summary>
        NoHandle = 0,
        /// <summary>
        /// 按付款方式结算进行处理
        /// </summary>
        ByPayway = 1,
        /// <summary>
        /// 按商品金额处理
        /// </summary>
        ByProduct = 2
    }

    /// <summary>
    /// 金额处理详细内容
    /// </summary>
    public enum EnumAmountHandleDetail
    {
        /// <summary>
        /// 不处理
        /// </summary>
        NoHandle = 0,
        /// <summary>
        /// 四舍五入：小数点后一位四舍五入
        /// </summary>
        RoundToJiao = 1,
        /// <summary>
        /// 四舍五入：小数点后二位四舍五入
        /// </summary>
        RoundToYun = 2,
        /// <summary>
        /// 四舍五入：小数点前一位四舍五入
        /// </summary>
        RoundToTenYun = 3,
        /// <summary>
        /// 抹分
        /// </summary>
        MoFen = 4,
        /// <summary>
        /// 抹角
        /// </summary>
        MoJiao = 5,
        /// <summary>
        /// 抹分及以下金额收0.5元
        /// </summary>
        MoToFiveJiao = 6,
        /// <summary>
        /// 四舍五入：小数点后一位至2位
        /// </summary>
        RoundToFiveJiao = 7,
        /// <summary>
        /// 进角
        /// </summary>
        JinJiao = 8,
        /// <summary>
        /// 收大元
        /// </summary>
        JinYuan = 9
    }

    /// <summary>
    /// 条码业务
    /// </summary>
    public enum EnumBarcode
    {
        /// <summary>
        /// Zero is the default value of EnumBarcode, so a freshly declared or zero-initialised
        /// result reads as None rather than any real code type.
        /// </summary>
        None = 0,
        /// <summary>
        /// 条码
        /// </summary>
        BarCode = 1,
        /// <summary>
        /// 商品条码
        /// </summary>
        ProductCode = 2,
        /// <summary>
        /// 付款条码
        /// </summary>
        PayCode = 3,


        /// <summary>
        /// Value 4 has no summary of its own. It follows PayCode among the kinds that
        /// IBarCodeBusiness.GetCodeType can return.
        /// </summary>
        WXMemberCode = 4,

        /// <summary>
        /// Value 5 is the highest member. A caller switching on the GetCodeType result needs a
        /// branch for it, or it falls through to the default case.
        /// </summary>
        ChaoAIPayCode = 5
    }

    /// <summary>
    /// 会员读卡类型
    /// </summary>
    public enum EnumMemberReadType
    {
        /// <summary>
        /// Numbering starts at 1, so a zero-initialised EnumMemberReadType holds 0 and matches no
        /// member. Default must be assigned rather than assumed.
        /// </summary>
        Default = 1,//默认服务器
        JKOneCard = 2, //JK一卡通专用
    }


    /// <summary>
    /// 数据操作状态
    /// </summary>
    public enum EnumOperateStatus
    {
        /// <summary>
        /// Add is 0, so an unset EnumOperateStatus field reads as Add. Any other operation must set
        /// Modi or Del explicitly.
        /// </summary>
        Add = 0,
        Modi = 1,
        Del = 2,
    }

    /// <summary>
    /// 值参数类型
    /// </summary>
    public enum EnumOrderLogType
    {
        /// <summary>
        /// 添加下单
        /// </summary>
        AddSaleDetail = 1,

        /// <summary>
        /// 改价
        /// </summary>
        EditPrice = 2,

        /// <summary>
        /// 折扣
        /// </summary>
        Discount = 3,

        /// <summary>
        /// 调整数量
        /// </summary>
        EditQty = 4,

        /// <summary>
        /// 删除
        /// </summary>
        Delete = 5,

        /// <summary>
        /// 退货商品
        /// </summary>
        RefundDetail = 6,

        /// <summary>
        /// 赠送商品
        /// </summary>
        Present = 7,

        /// <summary>
        /// 取消赠送
        /// </summary>
        CancelPresent = 8,

        /// <summary>
        /// 挂单
        /// </summary>
        UpSaleMasterTmp = 9,
        /// <summary>
        /// 结算
        /// </summary>
        Pay = 10,
        /// <summary>
        /// 存单
        /// </summary>
        UpUnionSaleMasterTmp = 11,

        /// <summary>
        /// 暂结
        /// </summary>
        TempPay = UpUnionSaleMasterTmp,
        /// <summary>
        /// 合并支付
        /// </summary>
        UnionPay = 12,
        /// <summary>
        /// 被退货
        /// </summary>
        AllReturnOrder = 13,
        /// <summary>
        /// 部分退货
        /// </summary>
        PartialReturnOrder = 14,

        /// <summary>
        /// 保存整单商品
        /// </summary>
        SaveProduct = 15,
    }

    /// <summary>
    /// Members run from 1 to 10 with no zero, so default(EnumPCMoneyType) is an unnamed 0.
    /// IPCMoneyDetailBusiness.SaveFlow takes this type to tag each money flow. Casting a stored
    /// number such as 6 back to this type gives BillSettle.
    /// </summary>
    public enum EnumPCMoneyType
    {
        /// <summary>
        /// 1-消费
        /// </summary>
        Sales = 1,
        /// <summary>
        /// 2-充值
        /// </summary>
        AddMoney = 2, 
        /// <summary>
        /// 3-发卡
        /// </summary>
        Issue = 3, 
        /// <summary>
        /// 4-退卡
        /// </summary>
        RefundCard = 4, 
        /// <summary>
        /// 5-延期（增加卡次数）
        /// </summary>
        AddCardNum = 5, 
        /// <summary>
        /// 6-单据结算
        /// </summary>
        BillSettle = 6, 
        /// <summary>
        /// 7-会员续费
        /// </summary>
        MemberRenewal = 7,
        /// <summary>
        /// 8-调整余额或积分
        /// </summary>
        AdjustNowMoney = 8,
        /// <summary>
        /// 9-退费
        /// </summary>
        RefundFee = 9,
        /// <summary>
        /// 10-预约
        /// </summary>
        Reserve = 10,
    }

    /// <summary>
    /// 值参数类型
    /// </summary>
    public enum EnumPrintSheetType
    {
        /// <summary>
        /// 1.商品变动单
        /// </summary>
        ProductChgSheet = 1,

        /// <summary>
        /// 2.退货单
        /// </summary>
        RefundSheet = 2,

        /// <summary>
        /// 3.补打单
        /// </summary>
        RePrintSheet = 3,

        /// <summary>
        /// 4.订桌挂单
        /// </summary>
        TableHangSheet = 4,

        /// <summary>
        /// 5.订桌下单
        /// </summary>
        TableOrderSheet = 5,

        /// <summary>
        /// 6.加菜单
        /// </summary>
        AddProductSheet = 6,

        /// <summary>
        /// 7.催单
        /// </summary>
        HurryPrint = 7,

        /// <summary>
        /// 8.加菜单时出现换桌
        /// </summary>
        TableChgSheet = 8
    }

    /// <summary>
    /// 值参数类型
    /// </summary>
    public enum EnumPrinterStatus
    {
        /// <summary>
        /// 1-打印机正常
        /// </summary>
        Normal = 1,

        /// <summary>
        /// -1-打印机网络异常
        /// </summary>
        NetError = -1,

        /// <summary>
        /// -2-打印机缺纸
        /// </summary>
        OutOfPaper = -2,

        /// <summary>
        /// -3-打印机不在线
        /// </summary>
        OffLine = -3,

        /// <summary>
        ///  -4-打印异常
        /// </summary>
        Exception = -4,
        /// <summary>
        /// -5是线程正常喷打（要关闭异常开启）
        /// </summary>
        Printing = -5,
        /// <summary>
        /// -6没找到北洋打印机型号
        /// </summary>
        SetInfoError = -6,
        /// <summary>
        /// -7获取打印状态失败
        /// </summary>
        PrnError = -7,
        /// <summary>
        /// -8直接打印失败
        /// </summary>
        PrnRepError=-8,
        /// <summary>
        /// 设置打印为空包或设置失败
        /// </summary>
        PrnSetError = -9,
        /// <summary>
        /// 驱动打印时找不到打印机
        /// </summary>
        NO_Printer_Exist = -10
    }

    /// <summary>
    /// 自助播报类型
    /// </summary>
    public enum EnumSelfPlayVoiceType
    {
        /// <summary>
        /// 未知
        /// </summary>
        None = 0,
        /// <summary>
        /// 条码扫描
        /// </summary>
        ScannBarcode = 101,
        /// <summary>
        /// 请选择支付方式
        /// </summary>
        SelectPayay = 102,
    }
    /// <summary>
    /// 外卖类型
    /// </summary>
    public enum EnumTakeOut
    {
        /// <summary>
        /// 饿了么
        /// </summary>
        Elm = 1,

        /// <summary>
        /// 美团
        /// </summary>
        Meituan = 2,

        /// <summary>
        /// 京东到家
        /// </summary>
        JDDJ = 5
    }

    /// <summary>
    /// 团购来源
    /// </summary>
    public enum EnumTuanGoType
    {
        /// <summary>
        /// 抖音
        /// </summary>
        DouYin = 0,

        /// <summary>
        /// 美团
        /// </summary>
        Meituan = 1,

        /// <summary>
        /// 快手
        /// </summary>
        KuaiShou = 2,

        // pay screens (PayManageViewModel, PayDouYinViewModel): the group-buy dialog's other sources
        /// <summary>
        /// 口碑
        /// </summary>
        KouBei = 3,
        /// <summary>
        /// 抢购券 (查询类型 1)
        /// </summary>
        CurTypeQG = 4,
        /// <summary>
        /// 畅饮券 (查询类型 3)
        /// </summary>
        CurTypeCY = 5,
    }
}
