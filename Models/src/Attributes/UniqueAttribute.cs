/*
 * Stateless marker attribute; with no AttributeUsage, it can be applied to any target.
 */
using System;

namespace Models.Attributes
{
    /// <summary>
    /// 是否需要进行唯一性检查
    /// </summary>
    public class UniqueAttribute : Attribute
    {
        public UniqueAttribute()
        {
        }
    }
}
