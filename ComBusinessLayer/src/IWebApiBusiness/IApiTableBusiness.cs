namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 桌台接口（ApiTableBusiness 实现；调用方只创建它，不调用成员）
    /// </summary>
    public interface IApiTableBusiness
    {
    }
}
