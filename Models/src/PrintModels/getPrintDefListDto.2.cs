/*
 * Carries two strings, pcode and type, with plain get and set, no change notification, and both
 * null until assigned.
 */
namespace Models.PrintModels
{
    public class getPrintDefListDto : BaseModel
    {
        private string pcodeValue;
        private string typeValue;

        public string pcode
        {
            get { return pcodeValue; }
            set { pcodeValue = value; }
        }

        public string type
        {
            get { return typeValue; }
            set { typeValue = value; }
        }
    }
}
