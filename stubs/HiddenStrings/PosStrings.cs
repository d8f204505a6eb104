/*
 * Stand-in for the string class DjWsXrUxCNinFXWatqaM that PosManageViewModel.OrderNoPrint.cs (brought over
 * from PosManageViewModel.5.cs) reads its captions, messages and rights id from, called with an
 * encoded number. The class and its table are not in the source tree and their texts stay hidden:
 * this stand-in decodes nothing. Each lookup answers a marker naming the number it was asked for,
 * so that the screen runs; those texts show as the markers (see the README).
 */
internal static class DjWsXrUxCNinFXWatqaM
{
    internal static string By5UxyoTLDc(int id) => "[hidden " + id + "]";
}
