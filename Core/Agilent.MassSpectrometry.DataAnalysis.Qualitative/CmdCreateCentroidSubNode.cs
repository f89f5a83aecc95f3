/*
 * Creates centroided child spectra from profile spectra. IsCommandAllowed queries the data
 * hierarchy for profile spectra that are not found, target-search or summed, and succeeds only if
 * at least one of them is a profile IMassSpectrum. DoSpecialized runs an MS peak finder on each
 * profile spectrum, using default TOF parameters and the library peak filter from the method. It
 * turns the peaks into a new spectrum, labels that spectrum, and adds it as a result item under
 * its source.
 */
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using MSD = Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdCreateCentroidSubNode")]
    public class CmdCreateCentroidSubNode : QualCommandBase
    {
        public CmdCreateCentroidSubNode(AppManager appManager) : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            return new object[0];
        }

        internal override void DoSpecialized()
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] selectedChildren = (DataItem[])data;
            // The cast gives null if the stored setting is not an IPSetPeakFilter; that null is
            // passed on to the peak finder as is.
            IPSetPeakFilter parentPeakFilter = m_AppManager[QualDAMethod.ParamKeyLibraryPeakFilters] as IPSetPeakFilter;



            IFindPeaks findpks = new FindPeaksMS();           

            FindPeaksMSParameters fpp = new FindPeaksMSParameters();

            // Parameters for FMS and TOF are now defaulted upon being instantiated.
            fpp.TOFParameters = new PSetTofPeakFinder();
            fpp.PeakFilterParameters = parentPeakFilter;

            // Only the first sub-node created passes true to CreateResultDataItem. Every later one
            // passes false.
            bool needToSend = true;

            foreach (DataItem item in selectedChildren)
            {
                Analysis toModify = GetAnalysis(item.DataSourceID);

                IMassSpectrum spectrum = item.InnerDataObject as IMassSpectrum;
                
                // The IsProfile check runs again for each item, because the data array from
                // IsCommandAllowed can hold spectra that are not profile.
                if (spectrum != null && spectrum.IsProfile)
                {
                    IPeakList peaks = null;
                    // peaks starts as null and is filled in by the peak finder through the ref
                    // parameter.
                    findpks.FindPeaks(spectrum, fpp, ref peaks);

                    IPeakList orgPkList = spectrum.PeakList;
                    // The found peaks are put on the source spectrum only for the
                    // ReplaceXyDataWithPeakList call and removed right after, so the source
                    // spectrum keeps its original peak list.
                    spectrum.PeakList = peaks;
                    IMassSpectrum centroidSubNode = DataAnalysis.MassSpectrum.ReplaceXyDataWithPeakList(spectrum);
                    spectrum.PeakList = orgPkList;

                    // Label peaks after peak sorting.
                    toModify.DataBusinessManager.LabelSpectrumPeakList(centroidSubNode);

                    // We need to update so that it can now have a sub-node.
                    // also send it back as result.
                    CreateResultDataItem(item, centroidSubNode, needToSend, GeneratedActions);

                    needToSend = false;
                }
            }
        }

        /// <summary>
        /// Returns false with a reason when the query finds nothing. When items are found but none
        /// is a profile IMassSpectrum, it returns false with no reason and data stays null.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            // for bug 149 need to filter out compounds and targets which result in a wrong centroid sub-node
            bldr.AddCondition(DataItemXMLAttrs.IsProfile, CompareOptions.Equal, true);
            bldr.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            bldr.AddCondition( DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.Found );
            bldr.AddCondition( DataItemXMLAttrs.SpectrumType, CompareOptions.NotEqual, SpecType.TargetSearch );
            bldr.AddCondition( DataItemXMLAttrs.Group, CompareOptions.NotEqual, ItemGroup.Summed );

            DataItem[] selectedChildren = appState.DataHeirarchy.QueryForDataItems( bldr );
            reasonIfNotAllowed = null;
            data = null;
            if (selectedChildren.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            else 
            {
                for (int i = 0; i < selectedChildren.Length; i++)
                {
                    IMassSpectrum node = selectedChildren[i].InnerDataObject as IMassSpectrum;
                    if (node != null && node.IsProfile)
                    {
                        // OK, data is not centroided, let's send the result.
                        data = selectedChildren;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
