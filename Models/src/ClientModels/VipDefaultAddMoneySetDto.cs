/*
 * Serializable data holder with no logic. Its fields amt, ruleid, givemoney, givepoint and favstr
 * are only set and read directly.
 */
using Models.DBModels;
using System;

namespace Models.ClientModels
{
    [Serializable]
    public class VipDefaultAddMoneySetDto
    {

        public decimal amt { get; set; }
        public string ruleid { get; set; }
        public decimal givemoney { get; set; }
        public decimal givepoint { get; set; }
        public string favstr { get; set; }
    }
}
