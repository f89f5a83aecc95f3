using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Interface defines the members required to specify a single Charge State and 
    /// its associated priority for the Precursor Exclusion List export.
    /// </summary>
    public interface IPSetChargeStatePriority : IParameterSet
    {
        /// <summary>
        /// Integer value indicating the charge state.
        /// </summary>
        [PSetMember(Index = 0, UIDesignation = UIDesignation.Label)]
        string ChargeState { get; set; }

        /// <summary>
        /// The priority assigned to the specified charge state.
        /// </summary>
        [PSetMember(Index = 1, MinVal = 0, MaxVal=1000000, IncrementVal=1)]
        long Priority { get; set; }

        /// <summary>
        /// Priority is limited to 0 through 1,000,000 in steps of 1. The charge state itself is
        /// held as a label string.
        /// </summary>
        new IPSetChargeStatePriority Clone();
        bool Equals(IPSetChargeStatePriority other);
    }
}
