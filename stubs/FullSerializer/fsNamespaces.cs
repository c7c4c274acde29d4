// Stand-in for FullSerializer as the game imports it under three namespaces: fsData, fsJsonParser, fsJsonPrinter, fsSerializer (and fsAotVersionInfo).
using FullSerializer.Internal;

namespace FullSerializer
{
    /// <summary>
    /// This stub has only the implicit parameterless constructor, which gives a null value.
    /// FullSerializer's fsData also has constructors taking bool, double, long and string.
    /// </summary>
    public sealed class fsData : fsDataCore<fsData>
    {
    }

    public static class fsJsonParser
    {
        public static fsData Parse(string input) => fsJson<fsData>.Parse(input);
    }

    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data) => fsJson<fsData>.Print(data, true);

        public static string CompressedJson(fsData data) => fsJson<fsData>.Print(data, false);
    }

    public class fsSerializer : fsSerializerCore<fsData>
    {
    }
}

namespace DRATEREX.Base.FullSerializer
{
    public sealed class fsData : fsDataCore<fsData>
    {
        public fsData() { }

        public fsData(long value) : base(value) { }

        public fsData(string value) : base(value) { }
    }

    public static class fsJsonParser
    {
        public static fsData Parse(string input) => fsJson<fsData>.Parse(input);
    }

    public static class fsJsonPrinter
    {
        public static string PrettyJson(fsData data) => fsJson<fsData>.Print(data, true);
    }

    public class fsSerializer : fsSerializerCore<fsData>
    {
    }

    public struct fsAotVersionInfo
    {
    }
}

namespace DRATEREX.Deploy.FullSerializer
{
    public sealed class fsData : fsDataCore<fsData>
    {
    }

    public static class fsJsonParser
    {
        public static fsData Parse(string input) => fsJson<fsData>.Parse(input);
    }

    public class fsSerializer : fsSerializerCore<fsData>
    {
    }

    public struct fsAotVersionInfo
    {
    }
}
