using System;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>
    /// Base class for all class type constraint attributes.
    /// </summary>
    public abstract class ClassTypeConstraintAttribute : PropertyAttribute
    {
        private bool _allowAbstract;
        private ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;

        protected ClassTypeConstraintAttribute() { }

        #region Properties

        /// <summary>
        /// Sets how the classes appear in the drop-down list.
        /// </summary>
        public ClassGrouping Grouping { get { return _grouping; } set { _grouping = value; } }

        /// <summary>
        /// Are abstract types allowed to be selected? False by default.
        /// </summary>
        public bool AllowAbstract { get { return _allowAbstract; } set { _allowAbstract = value; } }

        #endregion

        public virtual bool IsConstraintSatisfied(Type type)
        {
            return AllowAbstract || !type.IsAbstract;
        }
    }
}
