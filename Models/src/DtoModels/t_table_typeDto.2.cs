/*
 * Carries one table type's settings as plain auto-properties with no validation or behaviour, so
 * callers must enforce any ranges or rules.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Binary serialization of this class also requires its BaseModel base class to be
    /// serializable.
    /// </summary>
    [Serializable]
    public class t_table_typeDto : BaseModel
    {
        /// <summary>
        /// System Prefecture Id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// Store Id
        /// </summary>
        public int sid { get; set; }
        public string tabletypeid { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        //底価対象
        public int lowtype { get; set; }
        public decimal lowamt { get; set; }
        /// <summary>
        /// The flag fields are plain ints, so nothing here limits them to 0 or 1.
        /// </summary>
        public int trueflag { get; set; }
        public int reservationflag { get; set; }
        public int servicetype { get; set; }
        public decimal serviceamt { get; set; }
        public decimal excesstime { get; set; }
        public int minsalesamtflag { get; set; }

        //停止中
        public int stopflag { get; set; }
        public int isort { get; set; }
    }
}
