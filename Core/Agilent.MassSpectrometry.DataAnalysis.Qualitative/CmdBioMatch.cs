/*
 * Runs a biological-match identification over the analyses chosen by ID, after checking that
 * deconvolution is installed and that the base class's CheckCmdAllow accepts the selection.
 * DoSpecialized first narrows the candidate analyses to those that IsCommandApplicableToAnaylsis
 * accepts, and only then passes that list to DoBioMatch. It treats "nothing open" as an error and
 * "nothing applicable" as a user message with no error. QualMatchIOElement is a mutable holder for
 * one match job: the compound to match, the hits found, a completion flag, the source compound
 * data item, the match mass and per-compound MS/MS spectrum info.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.CommonUtilities;

    using Agilent.MassSpectrometry.DataAnalysis.Commanding;
    using Agilent.MassSpectrometry.DataAnalysis.Actions;
    using Agilent.MassSpectrometry.DataAnalysis.Peptide;

    [CommandClass("CmdBioMatch")]
    [Serializable]
    public class CmdBioMatch : QualCommandBase
    {
        /// <summary>
        /// Analysis IDs given by the caller; GetParameters returns this same array as the command's
        /// only parameter.
        /// </summary>
        private int[] m_analysisIds;

        public CmdBioMatch(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
        }
        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }
        // Actual command implementation
        internal override void DoSpecialized()
        {
            // The allow check runs again at execution time, so a disallowed state throws
            // MSDAApplicationException with the reason instead of running the match; the data out
            // value is not used afterwards.
            IUserMessage msg;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, out msg, out data))
            {
                throw new MSDAApplicationException(msg);
            }
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            // The helper overwrites this. A null list comes back only together with analysisOpen
            // false, so the Count test below is reached only with a non-null list.
            bool analysisOpen = true;
            List<Analysis> analysisList = GetListOfAnalysisBioMatchApplicable(m_AppManager, m_analysisIds,
                                                                             ref analysisOpen);

            if (analysisList == null && !analysisOpen)
            {
                msg = new QualUserMessage(QualMessage.NoAnalysisOpen);
                throw new MSDAApplicationException(msg);                
            }
            // Analyses are open but none qualify: this is reported as a non-fatal user message and
            // the command ends without running the match.
            if (analysisList.Count <= 0)
            {
                msg = new QualUserMessage(QualMessage.NoAnalysisHasCompound);
                Actions.UserMessages.Add(msg);
                return;
            }

            DoBioMatch(analysisList);
        }
        /// <summary>
        /// Returns null and sets analysisOpen to false when GetAnalysisListToOperateStatic finds no
        /// candidates. Otherwise it sets the flag to true and returns the candidates that pass
        /// IsCommandApplicableToAnaylsis, in their original order, possibly as an empty list.
        /// Example: three candidates of which one passes give a one-element list with analysisOpen
        /// true.
        /// </summary>
        public static List<Analysis> GetListOfAnalysisBioMatchApplicable(AppManager m_AppManager, int[] m_analysisIds, ref bool analysisOpen)
        {
            List<Analysis> candidates = GetAnalysisListToOperateStatic(m_AppManager, m_analysisIds);

            if (candidates.Count == 0)
            {
                analysisOpen = false;
                return null;
            }
            analysisOpen = true;
            List<Analysis> analysisList = new List<Analysis>();
            foreach (Analysis analysis in candidates)
            {
                if (IsCommandApplicableToAnaylsis(m_AppManager, analysis))
                {
                    analysisList.Add(analysis);
                }
            }
            return analysisList;
        }
        public override bool IsIdentificationCommand
        {
            get { return true; }
        }

        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // The license test comes first, so with deconvolution missing the selection is never
            // examined and data is null.
            if (!CoreUtilities.IsDeconvolutionInstalled())
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoDeconvolutionLicense);
                data = null;
                return false;
            }
            return CheckCmdAllow(appState, selectedAnalysisId, out reasonIfNotAllowed, out data);
        }
    }

    /// <summary>
    /// Holds the input and output of matching one compound. The default constructor starts with an
    /// empty Compound, empty hit and spectrum-info lists, no data item, zero mass and MatchComplete
    /// false.
    /// </summary>
    internal class QualMatchIOElement : IMatchIOElement
    {
        #region member
        private readonly int m_version;

        private ICompound m_pdToMatch;
        private List<IBioMatchHit> m_bioMatchHits;
        private bool m_matchComplete;
        private DataItem m_diCompound;
        private double m_MatchMass;
        private List<CpdMsMsSpecInfo> m_cpdMsMsSpectraInfo;
        #endregion
        #region constructor
        public QualMatchIOElement()
        {
            m_pdToMatch = new Compound();
            m_bioMatchHits = new List<IBioMatchHit>();
            m_matchComplete = false;
            m_diCompound = null;
            m_MatchMass = 0;
            m_cpdMsMsSpectraInfo = new List<CpdMsMsSpecInfo>();
        } 
        #endregion
        #region Interface

        #region IMatchIOElement Members

        public ICompound CpdToMatch
        {
            get
            {
                return m_pdToMatch;
            }
            set
            {
                m_pdToMatch = value;
            }
        }

        public List<IBioMatchHit> BioMatchHits
        {
            get
            {
                return m_bioMatchHits;

            }
            set
            {
                m_bioMatchHits = value;
            }
        }

        public bool MatchComplete
        {
            get
            {
                return m_matchComplete;
            }
            set
            {
                m_matchComplete = value;
            }
        }

        /// <summary>
        /// Only a data item whose ItemType is Compound is stored; any other item type silently
        /// leaves DICompound null instead of raising an error.
        /// </summary>
        public DataItem DICompound
        {
            get
            {
                return m_diCompound;
            }
            set
            {
                if (value.ItemType == ItemType.Compound)
                {
                    m_diCompound = value;
                }
                else
                {
                    m_diCompound = null;                    
                }
            }
        }

        public double MatchMass
        {
            get
            {
                return m_MatchMass;
            }
            set
            {
                m_MatchMass = value;
            }
        }

        public List<CpdMsMsSpecInfo> CpdMSMSSpectraInfo
        {
            get
            {
                return m_cpdMsMsSpectraInfo;
            }
            set
            {
                m_cpdMsMsSpectraInfo = value;
            }
        }
        /// <summary>
        /// Resets only the result side (hits, completion flag and mass) so the element can be
        /// matched again; the compound, its data item and the MS/MS spectrum info are kept. The hit
        /// list is cleared in place, so a caller holding the list from BioMatchHits sees it
        /// emptied.
        /// </summary>
        public void ClearMatchResult()
        {
            m_bioMatchHits.Clear();
            m_matchComplete = false;
            m_MatchMass = 0;

        }
        #endregion

        #endregion
    }
}
