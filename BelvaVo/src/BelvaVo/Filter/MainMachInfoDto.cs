/*
 * Body keys of the host's api/productwarn actions (ProductWarnController): the key under which
 * ProductWarnClientWebApiBusiness posts its warning-list query. Written from its callers.
 */
namespace BelvaVo.Filter
{
    public class MainMachInfoDto
    {
        public static class MainMachInfoDtoTag
        {
            public const string MainMachInfo = "warnlistparam";
        }
    }
}
