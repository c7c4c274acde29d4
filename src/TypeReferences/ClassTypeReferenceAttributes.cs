using System;
using System.Reflection;
using System.Linq;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>
    /// Adds a constraint extending requiring that only types that inherit from a specified base
    /// are valid assignments for this reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
    {
        public ClassExtendsAttribute() {}

        public ClassExtendsAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; private set; }

        public override bool IsConstraintSatisfied(Type type)
        {
            return base.IsConstraintSatisfied(type)
              && BaseType.IsAssignableFrom(type)
              && type != BaseType;
        }
    }


    /// <summary>
    /// Adds a constraint requiring that only types that implement a specified interface
    /// are valid assignments for this reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
    {
        public ClassImplementsAttribute() {}

        public ClassImplementsAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }

        public override bool IsConstraintSatisfied(Type type)
        {
            if (base.IsConstraintSatisfied(type))
            {
                foreach (var intf in type.GetInterfaces())
                {
                    if (intf == InterfaceType)
                        return true;
                }
            }
            return false;
        }
    }
}
