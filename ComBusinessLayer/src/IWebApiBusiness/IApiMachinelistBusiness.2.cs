/*
 * Declares one parameterless query returning the machine list inside a BusinessResult.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using Models.SetModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiMachinelistBusiness
    {
        BusinessResult GetMachineList();
    }
}
