/*
 * Brings the save up to the newest format by running every parser newer than the one that
 * recognises the current file. GetParsers finds all concrete IParser types in this assembly by
 * reflection, creates each with its parameterless constructor and sorts them by GetVersion.
 * UpdateData walks that list oldest first: it only probes until some parser's CanParseCurrentFile
 * returns true, then calls UpdatePreviousVersion on each later parser, so each step reads what the
 * step before it wrote.
 */
using System.Linq;
using System.Reflection;

namespace DRATEREX.IAP.Base
{
    public static class DataUpdater
    {
        public static void UpdateData()
        {
            System.Collections.Generic.List<IParser> parsers = GetParsers();
            bool isVersionFound = false;
            
            foreach (IParser parser in parsers)
            {
                // Example: if Parser1 recognises the file, Parser2 and then Parser3 convert it; if
                // no parser recognises it, nothing is changed.
                if (isVersionFound)
                {
                    IAPBaseLogger.Log("Update to version : " + parser.GetVersion());
                    try
                    {
                        parser.UpdatePreviousVersion();
                    }
                    catch (System.Exception e)
                    {
                        IAPBaseLogger.Log("An error occured when updating to version " + parser.GetVersion() + "\n" + e + "\n" + e.StackTrace);
                        // Rethrowing stops the chain, so later steps never run after a failed one.
                        throw;
                    }
                }
                else if (parser.CanParseCurrentFile())
                {
                    IAPBaseLogger.Log("Cached data is at version : " + parser.GetVersion());
                    isVersionFound = true;
                }
            }
        }

        private static System.Collections.Generic.List<IParser> GetParsers()
        {
            var parsers = new System.Collections.Generic.List<IParser>();
            
            Assembly currentAssembly = typeof(DataUpdater).Assembly;
            System.Type[] types = currentAssembly.GetTypes();
            foreach (var type in types)
            {
                bool isParser = typeof(IParser).IsAssignableFrom(type);
                if (isParser && type.IsInterface == false && type.IsAbstract == false)
                {
                    parsers.Add((IParser)System.Activator.CreateInstance(type));
                }
            }
            parsers.Sort(new ParserComparer());
            
            return parsers;
        }

        public static int GetLastVersion()
        {
            System.Collections.Generic.List<IParser> parsers = GetParsers();
            // After sorting, Last is the highest version; Last throws if no parser type exists.
            return parsers.Last().GetVersion();
        }

        private class ParserComparer : System.Collections.Generic.IComparer<IParser>
        {
            public int Compare(IParser x, IParser y)
            {
                return x.GetVersion() >= y.GetVersion() ? 1 : -1;
            }
        }
    }
}
