/*
 * Describes one checkout button: its name, sort position, quick code, type, store ids, command
 * name and special button type, as plain settable values.
 */
using Model.Attributes;
namespace Models.DBModels
{
    /// <summary>
    /// Properties carry no change notification, so screens must reload to see a new sort order.
    /// </summary>
    [LastUpdateDateTime("2024-08-21 10:00:00")]
    public class t_bi_button_sort : BaseModel
    {
        /// <summary>
        /// 按钮名字
        /// </summary>
        public string name { set; get; }

        /// <summary>
        /// 排序
        /// </summary>
        public int sort { set; get; }

        /// <summary>
        /// 快捷码
        /// </summary>
        public int code { set; get; }

        /// <summary>
        /// 按钮类型
        /// </summary>
        public int type { set; get; }

        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { set; get; }

        /// <summary>
        /// 门店id
        /// </summary>
        public int spid { set; get; }

        /// <summary>
        /// 执行的命令结果
        /// </summary>
        public string commandname { set; get; }

        /// <summary>
        /// 特殊按钮类型：1交班
        /// </summary>
        public int buttontype { get; set; }

        /// <summary>
        /// 点菜界面的按钮栏：9快餐、15快餐更多、10、16点菜
        /// </summary>
        public int menusort { get; set; }
    }
}
