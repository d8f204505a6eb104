/*
 * Declares the table web-API business class, which has no members of its own.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    public partial class ApiTableBusiness : IWebApiBusiness.IApiTableBusiness
    {

    }
}
