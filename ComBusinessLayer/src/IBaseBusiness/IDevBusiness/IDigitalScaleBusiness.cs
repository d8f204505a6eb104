/*
 * Covers the electronic scale and the cash drawer. Weight can be read through a DLL or through a
 * COM port, and each route has its own init call. The latest weight and a success flag are exposed
 * as plain getters. Device init and close come in manual and Auto forms, and both drawer-opening
 * calls return int codes.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using System.Data.Common;
using System.IO.Ports;
using System.Net.Http;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IDigitalScaleBusiness
    {

        Models.DeviceModels.WeightData ElecGetWeightDll();

        Models.DeviceModels.WeightData ElecGetWeightCom();

        decimal getGlobalCurrWeight();

        bool getGlobalWeightSuccess();

        void ComWeightInit();

        void DllWeightInit();

        int NewISmartEvoOpenDrawer();

        int NewACSOpenDrawer();


        bool InitElecDev();
        
        bool closeElecDev();

        bool AutoInitElecDev();

        bool AutocloseElecDev(); 
        //加皮
        void ElecDecTare();
        /// <summary>
        /// Like the tare call above it, takes no arguments and returns nothing.
        /// </summary>
        void ElecZero();
    }
}
