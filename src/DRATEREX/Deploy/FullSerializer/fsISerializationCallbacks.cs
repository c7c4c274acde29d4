/*
 * Hooks a type implements to run before and after it is serialized or deserialized; two of them
 * get the fsData by ref.
 */
using System;

namespace DRATEREX.Deploy.FullSerializer
{
	public interface fsISerializationCallbacks
	{
		void OnBeforeSerialize(Type storageType);
		void OnAfterSerialize(Type storageType, ref fsData data);
		void OnBeforeDeserialize(Type storageType, ref fsData data);
		void OnAfterDeserialize(Type storageType);
	}
}
