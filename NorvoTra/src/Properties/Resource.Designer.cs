namespace NorvoTra.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The headless runner's strings (Resource.resx).
    /// </summary>
    internal class Resource
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    s_resourceManager = new ResourceManager("NorvoTra.Properties.Resource", typeof(Resource).Assembly);
                }
                return s_resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>The arguments that ask for the usage text.</summary>
        internal static string HelpCommand
        {
            get { return ResourceManager.GetString("HelpCommand", Culture); }
        }

        /// <summary>The usage text, printed after the program's path.</summary>
        internal static string HelpString
        {
            get { return ResourceManager.GetString("HelpString", Culture); }
        }

        internal static string AnalysisCompletedSuccessfully
        {
            get { return ResourceManager.GetString("AnalysisCompletedSuccessfully", Culture); }
        }

        internal static string Analysis_0_FailedWithError_1
        {
            get { return ResourceManager.GetString("Analysis_0_FailedWithError_1", Culture); }
        }

        internal static string Warning_Message_0
        {
            get { return ResourceManager.GetString("Warning_Message_0", Culture); }
        }
    }
}
