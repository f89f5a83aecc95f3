/*
 * Extracts every chromatogram definition held in the data-analysis method's chromatogram
 * definitions parameter, for the given analyses, in a single call. DoSpecialized copies the
 * definitions into an array by their order index. It passes that array, the analysis ids and a
 * first-chromatogram flag to the shared ExtractAndAddUserChromatograms helper.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using QualAppLogic;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extract all User defined chromatograms.
    /// </summary>
    [CommandClass("CmdExtractAllChromatograms")]
    public class CmdExtractAllChromatograms : QualCommandBase
    {
        #region Fields

        /// <summary>
        /// analysis ids to operate.
        /// </summary>
        private int[] m_analysisIds = null;

        #endregion

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisItemIds"></param>
        public CmdExtractAllChromatograms(AppManager appManager, int[] analysisItemIds)
            : base(appManager)
        {
            // The ids are only stored here; they are first used when DoSpecialized passes them on.
            m_analysisIds = analysisItemIds;
        }

        #region Virtual Function overrides

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        /// <summary>
        /// Do the command.
        /// </summary>
        internal override void DoSpecialized()
        {
            IPSetChromDefinitions chroDefs = m_AppManager[QualDAMethod.ParamKeyChromatogramDefinitions] as IPSetChromDefinitions;

            bool firstChromatogram = true;

            System.Collections.Generic.List<IPSetExtractChrom> paramSets = new System.Collections.Generic.List<IPSetExtractChrom>();
            // Walking by order index instead of by key fills the array in the order
            // GetKeyForOrderIndex gives. With zero definitions, an empty array is passed on.
            for (int i = 0; i < chroDefs.Count; i++)
            {
                IPSetExtractChrom pset = chroDefs[chroDefs.GetKeyForOrderIndex(i)];
                paramSets.Add(pset);
            }

            // firstChromatogram starts true on every run and is passed by reference, so the helper
            // can change it while it works through the definitions.
            ExtractAndAddUserChromatograms(paramSets.ToArray(), m_analysisIds, ref
                firstChromatogram, GeneratedActions);
        }
        #endregion
    }
}
