/*
 * Carries the outcome of a business call back to the caller: a success flag, a message, up to
 * three payload slots and an integer return value. Each constructor fills only the fields its
 * parameters name. The rest keep their defaults: Message stays empty, iRetValue stays -1 and the
 * payloads stay null.
 */
namespace Models.ClientModels
{
    public class BusunessResult
    {
        /// <summary>
        /// 0失败 1成功
        /// </summary>
        public bool Success;
        /// <summary>
        /// 第一个数据
        /// </summary>
        public object Data;
        /// <summary>
        /// 第二个数据
        /// </summary>
        public object Data2;
        public object[] ArrayData;
        /// <summary>
        /// 返回结果
        /// </summary>
        public string Message = "";
        /// <summary>
        /// 业务返回值 只有成功的前提下才有效
        /// </summary>
        public int iRetValue = -1;

        public BusunessResult() { }

        public BusunessResult(bool success, string message, object data)
        {
            this.Success = success;
            this.Message = message;
            this.Data = data;
        }

        public BusunessResult(bool success, string message, object data, object data2)
        {
            this.Success = success;
            this.Message = message;
            this.Data = data;
            this.Data2 = data2;
        }

        /// <summary>
        /// A null third argument, or any reference-type array such as string[], binds to this
        /// overload instead of the object one, so the value lands in ArrayData, not Data.
        /// </summary>
        public BusunessResult(bool success, string message, object[] array)
        {
            this.Success = success;
            this.Message = message;
            this.ArrayData = array;
        }
        public BusunessResult(bool success, string message)
        {
            this.Success = success;
            this.Message = message;
        }
        /// <summary>
        /// An int third argument picks this overload over the object one: new BusunessResult(true,
        /// "ok", 5) sets iRetValue to 5 and leaves Data null.
        /// </summary>
        public BusunessResult(bool success, string message, int iretvalue)
        {
            this.Success = success;
            this.Message = message;
            this.iRetValue = iretvalue;
        }
        public BusunessResult(bool success, string message, int iretvalue, object data)
        {
            this.Success = success;
            this.Message = message;
            this.iRetValue = iretvalue;
            this.Data = data;
        }
    }
}
