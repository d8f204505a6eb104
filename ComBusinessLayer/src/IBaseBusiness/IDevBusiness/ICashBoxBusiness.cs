/*
 * Provides one parameterless call, returning nothing, for the cash drawer.
 */
using System.Windows.Threading;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DeviceModels;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface ICashBoxBusiness
    {
        void PushCashBoxHandle();
    }
}
