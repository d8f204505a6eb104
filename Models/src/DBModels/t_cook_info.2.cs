using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_cook_info : Model.BaseModel
    {
        public int spid { get; set; }   // 站点ID
        public int sid { get; set; }   // ID
        [MaxLength(30)]
        public string code { get; set; }   // 制作工艺助记符
        [MaxLength(100)]
        public string name { get; set; }   // 制作工艺名称
        public int ptype { get; set; }   // 费用类型 0.不计收费 1.按份 2.按重量 3.按菜
        [MaxLength(20)]
        public string groupid { get; set; }   // 制作工序代码
        public decimal price { get; set; }   // 工艺制作价格
        public int stopflag { get; set; }   // 停用标志
    }
}
