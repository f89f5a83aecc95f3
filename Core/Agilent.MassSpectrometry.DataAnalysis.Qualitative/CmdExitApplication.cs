/************************************************************************
 * This command is called to exit application.  It does not call in-process close files because not all commands initialize the run forms, also
 * this method exits the entire Mass Hunter session.
 * 
 *
 * This command cannot be undone. 
 */
using System;

using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This class overrides the QualCommandBase to implement the actual Qual command. 
    /// See also QualCommandBase <seealso cref="Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualCommandBase"/>
    /// Instances of this class should be created using CreateCommand method. <seealso cref="AppManager.CreateCommand"/> of AppManager.
    /// </summary>
    ///   <example>
    ///   This sample shows how to construct, use and finally dispose CmdExitApplication object
    ///   <code>
    ///       CmdExitApplication exitApp = new CmdExitApplication(appManager);
    ///       exitApp.DoCommand();
    ///       exitApp.Dispose();
    ///   </code>
    ///   </example>
    [CommandClassAttribute("CmdExitApplication")]
    public class CmdExitApplication : QualCommandBase
    {
        /// <summary>
        /// CmdExitApplication, Constructor does not require any parameters to create a command.
        /// This constructor should not be called directly instead should use AppManager to 
        /// create programatically
        ///  
        /// </summary>
        /// <param name="appManager">appManager reference</param>
        public CmdExitApplication(AppManager appManager)
            : base(appManager)
        {
            m_saveResults = true;
            // Undo is disabled because exiting cannot be reversed.
            m_enableUndo = false;
        }

        /// <summary>
        /// CmdExitApplication, Constructor 
        /// </summary>
        /// <param name="appManager"> appManager reference</param>
        /// <param name="saveResults"> tell whether to save results</param>
        public CmdExitApplication(AppManager appManager, bool saveResults)
            : base(appManager)
        {
            m_saveResults = saveResults;
            m_enableUndo = false;
        }

        /// <summary>
        /// This method returns all the parameters passed to command constructor  as array. This is implementation for ICommand.Parameters abstract method. 
        /// This will be used by AppManager to create command instance for execution. 
        /// </summary>
        ///   <example>
        /// This example shows how to implement GetParameters abstract method
        ///   <code>
        ///           public override object[] GetParameters() 
        ///			{
        ///				return new object[]{m_massList,m_SelectionParameter};
        ///			}
        ///   </code>
        ///   </example>
        /// <returns> Array of parameters used by this command</returns>
        public override object[] GetParameters() 
        {
            // Returns only the save flag, which is all a rebuilt command needs to repeat the exit
            // with the same choice.
            return new object[]{m_saveResults};
        }



        // internal implies the method is visible to test.dll but not outside.
        /// <summary>
        /// This method implements the abstract feature of CommandModel via QualCommand. Do not call this method directly. CommandManager calls this method. 
        /// </summary>
        internal override void DoSpecialized()
        {
            ((DAMethod)m_AppManager.QualAppSettingsMethod).WriteMethod(String.Empty);
            if (m_saveResults)
            {
                // Open files are closed and their results saved only when saving was requested;
                // the null data item means every file is closed.
                CloseFiles(null, GeneratedActions); // close files and save, no dataitem, only on full exit
            }

            // A new collection replaces the generated actions, so the close-all action is not
            // mixed with the actions recorded while closing the files.
            SetGeneratedActions(new ActionItemCollection(false));
            GeneratedActions.GenerateCloseAllAction();
            // reset color cycles
            this.m_AppManager.CommonColorCycle.ResetAllCycles();
        }

        // Member Variables
        /// <summary>
        /// This bool contain flag for whether to save results
        /// </summary>
        protected bool m_saveResults;


    }
}
