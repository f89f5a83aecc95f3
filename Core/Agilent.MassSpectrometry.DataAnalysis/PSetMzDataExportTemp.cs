/*
 * Collects the settings for an mzData export: an MS level filter, a scan storage mode filter,
 * where to write the output, and the charge-state assignment and peak filter objects. The
 * constructor tightens the default peak filter's height thresholds. The two setters swap in other
 * settings objects and reject null.
 */
using System;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
   public class PSetMzDataExportTemp
    {
        public PSetMzDataExportTemp()
        {
            // Field initializers run before the constructor body, so PeakFilters already holds a
            // PSetMSPeakFilter here. The defaults become 10 for absolute height and 5 for
            // percentage.
            PeakFilters.PeakHeightAbsThreshold = 10d;
            PeakFilters.PeakHeightPctThreshold = 5d;
        }

       public MSLevel MSLevelType; //filter by MS level
        public bool UseDefaultDestination = true;
        public string DestinationFileName = "";
        public MSStorageMode MSStorageModeToUse; //filter by MS scan storage mode

        public IPSetChargeStateAssignment ChargeStateAssignement = new PSetChargeStateAssignment();
        public IPSetPeakFilter PeakFilters = new PSetMSPeakFilter();

        /// <summary>
        /// Replaces the whole charge-state object instead of copying its values into the existing
        /// one. A null argument throws ArgumentNullException, which carries no parameter name.
        /// </summary>
        public void SetChargeStateAssignment(IPSetChargeStateAssignment chargeState)
        {
            if (chargeState == null)
                throw (new ArgumentNullException());
            this.ChargeStateAssignement = chargeState;
        }
        /// <summary>
        /// Replacing the filter object also discards the 10 and 5 thresholds the constructor set on
        /// the old one.
        /// </summary>
        public void SetPeakFilters(IPSetPeakFilter peakFilters)
        {
            if (peakFilters == null)
                throw (new ArgumentNullException());
            this.PeakFilters = peakFilters;
        }
    }
}
