using System;
using System.Collections.Generic;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The compare viewer's chromatogram plot: it shows every chromatogram of the highlighted
    /// compound (the reference's and the sample's), listed in one pane each or overlaid in one
    /// pane. The mirror mode overlays them with the reference drawn downwards, as the main
    /// program's mirror plots draw their bottom side.
    /// </summary>
    public class QualComparePlotControl : ChromatogramUIUpdateDisplay, IQualComparePlotControl, IUIUpdateDisplay
    {
        private static readonly IObjectMath2D s_math2d = new ObjMath2D();

        private ComparePlotMode m_plotMode = ComparePlotMode.List;

        /// <summary>The items shown, as they were handed in (shown again when the mirror mode changes).</summary>
        private readonly List<IDataItem> m_items = new List<IDataItem>();

        /// <summary>How the reference and the sample are shown.</summary>
        public ComparePlotMode PlotMode
        {
            get { return m_plotMode; }
            set
            {
                bool mirrorChanged = (value == ComparePlotMode.Mirror) != (m_plotMode == ComparePlotMode.Mirror);
                m_plotMode = value;
                PaneMode = value == ComparePlotMode.List ? PaneMode.List : PaneMode.Overlaid;
                if (mirrorChanged)
                {
                    IDataItem[] items = m_items.ToArray();
                    Pause();
                    Reset();
                    foreach (IDataItem item in items)
                    {
                        AddItem(item, false);
                    }
                    Resume();
                }
            }
        }

        /// <summary>Shows an item; in the mirror mode as a side of the mirror plot, the reference's downwards.</summary>
        public override void AddItem(IDataItem dataItem, bool initiatedHere)
        {
            m_items.Add(dataItem);
            if (m_plotMode == ComparePlotMode.Mirror && dataItem.DataObj is IFXData)
            {
                dataItem = MirrorSide(dataItem, dataItem.ItemGroup == ItemGroup.BackgroundAnalysis);
            }
            base.AddItem(dataItem, initiatedHere);
        }

        public override void DeleteItem(IDataItem dataItem)
        {
            m_items.RemoveAll(delegate(IDataItem item) { return item.ItemID == dataItem.ItemID; });
            base.DeleteItem(dataItem);
        }

        public new void Reset()
        {
            m_items.Clear();
            base.Reset();
        }

        /// <summary>
        /// A side of a mirror plot, as the deconvolution mirror plot makes its two: a plot item holding
        /// a copy of the item's data (negated for the bottom side), negative values shown and the
        /// bottom side's annotations inverted.
        /// </summary>
        private static IDataItem MirrorSide(IDataItem dataItem, bool bottom)
        {
            IFXData data = (dataItem.DataObj as IFXData).Clone();
            if (bottom)
            {
                s_math2d.Multiply(ref data, -1);
                for (int i = 0; data.PeakList != null && i < data.PeakList.Count; i++)
                {
                    data.PeakList[i].MaxY *= -1;
                }
            }
            IQualPlotDataItem side = new QualPlotDataItem(dataItem);
            side.ItemId = dataItem.ItemID;
            side.DataObj = data;
            QualMirrorPlotControl.FormatPlotPreferences_MirrorPlot(dataItem, side, bottom);
            return side as IDataItem;
        }
    }
}
