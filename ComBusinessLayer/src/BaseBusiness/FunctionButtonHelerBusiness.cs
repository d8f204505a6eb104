/*
 * Keeps the till's function-button layout (t_bi_button_sort) in the local database for the
 * current SPID and SID: FunctionButtonHelper seeds it with the default buttons when none are
 * stored, reads it back in sort order into CommBusiness.ButtonSortList, and clears it.
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels.Setting;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class FunctionButtonHelerBusiness : IFunctionButtonHelerBusiness
    {
        /// <summary>
        /// True when the store holds any button rows.
        /// </summary>
        public bool GetFunctionButtonCount()
        {
            return DbHelper.DbContext.From<t_bi_button_sort>().Where(b => b.spid == CommBusiness.SPID && b.sid == CommBusiness.SID).Count() > 0;
        }

        public bool InsertFuncitonButtonList(List<t_bi_button_sortDto> buttonsortList)
        {
            return InsertNewButtonList(buttonsortList) == (buttonsortList?.Count ?? 0);
        }

        public List<t_bi_button_sortDto> GetButtonSortList()
        {
            return DbHelper.DbContext.From<t_bi_button_sort>().Where(b => b.spid == CommBusiness.SPID && b.sid == CommBusiness.SID).Select()
                .OrderBy(b => b.buttontype).ThenBy(b => b.sort)
                .Select(b => new t_bi_button_sortDto { id = b.id, name = b.name, sort = b.sort, code = b.code, type = b.type, buttontype = b.buttontype, sid = b.sid, spid = b.spid, commandname = b.commandname, menusort = b.menusort })
                .ToList();
        }

        public bool DeleteButtonSort()
        {
            DbHelper.DbContext.From<t_bi_button_sort>().Where(b => b.spid == CommBusiness.SPID && b.sid == CommBusiness.SID).Delete();
            return !GetFunctionButtonCount();
        }

        public int InsertNewButtonList(List<t_bi_button_sortDto> buttonsortList)
        {
            // only the buttons the store does not hold yet (a button is its buttontype and code)
            var stored = DbHelper.DbContext.From<t_bi_button_sort>().Where(b => b.spid == CommBusiness.SPID && b.sid == CommBusiness.SID).Select().ToList();
            var rows = (buttonsortList ?? new List<t_bi_button_sortDto>()).Where(b => !stored.Any(s => s.buttontype == b.buttontype && s.code == b.code))
                .Select(b => new t_bi_button_sort { name = b.name, sort = b.sort, code = b.code, type = b.type, buttontype = b.buttontype, sid = b.sid, spid = b.spid, commandname = b.commandname, menusort = b.menusort })
                .ToList();
            return rows.Count == 0 ? 0 : DbHelper.DbContext.From<t_bi_button_sort>().Insert(rows);
        }
    }
}
