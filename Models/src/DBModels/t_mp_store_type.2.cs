/*
 * Holds data only, with no logic: three int properties and three string properties on top of
 * BaseModel, and each string capped by MaxLength.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Models.DBModels
{
    public class t_mp_store_type : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        [MaxLength(20)]
        public string sbillid { get; set; }
        public int setflag { get; set; }
        [MaxLength(10)]
        public string billflag { get; set; }
        [MaxLength(30)]
        public string typeid { get; set; }
    }
}
