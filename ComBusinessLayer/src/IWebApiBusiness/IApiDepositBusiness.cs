/*
 * Declares deposit handling for tables: creating, saving, updating, listing, refunding and
 * returning deposits. NewDeposit alone returns a t_deposit_flowDto directly rather than a
 * BusinessResult. Add requires printflag, while loadingText is optional.
 */
using Models.DtoModels;
using Models.ReportModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 押金
    /// </summary>
    public interface IApiDepositBusiness
    {
        /// <summary>
        /// 实例化新押金
        /// </summary>
        /// <returns></returns>
        t_deposit_flowDto NewDeposit(tableMasterTmpDto table);
        /// <summary>
        /// 添加押金
        /// </summary>
        /// <param name="depositDto"></param>
        /// <returns></returns>
        BusinessResult Add(t_deposit_flowDto depositDto, bool printflag, string loadingText = "");
        /// <summary>
        /// 修改押金
        /// </summary>
        /// <param name="depositDto"></param>
        /// <returns></returns>
        BusinessResult Update(t_deposit_flowDto depositDto);
        /// <summary>
        /// 查询押金列表
        /// </summary>
        /// <param name="query"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetDepositList(QueryCriteriaModel query, int pagesize, int page);

        /// <summary>
        /// Looks up deposits by a single saleid with no paging, unlike GetDepositList.
        /// </summary>
        BusinessResult GetDepositListBySaleID(string saleid);
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="deposit"></param>
        /// <returns></returns>
        BusinessResult RefundDeposit(t_deposit_flowDto depositDto);
        /// <summary>
        /// Keyed to a sale master and one t_sale_paywayDto, not to a t_deposit_flowDto as
        /// RefundDeposit is.
        /// </summary>
        BusinessResult ReturnDepositBySalePayway(t_sale_master_tmpDto master, t_sale_paywayDto salePay);
    }
}
