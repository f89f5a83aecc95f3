/*
 * Maps a device model number to its device type, stored-data flags and device name, using a table
 * read from an XML file in the same directory as the executing assembly. The table is a static
 * list that InitModelDeviceMap fills the first time a lookup finds it empty, and later calls reuse
 * it. GetDeviceNameDeviceTypeAndStoredDataType searches that list, then gets the name for the
 * matched type from the device configuration information.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class TranslationUtilities
    {
        /// <summary>
        /// Shared by all callers. An empty list is what triggers loading, so a map file with no
        /// Device elements is read again on every lookup.
        /// </summary>
        private static List<ModelDeviceMap> m_ModelDeviceMap = new List<ModelDeviceMap>();

        /// <summary>
        /// One Device element: its type, its raw modelnumbers text (matched by substring), and its
        /// storage flags ORed together.
        /// </summary>
        private class ModelDeviceMap
        {
            private DeviceType m_deviceType;
            private string m_moldelnumbers;
            private StoredDataType m_storageType;
            public ModelDeviceMap(DeviceType dtype, string dmodelNumbers, StoredDataType dstoragetype)
            {
                m_deviceType = dtype;
                m_moldelnumbers = dmodelNumbers;
                m_storageType = dstoragetype;
            }

            public DeviceType MappedDeviceType
            {
                get { return m_deviceType; }
            }
            public string ModelNumbers
            {
                get { return m_moldelnumbers; }
            }
            public StoredDataType StorageType
            {
                get { return m_storageType; }
            }
        }

        private static void InitModelDeviceMap()
        {
            string assemblyFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // The map file name is joined to the assembly directory with a backslash.
            string modelMap = assemblyFile + "\\model_devicename_map.xml";
            XmlTextReader mmreader = null;
            try
            {
                mmreader = new XmlTextReader(modelMap);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // file refers to.
                mmreader.XmlResolver = null;

                while (mmreader.Read())
                {
                    if (mmreader.NodeType == XmlNodeType.Element)
                    {
                        switch (mmreader.Name)
                        {
                            case "Device":
                                {
                                    DeviceType deviceType = DeviceType.NA;
                                    string modelnumbers = string.Empty;
                                    StoredDataType storageType = StoredDataType.DEFAULT;
                                    // Attributes may come in any order. A missing attribute keeps
                                    // its default, and an unknown one is skipped.
                                    while (mmreader.MoveToNextAttribute())
                                    {
                                        switch (mmreader.Name)
                                        {
                                            case "devicetype":
                                                // Matching ignores case. A name that is not a
                                                // DeviceType member makes Enum.Parse throw an
                                                // ArgumentException, which reaches the caller.
                                                deviceType = (DeviceType)Enum.Parse(typeof(DeviceType), mmreader.Value, true);
                                                break;
                                            case "modelnumbers":
                                                modelnumbers = mmreader.Value;
                                                break;
                                            case "storage":
                                                string data = mmreader.Value;
                                                // For example, "A,,B" splits into A and B because
                                                // empty entries are dropped, and ORing each onto
                                                // DEFAULT gives DEFAULT|A|B.
                                                string[] arrData = data.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string store in arrData)
                                                {
                                                    storageType |= (StoredDataType)Enum.Parse(typeof(StoredDataType), store, true);
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    // Each Device element adds one entry, even if it has no
                                    // attributes.
                                    ModelDeviceMap dMap = new ModelDeviceMap(deviceType, modelnumbers, storageType);
                                    m_ModelDeviceMap.Add(dMap);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Closes the file whether the read loop finished or threw.
                mmreader.Close();
            }
        }

        public static void GetDeviceNameDeviceTypeAndStoredDataType(string deviceModelNumber, out string deviceName, out DeviceType deviceType, out StoredDataType storedType)
        {
            // The out values get defaults first because C# requires them to be assigned before the
            // method can return.
            deviceName = string.Empty;
            deviceType = DeviceType.NA;
            storedType = StoredDataType.DEFAULT;

            if (m_ModelDeviceMap.Count == 0)
            {
                InitModelDeviceMap();
            }
            ModelDeviceMap dmap = null;
            // Find returns the first entry, in file order, whose modelnumbers text contains the
            // given number as a substring. For example, "123" matches an entry whose text is
            // "123,456".
            dmap = m_ModelDeviceMap.Find(delegate(ModelDeviceMap m)
            {
                return m.ModelNumbers.Contains(deviceModelNumber);
            });

            if (dmap == null)
            {
                // Reached when no entry matched, which also happens when the map file had no
                // Device elements.
                throw new ArgumentException("Unknown device type specified");
            }

            deviceType = dmap.MappedDeviceType;
            storedType = dmap.StorageType;
            IBDAFileInformation dcfg = DeviceConfigInfo.GetDeviceConfigInformation();

            // The name comes from the device configuration for the mapped type, not from the XML
            // map.
            deviceName = dcfg.GetDeviceName(deviceType);
        }
    }
}
