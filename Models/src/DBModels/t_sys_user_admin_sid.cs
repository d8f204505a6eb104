using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_sys_user_admin_sid : BaseModel
    {
        /// <summary>
        /// 机构
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 业态
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 管理员
        /// </summary>
        [MaxLength(20)]
        public string userid { get; set; }
    }
}
