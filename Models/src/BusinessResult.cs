/*
 * Carries the outcome of a business operation. Each constructor fills a different subset of
 * fields, and any field it leaves alone keeps its initializer: Success is false, iRetValue is -1,
 * Message is empty, and the three data fields are null. The overload is chosen by the static
 * argument type. So new BusinessResult(true, "ok", 5) sets iRetValue to 5 rather than Data, a
 * string[] argument lands in ArrayData, and a bare null third argument also picks the array
 * overload.
 */
namespace Models
{
    using System;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json;

    /// <summary>
    /// 业务逻辑返回类
    /// </summary>
    [Serializable]
    public class BusinessResult
    {
        /// <summary>
        /// 是否成功 
        /// </summary>
        public bool Success;
        /// <summary>
        /// 返回值(数值)
        /// </summary>
        public int iRetValue = -1;
        /// <summary>
        /// 消息
        /// </summary>
        public string Message = "";
        /// <summary>
        /// 返回数据
        /// </summary>
        public object Data;
        /// <summary>
        /// 返回数据2
        /// </summary>
        public object Data2;
        /// <summary>
        /// 返回数据(数组)
        /// </summary>
        public object[] ArrayData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BusinessResult()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        /// <param name="data">返回值</param>
        public BusinessResult(bool success, string message, object data)
        {
            Success = success;
            // A null message replaces the empty-string default with null.
            Message = message;
            Data = data;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        /// <param name="data">返回值</param>
        /// <param name="data2">返回值2</param>
        public BusinessResult(bool success, string message, object data, object data2)
        {
            Success = success;
            Message = message;
            Data = data;
            Data2 = data2;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        /// <param name="array">返回数组</param>
        public BusinessResult(bool success , string message , object[] array)
        {
            // Only ArrayData is set here, and Data and Data2 stay null, so readers must check the
            // field that matches the overload used.
            Success = success;
            Message = message;
            ArrayData = array;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        public BusinessResult(bool success , string message )
        {
            // Only success and message are set here, so iRetValue keeps -1 and all data fields
            // stay null.
            Success = success;
            Message = message;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        /// <param name="iretvalue">返回值</param>
        public BusinessResult(bool success, string message, int iretvalue)
        {
            // Every constructor without an iretvalue parameter leaves -1 in place, so a reader
            // cannot tell an unset value from an explicit -1.
            Success = success;
            Message = message;
            this.iRetValue = iretvalue;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="success">是否成功</param>
        /// <param name="message">返回消息</param>
        /// <param name="iretvalue">返回值</param>
        /// <param name="data">返回值</param>
        public BusinessResult(bool success, string message, int iretvalue , object data)
        {
            Success = success;
            Message = message;
            // This is the only overload that sets both the numeric value and Data.
            this.iRetValue = iretvalue;
            Data = data;
        }

    }
    
}
