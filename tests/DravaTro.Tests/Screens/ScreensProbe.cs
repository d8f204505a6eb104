// Test helper: the business calls the order, hand-over and settings screens make, run inside a
// ProgramFolderCopy (its own linelaberConfig.db); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace DravaTro.Tests.Screens
{
    public class ScreensProbe : MarshalByRefObject
    {
        public ScreensProbe()
        {
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>SettingViewModel's save of one parameter, then its read by store and code.</summary>
        public string SaveAndReadParameter(int sid, int spid, string code, string value)
        {
            var business = new ParamBusiness();
            business.UpdateParameter(new t_bi_parameter(sid, spid, code, value, ""));
            return business.GetParameter(sid, code).value;
        }

        /// <summary>The cash-payment section of the handover print for one cash row.</summary>
        public string[] CashPrintLines(int billnum, decimal saleamt, int rebillnum, decimal resaleamt)
        {
            var row = new t_sale_jkd_detailDto
            {
                itype = Constants.ITYPE_XJ,
                payway = "cash",
                billnum = billnum,
                saleamt = saleamt,
                rebillnum = rebillnum,
                resaleamt = resaleamt
            };
            return new HandOverBusiness().GetMiddlePrintInfo(new t_sale_jkdDto(), new List<t_sale_jkd_detailDto> { row }).ToArray();
        }
    }
}
