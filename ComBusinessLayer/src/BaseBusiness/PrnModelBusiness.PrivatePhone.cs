/*
 * Picks the receipt form of a phone number: existing masks and unknown settings keep it as is, and
 * two setting values send it to a CommBusiness formatter.
 */
using Models;
using System;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : ComBusinessLayer.IBaseBusiness.IPrnModelBusiness
    {
        private string GetPrivateString(string phone)
        {
            // Null, empty or whitespace input skips every branch and returns this empty string.
            string privatePhone = "";
            if (!string.IsNullOrWhiteSpace(phone))
            {
                // Any asterisk counts as already masked, so a number is never masked twice.
                if (phone.Contains("*"))
                {
                    privatePhone = phone;
                }
                else if (CommBusiness.cashRegisterParam.VipPrivateProtect == "中间4位")
                {
                    privatePhone = CommBusiness.GetMiddleFormatString(phone);
                }
                else if (CommBusiness.cashRegisterParam.VipPrivateProtect == "后8位")
                {
                    privatePhone = CommBusiness.GetFormatString(phone);
                }
                else
                {
                    privatePhone = phone;
                }
            }
            return privatePhone;
        }
    }
}
