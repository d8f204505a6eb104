/*
 * Routes stock-warning operations for products either to the local warning tables or to the main
 * machine's web service. The choice is made per call by checking whether this device is the main
 * machine. Local get, replace and delete calls turn exceptions into failed results, while remote
 * calls return the client's result unchanged. Sync always runs locally. A private helper uploads
 * warnings through the API only when the system parameters report the device online.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ServiceHelper;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    public class HostProductWarnTmpBusiness : IHostProductWarnTmpBusiness
    {
        IProductWarnClientWebApiBusiness productWarnClientWebApiBusiness = new ProductWarnClientWebApiBusiness();
        ISyncClientWebApiBusiness syncClientWebApiBusiness = new SyncClientWebApiBusiness();
        IProductWarnTmpBusiness productWarnTmpBusiness = new ProductWarnTmpBusiness();
        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        /// <summary>获取产品预警的List</summary>
        public BusinessResult GetProductWarnList(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The loading flag isn't used on the main-machine path.
                    rs = productWarnTmpBusiness.GetMainMachProductWarnList(warnfindListParam);
                }
                catch (Exception ex)
                {
                    rs = new BusinessResult(false, "获取产品预警List出现异常" + ex.Message);
                }
            }
            else
            {
                // The loading flag is written into the caller's parameter object before it is
                // sent, so the caller sees the change.
                warnfindListParam.isloading = isShowLoading;
                return productWarnClientWebApiBusiness.GetProductWarnList(warnfindListParam);
            }
            return rs;
        }
        /// <summary>上传当前服务器下的产品预警到主机</summary>
        private BusinessResult ImportWarnProToMainMsc(List<t_productwarn_detail_tmpDto> list, bool isLoading = false)
        {
            // The result starts as failed, so every path that doesn't reach a successful upload
            // reports false.
            bool rsSuccess = false;
            string msg = "";
            if (CommBusiness.systemParam.IsOnline)
            {
                // The upload's own failure message is passed back as is.
                BusinessResult result = apiProductWarnBusiness.updateWarnPro(list, false);
                if (!result.Success)
                {
                    rsSuccess = false;
                    msg = result.Message;
                    return new BusinessResult(rsSuccess, msg);
                }
                else
                {
                    rsSuccess = true;
                }
            }
            else
            {
                // Offline devices never call the API and get a failed result with this message.
                msg = "设备是离线状态,禁止同步数据";
            }
            // An online success returns true with an empty message.
            return new BusinessResult(rsSuccess, msg);
        }
        /// <summary>替换设备的List到服务器</summary>
        public BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // Exceptions from the local replace become a failed result; the remote branch
                    // has no such catch.
                    rs = productWarnTmpBusiness.ReplaceMainMachProductWarnList(list);
                }
                catch (Exception ex)
                {
                    rs = new BusinessResult(false, "出现异常" + ex.Message);
                }
            }
            else
            {
                return productWarnClientWebApiBusiness.ReplaceProductWarnList(list);
            }
            return rs;
        }

        /// <summary>从服务器删除预警</summary>
        public BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    rs = productWarnTmpBusiness.DeleteMainMachProductWarnList(list);
                }
                catch (Exception ex)
                {
                    rs = new BusinessResult(false, "出现异常" + ex.Message);
                }
            }
            else
            {
                // A client device deletes on the main machine through the web API.
                return productWarnClientWebApiBusiness.DeleteProductWarnList(list);
            }
            return rs;
        }

        public BusinessResult SynProductWarnData()
        {
            // Always runs on the local business object, whatever the main-machine flag says.
            return productWarnTmpBusiness.SynProductWarnData();
        }
    }
}
