using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Not an undoable calculation for the signal to nose calculation on a spectrum.
    /// Modifed to use the new siganture of the call for a signal to noise ratio calculation
    /// that requires the selected retention time range.  For raw spectra we pass null in the 
    /// retention time and this interface calculate full range.
    /// </summary>
    [CommandClassAttribute("CmdSingalToNoiseSpectrum")]
    public class CmdSingalToNoiseSpectrum : QualCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSingalToNoiseSpectrum"/> class.
        /// </summary>
        public CmdSingalToNoiseSpectrum(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            // Works on the current selection only; there are no stored parameters.
            return new object[0];
        }

        /// <summary>
        /// Do actual computing of SN (also used internally when needed)
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out  data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] dataItems = (DataItem[])data;

            for (int index = dataItems.GetLowerBound(0); index <= dataItems.GetUpperBound(0); index++)
            {
                DataItem dataItem = dataItems[index];

                Analysis mia = GetAnalysis(dataItem.DataSourceID);
                AppBusinessManager am = mia.DataBusinessManager;
                // Passing null for the retention times makes the calculation cover the full range.
                CalculateSignalToNoise(dataItem, null, GeneratedActions, am);
                
            }
        }


        /// <summary>
        /// This will find all of the peaks in the spectrum of interest and will update the spectrum such that
        /// it has a peak list for later use in quantitation.  This operations isn't undoable.
        /// </summary>
        /// <param name="specDataItem">Item holding the spectra of interest</param>
        private void FindPeaksInSpectrum(DataItem specDataItem, ActionItemCollection actions)
        {
            // Tm.Start and Tm.Finish bracket the work in the trace, and the finally block writes
            // the finish line even when the work throws.
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            try
            {

                Analysis mia = GetAnalysis(specDataItem.DataSourceID);
                AppBusinessManager am = mia.DataBusinessManager;

                ISpectrum spectrum = specDataItem.InnerDataObject as ISpectrum;
                am.CalculateSignalToNoiseRatio(spectrum,null);
                m_DataHierarchy.SetSaveNeeded(specDataItem, true, GeneratedActions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }//End function


        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Reuses the check from the spectra peak-find command, so this command accepts the
            // same spectra that command does.
            return CmdFindPeaksInSpectra.IsCommandAllowed(appState, appState.DataHeirarchy, out reasonIfNotAllowed, out data);
        }
    }//End class

}//End namespace
