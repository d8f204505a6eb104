/*
 * Commands kept in XML files ("cmds" documents) and built into SQL text on request;
 * XmlCommandsProvider is its implementation.
 */
using System.IO;
using System.Reflection;

namespace Dapper
{
    public interface IXmlCommandsProvider
    {
        string Build<T>(string id, T parameter) where T : class;
        string Build(string id);
        void Load(string filename);
        void Load(Stream stream);
        void Load(string path, string pattern);
        void Load(string path, string pattern, SearchOption options);
        void Load(Assembly assembly);
        void Load(Assembly assembly, string pattern);
    }
}
