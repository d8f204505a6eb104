// Test helper: the electronic scale's business (DigitalScaleBusiness) with the settings the POS hands it, run inside a
// ProgramFolderCopy (its port, settings and readings are static); plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using Models.SetModels;
using System;

namespace DravaTro.Tests.Devices
{
    public class DevicesProbe : MarshalByRefObject
    {
        public DevicesProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>A scale of the given model and unit holding a reading of kg (what the port's receive handler stores in
        /// the weight object that the reads return), then ElecGetWeightCom twice: the weights the two calls return.</summary>
        public decimal[] ComWeightTwice(string elecName, string weightUnit, decimal kg)
        {
            var scale = new DigitalScaleBusiness(new DigitalScaleParamDto { ElecName = elecName, WeightUnit = weightUnit });
            scale.InitElecDev();
            scale.ElecGetWeightDll().ProductsWeight = kg;
            return new[] { scale.ElecGetWeightCom().ProductsWeight, scale.ElecGetWeightCom().ProductsWeight };
        }

        /// <summary>A scale of the given packet model (InitElecDev), then the received chunks in order through
        /// GetPackBalWeight: the last call's result flag and weight.</summary>
        public decimal[] PackFrame(string elecName, params string[] chunks)
        {
            var scale = new DigitalScaleBusiness(new DigitalScaleParamDto { ElecName = elecName });
            scale.InitElecDev();
            decimal weight = 0;
            int e = 0;
            foreach (string chunk in chunks)
                e = scale.GetPackBalWeight(chunk, out weight);
            return new[] { e, weight };
        }
    }
}
