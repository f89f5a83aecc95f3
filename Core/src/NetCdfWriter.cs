using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Writes a netCDF file in the classic format (CDF-1: the magic "CDF" and version byte 1):
    /// fixed-size dimensions, global and variable attributes (text, or int, float or double
    /// numbers) and variables of int, float or double values, no record dimension.
    /// </summary>
    /// <remarks>
    /// The file is its header (magic, record count 0, the dimension list, the global attribute
    /// list, the variable list with each variable's dimension ids, attributes, type, size and
    /// offset) followed by each variable's values in the order the variables were added. Every
    /// number is big-endian; names, attribute values and variable values are padded with zero
    /// bytes to a multiple of 4 bytes; an empty list is written as two zero words.
    /// </remarks>
    public class NetCdfWriter
    {
        private const int NcChar = 2;
        private const int NcInt = 4;
        private const int NcFloat = 5;
        private const int NcDouble = 6;
        private const int NcDimension = 10;
        private const int NcVariable = 11;
        private const int NcAttribute = 12;

        private readonly List<KeyValuePair<string, int>> m_dimensions = new List<KeyValuePair<string, int>>();
        private readonly List<KeyValuePair<string, object>> m_attributes = new List<KeyValuePair<string, object>>();
        private readonly List<Variable> m_variables = new List<Variable>();

        private class Variable
        {
            public string Name;
            public int[] DimensionIds;
            public Array Values;
            public readonly List<KeyValuePair<string, object>> Attributes = new List<KeyValuePair<string, object>>();
        }

        /// <summary>Adds a dimension of the given length; returns its id.</summary>
        public int AddDimension(string name, int length)
        {
            m_dimensions.Add(new KeyValuePair<string, int>(name, length));
            return m_dimensions.Count - 1;
        }

        /// <summary>Adds a global attribute: a string, or an int, float or double (or an array of one of them).</summary>
        public void AddAttribute(string name, object value)
        {
            m_attributes.Add(new KeyValuePair<string, object>(name, AttributeValue(value)));
        }

        /// <summary>
        /// Adds a variable over the dimensions given (none for a scalar): its values an int[],
        /// float[] or double[], the last dimension varying fastest.
        /// </summary>
        public void AddVariable(string name, Array values, params int[] dimensionIds)
        {
            Variable variable = new Variable();
            variable.Name = name;
            variable.Values = values;
            variable.DimensionIds = dimensionIds;
            m_variables.Add(variable);
        }

        /// <summary>Adds an attribute (as <see cref="AddAttribute"/> takes them) to a variable added before.</summary>
        public void AddVariableAttribute(string variableName, string name, object value)
        {
            m_variables.Find(v => v.Name == variableName).Attributes.Add(new KeyValuePair<string, object>(name, AttributeValue(value)));
        }

        /// <summary>A text or array value as it is; a number as an array of one.</summary>
        private static object AttributeValue(object value)
        {
            if (value is string || value is Array)
            {
                return value;
            }
            Array one = Array.CreateInstance(value.GetType(), 1);
            one.SetValue(value, 0);
            return one;
        }

        /// <summary>Writes the file (replacing one that exists).</summary>
        public void Write(string path)
        {
            List<byte[]> data = new List<byte[]>();
            foreach (Variable variable in m_variables)
            {
                int type;
                data.Add(Encode(variable.Values, out type));
            }
            // The header's length does not depend on the offsets it holds: measure it, then write it
            // with the offsets of the values that follow it.
            int[] offsets = new int[m_variables.Count];
            int headerLength = Header(offsets).Length;
            int offset = headerLength;
            for (int i = 0; i < offsets.Length; i++)
            {
                offsets[i] = offset;
                offset += data[i].Length;
            }
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                byte[] header = Header(offsets);
                file.Write(header, 0, header.Length);
                foreach (byte[] values in data)
                {
                    file.Write(values, 0, values.Length);
                }
            }
        }

        private byte[] Header(int[] offsets)
        {
            MemoryStream header = new MemoryStream();
            header.Write(new byte[] { (byte)'C', (byte)'D', (byte)'F', 1 }, 0, 4);
            WriteInt(header, 0);
            if (m_dimensions.Count == 0)
            {
                WriteInt(header, 0);
                WriteInt(header, 0);
            }
            else
            {
                WriteInt(header, NcDimension);
                WriteInt(header, m_dimensions.Count);
                foreach (KeyValuePair<string, int> dimension in m_dimensions)
                {
                    WriteName(header, dimension.Key);
                    WriteInt(header, dimension.Value);
                }
            }
            WriteAttributes(header, m_attributes);
            if (m_variables.Count == 0)
            {
                WriteInt(header, 0);
                WriteInt(header, 0);
            }
            else
            {
                WriteInt(header, NcVariable);
                WriteInt(header, m_variables.Count);
                for (int i = 0; i < m_variables.Count; i++)
                {
                    Variable variable = m_variables[i];
                    WriteName(header, variable.Name);
                    WriteInt(header, variable.DimensionIds.Length);
                    foreach (int id in variable.DimensionIds)
                    {
                        WriteInt(header, id);
                    }
                    WriteAttributes(header, variable.Attributes);
                    int type;
                    byte[] values = Encode(variable.Values, out type);
                    WriteInt(header, type);
                    WriteInt(header, values.Length);
                    WriteInt(header, offsets[i]);
                }
            }
            return header.ToArray();
        }

        private static void WriteAttributes(Stream stream, List<KeyValuePair<string, object>> attributes)
        {
            if (attributes.Count == 0)
            {
                WriteInt(stream, 0);
                WriteInt(stream, 0);
                return;
            }
            WriteInt(stream, NcAttribute);
            WriteInt(stream, attributes.Count);
            foreach (KeyValuePair<string, object> attribute in attributes)
            {
                WriteName(stream, attribute.Key);
                object value = attribute.Value;
                int type;
                byte[] bytes = Encode(value, out type);
                WriteInt(stream, type);
                WriteInt(stream, value is string ? Encoding.UTF8.GetByteCount((string)value) : ((Array)value).Length);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>The values as the file holds them (big-endian, padded to 4 bytes) and their type.</summary>
        private static byte[] Encode(object values, out int type)
        {
            MemoryStream stream = new MemoryStream();
            if (values is string)
            {
                type = NcChar;
                byte[] text = Encoding.UTF8.GetBytes((string)values);
                stream.Write(text, 0, text.Length);
            }
            else if (values is int[])
            {
                type = NcInt;
                foreach (int value in (int[])values)
                {
                    WriteInt(stream, value);
                }
            }
            else if (values is float[])
            {
                type = NcFloat;
                foreach (float value in (float[])values)
                {
                    WriteBigEndian(stream, BitConverter.GetBytes(value));
                }
            }
            else if (values is double[])
            {
                type = NcDouble;
                foreach (double value in (double[])values)
                {
                    WriteBigEndian(stream, BitConverter.GetBytes(value));
                }
            }
            else
            {
                throw new ArgumentException("netCDF values must be a string, int[], float[] or double[]: " + values.GetType().Name);
            }
            while (stream.Length % 4 != 0)
            {
                stream.WriteByte(0);
            }
            return stream.ToArray();
        }

        private static void WriteName(Stream stream, string name)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            WriteInt(stream, bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
            for (int i = bytes.Length; i % 4 != 0; i++)
            {
                stream.WriteByte(0);
            }
        }

        private static void WriteInt(Stream stream, int value)
        {
            WriteBigEndian(stream, BitConverter.GetBytes(value));
        }

        private static void WriteBigEndian(Stream stream, byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
