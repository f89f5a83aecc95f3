/*
 * Sends the active mass spectra in the document to an external NIST launcher. IsCommandAllowed
 * checks two things: that NIST is installed, and that the data hierarchy holds at least one active
 * mass spectrum item. When both hold, it returns those items through its data argument.
 * DoSpecialized reuses that result, so the query runs once per command. It keeps only items whose
 * inner object is an IMassSpectrum and hands them to the shared NistLauncher instance.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using AppLogic.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// CmdNISTLauncher: Export all spectra to NIST for an analysis
    /// </summary>
    [CommandClass(CommandNames.CmdNISTLauncher)]
    public class CmdNISTLauncher : QualCommandBase
    {
        #region constructors
        /// <summary>
        /// Command constructor
        /// </summary>
        /// <param name="appManager">AppManager</param>
        public CmdNISTLauncher(AppManager appManager)
            : base(appManager)
        { }
        #endregion

        /// <summary>
        /// Returns an object array containing the parameters used to repeat this command
        /// </summary>
        public override object[] GetParameters()
        {
            // The command takes nothing beyond the AppManager, so repeating it works on whichever
            // spectra are active at that time.
            return new object[] { };
        }


        internal override void DoSpecialized()
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            IUserMessage reasonIfNotAllowed;
            object data;
            // Besides gating the command, this call supplies the spectrum items to send through
            // data.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // When IsCommandAllowed returns true, data is the DataItem array assigned from the
            // query.
            DataItem[] spectraToTransfer = data as DataItem[];

            List<IMassSpectrum> massSpectra = new List<IMassSpectrum>();
            foreach (DataItem item in spectraToTransfer)
            {
                IMassSpectrum spectrum = item.InnerDataObject as IMassSpectrum;
                // Items whose inner object is not an IMassSpectrum are skipped.
                if (spectrum != null)
                    massSpectra.Add(spectrum);
            }

            // If no item yields a spectrum, nothing is sent and the command ends without a
            // message.
            if (massSpectra.Count != 0)
            {
                INistLauncher nistLauncher = NistLauncher.Instance;
                nistLauncher.SendSpectraToNist(massSpectra.ToArray());
            }
        }

        /// <summary>
        /// IsCommandAllowed
        /// </summary>
        /// <param name="appState">AppManager</param>
        /// <param name="reasonIfNotAllowed">IUserMessage</param>
        /// <param name="data">Object</param>
        /// <returns>Boolean</returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;

            INistLauncher nistLauncher = NistLauncher.Instance;
            // The install check comes before the query, so a missing NIST is reported even when no
            // spectra exist.
            if (!nistLauncher.IsNistInstalled())
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NIST_Not_Installed);
                return false;
            }

            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.IsActive, CompareOptions.Eq, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Eq, ItemType.MassSpectrum);

            DataItem[] spectraToShow = appState.DataHeirarchy.QueryForDataItems(query);

            // An empty query result gives a message asking the user to select one or more spectra.
            if (spectraToShow.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            data = spectraToShow;
            return true;
        }
    }
}
