/*
 * Describes one receipt print style: its ID, name, receipt type, code, and a list of item rows.
 * The item rows say what each printed line holds. Every setter stores the value and then raises a
 * change notice.
 */
using System.Collections.Generic;

namespace  Models.PrintModels
{
    /// <summary>
    /// 样式
    /// </summary>
    public class PrintStyleDto : BaseModel
    {
        /// <summary>
        /// 编号
        /// </summary>
		private int idV;
        /// <summary>
        /// Setting the same ID again still raises a notice.
        /// </summary>
        public int id
        {
            get { return idV; }
            set
            {
                idV = value;
                RaisePropertyChanged("id");
            }
        }
        
        /// <summary>
        /// 样式名称
        /// </summary>
		private string nameV;
        public string name
        {
            get { return nameV; }
            set
            {
                nameV = value;
                RaisePropertyChanged("name");
            }
        }

        /// <summary>
        /// 小票类型
        /// </summary>
		private int typeV;
        /// <summary>
        /// The receipt type is stored as a plain int. No range is checked here.
        /// </summary>
        public int type
        {
            get { return typeV; }
            set
            {
                typeV = value;
                RaisePropertyChanged("type");
            }
        }

        /// <summary>
        /// 代码
        /// </summary>
		private string codeV;
        public string code
        {
            get { return codeV; }
            set
            {
                codeV = value;
                RaisePropertyChanged("code");
            }
        }

        /// <summary>
        /// 子表
        /// </summary>
		private List<PrintStyleItemDto> detaillistV;
        /// <summary>
        /// Starts null until assigned. Only replacing the whole list raises a notice. Adding items
        /// to the List in place does not, so bound views do not refresh.
        /// </summary>
        public List<PrintStyleItemDto> detaillist
        {
            get { return detaillistV; }
            set
            {
                detaillistV = value;
                RaisePropertyChanged("detaillist");
            }
        }
    }
}
