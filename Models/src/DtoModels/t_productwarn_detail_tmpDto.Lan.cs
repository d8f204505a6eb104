/*
 * Body key of the host's api/productwarn replace and delete actions (BelvaVo's ProductWarnController):
 * the form field under which ProductWarnClientWebApiBusiness posts the warning list. Written from
 * its callers.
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
