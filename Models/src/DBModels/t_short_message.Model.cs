using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 短信内容设置表
    /// </summary>    
    public class t_short_message : BaseModel
    {
        /// <summary>
        /// 默认：0
        /// </summary>		
        public long sid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>		
        public long spid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>		
        public int recno { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
		[MaxLength(2)] 
        public string messagecode { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
		[MaxLength(20)] 
        public string messagecontent { get; set; } 

    }

}
