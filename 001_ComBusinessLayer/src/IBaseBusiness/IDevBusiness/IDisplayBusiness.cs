/*
 * Shows content on a display. The one call takes the text and a DisplayInfoType that tells what
 * kind of information is being shown.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.IUtility;
using SeviceLayer.Utility;
using DBCA.DBUtility;
using WabMain.ComFuncImpl;
using WabMain.CustomControl.SysMessageBox;
using ComBusinessLayer.AutoMapperConfig;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApi;
using ComBusinessLayer.CommonMethod;
using Models.ClientModels;
using WabMain.ViewModel;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IDisplayBusiness
    {
        void DisplayHandle(string sDisplayContent, ComBusinessLayer.BaseBusiness.DisplayInfoType iDisplayType);
    }
}
