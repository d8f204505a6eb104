/*
 * Reads and writes stored settings in the SQLite tables t_bi_parameter, t_bi_shortcutkey,
 * t_bi_displaycashbox and t_bi_secondaryscreen_parameter, scoped by the store ids CommBusiness
 * supplies. Parameter rows are keyed by sid, spid and code. LoadParameter copies the rows of one
 * type onto same-named properties of a settings object by reflection, and the update methods write
 * values back with parameterized UPDATE statements, some skipping listed codes. Shortcut keys go
 * round a similar loop: SetShortcutkeyParam turns an object's properties into rows,
 * UpdateShortcutkeyParameter saves them, and LoadShortcutKeyParameter reads them back. The
 * parameter writers only update existing rows, and several lookups build in-memory defaults when
 * no row is found without inserting them.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models;
using Models.Attributes;
using Models.DBModels;
using Models.DtoModels;
using Models.SetModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using static Models.BaseModel;
using static Models.Pcb1000Printer;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 参数设置相关
    /// </summary>
    public class ParamBusiness : IParamBusiness
    {
        #region IParamBusiness imp

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public t_bi_parameter GetParameter(int sid, string code, string defaultvalue = "")
        {
            // Single yields null when no row matches sid and code, which the next check relies on.
            t_bi_parameter model = DbHelper.DbContext.From<t_bi_parameter>()
                                .Where(x => x.sid == sid && x.code == code).Single();
            if (model == null)
            {
                // The fallback takes its ids from CommBusiness.GetSID and GetSPID, not from the
                // sid argument, and passes an empty type; it is returned unsaved, so
                // UpdateParameter on it changes nothing until a matching row exists.
                model = new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, "");
            }
            return model;
        }
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public t_bi_parameter GetParameter(int spid, int sid, string code, string defaultvalue = "")
        {
            // Unlike the overload above, the match also needs spid, and the fallback reuses the
            // caller's sid and spid.
            t_bi_parameter model = DbHelper.DbContext.From<t_bi_parameter>()
                                .Where(x => x.spid == spid && x.sid == sid && x.code == code).Single();
            if (model == null)
            {
                model = new t_bi_parameter(sid, spid, code, defaultvalue, "");
            }
            return model;
        }
        /// <summary>
        /// 更新参数
        /// </summary>
        /// <param name="model"></param>
        public void UpdateParameter(t_bi_parameter model)
        {
            // A null model is ignored rather than raising an error.
            if (model == null)
            {
                return;
            }
            // Rows are matched on sid and code only, so every row sharing that pair is
            // overwritten, across all spid values, and its spid is set to the model's.
            string delsql = @"update t_bi_parameter set sid=@sid,spid=@spid,code=@code,value=@value,createtime=@createtime,updatetime=@updatetime,operid=@operid,opername=@opername,type=@type where sid=@sid and code=@code";
            SQLiteParameter[] parameterDelete = new SQLiteParameter[]
            {
                new SQLiteParameter("@sid",model.sid),
                new SQLiteParameter("@spid",model.spid),
                new SQLiteParameter("@code",model.code),
                new SQLiteParameter("@value",model.value),
                new SQLiteParameter("@createtime",model.createtime),
                new SQLiteParameter("@updatetime",model.updatetime),
                new SQLiteParameter("@operid",model.operid),
                new SQLiteParameter("@opername",model.opername),
                new SQLiteParameter("@type",model.type)
            };
            // UPDATE changes existing rows only; when none matches, no row is added.
            DbHelper.DbContext.Execute(delsql, parameterDelete);
        }
        /// <summary>
        /// 更新假脱机参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdateParameter(List<t_bi_parameter> list)
        {
            // A null or empty list returns early, before any SQL is built.
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Only value is written; the row must match sid, spid and code together.
                string delsql = @"update t_bi_parameter set  value=@value  where sid=@sid and spid=@spid and code=@code";
                List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
                foreach (t_bi_parameter rv in list)
                {
                    // Rows for PARAM_PageSize and PARAM_PageDisplaySize are left out of the batch,
                    // so their stored values stay as they are.
                    if (rv.code != Constants.PARAM_PageSize && rv.code != Constants.PARAM_PageDisplaySize)
                    {
                        SQLiteParameter[] parameterDelete = new SQLiteParameter[]
                         {
                    new SQLiteParameter("@sid",rv.sid),
                    new SQLiteParameter("@spid",rv.spid),
                    new SQLiteParameter("@code",rv.code),
                    new SQLiteParameter("@value",rv.value),
                    new SQLiteParameter("@createtime",rv.createtime),
                    new SQLiteParameter("@updatetime",rv.updatetime),
                    new SQLiteParameter("@operid",rv.operid),
                    new SQLiteParameter("@opername",rv.opername),
                    new SQLiteParameter("@type",rv.type),new SQLiteParameter("@baktype",rv.baktype)
                          };
                        // One parameter array is collected per row, and the whole batch is then
                        // handed to a single Execute call.
                        paraList.Add(parameterDelete);
                    }
                }
                DbHelper.DbContext.Execute(delsql, paraList);
            }
            catch (Exception ex)
            {
                // Any failure while building or running the batch is logged with its message and
                // not rethrown, so callers cannot tell a failed save from a good one.
                Log4NetService.NotesToFile("更新假脱机参数" + ex.Message);
            }
        }
        /// <summary>
        /// 保存默认链表打印参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdatePrnParameter(List<t_bi_parameter> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            // The type condition limits the update to print-parameter rows, so a row with the same
            // sid and code but another type is untouched.
            string delsql = @"update t_bi_parameter set sid=@sid,spid=@spid,code=@code,value=@value,createtime=@createtime,updatetime=@updatetime,operid=@operid,opername=@opername where type=@type and sid=@sid and code=@code";
            List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
            foreach (t_bi_parameter rv in list)
            {
                SQLiteParameter[] parameterDelete = new SQLiteParameter[]
                {
                    new SQLiteParameter("@sid",rv.sid),
                    new SQLiteParameter("@spid",rv.spid),
                    new SQLiteParameter("@code",rv.code),
                    new SQLiteParameter("@value",rv.value),
                    new SQLiteParameter("@createtime",rv.createtime),
                    new SQLiteParameter("@updatetime",rv.updatetime),
                    new SQLiteParameter("@operid",rv.operid),
                    new SQLiteParameter("@opername",rv.opername),
                     new SQLiteParameter("@type",Constants.SYS_PRNPARAM)
                };
                paraList.Add(parameterDelete);
            }
            DbHelper.DbContext.Execute(delsql, paraList);
        }

        /// <summary>
        /// 加载系统参数
        /// </summary>
        /// <param name="Param"></param>
        public void LoadParameter(SyetemParamDto Param)
        {
            // Only rows of type SYS_PARAMETER for the current CommBusiness.SID are loaded; the
            // values are formatted straight into the SQL text.
            string sql = string.Format(@"select * from t_bi_parameter where sid = {0}
                                        and type = '{1}'", CommBusiness.SID, Constants.SYS_PARAMETER);
            try
            {
                List<t_bi_parameter> list = DbHelper.DbContext.Query<t_bi_parameter>(sql).ToList();
                // With no rows the target object keeps all its current property values.
                if (list == null || list.Count <= 0)
                {
                    return;
                }
                foreach (t_bi_parameter param in list)
                {
                    // The row code is looked up as a property name on the settings object, so a
                    // code with no matching property yields null and is skipped.
                    PropertyInfo p = Param.GetType().GetProperty(param.code);
                    // The role parameter, store start number and user name codes are never copied
                    // onto the object by this method, even when rows for them exist.
                    if (param.code != Constants.PARAM_ROLEPARAM && param.code != Constants.PARAM_STORESTARTNO
                        && param.code != Constants.PARAM_USERNAME && p != null)
                    {
                        try
                        {
                            // The condition combines a null check with a blank check; a value of
                            // only spaces fails both branches, so the property keeps its old
                            // value.
                            if (param.value != null && !String.IsNullOrWhiteSpace(param.value))//处理空
                            {
                                // Nullable property types convert to their underlying type first,
                                // so a stored "5" bound for an int? property becomes int 5 before
                                // being set.
                                p.SetValue(Param, Convert.ChangeType(param.value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                            }
                            else if (param.value == "")//修复VIP标志位无法赋值问题
                            {
                                p.SetValue(Param, Convert.ChangeType(param.value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad value is logged and the loop goes on, so one unconvertible row
                            // does not stop the other properties loading.
                            Log4NetService.NotesToFile("系统参数加载错误：" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures of the query itself are logged here, leaving the object partly or
                // wholly unchanged.
                Log4NetService.NotesToFile("系统参数加载错误：" + e.Message);
            }

        }

        /// <summary>
        /// 获取整单打折扣参数列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_parameter> GetDiscountParameterList(bool wholeDiscount = true)
        {
            string strWhere = "";
            // Both branches set count to 3, so three priority levels are expected for whole-order
            // and single-item discounts alike.
            int count = 3;
            if (wholeDiscount)
            {
                strWhere = Constants.PARAM_WHOLEDISCOUNTPRIORITYLEVEL;
                count = 3;

            }
            else
            {
                strWhere = Constants.PARAM_SINGLEDISCOUNTPRIORITYLEVEL;
                count = 3;
            }
            // substr(code,1,len)='prefix' selects every row whose code starts with the prefix, for
            // the current spid and sid; the prefix is placed into the SQL text as a literal.
            string sql = string.Format(@"select * from t_bi_parameter where 
                                           spid={0} and sid={1}  and substr(code,1,{3})='{2}' ;", CommBusiness.GetSPID(), CommBusiness.GetSID(), strWhere, strWhere.Length);


            List<t_bi_parameter> ts = new List<t_bi_parameter>();
            ts = DbHelper.ExecuteList<t_bi_parameter>(sql);
            // A null result from ExecuteList is turned into an empty list, so the padding below
            // always has a list to fill.
            if (ts == null)
            {
                ts = new List<t_bi_parameter>();
            }
            // Missing levels are made up in memory and not saved to the database.
            if (ts.Count() < count)
            {

                int defultvalue = 90;
                // Numbering continues from the number of rows found, plus one, regardless of which
                // suffixes those rows carry.
                for (int i = (ts.Count() + 1); i <= count; i++)
                {
                    string code = strWhere + i.ToString();
                    // The value drops by 10 per level: level 1 gives 90, level 2 gives 80, level 3
                    // gives 70. With one stored row, the list gains prefix+"2" with 80 and
                    // prefix+"3" with 70.
                    string value = (defultvalue - (i - 1) * 10).ToString();

                    ts.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, value, Constants.SYS_PARAMETER));
                }
            }
            return ts;

        }

        /// <summary>
        /// 加载对象参数
        /// </summary>
        /// <param name="parm"></param>
        public void LoadParameter(object parm, string parmtype)
        {
            // The type is quoted with single quotes doubled, so a value like a'b stays inside the
            // SQL literal; DbHelper.ExecuteParamModel fills parm from the rows of that type for
            // the current SID.
            DbHelper.ExecuteParamModel(string.Format(@"select * from t_bi_parameter where sid = {0}
                                        and type = '{1}'", CommBusiness.SID, (parmtype ?? "").Replace("'", "''")), parm);

        }

        /// <summary>
        /// 批量更新参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdateSetParameter(List<t_bi_parameter> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            // Rows are matched on sid and code, with sid taken from the session below rather than
            // from each row.
            string delsql = @"update t_bi_parameter set sid=@sid,spid=@spid,code=@code,value=@value,createtime=@createtime,updatetime=@updatetime,operid=@operid,opername=@opername,type=@type where sid=@sid and code = @code";
            List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
            foreach (t_bi_parameter rv in list)
            {
                // Seven codes, from the assistant flag to the pay-type money-off rule, are left
                // out of this batch save, so their stored values are kept.
                if (rv.code != Constants.PARAM_EnableAssistant && rv.code != Constants.PARAM_XkItemCode && rv.code != Constants.PARAM_AddItemRule
                    && rv.code != Constants.PARAM_XkItemCodeDDACC && rv.code != Constants.PARAM_MemberStoredValue
                    && rv.code != Constants.PARAM_ReverseValue && rv.code != Constants.PARAM_PayTypeMoneyOff)
                {
                    SQLiteParameter[] parameterDelete = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@sid",CommBusiness.GetSID()),
                        new SQLiteParameter("@spid",rv.spid),
                        new SQLiteParameter("@code",rv.code),
                        new SQLiteParameter("@value",rv.value),
                        new SQLiteParameter("@createtime",rv.createtime),
                        new SQLiteParameter("@updatetime",rv.updatetime),
                        new SQLiteParameter("@operid",rv.operid),
                        new SQLiteParameter("@opername",rv.opername),
                        new SQLiteParameter("@type",rv.type)
                    };
                    paraList.Add(parameterDelete);
                }
            }

            DbHelper.DbContext.Execute(delsql, paraList);
        }

        /// <summary>
        /// 获取副屏参数
        /// </summary>
        /// <returns></returns>
        public t_bi_displaycashboxDto GetDisplayCashBox()
        {
            // Single gives null when the current SID and SPID have no row.
            t_bi_displaycashbox model = DbHelper.DbContext.From<t_bi_displaycashbox>()
                                .Where(x => x.sid == CommBusiness.SID && x.spid == CommBusiness.SPID).Single();
            if (model != null)
            {
                return DtoMapper.Convert<t_bi_displaycashbox, t_bi_displaycashboxDto>(model);
            }
            else
            {
                // A new empty DTO stands in for a missing row; its id is left at its default,
                // which UpdateDisplayCashBox uses to pick insert.
                return new t_bi_displaycashboxDto();
            }
        }

        /// <summary>
        /// 更新副屏参数
        /// </summary>
        /// <param name="displaycashbox"></param>
        public void UpdateDisplayCashBox(t_bi_displaycashboxDto displaycashbox)
        {
            t_bi_displaycashbox model = DtoMapper.Convert<t_bi_displaycashboxDto, t_bi_displaycashbox>(displaycashbox);
            // An id of 0 marks a record not yet stored: it gets the session sid and spid and is
            // inserted. Any other id updates the existing row, keeping the DTO's own sid and spid.
            if (displaycashbox.id == 0)
            {
                model.sid = CommBusiness.SID;
                model.spid = CommBusiness.SPID;
                DbHelper.DbContext.From<t_bi_displaycashbox>().Insert(model);
            }
            else
            {
                DbHelper.DbContext.From<t_bi_displaycashbox>().Update(model);
            }
        }

        #region 快捷键参数
        /// <summary>
        /// 加载快捷键对象参数
        /// </summary>
        /// <param name="parm"></param>
        public void LoadShortcutKeyParameter(object parm, string parmtype)
        {
            // Single quotes in the type are doubled before being placed in the SQL literal;
            // DbHelper.ExecuteShortcutkeyParamModel fills parm from the matching rows of the
            // current SID.
            DbHelper.ExecuteShortcutkeyParamModel(@"select * from t_bi_shortcutkey where sid = " + CommBusiness.SID + "" +
                                                              " and shortcutkeytype = '" + (parmtype ?? "").Replace("'", "''") + "'", parm);
        }

        /// <summary>
        /// 批量更新快捷键参数
        /// </summary>
        /// <param name="list"></param>
        public void UpdateShortcutkeyParameter(List<t_bi_shortcutkey> list)
        {
            // A null or empty list returns at once.
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Rows are matched on sid, code and shortcutkeytype together, so the same code can
                // hold separate keys under different shortcut types.
                string delsql = @"update t_bi_shortcutkey set sid=@sid,spid=@spid,name=@name,value=@value,key=@key,
                                   shortcutkeytype=@shortcutkeytype,modifierskeyshow=@modifierskeyshow,createtime=@createtime,
                                   updatetime=@updatetime,operid=@operid,opername=@opername,code=@code
                                   where sid=@sid and code=@code and shortcutkeytype=@shortcutkeytype";
                List<SQLiteParameter[]> paraList = new List<SQLiteParameter[]>();
                foreach (t_bi_shortcutkey rv in list)
                {
                    // An @id parameter is also bound, though the statement has no @id placeholder.
                    SQLiteParameter[] parameterDelete = new SQLiteParameter[]
                    {
                    new SQLiteParameter("@id",rv.id),
                    new SQLiteParameter("@sid",rv.sid),
                    new SQLiteParameter("@spid",rv.spid),
                    new SQLiteParameter("@name",rv.name),
                    new SQLiteParameter("@value",rv.value),
                    new SQLiteParameter("@key",rv.key),
                    new SQLiteParameter("@shortcutkeytype",rv.shortcutkeytype),
                    new SQLiteParameter("@modifierskeyshow",rv.modifierskeyshow),
                    new SQLiteParameter("@createtime",rv.createtime),
                    new SQLiteParameter("@updatetime",rv.updatetime),
                    new SQLiteParameter("@operid",rv.operid),
                    new SQLiteParameter("@opername",rv.opername),
                    new SQLiteParameter("@code",rv.code),
                    };
                    paraList.Add(parameterDelete);
                }
                // All rows go to one Execute call; errors are logged in the catch below and not
                // rethrown.
                DbHelper.DbContext.Execute(delsql, paraList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新快捷键参数" + ex.Message);
            }
        }

        /// <summary>
        /// 获取快捷键列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<t_bi_shortcutkey> GetShortcutkeyList(string type)
        {
            // The filter uses only shortcutkeytype, so rows of every sid are returned.
            return DbHelper.DbContext.From<t_bi_shortcutkey>()
                            .Where(x => x.shortcutkeytype == type).Select().ToList();
        }

        #endregion

        #region 副屏参数

        /// <summary>
        /// 获取副屏参数设置
        /// </summary>
        /// <returns></returns>
        public t_bi_secondaryscreen_parameterDto GetSecondaryscreenParameter()
        {
            // The single row for the current SID and SPID is mapped straight to its DTO, with no
            // empty-DTO fallback like GetDisplayCashBox.
            return DtoMapper.Convert<t_bi_secondaryscreen_parameter, t_bi_secondaryscreen_parameterDto>(DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>()
                                .Where(x => x.sid == CommBusiness.SID && x.spid == CommBusiness.SPID).Single());
        }

        /// <summary>
        /// 保存副屏参数设置
        /// </summary>
        /// <param name="secondaryscreenParameter"></param>
        /// <returns></returns>
        public bool UpdateSecondaryscreenParameter(t_bi_secondaryscreen_parameterDto secondaryscreenParameter)
        {
            t_bi_secondaryscreen_parameter model = DtoMapper.Convert<t_bi_secondaryscreen_parameterDto, t_bi_secondaryscreen_parameter>(secondaryscreenParameter);
            // An id of 0 inserts, any other updates; the result is true only when the database
            // reports at least one affected row. The DTO's own sid and spid are kept.
            if (secondaryscreenParameter.id == 0)
            {

                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Insert(model) > 0;
            }
            else
            {
                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Update(model) > 0;
            }
        }
        #endregion
        #region 快捷键

        /// <summary>
        /// 设置快捷键参数
        /// </summary>
        /// <param name="SaveParaList"></param>
        /// <param name="CurrPrnParamProperties"></param>
        /// <param name="param"></param>
        /// <param name="type"></param>
        public void SetShortcutkeyParam(List<t_bi_shortcutkey> SaveParaList, PropertyInfo[] CurrPrnParamProperties, object param, string type)
        {
            // Each property of the settings object becomes one shortcut-key row appended to
            // SaveParaList; nothing is written to the database here.
            foreach (PropertyInfo item in CurrPrnParamProperties)
            {

                var itemname = item.Name;
                string itemvalue = "";

                object currvalue = item.GetValue(param, null);
                // Each property with a non-null value is expected to carry NameAttribute, whose
                // Name becomes the row's display name.
                var namettribute = item.GetCustomAttributes(typeof(NameAttribute), false).FirstOrDefault() as NameAttribute;
                // Properties whose value is null add no row.
                if (currvalue != null)
                {
                    itemvalue = currvalue.ToString();
                    t_bi_shortcutkey shortcutkey = new t_bi_shortcutkey();
                    shortcutkey.sid = CommBusiness.GetSID();
                    shortcutkey.spid = CommBusiness.GetSPID();
                    shortcutkey.name = namettribute.Name;
                    shortcutkey.code = itemname;
                    // A value like "Ctrl+S" is split at '+' into modifierskeyshow "Ctrl" and key
                    // "S"; only the first two pieces are used.
                    if (itemvalue.Contains("+"))
                    {
                        var splitstr = itemvalue.Split('+');

                        shortcutkey.key = splitstr[1];
                        shortcutkey.modifierskeyshow = splitstr[0];
                    }
                    else
                    {
                        // A value with no '+' is stored whole as the key, and modifierskeyshow is
                        // left unset.
                        shortcutkey.key = itemvalue;
                    }
                    // The type passed in is stamped on every row, matching the shortcutkeytype
                    // condition UpdateShortcutkeyParameter uses when saving.
                    shortcutkey.shortcutkeytype = type;
                    SaveParaList.Add(shortcutkey);
                }
            }
        }

        /// <summary>
        /// 获取快捷键数量
        /// </summary>
        /// <returns></returns>
        public int GetShortcutkeyCount()
        {
            // Counts shortcut-key rows of the current SID across all shortcut types.
            return DbHelper.DbContext.From<t_bi_shortcutkey>()
                            .Where(x => x.sid == CommBusiness.SID).Count();
        }
        #endregion

        #endregion
    }
}
