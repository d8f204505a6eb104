/*
 * Data model extending BaseModel that holds three integer values and one string limited to 30
 * characters.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Models.DBModels
{
    public class t_print_area : BaseModel
    {
        public int sid { get; set; }
        public int printerid { get; set; }
        public int itype { get; set; }
        /// <summary>
        /// DataAnnotations validation treats an areaid longer than 30 characters as invalid.
        /// </summary>
        [MaxLength(30)]
        public string areaid { get; set; }
    }
}
