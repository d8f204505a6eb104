/*
 * Holds the paging, search and filter values for a kitchen order list request, all kept as
 * strings. Only pagetype and opertype call RaisePropertyChanged, so views bound to those two
 * filters update when they change, while page, pagesize, field and type change silently.
 */
using System.ComponentModel.DataAnnotations;  

namespace Models.PrintModels  
{  
    public class kitchengetListDto : BaseModel  
    {  
        /// <summary>
        /// Numbers are stored as strings, so nothing here checks their range or format.
        /// </summary>
        private string _page;  
        private string _pagesize;  
        private string _field;  
        private string _type;  
        private string _pagetype;  
        private string _opertype;  

        /// <summary>  
        /// 快充页码   
        /// </summary>  
        public string page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>  
        /// 单页数量  
        /// </summary>  
        public string pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }

        /// <summary>  
        /// 查询组名
        /// </summary>  
        public string field
        {
            get { return _field; }
            set { _field = value; }
        }

        /// <summary>  
        /// 查询类型
        /// </summary>  
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>  
        /// 数据类型 （0表示待加工 1表示已加工）
        /// </summary>  
        public string pagetype
        {
            get { return _pagetype; }
            // The field is assigned before the notification is raised, so handlers read the new
            // value.
            set { _pagetype = value; RaisePropertyChanged("pagetype"); }
        }
        /// <summary>  
        /// 查询类型 （0表示全部   1表示快充  2表示外卖  3表示打包  4表示线上  5 堂食）
        /// </summary>  
        public string opertype
        {
            get { return _opertype; }
            // The name is passed as a literal string, so renaming this property means changing the
            // string too.
            set { _opertype = value; RaisePropertyChanged("opertype"); }
        }
        
    }
}
