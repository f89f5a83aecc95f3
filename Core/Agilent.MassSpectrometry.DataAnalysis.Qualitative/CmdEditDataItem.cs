/************************************************************************
 * This command is called to apply an edited peak list to a spectrum or chromatogram. 
 */

using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Summary description for CmdEditDataItem.
    /// </summary>
    [CommandClassAttribute("CmdEditDataItem")]
    public class CmdEditDataItem : QualCommandBase
    {
        /// <summary>
        /// The id of the data item whose peak list is replaced; IsCommandAllowed resolves it
        /// through the data hierarchy each time the command runs.
        /// </summary>
        int m_dataItemId;
        /// <summary>
        /// The new peak list. It must be an IPeakList, because DoSpecialized casts it with as
        /// before assigning it to the spectrum or chromatogram.
        /// </summary>
        Object m_dataObject;
        EditedItemType m_editedItemType;
        public CmdEditDataItem(AppManager appManager, int dataItemID, Object dataObject,EditedItemType editType)
            : base(appManager)
        {
            m_dataItemId = dataItemID;
            m_dataObject = dataObject;
            m_editedItemType = editType;
        }

        /// <summary>
        /// Values are returned in constructor order (id, peak list, edit type), so a command built
        /// again from this array gets the same arguments.
        /// </summary>
        public override  object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_dataObject, m_editedItemType };
        }

        internal override  void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object objIn;
            // IsCommandAllowed both checks the item and hands back the resolved DataItem through
            // objIn; a refusal is raised as an exception that carries its reason message.
            if (!CmdEditDataItem.IsCommandAllowed(m_AppManager, m_dataItemId, m_editedItemType, out reasonIfNotAllowed, out objIn))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            IFXData iData = null;
            switch (m_editedItemType)
            {//compound never enters this method
                case EditedItemType.Spectrum:
                    DataItem dtSpectrum = objIn as DataItem;
                    // Start and End bracket the peak-list change and its setup in one EditData
                    // action item for the spectrum.
                    DataActionItem editSpectralData = GeneratedActions.StartDataItemUpdate(DataAction.EditData, dtSpectrum);
                    ISpectrum spectrum = dtSpectrum.InnerDataObject as ISpectrum;
                    // from standlone we can have a known source of spectrum (where the object is baseSpectrum) so don't update it
                    // the same calculations from the editspectrum form are run from standalone.
                    if (spectrum != null)
                    {
                        spectrum.PeakList = (m_dataObject as IPeakList);
                        iData = spectrum;
                    }
                    GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.SetupPeakList(iData);
                    GeneratedActions.EndDataItemUpdate(editSpectralData);
                    // Re-combine the identification results of the identified spectrum or its compound.
                    List<IDataItem> identifiedDts = new List<IDataItem>();
                    IMergedIDHitPlus mergedIdHitplus;
                    // A compound spectrum's identification is kept on its parent compound, found
                    // by ParentID, so that compound is the item recombined; any other spectrum is
                    // checked itself.
                    if (dtSpectrum.ItemGroup == ItemGroup.CompoundSpectrum)
                    {
                        DataItem compound = m_AppManager.DataHeirarchy.GetDataItem(dtSpectrum.ParentID);
                        if (HasIdentification(compound, out mergedIdHitplus, false))
                        {
                            identifiedDts.Add(compound);
                        }
                    }
                    else if (HasIdentification(dtSpectrum, out mergedIdHitplus, true))
                    {
                        identifiedDts.Add(dtSpectrum);
                    }
                    // The list holds at most one item, and it is empty when neither the compound
                    // nor the spectrum has an identification.
                    CombineIDResultsForDataItems(identifiedDts, new LimitProgressTracker(m_AppManager, null, ProgressCategory.SingleDataFile, 0, 100));

                    break;
                // A chromatogram edit only replaces and sets up the peak list; no identification
                // results are recombined.
                case EditedItemType.Chromatogram:
                    DataItem dtChrom = objIn as DataItem;
                    DataActionItem editChromData = GeneratedActions.StartDataItemUpdate(DataAction.EditData, dtChrom);
                    IChromatogram chrom = dtChrom.InnerDataObject as IChromatogram;
                    if (chrom != null && (chrom as IFXData).PeakList != null)
                    {
                        (chrom as IFXData).PeakList = (m_dataObject as IPeakList);
                        iData = chrom;
                    }
                    GetAnalysis(dtChrom.DataSourceID).DataBusinessManager.SetupPeakList(iData);
                    GeneratedActions.EndDataItemUpdate(editChromData);
                    break;
            }
        }
        /// <summary>
        /// Gives back the DataItem through data only when its inner object is the requested kind
        /// and already has a peak list; otherwise data is null and the reason is
        /// EditPeakNotApplicable.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, EditedItemType editItemType,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItem dtSelectedItem = appState.DataHeirarchy.GetDataItem(dataItemId);
            switch (editItemType)
            {
                case EditedItemType.Spectrum:
                    ISpectrum iSpectrum = dtSelectedItem.InnerDataObject as ISpectrum;
                    // The existing peak list must be non-null, so a spectrum that has never had
                    // one cannot be edited by this command.
                    if (iSpectrum != null && ((IFXData)iSpectrum).PeakList != null)
                    {
                        data = dtSelectedItem;
                        reasonIfNotAllowed = null;
                        return true;
                    }
                    else
                    {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.EditPeakNotApplicable);
                        data = null;
                        return false;
                    }
                case EditedItemType.Chromatogram:
                    IChromatogram iChromatogram = dtSelectedItem.InnerDataObject as IChromatogram;
                    if (iChromatogram != null && iChromatogram.PeakList != null)
                    {
                        data = dtSelectedItem;
                        reasonIfNotAllowed = null;
                        return true;
                    }
                    else
                    {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.EditPeakNotApplicable);
                        data = null;
                        return false;
                    }

                // Any other EditedItemType, such as a compound, is refused with the same message
                // as an item that has no peak list.
                default:
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.EditPeakNotApplicable);
                    data = null;
                    return false;
            }

        }
    }
}
