using UnityEngine;
using System;
using System.Linq;




namespace FullSerializer {
    /// <summary>
    /// De/serialization callbacks. Any class that implements this interface can handle
    /// special cases for de/serialization that cannot be covered by annotations.
    /// </summary>
    public interface fsISerializationCallbacks {
        /// <summary>
        /// Called when the instance of the object has been created but before serialization
        /// has occurred.
        /// </summary>
        /// <param name="storageType">Type object was serialized as/from.</param>
        void OnBeforeSerialize(Type storageType);

        /// <summary>
        /// Called after the object has been serialized.
        /// </summary>
        /// <param name="storageType">Type object was serialized as/from.</param>
        /// <param name="data">The serialized data. It can be modified at will.</param>
        void OnAfterSerialize(Type storageType, ref fsData data);

        /// <summary>
        /// Called before deserialization has occured.
        /// </summary>
        /// <param name="storageType">Type object was serialized as/from.</param>
        /// <param name="data">The data to be deserialized.</param>
        void OnBeforeDeserialize(Type storageType, ref fsData data);

        /// <summary>
        /// Called after the object has been deserialized.
        /// </summary>
        /// <param name="storageType">Type object was serialized as/from.</param>
        void OnAfterDeserialize(Type storageType);
    }
}
