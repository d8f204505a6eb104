/*
 * Declares the card reader contract: a plain string read, a member number write that returns bool,
 * plus a wrapped read and a restore.
 */
using Models.ClientModels;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    public interface IICCardBusiness
    {
        /// <summary>
        /// 读卡操作
        /// </summary>
        /// <returns></returns>
        string ReadCard();


        /// <summary>
        /// 写卡操作
        /// </summary>
        /// <returns></returns>
        bool Write_Card(string memberNo);
        /// <summary>
        /// Unlike ReadCard, returns its data wrapped in a BusunessResult.
        /// </summary>
        BusunessResult NKSRead_Card();
        bool Restore_Card();
    }
}
