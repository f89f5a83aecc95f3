using System.Collections.Generic;
using System.Diagnostics;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Removes chosen formula calculator results, given by row id, from a spectrum and then
    /// rebuilds the spectrum's predicated formula pattern.
    /// </summary>
    [CommandClass("CmdDeleteMFGMassResult")]
    public class CmdDeleteMFGMassResult : QualCommandBase
    {
        private int m_dataItemId;
        private int[] m_mzRowId;

        public CmdDeleteMFGMassResult(AppManager appManager, int dataItemId, int[] mzRowId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_mzRowId = mzRowId;
        }


        public override object[] GetParameters()
        {
            return new object[]
            {
                m_dataItemId,
                m_mzRowId
            };
        }


        /// <summary>
        /// This is the actual routine to run.
        /// Note the base class has another place for autheticating and doing other
        /// prep work.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object dataAuth;

            if (IsCommandAllowed(m_AppManager, m_dataItemId, out reason, out dataAuth) == false)
            {
                throw new MSDAApplicationException(reason);
            }

            ///
            /// o Delete the MFG result
            /// o Re-populate the spectrum's peak as... elem comp...
            ///    
            DataItem selSpecItem = dataAuth as DataItem;

            IFormulaCalculatorResults resultLst = null;
                    
            IFXData specData = selSpecItem.DataObj as IFXData;
            
            resultLst = specData.ResultList.ResultOfType(
                typeof(IFormulaCalculatorResults))
                as IFormulaCalculatorResults;

            if (resultLst == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            DataActionItem action = 
                GeneratedActions.StartDataItemUpdate(DataAction.CompoundSpectrumErrorFormulaRemoved,
                selSpecItem);

            // Each row id is resolved through GetById and removed one at a time; the results are
            // never re-indexed by position, so the order of ids does not matter.
            for (int ii=0; ii < m_mzRowId.Length; ii++)
            {
                resultLst.Remove(resultLst.GetById(m_mzRowId[ii]));
            }

            GeneratedActions.EndDataItemUpdate(action);

            m_DataHierarchy.SetSaveNeeded(selSpecItem, true, GeneratedActions);
                       
            // The formula pattern is rebuilt after the removal is recorded, so it reflects only
            // the formulas that are left.
            AppBusinessManager busMgr = GetAnalysis(selSpecItem.DataSourceID).DataBusinessManager;
            busMgr.SetupSpectrumPredicatedFormulaPattern(selSpecItem, GeneratedActions);            
            specData.ResultList.ItemHasChanged(resultLst);

        }


        /// <summary>
        /// This is conceptually a static function, but the design of the Command Framework
        /// foils the idea of static functions.
        /// </summary>
        /// <param name="appState"> </param>
        /// <returns></returns>
        /// <remarks>
        /// IsCommandAllowed has to be implimented in each command to get the
        /// context specific information about the command as well as provide a higher
        /// level check that the command would succeed.
        /// </remarks>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            ///
            /// Map command to selection.
            /// 
            DataItem dataSelected = appState.DataHeirarchy.GetDataItem(dataItemId);
            /// 
            /// Then check that selection is sufficient to proceed:
            /// 
            if (dataSelected != null && dataSelected.ItemType == ItemType.Spectrum &&
                dataSelected.ItemGroup != ItemGroup.AutoAnnotation)
            {
                /// 
                /// We'll accept this selection to prep command.
                /// 
                data = dataSelected;
                return true;
            }
            else if (dataSelected != null && dataSelected.ItemGroup == ItemGroup.AutoAnnotation)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                return false;
            }
        }
    }
}
