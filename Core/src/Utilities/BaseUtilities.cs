using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Helpers every part uses: resource texts and objects, display texts of enum members,
    /// number formats, application settings, names from paths and scan-type tests.
    /// </summary>
    public static class BaseUtilities
    {
        /// <summary>Model numbers of the high-resolution instruments (as the device table names them).</summary>
        public const string HIGH_RESOLUTION_QTOF_MODELNUMBER1 = "HRQTOF1";
        public const string HIGH_RESOLUTION_QTOF_MODELNUMBER2 = "HRQTOF2";
        public const string HIGH_RESOLUTION_CHRONOS_MODELNUMBER = "HRCHRONOS";

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, ResourceManager> s_managers = new Dictionary<string, ResourceManager>();
        private static readonly Dictionary<Assembly, string[]> s_baseNames = new Dictionary<Assembly, string[]>();

        #region Resources
        /// <summary>
        /// The localized text of a resource key: looked up in the calling assembly's resources,
        /// then the entry assembly's, then every other loaded assembly's. Empty when no
        /// resources hold the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetResourceString(string key)
        {
            return FindResourceString(Assembly.GetCallingAssembly(), key, true);
        }

        /// <summary>
        /// The text of a resource key (in the user's language when <paramref name="localized"/>,
        /// else the neutral one), looked up as <see cref="GetResourceString(string)"/> does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetResourceString(string key, bool localized)
        {
            return FindResourceString(Assembly.GetCallingAssembly(), key, localized);
        }

        private static string FindResourceString(Assembly first, string key, bool localized)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            foreach (Assembly assembly in SearchOrder(first))
            {
                ResourceManager rm = null;
                string text = GetResourceStringForAssembly(assembly, key, localized, ref rm);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
            return string.Empty;
        }

        private static IEnumerable<Assembly> SearchOrder(Assembly first)
        {
            List<Assembly> order = new List<Assembly>();
            if (first != null)
            {
                order.Add(first);
            }
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && !order.Contains(entry))
            {
                order.Add(entry);
            }
            Assembly core = typeof(BaseUtilities).Assembly;
            if (!order.Contains(core))
            {
                order.Add(core);
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!order.Contains(assembly) && !assembly.IsDynamic && !IsFrameworkAssembly(assembly))
                {
                    order.Add(assembly);
                }
            }
            return order;
        }

        private static bool IsFrameworkAssembly(Assembly assembly)
        {
            string name = assembly.GetName().Name;
            return name == "mscorlib" || name.StartsWith("System", StringComparison.Ordinal) ||
                   name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("Mono.", StringComparison.Ordinal) ||
                   name.StartsWith("xunit", StringComparison.Ordinal);
        }

        /// <summary>The base names of the string/object resources an assembly embeds.</summary>
        private static string[] GetResourceBaseNames(Assembly assembly)
        {
            lock (s_lock)
            {
                string[] names;
                if (s_baseNames.TryGetValue(assembly, out names))
                {
                    return names;
                }
                List<string> list = new List<string>();
                try
                {
                    foreach (string resource in assembly.GetManifestResourceNames())
                    {
                        if (resource.EndsWith(".resources", StringComparison.Ordinal))
                        {
                            list.Add(resource.Substring(0, resource.Length - ".resources".Length));
                        }
                    }
                }
                catch (NotSupportedException)
                {
                }
                names = list.ToArray();
                s_baseNames[assembly] = names;
                return names;
            }
        }

        /// <summary>The resource manager of the resources with a base name in an assembly (cached).</summary>
        internal static ResourceManager GetResourceManager(string baseName, Assembly assembly)
        {
            string key = assembly.FullName + "|" + baseName;
            lock (s_lock)
            {
                ResourceManager rm;
                if (!s_managers.TryGetValue(key, out rm))
                {
                    rm = new ResourceManager(baseName, assembly);
                    s_managers[key] = rm;
                }
                return rm;
            }
        }

        private static CultureInfo Culture(bool localized)
        {
            return localized ? CultureInfo.CurrentUICulture : CultureInfo.InvariantCulture;
        }

        /// <summary>The text of a key in any of the assembly's resources; empty when none holds it.</summary>
        public static string GetResourceStringForAssembly(Assembly assembly, string key, bool localized)
        {
            ResourceManager rm = null;
            return GetResourceStringForAssembly(assembly, key, localized, ref rm);
        }

        /// <summary>
        /// The text of a key in any of the assembly's resources; empty when none holds it.
        /// <paramref name="rm"/> receives the resource manager that held it.
        /// </summary>
        public static string GetResourceStringForAssembly(Assembly assembly, string key, bool localized, ref ResourceManager rm)
        {
            if (assembly == null || string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            foreach (string baseName in GetResourceBaseNames(assembly))
            {
                ResourceManager manager = GetResourceManager(baseName, assembly);
                string text = GetResourceStringForResourceManager(key, localized, manager);
                if (!string.IsNullOrEmpty(text))
                {
                    rm = manager;
                    return text;
                }
            }
            return string.Empty;
        }

        /// <summary>The text of a key in a resource manager; empty when it does not hold it (or holds an object).</summary>
        public static string GetResourceStringForResourceManager(string key, bool localized, ResourceManager resourceManager)
        {
            if (resourceManager == null || string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            try
            {
                return resourceManager.GetString(key, Culture(localized)) ?? string.Empty;
            }
            catch (InvalidOperationException)
            {
                // The key names an object, not a text.
                return string.Empty;
            }
            catch (MissingManifestResourceException)
            {
                return string.Empty;
            }
        }

        /// <summary>The object (an image, an icon, ...) of a name in any of the assembly's resources; null when none holds it.</summary>
        public static object GetResourceObjectForAssembly(Assembly assembly, string name, bool localized)
        {
            ResourceManager rm = null;
            return GetResourceObjectForAssembly(assembly, name, localized, ref rm);
        }

        /// <summary>
        /// The object of a name in any of the assembly's resources; null when none holds it.
        /// <paramref name="rm"/> receives the resource manager that held it.
        /// </summary>
        public static object GetResourceObjectForAssembly(Assembly assembly, string name, bool localized, ref ResourceManager rm)
        {
            if (assembly == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (string baseName in GetResourceBaseNames(assembly))
            {
                ResourceManager manager = GetResourceManager(baseName, assembly);
                object value = GetResourceObjectForResourceManager(name, localized, manager);
                if (value != null)
                {
                    rm = manager;
                    return value;
                }
            }
            return null;
        }

        /// <summary>The object of a name in a resource manager; null when it does not hold it.</summary>
        public static object GetResourceObjectForResourceManager(string name, bool localized, ResourceManager resourceManager)
        {
            if (resourceManager == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            try
            {
                return resourceManager.GetObject(name, Culture(localized));
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
        #endregion

        #region Enum texts
        /// <summary>The localized display text of an enum member.</summary>
        public static string GetEnumString(object enumValue)
        {
            return GetEnumString(enumValue, true);
        }

        /// <summary>
        /// The display text of an enum member: the resource text its
        /// <see cref="DisplayTextResourceAttribute"/> names, looked up first in the resources the
        /// enum's <see cref="DisplayTextResourceAssemblyAttribute"/> names, then in every
        /// assembly's. A member without text shows its name; a combination of flags shows its
        /// members' texts separated by commas.
        /// </summary>
        public static string GetEnumString(object enumValue, bool localized)
        {
            if (enumValue == null)
            {
                return string.Empty;
            }
            Type type = enumValue.GetType();
            if (!type.IsEnum)
            {
                return enumValue.ToString();
            }
            string name = Enum.GetName(type, enumValue);
            if (name != null)
            {
                return MemberText(type, enumValue, name, localized);
            }
            if (type.IsDefined(typeof(FlagsAttribute), false))
            {
                ulong value = Convert.ToUInt64(enumValue, CultureInfo.InvariantCulture);
                StringBuilder sb = new StringBuilder();
                foreach (object member in Enum.GetValues(type))
                {
                    ulong bits = Convert.ToUInt64(member, CultureInfo.InvariantCulture);
                    if (bits != 0 && (bits & (bits - 1)) == 0 && (value & bits) == bits)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(MemberText(type, member, Enum.GetName(type, member), localized));
                    }
                }
                if (sb.Length > 0)
                {
                    return sb.ToString();
                }
            }
            return enumValue.ToString();
        }

        private static string MemberText(Type type, object value, string name, bool localized)
        {
            string key = null;
            FieldInfo field = FindField(type, value, name);
            if (field != null)
            {
                DisplayTextResourceAttribute attribute = (DisplayTextResourceAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayTextResourceAttribute));
                if (attribute != null)
                {
                    key = attribute.ResourceKey;
                }
            }
            if (key == null)
            {
                return name;
            }
            DisplayTextResourceAssemblyAttribute resources = (DisplayTextResourceAssemblyAttribute)Attribute.GetCustomAttribute(type, typeof(DisplayTextResourceAssemblyAttribute));
            if (resources != null && !string.IsNullOrEmpty(resources.ResourceBaseName))
            {
                string text = GetResourceStringForResourceManager(key, localized, GetResourceManager(resources.ResourceBaseName, type.Assembly));
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
            string found = FindResourceString(type.Assembly, key, localized);
            return string.IsNullOrEmpty(found) ? name : found;
        }

        /// <summary>The field of a member; among members of the same value, the one carrying a display text.</summary>
        private static FieldInfo FindField(Type type, object value, string name)
        {
            FieldInfo named = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (named != null && named.IsDefined(typeof(DisplayTextResourceAttribute), false))
            {
                return named;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsDefined(typeof(DisplayTextResourceAttribute), false) && Equals(field.GetValue(null), value))
                {
                    return field;
                }
            }
            return named;
        }

        /// <summary>The display text of an enum member as used for a kind of value.</summary>
        public static string GetEnumString(object enumValue, DataValueType dataValueType)
        {
            return GetEnumString(enumValue, dataValueType, StringType.Default, StringCasing.AsIs, true);
        }

        public static string GetEnumString(object enumValue, DataValueType dataValueType, StringType stringType, StringCasing casing)
        {
            return GetEnumString(enumValue, dataValueType, stringType, casing, true);
        }

        public static string GetEnumString(object enumValue, StringType stringType, StringCasing casing, bool localized)
        {
            return GetEnumString(enumValue, DataValueType.None, stringType, casing, localized);
        }

        /// <summary>
        /// A text of an enum member in a casing: its abbreviation (the text under the member's key
        /// with "_Abbrev" appended; a unit's symbol), its description ("_Desc"), its program name
        /// (the member name, not translated) or its display text.
        /// </summary>
        public static string GetEnumString(object enumValue, DataValueType dataValueType, StringType stringType, StringCasing casing, bool localized)
        {
            if (enumValue == null)
            {
                return string.Empty;
            }
            string text;
            switch (stringType)
            {
                case StringType.DatabaseString:
                    text = enumValue.ToString();
                    break;
                case StringType.Abbreviated:
                    text = VariantText(enumValue, "_Abbrev", localized);
                    if (text == null && enumValue is DataUnit)
                    {
                        text = GetUnitAbbreviation((DataUnit)enumValue);
                    }
                    if (text == null)
                    {
                        text = GetEnumString(enumValue, localized);
                    }
                    break;
                case StringType.Description:
                    text = VariantText(enumValue, "_Desc", localized) ?? GetEnumString(enumValue, localized);
                    break;
                case StringType.LongAndAbbreviatedName:
                    string longText = GetEnumString(enumValue, localized);
                    string abbreviation = GetEnumString(enumValue, dataValueType, StringType.Abbreviated, StringCasing.AsIs, localized);
                    text = abbreviation == longText ? longText : longText + " (" + abbreviation + ")";
                    break;
                default:
                    text = GetEnumString(enumValue, localized);
                    break;
            }
            return ApplyCasing(text, casing);
        }

        private static string VariantText(object enumValue, string suffix, bool localized)
        {
            Type type = enumValue.GetType();
            string name = type.IsEnum ? Enum.GetName(type, enumValue) : null;
            if (name == null)
            {
                return null;
            }
            FieldInfo field = FindField(type, enumValue, name);
            DisplayTextResourceAttribute attribute = field == null ? null :
                (DisplayTextResourceAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayTextResourceAttribute));
            string key = (attribute != null ? attribute.ResourceKey : type.Name + "_" + name) + suffix;
            string text = FindResourceString(type.Assembly, key, localized);
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>The symbol of a unit ("min", "m/z", "ppm", ...).</summary>
        public static string GetUnitAbbreviation(DataUnit unit)
        {
            switch (unit)
            {
                case DataUnit.Minutes: return "min";
                case DataUnit.Seconds: return "sec";
                case DataUnit.Microsecond: return "\u00B5s";
                case DataUnit.ScanNumber: return "scan";
                case DataUnit.Mz: return "m/z";
                case DataUnit.Daltons: return "Da";
                case DataUnit.mDa: return "mDa";
                case DataUnit.PartsPerMillion: return "ppm";
                case DataUnit.Percent: return "%";
                case DataUnit.Counts: return "counts";
                case DataUnit.CountsPerSecond: return "cps";
                case DataUnit.Volts: return "V";
                case DataUnit.Millivolt: return "mV";
                case DataUnit.AbsoluteEnergy: return "eV";
                default: return string.Empty;
            }
        }

        /// <summary>A text in a letter case.</summary>
        public static string ApplyCasing(string text, StringCasing casing)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? string.Empty;
            }
            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
            switch (casing)
            {
                case StringCasing.Lower:
                    return textInfo.ToLower(text);
                case StringCasing.Upper:
                    return textInfo.ToUpper(text);
                case StringCasing.Title:
                    return textInfo.ToTitleCase(text);
                case StringCasing.Sentence:
                    return textInfo.ToUpper(text[0]) + text.Substring(1);
                case StringCasing.CamelCase:
                    return textInfo.ToTitleCase(text).Replace(" ", string.Empty);
                case StringCasing.LowerCamelCase:
                    string camel = textInfo.ToTitleCase(text).Replace(" ", string.Empty);
                    return textInfo.ToLower(camel[0]) + camel.Substring(1);
                default:
                    return text;
            }
        }
        #endregion

        #region Numbers
        /// <summary>The .NET format string of a display precision ("F3", "G4", ...).</summary>
        public static string GetFormatString(DisplayPrecisionType precisionType, int digits)
        {
            switch (precisionType)
            {
                case DisplayPrecisionType.DecimalPlaces:
                    return "F" + Math.Max(0, digits).ToString(CultureInfo.InvariantCulture);
                case DisplayPrecisionType.SignificantDigits:
                    return "G" + Math.Max(1, digits).ToString(CultureInfo.InvariantCulture);
                default:
                    return "G";
            }
        }

        /// <summary>A number formatted with a display precision.</summary>
        public static string FormatDouble(double value, DisplayPrecisionType precisionType, int digits)
        {
            if (precisionType == DisplayPrecisionType.SignificantDigits && !double.IsNaN(value) && !double.IsInfinity(value) && value != 0.0)
            {
                // Significant digits shown without switching to exponent notation.
                int significant = Math.Max(1, digits);
                int magnitude = (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
                int decimals = Math.Max(0, significant - magnitude);
                double rounded = Math.Round(value, Math.Min(15, decimals), MidpointRounding.AwayFromZero);
                if (magnitude > significant)
                {
                    double scale = Math.Pow(10, magnitude - significant);
                    rounded = Math.Round(value / scale, MidpointRounding.AwayFromZero) * scale;
                }
                return rounded.ToString("F" + decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
            }
            return value.ToString(GetFormatString(precisionType, digits), CultureInfo.CurrentCulture);
        }

        /// <summary>A whole number formatted with a display precision.</summary>
        public static string FormatLong(long value, DisplayPrecisionType precisionType, int digits)
        {
            if (precisionType == DisplayPrecisionType.SignificantDigits)
            {
                return FormatDouble(value, precisionType, digits);
            }
            return value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>As above, for a count of digits kept as a long.</summary>
        public static string FormatDouble(double value, DisplayPrecisionType precisionType, long digits)
        {
            return FormatDouble(value, precisionType, (int)digits);
        }

        /// <summary>As above, for a count of digits kept as a long.</summary>
        public static string FormatLong(long value, DisplayPrecisionType precisionType, long digits)
        {
            return FormatLong(value, precisionType, (int)digits);
        }

        /// <summary>
        /// Keeps the peaks (x, y pairs) at or above an absolute height and at or above a percent of
        /// the highest peak, and, when limited, only the highest <paramref name="dimensionMaximum"/>
        /// of them; the kept peaks stay in x order.
        /// </summary>
        public static void FilterPeaks(ref double[] xArray, ref double[] yArray, double heightThreshold, double percentThreshold, bool dimensionLimited, int dimensionMaximum)
        {
            if (xArray == null || yArray == null)
            {
                return;
            }
            int count = Math.Min(xArray.Length, yArray.Length);
            double max = 0.0;
            for (int i = 0; i < count; i++)
            {
                max = Math.Max(max, yArray[i]);
            }
            double threshold = Math.Max(heightThreshold, max * percentThreshold / 100.0);
            List<int> kept = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if (yArray[i] >= threshold)
                {
                    kept.Add(i);
                }
            }
            if (dimensionLimited && dimensionMaximum >= 0 && kept.Count > dimensionMaximum)
            {
                double[] y = yArray;
                kept.Sort(delegate(int a, int b) { int c = y[b].CompareTo(y[a]); return c != 0 ? c : a.CompareTo(b); });
                kept.RemoveRange(dimensionMaximum, kept.Count - dimensionMaximum);
                kept.Sort();
            }
            double[] newX = new double[kept.Count];
            double[] newY = new double[kept.Count];
            for (int i = 0; i < kept.Count; i++)
            {
                newX[i] = xArray[kept[i]];
                newY[i] = yArray[kept[i]];
            }
            xArray = newX;
            yArray = newY;
        }

        /// <summary>FilterPeaks of a spectrum whose heights are floats.</summary>
        public static void FilterPeaks(ref double[] xArray, ref float[] yArray, double heightThreshold, double percentThreshold, bool dimensionLimited, int dimensionMaximum)
        {
            if (yArray == null)
            {
                return;
            }
            double[] y = Array.ConvertAll(yArray, v => (double)v);
            FilterPeaks(ref xArray, ref y, heightThreshold, percentThreshold, dimensionLimited, dimensionMaximum);
            yArray = Array.ConvertAll(y, v => (float)v);
        }
        #endregion

        #region Settings and paths
        /// <summary>An application setting (appSettings of the program's configuration file), or the default when absent or not convertible.</summary>
        public static T GetAppConfigSetting<T>(string key, T defaultValue)
        {
            try
            {
                string text = ConfigurationManager.AppSettings[key];
                if (text == null)
                {
                    return defaultValue;
                }
                Type type = typeof(T);
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(type, text, true);
                }
                return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                if (ex is FormatException || ex is InvalidCastException || ex is ArgumentException ||
                    ex is OverflowException || ex is ConfigurationErrorsException)
                {
                    return defaultValue;
                }
                throw;
            }
        }

        /// <summary>The method's name ("x.m") from its folder path.</summary>
        public static string GetMethodNameFromPath(string methodDirPath)
        {
            return LastPathPart(methodDirPath);
        }

        /// <summary>The analysis's name ("x.d") from its folder path.</summary>
        public static string GetAnalysisNameFromPath(string analysisPath)
        {
            return LastPathPart(analysisPath);
        }

        private static string LastPathPart(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            string trimmed = path.TrimEnd('\\', '/');
            int index = Math.Max(trimmed.LastIndexOf('\\'), trimmed.LastIndexOf('/'));
            return index < 0 ? trimmed : trimmed.Substring(index + 1);
        }
        #endregion

        #region Scan and device types
        /// <summary>True when the scan types include an MS1 type.</summary>
        public static bool IsScanTypeMS(MSScanType scanType)
        {
            return (scanType & MSScanType.AllMS) != 0;
        }

        /// <summary>True when the scan types include an MS/MS type.</summary>
        public static bool IsScanTypeMSMS(MSScanType scanType)
        {
            return (scanType & MSScanType.AllMSN) != 0;
        }

        /// <summary>True when the scan types include both MS1 and MS/MS types.</summary>
        public static bool IsScanTypeMixedMSMS_MS(MSScanType scanType)
        {
            return IsScanTypeMS(scanType) && IsScanTypeMSMS(scanType);
        }

        /// <summary>The MS level of scan types: MS, MS/MS, or all when they mix.</summary>
        public static MSLevel MapScanTypeToMSLevel(MSScanType scanType)
        {
            if (IsScanTypeMixedMSMS_MS(scanType))
            {
                return MSLevel.All;
            }
            if (IsScanTypeMSMS(scanType))
            {
                return MSLevel.MSMS;
            }
            if (IsScanTypeMS(scanType))
            {
                return MSLevel.MS;
            }
            return MSLevel.All;
        }

        /// <summary>True for chromatograms made from mass spectra (not from UV, analog or log signals).</summary>
        public static bool IsMSChromType(this ChromType chromType)
        {
            switch (chromType)
            {
                case ChromType.None:
                case ChromType.UV:
                case ChromType.TWC:
                case ChromType.Signal:
                case ChromType.DAD_UV_VIS_2D:
                case ChromType.UVTimeBound:
                case ChromType.UVSum:
                case ChromType.UVpeakSum:
                case ChromType.ProfileSignal:
                case ChromType.StatusLog:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>Whether a device is a mass spectrometer and whether it records a chromatographic (non-MS) signal.</summary>
        public static void GetDeviceTypeFlags(DeviceType deviceType, out bool isMsDevice, out bool isChromDevice)
        {
            switch (deviceType)
            {
                case DeviceType.Mass:
                case DeviceType.Quadrupole:
                case DeviceType.TimeOfFlight:
                case DeviceType.QuadrupoleTimeOfFlight:
                case DeviceType.TandemQuadrupole:
                case DeviceType.IonTrap:
                case DeviceType.ICR:
                case DeviceType.MAGNETIC_SECTOR:
                case DeviceType.Dq:
                    isMsDevice = true;
                    isChromDevice = false;
                    break;
                case DeviceType.Unknown:
                case DeviceType.Other:
                    isMsDevice = false;
                    isChromDevice = false;
                    break;
                default:
                    isMsDevice = false;
                    isChromDevice = true;
                    break;
            }
        }
        #endregion
    }
}
