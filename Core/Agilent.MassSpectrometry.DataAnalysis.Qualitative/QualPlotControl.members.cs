/*
 * Turns the staged compound and spectrum items into a comparison plot, and forwards plot settings
 * and annotation calls to the inner display. ProcessReceivedDataItems promotes pending items,
 * looks up search results on the spectrum or the compound, and picks a hit. It passes that hit's
 * library and target spectra to PopulatePlotControl, which normalizes copies, builds a negated
 * library copy and shows four derived items in display groups 1 to 3. ClearAll empties the inner
 * display and the item fields. UpdateUIControls then shows either the plot or the no-data label,
 * depending on whether a target item exists.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>Qualitative Plot Control</summary>
    public partial class QualPlotControl : IQualPlotControl
    {
        /// <summary>
        /// Source CompoundResultPlus or IndientifiedCompound
        /// </summary>
        IDataItem IQualPlotControl.CompoundDataItem
        {
            // Reading returns the current compound, but writing only stages it as pending. The
            // getter keeps returning the old compound until the next promotion while paused.
            get { return m_CompoundDataItem; }
            set { m_CompoundReceivedDuringPause = value; }
        }

        /// <summary>
        /// Whether display the highlighter hit or top hit
        /// </summary>
        bool IQualPlotControl.DisplayHighlightedHit
        {
            // Reads the flag that GetBestHit checks.
            get
            {
                return m_DisplayHighlightedHit;
            }
            // Setting reprocesses at once. While paused this promotes the pending items; otherwise
            // it re-picks the hit for the current items.
            set
            {
                m_DisplayHighlightedHit = value;
                ProcessReceivedDataItems();
            }
        }

        /// <summary>
        /// Source Spectrum.  Spectrum or IdentifiedSpectrum
        /// </summary>
        IDataItem IQualPlotControl.SpectrumDataItem
        {
            // Same staging rule as CompoundDataItem: the getter returns the current spectrum and
            // the setter writes the pending one.
            get { return m_SpectrumDataItem; }
            set { m_SpectrumReceivedDuringPause = value; }
        }

        #region IQualPlotControlBase members
        bool IQualPlotControlBase.CanUnzoomStep
        {
            // The zoom members act on the inner control.
            get { return (m_spectrumPlotControl.CanUnzoomStep); }
        }

        void IQualPlotControlBase.ChangeZoomRange(bool xrange, IDataItem dataitem)
        {
            (m_spectrumPlotControl).ChangeZoomRange(xrange, dataitem);
        }

        void IQualPlotControlBase.ChangeZoomRangeForPane(IRange xRange, IRange yRange)
        {
            // Forwarded only if the inner control implements this interface; otherwise the call
            // has no effect.
            IQualPlotControlBase uiSpectrumPlot = m_spectrumPlotControl as IQualPlotControlBase;
            if (uiSpectrumPlot != null)
            {
                uiSpectrumPlot.ChangeZoomRangeForPane(xRange, yRange);
            }
        }

        void IQualPlotControlBase.CopyPageToClipboard()
        {
            m_spectrumPlotControl.CopyPageToClipboard();
        }

        void IQualPlotControlBase.CopyPageToClipboard(ClipboardDataFlag flag, IDataItem[] dataItems)
        {
            // Important! This is required for ChromWriter to copy the page!
            string xml = CoreUtilities.ConvertFXDatatoXMLString(flag, dataItems);
            // The page's picture and the plotted data's XML (when asked for) go on the clipboard
            // together.
            System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();
            // Empty XML adds no XML format, so the data object then holds only what the inner
            // control adds.
            if (xml.Length > 0) dataObject.SetData(CoreUtilities.ClipboardFormatSpectraXml, xml);
            // The inner control adds its page content to the same data object.
            m_spectrumPlotControl.CopyPageToClipboard(dataObject);
            // Passing true keeps the data on the clipboard after this application exits.
            System.Windows.Forms.Clipboard.SetDataObject(dataObject, true);
        }

        bool IQualPlotControlBase.FillPeaksWithTrafficLightColors
        {
            get
            {
                return m_spectrumPlotControl.FillPeaksWithTrafficLightColors;
            }
            set
            {
                m_spectrumPlotControl.FillPeaksWithTrafficLightColors = value;
            }
        }

        /// <summary>
        /// Focus, Font and Invalidate act on the inner control rather than on this wrapper.
        /// </summary>
        bool IQualPlotControlBase.Focus()
        {
            return ((System.Windows.Forms.Control)m_spectrumPlotControl).Focus();
        }

        Font IQualPlotControlBase.Font
        {
            get
            {
                return ((System.Windows.Forms.Control)m_spectrumPlotControl).Font;
            }
            set
            {
                ((System.Windows.Forms.Control)m_spectrumPlotControl).Font = value;
            }
        }

        void IQualPlotControlBase.Invalidate()
        {
            ((System.Windows.Forms.Control)m_spectrumPlotControl).Invalidate();
        }

        /// <summary>
        /// This and the settings below are stored only on the inner control; this class keeps no
        /// copy.
        /// </summary>
        LinePreference IQualPlotControlBase.LinePreference
        {
            get
            {
                return m_spectrumPlotControl.LinePreference;
            }
            set
            {
                m_spectrumPlotControl.LinePreference = value;
            }
        }

        bool IQualPlotControlBase.LinkAllAxesY
        {
            get
            {
                return m_spectrumPlotControl.LinkAllAxesY;
            }
            set
            {
                m_spectrumPlotControl.LinkAllAxesY = value;
            }
        }

        short IQualPlotControlBase.MaxNumRowsPerPage
        {
            get
            {
                return m_spectrumPlotControl.MaxNumRowsPerPage;
            }
            set
            {
                m_spectrumPlotControl.MaxNumRowsPerPage = value;
            }
        }

        MouseTool IQualPlotControlBase.MouseTool
        {
            get
            {
                return m_spectrumPlotControl.MouseTool;
            }
            set
            {
                m_spectrumPlotControl.MouseTool = value;
            }
        }

        PaneMode IQualPlotControlBase.PaneMode
        {
            get
            {
                return m_spectrumPlotControl.PaneMode;
            }
            set
            {
                m_spectrumPlotControl.PaneMode = value;
            }
        }

        Agilent.MassSpectrometry.GUI.Plot.PeakLabelMode IQualPlotControlBase.PeakLabelMode
        {
            get
            {
                return m_spectrumPlotControl.PeakLabelMode;
            }
            set
            {
                m_spectrumPlotControl.PeakLabelMode = value;
            }
        }

        Color IQualPlotControlBase.PeakStartEndTickMarkColor
        {
            get
            {
                return m_spectrumPlotControl.PeakStartEndTickMarkColor;
            }
            set
            {
                m_spectrumPlotControl.PeakStartEndTickMarkColor = value;
            }
        }

        Color IQualPlotControlBase.SelectedPaneBorderColor
        {
            get
            {
                return m_spectrumPlotControl.SelectedPaneBorderColor;
            }
            set
            {
                m_spectrumPlotControl.SelectedPaneBorderColor = value;
            }
        }

        void IQualPlotControlBase.SetVisibleSymbolKeys(List<string> keys)
        {
            m_spectrumPlotControl.SetVisibleSymbolKeys(keys);
        }

        bool IQualPlotControlBase.ShowGridlines
        {
            get
            {
                return m_spectrumPlotControl.ShowGridlines;
            }
            set
            {
                m_spectrumPlotControl.ShowGridlines = value;
            }
        }

        bool IQualPlotControlBase.ShowPeakLabelsForAllSeries
        {
            get
            {
                return m_spectrumPlotControl.ShowPeakLabelsForAllSeries;
            }
            set
            {
                m_spectrumPlotControl.ShowPeakLabelsForAllSeries = value;
            }
        }

        int IQualPlotControlBase.TopPlot
        {
            get
            {
                return m_spectrumPlotControl.TopPlot;
            }
            set
            {
                m_spectrumPlotControl.TopPlot = value;
            }
        }

        bool IQualPlotControlBase.VerticalPeakLabels
        {
            get
            {
                return m_spectrumPlotControl.VerticalPeakLabels;
            }
            set
            {
                m_spectrumPlotControl.VerticalPeakLabels = value;
            }
        }

        IPSetMSMSPeakLabel IQualPlotControlBase.BYIonSettings
        {
            get
            {
                return m_spectrumPlotControl.BYIonSettings;
            }
            set
            {
                m_spectrumPlotControl.BYIonSettings = value;
            }
        }
        #endregion

        /// <summary>
        /// Clear the plot
        /// </summary>
        /// <param name="all">To clear all including waiting </param>
        private void ClearAll(bool all)
        {
            // Pause, Reset and Resume on the inner display empty it as one batch.
            m_spectrumUpdateDisplay.Pause();
            m_spectrumUpdateDisplay.Reset();
            m_spectrumUpdateDisplay.Resume();
            // Drops the source items and all four derived items; the null target is what makes
            // UpdateUIControls show the label.
            m_CompoundDataItem = null;
            m_SpectrumQualDataItem = null;
            m_SpectrumDataItem = null;
            m_MirrorPosQualDataItem = null;
            m_MirrorNegQualDataItem = null;
            m_HitQualDataItem = null;
            // With all set to false, pending items survive, so UpdateItem can clear the plot and
            // still stage a replacement.
            if (all)
            {
                m_CompoundReceivedDuringPause = null;
                m_SpectrumReceivedDuringPause = null;
            }
            UpdateUIControls();
        }

        private void ProcessReceivedDataItems()
        {
            // While paused, pending items replace the current ones, nulls included; when not
            // paused, the current items are reused.
            if (m_paused)
            {
                m_CompoundDataItem = m_CompoundReceivedDuringPause;
                m_CompoundReceivedDuringPause = null;

                m_SpectrumDataItem = m_SpectrumReceivedDuringPause;
                m_SpectrumReceivedDuringPause = null;
            }

            // Without a spectrum nothing more happens, and whatever is already plotted stays.
            if (m_SpectrumDataItem == null)
            {
                return;
            }

            IMassSpectrum spectrum = m_SpectrumDataItem.InnerDataObject as IMassSpectrum;

            ISpectralLibrarySearchResult result = null;
            ICombinedIDResultsPlus combineResults = null;
            ICompound compound = null;

            // An identified spectrum carries its own results, so it is read first even when a
            // compound is current. Otherwise the compound's results are used, and with no
            // compound, the spectrum's data.
            if ((spectrum != null) && (spectrum.Description.SpecType == SpecType.IdentifiedSpectrum))
            {
                IFXData data = m_SpectrumDataItem.DataObj as IFXData;
                // Combined ID results win. The plain library search result is read only when there
                // are none, so at most one of combineResults and result is set.
                combineResults = data.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

                if (combineResults == null)
                {
                    result = data.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                }
            }
            else if (m_CompoundDataItem != null)
            {
                compound = m_CompoundDataItem.InnerDataObject as ICompound;

                combineResults = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

                if (combineResults == null)
                {
                    result = compound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                }
            }
            else
            {
                IFXData data = m_SpectrumDataItem.DataObj as IFXData;
                combineResults = data.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                if (combineResults == null)
                {
                    result = data.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                }
            }

            // Collision-energy path, used only in the compound branch with a nonzero
            // CollisionEnergyLibraryHitID. It finds that ID among the best merged hit's library
            // hits, then the compound's library search hit with the same energy, name and score.
            // Unlike the paths below it does not consult Exhibit; with no match it falls through.
            if ((compound != null) && (combineResults != null) && (combineResults.CollisionEnergyLibraryHitID != 0))
            {
                MergedIDHitPlus matchHit = (MergedIDHitPlus)combineResults.GetBest();
                if (matchHit != null)
                {
                    var libHitCollection = matchHit.LibraryHitList.Where(ceHit => ceHit.ID == combineResults.CollisionEnergyLibraryHitID);
                    // Read from the compound directly, because result stays null whenever combined
                    // results exist.
                    var ceResult = compound.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                    if ((ceResult != null) && libHitCollection.Any())
                    {
                        ILibHitPerCE ceLibHit = libHitCollection.First();
                        LibHitPerCE ceLibHitResults = ceLibHit as LibHitPerCE;
                        // The presence check uses the same CompoundName key as the value read next.
                        if (ceLibHitResults.ValueDictionary.ContainsKey(ResultAttribute.CompoundName))
                        {
                            string ceHitCompound = (string)ceLibHitResults.ValueDictionary[ResultAttribute.CompoundName];
                            // Energies and scores are compared after scaling by 100 and
                            // truncating, which is two decimal places. For example, energies
                            // 20.456 and 20.451 both give 2045 and match, while 21.0 gives 2100
                            // and does not. The library hit's MatchScore is compared with the
                            // search hit's MatchFactor.
                            int ceHitEnergyInt = (int)(ceLibHit.CollisionEnergy * 100d);
                            int ceHitScoreInt = (int)(ceLibHit.MatchScore * 100d);
                            var hitCollection = ceResult.Hits.Where(hit => ((int)(hit.CollisionEnergy * 100d) == ceHitEnergyInt)
                                                                        && (hit.CompoundName == ceHitCompound)
                                                                        && ((int)(hit.MatchFactor * 100d) == ceHitScoreInt));
                            if (hitCollection.Any())
                            {
                                var hit = hitCollection.First();
                                PopulatePlotControl(hit.LibrarySpectrum, hit.TargetSpectrum);
                                return;
                            }
                        }
                    }
                }
            }

            // Otherwise the best merged hit is shown if the spectrum is exhibited and the hit has
            // a library spectrum; failing either check clears the plot and pending items.
            IMergedIDHitPlus bestHit = null;
            if (combineResults != null)
            {
                bestHit = combineResults.GetBest();
            }

            if (bestHit != null)
            {
                if (m_SpectrumDataItem.DisplayPreferences.Exhibit == true)
                {
                    if (bestHit.LibrarySpectrum != null)
                    {
                        PopulatePlotControl(bestHit.LibrarySpectrum, bestHit.TargetSpectrum);
                    }
                    else
                    {
                        ClearAll(true);
                    }
                }
                else
                {
                    ClearAll(true);
                }
            }
            else
            {
                // Without combined results the single search result decides; a null result also
                // gives no hit and clears everything.
                ISpectralLibrarySearchHit hit = GetBestHit(result);
                if ((hit != null) && (m_SpectrumDataItem.DisplayPreferences.Exhibit == true))
                {
                    PopulatePlotControl(hit.LibrarySpectrum, hit.TargetSpectrum);
                }
                else
                {
                    ClearAll(true);
                }
            }
        }

        /// <summary>
        /// Returns null for a null result. When DisplayHighlightedHit is set and no hit is
        /// highlighted, it falls back to the best hit.
        /// </summary>
        private ISpectralLibrarySearchHit GetBestHit(ISpectralLibrarySearchResult result)
        {
            ISpectralLibrarySearchHit hit = null;

            if (result != null)
            {
                if (m_DisplayHighlightedHit == true)
                {
                    hit = result.GetHighlightedHit();
                    if (hit == null)
                    {
                        hit = result.GetBest();
                    }
                }
                else
                {
                    hit = result.GetBest();
                }
            }

            return hit;
        }

        /// <summary>
        /// Builds and shows the four derived items from a library spectrum and a target spectrum.
        /// </summary>
        private void PopulatePlotControl(ISpectrum resultSpec, ISpectrum targetSpectrum)
        {
            if (m_SpectrumDataItem == null)
            {
                throw new Exception("Compound or user spectra missing");
            }

            // An explicit target spectrum wins; otherwise the source item's own data is used. The
            // target and the library are each cloned, and the clone is normalized with
            // NormalizeMaxTo100, which puts both on the same scale.
            IFXData targetData = targetSpectrum != null ? targetSpectrum as IFXData : m_SpectrumDataItem.DataObj as IFXData;
            IFXData targetClone = targetData.Clone();
            FXDataBase.ComputeAndSetNormalizationInfo(NormalizationModes.NormalizeMaxTo100, new FXDataBase[] { targetClone as FXDataBase });

            resultSpec = resultSpec as ISpectrum;
            IFXData libraryData = resultSpec as IFXData;
            IFXData libraryClone = libraryData.Clone();
            FXDataBase.ComputeAndSetNormalizationInfo(NormalizationModes.NormalizeMaxTo100, new FXDataBase[] { libraryClone as FXDataBase });

            // The mirror trace is a further clone of the normalized library, negated by m_math2d,
            // with its peak list emptied.
            IFXData mirrorHit = libraryClone.Clone();
            m_math2d.Multiply(ref mirrorHit, -1.0f);

            mirrorHit.PeakList.Clear();

            // Reuse path: the existing target belongs to this same source spectrum. The four items
            // get new data and preferences and are sent as Set updates in one pause and resume
            // batch, keeping their IDs.
            if ((m_SpectrumQualDataItem != null) && (m_SpectrumQualDataItem.ItemId == m_SpectrumDataItem.ItemID))
            {
                m_SpectrumQualDataItem.DataObj = targetClone;
                FormatPlotPreferences_TargetSpectrum(m_SpectrumDataItem, m_SpectrumQualDataItem);

                m_MirrorPosQualDataItem.DataObj = targetClone;
                FormatPlotPreferences_MirrorPosSpectrum(m_SpectrumDataItem, m_MirrorPosQualDataItem);

                m_MirrorNegQualDataItem.DataObj = mirrorHit;
                FormatPlotPreferences_MirrorNegSpectrum(m_SpectrumDataItem, m_MirrorNegQualDataItem);

                m_HitQualDataItem.DataObj = libraryClone;
                FormatPlotPreferences_HitSpectrum(m_SpectrumDataItem, m_HitQualDataItem);

                QualPlotDataActionItem addItem1 = new QualPlotDataActionItem(m_SpectrumQualDataItem as IDataItem, DataAction.Set);
                QualPlotDataActionItem addItem2 = new QualPlotDataActionItem(m_MirrorPosQualDataItem as IDataItem, DataAction.Set);
                // Set is used for all four items, as each already exists in the display.
                QualPlotDataActionItem addItem3 = new QualPlotDataActionItem(m_MirrorNegQualDataItem as IDataItem, DataAction.Set);
                QualPlotDataActionItem addItem4 = new QualPlotDataActionItem(m_HitQualDataItem  as IDataItem, DataAction.Set);

                m_spectrumUpdateDisplay.Pause();                

                m_spectrumUpdateDisplay.UpdateItem(addItem1, false);
                m_spectrumUpdateDisplay.UpdateItem(addItem2, false);
                m_spectrumUpdateDisplay.UpdateItem(addItem3, false);
                m_spectrumUpdateDisplay.UpdateItem(addItem4, false);

                m_spectrumUpdateDisplay.Resume();
            }
            else
            {
                // New source: four items are created with IDs offset from the source ItemID, for
                // example 7, 27, 37 and 47. The inner display is reset and they are added in one
                // batch.
                m_SpectrumQualDataItem = new QualPlotDataItem(m_SpectrumDataItem);
                m_SpectrumQualDataItem.ItemId = m_SpectrumDataItem.ItemID;
                m_SpectrumQualDataItem.DataObj = targetClone;
                FormatPlotPreferences_TargetSpectrum(m_SpectrumDataItem, m_SpectrumQualDataItem);

                m_MirrorPosQualDataItem = new QualPlotDataItem(m_SpectrumDataItem);
                m_MirrorPosQualDataItem.ItemId = m_SpectrumDataItem.ItemID + 20;
                // The target item and the positive mirror share the same normalized clone.
                m_MirrorPosQualDataItem.DataObj = targetClone;
                FormatPlotPreferences_MirrorPosSpectrum(m_SpectrumDataItem, m_MirrorPosQualDataItem);

                m_MirrorNegQualDataItem = new QualPlotDataItem(m_SpectrumDataItem);
                m_MirrorNegQualDataItem.ItemId = m_SpectrumDataItem.ItemID + 30;
                m_MirrorNegQualDataItem.DataObj = mirrorHit;
                FormatPlotPreferences_MirrorNegSpectrum(m_SpectrumDataItem, m_MirrorNegQualDataItem);

                m_HitQualDataItem = new QualPlotDataItem(m_SpectrumDataItem);
                m_HitQualDataItem.ItemId = m_SpectrumDataItem.ItemID + 40;
                m_HitQualDataItem.DataObj = libraryClone;
                FormatPlotPreferences_HitSpectrum(m_SpectrumDataItem, m_HitQualDataItem);

                m_spectrumUpdateDisplay.Pause();
                m_spectrumUpdateDisplay.Reset();
                m_spectrumUpdateDisplay.AddItem(m_SpectrumQualDataItem as IDataItem, false);
                m_spectrumUpdateDisplay.AddItem(m_MirrorPosQualDataItem as IDataItem, false);
                m_spectrumUpdateDisplay.AddItem(m_MirrorNegQualDataItem as IDataItem, false);
                m_spectrumUpdateDisplay.AddItem(m_HitQualDataItem as IDataItem, false);                
                m_spectrumUpdateDisplay.Resume();
            }

            // The x-axis line goes in the mirror's display group, 2, where the target and the
            // negated library face each other.
            m_spectrumPlotControl.ShowXAxisLine = true;
            m_spectrumPlotControl.ShowXAxisGroupID = m_MirrorNegQualDataItem.DisplayPreferences.DisplayGroup;

            // Rescales both axes to the new normalized and negated data.
            m_spectrumPlotControl.Autoscale(PlotAutoscaleMode.Both);

            UpdateUIControls();
        }

        /// <summary>
        /// Each formatter starts from a clone of the source item's display preferences, sets the
        /// display group, and lets the data initialize the plot preferences last. The target goes
        /// in group 1, with structure display off.
        /// </summary>
        private static void FormatPlotPreferences_TargetSpectrum(IDataItem srcDataItem, IQualPlotDataItem destDataItem)
        {
            destDataItem.DisplayPreferences = srcDataItem.DisplayPreferences.Clone();
            destDataItem.DisplayPreferences.DisplayGroup = 1;

            IPlotPreferences plotPrefs = destDataItem.DisplayPreferences as IPlotPreferences;
            if (plotPrefs != null)
            {
                plotPrefs.ShowStructure = false;
                (destDataItem.DataObj as IFXData).InitializePlotPreferences(plotPrefs);
            }
        }

        private static void FormatPlotPreferences_MirrorPosSpectrum(IDataItem srcDataItem, IQualPlotDataItem destDataItem)
        {
            destDataItem.DisplayPreferences = srcDataItem.DisplayPreferences.Clone();
            destDataItem.DisplayPreferences.DisplayGroup = 2;

            IPlotPreferences plotPrefs = destDataItem.DisplayPreferences as IPlotPreferences;
            if (plotPrefs != null)
            {
                // Negative values are not suppressed in group 2, which holds the negated library
                // copy.
                plotPrefs.SuppressNegative = false;
                plotPrefs.ShowStructure = false;
                (destDataItem.DataObj as IFXData).InitializePlotPreferences(plotPrefs);
            }
        }

        private static void FormatPlotPreferences_MirrorNegSpectrum(IDataItem srcDataItem, IQualPlotDataItem destDataItem)
        {
            destDataItem.DisplayPreferences = srcDataItem.DisplayPreferences.Clone();
            destDataItem.DisplayPreferences.DisplayGroup = 2;
            // Library traces use the shared library color and clear the annotation list copied
            // from the source item.
            destDataItem.DisplayPreferences.LineDefinition.Color = m_librarySpectrumColor;

            IPlotPreferences plotPrefs = destDataItem.DisplayPreferences as IPlotPreferences;
            if (plotPrefs != null)
            {
                plotPrefs.AnnotationList.Annotations.Clear();
                plotPrefs.SuppressNegative = false;
                plotPrefs.ShowStructure = false;
                (destDataItem.DataObj as IFXData).InitializePlotPreferences(plotPrefs);
            }
        }

        private static void FormatPlotPreferences_HitSpectrum(IDataItem srcDataItem, IQualPlotDataItem destDataItem)
        {
            destDataItem.DisplayPreferences = srcDataItem.DisplayPreferences.Clone();
            // Group 3 shows the library hit upright, on its own.
            destDataItem.DisplayPreferences.DisplayGroup = 3;
            destDataItem.DisplayPreferences.LineDefinition.Color = m_librarySpectrumColor;

            IPlotPreferences plotPrefs = destDataItem.DisplayPreferences as IPlotPreferences;
            if (plotPrefs != null)
            {
                plotPrefs.AnnotationList.Annotations.Clear();
                plotPrefs.ShowStructure = false;
                (destDataItem.DataObj as IFXData).InitializePlotPreferences(plotPrefs);
            }
        }

        /// <summary>
        /// The plot is visible exactly when a target item exists; otherwise the label is visible.
        /// </summary>
        private void UpdateUIControls()
        {
            if (m_SpectrumQualDataItem == null)
            {
                m_spectrumPlotControl.Visible = false;
                m_NodataLabel.Visible = true;
                return;
            }
            else
            {
                m_spectrumPlotControl.Visible = true;
                m_NodataLabel.Visible = false;
            }
        }

        #region event handers
        /// <summary>
        /// Each handler below passes an inner display event to the matching On... method.
        /// </summary>
        private void m_spectrumGraphicsDisplay_ExtractDefaultEvent(object sender, UIGraphicsExtractDefaultEventArgs e)
        {
            OnExtractDefaultEvent(e);
        }

        private void m_spectrumGraphicsDisplay_ChangeOverlaidModeEvent(object sender, UIGraphicsOverlaidModeEventArgs e)
        {
            OnChangeOverlaidModeEvent(e);
        }

        private void m_spectrumGraphicsDisplay_ChangeMouseModeEvent(object sender, UIGraphicsMouseModeEventArgs e)
        {
            OnChangeMouseModeEvent(e);
        }

        private void m_spectrumGraphicsDisplay_ManualIntegrationEvent(object sender, UIGraphicsManualIntegrationEventArgs e)
        {
            OnManualIntegrationEvent(e);
        }

        private void m_spectrumGraphicsDisplay_AdjustPeakThresholdEvent(object sender, UIGraphicsAdjustPeakThresholdEventArgs e)
        {
            OnAdjustPeakThresholdEvent(e);
        }

        private void m_spectrumUpdateDisplay_ChangeMarkEvent(object sender, UIUpdateMarkEventArgs e)
        {
            OnChangeMarkEvent(e);
        }

        private void m_spectrumUpdateDisplay_ShowContextMenuEvent(object sender, UIDisplayContextMenuEventArgs e)
        {
            OnShowContextMenuEvent(e);
        }

        private void m_spectrumUpdateDisplay_HighlightPeaksEvent(object sender, UIDisplayHighlightPeaksEventArgs e)
        {
            // not required
        }

        private void m_spectrumUpdateDisplay_DeleteEvent(object sender, EventArgs e)
        {
            OnDeleteEvent(e);
        }

        private void m_spectrumUpdateDisplay_ChangeHighlightManyEvent(object sender, UIUpdateHighlightManyEventArgs e)
        {
            OnChangeHighlightManyEvent(e);
        }

        private void m_spectrumUpdateDisplay_ChangeHighlightEvent(object sender, UIUpdateHighlightEventArgs e)
        {
            OnChangeHighlightEvent(e);
        }

        private void m_spectrumPlotAnnotations_ChangeAnnotationEvent(object sender, UIUpdateAnnotationEventArgs e)
        {
            OnChangeAnnotationEvent(e);
        }
        #endregion

        /// <summary>Indicated this plot is the ISpectrumDifferenecePlot </summary>
        void ISpectrumDifferenecePlot.ShowSpectralDifference(IDataItem targetSpec, ISpectrum resultSpec, ISpectrum targetMSMSSpec)
        {
            // Plots a given library spectrum against a given spectrum item without any result
            // lookup. Both must be non-null and the item must be a spectrum, and the plot and all
            // staged items are cleared first.
            if ((targetSpec == null) || (resultSpec == null))
            {
                throw new ArgumentNullException("tagetSpec or resultSpec cannot be null");
            }

            if (targetSpec.ItemType != ItemType.Spectrum)
            {
                throw new ArgumentException("tagetSpec is not of type Spectrum");
            }

            ClearAll(true);

            // Assigned directly rather than staged, so no Pause is needed and m_CompoundDataItem
            // stays null.
            m_SpectrumDataItem = targetSpec;
            PopulatePlotControl(resultSpec, targetMSMSSpec);
        }

        /// <summary>
        /// Return true if any annotation exixts on display
        /// </summary>
        bool IUIPlotAnnotations.AnyAnnotationsExist
        {
            get
            {
                // The annotation members below pass straight through to the inner display.
                return m_spectrumPlotAnnotations.AnyAnnotationsExist;
            }
        }

        /// <summary>
        /// Return True if any annotation has been highlightted
        /// </summary>
        bool IUIPlotAnnotations.AnyHighlightedAnnotationsExist
        {
            get
            {
                return m_spectrumPlotAnnotations.AnyHighlightedAnnotationsExist;
            }
        }

        /// <summary>
        /// Mode for ActiveCaliper
        /// </summary>
        IsotopicMassAssignment IUIPlotAnnotations.CaliperMassAssignment
        {
            get
            {
                return m_spectrumPlotAnnotations.CaliperMassAssignment;
            }
            set
            {
                m_spectrumPlotAnnotations.CaliperMassAssignment = value;
            }
        }

        /// <summary>
        /// Measure tolerance for caliper when open
        /// </summary>
        double IUIPlotAnnotations.CaliperMassTolerance
        {
            get
            {
                return m_spectrumPlotAnnotations.CaliperMassTolerance;
            }
            set
            {
                m_spectrumPlotAnnotations.CaliperMassTolerance = value;
            }
        }

        /// <summary>
        /// Mass window type of active caliper
        /// </summary>
        E_MASSWINDOWTYPE IUIPlotAnnotations.CaliperMassWindowType
        {
            get
            {
                return m_spectrumPlotAnnotations.CaliperMassWindowType;
            }
            set
            {
                m_spectrumPlotAnnotations.CaliperMassWindowType = value;
            }
        }

        /// <summary>
        /// Measurement mode of the caliper
        /// </summary>
        CaliperMeasureMode IUIPlotAnnotations.PlotCaliperMeasureMode
        {
            get
            {
                return m_spectrumPlotAnnotations.PlotCaliperMeasureMode;
            }
            set
            {
                m_spectrumPlotAnnotations.PlotCaliperMeasureMode = value;
            }
        }

        /// <summary>
        /// Measurement type of the caliper
        /// </summary>
        CaliperType IUIPlotAnnotations.PlotCaliperType
        {
            get
            {
                return m_spectrumPlotAnnotations.PlotCaliperType;
            }
            set
            {
                m_spectrumPlotAnnotations.PlotCaliperType = value;
            }
        }

        /// <summary>
        /// To cancel all the add events before it is initiated
        /// </summary>
        void IUIPlotAnnotations.CancelAddAnnotation()
        {
            m_spectrumPlotAnnotations.CancelAddAnnotation();
        }

        /// <summary>
        /// event raised to notify that the display annotation 
        /// has been changed
        /// </summary>
        event UIUpdateAnnotationEventHandler IUIPlotAnnotations.ChangeAnnotationEvent
        {
            add
            {
                m_ChangeAnnotationEvent += value;
            }
            remove
            {
                m_ChangeAnnotationEvent -= value;
            }
        }

        /// <summary>raise the change annotation event</summary>
        private void OnChangeAnnotationEvent(UIUpdateAnnotationEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                // Re-raises annotation changes with the inner display's arguments unchanged.
                EventHelper.FireEventSynchronously(m_ChangeAnnotationEvent, new object[] { this, e });
            }
            #region catch and release
            catch (Exception ex)
            {
                #region Trace Catch
                System.Diagnostics.Trace.WriteLineIf(
                    QualPlotControl.ts.TraceError,
                    Tm.Caught,
                    ex.Message);
                #endregion
                throw;
            }
            #endregion
            #region Trace Exit
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    QualPlotControl.ts.TraceInfo,
                    Tm.Finish);
            }
            #endregion

        }
        /// <summary>
        /// Create and initialize an annotation
        /// </summary>
        /// <param name="category">Category of the new annotation</param>
        /// <param name="iAnnotation">Default vaulue</param>
        /// <returns>New annotation object</returns>
        IAnnotation IUIPlotAnnotations.CreateAndInit(AnnotationCategory category, IAnnotation iAnnotation)
        {
            return m_spectrumPlotAnnotations.CreateAndInit(category, iAnnotation);
        }

        /// <summary>
        /// Delete all annotations currently on display
        /// </summary>
        void IUIPlotAnnotations.DeleteAllAnnotations()
        {
            m_spectrumPlotAnnotations.DeleteAllAnnotations();
        }

        /// <summary>
        /// Delete the selected annotations
        /// </summary>
        void IUIPlotAnnotations.DeleteSelectedAnnotations()
        {
            m_spectrumPlotAnnotations.DeleteSelectedAnnotations();
        }

        /// <summary>
        /// Get selected annotations
        /// </summary>
        IAnnotation[] IUIPlotAnnotations.GetSelectedAnnotations()
        {
            return m_spectrumPlotAnnotations.GetSelectedAnnotations();
        }

        /// <summary>
        /// Get annotations
        /// </summary>
        IAnnotationList IUIPlotAnnotations.GetUpdatedAnnotationList()
        {
            return m_spectrumPlotAnnotations.GetUpdatedAnnotationList();
        }

        /// <summary>
        /// Merge selected annotations, such as calipers
        /// </summary>
        IAnnotation IUIPlotAnnotations.MergeSelectedAnnotations()
        {
            return m_spectrumPlotAnnotations.MergeSelectedAnnotations();
        }

        /// <summary>
        /// Select all annotations on display
        /// </summary>
        void IUIPlotAnnotations.SelectAllAnnotations()
        {
            m_spectrumPlotAnnotations.SelectAllAnnotations();
        }

        /// <summary>
        /// Update the selected annotation
        /// </summary>
        /// <param name="annotation">Update target</param>
        void IUIPlotAnnotations.UpdateSelectedAnnotation(IAnnotation annotation)
        {
            m_spectrumPlotAnnotations.UpdateSelectedAnnotation(annotation);
        }

        /// <summary>
        /// The three Cached... properties only store and return annotations that callers supply.
        /// </summary>
        public IAnnotation CachedDeltaMassCaliper
        {
            get
            {
                return m_deltaMassCaliper;
            }
            set
            {
                m_deltaMassCaliper = value;
            }
        }

        public IAnnotation CachedImageAnnotation
        {
            get
            {
                return m_imageAnnotation;
            }
            set
            {
                m_imageAnnotation = value;
            }
        }

        public IAnnotation CachedTextAnnotation
        {
            get
            {
                return m_textAnnotation;
            }
            set
            {
                m_textAnnotation = value;
            }
        }
    }
}
