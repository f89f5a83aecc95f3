/*
 * Holds one flag, whether spectrum plots use an expanded title. It is stored under the key
 * "UseExpandedTitle" and read and written through ExpandedTitle.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The title of spectrum plots.</summary>
    public interface IPSetMSSpectrumPlotTitleDef : IParameterSet
    {
        bool ExpandedTitle { get; set; }
    }

    /// <summary>The title of spectrum plots.</summary>
    [Serializable]
    public class PSetMSSpectrumPlotTitleDef : ParameterSet, IPSetMSSpectrumPlotTitleDef
    {
        /// <summary>
        /// This key text matches the chromatogram title set's key. That causes no clash, because
        /// each instance registers its own parameters on itself.
        /// </summary>
        public static readonly string KeyUseExpandedTitle = "UseExpandedTitle";

        public PSetMSSpectrumPlotTitleDef()
        {
            PSetParameters.Put(this, KeyUseExpandedTitle, PSetParameters.Bool(false), "Show expanded title");
        }

        public PSetMSSpectrumPlotTitleDef(PSetMSSpectrumPlotTitleDef source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMSSpectrumPlotTitleDef(this);
        }

        public bool ExpandedTitle
        {
            get { return PSetParameters.Get<bool>(this, KeyUseExpandedTitle); }
            set { PSetParameters.Set<bool>(this, KeyUseExpandedTitle, value); }
        }
    }
}
