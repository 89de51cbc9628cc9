// Stand-in for the DogSE framework (DogSE.Library.Serialize), written from the project's callers:
// reads the game's CSV tables into template objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DogSE.Library.Serialize
{
    /// <summary>
    /// Names the table column (header text) a property is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CSVColumnAttribute : Attribute
    {
        public CSVColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// CSV table reader.
    /// </summary>
    public static class CSVSerializeUtil
    {
        /// <summary>
        /// One object per data row. Each header cell is matched to the settable properties with its
        /// CSVColumn name, else to the one of that name; unmatched columns are skipped. Cells hold int,
        /// float, bool, string, enum (name or number), or a ';'-separated List&lt;int&gt;,
        /// List&lt;string&gt; or int[]; an empty cell leaves the property at its default.
        /// </summary>
        public static T[] CSVDeserialize<T>(string csv) where T : new()
        {
            var rows = ReadRows(csv ?? string.Empty);
            if (rows.Count == 0)
                return new T[0];

            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite).ToArray();
            var columns = rows[0].Select(h =>
            {
                var name = h.Trim();
                var byAlias = props.Where(p =>
                    { var a = p.GetCustomAttribute<CSVColumnAttribute>(); return a != null && a.Name == name; }).ToArray();
                return byAlias.Length > 0 ? byAlias : props.Where(p => p.Name == name).ToArray();
            }).ToArray();

            var result = new List<T>();
            for (int r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.All(string.IsNullOrEmpty))
                    continue;
                var obj = new T();
                for (int c = 0; c < columns.Length && c < row.Count; c++)
                {
                    if (string.IsNullOrWhiteSpace(row[c]))
                    {
                        // An empty cell leaves a number at its default and reads as empty text.
                        foreach (var prop in columns[c].Where(p => p.PropertyType == typeof(string)))
                            prop.SetValue(obj, "");
                        continue;
                    }
                    foreach (var prop in columns[c])
                        prop.SetValue(obj, Parse(prop.PropertyType, row[c]));
                }
                result.Add(obj);
            }
            return result.ToArray();
        }

        private static object Parse(Type type, string cell)
        {
            if (type == typeof(string))
                return cell;
            if (type == typeof(int))
                return int.Parse(cell.Trim(), CultureInfo.InvariantCulture);
            if (type == typeof(float))
                return float.Parse(cell.Trim(), CultureInfo.InvariantCulture);
            if (type == typeof(bool))
            {
                var s = cell.Trim();
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            if (type.IsEnum)
                return Enum.Parse(type, cell.Trim(), true);
            var parts = cell.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0);
            if (type == typeof(List<string>))
                return parts.ToList();
            if (type == typeof(List<int>))
                return parts.Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToList();
            if (type == typeof(int[]))
                return parts.Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            throw new NotSupportedException("CSV cell of type " + type);
        }

        /// <summary>
        /// Splits the text into rows of cells; a cell in double quotes may hold commas, line breaks
        /// and doubled quotes.
        /// </summary>
        private static List<List<string>> ReadRows(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
            for (; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch != '"')
                        cell.Append(ch);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        cell.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (ch == '"')
                    quoted = true;
                else if (ch == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (ch == '\n' || ch == '\r')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    row.Add(cell.ToString());
                    cell.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                    cell.Append(ch);
            }
            if (cell.Length > 0 || row.Count > 0)
            {
                row.Add(cell.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
