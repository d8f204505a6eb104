/*
 * Carries the text values filled into a receipt: the payment list and scan code, the payment and
 * print times, the print, sale and operator names, the store address and phone, ten custom footer
 * lines, payment notes, the authorizing unit and a footer icon. All members are strings with plain
 * backing fields, so every value is held as already-formatted text and defaults to null. The class
 * is marked Serializable, so its private fields take part in runtime serialization under their
 * field names.
 */
using System;
using Newtonsoft.Json;
using Models;
namespace Models.DtoModels
{
    /// <summary>
    /// 小票打印值数据保存实体对象类。
    /// </summary>
    [Serializable]
    public class t_print_valuefourDto:BaseModel
    {
        /// <summary>
        /// 支付列表 获取或设置 cashname字段。
        /// </summary>		
        private string _cashname;

        /// <summary>
        /// 支付列表 获取或设置 cashname字段。
        /// </summary>		
        public string cashname {
            // cashname holds the payment list as a single string; if several payments apply, the
            // code that sets this value decides how they are joined and laid out.
            get{ return this._cashname;}
            set{this._cashname = value;}
        }
        /// <summary>
        /// 支付宝/微信支付码 获取或设置 payscan字段。
        /// </summary>		
        private string _payscan;

        /// <summary>
        /// 支付宝/微信支付码 获取或设置 payscan字段。
        /// </summary>		
        public string payscan {
            // payscan is kept as the raw code text, with no check on its length or format.
            get{ return this._payscan;}
            set{this._payscan = value;}
        }
        /// <summary>
        /// 支付时间 获取或设置 paytime字段。
        /// </summary>		
        private string _paytime;

        /// <summary>
        /// 支付时间 获取或设置 paytime字段。
        /// </summary>		
        public string paytime {
            // paytime is a string here, unlike the DateTime? print time on the task header, so
            // this class does no date parsing or culture formatting.
            get{ return this._paytime;}
            set{this._paytime = value;}
        }
        /// <summary>
        /// 打印员姓名 获取或设置 printname字段。
        /// </summary>		
        private string _printname;

        /// <summary>
        /// 打印员姓名 获取或设置 printname字段。
        /// </summary>		
        public string printname {
            get{ return this._printname;}
            set{this._printname = value;}
        }
        /// <summary>
        /// 打印时间 获取或设置 printtime字段。
        /// </summary>		
        private string _printtime;

        /// <summary>
        /// 打印时间 获取或设置 printtime字段。
        /// </summary>		
        public string printtime {
            // printtime has the same name as the header's printtime but holds text, not a nullable
            // DateTime, so copying a value between the two needs an explicit conversion.
            get{ return this._printtime;}
            set{this._printtime = value;}
        }
        /// <summary>
        /// 收银员姓名 获取或设置 salename字段。
        /// </summary>		
        private string _salename;

        /// <summary>
        /// 收银员姓名 获取或设置 salename字段。
        /// </summary>		
        public string salename {
            // salename, opername and printname are three separate fields; nothing here copies one
            // into another when one of them is blank.
            get{ return this._salename;}
            set{this._salename = value;}
        }
        /// <summary>
        /// 操作员姓名 获取或设置 opername字段。
        /// </summary>		
        private string _opername;

        /// <summary>
        /// 操作员姓名 获取或设置 opername字段。
        /// </summary>		
        public string opername {
            get{ return this._opername;}
            set{this._opername = value;}
        }
        /// <summary>
        /// 门店地址 获取或设置 storeaddress字段。
        /// </summary>		
        private string _storeaddress;

        /// <summary>
        /// 门店地址 获取或设置 storeaddress字段。
        /// </summary>		
        public string storeaddress {
            // Because the class is Serializable, renaming a private field such as _storeaddress
            // changes the serialized member name, and data written under the old name can no
            // longer be read into it.
            get{ return this._storeaddress;}
            set{this._storeaddress = value;}
        }
        /// <summary>
        /// 门店电话 获取或设置 storemobile字段。
        /// </summary>		
        private string _storemobile;

        /// <summary>
        /// 门店电话 获取或设置 storemobile字段。
        /// </summary>		
        public string storemobile {
            // storemobile is free text, so any mix of digits, spaces or dashes is kept as given.
            get{ return this._storemobile;}
            set{this._storemobile = value;}
        }
        /// <summary>
        /// 自定义页脚1 获取或设置 zdyt字段。
        /// </summary>		
        private string _zdyt;

        /// <summary>
        /// 自定义页脚1 获取或设置 zdyt字段。
        /// </summary>		
        public string zdyt {
            // zdyt through zdyt9 are ten fixed properties rather than a list. zdyt is labelled
            // footer 1, so each later name is one lower than its label: zdyt1 is footer 2 and
            // zdyt9 is footer 10.
            get{ return this._zdyt;}
            set{this._zdyt = value;}
        }
        /// <summary>
        /// 自定义页脚2 获取或设置 zdyt1字段。
        /// </summary>		
        private string _zdyt1;

        /// <summary>
        /// 自定义页脚2 获取或设置 zdyt1字段。
        /// </summary>		
        public string zdyt1 {
            get{ return this._zdyt1;}
            set{this._zdyt1 = value;}
        }
        /// <summary>
        /// 自定义页脚3 获取或设置 zdyt2字段。
        /// </summary>		
        private string _zdyt2;

        /// <summary>
        /// 自定义页脚3 获取或设置 zdyt2字段。
        /// </summary>		
        public string zdyt2 {
            get{ return this._zdyt2;}
            set{this._zdyt2 = value;}
        }
        /// <summary>
        /// 自定义页脚4 获取或设置 zdyt3字段。
        /// </summary>		
        private string _zdyt3;

        /// <summary>
        /// 自定义页脚4 获取或设置 zdyt3字段。
        /// </summary>		
        public string zdyt3 {
            get{ return this._zdyt3;}
            set{this._zdyt3 = value;}
        }
        /// <summary>
        /// 自定义页脚5 获取或设置 zdyt4字段。
        /// </summary>		
        private string _zdyt4;

        /// <summary>
        /// 自定义页脚5 获取或设置 zdyt4字段。
        /// </summary>		
        public string zdyt4 {
            // A footer line that was never set stays null, and null and an empty string are
            // distinct values here, so any code that skips blank footers has to test for both.
            get{ return this._zdyt4;}
            set{this._zdyt4 = value;}
        }
        /// <summary>
        /// 自定义页脚6 获取或设置 zdyt5字段。
        /// </summary>		
        private string _zdyt5;

        /// <summary>
        /// 自定义页脚6 获取或设置 zdyt5字段。
        /// </summary>		
        public string zdyt5 {
            get{ return this._zdyt5;}
            set{this._zdyt5 = value;}
        }
        /// <summary>
        /// 自定义页脚7 获取或设置 zdyt6字段。
        /// </summary>		
        private string _zdyt6;

        /// <summary>
        /// 自定义页脚7 获取或设置 zdyt6字段。
        /// </summary>		
        public string zdyt6 {
            get{ return this._zdyt6;}
            set{this._zdyt6 = value;}
        }
        /// <summary>
        /// 自定义页脚8 获取或设置 zdyt7字段。
        /// </summary>		
        private string _zdyt7;

        /// <summary>
        /// 自定义页脚8 获取或设置 zdyt7字段。
        /// </summary>		
        public string zdyt7 {
            get{ return this._zdyt7;}
            set{this._zdyt7 = value;}
        }
        /// <summary>
        /// 自定义页脚9 获取或设置 zdyt8字段。
        /// </summary>		
        private string _zdyt8;

        /// <summary>
        /// 自定义页脚9 获取或设置 zdyt8字段。
        /// </summary>		
        public string zdyt8 {
            get{ return this._zdyt8;}
            set{this._zdyt8 = value;}
        }
        /// <summary>
        /// 自定义页脚10 获取或设置 zdyt9字段。
        /// </summary>		
        private string _zdyt9;

        /// <summary>
        /// 自定义页脚10 获取或设置 zdyt9字段。
        /// </summary>		
        public string zdyt9 {
            // There is no index-based access to the footers, so an eleventh footer would need a
            // new field and a new property.
            get{ return this._zdyt9;}
            set{this._zdyt9 = value;}
        }
        /// <summary>
        /// 支付信息说明 获取或设置 payinfo字段。
        /// </summary>		
        private string _payinfo;

        /// <summary>
        /// 支付信息说明 获取或设置 payinfo字段。
        /// </summary>		
        public string payinfo {
            // payinfo is separate from cashname and payscan; none of the three is derived from the
            // others.
            get{ return this._payinfo;}
            set{this._payinfo = value;}
        }
        /// <summary>
        /// 授权单位 获取或设置 authname字段。
        /// </summary>		
        private string _authname;

        /// <summary>
        /// 授权单位 获取或设置 authname字段。
        /// </summary>		
        public string authname {
            // authname is stored as given and is never filled in from the store fields.
            get{ return this._authname;}
            set{this._authname = value;}
        }
        /// <summary>
        /// 页脚图标 获取或设置 footlogo字段。
        /// </summary>		
        private string _footlogo;

        /// <summary>
        /// 页脚图标 获取或设置 footlogo字段。
        /// </summary>		
        public string footlogo {
            // footlogo is a string; this class does not load or check any image.
            get{ return this._footlogo;}
            set{this._footlogo = value;}
        }		
    }
}
