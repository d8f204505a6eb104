/*
 * Reads and saves the display settings row for one kitchen display type in the current store,
 * converting between the database entity and its DTO in both directions.
 */
using ComBusinessLayer.IBaseBusiness.KDSBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels.KDSModels;
using SeviceLayer.DbService;
using System;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.KDSBusiness
{
    public class KDSDetailSettingBusiness : IKDSDetailSettingBusiness
    {
        public t_bi_kds_detail_settingDto GetProductDetailSetting(int type)
        {
            // The filter uses both type and CommBusiness.SID, so each store keeps its own row for
            // each type.
            var result=DbHelper.DbContext.From<t_bi_kds_detail_setting>().Where(m => m.type == type && m.sid == CommBusiness.SID).Single();
             if (result == null)
            {
                return null;
            }
            t_bi_kds_detail_settingDto t = DtoMapper.Convert<t_bi_kds_detail_setting, t_bi_kds_detail_settingDto>(result);
            return t;
        }

        public bool SaveDetailSetting(t_bi_kds_detail_settingDto kdsdetailsetting)
        {
            var dbmodel = DtoMapper.Convert<t_bi_kds_detail_settingDto, t_bi_kds_detail_setting>(kdsdetailsetting);
            // An id of 0 marks a record not yet stored, so it is inserted; any other id updates
            // the existing row. Either way the result is true only when at least one row was
            // affected.
            if (kdsdetailsetting.id == 0)
            {
                return DbHelper.DbContext.From<t_bi_kds_detail_setting>().Insert(dbmodel) > 0;
            }
            else
            {
                return DbHelper.DbContext.From<t_bi_kds_detail_setting>().Update(dbmodel) > 0;
            }

        }
    }
}
