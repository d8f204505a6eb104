/*
 * Stateless marker attribute limited to properties; only its presence carries meaning.
 */
using System;

namespace Model.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IdentityAttribute : Attribute
    {
        public IdentityAttribute()
        {
        }
    }
}
