using System;

namespace Agilent.MSAcquisition.CustomizeFolderUtility
{
    /// <summary>
    /// Switch strings are compared after ToLower, so they must stay lower case; ARG_ values are
    /// distinct bits combined in one flags mask.
    /// </summary>
    class Globals
    {
        public const string AGTPIC_CUST_HOME_REGISTRY_SUBKEY = @"SOFTWARE\Agilent\MassHunter\";
        public const string SWITCH_LOCALDRIVESEARCH = @"/all";
        public const string SWITCH_FOLDERPATH = @"/f";
        public const string SWITCH_HELP = @"/?";
        public const string DATAFILE_EXTENSION = ".d";
        public const string LOG_FILE = "CustomizeFolderUtilityLog.txt";

        /// <summary>
        /// Help, drive search and folder path are mutually exclusive; only one bit may be set per
        /// run.
        /// </summary>
        public const Int32 ARG_HELP = 0x1;
        public const Int32 ARG_LOCALDRIVE_SEARCH = 0x2;
        public const Int32 ARG_FOLDERPATH = 0x4;
    }
}
