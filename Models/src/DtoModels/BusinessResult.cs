/*
 * Carries the outcome of an operation back to the caller as a success flag, a message and optional
 * payloads: one or two objects, an object array or an integer return value. Each constructor fills
 * only its own subset of fields. The rest keep their defaults: false, an empty Message, a null
 * payload and an iRetValue of -1. Marked Serializable so the whole result can be serialized as one
 * object.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 返回消息
    /// </summary>
    [Serializable]
    public class BusinessResult
    {
        #region /**************类属性******************/
        public bool Success;
        public string Message = "";
        public Object Data;
        /// <summary>
        /// 备用对象,当返回对象较多时备用
        /// </summary>
        public Object Data2;
        public object[] ArrayData;
        /// <summary>
        /// Stays -1 unless one of the two int-taking constructors sets it.
        /// </summary>
        public int iRetValue = -1;
        #endregion
        #region /**************构造函数******************/

        public BusinessResult()
        {
        }


        public BusinessResult(bool success, string message, Object data)
        {
            Success = success;
            Message = message;
            Data = data;
        }
        public BusinessResult(bool success, string message, Object data, Object data2)
        {
            Success = success;
            Message = message;
            Data = data;
            Data2 = data2;
        }
        /// <summary>
        /// C# overload rules send a single object argument to the Data overload, a single int to
        /// iRetValue and two objects to Data/Data2, so this form is chosen only for three or more
        /// trailing values or for one object[]; only ArrayData is filled.
        /// </summary>
        public BusinessResult(bool success, string message, params object[] array)
        {
            Success = success;
            Message = message;
            ArrayData = array;
        }

        public BusinessResult(bool success, string message) 
        {
            Success = success;
            Message = message;

        }
        public BusinessResult(bool success, string message, int iretvalue)
        {
            Success = success;
            Message = message;
            iRetValue = iretvalue;
            
        }
        public BusinessResult(bool success, string message, int iretvalue, Object data)
        {
            Success = success;
            Message = message;
            iRetValue = iretvalue;
            Data = data;
        }
        #endregion

    }
}
