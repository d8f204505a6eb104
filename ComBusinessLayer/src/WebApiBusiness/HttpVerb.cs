/*
 * Lists three HTTP methods; an unset HttpVerb equals GET, the zero member.
 */
namespace ComBusinessLayer.WebApiBusiness
{
    public enum HttpVerb
    {
        GET,
        POST,
        HEAD
    }
}
