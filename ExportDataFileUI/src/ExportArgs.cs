using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Reads start-up arguments; only the first argument is examined.
    /// </summary>
    class ExportArgs
    {
        private bool _debug;

        // Constructor to initialize all arguments to default value
        public ExportArgs()
        {
            Debug = false;
        }

        // Default parser args function
        public void Parse(string[] args)
        {
            // Parse arguments only if a valid argument format is provided
            if (args.Length > 0 &&
                args[0].Contains("="))
            {
                // Splits at the first '=', so "debug=true=x" gives the value "true=x", which does
                // not enable debug.
                string argkey = args[0].Substring(0, args[0].IndexOf("="));
                string argvalue = args[0].Substring(args[0].IndexOf("=") + 1);
                
                if (argkey.Equals("debug", StringComparison.OrdinalIgnoreCase))
                {
                    // Any value other than "true" leaves debug off rather than turning it off
                    // explicitly.
                    if (argvalue.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        Debug = true;
                    }
                }
            }
        }

        // Accessor
        public bool Debug
        {
            get { return _debug; }
            set { _debug = value; }
        }
    }
}
