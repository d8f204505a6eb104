using Models.DtoModels;

namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// SDK信息返回类
    /// </summary>
    public class AISDKInfo : BaseModel
    {
        /// <summary>
        /// cdkey
        /// </summary>
        private string _cdkey;
        /// <summary>
        /// cdkey
        /// </summary>
        public string cdkey
        {
            get { return _cdkey; }
            set { _cdkey = value; }
        }
        /// <summary>
        /// SDK版本号
        /// </summary>
        private string _sdkversion;
        /// <summary>
        /// SDK版本号
        /// </summary>
        public string sdkversion
        {
            get { return _sdkversion; }
            set { _sdkversion = value; }
        }

    }
}
