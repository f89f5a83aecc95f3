using System.Diagnostics;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command to do an edit to select a formula
    /// </summary>
    [CommandClassAttribute("CmdChangeFormulaSelection")]
    public class CmdChangeFormulaSelection : QualCommandBase
    {
        #region Fields
        /// <summary>
        /// These three ids are the whole state of the command, returned by GetParameters, so a
        /// replay selects the same data item, m/z row and formula row.
        /// </summary>
        private int m_dataItemId;
        private int m_mzRowId;
        private int m_formulaRowId;

        #endregion //Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdChangeFormulaSelection"/> class.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="dataItemId">The data item id</param>
        /// <param name="mzRowId">mass/charge row id</param>
        /// <param name="formulaRowId">formula selected row id</param>
        public CmdChangeFormulaSelection(AppManager appManager, int dataItemId, int mzRowId, int formulaRowId) : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_mzRowId = mzRowId;
            m_formulaRowId = formulaRowId;
        }

        #endregion //Constructors

        #region Methods

        #region QualCommand Overrides
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_mzRowId, m_formulaRowId };
        }

        /// <summary>
        /// Do changing of "selected" formula selection based on mass/charge row and formula selected
        /// In this case we do not change the prediction pattern - patially because it has no formula, and also because
        /// we don't really have a great way to lookup the spectrum to overlay into.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object command_data;

            // IsCommandAllowed here always returns true, so this throw is never reached as
            // written; the check stays so it matches the other commands.
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out command_data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            //Get the spectrum from our data hierachcy.
            //It can be either a Msms or compound spectrum
            DataItem itemSelected = m_AppManager.DataHeirarchy.GetDataItem(m_dataItemId);
            // Only spectra and compounds carry formula results; any other item type throws instead
            // of doing nothing.
            if (itemSelected.ItemType == ItemType.Spectrum)
            {
                // Passing true for both flags makes a directly picked spectrum change its best
                // formula and redraw its predicted pattern overlay.
                ChangeSpectrumFormulaSelection(itemSelected, true, true);
            }
            else if (itemSelected.ItemType == ItemType.Compound)
            {
                ChangeCompoundFormulaSelection(itemSelected);
            }
            else
            {
                throw new System.Exception("Invalid type " + itemSelected.ItemType);
            }
        }

        /// <summary>
        /// Updates the compound's formula and then passes the change down to its unknown and match
        /// spectra, so all three show the same choice.
        /// </summary>
        private void ChangeCompoundFormulaSelection(DataItem dtSelected)
        {
            ICompound d = dtSelected.InnerDataObject as ICompound;
            IFormulaCalculatorResults fr =
                d.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;

            // A compound with no formula results is left unchanged and no update is started, so no
            // empty undo step is recorded.
            if (fr == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            var da = GeneratedActions.StartDataItemUpdate(DataAction.SelectFormula, dtSelected);
            //first set them ALL as bad then set one as good
            foreach (IFormulaList t in fr)
            {
                t.SetAsBest(string.Empty);
            }
            // GetById must find both row ids; if either is missing, the MolecularFormula access
            // below throws after the best marks are already cleared.
            IFormulaList fmList = fr.GetById(m_mzRowId);
            fr.ClearHighlights();
            fr.SetAsSelected(fmList.GetById(m_formulaRowId).MolecularFormula);

            // UpdateFromResults must run before EndDataItemUpdate so the recorded update includes
            // the compound fields taken from the new formula.
            d.UpdateFromResults();
            GeneratedActions.EndDataItemUpdate(da);
            //after changing formula, need recorrelate compound chromatogram
            CorrelateCompoundChromByPkLabel(dtSelected, GeneratedActions);

            SetCpdFXDataWithCpdlabel(dtSelected, GeneratedActions);

            m_DataHierarchy.RefreshDescription(dtSelected, GeneratedActions);
            m_DataHierarchy.SetSaveNeeded(dtSelected, true, GeneratedActions);

            IMassSpectrum unknownSpec = null;
            IMassSpectrum matchSpec = null;
            DataItem diUnknownSpec = null; DataItem diMatchSpec = null;
            // Either spectrum may be missing; only the ones found are updated.
            GetCompoundSpectra(dtSelected, ref unknownSpec, ref matchSpec, ref diUnknownSpec, ref diMatchSpec);
            if (diUnknownSpec != null)
            {
                // Passing false for changeFormula leaves the compound spectra's own formula lists
                // as they are; only the unknown spectrum gets its pattern overlay redrawn.
                ChangeSpectrumFormulaSelection(diUnknownSpec, false, true);
            }
            if (diMatchSpec != null)
            {
                ChangeSpectrumFormulaSelection(diMatchSpec, false, false);
            }

        }

        private void ChangeSpectrumFormulaSelection(DataItem dtSpectrum, bool changeFormula, bool overllayPredictionPatterns)
        {
            // A spectrum item is assumed to hold IFXData; any other DataObj makes the next line
            // throw on null.
            IFXData fxd = dtSpectrum.DataObj as IFXData;

            IFormulaCalculatorResults fr =
                fxd.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;

            if (fr == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            var da = GeneratedActions.StartDataItemUpdate(DataAction.SelectFormula, dtSpectrum);

            //first set them ALL as bad then set one as good
            if (changeFormula)
            {
                ChangeFormulaSelection(fr);
            }

            // The formula results are added back to ResultList after editing, which registers the
            // change inside the open update.
            fxd.ResultList.Add(fr);

            // The overlay is optional because rebuilding the predicted pattern is costly; the
            // match spectrum skips it.
            if (overllayPredictionPatterns)
            {
                GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.
                    SetupSpectrumPredicatedFormulaPattern(dtSpectrum, GeneratedActions);
            }

            //This resetting results in an overlay to be made of the new predicted pattern.
            //For performance we don't want this to happen if we don't have to (in response
            //to a global command to change the formula distribution)

            GeneratedActions.EndDataItemUpdate(da);
            m_DataHierarchy.SetSaveNeeded(dtSpectrum, true, GeneratedActions);

        }
        /// <summary>
        /// Marks the chosen formula as best on its own m/z row only, and makes it the single
        /// highlighted formula.
        /// </summary>
        private void ChangeFormulaSelection(IFormulaCalculatorResults formulaResults)
        {
            IFormulaList fmList = formulaResults.GetById(m_mzRowId);
            string formulaSelected = fmList.GetById(m_formulaRowId).MolecularFormula;
            fmList.SetAsBest(formulaSelected);
            formulaResults.ClearHighlights();
            formulaResults.SetAsHighlighted(formulaSelected);
        }
        #endregion //QualCommand Overrides

        #region Static Methods
        /// <summary>
        /// Determines whether this command can be done
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Nothing is checked here; every call is allowed and data stays null.
            data = null; // valid if returns true
            reasonIfNotAllowed = null; // must for falses

            return true;
        }

        #endregion //Static Methods
        #endregion //Methods
    }
}//End namespace
