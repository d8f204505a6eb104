/*
 * Stores one configurable button: its label, position, linked function, type codes, store and
 * tenant, and a command name. Unlike the notifying models, its setters only store values, so a
 * bound view does not refresh when they change.
 */
using Newtonsoft.Json.Linq;
using Model.Attributes;
using Models;

namespace Models.DBModels
{
    public class t_bi_button_sort : BaseModel
	{
		private string _name;
		private int _sort;
		/// <summary>
		/// The linked function is an int, and it sits alongside the string commandname. The two are
		/// stored independently, and nothing here checks that they agree.
		/// </summary>
		private int _code;
		/// <summary>
		/// type and buttontype are separate ints with the same description. Both are plain stored
		/// values.
		/// </summary>
		private int _type;
		private int _buttontype;
		private int _sid;
		private int _spid;
		private string _commandname;
		/// <summary>
		/// 按钮名称
		/// </summary>
		public string name
		{
			get { return _name; }
			set { this._name = value; }
		}

		/// <summary>
		/// 排序号
		/// </summary>
		public int sort
		{
			get { return _sort; }
			set { this._sort = value; }
		}

		/// <summary>
		/// 关联功能
		/// </summary>
		public int code
		{
			get { return _code; }
			set { this._code = value; }
		}

		/// <summary>
		/// 按钮类型
		/// </summary>
		public int type
		{
			get { return _type; }
			set { this._type = value; }
		}

		/// <summary>
		/// 按钮类型
		/// </summary>
		public int buttontype
		{
			get { return _buttontype; }
			set { this._buttontype = value; }
		}

		/// <summary>
		/// 所属门店
		/// </summary>
		public int sid
		{
			get { return _sid; }
			set { this._sid = value; }
		}

		/// <summary>
		/// 租户
		/// </summary>
		public int spid
		{
			get { return _spid; }
			set { this._spid = value; }
		}

		/// <summary>
		/// 命令
		/// </summary>
		public string commandname
		{
			get { return _commandname; }
			set { this._commandname = value; }
		}

	}

}
