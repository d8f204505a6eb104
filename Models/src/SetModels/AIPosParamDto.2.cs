namespace Models.SetModels
{
    [System.Serializable]
    public class AIPosParamDto : NotificationObject
    {
        // posaistate
        /// <summary>
        /// AI是否开启
        /// </summary>
        private string _OpenFlag = "0";
        public virtual string OpenFlag
        {
            get { return _OpenFlag; }
            set
            {
                _OpenFlag = value;
                this.RaisePropertyChanged("OpenFlag");
            }
        }

        //posaispeech
        /// <summary>
        /// 使用语音平台：0百度1腾讯
        /// </summary>
        private int _Platform = 1;
        public virtual int Platform
        {
            get { return _Platform; }
            set { _Platform = value; this.RaisePropertyChanged("Platform"); }
        }

        /// <summary>
        /// 百度CDKey
        /// </summary>
        private string _CDKey = "";
        public virtual string CDKey
        {
            get { return _CDKey; }
            set { _CDKey = value; this.RaisePropertyChanged("CDKey"); }
        }

        //posaiconfig
        /// <summary>
        /// 学习模式是否开启：0关1开
        /// </summary>
        private int _StudyModeFlag = 1;
        public virtual int StudyModeFlag
        {
            get { return _StudyModeFlag; }
            set { _StudyModeFlag = value; this.RaisePropertyChanged("StudyModeFlag"); }
        }

        /// <summary>
        /// 是否自动上传学习数据
        /// </summary>
        private int _AutoUpLoadStudyData = 0;
        public virtual int AutoUpLoadStudyData
        {
            get { return _AutoUpLoadStudyData; }
            set { _AutoUpLoadStudyData = value; this.RaisePropertyChanged("AutoUpLoadStudyData"); }
        }

        /// <summary>
        /// 百度是否留痕：0否1是
        /// </summary>
        private int _AILogFlag = 0;
        public virtual int AILogFlag
        {
            get { return _AILogFlag; }
            set { _AILogFlag = value; this.RaisePropertyChanged("AILogFlag"); }
        }

        /// <summary>
        /// AI是否弹出小提示：0否1弹出
        /// </summary>
        private int _AIShowOperTips = 1;
        public virtual int AIShowOperTips
        {
            get { return _AIShowOperTips; }
            set { _AIShowOperTips = value; this.RaisePropertyChanged("AIShowOperTips"); }
        }
    }
}
