using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Adventure.Client.Entity.Template.Global
{
    /// <summary>
    /// One setting of the GlobalData table, found by its key. Until the table holds the key, the
    /// value given to the constructor is returned. Lists are written as ';'-separated cells.
    /// </summary>
    public class KeyValueItem
    {
        private readonly object defaultValue;
        private object value;

        public string Key { get; private set; }

        public KeyValueItem(string key, int value) : this(key, (object)value) { }

        public KeyValueItem(string key, int[] value) : this(key, (object)value) { }

        public KeyValueItem(string key, string value) : this(key, (object)value) { }

        public KeyValueItem(string key, string[] value) : this(key, (object)value) { }

        public KeyValueItem(string key, double value) : this(key, (object)value) { }

        private KeyValueItem(string key, object value)
        {
            Key = key;
            defaultValue = value;
            this.value = value;
            KeyValueConfigManger.Add(this);
        }

        public int GetInt() { return (int)value; }

        public int[] GetIntArray() { return (int[])value; }

        public string GetString() { return (string)value; }

        public string[] GetStringArray() { return (string[])value; }

        public double GetDouble() { return (double)value; }

        /// <summary>
        /// Takes the table's text for this key, or the default when the table has no such row.
        /// </summary>
        internal void Reload(string text)
        {
            if (text == null)
                value = defaultValue;
            else if (defaultValue is int)
                value = int.Parse(text);
            else if (defaultValue is double)
                value = double.Parse(text, CultureInfo.InvariantCulture);
            else if (defaultValue is int[])
                value = Split(text).Select(int.Parse).ToArray();
            else if (defaultValue is string[])
                value = Split(text);
            else
                value = text;
        }

        private static string[] Split(string text)
        {
            return text.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }

    /// <summary>
    /// Knows every KeyValueItem and fills them from Templates.GlobalData.
    /// </summary>
    public static class KeyValueConfigManger
    {
        private static readonly List<KeyValueItem> items = new List<KeyValueItem>();

        internal static void Add(KeyValueItem item)
        {
            items.Add(item);
            // An item made after the table was read takes its value at once.
            if (Templates.GlobalData.Count > 0)
                item.Reload(Find(item.Key));
        }

        /// <summary>
        /// Refreshes every item from the GlobalData rows now loaded.
        /// </summary>
        public static void ReloadData()
        {
            foreach (var item in items)
                item.Reload(Find(item.Key));
        }

        private static string Find(string key)
        {
            var row = Templates.GlobalData.FirstOrDefault(o => o.Key == key);
            return row == null ? null : row.Value;
        }
    }
}
