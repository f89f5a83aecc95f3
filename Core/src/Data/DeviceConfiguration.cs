/*
 * Loads a data file's devices and their settings into a typed DataSet, and supplies a fixed
 * default device configuration. DeviceConfigInformation builds two typed tables linked by a
 * relation on DeviceID. ReadDeviceConfig refills them from DataFolder.ReadDevices, and each
 * DeviceRow finds its parameters through that relation. The typed tables override row and instance
 * creation, so every row they create is a DeviceRow or ParameterRow and a cloned table keeps its
 * typed class. DeviceConfigInfo returns an IBDAFileInformation that reports no data present and
 * lists a fixed set of detectors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The device configuration of a data file as tables: Device (DeviceID, DisplayName) and
    /// Parameter (DeviceID, ResourceID, DisplayName, ResourceName, Value, Units), each device's
    /// parameters reached through <see cref="DeviceRow.GetParameterRows"/>.
    /// </summary>
    [Serializable]
    public class DeviceConfigInformation : DataSet
    {
        /// <summary>
        /// DeviceRow.GetParameterRows looks the relation up by this name, so the name given when
        /// the relation is created must match.
        /// </summary>
        private const string RelationName = "Device_Parameter";

        public DeviceConfigInformation()
        {
            DataSetName = "DeviceConfigInformation";
            DeviceDataTable devices = new DeviceDataTable();
            ParameterDataTable parameters = new ParameterDataTable();
            Tables.Add(devices);
            Tables.Add(parameters);
            // The final false creates the relation without constraints. No unique or foreign-key
            // constraint is added, so a parameter row is not rejected when its DeviceID has no
            // device row.
            Relations.Add(RelationName, devices.Columns["DeviceID"], parameters.Columns["DeviceID"], false);
        }

        /// <summary>
        /// Deserialization constructor: restoring the content is left to the DataSet base
        /// constructor, and no tables or relation are built here.
        /// </summary>
        protected DeviceConfigInformation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public DeviceDataTable Device
        {
            get { return (DeviceDataTable)Tables["Device"]; }
        }

        public ParameterDataTable Parameter
        {
            get { return (ParameterDataTable)Tables["Parameter"]; }
        }

        /// <summary>Reads the device configuration of a data file (empty when it has none).</summary>
        public void ReadDeviceConfig(string dataFile)
        {
            // Both tables are emptied first, so a second call replaces the previous configuration
            // instead of adding to it.
            Parameter.Clear();
            Device.Clear();
            foreach (DeviceConfig device in DataFolder.ReadDevices(dataFile))
            {
                // DeviceID is the primary key, so adding a repeated ID would throw. The first
                // device with a given ID is kept, and later ones are skipped together with their
                // settings.
                if (Device.Rows.Find(device.Id) != null)
                {
                    continue;
                }
                Device.AddDeviceRow(device.Id, device.Name);
                // Each device's settings are numbered from 1: device "DAD1" with three settings
                // gets resource IDs "DAD1.1", "DAD1.2" and "DAD1.3". The setting name fills both
                // DisplayName and ResourceName.
                int n = 0;
                foreach (DeviceSetting setting in device.Settings)
                {
                    n++;
                    Parameter.AddParameterRow(device.Id, device.Id + "." + n, setting.Name, setting.Name, setting.Value, setting.Unit);
                }
            }
            // Marks all loaded rows as Unchanged, so HasChanges and GetChanges report nothing
            // until a caller edits the data.
            AcceptChanges();
        }

        /// <summary>The devices.</summary>
        [Serializable]
        public class DeviceDataTable : DataTable
        {
            public DeviceDataTable()
                : base("Device")
            {
                DataColumn id = Columns.Add("DeviceID", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                // The primary key makes Rows.Find work and rejects null or duplicate device IDs.
                PrimaryKey = new DataColumn[] { id };
            }

            protected DeviceDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }

            public DeviceRow AddDeviceRow(string deviceId, string displayName)
            {
                // NewRow returns a DeviceRow because of the overrides below, which is what makes
                // this cast valid.
                DeviceRow row = (DeviceRow)NewRow();
                row.DeviceID = deviceId;
                row.DisplayName = displayName;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// This override and NewRowFromBuilder make the table create a DeviceRow for every new
            /// row.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DeviceRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DeviceRow(builder);
            }

            /// <summary>
            /// Called when the table is cloned, so the clone is again a DeviceDataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new DeviceDataTable();
            }
        }

        /// <summary>One device.</summary>
        public class DeviceRow : DataRow
        {
            internal DeviceRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string DeviceID
            {
                // The primary key column cannot hold DBNull for a row in the table, so this getter
                // casts directly, unlike the other getters.
                get { return (string)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public string DisplayName
            {
                // DBNull reads as an empty string.
                get { return this["DisplayName"] as string ?? string.Empty; }
                set { this["DisplayName"] = value; }
            }

            /// <summary>The device's parameters.</summary>
            public ParameterRow[] GetParameterRows()
            {
                // Follows the relation by name to the Parameter rows with the same DeviceID. A
                // device with no settings gives an empty array.
                DataRow[] rows = GetChildRows(RelationName);
                ParameterRow[] result = new ParameterRow[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                {
                    // The cast holds because ParameterDataTable creates only ParameterRow objects.
                    result[i] = (ParameterRow)rows[i];
                }
                return result;
            }
        }

        /// <summary>The devices' parameters.</summary>
        [Serializable]
        public class ParameterDataTable : DataTable
        {
            public ParameterDataTable()
                : base("Parameter")
            {
                // No key is set: several parameter rows share one DeviceID, and the relation
                // groups them under their device.
                Columns.Add("DeviceID", typeof(string));
                Columns.Add("ResourceID", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                Columns.Add("ResourceName", typeof(string));
                Columns.Add("Value", typeof(string));
                Columns.Add("Units", typeof(string));
            }

            protected ParameterDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }

            public ParameterRow AddParameterRow(string deviceId, string resourceId, string displayName, string resourceName, string value, string units)
            {
                ParameterRow row = (ParameterRow)NewRow();
                row["DeviceID"] = deviceId;
                row["ResourceID"] = resourceId;
                row["DisplayName"] = displayName;
                row["ResourceName"] = resourceName;
                row["Value"] = value;
                row["Units"] = units;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(ParameterRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ParameterRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                return new ParameterDataTable();
            }
        }

        /// <summary>One parameter of a device.</summary>
        public class ParameterRow : DataRow
        {
            internal ParameterRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string DeviceID
            {
                // Each getter turns DBNull into an empty string, so callers never need a null
                // check.
                get { return this["DeviceID"] as string ?? string.Empty; }
            }

            public string ResourceID
            {
                get { return this["ResourceID"] as string ?? string.Empty; }
            }

            public string DisplayName
            {
                get { return this["DisplayName"] as string ?? string.Empty; }
            }

            public string ResourceName
            {
                get { return this["ResourceName"] as string ?? string.Empty; }
            }

            public string Value
            {
                get { return this["Value"] as string ?? string.Empty; }
            }

            public string Units
            {
                get { return this["Units"] as string ?? string.Empty; }
            }
        }
    }

    /// <summary>
    /// The device configuration the program assumes for data that was not measured (e.g. a
    /// signal to be extracted from files that may hold it): one device of each kind the
    /// program reads — MS, DAD, MWD, VWD, FLD, ADC — each device number 1.
    /// </summary>
    public static class DeviceConfigInfo
    {
        /// <summary>
        /// Returns a new instance on every call. The instance holds no per-instance state, so
        /// callers may keep it or discard it.
        /// </summary>
        public static IBDAFileInformation GetDeviceConfigInformation()
        {
            return new DefaultDeviceInformation();
        }

        [Serializable]
        private class DefaultDeviceInformation : IBDAFileInformation
        {
            /// <summary>
            /// The detector types that GetDeviceTable lists, each with device number 1.
            /// </summary>
            private static readonly DeviceType[] s_devices =
            {
                DeviceType.DiodeArrayDetector, DeviceType.MultiWavelengthDetector, DeviceType.VariableWavelengthDetector,
                DeviceType.FluorescenceDetector, DeviceType.ADC,
            };

            public string DataFileName
            {
                get { return string.Empty; }
            }

            public IBDAMSScanFileInformation MSScanFileInformation
            {
                get { return null; }
            }

            public SeparationTechnique SeparationTechnique
            {
                get { return SeparationTechnique.LC; }
            }

            /// <summary>
            /// All presence checks answer false, so callers find no stored data in this
            /// configuration.
            /// </summary>
            public bool IsMSDataPresent()
            {
                return false;
            }

            public bool IsNonMSDataPresent()
            {
                return false;
            }

            public bool IsUVSpectralDataPresent()
            {
                return false;
            }

            /// <summary>
            /// The ref description is left exactly as passed.
            /// </summary>
            public bool IsUVSignalPresent(DeviceType deviceType, string signalName, ref string description)
            {
                return false;
            }

            public string GetDeviceName(DeviceType deviceType)
            {
                // Uses the same labels as GetDeviceTable, so device names agree between the two.
                return DataFolder.DeviceLabel(deviceType);
            }

            public DataTable GetDeviceTable(StoredDataType storedDataType)
            {
                DataTable table = new DataTable("Devices");
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("OrdinalNumber", typeof(int));
                table.Columns.Add("Type", typeof(DeviceType));
                table.Columns.Add("ModelNumber", typeof(string));
                table.Columns.Add("StoredDataType", typeof(StoredDataType));
                foreach (DeviceType device in s_devices)
                {
                    // The storedDataType argument is not used. Each row shows the device label as
                    // both name and model, ordinal number 1, and Chromatogram as the stored data
                    // type.
                    table.Rows.Add(DataFolder.DeviceLabel(device), 1, device, DataFolder.DeviceLabel(device), StoredDataType.Chromatogram);
                }
                return table;
            }

            public DataTable GetSignalTable(string deviceName, StoredDataType storedDataType)
            {
                // Returns only the column layout, so no signals are listed for any device or
                // stored data type.
                DataTable table = new DataTable("Signals");
                table.Columns.Add("SignalName", typeof(string));
                table.Columns.Add("SignalDescription", typeof(string));
                table.Columns.Add("Unit", typeof(string));
                table.Columns.Add("DeviceName", typeof(string));
                return table;
            }
        }
    }
}
