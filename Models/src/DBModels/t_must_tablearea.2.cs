/*
 * Plain entity linking one table area, by id and name, to a bill through billid, in the same shape
 * as t_must_product. Properties pass straight through to their backing fields, so unset strings
 * stay null and unset ints read 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_must_tablearea : BaseModel
    {

        private string _areaId;
        /// <summary>
        /// 工作区域 (001:A1区 002：A2区 003：B1区
        /// </summary>
        public string areaid { get => _areaId; set => _areaId = value; }
        private string _tableAreaName;

        /// <summary>
        /// Declares a maximum of 200, the same limit t_must_master declares for tableareas.
        /// </summary>
        [MaxLength(200)]
        public string tableareaname { get => _tableAreaName; set => _tableAreaName = value; }



        private string _billId;
        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get => _billId; set => _billId = value; }

        private int _id;

        /// <summary>
        /// No default is set, so a new instance reads 0 here.
        /// </summary>
        public int id { get => _id; set => _id = value; }

        private int _spid;
        /// <summary>
        /// 法人
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        private int _sid;
        /// <summary>
        /// 门店号
        /// </summary>
        public int sid { get => _sid; set => _sid = value; }
    }
}
