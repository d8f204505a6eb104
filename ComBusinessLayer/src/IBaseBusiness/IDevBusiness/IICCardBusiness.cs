/*
 * Handles IC cards. Reading returns a string, writing takes a member number and returns a bool,
 * and clearing returns a bool. NKSRead_Card returns a BusunessResult.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.ClientModels;
using Models.DBModels;
using System.Data.Common;
using System.Net.Http;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IICCardBusiness
    {
        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        string ReadCard();

        /// <summary>
        /// 写卡
        /// </summary>
        bool Write_Card(string memberNo);


        /// <summary>
        /// 读河南售票卡
        /// </summary>
        /// <returns></returns>
        BusunessResult NKSRead_Card();
        /// <summary>
        /// 清卡
        /// </summary>
        bool Restore_Card();
    }
}
