/*
 * Interface for an object whose library data set can be both read and replaced.
 */
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public interface ILibraryEdit
    {
        QualDataSet LibraryDataSet
        {
            get;
            set;
        }
    }
}
