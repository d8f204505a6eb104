// Test helper: the shortcut keys of the settings screen after an online login to the head-office stand-in (its shipped
// seed), as the main window stores their defaults (MainViewModel.InitShortcutKeys) and SettingViewModel opens
// (GetParamInfo) and saves (SaveParamInfo) them, inside a ProgramFolderCopy; plain values back.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace DravaTro.Tests.Keys
{
    public class KeysProbe : MarshalByRefObject
    {
        private readonly ParamBusiness _param = new ParamBusiness();
        private t_bi_tableshortcutkeyDto _table;
        private t_bi_posshortcutkeyDto _pos;
        private t_bi_orderdisheskeyDto _orderDishes;

        public KeysProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>The online login, then the main window's InitShortcutKeys: the three sets' defaults when none are stored.</summary>
        public void Login(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url);
            if (_param.GetShortcutkeyCount() == 0)
                Save(new t_bi_tableshortcutkeyDto(), new t_bi_posshortcutkeyDto(), new t_bi_orderdisheskeyDto());
            _param.InitPayShortKey();
        }

        /// <summary>The settings screen opens (GetParamInfo's LoadShortcutKeyParameter of each set into the view model's new
        /// objects): the clear-table, POS quantity and ordering pack keys its boxes show.</summary>
        public string[] Open()
        {
            _table = new t_bi_tableshortcutkeyDto();
            _pos = new t_bi_posshortcutkeyDto();
            _orderDishes = new t_bi_orderdisheskeyDto();
            _param.LoadShortcutKeyParameter(_table, Constants.SYS_TableshortcutKeyPARAMETER);
            _param.LoadShortcutKeyParameter(_pos, Constants.SYS_PoshortcutKeyPARAMETER);
            _param.LoadShortcutKeyParameter(_orderDishes, Constants.SYS_OrderDishesKeyPARAMETER);
            return new[] { _table.KeyClearTable, _pos.KeyQty, _orderDishes.KeyPack };
        }

        /// <summary>A key typed into a POS key box: PreviewKeyUp's SettingViewModel.CheckIsExist of the POS set, true when
        /// no POS key holds it (the box takes it).</summary>
        public bool PosKeyFree(string key)
        {
            foreach (var item in _pos.GetType().GetProperties())
                if (item.GetValue(_pos, null).ToString() == key)
                    return false;
            return true;
        }

        /// <summary>Keys typed into those three boxes (what the boxes' PreviewKeyUp writes).</summary>
        public void Type(string clearTable, string qty, string pack)
        {
            _table.KeyClearTable = clearTable;
            _pos.KeyQty = qty;
            _orderDishes.KeyPack = pack;
        }

        /// <summary>SaveParamInfo's key part: SetShortcutkeyParam of each set, then UpdateShortcutkeyParameter.</summary>
        public void Save()
        {
            Save(_table, _pos, _orderDishes);
        }

        private void Save(t_bi_tableshortcutkeyDto table, t_bi_posshortcutkeyDto pos, t_bi_orderdisheskeyDto orderDishes)
        {
            var list = new List<t_bi_shortcutkey>();
            _param.SetShortcutkeyParam(list, table.GetType().GetProperties(), table, Constants.SYS_TableshortcutKeyPARAMETER);
            _param.SetShortcutkeyParam(list, pos.GetType().GetProperties(), pos, Constants.SYS_PoshortcutKeyPARAMETER);
            _param.SetShortcutkeyParam(list, orderDishes.GetType().GetProperties(), orderDishes, Constants.SYS_OrderDishesKeyPARAMETER);
            _param.UpdateShortcutkeyParameter(list);
        }
    }
}
