using UnityEngine;
using System;
using System.Collections.Generic;




namespace FullSerializer {
    // fsData type.
    public enum fsDataType {
        // `fsData : List<fsData>` behaves as an Array.
        //    Array[Index] == Value(Map), Array(IList), Double, Int64, Bool, or String.
        Array,

        // `interface fsData : Dictionary<string, fsData> {}` behaves as an Object.
        //    Object[PropertyName] == Value(Map), Array(IList), Double, Int64, Bool, or String.
        Object,

        // A double-precision number.
        Double,

        // An integral number.
        Int64,

        // A boolean.
        Boolean,

        // A string.
        String,

        // A null value.
        Null
        }
}
