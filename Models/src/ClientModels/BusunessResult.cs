/*
 * A general return value for business operations: a success flag, a message, an integer code, and
 * up to two data objects or an array. Callers fill it through whichever constructor matches what
 * they have to return.
 */
namespace Models.ClientModels
{
    public class BusunessResult
    {
        public bool Success;
        public string Message = "";
        /// <summary>
        /// iRetValue starts at -1, so only the two constructors that take iretvalue change it.
        /// Message starts empty but becomes null when a constructor is passed null, and fields a
        /// constructor skips keep their defaults.
        /// </summary>
        public int iRetValue = -1;

        public object Data;
        public object Data2;
        public object[] ArrayData;

        public BusunessResult() { }
        public BusunessResult(bool success, string message, object data)
        {
            Success = success;
            Message = message;
            Data = data;
        }
        public BusunessResult(bool success, string message, object data, object data2)
        {
            Success = success;
            Message = message;
            Data = data;
            Data2 = data2;
        }
        public BusunessResult(bool success, string message, object[] array)
        {
            Success = success;
            Message = message;
            ArrayData = array;
        }
        public BusunessResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }
        public BusunessResult(bool success, string message,int iretvalue)
        {
            Success = success;
            Message = message;
            iRetValue = iretvalue;
        }
        public BusunessResult(bool success, string message, int iretvalue, object data)
        {
            Success = success;
            Message = message;
            iRetValue = iretvalue;
            Data = data;
        }
    }
}
