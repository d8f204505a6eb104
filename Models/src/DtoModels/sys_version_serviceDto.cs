/*
 * Holds one serializable record of the server service's version: a numeric version, a status flag
 * where 1 marks the version in effect and 0 a past one, a description, and creation and update
 * times. It has no behavior, so all values are whatever the filler assigns.
 */
using System;
using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    /// 2018-03-28 10:11:11
    /// 获取服务端服务的版本号
    /// </summary>
    [Serializable]
    public class sys_version_serviceDto
    {
        public int spid { get; set; }
        public int sid { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public int verid { get; set; }
        /// <summary>
        /// 状态：0：历史版本；1：有效中
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 版本说明
        /// </summary>
        public string veridname { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateitme { get; set; }
    }
}
