/*
 * Holds the settings and per-polarity MS/MS data of the find-compounds-by-formula step, and saves
 * and restores them through ISerializable. GetObjectData writes the fields under keys that share
 * one prefix, along with the current version number. The protected constructor reads back only the
 * keys each stored version carries, so older streams still load. Streams with no readable version
 * keep their integrator settings in three separate legacy fields. FinishDeserialization, run from
 * the IntegratorParameters getter, merges those into one IFindPeaksParameters object the first
 * time it is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.MSScan;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.FindCompounds;
using Agilent.MassSpectrometry.MFDataAccess;
using Agilent.MassSpectrometry.Integration;
using Agilent.MassSpectrometry.IonConfirmation;
using Agilent.MassSpectrometry.DataProcessing.Integration;
using Agilent.MassSpectrometry.IonConfirmation.IonSpeciesFilter;
using Agilent.MassSpectrometry.RTOptimizationToolBox;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class to hold data associated with the assistnat for finding compounds by formula.
    /// </summary>
    [Serializable]
    public class CpdDetailsFindByFormula : ICpdDetails, IImportExportDetails,
        ISerializable, ICpdMSMSDetails 
    {
        #region fields
        private IMsPeakList m_msPeakList;
        private RangeCollection m_mzRangeCollection;
        private IRange m_rtExpansionWidth;
        private SingleMzExpansionMode m_mZExpansionMode;
        private double m_mZWidthLow;
        private double m_mZWidthHigh;
        private IntegratorAlgorithm m_integratorAlgorithm;
        private IPSetPeakSpectrumExtraction m_pSetAPSE;
        /// <summary>
        /// m_psetRteIntegrator, m_psetChromPeakFilter and m_AgileFindPeakParams are filled only
        /// from streams with no readable version. FinishDeserialization clears them once they are
        /// merged into m_integratorParams.
        /// </summary>
        private IPSetRTEIntegrator m_psetRteIntegrator;
        private IPSetPeakFilter m_psetChromPeakFilter;

        private IFindPeaksParameters m_AgileFindPeakParams;
        /// <summary>
        /// Current integrator settings; for an unversioned stream it stays null until
        /// FinishDeserialization builds it.
        /// </summary>
        private IFindPeaksParameters m_integratorParams;
        private IPSetSmoothing m_psetSmoothing;

        private IBDASpecFilter m_posSpecFilter;
        private IBDASpecFilter m_negSpecFilter;
        private IDataSource m_dataSource;

        /// <summary>
        /// The positive and negative fields come in pairs: the positive one is set and read when
        /// IonPolarity.Positive is passed, and the negative one for IonPolarity.Negative.
        /// </summary>
        private IMsMsScanInfo[][] m_posMsMsScanInfo;
        private IMsMsScanInfo[][] m_negMsMsScanInfo;

        private double[] m_posPrecursorMzArray;
        private double[] m_negPrecursorMzArray;

        private int[] m_posPrecursorZArray;
        private int[] m_negPrecursorZArray;
        private FindPeaksMSParameters m_msMsDeisotopeParameters;
        /// <summary>
        /// True only after loading a stream with no readable version; it tells
        /// FinishDeserialization that the legacy integrator fields still need merging.
        /// </summary>
        private bool m_versionUpdateNeeded;

        IMinMaxRange m_manualEICRange;
        /// <summary>
        /// The public constructor sets these two to NaN, but a stream older than version 3 leaves
        /// them at 0.0, because the deserialization constructor does not run the public one.
        /// </summary>
        double m_FVLowE;
        double m_CELowE;
        MSScanType m_ms1ScanType;
        CpdFragmentDetails m_cpdFragDetails;
        bool  m_bDoFragIonConfirm;
        bool m_bAllIonsData;
        bool  m_bEIData;

        RtExpansionMode m_RtExpansionMode;
        double m_AsymmetricRtHigh;
        double m_AsymmetricRtLow;

        /// <summary>
        /// Ion species targets per polarity; either may be null, and a null list is left out of the
        /// stream.
        /// </summary>
        private List<IonSpeciesTarget> m_PosIonTargets;  
        private List<IonSpeciesTarget> m_NegIonTargets;  
        #endregion
        #region serialization
        /// <summary>
        /// Every key gets the same prefix, which the reader gets back from
        /// SerializationUtilities.ReadVersion. The integrator settings are written through the
        /// IntegratorParameters property, so a legacy object is merged first and its three legacy
        /// fields are never written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string toAdd = "CpdDetailsFindByFormula+";
            // Readers branch on this number, so a new key needs a higher version and a matching
            // read branch in the deserialization constructor.
            info.AddValue(toAdd + "m_version", m_version);
            info.AddValue(toAdd + "m_msPeakList", m_msPeakList);
            info.AddValue(toAdd + "m_mzRangeCollection", m_mzRangeCollection);
            info.AddValue(toAdd + "m_rtExpansionWidth", m_rtExpansionWidth);
            info.AddValue(toAdd + "m_mZExpansionMode", m_mZExpansionMode);
            info.AddValue(toAdd + "m_mZWidthLow", m_mZWidthLow);
            info.AddValue(toAdd + "m_mZWidthHigh", m_mZWidthHigh);
            info.AddValue(toAdd + "m_integratorAlgorithm", m_integratorAlgorithm);
            info.AddValue(toAdd + "m_posSpecFilter", m_posSpecFilter);
            info.AddValue(toAdd + "m_negSpecFilter", m_negSpecFilter);
            info.AddValue(toAdd + "m_dataSource", m_dataSource);
            info.AddValue(toAdd + "m_integratorParams", IntegratorParameters);
            info.AddValue(toAdd + "m_psetSmoothing", m_psetSmoothing);
            info.AddValue(toAdd + "m_posMsMsScanInfo", m_posMsMsScanInfo);
            info.AddValue(toAdd + "m_negMsMsScanInfo", m_negMsMsScanInfo);
            info.AddValue(toAdd + "m_posPrecursorMzArray", m_posPrecursorMzArray);
            info.AddValue(toAdd + "m_negPrecursorMzArray", m_negPrecursorMzArray);
            info.AddValue(toAdd + "m_posPrecursorZArray", m_posPrecursorZArray);
            info.AddValue(toAdd + "m_negPrecursorZArray", m_negPrecursorZArray);
            info.AddValue(toAdd + "m_msMsDeisotopeParameters", m_msMsDeisotopeParameters);
            info.AddValue(toAdd + "m_manualEICRange", m_manualEICRange);
            // Stored under m_collisionEnergy and m_fragmentorVoltage rather than the field names;
            // the reader uses the same keys.
            info.AddValue(toAdd + "m_collisionEnergy", m_CELowE);
            info.AddValue(toAdd + "m_fragmentorVoltage", m_FVLowE);
            info.AddValue(toAdd + "m_ms1ScanType", m_ms1ScanType);
            info.AddValue(toAdd + "m_bDoFragIonConfirm", m_bDoFragIonConfirm);
            info.AddValue(toAdd + "m_bAllIonsData", m_bAllIonsData);
            info.AddValue(toAdd + "m_bEIData", m_bEIData);
            info.AddValue(toAdd + "m_RtExpansionMode", m_RtExpansionMode);
            info.AddValue(toAdd + "m_AsymmetricRtHigh", m_AsymmetricRtHigh);
            info.AddValue(toAdd + "m_AsymmetricRtLow", m_AsymmetricRtLow);

            // These three are optional: a null value writes no key, and the reader wraps each read
            // in its own try/catch so a missing key is tolerated.
            if (m_cpdFragDetails != null)
            {
                info.AddValue(toAdd + "m_cpdFragDetails", m_cpdFragDetails);
            }
            if (m_PosIonTargets != null)
            {
                info.AddValue(toAdd + "m_PosIonTargets", m_PosIonTargets);
            }
            if (m_NegIonTargets != null)
            {
                info.AddValue(toAdd + "m_NegIonTargets", m_NegIonTargets);
            }
        }

        /// <summary>
        /// Each block runs only for the versions that wrote its keys, and each later block only
        /// adds keys. Example: a version 4 stream runs the core, version-2, version-3 and version-4
        /// blocks, then stops, leaving the smoothing set and both ion target lists null.
        /// </summary>
        protected CpdDetailsFindByFormula(SerializationInfo info, StreamingContext context)
        {
            // Set to the current version rather than the stream's, so a later GetObjectData writes
            // the version 6 layout.
            m_version = 6;
            // Any exception not caught by an inner handler ends reading silently. Fields read
            // before the failure keep their values, and the rest keep the defaults set below or
            // their type defaults.
            try
            {
                
            string toAdd = string.Empty;
            int version = -1;
            try
            {
                // If reading the version throws, version stays -1 and the stream is treated as the
                // unversioned layout.
                version = SerializationUtilities.ReadVersion(info, "CpdDetailsFindByFormula", ref toAdd);
            }
            catch { }
            
            // set default
            m_pSetAPSE = null;
            m_posSpecFilter = null;
            m_negSpecFilter = null;
            m_dataSource = null;
            m_posMsMsScanInfo = null;
            m_negMsMsScanInfo = null;
            m_posPrecursorMzArray = null;
            m_negPrecursorMzArray = null;
            m_posPrecursorZArray = null;
            m_negPrecursorZArray = null;
            m_msMsDeisotopeParameters = null;
            
            // Unversioned stream: the integrator settings sit in three separate keys, so they go
            // into the legacy fields and m_integratorParams stays null until FinishDeserialization
            // runs.
            if (version < 0)
            {
                m_versionUpdateNeeded = true;
                m_psetRteIntegrator = (IPSetRTEIntegrator)info.GetValue(toAdd + "m_psetRteIntegrator", typeof(PSetRTEIntegrator));
                m_psetChromPeakFilter = (IPSetPeakFilter)info.GetValue(toAdd + "m_psetChromPeakFilter", typeof(IPSetPeakFilter));
                m_AgileFindPeakParams = (IFindPeaksParameters)info.GetValue(toAdd + "m_AgileFindPeakParams", typeof(IFindPeaksParameters));
                m_integratorParams = null;
            }
            
            // Covers versions -1, 0 and 1; newer streams do not carry m_pSetAPSE, so it stays null
            // for them.
            if (version < 2)
            {
                m_pSetAPSE = (IPSetPeakSpectrumExtraction)info.GetValue(toAdd + "m_pSetAPSE", typeof(IPSetPeakSpectrumExtraction));
            }
            
            // Core m/z, RT and algorithm settings. Versions 0 and 1 match none of these
            // conditions, so for them these fields keep their type defaults.
            if (version < 0 || version == 2 || version >= 3)
            {
                m_msPeakList = (IMsPeakList)info.GetValue(toAdd + "m_msPeakList", typeof(IMsPeakList));
                m_mzRangeCollection = (RangeCollection)info.GetValue(toAdd + "m_mzRangeCollection", typeof(RangeCollection));
                m_rtExpansionWidth = (IRange)info.GetValue(toAdd + "m_rtExpansionWidth", typeof(IRange));
                m_mZExpansionMode = (SingleMzExpansionMode)info.GetValue(toAdd + "m_mZExpansionMode", typeof(SingleMzExpansionMode));
                m_mZWidthLow = (double)info.GetValue(toAdd + "m_mZWidthLow", typeof(double));
                m_mZWidthHigh = (double)info.GetValue(toAdd + "m_mZWidthHigh", typeof(double));
                m_integratorAlgorithm = (IntegratorAlgorithm)info.GetValue(toAdd + "m_integratorAlgorithm", typeof(IntegratorAlgorithm));
            }
            
            // Any version from 2 up also stores the spectrum filters, data source, merged
            // integrator settings and MS/MS arrays. Because the merged object is read directly, no
            // legacy merge is needed.
            if (version == 2 || version >= 3)
            {
                m_posSpecFilter = (IBDASpecFilter)info.GetValue(toAdd + "m_posSpecFilter", typeof(IBDASpecFilter));
                m_negSpecFilter = (IBDASpecFilter)info.GetValue(toAdd + "m_negSpecFilter", typeof(IBDASpecFilter));
                m_dataSource = (IDataSource)info.GetValue(toAdd + "m_dataSource", typeof(IDataSource));
                m_integratorParams = (IFindPeaksParameters)info.GetValue(toAdd + "m_integratorParams", typeof(IFindPeaksParameters));
                m_posMsMsScanInfo = (IMsMsScanInfo[][])info.GetValue(toAdd + "m_posMsMsScanInfo", typeof(IMsMsScanInfo[][]));
                m_negMsMsScanInfo = (IMsMsScanInfo[][])info.GetValue(toAdd + "m_negMsMsScanInfo", typeof(IMsMsScanInfo[][]));
                m_posPrecursorMzArray = (double[])info.GetValue(toAdd + "m_posPrecursorMzArray", typeof(double[]));
                m_negPrecursorMzArray = (double[])info.GetValue(toAdd + "m_negPrecursorMzArray", typeof(double[]));
                m_posPrecursorZArray = (int[])info.GetValue(toAdd + "m_posPrecursorZArray", typeof(int[]));
                m_negPrecursorZArray = (int[])info.GetValue(toAdd + "m_negPrecursorZArray", typeof(int[]));
                m_msMsDeisotopeParameters = (FindPeaksMSParameters)info.GetValue(toAdd + "m_msMsDeisotopeParameters", typeof(FindPeaksMSParameters));
                m_versionUpdateNeeded = false;


            }
            // A missing manual EIC range becomes null and a missing fragment-details key is
            // ignored. The scan type and the two flags are read without protection, so if one of
            // them is missing, reading jumps to the outer catch.
            if (version >= 3)
            {
                m_CELowE = (double)info.GetValue(toAdd + "m_collisionEnergy", typeof(double));
                m_FVLowE = (double)info.GetValue(toAdd + "m_fragmentorVoltage", typeof(double));
                    try
                    {
                        m_manualEICRange = (IMinMaxRange)info.GetValue(toAdd + "m_manualEICRange", typeof(IMinMaxRange));
                    }
                    catch
                    {
                        m_manualEICRange = null;
                    }
                    try
                    {
                        m_cpdFragDetails = (CpdFragmentDetails)info.GetValue(toAdd + "m_cpdFragDetails", typeof(CpdFragmentDetails));
                    }
                    catch { }
                    m_ms1ScanType = (MSScanType)info.GetValue(toAdd + "m_ms1ScanType", typeof(MSScanType));
                    m_bDoFragIonConfirm = (bool)info.GetValue(toAdd + "m_bDoFragIonConfirm", typeof(bool));
                    m_bAllIonsData = (bool)info.GetValue(toAdd + "m_bAllIonsData", typeof(bool));
                }   // end if (version >= 3)

            // All four keys share one try, so the first missing key skips the rest. For example,
            // if m_RtExpansionMode is absent, m_bEIData is set, but the mode and both asymmetric
            // RT values keep their defaults.
            if (version >= 4)
            {
                try
                {
                    m_bEIData = (bool)info.GetValue(toAdd + "m_bEIData", typeof(bool));
                    m_RtExpansionMode = (RtExpansionMode)info.GetValue(toAdd + "m_RtExpansionMode", typeof(RtExpansionMode));
                    m_AsymmetricRtHigh = (double)info.GetValue(toAdd + "m_AsymmetricRtHigh", typeof(double));
                    m_AsymmetricRtLow = (double)info.GetValue(toAdd + "m_AsymmetricRtLow", typeof(double));
                }
                catch { }
            }
            if (version >= 5)
            {
                m_psetSmoothing = (IPSetSmoothing)info.GetValue(toAdd + "m_psetSmoothing", typeof(IPSetSmoothing));
            }

            if (version >= 6)
            {
                // These empty lists last only if GetValue returns. A missing key sets the field
                // to null.
                m_PosIonTargets = new List<IonSpeciesTarget>();
                m_NegIonTargets = new List<IonSpeciesTarget>();

                // The writer omits each list when it is null, so each list is read on its own.
                try
                {
                    m_PosIonTargets = (List<IonSpeciesTarget>)info.GetValue(toAdd + "m_PosIonTargets", typeof(List<IonSpeciesTarget>));
                }
                catch { m_PosIonTargets = null; }
                try
                {
                    m_NegIonTargets = (List<IonSpeciesTarget>)info.GetValue(toAdd + "m_NegIonTargets", typeof(List<IonSpeciesTarget>));
                }
                catch { m_NegIonTargets = null; }
            }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Call this before we use this class.
        /// </summary>
        private void FinishDeserialization()
        {
            // The body runs at most once per object, because the flag is cleared at the end. It is
            // reached from the IntegratorParameters getter, including the read in GetObjectData,
            // so code that reads m_integratorParams directly must call this first for legacy
            // objects.
            if (m_versionUpdateNeeded)
            {
                //determine which parameters to use
                if (m_integratorAlgorithm == IntegratorAlgorithm.RTExtraction)
                {
                    // RTExtraction: the legacy RTE integrator and the chromatogram peak filter are
                    // wrapped together in a new FindPeaksGeneralChromParameters.
                    FindPeaksGeneralChromParameters newIntegratorParams = new FindPeaksGeneralChromParameters();
                    newIntegratorParams.PeakFinderParameters = m_psetRteIntegrator;
                    newIntegratorParams.PeakFilterParameters = m_psetChromPeakFilter;
                    m_integratorParams = newIntegratorParams;
                }
                else if (m_integratorAlgorithm == IntegratorAlgorithm.Agile_ApexTracker || m_integratorAlgorithm == IntegratorAlgorithm.Agile_RTOpt)
                {
                    // Agile algorithms: the stored Agile parameters themselves become the result,
                    // with the legacy peak filter attached.
                    m_AgileFindPeakParams.PeakFilterParameters = m_psetChromPeakFilter;
                    m_integratorParams = m_AgileFindPeakParams;
                }
                else
                {
                    // Any other algorithm gets a new FindPeaksMsMsChromParameters that carries
                    // only the legacy peak filter.
                    FindPeaksMsMsChromParameters newIntegratorParams = new FindPeaksMsMsChromParameters();
                    newIntegratorParams.PeakFilterParameters = m_psetChromPeakFilter;
                    m_integratorParams = newIntegratorParams;
                }
                // Once these are cleared, PsetRteIntegrator, PsetChromPeakFilter and
                // AgileIntegratorParameters return the legacy values only until
                // IntegratorParameters is first read, and null after that.
                m_psetRteIntegrator = null;
                m_psetChromPeakFilter = null;
                m_AgileFindPeakParams = null;
                m_versionUpdateNeeded = false;
            }
        }

        #endregion

        /// <summary>
        /// GetObjectData writes this value; the deserialization constructor resets it to 6 whatever
        /// version it read.
        /// </summary>
        private int m_version = 6;


        #region constructor
        /// <summary>
        /// New objects start with NaN fragmentor voltage and collision energy and all three
        /// data-type flags false. Every reference field, including both ion target lists, starts
        /// null.
        /// </summary>
        public CpdDetailsFindByFormula()
        {
            m_FVLowE = double.NaN;
            m_CELowE = double.NaN;
            m_bDoFragIonConfirm = false;
            m_bAllIonsData = false;
            m_bEIData = false;
        }
        #endregion // constructor

        #region properties
        public List<IonSpeciesTarget> NegIonTargets
        {
            get { return m_NegIonTargets; }
            set { m_NegIonTargets = value; }
        }
        public List<IonSpeciesTarget> PosIonTargets
        {
            get { return m_PosIonTargets; }
            set { m_PosIonTargets = value; }
        }

        public IntegratorAlgorithm IntegratorAlgorithm
        {
            get { return m_integratorAlgorithm; }
            set { m_integratorAlgorithm = value; }
        }
        /// <summary>
        /// Reading can change state: for a legacy object it builds m_integratorParams and clears
        /// the three legacy fields. Setting does not clear m_versionUpdateNeeded, so if a legacy
        /// object's value is set before the first read, that read replaces it with the merged one.
        /// </summary>
        public IFindPeaksParameters IntegratorParameters
        {
            get
            {
                FinishDeserialization();
                return m_integratorParams;
            }
            set
            {
                m_integratorParams = value;
            }
        }

        public IPSetSmoothing PSetSmoothing
        {
            get { return m_psetSmoothing; }
            set { m_psetSmoothing = value; }
        }
        /// <summary>
        /// Read-only legacy value; it is non-null only for an unversioned stream before
        /// IntegratorParameters is first read.
        /// </summary>
        public IPSetRTEIntegrator PsetRteIntegrator
        {
            get { return m_psetRteIntegrator; }
        }

        public IPSetPeakFilter PsetChromPeakFilter
        {
            get { return m_psetChromPeakFilter; }
        }
        public IPSetPeakSpectrumExtraction PSetAPSE
        {
            get { return m_pSetAPSE; }
            set { m_pSetAPSE = value; }
        }
        public IBDASpecFilter PosSpecFilter
        {
            get { return m_posSpecFilter; }
            set { m_posSpecFilter = value; }
        }
        public IBDASpecFilter NegSpecFilter
        {
            get { return m_negSpecFilter; }
            set { m_negSpecFilter = value; }
        }
        public IDataSource DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; }
        }

        /// <summary>
        /// Same lifetime as PsetRteIntegrator: it holds the legacy Agile settings only until the
        /// merge runs.
        /// </summary>
        public IFindPeaksParameters AgileIntegratorParameters
        {
            get { return m_AgileFindPeakParams; }
        }

        public double MZWidthLow
        {
            get { return m_mZWidthLow; }
            set { m_mZWidthLow = value; }
        }
        public double MZWidthHigh
        {
            get { return m_mZWidthHigh; }
            set { m_mZWidthHigh = value; }
        }

        public SingleMzExpansionMode MZExpansionMode
        {
            get { return m_mZExpansionMode; }
            set { m_mZExpansionMode = value; }
        }
        public IRange RTExpansionWidth
        {
            get { return m_rtExpansionWidth; }
            set { m_rtExpansionWidth = value; }
        }
        public RtExpansionMode RtExpansionMode
        {
            get { return m_RtExpansionMode; }
            set { m_RtExpansionMode = value; }
        }
        public double AsymmetricRtHigh
        {
            get { return m_AsymmetricRtHigh;  }
            set { m_AsymmetricRtHigh = value; }
        }
        public double AsymmetricRtLow
        {
            get { return m_AsymmetricRtLow; }
            set { m_AsymmetricRtLow = value; }
        }

        public RangeCollection MzRangeCollection
        {
            get { return m_mzRangeCollection; }
            set { m_mzRangeCollection = value; }
        }
        /// <summary>
        /// Backed by the low-energy field and serialized under the key m_collisionEnergy;
        /// FragmentorVoltage below works the same way with m_fragmentorVoltage.
        /// </summary>
        public double CollisionEnergy
        {
            get { return m_CELowE; }
            set { m_CELowE = value; }
        }
        public double FragmentorVoltage
        {
            get { return m_FVLowE; }
            set { m_FVLowE = value; }
        }
        
        public CpdFragmentDetails CpdFragDetails
        {
            get { return m_cpdFragDetails; }
            set { m_cpdFragDetails = value; }
        }
        public MSScanType MS1ScanType
        {
            get { return m_ms1ScanType; }
            set { m_ms1ScanType = value; }
        }
        public bool bDoFragIonConfirm
        {
            get { return m_bDoFragIonConfirm; }
            set { m_bDoFragIonConfirm = value; }
        }
        public bool bAllIonsData
        {
            get { return m_bAllIonsData; }
            set { m_bAllIonsData = value; }
        }
        public bool bEIData
        {
            get { return m_bEIData; }
            set { m_bEIData = value; }
        }
        #endregion // properties

        #region IImportExportDetails Members
        /// <summary>
        /// Read-only here; the value is changed through SetMsPeakList.
        /// </summary>
        public IMsPeakList MsPeakList
        {
            get{return m_msPeakList;}
        }
        public void SetMsPeakList(IMsPeakList msPeakList)
        {
            m_msPeakList = msPeakList;
        }

        /// <summary>
        /// Stores the array reference for the chosen polarity. Any polarity other than Positive or
        /// Negative throws ArgumentException and leaves both fields unchanged.
        /// </summary>
        public void SetMsMsScanInfo(IonPolarity polarity, IMsMsScanInfo[][] scanInfo)
        {
            if (polarity == IonPolarity.Positive)
            {
                m_posMsMsScanInfo = scanInfo;
            }
            else if (polarity == IonPolarity.Negative)
            {
                m_negMsMsScanInfo = scanInfo;
            }
            else
            {
                throw new ArgumentException("Polarity must be Postive or Negative");
            }
        }

        /// <summary>
        /// Follows the same polarity rule as SetMsMsScanInfo.
        /// </summary>
        public void SetPrecusorMzArray(IonPolarity polarity, double[] mzArray)
        {
            if (polarity == IonPolarity.Positive)
            {
                m_posPrecursorMzArray = mzArray;
            }
            else if (polarity == IonPolarity.Negative)
            {
                m_negPrecursorMzArray = mzArray;
            }
            else
            {
                throw new ArgumentException("IonPolarity must be Postive or Negative");
            }
        }
        /// <summary>
        /// Follows the same polarity rule as SetMsMsScanInfo.
        /// </summary>
        public void SetPrecusorZArray(IonPolarity polarity, int[] zArray)
        {
            if (polarity == IonPolarity.Positive)
            {
                m_posPrecursorZArray = zArray;
            }
            else if (polarity == IonPolarity.Negative)
            {
                m_negPrecursorZArray = zArray;
            }
            else
            {
                throw new ArgumentException("IonPolarity must be Postive or Negative");
            }

        }

        /// <summary>
        /// Unlike MsMsScanInfo, an unknown polarity throws instead of returning null. A known
        /// polarity can still return null if nothing was set or loaded.
        /// </summary>
        public double[] PrecursorMzArray(IonPolarity polarity)
        {
            if (polarity == IonPolarity.Positive)
            {
                return m_posPrecursorMzArray;
            }
            else if (polarity == IonPolarity.Negative)
            {
                return m_negPrecursorMzArray;
            }

            throw new ArgumentException("IonPolarity must be Postive or Negative");
        }
        public int[] PrecursorZArray(IonPolarity polarity)
        {
            if (polarity == IonPolarity.Positive)
            {
                return m_posPrecursorZArray;
            }
            else if (polarity == IonPolarity.Negative)
            {
                return m_negPrecursorZArray;
            }

            throw new ArgumentException("IonPolarity must be Postive or Negative");
        }

        public FindPeaksMSParameters MsMsDeisotopeParameters
        {
            get
            {
                return m_msMsDeisotopeParameters;
            }
            set
            {
                m_msMsDeisotopeParameters = value;
            }
        }

        public IMinMaxRange ManualEICRange
        {
            get { return m_manualEICRange; }
            set { m_manualEICRange = value; }
        }

        #endregion

        #region ICpdDetails Members

        /// <summary>
        /// Ties these details to the FindCpdsByFormula algorithm type.
        /// </summary>
        Type ICpdDetails.AlgorithmType
        {
            get { return typeof (FindCpdsByFormula); }
        }

        #endregion

        #region ICpdMSMSDetails Members

        /// <summary>
        /// Returns null both for an array that was never set and for any polarity other than
        /// Positive or Negative, so callers cannot tell the two cases apart.
        /// </summary>
        public IMsMsScanInfo[][] MsMsScanInfo(IonPolarity polarity)
        {
            if (polarity == IonPolarity.Positive)
            {
                return m_posMsMsScanInfo;
            }
            else if (polarity == IonPolarity.Negative)
            {
                return m_negMsMsScanInfo;
            }
            return null;
        }
        #endregion
    }
}
