/*
 * Attribute holding a CSV column index, converter type and name, with Column defaulting to
 * int.MaxValue.
 */
using System;

namespace TorvoTo.JallaFen.App
{    
    public class CSVSerialize : Attribute
    {
        public CSVSerialize() { Column = int.MaxValue; }
        public int Column { get; set; }
        public Type Converter { get; set; }
        public string Name { get; set; }
    }
}
