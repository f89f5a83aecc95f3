namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The panel of the Add/Edit Manual Identification dialog: the name, formula, ion species,
    /// charge, notes and database ids the user gives the highlighted compound or spectrum.
    /// </summary>
    public class ManualIdentificationControl : PlainParamPanel
    {
        public ManualIdentificationControl()
            : base(PSetManualIDResult.KeyCompoundName, PSetManualIDResult.KeyMolecularFormula, PSetManualIDResult.KeyIonSpecies,
                   PSetManualIDResult.KeyChargeState, PSetManualIDResult.KeyNotes, PSetManualIDResult.KeyCasId,
                   PSetManualIDResult.KeyKeggId, PSetManualIDResult.KeyHmpId, PSetManualIDResult.KeyLipidId)
        {
            Name = "ManualIdentificationControl";
            // The dialog takes its size from the panel's: room for every box.
            MinimumSize = new System.Drawing.Size(420, 300);
        }
    }
}
