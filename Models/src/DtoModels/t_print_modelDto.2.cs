/*
 * Serializable print template record with a code, a name, integer type and printtype codes, a use
 * flag and a text print size.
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

        public t_print_modelDto()
        {
        }
    }
}
