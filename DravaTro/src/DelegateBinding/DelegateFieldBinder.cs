/*
 * Fills every static field of a type with a delegate of that same type, bound to a method found
 * through metadata tokens.
 */
using System;
using System.Reflection;

namespace DelegateBinding
{
    internal class DelegateFieldBinder
    {
        internal static void BindDelegateFields(int typemdt)
        {
            // Adding typemdt to a fixed offset gives the type token. Each field's own token plus
            // another offset gives its method.
            Type type = manifestModule.ResolveType(33554432 + typemdt);
            foreach (FieldInfo fieldInfo in type.GetFields())
            {
                MethodInfo mi = (MethodInfo)manifestModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
                fieldInfo.SetValue(null, (MulticastDelegate)Delegate.CreateDelegate(type, mi));
            }
        }

        internal static Module manifestModule = typeof(DelegateFieldBinder).Assembly.ManifestModule;

        internal delegate void ObjectHandler(object o);
    }
}
