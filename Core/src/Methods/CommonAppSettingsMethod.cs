using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The program settings every program shares: plot line definitions, units and numeric
    /// precision. They are kept in CommonAppSettings.xml in the user's settings folder of the
    /// program.
    /// </summary>
    public abstract class CommonAppSettingsMethod : DAMethod
    {
        public static readonly string ParamKeyLineDefinitions = "LineDefinitions";
        public static readonly string ParamKeyXUnits = "XUnits";
        public static readonly string ParamKeyNumericPrecision = "NumericPrecision";

        private const string CommonGroup = "CommonAppSettings";
        private const string CommonGroupFile = "CommonAppSettings.xml";

        protected CommonAppSettingsMethod()
        {
            Dictionary<string, Type> subGroup = new Dictionary<string, Type>();
            subGroup.Add(ParamKeyLineDefinitions, typeof(PSetLineDefinitions));
            subGroup.Add(ParamKeyXUnits, typeof(PSetUnits));
            subGroup.Add(ParamKeyNumericPrecision, typeof(PSetPrecision));
            AddMethodSubGroup(CommonGroup, subGroup);
        }

        protected CommonAppSettingsMethod(CommonAppSettingsMethod source)
            : base(source)
        {
        }

        /// <summary>The user's settings folder of the program (ends with a separator).</summary>
        private static string CommonSettingsDirectory()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(CommonAppSettingsMethod).Assembly;
            AssemblyName name = entry.GetName();
            return CoreUtilities.GetUserSettingsSubDirForAssembly(name.Name, name.Version.ToString());
        }

        /// <summary>Reads the common settings (those not saved yet keep their defaults).</summary>
        public override void ReadSubClassMethod(string methodDirPath)
        {
            string file = CommonSettingsDirectory() + CommonGroupFile;
            if (File.Exists(file))
            {
                ReadFromXmlFile(file, true, CommonGroup);
            }
        }

        /// <summary>Writes the common settings.</summary>
        public override void WriteSubClassMethod(string methodDirPath)
        {
            WriteToXmlFile(CommonSettingsDirectory() + CommonGroupFile, true, CommonGroup);
        }
    }
}
