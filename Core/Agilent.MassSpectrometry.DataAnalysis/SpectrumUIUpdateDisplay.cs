using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// This class provides definition of updateDisplayData.
	/// </summary>
	public class SpectrumUIUpdateDisplay : UIUpdateDisplayPlotControlBase
	{
        #region private fields
        
        private PlotMolecularStructureViewer m_structureViewer;
		/// <summary>
		/// The X autoscale margin is a fraction of the data span added on each side, 2.5% by
		/// default.
		/// </summary>
		private double m_AutoScaleXRangeMargin = 0.025;
		#endregion // private fields
  
		#region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SpectrumUIUpdateDisplay()
			: base()
		{
            try
            {
                // A missing or empty setting keeps the default. A value that fails double.Parse in
                // the current culture falls back to 0.025.
                string AutoScaleXRangeMargin = System.Configuration.ConfigurationManager.AppSettings["SpectrumPlotAutoScaleXRangeMargin"];
                if (!string.IsNullOrEmpty(AutoScaleXRangeMargin))
                {
                    m_AutoScaleXRangeMargin = double.Parse(AutoScaleXRangeMargin);
                }
            }
            catch
            {
                m_AutoScaleXRangeMargin = 0.025;
            }
            m_structureViewer = new PlotMolecularStructureViewer();
            // The Initialize result is ignored. If it fails, IsValid stays false and
            // DrawStuctureForPane draws nothing.
            m_structureViewer.Initialize();
        }
		#endregion
        #region Properties
        /// <summary>
        /// Gets or sets if the XAxis will be drawn.
        /// </summary>
        public bool ShowXAxisLine { get; set; }

        /// <summary>
        /// Gets or sets the group id for the XAxis will be drawn
        /// </summary>
        public int ShowXAxisGroupID { get; set; }

        #endregion

        #region UIUpdateDisplayPlotControlBase overrides

        /// <summary>
		/// Determine whether the panes need to be drawn or not.
		/// All pane initialization must be complete before panes are shown.
		/// </summary>
        public override void Resume()
		{
			base.Resume();
            
            // With group id 0, every pane gets a zero line. Otherwise only panes whose
            // GroupPlotData has that group get one, and other plot data types are skipped. Zero
            // lines are never turned off here.
            if (this.ShowXAxisLine)
            {
                foreach (Pane pane in this.Panes)
                {
                    if (pane != null)
                    {
                        if (this.ShowXAxisGroupID != 0)
                        {
                            GroupPlotData groupData = pane.PlotData as GroupPlotData;
                            if (groupData != null)
                            {
                                if (groupData.GroupID == this.ShowXAxisGroupID)
                                {
                                    pane.AxisY.DrawZeroLine = true;
                                }
                            }
                        }
                        else
                        {
                            pane.AxisY.DrawZeroLine = true;
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Used in autoscale
		/// </summary>
		internal override PlotRange GetAutoScaleRangeX(double min, double max)
		{
			// A reversed range (min > max) is returned unchanged.
			PlotRange range = new PlotRange(min, max);

            if (range.Min < range.Max)
            {
                double saveMin = range.Min;
                double delta = range.Max - range.Min;
                // For example, 100..500 gives a delta of 400 and a margin of 10, so the range
                // becomes 90..510.
                range.Min -= (delta * this.m_AutoScaleXRangeMargin);
                range.Max += (delta * this.m_AutoScaleXRangeMargin);
                // Non-negative data is never scaled below 0. For example, 1..101 widens to
                // -1.5..103.5 and is clamped to 0..103.5.
                if (range.Min < 0 && saveMin >= 0)
                {
                    range.Min = 0;
                    if (range.Max <= range.Min)
                    {
                        range.Max = range.Min + delta;
                    }
                }
            }
            else if (range.Min == range.Max)
            {
                // A single value is widened by 5% each way, so 200 gives 190..210. A value of 0
                // stays 0..0.
                double val = range.Min;
                range.Min = val * 0.95;
                range.Max = val * 1.05;
                // if the mass factor is catching us off gaurd and auto-scale
                // to -10000 when the spectrum is right above 0, then come
                // back with a min of 0
                if (0 > range.Min)
                {
                    range.Min = 0;
                }
            }

			return range;
		}

		/// <summary>
        /// To be Override to get the ranges right.
		/// Default: always starts at 0.
		/// </summary>
		public override PlotRange GetAutoScaleRangeY(Pane pane, double minX, double maxX)
		{
            // The floor is lowered to 0 only when the minimum is positive; negative minimums are
            // kept.
            PlotRange range = base.GetAutoScaleRangeY(pane, minX, maxX);
  
            //to show peak pick lines a zero floor is prefered
            if (range.Min > 0)
                range.Min = 0.0;

            double delta = range.Max - range.Min;
            // Adds 5% headroom above the peak, so 0..1000 becomes 0..1050.
            range.Max += delta * 0.05;

            return range;
		}

        /// <summary>
        /// Structure drawing.
        /// </summary>
        protected override void OnDrawPane(DrawPaneEventArgs e)
        {

            // call the base class first to allow chromatogram stuff to finish up
            base.OnDrawPane(e);
            // get the data of the first series in the pane
            DAPlotDataItem plotDataItem = null;
            OverlayPlotData overlayData;
            ListPlotData listDataItem;
            // Only Overlay (top series) and List modes can show a structure; other pane modes
            // leave plotDataItem null and return.
            switch (this.PaneMode)
            {
                case PaneMode.Overlay:
                    overlayData = e.Pane.PlotData as OverlayPlotData;
                    if (overlayData != null  && overlayData.TopData!=null)
                    {
                        plotDataItem = overlayData.TopData;
                    }
                    break;
                case PaneMode.List:
                    listDataItem = e.Pane.PlotData as ListPlotData;
                    plotDataItem  = listDataItem.DataItem;
                    break;
            }
            if (plotDataItem == null)
                return;
            if(!plotDataItem.IPlotPreferences.ShowStructure)
                return;
            Color color = new Color();
            // The structure goes in the right half of the plot area. For example, a 400-wide plot
            // area gives a 200-wide box starting 200 pixels to the right, offset by the pane
            // origin.
            Rectangle r  = e.Pane.PlotArea.Bounds;
            int width = r.Width / 2;
            r.Width = width;
            r.Offset(e.PaneRectangle.X + width, e.PaneRectangle.Y);

            if (plotDataItem.IPlotPreferences.UsePlotColorForStrcture)
            {
                color = plotDataItem.IPlotPreferences.LineColor;
            }
            else
            {
                color = plotDataItem.IPlotPreferences.StructureColor;
            }
            IFXData fxData = plotDataItem.IDataItem.DataObj as IFXData;
            if (fxData == null)
                return;
            // Sources are tried in order: combined ID results, then spectral library hits, then
            // compound database hits tied to the tallest peak.
            ICombinedIDResultsPlus idresults = fxData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
	        if (idresults != null && idresults.MergedIDHitsPlus.Count > 0)
	        {
                try
                {
                    IMergedIDHitPlus hit = null;
                    // With the preference override present, the highlighted hit is shown, falling
                    // back to the best hit if none is highlighted.
                    if (plotDataItem.IDataItem.DisplayPreferencesOverrides.ContainsKey(OverridePlotPreferencesKey))
                    {
                        hit = idresults.GetHighlightedHit();
                        if (hit == null)
                        {
                            hit = idresults.GetBest();
                        }

                    }
                    else
                    {
                        hit = idresults.GetBest();
                    }
		            string molData = hit.Structure;
		            // An empty structure string draws nothing.
		            if (molData != string.Empty)
		            {
			            DrawStuctureForPane(e.Graphics, r, color, molData);
		            }
                }
                catch { } // Just preventing crash
	        }
	        else
	        {
                ISpectralLibrarySearchResult slIdresults = fxData.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                if (slIdresults != null && slIdresults.Hits.Count > 0)
                {
                    try
                    {
                        ISpectralLibrarySearchHit hit = slIdresults.GetBest();
                        string molData = hit.Structure;
                        if (molData != string.Empty)
                        {
                            DrawStuctureForPane(e.Graphics, r, color, molData);
                        }
                    }
                    catch { } // Just preventing crash
                }
                else
                {
                    // There are no Structures for CPDs in peak table, get the CPD hit for the tallest peak
                    IFXData data = plotDataItem.IDataItem.DataObj as IFXData;
                    ICpdDbSearchResults cpdHitResults = data.ResultList.ResultOfType(typeof(ICpdDbSearchResults)) as ICpdDbSearchResults;
                    if (cpdHitResults == null || cpdHitResults.Count == 0)
                        return;

                    ICpdDbSearchHitList cpdHitList = null;
                    int maxPeakHitPos = 0;
                    // Among hit lists that carry a structure, picks the one whose m/z is nearest
                    // the tallest peak. The first such list is the starting choice, and on equal
                    // heights the earlier list is kept.
                    foreach (ICpdDbSearchHitList hits  in cpdHitResults)
                    {
                        if (((IResultAttributes)hits).HasValue(ResultAttribute.Structure))
                        {
                            if (cpdHitList == null) // Skipping unhits saves peak search, unnmecessary for just one
                            {
                                cpdHitList = hits;
                                maxPeakHitPos = data.PeakList.NearestPeak(ResultAttribute.MZ, cpdHitList.Mz, ClosestType.MostSimilar);
                            }
                            else
                            {
                                int peakPos = data.PeakList.NearestPeak(ResultAttribute.MZ, hits.Mz, ClosestType.MostSimilar);
                                // If the first list matched no peak (position below 0), no later
                                // list can replace it.
                                if (maxPeakHitPos >= 0 && peakPos >= 0 &&
                                    data.PeakList[peakPos].Height > data.PeakList[maxPeakHitPos].Height)
                                {
                                    // New tallest peak, save new position and cpd list
                                    cpdHitList = hits;
                                    maxPeakHitPos = peakPos;
                                }
                            }
                        }

                    }

                    // No hit list carries a structure.
                    if (cpdHitList == null)     // Just prevent crash, no structure to draw
                        return;

                    try
                    {
                        //get Structure for best hit
                        ICpdDbSearchHit hit = cpdHitList.BestHit;
                        string molData = hit.Structure;
                        if (molData != string.Empty)
                        {
                            DrawStuctureForPane(e.Graphics, r, color, molData);
                        }
                    }
                    catch { } // Just preventing crash
                }
	        }
	}

        /// <summary>
        /// Draws structure for a certain pane.
        /// </summary>
        /// <param name="graphics"> The graphics object to use for drawing.</param>
        /// <param name="rect"> The area to draw the structure in.</param>
        /// <param name="color"> The color of the structure.</param>
        /// <param name="molData"> The structure data to draw.</param>
        private void DrawStuctureForPane(Graphics graphics, Rectangle rect, Color color, string molData)
        {
            // The viewer failed to initialize, so nothing is drawn.
            if (m_structureViewer.IsValid)
            {
                m_structureViewer.Draw(graphics, molData, color, rect);
            }
        }

        /// <summary>
        /// To be Override to get the ranges
        /// </summary>
        public override PlotRange GetAutoScaleZoomRangeY(Pane pane, double minX, double maxX)
        {
            // Uses the same zero floor as GetAutoScaleRangeY, but without the 5% headroom.
            PlotRange range = base.GetAutoScaleZoomRangeY(pane, minX, maxX);

            //to show peak pick lines a zero floor is prefered
            if (range.Min > 0)
                range.Min = 0.0;

            return range;
        }

        public override PlotRange GetPreferredXRangeLimit(int row, int column)
        {
            PlotRange limit = base.GetPreferredXRangeLimit(row, column);
            // The preferred X limit always starts at 0, whatever the base returns.
            limit.Min = 0;
            return limit;
        }
        #endregion

        #region Subject overrides
        /// <summary>
		/// Process Subject actions.
		/// </summary>
        /// <param name="dataActionItem">Combined action & object that causees this subject refresh</param>
        /// <param name="initiatedHere">Returns a value if this change was initiated here,
        /// or an external source.  If external, then it may be important for this object to respond explicitly.</param>
        public override void VProcessStructureActions(IDataActionItem dataActionItem, Boolean initiatedHere)
		{
            base.VProcessStructureActions(dataActionItem, initiatedHere);

            switch (dataActionItem.Action)
            {
                // Highlight and lowlight changes repaint the pane so OnDrawPane can show the newly
                // highlighted hit.
                case DataAction.SubjectUpdateStructureHighlight:
                case DataAction.SubjectUpdateStructureLowlight:
                case DataAction.SubjectUpdateStructureHighlightClear:
                case DataAction.SubjectUpdateStructureLowlightClear:
                    Invalidate();
                    break;
            }
		}


		#endregion 

	}
}
