/*
 * Sets up the caliper combo boxes and the tolerance text box on the spectra, difference and
 * deconvolution toolbars from the presentation-layer state in m_PLState. It also pushes stored
 * application settings from m_AppManager onto the chromatogram and spectrum toolbars and their
 * plot controls. The two settings loaders take parameter sets, and each set's UsageKey chooses
 * which group of settings is reapplied. An empty array reapplies every group. Toolbar events are
 * turned off while values are written and turned back on in a finally block, so loading does not
 * trigger the change handlers. Helper methods map between the plot's NormalizationModes, the
 * presentation-layer normalization modes and the toolbar tool keys for scaling.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region using

    #region System
    using System;
    #endregion

    #region System.Diagnostics
    using System.Diagnostics;
    #endregion

    #region System.Drawing
    using System.Drawing;
    #endregion

    #region System.Resources
    using System.Globalization;
    #endregion

    #region System.Windows.Forms
    using System.Windows.Forms;
    #endregion

    #region Agilent.MassSpectrometry.DataAnalysis
    using Agilent.MassSpectrometry.DataAnalysis;
    #endregion
    #region Agilent.MassSpectrometry.GUI.Plot
    using Agilent.MassSpectrometry.GUI.Plot;
    #endregion
    #region Infragistics.Win
    using Infragistics.Win;
    #endregion
    #region Infragistics.Win.UltraWinToolbars
    using Infragistics.Win.UltraWinToolbars;
    #endregion

    #endregion //using

    #region class ObroNex
    internal partial class QualForm : System.Windows.Forms.Form
    {
        #region Load other settings
        /// <summary>
        /// Fills the item lists of six caliper combo boxes and the deconvolution tolerance text box
        /// from the current presentation settings, then attaches their change handlers. Each call
        /// attaches the handlers again, so it should run once per set of toolbars. The tools are
        /// looked up by key, so the toolbars must already contain them.
        /// </summary>
        private void LoadCaliperComboBoxes()
        {
            ComboBoxTool cboBox = null;
            // Three item slots are enough for the largest list, the three-valued caliper type. The
            // two-valued sections leave the third slot unused.
            ValueListItem valueListItem1 = null, valueListItem2 = null, valueListItem3 = null;
            // Each section resets this to 0, so a stored value that matches none of the listed
            // items selects the first item.
            UInt16 selectedIndex=0;

            #region Spectra caliper measure mode

            // The key must match the tool key on the spectra toolbar. Assigning a new ValueList
            // replaces any items that were there before, so no duplicates build up in the list
            // itself.
            cboBox = spectraToolbarMgr.Tools["Caliper Measurement - Spectra"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();

            selectedIndex = 0;
            // The index chosen here must match the item's position in the Add calls below:
            // ApexToApex is at 0 and BaselineToBaseline is at 1.
            if (CaliperMeasureMode.ApexToApex == m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode)
            {
                selectedIndex = 0;
            }
            // Each item displays the enum's text from GetEnumString, stores that same string as
            // its DataValue and keeps the enum value in Tag. A handler can therefore read the mode
            // back from Tag without parsing display text.
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.ApexToApex, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = CaliperMeasureMode.ApexToApex;

            if (m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode == CaliperMeasureMode.BaselineToBaseline)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.BaselineToBaseline, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = CaliperMeasureMode.BaselineToBaseline;

            // The order of the Add calls fixes the meaning of the indexes chosen above. Reordering
            // them without changing the indexes would select the wrong mode.
            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            // The selection is set before the handler is attached, so showing the stored value
            // does not run SpectraCaliperMeasureModeComboBox_Clicked.
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(SpectraCaliperMeasureModeComboBox_Clicked);

            #endregion Spectra caliper measure mode

            #region Difference caliper measure mode

            // Repeats the spectra pattern for the difference toolbar, reading
            // DifferencePlotCaliperMeasureMode. It uses the same item order: ApexToApex at 0 and
            // BaselineToBaseline at 1.
            cboBox = differenceToolbarMgr.Tools["Caliper Measurement - Difference"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();

            selectedIndex = 0;
            if (CaliperMeasureMode.ApexToApex == m_PLState.PSetPresentationLayer.DifferencePlotCaliperMeasureMode)
            {
                selectedIndex = 0;
            }
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.ApexToApex, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = CaliperMeasureMode.ApexToApex;

            if (m_PLState.PSetPresentationLayer.DifferencePlotCaliperMeasureMode == CaliperMeasureMode.BaselineToBaseline)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.BaselineToBaseline, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = CaliperMeasureMode.BaselineToBaseline;

            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(DifferenceCaliperMeasureModeComboBox_Clicked);

            #endregion Difference caliper measure mode

            #region Deconvolution caliper measure mode

            // Repeats the same pattern for the deconvolution toolbar's measure mode, reading
            // DeconvolutionPlotCaliperMeasureMode.
            cboBox = deconToolbarMgr.Tools["Caliper Measurement - Decon"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();

            selectedIndex = 0;
            if (CaliperMeasureMode.ApexToApex == m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode)
            {
                selectedIndex = 0;
            }
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.ApexToApex, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = CaliperMeasureMode.ApexToApex;

            if (m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode == CaliperMeasureMode.BaselineToBaseline)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(CaliperMeasureMode.BaselineToBaseline, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = CaliperMeasureMode.BaselineToBaseline;

            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(DeconvolutionCaliperMeasureModeComboBox_Clicked);

            #endregion Deconvolution caliper measure mode

            #region Deconvolution caliper type

            // Builds the only three-item list. Abundance is at 0, Mass at 1 and MassAndAbundance
            // at 2. For example, a stored MassAndAbundance leaves selectedIndex at 2, and the
            // third item is selected after all three are added.
            cboBox = deconToolbarMgr.Tools["Caliper Type - Decon"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();
            valueListItem3 = new ValueListItem();

            selectedIndex = 0;
            if (CaliperType.Abundance == m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType)
            {
                selectedIndex = 0;
            }
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(CaliperType.Abundance, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = CaliperType.Abundance;

            if (m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType == CaliperType.Mass)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(CaliperType.Mass, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = CaliperType.Mass;

            if (CaliperType.MassAndAbundance == m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType)
            {
                selectedIndex = 2;
            }
            valueListItem3.DisplayText =
                            BaseUtilities.GetEnumString(CaliperType.MassAndAbundance, true);
            valueListItem3.DataValue = valueListItem3.DisplayText;
            valueListItem3.Tag = CaliperType.MassAndAbundance;

            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            cboBox.ValueList.ValueListItems.Add(valueListItem3);
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(DeconvolutionCaliperTypeComboBox_Clicked);

            #endregion Deconvolution caliper type

            #region Deconvolution caliper mass assignment

            // Isotopic mass assignment list: Monoisotopic is at index 0 and MostAbundant at index
            // 1. Any other stored value falls back to index 0.
            cboBox = deconToolbarMgr.Tools["Caliper Mass - Decon"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();

            selectedIndex = 0;
            if (IsotopicMassAssignment.Monoisotopic == m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment)
            {
                selectedIndex = 0;
            }
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(IsotopicMassAssignment.Monoisotopic, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = IsotopicMassAssignment.Monoisotopic;

            if (m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment == IsotopicMassAssignment.MostAbundant)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(IsotopicMassAssignment.MostAbundant, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = IsotopicMassAssignment.MostAbundant;

            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(DeconvolutionCaliperMassAssignmentComboBox_Clicked);

            #endregion Deconvolution caliper mass assignment

            #region Deconvolution caliper mass tolerance unit type

            // Tolerance unit list: DA is at index 0 and PPM at index 1. The tolerance text box
            // below reads the same window-type setting, so the two controls start out consistent.
            cboBox = deconToolbarMgr.Tools["Caliper Tolerance Units - Decon"] as ComboBoxTool;
            cboBox.ValueList = new ValueList();
            valueListItem1 = new ValueListItem();
            valueListItem2 = new ValueListItem();

            selectedIndex = 0;
            if (E_MASSWINDOWTYPE.DA == m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType)
            {
                selectedIndex = 0;
            }
            valueListItem1.DisplayText =
                            BaseUtilities.GetEnumString(E_MASSWINDOWTYPE.DA, true);
            valueListItem1.DataValue = valueListItem1.DisplayText;
            valueListItem1.Tag = E_MASSWINDOWTYPE.DA;

            if (m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType == E_MASSWINDOWTYPE.PPM)
            {
                selectedIndex = 1;
            }
            valueListItem2.DisplayText =
                            BaseUtilities.GetEnumString(E_MASSWINDOWTYPE.PPM, true);
            valueListItem2.DataValue = valueListItem2.DisplayText;
            valueListItem2.Tag = E_MASSWINDOWTYPE.PPM;

            cboBox.ValueList.ValueListItems.Add(valueListItem1);
            cboBox.ValueList.ValueListItems.Add(valueListItem2);
            cboBox.SelectedIndex = selectedIndex;

            cboBox.ToolValueChanged += new ToolEventHandler(DeconvolutionCaliperMassWindowTypeComboBox_Clicked);

            #endregion Deconvolution caliper mass tolerance unit type

            #region Deconvolution caliper mass tolerance value

            // This is a text box rather than a combo box, so no item list is built. Only its text
            // and handlers are set.
            TextBoxTool textBox = deconToolbarMgr.Tools["Caliper Tolerance Value - Decon"] as TextBoxTool;

            // The tolerance value shown depends upon which mass window type is active.
            if (m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType == E_MASSWINDOWTYPE.DA)
            {
                // Formats with CurrentUICulture, so the decimal separator follows the UI culture.
                // For example, 0.5 shows as "0,5" under a culture that uses a comma. Any window
                // type other than DA shows the PPM value.
                textBox.Text = string.Format(CultureInfo.CurrentUICulture, "{0}",
                                        this.m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue);
            }
            else
            {
                textBox.Text = string.Format(CultureInfo.CurrentUICulture, "{0}",
                                        this.m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue);
            }
            // Three handlers are attached: one for leaving edit mode, one for value changes and
            // one for key presses. As with the combo boxes, each call to this method attaches them
            // again.
            textBox.AfterToolExitEditMode += new AfterToolExitEditModeEventHandler(DeconvolutionCaliperMassToleranceValueBox_AfterToolExitEditMode);
            textBox.ToolValueChanged += new ToolEventHandler(DeconvolutionCaliperMassToleranceValueBox_Clicked);
            textBox.ToolKeyPress += new ToolKeyPressEventHandler(DeconvolutionCaliperMassToleranceValueBox_ToolKeyPress);

            #endregion Deconvolution caliper mass tolerance value
        }
        #endregion Load other settings

        #region Load Tool Windows
        /// <summary>
        /// Both tool-window calls receive the same fixed arguments.
        /// </summary>
        private void LoadToolWindows()
        {

            MassCalculatorMenuItem_Show(false, false, true, true);
            FormulaCalculatorMenuItem_Show(false, false, true, true);
        }
        #endregion Load Tool Windows

        #region Load Normalization settings
        /// <summary>
        /// Converts a presentation-layer mode to the plot's mode. The two "each" modes both map to
        /// PeakScale, so the X-range distinction does not survive. Off and any unlisted value map
        /// to Off.
        /// </summary>
        private NormalizationModes MapToNormalizationModes(PresentationNormalizationModes presentationMode)
        {
            switch (presentationMode)
            {
                case PresentationNormalizationModes.Normalize_All_To_Highest:
                    return NormalizationModes.AmountScale;

                case PresentationNormalizationModes.Normalize_Each_To_Highest:
                case PresentationNormalizationModes.Normalize_Each_To_Highest_Within_X_Range:
                    return NormalizationModes.PeakScale;

                case PresentationNormalizationModes.Normalize_Off:
                default:
                    return NormalizationModes.Off;
            }
        }

        /// <summary>
        /// Maps back the other way. PeakScale always becomes Normalize_Each_To_Highest, so a round
        /// trip that starts from Normalize_Each_To_Highest_Within_X_Range returns
        /// Normalize_Each_To_Highest.
        /// </summary>
        private PresentationNormalizationModes MapToPresentationNormalizationModes(NormalizationModes normalizeMode)
        {
            switch (normalizeMode)
            {
                case NormalizationModes.AmountScale:
                    return PresentationNormalizationModes.Normalize_All_To_Highest;

                case NormalizationModes.PeakScale:
                    return PresentationNormalizationModes.Normalize_Each_To_Highest;

                case NormalizationModes.Off:
                default:
                    return PresentationNormalizationModes.Normalize_Off;
            }
        }

        /// <summary>
        /// Returns the toolbar key of the scaling menu item for a mode. Chromatograms (extracted
        /// ion or other) get the "- Chrom" keys, and every other item type gets the "- Spectra"
        /// keys. These strings must match the tool keys defined on the toolbars.
        /// </summary>
        private string MapToNormalizationMenuKeyString(ItemType itemType, PresentationNormalizationModes presentationMode)
        {
            // Worked example: ItemType.Chromatogram with Normalize_Each_To_Highest_Within_X_Range
            // returns "Scale Each within X Range - Chrom". Any mode without a case returns the
            // "Scale Off" key.
            if (itemType == ItemType.ExtractedIonChromatogram || itemType == ItemType.Chromatogram)
            {
                switch (presentationMode)
                {
                    case PresentationNormalizationModes.Normalize_All_To_Highest:
                        return "Scale All - Chrom";

                    case PresentationNormalizationModes.Normalize_Each_To_Highest:
                        return "Scale Each - Chrom";

                    case PresentationNormalizationModes.Normalize_Each_To_Highest_Within_X_Range:
                        return "Scale Each within X Range - Chrom";

                    case PresentationNormalizationModes.Normalize_Off:
                    default:
                        return "Scale Off - Chrom";
                }
            }

            // Reached for every item type that is not a chromatogram. For example, a spectrum item
            // with Normalize_All_To_Highest returns "Scale All - Spectra".
            switch (presentationMode)
            {
                case PresentationNormalizationModes.Normalize_All_To_Highest:
                    return "Scale All - Spectra";

                case PresentationNormalizationModes.Normalize_Each_To_Highest:
                    return "Scale Each - Spectra";

                case PresentationNormalizationModes.Normalize_Each_To_Highest_Within_X_Range:
                    return "Scale Each within X Range - Spectra";

                case PresentationNormalizationModes.Normalize_Off:
                default:
                    return "Scale Off - Spectra";
            }
        }
        #endregion Load Normalization settings

        #region LoadOtherSettings

        /// <summary>
        /// Reapplies chromatogram settings to the chrom toolbar and, where the chrom results plot
        /// exists, to its plot control. The groups are pane count, line definitions, annotations,
        /// peak labels and X units. Unlike the spectra loader, it takes a plain array, so callers
        /// must pass one even when they want every group reloaded.
        /// </summary>
        private void LoadOtherSettings_Chrom(IParameterSet[] psets)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool foundPaneCount = false;
                bool foundLineDefinitions = false;
                bool foundChromatogramAnnotations = false;
                bool foundChromatogramPeakLabel = false;
                bool foundUnits = false;
                // An empty array means "reload everything". A null array throws at Length; the
                // catch block traces that exception and rethrows it.
                bool loadAll = (psets.Length <= 0);
                // Only sets flags. Duplicate keys just set a flag again, so each group still loads
                // at most once. Keys that match no branch are ignored.
                foreach (IParameterSet pset in psets)
                {
                    if (pset.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                    {
                        foundPaneCount = true;
                    }
                    else if (pset.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        foundLineDefinitions = true;
                    }
                    else if (pset.UsageKey == QualAppSettingsMethod.ParamKeyChromatogramAnnotations)
                    {
                        foundChromatogramAnnotations = true;
                    }
                    else if (pset.UsageKey == QualAppSettingsMethod.ParamKeyChromPeakLabel)
                    {
                        foundChromatogramPeakLabel = true;
                    }
                    else if (pset.UsageKey == CommonAppSettingsMethod.ParamKeyXUnits)
                    {
                        foundUnits = true;
                    }
                }

                // Disable all events during menu initialization
                chromToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    // Chrom window pane count
                    if (loadAll || foundPaneCount)
                    {
                        // The settings entry must be an IPSetPaneCount. Otherwise the "as" cast
                        // yields null and the next property read throws. The combo box is updated
                        // even when no plot exists.
                        IPSetPaneCount pSetPaneCount = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                        ComboBoxTool cboBox = chromToolbarMgr.Tools["Pane Count - Chrom"] as ComboBoxTool;
                        cboBox.Value = pSetPaneCount.ChromResultsPlots;

                        // Row count goes to the plot only when the chrom results plot exists. It
                        // is narrowed to short for MaxNumRowsPerPage.
                        if (m_chromResultsWrapper.Exists)
                        {
                            m_chromResultsWrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)pSetPaneCount.ChromResultsPlots;
                        }
                    }

                    // Every property in this group lives on the plot control. Without a chrom
                    // results plot, the whole group is skipped.
                    if (loadAll || foundLineDefinitions)
                    {
                        if (m_chromResultsWrapper.Exists)
                        {
                            IPSetLineDefinitions pSetLineDefinitions =
                                               m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as
                                                IPSetLineDefinitions;

                            // The pane border takes the selected-pane line colour, and the peak
                            // start and end ticks take the baseline line colour.
                            m_chromResultsWrapper.IQualPlotControlBase.SelectedPaneBorderColor =
                                                              pSetLineDefinitions.SelectedPaneBorderLineDefinition.Color;

                            m_chromResultsWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor =
                                                               pSetLineDefinitions.BaselineLineDefinition.Color;
                            
                            m_chromResultsWrapper.IQualPlotControlBase.ShowGridlines =
                                                                                pSetLineDefinitions.ShowPlotGrid;

                            // Chromatograms use ChromatogramLinePreference. The spectra loader
                            // uses MsLinePreference instead.
                            m_chromResultsWrapper.IQualPlotControlBase.LinePreference =
                                                               pSetLineDefinitions.ChromatogramLinePreference;

                            // Builds a new Font that keeps the plot's current font family and
                            // takes its size and style from the settings. The current Font is read
                            // before the new one is assigned.
                            m_chromResultsWrapper.IQualPlotControlBase.Font =
                                new System.Drawing.Font(
                                    m_chromResultsWrapper.IQualPlotControlBase.Font.FontFamily,
                                    pSetLineDefinitions.PlotFontSize,
                                    pSetLineDefinitions.PlotFontStyle);
                        }
                    }

                    if (loadAll || foundChromatogramAnnotations)
                    {
                        if (m_chromResultsWrapper.Exists)
                        {
                            IPSetChromAnnotation pSetChromAnnotation =
                             m_AppManager[QualAppSettingsMethod.ParamKeyChromatogramAnnotations] as
                                IPSetChromAnnotation;

                            // Applies the peak-fill-by-status flag from the chromatogram
                            // annotation settings to the plot.
                            m_chromResultsWrapper.IQualPlotControlBase.FillPeaksWithTrafficLightColors =
                                                              pSetChromAnnotation.PeakFillByStatus;
                        }
                    }

                    if (loadAll || foundChromatogramPeakLabel)
                    {
                        if (m_chromResultsWrapper.Exists)
                        {
                            IPSetPeakLabel pSetChromPeakLabel =
                             m_AppManager[QualAppSettingsMethod.ParamKeyChromPeakLabel] as
                               IPSetPeakLabel;

                            m_chromResultsWrapper.IQualPlotControlBase.VerticalPeakLabels =
                                                               pSetChromPeakLabel.VerticalLabels;
                            // Inverts the setting. For example, LabelTopPlotOnly = true gives
                            // ShowPeakLabelsForAllSeries = false, so only the top plot's series
                            // are labelled.
                            m_chromResultsWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries =
                                                               !pSetChromPeakLabel.LabelTopPlotOnly;

                            // When label collisions are allowed, every label is shown. Otherwise
                            // only labels that do not overlap are shown.
                            if (pSetChromPeakLabel.AllowLabelCollisions)
                            {
                                m_chromResultsWrapper.IQualPlotControlBase.PeakLabelMode =
                                                               PeakLabelMode.ShowAll;
                            }
                            else
                            {
                                m_chromResultsWrapper.IQualPlotControlBase.PeakLabelMode =
                                                                PeakLabelMode.ShowNonOverlapping;
                            }
                        }
                    }

                    // Chromatogram Label (X Units)
                    if (loadAll || foundUnits)
                    {
                        // Units are applied to the toolbar only; no plot property is set here, so
                        // this group does not depend on the plot existing.
                        IPSetUnits pSetUnits = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;
                        ComboBoxTool cboBoxUnits = chromToolbarMgr.Tools["Units - Chrom"] as ComboBoxTool;

                        // The combo box value is the enum's display string from GetEnumString, not
                        // the enum value. The combo's values must therefore be those strings for a
                        // match.
                        cboBoxUnits.Value = BaseUtilities.GetEnumString (pSetUnits.ChromXValueUnitType, true);
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs the message and rethrows with "throw", which keeps the original stack trace
                // for the caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                // Runs on success and on failure, so the chrom toolbar's events never stay
                // disabled after a load.
                chromToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }

        /// <summary>
        /// Spectra counterpart of LoadOtherSettings_Chrom. It covers pane count, line definitions,
        /// MS peak labels and MS/MS peak labels. Because it uses "params", calling it with no
        /// arguments passes an empty array and reloads every group.
        /// </summary>
        private void LoadOtherSettings_Spectra(params IParameterSet[] psets)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool foundPaneCount = false;
                bool foundLineDefinitions = false;
                bool foundMSPeakLabel = false;
                bool foundMSMSPeakLabel = false;
                // Same rule as the chrom loader: no parameter sets means every group below is
                // applied.
                bool loadAll = (psets.Length <= 0);
                // As in the chrom loader, the scan only records which groups were named.
                // Duplicates and unmatched keys change nothing.
                foreach (IParameterSet pset in psets)
                {
                    if (pset.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                    {
                        foundPaneCount = true;
                    }
                    else if (pset.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        foundLineDefinitions = true;
                    }
                    else if (pset.UsageKey == QualAppSettingsMethod.ParamKeyMsPeakLabel)
                    {
                        foundMSPeakLabel = true;
                    }
                    else if (pset.UsageKey == QualAppSettingsMethod.ParamKeyMSMSPeakLabel)
                    {
                        foundMSMSPeakLabel = true;
                    }
                }

                // Disable all events during menu initialization
                spectraToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (loadAll || foundPaneCount)
                    {
                        // Spectrum window pane count
                        IPSetPaneCount pSetPaneCount = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                        ComboBoxTool cboBoxSpecPaneCount = spectraToolbarMgr.Tools["Pane Count - Spectra"] as ComboBoxTool;
                        // Updates the toolbar value even without a spectrum plot. The plot's row
                        // limit follows only when m_msResultsWrapper exists.
                        cboBoxSpecPaneCount.Value = pSetPaneCount.SpecResultsPlots;

                        if (m_msResultsWrapper.Exists)
                        {
                            // The spectrum row count is narrowed to short for MaxNumRowsPerPage,
                            // as in the chrom loader.
                            m_msResultsWrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)pSetPaneCount.SpecResultsPlots;
                        }
                    }
                    // Uses the same line-definition settings as the chromatogram plot, except the
                    // line preference, which is taken from MsLinePreference.
                    if (loadAll || foundLineDefinitions)
                    {
                        if (m_msResultsWrapper.Exists)
                        {
                            IPSetLineDefinitions pSetLineDefinitions =
                               m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as
                                IPSetLineDefinitions;

                            m_msResultsWrapper.IQualPlotControlBase.SelectedPaneBorderColor =
                                                               pSetLineDefinitions.SelectedPaneBorderLineDefinition.Color;
                            m_msResultsWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor =
                                                               pSetLineDefinitions.BaselineLineDefinition.Color;


                            m_msResultsWrapper.IQualPlotControlBase.ShowGridlines =
                                                                                pSetLineDefinitions.ShowPlotGrid;

                            m_msResultsWrapper.IQualPlotControlBase.LinePreference =
                                                     pSetLineDefinitions.MsLinePreference;

                            // As in the chrom loader, this keeps the current font family and
                            // replaces only the size and style.
                            m_msResultsWrapper.IQualPlotControlBase.Font =
                                new System.Drawing.Font(
                                    m_msResultsWrapper.IQualPlotControlBase.Font.FontFamily,
                                    pSetLineDefinitions.PlotFontSize,
                                    pSetLineDefinitions.PlotFontStyle);

                        }
                    }

                    // MS peak labels use the same label rules as the chromatogram: vertical
                    // labels, inverted top-plot-only flag, and a collision flag that picks ShowAll
                    // or ShowNonOverlapping.
                    if (loadAll || foundMSPeakLabel)
                    {
                        // MS Peak Label
                        if (m_msResultsWrapper.Exists)
                        {
                            IPSetPeakLabel pSetMsPeakLabel =
                                         m_AppManager[QualAppSettingsMethod.ParamKeyMsPeakLabel] as
                                           IPSetPeakLabel;

                            m_msResultsWrapper.IQualPlotControlBase.VerticalPeakLabels =
                                                               pSetMsPeakLabel.VerticalLabels;
                            // LabelTopPlotOnly = false gives ShowPeakLabelsForAllSeries = true, so
                            // every series on the plot gets labels.
                            m_msResultsWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries =
                                                               !pSetMsPeakLabel.LabelTopPlotOnly;

                            if (pSetMsPeakLabel.AllowLabelCollisions)
                            {
                                m_msResultsWrapper.IQualPlotControlBase.PeakLabelMode =
                                                               PeakLabelMode.ShowAll;
                            }
                            else
                            {
                                m_msResultsWrapper.IQualPlotControlBase.PeakLabelMode =
                                                                PeakLabelMode.ShowNonOverlapping;
                            }
                        }
                    }
                    // MS/MS labels are handed over as a whole settings object rather than copied
                    // property by property.
                    if (loadAll || foundMSMSPeakLabel)
                    {
                        // MSMS Peak Label
                        if (m_msResultsWrapper.Exists)
                        {
                            IPSetMSMSPeakLabel pSetMSMSPeakLabel =
                                          m_AppManager[QualAppSettingsMethod.ParamKeyMSMSPeakLabel] as
                                            IPSetMSMSPeakLabel;
                            // Assigns the IPSetMSMSPeakLabel retrieved from m_AppManager directly
                            // to BYIonSettings.
                            m_msResultsWrapper.IQualPlotControlBase.BYIonSettings = pSetMSMSPeakLabel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Traces the error and rethrows it unchanged, as the chrom loader does.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                // Re-enables the spectra toolbar's events whether the load succeeded or threw.
                spectraToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion LoadOtherSettings
    }
    #endregion class ObroNex
}
