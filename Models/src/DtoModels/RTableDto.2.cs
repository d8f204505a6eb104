/*
 * Pairs a tableid with a tablename through plain get/set properties; unlike the BaseModel types
 * beside it, it raises no change notification.
 */
namespace Models.DtoModels
{
    public class RTableDto
    {
        private string m_tableid;
        public string tableid
        {
            get { return m_tableid; }
            set
            {
                m_tableid = value;
            }
        }

        private string m_tablename;
        public string tablename
        {
            get { return m_tablename; }
            set
            {
                m_tablename = value;
            }
        }
    }
}
