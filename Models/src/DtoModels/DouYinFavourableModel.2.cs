/*
 * Models a voucher redemption: the voucher, its product groups, the items in each group with their
 * selection state, and a separate holder for an order id with its certificate strings. The first
 * three types derive from NotificationObject and are marked [Serializable]. Only detail,
 * IsSelected and SaleFlag raise change notifications; the other members are auto-properties or a
 * field whose changes do not reach bound views.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels {
    [Serializable]
    public class DouYinFavourableModel : NotificationObject {

        public string code { get; set; }
        public string name { get; set; }
        public int dytype { get; set; }
        public decimal productprice { get; set; }
        public string usescope { get; set; }
        public int itemlimit { get; set; }
        /// <summary>
        /// prolist is a public field, not a property, so assigning it never raises a notification.
        /// It is null until set.
        /// </summary>
        public List<DouYinProdInfoModel> prolist;
        public string verify_token { get; set; }
        public string order_id { get; set; }
        /// <summary>
        /// Unlike DouYinCertificateModel.certificates, this array is not initialised and stays null
        /// until assigned.
        /// </summary>
        public string[] certificates { get; set; }
        public int onlinepayokflag { get; set; }
        public string inputtext { get; set; }
        public int inputtype { get; set; }
        public decimal payamt { get; set; }
    }

    [Serializable]
    public class DouYinProdInfoModel:NotificationObject {
        private List<DouYinProdInfoSignDetailModel> mDouYinProdInfoSignDetailModelList;

        public string itemid { get; set; }
        public string itemname { get; set; }
        public string productgroupid { get; set; }
        public string productgroupname { get; set; }
        public int signtype { get; set; }
        /// <summary>
        /// Assigning a new list raises "detail", but changing items inside the existing list does
        /// not.
        /// </summary>
        public List<DouYinProdInfoSignDetailModel> detail {
            get {
                return mDouYinProdInfoSignDetailModelList;
            }
            set {
                mDouYinProdInfoSignDetailModelList = value;
                RaisePropertyChanged("detail");
            }
        }
        public int SaleDetailCount { get; set; }
    }

    [Serializable]
    public class DouYinProdInfoSignDetailModel : NotificationObject {
        private bool mIsSelectedFlag;
        private bool mSaleFlag;

        public string productgroupid { get; set; }
        public string productid { get; set; }
        public decimal price { get; set; }
        public decimal qty { get; set; }
        /// <summary>
        /// IsSelected and SaleFlag notify on every set, so a bound control such as a checkbox stays
        /// in step with them; the other members of this class do not notify.
        /// </summary>
        public bool IsSelected {
            get {
                return mIsSelectedFlag;
            }
            set {
                mIsSelectedFlag = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        public string productname { get; set; }
        public bool SaleFlag {
            get {
                return mSaleFlag;
            }
            set {
                mSaleFlag = value;
                RaisePropertyChanged("SaleFlag");
            }
        }
    }

    public class DouYinCertificateModel {
        public string order_id { get; set; }
        /// <summary>
        /// The list is created with the object, so callers can add certificates straight away
        /// without checking for null.
        /// </summary>
        public List<string> certificates { get; set; } = new List<string>();
    }
}
