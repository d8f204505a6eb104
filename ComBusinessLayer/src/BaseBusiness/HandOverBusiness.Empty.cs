using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.ClientModels;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness: IHandOverBusiness
    {
    }
}
