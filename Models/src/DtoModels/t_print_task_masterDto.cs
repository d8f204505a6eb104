/*
 * Describes one print task header: which report and template to use, when it was sent and printed,
 * its bill number, type, status, mode, copy and reprint counts, and the area that should receive
 * it. Every property passes straight through to a private field with no checks, so the object
 * simply carries whatever values the caller loads or saves. Detail line records carry the same
 * mastertaskid string, which ties them to this header.
 */
using System;
using Newtonsoft.Json;
using Models;
namespace Models.DtoModels
{
    /// <summary>
    /// 打印任务主表数据保存实体对象类。
    /// </summary>
    public class t_print_task_masterDto:BaseModel
    {
        /// <summary>
        /// sid字段。
        /// </summary>		
        private int _sid;

        /// <summary>
        /// 自动编号 获取或设置 sid字段。
        /// </summary>		
        public int sid {
            // A newly constructed object reads 0 here, since sid is a non-nullable int.
            get{ return this._sid;}
            set{this._sid = value;}
        }
        /// <summary>
        /// 主任务唯一标识 获取或设置 mastertaskid字段。
        /// </summary>		
        private string _mastertaskid;

        /// <summary>
        /// 主任务唯一标识 获取或设置 mastertaskid字段。
        /// </summary>		
        public string mastertaskid {
            // No format is imposed on the key; a header that was never assigned one holds null.
            get{ return this._mastertaskid;}
            set{this._mastertaskid = value;}
        }
        /// <summary>
        /// 报表编号 获取或设置 code字段。
        /// </summary>		
        private string _code;

        /// <summary>
        /// 报表编号 获取或设置 code字段。
        /// </summary>		
        public string code {
            // code, name and tablename are independent strings; nothing here checks that the
            // template named by tablename belongs to the report in code.
            get{ return this._code;}
            set{this._code = value;}
        }
        /// <summary>
        /// 报表名称 获取或设置 name字段。
        /// </summary>		
        private string _name;

        /// <summary>
        /// 报表名称 获取或设置 name字段。
        /// </summary>		
        public string name {
            get{ return this._name;}
            set{this._name = value;}
        }
        /// <summary>
        /// 打印模板名称 获取或设置 tablename字段。
        /// </summary>		
        private string _tablename;

        /// <summary>
        /// 打印模板名称 获取或设置 tablename字段。
        /// </summary>		
        public string tablename {
            get{ return this._tablename;}
            set{this._tablename = value;}
        }
        /// <summary>
        /// 下发时间 获取或设置 sendtime字段。
        /// </summary>		
        private System.Nullable<System.DateTime> _sendtime;

        /// <summary>
        /// 下发时间 获取或设置 sendtime字段。
        /// </summary>		
        public System.Nullable<System.DateTime> sendtime {
            // sendtime is nullable, so a task that has not been sent can hold null instead of a
            // placeholder date; reading .Value on it while it is null throws
            // InvalidOperationException.
            get{ return this._sendtime;}
            set{this._sendtime = value;}
        }
        /// <summary>
        /// 打印时间 获取或设置 printtime字段。
        /// </summary>		
        private System.Nullable<System.DateTime> _printtime;

        /// <summary>
        /// 打印时间 获取或设置 printtime字段。
        /// </summary>		
        public System.Nullable<System.DateTime> printtime {
            // printtime is separate from sendtime and is not checked to come after it, so a header
            // can hold a print time with no send time.
            get{ return this._printtime;}
            set{this._printtime = value;}
        }
        /// <summary>
        /// 单据流水号 获取或设置 billno字段。
        /// </summary>		
        private string _billno;

        /// <summary>
        /// 单据流水号 获取或设置 billno字段。
        /// </summary>		
        public string billno {
            // billno is text, so leading zeros or letters in a bill number are kept as given.
            get{ return this._billno;}
            set{this._billno = value;}
        }
        /// <summary>
        /// 报表类型 获取或设置 ireptype字段。
        /// </summary>		
        private int _ireptype;

        /// <summary>
        /// 报表类型 获取或设置 ireptype字段。
        /// </summary>		
        public int ireptype {
            // ireptype, printstatus and printmode are plain ints with no enum or allowed range
            // defined here, and each one starts at 0.
            get{ return this._ireptype;}
            set{this._ireptype = value;}
        }
        /// <summary>
        /// 打印状态 获取或设置 printstatus字段。
        /// </summary>		
        private int _printstatus;

        /// <summary>
        /// 打印状态 获取或设置 printstatus字段。
        /// </summary>		
        public int printstatus {
            get{ return this._printstatus;}
            set{this._printstatus = value;}
        }
        /// <summary>
        /// 打印方式 获取或设置 printmode字段。
        /// </summary>		
        private int _printmode;

        /// <summary>
        /// 打印方式 获取或设置 printmode字段。
        /// </summary>		
        public int printmode {
            get{ return this._printmode;}
            set{this._printmode = value;}
        }
        /// <summary>
        /// 重打次数 获取或设置 reprintnums字段。
        /// </summary>		
        private int _reprintnums;

        /// <summary>
        /// 重打次数 获取或设置 reprintnums字段。
        /// </summary>		
        public int reprintnums {
            // reprintnums and printnums are kept separately; changing one never updates the other,
            // so a task with printnums 2 and reprintnums 1 keeps both numbers as set.
            get{ return this._reprintnums;}
            set{this._reprintnums = value;}
        }
        /// <summary>
        /// 打印份数 获取或设置 printnums字段。
        /// </summary>		
        private int _printnums;

        /// <summary>
        /// 打印份数 获取或设置 printnums字段。
        /// </summary>		
        public int printnums {
            get{ return this._printnums;}
            set{this._printnums = value;}
        }
        /// <summary>
        /// 接收区域唯一标识 获取或设置 dishid字段。
        /// </summary>		
        private string _dishid;

        /// <summary>
        /// 接收区域唯一标识 获取或设置 dishid字段。
        /// </summary>		
        public string dishid {
            // dishid is a string and stays null until a receiving area is assigned.
            get{ return this._dishid;}
            set{this._dishid = value;}
        }		
    }
}
