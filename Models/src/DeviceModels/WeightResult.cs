/*
 * Bundles one scale round trip: the product parameters prepared for the scale, the WeightData the
 * scale returned, and the sale detail built from it. Each setter swaps a whole reference and
 * raises one notification on this object. A change inside the held WeightData notifies only on
 * that WeightData, so listeners that need its values must also subscribe to it.
 */
using System;
using Models.DtoModels;
using Models.DBModels;

namespace Models.DeviceModels
{
    [Serializable]
    public class WeightResult : NotificationObject
    {
        #region 变量

        private t_bi_productDto _sendElecPara;
        private WeightData _weightRet;
        private t_sale_detailDto _detailMode;
        #endregion

        #region 属性

        /// <summary>
        /// 封装好的待发送电子秤的参数
        /// </summary>
        public t_bi_productDto SendElecPara
        {
            get { return _sendElecPara; }
            set
            {
                _sendElecPara = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(unchecked(-2119622905 + 1605988945) ^ -513613034));
            }
        }

        /// <summary>
        /// 电子秤返回值
        /// </summary>
        public WeightData WeightRet
        {
            get { return _weightRet; }
            set
            {
                // Assigning a new WeightData replaces the reference. Subscribers that hooked the
                // old instance's events stay attached to the old one.
                _weightRet = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(624509091 >> 4 ^ 39052896));
            }
        }

        /// <summary>
        /// 返回订单明细
        /// </summary>
        public t_sale_detailDto DetailMode
        {
            get { return _detailMode; }
            set
            {
                _detailMode = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(-1994969455 ^ -1454288089 ^ 541462326));
            }
        }

        #endregion

    }
}
