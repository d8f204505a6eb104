/*
 * Declares a class with an empty body that implements the IApiTableBusiness interface.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiTableBusiness : ComBusinessLayer.IWebApiBusiness.IApiTableBusiness
    {
    }
}
