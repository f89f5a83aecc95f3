/*
 * Holds the page orientation and the header and footer switches used when a plot window is
 * printed. They are three entries registered by the constructor and read or written by key through
 * PSetParameters. Copies go through MakeClone and the copy constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Page layout of a printed plot window.</summary>
    public interface IPSetPlotWindowReportOptions : IParameterSet
    {
        ReportOrientationType ReportOrientation { get; set; }

        bool IncludeHeader { get; set; }

        bool IncludeFooter { get; set; }
    }

    /// <summary>Page layout of a printed plot window.</summary>
    [Serializable]
    public class PSetPlotWindowReportOptions : ParameterSet, IPSetPlotWindowReportOptions
    {
        /// <summary>
        /// The key for ReportOrientation is the shorter "Orientation", so key name and property
        /// name differ here, and code that looks up entries by name must use the key.
        /// </summary>
        public static readonly string KeyOrientation = "Orientation";
        public static readonly string KeyIncludeHeader = "IncludeHeader";
        public static readonly string KeyIncludeFooter = "IncludeFooter";

        public PSetPlotWindowReportOptions()
        {
            // Pages start in landscape with both header and footer on.
            PSetParameters.Put(this, KeyOrientation, PSetParameters.Enum<ReportOrientationType>(ReportOrientationType.Landscape), "Orientation");
            PSetParameters.Put(this, KeyIncludeHeader, PSetParameters.Bool(true), "Header");
            PSetParameters.Put(this, KeyIncludeFooter, PSetParameters.Bool(true), "Footer");
        }

        /// <summary>
        /// Adds no entries of its own, so all three come through the ParameterSet constructor that
        /// takes source.
        /// </summary>
        public PSetPlotWindowReportOptions(PSetPlotWindowReportOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPlotWindowReportOptions(this);
        }

        public ReportOrientationType ReportOrientation
        {
            get { return PSetParameters.Get<ReportOrientationType>(this, KeyOrientation); }
            set { PSetParameters.Set<ReportOrientationType>(this, KeyOrientation, value); }
        }

        public bool IncludeHeader
        {
            get { return PSetParameters.Get<bool>(this, KeyIncludeHeader); }
            set { PSetParameters.Set<bool>(this, KeyIncludeHeader, value); }
        }

        public bool IncludeFooter
        {
            get { return PSetParameters.Get<bool>(this, KeyIncludeFooter); }
            set { PSetParameters.Set<bool>(this, KeyIncludeFooter, value); }
        }
    }
}
