/*
 * Describes a print task as a whole. It records what is printed (code, name, table name, bill
 * number, dish id), when the task was sent and printed, and the status, mode and counter values
 * for printing and reprinting. t_print_task_detail has a mastertaskid field of the same name and
 * length, which is how detail lines can be matched to this record. Like the other records, it only
 * stores values; status changes and counts are set by the calling code.
 */
using Model.Attributes;
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-06-29 10:20:00")]
    public class t_print_task_master : BaseModel
    {
        private int _sid;
        private string _mastertaskid;
        private string _code;
        private string _name;
        private string _tablename;
        private DateTime? _sendtime;
        private DateTime? _printtime;
        private string _billno;
        private int _ireptype;
        private int _printstatus;
        private int _printmode;
        private int _reprintnums;
        private int _printnums;
        private string _dishid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        [MaxLength(30)]
        public string mastertaskid
        {
            get { return _mastertaskid; }
            set { _mastertaskid = value; }
        }
        [MaxLength(30)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        [MaxLength(50)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        [MaxLength(50)]
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }
        /// <summary>
        /// sendtime and printtime are nullable, so either can be left unset as null rather than
        /// holding a default date. Readers must check HasValue before using .Value, which throws on
        /// null.
        /// </summary>
        public DateTime? sendtime
        {
            get { return _sendtime; }
            set { _sendtime = value; }
        }
        public DateTime? printtime
        {
            get { return _printtime; }
            set { _printtime = value; }
        }
        [MaxLength(30)]
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// ireptype, printstatus, printmode, reprintnums and printnums all start at 0 on a new
        /// object. The class never increments them or keeps them consistent with each other.
        /// </summary>
        public int ireptype
        {
            get { return _ireptype; }
            set { _ireptype = value; }
        }
        public int printstatus
        {
            get { return _printstatus; }
            set { _printstatus = value; }
        }
        public int printmode
        {
            get { return _printmode; }
            set { _printmode = value; }
        }
        public int reprintnums
        {
            get { return _reprintnums; }
            set { _reprintnums = value; }
        }
        public int printnums
        {
            get { return _printnums; }
            set { _printnums = value; }
        }
        [MaxLength(30)]
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; }
        }
    }
}
