/*
 * Routes stock-warning operations by machine role. When MainMachFlag says this machine is host,
 * queries, replacements and deletions go to the local ProductWarnTmpBusiness, and any exception
 * becomes a failed result that names the method. Otherwise they go to the product-warn web API
 * client, whose exceptions pass to the caller. Cloud sync is handed straight to the local business
 * without a role check, and a private helper pushes a list to the server API only when the system
 * reports being online.
 */
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// 主机库存管理处理
    /// </summary>
    public class HostProductWarnTmpBusiness : ComBusinessLayer.IHostBusiness.IHostProductWarnTmpBusiness
    {
        /// <summary>
        /// Created once per instance; each dispatcher below picks either the local or the remote
        /// collaborator on each call, never both.
        /// </summary>
        IProductWarnClientWebApiBusiness _IProductWarnClientWebApiBusiness = new ProductWarnClientWebApiBusiness();        
        private ISyncClientWebApiBusiness _ISyncClientWebApiBusiness = new SyncClientWebApiBusiness();
        private IHostBusiness.IProductWarnTmpBusiness _ProductWarnTmpBusiness = new ProductWarnTmpBusiness();
        private IWebApiBusiness.IApiProductWarnBusiness _IApiProductWarnBusiness = new ApiProductWarnBusiness();

        #region 主机查询选择库存列表
        /// <summary>
        /// 主机查询选择库存列表
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        public BusinessResult GetProductWarnList(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            BusinessResult businessRes;

            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // The host path ignores isShowLoading; only the remote request carries it.
                    businessRes = _ProductWarnTmpBusiness.GetMainMachProductWarnList(warnfindListParam);
                    #endregion
                }
                catch (Exception ex)
                {
                    businessRes = new BusinessResult(false, "主机查询库存GetProductWarnList异常：" + ex.Message);
                }
            }
            else
            {
                //非主机操作
                warnfindListParam.isloading = isShowLoading;
                // isShowLoading has already been written into the caller's warnfindListParam
                // object, so the caller still sees that value after the request returns.
                businessRes = _IProductWarnClientWebApiBusiness.GetProductWarnList(warnfindListParam);
            }

            return businessRes;
        }
        #endregion        
        #region 同步库存信息至服务器端
        /// <summary>
        /// Returns success with an empty message only when the system is online and updateWarnPro
        /// succeeds. An API failure returns the API's message unchanged. When offline, it returns
        /// failure with a network-not-connected message and never calls the API.
        /// </summary>
        private BusinessResult SysnProductWarInfoToServer(List<t_productwarn_detail_tmpDto> list, bool showload = false)
        {
            bool flag = false;
            string message = "";

            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline == true)
            {
                BusinessResult retSys = _IApiProductWarnBusiness.updateWarnPro(list, false);
                if (retSys.Success == false)
                {
                    flag = false;
                    message = retSys.Message;
                    // Returns early, so flag becomes true only after a successful update.
                    return new BusinessResult(flag, message);
                }
                flag = true;
            }
            else
            {
                message = "网络未连接,请检查网络配置!";
            }
            return new BusinessResult(flag, message);
        }
        #endregion                        
        #region 主机更新部单库存记录
        /// <summary>
        /// 主机更新部单库存记录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            BusinessResult businessRes;
            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // Host replacement; exceptions are caught below and turned into a failure
                    // result naming the method, so on this path the caller always receives a
                    // BusinessResult.
                    businessRes = _ProductWarnTmpBusiness.ReplaceMainMachProductWarnList(list);
                    #endregion
                }
                catch (Exception ex)
                {
                    businessRes = new BusinessResult(false, "主机更新库存ReplaceProductWarnList异常：" + ex.Message);
                }
            }
            else
            {
                //非主机操作
                businessRes = _IProductWarnClientWebApiBusiness.ReplaceProductWarnList(list);
            }

            return businessRes;
        }
        #endregion        
        #region 主机删除部单库存记录
        /// <summary>
        /// 主机删除部单库存记录
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            BusinessResult businessRes;
            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // Deletion follows the same host/remote split as ReplaceProductWarnList and
                    // passes the whole list in one call.
                    businessRes = _ProductWarnTmpBusiness.DeleteMainMachProductWarnList(list);
                    #endregion
                }
                catch (Exception ex)
                {
                    businessRes = new BusinessResult(false, "主机删除库存DeleteProductWarnList异常：" + ex.Message);
                }
            }
            else
            {
                //非主机操作
                businessRes = _IProductWarnClientWebApiBusiness.DeleteProductWarnList(list);
            }

            return businessRes;
        }
        #endregion
        /// <summary>
        /// 主机库存数据同步至云端
        /// </summary>
        /// <returns></returns>
        public BusinessResult SynProductWarnData()
        {
            // There is no MainMachFlag check and no try/catch here: every machine runs the local
            // sync, and any exception from it reaches the caller.
            return _ProductWarnTmpBusiness.SynProductWarnData();
        }        
    }
}
