/*
 * Declares data-sync helpers: reading the Rabbit channel status strings, pulling changed rows for
 * each table page by page, writing or replacing local tables, and checking connectivity and server
 * time.
 */
using System.Collections.Generic;
using Models.ClientModels;
using Models.DBModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IUpdateDataBusiness
    {
        /// <summary>
        /// 获取Rabbit服务通道状态
        /// </summary>
        string GetRabbitServerStatusFlag();

        /// <summary>
        /// 获取Rabbit数据接收日期
        /// </summary>
        string GetRabbitReceiveDate();

        /// <summary>
        /// 检查是否下推最新数据
        /// </summary>
        List<T> CheckTableDown<T>(bool increment, string tablename,int page = 1);

        /// <summary>
        /// 更新表
        /// </summary>
        bool UpdateALL<T>(string table, List<T> updateList);

        /// <summary>
        /// 替换下行数据
        /// </summary>
        bool ReplaceData<T>(string tablename,string data, List<T> listData = null);


        /// <summary>
        /// 是否处于联网状态
        /// </summary>
        bool IsHttpOnline();

        /// <summary>
        /// Returns a BusunessResult with showLoading defaulting to true, whereas IsHttpOnline
        /// returns a plain bool.
        /// </summary>
        BusunessResult CheckHttpOnline(bool showLoading = true);


        BusunessResult GetSystemDateTime();
    }
}
