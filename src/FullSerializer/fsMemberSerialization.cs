/*
 * Chooses how members are picked for serialization; OptIn is 0, so an unset value means OptIn, and
 * Default is 2.
 */
using UnityEngine;




namespace FullSerializer {
    /// <summary>
    /// Different member serialization methods.
    /// </summary>
    public enum fsMemberSerialization {
        OptIn,

        /// <summary>
        /// In this mode, all public fields/properties of all types will be serialized unless they have
        /// the [fsIgnore] attribute. This means that, in the case of a type change, all unmarked data
        /// members could potentially cause problems.
        /// </summary>
        OptOut,

        Default
        }
}
