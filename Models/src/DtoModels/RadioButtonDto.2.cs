namespace Models.DtoModels
{
    /// <summary>
    /// 单选按钮组DTO
    /// </summary>
    public class RadioButtonDto : BaseModel
    {     /// <summary>
          /// 显示内容
          /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 作用内容
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 选中
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 组
        /// </summary>
        public string GroupName { get; set; }
    }
}
