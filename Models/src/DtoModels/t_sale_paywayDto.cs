/*
 * A serializable record for one payment line. Nearly every value is a plain auto-property, but the
 * refund amount is kept in two linked forms. Setting the text form parses it into the decimal
 * form. Each form calls the inherited RaisePropertyChanged when it is set, so bound views refresh.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// t_sale_paywayDto
    /// </summary>
    [Serializable]
    public class t_sale_paywayDto : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string saleid { get; set; }
        public string payid { get; set; }
        public string payname { get; set; }
        public decimal payamt { get; set; }
        public decimal rate { get; set; }
        public decimal rramt { get; set; }
        public decimal changeamt { get; set; }
        public string vipid { get; set; }
        public string vipno { get; set; }
        public string vipname { get; set; }
        public string voucher { get; set; }
        public decimal faceamt { get; set; }
        public string wxtrade { get; set; }
        public string wxrefund { get; set; }
        public string wxclientid { get; set; }
        public decimal vipnowmoney { get; set; }
        public int favcardnotpay { get; set; }
        public int onlinepayokflag { get; set; }

        private decimal _returnrramt;
        /// <summary>
        /// Starts as "0" so the text form reads zero before anything is entered, matching the
        /// decimal field's default.
        /// </summary>
        private string _displayreturnrramt = "0";
        public decimal returnrramt
        {
            get { return _returnrramt; }
            set { _returnrramt = value; RaisePropertyChanged("returnrramt"); }
        }

        public string displayreturnrramt
        {
            get { return _displayreturnrramt; }
            set
            {
                // Blank or whitespace text resets the amount to zero. TryParse then fails on it,
                // so that zero stands.
                if (string.IsNullOrWhiteSpace(value))
                {
                    returnrramt = decimal.Zero;
                }
                decimal dValue;
                // For example, "12.5" sets returnrramt to 12.5, while "abc" leaves the previous
                // amount unchanged.
                if (decimal.TryParse(value, out dValue))
                {
                    returnrramt = dValue;
                }
                // The text is stored and announced even when it did not parse, so the field keeps
                // showing what was typed.
                _displayreturnrramt = value; RaisePropertyChanged("displayreturnrramt");
            }
        }
        
        public int fornowflag { get; set; }
        public int paystatus { get; set; } = 1;
        public string remark { get; set; }
        public string viptypeid { get; set; }
        public string terminalsn { get; set; }
        public string machno { get; set; }
        public string clienttype { get; set; }
        public string depositonlyid { get; set; }
        public int opencashflag { get; set; }
        public decimal subsidyamt { get; set; }
        public decimal subsidyqty { get; set; }
        public ClientModels.VipFavourableDto vipFavourableDto;
        /// <summary>
        /// Starts at minus one rather than zero, so a real zero can be told apart from a value
        /// never set.
        /// </summary>
        public decimal vipsalecapitalmoney { get; set; } = decimal.MinusOne;
        public decimal actulamt { get; set; }
        public decimal virtualamt { get; set; }
        public decimal capitalmoney { get; set; }
        public decimal givemoney { get; set; }
        public decimal salegivemoney { get; set; }
        public string paytype { get; set; }
        public int paywaystatus { get; set; }
        public decimal returnTotalamt { get; set; }
    }
}
