/*****************************************************************************
* This is the Qual command CmdCpdNormalizationMode
*                 This command is called to enter and exit a normalization mode and redo the normalization for a compound
*/


using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This command <see cref="Agilent.MassSpectrometry.DataAnalysis.Qualitative.CmdCpdNormalizationMode"/>
    /// ThreadUnSafe
    /// </summary>
    [CommandClassAttribute("CmdCpdNormalizationMode")]
    public class CmdCpdNormalizationMode : QualCommandBase
    {
        #region public methods
        public CmdCpdNormalizationMode(AppManager appManager, NormalizationModes modeToEnter, int itemid, IRange xRange)
            : base(appManager)
        {
            m_normalizationMode = modeToEnter;
            m_itemID = itemid;
            m_xRange = xRange;
       }
        #endregion
        #region ICommand

        public override object[] GetParameters()
        {
            return new object[]{m_normalizationMode,m_itemID,m_xRange};
        }

        #endregion


        #region private method
        internal override void DoSpecialized()
        {

            // Compound mode is set with SpecType.Null, because the spectrum type does not apply to
            // compounds.
            m_AppManager.SetNormalizationMode(ItemType.Compound, m_normalizationMode, m_xRange, GeneratedActions, SpecType.Null);

           
            // Only the compound chromatogram of the given item ID is re-normalized, not every
            // compound.
            ReNormalizeCpdChrom(m_itemID,GeneratedActions);


        }
        #endregion


        #region private variables
        NormalizationModes m_normalizationMode;
        IRange m_xRange;
        int m_itemID;
        #endregion
    }

}
