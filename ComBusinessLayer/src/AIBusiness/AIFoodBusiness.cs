/*
 * Routes AI dish-recognition calls to the back end selected by CommBusiness.aiPosParam, which
 * today is only EvdaRenAI. SetAIPlatfom, called directly or through Active, sets enumAIPlatform and
 * creates EvdaRenAI. Before that, enumAIPlatform stays None and most calls return early or give a
 * failure result. The IsActive flag also gates learning, saving, deleting and match control. All
 * state is static and shared by every caller.
 */
using ComBusinessLayer.AIBusiness.Evdaren;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using Models.SetModels;
using System.Collections.Generic;

namespace ComBusinessLayer.AIBusiness
{
    /// <summary>
    /// Carries the callback that Run passes to EvdaRenAI to receive match results.
    /// </summary>
    public class DelegateAIFoodFunc
    {
        public ComBusinessLayer.AIBusiness.Evdaren.AiGrpc.ListenAiMatchResultFunc showEvdaRenMatchReplyFunc;
    }

    /// <summary>
    /// 【业务通讯出入口】Ai
    /// </summary>
    public static class AIFoodBusiness
    {
        /// <summary>
        /// Does nothing unless OpenFlag is "1". Each call creates a new EvdaRenAIFoodBusiness that
        /// replaces the previous one.
        /// </summary>
        public static void SetAIPlatfom()
        {
            if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                enumAIPlatform = (EnumAIPlatform)CommBusiness.aiPosParam.Platform; ;
                EvdaRenAI = new EvdaRenAIFoodBusiness();
            }
        }
        #region Pos消息通知与核心AI业务
        public static BusinessResult Run(DelegateAIFoodFunc delegateShowPosAI)
        {
            // If EvdaRenAI is null, the null-conditional call makes this return null rather than a
            // failure result.
            if (enumAIPlatform == EnumAIPlatform.EvdaRen) return EvdaRenAI?.Run(delegateShowPosAI);
            return new BusinessResult(false, "业务调用异常");
        }
        #endregion

        #region 基础控制
        /// <summary>
        /// AI服务启动
        /// </summary>
        /// <param name="aIPosParam"></param>
        /// <returns></returns>
        public static BusinessResult Active(AIPosParamDto aIPosParam)
        {
            // The requested platform is compared with the current one. Only when they differ are
            // OpenFlag and Platform copied into the shared parameters and the back end rebuilt, so
            // activating the same platform again reuses the existing EvdaRenAI.
            EnumAIPlatform platform = (EnumAIPlatform)aIPosParam.Platform;
            if (platform == EnumAIPlatform.None) return new BusinessResult(false, "未选择有效的AI授权平台");
            if (enumAIPlatform != platform)
            {
                CommBusiness.aiPosParam.OpenFlag = aIPosParam.OpenFlag;
                CommBusiness.aiPosParam.Platform = aIPosParam.Platform;
                SetAIPlatfom();
            }
            if (platform == EnumAIPlatform.EvdaRen) return EvdaRenAI?.Active(aIPosParam.CDKey) ?? new BusinessResult(false, "业务调用异常");
            return new BusinessResult(false, "业务调用异常");
        }

        public static bool IsActive = false;
        /// <summary>
        /// Filled by ref by GetDeviceInfo and GetVersion, so callers read device and version
        /// details from here afterwards.
        /// </summary>
        public static AISDKInfo aiSDKInfo = new AISDKInfo();
        /// <summary>
        /// Starts as None, which makes most methods return early until SetAIPlatfom runs.
        /// </summary>
        public static EnumAIPlatform enumAIPlatform = EnumAIPlatform.None;
        public static EvdaRenAIFoodBusiness EvdaRenAI = null;

        /// <summary>
        /// 获取设备信息初始化
        /// </summary>
        public static void GetDeviceInfo()
        {
            // Returns silently when no platform is chosen; there is no result to report.
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.GetDeviceInfo(ref aiSDKInfo);
        }

        /// <summary>
        /// 获取版本及加密信息
        /// </summary>
        public static void GetVersion()
        {
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.GetVersion(ref aiSDKInfo);
        }

        /// <summary>
        /// 查询授权情况
        /// </summary>
        /// <returns></returns>
        public static BusinessResult GetActivateState()
        {
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.GetActivateState();
            return new BusinessResult(false, "业务调用异常");
        }

        /// <summary>
        /// 系统下载初始化菜品
        /// </summary>
        public static void DownPlu()
        {
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.DownPlu();
        }

        /// <summary>
        /// AI学习
        /// </summary>
        /// <param name="food"></param>
        /// <returns></returns>
        public static BusinessResult Study(AIFoods food)
        {
            if (enumAIPlatform == EnumAIPlatform.None) return new BusinessResult(false, "未选择有效的AI授权平台");
            // Learning needs both a selected platform and IsActive; each check returns its own
            // message.
            if (!IsActive) return new BusinessResult(false, "AI未授权服务未开启");
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.Study(food);
            return new BusinessResult(false, "业务调用异常");
        }

        /// <summary>
        /// 手动保存学习数据
        /// </summary>
        /// <returns></returns>
        public static BusinessResult SaveStudyData()
        {
            // There is no None check here, so with no platform the call falls through to the
            // generic failure.
            if (!IsActive) return new BusinessResult(false, "AI未授权服务未开启");
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.SaveStudyData();
            return new BusinessResult(false, "业务调用异常");
        }

        /// <summary>
        /// 释放AI服务
        /// </summary>
        public static void ExitAI()
        {
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.Exit();
             
        }

        /// <summary>
        /// 查询菜品AI特征
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static BusinessResult QueryPluFeat(List<t_bi_productDto> list)
        {
            if (enumAIPlatform == EnumAIPlatform.None) return new BusinessResult(false, "未选择有效的AI授权平台");
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.PluFeatQuery(list);
            return new BusinessResult(false, "业务调用异常");
        }
        #endregion
        #region 高级控制

        /// <summary>
        /// AI预测控制
        /// </summary>
        /// <param name="mode">0关闭 其他是阈值</param>
        public static void AiMatchControl(int mode)
        {
            // Returns silently when no platform is chosen or the service is inactive, so match
            // control is ignored until both hold.
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (!IsActive) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.AiMatchControl(mode);
        }

        /// <summary>
        /// 云数据学习补录-获取并合并
        /// </summary>
        public static void ImportStudyData()
        {
            // Unlike Study, syncing does not check IsActive; only a selected platform is needed.
            if (enumAIPlatform == EnumAIPlatform.None) return;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                EvdaRenAI.SyncStudyData();
        }

        /// <summary>
        /// 上传学习数据
        /// </summary>
        /// <returns></returns>
        public static int UpLoadStudyData()
        {
            // Returns -1 when no platform is chosen; otherwise it returns whatever
            // EvdaRenAI.UpLoadStudyData returns.
            if (enumAIPlatform == EnumAIPlatform.None) return -1;
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.UpLoadStudyData();
            return -1;
        }

        /// <summary>
        /// 删除学习数据
        /// </summary>
        /// <param name="productDto"></param>
        /// <returns></returns>
        public static BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            // Deleting a product's learned data needs both a selected platform and IsActive, like
            // Study.
            if (enumAIPlatform == EnumAIPlatform.None) return new BusinessResult(false, "未选择有效的AI授权平台");
            if (!IsActive) return new BusinessResult(false, "AI未授权服务未开启");
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.DeleteStudyData(productDto);
            return new BusinessResult(false, "业务调用异调用异常");
        }

        /// <summary>
        ///清空所有学习数据
        /// </summary>
        /// <returns></returns>
        public static BusinessResult ClearALLStudyData()
        {
            // Clearing all learned data has the same platform and IsActive checks as deletion.
            if (enumAIPlatform == EnumAIPlatform.None) return new BusinessResult(false, "未选择有效的AI授权平台");
            if (!IsActive) return new BusinessResult(false, "AI未授权服务未开启");
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
                return EvdaRenAI.ClearALLStudyData();
            return new BusinessResult(false, "业务调用异常");
        }


        #endregion

    }
}
