using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Helpers for classes that write themselves into a SerializationInfo.</summary>
    public static class SerializationUtilities
    {
        /// <summary>
        /// The format version of a class's stream and the prefix its keys carry: the key
        /// "className+m_version" gives the version and the prefix "className+"; a plain
        /// "m_version" gives the version and no prefix; with neither, -1 and no prefix (the
        /// oldest layout).
        /// </summary>
        public static int ReadVersion(SerializationInfo info, string className, ref string toAdd)
        {
            string prefixed = className + "+";
            bool plain = false;
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == prefixed + "m_version")
                {
                    toAdd = prefixed;
                    return Convert.ToInt32(entry.Value);
                }
                plain |= entry.Name == "m_version";
            }
            toAdd = string.Empty;
            return plain ? info.GetInt32("m_version") : -1;
        }

        /// <summary>Writes a dictionary as two arrays, its keys and its values (a null dictionary: two nulls).</summary>
        public static void SerializeDictionary<TKey, TValue>(SerializationInfo info, string name, Dictionary<TKey, TValue> dictionary)
        {
            TKey[] keys = null;
            TValue[] values = null;
            if (dictionary != null)
            {
                keys = new TKey[dictionary.Count];
                values = new TValue[dictionary.Count];
                dictionary.Keys.CopyTo(keys, 0);
                dictionary.Values.CopyTo(values, 0);
            }
            info.AddValue(name + "+keys", keys, typeof(TKey[]));
            info.AddValue(name + "+values", values, typeof(TValue[]));
        }

        /// <summary>Reads a dictionary SerializeDictionary wrote under the name.</summary>
        public static Dictionary<TKey, TValue> DeserializeDictionary<TKey, TValue>(SerializationInfo info, string name)
        {
            TKey[] keys = (TKey[])info.GetValue(name + "+keys", typeof(TKey[]));
            TValue[] values = (TValue[])info.GetValue(name + "+values", typeof(TValue[]));
            if (keys == null || values == null)
            {
                return null;
            }
            Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
            for (int i = 0; i < keys.Length && i < values.Length; i++)
            {
                dictionary[keys[i]] = values[i];
            }
            return dictionary;
        }
    }
}
