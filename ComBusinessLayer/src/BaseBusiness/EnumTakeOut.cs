namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumTakeOut
    {
        /// <summary>
        /// 饿了么
        /// </summary>
        Elm =1 ,

        /// <summary>
        /// 美团
        /// </summary>
        Meituan = 2,

        /// <summary>
        /// 京东到家
        /// </summary>
        JDDJ = 5
    }
}
