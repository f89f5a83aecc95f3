/*
 * Wraps one inner spectrum plot display in a user control and exposes it through the display,
 * graphics and annotation interfaces the host uses. The constructor creates the inner display,
 * keeps three interface views of that one object, places it over a "no data" label and subscribes
 * to its events. The private On... methods re-raise those events to this control's own
 * subscribers, sometimes swapping in this control's items. Item changes follow a pause protocol:
 * AddItem, DeleteItem and UpdateItem throw unless Pause was called first. Those calls only stage
 * compound and spectrum items in pending fields, and Resume hands them to
 * ProcessReceivedDataItems, which builds the plot.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Qualitative MS/MS Plot Control, handling display of library search and combined search
    /// </summary>
    public partial class QualPlotControl : UserControl, IUIUpdateDisplay, IUIGraphicsDisplay, IQualPlotControl, IQualPlotControlBase, ISpectrumDifferenecePlot, IUIPlotAnnotations
    {
        /// <summary>
        /// Debug Trace Switch
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts =
            new System.Diagnostics.TraceSwitch("QualPlotControl", "Debugging");

        #region Members
        /// <summary>
        /// Inner plot control that does the drawing; it is assigned only in the constructor, so
        /// every other member can assume it exists.
        /// </summary>
        private SpectrumUIUpdateDisplay m_spectrumPlotControl;
        /// <summary>
        /// The three interface fields are views of the same object as m_spectrumPlotControl, so
        /// calls and event subscriptions go through the interface each member belongs to.
        /// </summary>
        private IUIUpdateDisplay m_spectrumUpdateDisplay;
        private IUIGraphicsDisplay m_spectrumGraphicsDisplay;
        private IUIPlotAnnotations m_spectrumPlotAnnotations;
        /// <summary>
        /// Line color for both library traces (the negated mirror copy and the upright hit);
        /// static, so every instance shares it.
        /// </summary>
        private static Color m_librarySpectrumColor = Color.Black;

        /// <summary>
        /// Current compound, set only when pending items are promoted; its description wins for the
        /// title, and DeleteItem matches against it first.
        /// </summary>
        private IDataItem m_CompoundDataItem = null;
        /// <summary>
        /// Pending compound staged by AddItem, UpdateItem or the CompoundDataItem setter; promotion
        /// copies it into m_CompoundDataItem even when it is null.
        /// </summary>
        private IDataItem m_CompoundReceivedDuringPause = null;

        /// <summary>
        /// Derived target item shown in display group 1; its ItemId equals the source spectrum's
        /// ItemID, and null means nothing is plotted, which is what UpdateUIControls checks.
        /// </summary>
        private IQualPlotDataItem m_SpectrumQualDataItem = null;
        /// <summary>
        /// Source spectrum item whose results drive the plot; PopulatePlotControl throws without
        /// it.
        /// </summary>
        private IDataItem m_SpectrumDataItem = null;
        /// <summary>
        /// Pending spectrum, promoted the same way as the pending compound.
        /// </summary>
        private IDataItem m_SpectrumReceivedDuringPause = null;
        /// <summary>
        /// Mirror pair in display group 2: the positive target copy (source ItemID plus 20) and the
        /// negated library copy (source ItemID plus 30).
        /// </summary>
        private IQualPlotDataItem m_MirrorPosQualDataItem = null;
        private IQualPlotDataItem m_MirrorNegQualDataItem = null;
        /// <summary>
        /// Upright library hit in display group 3, with ID source ItemID plus 40.
        /// </summary>
        private IQualPlotDataItem m_HitQualDataItem = null;
        /// <summary>
        /// When true, GetBestHit prefers the user's highlighted library hit over the best-scoring
        /// one.
        /// </summary>
        private bool m_DisplayHighlightedHit = false;
        /// <summary>
        /// Set by Pause and cleared by Resume; AddItem, DeleteItem and UpdateItem throw
        /// InvalidOperationException while it is false.
        /// </summary>
        private bool m_paused;

        /// <summary>
        /// Shown in place of the plot whenever no target item exists.
        /// </summary>
        private Label m_NodataLabel;
        /// <summary>
        /// The three annotation fields are plain storage behind the Cached... properties.
        /// </summary>
        private IAnnotation m_textAnnotation;
        private IAnnotation m_imageAnnotation;
        private IAnnotation m_deltaMassCaliper;

        #endregion

        #region events
        /// <summary>event to notify change in highlight</summary>
        protected event UIUpdateHighlightEventHandler m_ChangeHighlightEvent;

        /// <summary>event to notify change in highlight</summary>
        protected event UIUpdateHighlightManyEventHandler m_ChangeHighlightManyEvent;

        /// <summary>event to notify change in mark</summary>
        protected event UIUpdateMarkEventHandler m_ChangeMarkEvent;

        /// <summary>event raised to notify that the display has become empty and then should be removed from the UI</summary>
        protected event UIUpdateDeleteEventHandler m_DeleteEvent;
        
        /// <summary>event to notify show context menu</summary>
        protected event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;

        /// <summary>event to handle Adjust peak threshold</summary>
        protected event UIGraphicsAdjustPeakThresholdEventHandler m_AdjustPeakThresholdEvent;

        /// <summary>event to notify change in mouse mode</summary>
        protected event UIGraphicsMouseModeEventHandler m_ChangeMouseModeEvent;

        /// <summary>event to notify change to Overlaid mode</summary>
        protected event UIGraphicsOverlaidModeEventHandler m_ChangeOverlaidModeEvent;
        
        /// <summary>event to handle extract default</summary>
        protected event UIGraphicsExtractDefaultEventHandler m_ExtractDefaultEvent;
        
        /// <summary>event to notify change in manual integration region</summary>
        protected event UIGraphicsManualIntegrationEventHandler m_ManualIntegrationEvent;

        /// <summary>event raised to notify that the target update display annotation has been changed</summary>
        protected event UIUpdateAnnotationEventHandler m_ChangeAnnotationEvent;
        #endregion

        /// <summary>
        /// PopulatePlotControl uses this to multiply the library copy by -1 for the lower half of
        /// the mirror plot.
        /// </summary>
        IObjectMath2D m_math2d = new ObjMath2D();

        /// <summary>
        /// Qualitative Plot Control
        /// </summary>
        public QualPlotControl()
        {
            #region Trace Entry
            // Trace lines are written only when the switch named QualPlotControl is at Info level
            // (entry and exit) or Error level (caught exceptions).
            System.Diagnostics.Trace.WriteLineIf(QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                // The only inner display; the three interface fields below all point to this
                // instance.
                m_spectrumPlotControl = new SpectrumUIUpdateDisplay();

                m_spectrumUpdateDisplay = m_spectrumPlotControl;
                m_spectrumGraphicsDisplay = m_spectrumPlotControl;
                m_spectrumPlotAnnotations = m_spectrumPlotControl;

                // The label sits at 10,10 behind the docked plot and becomes visible only when
                // UpdateUIControls hides the plot.
                m_NodataLabel = new Label();
                m_NodataLabel.AutoSize = true;
                m_NodataLabel.Location = new System.Drawing.Point(10, 10);
                m_NodataLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                m_NodataLabel.Text = Resource1.QualTableStrings_NoData;
                m_NodataLabel.SendToBack();

                // Cast to the base control type so it can be docked over the whole client area.
                UIUpdateDisplayPlotControlBase spectrumPlotControl = (UIUpdateDisplayPlotControlBase)m_spectrumPlotControl;
                spectrumPlotControl.Dock = DockStyle.Fill;

                // The plot is brought to front again after both controls are added, and the label
                // sent back, so the plot covers the label.
                spectrumPlotControl.BringToFront();
                this.Controls.Add(m_NodataLabel);
                this.Controls.Add(spectrumPlotControl);
                spectrumPlotControl.BringToFront();
                m_NodataLabel.SendToBack();

                // Single pane per page, no anchoring, no list mode, unlinked Y axes and overlaid
                // pane mode; at most three rows per page.
                m_spectrumPlotControl.AnchorColumns = 0;
                m_spectrumPlotControl.AnchorRows = 0;
                m_spectrumPlotControl.BorderWidth = 2;
                m_spectrumPlotControl.DefaultPlotAreaBackColor = System.Drawing.SystemColors.Window;
                m_spectrumPlotControl.ListModeSupported = false;
                m_spectrumPlotControl.NumColumnsPerPage = 1;
                m_spectrumPlotControl.NumRowsPerPage = 1;
                m_spectrumPlotControl.PaneBorderColor = System.Drawing.SystemColors.Control;
                m_spectrumPlotControl.Panes.ColumnCount = 0;
                m_spectrumPlotControl.Panes.RowCount = 0;
                m_spectrumPlotControl.PaneSelectionMode = Agilent.MassSpectrometry.GUI.Plot.PaneSelectionMode.NoneSelected;
                m_spectrumPlotControl.SelectedPaneBorderColor = System.Drawing.Color.Cyan;
                m_spectrumPlotControl.LinkAllAxesY = false;
                m_spectrumPlotControl.MaxNumRowsPerPage = 3;
                m_spectrumPlotControl.PaneMode = PaneMode.OverlaidChromatogram;

                // Each inner event goes to a private handler that calls the matching On... method,
                // which re-raises it with this control as sender.
                m_spectrumGraphicsDisplay.AdjustPeakThresholdEvent +=
                    new UIGraphicsAdjustPeakThresholdEventHandler(m_spectrumGraphicsDisplay_AdjustPeakThresholdEvent);

                m_spectrumGraphicsDisplay.ChangeMouseModeEvent +=
                    new UIGraphicsMouseModeEventHandler(m_spectrumGraphicsDisplay_ChangeMouseModeEvent);

                m_spectrumGraphicsDisplay.ChangeOverlaidModeEvent +=
                    new UIGraphicsOverlaidModeEventHandler(m_spectrumGraphicsDisplay_ChangeOverlaidModeEvent);

                m_spectrumGraphicsDisplay.ExtractDefaultEvent +=
                    new UIGraphicsExtractDefaultEventHandler(m_spectrumGraphicsDisplay_ExtractDefaultEvent);

                m_spectrumGraphicsDisplay.ManualIntegrationEvent +=
                    new UIGraphicsManualIntegrationEventHandler(m_spectrumGraphicsDisplay_ManualIntegrationEvent);

                m_spectrumPlotAnnotations.ChangeAnnotationEvent +=
                    new UIUpdateAnnotationEventHandler(m_spectrumPlotAnnotations_ChangeAnnotationEvent);

                m_spectrumUpdateDisplay.ChangeHighlightEvent +=
                    new UIUpdateHighlightEventHandler(m_spectrumUpdateDisplay_ChangeHighlightEvent);

                m_spectrumUpdateDisplay.ChangeHighlightManyEvent +=
                    new UIUpdateHighlightManyEventHandler(m_spectrumUpdateDisplay_ChangeHighlightManyEvent);

                m_spectrumUpdateDisplay.ChangeMarkEvent +=
                    new UIUpdateMarkEventHandler(m_spectrumUpdateDisplay_ChangeMarkEvent);

                m_spectrumUpdateDisplay.DeleteEvent +=
                    new UIUpdateDeleteEventHandler(m_spectrumUpdateDisplay_DeleteEvent);

                m_spectrumUpdateDisplay.HighlightPeaksEvent +=
                    new UIUpdateHighlightPeaksEventHandler(m_spectrumUpdateDisplay_HighlightPeaksEvent);

                m_spectrumUpdateDisplay.ShowContextMenuEvent +=
                    new UIUpdateContextMenuEventHandler(m_spectrumUpdateDisplay_ShowContextMenuEvent);

                // No target item exists yet, so this hides the plot and shows the label.
                UpdateUIControls();
            }
            #region catch and release
            catch (Exception e)
            {
                #region Trace Catch
                // Logs the message, then rethrows with the original stack trace.
                System.Diagnostics.Trace.WriteLineIf(
                    QualPlotControl.ts.TraceError,
                    Tm.Caught,
                    e.Message);
                #endregion
                throw;
            }
            #endregion

            #region Trace Exit
            finally
            {
                // Exit trace runs on both the normal and the exception path.
                System.Diagnostics.Trace.WriteLineIf(
                    QualPlotControl.ts.TraceInfo,
                    Tm.Finish);
            }
            #endregion
        }

        #region IUIUpdateDisplay members
        void IUIUpdateDisplay.ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            throw new Exception("The method or operation is obsolete.");
        }

        void IUIUpdateDisplay.ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            throw new Exception("The method or operation is not obsolete.");
        }

        /// <summary>event to notify change in highlight</summary>
        event UIUpdateHighlightEventHandler IUIUpdateDisplay.ChangeHighlightEvent
        {
            // Subscribers are kept in the protected field that OnChangeHighlightEvent raises; the
            // other event accessors work the same way.
            add
            {
                m_ChangeHighlightEvent += value;
            }
            remove
            {
                m_ChangeHighlightEvent -= value;
            }
        }

        /// <summary>
        /// Forwards an inner highlight change only when its element is the target item, so changes
        /// on the mirror or hit items (IDs plus 20, 30, 40) are not passed on.
        /// </summary>
        private void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                if (e.ElementId == m_SpectrumQualDataItem.ItemId)
                {
                    EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, new object[] { this, e });
                }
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

        /// <summary>event to notify change in highlight as result of manipulation from control</summary>
        event UIUpdateHighlightManyEventHandler IUIUpdateDisplay.ChangeHighlightManyEvent
        {
            add
            {
                m_ChangeHighlightManyEvent += value;
            }
            remove
            {
                m_ChangeHighlightManyEvent -= value;
            }
        }

        /// <summary>
        /// Ignores the incoming change list and reports one change: the target item with its
        /// current Highlighted preference. Subscribers therefore see a single item for the whole
        /// comparison plot.
        /// </summary>
        private void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                ItemStateChange[] m_StateChanges = new ItemStateChange[1];
                m_StateChanges[0].itemId = m_SpectrumQualDataItem.ItemId;
                m_StateChanges[0].newState = m_SpectrumQualDataItem.DisplayPreferences.Highlighted;

                UIUpdateHighlightManyEventArgs tmpArgs = new UIUpdateHighlightManyEventArgs(m_StateChanges);

                EventHelper.FireEventSynchronously(m_ChangeHighlightManyEvent, new object[] { this, tmpArgs });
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

        /// <summary>event to notify change in mark</summary>
        event UIUpdateMarkEventHandler IUIUpdateDisplay.ChangeMarkEvent
        {
            add
            {
                m_ChangeMarkEvent += value;
            }
            remove
            {
                m_ChangeMarkEvent -= value;
            }
        }

        /// <summary>
        /// Forwards a mark change only when it names the source spectrum; the target item shares
        /// that ID, so its marks pass while marks on the mirror and hit items do not.
        /// </summary>
        private void OnChangeMarkEvent(UIUpdateMarkEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                if (e.ElementId == m_SpectrumDataItem.ItemID)
                {
                    EventHelper.FireEventSynchronously(m_ChangeMarkEvent, new object[] { this, e });
                }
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

        /// <summary>event to notify display is empty and should be removed</summary>
        event UIUpdateDeleteEventHandler IUIUpdateDisplay.DeleteEvent
        {
            add
            {
                m_DeleteEvent += value;
            }
            remove
            {
                m_DeleteEvent -= value;
            }
        }

        /// <summary>
        /// Re-raises the inner display's delete notification with the same arguments.
        /// </summary>
        private void OnDeleteEvent(EventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                EventHelper.FireEventSynchronously(m_DeleteEvent, new object[] { this, e });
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

        event UIUpdateHighlightPeaksEventHandler IUIUpdateDisplay.HighlightPeaksEvent
        {
            add
            {
                throw new Exception("The method or operation is not implemented.");
            }
            remove
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>event to context menu </summary>
        event UIUpdateContextMenuEventHandler IUIUpdateDisplay.ShowContextMenuEvent
        {
            add
            {
                m_ShowContextMenuEvent += value;
            }
            remove
            {
                m_ShowContextMenuEvent -= value;
            }
        }

        /// <summary>
        /// Plot context-menu arguments are rebuilt so the clicked item and the selected items are
        /// this control's target item, keeping location, peak numbers, ranges, unzoom flag and
        /// caliper click. Other argument types pass through as received.
        /// </summary>
        private void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
        {
            UIDisplayPlotContextMenuEventArgs plotEventArgs = e as UIDisplayPlotContextMenuEventArgs;

            if (plotEventArgs != null)
            {
                UIDisplayPlotContextMenuEventArgs menuArg =
                    new UIDisplayPlotContextMenuEventArgs(plotEventArgs.Location,
                        m_SpectrumQualDataItem as IDataItem,
                        plotEventArgs.PeakNumbers,
                        new IDataItem[] { m_SpectrumQualDataItem as IDataItem },
                        plotEventArgs.Ranges,
                        plotEventArgs.Unzoom,
                        plotEventArgs.ClickOnAnnotationCaliper);

                EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, new object[] { this, menuArg });
            }
            else
            {
                EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, new object[] { this, e });
            }
        }

        /// <summary>add item to display</summary>
        void IUIUpdateDisplay.AddItem(IDataItem dataItem, bool initiatedHere)
        {
            // Staging needs a prior Pause; nothing is drawn until Resume.
            if (!m_paused)
            {
                throw new InvalidOperationException("AddItem called when not Paused.");
            }

            // An exhibited compound replaces the pending compound, and an exhibited item of any
            // other type replaces the pending spectrum. An item that is not exhibited clears the
            // plot and both pending fields.
            if (dataItem.DisplayPreferences.Exhibit == true)
            {
                if (dataItem.ItemType == ItemType.Compound)
                {
                    m_CompoundReceivedDuringPause = dataItem;
                }
                else
                {
                    m_SpectrumReceivedDuringPause = dataItem;
                }
            }
            else
            {
                ClearAll(true);
            }
        }

        /// <summary>delete item from display </summary>
        void IUIUpdateDisplay.DeleteItem(IDataItem dataItem)
        {
            if (!m_paused)
            {
                throw new InvalidOperationException("DeleteItem called when not Paused.");
            }

            // Matches the deleted item against the compound when one is current, otherwise against
            // the spectrum. A match clears everything; with neither current the call returns
            // without effect.
            if (m_CompoundDataItem == null)
            {
                if (m_SpectrumDataItem == null)
                {
                    return;
                }
                if (m_SpectrumDataItem.ItemID == dataItem.ItemID)
                {
                    ClearAll(true);
                }
            }
            else
            {
                if (m_CompoundDataItem.ItemID == dataItem.ItemID)
                {
                    ClearAll(true);
                }
            }
        }

        /// <summary>get the display title</summary>
        string IUIUpdateDisplay.GetTitle()
        {
            // Title comes from the compound's description if there is a compound, then from the
            // spectrum's, otherwise it is empty.
            if (m_CompoundDataItem == null)
            {
                if (m_SpectrumDataItem == null)
                {
                    return string.Empty;
                }

                return m_SpectrumDataItem.DisplayPreferences.Description;
            }
            else
            {
                return m_CompoundDataItem.DisplayPreferences.Description;
            }
        }

        /// <summary>Does the display have data</summary>
        bool IUIUpdateDisplay.HasData()
        {
            // Answers from the inner display, or false if there is none.
            if (m_spectrumUpdateDisplay == null)
            {
                return false;
            }
            return m_spectrumUpdateDisplay.HasData();
        }

        /// <summary>Does the display have highlighted data</summary>
        bool IUIUpdateDisplay.HasHighlightedData()
        {
            if (m_spectrumUpdateDisplay == null)
            {
                return false;
            }
            return m_spectrumUpdateDisplay.HasHighlightedData();
        }

        /// <summary>pause all "add items" until resume is called</summary>
        void IUIUpdateDisplay.Pause()
        {
            // Sets only this control's flag; the inner display is paused separately, inside
            // ClearAll and PopulatePlotControl.
            m_paused = true;
        }

        /// <summary>Reorder display items</summary>
        void IUIUpdateDisplay.Reorder(IDataItem[] items)
        {
            // do nothing
        }

        /// <summary>reset display to initial screen</summary>
        void IUIUpdateDisplay.Reset()
        {
            // Clears the plot, the current items and the pending items.
            ClearAll(true);
        }

        /// <summary>resume previously paused activity, process delayed add and deletes</summary>
        void IUIUpdateDisplay.Resume()
        {
            // This must run before the flag is cleared, because ProcessReceivedDataItems promotes
            // pending items only while m_paused is true. Promotion replaces both current items, so
            // a kind with nothing pending becomes null.
            ProcessReceivedDataItems();
            m_paused = false;
        }

        /// <summary>Update a DataItem based on specified action item</summary>
        void IUIUpdateDisplay.UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            // Valid only while paused, like AddItem.
            if (!m_paused)
            {
                throw new InvalidOperationException("UpdateItem called when not Paused.");
            }

            // determine if the data will change
            bool bDataChanged = false;
            // following case essentially copied from Chrom - original comment says "keep this in sync with chrom"           
            switch (dataActionItem.Action)
            {
                // Actions that change which compounds or peaks exist clear the plot and current
                // items but keep pending items (ClearAll(false)), and mark the data as changed.
                case DataAction.Delete:
                case DataAction.DeleteAllCompounds:
                case DataAction.DeleteAllExtractedSpectra:
                case DataAction.EditCompoundIntegrationParameter:
                case DataAction.InterpolateCompounds:
                case DataAction.Insert:
                case DataAction.SplitCompound:
                case DataAction.ManualIntegrationRemoveBaselines:
                case DataAction.PopulateRangeFromExistingCompounds:
                case DataAction.CleanupRangeBetweenSpectralBinningG1834B:
                case DataAction.UndoCleanupRangeBetweenSpectralBinningG1834B:
                case DataAction.DeleteByCompoundType:
                    {
                        ClearAll(false);
                        bDataChanged = true;
                    }                            
                    break;
                
                // These actions, and RunExtract below, change values of the existing item and only
                // mark the data as changed.
                case DataAction.BaselineOffsetSubtract:
                case DataAction.ShiftY:
                case DataAction.Set:
                case DataAction.Subtract:      
                case DataAction.PopulateFlagForAutoScaling:
                    bDataChanged = true;
                    break;

                case DataAction.RunExtract:
                    bDataChanged = true;
                    break;
                // Any other action leaves the data unchanged.
                default:
                    bDataChanged = false;
                    break;
            }

            // Changed data stages the action's item. Unchanged data re-stages the current item of
            // the same kind, if any, so that Resume redraws it instead of promoting a null. Item
            // types other than compound and spectrum stage nothing.
            if (dataActionItem.DataItem.ItemType == ItemType.Compound)
            {
                if (bDataChanged == true)
                {
                    m_CompoundReceivedDuringPause = dataActionItem.DataItem;
                }
                else
                {
                    if (m_CompoundDataItem != null)
                    {
                        m_CompoundReceivedDuringPause = m_CompoundDataItem;
                    }
                }
            }
            else
            {
                if (dataActionItem.DataItem.ItemType == ItemType.Spectrum)
                {
                    if (bDataChanged == true)
                    {
                        m_SpectrumReceivedDuringPause = dataActionItem.DataItem;
                    }
                    else
                    {
                        if (m_SpectrumDataItem != null)
                        {
                            m_SpectrumReceivedDuringPause = m_SpectrumDataItem;
                        }
                    }
                }
            }
        }
        #endregion

        #region IUIGraphicsDisplay members

        /// <summary>
        /// Range adjustment, autoscale, mouse mode, overlaid mode and unzoom calls pass straight to
        /// the inner display.
        /// </summary>
        void IUIGraphicsDisplay.AdjustDisplayedRanges(IAdjustedExctrationRanges adjustedExtraction)
        {
            m_spectrumGraphicsDisplay.AdjustDisplayedRanges(adjustedExtraction);
        }

        void IUIGraphicsDisplay.AdjustPeakThreshold(bool enter, int ItemId)
        {
            throw new NotSupportedException();
        }

        void IUIGraphicsDisplay.Autoscale(PlotAutoscaleMode autoscaleMode)
        {
            m_spectrumGraphicsDisplay.Autoscale(autoscaleMode);
        }

        void IUIGraphicsDisplay.ChangeMouseMode(MouseTool mouseMode)
        {
            m_spectrumGraphicsDisplay.ChangeMouseMode(mouseMode);
        }

        RangeCollection IUIGraphicsDisplay.RetrieveSelectedRanges(int ItemId)
        {
            throw new NotSupportedException();
        }

        void IUIGraphicsDisplay.DisableOverlaidMode()
        {
            m_spectrumGraphicsDisplay.DisableOverlaidMode();
        }

        void IUIGraphicsDisplay.TopPlotNext()
        {
            throw new NotSupportedException();
        }

        void IUIGraphicsDisplay.TopPlotPrevious()
        {
            throw new NotSupportedException();
        }

        void IUIGraphicsDisplay.UnzoomStep()
        {
            m_spectrumGraphicsDisplay.UnzoomStep();
        }

        /// <summary>"RetrieveZoomRanges"</summary>
        SetXYZoomRangeParam[] IUIGraphicsDisplay.RetrieveZoomRanges()
        {
            // Returns at most one zoom range, the first one the inner display reports, or an empty
            // array.
            if (m_spectrumGraphicsDisplay != null)
            {
                SetXYZoomRangeParam[] zoomParams = m_spectrumGraphicsDisplay.RetrieveZoomRanges();
                if ((zoomParams != null) && (zoomParams.Length > 0))
                {
                    return new SetXYZoomRangeParam[] {zoomParams[0]};
                }
            }

            return new SetXYZoomRangeParam[] { };
        }

        /// <summary>TopPlot</summary>
        int IUIGraphicsDisplay.TopPlot
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>VisiblePlots</summary>
        int[] IUIGraphicsDisplay.VisiblePlots
        {
            // Lists only the source spectrum's ItemID, not the offset IDs of the mirror and hit
            // items.
            get
            {
                if (m_SpectrumDataItem != null)
                {
                    return new int[] { m_SpectrumDataItem.ItemID };
                }
                else
                {
                    return new int[] { } ;                    
                }
            }
        }

        /// <summary>Specifies whether to autoscale after each zoom</summary>
        bool IUIGraphicsDisplay.BoxZoomAutoScaleMode
        {
            get
            {
                // Box-zoom autoscale is stored on the inner display only.
                return m_spectrumGraphicsDisplay.BoxZoomAutoScaleMode;
            }
            set
            {
                m_spectrumGraphicsDisplay.BoxZoomAutoScaleMode = value;
            }
        }

        /// <summary>Adjust Peak Threshold event from GUI</summary>
        event UIGraphicsAdjustPeakThresholdEventHandler IUIGraphicsDisplay.AdjustPeakThresholdEvent
        {
            add
            {
                m_AdjustPeakThresholdEvent += value;
            }
            remove
            {
                m_AdjustPeakThresholdEvent -= value;
            }
        }

        /// <summary>
        /// Re-raises peak-threshold requests with the inner display's arguments unchanged.
        /// </summary>
        private void OnAdjustPeakThresholdEvent(UIGraphicsAdjustPeakThresholdEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                EventHelper.FireEventSynchronously(m_AdjustPeakThresholdEvent, new object[] { this, e });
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

        /// <summary>Mouse Mode change event raised from GUI</summary>
        event UIGraphicsMouseModeEventHandler IUIGraphicsDisplay.ChangeMouseModeEvent
        {
            add
            {
                m_ChangeMouseModeEvent += value;
            }
            remove
            {
                m_ChangeMouseModeEvent -= value;
            }
        }

        /// <summary>
        /// Re-raises mouse-mode changes unchanged.
        /// </summary>
        private void OnChangeMouseModeEvent(UIGraphicsMouseModeEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                EventHelper.FireEventSynchronously(m_ChangeMouseModeEvent, new object[] { this, e });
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

        /// <summary>Overlaid mode change event</summary>
        event UIGraphicsOverlaidModeEventHandler IUIGraphicsDisplay.ChangeOverlaidModeEvent
        {
            add
            {
                m_ChangeOverlaidModeEvent += value;
            }
            remove
            {
                m_ChangeOverlaidModeEvent -= value;
            }
        }

        /// <summary>
        /// Re-raises overlaid-mode changes unchanged.
        /// </summary>
        private void OnChangeOverlaidModeEvent(UIGraphicsOverlaidModeEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                EventHelper.FireEventSynchronously(m_ChangeOverlaidModeEvent, new object[] { this, e });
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

        /// <summary>Extract Default event from the GUI</summary>
        event UIGraphicsExtractDefaultEventHandler IUIGraphicsDisplay.ExtractDefaultEvent
        {
            add
            {
                m_ExtractDefaultEvent += value;
            }
            remove
            {
                m_ExtractDefaultEvent -= value;
            }
        }

        /// <summary>
        /// Rebuilds the arguments with the source spectrum item instead of the plotted item,
        /// keeping the extraction ranges, so listeners receive the user's spectrum rather than the
        /// normalized copy.
        /// </summary>
        private void OnExtractDefaultEvent(UIGraphicsExtractDefaultEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                UIGraphicsExtractDefaultEventArgs args = new UIGraphicsExtractDefaultEventArgs(e.RangeCollection, m_SpectrumDataItem);
                EventHelper.FireEventSynchronously(m_ExtractDefaultEvent, new object[] {this, args });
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

        /// <summary>Manual Integration from the GUI</summary>
        event UIGraphicsManualIntegrationEventHandler IUIGraphicsDisplay.ManualIntegrationEvent
        {
            add
            {
                m_ManualIntegrationEvent += value;
            }
            remove
            {
                m_ManualIntegrationEvent -= value;
            }
        }

        /// <summary>
        /// Rebuilds the arguments with the source spectrum's ItemID and the same start and end
        /// coordinates.
        /// </summary>
        private void OnManualIntegrationEvent(UIGraphicsManualIntegrationEventArgs e)
        {
            #region Trace Entry
            System.Diagnostics.Trace.WriteLineIf(
                QualPlotControl.ts.TraceInfo,
                Tm.Start);
            #endregion

            try
            {
                UIGraphicsManualIntegrationEventArgs args = new UIGraphicsManualIntegrationEventArgs(
                    m_SpectrumDataItem.ItemID, e.startX, e.startY, e.endX, e.endY);
                EventHelper.FireEventSynchronously(m_ManualIntegrationEvent, new object[] { this, args });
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

        #endregion
    }
}
