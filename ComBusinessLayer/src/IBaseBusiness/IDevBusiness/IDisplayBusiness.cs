/*
 * Shows content on a display. The one call takes the text and a DisplayInfoType that tells what
 * kind of information is being shown.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IDisplayBusiness
    {
        void DisplayHandle(string sDisplayContent, ComBusinessLayer.BaseBusiness.DisplayInfoType iDisplayType);
    }
}
