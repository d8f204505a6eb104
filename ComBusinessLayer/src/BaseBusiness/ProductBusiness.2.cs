/*
 * Reads and writes a shop's product catalogue in a local SQLite database, as shown by
 * System.Data.SQLite, instr, LIMIT/OFFSET and REPLACE INTO. Most queries filter by the tenant id
 * from CommBusiness.GetSPID/SPID, and many also by the store id from GetSID/SID, so results depend
 * on what CommBusiness holds at call time. The paged list methods return a BusinessResult carrying
 * the object array {total, pagecount, list}; in scrolling mode each page reserves slots for
 * previous/next marker rows. Attribute and spec lookups prefer store-bound rows and fall back to
 * tenant-wide ones. The meal tables are cleared together by DeleteAllMealInfo and written by the
 * Insert methods as REPLACE INTO batches, and one product date row drives both CheckProductDate
 * and GetProductDateText.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System.Diagnostics;
using SeviceLayer;
using System.Data.SQLite;
using Models.DtoModels.MealOrder;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields. Each method reads the tenant and store ids from CommBusiness when it runs,
    /// so calls made after those ids change see the new scope.
    /// </summary>
    public class ProductBusiness : IProductBusiness
    {
        /// <summary>
        /// Returns the tenant's active product types ordered by number, then typeid. The list is
        /// built straight from the query.
        /// </summary>
        public List<t_bi_typeDto> GetBindTypeList()
        {
            var result = new List<t_bi_typeDto> { };
            var sql = "SELECT * from t_bi_type where spid=" + CommBusiness.GetSPID() + " and status=1 order by number,typeid";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        /// <summary>
        /// Condition is appended verbatim after "status=1 ", so it must begin with a keyword such
        /// as " and" or "order by". An empty string returns every active product of the tenant.
        /// </summary>
        public DataTable GetAllProductData(string Condition = "")
        {
            var result = new DataTable { };
            return DbHelper.ExecuteDataTable("select * from t_bi_product where spid=" + CommBusiness.GetSPID() + " and status=1 " + Condition);
        }

        /// <summary>
        /// Delegates to DbHelper, which maps the row's columns onto a new T.
        /// </summary>
        public T DataRowToModel<T>(DataRow DataRow)
        {
            return DbHelper.DataRowToModel<T>(DataRow);
        }

        /// <summary>
        /// 绑定列表（条码秤、条码打印）
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetBindProductDishList(string sqrystr, string code, int pagesize, int page)
        {
            // total and pagecount stay 0 on every page except page 1, so callers must keep the
            // counts from the first page they load.
            int total = 0;
            //总页数
            int pagecount = 0;
            var sql = $"SELECT * from t_bi_product where spid={CommBusiness.GetSPID()} and status=1";
            var countsql = $"SELECT count(1) from t_bi_product where spid={CommBusiness.GetSPID()} and status=1";
            //搜索名字 编号 助记码
            if (!string.IsNullOrWhiteSpace(code))
            {
                // instr returns the 1-based position of @code inside the column, so any substring
                // of productcode or searchcode matches. code is bound as a parameter, not
                // concatenated.
                sql += " and (productcode=@code or instr(productcode,@code)>0 or searchcode=@code or instr(searchcode,@code)>0)";
                countsql += " and (productcode=@code or instr(productcode,@code)>0 or searchcode=@code or instr(searchcode,@code)>0)";
            }
            //名称模糊搜索
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                // sqrystr is added raw to both statements so that the count matches the listed
                // rows. It must start with " and" to continue the where clause.
                sql += sqrystr;
                countsql += sqrystr;
            }
            // Plain paging: pagesize 20, page 3 gives LIMIT 20 OFFSET 40. A page below 1 would
            // give a negative offset.
            sql = sql + " order by number,productid limit " + pagesize + " OFFSET " + ((page - 1) * pagesize);
            //菜品数据
            var productList = DbHelper.DbContext.Query<t_bi_productDto>(sql, new { code }).ToList();
            if (page == 1 && pagesize > 0)
            {
                //菜品资料总数(首页才重新获取统计总数，菜品改变会重新刷新)
                total = DbHelper.DbContext.ExecuteScalar<int>(countsql, new { code });
                // Ceiling division: total 45, pagesize 20 gives 2 + 1 = 3 pages. The pagesize > 0
                // guard above prevents a division by zero here.
                pagecount = total / pagesize + (total % pagesize > 0 ? 1 : 0);
            }
            return new BusinessResult(true, "", new object[] { total, pagecount, productList });
        }

        /// <summary>
        /// pagetype 1 is the scrolling layout, in which marker rows take up part of each page's
        /// slots. aistudyFlag 1 narrows the list to rows with aiflag=1. The Stopwatch times the
        /// whole call for the log line at the end.
        /// </summary>
        public BusinessResult GetBindProductList(t_bi_typeDto typeDto, string code, int pagesize, int page, int aistudyFlag = 0, int pagetype = 0)
        {
            int total = 0;
            int pagecount = 0;
            int limit = 0;
            int OFFSET = 0;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start(); //  开始监视
            var sql = $"SELECT * from t_bi_product where spid={CommBusiness.GetSPID()} and status=1" ;
            var countsql = $"SELECT count(1) from t_bi_product where spid={CommBusiness.GetSPID()} and status=1";
            // One anonymous parameter object serves both the list and the count statement. typeid
            // is null when no type is given, and the SQL then never references it.
            var param = new { code, typeid = typeDto != null ? typeDto.typeid : null };
            //编号 助记码
            if (!string.IsNullOrWhiteSpace(code))
            {
                // Unlike GetBindProductDishList, only exact matches on productcode or searchcode
                // count here.
                sql += " and (productcode=@code or searchcode=@code) ";
                countsql += " and (productcode=@code or searchcode=@code) ";
            }
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                // Only levels 1 and 2 add a filter. A type with any other level leaves the list
                // unfiltered by type.
                switch (typeDto.level)
                {
                    case 1:
                        sql += " and typeid1=@typeid";
                        countsql += " and typeid1=@typeid";
                        break;
                    case 2:
                        sql += " and typeid2=@typeid";
                        countsql += " and typeid2=@typeid";
                        break;
                }
            }
            //AI学习选品：优选AI推荐菜品
            if (aistudyFlag == 1)
            {
                sql += " and aiflag=1";
                countsql += " and aiflag=1";
            }
            // ifnull treats a missing isaidishflag as 1, so those rows are kept; rows with any
            // other non-null value are dropped from both the list and the count.
            sql += " and ifnulL(isaidishflag,1)=1";
            countsql += " and ifnulL(isaidishflag,1)=1";
            // Scrolling layout: the first page shows pagesize-1 products plus a "next" marker.
            // Later pages show pagesize-2 products plus "previous" and, unless it is the last
            // page, "next" markers.
            if (pagetype == 1)//滚动
            {
                //计算位置
                if (page == 1)
                {
                    limit = pagesize - 1;
                    OFFSET = 0;
                }
                else
                {
                    limit = pagesize - 2;
                    if (page > 1)
                    {
                        // With pagesize 10: page 1 is LIMIT 9 OFFSET 0; page 2 is LIMIT 8 OFFSET 9
                        // (the inner term is 0); page 3 is LIMIT 8 OFFSET 17. Each later page adds
                        // another 8.
                        OFFSET = pagesize - 1 + ((page - 2>0? (page - 2) * (pagesize - 2):0));
                    }
                }
            }
            else
            {
                limit = pagesize;
                OFFSET = (page - 1) * pagesize;
            }
            sql = sql + " order by number,productid limit " + limit + " OFFSET " + OFFSET + "";
            var productList = DbHelper.DbContext.Query<t_bi_productDto>(sql, param).ToList();
            // In scrolling mode the count is re-read on every page, because pagecount decides
            // whether a "next" marker is appended. Plain mode counts only on page 1.
            if ((page == 1 && pagesize > 0) || pagetype == 1)
            {
                total = DbHelper.DbContext.ExecuteScalar<int>(countsql, param);
                if (pagetype == 1 && total > 0)
                {
                    var limit1 = pagesize - 1;
                    var limit2 = pagesize - 2;
                    double z = total - limit1;
                    // The first page holds limit1 rows and each later page holds limit2. Example:
                    // total 25, pagesize 10 gives z = 16, ceil(16 / 8) = 2, plus 1, so 3 pages. A
                    // total of 9 or fewer gives 1.
                    pagecount = (z <= 0 ? 0 : (int)Math.Ceiling(z / limit2)) + 1;
                }
                else
                {
                    // Also reached in scrolling mode when total is 0, which yields pagecount 0, so
                    // no markers are added.
                    pagecount = total / pagesize + (total % pagesize > 0 ? 1 : 0);
                }
            }
            // Marker rows go after the products. Their productid is set to Constants.UpPageFlag or
            // DownPageFlag, which lets the screen tell them apart from real products.
            if (pagetype == 1)
            {
                if (page > 1)
                {
                    productList.Add(new t_bi_productDto {
                        productid= Constants.UpPageFlag,
                        name= "上一页"
                    });
                }
                if (page < pagecount)
                {
                    productList.Add(new t_bi_productDto
                    {
                        productid = Constants.DownPageFlag,
                        name = "下一页"
                    });
                }
            }
            stopwatch.Stop(); //  停止监视
            // The value logged is ElapsedMilliseconds.
            Log4NetService.NotesToFile(string.Format("GetBindProductList 运行时间：{0} 秒", stopwatch.ElapsedMilliseconds));
            return new BusinessResult(true, "", new object[] { total, pagecount, productList });
        }

        /// <summary>
        /// Always uses the scrolling layout of GetBindProductList, over t_bi_productwarn, and is
        /// scoped to the current store as well as the tenant.
        /// </summary>
        public BusinessResult GetBindProductWarnList(t_bi_typeDto typeDto, string code, int pagesize, int page)
        {
            int total = 0;
            int pagecount = 0;
            int limit = 0;
            int OFFSET = 0;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start(); //  开始监视
            var sql = $"SELECT * from t_bi_productwarn where spid={CommBusiness.GetSPID()} and sid={CommBusiness.GetSID()}";
            var countsql = $"SELECT count(1) from t_bi_productwarn where spid={CommBusiness.GetSPID()} and sid={CommBusiness.GetSID()}";
            var param = new { code, typeid = typeDto != null ? typeDto.typeid : null };
            //编号 助记码
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += " and (productcode=@code or searchcode=@code) ";
                countsql += " and (productcode=@code or searchcode=@code) ";
            }
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                switch (typeDto.level)
                {
                    case 1:
                        sql += " and typeid1=@typeid";
                        countsql += " and typeid1=@typeid";
                        break;
                    case 2:
                        sql += " and typeid2=@typeid";
                        countsql += " and typeid2=@typeid";
                        break;
                }
            }
            sql += " and ifnulL(isaidishflag,1)=1";
            //计算位置
            if (page == 1)
            {
                // Same slot arithmetic as the scrolling branch of GetBindProductList: pagesize-1
                // rows on page 1, pagesize-2 rows after that.
                limit = pagesize - 1;
                OFFSET = 0;
            }
            else
            {
                limit = pagesize - 2;
                if (page > 1)
                {
                    OFFSET = pagesize - 1 + ((page - 2 > 0 ? (page - 2) * (pagesize - 2) : 0));
                }
            }
            sql = sql + " order by number,productid limit " + limit + " OFFSET " + OFFSET + "";
            var productList = DbHelper.DbContext.Query<t_bi_productwarnDto>(sql, param).ToList();
            // The count is read on every call, with no page-1 guard. With total 0, z is negative,
            // so pagecount is 1 and page 1 gets no "next" marker.
            total = DbHelper.DbContext.ExecuteScalar<int>(countsql, param);
            var limit1 = pagesize - 1;
            var limit2 = pagesize - 2;
            double z = total - limit1;
            pagecount = (z <= 0 ? 0 : (int)Math.Ceiling(z / limit2)) + 1;
            // page > 1 gets a "previous" marker; page < pagecount gets a "next" marker, both built
            // as product rows carrying the flag ids.
            if (page > 1)
            {
                productList.Add(new t_bi_productwarnDto
                {
                    productid = Constants.UpPageFlag,
                    name = "上一页"
                });
            }
            if (page < pagecount)
            {
                productList.Add(new t_bi_productwarnDto
                {
                    productid = Constants.DownPageFlag,
                    name = "下一页"
                });
            }
            stopwatch.Stop(); //  停止监视
            Log4NetService.NotesToFile(string.Format("GetBindProductWarnList 运行时间：{0} 秒", stopwatch.ElapsedMilliseconds));
            return new BusinessResult(true, "", new object[] { total, pagecount, productList });
        }

        /// <summary>
        /// Looks up one active type of the tenant by typeid and maps the entity to its Dto.
        /// </summary>
        public t_bi_typeDto QueryType(string _typeid)
        {
            return DbHelper.DbContext.From<t_bi_type>().Where(m => m.spid == CommBusiness.SPID && m.typeid == _typeid && m.status == 1).Single().Convert<t_bi_type, t_bi_typeDto>();
        }

        /// <summary>
        /// Same lookup pattern as QueryType, applied to the product table by productid.
        /// </summary>
        public t_bi_productDto QueryProduct(string productid)
        {
            return DbHelper.DbContext.From<t_bi_product>().Where(m => m.spid == CommBusiness.SPID && m.productid == productid && m.status == 1).Single().Convert<t_bi_product, t_bi_productDto>();
        }

        /// <summary>
        /// The id collection is tested with Contains inside the predicate, so one query returns
        /// every active product whose id is in the collection.
        /// </summary>
        public List<t_bi_productDto> QueryProductListByProductIds(IEnumerable<string> productid)
        {
            return DbHelper.DbContext.From<t_bi_product>().Where(m=>m.spid== CommBusiness.SPID && productid.Contains(m.productid) && m.status == 1).ToList().Convert<t_bi_product, t_bi_productDto>();
        }

        /// <summary>
        /// Substring search on productcode or searchcode, like the code filter of
        /// GetBindProductDishList. An empty or blank searchstr returns every active product.
        /// </summary>
        public List<t_bi_productDto> QueryProductMore(string searchstr)
        {
            var sql = $"SELECT * from t_bi_product where spid={CommBusiness.GetSPID()} and status=1";
            if (!string.IsNullOrWhiteSpace(searchstr))
            {
                sql += " and (productcode=@searchstr or instr(productcode,@searchstr)>0 or searchcode=@searchstr or instr(searchcode,@searchstr)>0)";
            }
            var base_product = DbHelper.DbContext.Query<t_bi_productDto>(sql, new { searchstr }).ToList();
            if (base_product == null)
                base_product = new List<t_bi_productDto>();
            return base_product;
        }

        /// <summary>
        /// Store-specific specs win: if any active spec row exists for this store, only those are
        /// returned. Otherwise the tenant-wide rows for the product are used. The Exists check and
        /// the first query repeat the same predicate.
        /// </summary>
        public List<t_bi_product_specDto> QueryProductSpecList(string productid)
        {
            List<t_bi_product_spec> t_bi_product_specList = null;
            if (DbHelper.DbContext.From<t_bi_product_spec>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.productid == productid && m.status == 1).Exists())
            {
                t_bi_product_specList = DbHelper.DbContext.From<t_bi_product_spec>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.productid == productid && m.status == 1).ToList();
            }
            else
            {
                t_bi_product_specList = DbHelper.DbContext.From<t_bi_product_spec>().Where(m => m.spid == CommBusiness.SPID && m.productid == productid && m.status == 1).ToList();
            }
            if (t_bi_product_specList != null)
                return t_bi_product_specList.Convert<List<t_bi_product_spec>, List<t_bi_product_specDto>>();
            return null;
        }

        /// <summary>
        /// Active attribute groups of the tenant, mapped to Dtos.
        /// </summary>
        public List<t_cook_groupDto> QueryCookGroup()
        {
            var cooknameList = DbHelper.DbContext.From<t_cook_group>().Where(m => m.spid == CommBusiness.SPID && m.status == 1).ToList();
            if (cooknameList != null)
                return cooknameList.Convert<List<t_cook_group>, List<t_cook_groupDto>>();
            return null;
        }

        /// <summary>
        /// Active items of one group; stopflag must be 0, so stopped items are left out.
        /// </summary>
        public List<t_cook_infoDto> QueryCookGroupDetailList(string groupid)
        {
            var cookList = DbHelper.DbContext.From<t_cook_info>().Where(m => m.spid == CommBusiness.SPID &&  m.status == 1 && m.groupid == groupid && m.stopflag==0).ToList();
            if (cookList != null)
                return cookList.Convert<List<t_cook_info>, List<t_cook_infoDto>>();
            return null;
        }

        /// <summary>
        /// Builds every active group with its items. It runs one detail query per group and copies
        /// each item into a t_product_cookDto for ProductCookList.
        /// </summary>
        public List<t_cook_groupDto> QueryCookGroupWithDtailList()
        {
            var groupList = DbHelper.DbContext.From<t_cook_group>().Where(m => m.spid == CommBusiness.SPID && m.status == 1).ToList();
            if (groupList == null)
            {
                return null;
            }
            var grouplist1 = groupList.Convert<List<t_cook_group>, List<t_cook_groupDto>>();
            foreach(var groupitem in grouplist1)
            {
                groupitem.DetailList = QueryCookGroupDetailList(groupitem.groupid);
                // ProductCookList is created only when null, so entries already present on the Dto
                // are kept and the items are appended after them.
                if (groupitem.ProductCookList == null)
                {
                    groupitem.ProductCookList = new List<t_product_cookDto>();
                }
                foreach (var item in groupitem.DetailList)
                {
                    var t_product_cookDto = item.Convert<t_cook_infoDto, t_product_cookDto>();
                    // cookcode comes from the item's code, and editqtyflag is inherited from the
                    // group, not from the item.
                    t_product_cookDto.cookcode = item.code;
                    t_product_cookDto.editqtyflag = groupitem.editqtyflag;
                    groupitem.ProductCookList.Add(t_product_cookDto);
                }
            }
            return grouplist1;
        }

        /// <summary>
        /// 查询商品带属性清单
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public List<t_cook_groupDto> QueryProductCookGroupWithDtailList(string productid)
        {
            //优先选择店铺绑定菜品属性
            var sqlcommand = DbHelper.DbContext.From<t_product_cook>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.productid == productid && m.status == 1);
            // If the product has any active store-bound attribute rows, the store version replaces
            // the tenant-wide result entirely.
            if (sqlcommand.Exists())
            {
                return QueryProductCookGroupWithDtailListByStore(productid);
            }
            var grouplist1 = new List<t_cook_groupDto> { };
            // DISTINCT collapses the many t_product_cook rows each group joins. groupidnumber
            // casts the six characters from position 4 of groupid (SUBSTR is 1-based) to a number,
            // so groups with equal number sort numerically by that part of the id.
            var sql = $"SELECT DISTINCT a.*,cast(SUBSTR(a.groupid, 4, 6) as unsigned) groupidnumber from t_cook_group a INNER JOIN t_product_cook t on a.spid=t.spid and a.groupid=t.groupid  where a.spid= {CommBusiness.GetSPID()} and productid=@productid and a.status=1 and t.status=1 ORDER BY number,groupidnumber ";
            grouplist1 = DbHelper.DbContext.Query<t_cook_groupDto>(sql, new { productid }).ToList();
            if (grouplist1 != null)
            {
                foreach (var groupitem in grouplist1)
                {
                    // One extra query per group fills its tenant-wide attribute rows for this
                    // product.
                    groupitem.ProductCookList = QueryProductCookGroupDetailList(productid, groupitem.groupid);
                }
            }
            return grouplist1;
        }

        public List<t_cook_groupDto> QueryProductCookGroupWithDtailListByStore(string productid)
        {
            var grouplist1 = new List<t_cook_groupDto> { };
            // Same shape as the tenant-wide query, but the join and the filter also require the
            // current store id.
            var sql = $"SELECT DISTINCT a.*,cast(SUBSTR(a.groupid, 4, 6) as unsigned) groupidnumber from t_cook_group a INNER JOIN t_product_cook t on a.spid=t.spid and a.sid=t.sid and a.groupid=t.groupid where a.spid= {CommBusiness.GetSPID()} and a.sid={CommBusiness.GetSID()} and productid=@productid and a.status=1 and t.status=1 ORDER BY number,groupidnumber";
            grouplist1 = DbHelper.DbContext.Query<t_cook_groupDto>(sql, new { productid }).ToList();
            if (grouplist1 != null)
            {
                foreach (var groupitem in grouplist1)
                {
                    groupitem.ProductCookList = QueryProductCookGroupDetailListByStore(productid, groupitem.groupid);
                }
            }
            return grouplist1;
        }

        public List<t_product_cookDto> QueryProductCookGroupDetailListByStore(string productid, string groupid)
        {
            // Store-bound attribute rows of one product and group, ordered by number.
            var sql = $"SELECT * from t_product_cook where spid={CommBusiness.GetSPID()} and sid={CommBusiness.GetSID()}  and productid=@productid and groupid=@groupid and status=1 ORDER BY number";
            var templist = DbHelper.DbContext.Query<t_product_cookDto>(sql, new { productid, groupid }).ToList();
            return templist;
        }

        public List<t_product_cookDto> QueryProductCookGroupDetailList(string productid, string groupid)
        {
            // Tenant-wide attribute rows of one product and group; rows of any store are included.
            var sql = $"SELECT * from t_product_cook where spid={CommBusiness.GetSPID()}  and productid=@productid and groupid=@groupid and status=1 ORDER BY number";
            var templist = DbHelper.DbContext.Query<t_product_cookDto>(sql, new { productid, groupid }).ToList();
            return templist;
        }

        public int QueryProductCookCount(string productid)
        {
            // Inner query: the distinct active groups bound to the product across the tenant.
            var gogsql = $"SELECT DISTINCT a.groupid from t_cook_group a INNER JOIN t_product_cook t on a.spid=t.spid and a.groupid=t.groupid  where a.spid= {CommBusiness.GetSPID()} and productid=@productid and a.status=1 and t.status=1 ";
            // Result = distinct typeid values among the active, non-stopped items of those groups
            // + the number of those groups. Example: 2 groups whose items carry 3 distinct typeids
            // gives 5.
            var sql = $"select count(DISTINCT t.typeid)+count(DISTINCT cook1.groupid) from ({gogsql}) cook1,t_cook_info t where t.spid={CommBusiness.GetSPID()} and t.groupid=cook1.groupid  and t.stopflag=0  and t.status = 1";
            var obj = DbHelper.DbContext.ExecuteScalar<object>(sql, new { productid });
            // A null scalar is read as 0.
            if (obj != null)
                return Convert.ToInt32(obj);
            return 0;
        }

        public int QueryProductSpecCount(string productid)
        {
            // Counts the tenant-wide active specs of a product, regardless of store.
            string sql = string.Format("select count(1)  from t_bi_product_spec where spid={0} and productid=@productid and status=1", CommBusiness.GetSPID());
            var obj = DbHelper.DbContext.ExecuteScalar<object>(sql, new { productid });
            if (obj != null)
                return Convert.ToInt32(obj);
            return 0;
        }

        public List<t_bi_typeDto> QueryProductTypeList()
        {
            // Keeps any active type whose stopflag is not 1.
            var type = DbHelper.DbContext.From<t_bi_type>().Where(m => m.spid == CommBusiness.SPID && m.status == 1 && m.stopflag != 1).ToList();
            if (type != null)
                return type.Convert<List<t_bi_type>, List<t_bi_typeDto>>();
            return null;
        }

        public List<T> GetData<T>(string FormName, string AndCondition = null, string Groupby = null)
        {
            var result = new List<T>();
            // AndCondition directly follows "where", so it must be a complete predicate. Groupby
            // is appended last. The tenant id here comes from CommBusiness.systemParam.spid.
            return DbHelper.ExecuteList<T>("SELECT * FROM " + FormName + " where " + AndCondition + " and spid=" + CommBusiness.systemParam.spid + " " + Groupby);
        }

        public List<t_bi_unitDto> QueryUnitList()
        {
            // Active units of the tenant, mapped to Dtos.
            var unitList = DbHelper.DbContext.From<t_bi_unit>().Where(m => m.spid == CommBusiness.SPID && m.status == 1).Select().ToList();
            if (unitList != null)
                return unitList.Convert<List<t_bi_unit>, List<t_bi_unitDto>>();
            return null;
        }

        public List<combGroupDto> QueryProductCombGroupWithDtailList(string productid)
        {
            var grouplist1 = new List<combGroupDto> { };
            // Combo groups of the current store that are bound to the product through
            // t_product_comb. DISTINCT removes the repeats from the join.
            var sql = $"SELECT DISTINCT a.* from t_comb_group a INNER JOIN t_product_comb s on a.spid=s.spid and a.groupid = s.groupid where a.spid={CommBusiness.GetSPID()} and  a.sid={CommBusiness.GetSID()} and a.status=1 and s.productid = @productid ORDER BY a.number";
            grouplist1 = DbHelper.DbContext.Query<combGroupDto>(sql, new { productid }).ToList();
            if (grouplist1 != null)
            {
                foreach (var groupitem in grouplist1)
                {
                    groupitem.CombDetailList = QueryCombDetailList(groupitem.groupid);
                }
            }
            // Re-sorting by id in memory replaces the SQL order by number, so callers receive
            // groups in id order.
            grouplist1 = grouplist1 != null ? grouplist1.OrderBy(c => c.id).ToList() : null;
            return grouplist1;
        }

        public List<t_bi_comb_setDto> QueryCombDetailList(string groupid)
        {
            // Active combo entries of one group for the current store; the product is not part of
            // this filter.
            var sql = $"SELECT t.* from t_comb_setinfo t where t.spid={CommBusiness.GetSPID()} and t.sid={CommBusiness.GetSID()} and t.status = 1 and t.groupid=@groupid  ";
            var templist=DbHelper.DbContext.Query<t_bi_comb_setDto>(sql, new { groupid }).ToList();
            return templist;
        }

        public t_bi_productDto QueryProductByBarcode(string barcode)
        {

            // Looks up the active product of the tenant with this barcode and maps it to a Dto.
            var productDto = DbHelper.DbContext.From<t_bi_product>().Where(m => m.spid == CommBusiness.SPID && m.barcode==barcode && m.status == 1).Single().Convert<t_bi_product, t_bi_productDto>();
            return productDto;
        }

        public void UpdateProductTypeList(List<t_bi_typeDto> list)
        {
            // A null or empty list returns at once, without touching the database.
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Rows are matched by id alone. Execute receives one parameter array per item and
                // runs the statement once for each.
                var sqltxt = "update t_bi_type set discount = @discount where id = @id ";
                var dataList = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    var paramers1 = new[] {
                        new SQLiteParameter("@id", item.id),
                        new SQLiteParameter("@discount", item.discount)
                    };
                    dataList.Add(paramers1);
                }
                DbHelper.DbContext.Execute(sqltxt, dataList);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller cannot tell whether any discount
                // was written.
                Log4NetService.NotesToFile("UpdateProductTypeList错误：" + ex.Message);
            }

        }

        public List<t_bi_typeDto> GetLevel1TypeList()
        {
            var result = new List<t_bi_typeDto> { };
            // Top-level types are those with an empty typeid1. Types used as typeid1 by any active
            // product are excluded, as are stopped and inactive ones.
            var sql = $"SELECT * from t_bi_type where  typeid not in (SELECT DISTINCT t.typeid1 from t_bi_product t where t.spid={CommBusiness.GetSPID()} and t.status=1) and  spid={CommBusiness.GetSPID()} and status=1 and stopflag = 0 and typeid1 = '' order by number,typeid";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        public List<t_bi_typeDto> GetLevel2TypeList(string typeid1)
        {
            var result = new List<t_bi_typeDto> { };
            // Active, non-stopped types not used as typeid2 by any active product. A non-blank
            // typeid1 limits them to that parent.
            var sql = $"SELECT * from t_bi_type where  typeid not in (SELECT DISTINCT t.typeid2 from t_bi_product t where t.spid={CommBusiness.GetSPID()} and t.status=1) and  spid={CommBusiness.GetSPID()} and status=1 and stopflag = 0";
            if (!string.IsNullOrWhiteSpace(typeid1))
            {
                sql += " and typeid1 = @typeid1";
            }
            sql += "  order by number,typeid";
            // typeid1 is always passed as a parameter; the SQL references it only when the parent
            // filter was added.
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql, new { typeid1 }).ToList();
        }

        public int CheckHasLevel2Types()
        {
            // Returns 1 when at least one active, non-stopped level-2 type exists, and 0
            // otherwise, including when the scalar is null.
            var sql = $"select count(1)  from t_bi_type where spid={CommBusiness.GetSPID()} and stopflag=0 and status=1 and level=2";
            var obj = DbHelper.DbContext.ExecuteScalar(sql);
            if (obj != null)
            {
                if (Convert.ToInt32(obj) <= 0)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            return 0;
        }

        public t_bi_product_specDto QueryProductSpec(string productid, string specid)
        {
            // Looks up one spec of a product by specid, tenant-wide.
            var productsepcDto = DbHelper.DbContext.From<t_bi_product_spec>().Where(m => m.spid == CommBusiness.SPID && m.productid == productid && m.status == 1 && m.specid == specid).Single().Convert<t_bi_product_spec, t_bi_product_specDto>();
            return productsepcDto;
        }

        public List<t_mealbase_infoDto> GetMealBaseInfo()
        {
            var result = new List<t_mealbase_infoDto> { };
            // Meal base rows of the current store and tenant.
            var sql = $"SELECT * from t_mealbase_info where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()} ";
            return DbHelper.DbContext.Query<t_mealbase_infoDto>(sql).ToList();
        }

        public void InsertMealBaseInfo(List<t_mealbase_infoDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // REPLACE INTO deletes any existing row that conflicts on a unique or primary key
                // and inserts the new one, so resending a row overwrites it. One parameter set is
                // built per item.
                var sqltxt = @"REPLACE INTO t_mealbase_info(sid,spid,comno,mealbaseno,computername) 
                                    VALUES (@sid,@spid,@comno,@mealbaseno,@computername);";
                var dataList = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    var paramers1 = new[] {
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@comno", item.comno),
                        new SQLiteParameter("@mealbaseno", item.mealbaseno),
                        new SQLiteParameter("@computername", item.computername)
                    };
                    dataList.Add(paramers1);
                }
                DbHelper.DbContext.Execute(sqltxt, dataList);
            }
            catch (Exception ex)
            {
                // As in UpdateProductTypeList, failures are only logged.
                Log4NetService.NotesToFile("InsertMealBaseInfo错误：" + ex.Message);
            }

        }

        public List<t_mealorder_infoDto> GetMealOrderInfo()
        {
            var result = new List<t_mealorder_infoDto> { };
            // Meal order rows of the current store and tenant.
            var sql = $"SELECT * from t_mealorder_info where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()} ";
            return DbHelper.DbContext.Query<t_mealorder_infoDto>(sql).ToList();
        }

        public void InsertMealOrderInfo(List<t_mealorder_infoDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Same REPLACE INTO batch pattern as InsertMealBaseInfo, over the order table's
                // six columns.
                var sqltxt = @"REPLACE INTO t_mealorder_info(sid,spid,mealbaseno,mealorderno,mealradinno,susercode) 
                                    VALUES (@sid,@spid,@mealbaseno,@mealorderno,@mealradinno,@susercode);";
                var dataList = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    var paramers1 = new[] {
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@mealbaseno", item.mealbaseno),
                        new SQLiteParameter("@mealorderno", item.mealorderno),
                        new SQLiteParameter("@mealradinno", item.mealradinno),
                        new SQLiteParameter("@susercode", item.susercode)
                    };
                    dataList.Add(paramers1);
                }
                DbHelper.DbContext.Execute(sqltxt, dataList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMealOrderInfo错误：" + ex.Message);
            }

        }

        public List<t_recommended_productDto> GetRecommendedProductInfo()
        {
            var result = new List<t_recommended_productDto> { };
            // Recommended product rows of the current store and tenant.
            var sql = $"SELECT * from t_recommended_product where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()} ";
            return DbHelper.DbContext.Query<t_recommended_productDto>(sql).ToList();
        }

        public void InsertRecommendedProductInfo(List<t_recommended_productDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Same REPLACE INTO batch pattern; failures are logged, not thrown.
                var sqltxt = @"REPLACE INTO t_recommended_product(sid,spid,recommproductcode,recommproductname) 
                                    VALUES (@sid,@spid,@recommproductcode,@recommproductname);";
                var dataList = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    var paramers1 = new[] {
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@recommproductcode", item.recommproductcode),
                        new SQLiteParameter("@recommproductname", item.recommproductname)
                    };
                    dataList.Add(paramers1);
                }
                DbHelper.DbContext.Execute(sqltxt, dataList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertRecommendedProductInfo 错误：" + ex.Message);
            }
        }

        public List<t_short_messageDto> GetShortMessage()
        {
            var result = new List<t_short_messageDto> { };
            // Short message rows of the current store and tenant.
            var sql = $"SELECT * from t_short_message where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()} ";
            return DbHelper.DbContext.Query<t_short_messageDto>(sql).ToList();
        }

        public void InsertShortMessage(List<t_short_messageDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return;
            }
            try
            {
                // Same REPLACE INTO batch pattern, keyed by the table's own unique columns.
                var sqltxt = @"REPLACE INTO t_short_message(sid,spid,messagecode,messagecontent) 
                                    VALUES (@sid,@spid,@messagecode,@messagecontent);";
                var dataList = new List<SQLiteParameter[]>();
                foreach (var item in list)
                {
                    var paramers1 = new[] {
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@messagecode", item.messagecode),
                        new SQLiteParameter("@messagecontent", item.messagecontent)
                    };
                    dataList.Add(paramers1);
                }
                DbHelper.DbContext.Execute(sqltxt, dataList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertShortMessage错误：" + ex.Message);
            }

        }

        public void DeleteAllMealInfo()  
	    {
            var sqlstr1 = $"DELETE from t_mealbase_info  where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()};";
            var sqlstr2 = $"DELETE from t_mealorder_info where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()};";
            var sqlstr3 = $"DELETE from t_recommended_product  where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()};";
            var sqlstr4 = $"DELETE from t_short_message where sid ={CommBusiness.GetSID()} and spid={CommBusiness.GetSPID()};";
            // The four DELETE statements are joined with semicolons and sent in one ExecuteSql
            // call. They clear the four tables filled by the Insert methods, for the current store
            // only.
            DbHelper.ExecuteSql(sqlstr1+sqlstr2+sqlstr3+sqlstr4);
	    }

        public List<t_bi_productDto> GetALLProductList()
        {
            // No status filter, so inactive products are returned too.
            var sql = $"SELECT * from t_bi_product where spid={CommBusiness.GetSPID()}";
            return DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
        }

        public List<t_bi_productDto> GetAIPLUProductList()
        {
            var sql = $"SELECT * from t_bi_product where spid={CommBusiness.GetSPID()}";
            // Requires posnthirdflag=1 and at least one of aiflag, imageflag1 or imageflag2. There
            // is no status filter.
            sql += " and posnthirdflag=1 and (aiflag=1 or imageflag1=1 or imageflag2=1)";
            return DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
        }

        /// <summary>
        /// Collects the default entries (defflag 1) of every combo group of the product into one
        /// flat list. Returns null only when the group list is null.
        /// </summary>
        public List<t_bi_comb_setDto> GetAutoCombDetailList(string productid)
        {
            var ps = new List<t_bi_comb_setDto> { };
           var combList= QueryProductCombGroupWithDtailList(productid);
            if (combList == null)
            {
                return null;
            }
            foreach(var combitem in combList)
            {
                if (combitem.CombDetailList == null) {
                    continue;
                }
                foreach(var p in combitem.CombDetailList)
                {
                    if (p.defflag == 1)
                    {
                        // Each default entry is preselected with its configured qty as the input
                        // quantity. This modifies the Dtos just loaded by
                        // QueryProductCombGroupWithDtailList.
                        p.inputqty = p.qty;
                        p.IsSelected = true;
                        ps.Add(p);
                    }
                }
            }
            return ps;
        }

        public t_bi_product_dateDto QueryProductDate(string productid)
        {
            return DbHelper.DbContext.From<t_bi_product_date>().Where(m => m.spid == CommBusiness.SPID && m.productid == productid && m.status == 1).Single().Convert<t_bi_product_date, t_bi_product_dateDto>();
        }

        /// <summary>
        /// Decides whether the product is on sale now. saledateflag 1 or a missing date row means
        /// always on sale. Otherwise the date range, the weekday or day-of-month cycle, and the
        /// time slots are checked in that order, and any failed check returns false.
        /// </summary>
        public bool CheckProductDate(t_bi_productDto productDto)
        {
            if (productDto.saledateflag == 1)
            {
                return true;
            }
            var productDateDto = QueryProductDate(productDto.productid);
            if (productDateDto == null)
            {
                return true;
            }
                var now = CommBusiness.GetDateTimeNow();
            // The range is checked only when both dates are set. It compares calendar dates, so
            // both end days are inclusive.
            if (productDateDto.begindate != default(DateTime) && productDateDto.enddate!= default(DateTime))
            {
                if(now.Date<productDateDto.begindate.Date || now.Date > productDateDto.enddate.Date)
                {
                    return false;
                }
            }

            if (productDateDto.cycletype == 2)//按周
            {
                // DayOfWeek puts Sunday at 0; remapping it to 7 gives Monday 1 to Sunday 7, which
                // indexes saleweek. On Wednesday, saleweek[2] must be '1'.
                int week = (int)now.DayOfWeek;
                if (week == 0)
                    week = 7;
                // A saleweek shorter than the weekday number lets that day pass.
                if (productDateDto.saleweek.Length >= week && productDateDto.saleweek[week-1]!='1')
                {
                    return false;
                }
            }
            else if (productDateDto.cycletype == 3)//按月
            {
                //1,2,3,31

                var cash3 = false;
                // ","[0] is the comma char. Entries are trimmed and compared with the day number
                // as text, so day 5 matches "5" but not "05".
                foreach (var c3 in productDateDto.salemonth.Split(","[0]))
                {
                    if (c3.Trim().Equals(now.Date.Day.ToString()))
                    {
                        cash3 = true;
                        break;
                    }
                }
                if (!cash3)
                {
                    return false;
                }
            }

            if (productDateDto.timetype == 2)
            {
                var cash = false;
                // saletime holds slots separated by '|', each in the form "HH:mm-HH:mm". Pieces
                // without a '-' are skipped.
                foreach (var time in productDateDto.saletime.Split('|'))
                {
                    var times = time.Split('-');
                    if (times.Length > 1)
                    {
                        DateTime t1 = default(DateTime), t2 = default(DateTime);
                        try
                        {
                            // Hours and minutes are read at fixed positions 0 and 3, so times need
                            // two-digit hours. The start gets second 0 and the end second 59, so
                            // "11:00-13:30" accepts 11:00:00 through 13:30:59.
                            t1 = new DateTime(now.Year, now.Month,now.Day,int.Parse(times[0].Substring(0,2)), int.Parse(times[0].Substring(3, 2)), 0);
                            t2 = new DateTime(now.Year, now.Month,now.Day, int.Parse(times[1].Substring(0,2)), int.Parse(times[1].Substring(3,2)), 59);
                        }
                        catch
                        {

                        }
                        // If parsing threw, t2 is still default(DateTime), so now <= t2 fails and
                        // that slot never matches.
                        if (now >= t1 && now <= t2)
                        {
                            cash = true;
                            break;
                        }
                    }
                }
                if (!cash)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a readable summary of the same date row that CheckProductDate checks;
        /// saledateflag is not consulted. Returns an empty string when there is no row.
        /// </summary>
        public string GetProductDateText(string productid)
        {
            var productDateDto = QueryProductDate(productid);
            if (productDateDto == null)
            {
                return "";
            }
            var text = "";
            if (productDateDto.begindate == default(DateTime))
            {
                text = "全部有效期";
            }
            else
            {
                // Only begindate decides between the unlimited text and the range text.
                text = "有效期" + productDateDto.begindate.ToString("yyyy-MM-dd") + "~" + productDateDto.enddate.ToString("yyyy-MM-dd");
            }
            if (productDateDto.cycletype == 1)
            {
                text += " 全部星期";
            }
            else if (productDateDto.cycletype == 2)
            {
                text += "可售星期:";
                // Each '1' at position i adds the weekday name for i + 1 with a separator, and the
                // trailing separator is then trimmed.
                for (int i = 0; i < productDateDto.saleweek.Length; i++)
                {
                    if (productDateDto.saleweek.Substring(i,1)== "1")
                    {
                        text += CommBusiness.ConvertToWeekDayText(i + 1) + "、";
                    }
                }
                text = text.TrimEnd('、');
            }
            else if (productDateDto.cycletype == 3)
            {
               // The comma-separated day list is shown with commas swapped for the separator.
               text+=  " 可售月："+ productDateDto.salemonth.Replace(',', '、');
            }
            if (productDateDto.timetype == 1)
            {
                text += " 全天";
            }
            else
            {
                // Any timetype other than 1 lists the raw slots, with '|' swapped for the
                // separator.
                text += " 可售时段:" + productDateDto.saletime.Replace('|', '、') + "";
            }
            return text;
        }
    }
}
