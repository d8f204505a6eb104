/*
 * A parsed XML command as XmlCommandsProvider keeps it: an ordered list of items that Build joins
 * into SQL text. A text item is written as it stands. A P item (key, default) is written as the
 * parameter @key when the parameter object has a non-null value under that name, else as its
 * default text. A CP group is written only when every P inside it has a value, so optional
 * conditions drop out when their value is not given.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dapper
{
    public class CommandWithParameter
    {
        private readonly List<CommandInternalItem> _items = new List<CommandInternalItem>();

        public List<CommandInternalItem> GetCommandInternalItemList()
        {
            return _items;
        }

        public string Build<T>(CommandWithParameter command, T parameter)
        {
            return string.Join(" ", command.GetCommandInternalItemList().Select(i => i.Build(parameter))
                .Where(s => s.Length > 0));
        }
    }

    /// <summary>
    /// A P item: a named value of the parameter object, with the text used when it has none.
    /// </summary>
    public class CommandInternalItem
    {
        protected string Key { get; private set; }
        protected string DefaultValue { get; private set; }

        public void SetKey(string key)
        {
            Key = key;
        }

        public void SetDefaultValue(string defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public virtual string Build(object parameter)
        {
            return HasValue(parameter) ? "@" + Key : DefaultValue;
        }

        public virtual bool HasValue(object parameter)
        {
            if (parameter == null)
            {
                return false;
            }
            if (parameter is IDictionary dictionary)
            {
                return dictionary.Contains(Key) && dictionary[Key] != null;
            }
            return parameter.GetType().GetProperty(Key)?.GetValue(parameter) != null;
        }
    }

    public class QueryCommandInternalItem : CommandInternalItem
    {
        private string _command;

        public void SetCommand(string command)
        {
            _command = command;
        }

        public override string Build(object parameter)
        {
            return _command.Trim();
        }

        public override bool HasValue(object parameter)
        {
            return true;
        }
    }

    public class CommandParameterInternalItem : CommandInternalItem
    {
        private readonly List<CommandInternalItem> _items = new List<CommandInternalItem>();

        public List<CommandInternalItem> GetCommandInternalItemList()
        {
            return _items;
        }

        public override string Build(object parameter)
        {
            if (!HasValue(parameter))
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            foreach (var item in _items)
            {
                builder.Append(item.Build(parameter)).Append(' ');
            }
            return builder.ToString().Trim();
        }

        public override bool HasValue(object parameter)
        {
            return _items.All(i => i.HasValue(parameter));
        }
    }
}
