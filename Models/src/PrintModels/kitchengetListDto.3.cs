/*
 * Holds six string values, all null until set. page, pagesize, field and type are plain stores,
 * while pagetype and opertype also call the inherited RaisePropertyChanged with an empty argument
 * after storing. page and pagesize are strings, so no numeric check is made on them.
 */
namespace Models.PrintModels
{
    public class kitchengetListDto : BaseModel
    {
        private string pageValue;
        private string pagesizeValue;
        private string fieldValue;
        private string typeValue;
        private string pagetypeValue;
        private string opertypeValue;

        public string page
        {
            get { return pageValue; }
            set { pageValue = value; }
        }

        public string pagesize
        {
            get { return pagesizeValue; }
            set { pagesizeValue = value; }
        }

        /// <summary>
        /// The @ prefix lets the identifier be written as field, which C# treats as a contextual
        /// keyword inside accessors. The property's name is still field.
        /// </summary>
        public string @field
        {
            get { return fieldValue; }
            set { fieldValue = value; }
        }

        public string type
        {
            get { return typeValue; }
            set { typeValue = value; }
        }

        /// <summary>
        /// Unlike the four properties above, assigning here raises a notification, so only pagetype
        /// and opertype changes reach listeners.
        /// </summary>
        public string pagetype
        {
            get { return pagetypeValue; }
            set
            {
                pagetypeValue = value;
                RaisePropertyChanged("");
            }
        }

        public string opertype
        {
            get { return opertypeValue; }
            set
            {
                opertypeValue = value;
                RaisePropertyChanged("");
            }
        }
    }
}
