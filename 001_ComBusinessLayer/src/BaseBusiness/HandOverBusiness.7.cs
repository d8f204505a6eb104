using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.ClientModels;
using Models.Enum;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness: IHandOverBusiness
    {
    }
}
