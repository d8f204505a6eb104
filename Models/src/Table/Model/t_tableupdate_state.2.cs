using Model.Attributes;
using System;

namespace Table.Model
{
    public class t_tableupdate_state
    {
        [PrimaryKey, Identity]
        public int id { get; set; }

        public string TableName { get; set; }

        public DateTime CreateDateTime { get; set; }

        public DateTime LastUpdateDateTime { get; set; }
    }

}
