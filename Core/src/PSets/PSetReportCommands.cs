using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The export command of the plot windows (the program settings' plot export).</summary>
    [Serializable]
    public class PSetReportCommandPlotExport : PSetReportCommandBase
    {
        public PSetReportCommandPlotExport()
        {
            // The chromatogram window's contents: the export dialog (its Cancel resets to this) lays
            // itself out by the contents, and knows no layout for PlotData.
            SelectedContents = ReportContents.PrintChromatogram;
            SelectedDestination = ReportDestination.CommaTabText;
        }

        public PSetReportCommandPlotExport(PSetReportCommandPlotExport source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandPlotExport(this);
        }
    }

    /// <summary>The export command of the tables (the program settings' table export).</summary>
    [Serializable]
    public class PSetReportCommandTableExport : PSetReportCommandBase
    {
        public PSetReportCommandTableExport()
        {
            SelectedDestination = ReportDestination.CommaTabText;
        }

        public PSetReportCommandTableExport(PSetReportCommandTableExport source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandTableExport(this);
        }
    }

    /// <summary>The report of the analysis method.</summary>
    [Serializable]
    public class PSetReportCommandDAMethod : PSetReportCommandBase
    {
        public PSetReportCommandDAMethod()
        {
        }

        public PSetReportCommandDAMethod(PSetReportCommandDAMethod source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandDAMethod(this);
        }
    }

    /// <summary>The report of the tune of the data files.</summary>
    [Serializable]
    public class PSetReportCommandTune : PSetReportCommandBase
    {
        public PSetReportCommandTune()
        {
            SelectedContents = ReportContents.QualTune;
        }

        public PSetReportCommandTune(PSetReportCommandTune source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandTune(this);
        }
    }

    /// <summary>The report of the acquisition method of the data files.</summary>
    [Serializable]
    public class PSetReportCommandAcqMethod : PSetReportCommandBase
    {
        public PSetReportCommandAcqMethod()
        {
        }

        public PSetReportCommandAcqMethod(PSetReportCommandAcqMethod source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandAcqMethod(this);
        }
    }

    /// <summary>The print command of a window.</summary>
    [Serializable]
    public class PSetReportCommandWindowPrint : PSetReportCommandBase
    {
        public PSetReportCommandWindowPrint()
        {
        }

        public PSetReportCommandWindowPrint(PSetReportCommandWindowPrint source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandWindowPrint(this);
        }
    }
}
