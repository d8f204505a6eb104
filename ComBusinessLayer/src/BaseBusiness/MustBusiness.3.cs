/*
 * Lists visible rows of t_must_master for the current CommBusiness.SID and SPID, narrowed by a
 * type code, and counts them with the same filters. GetMustMaster runs the master query, then
 * loads each row's product lines by billid and attaches them as DTOs.
 */
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class MustBusiness : IMustBusiness
    {
        public List<t_must_masterDto> GetMustMaster(string areaid, int type)
        {
            string sql = string.Format("SELECT *  FROM \"t_must_master\" WHERE sysid={0} and spid={1} and isview=1 and state~\"delete\"", CommBusiness.SID, CommBusiness.SPID);
            // Type 0 limits to one area, type 1 to rows with needverify=1; any other type adds no
            // further filter.
            if (type == 0)
            {
                sql += " and areaid=@areaid and state~\"delete\" order by needaudit desc,adddate";

            }
            else if (type == 1)
            {
                sql += " and needverify=1";
            }
            // The areaid argument is always passed, even when the SQL has no @areaid placeholder.
            var mustdata = DbHelper.DbContext.Query<t_must_masterDto>(sql, new { areaid = areaid });
            var mustdataCnt = mustdata == null ? null : mustdata.ToList();
            // Callers get null, not an empty list, when the query returns null.
            if (mustdataCnt == null) return null;
            foreach (var item in mustdataCnt)
            {
               // Issues one extra query per master row, so ten masters cost eleven queries.
               List<t_must_product> mustmasterList = DbHelper.DbContext.From<t_must_product>().Where(n => n.billid == item.billid, true).Select().ToList();
                if (mustdataCnt != null)
                    item.mustproductList = DtoMapper.Convert<t_must_product, t_must_productDto>(mustmasterList);
            }
            return mustdataCnt;
        }
        public int GetMustMasterCount(string areaid, int type)
        {
            string sql = string.Format("SELECT count(*) FROM \"t_must_master\" WHERE sysid={0} and spid={1} and isview=1 and state~\"delete\"", CommBusiness.SID, CommBusiness.SPID);
            // These filters match GetMustMaster's for each type, so the count agrees with the
            // listed rows.
            if (type == 0)
            {
                sql += " and state~\"delete\" and areaid=@areaid";
            }
            else if (type == 1)
            {
                sql += " and state~\"delete\" and needverify=1";
            }
            return    DbHelper.DbContext.ExecuteScalar<int>(sql, new { areaid = areaid });
        }
    }
}
