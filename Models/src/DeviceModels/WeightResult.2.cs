/*
 * Bindable container for one weighing. It groups the product DTO being weighed, the WeightData
 * reading and a sale detail DTO. Each setter replaces the reference and then raises a change
 * notice under its own property name.
 */
using Models.DtoModels;
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// 称重结果
    /// </summary>
    [Serializable]
    public class WeightResult : NotificationObject
    {
        private t_bi_productDto _sendElecPara;

        /// <summary>
        /// 称重对象
        /// </summary>
        public t_bi_productDto SendElecPara
        {
            get { return _sendElecPara; }
            set
            {
                _sendElecPara = value;
                RaisePropertyChanged("SendElecPara");
            }
        }

        private WeightData _weightRet;

        /// <summary>
        /// 称重数据
        /// </summary>
        public WeightData WeightRet
        {
            get { return _weightRet; }
            set
            {
                // Only replacing the whole WeightData raises "WeightRet" here. Changes to its
                // inner properties raise notices on that WeightData object itself, not on this
                // one.
                _weightRet = value;
                RaisePropertyChanged("WeightRet");
            }
        }


        private t_sale_detailDto _detailMode;
        /// <summary>
        /// 销售明细
        /// </summary>
        public t_sale_detailDto DetailMode
        {
            get { return _detailMode; }
            set
            {
                // A plain reference assignment, so this object and any other holder of the DTO see
                // the same instance.
                _detailMode = value;
                RaisePropertyChanged("DetailMode");
            }
        }

    }
}
