/*
 * Carries paging and sorting values as strings, and announces assignments to pagetype and opertype
 * through the base model's change notice.
 */
namespace Models.PrintModels
{
    public class kitchengetListDto : BaseModel
    {
        private string _pagetype;
        private string _opertype;

        /// <summary>
        /// These four are plain auto-properties, so changing them sends no notice to bound views.
        /// </summary>
        public string page { get; set; }
        public string pagesize { get; set; }
        public string field { get; set; }
        public string type { get; set; }
        public string pagetype
        {
            get { return _pagetype; }
            set
            {
                _pagetype = value;
                // The notice fires on every assignment, even when the value is unchanged.
                RaisePropertyChanged("pagetype");
            }
        }
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                RaisePropertyChanged("opertype");
            }
        }
    }
}
