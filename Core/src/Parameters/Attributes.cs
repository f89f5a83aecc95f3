using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How a user interface shows a parameter-set member.</summary>
    public enum UIDesignation
    {
        /// <summary>An editable field of the member's type.</summary>
        Default = 0,
        /// <summary>Read-only text.</summary>
        Label = 1,
        /// <summary>A file path with a browse button.</summary>
        FilePath = 2,
        /// <summary>A folder path with a browse button.</summary>
        DirectoryPath = 3,
    }

    /// <summary>
    /// Marks a property of a parameter-set interface as a member a generic editor (a table of
    /// parameter sets) shows: its column position and how it is edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PSetMemberAttribute : Attribute
    {
        private int m_index;
        private UIDesignation m_uiDesignation = UIDesignation.Default;
        private double m_minVal = double.NaN;
        private double m_maxVal = double.NaN;
        private double m_incrementVal = double.NaN;
        private bool m_hidden;
        private Type m_enumType;

        /// <summary>Position of the member among the shown members.</summary>
        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public UIDesignation UIDesignation
        {
            get { return m_uiDesignation; }
            set { m_uiDesignation = value; }
        }

        /// <summary>Lowest value an editor offers (NaN: none).</summary>
        public double MinVal
        {
            get { return m_minVal; }
            set { m_minVal = value; }
        }

        /// <summary>Highest value an editor offers (NaN: none).</summary>
        public double MaxVal
        {
            get { return m_maxVal; }
            set { m_maxVal = value; }
        }

        /// <summary>Step of a spin editor (NaN: default).</summary>
        public double IncrementVal
        {
            get { return m_incrementVal; }
            set { m_incrementVal = value; }
        }

        /// <summary>True when the member is not shown.</summary>
        public bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }

        /// <summary>The enum whose display texts a text member is chosen from.</summary>
        public Type EnumType
        {
            get { return m_enumType; }
            set { m_enumType = value; }
        }
    }

    /// <summary>How a feature of the program's configuration treats the values of a parameter.</summary>
    public enum AppFeatureUsageMode
    {
        /// <summary>The feature sets values the user may not change while it is on.</summary>
        Suggested = 0,
        /// <summary>The feature requires the values.</summary>
        Required = 1,
    }

    /// <summary>
    /// Marks a parameter-set property whose parameter is read only (not applicable) while a
    /// feature of the program's configuration is on (see
    /// <see cref="ParameterSet.InitializeForAppFeatureConfiguration"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public sealed class ReadOnlyByAppFeatureConfigurationAttribute : Attribute
    {
        private readonly string m_featureKey;
        private readonly AppFeatureUsageMode m_usageMode;

        public ReadOnlyByAppFeatureConfigurationAttribute(string featureKey, AppFeatureUsageMode usageMode)
        {
            m_featureKey = featureKey;
            m_usageMode = usageMode;
        }

        public ReadOnlyByAppFeatureConfigurationAttribute(string featureKey)
            : this(featureKey, AppFeatureUsageMode.Suggested)
        {
        }

        /// <summary>Key of the feature in <see cref="AppFeatureConfig"/>.</summary>
        public string FeatureKey
        {
            get { return m_featureKey; }
        }

        public AppFeatureUsageMode UsageMode
        {
            get { return m_usageMode; }
        }
    }

    /// <summary>
    /// The original and the edited copy of a parameter set that a settings dialog works on (a
    /// value: callers fill the elements of new arrays and copies in place).
    /// </summary>
    public struct PSetReferences
    {
        /// <summary>The set as it was before editing.</summary>
        public IParameterSet OriginalPSet;

        /// <summary>
        /// The set being edited. Both are fields, so a local declared without a value can be
        /// filled member by member.
        /// </summary>
        public IParameterSet CurrentPSet;

        public PSetReferences(IParameterSet originalPSet, IParameterSet currentPSet)
        {
            OriginalPSet = originalPSet;
            CurrentPSet = currentPSet;
        }
    }
}
