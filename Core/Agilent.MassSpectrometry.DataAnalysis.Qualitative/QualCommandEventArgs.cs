/*
 * Carries three values to listeners before a command runs: the command, whether it should run
 * synchronously, and a description string. The constructor stores them as given, and the read-only
 * properties return them unchanged.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    ///   The CommandEventArgs provide information to event listeners
    ///   that a command is about to be executed
    /// </summary>
    public class QualCommandEventArgs : EventArgs
    {       
        #region Construtors

        /// <summary>
        /// No argument is checked, so a null command or description passes straight through to the
        /// properties.
        /// </summary>
        public QualCommandEventArgs(IQualCommand command, bool executedSync, string resrc)
        {
            this.m_command = command;
            this.m_synchronousExecution = executedSync;
            this.m_cmdresourcestring = resrc;
        }

        #endregion

        #region Public Properties

        public IQualCommand CommandToExecute
        {
            get { return m_command; }
        }

        public bool ExecuteSynchronously
        {
            get { return m_synchronousExecution; }
        }

        public string CommandDescription
        {
            get { return m_cmdresourcestring; }
        } 
        #endregion

        #region Private Member Variables

        /// <summary>
        /// The fields are protected, so subclasses can change what the properties return after
        /// construction.
        /// </summary>
        protected IQualCommand m_command;
        protected bool     m_synchronousExecution;
        protected string   m_cmdresourcestring;

        #endregion
    }
}
