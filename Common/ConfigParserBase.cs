using System.Globalization;

namespace Common
{
    /// <summary>
    /// Base of the config-table parsers. A table is text, one row a line, fields separated by
    /// tabs; the first line is a header of column names. Load calls ReadOneLine once per row, and
    /// ReadOneLine takes the row's fields in order with ReadString, ReadNumber and ReadFloat.
    /// </summary>
    public abstract class ConfigParserBase
    {
        /// <summary>
        /// Path of the table being read, e.g. "Defs/Machine.txt".
        /// </summary>
        public string szFileName = "";

        string[] fields;
        int fieldIndex;

        public abstract void ReadOneLine();

        /// <summary>
        /// Clears what earlier loads put in the parser's table.
        /// </summary>
        public virtual void OnReset()
        {
        }

        /// <summary>
        /// Reads every row of text: the header line, empty lines and lines starting with '#' are
        /// skipped.
        /// </summary>
        public void Load(string fileName, string text)
        {
            szFileName = fileName;
            string[] lines = text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                fields = line.Split('\t');
                fieldIndex = 0;
                ReadOneLine();
            }
        }

        /// <summary>
        /// The next field of the row; "" past its last field.
        /// </summary>
        protected string ReadString()
        {
            if (fieldIndex >= fields.Length)
                return "";
            return fields[fieldIndex++];
        }

        /// <summary>
        /// The next field as an int; an empty field reads 0.
        /// </summary>
        protected int ReadNumber()
        {
            string str = ReadString().Trim();
            if (str.Length == 0)
                return 0;
            return int.Parse(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The next field as a float (invariant culture); an empty field reads 0.
        /// </summary>
        protected float ReadFloat()
        {
            string str = ReadString().Trim();
            if (str.Length == 0)
                return 0;
            return float.Parse(str, CultureInfo.InvariantCulture);
        }
    }
}
