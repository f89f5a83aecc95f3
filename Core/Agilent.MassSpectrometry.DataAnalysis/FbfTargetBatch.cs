using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This comparer sorts a bunch of FbfTargetBatches by their first member
    /// target's ID, which is typically the spectrum identification number.
    /// </summary>
    class FbfTargetBatchIdComparer : IComparer<FbfTargetBatch>
    {
        #region IComparer<FbfTargetBatch> Members

        int IComparer<FbfTargetBatch>.Compare(FbfTargetBatch x, FbfTargetBatch y)
        {
            // Null batches sort before all non-null batches, and two nulls compare equal.
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            if (object.ReferenceEquals(x, y))
                return 0;

            int xCnt = x.Count;
            int yCnt = y.Count;
            // Empty batches have no first target to read an ID from, so they sort before every
            // non-empty batch.
            if (xCnt == 0)
            {
                if (yCnt == 0)
                    return 0;
                else
                    return -1;
            }

            if (yCnt == 0)
                return 1;

            // Only the first target's ID decides the order, so a batch is expected to be sorted by
            // target ID already, as SortTargetsById does.
            int xId = x[0].ID;
            int yId = y[0].ID;
            return xId.CompareTo(yId);
        }

        #endregion
    }

    /// <summary>
    /// A collection of &lt;or: a subclass of a <see cref="List&lt;FbfTarget&gt;"/>.</or>
    /// </summary>
    /// <remarks>
    /// Each instance references a single peak finder template spectrum.
    /// It also holds a reference to the data access used to access the actual spectrum
    /// when necessary and a reference to the data source used to aggregate the
    /// compounds found of all batches generated from the same template spectrum. If the
    /// different batches relating to one and the same template spectrum can differ
    /// in RT ranges, so keep in mind that the source reference should only be stored,
    /// if the batch object instance is converted to core objects. Do not update the
    /// source reference if you are generating core objects based on a different template
    /// scan than the template scan of the batch, since parts of the aggregated
    /// acquisition time ranges will be lost.
    /// The collection holds a list of compound targets ready to be passed to
    /// Beer's law calculations.
    /// </remarks>
    public class FbfTargetBatch : List<FbfTarget>
    {
        private IBDASpecData m_templateSpectrum;
        private IDataAccess m_dataAccess;
        private IDataSource m_dataSource;
        /// <summary>
        /// Stays null until the first conversion, then holds an emptied clone of that spectrum's
        /// acquisition time ranges.
        /// </summary>
        private RangeCollection m_acqTimeRanges;

        /// <summary>
        /// The default constructor.</summary>
        public FbfTargetBatch()
        {
            m_templateSpectrum = null;
            m_dataAccess = null;
            m_acqTimeRanges = null;
        }

        /// <summary>
        /// Removes all targets and scan references from <i>this</i> instance.</summary>
        /// <remarks>
        /// In addition to what <see cref="List&lt;FbfTarget&gt;.Clear"/> is doing to
        /// a generic list, this also removes the references to template scan, data
        /// access, and data source.</remarks>
        public void ClearAll()
        {
            // The data source is reset here as well, so the next DataSource or ConvertToCoreMs
            // call creates a new shared data source.
            m_templateSpectrum = null;
            m_dataAccess = null;
            m_dataSource = null;
            m_acqTimeRanges = null;
            // Each target is cleared before the list drops its references to it.
            foreach (FbfTarget target in this)
                target.Clear();
            Clear();
        }


        /// <summary>
        /// Provides access to the template spectrum.</summary>
        public IBDASpecData TemplateSpectrum
        {
            get { return m_templateSpectrum; }
        }

        /// <summary>
        /// Sets the template spectrum and the data access used to convert spectra.</summary>
        public void SetTemplateSpectrum(IBDASpecData templateSpectrum, IDataAccess dataAccess)
        {
            m_templateSpectrum = templateSpectrum;
            m_dataAccess = dataAccess;
        }

        /// <summary>
        /// Provides access to the data source created from the template spectrum.</summary>
        public IDataSource DataSource(IDataAccess dataAccess)
        {
            // Once a data source exists, the passed data access is ignored and the cached source
            // is returned.
            if (m_dataSource == null)
            {
                m_dataAccess = dataAccess;
                if (m_dataAccess != null)
                    ConvertToCoreMs(m_templateSpectrum, null); // for the side effect
            }

            return m_dataSource;
        }


        /// <summary>
        /// Converts the template specdata object to a core mass spectrum.</summary>
        /// <param name="specData">A stand-alone BDA spectral data object.</param>
        /// <param name="coreMsPeakList">A core peak list to use instead of the
        ///   peaks from the spectral data object.</param>
        /// <returns><c>Null</c>, or the newly created object.</returns>
        /// <remarks>
        /// A new instance of a core data source will be created by the first call of
        /// this method. The returned mass spectrum with the converted spectrum
        /// references this data source. Therefore all mass spectra converted from
        /// this template spectrum will share the same data source object. If specData
        /// is <c>null</c>, the method makes no change and returns null. If this
        /// instance has no reference to the data access, the method throws an
        /// exception.</remarks>
        public IMassSpectrum ConvertToCoreMs(IBDASpecData specData,
                                             IMsPeakList coreMsPeakList)
        {
            IMassSpectrum newSpectrum = null;
            if (specData != null)
            {
                if (m_dataAccess == null)
                    throw new System.InvalidOperationException("DataAccess not set");
                // The cast throws InvalidCastException if the data access does not implement
                // IBDAConversion. The 'as' yields null when the result is not an IMassSpectrum,
                // and the next lines would then throw.
                newSpectrum =
                    ((IBDAConversion)m_dataAccess).FromBdaSpecData(specData)
                        as IMassSpectrum;
                if (coreMsPeakList != null)
                    newSpectrum.PeakList = coreMsPeakList;
                // Only the first converted spectrum supplies the data source, so every later
                // spectrum from this batch shares that object.
                if (m_dataSource == null)
                    m_dataSource = newSpectrum.Description.DataSource;
                if (m_acqTimeRanges == null)
                {
                    // The ranges are cloned and then emptied, so the batch keeps the range type
                    // without the first spectrum's values.
                    m_acqTimeRanges = newSpectrum.Description.AcqTimeRanges.Clone();
                    m_acqTimeRanges.Clear();
                }
            }
            return newSpectrum;
        }


        /// <summary>
        /// Sorts the targets by their ID.
        /// </summary>
        public void SortTargetsById()
        {
            base.Sort(new FbfTargetIdComparer());
        }
    }
}
