/*
 * Holds process-wide callback slots that other code fills in and later triggers, letting this
 * layer request table, host IP, takeout order or voice call refreshes, ticket printing and table
 * handling without referencing the handlers. Each public property only reads or writes its private
 * static field, and nothing here invokes the delegates. Every slot is shared across the process
 * and stays null until a setter assigns it.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public class MsgBusiness
    {
        /// <summary>
        /// 刷新桌台Action
        /// </summary>
        private static Action _updateTableAction;
        /// <summary>
        /// Assigning with = replaces any earlier handler, so a second subscriber overwrites the
        /// first unless the caller combines delegates itself.
        /// </summary>
        public static Action UpdateTableAction
        {
            get { return _updateTableAction; }
            set { _updateTableAction = value; }
        }

        /// <summary>
        /// PAD打印小票Action
        /// </summary>
        private static Action<List<ReceivePrintInfoDto>> _printTicketAction;
        /// <summary>
        /// The handler receives the whole list of print entries in one call.
        /// </summary>
        public static Action<List<ReceivePrintInfoDto>> PrintTicketAction
        {
            get { return _printTicketAction; }
            set { _printTicketAction = value; }
        }

        /// <summary>
        /// 更新桌台IPAction
        /// </summary>
        private static Action _updateHostIpAction;
        public static Action UpdateHostIpAction
        {
            get { return _updateHostIpAction; }
            set { _updateHostIpAction = value; }
        }


        /// <summary>
        /// 刷新外卖订单列表
        /// </summary>
        private static Action _refreshOutOrderAction;
        public static Action RefreshOutOrderAction
        {
            get { return _refreshOutOrderAction; }
            set { _refreshOutOrderAction = value; }
        }

        /// <summary>
        /// 转台处理Action
        /// </summary>
        public delegate void MsgBusinessAction(JObject obj);

        /// <summary>
        /// The three slots below use MsgBusinessAction, so their handlers get an untyped JObject
        /// payload.
        /// </summary>
        private static MsgBusinessAction _replaceTableTmpAction;
        public static MsgBusinessAction ReplaceTableTmpAction
        {
            get { return _replaceTableTmpAction; }
            set { _replaceTableTmpAction = value; }
        }


        private static MsgBusinessAction _clearTableTmpAction;
        public static MsgBusinessAction ClearTableTmpAction
        {
            get { return _clearTableTmpAction; }
            set { _clearTableTmpAction = value; }
        }


        private static MsgBusinessAction _refreshVoiceCallAction;
        public static MsgBusinessAction RefreshVoiceCallAction
        {
            get { return _refreshVoiceCallAction; }
            set { _refreshVoiceCallAction = value; }
        }


    }
}
