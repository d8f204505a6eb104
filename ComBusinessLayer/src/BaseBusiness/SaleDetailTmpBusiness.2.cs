/*
 * Builds, prices and reloads the temporary detail lines of an open sale bill. Factory methods turn
 * a product, a sell-out product or a combo item into a new detail with qty 1, discount 100 and the
 * current shop and user stamps. DetailListAdd then ties the detail to a master bill and appends it
 * to the list. Pricing runs ReloadPrice, then the member price, then PromBusinessManage.GetPrice,
 * then DetailCalc, which always adds cook surcharges into rramt last. Query methods filter by the
 * current spid and sid and attach cook rows to details by matching onlyid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Models.BaseModels;
using Models.BaseModels.WabModels;
using Models.DBModels;
using Models.DtoModels;
using Models.ModelHelpers;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models.DtoModels.WabApi;
using Models.Interface;
using Models.ViewModels.Page.LoadMainPage;
using Models.EnumModels;
using ComBusinessLayer.BaseBusiness.SeriousErrorAlarm;
using System.Data;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleDetailTmpBusiness : ISaleDetailTmpBusiness
    {
        /// <summary>
        /// One instance of each helper per business object: productBusiness does the type, product
        /// and spec lookups, and saleMasterTmpBusiness reads master rows.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();

        /// <summary>
        /// 新建明细
        /// 调用之前，须初始化以下属性值
        /// productInfo.typeid
        /// productInfo.productid
        /// productInfo.barcode
        /// productInfo.name
        /// productInfo.unit
        /// productInfo.inprice
        /// productInfo.sellprice
        /// productInfo.printflag
        /// productInfo.remark
        /// </summary>
        /// <param name="_productDto"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_productDto _productDto)
        {

            // The type lookup can return null; typename is then left null through the ?. operator
            // rather than throwing.
            t_bi_typeDto typeDto = productBusiness.QueryType(_productDto.typeid);

            // This id names the new line and, for a combo header (combflag 1), also becomes its
            // combid. Combo child lines carrying the same combid are grouped under the header by
            // QuerySaleDetailList.
            string onlyid = CommBusiness.GetPrimaryID();

            // The line starts unpriced: qty 1, rrprice equal to sellprice and discount 100 (a
            // percentage). sellamt and rramt stay unset until DetailCalc runs. ProductInfo keeps
            // the product's prices, and DetailDiscount reads ProductInfo.sellprice from it.
            t_sale_detail_tmpDto detailDto = new t_sale_detail_tmpDto
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                onlyid = onlyid,
                productid = _productDto.productid,
                printflag = _productDto.printflag,
                labelflag = _productDto.labelflag,
                productcode = _productDto.barcode,
                weighflag = _productDto.weighflag,//NewSaleDetailTmpDto 这个地方增加称重的字段赋值
                productname = _productDto.name,
                typeid = _productDto.typeid,
                typename = typeDto?.name,
                unit = _productDto.unit,
                qty = 1,
                sellprice = _productDto.sellprice,
                rrprice = _productDto.sellprice,
                discount = 100,
                combflag = _productDto.combflag,
                combid = _productDto.combflag == 1 ? onlyid : "",
                status = 1,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createname = CommBusiness.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetNowMilliSecond(),
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name,
                remark = _productDto.remark,
                costprice = _productDto.inprice,
                ProductInfo = _productDto.DeepClone(),
            };
            return detailDto;
        }

        /// <summary>
        /// This sell-out variant puts the generated id in selloutonlyid and leaves onlyid unset,
        /// but still uses that id as combid for combos. It also copies specid and specname, stamps
        /// createtime with GetNow instead of milliseconds, and sets no operid, opername or
        /// costprice.
        /// </summary>
        public t_sale_detail_tmpDto NewSellOutSaleDetailTmpDto(t_bi_productwarnDto _productDto)
        {

            t_bi_typeDto typeDto = productBusiness.QueryType(_productDto.typeid);

            string onlyid = CommBusiness.GetPrimaryID();

            // The warning DTO is assignable to t_bi_productDto, so its product fields are cloned
            // into ProductInfo.
            t_bi_productDto productDto = _productDto;
            t_sale_detail_tmpDto detailDto = new t_sale_detail_tmpDto
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                selloutonlyid = onlyid,
                productid = _productDto.productid,
                printflag = _productDto.printflag,
                labelflag = _productDto.labelflag,
                productcode = _productDto.barcode,
                productname = _productDto.name,
                weighflag = _productDto.weighflag,//NewSellOutSaleDetailTmpDto 这个地方增加称重的字段赋值
                typeid = _productDto.typeid,
                typename = typeDto?.name,
                unit = _productDto.unit,
                qty = 1,
                sellprice = _productDto.sellprice,
                rrprice = _productDto.sellprice,
                discount = 100,
                combflag = _productDto.combflag,
                combid = _productDto.combflag == 1 ? onlyid : "",
                status = 1,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createname = CommBusiness.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetNow(),
                remark = _productDto.remark,
                specid = _productDto.specid,
                specname = _productDto.specname,
                ProductInfo = productDto.DeepClone(),
            };
            return detailDto;
        }

        /// <summary>
        /// 新建带相关套餐的明细记录（与套餐明细的区别是：会填充明细中的信息）
        /// </summary>
        /// <param name="combDetailDto"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_comb_setDto combDetailDto)
        {

            // The combo item is resolved to its product. When the product is missing, this logs
            // and returns null, so callers must check for null before using the result.
            t_bi_productDto productDTO = productBusiness.QueryProduct(combDetailDto.productid);
            if(productDTO == null)
            {
                SeviceLayer.Log4NetService.NotesToFile("NewSaleDetailTmpDto(t_bi_comb_setDto combDetailDto)无法找到套餐明细对应的产品ID = " + combDetailDto.productid);
                return null;
            }
            return NewSaleDetailTmpDto(productDTO);
        }

        /// <summary>
        /// Detail计算（纯计算相关字段）
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void DetailCalc(t_sale_detail_tmpDto detailTmpDto)
        {
            // Both amounts are rounded to 2 decimals. For example, qty 2 × sellprice 12.345 gives
            // 24.69. rramt uses the discounted rrprice instead of sellprice.
            detailTmpDto.sellamt = SeviceLayer.ServiceHelper.MathHelper.Round(detailTmpDto.qty * detailTmpDto.sellprice, 2);
            detailTmpDto.rramt = SeviceLayer.ServiceHelper.MathHelper.Round(detailTmpDto.qty * detailTmpDto.rrprice, 2);

            //实收金额加上加钟金额
            DetailCalcCookAddAmt(detailTmpDto);
        }

        /// <summary>
        /// 计算行做法附加的金额累加到实收金额里面
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void DetailCalcCookAddAmt(t_sale_detail_tmpDto detailTmpDto)
        {
            // The surcharge is recomputed from scratch and overwrites cookaddamt, but it is added
            // onto rramt. Call this only right after rramt has been recomputed, as DetailCalc
            // does, or the surcharge is counted twice.
            decimal cookaddamt = 0;

            //检查附加制作项目
            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                foreach (t_sale_cook_tmpDto cook in detailTmpDto.cooklist)
                {
                    //加钟项目按明细数量计算
                    if (cook.ptype == 2)
                    {
                        // ptype 2 items scale with the detail quantity, and a cook qty of zero or
                        // less counts as 1. For example, detail qty 3, price 5 and cook qty 2 give
                        // 30. A negative detail qty makes the amount negative by itself.
                        if (cook.price > 0)
                        {
                            decimal _cookqty = (cook.qty <= 0) ? 1 : cook.qty;
                            cookaddamt += Math.Round(detailTmpDto.qty * (cook.price * _cookqty), 2);
                        }
                    }
                    else
                    {
                        //项目单价有值表示有附加金额，退菜时取负
                        if (cook.price > 0)
                        {
                            decimal _cookqty = (cook.qty <= 0) ? 1 : cook.qty;
                            // Other cook items are a flat amount per line: only the sign of the
                            // detail qty is used, and no rounding is applied. For example, price
                            // 2, cook qty 0 (taken as 1) and detail qty -1 give -2.
                            cookaddamt += cook.price * _cookqty * (detailTmpDto.qty < 0 ? -1 : 1);
                        }
                    }
                }
            }

            // Cook items priced at zero or below add nothing, so an empty or null cooklist leaves
            // cookaddamt at 0 and rramt unchanged.
            detailTmpDto.cookaddamt = cookaddamt;
            detailTmpDto.rramt += cookaddamt;
        }


        #region 退菜和折扣

        /// <summary>
        /// Builds a separate negative line from a deep clone, leaving the original detail
        /// untouched. qty is passed as a positive count and negated here. For example, refunding 2
        /// of a price-10 line gives qty -2, with rramt and operamt both -20.
        /// </summary>
        public t_sale_detail_tmpDto GetRefundDtail(t_sale_detail_tmpDto detailDto,decimal qty,string reason, string detailOnlyId = "")
        {
            string onlyid = detailOnlyId;
            // A caller-supplied id is kept; a blank one is replaced with a new primary id.
            if (string.IsNullOrWhiteSpace(onlyid))
            {
                onlyid = CommBusiness.GetPrimaryID();
            }

            t_sale_detail_tmpDto refundDetailTmp = detailDto.DeepClone();

            // id is reset to 0, and the hang, call, urge and sub-quantity counters start clean.
            // opertype 2 and presentflag 2 mark the line as a refund.
            refundDetailTmp.id = 0;
            refundDetailTmp.onlyid = onlyid;
            refundDetailTmp.qty = qty * -1;
            refundDetailTmp.subqty = 0;
            refundDetailTmp.hangflag = 0;
            refundDetailTmp.callflag = 0;
            refundDetailTmp.urgeflag = 0;
            refundDetailTmp.createid = CommBusiness.systemParam.SysUserModel.userid;
            refundDetailTmp.createname = CommBusiness.systemParam.SysUserModel.name;
            refundDetailTmp.createtime = CommBusiness.GetNow();
            refundDetailTmp.opertype = 2;
            refundDetailTmp.operremark = reason;
            refundDetailTmp.presentflag = 2;

            //退菜时做法项目也需要改onlyid等于新增的明细onlyid
            if (refundDetailTmp.cooklist != null && refundDetailTmp.cooklist.Count > 0)
            {
                foreach (t_sale_cook_tmpDto cook in refundDetailTmp.cooklist)
                {
                    cook.onlyid = refundDetailTmp.onlyid;
                    cook.cookonlyid = CommBusiness.GetPrimaryID();
                }
            }

            // Recalculating with the negative qty makes sellamt, rramt and the cook surcharge
            // negative together. operamt then records the whole refunded amount.
            this.DetailCalc(refundDetailTmp);
            refundDetailTmp.operamt = refundDetailTmp.rramt;

            return refundDetailTmp;
        }

        /// <summary>
        /// Applies a percentage discount in place. For example, sellprice 20 and discount 85 give
        /// rrprice 17.0000. With qty 2, rramt falls from 40 to 34 and operamt becomes 6, the amount
        /// taken off.
        /// </summary>
        public void DetailDiscount(t_sale_detail_tmpDto detailDto, decimal discount, string reason) {

            // rramt is captured before recalculation so that operamt can hold the difference.
            decimal operamt = detailDto.rramt;

            detailDto.rrprice = Math.Round(detailDto.sellprice * discount / 100, 4);
            detailDto.discount = discount;
            // specpriceflag 4 marks a manually priced line, and ReloadPrice then skips resetting
            // its price to the list price.
            detailDto.specpriceflag = 4;

            //记录折扣
            detailDto.opertype = 4;
            detailDto.operremark = reason;

            // 如果商品售价为 0 则折扣率也设为 10 成（防止折扣金额变成收款金额）
            if(detailDto.ProductInfo != null && detailDto.ProductInfo.sellprice == 0)
            {
                detailDto.sellprice = detailDto.rrprice;
                detailDto.discount = 100;
            }
            this.DetailCalc(detailDto);

            detailDto.operamt = operamt - detailDto.rramt;
        }

        #endregion

        /// <summary>
        /// 新建制作项目tmpdto
        /// </summary>
        /// <param name="cook"></param>
        /// <returns></returns>
        public t_sale_cook_tmpDto NewSaleCookTmpDto(t_product_cookDto cook)
        {

            // Copies code, qty, price and ptype from the product's cook option and gives it its
            // own cookonlyid. onlyid is not set here; it must be set to the owning detail's onlyid
            // before the cook can be matched to it.
            t_sale_cook_tmpDto saleDto = new t_sale_cook_tmpDto()
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                code = cook.cookcode,
                name = cook.name,
                qty = cook.qty,
                price = cook.price,
                ptype = cook.ptype,
                status = 1,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createname = CommBusiness.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetNow(),
                cookonlyid = CommBusiness.GetPrimaryID(),
            };
            return saleDto;
        }

        /// <summary>
        /// 获取例表的做法明细（用于明细显示）
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string GetCookDesc(List<t_sale_cook_tmpDto> list)
        {
            // Joins the cook descriptions with "、" and adds the total price to any priced item.
            // For example, a free item A and item B with price 2 and qty 1.5 give "A、B(+3)",
            // because "0.#####" drops trailing zeros. An empty list returns "", but the list
            // itself must not be null.
            string result = "";
            foreach (t_sale_cook_tmpDto item in list)
            {
                if (item.price <= 0)
                {
                    result += item.showCookDesc + "、";
                }
                else
                {
                    result += item.showCookDesc + "(+" +
                        (item.price * item.qty).ToString("0.#####") + ")、";
                }
            }
            // Trim removes the trailing separator left by the loop.
            result = result.Trim("、".ToCharArray());
            return result;
        }

        /// <summary>
        /// 判断一个明细，是否是套餐的明细
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public bool IsCombDetail(t_sale_detail_tmpDto detailDto)
        {
            // Only combo child lines match: combflag 0 together with a non-blank combgroupid. A
            // combo header with combflag 1 returns false.
            if(detailDto.combflag == 0 && string.IsNullOrWhiteSpace(detailDto.combgroupid) == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取明细的产品信息（区分是否有规格设置）
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public t_bi_productDto GetDetailProductInfo(t_sale_detail_tmpDto detail)
        {
            //获取商品信息 
            var productDTO = productBusiness.QueryProduct(detail.productid);

            //有规格选择，取对应规格的价格
            if (productDTO != null && !string.IsNullOrWhiteSpace(detail.specid))
            {
                // When a spec is chosen and found, sellprice is always replaced by the spec price.
                // Each member price mprice1–3 is replaced only when the spec value is above 0.
                // detail.specname is also written back as a side effect.
                var specDTO = productBusiness.QueryProductSpec(detail.productid, detail.specid);
                if (specDTO != null)
                {
                    detail.specname = specDTO.specname;
                    productDTO.sellprice = specDTO.sellprice;
                    productDTO.mprice1 = specDTO.mprice1 > 0 ? specDTO.mprice1 : productDTO.mprice1;
                    productDTO.mprice2 = specDTO.mprice2 > 0 ? specDTO.mprice2 : productDTO.mprice2;
                    productDTO.mprice3 = specDTO.mprice3 > 0 ? specDTO.mprice3 : productDTO.mprice3;
                }
            }

            return productDTO;
        }

        /// <summary>
        /// 重新计算详单价格相关（会员价）
        /// </summary>
        /// <param name="detail"></param>
        public void ReloadPrice(t_sale_detail_tmpDto detail, t_vip_infoDto member, bool recalulate = false)
        {

            // A null detail is ignored. ProductInfo is loaded on demand when it is missing.
            if (detail == null)
            {
                return;
            }
            if (detail.ProductInfo == null)
            {
                detail.ProductInfo = this.GetDetailProductInfo(detail);
            }

            var productDTO = detail.ProductInfo;

            //重算时赠菜和改价菜不再重算售价
            if(recalulate && detail.presentflag != 1 && detail.specpriceflag != 4)
            {
                detail.rrprice = detail.sellprice;
                detail.discount = 100;
            }

            //默认
            decimal discount = detail.discount;
            decimal saleprice = detail.rrprice;

            //计算会员价（如果有比会员组通用折扣更好的会员价，则覆盖）
            if (member != null)
            {
                if (productDTO == null)
                {
                    productDTO = this.GetDetailProductInfo(detail);
                }

                // GetMemberPrice returns a two-element array of decimals: [price, discount]. A
                // null result keeps the current rrprice and discount.
                object[] memprice = new MemberBusinss().GetMemberPrice(member, productDTO,detail);
                if (memprice != null)
                {
                    saleprice = (decimal)memprice[0];
                    discount = (decimal)memprice[1];
                }
            }

            //最终值
            detail.discount = discount;
            detail.rrprice = saleprice;
            // Promotion pricing runs after the member price, and DetailCalc then derives the
            // amounts from whatever rrprice results.
            PromBusinessManage.GetPrice(detail);
            this.DetailCalc(detail);
        }

        /// <summary>
        /// Returns the next sequence number: the largest seq plus 1. For example, seqs 1, 2 and 5
        /// give 6, and a null or empty list gives 1.
        /// </summary>
        public int GetMaxSeqNo(List<t_sale_detail_tmpDto> list)
        {
            int seq = 0;
            if (list?.Count > 0)
            {
                seq = list.Max(c => c.seq);
            }
            seq += 1;
            return seq;
        }

        /// <summary>
        /// 将明细加入明细列表
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="list"></param>
        /// <param name="detailDto"></param>
        public void DetailListAdd(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> list, t_sale_detail_tmpDto detailDto)
        {
            //主键
            detailDto.spid = CommBusiness.GetSPID();
            // These lines overwrite the shop keys and creation stamps even when the factory
            // already set them. saleid and billno link the detail to its master bill.
            detailDto.sid = CommBusiness.GetSID();
            detailDto.saleid = masterDto.saleid;
            detailDto.billno = masterDto.billno;
            detailDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            detailDto.createname = CommBusiness.systemParam.SysUserModel.name;
            detailDto.createtime = CommBusiness.GetNowMilliSecond();
            
            // 将员工信息加入明细列表
            if (!string.IsNullOrWhiteSpace(masterDto.tableid))
            {
                // A bill with a table takes the table's server as salesperson; other bills use the
                // current user.
                detailDto.salesid = masterDto.serverid;
                detailDto.salesname = masterDto.servername;
            }
            else
            {
                detailDto.salesid = CommBusiness.systemParam.SysUserModel.userid;
                detailDto.salesname = CommBusiness.systemParam.SysUserModel.name;
            }
            
            list.Add(detailDto);

            // The log is written after the line is added and shows qty, rrprice and the current
            // rramt.
            SeviceLayer.Log4NetService.NotesToFile(string.Format("SaleDetailTmpBusiness: 增加明细，商品名称 = {0}，数量 = {1}，售价 = {2}，实际售价 = {3}",
                detailDto.productname,
                detailDto.qty,
                detailDto.rrprice,
                detailDto.rramt));
        }

        #region Detail查询
        /// <summary>
        /// 查询详单列表
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            // A null table returns a failed result carrying an empty two-slot array.
            if (tableMaster == null)
            {
                return new BusinessResult(false, "", new object[2]);
            }

            // 0，获取数据
            var tmpMaster = this.saleMasterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);
            // A missing master is replaced by an empty one, and the queries below then use its
            // saleid. tableMaster.tmp is replaced by the freshly read master.
            if (tmpMaster == null)
            {
                tmpMaster = new t_sale_master_tmpDto();
            }
            tableMaster.tmp = tmpMaster;
            List<t_sale_detail_tmpDto> detailList = this.QuerySaleDetailList(tableMaster.tmp.saleid);
            List<t_sale_cook_tmpDto> cookList = this.QuerySaleCookList(tableMaster.tmp.saleid);

            // 1，赋值
            if (detailList != null)
            {
                foreach (var detailDto in detailList)
                {
                    // Product info is looked up again for every line, so spec prices are applied
                    // from current data.
                    detailDto.ProductInfo = this.GetDetailProductInfo(detailDto);
                    // Cook rows are matched to details by onlyid. A detail without matching cooks
                    // keeps the cooklist it was mapped with.
                    if (cookList.Any(c => c.onlyid.Equals(detailDto.onlyid)))
                    {
                        detailDto.cooklist = cookList.Where(c => c.onlyid.Equals(detailDto.onlyid)).ToList();
                    }
                }
            }

            // 2，结束返回
            return new BusinessResult(true, "", new UpSaleMasterTmpParmDto
            {
                tableMaster = tableMaster,
                detailList = detailList,
            });
        }

        public List<t_sale_detail_tmpDto> QuerySaleDetailList(string saleid)
        {
            var list = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_detail_tmp>().Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID && i.saleid == saleid).Select().ToList();
            if (list != null)
            {
                // Lines are grouped by combid, and within each group they are sorted by combflag
                // descending, so a combo header (1) comes before its items (0). GroupBy keeps
                // groups in order of first appearance. All lines sharing a combid value, including
                // an empty one, end up next to each other.
                list = list.GroupBy(i => i.combid)
                    .Select(g => g.OrderByDescending(i => i.combflag))
                    .SelectMany(sortedGroup => sortedGroup)
                    .ToList();

                return DtoMapper.Convert<List<t_sale_detail_tmp>, List<t_sale_detail_tmpDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// This overload also filters by onlyid, returning the cook rows of a single detail.
        /// </summary>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid, string onlyid)
        {
            var list = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_cook_tmp>()
                .Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID && i.saleid == saleid && i.onlyid == onlyid)
                .Select().ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(list);
            }

            return null;
        }

        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            var list = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_cook_tmp>()
                .Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID && i.saleid == saleid)
                .Select().ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(list);
            }

            return null;
        }

        #endregion

        #region 预结提取
        public List<t_sale_detail_tmpDto> QueryUnionSaleDetailList(string unitableid)
        {
            // Parameterized SQL reads the details of every bill whose master has the given
            // unitableid, with both levels limited to the current shop. Rows map straight to DTOs
            // without DtoMapper.
            string sql = @"SELECT * from t_sale_detail_tmp WHERE saleid in (SELECT saleid from t_sale_master_tmp WHERE unitableid = @unitableid and spid = @spid
                                    and sid = @sid) and spid = @spid and sid = @sid ; ";

            var list = SeviceLayer.DbService.DbHelper.DbContext.Query<t_sale_detail_tmpDto>(sql, new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), unitableid = unitableid }).ToList();

            return list;
        }

        public List<t_sale_cook_tmpDto> QueryUnionSaleCookList(string unitableid)
        {
            string sql = @"SELECT * from t_sale_cook_tmp WHERE saleid in (SELECT saleid from t_sale_master_tmp WHERE unitableid = @unitableid and spid = @spid 
                                    and sid = @sid) and spid = @spid and sid = @sid;";

            var list = SeviceLayer.DbService.DbHelper.DbContext.Query<t_sale_cook_tmpDto>(sql, new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), unitableid = unitableid }).ToList();

            return list;
        }

        /// <summary>
        /// 查询详单列表,不表关联明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            // Unlike GetDetailList, this leaves ProductInfo unloaded and returns object[] {
            // masterList, detailList } instead of an UpSaleMasterTmpParmDto.
            List<t_sale_master_tmpDto> masterList = this.saleMasterTmpBusiness.QueryUnionSaleMasterList(tableMaster.tmp.unitableid);
           
            List<t_sale_detail_tmpDto> detailList = this.QueryUnionSaleDetailList(tableMaster.tmp.unitableid);
            List<t_sale_cook_tmpDto> cookList = this.QueryUnionSaleCookList(tableMaster.tmp.unitableid);

            // Cook rows from all the joined bills are attached to details by onlyid, so ids must
            // be unique across those bills.
            foreach (var detailDto in detailList)
            {
                if (cookList.Any(c => c.onlyid.Equals(detailDto.onlyid)))
                {
                    detailDto.cooklist = cookList.Where(c => c.onlyid.Equals(detailDto.onlyid)).ToList();
                }
            }

            return new BusinessResult(true, "", new object[] {
                masterList,
                detailList,  });
        }
        #endregion
        #region 点菜单二维码

        public BusinessResult QuerySaleDetailListByTableId(string tableid)
        {
            // The open master for the table is read first. When none is found, the method returns
            // success with no data.
            t_sale_master_tmp masterDto = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(i => i.spid == CommBusiness.SPID
                && i.sid == CommBusiness.SID
                && i.tableid == tableid)
                .Single();

            if (masterDto == null)
            {
                return new BusinessResult(true, "");
            }
            var master =  DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(masterDto);
            // The detail and cook rows of that master's saleid are loaded with the same shop
            // filter.
            List<t_sale_detail_tmp>  detailList = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_detail_tmp>()
                .Where(i => i.spid == CommBusiness.SPID
                && i.sid == CommBusiness.SID
                && i.saleid == master.saleid)
                .Select().ToList();

            List<t_sale_cook_tmp> cookList = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_cook_tmp>()
                .Where(i => i.spid == CommBusiness.SPID
                && i.sid == CommBusiness.SID
                && i.saleid == master.saleid)
                .Select().ToList();

            List<t_sale_detail_tmpDto> detailDTO = null;
            List<t_sale_cook_tmpDto> cookDTO = null;
            if (detailList != null)
            {
                detailDTO = DtoMapper.Convert<List<t_sale_detail_tmp>, List<t_sale_detail_tmpDto>>(detailList);
            }
            if (cookList != null)
            {
                cookDTO = DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(cookList);
            }
            if (detailDTO != null)
            {
                foreach (var detailDto in detailDTO)
                {
                    detailDto.ProductInfo = this.GetDetailProductInfo(detailDto);
                    if (cookDTO.Any(c => c.onlyid.Equals(detailDto.onlyid)))
                    {
                        detailDto.cooklist = cookDTO.Where(c => c.onlyid.Equals(detailDto.onlyid)).ToList();
                    }
                }
            }

            // Returns object[] { master, detailDTO }, with ProductInfo and cooklist filled in the
            // same way as GetDetailList.
            return new BusinessResult(true, "", new object[] { master, detailDTO } );
        }
        #endregion
    }
}
