/*
 * Kinds of value a serialized data node can hold; the members match
 * DRATEREX.Base.FullSerializer.fsDataType.
 */
using System;

namespace DRATEREX.Deploy.FullSerializer
{
    public enum fsDataType
    {
        Array,
        Object,
        Double,
        Int64,
        Boolean,
        String,
        Null
    }
}
