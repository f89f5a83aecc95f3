using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The names commands are registered under (their CommandClass names), for the commands that
    /// take them from here.
    /// </summary>
    public static class CommandNames
    {
        public const string CmdMassListResults = "CmdMassListResults";
        public const string CmdNISTLauncher = "CmdNISTLauncher";
        public const string CmdOffsetDeconvolutionMirrorPlot = "CmdOffsetDeconvolutionMirrorPlot";
    }
}
