/*
 * Holds the AI assistant's settings as bindable properties. Each one is virtual, and its setter
 * stores the value and raises PropertyChanged with a name produced by Cryptography.Decode. By
 * default Platform, StudyModeFlag and AIShowOperTips are 1, CDKey is an empty string and OpenFlag
 * is a decoded string. AllParamDto groups this with the system, cash register, table, ordering and
 * scan parameter objects in one container.
 */
using Models;
using System;

namespace Models.SetModels
{
    /// <summary>
    /// AI POS参数
    /// </summary>
    [Serializable]
    public class AIPosParamDto : NotificationObject
    {
        /// <summary>
        /// Decoded once per instance when the object is constructed.
        /// </summary>
        string openFlag_field = Cryptography.Decode("1FEA22448F697881562A73FABA3F1FF5");
        /// <summary>
        /// 启动AI,总开关
        /// </summary>
        public virtual string OpenFlag
        {
            get
            {
                return this.openFlag_field;

            }
            set
            {
                // Notifies on every assignment, including one that repeats the current value.
                this.openFlag_field = value;

                this.RaisePropertyChanged(Cryptography.Decode("6A2B2A57C64E9F46508253D8A24EB895"));
            }
        }

        private int platform_field = 1;
        /// <summary>
        /// 平台类型1:餐饮POS 2:超市POS
        /// </summary>
        public virtual int Platform
        {
            get
            {
                return this.platform_field;

            }
            set
            {
                this.platform_field = value;

                this.RaisePropertyChanged(Cryptography.Decode("9D6C56BAC67F19FF50F89505675E7A96"));
            }
        }


        /// <summary>
        /// Starts as an empty string rather than null, so a new instance returns null here only
        /// after null is assigned.
        /// </summary>
        private string cdKey_field = "";
        /// <summary>
        /// 激活码
        /// </summary>
        public virtual string CDKey
        {
            get
            {
                return this.cdKey_field;
            }
            set
            {
                this.cdKey_field = value;

                this.RaisePropertyChanged(Cryptography.Decode("981E363E4A5525CE2B9647B1EEB74469"));
            }
        }


        private int studyModeFlag_field = 1;
        /// <summary>
        /// 学习/实时模式
        /// </summary>
        public virtual int StudyModeFlag
        {
            get
            {
                return this.studyModeFlag_field;
            }
            set
            {
                this.studyModeFlag_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("F784B750A9163E31FAEC226E2096F413"));
            }
        }



        /// <summary>
        /// Defaults to 0, as does AILogFlag, while the other int switches default to 1.
        /// </summary>
        private int autoUpLoadStudyData_field;
        /// <summary>
        /// 协议设置-自动上传学习数据
        /// </summary>
        public virtual int AutoUpLoadStudyData
        {
            get
            {
                return this.autoUpLoadStudyData_field;
            }
            set
            {
                this.autoUpLoadStudyData_field = value;

                this.RaisePropertyChanged(Cryptography.Decode("FA2E8EC7B494B4CC77DDCFB29DBDEA7C"));
            }
        }

        private int aiLogFlag_field;
        /// <summary>
        /// 启用AI日志
        /// </summary>
        public virtual int AILogFlag
        {
            get
            {
                return this.aiLogFlag_field;
            }
            set
            {
                this.aiLogFlag_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("677FD66390E26E40071DDAF7FA5AAC19"));
            }
        }

        private int aiShowOperTips_field = 1;
        /// <summary>
        /// AI是否显示图标及语音提示
        /// </summary>
        public virtual int AIShowOperTips
        {
            get
            {
                return this.aiShowOperTips_field;
            }
            set
            {
                this.aiShowOperTips_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("70FCC59B33EAC56A9BD42837930AF1A6"));
            }
        }
    }

    /// <summary>
    /// Plain container with auto-properties and no change notification; every member is null until
    /// it is assigned. Unlike AIPosParamDto, it carries no Serializable attribute, and scanParamDto
    /// holds the ScanParamDto whose members are plain auto-properties.
    /// </summary>
    public class AllParamDto
    {
        public SyetemParamDto systemParam { get; set; }
        public CashRegisterParamDto cashRegisterParam { get; set; }
        public TableParamDto tableParam { get; set; }
        public OrderDishesParamDto orderDishesParam { get; set; }
        public AIPosParamDto aiPosParam { get; set; }
        public ScanParamDto scanParamDto { get; set; }
    }
}
