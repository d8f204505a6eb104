namespace DravaTro.ViewModel
{
    /// <summary>
    /// 输入金额检查
    /// </summary>
    /// <param name="data"></param>
    /// <returns> -1：输入数据有误  0：允许继续输入</returns>
    public delegate int DelegateInputDataValuQuery(string data, bool autoflag = false);
    public delegate int DelegateInputDataValueCheck(string data);
}
