namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The mass calculator (Tools > Calculate Masses): its input panel edits the top entry of the
    /// stack of PSetMassCalculator inputs, and Calculate lists the m/z values of the formula's ions.
    /// </summary>
    public class MassCalculatorUIControl : CalculatorUIControl
    {
        private MassCalculatorParametersUIControl m_ParamsControl;

        public MassCalculatorUIControl()
        {
            m_ParamsControl = new MassCalculatorParametersUIControl();
            m_ParamsControl.Dock = DockStyle.Fill;
            panelUIControl.Controls.Add(m_ParamsControl);
            // The one inner control edits the whole input, so the base's pset handling serves.
            this.m_CalcParamControl = new IParamControl[] { m_ParamsControl };

            // The base lays its group out at a fixed size: here it fills the pane, the input panel
            // on the left and the table beside it.
            grpInputParamsAndResults.Dock = DockStyle.Fill;
            panelUIControl.Dock = DockStyle.Left;
            panelUIControl.Width = 320;
            calculatorTable1.Dock = DockStyle.Fill;
            calculatorTable1.BringToFront();
            this.Name = "MassCalculatorUIControl";
        }

        protected override ICalculatorResults Calculate(IParameterSet parameters)
        {
            return new MassCalculatorResults((PSetMassCalculator)parameters);
        }
    }

    /// <summary>The input panel of the mass calculator: formula, species, number of charges and the m/z to compare with.</summary>
    public class MassCalculatorParametersUIControl : PlainParamPanel
    {
        public MassCalculatorParametersUIControl()
            : base(PSetMassCalculator.KeyBaseFormula, PSetMassCalculator.KeySpeciesToCalculate, PSetMassCalculator.KeyNumberOfCharges,
                   PSetMassCalculator.KeyMassComparison, PSetMassCalculator.KeyComparisonMz)
        {
            Name = "MassCalculatorParametersUIControl";
        }
    }
}
