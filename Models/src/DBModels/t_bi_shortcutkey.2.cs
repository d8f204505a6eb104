/*
 * Holds one shortcut key entry with every field a string except sid and spid. Like t_bi_product,
 * it carries the LastUpdateDateTime attribute.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-10-8 11:11:11")]
    public class t_bi_shortcutkey : BaseModel
    {
        public int sid { get; set; }

        public int spid { get; set; }

        public string code { get; set; }

        public string name { get; set; }

        public string value { get; set; }

        public string key { get; set; }

        public string shortcutkeytype { get; set; }

        public string modifierskeyshow { get; set; }
    }
}
