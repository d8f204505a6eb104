/*
 * Body key of the host's api/productwarn replace and delete actions (003 ProductWarnController):
 * the form field under which ProductWarnClientWebApiBusiness posts the warning list. Missing from
 * the first commit; written from its callers.
 */
namespace Models.DtoModels
{
    public partial class t_productwarn_detail_tmpDto
    {
        public static class t_productwarn_detail_tmpDtoTag
        {
            public const string GetList = "productwarnlist";
        }
    }
}
