// Test helper: the function buttons and shortcut keys as the start and the settings screen store them
// (LoginLoadingViewModel's button task, MainViewModel.InitShortcutKeys, SettingViewModel's button move and save),
// inside a ProgramFolderCopy set up as Program.Main does; plain values back.
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModelHelper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Start
{
    public class ButtonsAndKeysProbe : MarshalByRefObject
    {
        private readonly ParamBusiness _param = new ParamBusiness();

        public ButtonsAndKeysProbe()
        {
            MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store { id = 3, spid = 2 } };
            CommBusiness.GetSID();
            CommBusiness.GetSPID();
        }

        /// <summary>A login's button task (InitFunctionButton, then InsertNewButton): the rows stored.</summary>
        public int Login()
        {
            FunctionButtonHelper.InitFunctionButton(true);
            FunctionButtonHelper.InsertNewButton();
            return DbHelper.DbContext.From<t_bi_button_sort>().Where(b => b.sid == CommBusiness.SID).Count();
        }

        /// <summary>The settings screen moves the first table-page button to the more list (SetComboBoxItemSource,
        /// ADDGDButton("1")) and saves (ReplaceData of its lists): the button's code.</summary>
        public int MoveFirstTableButton()
        {
            var buttons = CommBusiness.ButtonSortList.DeepClone();
            var bar = buttons.Where(i => i.buttontype == 0 && i.type == 0).OrderBy(i => i.sort).ToList();
            var more = buttons.Where(i => i.buttontype == 0 && i.type == 1).OrderBy(i => i.sort).ToList();
            var moved = bar[0];
            moved.type = 1;
            more.Add(moved);
            for (int i = 0; i < more.Count; i++)
            {
                more[i].sort = i;
            }
            bar.Remove(moved);
            var save = bar.Concat(more).Concat(buttons.Where(i => i.buttontype != 0)).ToList();
            DbHelper.DbContext.From<t_bi_button_sortDto>().ReplaceData<t_bi_button_sortDto>(Constants.SYS_AreaParam, "", save);
            return moved.code;
        }

        /// <summary>The stored rows of a table-page button as the next start lists them (GetButtonSortList): their types.</summary>
        public string TableButtonTypes(int code)
        {
            return string.Join(",", new FunctionButtonHelerBusiness().GetButtonSortList().Where(b => b.buttontype == 0 && b.code == code).Select(b => b.type));
        }

        /// <summary>MainViewModel.InitShortcutKeys: the three key sets' defaults (SetShortcutkeyParam, UpdateShortcutkeyParameter)
        /// when none are stored, then the pay keys (InitPayShortKey). Answers how many default rows were handed to the save.</summary>
        public int InitShortcutKeys()
        {
            var list = new List<t_bi_shortcutkey>();
            if (_param.GetShortcutkeyCount() == 0)
            {
                _param.SetShortcutkeyParam(list, typeof(t_bi_tableshortcutkeyDto).GetProperties(), new t_bi_tableshortcutkeyDto(), Constants.SYS_TableshortcutKeyPARAMETER);
                _param.SetShortcutkeyParam(list, typeof(t_bi_posshortcutkeyDto).GetProperties(), new t_bi_posshortcutkeyDto(), Constants.SYS_PoshortcutKeyPARAMETER);
                _param.SetShortcutkeyParam(list, typeof(t_bi_orderdisheskeyDto).GetProperties(), new t_bi_orderdisheskeyDto(), Constants.SYS_OrderDishesKeyPARAMETER);
                _param.UpdateShortcutkeyParameter(list);
            }
            _param.InitPayShortKey();
            return list.Count;
        }

        /// <summary>The settings screen saves the table keys with one changed (SetShortcutkeyParam, UpdateShortcutkeyParameter).</summary>
        public void SaveTableKey(string key)
        {
            var keys = new t_bi_tableshortcutkeyDto { KeyClearTable = key };
            var list = new List<t_bi_shortcutkey>();
            _param.SetShortcutkeyParam(list, typeof(t_bi_tableshortcutkeyDto).GetProperties(), keys, Constants.SYS_TableshortcutKeyPARAMETER);
            _param.UpdateShortcutkeyParameter(list);
        }

        /// <summary>The keys read back: rows of the three sets (GetShortcutkeyList), distinct codes among them, the pay
        /// keys' default rows (QueryShortcutKeyList 0, 0), and the table screen's clear-table key as TableManageView reads it.</summary>
        public string[] Keys()
        {
            var rows = new[] { Constants.SYS_TableshortcutKeyPARAMETER, Constants.SYS_PoshortcutKeyPARAMETER, Constants.SYS_OrderDishesKeyPARAMETER }
                .SelectMany(t => _param.GetShortcutkeyList(t)).ToList();
            var clear = _param.GetShortcutkeyList(Constants.SYS_TableshortcutKeyPARAMETER).FirstOrDefault(k => k.code == "KeyClearTable");
            return new[] { rows.Count.ToString(), rows.Select(r => r.shortcutkeytype + r.code).Distinct().Count().ToString(),
                _param.QueryShortcutKeyList(0, 0, Constants.SYS_PayKeyPARAMETER).Count.ToString(), clear?.modifierskeyshow + "+" + clear?.key };
        }
    }
}
