using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 餐桌基本信息Dto
    /// </summary>
    [Serializable]
    public class t_table_infoDto : BaseModel
    {
        /// <summary>
        /// 店铺id（下发后店铺即可在本地唯一识别区域，是t_store_sys表id）
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 总店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 参考：餐桌id 唯一标识
        /// </summary>
        public string tableid { get; set; }

        /// <summary>
        /// 非常重要，对应现实当中的编号号牌（如 A001、A002等等）
        /// </summary>
        public string code
        {
            get { return _code; }
            set
            {
                _code = value;

                RaisePropertyChanged("code");
            }
        }

        /// <summary>
        /// 备注名称（如某某雅间）
        /// </summary>
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;

                RaisePropertyChanged("name");
            }
        }


        /// <summary>
        /// 参考：区域id 唯一区分此区域
        /// </summary>
        public string areaid { get; set; }

        /// <summary>
        /// 对应所在区域名称（任意 如大厅区域等）
        /// </summary>
        public string areaname { get; set; }

        /// <summary>
        /// 绑定使用的桌型（考虑到最低消费和时段费的问题，绑定桌型而不直接绑定最低消费和时段费），对应参考最低消费，服务费,超时计时（这些信息统一放在餐桌类型当中这样更敬方便同一餐桌类型属性统一变更，不需要改动每一张实际餐桌）
        /// </summary>
        public string tabletypeid { get; set; }

        public string tabletypename { get; set; }

        /// <summary>
        /// 人数，应该写成0~2位的code类型，但是方便统计人数这里写成int类型
        /// </summary>
        public int person
        {
            get { return _person; }
            set
            {
                this._person = value;

                RaisePropertyChanged("person");
            }
        }

        /// <summary>
        /// 停用标记 0启用 1停用
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 是否开启预订 如果是 0 则说明需要网上预订餐桌
        /// </summary>
        public int reservationflag { get; set; }



        #region ReferencedByMovelDto 被MovelDto中的属性引用

        /// <summary>
        /// 临时字段
        /// </summary>
        private string _code;

        /// <summary>
        /// 临时字段
        /// </summary>
        private string _name;

        /// <summary>
        /// 临时字段
        /// </summary>
        private int _person;
        #endregion

    }
}
