/*
 * Stores one member type, scoped by tenant and store, with a bill code, a type id and a display
 * name. It derives from NotificationObject, but its setters only assign their fields and raise no
 * change notifications. The string fields carry MaxLength annotations that only annotation-aware
 * validation applies.
 */
using Model.Attributes;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 会员类型 [t_mp_pt_vip_type]
    /// </summary>
    [LastUpdateDateTime("2024-01-18 10:00:00")]
    public class t_mp_pt_vip_type : NotificationObject
    {
        private int _spid;
        /// <summary>
        /// 租户
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { this._spid = value; }
        }
        private int _sid;
        /// <summary>
        /// 门店
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { this._sid = value; }
        }
        /// <summary>
        /// The bill code and the type id are separate strings, each capped by annotation at 20
        /// characters. Nothing here keeps them unique or related.
        /// </summary>
        private string _billid;
        /// <summary>
        /// 编码
        /// </summary>
        [MaxLength(20)]
        public string billid
        {
            get { return _billid; }
            set { this._billid = value; }
        }
        private string _typeid;
        /// <summary>
        /// id
        /// </summary>
        [MaxLength(20)]
        public string typeid
        {
            get { return _typeid; }
            set { this._typeid = value; }
        }
        /// <summary>
        /// The setter accepts names longer than the 50-character annotation, and null as well.
        /// </summary>
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(50)]
        public string name
        {
            get { return _name; }
            set { this._name = value; }
        }
    }
}
