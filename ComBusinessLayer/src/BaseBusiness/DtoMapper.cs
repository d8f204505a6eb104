/*
 * Converts between database entities and their DTOs through the static AutoMapper maps that the
 * program sets up at start (MapperProfile.InitMapperConfig). Called as DtoMapper.Convert<A, B>(a)
 * and as the extensions a.Convert<A, B>() and list.Convert<A, B>().
 */
using System.Collections.Generic;
using AutoMapper;

namespace ComBusinessLayer.BaseBusiness
{
    public static class DtoMapper
    {
        public static TDest Convert<TSrc, TDest>(this TSrc src)
        {
            return Mapper.Map<TSrc, TDest>(src);
        }

        public static List<TDest> Convert<TSrc, TDest>(this List<TSrc> src)
        {
            return Mapper.Map<List<TSrc>, List<TDest>>(src);
        }
    }
}
