/*
 * Filters the must-order rules for an area by their date window, then checks a table's order lines
 * against them before checkout or order printing. GetMustList supplies the active rules, and
 * PayCheckMust picks the ones flagged for the current mode. PayCheckMust compares ordered
 * quantities with the table's person count and collects the names of failing rules. It returns a
 * failed BusunessResult whose message lists those names, or a successful one when nothing fails.
 */
using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 必选品相关
    /// </summary>
    public static class MustHelper
    {
        /// <summary>
        /// 业务
        /// </summary>
        private static ComBusinessLayer.BaseBusiness.IMustBusiness _mustBusiness = new ComBusinessLayer.BaseBusiness.MustBusiness();

        /// <summary>
        /// 获取所有必选品
        /// </summary>
        /// <returns></returns>
        public static List<t_must_masterDto> GetMustList(string areaid, int fastFoodFlag)
        {

            List<t_must_masterDto> mustmaster = _mustBusiness.GetMustMaster(areaid, fastFoodFlag);
            // A null result from the business layer is passed on unchanged, and PayCheckMust
            // treats null as having no rules to enforce.
            if (mustmaster == null)
            {
                return null;
            }

            // Rules with dateflag 0 always apply, and rules with dateflag 1 apply only while now
            // lies between tartdate and enddate, inclusive. Rules with any other dateflag value
            // are dropped.
            return mustmaster.Where(i => i.dateflag == 0 || (i.dateflag == 1 && DateTime.Now >= i.tartdate && DateTime.Now <= i.enddate)).ToList();
        }

        /// <summary>
        /// 检测必选品
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="CurrentTable"></param>
        ///<param name="jydf">加载方式 :0结账，1出单</param>
        /// <returns></returns>
        public static BusunessResult PayCheckMust(int fastFoodFlag, tableMasterTmpDto CurrentTable, List<t_sale_detail_tmpDto> DetailList, int jydf)
        {

            List<t_must_masterDto> mustmaster = MustHelper.GetMustList(CurrentTable.areaid, fastFoodFlag);



            // Rules are evaluated only if at least one applies to this mode: checkflag when jydf
            // is 0 (checkout), outcheckflag for any other jydf value.
            if (mustmaster != null && (jydf == 0 ? mustmaster.Any(i => i.checkflag == 1) : mustmaster.Any(i => i.outcheckflag == 1)))
            {
                List<string> NoneNames = new List<string>();

                var mustlist = jydf == 0 ? mustmaster.Where(i => i.checkflag == 1) : mustmaster.Where(i => i.outcheckflag == 1);

                //先判断必选类别
                foreach (t_must_masterDto item in mustlist)
                {
                    //必须点某些菜
                    if (item.mustrule == 0)
                    {

                        // With mustrule 0, each listed product is tested on its own. Every failing
                        // product adds the rule's name, so the same name can appear more than once
                        // in the message.
                        foreach (var mustproduct in item.mustproductList)
                        {
                            var DetailItems = from c in DetailList where c.productid == mustproduct.productid select c;//这个类型的菜品数量
                            if (DetailItems == null || DetailItems.Count() == 0)
                            {
                                NoneNames.Add(item.name);
                            }
                            else
                            {
                                // For example, with 4 guests, two lines of the product with qty 3
                                // each sum to 6, which is more than 4, so the rule fails.
                                if (DetailItems.Sum(i => i.qty) > CurrentTable.tmp.personnum)//这个类型的菜品数量 大于 开台人数  必选失败
                                {
                                    NoneNames.Add(item.name);
                                }
                                else if (DetailItems.Count() == 1)
                                {
                                    #region 特殊逻辑

                                    // This runs only when exactly one line exists and its qty is
                                    // within personnum. With musttype 0 in dine-in mode
                                    // (fastFoodFlag 0), the qty must equal personnum: 4 guests and
                                    // qty 3 fails. Fast food skips this test. Any other musttype
                                    // only needs qty of at least 1.
                                    t_sale_detail_tmpDto ValueTable = DetailItems.FirstOrDefault();
                                    if (item.musttype == 0)
                                    {
                                        //下面条件成立 则必选失败
                                        if (ValueTable.qty != CurrentTable.tmp.personnum && fastFoodFlag == 0)
                                        {
                                            NoneNames.Add(item.name);
                                        }

                                    }
                                    else
                                    {
                                        //下面条件成立  则必选失败
                                        if (ValueTable.qty < 1)
                                        {
                                            NoneNames.Add(item.name);
                                        }
                                    }

                                    #endregion 特殊逻辑
                                }
                            }
                        }
                    }
                    //每个人 必须点一个这类商品
                    else
                    {
                        // For any other mustrule, the combined qty of all listed products must
                        // equal personnum exactly. With 3 guests, lines of 1 and 2 pass, but a
                        // total of 4 or no matching line fails. ValueNum only ever reaches 0 or 1.
                        int ValueNum = 0;
                        IEnumerable<string> protypes = item.mustproductList.Select(i => i.productid);
                        var DetailItems = from c in DetailList where protypes.Contains(c.productid) select c;
                        //这个属性下有菜
                        if (DetailItems != null && DetailItems.Count() > 0)
                        {
                            //# 合计属性下的菜品数量 =  开台人数 通过
                            if (DetailItems.Sum(i => i.qty) == CurrentTable.tmp.personnum)
                            {
                                ValueNum++;

                            }

                        }
                        //下面条件成立 则必选失败
                        if (ValueNum == 0)
                        {
                            NoneNames.Add(item.name);
                        }
                    }
                }

                //提示
                if (NoneNames != null && NoneNames.Count > 0)
                {
                    // The failure message is the failing rule names joined with
                    // Constants.SEMICOLON.
                    string MustErrorMessage = string.Join(ComBusinessLayer.BaseBusiness.Constants.SEMICOLON, NoneNames);
                    return new BusunessResult(false, MustErrorMessage);
                }
            }

            // Success is also returned when no rule is flagged for this mode or when GetMustList
            // returned null.
            return new BusunessResult(true, "");
        }
    }
}
