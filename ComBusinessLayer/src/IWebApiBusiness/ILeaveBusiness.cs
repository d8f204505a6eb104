/*
 * Declares the leave-use operations: getting a bill number, saving a record, querying lists and
 * flow records, and reading one bill's details.
 */
using Models.DtoModels;
using Models.DtoModels.Leave;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface ILeaveBusiness
    {
        /// <summary>
        /// 获取是领原编号
        /// </summary>
        BusinessResult GetLeaveBillNo();

        /// <summary>
        /// 保存领用
        /// </summary>
        BusinessResult SaveLeave(SaveLeaveParameter saveLeaveParameter);

        BusinessResult GetLeaveList(LeaveQueryParameter leaveQueryParameter);

        /// <summary>
        /// Keyed by bill number together with an integer opertype.
        /// </summary>
        BusinessResult GetLeaveDetailInfo(string billno,int opertype);

        /// <summary>
        /// 取领用对账流水表
        /// </summary>
        BusinessResult GetLeaveFlowList(QueryLeaveFlowParameter queryLeaveFlowParameter,bool ispage);
    }
}
