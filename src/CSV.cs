/*
 * Writes objects out as separator-delimited text lines and reads them back, using reflection over
 * their public properties. Serialize and SerializeAsync choose the properties of T that carry a
 * CSVSerialize attribute and order them by the attribute's Column. They then write a header of
 * names followed by one line per item. Deserialize and DeserializeAsync read that header, map each
 * column index to a writable property with a matching name, and fill a new T for every following
 * line. Both directions read the shared Separator field, and an optional IValueConverter type on
 * the attribute turns values into text and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App
{
    public static class CSV
    {
        /// <summary>
        /// Static and mutable, so changing it affects every later call in the process; it must hold
        /// the same character when a file is written and when it is read back.
        /// </summary>
        public static char Separator = ';';

        /// <summary>
        /// Only properties with a public getter and a CSVSerialize attribute become columns.
        /// Example: Id with Column 0 and no Name, and Title with Column 1 and Name "Titel", give
        /// the header "Id;Titel" and, for an item holding 5 and "Foo", the line "5;Foo;".
        /// </summary>
        public static void Serialize<T>(StreamWriter writer, IEnumerable<T> data)
        {
            List<CSVProperty> properties = new List<CSVProperty>();

            foreach (var property in typeof(T).GetProperties())
            {
                // The attribute is matched by exact type, so a subclass of CSVSerialize is not
                // picked up; passing false skips attributes inherited on the property.
                CSVSerialize attribute = property.GetCustomAttributes(false)
                    .FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                if (property.GetMethod.IsPublic & attribute != null)
                {
                    properties.Add(new CSVProperty(property, attribute));
                }
            }
            // OrderBy is stable, so properties that share a Column value keep the order in which
            // reflection returned them.
            properties = properties
                .OrderBy(x => x.Attribute.Column)
                .ToList();

            // A blank or whitespace Name falls back to the property name; Deserialize applies the
            // same rule when it matches header cells, which keeps the two directions in step.
            string header = String.Join(Separator.ToString(), properties.Select(x => String.IsNullOrWhiteSpace(x.Attribute.Name) ? x.PropertyInfo.Name : x.Attribute.Name));
            writer.WriteLine(header);
            foreach (var item in data)
            {
                string line = String.Empty;
                foreach (var property in properties)
                {
                    var value = property.PropertyInfo.GetValue(item);
                    // The converter is used only if its type implements IValueConverter. A new
                    // instance is created for every value, and the true flag allows types with a
                    // non-public parameterless constructor.
                    if(property.Attribute.Converter != null && typeof(IValueConverter).IsAssignableFrom(property.Attribute.Converter))
                    {
                        value = (Activator.CreateInstance(property.Attribute.Converter, true) as IValueConverter).Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
                    }
                    // Null values give an empty cell. Each data line ends with a separator that
                    // the header lacks; on reading, this produces an extra empty last cell, which
                    // Deserialize skips because it is blank.
                    line += (value != null ? value.ToString() : String.Empty) + Separator.ToString();
                }
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// Uses the same column selection, header and line format as Serialize; only the writes are
        /// awaited.
        /// </summary>
        public static async Task SerializeAsync<T>(StreamWriter writer, IEnumerable<T> data)
        {
            List<CSVProperty> properties = new List<CSVProperty>();

            foreach (var property in typeof(T).GetProperties())
            {
                CSVSerialize attribute = property.GetCustomAttributes(false)
                    .FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                if (property.GetMethod.IsPublic & attribute != null)
                {
                    properties.Add(new CSVProperty(property, attribute));
                }
            }
            properties = properties
                .OrderBy(x => x.Attribute.Column)
                .ToList();

            string header = String.Join(Separator.ToString(), properties.Select(x => String.IsNullOrWhiteSpace(x.Attribute.Name) ? x.PropertyInfo.Name : x.Attribute.Name));
            await writer.WriteLineAsync(header);
            foreach (var item in data)
            {
                string line = String.Empty;
                foreach (var property in properties)
                {
                    var value = property.PropertyInfo.GetValue(item);
                    if (property.Attribute.Converter != null && typeof(IValueConverter).IsAssignableFrom(property.Attribute.Converter))
                    {
                        value = (Activator.CreateInstance(property.Attribute.Converter, true) as IValueConverter).Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
                    }
                    line += (value != null ? value.ToString() : String.Empty) + Separator.ToString();
                }
                await writer.WriteLineAsync(line);
            }
        }

        /// <summary>
        /// Unlike Serialize, a property needs no CSVSerialize attribute here: any property with a
        /// public setter whose name matches a header cell is filled. Columns with no matching
        /// property are ignored, and every item is collected into the list before it is returned.
        /// </summary>
        public static IEnumerable<T> Deserialize<T>(StreamReader reader) where T : new()
        {
            List<T> data = new List<T>();

            var header = reader.ReadLine().Split(Separator);
            // Maps a column index to the property that receives that column's cells.
            Dictionary<int, PropertyInfo> keyValuePairs = new Dictionary<int, PropertyInfo>();
            for(int i = 0; i < header.Length; ++i)
            {
                foreach (var property in typeof(T).GetProperties())
                {
                    var attribute = property.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                    // For an unmarked property attribute?.Name is null, so the property's own name
                    // is compared with the header cell.
                    if (property.SetMethod != null && property.SetMethod.IsPublic && (String.IsNullOrWhiteSpace(attribute?.Name) ? property.Name : attribute.Name) == header[i])
                    {
                        keyValuePairs.Add(i, property);
                    }
                }
            }

            string line = String.Empty;
            while ((line = reader.ReadLine()) != null)
            {
                string[] properties = line.Split(Separator);
                T item = new T();
                // The loop runs over the line's cells rather than the header. A short line leaves
                // the later properties at their defaults, and extra cells are ignored unless their
                // index is mapped.
                for (int i = 0; i < properties.Length; ++i)
                {
                    // Blank cells are skipped, so the property keeps whatever value the
                    // parameterless constructor gave it.
                    if(keyValuePairs.ContainsKey(i) && !String.IsNullOrWhiteSpace(properties[i]))
                    {
                        var attribute = keyValuePairs[i].GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                        object value;
                        // IsAssignableFrom returns false for a null Converter, so properties
                        // without a converter fall through to Convert.ChangeType.
                        if (attribute != null && typeof(IValueConverter).IsAssignableFrom(attribute.Converter))
                        {
                            // Unlike the call in Serialize, this CreateInstance call needs a
                            // public parameterless constructor.
                            value = (Activator.CreateInstance(attribute.Converter) as IValueConverter).ConvertBack(properties[i], keyValuePairs[i].PropertyType, null, CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // ChangeType parses with the current culture: "3,5" becomes 3.5 for a
                            // double property only under a culture that uses a comma as its
                            // decimal separator.
                            value = Convert.ChangeType(properties[i], keyValuePairs[i].PropertyType);
                        }
                        keyValuePairs[i].SetValue(item, value);
                    }
                }
                data.Add(item);
            }

            return data;
        }

        /// <summary>
        /// Maps columns and parses values the same way as Deserialize, but reads the header and
        /// lines asynchronously; items are still gathered in a list and returned together.
        /// </summary>
        public static async Task<IEnumerable<T>> DeserializeAsync<T>(StreamReader reader) where T : new()
        {
            List<T> data = new List<T>();

            var header = (await reader.ReadLineAsync()).Split(Separator);
            Dictionary<int, PropertyInfo> keyValuePairs = new Dictionary<int, PropertyInfo>();
            for (int i = 0; i < header.Length; ++i)
            {
                foreach (var property in typeof(T).GetProperties())
                {
                    var attribute = property.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                    if (property.SetMethod != null && property.SetMethod.IsPublic && (String.IsNullOrWhiteSpace(attribute?.Name) ? property.Name : attribute.Name) == header[i])
                    {
                        keyValuePairs.Add(i, property);
                    }
                }
            }

            string line = String.Empty;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                string[] properties = line.Split(Separator);
                T item = new T();
                for (int i = 0; i < properties.Length; ++i)
                {
                    if (keyValuePairs.ContainsKey(i) && !String.IsNullOrWhiteSpace(properties[i]))
                    {
                        var attribute = keyValuePairs[i].GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(CSVSerialize)) as CSVSerialize;
                        object value;
                        if (attribute != null && typeof(IValueConverter).IsAssignableFrom(attribute.Converter))
                        {
                            value = (Activator.CreateInstance(attribute.Converter) as IValueConverter).ConvertBack(properties[i], keyValuePairs[i].PropertyType, null, CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            value = Convert.ChangeType(properties[i], keyValuePairs[i].PropertyType);
                        }
                        keyValuePairs[i].SetValue(item, value);
                    }
                }
                data.Add(item);
            }

            return data;
        }

        /// <summary>
        /// Pairs a property with its CSVSerialize attribute, so the serializers look up the
        /// attribute once per property rather than once per value.
        /// </summary>
        private class CSVProperty
        {
            public PropertyInfo PropertyInfo { get; private set; }
            public CSVSerialize Attribute { get; private set; }

            public CSVProperty(PropertyInfo propertyInfo, CSVSerialize attribute)
            {
                this.PropertyInfo = propertyInfo;
                this.Attribute = attribute;
            }
        }
    }
}
