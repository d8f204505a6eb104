/*
 * Stateless marker attribute; with no AttributeUsage, it can be applied to any target.
 */
using System;

namespace Model.Attributes
{
    public class ComplexTypeAttribute : Attribute
    {
        public ComplexTypeAttribute()
        {
        }
    }
}
