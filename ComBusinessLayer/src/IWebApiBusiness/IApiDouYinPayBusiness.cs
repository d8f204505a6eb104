/*
 * Declares voucher query, verify and reverse calls for a sale.
 */
using Models.DtoModels;
using Models.ReportModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiDouYinPayBusiness
    {
        /// <summary>
        /// businesstype defaults to 0 here and on UnVerify.
        /// </summary>
        BusinessResult Query(string code, bool showLoading = false,int businesstype=0);
        BusinessResult Verify(string billno, string saleid,DouYinFavourableModel douYinFavourableModel);
        BusinessResult UnVerify(string saleid,int businesstype=0);
    }
}
