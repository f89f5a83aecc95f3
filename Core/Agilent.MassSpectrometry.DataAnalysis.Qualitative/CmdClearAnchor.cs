/*
 * Clears the anchored flag on every anchored data item of one type, which must be PeakSpectras or
 * Spectrum. IsCommandAllowed queries the data hierarchy for items of that type, keeps the anchored
 * ones and returns them as an array through data. DoSpecialized repeats the check when it runs, so
 * it works on the current anchored set. It then unanchors each item through GeneratedActions.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdClearAnchor")]
    public class CmdClearAnchor : QualCommandBase
    {
        /// <summary>
        /// Only PeakSpectras or Spectrum pass IsCommandAllowed; other values throw there.
        /// </summary>
        private ItemType m_itemType;

        public CmdClearAnchor(AppManager appManager, ItemType forDataType)
            : base(appManager)
        {
            m_itemType = forDataType;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_itemType };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // The check both validates the command and gathers the items to unanchor; it fails
            // when nothing is anchored.
            if (!IsCommandAllowed(m_AppManager, m_itemType, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] affectedItems = (DataItem[])data;

            foreach (DataItem item in affectedItems)
            {
                // Each flag change is recorded in GeneratedActions.
                item.SetAnchoredFlag(false, this.GeneratedActions);
            }
        }

        public static bool IsCommandAllowed(AppManager appManager, ItemType itemType, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // An unsupported type throws ArgumentException rather than returning false, so callers
            // must pass one of these two types.
            if ((itemType != ItemType.PeakSpectras) && (itemType != ItemType.Spectrum))
            {
                throw new ArgumentException("Only spectra or chromatograms can be anchored");
            }

            List<DataItem> affectedItems = new List<DataItem>();
            
            DataItemQueryBuilder dsBuilder = new DataItemQueryBuilder();
            dsBuilder.ClearConditions();
            dsBuilder.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, itemType);
            // Despite its name, peakSpectra holds items of whichever type was requested.
            DataItem[] peakSpectra = appManager.DataHeirarchy.QueryForDataItems(dsBuilder);

            for (int index = 0; index < peakSpectra.Length; index ++)
            {
                if (peakSpectra[index].Anchored)
                {
                    affectedItems.Add(peakSpectra[index]);
                }
            }

            // With nothing anchored, the check fails with NoPeakSpectraAvailable, including when
            // the requested type is Spectrum.
            if (affectedItems.Count <= 0)
            {
                // Don't allow clearing to continue because there isn't anything anchored.
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoPeakSpectraAvailable);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = affectedItems.ToArray();
            return true;
        }
    }
}
