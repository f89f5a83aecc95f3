using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Names the resource key of the text shown for an enum member (see
    /// <see cref="BaseUtilities.GetEnumString(object, bool)"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DisplayTextResourceAttribute : Attribute
    {
        private readonly string m_resourceKey;

        public DisplayTextResourceAttribute(string resourceKey)
        {
            m_resourceKey = resourceKey;
        }

        /// <summary>Key of the text in the resources.</summary>
        public string ResourceKey
        {
            get { return m_resourceKey; }
        }
    }

    /// <summary>
    /// Names the resources (their manifest base name, e.g.
    /// "Agilent.MassSpectrometry.DataAnalysis.Properties.Resources") in the enum's assembly that
    /// hold the texts of the enum's members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DisplayTextResourceAssemblyAttribute : Attribute
    {
        private readonly string m_resourceBaseName;

        public DisplayTextResourceAssemblyAttribute(string resourceBaseName)
        {
            m_resourceBaseName = resourceBaseName;
        }

        public string ResourceBaseName
        {
            get { return m_resourceBaseName; }
        }
    }

    /// <summary>Paper size of printed reports.</summary>
    public enum ReportPageSize
    {
        Letter = 0,
        A4 = 1,
    }
}
