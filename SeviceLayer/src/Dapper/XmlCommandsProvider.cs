/*
 * Loads XML documents whose root is "cmds" and turns each child element into a parsed command
 * stored under its dotted cpath key, then builds query text from that command on request. For each
 * command, the root's RV values are merged with the command's own RV values, with the command's
 * values winning. The ${name} placeholders in the command's XML are then replaced, whitespace is
 * collapsed, and the result is re-parsed into an ordered list of text, P and CP items. Every Load
 * overload ends in LoadDocument, and a later load with the same key replaces the earlier command.
 */
namespace Dapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Models;

    public class XmlCommandsProvider : IXmlCommandsProvider
    {

        /// <summary>
        /// Keyed by the combined cpath built in LoadDocument and written only under the lock there.
        /// </summary>
        private readonly Dictionary<string, CommandWithParameter> _queries = new Dictionary<string, CommandWithParameter>();

        /// <summary>
        /// Reads only direct RV children, so nested ones are ignored. The value is the inner XML,
        /// falling back to the value attribute when that is empty, so &lt;RV
        /// id="t"&gt;Orders&lt;/RV&gt; maps t to Orders. A repeated id in one element makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> LoadReplacementValues(XmlElement element)
        {
            var d = new Dictionary<string, string>();
            var nodes = element.Cast<XmlNode>().Where(n => n.Name == "RV");
            foreach (XmlElement rv in nodes)
            {
                if (rv.Name == "RV")
                {
                    var id = rv.GetAttribute("id");
                    var value = rv.InnerXml;
                    if (string.IsNullOrEmpty(value))
                        value = rv.GetAttribute("value");
                    d.Add(id, value);
                }
            }

            return d;
        }

        private string ReplaceValues(Dictionary<string, string> d, string command)
        {
            // The non-greedy group keeps "${a} ${b}" as two matches. Names missing from the
            // dictionary stay in the text unchanged, and Replace swaps every occurrence of a known
            // placeholder at once.
            foreach (Match m in Regex.Matches(command, @"\$\{(.*?)\}"))
            {
                var val = m.Groups[1].Value;
                if (d.ContainsKey(val))
                {
                    var value = d[val];
                    command = command.Replace("${" + val + "}", value);
                }
            }

            // Runs of whitespace and any tab, CR or LF run become one space, so "SELECT\r\n  *"
            // becomes "SELECT *". This runs on the whole XML, so attribute values are collapsed
            // too.
            var c = Regex.Replace(command, @"(\s\s+|\t+|\r+|\n+)", " ");
            return c.Trim(' ');
        }

        /// <summary>
        /// Walks direct children in document order, so the item list keeps the query's sequence.
        /// Text becomes a plain command item, P becomes a keyed item with a default, and CP becomes
        /// a group holding its own text and P items. Any other element, RV included, is skipped.
        /// </summary>
        private CommandWithParameter GetCommandWithParameter(XmlElement element)
        {
            var result = new CommandWithParameter();
            foreach (XmlNode n in element.ChildNodes)
            {
                if (n.Name == "#comment")
                    continue;

                if (n.NodeType != XmlNodeType.Comment)
                {
                    if (n.NodeType == XmlNodeType.Text)
                    {
                        var il = result.GetCommandInternalItemList();
                        var it = new QueryCommandInternalItem();
                        it.SetCommand(n.Value);
                        il.Add(it);
                    }
                    else if (n.NodeType == XmlNodeType.Element && n.Name == "CP")
                    {
                        var cpit = new CommandParameterInternalItem();
                        foreach (XmlNode cpc in n.ChildNodes)
                        {
                            if (cpc.NodeType == XmlNodeType.Text)
                            {
                                var cpitil = cpit.GetCommandInternalItemList();
                                var it = new QueryCommandInternalItem();
                                it.SetCommand(cpc.Value);
                                cpitil.Add(it);
                            }
                            else if (cpc.NodeType == XmlNodeType.Element && cpc.Name == "P")
                            {
                                // A P without a key attribute throws here. The default is the
                                // inner text when non-empty, else the default attribute, else
                                // empty, so <P key="id" default="0"/> gives "0".
                                var p = cpc.Attributes["key"].Value;
                                var defaultValue = !string.IsNullOrEmpty(cpc.InnerText) ? cpc.InnerText : cpc.Attributes["default"]?.Value ?? string.Empty;
                                var cpitil = cpit.GetCommandInternalItemList();
                                var it = new CommandInternalItem();
                                it.SetKey(p);
                                it.SetDefaultValue(defaultValue);
                                cpitil.Add(it);

                            }
                        }

                        // The group is added only after all its children are read, at its position
                        // among the command's items.
                        result.GetCommandInternalItemList().Add(cpit);
                    }
                    else if (n.NodeType == XmlNodeType.Element && n.Name == "P")
                    {
                        // Same key and default rules as a P inside CP, but added straight to the
                        // command's own list.
                        var p = n.Attributes["key"].Value;
                        var defaultValue = !string.IsNullOrEmpty(n.InnerText) ? n.InnerText : n.Attributes["default"]?.Value ?? string.Empty;
                        var il = result.GetCommandInternalItemList();
                        var it = new CommandInternalItem();
                        it.SetKey(p);
                        it.SetDefaultValue(defaultValue);
                        il.Add(it);

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing, and hands the stored command itself
        /// to its Build along with the parameter.
        /// </summary>
        public string Build<T>(string id, T parameter) where T : class
        {
            if (!_queries.ContainsKey(id))
            {
                return null;
            }

            var qp = _queries[id];
            return qp.Build(qp, parameter);
        }

        public string Build(string id)
        {
            // Builds with a null parameter object.
            return this.Build<object>(id, null);
        }

        private void LoadDocument(XmlDocument doc)
        {
            // Documents with any other root name are ignored without error.
            if (doc.DocumentElement.Name != "cmds")
            {
                return;
            }

            // Serialises concurrent loads on this instance while the shared dictionary is written.
            lock (this)
            {

                var cpp = doc.DocumentElement.GetAttribute("cpath") ?? string.Empty;
                var baseReplacementValues = this.LoadReplacementValues(doc.DocumentElement);
                var nodes = doc.DocumentElement.Cast<XmlNode>().Where(n => n.Name != "#comment" && n is XmlElement);
                foreach (XmlElement cmd in nodes)
                {
                    var cp = cmd.GetAttribute("cpath");
                    // A root cpath of "orders" and a command cpath of "get" give the key
                    // "orders.get". Without a root cpath, the command's own value is the key.
                    cp = !string.IsNullOrEmpty(cpp) ? cpp + "." + cp : cp ?? "";
                    var localReplacementValues = this.LoadReplacementValues(cmd);

                    // A fresh copy per command keeps one command's overrides from leaking into the
                    // next.
                    var commandReplacementValues = new Dictionary<string, string>(baseReplacementValues);
                    foreach (var kvp in localReplacementValues)
                    {
                        if (commandReplacementValues.ContainsKey(kvp.Key))
                        {
                            commandReplacementValues[kvp.Key] = kvp.Value;
                        }
                        else
                        {
                            commandReplacementValues.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // Replacement happens on the raw XML before re-parsing, so substituted values
                    // must keep the XML well-formed or LoadXml throws.
                    var commandString = this.ReplaceValues(commandReplacementValues, cmd.OuterXml);
                    var cmdDom = new XmlDocument();
                    cmdDom.LoadXml(commandString);
                    var newCommand = this.GetCommandWithParameter(cmdDom.DocumentElement);
                    if (this._queries.ContainsKey(cp))
                    {
                        this._queries[cp] = newCommand;
                    }
                    else
                    {
                        this._queries.Add(cp, newCommand);
                    }
                }
            }
        }

        public void Load(string filename)
        {
            var doc = new XmlDocument();
            doc.Load(filename);
            this.LoadDocument(doc);
        }

        public void Load(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            this.LoadDocument(doc);
        }

        public void Load(string path, string pattern)
        {
            // Searches only the top directory and loads matches in the order GetFiles returns
            // them.
            foreach (var f in Directory.GetFiles(path, pattern))
            {
                this.Load(f);
            }
        }

        public void Load(string path, string pattern, SearchOption options)
        {
            // The SearchOption decides whether subdirectories are searched.
            foreach (var f in Directory.GetFiles(path, pattern, options))
            {
                this.Load(f);
            }
        }

        public void Load(Assembly assembly)
        {
            var items = assembly.GetManifestResourceNames();
            foreach (var item in items)
            {
                // Only resources whose names end in ".sql" are read, and each must still be a cmds
                // XML document.
                if (item.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                {
                    using (var stream = assembly.GetManifestResourceStream(item))
                    {
                        this.Load(stream);
                    }
                }
            }
        }

        public void Load(Assembly assembly, string pattern)
        {
            var items = assembly.GetManifestResourceNames();
            foreach (var item in items)
            {
                // The pattern is a regular expression tested against the full manifest resource
                // name.
                if (Regex.IsMatch(item, pattern))
                {
                    using (var stream = assembly.GetManifestResourceStream(item))
                    {
                        this.Load(stream);
                    }
                }
            }
        }
    }
}
