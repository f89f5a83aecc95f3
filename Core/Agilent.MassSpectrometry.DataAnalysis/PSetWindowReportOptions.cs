/*
 * Keeps the page layout of a printed table as six keyed parameters: orientation, whether the table
 * fits one page wide, which footer is used, and custom footer texts for the left, center and
 * right. Each property reads or writes one parameter through PSetParameters under its Key string.
 * A new set is portrait, fits one page wide, uses the automatic footer and has empty custom texts.
 * MakeClone copies through the copy constructor so the clone keeps this type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Page layout of a printed table: orientation, width and footer.</summary>
    public interface IPSetWindowReportOptions : IParameterSet
    {
        ReportOrientationType ReportOrientation { get; set; }

        bool FitToOnePageWide { get; set; }

        ReportFooterOptions FooterOption { get; set; }

        string CustomFooterText_Left { get; set; }

        string CustomFooterText_Center { get; set; }

        string CustomFooterText_Right { get; set; }
    }

    /// <summary>Page layout of a printed table: orientation, width and footer.</summary>
    [Serializable]
    public class PSetWindowReportOptions : ParameterSet, IPSetWindowReportOptions
    {
        /// <summary>
        /// Several key strings differ from their properties: KeyOrientation backs
        /// ReportOrientation, and KeyLeftText_CustomFooter backs CustomFooterText_Left, with center
        /// and right following the same pattern. The stored key is the string, so renaming a
        /// property does not move its value.
        /// </summary>
        public static readonly string KeyOrientation = "Orientation";
        public static readonly string KeyFitToOnePageWide = "FitToOnePageWide";
        public static readonly string KeyFooterOption = "FooterOption";
        public static readonly string KeyLeftText_CustomFooter = "LeftText_CustomFooter";
        public static readonly string KeyCenterText_CustomFooter = "CenterText_CustomFooter";
        public static readonly string KeyRightText_CustomFooter = "RightText_CustomFooter";

        public PSetWindowReportOptions()
        {
            PSetParameters.Put(this, KeyOrientation, PSetParameters.Enum<ReportOrientationType>(ReportOrientationType.Portrait), "Orientation");
            PSetParameters.Put(this, KeyFitToOnePageWide, PSetParameters.Bool(true), "Fit to one page wide");
            // AutoFooter is the starting choice. The three custom texts are kept whatever footer
            // is chosen, because this class does not clear them when FooterOption changes.
            PSetParameters.Put(this, KeyFooterOption, PSetParameters.Enum<ReportFooterOptions>(ReportFooterOptions.AutoFooter), "Footer");
            PSetParameters.Put(this, KeyLeftText_CustomFooter, PSetParameters.Str(string.Empty), "Left footer text");
            PSetParameters.Put(this, KeyCenterText_CustomFooter, PSetParameters.Str(string.Empty), "Center footer text");
            PSetParameters.Put(this, KeyRightText_CustomFooter, PSetParameters.Str(string.Empty), "Right footer text");
        }

        /// <summary>
        /// Has nothing of its own to copy, since all six values live in the base set's parameters.
        /// </summary>
        public PSetWindowReportOptions(PSetWindowReportOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetWindowReportOptions(this);
        }

        public ReportOrientationType ReportOrientation
        {
            get { return PSetParameters.Get<ReportOrientationType>(this, KeyOrientation); }
            set { PSetParameters.Set<ReportOrientationType>(this, KeyOrientation, value); }
        }

        public bool FitToOnePageWide
        {
            get { return PSetParameters.Get<bool>(this, KeyFitToOnePageWide); }
            set { PSetParameters.Set<bool>(this, KeyFitToOnePageWide, value); }
        }

        public ReportFooterOptions FooterOption
        {
            get { return PSetParameters.Get<ReportFooterOptions>(this, KeyFooterOption); }
            set { PSetParameters.Set<ReportFooterOptions>(this, KeyFooterOption, value); }
        }

        /// <summary>
        /// The custom texts may be empty, and all three start as an empty string.
        /// </summary>
        public string CustomFooterText_Left
        {
            get { return PSetParameters.Get<string>(this, KeyLeftText_CustomFooter); }
            set { PSetParameters.Set<string>(this, KeyLeftText_CustomFooter, value); }
        }

        public string CustomFooterText_Center
        {
            get { return PSetParameters.Get<string>(this, KeyCenterText_CustomFooter); }
            set { PSetParameters.Set<string>(this, KeyCenterText_CustomFooter, value); }
        }

        public string CustomFooterText_Right
        {
            get { return PSetParameters.Get<string>(this, KeyRightText_CustomFooter); }
            set { PSetParameters.Set<string>(this, KeyRightText_CustomFooter, value); }
        }
    }
}
