using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    ///营业点退菜原因类型表 实体

    /// </summary>
    public class t_bi_reason_typeDto: BaseModel
    {
        /// <summary>
        ///门店编码 
        /// </summary>
       public int  sid { get; set; }
        /// <summary>
        ///营业点编码 
        /// </summary>
       public int  spid { get; set; }
        /// <summary>
        ///退菜类型编码 
        /// </summary>
       public string  typeid { get; set; }
        /// <summary>
        ///类型名称 
        /// </summary>
       public string  typename { get; set; }
       
    }
}
