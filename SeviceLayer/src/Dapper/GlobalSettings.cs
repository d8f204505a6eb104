/*
 * The providers DbQuery<T> and the expression resolvers read: table and column metadata of an
 * entity type, and the mapper that flattens an entity into name/value pairs for its statements.
 */
namespace Dapper
{
    public static class GlobalSettings
    {
        public static DbMetaInfoProvider DbMetaInfoProvider { get; set; } = new DbMetaInfoProvider();
        public static EntityMapperProvider EntityMapperProvider { get; set; } = new EntityMapperProvider();
    }
}
