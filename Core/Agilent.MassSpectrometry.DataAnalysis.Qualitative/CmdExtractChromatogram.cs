/*
 * Extracts one user chromatogram for the given analyses. The parameter set comes from the
 * constructor or, when that is null, from the in-memory method's current extract-chromatogram
 * parameters. It is sent as a one-element array to ExtractAndAddUserChromatograms, and the
 * command's Description is then set from the parameter set's own Description.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using QualAppLogic;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdExtractChromatogram")]
    public class CmdExtractChromatogram : QualCommandBase
    {
        #region Fields

        private PSetExtractChrom m_ExtractChromParamSet = null;
        private int[] m_analysisIds = null;
        
        #endregion

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisItemIds"></param>
        /// <param name="paramSet"></param>
        public CmdExtractChromatogram(AppManager appManager,
            int[] analysisItemIds, PSetExtractChrom paramSet)
            : base(appManager)
        {
            m_ExtractChromParamSet = paramSet;
            m_analysisIds = analysisItemIds;
        }

        #region Virtual Function overrides

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds, m_ExtractChromParamSet };
        }

        internal override void DoSpecialized()
        {
            IPSetExtractChrom paramSet;

            // A null constructor parameter means the in-memory method's settings are read at run
            // time, not when the command is built.
            if (m_ExtractChromParamSet == null)
            {
                paramSet = m_AppManager[QualInMemoryMethod.ParamKeyExtractChromatogram] as IPSetExtractChrom;
            }
            else
            {
                paramSet = m_ExtractChromParamSet;
            }

            bool firstChromatogram = true;

            ExtractAndAddUserChromatograms(new IPSetExtractChrom[]{paramSet}, m_analysisIds, ref firstChromatogram, GeneratedActions);

            // Set only after extraction, so if extraction throws, Description is left as it was.
            Description = string.Format(AppLogic.Resources.CommandDescriptions.ExtractChromatogram_0, paramSet.Description);
        }

        #endregion
    }
}
