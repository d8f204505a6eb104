/*
 * Links a branch id, a printer id, an int type code and an area text through plain pass-through
 * properties, so unset ids read 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_print_area : BaseModel
    {
        private int _sid;
        private int _printerid;
        private int _itype;
        private string _areaid;

        public int sid { get => _sid; set => _sid = value; }//分店ID 
        public int printerid { get => _printerid; set => _printerid = value; }//打印机ID
        public int itype { get => _itype; set => _itype = value; }//印號(371对应前台打印的类型，372-369 可以当做标签明细 )
        [MaxLength(30)]
        public string areaid { get => _areaid; set => _areaid = value; }

    }
}
