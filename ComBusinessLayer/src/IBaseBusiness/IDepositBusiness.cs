using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 押金接口
    /// </summary>
    public interface IDepositBusiness
    {
        /// <summary>
        /// 新增押金流水
        /// </summary>
        /// <param name="depositDto"></param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        /// <returns></returns>
        BusinessResult Add(t_deposit_flowDto depositDto, bool reAutoFlag = false);

        /// <summary>
        /// 修改押金流水金额
        /// </summary>
        /// <param name="depositDto"></param>
        /// <param name="reAutoFlag">需要设置的不自动上传</param>
        /// <returns></returns>
        BusinessResult Update(t_deposit_flowDto depositDto, bool reAutoFlag = false);
    }
}
