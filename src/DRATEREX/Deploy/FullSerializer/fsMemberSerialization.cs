/*
 * Selects how members are chosen for serialization: opt-in, opt-out, or the default rule.
 */
namespace DRATEREX.Deploy.FullSerializer
{
	public enum fsMemberSerialization
	{
		OptIn,
		OptOut,
		Default
	}
}
