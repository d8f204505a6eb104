/*
 * Serves product catalogue reads and a few bulk writes against a SQLite database, with every read
 * filtered by a spid taken from CommBusiness and many also by the store sid. Queries are built in
 * one of two ways. Some are SQL text made with string.Format, with caller text passed through
 * EscapeSql first. Others use the DbContext From<T>().Where() builder, whose entities DtoMapper
 * turns into DTOs. The paged list methods build a data query and a count query with identical
 * filters, and run the count only for page 1. Store-level rows matching sid take precedence over
 * spid-wide rows for specs and cook options. The meal, recommendation and voice message tables are
 * filled by batched parameterized REPLACE statements and cleared together by DeleteAllMealInfo.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;
using Models;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer.DbService;
using SeviceLayer;
using Dapper;
using Models.DBModels;


namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no instance state; every method reads the current spid and sid from CommBusiness at
    /// call time, so results follow whatever tenant and store CommBusiness reports at that moment.
    /// </summary>
    public class ProductBusiness : IProductBusiness
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through, and string.Format then renders it as an empty
        /// string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public List<t_bi_typeDto> GetBindTypeList()
        {
            List<t_bi_typeDto> bindingList = new List<t_bi_typeDto>();
            // Keeps non-deleted types (status 9 is excluded) whose typeid appears as a productkind
            // in this spid's t_set_machinesell rows with sellname=1.
            string sqlstr = "SELECT * FROM [t_bi_type] where status!=9 AND typeid IN (SELECT productkind FROM [t_set_machinesell] WHERE spid = '" + CommBusiness.GetSPID() + "' AND sellname=1)";
            bindingList = DbHelper.DbContext.Query<t_bi_typeDto>(sqlstr).ToList();
            return bindingList;
        }

        /// <summary>
        /// Returns raw rows rather than DTOs; callers can turn a row into a model with
        /// DataRowToModel.
        /// </summary>
        public DataTable GetAllProductData(string Condition = "")
        {
            DataTable bindingsource = new DataTable();
            // The spid is inserted unquoted and Condition is appended directly after "status!=9",
            // so a non-empty Condition must start with its own connector, e.g. " and typeid='01'";
            // the default empty string adds no filter.
            bindingsource = DbHelper.ExecuteDataTable("select * from [t_bi_product] where spid = " + CommBusiness.GetSPID() + "  and status!=9" + Condition);
            return bindingsource;
        }

        /// <summary>
        /// Delegates to DbHelper.DataRowToModel, pairing with GetAllProductData so callers can map
        /// its DataTable rows one at a time.
        /// </summary>
        public T DataRowToModel<T>(DataRow DataRow)
        {
            return SeviceLayer.DbService.DbHelper.DataRowToModel<T>(DataRow);
        }

        /// <summary>
        /// Pages non-deleted products of the current spid without a sale flag or type filter; the
        /// result data is an object array in the fixed order total, total pages, product list.
        /// </summary>
        public BusinessResult GetBindProductDishList(string sqrystr, string code, int pagesize, int page)
        {
            int total = 0, totalpage = 0;
            // The data query and the count query start identical and receive every filter
            // together, so the count always describes the same rows that are being paged.
            string sql = string.Format("SELECT * from t_bi_product where spid = '{0}' and status!=9", CommBusiness.GetSPID());
            string cntsql = string.Format("SELECT count(1) from t_bi_product where spid = '{0}' and status!=9", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
                cntsql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
            }
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                // sqrystr is appended verbatim to both queries, so it must be a complete SQL
                // fragment starting with its own " AND ..." connector.
                sql += sqrystr;
                cntsql += sqrystr;
            }
            // Offset is (page - 1) * pagesize; page 3 with pagesize 20 gives "limit 20 offset 40",
            // i.e. rows 41 to 60. Page 0 would give a negative offset.
            sql += " limit " + pagesize.ToString() + " offset " + ((page - 1) * pagesize).ToString() + " ";
            List<t_bi_productDto> data = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            // The count runs only for the first page, so later pages return total and totalpage as
            // 0; callers must keep the figures from page 1. With pagesize 0 no count runs and the
            // division below is skipped.
            if (page == 1 && pagesize > 0)
            {
                //取结果集总数
                total = DbHelper.DbContext.ExecuteScalar<int>(cntsql);
                //计算总页数
                totalpage = total / pagesize + (total % pagesize > 0 ? 1 : 0);
            }
            return new BusinessResult(true, "", new object[] { total, totalpage, data });
        }

        /// <summary>
        /// Same paging contract as GetBindProductDishList, but only products with saleflag=1,
        /// optionally narrowed by type, and sorted by posno so pages stay in a stable order.
        /// </summary>
        public BusinessResult GetBindProductList(t_bi_typeDto typeDto, string code, int pagesize, int page, int aistudyFlag = 0)
        {
            int total = 0, totalpage = 0;
            string sql = string.Format("SELECT * from t_bi_product where spid = '{0}' and status!=9 and saleflag=1", CommBusiness.GetSPID());
            string cntsql = string.Format("SELECT count(1) from t_bi_product where spid = '{0}' and status!=9 and saleflag=1", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
                cntsql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
            }
            // A null typeDto or blank typeid means no type filter at all.
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                // Level 1 matches the product's typeid1 column and level 2 its typeid column; any
                // other level adds no type condition.
                switch (typeDto.level)
                {
                    case 1:
                        sql += string.Format(" AND typeid1 = '{0}'", EscapeSql(typeDto.typeid));
                        cntsql += string.Format(" AND typeid1 = '{0}'", EscapeSql(typeDto.typeid));
                        break;
                    case 2:
                        sql += string.Format(" AND typeid = '{0}'", EscapeSql(typeDto.typeid));
                        cntsql += string.Format(" AND typeid = '{0}'", EscapeSql(typeDto.typeid));
                        break;
                }
            }


            // Only aistudyFlag 1 narrows to suitportionsdayflag values 0, 1 or 2; the default 0
            // leaves that column unfiltered.
            if (aistudyFlag == 1)  //如果是识别查询合并和规格菜
            {
                sql += " and suitportionsdayflag in (0,1,2)";
                cntsql += " and suitportionsdayflag in (0,1,2)";
            }

            // The order by must come before limit/offset in the SQL text, so it is appended only
            // after every filter has been added.
            sql += " order by posno limit " + pagesize.ToString() + " offset " + ((page - 1) * pagesize).ToString() + " ";
            List<t_bi_productDto> data = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            if (page == 1 && pagesize > 0)
            {
                //取结果集总数
                total = DbHelper.DbContext.ExecuteScalar<int>(cntsql);
                //计算总页数
                totalpage = total / pagesize + (total % pagesize > 0 ? 1 : 0);
            }
            return new Models.DtoModels.BusinessResult(true, "", new object[] { total, totalpage, data });
        }


        /// <summary>
        /// Mirrors GetBindProductList over t_bi_productwarn, with the same name and type filters
        /// and the same page-1-only count, but without the sale flag and without ordering.
        /// </summary>
        public BusinessResult GetBindProductWarnList(t_bi_typeDto typeDto, string code, int pagesize, int page)
        {
            int total = 0, totalpage = 0;
            string sql = string.Format("SELECT * from t_bi_productwarn where spid = '{0}' and status!=9", CommBusiness.GetSPID());
            string cntsql = string.Format("SELECT count(1) from t_bi_productwarn where spid = '{0}' and status!=9", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
                cntsql += string.Format(" AND productname LIKE '%{0}%'", EscapeSql(code));
            }
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                switch (typeDto.level)
                {
                    case 1:
                        sql += string.Format(" AND typeid1 = '{0}'", EscapeSql(typeDto.typeid));
                        cntsql += string.Format(" AND typeid1 = '{0}'", EscapeSql(typeDto.typeid));
                        break;
                    case 2:
                        sql += string.Format(" AND typeid = '{0}'", EscapeSql(typeDto.typeid));
                        cntsql += string.Format(" AND typeid = '{0}'", EscapeSql(typeDto.typeid));
                        break;
                }
            }
            sql += " limit " + pagesize.ToString() + " offset " + ((page - 1) * pagesize).ToString() + " ";
            List<t_bi_productwarnDto> data = DbHelper.DbContext.Query<t_bi_productwarnDto>(sql).ToList();
            if (page == 1 && pagesize > 0)
            {
                //取结果集总数
                total = DbHelper.DbContext.ExecuteScalar<int>(cntsql);
                //计算总页数
                totalpage = total / pagesize + (total % pagesize > 0 ? 1 : 0);
            }
            return new Models.DtoModels.BusinessResult(true, "", new object[] { total, totalpage, data });
        }

        /// <summary>
        /// Looks up one active (status 1) type of the current spid by typeid and converts it to a
        /// DTO; the spid comes from CommBusiness.SPID rather than GetSPID().
        /// </summary>
        public t_bi_typeDto QueryType(string _typeid)
        {
            return DtoMapper.Convert<t_bi_type, t_bi_typeDto>(DbHelper.DbContext.From<t_bi_type>().Where(c => c.spid == CommBusiness.SPID && c.typeid == _typeid  && c.status==1 ).Single());
        }

        public t_bi_productDto QueryProduct(string productid)
        {


            // Same pattern as QueryType for a single active product by productid.
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status==1).Single());
        }

        /// <summary>
        /// Fetches all active products of the current spid whose productid is in the given
        /// collection and converts them as a list.
        /// </summary>
        public List<t_bi_productDto> QueryProductListByProductIds(IEnumerable<string> productid) {
            var Product = DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && (productid.Contains(c.productid)) && c.status == 1).Select().ToList();
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(Product);
        }

        public List<t_bi_productDto> QueryProductMore(string searchstr)
        {
            // Unlike the paged queries this applies no status filter, so deleted products are
            // included, and the search matches anywhere within productid rather than productname.
            string sqlstr = string.Format("SELECT * FROM [t_bi_product] where spid = '{0}'", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(searchstr))
            {
                sqlstr += string.Format(" AND productid LIKE '%{0}%'", EscapeSql(searchstr));
            }
            var prolst = DbHelper.DbContext.Query<t_bi_productDto>(sqlstr).ToList();
            // Guarantees callers a non-null list even when nothing matches.
            if (null == prolst)
                prolst = new List<t_bi_productDto>();
            return prolst;
        }

        /// <summary>
        /// Returns active specs for a product, preferring the store's own definitions: when any
        /// active spec row exists for this sid, only those rows are used; otherwise all active spec
        /// rows under the spid are returned.
        /// </summary>
        public List<t_bi_product_specDto> QueryProductSpecList(string productid)
        {
            List<t_bi_product_spec> speclst = null;
            // The existence check decides the whole source, so store and spid-wide specs are never
            // mixed in one result.
            if (DbHelper.DbContext.From<t_bi_product_spec>().Exists(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid  && c.status==1))//门店定义菜品规格优先
            {
                speclst = DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid  && c.status==1).Select()?.ToList();
            }
            else
            {
                speclst = DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status==1).Select()?.ToList();
            }
            // Returns null, not an empty list, when the query yields no list object.
            if (speclst != null)
            {
                return DtoMapper.Convert<List<t_bi_product_spec>, List<t_bi_product_specDto>>(speclst);
            }
            else
                return null;
        }

        /// <summary>
        /// Lists active cook groups of the spid without their details; returns null when the query
        /// yields no list.
        /// </summary>
        public List<t_cook_groupDto> QueryCookGroup()
        {
            var grouplist = DbHelper.DbContext.From<t_cook_group>().Where(c => c.spid == CommBusiness.SPID && c.status==1).Select()?.ToList();
            if (grouplist != null)
            {
                return DtoMapper.Convert<List<t_cook_group>, List<t_cook_groupDto>>(grouplist);
            }
            else
                return null;
        }

        /// <summary>
        /// Returns active cook options of one group, excluding those with stopflag set; null when
        /// the query yields no list.
        /// </summary>
        public List<t_cook_infoDto> QueryCookGroupDetailList(string groupid)
        {
            var detaillist = DbHelper.DbContext.From<t_cook_info>().Where(c => c.spid == CommBusiness.SPID && c.status==1&& c.groupid == groupid && c.stopflag == 0).Select()?.ToList();
            if (detaillist != null)
            {
                return DtoMapper.Convert<List<t_cook_info>, List<t_cook_infoDto>>(detaillist);
            }
            else
                return null;
        }


        /// <summary>
        /// Builds every active cook group with two child lists: DetailList holds the raw options
        /// and ProductCookList the same options converted to t_product_cookDto. Runs one detail
        /// query per group.
        /// </summary>
        public List<t_cook_groupDto> QueryCookGroupWithDtailList()
        {
            var grouplist = DbHelper.DbContext.From<t_cook_group>().Where(c => c.spid == CommBusiness.SPID  && c.status==1).Select()?.ToList();
            if (grouplist == null)
            {
                return null;
            }
            List<t_cook_groupDto> grouplistdto = DtoMapper.Convert<List<t_cook_group>, List<t_cook_groupDto>>(grouplist);
            foreach (var item in grouplistdto)
            {
                item.DetailList = QueryCookGroupDetailList(item.groupid);
                // Existing entries in ProductCookList are kept and the converted options are
                // appended after them.
                if (item.ProductCookList == null)
                    item.ProductCookList = new List<t_product_cookDto>();
                foreach (var item2 in item.DetailList)
                {
                    // The generic mapping leaves cookcode unset, so it is copied from the option's
                    // code here, and editqtyflag is inherited from the owning group so each option
                    // carries its group's quantity-edit rule.
                    t_product_cookDto tmpdto = DtoMapper.Convert<t_cook_infoDto, t_product_cookDto>(item2);
                    tmpdto.cookcode = item2.code;
                    tmpdto.editqtyflag = item.editqtyflag;
                    item.ProductCookList.Add(tmpdto);
                }
            }
            return grouplistdto;
        }

        /// <summary>
        /// Picks the cook option source for a product: if the store has any active t_product_cook
        /// row for it, store-level groups and options are used; otherwise spid-wide ones.
        /// </summary>
        public List<t_cook_groupDto> QueryProductCookGroupWithDtailList(string productid)
        {
            // Only the existence of store rows in t_product_cook decides the branch; store-level
            // rows in t_cook_group alone do not.
            if (DbHelper.DbContext.From<t_product_cook>().Exists(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid  && c.status==1))
            {
                return QueryProductCookGroupWithDtailListByStore(productid);
            }
            else
            {
                List<t_cook_groupDto> grouplist = new List<t_cook_groupDto>();
                // Selects only the listed group columns, so other t_cook_groupDto properties keep
                // their defaults; the groups are limited to those linked to this productid.
                string sql = string.Format("SELECT groupid,groupname,multiflag,showlocation,winflag,editcookflag,editqtyflag,qtyrate,limitcookflag,limitcookqty,showmoney,vfreeflag1,vremix,vremixmoney from t_cook_group where spid='{0}' and status=1 and productid='{1}' ", CommBusiness.GetSPID(), EscapeSql(productid));
                grouplist = DbHelper.DbContext.Query<t_cook_groupDto>(sql).ToList();
                if (grouplist != null)
                {
                    foreach (var item in grouplist)
                    {
                        // Each group's options are loaded with the spid-wide detail query, one
                        // query per group.
                        item.ProductCookList = QueryProductCookGroupDetailList(productid, item.groupid);
                    }
                }
                return grouplist;
            }
        }

        /// <summary>
        /// Store-level counterpart of the fallback branch: groups and their options are both
        /// filtered by the current sid as well as spid and productid.
        /// </summary>
        public List<t_cook_groupDto> QueryProductCookGroupWithDtailListByStore(string productid)
        {
            List<t_cook_groupDto> grouplist = new List<t_cook_groupDto>();
            string sql = string.Format("SELECT groupid,groupname,multiflag,showlocation,winflag,editcookflag,editqtyflag,qtyrate,limitcookflag,limitcookqty,showmoney,vfreeflag1,vremix,vremixmoney from t_cook_group where spid='{0}' and sid='{1}' and productid='{2}' and status=1 ", CommBusiness.GetSPID(), CommBusiness.GetSID(), EscapeSql(productid));
            grouplist = DbHelper.DbContext.Query<t_cook_groupDto>(sql).ToList();
            if (grouplist != null)
            {
                foreach (var item in grouplist)
                {
                    item.ProductCookList = QueryProductCookGroupDetailListByStore(productid, item.groupid);
                }
            }
            return grouplist;
        }

        /// <summary>
        /// Returns active, not stopped-for-sale options of one product within one group for the
        /// current store only.
        /// </summary>
        public List<t_product_cookDto> QueryProductCookGroupDetailListByStore(string productid,string groupid)
        {
            List<t_product_cookDto> detaillist = new List<t_product_cookDto>();
            string sql = string.Format("SELECT tunid,cookcode,cookname,qty,choiceflag FROM t_product_cook WHERE spid='{0}' and sid='{1}' and productid='{2}' and groupid='{3}' and stopsaleflag=0 and status=1 ", CommBusiness.GetSPID(), CommBusiness.GetSID(), EscapeSql(productid), EscapeSql(groupid));
            detaillist = DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
            return detaillist;
        }

        /// <summary>
        /// Same as the ByStore variant without the sid condition, so options from every store of
        /// the spid are returned.
        /// </summary>
        public List<t_product_cookDto> QueryProductCookGroupDetailList(string productid, string groupid)
        {
            List<t_product_cookDto> detaillist = new List<t_product_cookDto>();
            string sql = string.Format("SELECT tunid,cookcode,cookname,qty,choiceflag FROM t_product_cook WHERE spid='{0}' and productid='{1}' and groupid='{2}' and stopsaleflag=0 and status=1 ", CommBusiness.GetSPID(), EscapeSql(productid), EscapeSql(groupid));
            detaillist = DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
            return detaillist;
        }

        /// <summary>
        /// 查询菜品加料数量
        /// </summary>
        /// <returns></returns>
        public int QueryProductCookCount(string productid)
        {
            // Counts every active cook row of the product across all stores of the spid, ignoring
            // stopsaleflag, so it may exceed what the detail queries return.
            string sql = string.Format("SELECT count(1) FROM t_product_cook WHERE spid='{0}' and productid='{1}' and status=1", CommBusiness.GetSPID(), EscapeSql(productid));
            // Read as object and converted, so a null scalar yields 0 and the integer count SQLite
            // returns converts to int.
            var cnt = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (cnt != null)
            {
                return Convert.ToInt32(cnt);
            }
            return 0;
        }

        /// <summary>
        /// 查询菜品规格数量
        /// </summary>
        /// <returns></returns>
        public int QueryProductSpecCount(string productid)
        {
            // Same counting approach as QueryProductCookCount, applied to the spec table;
            // store-specific and spid-wide specs are counted together.
            string sql = string.Format("SELECT count(1) FROM t_bi_product_spec WHERE spid='{0}' and productid='{1}' and status=1", CommBusiness.GetSPID(), EscapeSql(productid));
            var cnt = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (cnt != null)
            {
                return Convert.ToInt32(cnt);
            }
            return 0;
        }


        /// <summary>
        /// 查询类别信息
        /// </summary>
        /// <returns></returns>
        public List<t_bi_typeDto> QueryProductTypeList()
        {
            // Returns active types that are not stopped (stopflag 1 excluded); null when the query
            // yields no list.
            var templist = DbHelper.DbContext.From<t_bi_type>().Where(c => c.spid == CommBusiness.SPID && c.status==1 && c.stopflag!=1 ).Select()?.ToList();
            if (templist != null)
            {
                return DtoMapper.Convert<List<t_bi_type>, List<t_bi_typeDto>>(templist);
            }
            else
                return null;
        }  

        /// <summary>
        /// Generic reader for any table named by FormName, mapping every column into T.
        /// </summary>
        public List<T> GetData<T>(string FormName,string AndCondition = null,string Groupby =null)
        {
            List<T> List = new List<T>();
            // The optional condition comes first and is joined with " And " before the spid test,
            // and Groupby is appended raw after it; e.g. GetData<T>("t_bi_unit", "status=1") runs
            // "Select * From t_bi_unit where status=1 And spid =<spid> ". The spid here comes from
            // CommBusiness.systemParam.spid and is unquoted.
            List = DbHelper.ExecuteList<T>("Select * From " + FormName + " where " + (string.IsNullOrWhiteSpace(AndCondition) ? "" : AndCondition + " And ") + "spid =" + CommBusiness.systemParam.spid +" "+  Groupby);
            return List;
        }

        public List<t_bi_unitDto> QueryUnitList()
        {
            // Loads all active units of the spid; returns null when the query yields no list.
            var tmplist = DbHelper.DbContext.From<t_bi_unit>().Where(c => c.spid == CommBusiness.SPID && c.status==1).Select()?.ToList();
            if (tmplist != null)
            {
                return DtoMapper.Convert<List<t_bi_unit>, List<t_bi_unitDto>>(tmplist);
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the combo groups a product belongs to, each with its combo detail lines loaded
        /// by QueryCombDetailList.
        /// </summary>
        public List<combGroupDto> QueryProductCombGroupWithDtailList(string productid)
        {
            List<combGroupDto> grouplist = new List<combGroupDto>();
            // A group qualifies only if it is active, linked to the product through an active
            // t_bi_combindex row, and listed in t_bi_combplacard for this store or for an empty
            // sid with discivetype 16 or 17. Placeholder {2} is the escaped productid and {1} the
            // sid.
            string sql = string.Format("select a.discivetype,a.groupid,a.groupname,a.showmoney,a.combtype  from t_bi_comb_group a,t_bi_combindex b where a.spid='{0}' and a.status=1 and b.spid=a.spid and b.groupid=a.groupid and b.status=1 and b.productid='{2}' and a.groupid in (select groupid from t_bi_combplacard where (sid='{1}'or sid='')and spid='{0}' and discivetype in (16,17) and status=1)", CommBusiness.GetSPID(),CommBusiness.GetSID(), EscapeSql(productid));
            grouplist = DbHelper.DbContext.Query<combGroupDto>(sql).ToList();
            if (grouplist != null)
            {
                foreach (var item in grouplist)
                {
                    // One additional query per group fills its detail list.
                    item.CombDetailList = QueryCombDetailList(item.groupid);
                }
            }
            grouplist = grouplist != null ? grouplist.OrderBy(c => c.id).ToList() : null;
            return grouplist;
        }

        public List<t_bi_comb_setDto> QueryCombDetailList(string groupid)
        {
            // Joins combo lines to product names and keeps only active lines of the group whose
            // productid appears in t_bi_combplacard for this store or an empty sid, with
            // discivetype 16 or 17.
            string sql = string.Format("select b.productid,a.productname,a.productnameother,a.productnamethird,b.price,b.qty from t_bi_product a,t_bi_comb_set b where a.spid='{0}' and a.productid=b.productid and b.spid=a.spid and b.status=1 and b.groupid='{2}' and b.productid in (select productid from t_bi_combplacard where(sid='{1}' or sid='')and spid='{0}' and discivetype in (16,17) and status=1)", CommBusiness.GetSPID(),CommBusiness.GetSID(), EscapeSql(groupid));
            return DbHelper.DbContext.Query<t_bi_comb_setDto>(sql).ToList();

        }
        /// <summary>
        /// 根据barcode查询产品
        /// </summary>
        /// <returns></returns>
        public t_bi_productDto QueryProductByBarcode(string barcode)
        {
            // Same single-row lookup as QueryProduct, keyed on barcode instead of productid.
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && c.barcode ==barcode && c.status==1).Single());
        }

        /// <summary>
        /// 更新菜品折扣信息
        /// </summary>
        /// <param name="list"></param>
        public void UpdateProductTypeList(List<t_bi_typeDto> list)
        {
            // Null or empty input does nothing, so no database call is made.
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // Only discount changes, and rows are matched by id alone without a spid
                // condition.
                string sqlstr = @"UPDATE t_bi_type SET discount=@discount WHERE id=@id";
                // One parameter array per DTO, so the same statement runs once for each item in
                // the list.
                List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    SQLiteParameter[] para = new SQLiteParameter[]
                    {
                       new SQLiteParameter("@id",item.id),
                       new SQLiteParameter("@discount",item.discount)
                    };
                    param.Add(para);
                }
                DbHelper.DbContext.Execute(sqlstr, param);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; callers get no signal that the update
                // failed.
                Log4NetService.NotesToFile("UpdateProductTypeList" + ex.Message);
            }
        }

        /// <summary>
        /// 获取所有一级菜品类别信息
        /// </summary>
        /// <returns></returns>
        public List<t_bi_typeDto> GetLevel1TypeList()
        {
            List<t_bi_typeDto> templist = new List<t_bi_typeDto>();

            string sql = "select * from t_bi_type";
            // Applies only the spid and stopflag conditions, so types of every level and status
            // are returned; the second string.Format has no placeholder and its argument is
            // ignored.
            sql += "  where " + string.Format(" spid = '{0}' ", CommBusiness.GetSPID()) + string.Format(" and stopflag!=1", CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }


        /// <summary>
        /// 获取菜品的二级目录类别
        /// </summary>
        /// <param name="typeid1"></param>
        /// <returns></returns>
        public List<t_bi_typeDto> GetLevel2TypeList(string typeid1)
        {
            List<t_bi_typeDto> templist = new List<t_bi_typeDto>();
            string sql = "select * from t_bi_type";
            sql += "  where " + string.Format(" spid = '{0}' ", CommBusiness.GetSPID());
            // With a typeid1 only types under that level-1 id are returned; without one every
            // non-stopped type of the spid is returned.
            if (!string.IsNullOrWhiteSpace(typeid1))
            {
                sql += string.Format(" and typeid1 = '{0}' and stopflag!=1", EscapeSql(typeid1));
            }
            else
            {
                sql += string.Format(" and stopflag!=1");
            }


            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        /// <summary>
        /// 检测是否有二级目录的类别
        /// </summary>
        /// <returns></returns>
        public int CheckHasLevel2Types()
        {
            // Returns 1 when at least one type has level 2 and 0 otherwise, including when the
            // scalar is null.
            string sql = string.Format("SELECT count(1) FROM t_bi_type WHERE spid='{0}' and level='2'", CommBusiness.GetSPID());
            var tmp = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (tmp != null)
            {
                if (Convert.ToInt32(tmp) <= 0)
                    return 0;
                else
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// 查询菜品规格
        /// </summary>
        /// <returns></returns>
        public t_bi_product_specDto QueryProductSpec(string productid,string specid)
        {
            // Fetches one active spec by productid and specid across the spid, without the
            // store-first preference used by QueryProductSpecList.
            return DtoMapper.Convert<t_bi_product_spec, t_bi_product_specDto>(DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status==1 && c.specid == specid).Single());
        }


        /// <summary>
        /// 获取pos机产品套餐基础信息
        /// </summary>
        /// <returns></returns>
        public List<t_mealbase_infoDto> GetMealBaseInfo()
        {
            var mealbaselist = new List<t_mealbase_infoDto>();
            // Placeholder {1} is the spid and {0} the sid, both unquoted, so their order in the
            // argument list is swapped relative to the WHERE text.
            string sql = String.Format("SELECT SID, SPID, comno,mealbaseno,computername FROM t_mealbase_info WHERE SPID={1} AND SID={0} ", CommBusiness.GetSID(),CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_mealbase_infoDto>(sql).ToList();
        }
        public void InsertMealBaseInfo(List<t_mealbase_infoDto> list)
        {
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // SQLite REPLACE deletes any existing row that conflicts on a unique key and
                // inserts the new one; without such a constraint each call just adds rows.
                string sqlstr = @"replace into t_mealbase_info(SID,SPID,comno,mealbaseno,computername) Values(@SID,@SPID,@comno,@mealbaseno,@computername)";
                List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    SQLiteParameter[] para = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@SID",item.sid),
                        new SQLiteParameter("@SPID",item.spid),
                        new SQLiteParameter("@comno",item.comno),
                      new SQLiteParameter("@mealbaseno",item.mealbaseno),
                       new SQLiteParameter("@computername",item.computername)

                    };
                    param.Add(para);
                }
                // Executes the statement once per parameter array; an exception anywhere is logged
                // below and swallowed.
                DbHelper.DbContext.Execute(sqlstr, param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMealBaseInfo" + ex.Message);
            }
        }

        /// <summary>
        /// 获取pos机产品套餐关系信息
        /// </summary>
        /// <returns></returns>
        public List<t_mealorder_infoDto> GetMealOrderInfo()
        {
            var mealbaselist = new List<t_mealorder_infoDto>();
            // Same store-scoped read pattern as GetMealBaseInfo, with spid in {1} and sid in {0}.
            string sql = String.Format("SELECT SID, SPID, mealbaseno,mealorderno,mealradinno,susercode FROM t_mealorder_info WHERE SPID={1} AND SID={0} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_mealorder_infoDto>(sql).ToList();
        }
        public void InsertMealOrderInfo(List<t_mealorder_infoDto> list)
        {
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // Same batched REPLACE pattern as InsertMealBaseInfo for the order relationship
                // table.
                string sqlstr = @"replace into t_mealorder_info(SID,SPID,mealbaseno,mealorderno,mealradinno,susercode) Values(@SID,@SPID,@mealbaseno,@mealorderno,@mealradinno,@susercode)";
                List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    SQLiteParameter[] para = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@SID",item.sid),
                        new SQLiteParameter("@SPID",item.spid),
                        new SQLiteParameter("@mealbaseno",item.mealbaseno),
                      new SQLiteParameter("@mealorderno",item.mealorderno),
                       new SQLiteParameter("@mealradinno",item.mealradinno),
                       new SQLiteParameter("@susercode",item.susercode)
                   };
                    param.Add(para);
                }
                DbHelper.DbContext.Execute(sqlstr, param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMealBaseInfo==" + ex.Message);
            }
        }

        /// <summary>
        /// 获取pos机推荐产品信息
        /// </summary>
        /// <returns></returns>
        public List<t_recommended_productDto> GetRecommendedProductInfo()
        {
            var recommendedproductlist = new List<t_recommended_productDto>();
            // Same store-scoped read pattern, returning the recommended product code and name
            // pairs.
            string sql = String.Format("SELECT SID, SPID, recommproductcode,recommproductname FROM t_recommended_product WHERE SPID={1} AND SID={0} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_recommended_productDto>(sql).ToList();
        }
        public void InsertRecommendedProductInfo(List<t_recommended_productDto> list)
        {
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // Same batched REPLACE pattern for the recommendation table; failures are logged
                // and swallowed.
                string sqlstr = @"replace into t_recommended_product(SID,SPID,recommproductcode,recommproductname) Values(@SID,@SPID,@recommproductcode,@recommproductname)";
                List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    SQLiteParameter[] para = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@SID",item.sid),
                        new SQLiteParameter("@SPID",item.spid),
                        new SQLiteParameter("@recommproductcode",item.recommproductcode),
                      new SQLiteParameter("@recommproductname",item.recommproductname)
                    };
                    param.Add(para);
                }
                DbHelper.DbContext.Execute(sqlstr, param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMealBaseInfo" + ex.Message);
            }
        }

        /// <summary>
        /// 获取语音推送信息
        /// </summary>
        /// <returns></returns>
        public List<t_short_messageDto> GetShortMessage()
        {
            var shortmessagelist = new List<t_short_messageDto>();
            // Same store-scoped read pattern for the voice message table.
            string sql = String.Format("SELECT SID, SPID, messagecode,messagecontent FROM t_short_message WHERE SPID={1} AND SID={0} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_short_messageDto>(sql).ToList();
        }
        public void InsertShortMessage(List<t_short_messageDto> list)
        {
            if (list == null || list.Count <= 0)
                return;
            try
            {
                // Same batched REPLACE pattern for voice messages; failures are logged and
                // swallowed.
                string sqlstr = @"replace into t_short_message(SID,SPID,messagecode,messagecontent) Values(@SID,@SPID,@messagecode,@messagecontent)";
                List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    SQLiteParameter[] para = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@SID",item.sid),
                        new SQLiteParameter("@SPID",item.spid),
                        new SQLiteParameter("@messagecode",item.messagecode),
                      new SQLiteParameter("@messagecontent",item.messagecontent)
                    };
                    param.Add(para);
                }
                DbHelper.DbContext.Execute(sqlstr, param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertShortMessage" + ex.Message);
            }
        }

        /// <summary>
        /// 清理所有相关餐厅的套餐信息
        /// </summary>
        public void DeleteAllMealInfo()
        {
            // Each statement ends with a semicolon so the four deletes can be concatenated into
            // one SQL batch.
            string mealbasesql = string.Format("delete from t_mealbase_info WHERE SPID={1} AND SID={0}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string mealordersql = string.Format("delete from t_mealorder_info WHERE SPID={1} AND SID={0}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string recommendedsql = string.Format("delete from t_recommended_product WHERE SPID={1} AND SID={0}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string shortmesssql = string.Format("delete from t_short_message WHERE SPID={1} AND SID={0}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            // All four tables filled by the Insert methods are cleared for the current spid and
            // sid in one ExecuteSql call, so a refresh can delete first and then re-insert.
            DbHelper.ExecuteSql(mealbasesql + mealordersql + recommendedsql + shortmesssql);
        }

        public List<t_bi_productDto> GetALLProductList() {
            // No status filter is applied, so deleted and unsold products of the spid are
            // included.
            string sql = string.Format("SELECT * FROM [t_bi_product] where spid = '{0}'",CommBusiness.GetSPID());
            return DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
        }


        /// <summary>
        /// 获取所有PLU识别分类的菜品信息
        /// </summary>
        /// <returns></returns>
        public List<t_bi_productDto> GetAIPLUProductList()
        {
            string sql = string.Format("SELECT a.* FROM [t_bi_product] as a where a.spid = '{0}'", CommBusiness.GetSPID());
            // Keeps only products that have an active t_product_kind row with productKind '004' in
            // the same spid; the exists test avoids duplicate rows when several such kind rows
            // match.
            sql += " and exists (select tunid from t_product_kind where spid=a.spid and productKind='004' and productid=a.productid and status=1)";
            return DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
        }
    }
}
