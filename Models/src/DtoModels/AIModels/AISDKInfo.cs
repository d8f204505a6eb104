/*
 * Carries the recognition SDK's cdkey and sdkversion strings. It inherits BaseModel, yet neither
 * setter calls RaisePropertyChanged, so a view bound to these values shows only what was set
 * before binding.
 */
namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// AISDK信息
    /// </summary>
    public class AISDKInfo:BaseModel
    {
        private string _cdkey;
        /// <summary>
        /// cdkey
        /// </summary>
        public string cdkey
        {
            get
            {
                return _cdkey;
            }
            set
            {
                _cdkey = value;
            }
        }


        private string _sdkversion;
        /// <summary>
        /// sdk版本
        /// </summary>
        public string sdkversion
        {
            get
            {
                return _sdkversion;
            }
            set
            {
                _sdkversion = value;
            }
        }
    }
}
