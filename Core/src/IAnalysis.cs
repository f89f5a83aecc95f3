using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An open data file (analysis): its path, name and data access.
    /// </summary>
    public interface IAnalysis
    {
        /// <summary>The data file's path.</summary>
        string FilePath { get; }

        /// <summary>The data file's name.</summary>
        string Name { get; }

        /// <summary>Reads the data file.</summary>
        IDataAccess DataAccess { get; }
    }
}
