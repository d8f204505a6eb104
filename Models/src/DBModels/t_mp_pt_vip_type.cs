/*
 * Maps a member-type entry identified by billid and typeid with a display name, under spid and
 * sid, and derives from NotificationObject.
 */
using System;
using System.Linq;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_vip_type : NotificationObject
    {
        public int spid { set; get; }
        public int sid { set; get; }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string billid { set; get; }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string typeid { set; get; }
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string name { set; get; }
        /// <summary>
        /// Marked NotMapped; its role is to carry the Index attribute that names spid, sid and
        /// billid as the columns of one index.
        /// </summary>
        [Models.Attributes.Index("spid", "sid", "billid")]
        [Model.Attributes.NotMapped] public string Index_mp_pt_vip_type_billid { set; get; }
    }
}
