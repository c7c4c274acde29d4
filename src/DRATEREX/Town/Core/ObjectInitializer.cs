/*
 * Base of the scene parts that are initialized with the object they belong to.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ObjectInitializer : MonoBehaviour, IInitializeable
    {
        public virtual void Initialize()
        {
        }
    }
}
