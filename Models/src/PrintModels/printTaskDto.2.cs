/*
 * Carries one print job record as plain string properties on top of BaseModel: bill number,
 * operation type, content, task and order numbers, print time and return code.
 */
namespace Models.PrintModels
{
   public class printTaskDto:BaseModel
    {

       /// <summary>
       /// The properties are plain get/set pairs with no change notification or validation, and
       /// every field starts as null.
       /// </summary>
       private string _billno;
       /// <summary>
       /// 单号
       /// </summary>
       public string billno { get { return this._billno; } set { this._billno = value; } }

       private string _opertype;
       /// <summary>
       /// 操作类型
       /// </summary>
       public string opertype { get { return this._opertype; } set { this._opertype = value; } }

       private string _jobcontent;
       /// <summary>
       /// 内容
       /// </summary>
       public string jobcontent { get { return this._jobcontent; } set { this._jobcontent = value; } }

       private string _pono;
       /// <summary>
       /// 任务编号
       /// </summary>
       public string pono { get { return this._pono; } set { this._pono = value; } }

       private string _jobno;
       /// <summary>
       /// 订单号
       /// </summary>
       public string jobno { get { return this._jobno; } set { this._jobno = value; } }

       /// <summary>
       /// The print time is a string rather than a date type, so nothing here parses or checks its
       /// format.
       /// </summary>
       private string _printtime;
       /// <summary>
       /// 打印时间
       /// </summary>
       public string printtime { get { return this._printtime; } set { this._printtime = value; } }

       private string _retcode;
       /// <summary>
       /// 返回码
       /// </summary>
       public string retcode { get { return this._retcode; } set { this._retcode = value; } }
    }
}
