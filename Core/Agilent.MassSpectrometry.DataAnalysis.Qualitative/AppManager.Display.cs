using System;
using System.Collections.Generic;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The application manager applies the display settings (annotations, peak labels, units,
    /// precision, normalization) to the data of the open analyses.
    /// </summary>
    public partial class AppManager
    {
        /// <summary>Plot symbols marking the MS/MS scans of a compound on its chromatogram.</summary>
        public const string KeyPlotSymbol_MsMsScans = "MsMsScans";

        #region Annotations
        /// <summary>Sets a chromatogram's annotations (peak fills, baselines, segments, noise regions) from the program settings.</summary>
        internal void SetChromatogramAnnotations(DataItem chromDataItem, ActionItemCollection actions)
        {
            IFXData chromatogram = chromDataItem.InnerDataObject as IFXData;
            if (chromatogram == null)
            {
                return;
            }
            PlotPreferences preferences = new PlotPreferences(chromDataItem.DisplayPreferences);
            AppBusinessManager.SetChromAnnotationsToPlotPreferences(
                this[Qualitative.QualAppSettingsMethod.ParamKeyChromatogramAnnotations] as IPSetChromAnnotation,
                this[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions,
                preferences, chromatogram.NoiseResult);
            chromDataItem.SetDisplayPreferences(preferences, actions);
        }

        /// <summary>Sets the annotations of every chromatogram of an analysis from the program settings.</summary>
        internal void ResetAllChromatogramAnnotations(Analysis analysis, ActionItemCollection actions)
        {
            foreach (DataItem chromatogram in ItemsOf(analysis, ItemType.Chromatogram))
            {
                SetChromatogramAnnotations(chromatogram, actions);
            }
        }

        /// <summary>Marks again, on the chromatograms of each compound of an analysis, the compound's MS/MS scans.</summary>
        internal void RecomputeAllMsMsChromatogramAnnotations(Analysis analysis, ActionItemCollection actions)
        {
            foreach (DataItem compound in ItemsOf(analysis, ItemType.Compound))
            {
                ICpdMSMSDetails details = GetCpdMSMSDetails(compound);
                if (details == null)
                {
                    continue;
                }
                foreach (DataItem child in m_dataHierarchy.GetChildDataItems(compound.ItemID))
                {
                    if (child.ItemType == ItemType.Chromatogram)
                    {
                        AnnotateChromMS2(analysis.DataAccess, child, details, actions);
                    }
                }
            }
        }

        /// <summary>
        /// Marks a compound's MS/MS scans on its chromatogram: a triangle at the retention time of
        /// each scan, on the chromatogram's largest value there, labelled with the collision energy.
        /// </summary>
        internal void AnnotateChromMS2(IDataAccess dataAccess, DataItem chromDataItem, ICpdMSMSDetails cpdMsMsDetails, ActionItemCollection actions)
        {
            FXDataBase chromatogram = chromDataItem.InnerDataObject as FXDataBase;
            if (chromatogram == null || cpdMsMsDetails == null)
            {
                return;
            }
            Color color = (this[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions).PeakHighlightLineDefinition.Color;
            List<IPlotSymbol> symbols = new List<IPlotSymbol>();
            foreach (IonPolarity polarity in new IonPolarity[] { IonPolarity.Positive, IonPolarity.Negative })
            {
                IMsMsScanInfo[][] precursors = cpdMsMsDetails.MsMsScanInfo(polarity);
                if (precursors == null)
                {
                    continue;
                }
                foreach (IMsMsScanInfo[] scans in precursors)
                {
                    foreach (IMsMsScanInfo scan in scans ?? new IMsMsScanInfo[0])
                    {
                        IPlotSymbol symbol = new PlotSymbol();
                        symbol.Symbol = AnnotationSymbol.LowerTriangle;
                        symbol.Color = color;
                        symbol.SymbolCentered = false;
                        symbol.SymbolFillled = true;
                        symbol.KeepVisibleY = true;
                        symbol.XCoordinate = scan.RetentionTime;
                        symbol.YCoordinate = chromatogram.FindYMax(new MinMaxRange(scan.RetentionTime, scan.RetentionTime));
                        symbol.Label = scan.CollisionEnergy.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
                        symbols.Add(symbol);
                    }
                }
            }
            PlotPreferences preferences = new PlotPreferences(chromDataItem.DisplayPreferences);
            preferences.SetPlotSymbolList(KeyPlotSymbol_MsMsScans, symbols);
            chromDataItem.SetDisplayPreferences(preferences, actions);
        }

        /// <summary>The details of a compound item's compound that know its MS/MS scans; null when it has none.</summary>
        internal ICpdMSMSDetails GetCpdMSMSDetails(DataItem compoundItem)
        {
            return GetCpdMSMSDetails(compoundItem.InnerDataObject as ICompound);
        }

        /// <summary>The details of a compound that know its MS/MS scans; null when it has none.</summary>
        internal ICpdMSMSDetails GetCpdMSMSDetails(ICompound compound)
        {
            if (compound == null)
            {
                return null;
            }
            foreach (ICpdDetails details in compound.CpdDetailsList)
            {
                ICpdMSMSDetails msMsDetails = details as ICpdMSMSDetails;
                if (msMsDetails != null)
                {
                    return msMsDetails;
                }
            }
            return null;
        }

        /// <summary>Colours the precursor markers of every mass spectrum of an analysis as the spectrum annotation settings say.</summary>
        internal void ChangeSpectrumAnnotationOfAnalysis(Analysis analysis, PSetMSAnnotation annotations, ActionItemCollection actions)
        {
            foreach (DataItem spectrum in ItemsOf(analysis, ItemType.Spectrum))
            {
                IMassSpectrum massSpectrum = spectrum.InnerDataObject as IMassSpectrum;
                if (massSpectrum == null)
                {
                    continue;
                }
                PlotPreferences preferences = new PlotPreferences(spectrum.DisplayPreferences);
                AppBusinessManager.SetSpectrumAnnotations(massSpectrum.Description, preferences, annotations);
                spectrum.SetDisplayPreferences(preferences, actions);
            }
        }

        /// <summary>Labels the peaks of the highlighted mass spectra as the peak label settings say.</summary>
        internal void ChangePkLabelForHighLightedMSSpectrum(IPSetPeakLabel peakLabel, ActionItemCollection actions)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.HIGHLIGHTED, CompareOptions.Equal, true);
            foreach (DataItem spectrum in m_dataHierarchy.QueryForDataItems(query))
            {
                IMassSpectrum massSpectrum = spectrum.InnerDataObject as IMassSpectrum;
                if (massSpectrum == null || massSpectrum.PeakList == null || massSpectrum.Description.MSDetails.MSStage != 1)
                {
                    continue;
                }
                DataActionItem action = actions.StartDataItemUpdate(DataAction.UpdatePeakList, spectrum);
                AppBusinessManager.LabelPeaks(massSpectrum.PeakList, peakLabel);
                actions.EndDataItemUpdate(action);
            }
        }
        #endregion

        #region Units and precision
        /// <summary>
        /// Shows an analysis's data in the program's units (unless only the precision changed) and
        /// precision: the precision settings become the program's display precision, and each
        /// data object of the analysis converts its values and takes the new precision.
        /// </summary>
        internal void ChangeUnitsAndPrecisionOfAnalysis(Analysis analysis, PSetUnits units, PSetPrecision precision, bool precisionOnly, QualCommandBase command, ActionItemCollection actions)
        {
            if (precision != null)
            {
                ApplyPrecision(precision);
            }
            IUnitsConverter converter = analysis.DataAccess != null ? analysis.DataAccess.AcquisitionMetaData : null;
            foreach (DataItem item in ItemsOf(analysis, ItemType.Unknown))
            {
                IConvertibleValueContainer values = item.InnerDataObject as IConvertibleValueContainer;
                if (values == null)
                {
                    continue;
                }
                DataActionItem action = actions.StartDataItemUpdate(DataAction.UpdateObject, item);
                bool changed = !precisionOnly && units != null && converter != null && values.ConvertUnits(units, converter);
                changed |= values.UpdatePrecision();
                if (changed)
                {
                    actions.EndDataItemUpdate(action);
                }
            }
        }

        /// <summary>The kinds of value the precision settings hold.</summary>
        private static readonly KeyValuePair<DataValueType, DataUnit>[] s_precisionKinds = new KeyValuePair<DataValueType, DataUnit>[]
        {
            new KeyValuePair<DataValueType, DataUnit>(DataValueType.RetentionTime, DataUnit.Minutes),
            new KeyValuePair<DataValueType, DataUnit>(DataValueType.RetentionTime, DataUnit.Seconds),
            new KeyValuePair<DataValueType, DataUnit>(DataValueType.RetentionTime, DataUnit.ScanNumber),
            new KeyValuePair<DataValueType, DataUnit>(DataValueType.Mz, DataUnit.Mz),
            new KeyValuePair<DataValueType, DataUnit>(DataValueType.Mass, DataUnit.Default),
        };

        private static void ApplyPrecision(PSetPrecision precision)
        {
            foreach (KeyValuePair<DataValueType, DataUnit> kind in s_precisionKinds)
            {
                PrecisionLibrary.SetPrecision(kind.Key, kind.Value, precision.GetPrecisionInfo(kind.Key, kind.Value));
            }
        }

        /// <summary>
        /// Applies a changed program setting to the open analyses: units and precision, the
        /// chromatogram and spectrum annotations, the line definitions of the common colour cycle.
        /// </summary>
        private void ApplyProgramSetting(string usageKey, QualCommandBase command, ActionItemCollection actions)
        {
            bool units = usageKey == CommonAppSettingsMethod.ParamKeyXUnits;
            bool precision = usageKey == CommonAppSettingsMethod.ParamKeyNumericPrecision;
            if (usageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
            {
                m_commonColorCycle = null;
                return;
            }
            foreach (Analysis analysis in m_dataHierarchy.AnalysisStore.Values)
            {
                if (units || precision)
                {
                    ChangeUnitsAndPrecisionOfAnalysis(analysis, this[CommonAppSettingsMethod.ParamKeyXUnits] as PSetUnits,
                        this[CommonAppSettingsMethod.ParamKeyNumericPrecision] as PSetPrecision, !units, command, actions);
                }
                else if (usageKey == Qualitative.QualAppSettingsMethod.ParamKeyChromatogramAnnotations)
                {
                    ResetAllChromatogramAnnotations(analysis, actions);
                }
                else if (usageKey == Qualitative.QualAppSettingsMethod.ParamKeySpectrumAnnotations)
                {
                    ChangeSpectrumAnnotationOfAnalysis(analysis, this[usageKey] as PSetMSAnnotation, actions);
                }
            }
        }
        #endregion

        #region Storage mode and normalization
        /// <summary>Makes an analysis's data access extract its MS data the way the current method's stored data options say.</summary>
        internal void SetDataAccessStorageMode(DataItem analysisItem, ActionItemCollection actions)
        {
            Analysis analysis = analysisItem.DataObj as Analysis;
            if (analysis == null || analysis.DataBusinessManager == null)
            {
                return;
            }
            DataActionItem action = actions.StartDataItemUpdate(AppInternalDataAction.ChangedDataAccessStorageMode, analysisItem);
            analysis.DataBusinessManager.SetExtractDataOption(actions);
            actions.EndDataItemUpdate(action);
        }

        /// <summary>Sets how a kind of data is normalized (see <see cref="SetNormalizationMode(ItemType, INormalizationInfo, ActionItemCollection, SpecType)"/>).</summary>
        internal void SetNormalizationMode(ItemType itemType, NormalizationModes mode, IRange xRange, ActionItemCollection actions, SpecType specType)
        {
            INormalizationInfo info = new NormalizationInfo();
            info.NormalizationMode = mode;
            info.XNormalizationRange = xRange;
            SetNormalizationMode(itemType, info, actions, specType);
        }

        /// <summary>
        /// Sets how chromatograms, spectra or compounds are normalized, and records the change of
        /// the chromatograms' (or their peaks') and the spectra's for undo.
        /// </summary>
        internal void SetNormalizationMode(ItemType itemType, INormalizationInfo normalizationInfo, ActionItemCollection actions, SpecType specType)
        {
            ItemType key = itemType == ItemType.XicItem ? ItemType.Chromatogram : itemType == ItemType.SpectrumItem ? ItemType.Spectrum : itemType;
            INormalizationInfo old;
            m_normalizationSettings.TryGetValue(key, out old);
            m_normalizationSettings[key] = normalizationInfo;
            if (key == ItemType.Chromatogram)
            {
                if (specType == SpecType.XICPeaks)
                {
                    actions.ChangedDeconSpectrumNormalizationMode(normalizationInfo.NormalizationMode, old);
                }
                else
                {
                    actions.ChangedChromNormalizationMode(normalizationInfo.NormalizationMode, old);
                }
            }
            else if (key == ItemType.Spectrum)
            {
                actions.ChangedSpectrumNormalizationMode(normalizationInfo.NormalizationMode, old);
            }
        }
        #endregion

        /// <summary>The items of an analysis of a type (all of them for <see cref="ItemType.Unknown"/>).</summary>
        private DataItem[] ItemsOf(Analysis analysis, ItemType itemType)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);
            if (itemType != ItemType.Unknown)
            {
                query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, itemType);
            }
            return m_dataHierarchy.QueryForDataItems(query);
        }
    }
}
