/*
 * Holds one kitchen print setup per site for a dish: its name, print style, print quantity and an
 * operation type. It also holds integer order fields, one for each kind of kitchen event, such as
 * serving, rush or urgent orders.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-10-16 10:35:00")]
    public class t_kitchen_set : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        public int sid { get; set; }   // ID
        [MaxLength(20)]
        public string dishid { get; set; }   // 菜品代码
        [MaxLength(30)]
        public string name { get; set; }   //名称
        public int printstyle { get; set; }   //打印方式
        public int printdish { get; set; }   //打印数量
        /// <summary>
        /// Each order field is its own int column, and the class sets no range or uniqueness rule
        /// on them.
        /// </summary>
        public int cporder { get; set; }   // 出品顺序
        public int tcorder { get; set; }   // 堂吃顺序
        public int ccorder { get; set; }   // 餐次顺序
        public int qcorder { get; set; }   // 清厨顺序
        public int kdorder { get; set; }   // 开单顺序
        public int gqorder { get; set; }   // 改切顺序
        public int opertype { get; set; }   // 操作类型 0.传统 1.赠 2.退
        public int yjorder { get; set; }   // 转菜顺序
        public int jzorder { get; set; }   // 叫起顺序
        /// <summary>
        /// ydaorder, ydorder, jcorder and yajorder are plain int columns like the labelled order
        /// fields around them.
        /// </summary>
        public int ydaorder { get; set; }
        public int czorder { get; set; }   // 催菜顺序
        public int jborder { get; set; }   // 急菜顺序
        public int ydorder { get; set; }
        public int jcorder { get; set; }
        public int yajorder { get; set; }
        public int btorder { get; set; }   // 部同顺序
    }
}
