/*
 * A request that pairs one table master record with an int flag. The flag has no default other
 * than 0, and its meaning is left to the code that reads it.
 */
namespace Models.DtoModels.WabApi
{
    public class TableLockParmDto
    {
        private tableMasterTmpDto _tableMasterTmpDto;

        public tableMasterTmpDto tableMasterTmpDto
        {
            get { return _tableMasterTmpDto; }
            set { _tableMasterTmpDto = value; }
        }
        private int _flag;

        public int flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

    }

}
