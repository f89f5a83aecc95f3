using System;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command to apply the delay times to the data.
    /// </summary>
    [CommandClass("CmdApplyDelayTimesToData")]
    public class CmdApplyDelayTimesToData : QualCommandBase
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CmdApplyDelayTimesToData(AppManager appManager) : base(appManager)
        {
        }
        #endregion
         
         #region Methods
        /// <summary>
        /// Return the command parameters.
        /// </summary>
        public override object[] GetParameters()
        {
            return new Object[] {};
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!CmdApplyDelayTimesToData.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // call the common function to update the device delays. 
            this.UpdateDeviceDelays(base.GeneratedActions);
        }

        /// <summary>
        /// Determine if the command is allowed or not.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // The command is allowed when any files are open, and the shared helper supplies the
            // reason and data.
            return CmdApplyDelayTimesToData.AllowWhenFilesAreOpen(appState, out reasonIfNotAllowed, out data);
        }
        #endregion
    }
}
