/*
 * Write-only contract for pushing test mode state: whether it is on, and its tier.
 */
namespace DRATEREX.Base.TestMode.Services
{
    public interface IDPBaseTestModeDataSetter
    {
        bool IsTestModeEnabled{ set; }
        DPBaseTestModeTierType TestModeTierType{ set; }
    }
}
