/*****************************************************************************
* This is the Qual command EnterNormalizationMode
*                 This command is called to enter and exit a normalization mode and redo the normalization
*/
using System;


using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
/// <summary>
/// This command <see cref="Agilent.MassSpectrometry.DataAnalysis.Qualitative.CmdEnterNormalizationMode"/>
/// ThreadUnsafe
/// </summary>
    [CommandClassAttribute("CmdEnterNormalizationMode")]
    public class CmdEnterNormalizationMode : QualCommandBase
    {


        #region public method
        public CmdEnterNormalizationMode(AppManager appManager,NormalizationModes modeToEnter, ItemType forDataType,IRange xRange, SpecType specType): base(appManager)
        {
            m_normalizationMode = modeToEnter;
            m_itemType = forDataType;
            m_xRange = xRange;
            m_specType = specType;


        }
        #endregion

        #region ICommand

        public override object[] GetParameters() 
        {

            // m_specType is included, so a command rebuilt from these parameters
            // carries the spectrum type.
            return new object[]{m_normalizationMode,m_itemType,m_xRange,m_specType};
        }



        #endregion


        #region private method
        /// <summary>
        /// <see cref="Agilent.MassSpectrometry.DataAnalysis.Qualitative.CmdEnterNormalizationMode"/>
        /// </summary>
        internal override void DoSpecialized()
        {
            // Only spectra and chromatograms can be normalized; any other type throws before the
            // mode is changed.
            if(m_itemType!=ItemType.Spectrum && m_itemType!=ItemType.Chromatogram)
            {
                throw new ArgumentException("Only spectra or chromatograms can be normalized ");
            }
            
            m_AppManager.SetNormalizationMode(m_itemType,m_normalizationMode,m_xRange,GeneratedActions, m_specType);


            // Re-normalization must come after the mode is set, since it uses the mode that has
            // just been stored.
            ReNormalize(m_itemType, GeneratedActions, m_specType);


        }

        #endregion


        #region member variables
        NormalizationModes m_normalizationMode;
        ItemType m_itemType;
        IRange m_xRange;
        SpecType m_specType;

        #endregion
    }



}
