/*
 * Sends the selected compounds to library searching. IsCommandAllowed queries for selected
 * compound items and keeps only those produced by certain compound mining algorithms.
 * DoSpecialized then hands those items to DoCpdLibrarySearch with a progress tracker in the
 * identification category that runs from 0 to 100.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Library Search Compound
    /// </summary>
    [CommandClass("CmdLibaraySearchCompound")]
    public class CmdLibaraySearchCompound : QualCommandBase
    {
        public CmdLibaraySearchCompound(AppManager appManager)
            : base(appManager)
        {
        }

        /// <summary>
        /// The command takes no parameters because it always works on the current selection.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            Trace.WriteLineIf( Ts.TraceInfo, Tm.Start );
            IUserMessage reasonIfNotAllowed;
            object data;

            // The allowance check is repeated at execution time, and it also supplies the filtered
            // data items in data.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            var dataItems = (DataItem[])data;

            // send the selected compounds to LibraryBrowser (aka LibSearch) for AnalDataSection library searching.
            LimitProgressTracker progressTracker = new LimitProgressTracker( m_AppManager,
                                                                             null,
                                                                             ProgressCategory.Identification,
                                                                             0,
                                                                             100 );

            DoCpdLibrarySearch( dataItems, progressTracker );
        }

        /// <summary>
        /// Marks this command as an identification command for the command framework.
        /// </summary>
        public override bool IsIdentificationCommand
        {
            get { return true; }
        }

        /// <summary>
        /// Returns false with NoCompoundsSelected when no compound is selected, and with
        /// NoQualifiedCpdsForLibSearch when none of the selected ones passes the algorithm filter.
        /// Otherwise data holds a DataItem array of the accepted items.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            var queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.IsSelected, CompareOptions.Equal, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Compound);

            DataItem[] queryResult = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            reasonIfNotAllowed = null;
            data = null;

            if (queryResult.Length == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                return false;
            }

            var resultList = new List<DataItem>();

            foreach (DataItem dataItem in queryResult)
            {
                var comp = dataItem.InnerDataObject as ICompound;
                // Only compounds from the eight listed mining algorithms are accepted, and
                // selected compounds from any other algorithm are silently left out.
                if (comp.CpdMiningAlgorithm == CpdMiningAlgorithm.UMANNO ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.PHOSPHO ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.SMART ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.WATERMELON ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.ENVIRONMENTAL ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.GAVIN_IDONLY ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.GAVIN_IDREQUIRED ||
                    comp.CpdMiningAlgorithm == CpdMiningAlgorithm.METACYC)
                resultList.Add(dataItem);
            }

            if (resultList.Count <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoQualifiedCpdsForLibSearch);
                return false;
            }

            data = resultList.ToArray();


            return true;
        }
    }
}
