using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using AppLogic.Resources;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// In the main document tree, select a DeconvolutionMirrorPlotChild, changes the offset value based on
    /// data in the parent (DeconvolutionMirrorPlotParent) item, and other data. 
    /// If owner is not present, the command will fail.
    /// If spectrum not present, command fail.
    /// If peak list not present, fail.
    /// If anything does not match, fail as it indicates the document is corrupted.
    /// </summary>
    [CommandClass(CommandNames.CmdOffsetDeconvolutionMirrorPlot)]
    public class CmdOffsetDeconvolutionMirrorPlot : QualCommandBase
    {
        #region Fields
        /// <summary>
        /// The percent X-axis offset between the two mirror plots
        /// </summary>
        public const double XAxisOffset = 0.1;
        private int m_childPlotDataItemId;
        private bool m_offset;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for this command
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="childPlotDataItemId"></param>
        /// <param name="offset"></param>
        public CmdOffsetDeconvolutionMirrorPlot(AppManager appManager, int childPlotDataItemId, bool offset)
            : base(appManager)
        {
            m_childPlotDataItemId = childPlotDataItemId;
            m_offset = offset;
        }
        #endregion

        /// <summary>
        /// Command
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_childPlotDataItemId, m_offset };
        }

        /// <summary>
        /// Start of the offset, checks for the plots and parent plot
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_childPlotDataItemId, m_offset, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // The data returned by IsCommandAllowed is the parent item of the selected child, so
            // from here on "childDataItem" refers to the MirrorPlotParent item, not the child the
            // caller passed in.
            DataItem childDataItem = data as DataItem;

            MirrorPlotParent parentPlotChart = childDataItem.DataObj as MirrorPlotParent;
            // Nothing happens when the parent already has the requested offset state, so repeating
            // the command with the same flag changes no data and records no description.
            if (parentPlotChart != null && parentPlotChart.OffsetXAxes != m_offset)
            {
                //Get the children of the main mirror plot, hopefully two of them
                List<DataItem> children = m_AppManager.DataHeirarchy.GetChildDataItems(childDataItem.ItemID, new List<int>());

                DataItem plot1 = null;
                DataItem plot2 = null;
                DataItem unused = null;
                foreach (DataItem child in children)
                {
                    if (child.ItemType == ItemType.MSChart)
                    { // The first child is the upper plot normally, but this command will set factors to index with
                        plot1 = child;
                    }
                    else if (child.ItemType == ItemType.DeconvolutionPlot)
                    {// The second child is the lower plot
                        plot2 = child;
                    }
                    else if (child.ItemType == ItemType.DeconvolutionSpectrum)
                    { // There is a de-convolved chart that is children of the child chart, used later on.
                        unused = child;
                    }
                }

                // When either plot is missing nothing is changed, so the parent's OffsetXAxes flag
                // and the plot data always stay consistent with each other.
                if (plot1 != null && plot2 != null)
                {//This double checks that the two plot items are still there.
                    double plot1Offset, plot2Offset, parentPlotTopOffset, parentPlotBottomOffset;
                    if (m_offset)
                    {//directly change the differences in the offset to update the mirror plot control
                        // Both offsets are taken from each plot's own baseline-adjusted maximum
                        // before any data is shifted, so the ratio is measured on the unshifted
                        // values.
                        double plot1CurrentOffset = this.CalculateOffset(plot1);
                        double plot2CurrentOffset = this.CalculateOffset(plot2);
                        // Only plot1's normalization mode is checked; plot2 is assumed to follow
                        // the same mode.
                        if ((plot1.DataObj as IFXData).NormalizationInfo.NormalizationMode == NormalizationModes.NoNormalization)
                        {
                            plot1Offset = plot1CurrentOffset;
                            // The lower plot is shifted downward, so its offset is negated; with
                            // maxima 1000 and 400 the shifts are +100 and -40.
                            plot2Offset = -plot2CurrentOffset;
                        }
                        else
                        {//reset the offsets so the two plots remain aligned even after normalization
                            // Using the larger of the two offsets keeps both plots symmetric; with
                            // maxima 1000 and 400 both shift by 100, giving +100 and -100.
                            double currentOffset = Math.Max(plot1CurrentOffset, plot2CurrentOffset);
                            plot1Offset = currentOffset;
                            plot2Offset = -currentOffset;
                        }
                    }
                    else
                    {
                        // Removing the offset subtracts exactly what was stored when it was
                        // applied, so TopOffset and BottomOffset must hold the signed shifts that
                        // were last added.
                        plot1Offset = -parentPlotChart.TopOffset;
                        plot2Offset = -parentPlotChart.BottomOffset;
                    }
                    // OffsetPlotItem adds to the current Y values, so applying an offset twice
                    // without removing it in between would shift the plots twice.
                    this.OffsetPlotItem(plot1, plot1Offset, GeneratedActions);
                    this.OffsetPlotItem(plot2, plot2Offset, GeneratedActions);
                    DataActionItem parentPlotStart = GeneratedActions.StartDataItemUpdate(DataAction.FormChartProperties, childDataItem);
                    parentPlotChart.OffsetXAxes = m_offset;
                    // The stored offsets are cleared to zero when the offset is removed, so a
                    // later removal shifts nothing.
                    parentPlotChart.TopOffset = m_offset ? plot1Offset : 0;
                    parentPlotChart.BottomOffset = m_offset ? plot2Offset : 0;
                    GeneratedActions.EndDataItemUpdate(parentPlotStart);
                    childDataItem.SetSaveNeeded(true, GeneratedActions);

                    //This pushes the deconvolution spectrum further in the tree.
                    if (unused != null)
                    {
                        DataActionItem unUsedStart = GeneratedActions.StartDataItemUpdate(DataAction.FormChartProperties, unused);
                        GeneratedActions.EndDataItemUpdate(unUsedStart);
                    }

                    Description = string.Format(CommandDescriptions.OffsetDeconvolutionMirrorPlot_0, childDataItem.ItemID);
                }
            }
        }

        /// <summary>
        /// Calculates the ideal value for the offset - the XAxisOffset percent higher than the highest value in the plot
        /// </summary>
        /// <param name="plotItem"></param>
        /// <returns></returns>
        protected double CalculateOffset(DataItem plotItem)
        {
            IFXData fxData = plotItem.DataObj as IFXData;
            double plotMax = fxData.FindBaselineAdjustedYMax(null);

            // XAxisOffset is a fraction rather than a percent: a maximum of 2000 gives an offset
            // of 200.
            return plotMax * XAxisOffset;
        }

        /// <summary>
        /// Offsets the plot and pushes the changes to the pertient actions, plotItem must not be null.
        /// </summary>
        /// <param name="plotItem"></param>
        /// <param name="scalerOffset"></param>
        /// <param name="actions"></param>
        protected void OffsetPlotItem(DataItem plotItem, double scalarOffset, ActionItemCollection actions)
        {
            IFXData fxData = plotItem.DataObj as IFXData;
            IFXArrayStore arrayStore = fxData.XYStore as IFXArrayStore;
            // The Y array is shifted in place through the ref parameter, so the offset lands in
            // the stored data itself.
            float[] deconvolutionSpecY = arrayStore.GetYArray();

            IXYMath xymath = new XYMath();
            xymath.AddScalar(ref deconvolutionSpecY, (float)scalarOffset);

            // Cached results computed from the unshifted Y values are cleared before the peaks are
            // moved with them.
            fxData.ClearResults();
            IPeakList deconvolutionPeaks = fxData.PeakList;
            if (deconvolutionPeaks != null)
            {
                for (int peakCtr = 0; peakCtr < deconvolutionPeaks.Count; peakCtr++)
                {
                    // Peak heights are moved by the same amount as the trace, so peak labels stay
                    // on their peaks.
                    deconvolutionPeaks[peakCtr].MaxY += scalarOffset;
                }
            }

            IPlotPreferences plotPrefs = plotItem.DisplayPreferences as IPlotPreferences;
            if (plotPrefs.AnnotationList != null)
            {
                QualMirrorPlotControl.OffsetAnnotations(plotPrefs.AnnotationList, scalarOffset);
            }
            // The data object is recorded through GeneratedActions rather than through the actions
            // parameter; the two are the same only when callers pass GeneratedActions.
            plotItem.SetDataObj(fxData, GeneratedActions);
            plotItem.SetDisplayPreferences(plotPrefs, actions);
        }
        #region virtual / overrides
        /// <summary>
        /// Static IsCommandAllowed checks the current documnet and parameter to return true or false, and an IUserMessage with the reason it's not allowed
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="childPlotDataItemId">The data item ID of the plot item to use, required to be a child data item of the DeconvolutionMirrorPlotParent </param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data">If the command can be run, optional data in an object, boxed.</param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, int childPlotDataItemId, bool offset, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            // The selected item has to be a ResultPortfolio child whose direct parent is a
            // MirrorPlotParent; the offset flag does not affect the check.
            DataItem childDataItem = appState.DataHeirarchy.GetDataItem(childPlotDataItemId);
            if (childDataItem != null && childDataItem.ItemGroup == ItemGroup.ResultPortfolio)
            { // must be parent
                DataItem parent = appState.DataHeirarchy.GetDataItem(childDataItem.ParentID);
                if (parent != null && parent.ItemGroup == ItemGroup.ResultPortfolio
                    && parent.ItemType == ItemType.MirrorPlotParent)
                {
                    // The parent, not the child, is handed back, and DoSpecialized depends on
                    // this.
                    data = parent;
                    reasonIfNotAllowed = null;
                    return true;
                }
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.MustBeDeconMirrorPlotDataItem);
            return false;
        }
        #endregion
    }
}
