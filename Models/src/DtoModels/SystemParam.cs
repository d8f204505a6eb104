/*
 * Holds runtime system parameters as one notifying object: connection state, store and user
 * records, payment and upload settings, member birthday rules, voice interval and printer paper
 * sizes. Most string settings start from Word resource constants, so a fresh instance holds those
 * defaults until other values are assigned. Properties with backing fields raise change
 * notifications on set. Auto-properties such as IsOnline, IsHostOnline, StoreInfo and the WeChat
 * timeout strings do not, so bindings to them see no update when they change.
 */
using Models.DBModels;
using Models.Resources;

namespace Models.DtoModels
{

    #region 系统参数
    public class SystemParam : NotificationObject
    {

        #region PROPERTY

        /// <summary>
        /// 是否联机
        /// </summary>
        public virtual bool IsOnline { get; set; } = true;
        /// <summary>
        /// 主机服务器是否联机
        /// </summary>
        public virtual bool IsHostOnline { get; set; } = true;


        /// <summary>
        /// 门店信息
        /// </summary>
        public sys_store StoreInfo { get; set; }

        /// <summary>
        /// Null until assigned, as are StoreInfo and the string auto-properties below without
        /// initializers.
        /// </summary>
        public sys_user SysUserModel { get; set; }

        public string LeShuaServerType { get; set; }

        public string WechatPayTimeOutAutoQuery { get; set; }

        public string WechatPayTimeOut { get; set; }

        /// <summary>
        /// spid and sid raise notifications on change, unlike the auto-properties above, and both
        /// are 0 until set.
        /// </summary>
        private int _spid;
        public int spid
        {
            get => _spid;
            set { _spid = value; RaisePropertyChanged(() => spid); }
        }
        private int _sid;
        public int sid
        {
            get => _sid;
            set { _sid = value; RaisePropertyChanged(() => sid); }
        }

        /// <summary>
        /// Stored as a string flag whose default comes from a Word resource constant. It is
        /// virtual, so a subclass may override its getter and setter.
        /// </summary>
        private string _RetLessHundred = Word.ParamRetLessHundred_No;
        public virtual string RetLessHundred
        {
            get => _RetLessHundred;
            set { _RetLessHundred = value; RaisePropertyChanged(() => RetLessHundred); }
        }

        private string _WechatPayTimeOutBYPay = Word.ParamWechatPayTimeOutBYPay_BaiFu;
        public virtual string WechatPayTimeOutBYPay
        {
            get => _WechatPayTimeOutBYPay;
            set { _WechatPayTimeOutBYPay = value; RaisePropertyChanged(() => WechatPayTimeOutBYPay); }
        }

        /// <summary>
        /// 是否上传微信商用餐饮
        /// </summary>
        private string _uploadWXGoodsFlag = Word.ParamuploadWXGoodsFlag_No;
        /// <summary>
        /// Unlike most neighbouring settings, this flag and the other two upload flags are not
        /// virtual, so subclasses cannot override them.
        /// </summary>
        public string uploadWXGoodsFlag
        {
            get => _uploadWXGoodsFlag;
            set { _uploadWXGoodsFlag = value; RaisePropertyChanged(() => uploadWXGoodsFlag); }
        }
        /// <summary>
        /// 是否上传商用口碑餐饮
        /// </summary>
        private string _uploadZFBGoodsFlag = Word.ParamuploadZFBGoodsFlag_No;
        public string uploadZFBGoodsFlag
        {
            get => _uploadZFBGoodsFlag;
            set { _uploadZFBGoodsFlag = value; RaisePropertyChanged(() => uploadZFBGoodsFlag); }
        }
        /// <summary>
        /// 是否上传银联
        /// </summary>
        private string _uploadYLGoodsFlag = Word.ParamuploadYLGoodsFlag_No;
        public string uploadYLGoodsFlag
        {
            get => _uploadYLGoodsFlag;
            set { _uploadYLGoodsFlag = value; RaisePropertyChanged(() => uploadYLGoodsFlag); }
        }
        /// <summary>
        /// Defaults to 400, and as a plain int it accepts any value, including zero or negatives,
        /// because this setter does no checking.
        /// </summary>
        private int _PlayVoiceIntevel = 400;
        public virtual int PlayVoiceIntevel
        {
            get => _PlayVoiceIntevel;
            set { _PlayVoiceIntevel = value; RaisePropertyChanged(() => PlayVoiceIntevel); }
        }

        private string _WechatPayAutoRegisterBill = Word.ParamWechatPayAutoRegisterBill_No;
        public virtual string WechatPayAutoRegisterBill
        {
            get => _WechatPayAutoRegisterBill;
            set { _WechatPayAutoRegisterBill = value; RaisePropertyChanged(() => WechatPayAutoRegisterBill); }
        }

        private string _WechatTicketFlag = Word.ParamWechatTicketFlag_NotPrint;
        public virtual string WechatTicketFlag
        {
            get => _WechatTicketFlag;
            set { _WechatTicketFlag = value; RaisePropertyChanged(() => WechatTicketFlag); }
        }

        /// <summary>
        /// The default is taken from the AppParamConfig resource constant for the by-product
        /// option.
        /// </summary>
        private string _MemberDisByDiscount = Word.AppParamConfig_MemberDisByDiscount_ByProd;
        public virtual string MemberDisByDiscount
        {
            get => _MemberDisByDiscount;
            set { _MemberDisByDiscount = value; RaisePropertyChanged(() => MemberDisByDiscount); }
        }

        /// <summary>
        /// 会员生日 几天内
        /// </summary>
        private string _vipdaytype = Word.ParamvipdaytypeNo;
        /// <summary>
        /// vipdaytype and vipdayset are both strings that default to Word constants, and their
        /// setters store any value without validation.
        /// </summary>
        public virtual string vipdaytype
        {
            get => _vipdaytype;
            set { _vipdaytype = value; RaisePropertyChanged(() => vipdaytype); }
        }

        /// <summary>
        /// 会员生日 几天内
        /// </summary>
        private string _vipdayset = Word.Param_vipdayset7;
        public virtual string vipdayset
        {
            get => _vipdayset;
            set { _vipdayset = value; RaisePropertyChanged(() => vipdayset); }
        }

        /// <summary>
        /// 模版纸张规格 (index: PaperWidthType). Receipt sizes are the codes GetSpecPrinRepList
        /// switches on; label sizes are the ones the template screen names beside each use. The
        /// all-goods ticket's code is named nowhere and stays empty.
        /// </summary>
        public virtual System.Collections.Generic.List<string> RepsPaperList { get; set; } = new System.Collections.Generic.List<string>
        {
            "58", "76", "80", "",
            "20mm*10mm", "25mm*25mm", "30mm*15mm", "40mm*30mm", "50mm*40mm", "15mm*15mm"
        };


        #endregion
    }
    #endregion
}
