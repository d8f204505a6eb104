/*
 * Assigns a printer, by its int printerid, to an area given by a string areaid within store sid,
 * tagged with an itype category.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// areaid is a string, matching the string areaid on the table area record.
    /// </summary>
    public class t_print_areaDto : BaseModel
    {
        /// <summary>
        /// Shop-store number
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// id-Printer number
        /// </summary>
        public int printerid { get; set; }

        /// <summary>
        /// Type-bill activity audit category
        /// </summary>
        public int itype { get; set; }

        /// <summary>
        /// Area id
        /// </summary>
        public string areaid { get; set; }
    }
}
