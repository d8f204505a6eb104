using System;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    /// <summary>
    /// 显示屏业务接口
    /// </summary>
    public interface IDisplayBusiness
    {
        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="sDisplayContent">显示内容</param>
        /// <param name="iDisplayType">显示类型</param>
        void DisplayHandle(String sDisplayContent, BaseBusiness.DisplayInfoType iDisplayType);
    }
}
