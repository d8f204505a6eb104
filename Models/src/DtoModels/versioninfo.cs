namespace Models.DtoModels
{
  using System;

    /// <summary>
    /// 版本信息描述Dto
    /// </summary>
    [Serializable]
  public class versioninfo
  {
        /// <summary>
        /// 版本编号，整数，每发一个版本加1
        /// </summary>
    public int vcode;
    /// <summary>
    /// 版本名，用作人看,APP显示最新版的时候的显示名
    /// </summary>
        public string vname;
    /// <summary>
    /// 升级备注
    /// </summary>
        public string remark;
        /// <summary>
        /// 下载地址
        /// </summary>
        public string downaddress;
        /// <summary>
        ///  更新地址
        /// </summary>
        public string updateaddress;
		
		 /// <summary>
        /// 标识是否强制用户更新
        /// </summary>
        public int forceupdate;
		
		/// <summary>
        /// 版本更新信息
        /// </summary>
        public string updateinfo;
		
		/// <summary>
        /// 文件真实名称
        /// </summary>
        public string cname;
		
		/// <summary>
        /// 文件大小 单位（M）
        /// </summary>
        public string size;

  }
}
