using System;

namespace DRATEREX.Base.FullSerializer
{
    /// <summary>
    /// Serialization callbacks that are invoked when a serializer prepares to take an object
    /// instance and convert it into a data representation (fsData).
    /// </summary>
    public interface fsISerializationCallbacks
    {
        void OnBeforeSerialize(Type storageType);
        void OnAfterSerialize(Type storageType, ref fsData data);

        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }
}
