using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.Msd.Bio.Workflows;
using Agilent.MassSpectrometry.DataAnalysis.Interfaces;
using Agilent.MassSpectrometry.CPDSearch;
using Agilent.Common.UserFeedback;
using Agilent.MassSpectrometry.Framework.Component;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base class for all Qual commands.
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region MFG Command Helper functions

        /// <summary>
        /// Returns null when the element carries no hits, so callers must treat null as "no
        /// sequence match result" rather than as a failure.
        /// </summary>
        private IBioMatchResult CreateSequenceMatchResult(PSetSequenceDefinition psetSeqDef, QualMatchIOElement ioElement)
        {
            if (ioElement.BioMatchHits.Count > 0)
            {
                IBioMatchResult bioMatchResult = new BioMatchResult(psetSeqDef);
                SetBioHitResults(ioElement, bioMatchResult);
                return bioMatchResult;
            }
            return null;
        }
 
        /// <summary>
        /// Appends every hit from the element to the result's existing hit list; hits already
        /// present in the result are kept, and duplicates are not filtered.
        /// </summary>
        private void SetBioHitResults(QualMatchIOElement ioElement, IBioMatchResult bioMatchResult)
        {
            List<IBioMatchHit> bioHits = ioElement.BioMatchHits;
            foreach (IBioMatchHit hit in bioHits)
            {
                bioMatchResult.BioMatchHits.Add(hit);
            }
        }


        /// <summary>
        /// Expects the item's inner object to be an ICompound with a non-null ResultList; any other
        /// item fails on the cast result or on ResultList.
        /// </summary>
        private bool HasPreviousBioMatchResultList(DataItem diCompound)
        {
          ICompound cpd = diCompound.InnerDataObject as ICompound;
          IBioMatchResultList oldBioMatchList = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
          if (null != oldBioMatchList)
          {
            return true;
          }
          return false;
        }

        /// <summary>
        /// Sequence result nodes are deleted for the whole analysis before the per-compound results
        /// are cleared, so no node is left pointing at a removed compound match result.
        /// </summary>
        private void ClearPreviousMatchResults(Analysis analysis, ref DataItem[] diCompounds, ActionItemCollection actions)
        {
          //  Remove all existing sequences in sequence browser
          DataItem[] allSeqDefs = QueryForResultSequence(analysis);
          DeleteNodes(allSeqDefs, actions, false);
          
           // Remove the compound match results of the compounds
          foreach(DataItem diCompound in diCompounds)
          {
            // Each compound gets its own update, so only compounds that actually held a match list
            // are marked changed.
            ClearCpdMatchResults(diCompound, actions);
          }
        }

        /// <summary>
        /// Expects the item's inner object to be an ICompound. A compound without a ResultList or
        /// without a match list is left untouched.
        /// </summary>
        private void ClearCpdMatchResults(DataItem dtItem, ActionItemCollection actions)
        {
          // The update is opened before anything is known to change. It is ended below only when a
          // match list was removed.
          DataActionItem dai = actions.StartDataItemUpdate(DataAction.CompoundChanged, dtItem);
          ICompound cpd = dtItem.InnerDataObject as ICompound;
          bool updatedCpd = false;
          if (null != cpd.ResultList)
          {
            IBioMatchResultList oldBioMatchList = cpd.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
            if (null != oldBioMatchList)
            {
              // Remove old resultList
              IResult result = oldBioMatchList as IResult;
              // Attributes the match result wrote onto the compound are cleared while the result
              // is still reachable, before it leaves the list.
              result.ClearCompoundResultAttributes(cpd);
              cpd.ResultList.Remove(oldBioMatchList);
              updatedCpd = true;
            }
            if (updatedCpd)
            {
              // Recomputes the compound's own values from whatever results remain after the
              // removal.
              cpd.UpdateFromResults();
            }
          }
          if (updatedCpd)
          {
            actions.EndDataItemUpdate(dai);
            // Description refresh and the save flag follow the ended update, so they apply only to
            // compounds that lost a match list.
            m_DataHierarchy.RefreshDescription(dtItem, actions);
            m_DataHierarchy.SetSaveNeeded(dtItem, true, actions);
          }
        }

        #endregion MFG Command Helper functions

        /// <summary>
        /// Toggle Operate On
        /// </summary>
        protected enum OperateOn
        {
            /// <summary>
            /// Check Marks
            /// </summary>
            CheckMark,
            /// <summary>
            /// Highlight
            /// </summary>
            Highlight
        }

        /// <summary>
        /// Internal helper
        /// </summary>
        protected enum ChangeState
        {
            /// <summary>
            /// Set value
            /// </summary>
            Set,
            /// <summary>
            /// Clear value
            /// </summary>
            Clear,
            /// <summary>
            /// Toggle value
            /// </summary>
            Toggle
        };


        #region Output Helpers

        /// <summary>
        /// Helper for array outputs
        /// </summary>
        private struct SpectrumCreationHelper
        {
            /// <summary>
            /// DataSourceId
            /// </summary>
            internal int DataSourceID;
            /// <summary>
            /// PlotPreferences for Created Spectrum
            /// </summary>
            internal QualFXData PeakSpectrum;
            /// <summary>
            /// source Item Id
            /// </summary>
            internal int SourceItemId;
            /// <summary>
            /// source sub item Id
            /// </summary>
            internal int SourceSubId;
            /// <summary>
            /// Highlight state
            /// </summary>
            internal bool HighlightState;
        }

        #endregion Output Helpers


        #region MFG Helpers

        /// <summary>
        /// Enum that defines what to do with a particular compound
        /// </summary>
        private enum WhatToDoWithCpd
        {
            /// <summary>
            /// Do Compound
            /// </summary>
            DoMFG,
            /// <summary>
            /// Compound has been MFGed before and we are configured to skip it
            /// </summary>
            SkipIt_OldResult,
            /// <summary>
            /// Query has saved that this is not useuful, i.e. not a compound Data Item
            /// </summary>
            SkipIt_WrongCpdType
        }

        #endregion MFG Helpers

    }
}
