/*
 * Book and magazine items numbered from 1, so zero matches no member.
 */
namespace DRATEREX.Town.Core
{
	public enum BookItemTypes
	{
		Books01 = 1,
		Books02,
		Books03,
		Books04,
		Magazine01,
		Magazine02,
		Magazine03,
		Newspaper01,
		Books05,
		Books06,
		Magazine04,
		Magazine05
	}
}
