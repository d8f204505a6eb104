/*
 * Holds process-wide callback slots, one for each kind of incoming message, which other code
 * assigns and later invokes when a message of the documented form arrives. The plain Action slots
 * take no data, the print slot takes a list of print entries, and the MsgBusinessAction slots
 * receive the message content as a JObject.
 */
using System;
using System.Collections.Generic;
using Models.PrintModels;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.BaseBusiness
{

    public class MsgBusiness
    {
        /// <summary>
        /// msg格式如下：Update_Table_1
        /// </summary>
        public static Action UpdateTableAction { get; set; }
        /// <summary>
        /// msg格式如下：Print_Ticket_1
        /// </summary>
        public static Action<List<ReceivePrintInfoDto>> PrintTicketAction { get; set; }
        /// <summary>
        /// msg格式如下：Update_HostIP
        /// </summary>
        public static Action UpdateHostIpAction { get; set; }
        /// <summary>
        /// msg格式如下：ReStart
        /// </summary>
        public static Action ReStartAction { get; set; }
        /// <summary>
        /// msg格式如下：RefreshOutOrder
        /// </summary>
        public static Action RefreshOutOrderAction { get; set; }
        /// <summary>
        /// msg格式如下：ReplaceTableTmp_A_B_C
        /// </summary>
        public static MsgBusinessAction ReplaceTableTmpAction { get; set; }
        /// <summary>
        /// msg格式如下：ClearTableTmp_TABLE_A
        /// OperType Procedure
        /// </summary>
        public static MsgBusinessAction ClearTableTmpAction { get; set; }
        /// <summary>
        /// msg格式如下：VoiceCall_A_V，VoiceCall_A_C
        /// </summary>
        public static MsgBusinessAction RefreshVoiceCallAction { get; set; }
        /// <summary>
        /// msg格式如下：RepModelMinWindowState_Title
        /// </summary>
        public static MsgBusinessAction RepModelMinWindowState { get; set; }

        /// <summary>
        /// msg格式如下：RefreshScanOrder
        /// </summary>
        public static Action RefreshScanOrderAction { get; set; }
        /// <summary>
        /// Like every slot here, this stays null until it is assigned, so callers must check before
        /// invoking it. Assigning with = replaces any earlier handler.
        /// </summary>
        public static Action RefreshDateTime { get; set; }
        #region Delegate

        /// <summary>
        /// Signature shared by the slots that need message data; the handler is given the JSON
        /// object.
        /// </summary>
        public delegate void MsgBusinessAction(JObject obj);

        #endregion

    }
}
