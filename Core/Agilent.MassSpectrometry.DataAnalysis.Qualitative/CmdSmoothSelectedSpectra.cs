/*
 * Smooths the selected MS spectra and adds each smoothed spectrum as a new data item.
 * IsCommandAllowed finds selected MS items outside the Profile group and passes them out through
 * data. DoSpecialized smooths each one through the business manager of its analysis, using the
 * spectrum smoothing set from the method. The show flag is passed as true only for the first
 * result it creates.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This will smooth the spectra the user has selected.
    /// </summary>
    [CommandClassAttribute("CmdSmoothSelectedSpectra")]
    public class CmdSmoothSelectedSpectra : QualCommandBase 
    {
        /// <summary>
        /// Creates a new command to smooth selected spcectra
        /// </summary>
        public CmdSmoothSelectedSpectra(AppManager appManager)
            :base (appManager)
        {
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            // The command acts on the current selection, so it has no parameters to report.
            return new object[0];
        }

        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            // The item must be MS and selected, and must not be in the Profile group.
            bldr.AddCondition(DataItemXMLAttrs.ms, CompareOptions.Equal, true);
            bldr.AddCondition(DataItemXMLAttrs.selected, CompareOptions.Equal, true);
            bldr.AddCondition(DataItemXMLAttrs.group, CompareOptions.NotEqual, ItemGroup.Profile);

            DataItem[] dataItems = dataHierarchy.QueryForDataItems(bldr);
            // data is set before the emptiness test, so a false return still hands back the empty
            // array.
            data = dataItems;
            reasonIfNotAllowed = null;
            // An empty query result refuses the command with a user message, which DoSpecialized
            // turns into an exception.
            if (dataItems.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoProfileSpectraSelected);
                return false;
            }
            return true;
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            if (!IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] spectraToSmooth = (DataItem[])data;
            if (spectraToSmooth == null)
                return;

            // Only the first result gets true. For example, three selected spectra give the flags
            // true, false, false.
            bool toggleShowSmoothed = true;
            for (int i = (spectraToSmooth.GetLowerBound(0)); i <= spectraToSmooth.GetUpperBound(0); i++)
            {
                DataItem dtItem = spectraToSmooth[i];

                ISpectrum spectrum = dtItem.InnerDataObject as ISpectrum;
                IPSetSmoothing backGroundLibShaped = 
                    m_AppManager[QualDAMethod.ParamKeySpectrumSmoothing] as IPSetSmoothing;
                Analysis mia = GetAnalysis(dtItem.DataSourceID);
                AppBusinessManager am = mia.DataBusinessManager;
                // Smoothing returns a new spectrum, and the item's spectrum is passed in as the
                // source.
                ISpectrum newSpectrum = am.SmoothSpectrum(spectrum, backGroundLibShaped);
                CreateResultDataItem(dtItem, newSpectrum, toggleShowSmoothed, GeneratedActions);
                // Cleared after the first result, so later results are created with the flag
                // false.
                toggleShowSmoothed = false;
            }//End for each selected data item
        }
    }//End class CmdSmoothSelected
}//End namespace
