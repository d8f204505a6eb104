using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Models.DBModels
{
    public class t_print_detail : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        /// <summary>
        /// The string properties start as null until assigned; field takes the longest value at 100
        /// characters, while text is held to 30.
        /// </summary>
        [MaxLength(20)]
        public string pcode { get; set; }
        public int parea { get; set; }
        [MaxLength(100)]
        public string field { get; set; }
        [MaxLength(30)]
        public string text { get; set; }
        public int fontsize { get; set; }
        public int align { get; set; }
        public int downline { get; set; }
        public int isort { get; set; }
    }
}
