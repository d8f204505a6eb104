/*
 * Holds one kitchen printing station's settings for a store: its chain and store ids, the station
 * id and name, the dish categories sent to it as one string, print style and output plan codes,
 * and a set of integer ordering values, one per kind of ticket. Every property is a plain
 * pass-through to its backing field, with no validation, conversion or change notification, so
 * whatever a caller or deserializer writes is returned unchanged. A new instance holds zero or
 * null everywhere except printtypeorder, which starts at 1.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Because it is marked [Serializable], binary serialization captures the private backing
    /// fields rather than the properties. Renaming a field changes that serialized form, while
    /// renaming a property changes the public name that data binding and property-based serializers
    /// see. It derives from BaseModel, but none of these setters calls into it, so editing a value
    /// on screen raises no change event from this class.
    /// </summary>
    [Serializable]
    public class t_kitchen_setDto : BaseModel
    {
        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        private int _spid;

        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        public int spid
        {
            // spid and sid together place the station in one chain and one store. Nothing here
            // checks that either is positive, so an unassigned record reports 0 for both.
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        private int _sid;

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 档口ID Int 4
        /// </summary>
        private int _printerid;

        /// <summary>
        /// 档口ID Int 4
        /// </summary>
        public int printerid
        {
            // printerid is kept separately from name, and the class keeps no link between them, so
            // changing one leaves the other as it was.
            get { return _printerid; }
            set { _printerid = value; }
        }

        /// <summary>
        /// 厨打菜品类别 NVarChar 65535
        /// </summary>
        private string _dishid;

        /// <summary>
        /// 厨打菜品类别 NVarChar 65535
        /// </summary>
        public string dishid
        {
            // dishid holds all the station's dish categories in one string. This class neither
            // splits nor checks its format, so any separator is left to the code that reads it,
            // and the value is null until assigned.
            get { return _dishid; }
            set { _dishid = value; }
        }

        /// <summary>
        /// 档口名称 NVarChar 65535
        /// </summary>
        private string _name;

        /// <summary>
        /// 档口名称 NVarChar 65535
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 厨打样式 Int 4
        /// </summary>
        private int _printstyle;

        /// <summary>
        /// 厨打样式 Int 4
        /// </summary>
        public int printstyle
        {
            // printstyle and printdish are stored codes whose meanings are not defined here; any
            // int is accepted, and 0 is what a new record holds.
            get { return _printstyle; }
            set { _printstyle = value; }
        }

        /// <summary>
        /// 厨打出品方案 Int 4
        /// </summary>
        private int _printdish;

        /// <summary>
        /// 厨打出品方案 Int 4
        /// </summary>
        public int printdish
        {
            get { return _printdish; }
            set { _printdish = value; }
        }

        /// <summary>
        /// 催菜打单顺序 Int 4
        /// </summary>
        private int _cporder;

        /// <summary>
        /// 催菜打单顺序 Int 4
        /// </summary>
        public int cporder
        {
            // The ordering values from here on are independent ints with no uniqueness or range
            // check, so two of them may hold the same number, and none is renumbered when another
            // changes.
            get { return _cporder; }
            set { _cporder = value; }
        }

        /// <summary>
        /// 退菜打单顺序 Int 4
        /// </summary>
        private int _tcorder;

        /// <summary>
        /// 退菜打单顺序 Int 4
        /// </summary>
        public int tcorder
        {
            get { return _tcorder; }
            set { _tcorder = value; }
        }

        /// <summary>
        /// 催菜打单顺序 Int 4
        /// </summary>
        private int _ccorder;

        /// <summary>
        /// 催菜打单顺序 Int 4
        /// </summary>
        public int ccorder
        {
            get { return _ccorder; }
            set { _ccorder = value; }
        }

        /// <summary>
        /// 全单打单顺序 Int 4
        /// </summary>
        private int _qcorder;

        /// <summary>
        /// 全单打单顺序 Int 4
        /// </summary>
        public int qcorder
        {
            get { return _qcorder; }
            set { _qcorder = value; }
        }

        /// <summary>
        /// 操作类型 Int 4
        /// </summary>
        private int _opertype;

        /// <summary>
        /// 操作类型 Int 4
        /// </summary>
        public int opertype
        {
            // opertype sits among the ordering values and is stored the same way; the class gives
            // it no special handling.
            get { return _opertype; }
            set { _opertype = value; }
        }

        /// <summary>
        /// 已打单打单顺序 Int 4
        /// </summary>
        private int _ydaorder;

        /// <summary>
        /// 已打单打单顺序 Int 4
        /// </summary>
        public int ydaorder
        {
            get { return _ydaorder; }
            set { _ydaorder = value; }
        }

        /// <summary>
        /// 赠菜打单顺序 Int 4
        /// </summary>
        private int _czorder;

        /// <summary>
        /// 赠菜打单顺序 Int 4
        /// </summary>
        public int czorder
        {
            get { return _czorder; }
            set { _czorder = value; }
        }

        /// <summary>
        /// 加单打单顺序 Int 4
        /// </summary>
        private int _jborder;

        /// <summary>
        /// 加单打单顺序 Int 4
        /// </summary>
        public int jborder
        {
            get { return _jborder; }
            set { _jborder = value; }
        }

        /// <summary>
        /// 预打单打单顺序 Int 4
        /// </summary>
        private int _ydorder;

        /// <summary>
        /// 预打单打单顺序 Int 4
        /// </summary>
        public int ydorder
        {
            get { return _ydorder; }
            set { _ydorder = value; }
        }

        /// <summary>
        /// 促菜打单顺序 Int 4
        /// </summary>
        private int _jcorder;

        /// <summary>
        /// 促菜打单顺序 Int 4
        /// </summary>
        public int jcorder
        {
            get { return _jcorder; }
            set { _jcorder = value; }
        }

        /// <summary>
        /// 口味组合打印排序 Int 4
        /// </summary>
        private int _kdorder;

        /// <summary>
        /// 口味组合打印排序 Int 4
        /// </summary>
        public int kdorder
        {
            get { return _kdorder; }
            set { _kdorder = value; }
        }

        /// <summary>
        /// 点菜打单顺序 Int 4
        /// </summary>
        private int _gqorder;

        /// <summary>
        /// 点菜打单顺序 Int 4
        /// </summary>
        public int gqorder
        {
            get { return _gqorder; }
            set { _gqorder = value; }
        }

        /// <summary>
        /// 预打已打单打单顺序 Int 4
        /// </summary>
        private int _yajorder;

        /// <summary>
        /// 预打已打单打单顺序 Int 4
        /// </summary>
        public int yajorder
        {
            get { return _yajorder; }
            set { _yajorder = value; }
        }

        /// <summary>
        /// 补退打单顺序 Int 4
        /// </summary>
        private int _btorder;

        /// <summary>
        /// 补退打单顺序 Int 4
        /// </summary>
        public int btorder
        {
            get { return _btorder; }
            set { _btorder = value; }
        }

        /// <summary>
        /// 打印功能类型 Int 4
        /// </summary>
        private int _printtypeorder = 1;

        /// <summary>
        /// 打印功能类型 Int 4
        /// </summary>
        public int printtypeorder
        {
            // This is the only field with an initializer: a freshly built record reports 1 here
            // while every other int reads 0. Code that creates a record and fills only some fields
            // still gets 1 unless it sets this one, and a deserializer that skips a missing value
            // leaves that 1 in place.
            get { return _printtypeorder; }
            set { _printtypeorder = value; }
        }

        /// <summary>
        /// 再做打单顺序 Int 4
        /// </summary>
        private int _ztorder;

        /// <summary>
        /// 再做打单顺序 Int 4
        /// </summary>
        public int ztorder
        {
            get { return _ztorder; }
            set { _ztorder = value; }
        }

        /// <summary>
        /// 改做打单顺序 Int 4
        /// </summary>
        private int _gzorder;

        /// <summary>
        /// 改做打单顺序 Int 4
        /// </summary>
        public int gzorder
        {
            get { return _gzorder; }
            set { _gzorder = value; }
        }

        /// <summary>
        /// 起呼打单顺序 Int 4
        /// </summary>
        private int _qhorder;

        /// <summary>
        /// 起呼打单顺序 Int 4
        /// </summary>
        public int qhorder
        {
            get { return _qhorder; }
            set { _qhorder = value; }
        }

        /// <summary>
        /// 子账单打印方式 Int 4
        /// </summary>
        private int _zcorder;

        /// <summary>
        /// 子账单打印方式 Int 4
        /// </summary>
        public int zcorder
        {
            // zcorder is the last setting and, like the rest, accepts any int without notifying
            // bound screens when it changes.
            get { return _zcorder; }
            set { _zcorder = value; }
        }
    }
}
