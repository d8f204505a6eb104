/*
 * Class-only attribute holding an optional Name, which is null when the constructor argument is
 * omitted; using it on other targets fails to compile.
 */
using System;

namespace Model.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public TableAttribute(string name = null)
        {
            Name = name;
        }
    }
}
