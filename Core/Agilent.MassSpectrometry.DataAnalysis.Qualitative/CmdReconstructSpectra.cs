/*
 * Reconstructs the selected spectra that support reconstruction. IsCommandAllowed finds the
 * selected spectra and refuses an empty selection. DoSpecialized builds a result item from each
 * reconstructable spectrum, restores the source's check mark, highlights the source, and releases
 * the reconstructed data's references.
 */
using System;
using System.Xml.Serialization;

using Agilent.MassSpectrometry.CommandModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdReconstructSpectra")]
    public class CmdReconstructSpectra : QualCommandBase
    {
        public CmdReconstructSpectra(AppManager appManager)
            : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            return new object[] {};
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            if (!IsCommandAllowed(m_App, m_DataHierarchy, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem[] spectra = (DataItem[])data;

            // True only for the first result created, and passed to CreateResultDataItem. Spectra
            // that cannot be reconstructed do not clear it.
            bool first = true;
            for (int i = 0; i < spectra.Length; i++)
            {
                DataItem spec = spectra[i];
                QualFXData qualFXData = spec.DataObj as QualFXData;
                // The check state is captured before the result item is created and reapplied to
                // the source spectrum afterwards.
                CheckMarkStatus checkState = spec.CheckMarkState;
                // Spectra that cannot be reconstructed are skipped silently and get no result
                // item.
                if (qualFXData.CanReconstruct)
                {
                    IFXData reconstructedData = qualFXData.Reconstruct();
                    DataItem reconResult = CreateResultDataItem(spec, reconstructedData, first, GeneratedActions);
                    first = false;
                    CheckMarkDataItem(spec.ItemID, checkState, GeneratedActions);
                    QualCommandBase.SetHighlightState(spec, true, GeneratedActions);

                    QualFXData recon = reconResult.DataObj as QualFXData;
                    // The result item keeps its place in the hierarchy. Only the data object's
                    // held references are released once the item exists.
                    recon.ReleaseAllReferences();
                }
            }
        }

        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Spectrum);
            DataItem[] spectra = dataHierarchy.QueryForDataItems(query);
            // data is set even when the selection is empty. The caller only uses it when true is
            // returned.
            data = spectra;
            reasonIfNotAllowed = null;
            if (spectra.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            return true;
        }
    }
}
