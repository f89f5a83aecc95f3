namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The texts the windows trace on entering and leaving a handler and on an exception they
    /// catch (Trace.WriteLineIf(switch, TraceMessages.Caught, exception.Message) traces the
    /// message as the category of the line).
    /// </summary>
    public static class TraceMessages
    {
        /// <summary>Traced on entering a handler.</summary>
        public const string Start = "Start";

        /// <summary>Traced on leaving a handler.</summary>
        public const string Finish = "Finish";

        /// <summary>Traced when a handler catches an exception.</summary>
        public const string Caught = "Caught exception";
    }
}
