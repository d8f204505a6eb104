/*
 * Issues serial numbers that restart for each type and day: GetSN trims the date to midnight,
 * reads the newest active counter row for the current store ids, type and day, adds one, and has
 * SaveSN insert the result as a new row rather than update the old one; the elapsed time is
 * logged.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Data.SQLite;
using System.Diagnostics;

namespace ComBusinessLayer.BaseBusiness {
	public class GenSNBusiness : IGenSNBusiness {
		/// <summary>
		///获取 调用时的可用状态 最新的单据SN
		/// </summary>
		public int GetSN(string gettype, DateTime? getsndate = null) {
			Stopwatch watch = new Stopwatch();
			watch.Start();
			if (!getsndate.HasValue) {
				getsndate = DateTime.Now;
			}

			DateTime dtSNDate = getsndate.Value;
			// Drops the time of day so every call on the same date hits one counter; 14:35 and
			// 09:00 on one day both become 00:00.
			dtSNDate = new DateTime(dtSNDate.Year, dtSNDate.Month, dtSNDate.Day, 0, 0, 0);
			// Doubles single quotes so the type stays inside the quoted literal of the composed
			// query.
			string safeType = (gettype ?? string.Empty).Replace("'", "''");
			t_gen_snDto gendto = DbHelper.ExecuteObject<t_gen_snDto>(" select * from t_gen_sn where status=1 and spid={0} and sid={1} and sndate='{2}' and type='{3}'  ORDER BY sndate desc,id desc LIMIT 1 ".FormatStr(CommBusiness.GetSPID(), CommBusiness.GetSID(), dtSNDate.ToString("yyyy-MM-dd"), safeType));
			// With no row yet for that day and type, the counter starts at 0, so the first number
			// issued is 1.
			if (gendto == null) {
				gendto = new t_gen_snDto() { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), sndate = dtSNDate, type = gettype, value = 0, status = 1 };
			}
			gendto.value = gendto.value + 1;
			// Every issued number becomes its own row; the query's "id desc" ordering then picks
			// it next time.
			SaveSN(gendto);
			watch.Stop();
			Log4NetService.NotesToFile("GetSN 执行时间:{0}".FormatStr(watch.ElapsedMilliseconds));
			return gendto.value;
		}


		/// <summary>
		/// 保存对象
		/// </summary>
		void SaveSN(t_gen_snDto model) {
			if (model == null) { return; }
			string sql = @"insert into t_gen_sn (sid,spid,sndate,value,type,status) values (@sid,@spid,@sndate,@value,@type,@status)";
			SQLiteParameter[] parameterAdd = new SQLiteParameter[] { 
			 new SQLiteParameter("sid", model.sid),
			 new SQLiteParameter("spid", model.spid),
			 new SQLiteParameter("sndate", model.sndate.ToString("yyyy-MM-dd")),
			 new SQLiteParameter("value", model.value),
			 new SQLiteParameter("type", model.type),
			 new SQLiteParameter("status", model.status)
			};
			DbHelper.ExecuteSql(sql, parameterAdd);
		}

	}
}
