/*
 * Static callback slots that other client code assigns and later invokes. They cover refreshing
 * tables, host IP and out orders, printing tickets from print DTOs, and passing JSON payloads
 * through the JObject delegate.
 */
using System;
using System.Collections.Generic;
using Models.PrintModels;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class MsgBusiness
    {
        public static Action UpdateTableAction { get; set; }
        public static Action<List<ReceivePrintInfoDto>> PrintTicketAction { get; set; }
        public static Action UpdateHostIpAction { get; set; }
        public static Action RefreshOutOrderAction { get; set; }
        public static MsgBusinessAction ReplaceTableTmpAction { get; set; }
        public static MsgBusinessAction ClearTableTmpAction { get; set; }
        public static MsgBusinessAction RefreshVoiceCallAction { get; set; }
        public static MsgBusinessAction RepModelMinWindowState { get; set; }

        /// <summary>
        /// Signature shared by every slot that carries a JSON payload.
        /// </summary>
        public delegate void MsgBusinessAction(JObject obj);
    }
}
