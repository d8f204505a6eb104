/*
 * Stand-in for the string tables that some of the project's classes read their texts from
 * (StringStore.Get and sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u, called with an encoded
 * number). Those tables are not in the source tree, and their texts stay hidden: this stand-in
 * decodes nothing. Each lookup answers a marker naming the number it was asked for, so that the
 * calling code runs; a request built from such a marker reaches no real address and fails the
 * way a failed request does (see the README).
 */
internal static class StringStore
{
    internal static string Get(int id)
    {
        return "[hidden " + id + "]";
    }
}

namespace sFZHoXAlGc9DaFUNueWp
{
    internal static class E7HyiKAl11L0ST9ALMyx
    {
        internal static string N72Aq8HB82u(int id)
        {
            return StringStore.Get(id);
        }
    }
}
