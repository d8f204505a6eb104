/*
 * Holds one menu entry's settings as plain get/set properties over private fields, for carrying
 * menu rows between storage and views. It derives from NotificationObject, but none of its setters
 * raise a change notification. A view bound to an instance therefore sees new values only when it
 * rereads or rebinds the object. The entry's own ID sits beside three further menu IDs, a level, a
 * sort order and a type code, and none of them is checked.
 */
namespace Models.DtoModels
{
    public class sys_menuDto : NotificationObject
    {
      /// <summary>
      /// 菜单ID
      /// </summary>
      public string menuid
     {
     get
     {
     return _menuid;
     }
     // Stores any value as given, including null or empty. Nothing here checks that IDs are unique
     // or that menuid1 to menuid3 refer to existing entries.
     set
     {
     _menuid = value;
     }
     }

     /// <summary>
     /// 名称
     /// </summary>
     public string name
     {
     get
     {
     return _name;
     }
     set
     {
     _name = value;
     }
     }

     /// <summary>
     /// 级别
     /// </summary>
     public int level
     {
     get
     {
     return _level;
     }
     set
     {
     _level = value;
     }
     }

     /// <summary>
     /// 停用
     /// </summary>
     public int stopflag
     {
     get
     {
     return _stopflag;
     }
     set
     {
     _stopflag = value;
     }
     }

     /// <summary>
     /// 菜单ID1
     /// </summary>
     public string menuid1
     {
     get
     {
     return _menuid1;
     }
     set
     {
     _menuid1 = value;
     }
     }

     /// <summary>
     /// 菜单ID2
     /// </summary>
     public string menuid2
     {
     get
     {
     return _menuid2;
     }
     set
     {
     _menuid2 = value;
     }
     }

     /// <summary>
     /// 菜单ID3
     /// </summary>
     public string menuid3
     {
     get
     {
     return _menuid3;
     }
     set
     {
     _menuid3 = value;
     }
     }

     /// <summary>
     /// 排序
     /// </summary>
     public int isort
     {
     get
     {
     return _isort;
     }
     set
     {
     _isort = value;
     }
     }

     /// <summary>
     /// 预留
     /// </summary>
     public int prvi
     {
     get
     {
     return _prvi;
     }
     set
     {
     _prvi = value;
     }
     }

     /// <summary>
     /// 定制=1，2=总部大菜单新建订单
     /// </summary>
     public string showitem
     {
     get
     {
     return _showitem;
     }
     set
     {
     _showitem = value;
     }
     }

     /// <summary>
     /// 类型：1：系统菜单；2：总部用户菜单；4总部管理菜单；8：门店用户菜单
     /// </summary>
     public int type
     {
     // Only the four codes in the summary are documented. The setter accepts any int, including 0
     // or a negative value.
     get
     {
     return _type;
     }
     set
     {
     _type = value;
     }
     }

     #region Model
     private string _menuid;
     private string _name;
     private int _level;
     private int _stopflag;
     private string _menuid1;
     private string _menuid2;
     private string _menuid3;
     private int _isort;
     private int _prvi;
     private string _showitem;
     private int _type;
     #endregion Model
    }
}
