/*
 * Seeds and loads the till's function-button layout through one shared business object, and offers
 * thin wrappers to delete the stored layout or add buttons. InitFunctionButton either reads the
 * stored rows straight into CommBusiness.ButtonSortList, or builds default rows for four screen
 * groups, inserts them in one batch, and reads the store back into that same cache.
 * CommBusiness.ButtonSortList is the shared state, and only InitFunctionButton assigns it. After
 * DeleteButtonSort or InsertNewButton, the cache keeps its old contents until InitFunctionButton
 * runs again.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels.Setting;
using SeviceLayer;
using System.Collections.Generic;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 功能选项助手
    /// </summary>
    public static class FunctionButtonHelper
    {
        #region 字段和构造函数
        /// <summary>
        /// Created once when the class is first used and shared by all three methods. It is the
        /// only route to the stored button rows in this class, and nothing replaces it later.
        /// </summary>
        static IFunctionButtonHelerBusiness _FunctionButtonHelerBusiness = new FunctionButtonHelerBusiness();
        #endregion

        /// <summary>
        /// 初始化功能选项
        /// </summary>
        public static void InitFunctionButton(bool isinit = true)
        {
            // GetFunctionButtonCount is evaluated first, so the store is queried even when isinit
            // is false. The stored layout is reused only when that call returns true and isinit is
            // true; in every other case the method falls through and inserts the full default set.
            // This method deletes nothing before inserting. DeleteButtonSort is the separate call
            // that clears the stored layout.
            if (_FunctionButtonHelerBusiness.GetFunctionButtonCount() && isinit)
            {             
                // On this path the cache is filled from the store, and no default rows are built
                // or written.
                CommBusiness.ButtonSortList = _FunctionButtonHelerBusiness.GetButtonSortList();
                return;
            }
            // Default group with buttontype 0, thirteen rows. Within each group, sort normally
            // equals the row's position (0, 1, 2 and so on). A few later rows use their code as
            // sort instead; for example, code 41 gets sort 41, so sort runs 0 to 10 and then jumps
            // to 41 and 44, ordering those rows after the positional ones.
            var functionbutton = new List<t_bi_button_sortDto>()
            {
                 new t_bi_button_sortDto()
                 {
                     // Each initializer calls GetSID and GetSPID again, so every row is stamped
                     // with whatever those return at this moment. Type is 0 for every row in this
                     // group.
                     buttontype =0,code = 1,name="退货(强制退货)",commandname="ReturnButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 2,name="反结账",commandname="AntiSettleButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 3,name="在线售卖",commandname="OnLineSaleEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 4,name="设置圆桌",commandname="SetTableNumberEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 5,name="交班",commandname="OffWorkButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 6,name="转台",commandname="TableTransferButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 7,name="修改订单",commandname="EditOrderButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 8,name="修改桌菜",commandname="EditDishesDishesEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 9,name="预打单",commandname="PreBillPrintEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 10,name="结账打印",commandname="SettleBillsPrintButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 11,name="在线支付",commandname="OnlinePaymentButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=10,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 41,name="本店美食",commandname="DeluxeChoiceOnlineButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=41,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =0,code = 44,name="微信餐桅",commandname="WXCatshopOnlineButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=44,type=0
                 },


            };
            //A类
            var functionbuttonapagrely = new List<t_bi_button_sortDto>()
            {
                 new t_bi_button_sortDto()
                 {
                     // The A group and the B group below both use buttontype 1 and are told apart
                     // only by type, which is 0 here and 1 in the B group. Codes carry on from 12
                     // while sort restarts at 0, and the last two rows again take their code as
                     // sort (43 and 44).
                     buttontype =1,code = 12,name="呼叫服务",commandname="ServiceBellButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 13,name="并台",commandname="TableUniteButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 14,name="单点估清",commandname="SinglePointEstimateButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 15,name="开台消费",commandname="OpeningButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 16,name="订单点击",commandname="OrderClickButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 17,name="停止服务",commandname="StopServiceButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 18,name="结账",commandname="SettleBillsButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 19,name="设置订单",commandname="SetOrderButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 20,name="开钱箱",commandname="OpenMoneyButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 21,name="备注",commandname="OrderCommentEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0
                 }, new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 22,name="预定",commandname="OrderOrderingEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=10,type=0
                 }, new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 23,name="备注",commandname="OrderCommentEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=11,type=0
                 }, new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 24,name="订单明细",commandname="OrderClickButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=12,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 43,name="催菜",commandname="UrgingDishes"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=43,type=0
                 },
                  new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 44,name="厨打",commandname="ReprintOrder"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=44,type=0
                 },

            };
            //B类
            var functionbuttonbpagrely = new List<t_bi_button_sortDto>()
            {
                 new t_bi_button_sortDto()
                 {
                     // B group: buttontype 1 with type 1, the only rows in the whole default set
                     // whose type is not 0. Five rows, codes 25 to 29 with sort 0 to 4.
                     buttontype =1,code = 25,name="菜品备注",commandname="DishRemark"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=1
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 26,name="修改",commandname="DishModification"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=1
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 27,name="退菜/送菜",commandname="DishReturnSend"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=1
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 28,name="时价",commandname="DishPrice"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=1
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =1,code = 29,name="修改BK类",commandname="ModifyEquityGoodsEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=1
                 },


            };

            //C类
            var functionbuttoncpagrely = new List<t_bi_button_sortDto>()
            {
                 new t_bi_button_sortDto()
                 {
                     // C group: buttontype 2 and type 0, codes 30 to 39 plus 42. Several command
                     // names here also appear in other groups; for example, AntiSettleButtonEvent
                     // and TableTransferButtonEvent also appear in the buttontype 0 group. The
                     // same command can therefore sit in more than one screen area under different
                     // codes.
                     buttontype =2,code = 30,name="放桌",commandname="PutTableButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 31,name="反结",commandname="AntiSettleButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0
                 },
                   new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 32,name="转台",commandname="TableTransferButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 33,name="重排号",commandname="RearrangementNumberButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 34,name="备注",commandname="OrderCommentEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 35,name="反打",commandname="ReverseOrderButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 36,name="订单点击",commandname="OrderClickButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0
                 },
                 new t_bi_button_sortDto()
                 {

                     buttontype =2,code = 37,name="结账",commandname="SettleBillsButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 38,name="会员",commandname="VipButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 39,name="现金",commandname="CashButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0
                 },
                 new t_bi_button_sortDto()
                 {
                     buttontype =2,code = 42,name="折扣",commandname="DiscountButtonEvent"
                     ,sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=42,type=0
                 },


            };



            // The groups are concatenated in a fixed order: buttontype 0, then A, B and C. This
            // gives 44 rows (13 + 15 + 5 + 11), which are written together in a single call.
            var listsum = new List<t_bi_button_sortDto>();
            listsum.AddRange(functionbutton);
            listsum.AddRange(functionbuttonapagrely);
            listsum.AddRange(functionbuttonbpagrely);
            listsum.AddRange(functionbuttoncpagrely);
            // The whole batch reports success or failure as one boolean from the business layer;
            // no per-row result is available here.
            if (!_FunctionButtonHelerBusiness.InsertFuncitonButtonList(listsum))
            {
                // On failure the message is logged and the method returns without touching
                // CommBusiness.ButtonSortList, so the cache keeps whatever it held before. The
                // caller gets no signal, because the method returns void.
                Log4NetService.NotesToFile("初始化功能选择数据失败");
                return;
            }
            // The cache is refilled by reading the store back through GetButtonSortList rather
            // than by assigning listsum, so it holds the rows exactly as the store returns them.
            CommBusiness.ButtonSortList = _FunctionButtonHelerBusiness.GetButtonSortList();



        }
        /// <summary>
        /// 删除功能设置
        /// </summary>
        public static bool DeleteButtonSort()
        {
            // Returns the business layer's result unchanged. CommBusiness.ButtonSortList is not
            // cleared here, so anything reading the cache still sees the old layout until
            // InitFunctionButton runs.
            return _FunctionButtonHelerBusiness.DeleteButtonSort();
        }
        /// <summary>
        /// Forwards the caller's rows as given. None of sid, spid, code or sort is filled in here,
        /// unlike the defaults built in InitFunctionButton.
        /// </summary>
        public static void InsertNewButton(List<t_bi_button_sortDto> buttonsortlist)
        {
            // Any result of the insert is not used, and the cache is not reloaded. The new buttons
            // reach CommBusiness.ButtonSortList only when InitFunctionButton later reads the store
            // back.
            _FunctionButtonHelerBusiness.InsertNewButtonList(buttonsortlist);


        }





    }
}
