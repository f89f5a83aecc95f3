/*
 * Carries the inputs that the auto MS/MS compound finder reads: data access, time-range and
 * excluded-mass filters, background spectra, chromatogram peak filters, its parameter set, the
 * analysis file name and starting numbers for compounds and groups. Every member except one is a
 * plain get/set property with no checks; only the chromatogram peak filter setter validates its
 * value.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class FindCpdsAutoMsMsParameters  : IFindCompoundsParameters
    {
        IDataAccess m_dataAccess;
        IMassSpectrum[] m_BackgroundMassSpectrum;
        IPSetRangeCollection m_timeRangeFilters;
        IPSetExcludeMass m_excludeMasses;
        IPSetPeakFilter m_chromPeakFilters;
        IPSetFindCpdsAutoMsMs m_pSetAutoMsMs;
         
        /// <summary>
        /// Starting numbers for compounds and groups, both 1 by default, exposed as
        /// FirstCompoundNumber and FirstGroupNumber.
        /// </summary>
        int m_NextCompoundNumber = 1;
        int m_NextGroupNumber = 1;
        string m_analysisFileName = string.Empty;

        public FindCpdsAutoMsMsParameters()
        {
        }
        #region IFindCompoundsParameters Members        
        public int FirstCompoundNumber
        {
            get { return m_NextCompoundNumber; }
            set { m_NextCompoundNumber = value; }
        }
        public int FirstGroupNumber
        {
            get { return m_NextGroupNumber; }
            set { m_NextGroupNumber = value; }
        }
        public string AnalysisFileName
        {
            get { return m_analysisFileName; }
            set { m_analysisFileName = value; }
        }

        /// <summary>
        /// The instance of IDataAccess for inputing arrays over a range.
        /// </summary>
        public IDataAccess DataAccess
        {
            set { m_dataAccess = value; }
            get { return m_dataAccess; }
        }
        /// <summary>
        /// Time ranges over which to look when finding stuff
        /// </summary>
        public IPSetRangeCollection TimeRangeFilters
        {
            get { return m_timeRangeFilters; }
            set { m_timeRangeFilters = value; }
        }
        public IMassSpectrum[] BackgroundSpectrum
        {
            get { return m_BackgroundMassSpectrum; }
            set { m_BackgroundMassSpectrum = value; }
        }
        public IPSetFindCpdsAutoMsMs FindCpdParameters
        {
            get { return m_pSetAutoMsMs; }
            set { m_pSetAutoMsMs = value; }
        }

        public IPSetExcludeMass ExcludedMasses
        {
            get { return m_excludeMasses; }
            set { m_excludeMasses = value; }
        }

        public IPSetPeakFilter ChromatogramPeakFilters
        {
            get{return m_chromPeakFilters;}
            set{
                // Accepts only PSetChromPeakFilter or a type derived from it; a null value also
                // fails the is test and throws, so this property cannot be set back to null.
                if(!(value is PSetChromPeakFilter))
                    throw new ArgumentException("Peak filters for FindCpdsAutoMsMsParameter must be of type PSetChromPeakFilter.");
                m_chromPeakFilters = value;
            }
        }

        #endregion
    }
}
