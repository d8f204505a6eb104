/*
 * Routes AI dish recognition work to the selected vendor's business object; only EvdaRen is handled.
 * SetAIPlatfom reads the shared aiPosParam settings to choose the vendor and create EvdaRenAI. Every
 * other method checks enumAIPlatform, and several also check IsActive, before delegating;
 * otherwise it returns a failure result, -1 or nothing. All state lives in process-wide static
 * fields, so SetAIPlatfom or Active must run before recognition, learning or data calls do any
 * work. DelegateAIFoodFunc carries the callback that Run hands to the vendor for showing match
 * results.
 */
using ComBusinessLayer.AIBusiness.Evdaren;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using Models.SetModels;
using System.Collections.Generic;

namespace ComBusinessLayer.AIBusiness
{
    public static class AIFoodBusiness
    {
        /// <summary>
        /// 是否激活成功
        /// </summary>
        public static bool IsActive = false;
        /// <summary>
        /// AI SDK设备信息
        /// </summary>
        public static AISDKInfo aiSDKInfo = new AISDKInfo();
        /// <summary>
        /// AI厂商
        /// </summary>
        public static EnumAIPlatform enumAIPlatform = EnumAIPlatform.None;
        /// <summary>
        /// 悠悠
        /// </summary>
        public static EvdaRenAIFoodBusiness EvdaRenAI = null;

        /// <summary>
        /// 设置AI厂商枚举
        /// </summary>
        public static void SetAIPlatfom()
        {
            // Only OpenFlag "1" changes anything; otherwise enumAIPlatform and EvdaRenAI keep their
            // earlier values. With "1", a new EvdaRenAIFoodBusiness replaces any earlier one,
            // whatever Platform holds.
            if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                // The stored integer is cast straight to the enum, so its numbering must match
                // EnumAIPlatform.
                enumAIPlatform = (EnumAIPlatform)CommBusiness.aiPosParam.Platform;
                EvdaRenAI = new EvdaRenAIFoodBusiness();
            }
        }

        /// <summary>
        /// 分析AI识别结果
        /// </summary>
        /// <returns></returns>
        public static BusinessResult Run(DelegateAIFoodFunc delegateShowPosAI)
        {
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // When EvdaRenAI has not been created, the null-conditional gives null rather than a
                // failure result.
                return EvdaRenAI?.Run(delegateShowPosAI);
            }
            return new BusinessResult(false, "无厂商");
        }

        /// <summary>
        /// 激活AI
        /// </summary>
        /// <returns></returns>
        public static BusinessResult Active(AIPosParamDto aIPosParam)
        {
            // Checks the vendor in the passed settings, not the one currently in use.
            EnumAIPlatform platform = (EnumAIPlatform)aIPosParam.Platform;
            if (platform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "请先在操作设置>AI识别>基本设置>功能设置里面选择AI识别厂商");
            }
            //如果重新选择了厂商，则发生变化
            if (enumAIPlatform != platform)
            {
                // Only when the chosen vendor differs are OpenFlag and Platform copied into the
                // shared settings and the vendor rebuilt. SetAIPlatfom acts only on OpenFlag "1",
                // so EvdaRenAI exists here only if some call has run with OpenFlag "1".
                CommBusiness.aiPosParam.OpenFlag = aIPosParam.OpenFlag;
                CommBusiness.aiPosParam.Platform = aIPosParam.Platform;
                SetAIPlatfom();
            }
            if (platform == EnumAIPlatform.EvdaRen)
            {
                if (EvdaRenAI == null)
                {
                    return new BusinessResult(false, "AI识别未开启");
                }
                // Activation uses the CDKey from the passed settings.
                return EvdaRenAI.Active(aIPosParam.CDKey);
            }
            return new BusinessResult(false, "厂商不匹配");
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        public static void GetDeviceInfo()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // aiSDKInfo goes by ref, so the vendor can fill or replace the shared info object.
                // No activation check is made here or in GetVersion.
                EvdaRenAI.GetDeviceInfo(ref aiSDKInfo);
            }
        }

        /// <summary>
        /// 获取AI识别SDK的版本号
        /// </summary>
        public static void GetVersion()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.GetVersion(ref aiSDKInfo);
            }
        }

        /// <summary>
        /// 获取服务器授权状态
        /// </summary>
        /// <returns></returns>
        public static BusinessResult GetActivateState()
        {
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Asks the vendor for its activation state; this does not change IsActive.
                return EvdaRenAI.GetActivateState();
            }
            return new BusinessResult(false, "无厂商匹配");
        }

        /// <summary>
        /// 下载特征库
        /// </summary>
        public static void DownPlu()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Nothing is downloaded when no vendor is selected.
                EvdaRenAI.DownPlu();
            }
        }

        /// <summary>
        /// 菜品学习
        /// </summary>
        /// <param name="food"></param>
        /// <returns></returns>
        public static BusinessResult Study(AIFoods food)
        {

            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "未选择厂商");
            }
            // Learning needs both a vendor and IsActive set to true.
            if (IsActive == false)
            {
                return new BusinessResult(false, "请先激活AI");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.Study(food);
            }
            return new BusinessResult(false, "厂商错误");
        }

        /// <summary>
        /// 保存学习数据
        /// </summary>
        /// <returns></returns>
        public static BusinessResult SaveStudyData()
        {
            // Activation is checked before the vendor here. With no vendor and IsActive false, the
            // caller therefore gets the activation message.
            if (IsActive == false)
            {
                return new BusinessResult(false, "请先激活AI");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.SaveStudyData();
            }
            return new BusinessResult(false, "厂商匹配错误");
        }

        /// <summary>
        /// 退出AI
        /// </summary>
        public static void ExitAI()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Exits only the EvdaRen instance; enumAIPlatform and EvdaRenAI stay as they are.
                EvdaRenAI.Exit();
            }
        }

        /// <summary>
        /// 查询菜品特征
        /// </summary>
        /// <returns></returns>
        public static BusinessResult QueryPluFeat(List<t_bi_productDto> list)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "未选择厂商");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Unlike learning, the feature query runs without IsActive.
                return EvdaRenAI.PluFeatQuery(list);
            }
            return new BusinessResult(false, "厂商选择错误");
        }

        /// <summary>
        /// 调用AI端匹配菜品功能
        /// </summary>
        public static void AiMatchControl(int mode)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            // Returns silently while IsActive is false, so the caller gets no sign that the mode
            // was ignored.
            if (IsActive == false)
            {
                return;
            }

            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.AiMatchControl(mode);
            }
        }

        /// <summary>
        /// 导入菜品学习数据
        /// </summary>
        /// <returns></returns>
        public static void ImportStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Importing maps to the vendor's SyncStudyData and reports no result.
                EvdaRenAI.SyncStudyData();
            }
        }

        /// <summary>
        ///  上传菜品学习数据
        /// </summary>
        /// <returns></returns>
        public static int UpLoadStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                // -1 means no vendor was matched; otherwise the vendor's integer passes through
                // unchanged.
                return -1;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.UpLoadStudyData();
            }
            return -1;
        }

        /// <summary>
        /// 删除指定菜品学习数据
        /// </summary>
        /// <param name="productDto"></param>
        /// <returns></returns>
        public static BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有厂商");
            }
            // Deleting one dish's learned data requires both a vendor and IsActive.
            if (IsActive == false)
            {
                return new BusinessResult(false, "未授权AI");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.DeleteStudyData(productDto);
            }
            return new BusinessResult(false, "厂商不匹配");
        }

        /// <summary>
        /// 清除所有菜品学习数据
        /// </summary>
        /// <returns></returns>
        public static BusinessResult ClearALLStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "无厂商");
            }
            // Clearing all learned data is refused while IsActive is false.
            if (IsActive == false)
            {
                return new BusinessResult(false, "AI未授权");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.ClearALLStudyData();
            }
            return new BusinessResult(false, "无匹配厂商");
        }
    }

    /// <summary>
    /// AI识别方法委托类
    /// </summary>
    public class DelegateAIFoodFunc
    {
        /// <summary>
        /// 悠悠AI识别菜品后调用显示界面委托
        /// </summary>
        public AiGrpc.ListenAiMatchResultFunc showEvdaRenMatchReplyFunc = null;
    }
}
