/*
 * Carries the inputs for a find-compounds-by-formula run. The analysis file, data access, and
 * starting compound and group numbers come through explicit IFindCompoundsParameters members.
 * Alongside them sit parameter sets for species, peak finding, integration, scoring and fragment
 * confirmation. Most properties store and return their value unchanged, but two setters add logic:
 * IntegratorParameters also pulls a time-range collection out of the given settings, and
 * PSetPeakSpectrumExtraction rejects a concrete extraction set whose spectrum type is not
 * MSStorageSpectra. The setters for stored-data options, excluded masses and time-range filters
 * discard their values.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.FindCompounds;
using Agilent.MassSpectrometry.MFDataAccess;
using Agilent.MassSpectrometry.MSScan;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Defines an object for passing parameters to configure and run an algorithm
    /// to find compounds by targeting ions in the user provided formula.
    /// </summary>
   
    public class FindCpdsByFormulaParameters : IFindCompoundsParameters
    {
        #region IFindCompoundsParameters Members
        private string m_analysisFileName;
        /// <summary>
        /// Implemented explicitly, so these four members can be reached only through an
        /// IFindCompoundsParameters reference.
        /// </summary>
        string IFindCompoundsParameters.AnalysisFileName
        {
            get { return m_analysisFileName; }
            set { m_analysisFileName = value; }
        }

        private IDataAccess m_dataAccess;
        IDataAccess IFindCompoundsParameters.DataAccess
        {
            get { return m_dataAccess; }
            set { m_dataAccess = value; }
        }
        private int m_firstCompoundNumber;
        int IFindCompoundsParameters.FirstCompoundNumber
        {
            get { return m_firstCompoundNumber; }
            set { m_firstCompoundNumber = value; }
        }

        private int m_firstGroupNumber;
        int IFindCompoundsParameters.FirstGroupNumber
        {
            get { return m_firstGroupNumber; }
            set { m_firstGroupNumber = value; }
        }
        #endregion

        #region FindCpdsByFormulaParameters Members
        /// <summary>
        /// The list is stored by reference, so changes the caller later makes to it are seen here.
        /// </summary>
        private List<ICompoundGroup> m_compoundGroups;
        private IPSetFindCpdsFormula m_psetFindCpdsFormula;
        private IPSetProbableSpecies m_psetProbableSpecies_Pos;
        private IPSetProbableSpecies m_psetProbableSpecies_Neg;
        private IPSetPeakSpectrumExtraction m_psetPeakspectrumExtraction;
        private IPSetTofPeakFinder m_psetTofPeakFinder;
        private IPSetChargeStateAssignment m_psetChargeStateAssignment;
        private IPSetPeakFilter m_psetMsMsPeakFilter;
        private IPSetIdentityScoring m_psetIdentityScoring;
        private ICpdDbAccessor m_cpdDbAccessor;
        private IPSetSmoothing m_psetSmoothing;
        private IPSetIntegratorSelection m_psetIntegratorSelection;
        private IFindPeaksParameters m_integratorParams;
        private IPSetRangeCollection m_psetTimeRangeFilters;
        private ICompound m_manualExtractionCpd;
        private IPSetFragIonConfirmation m_psetFragIonConfirmation;
        private IPSetSignalToNoise m_psetSignalToNoise;
        private IPSetFormulaCalculator m_psetFormulaCalculator;
        private IPSetPeakFilter m_psetFragAnnotationPeakFilter;



        public ICompound ManualExtractionCpd
        {
            get { return m_manualExtractionCpd; }
            set { m_manualExtractionCpd = value; }
        }

        public IPSetFindCpdsFormula PSetFindCpdsFormula
        {
            get { return m_psetFindCpdsFormula; }
            set { m_psetFindCpdsFormula = value; }
        }

        /// <summary>
        /// Probable-species settings are kept separately for positive and negative ionization.
        /// </summary>
        public IPSetProbableSpecies PositiveProbableSpecies
        {
            get { return m_psetProbableSpecies_Pos; }
            set { m_psetProbableSpecies_Pos = value; }
        }
        public IPSetProbableSpecies NegativeProbableSpecies
        {
            get { return m_psetProbableSpecies_Neg; }
            set { m_psetProbableSpecies_Neg = value; }
        }
      
        /// <summary>
        /// Write-only and empty: any value assigned here or to PSetExcludeMass is dropped, and no
        /// getter exists to read it back.
        /// </summary>
        public IPSetStoredDataOptions PSetStoredDataOptions
        {
            set{}          
        }
      
        public IPSetExcludeMass PSetExcludeMass
        {
            set { }
        }

        public IPSetIdentityScoring PSetIdentityScoring
        {
            get { return m_psetIdentityScoring; }
            set { m_psetIdentityScoring = value; }
        }

        public IPSetIntegratorSelection PSetIntegratorSelection
        {
            get { return m_psetIntegratorSelection; }
            set { m_psetIntegratorSelection = value; }
        }
        /// <summary>
        /// The setter calls a method on value, so assigning null throws NullReferenceException
        /// after the field is already set. If the settings hold a parameter set found by the
        /// PSetTimeRangeCollection type that is an IPSetRangeCollection, it becomes
        /// PsetTimeRangeFilters; otherwise the earlier filters are kept.
        /// </summary>
        public IFindPeaksParameters IntegratorParameters
        {
            get
            {
                return m_integratorParams;
            }
            set
            {
                m_integratorParams = value;
                IParameterSet ps = value.ParameterSetByType(typeof(PSetTimeRangeCollection));
                if (ps != null && ps is IPSetRangeCollection)
                {
                    m_psetTimeRangeFilters = ps as IPSetRangeCollection;
                }
            }
        }

        /// <summary>
        /// Only the IntegratorParameters setter changes this value; assignments made here are
        /// ignored.
        /// </summary>
        public IPSetRangeCollection PsetTimeRangeFilters
        {
            get { return m_psetTimeRangeFilters; }
            set { }
        }

        /// <summary>
        /// Only the concrete PSetPeakSpectrumExtraction type is checked, and other implementations
        /// of the interface are stored as given. A rejected value throws ArgumentException with a
        /// message from the resource lookup and leaves the stored set unchanged.
        /// </summary>
        public IPSetPeakSpectrumExtraction PSetPeakSpectrumExtraction
        {
            get { return m_psetPeakspectrumExtraction; }
            set
            {
                if (value is PSetPeakSpectrumExtraction)
                {
                    PSetPeakSpectrumExtraction psetPeakExtraction = value as PSetPeakSpectrumExtraction;
                    if (psetPeakExtraction.PeakSpectrumType != PeakSpectrumDataType.MSStorageSpectra)
                    {
                        throw new ArgumentException(Agilent.MassSpectrometry.DataAnalysis.BaseUtilities.GetResourceString("Parameter_ShouldBe_Designated_MSStorage", true));
                    }
                }
                m_psetPeakspectrumExtraction = value;
            }
        }

        /// <summary>
        /// The property is named after its interface type.
        /// </summary>
        public IPSetTofPeakFinder IPSetTofPeakFinder
        {
            get { return m_psetTofPeakFinder; }
            set { m_psetTofPeakFinder = value; }
        }

        public IPSetPeakFilter PSetPeakFilterMsMs
        {
            get { return m_psetMsMsPeakFilter; }
            set { m_psetMsMsPeakFilter = value; }
        }

        public IPSetSmoothing PsetSmoothing
        {
            get { return m_psetSmoothing; }
            set { m_psetSmoothing = value; }
        }

        public IPSetChargeStateAssignment PSetChargeStateAssignment
        {
            get { return m_psetChargeStateAssignment; }
            set { m_psetChargeStateAssignment = value; }
        }

        public ICpdDbAccessor CpdDbAccessor
        {
            get { return m_cpdDbAccessor; }
            set { m_cpdDbAccessor = value; }
        }

        public List<ICompoundGroup> CompoundGroups
        {
            get { return m_compoundGroups; }
            set { m_compoundGroups = value; }
        }   

        public IPSetFragIonConfirmation PSetFragIonConfirmation
        {
            get { return m_psetFragIonConfirmation; }
            set { m_psetFragIonConfirmation = value; }
        }

        public IPSetSignalToNoise PSetSignalToNoise
        {
            get {return m_psetSignalToNoise;}
            set {m_psetSignalToNoise = value;}
        }

        public IPSetFormulaCalculator PSetFormulaCalculator
        {
            get {return m_psetFormulaCalculator;}
            set {m_psetFormulaCalculator = value;}
        }
        public IPSetPeakFilter PSetFragAnnotationPeakFilter
        {
            get { return m_psetFragAnnotationPeakFilter; }
            set { m_psetFragAnnotationPeakFilter = value; }
        }
        #endregion
       
    }

}
