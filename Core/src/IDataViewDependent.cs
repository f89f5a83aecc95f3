using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Something that shows differently in each arrangement (view) of the data tree, and must be
    /// told which one is active.
    /// </summary>
    public interface IDataViewDependent
    {
        DataView ActiveDataView { get; set; }
    }
}
