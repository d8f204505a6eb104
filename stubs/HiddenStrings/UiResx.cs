/*
 * Stand-in for the resource class UiResx that PayDouYinSelectProductViewModel reads its texts
 * from (the group-buy voucher dialog). The class and its resources are not in the source tree and
 * their texts stay hidden: this stand-in decodes nothing. Each member answers a marker naming
 * itself, so that the dialog runs; its title, its messages and the property names it raises show
 * as those markers (see the README).
 */
internal class UiResx
{
    private static readonly UiResx instance = new UiResx();

    internal static UiResx Instance()
    {
        return instance;
    }

    internal string GZGOHCZM { get { return "[hidden GZGOHCZM]"; } }
    internal string PDGXKCEE { get { return "[hidden PDGXKCEE]"; } }
    internal string KIAJEFK { get { return "[hidden KIAJEFK]"; } }
    internal string EGAEMCF { get { return "[hidden EGAEMCF]"; } }
    internal string WFEBFBBJ { get { return "[hidden WFEBFBBJ]"; } }
    internal string FHOCDAJK { get { return "[hidden FHOCDAJK]"; } }
    internal string UOFZQXSB { get { return "[hidden UOFZQXSB]"; } }
    internal string BKLKOTIE { get { return "[hidden BKLKOTIE]"; } }
}
