namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 判断字符串数据类型是否合理
    /// </summary>
    /// <param name="data"></param>
    /// <returns> -1：输入数据有误  0：允许继续输入</returns>
    public delegate int DelegatePosInputNumberCheck(string data);
    /// <summary>
    /// 外带（立即模式）/餐饮（预定模式）点菜成功之后的回调
    /// </summary>
    public delegate void DelegateSellOutSuccess();
    public delegate void DelegateTableOrderSuccess();
}
