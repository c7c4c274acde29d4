/*
 * Contract for an ahead-of-time converter in the deploy namespace: it reports its model type and
 * version info.
 */
using System;

namespace DRATEREX.Deploy.FullSerializer
{
	public interface fsIAotConverter
	{
		Type ModelType { get; }
		fsAotVersionInfo VersionInfo { get; }
	}
}
