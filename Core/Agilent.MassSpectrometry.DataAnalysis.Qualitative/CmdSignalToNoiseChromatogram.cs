using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is an undoable calculation for the signal to nose calculation on a chromatogram.
    /// Modifed to use new interface for the signal to noise calculation, which requires 
    /// the additional "selected retentionTimes" parameter.
    /// </summary>
    [CommandClassAttribute("CmdSignalToNoiseChromatogram")]
    public class CmdSignalToNoiseChromatogram : QualCommandBase
    {
        /// <summary>
        /// The selected retention-time ranges are stored and replayed as the command's only
        /// parameter.
        /// </summary>
        private RangeCollection m_selectedRetentionTimes=null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSignalToNoiseChromatogram"/> class.
        /// </summary>
        public CmdSignalToNoiseChromatogram(AppManager appManager, RangeCollection selectedRetentionTimes) :base(appManager)
        {
            m_selectedRetentionTimes = selectedRetentionTimes;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_selectedRetentionTimes };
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
            // Array bounds are used so the loop walks every selected chromatogram in query order.
            for (int index = dataItems.GetLowerBound(0); index <= dataItems.GetUpperBound(0); index++)
            {
                DataItem dataItem = dataItems[index];

                Analysis mia = GetAnalysis(dataItem.DataSourceID);
                AppBusinessManager am = mia.DataBusinessManager;
                CalculateSignalToNoise(dataItem, m_selectedRetentionTimes, GeneratedActions, am);

            }//End for over selected data items
        }

        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Shares the smoothing command's check: at least one chromatogram has to be selected,
            // and that selection is what is processed.
            return (CmdSmoothSelectedChromatograms.IsCommandAllowed(appState, appState.DataHeirarchy, out reasonIfNotAllowed, out data));
        }
    }//End class

}//End namespace
