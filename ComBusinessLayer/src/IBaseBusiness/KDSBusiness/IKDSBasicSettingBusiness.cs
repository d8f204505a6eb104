/*
 * Reads and updates the kitchen display basic settings as one t_bi_kds_basic_settingDto, and the
 * update reports success as a bool.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness.KDSBusiness
{
    public interface IKDSBasicSettingBusiness
    {
        Models.DtoModels.KDSModels.t_bi_kds_basic_settingDto GetBasicSetting();

        bool UpdateBasicSetting(Models.DtoModels.KDSModels.t_bi_kds_basic_settingDto basicSettingDto);

    }
}
