/*
 * Holds one store's setting for a single keyboard shortcut. Each record pairs a code and display
 * name with a stored value, the bound key, a relation type and the text shown for the modifier
 * keys, plus integer default and voice flags. The class is marked Serializable, so instances can
 * pass through .NET serialization as well as JSON.
 */
using System;
using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{  /// <summary>
   /// 快捷键设置
   /// </summary> 
    [Serializable]
    [LastUpdateDateTime("2024-07-01 10:30:00")]
    public class t_bi_shortcutkey : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// Store key, as commented in the other records.
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 快捷键代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// title
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 设定值
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 按键已/ctrl-r
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 快捷键关系
        /// </summary>
        public string shortcutkeytype { get; set; }
        /// <summary>
        /// 快捷键显示
        /// </summary>
        public string modifierskeyshow { get; set; }
        /// <summary>
        /// 默认标志
        /// </summary>
        public int defflag { get; set; }
        /// <summary>
        /// 声音标志
        /// </summary>
        public int voiceflag { get; set; }

        /// <summary>
        /// One row per key (store, type, code): saving a key again replaces its row.
        /// </summary>
        [Models.Attributes.Index(new string[] { "spid", "sid", "shortcutkeytype", "code" }, Unique = true)]
        [NotMapped]
        public string Index_shortcutkey_code { get; set; }
    }
}
