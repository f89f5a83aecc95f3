/*
 * Applies a manual start and end to a peak of a deconvoluted spectrum. DoSpecialized checks that a
 * deconvoluted spectrum is selected, loads the spectrum by its ID and requires it to be a Decon2LS
 * deconvoluted spectrum. It then recomputes the area between the new bounds with DeconvoluteMaxEnt
 * and writes the bounds and area onto the first highlighted peak, all inside one ItemChanged
 * update.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdManuallyChangeDeconPeaks")]
    public class CmdManuallyChangeDeconPeaks : QualCommandBase
    {
        // Member Variables
        int m_specId;
        /// <summary>
        /// X bounds of the peak, used both for the area calculation and as the peak's new StartX
        /// and EndX.
        /// </summary>
        double m_startX;
        double m_endX;

        public CmdManuallyChangeDeconPeaks(AppManager appManager, int specId, double startX, double endX):base(appManager)
        {
            m_specId = specId;
            m_startX = startX;
            m_endX = endX;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_specId, m_startX, m_endX };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonNotAllowed;
            object data;

            if (!IsCommandAllowed(m_AppManager, out reasonNotAllowed, out data))
                throw new MSDAApplicationException(reasonNotAllowed);

            DataItem specItem = m_DataHierarchy.GetDataItem(m_specId);
            // Throws ArgumentException when the ID does not lead to a spectrum item.
            if (specItem == null || specItem.ItemType != ItemType.Spectrum)
                throw new System.ArgumentException("The Spectrum ID does not represents valid spectrum");

                ISpectrum spec = specItem.InnerDataObject as ISpectrum;

            if (spec != null)
            {
                if ((spec.Description.SpecType != SpecType.MSDeconvoluted) || (spec.Description.CpdMiningAlgorithm != CpdMiningAlgorithm.Decon2LS))
                {
                    throw new System.ArgumentException("Not a valid deconvoluted spectrum");
                }
            }

            DataActionItem actionItem = this.GeneratedActions.StartDataItemUpdate(DataAction.ItemChanged, specItem);

            DeconvoluteMaxEnt Decon = new DeconvoluteMaxEnt();

            // The area is computed from the spectrum between the two bounds before any peak is
            // changed, and is cast to double when stored.
            float area = Decon.CalculateDeconvPeakArea(spec, m_startX, m_endX);


            List<int> ids = new List<int>();

            ids = (spec.PeakList as IItemHighlighting).GetHighLightedItems();

            // Only the first highlighted peak ID is used, and its index in the peak list is looked
            // up by ID. With no highlighted peak nothing changes, but the ItemChanged update is
            // still started and ended.
            if (ids.Count > 0)
            {
                int index = spec.PeakList.IndexFromID(ids[0]);

                IDeconvolutedMsPeak peak = spec.PeakList.Peaks[index] as IDeconvolutedMsPeak;
                peak.StartX = m_startX;
                peak.EndX = m_endX;
                peak.Area = (double)area;

            }

            GeneratedActions.EndDataItemUpdate(actionItem);
        }

        /// <summary>
        /// Allowed when any selected deconvoluted spectrum item exists; this check does not exclude
        /// manual groups, and data carries all matches as an array.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;

            DataItemQueryBuilder query = new DataItemQueryBuilder();

            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OpEquals, ItemType.Spectrum);
            query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.OpEquals, SpecType.MSDeconvoluted);
            query.AddCondition(DataItemXMLAttrs.SelectionState, CompareOptions.OpEquals, true);
           
            // apply the query
            DataItem[] items = appState.DataHeirarchy.QueryForDataItems(query);

            if (items.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                return false;
            }

            data = items.ToArray();
            return true;
        }



    }

}
