using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiResevreBusiness
    {
        /// <summary>
        /// 保存预定单
        /// </summary>
        BusinessResult ReserveSave(ResevreModelDto resevreModelDto);

        /// <summary>
        /// 预定单列表
        /// </summary>
        /// <param name="status">订单状态 1 初始化 2取消 4完成</param>
        BusinessResult GetReserveList(string cond, string status, string startdate, string enddate, int currentPage,
            int pageSize);

        /// <summary>
        /// 当前时间后的预定列表及取明天前已到时间未开桌的预定
        /// </summary>
        BusinessResult GetReserveList();

        /// <summary>
        /// 取消预定
        /// </summary>
        BusinessResult CancelReserve(ResevreModelDto resevreModelDto);

        /// <summary>
        /// 预定开房
        /// </summary>
        BusinessResult OpenTable(string billid);

        BusinessResult GetReserveInfo(string billid);

        BusinessResult ToTableAboutTime(System.DateTime arrivaltime, System.Collections.Generic.List<tableMasterTmpDto> tablelist);
    }

}
