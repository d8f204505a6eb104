/*
 * A serializable print template record: store ids, code and name, integer type, use and print-type
 * fields, and a print size kept as text.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_print_modelDto : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int useflag { get; set; }
        public int printtype { get; set; }
        public string printsize { get; set; }
    }
}
