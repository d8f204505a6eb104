/*
 * Carries one row of a member account activity report: member identity, operation type, payment
 * method, the money amounts of the operation, operator, client type, bill number, time and memo.
 * Two read-only properties, opertypeText and addmoneyText, are computed from the opertype and
 * addmoney fields on every read. Setting opertype or addmoney raises two change notifications
 * each, and setting decmoney raises one. All other setters store silently, so a bound view
 * refreshes only for those three sources.
 */
using System;

namespace Models.ReportModels
{
    /// <summary>
    /// Marks the row for runtime serialization. The computed text properties have no backing
    /// fields, so they are rebuilt from opertype and addmoney after deserialization.
    /// </summary>
    [Serializable]
    public class VipSalePayDetailReportModel : NotificationObject
    {
        private string _storename; public string storename
        {
            get
            {
                return _storename;
            }
            set
            {
                _storename = value;
            }
        }

        private string _vipno; public string vipno
        {
            get
            {
                return _vipno;
            }
            set
            {
                _vipno = value;
            }
        }

        private string _vipname; public string vipname
        {
            get
            {
                return _vipname;
            }
            set
            {
                _vipname = value;
            }
        }

        private string _mobile; public string mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                _mobile = value;
            }
        }

        private string _typename; public string typename
        {
            get
            {
                return _typename;
            }
            set
            {
                _typename = value;
            }
        }

        private string _opertype; public string opertype
        {
            get
            {
                return _opertype;
            }
            set
            {
                _opertype = value;
                // Raises two notifications for one change, so a view bound to a value computed
                // from opertype is refreshed in the same step.
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(-649555837 - 1552924652) ^ 2092490731));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(280733692 ^ 280733804));

            }
        }

        /// <summary>
        /// Maps the stored operation code to a display label. It compares the code against six
        /// fixed codes in order and returns the label paired with the first match. String == is an
        /// ordinal, case-sensitive comparison, so a code with different case or extra spaces
        /// matches nothing. Virtual, so a subclass can replace the mapping.
        /// </summary>
        public virtual string opertypeText
        {
            get
            {
                string type = this._opertype;
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(392978817 ^ 392978961)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-942655005 ^ -942655961);
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-1883633296 ^ -1883632952)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1558568372 ^ 1558565496);
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-644971260 ^ -644969816)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1257638270 ^ -2032748995 ^ -870272873);
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~-537482132 ^ 537484321)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1172267083 ^ 1172270999);
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1900162940 >> 6 ^ 29689605)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1155106833 ^ 1155106785);
                if (type == nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(2027030720 - -281170165) ^ -1986767349)) return nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-102690806 ^ -102694898);
                // Null or any unrecognized code falls through to an empty label rather than
                // showing the raw code.
                return "";
            }
        }

        private string _payname; public string payname
        {
            get
            {
                return _payname;
            }
            set
            {
                _payname = value;
            }
        }

        /// <summary>
        /// decmoney raises a single notification on every set, even when the value has not changed.
        /// </summary>
        private decimal _decmoney; public decimal decmoney
        {
            get
            {
                return _decmoney;
            }
            set
            {
                _decmoney = value;

                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1047081733 ^ 1047077655));

            }
        }

        private decimal _addmoney; public decimal addmoney
        {
            get
            {
                return _addmoney;
            }
            set
            {
                _addmoney = value;
                // Two notifications go out for each change of addmoney, so views bound to a value
                // computed from it also refresh.
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1067060748 ^ -1682960022 ^ -1540747456));
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(-2119622905 + 1605988945) ^ -513638046));
            }
        }

        public string addmoneyText
        {
            get
            {
                // The format is chosen by sign: a positive amount uses the first format string,
                // and zero or negative amounts use the second. A value of 0 takes the second
                // branch.
                if(_addmoney>0)
                {
                    return _addmoney.ToString(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(848234125 ^ 848238299)) ?? "";
                }
                else
                {
                    return _addmoney.ToString(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(~520927063 ^ -520922882)) ?? "";
                }
            }
        }

        /// <summary>
        /// returnmoney, givemoney and endmoney are stored without notification. Nothing here
        /// computes endmoney from the other amounts or checks that they balance.
        /// </summary>
        private decimal _returnmoney; public decimal returnmoney
        {
            get
            {
                return _returnmoney;
            }
            set
            {
                _returnmoney = value;
            }
        }

        private decimal _givemoney; public decimal givemoney
        {
            get
            {
                return _givemoney;
            }
            set
            {
                _givemoney = value;
            }
        }

        private decimal _endmoney; public decimal endmoney
        {
            get
            {
                return _endmoney;
            }
            set
            {
                _endmoney = value;
            }
        }

        /// <summary>
        /// salename and clienttype are free text, copied as supplied.
        /// </summary>
        private string _salename; public string salename
        {
            get
            {
                return _salename;
            }
            set
            {
                _salename = value;
            }
        }

        private string _clienttype; public string clienttype
        {
            get
            {
                return _clienttype;
            }
            set
            {
                _clienttype = value;
            }
        }

        private string _billno; public string billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }

        /// <summary>
        /// createtime is a string, so ordering rows by it is a text comparison, unlike the DateTime
        /// range used by QueryCriteriaModel.
        /// </summary>
        private string _createtime; public string createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }

        private string _memo; public string memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
            }
        }

        /// <summary>
        /// capitalmoney and vipgivemoney are stored separately from addmoney and givemoney. No
        /// relation among these amounts is enforced.
        /// </summary>
        private decimal _capitalmoney; public decimal capitalmoney
        {
            get
            {
                return _capitalmoney;
            }
            set
            {
                _capitalmoney = value;
            }
        }

        private decimal _vipgivemoney; public decimal vipgivemoney
        {
            get
            {
                return _vipgivemoney;
            }
            set
            {
                _vipgivemoney = value;
            }
        }
    }
}
