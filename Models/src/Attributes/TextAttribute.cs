/*
 * Stateless marker attribute; with no AttributeUsage, it can be applied to any target.
 */
using System;

namespace Models.Attributes
{
    /// <summary>
    /// 是否需要转换成拼音首字母
    /// </summary>
    public class TextAttribute : Attribute
    {
        public TextAttribute()
        {
        }
    }
}
