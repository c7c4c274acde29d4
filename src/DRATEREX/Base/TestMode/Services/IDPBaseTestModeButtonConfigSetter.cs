/*
 * Write-only contract for setting the test mode button's label and color.
 */
using UnityEngine;

namespace DRATEREX.Base.TestMode.Services
{
    public interface IDPBaseTestModeButtonConfigSetter
    {
        string ButtonText{ set; }
        Color ButtonColor{ set; }
    }
}
