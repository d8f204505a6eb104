/*
 * Reads and maintains the product catalogue in a SQLite store for the current spid and, for some
 * tables, the current sid. Both values are taken from CommBusiness on every call. Most reads build
 * SQL text with string.Format and escape quoted values through SqlText, or use the DbContext
 * From<T>().Where() chain followed by DtoMapper conversion; writes send one SQLiteParameter array
 * per item to DbContext.Execute. The paging methods can reserve slots in each page for placeholder
 * rows that mark the previous and next page. The cook-method and combo lookups prefer store-level
 * (sid) rows and fall back to sid 0 rows. CheckProductDate and GetProductDateText read the same
 * product date row to test or describe when a product may be sold.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Has no fields of its own, so every result depends on the spid and sid values CommBusiness
    /// holds at the moment of the call.
    /// </summary>
    public class ProductBusiness : IProductBusiness
    {
        public List<t_bi_typeDto> GetBindTypeList()
        {
            List<t_bi_typeDto> list = new List<t_bi_typeDto>();
            // Returns only shown, active, non-stopped types for the current spid; the list
            // declared above is never filled or returned.
            string sql = "select * from t_bi_type where status=1 and pcshowflag=1 and stopflag!=1 and " + "spid=" + CommBusiness.GetSPID().ToString() + "";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        public List<t_bi_typeDto> QueryAllType()
        {
            List<t_bi_typeDto> dtolist = new List<t_bi_typeDto>();
            // Applies no status, stop or show filter, so disabled types are returned too, ordered
            // by qzsort ascending.
            string sql = "select * from t_bi_type where 1=1 and " + "spid=" + CommBusiness.GetSPID().ToString() + " Order by qzsort";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        /// <summary>
        /// 查询所有商品
        /// </summary>
        /// <param name="Condition">AND TableName.自定義字段='條件'</param>
        /// <returns></returns>
        public DataTable GetAllProductData(string Condition = "")
        {
            DataTable dt = new DataTable();
            // Condition is appended to the SQL text unchanged, so it must begin with its own AND,
            // for example " AND name='x'"; the default empty string returns every product row for
            // the spid.
            dt = DbHelper.ExecuteDataTable($@"select * from t_bi_product where 1=1 and spid={CommBusiness.GetSPID().ToString()} {Condition}");
            return dt;
        }

        // DataRow 转换为商品
        public T DataRowToModel<T>(DataRow DataRow)
        {
            // Delegates the column-to-property mapping entirely to DbHelper.DataRowToModel.
            return DbHelper.DataRowToModel<T>(DataRow);
        }

        /// <summary>
        /// 商品查询总分页
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public BusinessResult GetBindProductDishList(string sqrystr, string code, int pagesize, int page)
        {
            int totalcount = 0; // 总行数
            int pagecount = 0; // 总页数
            // The row query and the count query start with the same filters, and every clause
            // added below is appended to both so that the total matches the rows being paged.
            string sql = string.Format(@"select * from t_bi_product where status=1 and stopflag!=1 and pcshowflag=1 and saleflag=1 and dishesflag=1 and spid={0}", CommBusiness.GetSPID());
            string sqlCount = string.Format(@"select count(*) as productcount from t_bi_product where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and dishesflag=1 and spid={0}", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                // Prefix match on typeid: code "01" becomes "typeid like '01%'". SqlText doubles
                // single quotes only, so any % or _ in code still act as LIKE wildcards.
                sql += string.Format(@" and typeid like '{0}%' ", SqlText(code));
                sqlCount += string.Format(@" and typeid like '{0}%' ", SqlText(code));
            }
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                // sqrystr is appended raw with no separator, so the caller must supply a leading "
                // and ..." clause.
                sql += sqrystr;
                sqlCount += sqrystr;
            }
            // Plain offset paging ordered by disheid descending: pagesize 20 and page 3 give
            // "limit 20 OFFSET 40".
            sql += " order by disheid desc limit " + pagesize.ToString() + " OFFSET " + ((page - 1) * pagesize).ToString() + ";";
            List<t_bi_productDto> productdatalist = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            // The total is counted only on page 1; later pages return 0 for both totals, so
            // callers must keep the counts from the first page.
            if (page == 1 && pagesize > 0)
            {
                totalcount = DbHelper.DbContext.ExecuteScalar<int>(sqlCount);
                // Ceiling division: 45 rows at 20 per page gives 45/20 = 2, plus 1 for the
                // remainder 5, so 3 pages.
                pagecount = totalcount / pagesize + (totalcount % pagesize > 0 ? 1 : 0);
            }

            return new BusinessResult(true, "", totalcount, pagecount, productdatalist);
        }

        /// <summary>
        /// 商品查询分页
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public BusinessResult GetBindProductList(t_bi_typeDto typeDto, string code, int pagesize, int page, int aistudyFlag = 0, int pagetype = 0)
        {
            int totalcount = 0; // 总行数
            int pagecount = 0; // 总页数
            int realpagesize = 0; // 实际每页数
            int realpageoffset = 0; // 偏移值
            Stopwatch sw = new Stopwatch();
            sw.Start(); //  开始监视代码运行时间
            string sql = string.Format(@"select * from t_bi_product where status=1 and stopflag!=1 and pcshowflag=1 and saleflag=1 and dishesflag=1 and spid={0}", CommBusiness.GetSPID());
            string sqlCount = string.Format(@"select count(*) as productcount from t_bi_product where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and dishesflag=1 and spid={0}", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += string.Format(@" and typeid like '{0}%' ", SqlText(code));
                sqlCount += string.Format(@" and typeid like '{0}%' ", SqlText(code));
            }
            // 添加类别判断
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                // Narrows the list to the subtree of the chosen type: a level-1 type is matched
                // against typeid1 and a level-2 type against typeid2. Any other level adds no type
                // filter at all.
                switch (typeDto.level)
                {
                    case 1: // 该类是第一级,则后面只选择该类之下的
                        sql += string.Format(@" and typeid1='{0}' ", SqlText(typeDto.typeid));
                        sqlCount += string.Format(@" and typeid1='{0}' ", SqlText(typeDto.typeid));
                        break;
                    case 2: // 该类是第二级,则后面只选择该类之下的
                        sql += string.Format(@" and typeid2='{0}' ", SqlText(typeDto.typeid));
                        sqlCount += string.Format(@" and typeid2='{0}' ", SqlText(typeDto.typeid));
                        break;
                    default:
                        break;
                }
            }
            // Only the value 1 restricts the list to products with aistudyflag set; any other
            // value leaves it unrestricted.
            if (aistudyFlag == 1)
            {
                sql += @" and aistudyflag=1 ";
                sqlCount += @" and aistudyflag=1 ";
            }
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                // When a type is chosen, rows sort by disheid ascending and then qzsort
                // descending; otherwise they sort by qzsort descending only.
                sql += @" order by disheid,qzsort desc";
            }
            else
            {
                sql += @" order by qzsort desc";
            }
            // pagetype 1 keeps room in each page for navigation placeholders. Page 1 holds
            // pagesize-1 products, leaving one slot for "next". Every later page holds pagesize-2
            // products, leaving slots for both "previous" and "next".
            if (pagetype == 1)
            {
                if (page == 1)
                {
                    realpagesize = pagesize - 1;
                    realpageoffset = 0;
                }
                else
                {
                    realpagesize = pagesize - 2;
                    if (page > 1)
                    {
                        // Offset is the size of page 1 plus the full later pages before this one.
                        // With pagesize 10: page 2 starts at 9, page 3 at 9+8 = 17, and page 4 at
                        // 9+16 = 25.
                        realpageoffset = (pagesize - 1) + ((page - 2) > 0 ? ((page - 2) * (pagesize - 2)) : 0);
                    }
                }
            }
            else
            {
                realpagesize = pagesize;
                // Without reserved slots, page n starts at (n-1)*pagesize.
                realpageoffset = (page - 1) * pagesize;
            }
            sql += " limit " + realpagesize.ToString() + " OFFSET " + realpageoffset.ToString() + ";";
            List<t_bi_productDto> productdatalist = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();

            // With pagetype 1 the count runs on every page, because the "next" placeholder below
            // needs pagecount to know whether this is the last page.
            if ((page == 1 && pagesize > 0) || pagetype == 1)
            {
                totalcount = DbHelper.DbContext.ExecuteScalar<int>(sqlCount);
                if (pagetype == 1 && totalcount > 0)
                {
                    int p1size = pagesize - 1;
                    int p2size = pagesize - 2;
                    double be = totalcount - p1size;
                    // be is the number of rows left after page 1. With pagesize 10 and 30 rows, be
                    // = 21, 21/8 rounds up to 3, plus page 1 gives 4 pages holding 9+8+8+5. With 9
                    // rows or fewer, be <= 0 and the result is 1 page.
                    pagecount = (be <= 0 ? 0 : (int)Math.Ceiling(be / p2size)) + 1;
                }
                else
                {
                    // A total of 0, including under pagetype 1, lands here and gives 0 pages, so
                    // no "next" placeholder is added.
                    pagecount = totalcount / pagesize + (totalcount % pagesize > 0 ? 1 : 0);
                }
            }
            if (pagetype == 1)
            {
                // Placeholder rows carry the Constants flag values as productid so callers can
                // tell them apart from real products. They are appended after the products, into
                // the slots kept free by the smaller limit above.
                if (page > 1)
                {
                    productdatalist.Add(new t_bi_productDto() { productid = Constants.UpPageFlag, name = "-上一页菜品-" });
                }
                if (page < pagecount)
                {
                    productdatalist.Add(new t_bi_productDto() { productid = Constants.DownPageFlag, name = "-下一页菜品-" });
                }
            }
            sw.Stop(); // 停止监视
            // Logs the elapsed time of both queries together, including the count query when it
            // ran.
            Log4NetService.NotesToFile("查询菜品列表-查询结束，用时" + sw.ElapsedMilliseconds + "ms");
            return new BusinessResult(true, "", totalcount, pagecount, productdatalist);
        }


        /// <summary>
        /// 商品查询分页
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public BusinessResult GetBindProductWarnList(t_bi_typeDto typeDto, string code, int pagesize, int page)
        {
            int totalcount = 0; // 总行数
            int pagecount = 0; // 总页数
            int realpagesize = 0; // 实际每页数
            int realpageoffset = 0; // 偏移值
            Stopwatch sw = new Stopwatch();
            sw.Start(); //  开始监视代码运行时间
            // Same filters as the product list, plus an sid filter, on t_bi_productwarn.
            string sql = string.Format(@"select * from t_bi_productwarn where status=1 and stopflag!=1 and pcshowflag=1 and saleflag=1 and dishesflag=1 and spid={0} and sid = {1}", CommBusiness.GetSPID(), CommBusiness.GetSID());
            string sqlCount = string.Format(@"select count(*) as productcount from t_bi_productwarn where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and dishesflag=1 and spid={0} and sid = {1}", CommBusiness.GetSPID(), CommBusiness.GetSID());
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql += string.Format(@" and typeid like '{0}%' ", SqlText(code));
                sqlCount += string.Format(@" and typeid like '{0}%' ", SqlText(code));
            }
            // 添加类别判断
            if (typeDto != null && !string.IsNullOrWhiteSpace(typeDto.typeid))
            {
                switch (typeDto.level)
                {
                    case 1: // 该类是第一级,则后面只选择该类之下的
                        sql += string.Format(@" and typeid1='{0}' ", SqlText(typeDto.typeid));
                        sqlCount += string.Format(@" and typeid1='{0}' ", SqlText(typeDto.typeid));
                        break;
                    case 2: // 该类是第二级,则后面只选择该类之下的
                        sql += string.Format(@" and typeid2='{0}' ", SqlText(typeDto.typeid));
                        sqlCount += string.Format(@" and typeid2='{0}' ", SqlText(typeDto.typeid));
                        break;
                    default:
                        break;
                }
            }
            sql += @" order by qzsort desc";
            // This list always uses the reserved-slot layout that GetBindProductList uses only
            // under pagetype 1: pagesize-1 rows on page 1 and pagesize-2 rows on later pages.
            if (page == 1)
            {
                realpagesize = pagesize - 1;
                realpageoffset = 0;
            }
            else
            {
                realpagesize = pagesize - 2;
                if (page > 1)
                {
                    realpageoffset = (pagesize - 1) + ((page - 2) > 0 ? ((page - 2) * (pagesize - 2)) : 0);
                }
            }
            sql += " limit " + realpagesize.ToString() + " OFFSET " + realpageoffset.ToString() + ";";
            List<t_bi_productwarnDto> productdatalist = DbHelper.DbContext.Query<t_bi_productwarnDto>(sql).ToList();
            // The total is counted on every call, because the "next" placeholder depends on
            // pagecount on every page.
            totalcount = DbHelper.DbContext.ExecuteScalar<int>(sqlCount);
            int p1size = pagesize - 1;
            int p2size = pagesize - 2;
            double be = totalcount - p1size;
            // Same page-count formula as GetBindProductList under pagetype 1: with pagesize 10 and
            // 30 rows the result is 4 pages.
            pagecount = (be <= 0 ? 0 : (int)Math.Ceiling(be / p2size)) + 1;
            if (page > 1)
            {
                productdatalist.Add(new t_bi_productwarnDto() { productid = Constants.UpPageFlag, name = "-上一页预警-" });
            }
            if (page < pagecount)
            {
                productdatalist.Add(new t_bi_productwarnDto() { productid = Constants.DownPageFlag, name = "-下一页预警-" });
            }
            sw.Stop(); // 停止监视
            Log4NetService.NotesToFile("查询菜品列表-查询结束，用时" + sw.ElapsedMilliseconds + "ms");
            return new BusinessResult(true, "", totalcount, pagecount, productdatalist);
        }

        /// <summary>
        /// 类别查询
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public t_bi_typeDto QueryType(string _typeid)
        {
            // Matches on the CommBusiness.SPID property rather than GetSPID(), and returns the
            // single active type with this typeid.
            return DtoMapper.Convert<t_bi_type, t_bi_typeDto>(DbHelper.DbContext.From<t_bi_type>().Where(c => c.spid == CommBusiness.SPID && c.typeid == _typeid && c.status == 1).Single());
        }

        /// <summary>
        /// 单一商品查询
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public t_bi_productDto QueryProduct(string productid)
        {
            // Looks up one active product by productid within the current spid; the sid is not
            // checked.
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status == 1).Single());
        }

        /// <summary>
        /// 通过productid列表查询商品表转换为Dto
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public List<t_bi_productDto> QueryProductListByProductIds(IEnumerable<string> productid)
        {
            // The Contains call puts the given ids into the filter, so only active products whose
            // id is in the collection are returned, in whatever order the query yields.
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && productid.Contains(c.productid) && c.status == 1).Select().ToList());
        }

        /// <summary>
        /// 商品查询更多
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public List<t_bi_productDto> QueryProductMore(string searchstr)
        {
            List<t_bi_productDto> list = null;
            string sql = string.Format(@"select * from t_bi_product where status=1 and stopflag!=1 and pcshowflag=1 and saleflag=1 and dishesflag=1 and spid={0}", CommBusiness.GetSPID());
            if (!string.IsNullOrWhiteSpace(searchstr))
            {
                // Unlike sqrystr in the paged lists, searchstr is a bare predicate: " and " is
                // added in front of it here, for example "name like '%rice%'".
                sql += string.Format(@" and {0} ", searchstr);
            }

            list = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            if (list == null) list = new List<t_bi_productDto>();
            return list;
        }

        /// <summary>
        /// 单一商品规格信息查询
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public List<t_bi_product_specDto> QueryProductSpecList(string productid)
        {
            List<t_bi_product_spec> list = null;
            // Store-level specs win: if any active spec row for this product exists under the
            // current sid, only those rows are returned.
            if (DbHelper.DbContext.From<t_bi_product_spec>().Exists(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid && c.status == 1))
            {
                list = DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid && c.status == 1).Select().ToList();
            }
            else
            {
                // Fallback when no store rows exist, filtering by spid only, so rows under any
                // sid, including sid 0, are returned.
                list = DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status == 1).Select().ToList();
            }
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_product_spec>, List<t_bi_product_specDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询做法组
        /// </summary>
        /// <returns></returns>
        public List<t_cook_groupDto> QueryCookGroup()
        {
            // All active cook groups for the spid, across every sid, converted as a whole list.
            List<t_cook_group> list = DbHelper.DbContext.From<t_cook_group>().Where(c => c.spid == CommBusiness.SPID && c.status == 1).Select().ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_cook_group>, List<t_cook_groupDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询做法组
        /// </summary>
        /// <returns></returns>
        public List<t_cook_infoDto> QueryCookGroupDetailList(string groupid)
        {
            // Only active, non-stopped detail rows of the current sid in this group are returned,
            // ordered through groupisort and createtime.
            List<t_cook_info> list = DbHelper.DbContext.From<t_cook_info>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.groupid == groupid && c.status == 1 && c.stopflag == 0).OrderBy(a => a.groupisort).OrderBy(a => a.createtime).Select().ToList(); ;
            if (list != null)
            {
                return DtoMapper.Convert<List<t_cook_info>, List<t_cook_infoDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询做法组
        /// </summary>
        /// <returns></returns>
        public List<t_cook_infoDto> QueryAllCookDetailList()
        {
            List<t_cook_info> list = DbHelper.DbContext.From<t_cook_info>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.status == 1 && c.stopflag == 0).Select().ToList(); ;
            if (list != null)
            {
                return DtoMapper.Convert<List<t_cook_info>, List<t_cook_infoDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询做法组
        /// </summary>
        /// <returns></returns>
        public List<t_cook_infoDto> QueryAllCookDetailInfo(string memocode)
        {
            // memocode is compared with mealordercookcode, which limits the result to the cook
            // detail rows carrying that code for the current sid.
            List<t_cook_info> list = DbHelper.DbContext.From<t_cook_info>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.status == 1 && c.stopflag == 0 && c.mealordercookcode == memocode).Select().ToList(); ;
            if (list != null)
            {
                return DtoMapper.Convert<List<t_cook_info>, List<t_cook_infoDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询所有做法组，做法细项
        /// </summary>
        /// <returns></returns>
        public List<t_cook_groupDto> QueryCookGroupWithDtailList()
        {
            // Loads the active groups in gisort and createtime order, then runs one detail query
            // per group in the loop below.
            List<t_cook_group> list = DbHelper.DbContext.From<t_cook_group>().Where(c => c.spid == CommBusiness.SPID && c.status == 1).OrderBy(a => a.gisort).OrderBy(a => a.createtime).Select().ToList();
            if (list == null)
            {
                return null;
            }
            List<t_cook_groupDto> result_list = DtoMapper.Convert<List<t_cook_group>, List<t_cook_groupDto>>(list);
            foreach (t_cook_groupDto g in result_list)
            {
                // DetailList is replaced on each group. ProductCookList is created only when it is
                // null, so any entries the mapper already filled are kept and the converted
                // details are appended after them.
                g.DetailList = QueryCookGroupDetailList(g.groupid);
                if (g.ProductCookList == null)
                {
                    g.ProductCookList = new List<t_product_cookDto>();
                }
                foreach (t_cook_infoDto ci in g.DetailList)
                {
                    t_product_cookDto ciNew = DtoMapper.Convert<t_cook_infoDto, t_product_cookDto>(ci);
                    // The cook detail's code becomes cookcode in the product-cook shape, and
                    // editqtyflag is forced to 0, so the quantity of these entries cannot be
                    // edited.
                    ciNew.cookcode = ci.code;
                    ciNew.editqtyflag = 0;
                    g.ProductCookList.Add(ciNew);
                }
            }
            return result_list;
        }

        /// <summary>
        /// 查询某商品默认做法
        /// </summary>
        public List<t_cook_groupDto> QueryProductCookGroupWithDtailList(string productid)
        {
            // If this product has any active t_product_cook row under the current sid, the whole
            // result comes from the store-level groups; otherwise from the groups stored at sid 0.
            if (DbHelper.DbContext.From<t_product_cook>().Exists(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid && c.status == 1))
            {
                return QueryProductCookGroupWithDtailListByStore(productid);
            }
            else
            {
                List<t_cook_groupDto> result_list = new List<t_cook_groupDto>();
                // Fallback path: groups for the product stored at sid 0, in gisort and createtime
                // order.
                string sql = string.Format(@"select * from t_cook_group where spid = {0} and sid = 0 and status = 1 and productid = '{1}' ", CommBusiness.GetSPID(), SqlText(productid));
                sql += @" order by gisort,createtime";
                result_list = DbHelper.DbContext.Query<t_cook_groupDto>(sql).ToList();
                if (result_list != null)
                {
                    foreach (t_cook_groupDto item in result_list)
                    {
                        // Each sid 0 group gets its items from the t_cook_info join in
                        // QueryProductCookGroupDetailList.
                        item.ProductCookList = this.QueryProductCookGroupDetailList(productid, item.groupid);
                    }
                }
                return result_list;
            }
        }

        /// <summary>
        /// 查询某商品按门店做法
        /// </summary>
        public List<t_cook_groupDto> QueryProductCookGroupWithDtailListByStore(string productid)
        {
            List<t_cook_groupDto> result_list = new List<t_cook_groupDto>();
            // Store-level groups are filtered on stopflag = 0 rather than status = 1, which is the
            // filter the sid 0 path uses.
            string sql = string.Format(@"select * from t_cook_group where spid = {0} and sid = {1} and stopflag = 0 and productid = '{2}' ", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(productid));
            sql += @" order by gisort,createtime";
            result_list = DbHelper.DbContext.Query<t_cook_groupDto>(sql).ToList();
            if (result_list != null)
            {
                foreach (t_cook_groupDto item in result_list)
                {
                    // On the store path each group's items come from
                    // QueryProductCookGroupDetailListByStore, which reads t_cook_group rather than
                    // t_cook_info.
                    item.ProductCookList = this.QueryProductCookGroupDetailListByStore(productid, item.groupid);
                }
            }
            return result_list;
        }


        /// <summary>
        /// 查询某商品默认做法
        /// </summary>
        public List<t_product_cookDto> QueryProductCookGroupDetailListByStore(string productid, string groupid)
        {
            // Reads the group rows themselves and shapes them as t_product_cookDto. The cook code,
            // cook name and combo fields come back as empty strings, while groupname, editqtyflag
            // and max_selected (as maxselected) are carried over. So each store group yields one
            // entry per matching group row.
            string sql = string.Format(@"select '' as productcookcode,'' as cookcode,'' cookname, groupid, '' as comboflag, '' as combostr, groupname, editqtyflag, 
                                            max_selected as maxselected from t_cook_group 
                                            where spid = {0} and sid = {1} and stopflag = 0 and productid ='{2}' and groupid ='{3}' ", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(productid), SqlText(groupid));
            sql += @" order by gisort,createtime";
            return DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
        }

        public List<t_product_cookDto> QueryProductCookDetailListByStore(string productid)
        {
            // Active t_product_cook rows of the current sid for one product; maxselected is fixed
            // at 0 because this table supplies no such column here.
            string sql = string.Format(@"select productcookcode,cookcode,cookname, groupid, comboflag, combostr, groupname, editqtyflag, 0 as maxselected from t_product_cook 
                                            where spid = {0} and sid = {1} and status = 1 and productid ='{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(productid));
            return DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
        }

        /// <summary>
        /// 查询某商品默认做法
        /// </summary>
        public List<t_product_cookDto> QueryProductCookGroupDetailList(string productid, string groupid)
        {
            // The where clause filters on b columns, so only t_cook_info rows with a matching sid
            // 0 group for this product are returned. productcookcode comes back empty and
            // maxselected as 0.
            string sql = string.Format(@"select '' productcookcode, a.cookcode, a.cookname, a.groupid, a.comboflag, a.combostr, a.groupname, a.editqtyflag, 0 as maxselected from t_cook_info as a
                                        left join t_cook_group as b on a.spid = b.spid and a.sid = b.sid and a.groupid = b.groupid
                                        where b.spid = {0}  and b.sid = 0 and b.productid ='{1}' and b.groupid ='{2}' ", CommBusiness.GetSPID(), SqlText(productid), SqlText(groupid));
            // The status filters are added after the join conditions, and the rows are ordered by
            // the item sort fields groupisort and createtime.
            sql += @" and b.status = 1 and a.status = 1 and a.stopflag = 0 order by a.groupisort,a.createtime";
            return DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
        }

        /// <summary>
        /// 查询某商品默认做法数量
        /// </summary>
        public int QueryProductCookCount(string productid)
        {
            // Counts active t_product_cook rows for the product across every sid of the spid; a
            // null scalar is reported as 0.
            string sql = string.Format(@"select count(1) from t_product_cook where spid = {0} and productid ='{1}' and status = 1 ", CommBusiness.GetSPID(), SqlText(productid));
            object a = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (a != null)
            {
                return Convert.ToInt32(a);
            }
            return 0;
        }

        /// <summary>
        /// 查询某商品规格数量
        /// </summary>
        public int QueryProductSpecCount(string productid)
        {
            // Counts active spec rows for the product across every sid of the spid; a null scalar
            // is reported as 0.
            string sql = string.Format(@"select count(1) from t_bi_product_spec where spid = {0} and productid ='{1}' and status = 1 ", CommBusiness.GetSPID(), SqlText(productid));
            object a = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (a != null)
            {
                return Convert.ToInt32(a);
            }
            return 0;
        }

        /// <summary>
        /// 查询类别列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_typeDto> QueryProductTypeList()
        {
            // Active, not stopped, shown types for the spid in qzsort order.
            List<t_bi_type> list = DbHelper.DbContext.From<t_bi_type>().Where(c => c.spid == CommBusiness.SPID && c.status == 1 && c.stopflag != 1 && c.pcshowflag == 1)
                .OrderBy(a => a.qzsort)
                .Select().ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_type>, List<t_bi_typeDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="FormName"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public List<T> GetData<T>(string FormName, string AndCondition = null, string Groupby = null)
        {
            List<T> list = new List<T>();
            // FormName is placed in the SQL as the table name, and AndCondition and Groupby are
            // appended raw in that order. AndCondition must therefore begin with "and", and
            // Groupby with "group by". The spid comes from CommBusiness.systemParam rather than
            // GetSPID().
            list = DbHelper.ExecuteList<T>($@"SELECT * FROM {FormName} WHERE spid={CommBusiness.systemParam.spid} {AndCondition} {Groupby}");
            return list;
        }

        /// <summary>
        /// 查询单位列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_unitDto> QueryUnitList()
        {
            // All active units for the spid.
            List<t_bi_unit> list = DbHelper.DbContext.From<t_bi_unit>().Where(c => c.spid == CommBusiness.SPID && c.status == 1)
                .Select().ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_unit>, List<t_bi_unitDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询某套餐组合信息
        /// </summary>
        public List<combGroupDto> QueryProductCombGroupWithDtailList(string productid)
        {
            List<combGroupDto> result_list = new List<combGroupDto>();
            // sid in (0, current sid) returns both the general and the store-specific combo groups
            // for the product.
            string sql = string.Format(@"select * from t_bi_comb where spid = {0} and sid in(0,{1}) and status = 1 and productid = '{2}' ", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(productid));
            result_list = DbHelper.DbContext.Query<combGroupDto>(sql).ToList();
            if (result_list != null)
            {
                foreach (combGroupDto item in result_list)
                {
                    // Details are fetched per group through the one-argument QueryCombDetailList,
                    // which reads only the current sid, so sid 0 set rows are not included.
                    item.CombDetailList = this.QueryCombDetailList(item.groupid);
                }
            }
            // Ordering by id happens in memory after all detail lists are loaded.
            return result_list == null ? result_list : result_list.OrderBy(c => c.id).ToList();

        }

        /// <summary>
        /// 查询某套餐明细
        /// </summary>
        public List<t_bi_comb_setDto> QueryCombDetailList(string groupid)
        {
            // Active combo set rows of one group, current spid and sid only.
            string sql = string.Format(@"select * from t_bi_comb_set where spid = {0} and sid = {1} and status = 1 and groupid = '{2}' ", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(groupid));
            return DbHelper.DbContext.Query<t_bi_comb_setDto>(sql).ToList();

        }

        /// <summary>
        /// 根据条形码查询商品
        /// </summary>
        /// <param name="productname"></param>
        /// <param name="pagesize"></param>
        /// <param name="pageindex"></param>
        /// <returns></returns>
        public t_bi_productDto QueryProductByBarcode(string barcode)
        {
            // Barcode lookup of one active product within the spid.
            return DtoMapper.Convert<t_bi_product, t_bi_productDto>(DbHelper.DbContext.From<t_bi_product>().Where(c => c.spid == CommBusiness.SPID && c.barcode == barcode && c.status == 1).Single());
        }

        // 更新类别折扣
        public void UpdateProductTypeList(List<t_bi_typeDto> list)
        {
            // An empty or null list is a no-op. Only the discount column is written, matched by
            // id.
            if (list == null || list.Count <= 0) return;
            try
            {
                string sql = @"update t_bi_type set discount=@discount where id = @id ";
                // 使用批量参数化插入
                List<SQLiteParameter[]> parlist = new List<SQLiteParameter[]>();
                foreach (t_bi_typeDto dish in list)
                {
                    SQLiteParameter[] p_bi_pay = new SQLiteParameter[] {
                            new SQLiteParameter("@id", dish.id),
                            new SQLiteParameter("@discount", dish.discount),
                    };
                    parlist.Add(p_bi_pay);
                }
                // One statement text is run with one parameter array per type; how the batch is
                // executed is up to DbContext.Execute.
                DbHelper.DbContext.Execute(sql,parlist);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller gets no signal that the
                // discounts were not saved.
                Log4NetService.NotesToFile("更新类别折扣失败" + ex.Message);
            }
        }

        public List<t_bi_typeDto> GetLevel1TypeList()
        {
            List<t_bi_typeDto> l = new List<t_bi_typeDto>();
            // A level-1 type qualifies if it is shown and active and at least one sellable, shown
            // product has it as typeid1. The first subquery reaches the same set of typeids
            // through level-1 types and adds an spid check on them.
            string sql = @"select * from t_bi_type where status=1 and stopflag!=1 and pcshowflag=1 and level=1 and ("
                + string.Format(@" typeid in(select typeid1 from t_bi_type where status=1 and stopflag!=1 and pcshowflag=1 and level=1 and typeid in(select typeid1 from  t_bi_product where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and spid={0}) and spid={0})", CommBusiness.GetSPID()) //有菜的
                + string.Format(@" or typeid in(select typeid1 from t_bi_product where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and spid={0}) ", CommBusiness.GetSPID()); //有菜的
            // An optional app setting lists extra typeids, separated by commas, that are shown
            // even when no product uses them. Entries are not trimmed, so "A, B" adds " B".
            string showtype = ConfigurationManager.AppSettings[SystemParamConstants.SHOW_TYPE];
            if (!string.IsNullOrWhiteSpace(showtype))
            {
                string[] showtypearr = showtype.Split(',');
                string showstr = "";
                if (showtypearr.Length != 0)
                {
                    foreach (string sarr in showtypearr)
                    {
                        showstr += "'" + SqlText(sarr) + "',";
                    }
                }
                if (!string.IsNullOrWhiteSpace(showstr))
                {
                    // Each configured id is quoted and escaped; the trailing comma is trimmed
                    // before the IN list is closed.
                    sql += " or typeid in(" + showstr.TrimEnd(',') + ")";
                }
            }
            // The closing parenthesis ends the OR group opened at the start, so the configured ids
            // are ORed with the product rules. Sorting by length first puts numeric-looking keys
            // in numeric order: "1", "2", "10" rather than "1", "10", "2".
            sql += @") order by length(qzsort) asc,qzsort; ";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        public List<t_bi_typeDto> GetLevel2TypeList(string typeid1)
        {
            List<t_bi_typeDto> l = new List<t_bi_typeDto>();
            // Only level-2 types that have at least one sellable, shown product under typeid2 are
            // listed.
            string sql = string.Format(@"select * from t_bi_type where status=1 and stopflag!=1 and pcshowflag=1 and level=2 and spid={0} and typeid in(select typeid2 from  t_bi_product where status=1 and stopflag!=1 and saleflag=1 and pcshowflag=1 and spid={0})", CommBusiness.GetSPID()); //有菜的
            if (!string.IsNullOrWhiteSpace(typeid1))
            {
                // A non-blank typeid1 narrows the list to the children of that level-1 type.
                sql += @" and typeid1='" + SqlText(typeid1) + @"' ";
            }
            sql += @" order by qzsort; ";
            return DbHelper.DbContext.Query<t_bi_typeDto>(sql).ToList();
        }

        /// <summary>
        /// 检测是否存在二级类
        /// </summary>
        /// <returns></returns>
        public int CheckHasLevel2Types()
        {
            // Returns 1 when at least one shown level-2 type exists for the spid and 0 otherwise;
            // a null scalar also gives 0.
            string sql = string.Format(@"select count(*) from t_bi_type where status=1 and stopflag!=1 and pcshowflag=1 and level=2 and spid={0} order by qzsort; ", CommBusiness.GetSPID());
            object a = DbHelper.DbContext.ExecuteScalar<object>(sql);
            if (a != null)
            {
                if (Convert.ToInt32(a) <= 0)
                {
                    return 0;
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 单一商品规格查询
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public t_bi_product_specDto QueryProductSpec(string productid, string specid)
        {
            // One active spec row by product and specid, any sid.
            return DtoMapper.Convert<t_bi_product_spec, t_bi_product_specDto>(DbHelper.DbContext.From<t_bi_product_spec>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.specid == specid && c.status == 1).Single());
        }

        /// <summary>
        /// 智能点餐mealbaseinfo
        /// </summary>
        /// <returns></returns>
        public List<t_mealbase_infoDto> GetMealBaseInfo()
        {
            List<t_mealbase_infoDto> l = new List<t_mealbase_infoDto>();
            // All rows of the current sid and spid, unfiltered and unordered.
            string sql = string.Format(@"select * from t_mealbase_info where sid = {0} and spid = {1} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            l = DbHelper.DbContext.Query<t_mealbase_infoDto>(sql).ToList();
            return l;
        }

        /// <summary>
        /// 更新智能点餐mealbaseinfo
        /// </summary>
        public void InsertMealBaseInfo(List<t_mealbase_infoDto> list)
        {
            // Null or empty input is a no-op. Rows are only added, never replaced, so a full
            // refresh means calling DeleteAllMealInfo first.
            if (list == null || list.Count <= 0) return;
            try
            {
                string sql = @"insert into t_mealbase_info(sid, spid, comno, mealbaseno, computername) values (@sid,@spid,@comno,@mealbaseno,@computername)";
                // 使用批量参数化插入
                List<SQLiteParameter[]> parlist = new List<SQLiteParameter[]>();
                foreach (t_mealbase_infoDto item in list)
                {
                    SQLiteParameter[] p_bi_pay = new SQLiteParameter[] {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@spid", item.spid),
                            new SQLiteParameter("@comno", item.comno),
                            new SQLiteParameter("@mealbaseno", item.mealbaseno),
                            new SQLiteParameter("@computername", item.computername),
                    };
                    parlist.Add(p_bi_pay);
                }
                // The sid and spid come from each item rather than from CommBusiness, so the
                // caller decides which store the rows belong to.
                DbHelper.DbContext.Execute(sql, parlist);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; a failed insert leaves the caller unaware.
                Log4NetService.NotesToFile("更新智能点餐mealbaseinfo失败" + ex.Message);
            }
        }

        /// <summary>
        /// 查询智能点餐mealorderinfo
        /// </summary>
        /// <returns></returns>
        public List<t_mealorder_infoDto> GetMealOrderInfo()
        {
            List<t_mealorder_infoDto> l = new List<t_mealorder_infoDto>();
            // All rows of the current sid and spid.
            string sql = string.Format(@"select * from t_mealorder_info where sid = {0} and spid = {1} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            l = DbHelper.DbContext.Query<t_mealorder_infoDto>(sql).ToList();
            return l;
        }

        /// <summary>
        /// 更新智能点餐mealorderinfo
        /// </summary>
        public void InsertMealOrderInfo(List<t_mealorder_infoDto> list)
        {
            // Adds rows without removing existing ones; pair with DeleteAllMealInfo for a full
            // replace.
            if (list == null || list.Count <= 0) return;
            try
            {
                string sql = @"insert into t_mealorder_info(sid, spid, mealbaseno, mealorderno, mealradinno,susercode) 
                                values (@sid,@spid,@mealbaseno,@mealorderno,@mealradinno,@susercode)";
                // 使用批量参数化插入
                List<SQLiteParameter[]> parlist = new List<SQLiteParameter[]>();
                foreach (t_mealorder_infoDto item in list)
                {
                    SQLiteParameter[] p_bi_pay = new SQLiteParameter[] {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@spid", item.spid),
                            new SQLiteParameter("@mealbaseno", item.mealbaseno),
                            new SQLiteParameter("@mealorderno", item.mealorderno),
                            new SQLiteParameter("@mealradinno", item.mealradinno),
                            new SQLiteParameter("@susercode", item.susercode),
                    };
                    parlist.Add(p_bi_pay);
                }
                DbHelper.DbContext.Execute(sql, parlist);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed.
                Log4NetService.NotesToFile("更新智能点餐mealorderinfo失败" + ex.Message);
            }
        }

        /// <summary>
        /// 查询智能点餐recommendedprductinfo
        /// </summary>
        /// <returns></returns>
        public List<t_recommended_productDto> GetRecommendedProductInfo()
        {
            List<t_recommended_productDto> l = new List<t_recommended_productDto>();
            // All rows of the current sid and spid.
            string sql = string.Format(@"select * from t_recommended_product where sid = {0} and spid = {1} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            l = DbHelper.DbContext.Query<t_recommended_productDto>(sql).ToList();
            return l;
        }

        /// <summary>
        /// 更新智能点餐recommendedprductinfo
        /// </summary>
        public void InsertRecommendedProductInfo(List<t_recommended_productDto> list)
        {
            // Adds rows without removing existing ones; pair with DeleteAllMealInfo for a full
            // replace.
            if (list == null || list.Count <= 0) return;
            try
            {
                string sql = @"insert into t_recommended_product(sid, spid, recommproductcode, recommproductname) 
                                values (@sid,@spid,@recommproductcode,@recommproductname)";
                // 使用批量参数化插入
                List<SQLiteParameter[]> parlist = new List<SQLiteParameter[]>();
                foreach (t_recommended_productDto item in list)
                {
                    SQLiteParameter[] p_bi_pay = new SQLiteParameter[] {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@spid", item.spid),
                            new SQLiteParameter("@recommproductcode", item.recommproductcode),
                            new SQLiteParameter("@recommproductname", item.recommproductname),
                    };
                    parlist.Add(p_bi_pay);
                }
                DbHelper.DbContext.Execute(sql, parlist);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed.
                Log4NetService.NotesToFile("更新智能点餐recommendedprductinfo失败" + ex.Message);
            }
        }

        /// <summary>
        /// 查询智能点餐shortmessage
        /// </summary>
        /// <returns></returns>
        public List<t_short_messageDto> GetShortMessage()
        {
            List<t_short_messageDto> l = new List<t_short_messageDto>();
            // All rows of the current sid and spid.
            string sql = string.Format(@"select * from t_short_message where sid = {0} and spid = {1} ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            l = DbHelper.DbContext.Query<t_short_messageDto>(sql).ToList();
            return l;
        }

        /// <summary>
        /// 更新智能点餐shortmessage
        /// </summary>
        public void InsertShortMessage(List<t_short_messageDto> list)
        {
            // Adds rows without removing existing ones; pair with DeleteAllMealInfo for a full
            // replace.
            if (list == null || list.Count <= 0) return;
            try
            {
                string sql = @"insert into t_short_message(sid, spid, messagecode, messagecontent) 
                                values (@sid,@spid,@messagecode,@messagecontent)";
                // 使用批量参数化插入
                List<SQLiteParameter[]> parlist = new List<SQLiteParameter[]>();
                foreach (t_short_messageDto item in list)
                {
                    SQLiteParameter[] p_bi_pay = new SQLiteParameter[] {
                            new SQLiteParameter("@sid", item.sid),
                            new SQLiteParameter("@spid", item.spid),
                            new SQLiteParameter("@messagecode", item.messagecode),
                            new SQLiteParameter("@messagecontent", item.messagecontent),
                    };
                    parlist.Add(p_bi_pay);
                }
                DbHelper.DbContext.Execute(sql, parlist);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed.
                Log4NetService.NotesToFile("更新智能点餐shortmessage失败" + ex.Message);
            }
        }

        /// <summary>
        /// 删除智能点餐数据
        /// </summary>
        public void DeleteAllMealInfo()
        {
            string sql1 = string.Format(@"delete from t_mealbase_info where sid = {0} and spid = {1}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string sql2 = string.Format(@"delete from t_mealorder_info where sid = {0} and spid = {1}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string sql3 = string.Format(@"delete from t_recommended_product where sid = {0} and spid = {1}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            string sql4 = string.Format(@"delete from t_short_message where sid = {0} and spid = {1}; ", CommBusiness.GetSID(), CommBusiness.GetSPID());
            // The four deletes are joined into one text and sent in a single ExecuteSql call. They
            // clear only rows of the current sid and spid from the tables the four Insert methods
            // write to.
            DbHelper.ExecuteSql(sql1 + sql2 + sql3 + sql4);
        }

        /// <summary>
        /// 查询所有商品
        /// </summary>
        public List<t_bi_productDto> GetALLProductList()
        {
            // Unlike the paged lists, this omits the status=1 filter, so inactive but sellable
            // rows are included.
            string sql = string.Format(@"select * from t_bi_product where stopflag!=1 and pcshowflag=1 and dishesflag=1 and saleflag=1 and spid={0} ", CommBusiness.GetSPID());
            List<t_bi_productDto> productdatalist = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            return productdatalist;
        }

        /// <summary>
        /// AI学习法查询AI商品
        /// </summary>
        public List<t_bi_productDto> GetAIPLUProductList()
        {
            // Same product filters as GetALLProductList, limited to aistudyflag=1 and ordered by
            // qzsort descending.
            string sql = string.Format(@"select * from t_bi_product where stopflag!=1 and pcshowflag=1 and dishesflag=1 and saleflag=1 and aistudyflag=1 and spid={0} ", CommBusiness.GetSPID());
            sql += " order by qzsort desc";
            List<t_bi_productDto> productdatalist = DbHelper.DbContext.Query<t_bi_productDto>(sql).ToList();
            return productdatalist;
        }

        /// <summary>
        /// 查询某套餐组合信息
        /// </summary>
        public List<t_bi_comb_setDto> GetAutoCombDetailList(string productid)
        {
            List<t_bi_comb_setDto> combset = new List<t_bi_comb_setDto>();
            // Reuses the grouped combo lookup, so the defaults come from every group of the
            // product in id order.
            List<combGroupDto> combs = this.QueryProductCombGroupWithDtailList(productid);
            if (combs == null)
            {
                return null;
            }
            foreach (combGroupDto item in combs)
            {
                if (item.CombDetailList != null)
                {
                    foreach (t_bi_comb_setDto cd in item.CombDetailList)
                    {
                        // Only items flagged as default are kept. They are marked selected with
                        // inputqty set to their qty, which changes the freshly loaded objects
                        // before they are returned.
                        if (cd.defflag == 1) // 默认选择,则加入到列表
                        {
                            cd.inputqty = cd.qty;
                            cd.IsSelected = true;
                            combset.Add(cd);
                        }
                    }
                }
            }
            return combset;

        }

        /// <summary>
        /// 查询分产日期信息
        /// </summary>
        public t_bi_product_dateDto QueryProductDate(string productid)
        {
            return DtoMapper.Convert<t_bi_product_date, t_bi_product_dateDto>(DbHelper.DbContext.From<t_bi_product_date>().Where(c => c.spid == CommBusiness.SPID && c.productid == productid && c.status == 1).Single());
        }

        /// <summary>
        /// 分产日期检测
        /// </summary>
        public bool CheckProductDate(t_bi_productDto productDto)
        {
            // A saledateflag of 1 bypasses every date and time rule.
            if (productDto.saledateflag == 1) // 不受可售日限制
            {
                return true;
            }
            t_bi_product_dateDto productDate = this.QueryProductDate(productDto.productid);
            // A product with no active date row is always sellable.
            if (productDate == null)
            {
                return true;
            }
            DateTime _dtnow = CommBusiness.GetDateTimeNow();
            // 日期判断
            if (productDate.begindate != new DateTime() && productDate.enddate != new DateTime())
            {
                // The date range applies only when both ends are set, that is, not the default
                // DateTime, and the comparison uses dates only, so both end days are inclusive.
                if (_dtnow.Date < productDate.begindate.Date || _dtnow.Date > productDate.enddate.Date)
                {
                    return false;
                }
            }
            // 判断循环类型
            if (productDate.cycletype == 2) // 每周
            {
                // DayOfWeek gives Sunday as 0; remapping it to 7 makes Monday 1 through Sunday 7.
                // saleweek holds one character per day, so on a Wednesday (3) with "1110000",
                // index 2 is '1' and the check passes.
                int week = (int)_dtnow.DayOfWeek;
                if (week == 0)
                {
                    week = 7;
                }
                // A saleweek shorter than the weekday number does not block the sale.
                if (productDate.saleweek.Length >= week && productDate.saleweek.Substring(week - 1, 1) != "1")
                {
                    return false;
                }
            }
            else if (productDate.cycletype == 3) // 每月
            {
                bool bfalg = false;
                // salemonth is a comma list of day numbers compared as text with Day.ToString(),
                // so "5" matches the 5th but "05" does not.
                foreach (string item in productDate.salemonth.Split(','))
                {
                    if (item.Trim().Equals(_dtnow.Date.Day.ToString()))
                    {
                        bfalg = true;
                        break;
                    }
                }
                if (!bfalg)
                {
                    return false;
                }
            }
            if (productDate.timetype == 2) // 指定时段
            {
                bool bfalg = false;
                // saletime is a '|' list of "HH:mm-HH:mm" ranges; an entry without '-' is skipped.
                foreach (string item in productDate.saletime.Split('|'))
                {
                    string[] ll = item.Split('-');
                    if (ll.Length > 1)
                    {
                        DateTime db = new DateTime();
                        DateTime de = new DateTime();
                        try
                        {
                            // Hours are read from characters 0-1 and minutes from 3-4. The end is
                            // taken at second 59, so "11:00-13:30" allows 11:00:00 through
                            // 13:30:59.
                            db = new DateTime(_dtnow.Year, _dtnow.Month, _dtnow.Day, int.Parse(ll[0].Substring(0, 2)), int.Parse(ll[0].Substring(3, 2)), 0);
                            de = new DateTime(_dtnow.Year, _dtnow.Month, _dtnow.Day, int.Parse(ll[1].Substring(0, 2)), int.Parse(ll[1].Substring(3, 2)), 59);
                        }
                        catch
                        {

                        }
                        // If parsing failed, the end stays at the default DateTime, so now <= de
                        // is false and a malformed range never matches. A range whose end is
                        // earlier than its start also matches nothing.
                        if (_dtnow >= db && _dtnow <= de)
                        {
                            bfalg = true;
                            break;
                        }
                    }
                }
                // When a timed window is set and no range covers the current time, the product is
                // not sellable.
                if (!bfalg)
                {
                    return false;
                }

            }
            // Reached only when every rule that applies has passed.
            return true;
        }

        /// <summary>
        /// 分产日期检测
        /// </summary>
        public string GetProductDateText(string productid)
        {
            // Empty text when the product has no active date row.
            t_bi_product_dateDto productDate = this.QueryProductDate(productid);
            if (productDate == null)
            {
                return "";
            }
            string retstr = "";
            // 日期判断
            if (productDate.begindate == new DateTime())
            {
                // Only begindate is tested here; when it is set, both ends are shown in yyyy/MM/dd
                // form.
                retstr = "全部日期";
            }
            else
            {
                retstr = "(" + productDate.begindate.ToString("yyyy/MM/dd") + "至" + productDate.enddate.ToString("yyyy/MM/dd") + ")";
            }
            // 判断循环类型
            if (productDate.cycletype == 1) // 每天
            {
                retstr += "每天";
            }
            else if (productDate.cycletype == 2) // 每周
            {
                retstr += "每周";
                // Each '1' in saleweek at index i adds the weekday text for i+1, so "1010000"
                // lists days 1 and 3. The trailing separator is trimmed afterwards.
                for (int i = 0; i < productDate.saleweek.Length; i++)
                {
                    if (productDate.saleweek.Substring(i,1).Equals("1"))
                    {
                        retstr += CommBusiness.ConvertToWeekDayText(i + 1) + "、";
                    }
                }
                retstr = retstr.TrimEnd('、');
            }
            else if (productDate.cycletype == 3) // 每月
            {
                // The day list is shown as stored, with commas swapped for the Chinese enumeration
                // mark.
                retstr += "每月" + productDate.salemonth.Replace(',', '、');
            }
            // 判断时间类型
            if (productDate.timetype == 1) // 每天
            {
                retstr += "全日";
            }
            else
            {
                // Any timetype other than 1 is described by its ranges, with '|' swapped for the
                // enumeration mark.
                retstr += "," + productDate.saletime.Replace('|', '、') + "分时段";

            }
            return retstr;
        }

        /// <summary>
        /// 通过productid,groupid列表查询商品组合设置
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public t_bi_comb_setDto QueryCombDetailList(string groupid,string productid)
        {
            // Overload by argument count: returns the single active set row for this product in
            // this group, for the current spid and sid.
            return DtoMapper.Convert<t_bi_comb_set, t_bi_comb_setDto>(DbHelper.DbContext.From<t_bi_comb_set>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.productid == productid && c.groupid == groupid
            && c.status == 1).Single());
        }

        /// <summary>
        /// 查询所有快速做法列表
        /// </summary>
        public List<t_product_cookDto> QueryALLFastCookList()
        {
            // Lists every active t_product_cook row for the spid across all sids and products;
            // maxselected is fixed at 0.
            string sql = string.Format(@"select productcookcode,cookcode,cookname, groupid, comboflag, combostr, groupname, editqtyflag, 0 as maxselected from t_product_cook 
                                            where spid = {0} ", CommBusiness.GetSPID());
            sql += @" and status = 1 ";
            return DbHelper.DbContext.Query<t_product_cookDto>(sql).ToList();
        }

        // 转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value can sit inside a '...' literal: "it's" becomes
            // "it''s". null stays null, and string.Format then inserts it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
