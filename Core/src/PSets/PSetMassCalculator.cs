using System;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An input of the mass calculator window, kept on the program settings' stack of its inputs.
    /// The window's panel is not part of this code, so no part reads a value of it: it holds no
    /// parameters.
    /// </summary>
    [Serializable]
    public class PSetMassCalculator : ParameterSet
    {
        public PSetMassCalculator()
        {
        }

        public PSetMassCalculator(PSetMassCalculator source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassCalculator(this);
        }
    }

    /// <summary>The results of the mass calculator window's last run: no rows until it runs.</summary>
    public class MassCalculatorResults : ICalculatorResults, IMassCalculatorResults
    {
        private DataSet m_dataSet = new DataSet("MassCalculatorResults");
        private AttributeDefinitions m_definitions = new AttributeDefinitions("MassCalculator");

        public DataSet DataSet
        {
            get { return m_dataSet; }
        }

        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            get { return m_definitions; }
        }

        public ICalculatorResults Clone()
        {
            MassCalculatorResults copy = new MassCalculatorResults();
            copy.m_dataSet = m_dataSet.Copy();
            return copy;
        }
    }
}
