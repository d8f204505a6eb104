/*
 * Stateless marker attribute limited to classes; only its presence carries meaning.
 */
using System;

namespace Model.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FunctionAttribute : Attribute
    {
        public FunctionAttribute()
        {
        }
    }
}
