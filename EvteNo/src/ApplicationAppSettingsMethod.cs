using System;
using System.Reflection;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The program settings of the compare results viewer: the same parameter sets as the main
    /// program's (window layout, file locations, pane count, annotations, ...), kept in this
    /// program's own settings folder so that its window layout does not replace the main
    /// program's.
    /// </summary>
    public class ApplicationAppSettingsMethod : QualAppSettingsMethod
    {
        /// <summary>
        /// Constructor for ApplicationAppSettingsMethod
        /// </summary>
        public ApplicationAppSettingsMethod()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor of specified application settings
        /// </summary>
        public ApplicationAppSettingsMethod(ApplicationAppSettingsMethod originalMethod)
            : base(originalMethod)
        {
        }

        /// <summary>
        /// Creates a instance of a ApplicationAppSettingsMethod
        /// </summary>
        public override DAMethod CreateSubClassMethod()
        {
            return new ApplicationAppSettingsMethod();
        }

        /// <summary>
        /// The user's settings folder of this program (its name and version).
        /// </summary>
        protected override string GetAppSettingsDirectory()
        {
            AssemblyName name = typeof(ApplicationAppSettingsMethod).Assembly.GetName();
            return CoreUtilities.GetUserSettingsSubDirForAssembly(name.Name, name.Version.ToString());
        }

        public override object Clone()
        {
            return (new ApplicationAppSettingsMethod(this));
        }
    }
}
