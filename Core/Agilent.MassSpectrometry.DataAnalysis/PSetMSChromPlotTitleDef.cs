/*
 * Holds one flag, whether chromatogram plots use an expanded title. It is registered under
 * "UseExpandedTitle" and exposed as ExpandedTitle through PSetParameters.Get and Set.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The title of chromatogram plots.</summary>
    public interface IPSetMSChromPlotTitleDef : IParameterSet
    {
        bool ExpandedTitle { get; set; }
    }

    /// <summary>The title of chromatogram plots.</summary>
    [Serializable]
    public class PSetMSChromPlotTitleDef : ParameterSet, IPSetMSChromPlotTitleDef
    {
        public static readonly string KeyUseExpandedTitle = "UseExpandedTitle";

        public PSetMSChromPlotTitleDef()
        {
            PSetParameters.Put(this, KeyUseExpandedTitle, PSetParameters.Bool(false), "Show expanded title");
        }

        public PSetMSChromPlotTitleDef(PSetMSChromPlotTitleDef source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMSChromPlotTitleDef(this);
        }

        /// <summary>
        /// The property name drops the "Use" of its key, so a search by the key text will not turn
        /// up the property name.
        /// </summary>
        public bool ExpandedTitle
        {
            get { return PSetParameters.Get<bool>(this, KeyUseExpandedTitle); }
            set { PSetParameters.Set<bool>(this, KeyUseExpandedTitle, value); }
        }
    }
}
