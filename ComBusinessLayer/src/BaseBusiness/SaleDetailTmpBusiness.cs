/*
 * Builds, prices and loads the line items of an open sale in the local temporary tables. New lines
 * come from a product, a set-meal entry or a stock-warning product, get stamped with the sale's
 * ids by DetailListAdd, and are priced through ReloadPrice, which ends in DetailCalc and then
 * DetailCalcCookAddAmt. Refund and gift lines are derived copies of an existing line with a fresh
 * onlyid, and their extras are re-keyed to that id. AllocationAmount spreads a changed bill total
 * back over the lines and their extras so that the parts add up exactly. The query methods read
 * detail and extra rows for one sale, for a table or for a group of joined tables, and match
 * extras to lines by onlyid.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Works only on the line objects it is given, plus the sale, extra and product rows it reads;
    /// the static CommBusiness supplies shop ids, the current user, clock values and new primary
    /// ids.
    /// </summary>
    public class SaleDetailTmpBusiness : ISaleDetailTmpBusiness
    {
        /// <summary>
        /// Product lookups used for type names, product records and spec prices.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// Used only to reload a sale's master row or the masters of a table group.
        /// </summary>
        ISaleMasterTmpBusiness masterTmpBusiness = new SaleMasterTmpBusiness();
        IDisplayBusiness displayBusiness = new DisplayBusiness();

        /// <summary>
        /// Builds an unsaved line for one product; saleid, billno and the salesperson are filled
        /// later by DetailListAdd.
        /// </summary>
        public t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_productDto _productDto)
        {
            t_sale_detail_tmpDto _detailTmpDto;

            t_bi_typeDto productType = productBusiness.QueryType(_productDto.typeid);

            // One id serves as the line's onlyid and, for a set-meal head, as its combid, so the
            // head points at itself.
            string _onlyid = CommBusiness.GetPrimaryID();
            // discount is a percentage where 100 means full price, and rrprice starts equal to
            // sellprice. A product with startsellqty 0 opens at qty 1, while one with startsellqty
            // 2 opens at 2. tpdscflag is copied only when tpdishflag is 1, otherwise it is 0.
            _detailTmpDto = new t_sale_detail_tmpDto
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                onlyid = _onlyid,
                productid = _productDto.productid,
                tpdishflag = _productDto.tpdishflag,
                tpdishid = _productDto.dishid,
                tpdishidzd = _productDto.dishidzd,
                tableid = _productDto.tableid,
                printflag = _productDto.printflag,
                labelflag = _productDto.labelflag,
                productcode = _productDto.barcode,
                weighflag = _productDto.weighflag,
                productname = _productDto.name,
                typeid = _productDto.typeid,
                typename = productType?.name,
                unit = _productDto.unit,
                qty = _productDto.startsellqty == 0 ? 1 : _productDto.startsellqty,
                sellprice = _productDto.sellprice,
                rrprice = _productDto.sellprice,
                discount = 100,
                combflag = _productDto.combflag,
                combid = _productDto.combflag == 1 ? _onlyid : "",
                status = 1,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createname = CommBusiness.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetNowMilliSecond(),
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name,
                remark = _productDto.remark,
                costprice = _productDto.inprice,
                combtype = _productDto.combtype,
                minsaleflag = _productDto.minsaleflag,
                tpdscflag = _productDto.tpdishflag == 1 ? _productDto.dscflag : 0,
                ProductInfo = _productDto.DeepClone()
            };

            // The line still has no amounts; sellamt and rramt stay unset until DetailCalc or
            // ReloadPrice runs.
            return _detailTmpDto;
        }


        /// <summary>
        /// 创建零售销售的单据明细
        /// </summary>
        /// <param name="_productDto"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto NewSellOutSaleDetailTmpDto(t_bi_productwarnDto _productDto)
        {
            // Unlike the product overload, this writes the new id to selloutonlyid and leaves
            // onlyid empty. qty is always 1, createtime comes from GetNow rather than
            // GetNowMilliSecond, and spec fields come from the source dto.
            t_sale_detail_tmpDto _detailTmpDto;

            t_bi_typeDto productType = productBusiness.QueryType(_productDto.typeid);

            // The same id is reused as combid when combflag is 1.
            var _onlyid = CommBusiness.GetPrimaryID();
            _detailTmpDto = new t_sale_detail_tmpDto
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                selloutonlyid = _onlyid,
                productid = _productDto.productid,
                printflag = _productDto.printflag,
                labelflag = _productDto.labelflag,
                productcode = _productDto.barcode,
                productname = _productDto.name,
                weighflag = _productDto.weighflag,
                typeid = _productDto.typeid,
                typename = productType?.name,
                unit = _productDto.unit,
                qty = 1,
                sellprice = _productDto.sellprice,
                rrprice = _productDto.sellprice,
                discount = 100,
                combflag = _productDto.combflag,
                combid = _productDto.combflag == 1 ? _onlyid : "",
                status = 1,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createname = CommBusiness.systemParam.SysUserModel.name,
                createtime = CommBusiness.GetNow(),
                remark = _productDto.remark,
                specid = _productDto.specid,
                specname = _productDto.specname,
                ProductInfo = _productDto.DeepClone()
            };

            return _detailTmpDto;
        }

        /// <summary>
        /// Builds a line for one product inside a set meal; this returns null when the product row
        /// cannot be found, so callers must check the result.
        /// </summary>
        public t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_comb_setDto combDetailDto)
        {
            t_bi_productDto _product = productBusiness.QueryProduct(combDetailDto.productid);
            if (_product == null)
            {
                Log4NetService.NotesToFile("套餐明细增加临时表报错,查询不到商品信息: " + combDetailDto.productid);
                return null;
            }
            t_sale_detail_tmpDto _detailTmpDto;
            // Reuses the product overload, so every field except the spec comes from the product
            // record and not from the set entry.
            _detailTmpDto = NewSaleDetailTmpDto(_product);

            // The set entry's spec replaces the product's; prices are not changed here, so a spec
            // price only takes effect through GetDetailProductInfo or ReloadPrice.
            _detailTmpDto.specid = combDetailDto.specid;
            _detailTmpDto.specname = combDetailDto.specname;

            return _detailTmpDto;
        }

        #region 计算

        /// <summary>
        /// 计算明细金额
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void DetailCalc(t_sale_detail_tmpDto detailTmpDto)
        {
            // Recomputes both totals from qty and unit price, which overwrites any earlier rramt,
            // including extras added before. For example, qty 3 at rrprice 3.333 gives 9.999,
            // which rounds to rramt 10.00.
            detailTmpDto.sellamt = MathHelper.Round(detailTmpDto.qty * detailTmpDto.sellprice,2);
            detailTmpDto.rramt = MathHelper.Round(detailTmpDto.qty * detailTmpDto.rrprice,2);

            // In this small-change mode the fraction that AmountHandle returns is cut off the line
            // and kept in roundamt. If it returned 0.999 for 9.9990, rramt would be 9.00, rrprice
            // 3.0000 and roundamt 0.999; a return of 0 leaves the line unchanged.
            if (CommBusiness.cashRegisterParam.SmallChangeType == "实收抹零")
            {
                // Uses four decimals here, so the part that is cut off is measured on the
                // unrounded amount and not on the two-decimal rramt.
                decimal _rramt1 = Math.Round(detailTmpDto.qty * detailTmpDto.rrprice,4);
                decimal _rramt1Hadle = AmountHandleBusiness.AmountHandle(_rramt1);
                if (_rramt1Hadle != 0)
                {
                    decimal _rramt2 = _rramt1 - _rramt1Hadle;

                    detailTmpDto.rramt = _rramt2;
                    detailTmpDto.rrprice = MathHelper.Round(_rramt2 / detailTmpDto.qty, 4);
                    detailTmpDto.roundamt = _rramt1Hadle;
                } 

            }
            

            // Extras are added last, so roundamt never includes them.
            DetailCalcCookAddAmt(detailTmpDto);
        }

        /// <summary>
        /// 计算明细加项金额
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void DetailCalcCookAddAmt(t_sale_detail_tmpDto detailTmpDto)
        {
            // Adds the priced extras to rramt; it must follow a fresh rramt calculation, because a
            // second call on its own would add the extras twice.
            decimal _cookaddamt = 0;

            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                foreach (t_sale_cook_tmpDto item in detailTmpDto.cooklist)
                {
                    // Free extras with price 0 or less add nothing.
                    if (item.price > 0)
                    {
                        // An extra with qty 0 or less counts as one unit.
                        decimal itempirceqty = item.qty <= 0 ? 1 : item.qty;
                        decimal itemprice = item.price * itempirceqty;

                        // ptype 2 extras scale with the line quantity, while other extras are
                        // charged once per line and only take the sign of the quantity. Take an
                        // extra priced 2 on a line of qty 3: ptype 2 adds 6.00 and any other ptype
                        // adds 2. On a line of qty -3 these become -6.00 and -2.
                        if (item.ptype == 2)
                        {
                            _cookaddamt += Math.Round(detailTmpDto.qty * itemprice, 2);
                        }
                        else
                        {
                            _cookaddamt += itemprice * (detailTmpDto.qty < 0 ? -1 : 1);
                        }
                    }
                }
            }
            // cookaddamt holds the extras alone, so AllocationAmount can later split the line
            // total into its base and extras parts.
            detailTmpDto.cookaddamt = _cookaddamt;
            detailTmpDto.rramt += _cookaddamt;
        }

        #endregion

        #region 明细操作
        /// <summary>
        /// 按明细生成退换货明细
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto GetRefundDtail(t_sale_detail_tmpDto detailDto, decimal qty, string reason, string detailOnlyId = "")
        {
            // A caller may pass a known onlyid, for example to match a row it already holds; a
            // blank value gets a fresh id.
            string _detailOnlyId = detailOnlyId;
            if (string.IsNullOrWhiteSpace(_detailOnlyId)){
                _detailOnlyId = CommBusiness.GetPrimaryID();
            }

            // The refund line is a copy with id 0, so it is treated as a new row and the original
            // line stays unchanged.
            t_sale_detail_tmpDto _refundDetailTmpDto = detailDto.DeepClone();
            _refundDetailTmpDto.id = 0;
            _refundDetailTmpDto.onlyid = _detailOnlyId;
            // qty is stored negative, so a refund of 2 gives qty -2, and every amount DetailCalc
            // produces is negative too.
            _refundDetailTmpDto.qty = qty * -1;
            _refundDetailTmpDto.subqty = 0;

            // Status flags from the source line are reset and not carried over to the refund.
            _refundDetailTmpDto.hangflag = 0;
            _refundDetailTmpDto.callflag = 0;
            _refundDetailTmpDto.urgeflag = 0;
            
            // Print and label flags come back from the product record, since the source line may
            // have had them changed.
            if (_refundDetailTmpDto.ProductInfo != null)
            {
                _refundDetailTmpDto.printflag = _refundDetailTmpDto.ProductInfo.printflag;
                _refundDetailTmpDto.labelflag = _refundDetailTmpDto.ProductInfo.labelflag;
            }

            _refundDetailTmpDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            _refundDetailTmpDto.createname = CommBusiness.systemParam.SysUserModel.name;
            _refundDetailTmpDto.createtime = CommBusiness.GetNow();

            // opertype 2 together with presentflag 2 marks the line as a return.
            _refundDetailTmpDto.opertype = 2;
            _refundDetailTmpDto.operremark = reason;
            _refundDetailTmpDto.presentflag = 2;
            // Each extra is moved onto the refund line's onlyid and given its own cookonlyid, so
            // it attaches to the new line and not to the original.
            if (_refundDetailTmpDto.cooklist != null && _refundDetailTmpDto.cooklist.Count > 0)
            {
                foreach (var item in _refundDetailTmpDto.cooklist)
                {
                    item.onlyid = _refundDetailTmpDto.onlyid;
                    item.cookonlyid = CommBusiness.GetPrimaryID();
                }
            }

            // Recalculates with the negative qty; extras are subtracted as well, because
            // DetailCalcCookAddAmt follows the sign of the line.
            DetailCalc(_refundDetailTmpDto);

            // operamt records the refunded amount, which is negative, and returnonlyid links the
            // refund back to the line it reverses.
            _refundDetailTmpDto.operamt = _refundDetailTmpDto.rramt;
            _refundDetailTmpDto.returnonlyid = detailDto.onlyid;

            return _refundDetailTmpDto;
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="discount"></param>
        /// <param name="reason"></param>
        public void DetailDiscount(t_sale_detail_tmpDto detailDto,decimal discount,string reason)
        {
            // Applies a whole-order percentage to one line. With sellprice 20 and discount 85,
            // rrprice becomes 17.0000. On qty 2, rramt goes from 40 to 34 and operamt is 6.
            decimal oldRramt = detailDto.rramt;
            detailDto.rrprice = Math.Round(detailDto.sellprice * discount / 100, 4);
            detailDto.discount = discount;
            // specpriceflag 4 makes ReloadPrice with recalulate skip its reset, so the discount
            // survives a later price reload.
            detailDto.specpriceflag = 4;
            detailDto.opertype = 4;
            detailDto.operremark = reason;

            // A product whose catalogue sellprice is 0 has no list price to discount from, so the
            // discounted price becomes its sellprice and the discount reads 100.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.sellprice == 0) {
                detailDto.sellprice = detailDto.rrprice;
                detailDto.discount = 100;
            }

            DetailCalc(detailDto);

            // This is taken after DetailCalc, so the difference includes any change in extras and
            // any small-change cut-off.
            detailDto.operamt = oldRramt - detailDto.rramt;

            Log4NetService.NotesToFile($"整单明细折扣:{detailDto.productname} 折扣:{discount} 折扣原因:{reason} 原实收金额:{oldRramt} 现实收金额:{detailDto.rramt}");
        }

        #endregion

        #region 新增

        /// <summary>
        /// Copies one configured extra into an unsaved extra row. saleid and onlyid are filled only
        /// when the row is attached to a line, as the refund, gift and copy methods do.
        /// </summary>
        public t_sale_cook_tmpDto NewSaleCookTmpDto(t_product_cookDto cook)
        {
            var saleCookTmpDto = new t_sale_cook_tmpDto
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
                cookonlyid = CommBusiness.GetPrimaryID()
            };

            return saleCookTmpDto;
        }

        #endregion

        /// <summary>
        /// 获取加項描述
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string GetCookDesc(List<t_sale_cook_tmpDto> list)
        {
            // Joins the extras' descriptions with 、. Priced extras also show price times qty, so
            // two free extras and one priced at 3 with qty 2 read as A、B、C-6.00.
            string _desc = "";
            foreach (t_sale_cook_tmpDto dto in list)
            {
                if (dto.price <= 0)
                {
                    _desc += dto.showCookDesc + "、";
                }
                else
                {
                    _desc += dto.showCookDesc + "-" + (dto.price * dto.qty).ToString("0.00") + "、";
                }
            }

            // Removes the trailing separator that the loop leaves, and any leading one, while
            // separators in the middle stay.
            _desc = _desc.Trim('、');

            return _desc;
        }

        /// <summary>
        /// 是否套餐的从明细
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public bool IsCombDetail(t_sale_detail_tmpDto detailDto)
        {
            // A component line has combflag 0 and a non-blank combgroupid; a set-meal head with
            // combflag 1 is never counted here.
            if (detailDto.combflag == 0 && !string.IsNullOrWhiteSpace(detailDto.combgroupid))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否套餐的从明细（显示套餐）
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public bool IsPrnCombDetail(t_sale_detail_tmpDto detailDto)
        {
            // Same test, but keyed on combid, which NewSaleDetailTmpDto fills with the head's
            // onlyid for heads and leaves blank for ordinary lines.
            if (detailDto.combflag == 0 && !string.IsNullOrWhiteSpace(detailDto.combid))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the product fresh and, when the line has a spec, overlays that spec's prices. The
        /// spec's sellprice always replaces the product's. Each member price replaces the product's
        /// only when the spec's value is above 0, so a spec mprice2 of 0 keeps the product's
        /// mprice2.
        /// </summary>
        public t_bi_productDto GetDetailProductInfo(t_sale_detail_tmpDto detail)
        {
            t_bi_productDto product = productBusiness.QueryProduct(detail.productid);
            if(product != null && !string.IsNullOrWhiteSpace(detail.specid) )
            {
                t_bi_product_specDto productSpecDto = productBusiness.QueryProductSpec(detail.productid, detail.specid);
                if(productSpecDto != null) {
                    // This also writes the current spec name back onto the line.
                    detail.specname = productSpecDto.specname;
                    product.sellprice = productSpecDto.sellprice;
                    product.mprice1 = productSpecDto.mprice1 > 0 ? productSpecDto.mprice1 : product.mprice1;
                    product.mprice2 = productSpecDto.mprice2 > 0 ? productSpecDto.mprice2 : product.mprice2;
                    product.mprice3 = productSpecDto.mprice3 > 0 ? productSpecDto.mprice3 : product.mprice3;
                }
                    
            }
            return product;
        }

        /// <summary>
        /// 重新计算明細价格
        /// </summary>
        /// <param name="detail"></param>
        public void ReloadPrice(t_sale_detail_tmpDto detail, t_vip_infoDto member,decimal totalAmt,bool recalulate = false)
        {
            // A null line is ignored without any error.
            if (detail == null)
            {
                return;
            }
            // Lines loaded from the database carry no ProductInfo, so it is rebuilt from the
            // product and spec before pricing.
            if (detail.ProductInfo == null)
            {
                detail.ProductInfo = GetDetailProductInfo(detail);
            }
            t_bi_productDto product = detail.ProductInfo;
            // A missing product is only logged, and pricing goes on with what the line already
            // holds.
            if (product == null)
            {
                Log4NetService.NotesToFile("重新计算明細价格报错，查询不到商品信息:" + detail.productid + "-" + detail.productname);
            }

            //专柜特殊处理
            if (recalulate  && detail.presentflag != 1 && detail.specpriceflag != 4)
            {
                detail.rrprice = detail.sellprice;
                detail.discount = 100;
            }

            // 会员价格计算 
            decimal _discount = detail.discount;
            // These start from the line's own values, so they stay unchanged when there is no
            // member or GetMemberPrice returns null.
            decimal _rrprice = detail.rrprice;
            if (member != null)
            {
                if (product == null){
                    product = GetDetailProductInfo(detail);
                }
                // Member pricing returns a price in slot 0 and a discount percentage in slot 1,
                // and it may depend on totalAmt, the order total passed in.
                object[] mprice = new MemberBusinss().GetMemberPrice(member, product, detail, totalAmt);
                if (mprice != null) {
                    _rrprice = (decimal)mprice[0];
                    _discount = (decimal)mprice[1];
                }
            }
            detail.discount = _discount;
            detail.rrprice = _rrprice;

            // Promotions run after member pricing and may change the line further. Any exception
            // is logged and swallowed, so the line is still recalculated with the member price.
            try
            {
                PromBusinessManage.GetPrice(detail,member);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrice:" + ex.ToString());
            }
           
            // Totals, small-change rounding and extras are always recalculated last, from the
            // final unit price.
            DetailCalc(detail);
        }

        /// <summary>
        /// Returns one more than the highest seq, so a null or empty list gives 1 and a list whose
        /// highest seq is 7 gives 8.
        /// </summary>
        public int GetMaxSeqNo(List<t_sale_detail_tmpDto> list)
        {

            int seqNo = 0;

            if (list?.Count > 0) {

                seqNo = list.Max(c => c.seq);
            }
            seqNo++;

            return seqNo;
        }

        /// <summary>
        /// Attaches a line to a sale. It overwrites shop ids, saleid, billno and the creator
        /// fields, so lines built for another sale or copied from one end up belonging to
        /// masterDto.
        /// </summary>
        public void DetailListAdd(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> list, t_sale_detail_tmpDto detailDto)
        {
            detailDto.spid = CommBusiness.GetSPID();
            detailDto.sid = CommBusiness.GetSID();
            detailDto.saleid = masterDto.saleid;
            detailDto.billno = masterDto.billno;
            detailDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            detailDto.createname = CommBusiness.systemParam.SysUserModel.name;
            detailDto.createtime = CommBusiness.GetNowMilliSecond();

            // Table sales credit the table's server as salesperson, while counter sales credit the
            // user who is logged in.
            if (!string.IsNullOrWhiteSpace(masterDto.tableid))
            {
                detailDto.salesid = masterDto.serverid;
                detailDto.salesname = masterDto.servername;
            }
            else
            {
                detailDto.salesid = CommBusiness.systemParam.SysUserModel.userid;
                detailDto.salesname = CommBusiness.systemParam.SysUserModel.name;
            }

            list.Add(detailDto);
            Log4NetService.NotesToFile($"明细增加 名称:{detailDto.productname} 数量:{detailDto.qty} 实售:{detailDto.rrprice} 实收:{detailDto.rramt} saleid:{detailDto.saleid} onlyid:{detailDto.onlyid}");
        }

        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="tableMaster"></param>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            // The failure results carry an empty two-slot array instead of a table and a line
            // list.
            if (tableMaster == null)
            {
                return new BusinessResult(false, "", new object[2]);
            }

            if(tableMaster.tmp == null || string.IsNullOrWhiteSpace(tableMaster.tmp.saleid))
            {
                return new BusinessResult(false, "", new object[2]);
            }

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            // 获取单据资料
            t_sale_master_tmpDto masterDto = masterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);
            if (masterDto == null)
            {
                Log4NetService.NotesToFile("桌台加载明细 桌台:" + tableMaster.name + " 未查到单据信息: " + tableMaster.tmp?.saleid + "，下载失败");
                return new BusinessResult(false, "桌台单据加载失败,请稍后再试或重启软件!", new object[2]);
            }
            tableMaster.tmp = masterDto;

             
            List<t_sale_detail_tmpDto> detailsList = QuerySaleDetailList(tableMaster.tmp.saleid);

            // Extras for the whole sale are read in one query and then shared out by onlyid, which
            // avoids a query per line.
            List<t_sale_cook_tmpDto> cookList = QuerySaleCookList(tableMaster.tmp.saleid);

            // 添加加項
            if (detailsList != null)
            {
                foreach (var detail in detailsList)
                {
                    // A line with no extras keeps whatever cooklist the mapper gave it.
                    if (cookList.Any(c => c.onlyid.Equals(detail.onlyid)))
                    {
                        detail.cooklist = cookList.Where(c => c.onlyid.Equals(detail.onlyid)).ToList();
                    }
                }
            }

            sw.Stop();
            Log4NetService.NotesToFile($"桌台加载明细 桌台:{tableMaster.name} saleid:{tableMaster.tmp?.saleid} 数量：{detailsList?.Count()} 耗时：{sw.ElapsedMilliseconds}");

            // 返回
            return new BusinessResult(true, "", new UpSaleMasterTmpParmDto
            {
                tableMaster = tableMaster,
                detailList = detailsList
            });
        }

        /// <summary>
        /// 查询单据明细
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_detail_tmpDto> QuerySaleDetailList(string saleid)
         {
            // Lines come back in fornowid order and then createtime order, limited to the current
            // shop and sid.
            var list = DbHelper.DbContext.From<t_sale_detail_tmp>()
                 .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == saleid )
                 .OrderBy(x => x.fornowid)
                 .OrderBy(x => x.createtime)
                 .Select().ToList();

            // A non-null result is mapped to DTOs, so an empty table gives an empty list.
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_detail_tmp>, List<t_sale_detail_tmpDto>>(list);
            }
            return null;
        }

        /// <summary>
        /// 查询单据加項
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid,string onlyid)
        {
            // Reads the extras of one line, identified by its saleid and onlyid.
            var query = DbHelper.DbContext.From<t_sale_cook_tmp>()
                 .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == saleid && x.onlyid == onlyid).Select().ToList();

            if (query != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(query);
            }
            return null;
        }

        /// <summary>
        /// 查询单据加項
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            // Reads all extras of a sale; callers match them to lines by onlyid.
            var query = DbHelper.DbContext.From<t_sale_cook_tmp>()
                 .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == saleid ).Select().ToList();

            if (query != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(query);
            }
            return null;
        }
        #region  联台

        /// <summary>
        /// Reads the lines of every sale whose master shares unitableid, the group id of joined
        /// tables, with the master filter limited to the current shop. The rows are mapped straight
        /// to DTOs by Dapper and ordered by createtime.
        /// </summary>
        public List<t_sale_detail_tmpDto> QueryUnionSaleDetailList(string unitableid)
        {
            string sql = "SELECT * FROM t_sale_detail_tmp JOIN (SELECT spid,sid,saleid,tableid FROM  t_sale_master_tmp  WHERE t_sale_master_tmp.spid = @spid AND t_sale_master_tmp.sid = @sid AND t_sale_master_tmp.unitableid = @unitableid) t_sale_master_tmp ON t_sale_detail_tmp.spid = t_sale_master_tmp.spid AND t_sale_detail_tmp.sid = t_sale_master_tmp.sid AND t_sale_detail_tmp.saleid = t_sale_master_tmp.saleid ORDER BY t_sale_detail_tmp.createtime";
            return DbHelper.DbContext.Query<t_sale_detail_tmpDto>(sql, new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), unitableid }).ToList();
        }

        public List<t_sale_cook_tmpDto> QueryUnionSaleCookList(string unitableid)
        {
            // Joins extras to the same group's lines on shop, sid, saleid and onlyid, so only
            // extras of lines in the group are returned.
            string sql = "SELECT * FROM t_sale_cook_tmp JOIN (SELECT t_sale_detail_tmp.* FROM t_sale_detail_tmp JOIN (SELECT spid,sid,saleid,tableid FROM  t_sale_master_tmp  WHERE t_sale_master_tmp.spid = @spid AND t_sale_master_tmp.sid = @sid AND t_sale_master_tmp.unitableid = @unitableid) t_sale_master_tmp ON t_sale_detail_tmp.spid = t_sale_master_tmp.spid AND t_sale_detail_tmp.sid = t_sale_master_tmp.sid AND t_sale_detail_tmp.saleid = t_sale_master_tmp.saleid ORDER BY t_sale_detail_tmp.createtime) t_sale_detail_tmp ON t_sale_cook_tmp.spid = t_sale_detail_tmp.spid AND t_sale_cook_tmp.sid = t_sale_detail_tmp.sid AND t_sale_cook_tmp.saleid = t_sale_detail_tmp.saleid AND t_sale_cook_tmp.onlyid = t_sale_detail_tmp.onlyid";
            return DbHelper.DbContext.Query<t_sale_cook_tmpDto>(sql, new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), unitableid }).ToList();
        }

        /// <summary>
        /// Loads masters, lines and extras for a whole table group and returns the masters and the
        /// lines as two payloads. tableMaster.tmp must already hold the group's unitableid.
        /// </summary>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            List<t_sale_master_tmpDto> masterList = masterTmpBusiness.QueryUnionSaleMasterList(tableMaster.tmp.unitableid);

            List<t_sale_detail_tmpDto> detailsList = QueryUnionSaleDetailList(tableMaster.tmp.unitableid);

            List<t_sale_cook_tmpDto> cookList = QueryUnionSaleCookList(tableMaster.tmp.unitableid);

            // 添加加項
            foreach (var detail in detailsList)
            {
                if (cookList.Any(c => c.onlyid.Equals(detail.onlyid)))
                {
                    detail.cooklist = cookList.Where(c => c.onlyid.Equals(detail.onlyid)).ToList();
                }
            }

            // 返回
            return new BusinessResult(true, "", masterList,detailsList);
        }
        #endregion

        /// <summary>
        /// 加载桌台点单
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult QuerySaleDetailListByTableId(string tableid)
        {
            // Single expects at most one open sale per table. When there is none, the result is
            // success with no payload, so callers must tell an empty table from a failure by the
            // missing data.
            var masterDto = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.tableid == tableid).Single();

            if (masterDto == null)
            {
                return new BusinessResult(true, "");
            }

            t_sale_master_tmpDto salemasterTmpDto = DtoMapper.Convert<t_sale_master_tmp,t_sale_master_tmpDto>(masterDto);

            // Lines and extras are both filtered by the master's saleid, so nothing from other
            // sales on the same table is picked up.
            List<t_sale_detail_tmp> detailList = DbHelper.DbContext.From<t_sale_detail_tmp>()
                .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == salemasterTmpDto.saleid).Select().ToList();

            List<t_sale_cook_tmp> cookList = DbHelper.DbContext.From<t_sale_cook_tmp>()
                .Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == salemasterTmpDto.saleid).Select().ToList();

            List<t_sale_detail_tmpDto> detailListDto = null;
            List<t_sale_cook_tmpDto> cookListDto = null;

            if (detailList != null) {
                detailListDto = DtoMapper.Convert<List<t_sale_detail_tmp>, List<t_sale_detail_tmpDto>>(detailList);
            }
            if (cookList != null)
            {
                cookListDto = DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(cookList);
            }

            // 添加明细的商品信息和加項
            if (detailListDto != null)
            {
                foreach (var detail in detailListDto)
                {
                    // Every line gets a fresh product record with its spec prices, ready for
                    // ReloadPrice.
                    detail.ProductInfo = GetDetailProductInfo(detail);
                    if (cookListDto.Any(c => c.onlyid.Equals(detail.onlyid)))
                    {
                        detail.cooklist = cookListDto.Where(c => c.onlyid.Equals(detail.onlyid)).ToList();
                    }
                }
            }

            return new BusinessResult(true, "", salemasterTmpDto, detailListDto);
        }

        #region  增项

        /// <summary>
        /// Rescales the lines so their rramt adds up to newAmount and writes the removed part of
        /// each line to roundamt. The lines are changed in place, and the same list is returned,
        /// zero lines included.
        /// </summary>
        public List<t_sale_detail_tmpDto> AllocationAmount(List<t_sale_detail_tmpDto> detailList, decimal oldAmount, decimal newAmount)
        {
            // scale is the new total divided by the old one, rounded to six decimals; an old total
            // of 0 leaves scale at 0.
            decimal oldDiffAmt = oldAmount - newAmount;
            decimal scale = 0;
            if (oldAmount != 0)
            {
                scale = Math.Round(newAmount / oldAmount, 6);
            }

            //剔除金额为0的明细

            List<t_sale_detail_tmpDto> itemList = detailList.Where(c => c.rramt != 0).ToList();

            if (itemList == null || itemList.Count() <=0)
            {
                return detailList;
            }

            decimal sumroundamt = 0;
            decimal sumnewrramt = 0;

            for (int i = 0; i < itemList.Count(); i++)
            {
                // Each line is scaled and rounded on its own. Three lines of 10 moving from 30 to
                // 20 use scale 0.666667, which gives 6.67 with roundamt 3.33 for each of the first
                // two.
                decimal newrramt = MathHelper.Round(itemList[i].rramt * scale, 2);
                decimal newroundamt = MathHelper.Round(itemList[i].rramt - newrramt,2);

                // The last line takes what is left, so the totals come out exact. In the example
                // its rramt is 20 - 13.34 = 6.66 and its roundamt is 10 - 6.66 = 3.34.
                if (i == itemList.Count() - 1)
                {
                    newroundamt = oldDiffAmt - sumroundamt;
                    newrramt = newAmount - sumnewrramt;
                }

                // Extras on a line are scaled by the same factor, apart from the line's base
                // amount.
                decimal newcookaddamt = MathHelper.Round(itemList[i].cookaddamt * scale, 2);

                if (itemList[i].cookaddamt != 0)
                {
                    // When the whole line amount is extras, all of the scaled amount goes to
                    // extras and the base becomes 0.
                    if (itemList[i].rramt - itemList[i].cookaddamt == 0)
                    {
                        newcookaddamt = newrramt;
                    }

                    decimal sumcooknewprice = 0;
                    // Only priced extras take part, in the same way as in DetailCalcCookAddAmt.
                    var cooklist = itemList[i].cooklist?.Where(c => c.price > 0)?.ToList();

                    for (int j = 0; j < cooklist.Count(); j++)
                    {
                        var cookitem = cooklist[j];
                        decimal qty = cookitem.qty <= 0 ? 1 : cookitem.qty;
                        decimal price = cookitem.price * qty;

                        decimal postive = 0;
                        // postive gives the extra's multiplier in the line amount, as in
                        // DetailCalcCookAddAmt: the line qty for ptype 2, and ±1 for other types.
                        if( cookitem.ptype == 2)
                        {
                            postive = itemList[i].qty;
                        }
                        else
                        {
                            postive = itemList[i].qty < 0 ? -1 : 1;
                        }

                        decimal itemnewamt = MathHelper.Round(price * postive * scale, 2);

                        // The last priced extra takes the rest of the line's scaled extras amount,
                        // so the extras add up to newcookaddamt exactly.
                        if (j == cooklist.Count() - 1)
                        {
                            itemnewamt = newcookaddamt - sumcooknewprice;
                        }

                        // The unit price is worked back from the scaled amount. With ptype 2, a
                        // line qty of 2, an extra priced 3 with qty 1 and a scale of 0.5, the new
                        // amount is 3.00 and the new price is 3 / 2 / 1 = 1.5.
                        cookitem.price = Math.Round(itemnewamt/ postive/ qty,4);

                        sumcooknewprice += itemnewamt;
                    }
                }

                // The stored rramt is the scaled line total with its scaled extras, and rrprice
                // is derived from the base part by dividing by qty, so qty must not be zero here.
                decimal rramt = newrramt - newcookaddamt;

                itemList[i].rramt = newrramt;
                itemList[i].cookaddamt = newcookaddamt;
                itemList[i].rrprice = Math.Round(rramt / itemList[i].qty, 6);
                itemList[i].roundamt = newroundamt;

                // Running sums of roundamt and rramt over the earlier lines are what the last line
                // uses to absorb the rounding remainder.
                sumroundamt += newroundamt;
                sumnewrramt += newrramt;
            }

            return detailList;
        }

        #endregion

        /// <summary>
        /// 按明细生成赠菜明细
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        public t_sale_detail_tmpDto GetPresentDtail(t_sale_detail_tmpDto detailDto, decimal qty,string reason)
        {
            // Builds a gift copy of a line with a new onlyid and id 0; the original line is not
            // modified.
            string _detailOnlyId = CommBusiness.GetPrimaryID();
            t_sale_detail_tmpDto _returnDetailTmpDto = detailDto.DeepClone();
            _returnDetailTmpDto.id = 0;
            _returnDetailTmpDto.onlyid = _detailOnlyId;
            _returnDetailTmpDto.qty = qty;
            _returnDetailTmpDto.subqty = 0;
            _returnDetailTmpDto.hangflag = 0;
            _returnDetailTmpDto.callflag = 0;
            _returnDetailTmpDto.urgeflag = 0;

            // A copy of a line that has already been saved, with id above 0, gets its print and
            // label flags cleared; a copy of an unsaved line keeps them.
            if(detailDto.id > 0)
            {
                _returnDetailTmpDto.printflag = 0;
                _returnDetailTmpDto.labelflag = 0;
            }

            _returnDetailTmpDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            _returnDetailTmpDto.createname = CommBusiness.systemParam.SysUserModel.name;
            _returnDetailTmpDto.createtime = CommBusiness.GetNow();

            // presentprice keeps the original selling price, so the value of the gift can still be
            // reported after rrprice is set to 0.
            _returnDetailTmpDto.presentprice = detailDto.rrprice;
            // A positive qty marks a gift with presentflag 1, and a negative qty marks a reversed
            // gift with presentflag 2.
            if (_returnDetailTmpDto.qty < 0)
            {
                _returnDetailTmpDto.presentflag = 2;
            }
            else
            {
                _returnDetailTmpDto.presentflag = 1;
            }

            _returnDetailTmpDto.rrprice = 0;
            _returnDetailTmpDto.opertype = 3;
            _returnDetailTmpDto.operremark = reason;
            // The value of the gift is qty times the kept price; for example, 2 at 18.50 gives
            // operamt 37.00.
            _returnDetailTmpDto.operamt = Math.Round(_returnDetailTmpDto.qty * _returnDetailTmpDto.presentprice, 2);

            //关联 加項处理
            if (_returnDetailTmpDto.cooklist != null && _returnDetailTmpDto.cooklist.Count > 0)
            {
                // Extras are moved onto the gift line's onlyid, each with its own new cookonlyid.
                foreach (var item in _returnDetailTmpDto.cooklist)
                {
                    item.onlyid = _returnDetailTmpDto.onlyid;
                    item.cookonlyid = CommBusiness.GetPrimaryID();
                }
            }

            // With rrprice 0 the base amount becomes 0, but priced extras are still added to rramt
            // by DetailCalcCookAddAmt.
            DetailCalc(_returnDetailTmpDto);

            return _returnDetailTmpDto;
        }

        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="saleid"></param>
        public BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false)
        {
            List<t_sale_detail_tmpDto> detailsList = new List<t_sale_detail_tmpDto>();

            // A blank saleid returns failure with an empty list rather than null.
            if (string.IsNullOrWhiteSpace(saleid))
            {
                return new BusinessResult(false, "", detailsList);
            }

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
           
            Log4NetService.NotesToFile("加载单据明细：" + saleid);
            // Unlike GetDetailList, this loads the lines only and attaches no extras.
            detailsList = QuerySaleDetailList(saleid);

            sw.Stop();
            Log4NetService.NotesToFile($"加载单据明细 saleid:{saleid} 数量：{detailsList?.Count()} 耗时：{sw.ElapsedMilliseconds}");


            // 返回
            return new BusinessResult(true, "",  detailsList);
        }

        /// <summary>
        /// 拼接单据
        /// </summary>
        /// <param name="master"></param>
        /// <param name="copyList"></param>
        /// <returns></returns>
        public List<t_sale_detail_tmpDto> CopyDetails(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> copyList)
        {
            // Copies lines into another sale. Lines with mustflag 1 are skipped, and each copy
            // gets a new onlyid and has its table cleared.
            List<t_sale_detail_tmpDto> newDetails = new List<t_sale_detail_tmpDto>();
            foreach (t_sale_detail_tmpDto detailDto in copyList)
            {
                if (detailDto.mustflag == 1)
                {
                    continue;
                }
                // Each copy gets id 0 so it is saved as a new row; the source lines are not
                // changed.
                t_sale_detail_tmpDto newDetail = detailDto.DeepClone();
                newDetail.id = 0;
                newDetail.saleid = master.saleid;
                newDetail.onlyid = CommBusiness.GetPrimaryID();

                newDetail.createid = CommBusiness.systemParam.SysUserModel.userid;
                newDetail.createname = CommBusiness.systemParam.SysUserModel.name;
                newDetail.createtime = CommBusiness.GetNowMilliSecond();
                newDetail.operid = CommBusiness.systemParam.SysUserModel.userid;
                newDetail.opername = CommBusiness.systemParam.SysUserModel.name;
                newDetail.tableid = "";

                if (newDetail.cooklist != null)
                {
                    // Each extra is moved onto the copy's saleid and onlyid and gets a new
                    // cookonlyid, so it is not linked to the source line.
                    foreach (t_sale_cook_tmpDto cook in newDetail.cooklist)
                    {
                        cook.saleid = newDetail.saleid;
                        cook.onlyid = newDetail.onlyid;
                        cook.cookonlyid = CommBusiness.GetPrimaryID();
                        cook.createid = CommBusiness.systemParam.SysUserModel.userid;
                        cook.createname = CommBusiness.systemParam.SysUserModel.name;
                        cook.createtime = CommBusiness.GetNow();
                    }
                }
                // DetailListAdd also stamps billno and the salesperson from master, overwriting
                // the values copied from the source line.
                DetailListAdd(master, newDetails, newDetail);
            }
            return newDetails;
        }
    }
}
