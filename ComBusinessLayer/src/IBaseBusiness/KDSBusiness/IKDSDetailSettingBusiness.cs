/*
 * Handles kitchen display detail settings. They are read by an int type, and saving a
 * t_bi_kds_detail_settingDto returns a bool.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness.KDSBusiness
{
    public interface IKDSDetailSettingBusiness
    {
        Models.DtoModels.KDSModels.t_bi_kds_detail_settingDto GetProductDetailSetting(int type);//type:1 10 默认设置

        bool SaveDetailSetting(Models.DtoModels.KDSModels.t_bi_kds_detail_settingDto kdsdetailsetting);

    }
}
