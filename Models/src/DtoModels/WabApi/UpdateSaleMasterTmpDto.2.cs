/*
 * An update request that carries the table master record being updated and, per the comment, the
 * table it comes from. Both stay null until the caller sets them.
 */
namespace Models.DtoModels.WabApi
{
    public class UpdateSaleMasterTmpDto
    {
        private tableMasterTmpDto _masterTmpDto;

        public tableMasterTmpDto masterTmpDto
        {
            get { return _masterTmpDto; }
            set { _masterTmpDto = value; }
        }
        private tableMasterTmpDto _inTableDto;
        /// <summary>
        /// 来自的餐桌
        /// </summary>
        public tableMasterTmpDto inTableDto
        {
            get { return _inTableDto; }
            set { _inTableDto = value; }
        }
    }
}
