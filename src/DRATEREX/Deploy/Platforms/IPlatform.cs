/*
 * The store platforms a build can target; callers tell them apart by type.
 */
namespace DRATEREX.Deploy.Platforms
{
	public interface IPlatform
	{
		string Name { get; }
	}

	public class IOS : IPlatform { public string Name { get { return "IOS"; } } }

	public class Google : IPlatform { public string Name { get { return "Google"; } } }

	public class Amazon : IPlatform { public string Name { get { return "Amazon"; } } }

	public class Huawei : IPlatform { public string Name { get { return "Huawei"; } } }
}
