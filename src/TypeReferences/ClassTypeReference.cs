/*
 * Serializable wrapper that keeps a class Type together with its "FullName, AssemblyName" string.
 * Unity serializes only the string, and OnAfterDeserialize resolves it back with Type.GetType.
 * Assigning Type updates both fields, and implicit conversions let a Type, a string or a reference
 * be used interchangeably.
 */
using System;
using System.Linq;
using UnityEngine;


namespace TypeReferences
{
    /// <summary>
    /// A type-safe way of referencing a <see cref="System.Type"/> that derives from a specified base
    /// class or implements a specified interface (base class the default if none specified).
    /// </summary>
    [Serializable]
    public sealed class ClassTypeReference : ISerializationCallbackReceiver
    {
        [SerializeField]
        private string _classRef;

        private Type _type;

        public ClassTypeReference() { }

        public ClassTypeReference(string assemblyQualifiedClassName)
        {
            // Type.GetType returns null for a name it cannot resolve, so an unknown name gives a
            // reference with no type and an empty ClassRef.
            this.Type = string.IsNullOrEmpty(assemblyQualifiedClassName) ? null : Type.GetType(assemblyQualifiedClassName);
        }

        public ClassTypeReference(Type type)
        {
            this.Type = type;
        }

        public static string GetClassRef(Type type)
        {
            // Example: a class Foo.Bar in assembly Game gives "Foo.Bar, Game", and null gives an
            // empty string.
            return type == null ? string.Empty : type.FullName + ", " + type.Assembly.GetName().Name;
        }

        public string ClassRef { get { return _classRef; } }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (!string.IsNullOrEmpty(_classRef))
            {
                // An unresolvable name leaves _type null but keeps _classRef, so ClassRef and Type
                // can disagree.
                _type = Type.GetType(_classRef);
            }
            else
            {
                _type = null;
            }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            
        }


        public Type Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Null is allowed, while interfaces and value types are rejected.
                if (value != null && !value.IsClass)
                    throw new ArgumentException(string.Format("'{0}' is not a class type.", value.FullName), "value");

                _type = value;
                // Keep the Type in the ClassRef instance, so that it is serialized by Unity.
                _classRef = GetClassRef(value);
            }
        }

        /// <summary>
        /// A null reference makes these first two conversions throw.
        /// </summary>
        public static implicit operator string(ClassTypeReference typeReference) { return typeReference._classRef; }
        public static implicit operator Type(ClassTypeReference typeReference) { return typeReference.Type; }
        /// <summary>
        /// This goes through the setter, so a non-class type throws ArgumentException.
        /// </summary>
        public static implicit operator ClassTypeReference(Type type) { return new ClassTypeReference(type); }
        public override string ToString() { return Type == null ? "(None)" : Type.FullName; }
    }
}
