/*
 * Grants a role access to a menu under spid and sid, with both ids limited to 20 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2023-10-12 09:00:00")]
    public class sys_auth: BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        [MaxLength(20)]
        public string roleid { get; set; }
        [MaxLength(20)]
        public string menuid { get; set; }
        /// <summary>
        /// prvi starts at 1, so a row built without setting it carries 1.
        /// </summary>
        public int prvi { get; set; } = 1;
        public int type { get; set; }
    }
}
