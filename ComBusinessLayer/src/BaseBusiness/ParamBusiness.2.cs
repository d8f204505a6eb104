/*
 * Reads and writes terminal settings kept as code/value rows in t_bi_parameter, plus the cash-box
 * display, secondary-screen and shortcut-key tables. A single parameter is fetched by code and
 * falls back to an unsaved default model when no row exists. A whole group is loaded by type and
 * copied onto a settings object whose property names equal the row codes. Saves run the other way:
 * callers hand in lists of rows, and each save method builds one parameter set per row for a
 * shared statement, skipping a fixed set of codes. Rows are scoped by CommBusiness's current SID
 * and SPID, and the cash-box and secondary-screen records are inserted when their id is 0 and
 * updated otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IMemDataBusiness;
using ComBusinessLayer.MemDataBusiness;
using Dapper;
using Models;
using Models.DBModels;
using SeviceLayer.DbService;
using Models.Attributes;
using Models.SetModels;
using SeviceLayer;
using Models.Constants;
using Models.WHModels;
using Models.DtoModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields, so every method works straight against DbHelper.DbContext and
    /// CommBusiness's current SID/SPID and keeps no state between calls.
    /// </summary>
    public class ParamBusiness : IParamBusiness
    {
        /// <summary>
        /// 根据编码取得单个系统参数
        /// </summary>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public t_bi_parameter GetParameter(int sid, string code, string defaultvalue = "")
        {
            // Looks up by sid and code only, so two rows with the same code but different spid or
            // type compete in the Single lookup.
            var model = DbHelper
                .DbContext.From<t_bi_parameter>()
                .Where(x => x.sid == sid && x.code == code)
                .Single();
            // When the lookup yields null, a default model is built but not saved, so the caller
            // always gets a usable object whose value is defaultvalue.
            if (model == null)
            {
                // The fallback takes SID and SPID from CommBusiness rather than from the sid
                // argument, so a later UpdateParameter on it targets the current terminal.
                model = new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue);
            }
            return model;
        }

        /// <summary>
        /// 根据编码、类型取得单个系统参数
        /// </summary>
        /// <param name="code">编码</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public t_bi_parameter GetParameterByType(int sid, string code, string type, string defaultvalue = "")
        {
            // Same lookup as GetParameter with type added to the filter, which separates rows that
            // share a code across parameter groups, such as system and print.
            var model = DbHelper
                .DbContext.From<t_bi_parameter>()
                .Where(x => x.sid == sid && x.code == code && x.type == type)
                .Single();
            if (model == null)
            {
                // The fallback also carries the requested type, so it lands in the right group if
                // it is later saved through UpdateSetParameter.
                model = new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, type);
            }
            return model;
        }

        /// <summary>
        /// Resolved by argument types: (int, int, string) picks this overload, while (int, string)
        /// picks the sid-only one; here the fallback keeps the passed spid and sid.
        /// </summary>
        public t_bi_parameter GetParameter(int spid, int sid, string code, string defaultvalue = "")
        {
            var model = DbHelper
                .DbContext.From<t_bi_parameter>()
                .Where(x => x.spid == spid && x.sid == sid && x.code == code)
                .Single();
            if (model == null)
            {
                model = new t_bi_parameter(sid, spid, code, defaultvalue);
            }
            return model;
        }

        /// <summary>
        /// 更新系统参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public void UpdateParameter(t_bi_parameter model)
        {
            // A null model is ignored rather than raising an error.
            if (model == null)
                return;
            // Matches on sid, spid and code but not type, so every row with that code for the
            // terminal receives the value. It is update-only: a missing row is not created, and
            // the affected count is not checked.
            var strsql = "update t_bi_parameter set value=?value,update_time=?update_time,oper_id=?oper_id,oper_name=?oper_name where sid=?sid and spid=?spid and code=?code ";
            SQLiteParameter[] parameter = new SQLiteParameter[] {  
                new SQLiteParameter("?sid", model.sid), 
                new SQLiteParameter("?spid", model.spid),
                new SQLiteParameter("?code", model.code),
                new SQLiteParameter("?value", model.value),
                new SQLiteParameter("?create_time", model.createtime),
                new SQLiteParameter("?update_time", model.updatetime),
                new SQLiteParameter("?oper_id", model.operid), 
                new SQLiteParameter("?oper_name",model.opername),
                new SQLiteParameter("?type",model.type)
            };

            DbHelper.DbContext.Execute(strsql, parameter);
        }

        /// <summary>
        /// 更新系统参数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public void UpdateParameter(List<t_bi_parameter> list)
        {
            // Null and empty lists both return at once.
            if (list == null || list.Count <= 0)
                return;
            try
            {
                string sql = "update t_bi_parameter set value=?value,update_time=?update_time,oper_id=?oper_id,oper_name=?oper_name where sid=?sid and spid=?spid and code=?code";

                List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
                foreach (t_bi_parameter item in list)
                {
                    // These two codes are never written back here; they are also skipped on load
                    // and in UpdateSetParameter.
                    if (item.code == "SysPulsePulseTestResult" || item.code == "SysPulseWorkState")
                        continue;
                    var para = new SQLiteParameter[] {  
                        new SQLiteParameter("?sid", item.sid), 
                        new SQLiteParameter("?spid", item.spid),
                        new SQLiteParameter("?code", item.code),
                        new SQLiteParameter("?value", item.value),
                        new SQLiteParameter("?create_time", item.createtime),
                        new SQLiteParameter("?update_time", item.updatetime),
                        new SQLiteParameter("?oper_id", item.operid), 
                        new SQLiteParameter("?oper_name",item.opername),
                        new SQLiteParameter("?type",item.type),
                        new SQLiteParameter("?bak_type",item.baktype)
                    };
                    paraList.Add(para);
                }
                // All collected parameter sets go to one Execute call with the same statement.
                DbHelper.DbContext.Execute(sql, paraList);
            }
            catch (Exception e)
            {
                // Failures are only logged, so the caller cannot tell whether any row was saved.
                Log4NetService.NotesToFile("更新系统参数：" + e.Message);
            }
        }

        /// <summary>
        /// 更新打印参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public void UpdatePrnParameter(List<t_bi_parameter> list)
        {
            // The list must not be null, because it is dereferenced without a check; an empty list
            // writes nothing.
            if (list.Count <= 0)
                return;
            // Unlike the system update, this statement also requires the row's type to match.
            var sql = "update t_bi_parameter set value=?value,update_time=?update_time,oper_id=?oper_id,oper_name=?oper_name where sid=?sid and spid=?spid and code=?code and type=?Param_Type ";
            List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
            foreach (t_bi_parameter item in list)
            {
                var para = new SQLiteParameter[] {  
                    new SQLiteParameter("?sid", item.sid), 
                    new SQLiteParameter("?spid", item.spid),
                    new SQLiteParameter("?code", item.code),
                    new SQLiteParameter("?value", item.value),
                    new SQLiteParameter("?create_time", item.createtime),
                    new SQLiteParameter("?update_time", item.updatetime),
                    new SQLiteParameter("?oper_id", item.operid), 
                    new SQLiteParameter("?oper_name",item.opername),
                    new SQLiteParameter("?Param_Type",Constants.SYS_PRNPARAM)};
                paraList.Add(para);
            }
            DbHelper.DbContext.Execute(sql, paraList);
        }

        /// <summary>
        /// 加载系统参数
        /// </summary>
        /// <param name="Param">参数类SyetemParamDto</param>
        public void LoadParameter(SyetemParamDto Param)
        {
            //查询系统参数SysParameterr的参数
            string sql = string.Format("select * from t_bi_parameter where sid={0} and type='{1}'", CommBusiness.SID, Constants.SYS_PARAMETER);
            // Rows come from the current SID's system-parameter group; the type is a constant, so
            // the formatted SQL holds no caller input.
            try
            {
                List<t_bi_parameter> paramList = DbHelper.DbContext.Query<t_bi_parameter>(sql).ToList();
                // An empty result leaves every property of Param at its existing value.
                if (paramList == null || paramList.Count <= 0)
                    return;
                foreach (var item in paramList)
                {
                    // Each row's code must equal a property name on SyetemParamDto exactly; rows
                    // without a matching property are ignored.
                    var pi = Param.GetType().GetProperty(item.code);
                    // These three codes are never loaded from storage, so their properties keep
                    // whatever value Param already had.
                    if (item.code == "SysPulsePulseTestResult")
                        continue;
                    if (item.code == "SysPulseWorkState")
                        continue;
                    if (item.code == "CoinAllowIn")
                        continue;
                    if (pi != null)
                    {
                        try
                        {
                            // A value is converted to the property's type, using the underlying
                            // type for nullables. Example: value "5" on an int? property yields
                            // int 5 through Convert.ChangeType.
                            if (item.value != null && !string.IsNullOrWhiteSpace(item.value))
                            {
                                pi.SetValue(Param, Convert.ChangeType(item.value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType));
                            }
                            else if (item.value == "")
                            {
                                pi.SetValue(Param, Convert.ChangeType(item.value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType));
                            }
                        }
                        catch (Exception e)
                        {
                            // One bad row does not stop the loop; the other properties still load.
                            Log4NetService.NotesToFile("加载系统参数：" + e.Message);
                            continue;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Catches query failures; Param may then be partly filled.
                Log4NetService.NotesToFile("加载系统参数：" + e.Message);
            }
        }

        /// <summary>
        /// 获取折扣规则参数
        /// </summary>
        /// <returns></returns>
        public List<t_bi_parameter> GetDiscountParameterList(bool wholeDiscount = true)
        {
            string discountType = "";
            // Three rules are required in both branches, so the result holds at least three
            // entries.
            int length = 3;
            if (wholeDiscount)
            {
                discountType = "WholeDiscount";///全场次折扣规则
                length = 3;
            }
            else
            {
                discountType = "Discount";///单场折扣规则
                length = 3;
            }
            // The length filter uses the prefix's length plus one, so the LIKE and length pair selects
            // only rows whose code is discountType followed by one character. The values come from CommBusiness and
            // fixed strings, not from callers.
            string Strsql = string.Format("select * from t_bi_parameter where spid={0} and sid={1} and code like '{2}%' and length(code)={3};",
                CommBusiness.GetSPID(),
                CommBusiness.GetSID(),
                discountType,
                discountType.Length + 1);
            List<t_bi_parameter> paramList = new List<t_bi_parameter>();
            paramList = DbHelper.ExecuteList<t_bi_parameter>(Strsql);
            if (paramList == null)
                paramList = new List<t_bi_parameter>();
            // Missing rules are padded with defaults that are not saved. Each default is 90 minus
            // 10 per step: with one row found, i runs 2..3 and adds "<prefix>2"=80 and
            // "<prefix>3"=70; with none found, it adds 1=90, 2=80 and 3=70. More than three rows
            // are returned as they are.
            if (paramList.Count() < length)
            {
                int value = 90;
                for (int i = paramList.Count() + 1; i <= length; i++)
                {
                    string strCode = discountType + i.ToString();
                    string strValue = (value - (i - 1) * 10).ToString();
                    // Padded rows are typed as system parameters, so saving them through
                    // UpdateSetParameter places them in the system group.
                    paramList.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), strCode, strValue, Constants.SYS_PARAMETER));
                }
            }
            return paramList;
        }

        /// <summary>
        /// 保存系统参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdateSetParameter(List<t_bi_parameter> list)
        {
            // The list must be non-null; an empty list writes nothing.
            if (list.Count <= 0)
                return;
            // REPLACE INTO inserts the row, and when it conflicts with a unique constraint on the
            // table, SQLite deletes the old row first. This is how new codes get created, unlike
            // the update-only methods above.
            var sql = "replace into t_bi_parameter(sid,spid,code,value,create_time,update_time,oper_id,oper_name,type) values(?sid,?spid,?code,?value,?create_time,?update_time,?oper_id,?oper_name,?type)";
            List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
            foreach (t_bi_parameter item in list)
            {
                //启动自动连接打印机参数由打印设置界面单独控制,连接超时时间是作为参数由程序内部控制,不需要设置
                if (item.code == "ISPrintStart"
                    || item.code == "SysPulsePulseTestResult"
                    || item.code == "SysPulseWorkState"
                    || item.code == "BillGunNumberStateJson"
                    || item.code == "BillGunPriceQueue"
                    || item.code == "LocalBuildNumber")
                    continue;
                // The sid always comes from CommBusiness.GetSID(), not from item.sid, while spid
                // is taken from the item.
                var para = new SQLiteParameter[] {  
                    new SQLiteParameter("?sid", CommBusiness.GetSID()), 
                    new SQLiteParameter("?spid", item.spid),
                    new SQLiteParameter("?code", item.code),
                    new SQLiteParameter("?value", item.value),
                    new SQLiteParameter("?create_time", item.createtime),
                    new SQLiteParameter("?update_time", item.updatetime),
                    new SQLiteParameter("?oper_id", item.operid), 
                    new SQLiteParameter("?oper_name",item.opername),
                    new SQLiteParameter("?type", item.type)
                    };
                paraList.Add(para);
            }
            // No try/catch here, so a database error reaches the caller.
            DbHelper.DbContext.Execute(sql, paraList);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="parm"></param>
        /// <param name="parmtype"></param>
        public void LoadParameter(object parm, string parmtype)
        {
            // Single quotes in parmtype are doubled so the value stays one SQL literal; a null
            // parmtype becomes '' and matches only rows with an empty type.
            var sql = string.Format("select * from t_bi_parameter where sid={0} and type='{1}'", CommBusiness.SID, (parmtype ?? "").Replace("'", "''"));
            // DbHelper.ExecuteParamModel runs the query and fills the given object from the rows.
            DbHelper.ExecuteParamModel(sql, parm);
        }

        /// <summary>
        /// 获取外设裸机共用数据库显示款箱查询接口 
        /// </summary>
        /// <returns></returns>
        public t_bi_displaycashboxDto GetDisplayCashBox()
        {
            // At most one cash-box display record is expected per SID/SPID pair.
            var model = DbHelper.DbContext
                                 .From<t_bi_displaycashbox>()
                                 .Where(x => x.sid == CommBusiness.SID && x.spid == CommBusiness.SPID)
                                 .Single();
            if (model != null)
                return DtoMapper.Convert<t_bi_displaycashbox, t_bi_displaycashboxDto>(model);
            // With no stored record, a fresh DTO is returned, so callers never receive null from
            // this method.
            return new t_bi_displaycashboxDto();
        }

        /// <summary>
        /// 更新外设裸机共用数据库显示款箱 
        /// </summary>
        /// <param name="displaycashbox"></param>
        public void UpdateDisplayCashBox(t_bi_displaycashboxDto displaycashbox)
        {
            var model = DtoMapper.Convert<t_bi_displaycashboxDto, t_bi_displaycashbox>(displaycashbox);
            // An id of 0 marks a record that is not yet stored. It is inserted with the current
            // SID/SPID stamped on it; any other id updates the existing record with the ids the
            // DTO already carries.
            if (displaycashbox.id == 0)
            {
                model.sid = CommBusiness.SID;
                model.spid = CommBusiness.SPID;
                //插入
                DbHelper.DbContext.From<t_bi_displaycashbox>().Insert(model);
            }
            else
            {
                //更新
                DbHelper.DbContext.From<t_bi_displaycashbox>().Update(model);
            }
        }

        /// <summary>
        /// 加载快捷键参数
        /// </summary>
        /// <param name="parm"></param>
        /// <param name="parmtype"></param>
        public void LoadShortcutKeyParameter(object parm, string parmtype)
        {
            // Same quote doubling as the parameter loader, applied to the shortcut-key type;
            // DbHelper.ExecuteShortcutkeyParamModel fills parm from the matching rows.
            var sql = string.Format("select * from t_bi_shortcutkey where sid={0} and shortcutkeytype='{1}'", CommBusiness.SID, (parmtype ?? "").Replace("'", "''"));
            DbHelper.ExecuteShortcutkeyParamModel(sql, parm);
        }

        /// <summary>
        /// 更新快捷键参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdateShortcutkeyParameter(List<t_bi_shortcutkey> list)
        {
            // Null and empty lists both return at once.
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // A row is matched when either its code or its name equals the item's, within the
                // same sid, spid and shortcut type. The backticks quote the column names, and
                // create_time is rewritten along with update_time.
                string sql = "update t_bi_shortcutkey set value=?value,`key`=?key,`create_time`=?create_time,`update_time`=?update_time,modifierskeyshow=?modifierskeyshow,oper_id=?oper_id,oper_name=?oper_name where sid=?sid and spid=?spid and shortcutkeytype=?shortcutkeytype and (code=?code or name=?name)";

                List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
                foreach (t_bi_shortcutkey item in list)
                {
                    var para = new SQLiteParameter[] {  
                        new SQLiteParameter("?id", item.id), 
                        new SQLiteParameter("?sid", item.sid), 
                        new SQLiteParameter("?spid", item.spid),
                        new SQLiteParameter("?name", item.name),
                        new SQLiteParameter("?value", item.value),
                        new SQLiteParameter("?key", item.key),                        
                        new SQLiteParameter("?shortcutkeytype", item.shortcutkeytype),
                        new SQLiteParameter("?modifierskeyshow", item.modifierskeyshow),
                        new SQLiteParameter("?create_time", item.createtime),
                        new SQLiteParameter("?update_time", item.updatetime),
                        new SQLiteParameter("?oper_id", item.operid), 
                        new SQLiteParameter("?oper_name",item.opername),
                        new SQLiteParameter("?code",item.code)
                    };
                    paraList.Add(para);
                }

                DbHelper.DbContext.Execute(sql, paraList);
            }
            catch (Exception e)
            {
                // Failures are only logged and swallowed, like the system parameter batch update.
                Log4NetService.NotesToFile("更新快捷键参数：" + e.Message);
            }
        }

        /// <summary>
        /// 查询快捷键参数
        /// </summary>
        /// <returns></returns>
        public List<t_bi_shortcutkey> GetShortcutkeyList(string type)
        {
            // Filters by shortcut type only, with no sid or spid condition, so rows of every
            // terminal stored in the table are returned.
            return DbHelper.DbContext
                                 .From<t_bi_shortcutkey>()
                                 .Where(x => x.shortcutkeytype == type)
                                 .Select().ToList();
        }

        /// <summary>
        /// 获取副屏参数
        /// </summary>
        /// <returns></returns>
        public t_bi_secondaryscreen_parameterDto GetSecondaryscreenParameter()
        {
            // Unlike GetDisplayCashBox, there is no fallback for a missing record: whatever
            // DtoMapper.Convert yields for the lookup result is returned.
            var model = DbHelper.DbContext
                                 .From<t_bi_secondaryscreen_parameter>()
                                 .Where(x => x.sid == CommBusiness.SID && x.spid == CommBusiness.SPID)
                                 .Single();
            return DtoMapper.Convert<t_bi_secondaryscreen_parameter, t_bi_secondaryscreen_parameterDto>(model);
        }

        /// <summary>
        /// 更新副屏参数
        /// </summary>
        /// <returns></returns>
        public bool UpdateSecondaryscreenParameter(t_bi_secondaryscreen_parameterDto secondaryscreenParameter)
        {
            var model = DtoMapper.Convert<t_bi_secondaryscreen_parameterDto, t_bi_secondaryscreen_parameter>(secondaryscreenParameter);
            // An id of 0 means insert; sid and spid are not stamped here, so the DTO must already
            // carry them. Returns true only when at least one row was affected.
            if (secondaryscreenParameter.id == 0)
            {
                //插入
                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Insert(model) > 0;
            }
            else
            {
                //更新
                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Update(model) > 0;
            }
        }

        /// <summary>
        /// 设置快捷键参数
        /// </summary>
        /// <param name="SaveParaList"></param>
        /// <param name="CurrPrnParamProperties"></param>
        /// <param name="param"></param>
        /// <param name="type"></param>
        public void SetShortcutkeyParam(List<t_bi_shortcutkey> SaveParaList, System.Reflection.PropertyInfo[] CurrPrnParamProperties, Object param, string type)
        {
            //遍历参数类的属性
            foreach (var pi in CurrPrnParamProperties)
            {
                string strCode = pi.Name;
                string strValue = "";
                Object value = pi.GetValue(param, null);
                // Every property with a non-null value must carry NameAttribute, because its Name
                // becomes model.name.
                NameAttribute at = pi.GetCustomAttributes(typeof(NameAttribute), false).FirstOrDefault() as NameAttribute;
                // Properties whose value is null produce no row, so their stored shortcuts stay
                // untouched.
                if (value != null)
                {
                    strValue = value.ToString();
                    t_bi_shortcutkey model = new t_bi_shortcutkey();
                    model.sid = CommBusiness.GetSID();
                    model.spid = CommBusiness.GetSPID();
                    model.name = at.Name;
                    model.code = strCode;
                    // A value like "Ctrl+F5" splits into modifierskeyshow "Ctrl" and key "F5";
                    // only the first two pieces are used. A value with no '+' becomes the key
                    // alone, with no modifier set.
                    if (strValue.Contains("+"))
                    {
                        string[] tmpArray = strValue.Split('+');
                        model.key = tmpArray[1];
                        model.modifierskeyshow = tmpArray[0];
                    }
                    else
                    {
                        model.key = strValue;
                    }

                    // The type tags every row with the group passed in, which the update statement
                    // requires to match.
                    model.shortcutkeytype = type;
                    SaveParaList.Add(model);
                }
            }
        }

        /// <summary>
        /// 获取数据库中是否存在快捷键配置参数
        /// </summary>
        /// <returns></returns>
        public int GetShortcutkeyCount()
        {
            // Counts the current SID's shortcut rows; 0 means no shortcut configuration has been
            // stored yet.
            return DbHelper.DbContext
                                 .From<t_bi_shortcutkey>()
                                 .Where(x => x.sid == CommBusiness.SID)
                                 .Count();
        }

    }
}
