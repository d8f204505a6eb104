/*
 * Keeps the table deposit flow (t_deposit_flow, one row per deposit by onlyid) in the local
 * database: ApiDepositBusiness adds a row when a deposit is taken and updates it when it is used
 * or refunded. The DTO's fields are copied onto the table row by name (useamt has no column).
 */
using System;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class DepositBusiness : IDepositBusiness
    {
        public BusinessResult Add(t_deposit_flowDto depositDto, bool reAutoFlag = false)
        {
            try
            {
                var model = JsonConvert.DeserializeObject<t_deposit_flow>(JsonConvert.SerializeObject(depositDto));
                if (DbHelper.DbContext.From<t_deposit_flow>().Insert(model) <= 0)
                {
                    return new BusinessResult(false, "押金流水" + depositDto.onlyid + "新增失败");
                }
                return new BusinessResult(true, "");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("押金流水" + depositDto.onlyid + "新增失败" + ex.ToString());
                return new BusinessResult(false, ex.Message);
            }
        }

        public BusinessResult Update(t_deposit_flowDto depositDto, bool reAutoFlag = false)
        {
            try
            {
                var model = JsonConvert.DeserializeObject<t_deposit_flow>(JsonConvert.SerializeObject(depositDto));
                DbHelper.DbContext.From<t_deposit_flow>().Where(d => d.spid == model.spid && d.sid == model.sid && d.onlyid == model.onlyid).Delete();
                if (DbHelper.DbContext.From<t_deposit_flow>().Insert(model) <= 0)
                {
                    return new BusinessResult(false, "押金流水" + depositDto.onlyid + "修改失败");
                }
                return new BusinessResult(true, "");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("押金流水" + depositDto.onlyid + "修改失败" + ex.ToString());
                return new BusinessResult(false, ex.Message);
            }
        }
    }
}
