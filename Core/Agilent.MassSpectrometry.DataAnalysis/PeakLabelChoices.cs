using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The result attributes the peak label choices of the display settings offer.</summary>
    internal static class PeakLabelChoices
    {
        /// <summary>Labels of chromatogram peaks.</summary>
        public static readonly ResultAttribute[] ChromChoices = new ResultAttribute[]
        {
            ResultAttribute.None, ResultAttribute.RetentionTime, ResultAttribute.Height, ResultAttribute.Area,
            ResultAttribute.AreaPercent, ResultAttribute.HeightPercent, ResultAttribute.Width, ResultAttribute.SignalToNoise,
        };

        /// <summary>Labels of spectrum peaks.</summary>
        public static readonly ResultAttribute[] SpectrumChoices = new ResultAttribute[]
        {
            ResultAttribute.None, ResultAttribute.Mz, ResultAttribute.Abundance, ResultAttribute.ChargeState,
            ResultAttribute.HeightPercent, ResultAttribute.Formula, ResultAttribute.Width,
        };

        /// <summary>Offers only the given choices for the enum parameter stored under the key.</summary>
        public static void RestrictChoices(IParameterSet pset, string key, ResultAttribute[] choices)
        {
            IEnumParameter<ResultAttribute> parameter = (IEnumParameter<ResultAttribute>)pset[key];
            parameter.ValueChoices = (ResultAttribute[])choices.Clone();
            parameter.RestrictValueToChoices = true;
        }
    }
}
