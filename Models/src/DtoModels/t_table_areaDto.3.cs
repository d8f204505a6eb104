using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    /// <summary>
    /// 区域Dto
    /// </summary>
    [Serializable]
    public class t_table_areaDto : BaseModel
    {
        private bool _IsSelected;

        public virtual bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                this._IsSelected = value;

                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 店铺id（下发后店铺即可在本地唯一识别区域，是t_store_sys表id）
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 总店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 参考：区域id 唯一区分此区域
        /// </summary>
        public string areaid { get; set; }

        /// <summary>
        /// 名称（如大厅等）
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 停用标记 0启用 1停用
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 区域对应的餐桌总数
        /// </summary>
        public int tabletotal { get; set; }

        public List<AndroidDto.AndroidTableStatusCountDto> areatablestatuslist { get; set; }



    }
}
