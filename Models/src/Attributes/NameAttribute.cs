/*
 * Attribute that stores one optional name string, which is null when the constructor argument is
 * omitted; it has no other state.
 */
using System;

namespace Models.Attributes
{
    public class NameAttribute : Attribute
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public NameAttribute(string name = null)
        {
            Name = name;
        }
    }
}
