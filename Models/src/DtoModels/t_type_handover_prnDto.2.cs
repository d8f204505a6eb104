/*
 * Plain print-settings record with no change notification: status starts at 1 when the record is
 * built, and both dates stay at DateTime.MinValue until assigned.
 */
using System;
namespace Models.DtoModels
{
    [Serializable]
    public class t_type_handover_prnDto
    {
        public int spid { get; set; }

        public int sid { get; set; }

        public String typeid { get; set; }

        public String machno { get; set; }

        public int typeflag { get; set; }

        public int status { get; set; } = 1;

        public DateTime createtime { get; set; }

        public DateTime updatetime { get; set; }

        public String operid { get; set; }

        public String opername { get; set; }

    }
}
