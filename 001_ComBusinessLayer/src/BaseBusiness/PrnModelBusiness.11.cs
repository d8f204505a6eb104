using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.DtoModels.Base;
using ModelCore.Enum;
using ModelContral.SystemConfig;
using DataLayer.IDataLayer.Base;
using ComBusinessLayer.CashLine;
using Models.Dto.SemModels;
using System.CodeDom;
using UICore.Model.Enums;
using ModelCore.Enum.Stocktake;
using DataLayer.IDataLayer.Copy;
using DataLayer.BaseData.Copy;
using ComBusinessLayer.Helpers;
using Models.DtoBusiness;
using Models.Entity.SemMain;
using ModelCore.Constants;
using ManualOperate;


namespace ComBusinessLayer.BaseBusiness

{
    /// <summary>
    /// 打印模块Business 存放到Base里面
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {

    }
}
