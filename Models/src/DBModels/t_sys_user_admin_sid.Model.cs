using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 后台用户商户主键表
    /// </summary>    
    public class t_sys_user_admin_sid : BaseModel
    {
        /// <summary>
        /// 集团主键
        /// </summary>		
        public int spid { get; set; } 

        /// <summary>
        /// 商户主键
        /// </summary>		
        public int sid { get; set; } 

        /// <summary>
        /// 后台用户ID
        /// </summary>
		[MaxLength(20)]
        public string userid { get; set; }
    }

}
