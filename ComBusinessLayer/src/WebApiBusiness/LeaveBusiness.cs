/*
 * Goods lending (领用) through the head office: bill numbers, saving a lending or its return, the
 * list of lendings, one lending's detail and the lending flow. Written for ILeaveBusiness, whose
 * screens (LeaveManage) call it. Each method posts a
 * string dictionary through ClientSynBusiness under Constants.SERVER_URL, as the other Api*
 * businesses do, and reads data / message from the reply.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    public class LeaveBusiness : ILeaveBusiness
    {
        /// <summary>
        /// 提交请求，成功时返回 data，失败时 message 带回服务器的说明
        /// </summary>
        private JToken Post(string path, Dictionary<string, string> dic, string tips, out string message)
        {
            message = "";
            string ret = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + path, dic, tips, 10);
            if (string.IsNullOrWhiteSpace(ret))
            {
                return null;
            }
            JObject json = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
            if (!ClientSynBusiness.isSuccess(json))
            {
                message = json["message"] == null ? "" : json["message"].ToString();
                return null;
            }
            return json["data"] ?? new JObject();
        }

        /// <summary>
        /// 获取领用编号
        /// </summary>
        public BusinessResult GetLeaveBillNo()
        {
            string msg = "";
            try
            {
                JToken data = Post("/api/leave/getleavebillno", new Dictionary<string, string>(), "正在获取领用编号...", out msg);
                if (data != null)
                {
                    return new BusinessResult(true, msg, data.ToString());
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("GetLeaveBillNo:" + ex.ToString());
            }
            return new BusinessResult(false, msg);
        }

        /// <summary>
        /// 保存领用（opertype：领用、归还、作废）；成功时带回保存后的商品行
        /// </summary>
        public BusinessResult SaveLeave(SaveLeaveParameter saveLeaveParameter)
        {
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("opertype", saveLeaveParameter.opertype.ToString());
                dic.Add("leave", JsonConvert.SerializeObject(saveLeaveParameter.leave));
                JToken data = Post("/api/leave/saveleave", dic, "正在保存领用...", out msg);
                if (data != null)
                {
                    return new BusinessResult(true, msg, JsonConvert.DeserializeObject<List<LeaveProductDto>>(data.ToString()));
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("SaveLeave:" + ex.ToString());
            }
            return new BusinessResult(false, msg);
        }

        /// <summary>
        /// 领用单列表，页数与总数写回查询参数
        /// </summary>
        public BusinessResult GetLeaveList(LeaveQueryParameter leaveQueryParameter)
        {
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("starttime", leaveQueryParameter.starttime.ToString("yyyy-MM-dd 00:00:00"));
                dic.Add("endtime", leaveQueryParameter.endtime.ToString("yyyy-MM-dd 23:59:59"));
                dic.Add("feild", leaveQueryParameter.feild);
                dic.Add("cond", leaveQueryParameter.cond);
                dic.Add("billno", leaveQueryParameter.billno);
                dic.Add("opertype", leaveQueryParameter.opertype);
                dic.Add("currentpage", leaveQueryParameter.currentpage.ToString());
                dic.Add("pagesize", leaveQueryParameter.pagesize.ToString());
                JToken data = Post("/api/leave/getleavelist", dic, "正在查询领用单...", out msg);
                if (data != null)
                {
                    leaveQueryParameter.pages = Convert.ToInt32(data["pages"]);
                    leaveQueryParameter.total = Convert.ToInt32(data["total"]);
                    return new BusinessResult(true, msg, JsonConvert.DeserializeObject<ObservableCollection<LeaveInfoDto>>(data["list"].ToString()));
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("GetLeaveList:" + ex.ToString());
            }
            return new BusinessResult(false, msg);
        }

        /// <summary>
        /// 领用单详情
        /// </summary>
        public BusinessResult GetLeaveDetailInfo(string billno, int opertype)
        {
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("billno", billno);
                dic.Add("opertype", opertype.ToString());
                JToken data = Post("/api/leave/getleavedetailinfo", dic, "正在查询领用详情...", out msg);
                if (data != null)
                {
                    return new BusinessResult(true, msg, JsonConvert.DeserializeObject<LeaveDetailInfoDto>(data.ToString()));
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("GetLeaveDetailInfo:" + ex.ToString());
            }
            return new BusinessResult(false, msg);
        }

        /// <summary>
        /// 领用对账流水；ispage 为 false 时取该单的全部流水
        /// </summary>
        public BusinessResult GetLeaveFlowList(QueryLeaveFlowParameter queryLeaveFlowParameter, bool ispage)
        {
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("billno", queryLeaveFlowParameter.billno);
                dic.Add("feild", queryLeaveFlowParameter.feild);
                dic.Add("cond", queryLeaveFlowParameter.cond);
                dic.Add("type", queryLeaveFlowParameter.type);
                dic.Add("opertype", queryLeaveFlowParameter.opertype);
                dic.Add("ispage", ispage ? "1" : "0");
                dic.Add("currentpage", queryLeaveFlowParameter.currentpage.ToString());
                dic.Add("pagesize", queryLeaveFlowParameter.pagesize.ToString());
                JToken data = Post("/api/leave/getleaveflowlist", dic, "正在查询领用流水...", out msg);
                if (data != null)
                {
                    queryLeaveFlowParameter.pages = Convert.ToInt32(data["pages"]);
                    queryLeaveFlowParameter.total = Convert.ToInt32(data["total"]);
                    return new BusinessResult(true, msg, JsonConvert.DeserializeObject<ObservableCollection<LeaveFlowDto>>(data["list"].ToString()));
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("GetLeaveFlowList:" + ex.ToString());
            }
            return new BusinessResult(false, msg);
        }
    }
}
