/*
 * Marks the store's no-internet sign; the store view finds it by this type and shows or hides it.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class NoInternetIndicator : MonoBehaviour
    {
    }
}
