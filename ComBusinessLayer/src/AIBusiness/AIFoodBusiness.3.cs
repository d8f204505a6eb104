/*
 * Static dispatcher for AI food recognition that forwards each call to the backend of the selected
 * platform; EvdaRen is the only platform with a backend here. SetAIPlatfom reads the POS AI
 * parameters and, when enabled, sets enumAIPlatform and creates EvdaRenAI, so it must run before
 * the other methods. Each method checks enumAIPlatform first and, when it is None, returns a
 * failure result, -1 or nothing. Study, SaveStudyData, AiMatchControl, DeleteStudyData and
 * ClearALLStudyData also require IsActive, which this class never sets itself. GetDeviceInfo and
 * GetVersion fill the shared aiSDKInfo.
 */
using ComBusinessLayer.AIBusiness.Evdaren;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using System.Collections.Generic;

namespace ComBusinessLayer.AIBusiness
{
    public static class AIFoodBusiness
    {
        /// <summary>
        /// 是否已激活AI识别
        /// </summary>
        public static bool IsActive = false;

        /// <summary>
        /// Shared SDK details, passed by reference to the backend so it can fill them; callers read
        /// device and version data here rather than from a return value.
        /// </summary>
        public static AISDKInfo aiSDKInfo = new AISDKInfo();
        /// <summary>
        /// 设置当前选择的AI平台
        /// </summary>
        public static void SetAIPlatfom()
        {
            // Only the exact string "1" enables AI. Any other value leaves the fields unchanged,
            // and a later call with the flag off does not clear an earlier platform choice.
            if (BaseBusiness.CommBusiness.aiPosParam.OpenFlag == "1")
            {
                // The raw Platform integer is cast directly. A value matching no enum member gets
                // past the None checks but fails the EvdaRen checks, so callers get the final
                // fallback result.
                enumAIPlatform = (EnumAIPlatform)BaseBusiness.CommBusiness.aiPosParam.Platform;
                EvdaRenAI = new EvdaRenAIFoodBusiness();
            }
        }

        /// <summary>
        /// Starts at None, so every dispatcher below returns early until SetAIPlatfom has run with
        /// the flag enabled.
        /// </summary>
        public static EnumAIPlatform enumAIPlatform = EnumAIPlatform.None;

        public static EvdaRenAIFoodBusiness EvdaRenAI = null;


        public static BusinessResult Run()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "未选择AI平台");
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // The null-conditional call means Run returns null, not a failure result, if the
                // enum is EvdaRen but no backend instance was created.
                return EvdaRenAI?.Run();
            }
            return new BusinessResult(false, "未选择AI平台");
        }

        /// <summary>
        /// After the None check, the backend is chosen by the argument's Platform value of 1, not
        /// by enumAIPlatform. The CD key is passed to EvdaRenAI as is.
        /// </summary>
        public static BusinessResult Active(Models.SetModels.AIPosParamDto aIPosParam)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            else if (aIPosParam.Platform == 1)
                return EvdaRenAI.Active(aIPosParam.CDKey);
            return new BusinessResult(false, "未选择AI平台");
        }

        public static void GetDeviceInfo()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                // Passed by ref, so the backend may update or replace the shared aiSDKInfo
                // instance.
                EvdaRenAI.GetDeviceInfo(ref aiSDKInfo);

            }
        }

        public static void GetVersion()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.GetVersion(ref aiSDKInfo);
            }
        }

        public static BusinessResult GetActivateState()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.GetActivateState();

            }
            return new BusinessResult(false, "未选择AI平台");
        }

        public static void DownPlu()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.DownPlu();
            }
        }

        /// <summary>
        /// AI探测当前摄像头画面
        /// </summary>
        public static BusinessResult Study(AIFoods food)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            // The platform check runs first, so with no platform the missing-instance message is
            // returned even when IsActive is true.
            if (!IsActive)
            {
                return new BusinessResult(false, "AIFood未激活");
            }

            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.Study(food);
            }
            return new BusinessResult(false, "未选择AI平台");
        }


        /// <summary>
        /// 将已学习的信息保存为本地文件
        /// </summary>
        public static BusinessResult SaveStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            if (!IsActive)
            {
                return new BusinessResult(false, "AIFood未激活");
            }

            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.SaveStudyData();
            }
            return new BusinessResult(false, "未选择AI平台");
        }

        /// <summary>
        /// Only calls the backend's Exit; enumAIPlatform and EvdaRenAI keep their values, so later
        /// calls still reach the same instance.
        /// </summary>
        public static void ExitAI()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            else if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.Exit();
            }
        }


        /// <summary>
        /// 查询Plu的特征值
        /// </summary>
        public static BusinessResult QueryPluFeat(List<t_bi_productDto> list)
        {
            // Unlike Study, this query needs no activation; the product list is handed to
            // PluFeatQuery unchanged.
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }

            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.PluFeatQuery(list);
            }
            return new BusinessResult(false, "未选择AI平台");
        }

        /// <summary>
        /// Does nothing without a platform or activation, so the caller gets no sign that the mode
        /// was ignored.
        /// </summary>
        public static void AiMatchControl(int mode)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }
            if (!IsActive)
            {
                return;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.AiMatchControl(mode);
            }
        }

        /// <summary>
        /// Maps to the backend's SyncStudyData and, unlike DeleteStudyData, skips the IsActive
        /// check.
        /// </summary>
        public static void ImportStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return;
            }

            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                EvdaRenAI.SyncStudyData();
            }
        }

        /// <summary>
        /// Returns -1 when no EvdaRen backend is selected; otherwise it returns the backend's
        /// integer unchanged.
        /// </summary>
        public static int UpLoadStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return -1;
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.UpLoadStudyData();
            }
            return -1;
        }

        /// <summary>
        /// Has the same guard order as Study, but its inactive message differs, as does
        /// ClearALLStudyData's.
        /// </summary>
        public static BusinessResult DeleteStudyData(t_bi_productDto productDto)
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            if (!IsActive)
            {
                return new BusinessResult(false, "未激活AI食物识别");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.DeleteStudyData(productDto);
            }
            return new BusinessResult(false, "未选择AI平台");
        }

        public static BusinessResult ClearALLStudyData()
        {
            if (enumAIPlatform == EnumAIPlatform.None)
            {
                return new BusinessResult(false, "没有AI平台实例");
            }
            if (!IsActive)
            {
                return new BusinessResult(false, "未激活AI食物识别");
            }
            if (enumAIPlatform == EnumAIPlatform.EvdaRen)
            {
                return EvdaRenAI.ClearALLStudyData();
            }
            return new BusinessResult(false, "未选择AI平台");
        }
    }
}
