using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A parameter set of texts whose keys are added as they are used (saved layouts, menu items).</summary>
    public interface IPSetDynamicStrings : IParameterSet
    {
    }

    /// <summary>
    /// A parameter set of texts whose keys are added as they are used; a file may hold any key,
    /// each read as a text parameter.
    /// </summary>
    [Serializable]
    public class PSetDynamicStrings : ParameterSet, IPSetDynamicStrings
    {
        public PSetDynamicStrings()
        {
        }

        public PSetDynamicStrings(PSetDynamicStrings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetDynamicStrings(this);
        }

        protected override IParameter NewParameterForID(string internalID)
        {
            return new StringParameter();
        }
    }

    /// <summary>What a plot copies to the clipboard with its picture.</summary>
    public enum ClipboardDataFlag
    {
        /// <summary>Only the picture.</summary>
        None = 0,
        /// <summary>The picture and the plotted data as they were read (not as processed for display).</summary>
        OriginalData = 1,
    }

    /// <summary>Charge states an inclusion list gives priorities to.</summary>
    public enum ChargeStates
    {
        Unknown = 0,
        One = 1,
        Two = 2,
        Three = 3,
        MoreThanThree = 4,
    }
}
