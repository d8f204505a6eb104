/*
 * The store's terminals (sys_machine) for the hand-over print settings' machine picker, which
 * lists every terminal of this supplier and store. Written from
 * its interface ISysMachineBusiness and its caller, HandOverTypePrintSetViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class SysMachineBusiness : ISysMachineBusiness
    {
        public List<sys_machineDto> QueryMachineList()
        {
            var list = DbHelper.DbContext.From<sys_machine>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID).Select().ToList();
            return DtoMapper.Convert<sys_machine, sys_machineDto>(list);
        }
    }
}
