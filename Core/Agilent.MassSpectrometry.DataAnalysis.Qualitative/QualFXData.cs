using System;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis.Workflows;
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Wraps an IFXData and keeps it either strongly or weakly referenced; limits, units, title,
	/// history and results are copied here so they stay available after the real data has been
	/// collected and can be used to rebuild it.
	/// </summary>
	[Serializable]
	public class QualFXData : IFXData, IXYData, IConsistency, ICloneable, IConvertibleValueContainer, IUnitsConverter, IDelayTimeContainer
	{
		#region static methods
		/// <summary>
		/// MemoryFailPoint throws InsufficientMemoryException when 30 MB cannot be reserved; that
		/// failure is the low-memory signal.
		/// </summary>
		private static bool RunningLowOnMemory()
		{
			int safeMinMB = 30;
			try
			{
				new System.Runtime.MemoryFailPoint(safeMinMB);
			}
			catch (InsufficientMemoryException)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region private members
		private IFXData m_strongRefToFXData; // for PlayData, ProplistData, QualFXData
		/// <summary>
		/// The weak reference is not serialized, so only the strong reference survives a save.
		/// </summary>
		[NonSerialized]
		private WeakReference m_weakRefToFXData;
		private int m_version = 1;
		private IFXLimits m_limits;
		private IDataUnits m_dataUnits;
		/// <summary>
		/// Read by ToString when no strong reference is held, so the title can be shown without
		/// reconstructing.
		/// </summary>
		private string m_shortTitle; // cached for when fxdata not in memory
		private IXYProcessingHistory m_processingHistory;
		[NonSerialized]
		private AppBusinessManager m_dataExtractor;
		[NonSerialized]
		private IManageMemory m_memoryManager;
		int m_numberOfPointsInFXData;
		bool m_canReconstruct;
		ItemGroup m_itemGroup;
		bool m_manufactured;
		CpdMiningAlgorithm m_miningAlgorithm;
		IResultList m_results;
		/// <summary>
		/// Older streams do not contain this field; OptionalField lets them load and leaves it at
		/// its default.
		/// </summary>
		[OptionalField(VersionAdded = 2)]
		string m_compoundLabel = string.Empty;
		List<double> m_selectedIons;
		#endregion

		#region private methods
		/// <summary>
		/// Keeps required limits, processing history and Data Units. As its a cloned fxdata we cant keep reference.
		/// </summary>
		private void KeepRequiredStrongReferences(IFXData fxData)
		{
			// These copies are what Reconstruct and the cached getters rely on once only a weak
			// reference or no reference remains.
			m_limits = fxData.XYStore.Limits;
			m_processingHistory = fxData.XYProcessingHistory;
			m_dataUnits = fxData.DataUnits;
			m_shortTitle = fxData.ToString();
			m_manufactured = fxData.Manufactured;
			m_results = fxData.ResultList;
			m_compoundLabel = fxData.Compoundlabel;
			IMassSpectrum spec = fxData as IMassSpectrum;
			if (spec != null)
				this.m_selectedIons = spec.SelectionIons;
		}

		/// <summary>
		/// This work around is needed for ded. spec.. as spec object obtained from Reconstruct()
		/// going to redeserializtion in some cases, lost all the info during routine OnDeserialized() operation.
		/// To fix this issue, we need to manualy update all those info during OnDeserilazed() operation 
		/// </summary>
		/// <param name="context"></param>
		[OnDeserialized()]private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// After deserialization, empty cached limits are refilled from a mass spectrum held
			// strongly.
			if (m_strongRefToFXData is IMassSpectrum)
			{
				IFXData fxdata = m_strongRefToFXData as IFXData;
				if (m_limits.Count == 0 && fxdata.XYStore.Limits.Count != 0)
					m_limits = fxdata.XYStore.Limits;
			}
		}

		/// <summary>
		/// set weak reference to the given fxdata provided we have required info to reconstruct
		/// </summary>
		/// <param name="ifxData"></param>
		private void CreateWeakReference(IFXData ifxData)
		{
			// Required info is copied before the strong reference is dropped, because once it is
			// cleared the data may be collected at any time.
			KeepRequiredStrongReferences(ifxData);
			m_weakRefToFXData = new WeakReference(ifxData, false);
			m_strongRefToFXData = null;
		}

		/// <summary>
		/// In return for the return value, we don't take strong reference
		/// so asking this object to create a new IFXData will essentially erase
		/// the return value.
		/// </summary>
		/// <returns></returns>
		internal IFXData RealFXData
		{
			get
			{
				// Every access marks this item as recently used for the memory manager's ordering.
				m_memoryManager.MakeRecentlyAccessedItem(this);
				IFXData ifxData = null;
				if (m_strongRefToFXData != null)
				{
					ifxData = m_strongRefToFXData;
				}
				else if (m_weakRefToFXData!=null && m_weakRefToFXData.IsAlive)
				{
					ifxData = m_weakRefToFXData.Target as IFXData;// we have already kept required info
					// A live weak target may not carry the label set while it was weak, so the
					// cached label is applied again.
					ifxData.Compoundlabel = m_compoundLabel;
					ifxData.XYProcessingHistory = m_processingHistory;
				}
				else // needs reconstruction
				{
					// The rebuilt data is referenced only weakly here; it becomes strong below
					// only if the memory manager can make room.
					IFXData rIfxData = Reconstruct();
					m_weakRefToFXData = new WeakReference(rIfxData, false);
					ifxData = rIfxData; // its weak ref..
				}
				if (ifxData != m_strongRefToFXData) // if its new or reconstructed...
				{
					// establish a strong reference of the object at the head of the list
					// as its most likely that its going to be used. 
					//also note that we are not releasing strong ref to the object at the end of the list 
					//deliberately. Which will get taken care by the memory manager after this operation.
					if (m_memoryManager.MakeMemoryAvailable(this.CalculateApproximateSizeInMB()))
						m_strongRefToFXData = ifxData;
				}

				return ifxData;
			}
		}

		/// <summary>
		/// Calculates memory requirements (in terms of MB).
		/// Divide likely to result in 0 for small spec. So we will return 1.
		/// </summary>
		/// <returns></returns>
		private int CalculateApproximateSizeInMB()
		{
			// as I dont want to use casting, I calculate memory need from NumberOfPointsInFXData property
			int sizeInMB =  (this.m_numberOfPointsInFXData * 16) / 1000000;
			if (sizeInMB <= 0)
				sizeInMB = 1;
			return sizeInMB;
		}

		/// <summary>
		/// creates new QualFXData object from this by Deep copy.
		/// takes care of all weak references...
		/// </summary>
		private QualFXData(QualFXData ifxData)
		{
			this.m_itemGroup = ifxData.m_itemGroup;
			KeepRequiredStrongReferences(ifxData);
			// Clone is called on the real data, which is reaccessed or reconstructed when the source
			// holds only a weak reference or none.
			this.m_strongRefToFXData = ifxData.RealFXData.Clone();
			this.m_weakRefToFXData = ifxData.m_weakRefToFXData;
			this.m_dataExtractor = ifxData.m_dataExtractor;
			this.m_processingHistory = ifxData.XYProcessingHistory;
			this.m_results = ifxData.ResultList.Clone();
			this.m_compoundLabel = ifxData.m_compoundLabel;
			this.m_memoryManager = ifxData.m_memoryManager;
			this.m_numberOfPointsInFXData = ifxData.m_numberOfPointsInFXData;
			this.m_canReconstruct = ifxData.m_dataExtractor.CanReconstruct(ifxData);
			
		}
		#endregion
		#region internal properties and methods

		internal IManageMemory MemoryManager
		{
			get{ return m_memoryManager; }
			set{ m_memoryManager = value;}
		}

		internal AppBusinessManager DataExtractor
		{
			get { return m_dataExtractor; }
			set { m_dataExtractor = value; }
		}

		/// <summary>
		/// brand new createQualFXData
		/// </summary>
		/// <param name="spectrum"></param>
		/// <param name="group"></param>
		/// <param name="dataExctractor"></param>
		internal QualFXData(ISpectrum spectrum, ItemGroup group, AppBusinessManager dataExctractor, IManageMemory memoryManager)
		{
			this.m_itemGroup = group;
			KeepRequiredStrongReferences(spectrum);
			m_strongRefToFXData = spectrum;
			m_weakRefToFXData = null;
			m_dataExtractor = dataExctractor;
			m_memoryManager = memoryManager;
			m_numberOfPointsInFXData = spectrum.Count;
			m_canReconstruct = m_dataExtractor.CanReconstruct(spectrum);
			// Data that can be rebuilt is weakened right away when the manager prefers weak
			// references.
			if (m_canReconstruct && m_memoryManager.IsWeakReferencePreferred())
				CreateWeakReference(spectrum); // simply making a weak reference (note - for dynamic-weak ref policy)
			m_memoryManager.MakeRecentlyAccessedItem(this);
		}

		/// <summary>
		/// Replaces the strong reference by a weak one if the data can be reconstructed.
		/// Returns the approximate size (in MB) released, 0 if nothing was released.
		/// </summary>
		/// <returns></returns>
		internal int ConvertToWeakReferenceIfPossible()// this is fxdatafull
		{
			// m_CanReconstruct set at creation/cloning time.. we go with that.
			// and we need strong reference to create weak reference...and need to provide keepsrequiredinfo method...
			if (m_strongRefToFXData == null)
				return 0; // we have already weakned...
			// Reconstructability is checked again here instead of using the value from creation,
			// because the data may have changed since then.
			m_canReconstruct = m_dataExtractor.CanReconstruct(m_strongRefToFXData);
			if (m_canReconstruct)
			{
				CreateWeakReference(m_strongRefToFXData); // notice the ordering, this allows clean weak ref and properties
				return this.CalculateApproximateSizeInMB();
			}
			return 0;
		}

		/// <summary>
		/// Regenerates the full spectrum..
		/// </summary>
		/// <returns></returns>
		internal IFXData Reconstruct()
		{
			IFXData ifxData;

			// The data is rebuilt from the processing history and results; label, selection ions
			// and item group setup are applied again because the rebuild does not carry them.
			ifxData = m_dataExtractor.ReconstructFXData(this.m_processingHistory, this.m_results);
			ifxData.XYProcessingHistory = this.m_processingHistory; // sets what was based only on file name.. experimental for now.
			ifxData.ResultList = this.m_results;
			ifxData.Compoundlabel = m_compoundLabel;
			m_dataExtractor.SetupSpectrumInternals(ifxData as ISpectrum, this.m_itemGroup);
			IMassSpectrum spectrum = ifxData as IMassSpectrum;
			if (spectrum != null) spectrum.SelectionIons = this.m_selectedIons;
			// keep required info which we cant afford to reconstruct
			KeepRequiredStrongReferences(ifxData);
			return ifxData;
		}

		internal bool CanReconstruct { get { return m_canReconstruct; } }
		/// <summary>
		/// Give up all references, you decided to reconstruct later...
		/// Obviously it will work if you have taken care of Canreconstruct()
		/// </summary>
		internal void ReleaseAllReferences()
		{
			// Dropping both references without reconstruction ability would lose the data, so that
			// case throws.
			if (m_canReconstruct)
			{
				m_strongRefToFXData = null;
				m_weakRefToFXData = null;
			}
			else
			{
				throw new Exception("Can not relese refs as cant recontruct spectra");
			}
		}
		/// <summary>
		/// Internal method - trace all (strong and weak) references
		/// </summary>
		internal void TraceState()
		{
			if (m_strongRefToFXData != null)
			{
				Trace.WriteLine("QualFXData : holding strong reference to " + m_strongRefToFXData.ToString());
			}
			else if (m_weakRefToFXData != null && m_weakRefToFXData.IsAlive)
			{
				Trace.WriteLine("QualFXData : holding alive weak reference to " + m_weakRefToFXData.Target.ToString());
			}
			else
			{
				Trace.WriteLine("QualFXData : holding dead weak reference ");;
			}
		}
		#endregion
		#region IFxdata Members

		public IResultList ResultList
		{
			get
			{
				return m_results;
			}
			set
			{
				m_results = value;
			}
		}

		public double FindBaselineAdjustedYMax(IRange range)
		{
			return this.RealFXData.FindBaselineAdjustedYMax(range);
		}

		public bool Manufactured
		{
			get { return m_manufactured; }
		}

		public override string ToString()
		{
			if (m_strongRefToFXData != null)
				return m_strongRefToFXData.ToString();
			else
				return m_shortTitle;
		}

		public bool CheckDescriptionType(IDescription description)
		{
			return RealFXData.CheckDescriptionType(description);
		}

		public bool ClearResults()
		{
			return RealFXData.ClearResults();
		}

		public IFXData Clone()
		{
			return RealFXData.Clone();
		}

		public double DelayTime
		{
			get
			{
				return RealFXData.DelayTime;
			}
		}

		public IDescription Description
		{
			get { return m_processingHistory.Description; }
		}

		public IFXLimits Limits
		{
			get { return m_limits; }
		}

		public INoiseResult NoiseResult
		{
			get
			{
				return RealFXData.NoiseResult;
			}
			set
			{
				RealFXData.NoiseResult = value;
			}
		}

		public IPeakList PeakList
		{
			get
			{
				// Read from the cached results so the peak list is available without
				// reconstructing.
				return this.m_results.ResultOfType(typeof(IPeakList)) as IPeakList;
			}
			set
			{
				RealFXData.PeakList = value;
				// Setting the peak list changes the real data's results, so the cached list is
				// refreshed to match.
				m_results = RealFXData.ResultList;
			}
		}

		public double SamplingPeriod
		{
			get
			{
				return RealFXData.SamplingPeriod;
			}
			set
			{
				RealFXData.SamplingPeriod = value;
			}
		}

		public string Title2
		{
			get
			{
				return RealFXData.Title2;
			}
		}

		public bool XOfMaximumInRange(IRange range, out double xValue)
		{
			return RealFXData.XOfMaximumInRange(range, out xValue);
		}

		public IXYProcessingHistory XYProcessingHistory
		{
			get
			{
				return m_processingHistory;
			}
			set
			{
				m_processingHistory = value;
				// A weakly held target is not updated; it receives the history when it is
				// reconstructed or reaccessed.
				if (m_strongRefToFXData != null) m_strongRefToFXData.XYProcessingHistory = value;
			}
		}

		public IFXStore XYStore
		{
			get	{ return RealFXData.XYStore; }
			set	{ throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region IFxdata interface members

		double IFXData.DelayTime
		{
			get	{ return RealFXData.DelayTime; }
			set	{ RealFXData.DelayTime = value;	}
		}

		void IFXData.RemoveCompoundInformation()
		{
			RealFXData.RemoveCompoundInformation();
		}

		#endregion

		#region IXYData interface members

		public IAcqMetaData AcquisitionMetaData
		{
			get
			{
				return RealFXData.AcquisitionMetaData;
			}
		}

		string IXYData.Compoundlabel
		{
			get { return m_compoundLabel; }
			set
			{
				m_compoundLabel = value;
				if (!object.ReferenceEquals(null, m_strongRefToFXData)) m_strongRefToFXData.Compoundlabel = m_compoundLabel;
			}
		}

		IXYData IXYData.Clone()
		{
			return RealFXData.Clone();
		}

		public void ConvertToXUnit(IConvertibleValueContainer valueContainer)
		{
			RealFXData.ConvertToXUnit(valueContainer);
		}

		public void CopyNormalizationInfoFrom(INormalizationInfo info)
		{
			RealFXData.CopyNormalizationInfoFrom(info);
		}

		public int Count
		{
			get
			{
				return RealFXData.Count;
			}
		}

		public IPSetPrecision CreatePSetPrecision()
		{
			return RealFXData.CreatePSetPrecision();
		}

		public IPSetUnits CreatePSetUnits()
		{
			return RealFXData.CreatePSetUnits();
		}

		public IDataUnits DataUnits
		{
			get
			{
				return m_dataUnits;
			}
			set
			{
				RealFXData.DataUnits = value;
				// The cache is read back after setting so it holds whatever the real data
				// accepted.
				m_dataUnits = RealFXData.DataUnits; // in case of weak references.
			}
		}

		public IUnitsAndPrecision XUnitsAndPrecision
		{
			get { throw new NotImplementedException(); }
		}

		public IUnitsAndPrecision YUnitsAndPrecision
		{
			get { throw new NotImplementedException(); }
		}

		public DrawingMode DefaultDrawingMode
		{
			get
			{
				return RealFXData.DefaultDrawingMode;
			}
			set
			{
				RealFXData.DefaultDrawingMode = value;
			}
		}

		public bool DefaultSuppressNegativeYValues
		{
			get
			{
				return RealFXData.DefaultSuppressNegativeYValues;
			}
			set
			{
				RealFXData.DefaultSuppressNegativeYValues = value;
			}
		}

		public void InitializePlotPreferences(IPlotPreferences prefs)
		{
			RealFXData.InitializePlotPreferences(prefs);
		}

		IXYLimits IXYData.Limits
		{
			get { return m_limits; }
		}

		public INormalizationInfo NormalizationInfo
		{
			get
			{
				return RealFXData.NormalizationInfo;
			}
		}

		public string Title
		{
			get
			{
				return RealFXData.Title;
			}
		}

		public void WriteFile(string filePath, string delimitor, bool appendData)
		{
			RealFXData.WriteFile(filePath, delimitor, appendData);
		}

		public void WriteXML(XmlWriter writer)
		{
			RealFXData.WriteXML(writer);
		}

		IXYStore IXYData.XYStore
		{
			get
			{
				return RealFXData.XYStore;
			}
			set
			{
				RealFXData.XYStore = value as IFXStore;
			}
		}

		#endregion
		#region IConsistency Members

		public bool CheckingSuspended
		{
			get
			{
				return RealFXData.CheckingSuspended;
			}
			set
			{
				RealFXData.CheckingSuspended = value;
			}
		}

		public bool HasChanged
		{
			get
			{
				return RealFXData.HasChanged;
			}
		}

		public void MakeConsistent()
		{
			RealFXData.MakeConsistent();
		}

		#endregion
		#region ICloneable Members

		object ICloneable.Clone()
		{
			QualFXData iFXData = new QualFXData(this);
			return iFXData;
		}

		#endregion
		#region IConvertibleValueContainer Members

		public bool UpdatePrecision()
		{
			return RealFXData.UpdatePrecision();
		}

		public bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
		{
			return RealFXData.ConvertUnits(units, converter);
		}

		#endregion
		#region IUnitsConverter Members

		public void Convert(DataUnit currentUnit, DataUnit newUnit, RangeCollection theCollection)
		{
			RealFXData.Convert(currentUnit,newUnit,theCollection);
		}

		public void Convert(DataUnit currentUnit, DataUnit newUnit, IRange theRange)
		{
			RealFXData.Convert(currentUnit, newUnit, theRange);
			// Conversions can change the units of the real data; the cache is refreshed so it
			// stays correct after the data is weakened.
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public void Convert(DataUnit oldUnit, DataUnit newUnit, long[] values)
		{
			RealFXData.Convert(oldUnit, newUnit, values);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public long Convert(DataUnit oldUnit, DataUnit newUnit, long value)
		{
			long ret = RealFXData.Convert(oldUnit, newUnit, value);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
			return ret;
		}

		public void Convert(DataUnit oldUnit, DataUnit newUnit, int[] values)
		{
			RealFXData.Convert(oldUnit, newUnit, values);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public int Convert(DataUnit oldUnit, DataUnit newUnit, int value)
		{
			int ret = RealFXData.Convert(oldUnit, newUnit, value);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
			return ret;
		}

		public void Convert(DataUnit oldUnit, DataUnit newUnit, double[] values)
		{
			RealFXData.Convert(oldUnit, newUnit, values);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public double Convert(DataUnit oldUnit, DataUnit newUnit, double value)
		{
			double ret = RealFXData.Convert(oldUnit, newUnit, value);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
			return ret;
		}

		public void Interpolate(DataUnit oldUnit, DataUnit newUnit, IRange rangeValue)
		{
			RealFXData.Interpolate(oldUnit, newUnit, rangeValue);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public void Interpolate(DataUnit oldUnit, DataUnit newUnit, double[] values)
		{
			RealFXData.Interpolate(oldUnit, newUnit, values);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
		}

		public double Interpolate(DataUnit oldUnit, DataUnit newUnit, double value)
		{
			double ret = RealFXData.Interpolate(oldUnit, newUnit, value);
			m_dataUnits = RealFXData.DataUnits; // for weak references.
			return ret;
		}

		#endregion
		#region IDelayTimeContainer Members

		bool IDelayTimeContainer.AdjustToDelay(double newDelay)
		{
			bool ret = false;
			IFXData fxdata = this.RealFXData;
			IDelayTimeContainer container = fxdata as IDelayTimeContainer;
			if (container != null)
			{
				ret = container.AdjustToDelay(newDelay);
				// Adjusting the delay changes the title and history, so the cached copies are
				// updated to rebuild the adjusted data later.
				m_shortTitle = fxdata.ToString();
				m_processingHistory = fxdata.XYProcessingHistory;
			}
			return ret;
		}

		bool IDelayTimeContainer.AdjustToDelay(IPSetDeviceDelayInfo delayTimes)
		{
			bool ret = false;
			IFXData fxdata = this.RealFXData;
			IDelayTimeContainer container = fxdata as IDelayTimeContainer;
			if (container != null)
			{
				ret = container.AdjustToDelay(delayTimes);
				m_shortTitle = fxdata.ToString();
				m_processingHistory = fxdata.XYProcessingHistory;
			}
			return ret;
		}
		#endregion
	}
}
