/*
 * Holds the header of a kitchen display order: the store and partition, the IDs saleid and
 * kdssaleid that its dish lines in t_bi_kds_sale_detail repeat, the table, the order type and the
 * billing time. Like the line record, it has only pass-through properties with no checks, so
 * matching headers and lines by these IDs is left to the caller.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// Kds点菜菜单订单
    /// LastUpdateDateTime这个是创建日期，不是更新日期，是为了做OPDB的表
    /// </summary>
    [LastUpdateDateTime("2024-08-14 17:35:00")]
    public class t_bi_kds_sale_master : BaseModel
    {
        private int _sid;
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private int _spid;
        /// <summary>
        /// 分区ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private string _saleid;
        /// <summary>
        /// 点菜账单ID
        /// </summary>
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        /// <summary>
        /// Every t_bi_kds_sale_detail line of this order repeats this value, so changing it here
        /// alone leaves the lines pointing at the old value.
        /// </summary>
        private string _kdssaleid;
        /// <summary>
        /// 菜单ID
        /// </summary>
        [MaxLength(20)]
        public string kdssaleid
        {
            get { return _kdssaleid; }
            set { _kdssaleid = value; }
        }

        private string _tableid;
        /// <summary>
        /// 台位ID
        /// </summary>
        [MaxLength(20)]
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        private string _tablename;
        /// <summary>
        /// 台位名称
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }

        /// <summary>
        /// Only 0, 1 and 2 are listed; any other int is stored unchanged, and 0, the default of a
        /// new instance, means a normal bill.
        /// </summary>
        private int _ordertype;
        /// <summary>
        ///0=正常账单
        ///1=去它点菜
        ///2=购物车点菜
        /// </summary>
        public int ordertype
        {
            get { return _ordertype; }
            set { _ordertype = value; }
        }

        /// <summary>
        /// Relevant to ordertype 1; for other types it holds whatever was assigned, null by
        /// default.
        /// </summary>
        private string _takecode;
        /// <summary>
        /// 去它专属的取菜编码
        /// </summary>
        public string takecode
        {
            get { return _takecode; }
            set { _takecode = value; }
        }

        /// <summary>
        /// Not nullable, so an instance that is never given a time holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        private System.DateTime _billtime;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime billtime
        {
            get { return _billtime; }
            set { _billtime = value; }
        }

        private string _areaid;
        /// <summary>
        /// 区域ID
        /// </summary>
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(200)]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
