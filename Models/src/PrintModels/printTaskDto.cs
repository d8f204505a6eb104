/*
 * Carries one print job record as plain strings: bill, job and outsourcing order numbers, an
 * operation type, content text, print time and a return code. Unlike the other print models, these
 * setters raise no change notification, so a bound view will not refresh when a field is
 * reassigned.
 */
using System;

namespace Models.PrintModels
{
    public class printTaskDto : BaseModel
    {
        private String _billno;
        public String billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }
        /// <summary>
        /// 0:表示预约打印 1:表示到号打印 2:表示完成打印
        /// </summary>
        private String _opertype;
        /// <summary>
        /// The code is kept as a string, so callers compare it against "0", "1" or "2" as text, and
        /// any other string is accepted without checking.
        /// </summary>
        public String opertype
        {
            get
            {
                return _opertype;
            }
            set
            {
                _opertype = value;
            }

        }
        /// <summary>
        /// 具体内容(出库表中为客户名称 进库表中为供应商名称)
        /// </summary>
        private String _jobcontent;
        public String jobcontent
        {
            get
            {
                return _jobcontent;

            }
            set
            {
                _jobcontent = value;
            }
        }
        /// <summary>
        /// 外发加工单号
        /// </summary>
        private String _pono;
        public String pono
        {
            get
            {
                return _pono;
            }
            set
            {
                _pono = value;
            }
        }
        /// <summary>
        /// 作业单号
        /// </summary>
        private String _jobno;

        public String jobno
        {

            get
            {
                return _jobno;
            }
            set
            {
                _jobno = value;
            }
        }
        /// <summary>
        /// 打印时间
        /// </summary>

        private String _printtime;
        /// <summary>
        /// Stored as text with no parsing, so the format is whatever the producer supplied and no
        /// date validation happens here.
        /// </summary>
        public String printtime
        {
            get
            {
                return _printtime;
            }
            set
            {
                _printtime = value;
            }
        }
        /// <summary>
        /// 返回码00000表示成功
        /// </summary>
        private String _retcode;
        /// <summary>
        /// Every field in this record is null until assigned, so a test against the success code
        /// must also handle an unset value.
        /// </summary>
        public String retcode
        {
            get
            {
                return _retcode;
            }
            set
            {
                _retcode = value;
            }
        }
    }
}
