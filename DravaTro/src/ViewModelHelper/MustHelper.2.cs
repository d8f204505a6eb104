/*
 * Checks a sale's detail lines against the must-order rules for the table's area before payment.
 * GetMustList loads rules through a shared business object and keeps those whose date window is
 * open. PayCheckMust picks the rules flagged for the current check mode, tests each against the
 * detail lines and gathers the names of unmet rules. It returns a failed BusunessResult whose
 * message is those names joined by commas, or success with an empty message.
 */
using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
namespace DravaTro.ViewModelHelper
{
    public static class MustHelper
    {
        /// <summary>
        /// One instance is created with the class and shared by every call.
        /// </summary>
        private static IMustBusiness mustBusiness = new MustBusiness();
        public static List<t_must_masterDto> GetMustList(string areaid, int fastFoodFlag)
        {
            var mustlist = mustBusiness.GetMustMaster(areaid, fastFoodFlag);
            // A null rule list is passed on as null, which PayCheckMust treats as no rules, so the
            // check succeeds.
            if (mustlist == null)
                return null;
            // Rules with dateflag 0 always apply, and dateflag 1 applies only while the local
            // clock is between tartdate and enddate inclusive. Any other dateflag value drops the
            // rule.
            return mustlist.Where(i => i.dateflag == 0 || (i.dateflag == 1 && DateTime.Now >= i.tartdate && DateTime.Now <= i.enddate)).ToList();
        }
        public static BusunessResult PayCheckMust(int fastFoodFlag, tableMasterTmpDto CurrentTable, List<t_sale_detail_tmpDto> DetailList, int jydf)
        {
            List<t_must_masterDto> mList = GetMustList(CurrentTable.areaid, fastFoodFlag);
            // jydf 0 selects rules with checkflag set, and any other value selects rules with
            // outcheckflag set. When no rule is selected, control falls through to success.
            if (mList != null && (jydf == 0 ? mList.Any(i => i.checkflag == 1) : mList.Any(i => i.outcheckflag == 1)))
            {
                List<string> messages = new List<string>();
                foreach (var m in jydf == 0 ? mList.Where(i => i.checkflag == 1).ToList() : mList.Where(i => i.outcheckflag == 1).ToList())
                {
                    // For a MustProduct rule each listed product is checked on its own, and the
                    // rule name is added once per failing product. A rule with two missing
                    // products therefore appears twice in the message.
                    if (m.mustrule == (int)E_MustMasterRule.MustProduct)
                    {
                        foreach (var mp in m.mustproductList)
                        {
                            var detaillst = DetailList.Where(i => i.productid == mp.productid);
                            if (detaillst != null && detaillst.Count() > 0)
                            {
                                // A product on more than one detail line whose quantities total
                                // above zero is reported as unmet. Several lines totalling zero or
                                // less report nothing.
                                if (detaillst.Count() > 1 && detaillst.Sum(i => i.qty) > 0)
                                {
                                    messages.Add(m.name);
                                    continue;
                                }
                                if (detaillst.Count() == 1)
                                {
                                    var detail = detaillst.FirstOrDefault();
                                    if (m.musttype == (int)E_MustType.ByTableqty)
                                    {
                                        if (detail.qty != CurrentTable.tmp.personnum && fastFoodFlag == (int)E_BooleanType.False) //餐厅没有选齐人数或快餐菜品数量没有选满一份
                                            messages.Add(m.name);
                                    }
                                    else if (detail.qty < 1)
                                    {
                                        messages.Add(m.name); //必点没有选满一份
                                    }
                                }
                            }
                            else
                            {
                                messages.Add(m.name);
                            }
                        }
                    }
                    else
                    {
                        // Any other rule is met when at least one of its listed products has a
                        // positive total quantity across the detail lines.
                        int mustNum = 0;
                        foreach (var mp in m.mustproductList)
                        {
                            var detaillst = DetailList.Where(i => i.productid == mp.productid);
                            if (detaillst != null && detaillst.Count() > 0)
                            {
                                if (detaillst.Sum(i => i.qty) > 0)
                                {
                                    mustNum++;
                                }
                            }
                        }
                        if (mustNum == 0)
                            messages.Add(m.name);
                    }
                }
                if (messages != null && messages.Count > 0)
                {
                    string msg = string.Join(",", messages);
                    return new BusunessResult(false, msg);
                }
            }
            return new BusunessResult(true, "");
        }
    }
}
