/*
 * Property-only attribute holding an optional Name, which is null when the constructor argument is
 * omitted; using it on other targets fails to compile.
 */
using System;

namespace Model.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ColumnAttribute(string name = null)
        {
            Name = name;
        }
    }
}
