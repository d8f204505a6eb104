/*
 * Table and column metadata of an entity type, read from the attributes of Model.Attributes: the
 * table is named by [Table] or else by the class name, each public read/write property is a column
 * named by [Column] or else by the property name, and [PrimaryKey], [Identity], [Default],
 * [NotMapped], [ComplexType] and [ConcurrencyCheck] set the column's flags. An identity column
 * is the table's key (DbHelper creates it as INTEGER PRIMARY KEY AUTOINCREMENT). The metadata of a
 * type is read once and kept.
 */
using Model.Attributes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dapper
{
    public class DbTableMetaInfo
    {
        public string TableName { get; set; }
    }

    public class DbColumnMetaInfo
    {
        public string ColumnName { get; set; }
        public string CsharpName { get; set; }
        public Type CsharpType { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsDefault { get; set; }
        public bool IsNotMapped { get; set; }
        public bool IsComplexType { get; set; }
        public bool IsConcurrencyCheck { get; set; }
    }

    public class DbMetaInfoProvider
    {
        private readonly ConcurrentDictionary<Type, DbTableMetaInfo> _tables = new ConcurrentDictionary<Type, DbTableMetaInfo>();
        private readonly ConcurrentDictionary<Type, List<DbColumnMetaInfo>> _columns = new ConcurrentDictionary<Type, List<DbColumnMetaInfo>>();

        public DbTableMetaInfo GetTable(Type type)
        {
            return _tables.GetOrAdd(type, t => new DbTableMetaInfo
            {
                TableName = t.GetCustomAttribute<TableAttribute>(true)?.Name ?? t.Name
            });
        }

        public List<DbColumnMetaInfo> GetColumns(Type type)
        {
            return _columns.GetOrAdd(type, t => GetColumnProperties(t)
                .Select(p => new DbColumnMetaInfo
                {
                    ColumnName = p.GetCustomAttribute<ColumnAttribute>(true)?.Name ?? p.Name,
                    CsharpName = p.Name,
                    CsharpType = p.PropertyType,
                    IsPrimaryKey = p.IsDefined(typeof(PrimaryKeyAttribute), true) || p.IsDefined(typeof(IdentityAttribute), true),
                    IsIdentity = p.IsDefined(typeof(IdentityAttribute), true),
                    IsDefault = p.IsDefined(typeof(DefaultAttribute), true),
                    IsNotMapped = p.IsDefined(typeof(NotMappedAttribute), true),
                    IsComplexType = p.IsDefined(typeof(ComplexTypeAttribute), true),
                    IsConcurrencyCheck = p.IsDefined(typeof(ConcurrencyCheckAttribute), true),
                }).ToList());
        }

        /// <summary>
        /// The public read/write properties of the type; a property that a derived class hides
        /// with new counts once, in its derived form.
        /// </summary>
        internal static List<PropertyInfo> GetColumnProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name)
                .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First())
                .ToList();
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var t = type; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }

    public class EntityMapperProvider
    {
        /// <summary>
        /// Gives a function that reads the mapped column properties of an entity (not the
        /// [NotMapped] or [ComplexType] ones) into a dictionary keyed by the property name.
        /// </summary>
        public Func<object, Dictionary<string, object>> GetDeserializer(Type type)
        {
            var mapped = new HashSet<string>(GlobalSettings.DbMetaInfoProvider.GetColumns(type)
                .Where(c => !c.IsNotMapped && !c.IsComplexType).Select(c => c.CsharpName));
            var properties = DbMetaInfoProvider.GetColumnProperties(type).Where(p => mapped.Contains(p.Name)).ToList();
            return entity => properties.ToDictionary(p => p.Name, p => p.GetValue(entity));
        }
    }
}
