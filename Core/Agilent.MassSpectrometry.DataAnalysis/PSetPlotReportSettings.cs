using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How a plot window is printed: contents, destination, plots per page, the items shown.</summary>
    public interface IPSetPlotReportSettings : IPSetReportCommand
    {
        bool ShowOnePlotPerPage { get; set; }

        int[] VisibleDataItems { get; set; }
    }

    /// <summary>How a plot window is printed: contents, destination, plots per page, the items shown.</summary>
    [Serializable]
    public class PSetPlotReportSettings : PSetReportCommandBase, IPSetPlotReportSettings
    {
        public static readonly string KeyShowPlotsPerPage = "ShowPlotsPerPage";

        public PSetPlotReportSettings()
        {
            PSetParameters.Put(this, KeyShowPlotsPerPage, PSetParameters.Bool(false), "One plot per page");
        }

        public PSetPlotReportSettings(PSetPlotReportSettings source)
            : base(source)
        {
            m_visibleDataItems = (int[])source.m_visibleDataItems.Clone();
        }

        protected override IParameter MakeClone()
        {
            return new PSetPlotReportSettings(this);
        }

        public bool ShowOnePlotPerPage
        {
            get { return PSetParameters.Get<bool>(this, KeyShowPlotsPerPage); }
            set { PSetParameters.Set<bool>(this, KeyShowPlotsPerPage, value); }
        }

        [NonSerialized]
        private int[] m_visibleDataItems = new int[0];

        /// <summary>Ids of the items whose panes are shown (not saved).</summary>
        public int[] VisibleDataItems
        {
            get { return m_visibleDataItems; }
            set { m_visibleDataItems = value ?? new int[0]; }
        }
    }
}
