using System.ComponentModel;

namespace Models.DtoModels
{
    /// <summary>
    /// 按钮排序枚举
    /// </summary>
    public enum ButtonSortEnum
    {
        /// <summary>
        /// 开新台
        /// </summary>
        [Description("开新台")]
        TableOrder = 1,

        /// <summary>
        /// 开联台
        /// </summary>
        [Description("开联台")]
        TableUnionOrder = 2,

        /// <summary>
        /// 锁台
        /// </summary>
        [Description("锁台")]
        TableLock = 3,

        /// <summary>
        /// 解锁
        /// </summary>
        [Description("解锁")]
        TableCancel = 4,

        /// <summary>
        /// 并台
        /// </summary>
        [Description("并台")]
        TableCombine = 5,

        /// <summary>
        /// 打台
        /// </summary>
        [Description("打台")]
        TableDaTai = 6,

        /// <summary>
        /// 换台
        /// </summary>
        [Description("换台")]
        TableChange = 7,

        /// <summary>
        /// 清台
        /// </summary>
        [Description("清台")]
        TableClear = 8,

        /// <summary>
        /// 补印单
        /// </summary>
        [Description("补印单")]
        TableRePrint = 9,

        /// <summary>
        /// 订金
        /// </summary>
        [Description("订金")]
        TableDeposit = 10,

        /// <summary>
        /// 订金列表
        /// </summary>
        [Description("订金列表")]
        TableShowDepositList = 11,

        /// <summary>
        /// 品项备注
        /// </summary>
        [Description("品项备注")]
        TablePosDetailUnitMemo = 12,

        /// <summary>
        /// 单品折扣
        /// </summary>
        [Description("单品折扣")]
        TablePosDetailDiscount = 13,

        /// <summary>
        /// 单品改价
        /// </summary>
        [Description("单品改价")]
        TablePosDetailPrice = 14,

        /// <summary>
        /// 赠送
        /// </summary>
        [Description("赠送")]
        TablePosDetailPresent = 15,

        /// <summary>
        /// 挂单
        /// </summary>
        [Description("挂单")]
        TablePosDetailHang = 16,

        /// <summary>
        /// 退菜
        /// </summary>
        [Description("退菜")]
        TablePosDetailReturn = 17,

        /// <summary>
        /// 划单
        /// </summary>
        [Description("划单")]
        TablePosDetailCall = 18,

        /// <summary>
        /// 催菜
        /// </summary>
        [Description("催菜")]
        TablePosDetailHurry = 19,

        /// <summary>
        /// 词语解释
        /// </summary>
        [Description("词语解释")]
        TablePosDetailPackage = 20,

        /// <summary>
        /// 选择套餐
        /// </summary>
        [Description("选择套餐")]
        TablePosDetailSelectComb = 21,

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除")]
        TablePosDetailDelete = 22,

        /// <summary>
        /// 全部删除
        /// </summary>
        [Description("全部删除")]
        TablePosDetailDeleteALL = 23,

        /// <summary>
        /// 重量
        /// </summary>
        [Description("重量")]
        TablePosDetailReWeight = 24,

        /// <summary>
        /// 退单
        /// </summary>
        [Description("退单")]
        TablePosTableRefund = 25,

        /// <summary>
        /// 挂单
        /// </summary>
        [Description("挂单")]
        TablePosTableHang = 26,

        /// <summary>
        /// 叫起
        /// </summary>
        [Description("叫起")]
        TablePosTableCall = 27,

        /// <summary>
        /// 催起
        /// </summary>
        [Description("催起")]
        TablePosTableUrge = 28,

        /// <summary>
        /// 临时口味
        /// </summary>
        [Description("临时口味")]
        TablePosAddTempProduct = 29,

        #region POS端，关于按钮排序

        /// <summary>
        /// 品项备注
        /// </summary>
        [Description("品项备注")]
        PosDetailUnitMemo,

        /// <summary>
        /// 单品折扣
        /// </summary>
        [Description("单品折扣")]
        PosDetailDiscount,

        /// <summary>
        /// 整单折扣
        /// </summary>
        [Description("整单折扣")]
        PosBillDiscount,

        /// <summary>
        /// 单品改价
        /// </summary>
        [Description("单品改价")]
        PosDetailPrice,

        /// <summary>
        /// 赠送
        /// </summary>
        [Description("赠送")]
        PosDetailPresent,

        /// <summary>
        /// 临时口味
        /// </summary>
        [Description("临时口味")]
        PosAddTempProduct,

        /// <summary>
        /// 备菜
        /// </summary>
        [Description("备菜")]
        PosDetailPackage,

        /// <summary>
        /// 添加  -- 删除
        /// </summary>
        [Description("添加")]
        PosDetailSelectComb,

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除")]
        PosDetailDelete,

        /// <summary>
        /// 全部删除
        /// </summary>
        [Description("全部删除")]
        PosDetailDeleteALL,

        /// <summary>
        /// 点菜
        /// </summary>
        [Description("点菜")]
        diancai1,

        /// <summary>
        /// 开钱箱
        /// </summary>
        [Description("开钱箱")]
        OpenCashBox,

        /// <summary>
        /// 开钱箱（快餐）
        /// </summary>
        [Description("开钱箱")]
        KCOpenCashBox,

        /// <summary>
        /// 现金票
        /// </summary>
        [Description("现金票")]
        PrintCustomBill,

        /// <summary>
        /// 分单
        /// </summary>
        [Description("分单")]
        MultiPrePrintBill,

        /// <summary>
        /// 登记单
        /// </summary>
        [Description("登记单")]
        PosRegisterBill,
        #endregion

        #region 桌台点单界面

        /// <summary>
        /// 划单
        /// </summary>
        [Description("划单")]
        TableShowFornowList,
        /// <summary>
        /// 整单折扣
        /// </summary>
        [Description("整单折扣")]
        TablePosBillDiscount,

        /// <summary>
        /// 订单备注
        /// </summary>
        [Description("订单备注")]
        PosBillRemark,

        /// <summary>
        /// 菜品复制
        /// </summary>
        [Description("菜品复制")]
        TableProductCopy,

        /// <summary>
        /// 菜品调整
        /// </summary>
        [Description("菜品调整")]
        TableChangeProduct,

        /// <summary>
        /// 临时套餐
        /// </summary>
        [Description("临时套餐")]
        TablePosAddTempSuit,
        /// <summary>
        /// 临时套餐
        /// </summary>
        [Description("临时套餐")]
        PosAddTempSuit,

        /// <summary>
        /// 储值充值
        /// </summary>
        [Description("充值")]
        TableMemberRecharge,

        /// <summary>
        /// 储值充值
        /// </summary>
        [Description("充值")]
        PosMemberRecharge,

        /// <summary>
        /// 储值充值
        /// </summary>
        [Description("充值")]
        TablePosMemberRecharge,
        #endregion
    }





}
