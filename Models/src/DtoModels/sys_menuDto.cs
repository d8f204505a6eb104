/*
 * Carries one menu entry as plain auto-properties with no derived values. Although the class
 * inherits NotificationObject, none of its setters raise a change notification, so a bound view is
 * never told when a field changes.
 */
namespace Models.DtoModels
{
    public class sys_menuDto:NotificationObject
    {
        #region Model

        /// <summary>
        /// menuid
        /// </summary>
        public string menuid{
            set;get;
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string name{
            set;get;
        }

        /// <summary>
        /// level
        /// </summary>
        public int level{
            set;get;
        }

        /// <summary>
        /// 是否停止使用.0是开放;1是屏蔽
        /// </summary>
        public int stopflag{
            // An unset stopflag reads 0, the open state. A freshly created entry therefore counts
            // as enabled until it is set to 1.
            set;get;
        }

        /// <summary>
        /// menuid1
        /// </summary>
        public string menuid1{
            set;get;
        }

        /// <summary>
        /// menuid2
        /// </summary>
        public string menuid2{
            set;get;
        }

        /// <summary>
        /// menuid3
        /// </summary>
        public string menuid3{
            set;get;
        }

        /// <summary>
        /// isort
        /// </summary>
        public int isort{
            set;get;
        }

        /// <summary>
        /// 父级编号
        /// </summary>
        public int prvi{
            set;get;
        }

        /// <summary>
        /// showitem
        /// </summary>
        public string showitem{
            set;get;
        }

        /// <summary>
        /// type
        /// </summary>
        public int type{
            set;get;
        }
        #endregion Model

    }
}
