/*
 * Finds compounds in MRM mass spectrometry data and returns one compound result per transition, or
 * one per compound name when grouping is on. FindCompounds reads one MRM chromatogram per scan
 * segment and integrates the primary transitions. It turns each transition into a compound,
 * optionally attaches MS/MS spectra, and adds an acquisition-method identification hit to each
 * compound. Per-transition state lives in MRMCpdInfo, held by CpdDetailsSingleMRM or collected by
 * precursor in CpdDetailsCombinedMRM, and is stored on each compound under MRMAlgorithmType. The
 * chromatogram is not serialized and is cleared after use, so GetCpdDataObjects re-extracts
 * chromatograms and spectra from the stored details on demand. Stages poll the shared
 * CancelIndicator and report progress through ProgressEvent using fixed percentage shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.BinaryDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.GenieFindPeaksLib;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public partial class FindCompoundsByMRM : IFindCompounds, IInterruptAlgorithm
	{
		/// <summary>
		/// Base of all details this algorithm stores on a compound. Its AlgorithmType is the key
		/// that GetCpdDetails and SetCpdDetails use, and m_version is what both subclasses write
		/// into their serialized form.
		/// </summary>
		[Serializable]
		public abstract class CpdDetailsMRM : ICpdDetails
		{
			/// <summary>
			/// GetCpdDataObjects compares details.AlgorithmType with typeof(FindCompoundsByMRM)
			/// directly, so this key and that type must stay the same, or stored details will be
			/// rejected as the wrong type.
			/// </summary>
			public static Type MRMAlgorithmType = typeof (FindCompoundsByMRM);

			protected readonly int m_version = 1;

			Type ICpdDetails.AlgorithmType
			{
				get { return MRMAlgorithmType; }
			}
		}

		/// <summary>
		/// Details for one transition, wrapping a single MRMCpdInfo. Every compound built by
		/// CreateCompoundObject carries one, and a group of size one keeps it after GroupCompounds.
		/// </summary>
		[Serializable]
		private class CpdDetailsSingleMRM : CpdDetailsMRM, ISerializable
		{
			private MRMCpdInfo m_mrmCpdInfo;

			public CpdDetailsSingleMRM (MRMCpdInfo m)
			{
				m_mrmCpdInfo = m;
			}

			public MRMCpdInfo GetMrmCpdInfo()
			{
				return m_mrmCpdInfo;
			}

			public TransitionFound GetTransitionFound()
			{
				return m_mrmCpdInfo.TransitionFound;
			}

			#region ISerializable Members

			void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
			{
				// Serialized names carry this prefix, and the deserialization constructor reads
				// the same names. Renaming either side makes earlier serialized results
				// unreadable.
				string type = "CpdDetailsSingleMRM+";
				info.AddValue (type + "m_version", m_version);
				info.AddValue (type + "m_mrmCpdInfo", m_mrmCpdInfo);
			}

			/// <summary>
			/// Called by the formatter when the details are deserialized. The MRMCpdInfo inside
			/// comes back without a chromatogram, because that field is NonSerialized.
			/// </summary>
			protected CpdDetailsSingleMRM (SerializationInfo info, StreamingContext context)
			{
				string type = "CpdDetailsSingleMRM+";
				int ver = info.GetInt32 (type + "m_version");
				m_mrmCpdInfo = (MRMCpdInfo) info.GetValue (type + "m_mrmCpdInfo", typeof (MRMCpdInfo));
			}

			#endregion
		}

		/// <summary>
		/// Details for a compound built by grouping transitions that share a name. Transitions are
		/// bucketed by exact double equality of Precursor, so 286.1 and 286.10000001 would land in
		/// separate lists.
		/// </summary>
		[Serializable]
		private class CpdDetailsCombinedMRM : CpdDetailsMRM, ISerializable
		{
			private Dictionary<double, List<MRMCpdInfo>> m_precursorToMrm =
				new Dictionary<double, List<MRMCpdInfo>>();

			public CpdDetailsCombinedMRM()
			{}

			/// <summary>
			/// Appends the transition to its precursor's list and creates the list on first use.
			/// Adding the same MRMCpdInfo twice stores it twice, because lists keep duplicates.
			/// </summary>
			public void Add (MRMCpdInfo mrm)
			{
				List<MRMCpdInfo> mrmInfoList;

				if (m_precursorToMrm.TryGetValue (mrm.Precursor, out mrmInfoList))
				{
					mrmInfoList.Add (mrm);
				}
				else
				{
					mrmInfoList = new List<MRMCpdInfo>();
					mrmInfoList.Add (mrm);
					m_precursorToMrm.Add (mrm.Precursor, mrmInfoList);
				}
			}

			/// <summary>
			/// Returns the dictionary field itself, so callers that set Chromatogram to null while
			/// walking it change the infos stored on the compound.
			/// </summary>
			public Dictionary<double, List<MRMCpdInfo>> GetMrms()
			{
				return m_precursorToMrm;
			}

			#region ISerializable Members

			void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
			{
				string type = "CpdDetailsCombinedMRM+";
				info.AddValue (type + "m_version", m_version);
				// The whole dictionary is serialized as one value, and each MRMCpdInfo in it goes
				// through its own GetObjectData.
				info.AddValue (type + "m_precursorToMrm", m_precursorToMrm);
			}

			protected CpdDetailsCombinedMRM (SerializationInfo info, StreamingContext context)
			{
				string type = "CpdDetailsCombinedMRM+";
				int ver = info.GetInt32 (type + "m_version");
				m_precursorToMrm = (Dictionary<double, List<MRMCpdInfo>>) info.GetValue (
				                                                          type + "m_precursorToMrm",
				                                                          typeof (Dictionary<double,
				                                                                  List<MRMCpdInfo>>));
			}

			#endregion
		}

		/// <summary>
		/// Everything known about one MRM transition: its m/z pair, instrument settings, segment
		/// numbers, peak data, and the parameter sets needed later to re-extract chromatograms,
		/// spectra and signal-to-noise.
		/// </summary>
		[Serializable]
		private class MRMCpdInfo : ISerializable
		{
			public double Precursor;
			public double Product;

			public double CollisionEnergy;
			public double FragmentorVoltage;
			public int MethodNumber;

			public int TimeSegmentNumber;
			public bool IsCollisionEnergyFromAcqMethod;
			public bool IsFragmentorVoltageFromAcqMethod;

			public bool IsPrimaryMrm;

			/// <summary>
			/// Excluded from serialization. FindCompounds and GetCpdDataObjects set it to null
			/// after use, and ExtractResultSetForChrom re-extracts it whenever it is null, so
			/// results keep only PeakList.
			/// </summary>
			[NonSerialized]
			public IMSChromatogram Chromatogram;

			/// <summary>
			/// Set only for primary transitions in GetMRMCompounds. It holds a clone of the
			/// integrated peaks in CDA native units with the hardware delay removed, and
			/// ExtractResultSetForChrom converts it back for display.
			/// </summary>
			public IPeakList PeakList;
			/// <summary>
			/// Stays -1 while there is no peak list with peaks. Otherwise it is the index of the
			/// most abundant peak, or 0 when that peak cannot be resolved.
			/// </summary>
			public int SignificantPeakIndex = -1;

			public TransitionFound TransitionFound;

			private readonly int m_version = 1;

			public IPSetPeakSpectrumExtraction PsetApse;
			public bool UsePeakAreaForAbundantPeak;
			public IPSetSignalToNoise PSetSnr;

			public MRMCpdInfo (double ce, double fv, double precursor, double product, int timeSegmentNumber, int methodNumber,
			                   bool isCollisionEnergyFromAcqMethod,
			                   bool isFragmentorVoltageFromAcqMethod, bool isPrimaryMrm, TransitionFound transitionFound,
			                   IPSetPeakSpectrumExtraction psetApse, bool usePeakAreaForAbundantPeak,
			                   IPSetSignalToNoise psetSnr)
			{
				CollisionEnergy = ce;
				FragmentorVoltage = fv;
				Precursor = precursor;
				Product = product;
				TimeSegmentNumber = timeSegmentNumber;
				MethodNumber = methodNumber;
				IsCollisionEnergyFromAcqMethod = isCollisionEnergyFromAcqMethod;
				IsFragmentorVoltageFromAcqMethod = isFragmentorVoltageFromAcqMethod;
				IsPrimaryMrm = isPrimaryMrm;
				Chromatogram = null;
				TransitionFound = transitionFound;
				PsetApse = psetApse;
				UsePeakAreaForAbundantPeak = usePeakAreaForAbundantPeak;
				PSetSnr = psetSnr;
			}

			#region ISerializable Members

			/// <summary>
			/// Writes every field except Chromatogram. The PeakList and the two parameter sets must
			/// therefore be serializable themselves.
			/// </summary>
			void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
			{
				string type = "MRMCpdInfo+";
				info.AddValue (type + "m_version", m_version);
				info.AddValue (type + "Precursor", Precursor);
				info.AddValue (type + "Product", Product);
				info.AddValue (type + "CollisionEnergy", CollisionEnergy);
				info.AddValue (type + "FragmentorVoltage", FragmentorVoltage);
				info.AddValue (type + "MethodNumber", MethodNumber);
				info.AddValue (type + "TimeSegmentNumber", TimeSegmentNumber);
				info.AddValue (type + "IsCollisionEnergyFromAcqMethod", IsCollisionEnergyFromAcqMethod);
				info.AddValue (type + "IsFragmentorVoltageFromAcqMethod", IsFragmentorVoltageFromAcqMethod);
				info.AddValue (type + "IsPrimaryMrm", IsPrimaryMrm);
				info.AddValue (type + "PeakList", PeakList);
				info.AddValue (type + "SignificantPeakIndex", SignificantPeakIndex);
				info.AddValue (type + "TransitionFound", TransitionFound);
				info.AddValue (type + "PsetApse", PsetApse);
				info.AddValue (type + "UsePeakAreaForAbundantPeak", UsePeakAreaForAbundantPeak);
				info.AddValue (type + "PSetSnr", PSetSnr);
			}

			/// <summary>
			/// Reads back the same names GetObjectData writes. SerializationInfo throws a
			/// SerializationException if any of them is absent from the stream.
			/// </summary>
			protected MRMCpdInfo (SerializationInfo info, StreamingContext context)
			{
				string type = "MRMCpdInfo+";
				int ver = info.GetInt32 (type + "m_version");
				Precursor = info.GetDouble (type + "Precursor");
				Product = info.GetDouble (type + "Product");
				CollisionEnergy = info.GetDouble (type + "CollisionEnergy");
				FragmentorVoltage = info.GetDouble (type + "FragmentorVoltage");
				MethodNumber = info.GetInt32 (type + "MethodNumber");
				TimeSegmentNumber = info.GetInt32 (type + "TimeSegmentNumber");
				IsCollisionEnergyFromAcqMethod = info.GetBoolean (type + "IsCollisionEnergyFromAcqMethod");
				IsFragmentorVoltageFromAcqMethod = info.GetBoolean (type + "IsFragmentorVoltageFromAcqMethod");
				IsPrimaryMrm = info.GetBoolean (type + "IsPrimaryMrm");
				PeakList = (IPeakList) info.GetValue (type + "PeakList", typeof (IPeakList));
				SignificantPeakIndex = info.GetInt32 (type + "SignificantPeakIndex");
				TransitionFound = (TransitionFound) info.GetValue (type + "TransitionFound", typeof (TransitionFound));
				PsetApse = (IPSetPeakSpectrumExtraction) info.GetValue (type + "PsetApse", typeof (IPSetPeakSpectrumExtraction));
				UsePeakAreaForAbundantPeak = info.GetBoolean (type + "UsePeakAreaForAbundantPeak");
				PSetSnr = (IPSetSignalToNoise) info.GetValue (type + "PSetSnr", typeof (IPSetSignalToNoise));
			}

			#endregion
		}

		/// <summary>
		/// Progress shares of the five stages add up to 100. Each stage reports the sum of the
		/// earlier shares plus its own share times the fraction done, so integration covers 20–50,
		/// assembly 50–60, spectra 60–80 and identification 80–100.
		/// </summary>
		private const double m_pc_ExtractCgrams = 20.0;
		private const double m_pc_IntegrateCgrams = 30.0;
		private const double m_pc_AssembleCompounds = 10.0;
		private const double m_pc_ExtractMsMsSpectra = 20.0;
		private const double m_pc_IdentifyCompounds = 20.0;
		/// <summary>
		/// When set, this creates every FxDataList built here; when null, a plain CoreList is used
		/// instead.
		/// </summary>
		private ICreateFXDataList m_fxDataCoreListCreator;

		/// <summary>
		/// Creates a fresh CancelIndicator. Callers can replace it through the CancelIndicator
		/// property before calling FindCompounds.
		/// </summary>
		public FindCompoundsByMRM()
		{
			m_cancelIndicator = new CancelIndicator();
		}

		#region IFindCompounds Members

		ICreateFXDataList IFindCompounds.FXDataCoreListCreator
		{
			get { return m_fxDataCoreListCreator; }
			set { m_fxDataCoreListCreator = value; }
		}

		/// <summary>
		/// Checks the parameters in a fixed order and throws at the first missing one. It then runs
		/// the stages: extract and integrate, build compounds, extract spectra, identify, group,
		/// and release chromatograms. A cancel between stages returns whatever r holds so far,
		/// which may be an empty or partially filled result list.
		/// </summary>
		IFindCpdResults IFindCompounds.FindCompounds (IFindCompoundsParameters findParameters)
		{
			IFindCpdResults r = new FindCpdResults();

			FindCompoundsByMRMParameters p = findParameters as FindCompoundsByMRMParameters;
			if (p == null)
			{
				throw new ArgumentException ("Required FindCpdsManualMsMsParameters");
			}

			IDataAccess dataAccess = p.DataAccess;
			if (dataAccess == null)
			{
				throw new ArgumentException ("No DataAccess was specified");
			}

			IBDAFileInformation fileInfo = dataAccess.FileInformation;
			if (!fileInfo.IsMSDataPresent())
			{
				throw new ArgumentException ("No Ms/Ms or Ms data present, find compounds algorithm can not proceed");
			}

			IBDAMSScanFileInformation msFileInfo = fileInfo.MSScanFileInformation;
			if (msFileInfo.MRMTransitions.Length == 0)
			{
				throw new ArgumentException ("No MRM data present, find compounds algorithm can not proceed");
			}

			IFindPeaks integrator = p.IntegratorAlgorithm;
			if (integrator == null)
			{
				throw new ArgumentNullException ("no Peakfinder found");
			}

			IFindPeaksParameters integratorPSet = p.IntegratorParameters;
			if (integratorPSet == null)
			{
				throw new ArgumentNullException ("no Peakfinder found");
			}

			if (p.MsMsPeakSpectrumExtractPSet == null)
			{
				throw new ArgumentNullException ("No PSetPeakSpectrumExtraction");
			}

			IPSetMRMSettings mrmSettings = p.MRMSettings;
			if (mrmSettings == null)
			{
				throw new ArgumentNullException ("no PSetMRMSettings found");
			}

			if (p.SignalToNoisePSet == null)
			{
				throw new ArgumentNullException ("no PSetSignalToNoise found");
			}

			// Number given to the first compound; later compounds count up from it, both here and
			// again when grouping.
			int compoundNumber = p.FirstCompoundNumber;

			if (m_cancelIndicator.Cancel)
			{
				return r;
			}

			// Extract MRM cgrams
			NotifyAlgorithmProgress (ProgressStage.Initializing, STR_START, 0);

			// Works on a clone so the caller's parameter set is not changed. The copy turns off
			// the TOF saturation filter and background correction, is stored in every MRMCpdInfo,
			// and is reused when spectra are read around a peak.
			IPSetPeakSpectrumExtraction apseCopy = p.MsMsPeakSpectrumExtractPSet.Clone();
			apseCopy.UseTofSaturationFilter = false;
			apseCopy.MsMsBackgroundSource = BackgroundSourceType.NoBackgroundCorrection;
			List<CpdDetailsSingleMRM> cpdList = GetMRMCompounds (dataAccess, p, apseCopy);

			if (m_cancelIndicator.Cancel)
			{
				return r;
			}

			int nextCpdNumberToUse = compoundNumber;
			// Compounds are numbered consecutively from compoundNumber, and nextCpdNumberToUse
			// comes back as one past the last. For example, starting at 1 with five transitions
			// gives 1 to 5 and returns 6.
			ICoreList<ICpdResult> compoundResults = CreateCompoundObjects (cpdList, p.AnalysisFileName, compoundNumber,
			                                                               dataAccess, mrmSettings.UsePeakAreaForAbundantPeak,
			                                                               mrmSettings.ExtractMRMChromatogram,
			                                                               ref nextCpdNumberToUse, true);

			r.CpdResultList = compoundResults;

			if (m_cancelIndicator.Cancel)
			{
				return r;
			}

			// Extract Spectra
			if (mrmSettings.ExtractMRMSpectrum)
			{
				int prevProgessUpdate2 = 0;

				for (int i = 0; i < compoundResults.Count; i++)
				{
					if (m_cancelIndicator.Cancel)
					{
						return r;
					}

					// The spectra stage maps compound i of n to 60 + i/n × 20 percent; compound 5
					// of 10 reports 70.
					prevProgessUpdate2 = 0;
					m_pctComplete = m_pc_ExtractCgrams + m_pc_IntegrateCgrams + m_pc_AssembleCompounds +
					                (double) i / (double) compoundResults.Count*20.0;
					int currentValue2 = (int) (m_pctComplete + 0.5);
					if (currentValue2 > prevProgessUpdate2)
					{
						StringBuilder statusMsg2 = new StringBuilder();
						statusMsg2.AppendFormat (STR_MSMS_SPECTRA, i, compoundResults.Count);
						prevProgessUpdate2 = currentValue2;
						NotifyAlgorithmProgress (ProgressStage.Processing, statusMsg2.ToString(), prevProgessUpdate2);
					}

					// Before grouping, every compound carries single details, so this cast gives
					// the transition that the compound was built from.
					CpdDetailsSingleMRM cpdDetailsMRM =
						compoundResults [i].Compound.GetCpdDetails (CpdDetailsMRM.MRMAlgorithmType) as CpdDetailsSingleMRM;

					// Returns null for transitions known only from the acquisition method, and
					// those compounds get no spectrum.
					ISpectrum s = ExtractMsMsSpectra (compoundResults [i].Compound, cpdDetailsMRM, dataAccess);
					if (s != null)
					{
						compoundResults [i].FxDataList.Add (s);
					}
				}
			}

			if (m_cancelIndicator.Cancel)
			{
				return r;
			}

			// Identification runs on the ungrouped list and writes CompoundName, which
			// GroupCompounds then uses as its grouping key.
			IdentifyCompound (compoundResults, dataAccess, p.AnalysisFileName,
			                  nextCpdNumberToUse, p, apseCopy);

			if (mrmSettings.GroupTransitionsByCompoundName)
			{
				// Grouping builds a new list and renumbers from the original first number, so
				// numbers handed out before grouping are replaced.
				r.CpdResultList = GroupCompounds (compoundResults, compoundNumber, dataAccess, p);
			}

			// Drops every cached chromatogram so the returned compounds keep only peak lists.
			// Single-member groups still carry single details, so both detail types are expected
			// here and any other type throws.
			foreach (ICpdResult result in r.CpdResultList)
			{
				ICpdDetails details = result.Compound.GetCpdDetails (CpdDetailsMRM.MRMAlgorithmType);
				if (details is CpdDetailsSingleMRM)
				{
					CpdDetailsSingleMRM detailsMRM = (details as CpdDetailsSingleMRM);
					MRMCpdInfo cpdInfo = detailsMRM.GetMrmCpdInfo();
					cpdInfo.Chromatogram = null;
				}
				else if (details is CpdDetailsCombinedMRM)
				{
					CpdDetailsCombinedMRM detailsMRM = (details as CpdDetailsCombinedMRM);
					Dictionary<double, List<MRMCpdInfo>> mrms = detailsMRM.GetMrms();
					foreach (KeyValuePair<double, List<MRMCpdInfo>> kvp in mrms)
					{
						List<MRMCpdInfo> mrmPrecursorList = kvp.Value;
						foreach (MRMCpdInfo mrmCpdInfo in mrmPrecursorList)
						{
							mrmCpdInfo.Chromatogram = null;
						}
					}
				}
				else
				{
					throw new ApplicationException ("Unexpected CpdDetails type!");
				}
			}

			return r;
		}

		/// <summary>
		/// Rebuilds chromatograms and/or spectra for a stored compound according to the flags in
		/// type. When neither flag is set it returns an empty list before any argument check, so
		/// null arguments are accepted in that case.
		/// </summary>
		List<IFXData> IFindCompounds.GetCpdDataObjects (ICompound compound, ICpdDetails details,
		                                                CpdDataObjectType type, IDataAccess dataAccess,
		                                                IParameterSet resultOptions)
		{
			List<IFXData> result = new List<IFXData>();
			bool toExtractChrom = (type & CpdDataObjectType.Chromatogram) > 0;
			bool toExtractSpectrum = (type & CpdDataObjectType.Spectrum) > 0;

			if (!toExtractChrom && !toExtractSpectrum)
			{
				return result;
			}

			if (compound == null || details == null)
			{
				throw new ArgumentNullException ("Null ICompound or ICpdDetails in FindCompoundsByMRM");
			}
			if (dataAccess == null)
			{
				throw new ArgumentNullException ("Null IDataAccess in FindCompoundsByMRM");
			}

			CpdDetailsMRM mrmDetails = details as CpdDetailsMRM;
			// Both checks must pass: the details must report this algorithm and must derive from
			// CpdDetailsMRM.
			if (details.AlgorithmType != typeof (FindCompoundsByMRM) || mrmDetails == null)
			{
				throw new ArgumentException ("Incorrect type of ICpdDetails for FindCompoundsByMRM");
			}

			// One calculator is shared across all transitions of the compound.
			SignalToNoise snrCalculator = new SignalToNoise();

			// single MRM
			if (details is CpdDetailsSingleMRM)
			{
				CpdDetailsSingleMRM detailsSingleMRM = (details as CpdDetailsSingleMRM);
				MRMCpdInfo mrmInfo = detailsSingleMRM.GetMrmCpdInfo();

				ExtractResultSetForChrom (compound, dataAccess, result, toExtractChrom, snrCalculator, mrmInfo);

				// Transitions found only in the acquisition method have no raw scans to read, so
				// no spectrum is requested for them.
				if (toExtractSpectrum && mrmInfo.TransitionFound != TransitionFound.AcqMethodOnly)
				{
					ISpectrum spec = ExtractMsMsSpectra (compound, detailsSingleMRM, dataAccess);
					if (spec != null)
					{
						result.Add (spec);
					}
				}

				// Releases the chromatogram once it has been handed out, so the next call extracts
				// it again instead of keeping it on the stored details.
				mrmInfo.Chromatogram = null;
			}
			else
			{
				// combined MRM
				CpdDetailsCombinedMRM detailsCombinedMRM = (details as CpdDetailsCombinedMRM);

				foreach (KeyValuePair<double, List<MRMCpdInfo>> kvp in detailsCombinedMRM.GetMrms())
				{
					List<MRMCpdInfo> mrmPrecursorList = kvp.Value;

					for (int i = 0; i < mrmPrecursorList.Count; i++)
					{
						MRMCpdInfo mrmInfo = mrmPrecursorList[i];
						ExtractResultSetForChrom (compound, dataAccess, result, toExtractChrom, snrCalculator, mrmInfo);
					}
				}

				if (toExtractSpectrum)
				{
					// Yields one spectrum per raw-data transition, in the order the dictionary
					// enumerates its precursors.
					ISpectrum[] spec = ExtractMsMsSpectra (compound, detailsCombinedMRM, dataAccess);
					result.AddRange (spec);
				}

				// Chromatograms are released only after spectra are read, because extracting a
				// primary transition's spectrum reads its chromatogram's peak list.
				foreach (KeyValuePair<double, List<MRMCpdInfo>> kvp in detailsCombinedMRM.GetMrms())
				{
					List<MRMCpdInfo> mrmPrecursorList = kvp.Value;

					for (int i = 0; i < mrmPrecursorList.Count; i++)
					{
						MRMCpdInfo mrmInfo = mrmPrecursorList[i];
						mrmInfo.Chromatogram = null;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Extracts the chromatogram only when none is cached. The converter's delay is changed
		/// temporarily and restored in the finally block, so an exception cannot leave it altered.
		/// The stored native, zero-delay peak list is cloned, shifted to the application delay, and
		/// converted into the display unit before it is attached. When getMRMChrom is set,
		/// signal-to-noise and processing info are added and the chromatogram is appended to rv.
		/// </summary>
		private void ExtractResultSetForChrom (ICompound compound, IDataAccess dataAccess, List<IFXData> rv, bool getMRMChrom,
		                                       SignalToNoise snrCalculator, MRMCpdInfo mrmInfo)
		{
			if (mrmInfo.Chromatogram == null)
			{
				double currentDelayTime;
				if (!dataAccess.GetMsDeviceDelayTime (out currentDelayTime))
				{
					currentDelayTime = 0;
				}
				IUnitsConverter converter = dataAccess.AcquisitionMetaData;

				// Returns the converter's previous delay value so the finally block can put it
				// back.
				double cachedDelayAppValue = FXDataBase.UnitConverterDelayChange (ref converter, currentDelayTime);
				try
				{
					IMSChromatogram chrom = ExtractChromatogram (mrmInfo, converter, currentDelayTime, dataAccess);
					if (mrmInfo.PeakList != null)
					{
						// this peaklist is in CDA decimal minutes,
						// and adjusted from acq to app delay.
						IPeakList peaks = mrmInfo.PeakList.Clone();
						// A zero delay needs no shift, because the stored peak list already has
						// the delay removed.
						if (currentDelayTime != 0.0)
						{
							IAdjustDelayTime adjusted = (IAdjustDelayTime) peaks;
							adjusted.AdjustDelayTime (0, currentDelayTime); // app
						}
						if (dataAccess.DataUnit.ChromXValueUnitType != DataUnit.CDANativeUnits)
						{
							IConvertibleValueContainer convertible = (IConvertibleValueContainer) peaks;
							convertible.ConvertUnits (dataAccess.DataUnit, converter);
						}
						chrom.PeakList = peaks;
					}
					mrmInfo.Chromatogram = chrom;
				}
				finally
				{
					FXDataBase.UnitConverterDelayRestore (converter, cachedDelayAppValue);
				}
			}

			if (getMRMChrom && mrmInfo.Chromatogram != null)
			{
				// PSetSnr is always the SignalToNoisePSet that FindCompounds checked for null, so
				// it is dereferenced without a check.
				if (mrmInfo.PSetSnr.RunOnIntegration)
				{
					CalculateSnr (mrmInfo, snrCalculator, mrmInfo.PSetSnr);
				}

				AddProcessingInfoToCgram (mrmInfo.Chromatogram, compound.CompoundNumber);

				rv.Add (mrmInfo.Chromatogram);
			}
		}

		#endregion

		#region IInterruptAlgorithm Members

		/// <summary>
		/// The algorithm polls Cancel between stages and between items. Cancelling ends the run
		/// early with partial results instead of throwing.
		/// </summary>
		public CancelIndicator CancelIndicator
		{
			get { return m_cancelIndicator; }
			set { m_cancelIndicator = value; }
		}

		#endregion

		private CancelIndicator m_cancelIndicator;
		/// <summary>
		/// Shared by all stages; each stage overwrites it with its own position inside the 0–100
		/// scale.
		/// </summary>
		private double m_pctComplete;

		/// <summary>
		/// The {0}/{1} placeholders receive the zero-based item index and the item count, so the
		/// first of 40 chromatograms shows 0/40.
		/// </summary>
		private string STR_START = "Extracting MRM chromatograms";
		private string STR_INTEGRATE = "Integrating chromatogram {0}/{1}";
		private string STR_CPDS = "Initializing compounds {0}/{1}";
		private string STR_MSMS_SPECTRA = "Extracting MS/MS spectrum {0}/{1}";
		private string STR_IDENTIFY = "Identify compounds {0}/{1}";

		public event ProgressEventHandler ProgressEvent;

		/// <summary>
		/// Tags the chromatogram with the compound's number and this mining algorithm, then records
		/// processing history. The description must be an IMSChromDescription, or the `as` cast
		/// yields null and the next line throws.
		/// </summary>
		private void AddProcessingInfoToCgram (IChromatogram cpdChrom, int cpdNumber)
		{
			IMSChromDescription mssd = cpdChrom.Description as IMSChromDescription;
			mssd.CompoundNumbers.Add (cpdNumber);
			mssd.CpdMiningAlgorithm = CpdMiningAlgorithm.FindByMRM;

			FindCpdsUtilities.UpdateProcessingHistoryInfoOnly (cpdChrom, mssd, PartialAlgorithmInfo);
		}

		/// <summary>
		/// Re-reads one transition's chromatogram. It filters on a 0.2-wide window at the precursor
		/// and a 1.0-wide window at the product, and limits the scan range to the transition's time
		/// segment. The segment range comes in native units; it is shifted by the application delay
		/// when nonzero and then converted into the data's x unit. The first returned chromatogram
		/// is used, so at least one must come back.
		/// </summary>
		private IMSChromatogram ExtractChromatogram (MRMCpdInfo mrmCpdInfo, IUnitsConverter converter, double appDelay,
		                                             IDataAccess dataAccess)
		{
			IPSetExtractChrom extractMRM = new PSetExtractChrom();
			extractMRM.ChromatogramType = ChromType.MRM;
			extractMRM.MSLevelFilter = MSLevel.MSMS;
			extractMRM.MSScanTypeFilter = MSScanType.MRM;
			extractMRM.MzOfInterestFilter = CreateCenterWidthRangeCollectionForMz (mrmCpdInfo.Precursor, 0.2);
			extractMRM.IncludeMassRanges = CreateCenterWidthRangeCollectionForMz (mrmCpdInfo.Product, 1.0);

			// We must do a chrom extraction, not like ion which takes #prod words, 
			// and jumps around the MRM cycles, extracting out 4MB chunks of memory (512*512*2)
			// to get at the product ion we want. But chroms take 1024*#scanseg (for u16) words, 
			// so we must extract a time range. One time range covers
			// many timesegs (which we don't have access to here... but all we care about for speed is
			// the fundamental issue, one time seg per chrom.
			int dummy;
			// Reading only the transition's own time segment keeps the read to one segment instead
			// of the whole run.
			IRange timeSegmentRange = dataAccess.GetTimeSegmentDetails (mrmCpdInfo.TimeSegmentNumber, out dummy);

			IPSetUnits cachedDataUnit = dataAccess.DataUnit;
			DataUnit cachedXAxisUnit = cachedDataUnit.ChromXValueUnitType;
			IUnitsConverter cachedConverter = dataAccess.AcquisitionMetaData;

			if (appDelay != 0.0)
			{
				DelayCalculator.Adjust (0, appDelay, DataUnit.CDANativeUnits, timeSegmentRange);
			}

			if (cachedXAxisUnit != DataUnit.CDANativeUnits)
			{
				// back to acq units/minutes
				converter.Convert (DataUnit.CDANativeUnits, cachedXAxisUnit, timeSegmentRange);
			}

			extractMRM.ScanRange = timeSegmentRange;

			IChromatogram[] chroms = dataAccess.ReadChromatogram (extractMRM);
			IMSChromatogram chrom = chroms[0] as IMSChromatogram;

			return chrom;
		}

		/// <summary>
		/// Reads every MRM chromatogram, one per scan segment and without cycle summing, and builds
		/// one single-transition details object for each qualifying chromatogram. A chromatogram
		/// qualifies only when its MS details hold exactly one single-point m/z of interest and its
		/// description has exactly one signal range; others yield nothing. Scan and time segment
		/// numbers are used only when their ranges are single values, otherwise 0. Primary
		/// transitions are integrated and get a native-unit peak list and a significant peak.
		/// </summary>
		private List<CpdDetailsSingleMRM> GetMRMCompounds (IDataAccess dataAccess, FindCompoundsByMRMParameters p,
		                                                   IPSetPeakSpectrumExtraction psetApseCopy)
		{
			IFindPeaksParameters integratorPSet = p.IntegratorParameters;

			List<CpdDetailsSingleMRM> compoundInfoList = new List<CpdDetailsSingleMRM>();

			IPSetExtractChrom extractMRMCgrams = new PSetExtractChrom();
			extractMRMCgrams.ChromatogramType = ChromType.MRM;
			extractMRMCgrams.MSLevelFilter = MSLevel.MSMS;
			extractMRMCgrams.MSScanTypeFilter = MSScanType.MRM;
			extractMRMCgrams.DoCycleSum = false;
			extractMRMCgrams.ExtractOneChromatogramPerScanSegment = true;

			IChromatogram[] chroms = dataAccess.ReadChromatogram (extractMRMCgrams);

			double hwDelay;
			if (!dataAccess.GetMsDeviceDelayTime (out hwDelay))
			{
				hwDelay = 0.0;
			}
			// cacheUnits is a copy of the data units with the x unit forced to CDA native. It is
			// the target used to bring peak lists back to native units.
			DataUnit chromUnit = dataAccess.DataUnit.ChromXValueUnitType;
			IPSetUnits cacheUnits = dataAccess.DataUnit.Clone();
			cacheUnits.ChromXValueUnitType = DataUnit.CDANativeUnits;
			IUnitsConverter converter = dataAccess.AcquisitionMetaData;

			double cachedDelayAppValue = FXDataBase.UnitConverterDelayChange (ref converter, hwDelay);
			try
			{
				ISignalToNoise snrCalculator = new SignalToNoise();
				// A cancel returns the transitions gathered so far, and the finally block still
				// restores the converter's delay.
				for (int i = 0, countC = chroms.Length; i < countC; i++)
				{
					if (m_cancelIndicator.Cancel)
					{
						return compoundInfoList;
					}

					int prevProgessUpdate = 0;
					// Integration maps chromatogram i of n to 20 + i/n × 30; i = 10 of 40 gives
					// 27.5, which rounds to 28.
					m_pctComplete = m_pc_ExtractCgrams + (double) i/(double) countC*m_pc_IntegrateCgrams;
					int currentValue = (int) (m_pctComplete + 0.5);
					if (currentValue > prevProgessUpdate)
					{
						StringBuilder statusMsg = new StringBuilder();
						statusMsg.AppendFormat (STR_INTEGRATE, i, countC);
						prevProgessUpdate = currentValue;
						NotifyAlgorithmProgress (ProgressStage.Processing, statusMsg.ToString(), prevProgessUpdate);
					}

					// Read chromatograms. Make sure we have work to do.
					IMSChromatogram cgram = chroms [i] as IMSChromatogram;
					IMSChromDescription cgramDesc = cgram.Description as IMSChromDescription;
					IMSDetails details = cgramDesc.MSDetails as IMSDetails;

					double product = 0.0;
					if (details.MZOfInterest.Count == 1 && details.MZOfInterest[0].Start == details.MZOfInterest[0].End)
					{
						product = details.MZOfInterest[0].Start;
						double precursor = 0.0;

						if (cgramDesc.SignalRanges.Count == 1)
						{
							precursor = (cgramDesc.SignalRanges[0] as CenterWidthRange).Center;

							int scanSeg = 0;
							if (cgramDesc.ScanSegmentNumber.Start == cgramDesc.ScanSegmentNumber.End)
							{
								scanSeg = (int) cgramDesc.ScanSegmentNumber.Start;
							}
							int timeSeg = 0;
							if (cgramDesc.TimeSegmentNumber.Start == cgramDesc.TimeSegmentNumber.End)
							{
								timeSeg = (int) cgramDesc.TimeSegmentNumber.Start;
							}

							MRMCpdInfo mrmCpdInfo = new MRMCpdInfo (details.CollisionEnergy, details.FragmentorVoltage,
							                                        product, precursor,
							                                        timeSeg, scanSeg, details.IsCollisionEnergyFromAcqMethod,
							                                        details.IsFragmentorVoltageFromAcqMethod,
							                                        details.IsPrimary,
							                                        TransitionFound.RawDataOnly,
							                                        psetApseCopy,
							                                        p.MRMSettings.UsePeakAreaForAbundantPeak,
							                                        p.SignalToNoisePSet);
							mrmCpdInfo.Chromatogram = cgram;

							// Only primary transitions are integrated. Other transitions keep a
							// null PeakList and a SignificantPeakIndex of -1.
							if (details.IsPrimary)
							{
								SetPeakList (cgram, p);

								if (mrmCpdInfo.Chromatogram != null && mrmCpdInfo.Chromatogram.PeakList != null)
								{
									// this peaklist is in CDA decimal minutes.
									IPeakList peaks = mrmCpdInfo.Chromatogram.PeakList.Clone();
									// Units are converted to native first, then the hardware delay
									// is removed. The result matches what ExtractResultSetForChrom
									// expects when it reapplies the delay.
									if (hwDelay != 0.0 || chromUnit != DataUnit.CDANativeUnits)
									{
										if (chromUnit != DataUnit.CDANativeUnits)
										{
											IConvertibleValueContainer convertible = (IConvertibleValueContainer) peaks;
											convertible.ConvertUnits (cacheUnits, converter);
										}
										if (hwDelay != 0.0)
										{
											IAdjustDelayTime adjusted = (IAdjustDelayTime) peaks;
											adjusted.AdjustDelayTime (hwDelay, 0.0);
										}
									}
									mrmCpdInfo.PeakList = peaks;

									List<int> significantPeaks = new List<int>();
									if (mrmCpdInfo.PeakList != null && mrmCpdInfo.PeakList.Count > 0)
									{
										// MostSignificantPeaks returns peak IDs rather than
										// positions, so IndexFromID maps the top ID to an index.
										// An index that is not below Count, or an empty result,
										// falls back to peak 0.
										if (p.MRMSettings.UsePeakAreaForAbundantPeak)
										{
											significantPeaks = mrmCpdInfo.PeakList.MostSignificantPeaks (ResultAttribute.Area,
											                                                             SignificantPeaks.None, 1);
										}
										else
										{
											significantPeaks = mrmCpdInfo.PeakList.MostSignificantPeaks (ResultAttribute.Height,
											                                                             SignificantPeaks.None, 1);
										}

										if (significantPeaks.Count > 0)
										{
											int index = mrmCpdInfo.PeakList.IndexFromID (significantPeaks[0]);

											if (index < mrmCpdInfo.PeakList.Count)
											{
												mrmCpdInfo.SignificantPeakIndex = index;
											}
											else
											{
												mrmCpdInfo.SignificantPeakIndex = 0;
											}
										}
										else
										{
											mrmCpdInfo.SignificantPeakIndex = 0;
										}

										// Runs here on the freshly integrated chromatogram.
										// GetCpdDataObjects repeats it when a chromatogram is
										// rebuilt.
										if (p.SignalToNoisePSet.RunOnIntegration)
										{
											CalculateSnr (mrmCpdInfo, snrCalculator, p.SignalToNoisePSet);
										}
									}
								}
							}

							// Every qualifying transition becomes a compound, including
							// non-primary ones and primaries where no peak was found.
							compoundInfoList.Add (new CpdDetailsSingleMRM (mrmCpdInfo));
						}
					}
				}
			}
			finally
			{
				FXDataBase.UnitConverterDelayRestore (converter, cachedDelayAppValue);
			}

			return compoundInfoList;
		}

		/// <summary>
		/// Computes signal-to-noise for the significant peak of the chromatogram's own peak list,
		/// not for mrmInfo.PeakList. An MSDAApplicationException is traced with the chromatogram
		/// title and swallowed; other exceptions propagate.
		/// </summary>
		private void CalculateSnr (MRMCpdInfo mrmInfo, ISignalToNoise snrCalculator, IPSetSignalToNoise snrParameters)
		{
			IChromatogram chrom = mrmInfo.Chromatogram;
			if (chrom != null && chrom.PeakList != null && chrom.PeakList.Count > 0)
			{
				try
				{
					IChromPeak chromPeak = chrom.PeakList[mrmInfo.SignificantPeakIndex] as IChromPeak;
					snrCalculator.CalculateSignalToNoise (chromPeak, chrom, snrParameters);
				}
				catch (MSDAApplicationException e)
				{
					Trace.WriteLine (chrom.Title + ": " + e.Message);
				}
			}
		}

		/// <summary>
		/// Integrates by point count. With 100 or more points the configured integrator runs. With
		/// 6 to 99 points, or when the integrator returned null, ExtendAndIntegrate is tried for 6
		/// to 99 points and then the whole-chromatogram peak. For example, 50 points with nothing
		/// found ends with the whole-chromatogram peak, while 150 points with an empty list keeps
		/// the empty list. With zero points the chromatogram's peak list is left untouched.
		/// </summary>
		private void SetPeakList (IMSChromatogram chromatogram, FindCompoundsByMRMParameters p)
		{
			IFindPeaks peakfinder = p.IntegratorAlgorithm;
			IFindPeaksParameters peakfinderPSet = p.IntegratorParameters;

			IFXLimits limits = chromatogram.Limits;

			IPeakList peaks = null;
			if (limits.Count > 0)
			{
				// integrate them... check for blank chromatogram too small (1point).
				if (limits.Count >= 100)
				{
					// keep existing code... start with GFP
					peakfinder.FindPeaks (chromatogram, peakfinderPSet, ref peaks);
				}

				if (peaks == null || peaks.Count < 1)
				{
					if (limits.Count < 100 && limits.Count > 5)
					{
						peaks = FindPeaksUtilities.ExtendAndIntegrate (chromatogram, peakfinder, peakfinderPSet);
					}
				}

				if (peaks == null || peaks.Count < 1 && chromatogram.Limits.Count < 100)
				{
					peaks = ShortChromPeakFind (chromatogram, peakfinderPSet);
				}

				if (peaks != null && peaks.Count > 0)
				{
					// Also fix up for width 0 peaks that
					// the code below cannot deal with, and no one else should be seeing
					for (int i = peaks.Count - 1; i >= 0; i--)
					{
						IChromPeak peak = peaks[i] as IChromPeak;
						IResultAttributes specialResults = peak as IResultAttributes;

						// gfp3.3 never sets width... but sets widthratio
						if (!specialResults.HasValue (ResultAttribute.Width) && specialResults.HasValue (ResultAttribute.WidthRatio) &&
						    specialResults.HasValue (ResultAttribute.BaselineType))
						{
							peak.Width = peak.EndX - peak.StartX;
						}
					}
				}

				// set peaks even if null.
				chromatogram.PeakList = peaks;
			}
		}

		/// <summary>
		/// Builds compound results in list order and numbers them from compoundNumber. A cancel
		/// returns the partial list before nextCpdNumberToUse is assigned, so the caller keeps its
		/// initial value.
		/// </summary>
		private ICoreList<ICpdResult> CreateCompoundObjects (List<CpdDetailsSingleMRM> cpdInfoList,
		                                                     string analysisFileName, int compoundNumber, IDataAccess dataAccess,
		                                                     bool usePeakAreaForAbundantPeak, bool toExtractChrom,
		                                                     ref int nextCpdNumberToUse, bool showProgress)
		{
			ICoreList<ICpdResult> compoundResultsList = new CoreList<ICpdResult>();

			for (int i = 0; i < cpdInfoList.Count; i++)
			{
				if (m_cancelIndicator.Cancel)
				{
					return compoundResultsList;
				}

				if (showProgress)
				{
					int prevProgessUpdate = 0;
					// Assembly maps transition i of n to 50 + i/n × 10.
					m_pctComplete = m_pc_ExtractCgrams + m_pc_IntegrateCgrams + (double) i/(double) cpdInfoList.Count*
					                m_pc_AssembleCompounds;
					int currentValue = (int) (m_pctComplete + 0.5);
					if (currentValue > prevProgessUpdate)
					{
						StringBuilder statusMsg = new StringBuilder();
						statusMsg.AppendFormat (STR_CPDS, i, cpdInfoList.Count);
						prevProgessUpdate = currentValue;
						NotifyAlgorithmProgress (ProgressStage.Processing, statusMsg.ToString(), prevProgessUpdate);
					}
				}

				ICpdResult compoundResult = CreateCompoundObject (cpdInfoList [i], analysisFileName, compoundNumber,
				                                                  dataAccess, usePeakAreaForAbundantPeak, toExtractChrom);
				compoundNumber++;
				compoundResultsList.Add (compoundResult);
			}

			nextCpdNumberToUse = compoundNumber;

			return compoundResultsList;
		}

		/// <summary>
		/// Builds one compound from a transition. The transition's Chromatogram must be set,
		/// because its description and peak list are read here. Area, height, width and times come
		/// from the significant peak of the chromatogram's peak list; a compound without peaks
		/// keeps none of these values.
		/// </summary>
		private ICpdResult CreateCompoundObject (CpdDetailsSingleMRM cpdInfo, string analysisFileName, int compoundNumber,
		                                         IDataAccess dataAccess, bool usePeakAreaForAbundantPeak, bool toExtractChrom)
		{
			IPSetUnits dataUnits = dataAccess.DataUnit;
			DataUnit xDataUnitType = dataUnits.ChromXValueUnitType;
			IAcqMetaData converter = dataAccess.AcquisitionMetaData;

			MRMCpdInfo mrmCpdInfo = cpdInfo.GetMrmCpdInfo();
			IMSChromDescription cgramDesc = mrmCpdInfo.Chromatogram.Description as IMSChromDescription;
			IMSDetails details = cgramDesc.MSDetails as IMSDetails;

			Compound cpd = new Compound();
			cpd.AcquisitionMetaData = converter;

			cpd.CpdMiningAlgorithm = CpdMiningAlgorithm.FindCompoundsByMRM;
			cpd.SetCpdDetails (CpdDetailsMRM.MRMAlgorithmType, cpdInfo);

			cpd.CpdSpectralTypes = CpdSpectralTypes.MsMs;
			cpd.CompoundNumber = compoundNumber++;
			cpd.IonPolarity = details.IonPolarity;
			cpd.SignificantIonMz = mrmCpdInfo.Precursor;
			cpd.ProductIonMz = mrmCpdInfo.Product;
			cpd.CollisionEnergy = mrmCpdInfo.CollisionEnergy;

			// A charge state of 0 leaves the compound's charge range unset; any other value fixes
			// both MinZ and MaxZ to it, with a count of one.
			if (details.ChargeState != 0)
			{
				cpd.MinZ = details.ChargeState;
				cpd.MaxZ = details.ChargeState;
				cpd.ZCount = 1;
			}

			cpd.AlgorithmName = PartialAlgorithmInfo.VariationName;
			cpd.DataFileName = analysisFileName;

			// convert the X units of the chromatogram data to acq
			IConvertibleValueContainer convertible = cpd as IConvertibleValueContainer;
			convertible.ConvertUnits (dataUnits, converter);

			// convert the cpd's RT to that of the chrom
			DataUnit cpdChromXUnit = dataUnits.ChromXValueUnitType;
			double currentDelayTime;
			if (!dataAccess.GetMsDeviceDelayTime (out currentDelayTime))
			{
				currentDelayTime = 0;
			}

			IPeakList peakList = mrmCpdInfo.Chromatogram.PeakList;
			if (peakList != null && peakList.Count > 0)
			{
				IChromPeak mrmCpdInfoPeak = peakList[mrmCpdInfo.SignificantPeakIndex] as IChromPeak;
				IResultAttributes specialResults = mrmCpdInfoPeak as IResultAttributes;
				cpd.Area = mrmCpdInfoPeak.Area;
				cpd.Height = mrmCpdInfoPeak.Height;

				if (specialResults.HasValue (ResultAttribute.Width))
				{
					cpd.Width = mrmCpdInfoPeak.Width;
				}

				// Peak bounds and apex go through DelayCalculator.Adjust from the device delay to
				// zero before being stored. When the delay is nonzero the compound as a whole is
				// then adjusted to it through IDelayTimeContainer.
				cpd.EndTime = DelayCalculator.Adjust (currentDelayTime, 0, cpdChromXUnit, mrmCpdInfoPeak.EndX);
				cpd.RetentionTime = DelayCalculator.Adjust (currentDelayTime, 0, cpdChromXUnit, mrmCpdInfoPeak.CenterX);
				cpd.StartTime = DelayCalculator.Adjust (currentDelayTime, 0, cpdChromXUnit, mrmCpdInfoPeak.StartX);
			}

			if (currentDelayTime != 0.0)
			{
				((IDelayTimeContainer) cpd).AdjustToDelay (currentDelayTime);
			}

			ICpdResult result = new CpdResult();

			result.Compound = cpd;
			// CoreLists should always be used in lieu of List<>
			// so we create them here
			ICoreList<IFXData> fxDataCoreList = null;

			if (m_fxDataCoreListCreator != null)
			{
				fxDataCoreList = m_fxDataCoreListCreator.CreateFXCoreList();
			}
			else
			{
				fxDataCoreList = new CoreList<IFXData>();
			}

			result.FxDataList = fxDataCoreList;

			// The chromatogram object itself is added, and FindCompounds later sets the
			// MRMCpdInfo's reference to it to null.
			if (toExtractChrom)
			{
				result.FxDataList.Add (mrmCpdInfo.Chromatogram);
			}

			return result;
		}

		/// <summary>
		/// Builds a new AlgorithmInfo with an empty parameter list on every access. It supplies
		/// both the compound's AlgorithmName and the processing history entries.
		/// </summary>
		private static IAlgorithmInfo PartialAlgorithmInfo
		{
			get
			{
				IAlgorithmInfo ai = new AlgorithmInfo ("Find Compound", BaseUtilities.GetResourceString ("ByMRM", true),
				                                       "1.0.0.0", "Agilent Technologies, Inc.",
				                                       new List<IParameterSet>());
				return ai;
			}
		}

		/// <summary>
		/// Buckets result indices by CompoundName. Unnamed compounds share a sentinel key and are
		/// copied through unchanged, while each named bucket becomes one combined result. A
		/// compound whose name equals the sentinel is treated as unnamed. New numbers are handed
		/// out in the order the keys are enumerated.
		/// </summary>
		private ICoreList<ICpdResult> GroupCompounds (ICoreList<ICpdResult> cpdResults, int compoundNumber,
		                                              IDataAccess dataAccess, FindCompoundsByMRMParameters p)
		{
			ICoreList<ICpdResult> rv = new CoreList<ICpdResult>();
			Dictionary<string, IList<int>> compoundIndex = new Dictionary<string, IList<int>>();
			string NullKey = "##dummy##";
			for (int i = 0; i < cpdResults.Count; i++)
			{
				string compoundName = (cpdResults[i]).Compound.CompoundName;
				if (!String.IsNullOrEmpty (compoundName))
				{
					if (!compoundIndex.ContainsKey (compoundName))
					{
						compoundIndex.Add (compoundName, new List<int>());
					}
					compoundIndex[compoundName].Add (i);
				}
				else
				{
					if (!compoundIndex.ContainsKey (NullKey))
					{
						compoundIndex.Add (NullKey, new List<int>());
					}
					compoundIndex[NullKey].Add (i);
				}
			}

			foreach (string cpdName in compoundIndex.Keys)
			{
				IList<int> groupedCpdList = compoundIndex[cpdName];
				if (cpdName == NullKey) // copy the null compounds
				{
					foreach (int cpdIndex in groupedCpdList)
					{
						ICpdResult newCpdResult = cpdResults[cpdIndex];
						newCpdResult.Compound.CompoundNumber = compoundNumber++;
						rv.Add (newCpdResult);
					}
				}
				else
				{
					// construct a combined CpdResult from all the grouped CpdResult
					ICpdResult combinedResult = CombinedResults (cpdResults, groupedCpdList, dataAccess, p);
					combinedResult.Compound.CompoundNumber = compoundNumber++;
					rv.Add (combinedResult);
				}
			}
			return rv;
		}

		/// <summary>
		/// Merges the named group's transitions into one result. A group of one is returned as it
		/// is, still with single details. Otherwise every transition joins a new
		/// CpdDetailsCombinedMRM, its chromatogram is added when chromatogram extraction is on, and
		/// a representative compound is chosen. That compound is cloned to carry the combined
		/// details and the per-transition spectra.
		/// </summary>
		private ICpdResult CombinedResults (ICoreList<ICpdResult> cpdResults, IList<int> groupedCpdList,
		                                    IDataAccess dataAccess,
		                                    FindCompoundsByMRMParameters p)
		{
			if (groupedCpdList.Count == 1) // the group only contained one item
			{
				return cpdResults[groupedCpdList[0]];
			}

			ICpdResult combinedResult = new CpdResult();
			ICoreList<IFXData> fxDataCoreList = null;

			if (m_fxDataCoreListCreator != null)
			{
				fxDataCoreList = m_fxDataCoreListCreator.CreateFXCoreList();
			}
			else
			{
				fxDataCoreList = new CoreList<IFXData>();
			}

			combinedResult.FxDataList = fxDataCoreList;

			int maxCpdIndex = groupedCpdList[0]; // we need to ensure at least one Chromatogram / MS/MS spectra is present

			CpdDetailsCombinedMRM cpdDetails = new CpdDetailsCombinedMRM();

			foreach (int cpdIndex in groupedCpdList)
			{
				ICpdResult cpdResult = cpdResults[cpdIndex];
				CpdDetailsSingleMRM cpdDetailsMRM =
					cpdResult.Compound.GetCpdDetails (CpdDetailsMRM.MRMAlgorithmType) as CpdDetailsSingleMRM;
				MRMCpdInfo cpdInfo = cpdDetailsMRM.GetMrmCpdInfo();

				cpdDetails.Add (cpdInfo);

				if (p.MRMSettings.ExtractMRMChromatogram && cpdInfo.Chromatogram != null)
				{
					combinedResult.FxDataList.Add (cpdInfo.Chromatogram);
				}

				// Only raw-data transitions can become the representative, but the starting
				// candidate is the first group member whatever its origin. With areas 500, 800 and
				// 300 the second member wins; a member that has an area replaces a candidate that
				// lacks one.
				if (cpdInfo.TransitionFound != TransitionFound.AcqMethodOnly)
				{
					// statistic used to determine which cpdResult to use for compounds, for the spectra we only use the first
					if (p.MRMSettings.UsePeakAreaForAbundantPeak)
					{
						// either no area in both, or both have area
						bool maxHasArea =
							((IResultAttributes) cpdResults[maxCpdIndex].Compound).HasValue (ResultAttribute.Area);
						bool cpdHasArea = ((IResultAttributes) cpdResult.Compound).HasValue (ResultAttribute.Area);
						if (maxHasArea && cpdHasArea)
						{
							if (cpdResults[maxCpdIndex].Compound.Area < cpdResult.Compound.Area)
							{
								maxCpdIndex = cpdIndex;
							}
						}
						else if (cpdHasArea)
						{
							// the cpd has an area so we use it
							maxCpdIndex = cpdIndex;
						}
					}
					else
					{
						// either no height in both, or both have height
						bool maxHasArea =
							((IResultAttributes) cpdResults[maxCpdIndex].Compound).HasValue (ResultAttribute.Height);
						bool cpdHasArea = ((IResultAttributes) cpdResult.Compound).HasValue (ResultAttribute.Height);
						if (maxHasArea && cpdHasArea)
						{
							if (cpdResults[maxCpdIndex].Compound.Height < cpdResult.Compound.Height)
							{
								maxCpdIndex = cpdIndex;
							}
						}
						else if (cpdHasArea)
						{
							// the cpd has an height so we use it
							maxCpdIndex = cpdIndex;
						}
					}
				}
			}

			// The representative is cloned so the ungrouped compound it came from keeps its own
			// single details.
			ICompound newCpd = cpdResults[maxCpdIndex].Compound.Clone();
			newCpd.SetCpdDetails (CpdDetailsMRM.MRMAlgorithmType, cpdDetails);
			combinedResult.Compound = newCpd;

			if (p.MRMSettings.ExtractMRMSpectrum)
			{
				ISpectrum[] spec = ExtractMsMsSpectra (newCpd, cpdDetails, dataAccess);
				foreach (ISpectrum spec2 in spec)
				{
					combinedResult.FxDataList.Add (spec2);
				}
			}

			return combinedResult;
		}

		/// <summary>
		/// Returns a collection holding one zero-width m/z range at val.
		/// </summary>
		private RangeCollection CreateRangeCollectionForMz (double val)
		{
			return CreateCenterWidthRangeCollectionForMz (val, 0);
		}

		/// <summary>
		/// Wraps one CenterWidthRange at val with the given width in a collection. The range and
		/// the collection both use m/z units and the precision that PrecisionLibrary reports for
		/// product ion values.
		/// </summary>
		private RangeCollection CreateCenterWidthRangeCollectionForMz (double val, double width)
		{
			// this is neither show the chromatogram does it,
			// nor a proper usage of range collections in axis units/mode/precision, 
			// in Mz values.

			DataValueType valueType = DataValueType.ProductIonValue;
			DataUnit xDataUnitType = DataUnit.MassToChargeRatio;
			IPrecisionInfo precisionInfoX = PrecisionLibrary.GetPrecision(valueType,  xDataUnitType);
				
			RangeCollection collection = new RangeCollection();
			collection.InitializeUnitsAndPrecision (xDataUnitType, valueType,
			                                        precisionInfoX.PrecisionType,
			                                        precisionInfoX.Digits);

			IRange r = new CenterWidthRange (val, width);
			r.DataUnit = xDataUnitType;
			r.DataValueType = valueType;
			r.PrecisionDigits = precisionInfoX.Digits;
			r.PrecisionType = precisionInfoX.PrecisionType;
			collection.Add (r);
			return collection;
		}

		/// <summary>
		/// Same range as CreateCenterWidthRangeCollectionForMz but returned on its own, for
		/// parameters that take a single range.
		/// </summary>
		private ICenterWidthRange CreateCenterWidthRangeForMz (double val, double width)
		{
			// this is neither show the chromatogram does it,
			// nor a proper usage of range collections in axis units/mode/precision, 
			// in Mz values.

			DataValueType valueType = DataValueType.ProductIonValue;
			DataUnit xDataUnitType = DataUnit.MassToChargeRatio;

			IPrecisionInfo precisionInfoX = PrecisionLibrary.GetPrecision(valueType,  xDataUnitType);
				
			ICenterWidthRange r = new CenterWidthRange (val, width);
			r.DataUnit = xDataUnitType;
			r.DataValueType = valueType;
			r.PrecisionDigits = precisionInfoX.Digits;
			r.PrecisionType = precisionInfoX.PrecisionType;
			return r;
		}

		/// <summary>
		/// Returns null for transitions known only from the acquisition method. Otherwise it
		/// extracts the spectrum and records processing history only when the spectrum has points,
		/// though an empty spectrum is still returned.
		/// </summary>
		private ISpectrum ExtractMsMsSpectra (ICompound cpd, CpdDetailsSingleMRM cpdDetailsMRM, IDataAccess dataAccess)
		{
			MRMCpdInfo info = cpdDetailsMRM.GetMrmCpdInfo();
			if (info.TransitionFound == TransitionFound.AcqMethodOnly)
			{
				// don't look for spectra
				return null;
			}
			else
			{
				ISpectrum s = ExtractMsMsSpectrum (cpd, info, dataAccess);
				if (s != null && s.XYStore.Limits.Count > 0)
				{
					IMassSpecDescription msd = s.Description.Clone() as IMassSpecDescription;
					msd.CpdMiningAlgorithm = CpdMiningAlgorithm.FindCompoundsByMRM;
					FindCpdsUtilities.UpdateProcessingHistoryInfoOnly (s, msd, PartialAlgorithmInfo);
				}
				return s;
			}
		}

		/// <summary>
		/// Reads an averaged MRM MS/MS spectrum of the transition's scan method. It filters on a
		/// 0.1-wide window at the precursor and a 0.002-wide mass range at the product. Collision
		/// energy and fragmentor voltage are pinned only when they did not come from the
		/// acquisition method. Returns the first spectrum read, or null when none is read or no
		/// time range is available.
		/// </summary>
		private ISpectrum ExtractMsMsSpectrum (ICompound cpd, MRMCpdInfo info, IDataAccess dataAccess)
		{
			// we have time range
			// we have method
			// we have parent
			// we have product
			// we have primary.

			IPSetExtractSpectrum extractMS = new PSetExtractSpectrum();

			extractMS.MSScanTypeFilter = MSScanType.MRM;
			extractMS.MSLevelFilter = MSLevel.MSMS;
			extractMS.ExtractByCycle = false;
			extractMS.ScanMethodNumber = info.MethodNumber;
			extractMS.AverageSpectrum = true;
			extractMS.MzOfInterestFilter = CreateCenterWidthRangeCollectionForMz (info.Precursor, 0.1);
			extractMS.MassRange = CreateCenterWidthRangeForMz (info.Product, 0.002);

			if (!info.IsCollisionEnergyFromAcqMethod)
			{
				extractMS.CollisionEnergy = new MinMaxRange (info.CollisionEnergy, info.CollisionEnergy);
			}
			if (!info.IsFragmentorVoltageFromAcqMethod)
			{
				extractMS.FragmentorVoltage = new MinMaxRange (info.FragmentorVoltage, info.FragmentorVoltage);
			}

			IMassSpectrum s = null;
			// A non-primary transition takes its time window from the compound's StartTime and
			// EndTime, and only when the compound has both a start RT and a center.
			if (!info.IsPrimaryMrm)
			{
				// look for primary eluting in scan time
				if (((IResultAttributes) cpd).HasValue (ResultAttribute.StartRT) &&
				    ((IResultAttributes) cpd).HasValue (ResultAttribute.Center))
				{
					RangeCollection timeRangeCollection = new RangeCollection();
					IUnitsAndPrecision xaup = ((IResultAttributes) cpd).UnitsAndPrecision (DataValueType.RetentionTime);
					timeRangeCollection.InitializeUnitsAndPrecision (xaup.DataUnit, xaup.DataValueType, xaup.PrecisionType,
					                                                 xaup.PrecisionDigits);
					IRange timeRange = new MinMaxRange (cpd.StartTime, cpd.EndTime);
					timeRange.DataUnit = xaup.DataUnit;
					timeRange.DataValueType = xaup.DataValueType;

					timeRangeCollection.Add (timeRange);
					extractMS.ScanRange = timeRangeCollection;
					ISpectrum[] spectra = dataAccess.ReadSpectrum (extractMS);

					if (spectra != null && spectra.Length >= 1)
					{
						s = spectra[0] as IMassSpectrum;
					}
				}
			}
			else
			{
				// A primary transition uses its significant peak's bounds in the chromatogram's x
				// units. That index must lie inside the peak list, and the peak-aware ReadSpectrum
				// overload also receives the chromatogram and the index.
				if (info.Chromatogram.PeakList != null && info.Chromatogram.PeakList.Count > 0 &&
				    info.SignificantPeakIndex < info.Chromatogram.PeakList.Count)
				{
					RangeCollection timeRangeCollection = new RangeCollection();
					IUnitsAndPrecision xaup = info.Chromatogram.XUnitsAndPrecision;
					timeRangeCollection.InitializeUnitsAndPrecision (xaup.DataUnit, xaup.DataValueType, xaup.PrecisionType,
					                                                 xaup.PrecisionDigits);
					IChromPeak peak = info.Chromatogram.PeakList[info.SignificantPeakIndex] as IChromPeak;
					IRange timeRange = new MinMaxRange (peak.StartX, peak.EndX);
					timeRange.DataUnit = xaup.DataUnit;
					timeRange.DataValueType = xaup.DataValueType;
					timeRangeCollection.Add (timeRange);
					extractMS.ScanRange = timeRangeCollection;

					// look for locally over many scan segments, for slow multiple fragmentors?
					ISpectrum[] spectra = dataAccess.ReadSpectrum (info.PsetApse,
					                                               extractMS, info.Chromatogram, null,
					                                               info.SignificantPeakIndex);

					if (spectra != null && spectra.Length >= 1)
					{
						s = spectra[0] as IMassSpectrum;
					}
				}
			}

			return s;
		}

		/// <summary>
		/// For each primary, takes the last x not above time, stopping at the first later point,
		/// and returns the smallest of these. For example, points 1.0, 1.5 and 2.0 with time 1.7
		/// give 1.5, and with another primary giving 1.6 the result is 1.5. A primary whose first
		/// point is already later yields NaN, which is ignored once a number is held. The result is
		/// NaN when no primary has a qualifying point.
		/// </summary>
		private double GetMinPrimaryTimeBeforeGivenTime (List<MRMCpdInfo> primaries, double time)
		{
			double minx = Double.NaN;

			foreach (MRMCpdInfo primary in primaries)
			{
				double myMax = Double.NaN;
				int countP = primary.Chromatogram.XYStore.Limits.Count;
				IMSChromatogram cgram = primary.Chromatogram;
				for (int i = 0; i < countP; i++)
				{
					if (cgram.XYStore.GetX (i) > time)
					{
						break;
					}
					myMax = cgram.XYStore.GetX (i);
				}
				if (Double.IsNaN (minx) || (!Double.IsNaN (myMax) && myMax < minx))
				{
					minx = myMax;
				}
			}

			return minx;
		}

		/// <summary>
		/// Reads an averaged MRM spectrum for the reference precursor over start to end, in the
		/// reference chromatogram's x units, with no product filter. The first returned spectrum is
		/// taken, so at least one must come back.
		/// </summary>
		private ISpectrum ExtractCombinedSpectrum (double start, double end, MRMCpdInfo refInfo, IDataAccess dataAccess)
		{
			IPSetExtractSpectrum extractMS = new PSetExtractSpectrum();
			extractMS.MSScanTypeFilter = MSScanType.MRM;
			extractMS.MSLevelFilter = MSLevel.MSMS;
			extractMS.ExtractByCycle = false;
			extractMS.AverageSpectrum = true;
			extractMS.MzOfInterestFilter = CreateCenterWidthRangeCollectionForMz (refInfo.Precursor, 0.1);

			RangeCollection timeRangeCollection = new RangeCollection();
			IUnitsAndPrecision xaup = refInfo.Chromatogram.XUnitsAndPrecision;
			timeRangeCollection.InitializeUnitsAndPrecision (xaup.DataUnit, xaup.DataValueType, xaup.PrecisionType,
			                                                 xaup.PrecisionDigits);
			IRange timeRange = new MinMaxRange (start, end);
			timeRange.DataUnit = xaup.DataUnit;
			timeRange.DataValueType = xaup.DataValueType;

			timeRangeCollection.Add (timeRange);
			extractMS.ScanRange = timeRangeCollection;
			ISpectrum[] spectra = dataAccess.ReadSpectrum (extractMS);

			return spectra [0];
		}

		/// <summary>
		/// Asks for the spectra at a single instant, as a zero-width time range in the first
		/// chromatogram's units. FilterPropagator builds a request matching the chromatograms'
		/// filters and the preferred storage type, and chroms must not be empty.
		/// </summary>
		private ISpectrum [] ExtractCycleSpectraAtTime (IChromatogram [] chroms, double time, IDataAccess dataAccess)
		{
			RangeCollection timeRangeCollection = new RangeCollection();
			IUnitsAndPrecision xaup = chroms[0].XUnitsAndPrecision;
			timeRangeCollection.InitializeUnitsAndPrecision (xaup.DataUnit, xaup.DataValueType, xaup.PrecisionType,
			                                                 xaup.PrecisionDigits);
			IRange timeRange = new MinMaxRange (time, time);
			timeRange.DataUnit = xaup.DataUnit;
			timeRange.DataValueType = xaup.DataValueType;
			timeRangeCollection.Add (timeRange);

			IFilterPropagator filterDef = new FilterPropagator();
			IPSetExtractSpectrum extractMS = filterDef.CreateSpectrumRequest (
			                                                                  dataAccess.DesiredMSStorageTypeToUse, chroms,
			                                                                  timeRangeCollection);
			ISpectrum [] spectra = dataAccess.ReadSpectrum (extractMS);
			return spectra;
		}

		/// <summary>
		/// Widens a time window to whole acquisition cycles. At minSecondaryStart it takes the
		/// earliest acquisition start of MRM spectra whose first m/z of interest exactly equals
		/// precursor, and at maxSecondaryEnd the latest end of such spectra. Either input being NaN
		/// gives NaN for both outputs, and an output also stays NaN when no spectrum matches.
		/// </summary>
		private void FillCombinedSpectraStartEnd (double minSecondaryStart, double maxSecondaryEnd, double precursor,
		                                          IDataAccess dataAccess, out double startTime, out double endTime)
		{
			if (Double.IsNaN (minSecondaryStart) || Double.IsNaN (maxSecondaryEnd))
			{
				startTime = Double.NaN;
				endTime = Double.NaN;
				return;
			}

			IPSetExtractChrom extractTic = new PSetExtractChrom();
			extractTic.ChromatogramType = ChromType.TotalIonCurrent;
			extractTic.SingleChromatogram = true;
			IChromatogram [] chroms = dataAccess.ReadChromatogram (extractTic);

			ISpectrum[] spectra = ExtractCycleSpectraAtTime (chroms,
			                                                 minSecondaryStart, dataAccess);
			startTime = endTime = Double.NaN;

			foreach (ISpectrum spectrum in spectra)
			{
				if ((spectrum.Description as MassSpecDescription).MSDetails.MSScanType == MSScanType.MRM
				    &&
				    (spectrum.Description as MassSpecDescription).MSDetails.MZOfInterest[0].Start == precursor)
				{
					double spectrumStart = spectrum.Description.OverallAcqTimeRange.Start;
					if (Double.IsNaN (startTime) || spectrumStart < startTime)
					{
						startTime = spectrumStart;
					}
				}
			}

			spectra = ExtractCycleSpectraAtTime (chroms,
			                                     maxSecondaryEnd, dataAccess);
			foreach (ISpectrum spectrum in spectra)
			{
				if ((spectrum.Description as MassSpecDescription).MSDetails.MSScanType == MSScanType.MRM
				    &&
				    (spectrum.Description as MassSpecDescription).MSDetails.MZOfInterest[0].Start == precursor)
				{
					double spectrumEnd2 = spectrum.Description.OverallAcqTimeRange.End;
					if (Double.IsNaN (endTime) || spectrumEnd2 > endTime)
					{
						endTime = spectrumEnd2;
					}
				}
			}
		}

		/// <summary>
		/// Wraps the stage, message and whole percent in ProgressEventArgs and raises ProgressEvent
		/// through EventHelper, with this as the sender.
		/// </summary>
		private void NotifyAlgorithmProgress (ProgressStage stage, String message, int intPctComplete)
		{
			ProgressEventArgs a = new ProgressEventArgs (stage, message, intPctComplete);
			EventHelper.FireEventSynchronously (ProgressEvent, new object[]
			                                        	{
			                                        		this,
			                                        		a
			                                        	});
		}

		/// <summary>
		/// The product ion spectra of the transitions of a combined compound, one per transition
		/// (transitions found only in the acquisition method give none).
		/// </summary>
		private ISpectrum[] ExtractMsMsSpectra (ICompound cpd, CpdDetailsCombinedMRM cpdDetails, IDataAccess dataAccess)
		{
			// Each transition is wrapped in a temporary single details object to reuse the
			// single-transition path. All transitions share the one compound, so non-primary ones
			// read spectra over its start and end times.
			List<ISpectrum> spectra = new List<ISpectrum>();
			foreach (KeyValuePair<double, List<MRMCpdInfo>> kvp in cpdDetails.GetMrms())
			{
				foreach (MRMCpdInfo info in kvp.Value)
				{
					ISpectrum s = ExtractMsMsSpectra (cpd, new CpdDetailsSingleMRM (info), dataAccess);
					if (s != null)
					{
						spectra.Add (s);
					}
				}
			}
			return spectra.ToArray();
		}

		/// <summary>
		/// Identifies each compound by its transition, the way the acquisition method names it:
		/// the compound gets an acquisition method identification result with one (best) hit for
		/// its precursor and product, named by the compound's name when it has one, else by the
		/// transition ("286.1 -> 201.1"); the compound takes the hit's name. (The device layer's
		/// data folder holds no acquisition method, so no other names are at hand.)
		/// </summary>
		private void IdentifyCompound (ICoreList<ICpdResult> compoundResults, IDataAccess dataAccess, string analysisFileName,
		                               int nextCpdNumberToUse, FindCompoundsByMRMParameters p, IPSetPeakSpectrumExtraction apse)
		{
			// Combined details are skipped. The name falls back to the transition formatted with
			// the invariant culture and one decimal, so a precursor of 609.28 reads as 609.3 on
			// any locale. The hit is scored 100, marked best, and its name becomes the compound's
			// name, replacing any name the compound had.
			for (int i = 0; i < compoundResults.Count; i++)
			{
				if (m_cancelIndicator.Cancel)
				{
					return;
				}
				m_pctComplete = m_pc_ExtractCgrams + m_pc_IntegrateCgrams + m_pc_AssembleCompounds + m_pc_ExtractMsMsSpectra +
				                (double) i / (double) compoundResults.Count * m_pc_IdentifyCompounds;
				ICompound cpd = compoundResults [i].Compound;
				CpdDetailsSingleMRM details = cpd.GetCpdDetails (CpdDetailsMRM.MRMAlgorithmType) as CpdDetailsSingleMRM;
				if (details == null)
				{
					continue;
				}
				MRMCpdInfo info = details.GetMrmCpdInfo();
				string name = cpd.CompoundName;
				if (string.IsNullOrEmpty (name))
				{
					name = info.Precursor.ToString ("0.0", System.Globalization.CultureInfo.InvariantCulture) + " -> " +
					       info.Product.ToString ("0.0", System.Globalization.CultureInfo.InvariantCulture);
				}
				MrmTransitionInfo transition = new MrmTransitionInfo (name, info.Precursor, info.Product, info.CollisionEnergy);
				AcqMethodIdentificationHit hit = new AcqMethodIdentificationHit (transition, info.TransitionFound);
				IAcqMethodIdentificationHit ihit = hit;
				ihit.FragmentorVoltage = info.FragmentorVoltage;
				ihit.IonPolarity = cpd.IonPolarity;
				ihit.MSScanType = MSScanType.MRM;
				ihit.MatchScore = 100.0;
				AcqMethodIdentificationResults results = new AcqMethodIdentificationResults();
				results.Add (ihit);
				((IAcqMethodIdentificationResults) results).SetAsBest (ihit.ID);
				cpd.ResultList.Add (results);
				cpd.CompoundName = ihit.CompoundName;
			}
		}

		/// <summary>The peak of a chromatogram too short for the integrators (FindCpdsUtilities.WholeChromatogramPeak).</summary>
		private IPeakList ShortChromPeakFind (IMSChromatogram chromatogram, IFindPeaksParameters parameters)
		{
			return FindCpdsUtilities.WholeChromatogramPeak (chromatogram);
		}

		/// <summary>
		/// True only when MS data is present, the scan types include at least one of MRM, product
		/// ion, precursor ion, neutral loss or neutral gain, and at least one MRM transition is
		/// listed. FindCompounds itself checks only the transition count.
		/// </summary>
		public static bool IsAlgorithmApplicableForData (IDataAccess dataFile)
		{
			bool isApplicable = false;
			IBDAFileInformation fileInfo = dataFile.FileInformation;
			if (fileInfo.IsMSDataPresent())
			{
				IBDAMSScanFileInformation msFileInfo = fileInfo.MSScanFileInformation;
				if ((msFileInfo.ScanTypes & (MSScanType.MRM | MSScanType.ProductIon | MSScanType.PrecursorIon |
				                             MSScanType.NeutralLoss | MSScanType.NeutralGain))
				    != 0 && msFileInfo.MRMTransitions.Length > 0)
				{
					isApplicable = true;
				}
			}
			return isApplicable;
		}
	}
}
