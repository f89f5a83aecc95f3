/*
 * Changes which molecular formula is highlighted in the formula calculator results of a spectrum
 * or compound item. DoSpecialized validates the item through IsCommandAllowed, clears the existing
 * highlights, then highlights either every best-hit formula or the one formula chosen by m/z row
 * and formula ID. The change is wrapped in a data item update so the view repaints. Finally the
 * command finds the spectrum behind the item and refreshes its predicted formula pattern.
 */
using System.Collections.Generic;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region CmdHighlightFormula
    /// <summary>
    /// Command class for highlighing a specified formula
    /// </summary>
    [CommandClass("CmdHighlightFormula")]
    public class CmdHighlightFormula : QualCommandBase
    {
        private int m_dataItemId;
        private int m_mzRowId;
        private int m_formulaId;
        /// <summary>
        /// When true, the m/z row and formula IDs are ignored and the best hits are highlighted
        /// instead.
        /// </summary>
        bool m_highlightBest;

        public CmdHighlightFormula(AppManager appManager, int dataItemId, int mzRowId, int formulaId, bool highlightBest)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_mzRowId = mzRowId;
            m_formulaId = formulaId;
            m_highlightBest = highlightBest;
        }

        public override object[] GetParameters()
        {
            return new object[]{m_dataItemId
                , m_mzRowId
                , m_formulaId
                , m_highlightBest
            };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            bool commandAllowed = CmdHighlightFormula.IsCommandAllowed(m_AppManager
                , m_dataItemId
                , out reasonIfNotAllowed
                , out data);

            if (commandAllowed == false)
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem di = data as DataItem;
            IFormulaCalculatorResults formulas = null;

            // The formula results are read from the ResultList of the spectrum or compound data
            // object, as the result of type IFormulaCalculatorResults.
            if (di.ItemType == ItemType.Spectrum)
            {
                IFXData spectrum = di.DataObj as IFXData;
                formulas = spectrum.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            }
            else if (di.ItemType == ItemType.Compound)
            {
                ICompound cpd = di.DataObj as ICompound;
                formulas = cpd.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            }

            // An item with no formula results ends the command after a trace warning. No highlight
            // changes and no update is recorded.
            if (formulas == null)
            {
                System.Diagnostics.Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            // Highlights are changed between StartDataItemUpdate and EndDataItemUpdate, so one
            // update action covers both the clear and the new highlight.
            DataActionItem dai = GeneratedActions.StartDataItemUpdate(DataAction.HighlightDataItem, di);
            formulas.ClearHighlights();

            if (m_highlightBest)
            {
                // highlight the "best" one
                IList<IFormulaList> formulaLists = formulas;
                // Every formula list that carries the BestHit attribute is highlighted, so several
                // rows can end up highlighted. If no list has a best hit, nothing is highlighted
                // after the clear.
                for (int i = 0; i < formulaLists.Count; i++)
                {
                    if (((IResultAttributes)formulaLists[i]).HasValue(ResultAttribute.BestHit))
                    {
                        formulas.SetAsHighlighted(formulaLists[i].MolecularFormula);
                    }
                }
            }
            else
            {
                // The m/z row is looked up first, then the formula within that row.
                IFormula formula = formulas.GetById(m_mzRowId).GetById(m_formulaId);
                formulas.SetAsHighlighted(formula.MolecularFormula);
            }

            // Send an alert that the data action has already been performed
            // so that the ui repaints
            GeneratedActions.EndDataItemUpdate(dai);

            DataItem diSpectrum = null;
            if (di.ItemType == ItemType.Spectrum)
            {
                diSpectrum = di;
            }
            else if (di.ItemType == ItemType.Compound)
            {
                IMassSpectrum specPeakSnapshot = null;
                IMassSpectrum specUndefined = null;
                DataItem diTmpPeakSnapshot = null;

                // For a compound, the spectrum item is found through GetCompoundSpectra. The other
                // values it fills are not used here.
                GetCompoundSpectra(di, ref specPeakSnapshot, ref specUndefined, ref diSpectrum, ref diTmpPeakSnapshot);
            }

            // If spectrum found  update it for formula calculator
            if (diSpectrum != null)
            {
                Analysis analysis = GetAnalysis(diSpectrum.DataSourceID);
                analysis.DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(diSpectrum, GeneratedActions);
            }
        }

        #region static methods
        /// <summary>
        /// Accepts only an existing Spectrum or Compound item and returns it as data. Anything
        /// else, including an ID with no item, gives the select-single-spectrum message.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;

            DataItem di = appState.DataHeirarchy.GetDataItem(dataItemId);
            if (di != null && (di.ItemType == ItemType.Spectrum || di.ItemType == ItemType.Compound))
            {
                data = di;
                return true;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                return false;
            }
        }
        #endregion //static methods
    }
    #endregion //CmdHighlightFormula

}
