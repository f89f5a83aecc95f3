using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Flags()]
    public enum ProfileExportMode
    {
        /// <summary>
        /// Profile has value 0, so a bitwise test such as HasFlag(Profile) is always true; compare
        /// with == Profile instead.
        /// </summary>
        Profile,
        Peak,
        // The spelling of the export settings (ExportUserSettings).
        ExportProfile = Profile,
    }


    /// <summary>
    /// Values are numbered explicitly, so casts to and from int keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum FileExportState
    {
        /// Export has not yet been started
        NOTSTARTED = 0,

        /// Export is in progress
        INPROGRESS = 1,

        /// Export has finished successfully
        COMPLETED = 2,

        /// Export has successfully finished, but with warnings
        COMPLETEDWITHWARNING = 3,

        /// Export has successfully finished, but with info messages
        COMPLETEDWITHINFO = 4,

        /// Export has failed
        FAILED = 5,

        /// Export was stopped by the user
        STOPPED = 6
    }
}
