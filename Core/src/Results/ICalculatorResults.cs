using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Results a calculator table shows: their rows as a data set and the definitions of the
    /// row attributes.
    /// </summary>
    public interface ICalculatorResults
    {
        DataSet DataSet { get; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        ICalculatorResults Clone();
    }
}
