/*
 * Returns the machine list as sys_machineDto objects.
 */
using Models.DtoModels;
using System.Collections.Generic;
using System.Data.SQLite;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISysMachineBusiness
    {
        List<sys_machineDto> QueryMachineList();
    }
}
