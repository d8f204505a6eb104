/*
 * Reads and writes store settings in the local SQLite database: key/value rows in t_bi_parameter,
 * one display-cash-box row, one second-screen row per store, and payment shortcut keys in
 * t_bi_shortcutkey. Readers filter by the current store ids from CommBusiness; when no row exists
 * they return a default object built in memory, which is not saved. Settings objects are filled
 * and saved through reflection: a property's name is the row's code. Payment shortcuts have global
 * rows (spid=0, sid=0) and optional per-store rows. InitPayShortKey seeds and completes them, then
 * caches in CommBusiness.PayShortcutKeyList the list that applies to the store.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using ICSharpCode.SharpZipLib.Zip;
using Models;
using Models.Attributes;
using Models.DBModels;
using Models.DtoModels;
using Models.SetModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    public class ParamBusiness : IParamBusiness
    {     
        /// <summary>
        /// 获取parameter数据
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="code">code</param>
        /// <param name="defaultvalue">defaultvalue 不存在，默认的数值</param>
        /// <returns></returns>
        public t_bi_parameter GetParameter(int sid, string code, string defaultvalue = "")
        {
            // A null result means no row matches this sid and code, and the fallback below is
            // used.
            var model = DbHelper.DbContext.From<t_bi_parameter>().Where(o => o.sid == sid && o.code == code).Single();
            if (model == null)
            {
                // The fallback is built from the current store ids held by CommBusiness, not from
                // the sid argument, and has an empty type. It lives only in memory until a caller
                // passes it to UpdateParameter.
                model = new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, "");
            }
            return model;
        }
        /// <summary>
        /// 获取parameter数据
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="code">code</param>
        /// <param name="defaultvalue">defaultvalue 不存在，默认的数值</param>
        /// <returns></returns>
        public t_bi_parameter GetParameterByType(int sid, string code, string type, string defaultvalue = "")
        {
            // Works like GetParameter, but the type must also match, so the same code can hold a
            // different value under each parameter type.
            var model = DbHelper.DbContext.From<t_bi_parameter>().Where(o => o.sid == sid && o.code == code && o.type == type).Single();
            if (model == null)
            {
                // The requested type is copied onto the fallback, so saving it later through
                // UpdateParameter files it under that type.
                model = new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, type);
            }
            return model;
        }
        /// <summary>
        /// 获取parameter数据
        /// </summary>
        /// <param name="spid">spid</param>
        /// <param name="sid">sid</param>
        /// <param name="code">code</param>
        /// <param name="defaultvalue">defaultvalue 不存在，默认的数值</param>
        /// <returns></returns>
        public t_bi_parameter GetParameter(int spid, int sid, string code, string defaultvalue = "")
        {
            // Both ids come from the caller here, so this overload can read another store's rows
            // or the global rows with spid=0, sid=0.
            var model = DbHelper.DbContext.From<t_bi_parameter>().Where(o => o.spid == spid && o.sid == sid && o.code == code).Single();
            if (model == null)
            {
                // Unlike the other overloads, the fallback takes the ids that were passed in
                // rather than the current store ids from CommBusiness.
                model = new t_bi_parameter(sid, spid, code, defaultvalue, "");
            }
            return model;
        }

        /// <summary>
        /// 设置parameter数据
        /// </summary>
        public void UpdateParameter(t_bi_parameter model)
        {
            if(model==null)return;
            // SQLite's REPLACE deletes any row that collides on the table's unique key and inserts
            // the new one. One call therefore works as both insert and update. This single-row
            // form does not write baktype.
            string sql = "replace into t_bi_parameter(sid, spid, code, value, createtime, updatetime, operid,opername,type) values(@sid, @spid, @code, @value, @createtime, @updatetime, @operid,@opername,@type)";
            SQLiteParameter[] paras =
            {
                new SQLiteParameter("@sid", model.sid),
                new SQLiteParameter("@spid", model.spid),
                new SQLiteParameter("@code", model.code),
                new SQLiteParameter("@value", model.value),
                new SQLiteParameter("@createtime", model.createtime),
                new SQLiteParameter("@updatetime", model.updatetime),
                new SQLiteParameter("@operid", model.operid),
                new SQLiteParameter("@opername", model.opername),
                new SQLiteParameter("@type", model.type)
            };
            DbHelper.DbContext.Execute(sql, new List<SQLiteParameter[]> { paras });
        }

        public void UpdateParameter(List<t_bi_parameter> list)
        {
            // A null or empty list returns at once, so the Execute below never sees an empty
            // parameter list.
            if (list == null || list.Count <= 0) return;
            try
            {
                // This bulk form also writes baktype, which the single-row UpdateParameter and
                // UpdateSetParameter leave out.
                string sql = "replace into t_bi_parameter(sid, spid, code, value, createtime, updatetime, operid,opername,type,baktype) values(@sid, @spid, @code, @value, @createtime, @updatetime, @operid,@opername,@type,@baktype)";
                List<SQLiteParameter[]> paralist = new List<SQLiteParameter[]>();
                foreach (var model in list)
                {
                    // Rows for the two second-screen image URLs are never written through this
                    // path, even if they appear in the list.
                    if (model.code == Constants.PAY_SECONDARYSCREEN_LOGOURL || model.code == Constants.PAY_SECONDARYSCREEN_DEFPICURL)
                    {
                        continue;
                    }
                    SQLiteParameter[] paras =
                    {
                    new SQLiteParameter("@sid", model.sid),
                    new SQLiteParameter("@spid", model.spid),
                    new SQLiteParameter("@code", model.code),
                    new SQLiteParameter("@value", model.value),
                    new SQLiteParameter("@createtime", model.createtime),
                    new SQLiteParameter("@updatetime", model.updatetime),
                    new SQLiteParameter("@operid", model.operid),
                    new SQLiteParameter("@opername", model.opername),
                    new SQLiteParameter("@type", model.type),
                    new SQLiteParameter("@baktype", model.baktype)
                };
                    paralist.Add(paras);
                }
                // Execute runs the statement once for each parameter array collected above.
                DbHelper.DbContext.Execute(sql, paralist);
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the caller cannot tell whether rows were saved.
                Log4NetService.NotesToFile("【系统参数初始UpdateParameter】" + ex.Message);
            }
        }

        /// <summary>
        /// Every row is stored under Constants.SYS_PRNPARAM whatever its own type is, so print
        /// settings always land in the print group.
        /// </summary>
        public void UpdatePrnParameter(List<t_bi_parameter> list)
        {
            if (list.Count <= 0)return;
            string sql = "replace into t_bi_parameter(sid, spid, code, value, createtime, updatetime, operid,opername,type) values(@sid, @spid, @code, @value, @createtime, @updatetime, @operid,@opername,@type)";
            List<SQLiteParameter[]> paralist = new List<SQLiteParameter[]>();
            foreach (var model in list)
            {
                SQLiteParameter[] paras =
                {
                    new SQLiteParameter("@sid", model.sid),
                    new SQLiteParameter("@spid", model.spid),
                    new SQLiteParameter("@code", model.code),
                    new SQLiteParameter("@value", model.value),
                    new SQLiteParameter("@createtime", model.createtime),
                    new SQLiteParameter("@updatetime", model.updatetime),
                    new SQLiteParameter("@operid", model.operid),
                    new SQLiteParameter("@opername", model.opername),
                    new SQLiteParameter("@type", Constants.SYS_PRNPARAM),
                };
                paralist.Add(paras);
            }

            DbHelper.DbContext.Execute(sql, paralist);
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <param name="Param"></param>
        public void LoadParameter(SyetemParamDto Param)
        {
            // Only rows of type SYS_PARAMETER for the current SID are loaded into the DTO. Other
            // parameter groups are read by the LoadParameter overload below.
            string sql = @"select * from t_bi_parameter where sid={0} and type='{1}' ";
            sql = string.Format(sql, CommBusiness.SID, Constants.SYS_PARAMETER);
            try
            {
                var list = DbHelper.DbContext.Query<t_bi_parameter>(sql, null, null, null).ToList();
                if (list == null || list.Count <= 0) return;
                foreach (var model in list)
                {
                    // Each row's code is looked up as a property name on the DTO. Rows with no
                    // matching property are skipped without a message.
                    var prop = Param.GetType().GetProperty(model.code);
                    // The second-screen image URLs and the brand-pay URL are never loaded here, so
                    // those DTO properties keep whatever value they had.
                    if (model.code == Constants.PAY_SECONDARYSCREEN_LOGOURL
                        || model.code == Constants.PAY_SECONDARYSCREEN_DEFPICURL
                        || model.code == Constants.PayBackBrandPayUrl)
                    {
                        continue;
                    }
                    if (prop != null)
                    {
                        try
                        {
                            // Convert.ChangeType targets the underlying type of a nullable
                            // property. For example, value "1" on an int? property unwraps to int
                            // and stores 1. Values made only of whitespace match neither branch
                            // and are skipped.
                            if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                            {
                                prop.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null); //给对象的属性赋值
                            }
                            ///如果小票前缀录入内容为""空值时    
                            else if(model.value== "")
                            {
                                // An empty string is assigned too, so a text setting can be
                                // cleared. For a numeric or bool property the conversion throws,
                                // and the catch below logs it and moves on to the next row.
                                prop.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null); //给对象的属性赋值
                            }
                        }
                        catch (Exception ex)
                        {
                            // Handles a single row: one failed conversion does not stop the other
                            // properties from loading.
                            Log4NetService.NotesToFile("【系统参数初始化2】" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handles the query as a whole: if it fails, the DTO keeps all its current values.
                Log4NetService.NotesToFile("【系统参数初始化1】" + ex.Message);
            }

        }

        /// <summary>
        /// 保存参数到数据库中: the inverse of LoadParameter, one SYS_PARAMETER row per property of the
        /// DTO for the current SID, its code the property name.
        /// </summary>
        public void SaveParameter(SyetemParamDto CurrSystemParam)
        {
            var list = new List<t_bi_parameter>();
            foreach (var prop in CurrSystemParam.GetType().GetProperties())
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                var value = prop.GetValue(CurrSystemParam, null);
                list.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, prop.Name, value?.ToString(), Constants.SYS_PARAMETER));
            }
            UpdateParameter(list);
        }

        /// <summary>
        /// 初始化系统参数值: takes the store and user of the login as the current ones and loads the
        /// store's system parameters.
        /// </summary>
        public void InitParameter(sys_store store, sys_user user)
        {
            CommBusiness.systemParam.StoreInfo = store;
            CommBusiness.systemParam.SysUserModel = user;
            CommBusiness.SID = store.id;
            CommBusiness.SPID = store.spid;
            LoadParameter(CommBusiness.mSystemParam);
        }

        /// <summary>
        /// 获取优惠折扣数据
        /// </summary>
        /// <param name="wholeDiscount">是否是整单折扣</param>
        /// <returns></returns>
        public List<t_bi_parameter> GetDiscountParameterList(bool wholeDiscount = true)
        {
            string key = "";
            // Both branches use 3, so the whole-order and per-dish discount lists are both padded
            // to three entries.
            int limitCount = 3; //默认需要三个折扣
            if (wholeDiscount)
            {
                key = Constants.PAY_DISCOUNT;
                limitCount = 3;               
            }
            else
            {
                key = Constants.DISH_DISCOUNT;
                limitCount = 3;
            }
            // Rows must belong to the current spid and sid and have type SYS_PARAMETER, with a
            // null type treated as empty. They must also match the code pattern built from key.
            string sql = $"select * from t_bi_parameter where spid={CommBusiness.GetSPID()} and sid={CommBusiness.GetSID()} and ifnull(type,'')='{Constants.SYS_PARAMETER}' and code like '{key}%' and length(code)={key.Length + 1}";
            var list = new List<t_bi_parameter>();
            list = DbHelper.ExecuteList<t_bi_parameter>(sql);
            if (list == null) list = new List<t_bi_parameter>();
            // Missing entries are added in memory only and are not saved.
            if (list.Count() < limitCount)
            {
                int value = 90;//程序默认加折扣数据
                for (int i = list.Count() + 1; i <= limitCount; i++)
                {
                    string k = key + i.ToString();
                    // Default entries continue from the number of rows found, stepping down by 10
                    // from 90. With no rows, the list gets key1=90, key2=80 and key3=70. With one
                    // row, it gets key2=80 and key3=70.
                    string v = (value - (i - 1) * 10).ToString();
                    list.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), k, v, Constants.SYS_PARAMETER));
                }
            }
            return list;
        }

        /// <summary>
        /// A generic loader: it passes rows of the given type for the current SID, together with
        /// the target object, to DbHelper.ExecuteParamModel.
        /// </summary>
        public void LoadParameter(object parm, string parmtype)
        {
            string sqlFormat = @"select code as Name, value as PValue from t_bi_parameter where sid={0} and type='{1}' ";
            DbHelper.ExecuteParamModel(string.Format(sqlFormat, CommBusiness.SID, parmtype), parm);
        }
        /// <summary>
        /// Unlike UpdatePrnParameter, this keeps each row's own type and spid but always writes the
        /// current SID.
        /// </summary>
        public void UpdateSetParameter(List<t_bi_parameter> list)
        {
            if (list.Count <= 0)return;
            string sql = "replace into t_bi_parameter(sid, spid, code, value, createtime, updatetime, operid,opername,type) values(@sid, @spid, @code, @value, @createtime, @updatetime, @operid,@opername,@type)";
            List<SQLiteParameter[]> paralist = new List<SQLiteParameter[]>();
            foreach (var model in list)
            {
                // The auto-pay, auto-meal-finish, PAY_CASH, second-screen image and brand-pay URL
                // codes are skipped, so they cannot be changed through this path.
                if (model.code == Constants.SYS_AUTOPAY || model.code == Constants.SYS_AUTOPAYTIME || model.code == Constants.SYS_AUTO_MEALFINISH
                        || model.code == Constants.SYS_AUTO_MEALFINISHTIME || model.code == Constants.PAY_CASH
                        || model.code == Constants.PAY_SECONDARYSCREEN_LOGOURL || model.code == Constants.PayBackBrandPayUrl
                        || model.code == Constants.PAY_SECONDARYSCREEN_DEFPICURL)
                {
                    continue;
                }
                SQLiteParameter[] paras =
                {
                    new SQLiteParameter("@sid", CommBusiness.GetSID()),
                    new SQLiteParameter("@spid", model.spid),
                    new SQLiteParameter("@code", model.code),
                    new SQLiteParameter("@value", model.value),
                    new SQLiteParameter("@createtime", model.createtime),
                    new SQLiteParameter("@updatetime", model.updatetime),
                    new SQLiteParameter("@operid", model.operid),
                    new SQLiteParameter("@opername", model.opername),
                    new SQLiteParameter("@type", model.type)
                };
                paralist.Add(paras);
            }
            DbHelper.DbContext.Execute(sql, paralist);
        }

        public t_bi_displaycashboxDto GetDisplayCashBox()
        {
            // The store has at most one cash-box display row, picked by the current SID and SPID.
            var model = DbHelper.DbContext.From<t_bi_displaycashbox>().Where(o => o.sid == CommBusiness.SID && o.spid == CommBusiness.SPID).Single();
            if (model != null)
            {
                return model.Convert<t_bi_displaycashbox, t_bi_displaycashboxDto>();
            }
            // With no row saved, an empty DTO is returned. Its id stays 0, so passing it back to
            // UpdateDisplayCashBox inserts a new row.
            return new t_bi_displaycashboxDto();
        }

        public void UpdateDisplayCashBox(t_bi_displaycashboxDto displaycashbox)
        {
            var model = displaycashbox.Convert<t_bi_displaycashboxDto, t_bi_displaycashbox>();
            // An id of 0 marks a record that is not yet saved. It is inserted with the current
            // store ids stamped on it. Any other id is saved through Update.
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

        /// <summary>
        /// The shortcut-key counterpart of LoadParameter(object, string): rows are filtered by
        /// shortcutkeytype for the current SID and passed to DbHelper.ExecuteShortcutkeyParamModel.
        /// </summary>
        public void LoadShortcutKeyParameter(object parm, string parmtype)
        {
            string sqlFormat = @"select * from t_bi_shortcutkey where sid={0} and shortcutkeytype='{1}' ";
            DbHelper.ExecuteShortcutkeyParamModel(string.Format(sqlFormat, CommBusiness.SID, parmtype), parm);
        }

        public void UpdateShortcutkeyParameter(List<t_bi_shortcutkey> list)
        {
            if (list == null || list.Count <= 0) return;
            try
            {
                // The row id is written as well, so REPLACE can overwrite an existing shortcut
                // when the id collides.
                string sql = @"replace into t_bi_shortcutkey(id, sid, spid, name, value, key, shortcutkeytype, modifierskeyshow, createtime, updatetime, operid,opername,code,defflag,voiceflag) values(@id, @sid, @spid, @name, @value, @key, @shortcutkeytype, @modifierskeyshow, @createtime, @updatetime, @operid,@opername,@code,@defflag,@voiceflag)";
                List<SQLiteParameter[]> paralist = new List<SQLiteParameter[]>();
                foreach (var model in list)
                {
                    SQLiteParameter[] paras =
                    {
                        new SQLiteParameter("@id", model.id == 0 ? DBNull.Value : model.id), // a key not stored yet: AUTOINCREMENT numbers it
                        new SQLiteParameter("@sid", model.sid),
                        new SQLiteParameter("@spid", model.spid),
                        new SQLiteParameter("@name", model.name),
                        new SQLiteParameter("@value", model.value),
                        new SQLiteParameter("@key", model.key),
                        new SQLiteParameter("@shortcutkeytype", model.shortcutkeytype),
                        new SQLiteParameter("@modifierskeyshow", model.modifierskeyshow),
                        new SQLiteParameter("@createtime", model.createtime),
                        new SQLiteParameter("@updatetime", model.updatetime),
                        new SQLiteParameter("@operid", model.operid),
                        new SQLiteParameter("@opername", model.opername),
                        new SQLiteParameter("@code", model.code),
                        new SQLiteParameter("@defflag", model.defflag),
                        new SQLiteParameter("@voiceflag", model.voiceflag)
                    };
                    paralist.Add(paras);
                }
                DbHelper.DbContext.Execute(sql, paralist);
            }
            catch (Exception ex)
            {
                // Failures are only logged. InitPayShortKey and UpdatePaywayShortCutKeyList carry
                // on as if the save worked.
                Log4NetService.NotesToFile("【系统快捷键参数初始UpdateShortcutkeyParameter】" + ex.Message);
            }
        }

        public List<t_bi_shortcutkey> GetShortcutkeyList(string type)
        {
          // Filters by type only, so rows of every store and the global rows are all returned.
          return  DbHelper.DbContext.From<t_bi_shortcutkey>().Where(o => o.shortcutkeytype == type).Select().ToList();
        }

        public t_bi_secondaryscreen_parameterDto GetSecondaryscreenParameter()
        {
            // Reads the single second-screen row for the current store and maps it to its DTO.
            var model = DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Where(o => o.sid == CommBusiness.SID && o.spid == CommBusiness.SPID).Single();
            return model.Convert<t_bi_secondaryscreen_parameter, t_bi_secondaryscreen_parameterDto>();
         }

        public bool UpdateSecondaryscreenParameter(t_bi_secondaryscreen_parameterDto secondaryscreenParameter)
        {
            var model= secondaryscreenParameter.Convert<t_bi_secondaryscreen_parameterDto, t_bi_secondaryscreen_parameter>();
            // Same rule as the cash-box update: id 0 inserts and any other id updates. The result
            // is true only when at least one row was affected.
            if (secondaryscreenParameter.id == 0)
            {
                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Insert(model) > 0;
            }
            else
            {
                return DbHelper.DbContext.From<t_bi_secondaryscreen_parameter>().Update(model) > 0;
            }
        }

        /// <summary>
        /// Turns each non-null property of a settings object into an unsaved shortcut row and adds
        /// it to SaveParaList. The property name becomes the code and the property's value becomes
        /// the key text.
        /// </summary>
        public void SetShortcutkeyParam(List<t_bi_shortcutkey> SaveParaList, PropertyInfo[] CurrPrnParamProperties, Object param, string type)
        {
            foreach (var prop in CurrPrnParamProperties)
            {
                string code = prop.Name;
                string key = "";

                var v = prop.GetValue(param, null);
                // Every property that has a value must carry NameAttribute, because att.Name is
                // read below without a null check.
                var att = prop.GetCustomAttributes(typeof(NameAttribute), false).FirstOrDefault() as NameAttribute;
                if (v != null)
                {
                    key = v.ToString();                   
                    var tModel = new t_bi_shortcutkey();
                    tModel.sid = CommBusiness.GetSID();
                    tModel.spid = CommBusiness.GetSPID();
                    tModel.name = att.Name;
                    tModel.code = code;
                    // A combined key such as "Ctrl+S" is split into modifierskeyshow "Ctrl" and
                    // key "S". Text without '+' is stored whole as the key.
                    if (key.Contains("+"))
                    {
                        var keyParts = key.Split('+');
                        tModel.key = keyParts[1];
                        tModel.modifierskeyshow = keyParts[0];
                    }else {
                        tModel.key= key;
                    }
                    tModel.shortcutkeytype = type;
                    SaveParaList.Add(tModel);
                }
            }
        }

        public int GetShortcutkeyCount()
        {
            // Counts the current SID's shortcuts of every type.
            return DbHelper.DbContext.From<t_bi_shortcutkey>().Where(o => o.sid == CommBusiness.SID).Count();
        }

        public t_bi_parameter GetParameter(string code, string defaultvalue = "")
        {
            // Matches on code alone, across every store and type.
            var model = DbHelper.DbContext.From<t_bi_parameter>().Where(o =>o.code == code).Single();
            if (model == null)
            {
                // The fallback uses ids 0,0 because no store is implied by the lookup.
                model = new t_bi_parameter(0,0, code, defaultvalue, "");
            }
            return model;
        }
        /// <summary>
        /// 更新版本升级开关机
        /// </summary>
        /// <param name="list"></param>
        public void UpdateVersionService(List<sys_version_serviceDto> list)
        {
            if (list == null || list.Count <= 0) return;
            var parameterRows = new List<t_bi_parameter>();
            foreach (var model in list)
            {
                // Each version entry becomes a parameter row whose code is the version id and
                // whose value is the status, under VersionServiceParaType.
                parameterRows.Add(new t_bi_parameter()
                {
                    spid = CommBusiness.GetSPID(),
                    sid = CommBusiness.GetSID(),
                    code = $"{model.verid}",
                    value = model.status.ToString(),
                    createtime = model.createtime,
                    updatetime = model.updateitme,
                    type = Constants.VersionServiceParaType
                });
            }
            // Saving goes through UpdateSetParameter, so the SID is stamped from CommBusiness and
            // any code in its skip list would be dropped.
            UpdateSetParameter(parameterRows);
        }

        private List<t_bi_shortcutkey> GetDefaultPayShortKeyValue()
        {
            // These are the built-in payment shortcuts. spid=0 and sid=0 mark them as global rows.
            // Only PAY_CASH is flagged as the default (defflag=1), and only PAY_WECHAT and
            // PAY_ALIPAY have voiceflag=1.
            var shortKeyValueMap = new List<t_bi_shortcutkey>()
           {
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_CASH,name="现金",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="C",defflag=1,voiceflag=0 },
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_VIP,name="挂账",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="S",defflag=0,voiceflag=0 },
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_WECHAT,name="微信",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="W",defflag=0,voiceflag=1 },
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_ALIPAY,name="支付宝",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="A",defflag=0,voiceflag=1},
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_REMOVE,name="免单",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="E",defflag=0,voiceflag=0},
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_VIPOVERPAY,name="挂账转结",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="M",defflag=0,voiceflag=0},
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_BANK,name="银行卡",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="Y",defflag=0 ,voiceflag=0},
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_DOUYIN,name="抖音",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="Q",defflag=0,voiceflag=0},

               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_MeiTuanTuanGou,name="美团",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="U",defflag=0,voiceflag=0},
               new t_bi_shortcutkey() {spid=0, sid=0, code=Constants.PAY_FAVOURABLE,name="招行",shortcutkeytype=Constants.SYS_PayKeyPARAMETER,key="F",defflag=0,voiceflag=0}
           };
            return shortKeyValueMap;
        }

        public List<t_bi_shortcutkey> QueryShortcutKeyList(int spid, int sid, string type)
        {
            // All three must match exactly. Passing spid=0 and sid=0 returns only the global rows.
            return DbHelper.DbContext.From<t_bi_shortcutkey>().Where(o => o.spid == spid && o.sid == sid && o.shortcutkeytype == type).Select().ToList();
        }

        /// <summary>
        /// 初始化支付快捷键
        /// </summary>
        public void InitPayShortKey()
        {
            // A new default list is built on every call, so changes made to its items stay within
            // this run.
            var localList = GetDefaultPayShortKeyValue();
            List<t_bi_shortcutkey> listAll = new List<t_bi_shortcutkey>();
            // When no global rows exist, all the defaults are saved as global rows and the
            // store-specific step is skipped.
            var globalList = QueryShortcutKeyList(0, 0, Constants.SYS_PayKeyPARAMETER);// 服务器快捷键Parameter数据
            if (globalList == null || globalList.Count() <= 0) //1.如果是新增服务器没有数据
            {
                listAll.AddRange(localList);  //2.所有快捷键都使用客户端的默认值 再覆盖店铺局部快捷键
            }
            else
            {
                //3.	服务器快捷键Parameter数据补齐
                foreach (var item in localList)
                {
                    // Defaults whose code is missing from the global rows are added to globalList
                    // in memory.
                    if (!globalList.Any(c => c.code == item.code))
                    {
                        globalList.Add(item);
                    }
                }
                //4.	服务器本地店铺单独快捷键Parameter数据
                List<t_bi_shortcutkey> globalListCheck = new List<t_bi_shortcutkey>();
                // Store-specific rows are completed only when the store already has some. A store
                // with none keeps using the global set.
                var localListCheck = QueryShortcutKeyList(CommBusiness.GetSPID(), CommBusiness.GetSID(), Constants.SYS_PayKeyPARAMETER);
                if (localListCheck != null && localListCheck.Count() > 0)
                {
                    foreach (var item in localList)
                    {
                        // For example, if the store has rows only for PAY_CASH and PAY_WECHAT, the
                        // other eight defaults are copied with the store's ids and saved.
                        if (!localListCheck.Any(c => c.code == item.code))
                        {
                            // The copy gets the store's spid and sid, so the default entry keeps
                            // its global ids.
                            var m = item.DeepClone();
                            m.spid = CommBusiness.GetSPID();
                            m.sid = CommBusiness.GetSID();
                            globalListCheck.Add(m);
                        }
                    }
                }
                if (globalListCheck.Count > 0)
                {
                    listAll.AddRange(globalListCheck);   //5.加上本地数据快捷键Parameter数据			
                }
            }

            // Only the new global defaults or the store's missing codes are written. Existing rows
            // are never overwritten here.
            if (listAll.Count > 0)
            {
                UpdateShortcutkeyParameter(listAll);
            }
            // Runs on every call, so the cache reflects the rows just saved.
            CommBusiness.PayShortcutKeyList = GetUsabledPayShortcutKeyList();
        }

        /// <summary>
        /// 查询支付快捷键
        /// </summary>
        /// <param name="spid">店铺ID：
        /// spid=0&sid=0 默认 
        /// spid>0& sid>0 店铺个性化独有
        /// </param>
        /// <param name="sid">门店ID： </param>
        /// <returns></returns>
        public List<t_bi_shortcutkeyDto> GetPaywayShortCutKeyList(int spid, int sid)
        {
            // A shortcut's code is resolved through dish group, group dish and dish to a payway
            // row. The key comes from the shortcut, and the code and name come from the payway.
            // Because e.code != '' is never true for NULL, shortcuts that do not resolve to a
            // payway are dropped.
            string sql = string.Format(@"Select a.key,d.payway,e.code,e.name, a.defflag from t_bi_shortcutkey a 
            left join t_bd_dish_groups b on a.code=b.value 
            left join t_bd_dish_group_dish c on c.dish_group_id=b.id and (case when b.sid>0 then c.sid={1} else true end) and (case when b.spid>0 then c.spid={0} else true end)
            left join t_bd_dish d on d.id=c.dish_id and (case when d.sid>0 then d.sid={1} else true end) and (case when d.spid>0 then d.spid={0} else true end)
            left join t_bi_payway e on e.sid=d.sid and e.spid=d.spid and e.code=d.payway 
            where a.spid={0} and a.sid={1} and a.shortcutkeytype='{2}' and e.code!=''  and e.spid={3}",spid,sid,Constants.SYS_PayKeyPARAMETER,CommBusiness.GetSPID());
            // Returns an empty list when no shortcut resolves, not null.
            return DbHelper.DbContext.Query<t_bi_shortcutkeyDto>(sql, null).ToList();
        }
        /// <summary>
        /// 删除店铺个性化支付快捷键
        /// </summary>
        /// <returns></returns>
        public bool DeletePaywayShortCutKeyList()
        {
            // Removes only the current store's payment shortcuts. The global rows stay, and
            // GetUsabledPayShortcutKeyList then falls back to them.
            string sql = string.Format($"delete from t_bi_shortcutkey where spid={CommBusiness.GetSPID()} and sid={CommBusiness.GetSID()} and shortcutkeytype='{Constants.SYS_PayKeyPARAMETER}' ");
            return SeviceLayer.DbService.DbHelper.ExecuteSql(sql);
        }
        /// <summary>
        /// 更新门店个性化支付快捷键
        /// </summary>
        /// <param name="list"></param>
        public void UpdatePaywayShortCutKeyList(List<t_bi_shortcutkeyDto> list )
        {
            // An empty list returns before deleting anything, so this method cannot clear the
            // store's shortcuts. DeletePaywayShortCutKeyList does that.
            if (list == null || list.Count() <= 0) return;
            var deleted = DeletePaywayShortCutKeyList();
            // When the delete reports failure, nothing is written, which leaves the old rows in
            // place.
            if (!deleted) return;
            // The delete and the write are separate statements. If the write then fails, it is
            // only logged, and the store falls back to the global shortcuts.
            var shortcutKeys = list.Convert<List<t_bi_shortcutkeyDto>, List<t_bi_shortcutkey>>();
            foreach (var m in shortcutKeys)
            {
                m.spid = CommBusiness.GetSPID();
                m.sid = CommBusiness.GetSID();
                m.shortcutkeytype = Constants.SYS_PayKeyPARAMETER;
            }
            UpdateShortcutkeyParameter(shortcutKeys);
        }
        /// <summary>
        /// 获取可用的支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_shortcutkeyDto> GetUsabledPayShortcutKeyList() {
            var globalListCheck = QueryShortcutKeyList(CommBusiness.GetSPID(), CommBusiness.GetSID(), Constants.SYS_PayKeyPARAMETER);
            // If the store has any rows of its own, only those are used. Otherwise the global list
            // (0,0) applies, so the two sets are never merged.
            if (globalListCheck != null && globalListCheck.Count() > 0) return GetPaywayShortCutKeyList(CommBusiness.GetSPID(), CommBusiness.GetSID());
            return GetPaywayShortCutKeyList(0, 0);
        }
        public void SetParameterByCode(string code, string value)
        {
            // Updates the value on every row with this code, in every store and type. When no row
            // has the code, nothing is inserted.
            DbHelper.DbContext.From<t_bi_parameter>().Where(o => o.code == code).Set(o => o.value, value).Update();
        }
    }
}
