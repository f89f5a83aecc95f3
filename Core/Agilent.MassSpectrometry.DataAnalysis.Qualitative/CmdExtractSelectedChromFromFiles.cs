using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// CmdExtractSelectedChromFromFiles class.
    /// </summary>
    [CommandClass("CmdExtractSelectedChromFromFiles")]
    public class CmdExtractSelectedChromFromFiles : QualCommandBase
    {
        /// <summary>
        /// This keeps the analysis item IDs passed in by the caller. ExtractAndAddUserChromatograms
        /// receives them directly.
        /// </summary>
        int[] m_analysisIds;

        /// <summary>
        /// Constructs an instance of <see cref="CmdExtractSelectedChromFromFiles"/> with
        /// the specified application manager instance and the analyses that have been selected
        /// </summary>
        /// <param name="appManager">Instance of <see cref="AppManager"/> that holds the application state</param>
        /// <param name="analysisItemIds">The array of analysis item Ids refering to the selected <see cref="Analysis"/> instances</param>
        public CmdExtractSelectedChromFromFiles(AppManager appManager, int[] analysisItemIds)
            : base(appManager)
        {
            m_analysisIds = analysisItemIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        /// <summary>
        /// Checks whether the command is allowed given the application state, selected method, and selected analyses
        /// </summary>
        /// <param name="appState">The instance of <see cref="AppManager"/> that manages the application state</param>
        /// <param name="reasonIfNotAllowed">
        /// In the case where the command is not allowed, a reason indicating why the command is not allowed
        /// </param>
        /// <returns> 
        /// <c>true</c> if the command is allowed for the specified application state, selected method and selected analyses 
        /// <c>false</c> otherwise 
        /// </returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // This reuses the rules of the add-chromatogram-definition command, so its data is the
            // same DataItem[] of selected chromatograms.
            return CmdAddChromDefinitionsToMethod.IsCommandAllowed(appState, out reasonIfNotAllowed, out data);
        }

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;

            if (!IsCommandAllowed(m_AppManager, out message, out data))
                throw new MSDAApplicationException(message);

            DataItem[] chromatogramItems = (DataItem[])data;
            List<IPSetExtractChrom> chromDefinitions = new List<IPSetExtractChrom>();
            for (int i = chromatogramItems.GetLowerBound(0); i <= chromatogramItems.GetUpperBound(0); i++)
            {
                DataItem selectedChromatogram = chromatogramItems[i];

                // Chromatograms for which no definition is returned are skipped, so the extracted
                // set can be smaller than the selection.
                IPSetExtractChrom item = CmdAddChromDefinitionsToMethod.GetChromDefinition(selectedChromatogram);
                if (item != null)
                    chromDefinitions.Add(item);
            }
            bool first = true;
            // The definitions are extracted from each listed analysis and added as user
            // chromatograms.
            ExtractAndAddUserChromatograms(chromDefinitions.ToArray(), m_analysisIds, ref first, GeneratedActions);
        }
    }
}
