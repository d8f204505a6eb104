using Models.ClientModels;
using Models.DeviceModels;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IDigitalScaleBusiness
    {
        #region 电子秤动态库的方式
        /// <summary>
        /// 电子秤获取重量动态库方式
        /// </summary>
        /// <returns></returns>
        WeightData ElecGetWeightDll();

        /// <summary>
        /// 获取重量规
        /// </summary>
        /// <returns></returns>
        WeightData ElecGetWeightCom();

        #endregion

        decimal getGlobalCurrWeight();

        bool getGlobalWeightSuccess();

        /// <summary>
        /// 重量初始化
        /// </summary>
        void ComWeightInit();

        /// <summary>
        /// 动态库电子秤初始化
        /// </summary>
        void DllWeightInit();
        /// <summary>
        /// 1代电子秤打开钱箱指令
        /// </summary>
        /// <returns></returns>      
        int NewISmartEvoOpenDrawer();
        /// <summary>
        /// 2代电子秤打开钱箱指令
        /// </summary>
        /// <returns></returns>
        int NewACSOpenDrawer();



        #region  重量DLL部分

        /// <summary>
        /// 初始化电子秤对象
        /// </summary>
        /// <returns></returns>
        bool InitElecDev();

        /// <summary>
        /// 关闭电子秤的串口
        /// </summary>
        /// <returns></returns>
        bool closeElecDev();

        /// <summary>
        /// 初始化电子秤对象
        /// </summary>
        /// <returns></returns>
        bool AutoInitElecDev();

        /// <summary>
        /// 关闭电子秤的串口
        /// </summary>
        /// <returns></returns>
        bool AutocloseElecDev();

        /// <summary>
        /// 扣皮
        /// </summary>
        void ElecDecTare();

        void ElecZero();

        #endregion
    }
}
