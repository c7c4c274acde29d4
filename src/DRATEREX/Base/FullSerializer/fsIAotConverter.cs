/*
 * Contract for an ahead-of-time converter: it reports its model type and version info.
 */
using System;

namespace DRATEREX.Base.FullSerializer
{
    public interface fsIAotConverter
    {
        Type ModelType { get; }
        fsAotVersionInfo VersionInfo { get; }
    }
}
