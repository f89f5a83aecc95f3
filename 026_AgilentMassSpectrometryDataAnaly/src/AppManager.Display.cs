using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The application manager applies the display settings (annotations, peak labels, units,
    /// normalization) to the data of the open analyses.
    /// </summary>
    public partial class AppManager
    {
        internal void ResetAllChromatogramAnnotations(Analysis analysis, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void RecomputeAllMsMsChromatogramAnnotations(Analysis analysis, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void ChangeSpectrumAnnotationOfAnalysis(Analysis analysis, PSetMSAnnotation annotations, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void ChangeUnitsAndPrecisionOfAnalysis(Analysis analysis, PSetUnits units, PSetPrecision precision, bool precisionOnly, QualCommandBase command, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void ChangePkLabelForHighLightedMSSpectrum(IPSetPeakLabel peakLabel, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void SetChromatogramAnnotations(DataItem chromDataItem, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void AnnotateChromMS2(IDataAccess dataAccess, DataItem chromDataItem, ICpdMSMSDetails cpdMsMsDetails, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal ICpdMSMSDetails GetCpdMSMSDetails(DataItem compoundItem)
        {
            throw new NotImplementedException();
        }

        internal ICpdMSMSDetails GetCpdMSMSDetails(ICompound compound)
        {
            throw new NotImplementedException();
        }

        internal void SetDataAccessStorageMode(DataItem analysisItem, ActionItemCollection actions)
        {
            throw new NotImplementedException();
        }

        internal void SetNormalizationMode(ItemType itemType, NormalizationModes mode, IRange xRange, ActionItemCollection actions, SpecType specType)
        {
            throw new NotImplementedException();
        }

        internal void SetNormalizationMode(ItemType itemType, INormalizationInfo normalizationInfo, ActionItemCollection actions, SpecType specType)
        {
            throw new NotImplementedException();
        }

        private void ApplyProgramSetting(string usageKey, QualCommandBase command, ActionItemCollection actions)
        {
        }
    }
}
