namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A UserMessage encapsulates a message to be reported to the user.
    /// It includes localizable text including a string of the message text,
    /// and optionally includes a help id, a help keyword and a help file name.
    /// </summary>
	public class PLUserMessage : UserMessage
	{
        /// <summary>
        /// help constants here
        /// </summary>
        private const int m_helpBaseId = 3000;
        /// <summary>
        /// Every message built by this class refers to this help file; the base constructor gets
        /// help id base 3000 and an empty string.
        /// </summary>
        private string m_qualHelpFile = "QualHelp.hlp";

		/// <summary>
		/// constructor
		/// </summary>
		/// <param _name="plMessage">a PLMessage enum to use as an index for the problemLog resource</param>
        /// <param _name="messageParameters">any arguments, each element can be of any type to be formatted by the .net formatter</param>
        public PLUserMessage(PLMessage plMessage, params object[] messageParameters)
            : base(m_helpBaseId, "", ProgramModule.ParameterEditor, plMessage, messageParameters)
		{
            // This runs after the base constructor, so it sets the help file for every
            // PLUserMessage whatever the base chose.
            SetHelpFile(m_qualHelpFile);
		}
	}
}
