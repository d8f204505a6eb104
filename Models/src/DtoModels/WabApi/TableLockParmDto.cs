/*
 * Pairs a table record with an int flag for a lock or release request. The flag starts at 0 and
 * the table reference starts at null.
 */
namespace Models.DtoModels.WabApi
{

    /// <summary>
    /// 表单 参数   用于锁卡与 释放卡
    /// </summary>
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
