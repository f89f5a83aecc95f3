using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The labels a compound list shows.</summary>
    public interface IPSetLabelConfiguration : IParameterSet
    {
        bool UseAllAvailableLabels { get; set; }

        bool IncludeItemID { get; set; }

        ICoreList<string> SelectedLabels { get; set; }
    }

    /// <summary>The labels a compound list shows.</summary>
    [Serializable]
    public class PSetLabelConfiguration : ParameterSet, IPSetLabelConfiguration
    {
        public static readonly string KeyUseAllAvailableLabels = "UseAllAvailableLabels";
        public static readonly string KeyIncludeItemID = "IncludeItemID";
        public static readonly string KeySelectedLabels = "SelectedLabels";

        public PSetLabelConfiguration()
        {
            PSetParameters.Put(this, KeyUseAllAvailableLabels, PSetParameters.Bool(true), "Use all available labels");
            PSetParameters.Put(this, KeyIncludeItemID, PSetParameters.Bool(true), "Include compound number");
            PSetParameters.Put(this, KeySelectedLabels, new StringCollectionParameter(new CoreList<string>(), new CoreList<string>()), "Selected labels");
        }

        public PSetLabelConfiguration(PSetLabelConfiguration source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetLabelConfiguration(this);
        }

        public bool UseAllAvailableLabels
        {
            get { return PSetParameters.Get<bool>(this, KeyUseAllAvailableLabels); }
            set { PSetParameters.Set<bool>(this, KeyUseAllAvailableLabels, value); }
        }

        public bool IncludeItemID
        {
            get { return PSetParameters.Get<bool>(this, KeyIncludeItemID); }
            set { PSetParameters.Set<bool>(this, KeyIncludeItemID, value); }
        }

        public ICoreList<string> SelectedLabels
        {
            get { return PSetParameters.Get<ICoreList<string>>(this, KeySelectedLabels); }
            set { PSetParameters.Set<ICoreList<string>>(this, KeySelectedLabels, value); }
        }
    }
}
