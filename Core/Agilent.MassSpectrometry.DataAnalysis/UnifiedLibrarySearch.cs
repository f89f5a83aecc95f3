/*
 * Searches one spectrum against a list of spectral libraries and merges the hits into one result.
 * DoSearch checks the library list and stores the spectrum, compound and settings in fields. It
 * then passes itself to Search.Process as the client, which calls back LibraryCount, Search for
 * each library index, and Compare to rank hits. Search uses a dot-product engine for unit-mass or
 * wide-range libraries and an MS/MS engine for accurate-mass libraries, and wraps each result in a
 * HitHolder. DoSearch then turns those holders into library hits, reading compound data and
 * structures from the engines and readers that PreSearch cached. The callbacks read the query
 * fields, so DoSearch must fill them before Process runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using Agilent.MassSpectrometry.DataAnalysis.CDBDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.CoreFindCompoundsLib;
using Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch;
using Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using LibrarySearchLCCriteria = Agilent.MassSpectrometry.DataAnalysis.SearchCriteria;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Client of the multi-library search. It holds the state of one query between DoSearch and the
	/// callbacks that Search.Process makes into it.
	/// </summary>
	internal class UnifiedLibrarySearch
        : Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch.IMultiLibrarySearchClient<HitHolder>
	{
        /// <summary>
        /// Molecular weight value that, for libraries with a .l or .L extension, is not copied onto
        /// a hit.
        /// </summary>
        public const int MW_UNKNOWN = 9999;
        /// <summary>
        /// Cache of MS/MS search engines keyed by library path. It is static, so every instance
        /// shares it, and the shown code only adds entries to it, so an engine is built once per
        /// path.
        /// </summary>
        static Dictionary<string, Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchEngine> s_libPathToSearchEng = new Dictionary<string, Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchEngine>();
        /// <summary>
        /// Static cache of structure readers keyed by library path. PreSearch fills it, and
        /// DoSearch reads it for libraries with a .l or .L extension.
        /// </summary>
        static Dictionary<string, StructureReader> S_STRUCTURE_READER_MAP = new Dictionary<string, StructureReader>();
		/// <summary>
		/// MS stage of the query spectrum. It stays -1 until DoSearch sets it, and DoSearch
		/// compares it with 1 to drop MS2 library spectra when the query spectrum is MS1.
		/// </summary>
		private int m_MSLevel = -1;

        public UnifiedLibrarySearch()
        {
        }
		
        /// <summary>
        /// Entry point. Returns null when no library yields a hit; otherwise returns a result
        /// holding one entry per kept hit, in the order Search.Process returns them.
        /// </summary>
        internal ISpectralLibrarySearchResult DoSearch(ICompound compound, IMassSpectrum mspec, ILibrarySearchSettings libSearchSettings)
        {
            ISpectralLibrarySearchResult rval = null;

			// Read before searching because the candidate-hit loop below skips MS2 library spectra
			// when this level is 1.
			m_MSLevel = mspec.Description.MSDetails.MSStage;

			// This overwrites the caller's settings object, so every accurate-mass hit built in
			// GenerateHit takes the precursor/forward/reverse scoring branch.
			libSearchSettings.AccurateMassSearchSettings.SearchMethod = SearchMethod.PrecursorIonAndForwardAndReverseSearch;

			m_compound = compound;
			m_librarySearchSettings = libSearchSettings;

			m_centroidSpec = mspec;

            m_appDelayTime = mspec.DelayTime;
            DataUnit expectedUnit = mspec.Description.AcqTimeRanges.DataUnit;
            m_converter = mspec.AcquisitionMetaData;
            // The converter's delay is changed for the duration of the search. The returned value
            // is handed back to UnitConverterDelayRestore in the finally block, so the converter
            // is restored even when a search throws.
            double converterDelayTime = FXDataBase.UnitConverterDelayChange(ref m_converter, m_appDelayTime);

			try
			{
				IPSetLibrarySearch unitSearchSettings = libSearchSettings.UnitMassSearchSettings;

				// One LibraryHolder is built per selected library. The loop index doubles as the
				// library index that Search receives and that HitHolder.LibraryIndex carries back.
				int libCount = libSearchSettings.MultiLibrarySelection.Count;
				m_LibraryHolders = new List<LibraryHolder>(libCount);

				//
				//  Abbreviated file path names
				//
				//  First determine what the file names are, check for duplication and check for a network
				//      CDB (not supported).

				IPSetMultipleLibrarySelection selectedLibraries = libSearchSettings.MultiLibrarySelection;
				IPSetMultipleLibrarySearchParameters multiLibSearchParams = unitSearchSettings.PSetMultipleLibrarySearchParameters;
				string[] allFileNames = new string[libCount];

				// Rejects the whole search before any library is opened: a network CDB path or a
				// path that appears twice throws an MSDAApplicationException.
				for (int i = 0; i < libCount; ++i)
				{
					var fileName = selectedLibraries.GetPSetLibrarySelection(i).SpectralLibraryPath;

					if (SpectralLibrarySearch.IsCDBNetworkFile(fileName))
					{
						IUserMessage networkCdbMessage = new UserMessage(ProgramModule.Utilities,
							SpectralLibrarySearchMessages.NetworkCDBFile);
						throw new MSDAApplicationException(networkCdbMessage);
					}
					// The array is filled in order, so Contains only ever matches a path that an
					// earlier index already stored. Slots not yet filled are still null.
					if (allFileNames.Contains(fileName))
					{
						IUserMessage duplicateMessage = new UserMessage(ProgramModule.Utilities,
							SpectralLibrarySearchMessages.DuplicateFile);
						throw new MSDAApplicationException(duplicateMessage);
					}
					allFileNames[i] = fileName;
				}
				// The array is passed here before its entries are stored below as the paths shown
				// on hits, so hits show these entries instead of the full library path.
				CoreUtilities.GetAbbreviatedFilesNames(allFileNames);


				for (int i = 0; i < libCount; ++i)
				{
					// The full path is kept in the holder because m_SearchEngine and
					// S_STRUCTURE_READER_MAP are keyed by it, not by the abbreviated name.
					this.m_LibraryHolders.Add(new LibraryHolder(selectedLibraries.GetPSetLibrarySelection(i).SpectralLibraryPath, multiLibSearchParams.GetPSetLibrarySearchParameters(i)));
					m_AbbrPaths.Add(allFileNames[i]);
				}
				m_LibCount = libCount;

				// The spectrum's m/z and abundance arrays are taken once here and reused by every
				// dot-product library search.
				ExtractXY(m_centroidSpec, out this.m_MZ, out this.m_Abundance);

				m_MaxHitCount = (int)unitSearchSettings.MaxHitCount;

				// Linear mode is the default; only the CompositeFile library search type switches
				// the merge to composite mode.
				Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch.SearchMode searchMode = Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch.SearchMode.Linear;
				if (unitSearchSettings.MultipleLibSearchType == MultipleLibrarySearchType.CompositeFile)
					searchMode = Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch.SearchMode.Composite;

                // Process calls back into this object through the IMultiLibrarySearchClient
                // members below, capped at the configured maximum hit count.
                IList<HitHolder> hits = Search.Process<HitHolder>(this, this.m_MaxHitCount, searchMode);


                  if (hits.Count > 0)
                {
                    rval = new SpectralLibrarySearchResult();

                    foreach (HitHolder hh in hits)
                    {
                        // Accurate-mass hits are already complete library hits built in
                        // GenerateHit. Only dot-product candidates need their compound data looked
                        // up here.
                        if (hh.AccurateMassHit != null)
                        {
                            rval.Add(hh.AccurateMassHit);
                        }
                        else if (hh.CandidateHit != null)
                        {
							bool isAgilentLibrary = IsAgilentLibrary(m_LibraryHolders[hh.LibraryIndex].SpectralLibraryPath);
                            // The engine was registered under this full path by PreSearch during
                            // the callback for the same library index.
                            INistLibrarySearch compoundLevelEngine = m_SearchEngine[this.m_LibraryHolders[hh.LibraryIndex].SpectralLibraryPath].Library;
                            LibraryCompoundInfo compoundInfo = null;
							try {
								// A failed lookup only shows a message box; processing then
								// continues with the next lines using compoundInfo.
								compoundInfo = compoundLevelEngine.GetCompoundInfo(hh.CandidateHit.SpectrumId);
							}
							catch (System.Exception exc) {
								MessageBox.Show(@"Exception - " + exc.Message);
							}

							double[] xx = null;
							double[] yy = null;
							compoundLevelEngine.GetSpectrum(hh.CandidateHit.SpectrumId, ref xx, ref yy);

							ISpectralLibrarySearchHit libHit = new SpectralLibrarySearchHit();
							libHit.Best = false;
							libHit.CompoundName = compoundInfo.CompoundName;
							libHit.Formula = compoundInfo.Formula;
							// For .l or .L libraries the value 9999 is treated as unknown and
							// leaves MolecularWeight unset. Any other library copies the weight as
							// it is.
							if (!isAgilentLibrary || compoundInfo.MolecularWeight != MW_UNKNOWN) {
								libHit.MolecularWeight = compoundInfo.MolecularWeight;
							}
							// A retention time of zero is treated as absent and left unset on the
							// hit.
							if (compoundInfo.RetentionTime != 0) {
								libHit.RetentionTime = compoundInfo.RetentionTime;
							}
							libHit.CasId = compoundInfo.ReferenceNumber;
							libHit.MatchFactor = hh.CandidateHit.MatchFactor;
							libHit.LibraryPath = m_AbbrPaths[hh.LibraryIndex];

							// Structures come from the cached structure reader for .l or .L
							// libraries, looked up by CAS number. Other libraries supply the mol
							// file through the compound row with the same CAS number, and empty
							// mol files are ignored.
							if (isAgilentLibrary) {
								StructureReader structureReader = null;
								if (S_STRUCTURE_READER_MAP.TryGetValue(m_LibraryHolders[hh.LibraryIndex].SpectralLibraryPath, out structureReader)) {
									libHit.Structure = structureReader.ReadStructureData(libHit.CasId);
								}
							}
							else {
								LibraryDataSet.CompoundRow compoundRow = (compoundLevelEngine as ILibrary).FindCompoundByCASNumber(libHit.CasId);
								if (compoundRow != null && !compoundRow.IsMolFileNull() && !string.IsNullOrEmpty(compoundRow.MolFile)) {
									libHit.Structure = compoundRow.MolFile;
								}
							}

							LibraryDataSet.SpectrumRow specRow = (compoundLevelEngine as ILibrary).GetSpectrumById(hh.CandidateHit.SpectrumId);
							// Polarity and scan type are stored as text and parsed into enums. A
							// value that does not parse is ignored and leaves the hit's property
							// unset.
							if (!specRow.IsIonPolarityNull()) {
								try {
									IonPolarity p = (IonPolarity)Enum.Parse(typeof(IonPolarity), specRow.IonPolarity);
									libHit.IonPolarity = p;
								}
								catch (System.Exception) { }
							}
							if (!specRow.IsScanTypeNull()) {
								try {
									MSScanType stype = (MSScanType)Enum.Parse(typeof(MSScanType), specRow.ScanType);
									libHit.MSScanType = stype;
									MSLevel msLev = BaseUtilities.MapScanTypeToMSLevel(stype);
									// An MS2 library spectrum matched against an MS1 query
									// spectrum is dropped entirely. The continue skips the rest of
									// this hit, including rval.Add.
									if (msLev == MSLevel.MS2) {
										if (this.m_MSLevel == 1) {
											continue;
										}
										// For MS2 library spectra the precursor m/z, when present,
										// becomes the hit's m/z of interest.
										if (!specRow.IsSelectedMZNull()) {
											libHit.MzOfInterest = specRow.SelectedMZ;
										}
									}
								}
								catch (System.Exception) { }
							}
							if (!specRow.IsCollisionEnergyNull()) {
								double ce = specRow.CollisionEnergy;
								libHit.CollisionEnergy = ce;
							}

							(libHit as SpectralLibrarySearchHit).SetXArray(xx);
							(libHit as SpectralLibrarySearchHit).SetYArray(ConvertToFloat(yy));

							rval.Add(libHit);
                        }
                    }

                    // This runs once after all hits are added, so the delay shift is
                    // applied to the whole result once.
                    if (this.m_appDelayTime != 0)
                    {
                        // Shifts the times in the result from zero delay to the application delay.
                        rval.AdjustDelayTime(0.0, this.m_appDelayTime);
                    }
                }
            }
			finally {
				// Undoes the delay change made before the try, whether the search succeeded or
				// threw.
				FXDataBase.UnitConverterDelayRestore(m_converter, converterDelayTime);
			}

			return rval;

        }

		

        /// <summary>
        /// Orders hits by match factor, preferring the accurate-mass hit's factor when both are
        /// present. It returns only -1, 0 or 1. For example, factors 85.2 and 91.0 give -1. It
        /// throws if a holder has neither hit.
        /// </summary>
        int IMultiLibrarySearchClient<HitHolder>.Compare(HitHolder o1, HitHolder o2)
        {
            double matchfactor1 = -1;
            double matchfactor2 = -1;
            if (o1.AccurateMassHit != null)
            {
                matchfactor1 = o1.AccurateMassHit.MatchFactor;
            }
            else if (o1.CandidateHit != null)
            {
                matchfactor1 = o1.CandidateHit.MatchFactor;
            }
            else
            {
                throw new ArgumentNullException("CandidateHit and AccurateMassHit are null for o1");
            }

			
			if (o2.AccurateMassHit != null)
            {
                matchfactor2 = o2.AccurateMassHit.MatchFactor;
            }
            else if (o2.CandidateHit != null)
            {
                matchfactor2 = o2.CandidateHit.MatchFactor;
            }
            else
            {
                throw new ArgumentNullException("CandidateHit and AccurateMassHit are null for o2");
            }

            double matchFactorDifferance = matchfactor1 - matchfactor2;
            if (matchFactorDifferance < 0)
            {
                return -1;
            }
            if (matchFactorDifferance > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Number of libraries set by DoSearch; Search.Process uses it to bound the library index
        /// it passes to Search.
        /// </summary>
        int IMultiLibrarySearchClient<HitHolder>.LibraryCount
        {
            get { return m_LibCount; }
        }

        /// <summary>
        /// Searches the single library at the given index and returns its hits as HitHolders tagged
        /// with that index. The library type inferred from the path selects the engine, and an
        /// unrecognized type throws NotSupportedException.
        /// </summary>
        IList<HitHolder> IMultiLibrarySearchClient<HitHolder>.Search(int libraryIndex)
        {
            IPSetLibrarySearchParameters librarySearchParameters = this.m_LibraryHolders[libraryIndex].PsetLibrarySearchParams;
            string spectralLibraryPath = this.m_LibraryHolders[libraryIndex].SpectralLibraryPath;

            List<HitHolder> candidateHits = new List<HitHolder>();
            LibrarySearchType searchType = SpectralLibrarySearch.WhichLibrarySearch(spectralLibraryPath);
            // Wide-range libraries and libraries of unknown type use the dot-product engine.
            // PreSearch builds that engine and also registers it for DoSearch's later compound
            // lookups.
            if (searchType == LibrarySearchType.WideRange || searchType == LibrarySearchType.Unknown)
            {
                List<CandidateHit> rval;
                DotProductSearch searchEngine;
                StructureReader structureReader;
                PreSearch(spectralLibraryPath, this.m_librarySearchSettings.UnitMassSearchSettings, librarySearchParameters,
                    this.m_librarySearchSettings.AccurateMassSearchSettings, out searchEngine, out structureReader);

                var massAccuracyMode = LibrarySearchMassAccuracy.Unit;
                // Only unknown-type libraries may switch to accurate mass. The device type comes
                // from the file information when present, otherwise from the compound's CEF
                // details, and only QTOF or TOFMS selects Accurate.
                if (searchType == LibrarySearchType.Unknown)
                {
                    if (this.m_librarySearchSettings.FileInformation != null && this.m_librarySearchSettings.FileInformation.MSScanFileInformation != null)
                    {
                        DeviceType deviceType = this.m_librarySearchSettings.FileInformation.MSScanFileInformation.DeviceType;
                        if (deviceType == DeviceType.QTOF ||
                            deviceType == DeviceType.TOFMS)
                        {
                            massAccuracyMode = LibrarySearchMassAccuracy.Accurate;
                        }
                    }
                    else if (m_compound != null)
                    {
                        ICpdDetails details = this.m_compound.GetCpdDetails(typeof(CefImportExport));
                        CefCpdDetails cefDetails = details as CefCpdDetails;
                        if (cefDetails != null)
                        {
                            DeviceType deviceType = cefDetails.DeviceType;
                            if (deviceType == DeviceType.QTOF ||
                                deviceType == DeviceType.TOFMS)
                            {
                                massAccuracyMode = LibrarySearchMassAccuracy.Accurate;
                            }
                        }
                    }
                }

                // A null filter means no usable precursor range could be built in unit mode. In
                // that case, as for NaProdlib libraries, the search below runs without a filter.
                SpectrumSearchFilter filter = MakeSpectrumSearchFilter(this.m_centroidSpec, this.m_librarySearchSettings.UnitMassSearchSettings,
                    this.m_librarySearchSettings.AccurateMassSearchSettings, massAccuracyMode);

                MSLibraryFormat uiLibFormat = LibraryManager.InferLibraryFormat(spectralLibraryPath);
                if (MSLibraryFormat.NaProdlib == uiLibFormat || filter == null)
                {
                    // When retention-time matching is enabled, the target retention time is passed
                    // to the engine so it can score library retention times against it.
                    if (searchEngine.LibrarySearchParams.RTMatchFactorType != RTMatchFactorType.None)
                    {
                        // Add RT information to the library search.
                        double targetRetentionTime = GetTargetRetentionTime(m_compound, this.m_centroidSpec, this.m_converter, this.m_appDelayTime);
                        rval = searchEngine.Search(this.m_MZ, this.m_Abundance, targetRetentionTime, massAccuracyMode);
                    }
                    else
                    {
                        rval = searchEngine.Search(this.m_MZ, this.m_Abundance, massAccuracyMode);
                    }
                }
                else
                {
                    // With a filter, the target retention time travels on the filter instead of as
                    // a separate argument.
                    if (searchEngine.LibrarySearchParams.RTMatchFactorType != RTMatchFactorType.None)
                    {
                        // Add RT information to the library search.
                        filter.RetentionTime = GetTargetRetentionTime(m_compound, this.m_centroidSpec, this.m_converter, this.m_appDelayTime);
                    }

                    rval = searchEngine.Search(m_MZ, m_Abundance, filter, massAccuracyMode);
                }

                candidateHits = new List<HitHolder>(rval.Count);
                foreach (CandidateHit ch in rval)
                {
                    // Dot-product results carry only a candidate hit; the accurate-mass slot stays
                    // null so DoSearch builds the full hit later.
                    candidateHits.Add(new HitHolder(libraryIndex, ch, null));
                }
            }
            else if (searchType == LibrarySearchType.Accurate)
            {
                Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchEngine mssiSearchEngine = null;
                // The MS/MS engine is built once per path and shared through the static cache. If
                // construction fails, the error is reported as a PCDL-not-installed message naming
                // the library.
                if (!s_libPathToSearchEng.TryGetValue(spectralLibraryPath, out mssiSearchEngine)) {
                    try {
                        mssiSearchEngine = new Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.SearchEngine(spectralLibraryPath);
                    }
                    catch (System.Exception) {
                        IUserMessage networkCdbMessage = new UserMessage(ProgramModule.Utilities,
                            SpectralLibrarySearchMessages.PcdlNotInstalled_0, spectralLibraryPath);
                        throw new MSDAApplicationException(networkCdbMessage);
                    }
                    s_libPathToSearchEng.Add(spectralLibraryPath, mssiSearchEngine);
                }

                Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery query;
                Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.SearchOption option;
                GenerateQuery(this.m_compound, this.m_centroidSpec, this.m_librarySearchSettings.AccurateMassSearchSettings, librarySearchParameters, out query, out option);

                // A spectrum without points is not searched, and the empty list created above is
                // returned.
                if (HasPoints(this.m_centroidSpec)) {
                    Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchHit[] hits = mssiSearchEngine.Search(this.m_centroidSpec, query, option);

                    candidateHits = new List<HitHolder>(hits.Length);
                    foreach (Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchHit hit in hits) {
                        ISpectralLibrarySearchHit hitHolder = GenerateHit(mssiSearchEngine.CdbData, hit, m_librarySearchSettings.AccurateMassSearchSettings.SearchMethod, spectralLibraryPath, this.m_centroidSpec, option.ExcludePrecursorFromReverseScore);
                        if (hitHolder != null) {
                            // The placeholder candidate hit keeps the holder's CandidateHit
                            // non-null. Compare and DoSearch both read AccurateMassHit first, so
                            // its values are not used for ranking.
                            CandidateHit ch = new CandidateHit(null, 1);
                            candidateHits.Add(new HitHolder(libraryIndex, ch, hitHolder));
                        }
                    }
                }
            }
            else
            {
                throw new NotSupportedException("Unrecognized search type " + searchType);
            }

            return candidateHits;
        }

        /// <summary>
        /// Returns true when the XY store is not an IFXArrayStore, so such spectra are always
        /// searched. Otherwise it requires a non-null, non-empty m/z array.
        /// </summary>
        private bool HasPoints(IMassSpectrum mspec) {
            IFXArrayStore mspecXY = mspec.XYStore as IFXArrayStore;
            if (mspecXY == null) return true;
            double[] mz = null;
            mz = mspecXY.GetXArray();
            return mz != null && mz.Length > 0;
        }

        /// <summary>
        /// Builds a complete library hit from an MS/MS search hit by reading the compound and
        /// spectrum rows from the CDB. Returns null when either query does not give exactly one
        /// table with exactly one row.
        /// </summary>
        private ISpectralLibrarySearchHit GenerateHit(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBData cdb, Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ISearchHit h, SearchMethod searchMethod, string libPath, IMassSpectrum targetSpec, bool excludePrecursorFromReverseSearch) {
            // Chromatogram coordinates...
            double[] xx;
            double[] yy; 
            // The library spectrum's points are read before the row checks, so they are fetched
            // even when the hit is later discarded.
            cdb.GetSpectralPoints(h.CompoundId, h.SpectrumId, out xx, out yy);

            Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery();
            query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.COMPOUND_ID, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, h.CompoundId);
            DataSet compoundDataSet = cdb.QueryLibrary(query);
            if (compoundDataSet.Tables.Count != 1 || compoundDataSet.Tables[0].Rows.Count != 1) return null;

            query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery();
            query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SPECTRUM_COMPOUND_ID, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, h.CompoundId);
            query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SPECTRUM_ID, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, h.SpectrumId);
            DataSet spectrumDataSet = cdb.QueryLibrary(query);
            if (spectrumDataSet.Tables.Count != 1 || spectrumDataSet.Tables[0].Rows.Count != 1) return null;

            DataRow compoundRow = compoundDataSet.Tables[0].Rows[0];
            DataRow specRow = spectrumDataSet.Tables[0].Rows[0];

            ISpectralLibrarySearchHit libSearchHit = new SpectralLibrarySearchHit();
            libSearchHit.Best = false;
            // Each column is copied only when it is neither null nor DBNull, so missing library
            // fields leave the hit's defaults in place.
            object ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.CPD_NAME.ToString()];
            if (HasValue(ob)) {
                libSearchHit.CompoundName = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.FORMULA.ToString()];
            if (HasValue(ob)) {
                libSearchHit.Formula = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.MW.ToString()];
            if (HasValue(ob)) {
                libSearchHit.MolecularWeight = Convert.ToDouble(ob);
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.RT.ToString()];
            if (HasValue(ob)) {
                libSearchHit.RetentionTime = Convert.ToDouble(ob);
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.CAS_ID.ToString()];
            if (HasValue(ob)) {
                libSearchHit.CasId = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.HMP_ID.ToString()];
            if (HasValue(ob)) {
                libSearchHit.HmpId = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.KEGG_ID.ToString()];
            if (HasValue(ob)) {
                libSearchHit.KeggId = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.METLIN_ID.ToString()];
            if (HasValue(ob)) {
                libSearchHit.MetlinId = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.MOL_FILE.ToString()];
            if (HasValue(ob)) {
                libSearchHit.Structure = (string)ob;
            }
            ob = compoundRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.COMPOUND_NOTES.ToString()];
            if (HasValue(ob)) {
                libSearchHit.Notes = Convert.ToString(ob);
            }
            // Unparsable polarity or scan-type text is ignored, as in DoSearch.
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.ION_POLARITY.ToString()];
            if (HasValue(ob)) {
                try {
                    libSearchHit.IonPolarity = (IonPolarity)Enum.Parse(typeof(IonPolarity), (string)ob);
                }
                catch (System.Exception) { }
            }
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SCAN_TYPE.ToString()];
            if (HasValue(ob)) {
                try {
                    libSearchHit.MSScanType = (MSScanType)Enum.Parse(typeof(MSScanType), (string)ob);
                }
                catch (System.Exception) { }
            }
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.COLLISION_ENERGY.ToString()];
            if (HasValue(ob)) {
                libSearchHit.CollisionEnergy = Convert.ToDouble(ob);
            }
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.FRAGMENTOR_VOLTAGE.ToString()];
            if (HasValue(ob)) {
                libSearchHit.FragmentorVoltage = Convert.ToDouble(ob);
            }
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.INSTRUMENT_TYPE.ToString()];
            if (HasValue(ob)) {
                libSearchHit.InstrumentType = (string)ob;
            }

            // Ion species is read only when a selected m/z exists and the table has a Species
            // column.
            ob = specRow[Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SELECTED_MZ.ToString()];
            if (HasValue(ob)) {
                libSearchHit.MzOfInterest = Convert.ToDouble(ob);
                if (specRow.Table.Columns.Contains("Species")) {
                    ob = specRow["Species"];
                    if (HasValue(ob)) {
                        libSearchHit.IonSpecies = Convert.ToString(ob);
                    }
                }
            }

            // Scoring depends on the search method. Forward uses the combined score as the match
            // factor. Reverse flags a single-ion match scoring at least 100 as precursor-only with
            // match factor 0 when precursor exclusion is on. The precursor/forward/reverse method
            // uses the forward score for precursor-only matches and the combined score otherwise.
            if (searchMethod == SearchMethod.ForwardSearch) {
                libSearchHit.ForwardScore = h.ForwardScore;
                libSearchHit.MatchFactor = h.CombinedScore;
            } else if (searchMethod == SearchMethod.ReverseSearch) {
                if (h.NumMatchedIons == 1 && excludePrecursorFromReverseSearch != false && h.ReverseScore >= 100.0) { // exclude precursor
                    libSearchHit.HitFlags = Properties.Resources.HitFlags_PrecursorIonOnlyMatch;
                    libSearchHit.MatchFactor = 0;
                }
                else {
                    libSearchHit.ReverseScore = h.ReverseScore;
                    libSearchHit.MatchFactor = h.CombinedScore;
                }
            } else if (searchMethod == SearchMethod.PrecursorIonAndForwardAndReverseSearch) {
                libSearchHit.ForwardScore = h.ForwardScore;
                if (h.PrecursorIonMatchOnly) {
                    libSearchHit.HitFlags = Properties.Resources.HitFlags_PrecursorIonOnlyMatch;
                    libSearchHit.MatchFactor = h.ForwardScore;
                }
                else {
                    libSearchHit.MatchFactor = h.CombinedScore;
                    libSearchHit.ReverseScore = h.ReverseScore;
                }
            } else {
                // Any other search method is rejected rather than producing a hit without a match
                // factor.
                throw new ApplicationException("Invalid search method: " + searchMethod);
            }

            libSearchHit.LibraryPath = libPath;

            SpectralLibrarySearchHit sHit = libSearchHit as SpectralLibrarySearchHit;
            sHit.SetXArray(xx);
            sHit.SetYArray(ConvertToFloat(yy));

            // The query spectrum's own points and description are attached to the hit so it
            // carries the data the hit was matched against.
            IFXArrayStore mspecXY = targetSpec.XYStore as IFXArrayStore;
            IMassSpecDescription specDesc = targetSpec.Description;
            IMSDetails details = specDesc.MSDetails;
            AcqDataSource dataSource = specDesc.DataSource as AcqDataSource;

            List<double> mzOfInterest = new List<double>();
            // Flattens the target's m/z-of-interest ranges: a single-point range contributes one
            // value and a wider range contributes its start and end. For example, [150,150] and
            // [200,201] give 150, 200, 201.
            if (details.MZOfInterest.Count > 0) {
                foreach (IRange range in (CollectionBase)details.MZOfInterest) {
                    if (range.Start == range.End) {
                        mzOfInterest.Add(range.Start);
                    }
                    else {
                        mzOfInterest.Add(range.Start);
                        mzOfInterest.Add(range.End);
                    }
                }
            }

            {
                MassSpectrum msp = targetSpec as MassSpectrum;
                {
                    string title = null;
                    if (msp != null) {
                        // MassSpectrum instances get their long title without compound ID; any
                        // other spectrum falls back to ToString.
                        title = msp.CreateLongTitleWithoutCpdId();
                    }
                    else {
                        title = targetSpec.ToString();
                    }
                    sHit.setTargetSpecMetaData(mspecXY.GetXArray(), mspecXY.GetYArray(), title,
                        details.IonPolarity, details.MSScanType, details.MSStage,
                        dataSource.DeviceType, mzOfInterest);
                    return libSearchHit;
                }
            }
        }

        /// <summary>
        /// Treats both null and DBNull as missing, because DataRow cells hold DBNull for database
        /// nulls.
        /// </summary>
        private bool HasValue(object o) {
            if (o == null || o == DBNull.Value) return false;
            return true;
        }

        /// <summary>
        /// Builds the MS/MS search options and a CDB query whose conditions are added only for the
        /// criteria flags set in the accurate-mass settings. All conditions go into one query
        /// object.
        /// </summary>
        private void GenerateQuery(ICompound compound, IMassSpectrum mspec, IPSetLibrarySearchLC pset, IPSetLibrarySearchParameters pSetSearchParam, out Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery query, out Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.SearchOption option) {
            option = new Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.SearchOption();
            // Closest-collision-energy search is always on; the score cutoffs come from this
            // library's own parameters and the hit cap from the overall maximum hit count.
            option.SearchClosestCe = true;
            option.ScoreForwardCutoff = pSetSearchParam.MinForwardMatchScore;
            option.ScoreReverseCutoff = pSetSearchParam.MinReverseMatchScore;
            option.MaxHit = this.m_MaxHitCount;
            option.SearchType = Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.SearchType.AsmsTargetMsms;

            AcqDataSource dataSource = mspec.Description.DataSource as AcqDataSource;

            option.SetPeakWidthDynamic(new Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ToleranceWindow(pset.ProductIonPpm, pset.ProductIonMz));
            // Precursor exclusion settings are copied only when enabled. The flag set here is
            // later passed to GenerateHit to decide precursor-only reverse matches.
            if (pset.ExcludePrecursorInReverseScore) {
                option.ExcludePrecursorTolerance = new Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch.ToleranceWindow(pset.PrecursorIonPpm, pset.PrecursorIonMz);
                option.ExcludePrecursorPercentage = pset.ExcludePrecursorReverseScorePercentage;
                option.ExcludePrecursorFromReverseScore = true;
            } else {
                option.ExcludePrecursorFromReverseScore = false;
            }

            query = new Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery();

            IMSDetails details = mspec.Description.MSDetails;

            //
            //  Accurate-mass
            //
            if ((pset.SearchCriteria & LibrarySearchLCCriteria.PrecursorMz) == LibrarySearchLCCriteria.PrecursorMz) {
                double minMz;
                double maxMz;
                bool result = false;

                // A compound spectrum only needs a valid range; a manually chosen spectrum also
                // has to lie inside it, otherwise an exception is thrown. If no range can be
                // built, no precursor condition is added.
                if (compound != null)
                    result = GeneratePrecursorRangeForCompoundSpectrum(details.MZOfInterest, pset, out minMz, out maxMz);
                else
                    result = GeneratePrecursorRangeForManualSpectrum(details.MZOfInterest, pset, out minMz, out maxMz);
                if (result) {
                    query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SELECTED_MZ, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.greater_equal, minMz);
                    query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.SELECTED_MZ, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.less_or_equal, maxMz);
                }
            }

			//
			//  MsMs
			//
            if ((pset.SearchCriteria & LibrarySearchLCCriteria.CollisionEnergy) == LibrarySearchLCCriteria.CollisionEnergy && !details.CollisionEnergyIsDynamic) {
                // A fixed collision energy gives a window of plus or minus the tolerance; for
                // example, 20 with tolerance 5 gives 15 to 25. Dynamic collision energy adds no
                // condition.
                double minCe = details.CollisionEnergy - pset.CeTolerance;
                double maxCe = details.CollisionEnergy + pset.CeTolerance;
                query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.COLLISION_ENERGY, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.greater_equal, minCe);
                query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.COLLISION_ENERGY, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.less_or_equal, maxCe);
            }

			if ((pset.SearchCriteria & LibrarySearchLCCriteria.DeviceType) == LibrarySearchLCCriteria.DeviceType) {
                query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.INSTRUMENT_TYPE, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, dataSource.DeviceType);
            }

            //
            //  MS and MS/MS
            //
            if ((pset.SearchCriteria & LibrarySearchLCCriteria.IonPolarity) == LibrarySearchLCCriteria.IonPolarity) {
                query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.ION_POLARITY, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, details.IonPolarity);
            }
            if ((pset.SearchCriteria & LibrarySearchLCCriteria.IonizationMode) == LibrarySearchLCCriteria.IonizationMode) {
                query.AddCondition(Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBField.IONIZATION_MODE, Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBQuery.CDBCompare.equal, details.IonizationMode);
            }
        }

        /// <summary>
        /// Builds a precursor window around the mean center of the non-zero m/z-of-interest ranges.
        /// Returns false with -1 bounds when there are no ranges or all are zero.
        /// </summary>
        private bool GeneratePrecursorRangeForCompoundSpectrum(RangeCollection mzOfInterest, IPSetLibrarySearchLC pset, out double minMz, out double maxMz) {
            if (mzOfInterest.Count <= 0) {
                minMz = -1;
                maxMz = -1;
                return false;
            }

            double base_selected_mz = 0;
            int cnt = 0;
            foreach (IRange range in (CollectionBase)mzOfInterest) {
                // Ranges whose start and end are both zero are skipped and not counted in the
                // average.
                if (range.Start != 0 || range.End != 0) {
                    if (range.Start != range.End) {
                        base_selected_mz += (range.Start + range.End) / 2;
                    }
                    else {
                        base_selected_mz += range.Start;
                    }
                    ++cnt;
                }
            }

            if (cnt == 0) {
                minMz = -1;
                maxMz = -1;
                return false;
            }

            // Example: ranges [300,300] and [301,303] give centers 300 and 302, averaged to 301.
            base_selected_mz = base_selected_mz / cnt; // average selected_mz if user stacks windows...

            minMz = base_selected_mz;
            maxMz = base_selected_mz;

            // The tolerance adds a ppm part and a fixed part. PrecursorIonMz is divided by 1000.
            // With 10 ppm and 5 at m/z 301 it is 0.00301 + 0.005 = 0.00801, giving 300.99199 to
            // 301.00801.
            double mzTolerance = (base_selected_mz * pset.PrecursorIonPpm) / 1000000 + (pset.PrecursorIonMz / 1000);
            // CDB is peak center -> range
            minMz = base_selected_mz - mzTolerance;
            maxMz = base_selected_mz + mzTolerance;
            // Clamped so a large tolerance at low m/z never gives a negative lower bound.
            if (minMz < 0) {
                minMz = 0.0;
            }
            return true;
        }

        /// <summary>
        /// Same window as the compound variant, but every range in the collection must lie inside
        /// it. Any range starting below the minimum or ending above the maximum throws an
        /// invalid-precursor message.
        /// </summary>
        private bool GeneratePrecursorRangeForManualSpectrum(RangeCollection mzOfInterest, IPSetLibrarySearchLC pset, out double minMz, out double maxMz) {
            bool result = GeneratePrecursorRangeForCompoundSpectrum(mzOfInterest, pset, out minMz, out maxMz);
            if (result) {
                foreach (IRange range in (CollectionBase)mzOfInterest) {
                    if (range.Start < minMz || range.End > maxMz) {
                        throw new MSDAApplicationException(new UserMessage(ProgramModule.Utilities,
                                                            SpectralLibrarySearchMessages.InvalidPrecursorIons));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides by extension alone; only a trailing .l or .L counts.
        /// </summary>
        private bool IsAgilentLibrary(string libPath) {
            if (libPath.EndsWith(".l") || libPath.EndsWith(".L")) return true;
            return false;
        }

		/// <summary>
		/// Validates the path, builds the dot-product engine from the converted settings and
		/// registers it under the path, and makes sure a structure reader for the path is in the
		/// static cache. A missing file becomes an invalid-library message.
		/// </summary>
		private void PreSearch(string libPath, IPSetLibrarySearch pset, IPSetLibrarySearchParameters psetParam, IPSetLibrarySearchLC psetAccurateMass, out DotProductSearch searchEngine, out StructureReader structureReader)
        {
            if (libPath == null || libPath == string.Empty)
            {
                IUserMessage invalidLibaryFile = new UserMessage(ProgramModule.Utilities,
                    SpectralLibrarySearchMessages.InvalidLibraryFile_0, string.Empty);
                throw new MSDAApplicationException(invalidLibaryFile);
            }
            MSLibraryFormat libFormat = LibraryManager.InferLibraryFormat(libPath);

			LibrarySearchParams searchParams = ConvertSearchParam(pset, psetParam, psetAccurateMass);

			searchEngine = null;
            try {
                searchEngine = new DotProductSearch(libPath, libFormat, searchParams);
                // DoSearch later fetches this engine by path to read compound info, spectra and
                // structures for candidate hits.
                m_SearchEngine.Add(libPath, searchEngine);
            }
            catch (System.IO.FileNotFoundException exFileNotFound) {
                IUserMessage invalidLibaryFile = new UserMessage(ProgramModule.Utilities,
                    SpectralLibrarySearchMessages.InvalidLibraryFile_0, exFileNotFound.Message);
                throw new MSDAApplicationException(invalidLibaryFile);
            }

            structureReader = null;
            // The reader is created only on first use of a path and then shared by all instances
            // through the static map.
            if (!S_STRUCTURE_READER_MAP.TryGetValue(libPath, out structureReader)) {
                structureReader = new StructureReader(libPath);
                S_STRUCTURE_READER_MAP.Add(libPath, structureReader);
            }
        }

		/// <summary>
		/// Builds the filter for a dot-product search from the spectrum's polarity, scan type and
		/// precursor m/z range. In unit mode it returns null unless there is exactly one non-zero
		/// m/z-of-interest range.
		/// </summary>
		SpectrumSearchFilter MakeSpectrumSearchFilter(IMassSpectrum mspec, IPSetLibrarySearch pset, IPSetLibrarySearchLC psetAccurateMass, LibrarySearchMassAccuracy libSearchType)
        {
            SpectrumSearchFilter filter = new SpectrumSearchFilter();

            IMSDetails details = mspec.Description.MSDetails;
            filter.Polarity = details.IonPolarity;
            filter.ScanMode = details.MSScanType;

            IRange mzRange = null;
            RangeCollection mzROIs = details.MZOfInterest;
            if (libSearchType == LibrarySearchMassAccuracy.Unit)
            {
                if (mzROIs.Count != 1)
                {
                    return null;
                }
                IRange range = mzROIs[0];
                if (range.Start == 0 && range.End == 0)
                {
                    return null;
                }
                // Window mode widens both ends by a fixed width: 200 with width 0.5 gives 199.5 to
                // 200.5. PPM mode takes its offset from the start, so 500 at 20 ppm widens by
                // 0.01. Any other mode uses the separate low and high widths.
                if (pset.SingleMzExpansionMode == SingleMzExpansionMode.Window)
                {
                    mzRange = new MinMaxRange(range.Start - pset.SingleMzWidth, range.End + pset.SingleMzWidth);
                }
                else if (pset.SingleMzExpansionMode == SingleMzExpansionMode.PPM)
                {
                    double mzOffset = range.Start * (pset.SinglePpmWidth / 1000000.0);
                    mzRange = new MinMaxRange(range.Start - mzOffset, range.End + mzOffset);
                }
                else
                {
                    mzRange = new MinMaxRange(range.Start - pset.AsymmetricMzWidthLow, range.End + pset.AsymmetricMzWidthHigh);
                }
            }
            else
            {
                // Accurate mode reuses the precursor window of the MS/MS query. If no window can
                // be built, the filter is still returned, with a null m/z range.
                double minMz;
                double maxMz;
                bool result = false;

                if (this.m_compound != null)
                    result = GeneratePrecursorRangeForCompoundSpectrum(mzROIs, psetAccurateMass, out minMz, out maxMz);
                else
                    result = GeneratePrecursorRangeForManualSpectrum(mzROIs, psetAccurateMass, out minMz, out maxMz);

                if (result) {
                    mzRange = new MinMaxRange(minMz, maxMz);
                }
            }

            filter.SelectedMzRange = mzRange;

            return filter;

        }

        /// <summary>
        /// A compound's own retention time is used when there is one. Otherwise the midpoint of the
        /// spectrum's acquisition time ranges is used, in minutes and shifted by the application
        /// delay, or 0 when there are no ranges.
        /// </summary>
        private double GetTargetRetentionTime(ICompound cpd, IMassSpectrum p, IUnitsConverter converter, double appDelayTime)
        {
            if (cpd != null)
                return cpd.RetentionTime;

            double rt = 0;

            IMassSpecDescription descrp = (p as IFXData).Description as IMassSpecDescription;
            RangeCollection rc = descrp.AcqTimeRanges;
            if (rc != null && !rc.IsEmpty())
            {
                DataUnit unit = rc.DataUnit;
                if (unit != DataUnit.Minutes || appDelayTime != 0)
                {
                    // Cloned before converting or shifting so the spectrum's own ranges are left
                    // unchanged.
                    rc = rc.Clone();
                    if (unit != DataUnit.Minutes)
                        converter.Convert(unit, DataUnit.Minutes, rc);

                    if (appDelayTime != 0)
                        DelayCalculator.Adjust(appDelayTime, 0, DataUnit.Minutes, rc);
                }

                double mass = 0;
                // One range gives its midpoint, for example 1.0 to 1.2 gives 1.1. Several ranges
                // give the midpoint from the first start to the last end, for example 1.0 and 2.0
                // give 1.5.
                if (rc.Count == 1)
                {
                    IRange rg = rc[0];
                    mass = rg.Start + (rg.End - rg.Start) / 2;
                }
                else
                {
                    IRange rg1 = rc[0];
                    IRange rg2 = rc[rc.Count - 1];
                    mass = rg1.Start + (rg2.End - rg1.Start) / 2;
                }

                rt = mass;
            }

            return rt;
        }

        /// <summary>
        /// Maps the unit-mass settings, this library's parameters and the product-ion ppm onto the
        /// dot-product engine's parameters. The minimum match score is taken from the reverse match
        /// score setting.
        /// </summary>
        LibrarySearchParams ConvertSearchParam(IPSetLibrarySearch pset, IPSetLibrarySearchParameters psetsearchparam, IPSetLibrarySearchLC psetAccurateMass)
        {
            LibrarySearchParams searchParams = new LibrarySearchParams();

            searchParams.MinMz = pset.MinMZ;
            searchParams.RatioPercentUncertainty = pset.RatioPercentUncertainty;
            searchParams.MaxHitCount = (int)pset.MaxHitCount;
            searchParams.MinMatchScore = psetsearchparam.MinReverseMatchScore;
            searchParams.NISTCompatibility = pset.NISTCompatibility;
            searchParams.ScreeningEnabled = pset.EnablePrefiltering;
            searchParams.AccurateMassPpmTolerance = psetAccurateMass.ProductIonPpm;

            // Retention-time settings are copied only when RT matching is enabled. Decay mode also
            // takes the no-penalty range and step mode only the range, and any other penalty kind
            // throws NotSupportedException.
            if (pset.UseRTMatch)
            {
                searchParams.RTCalibrationFile = pset.RTCalibrationFile;
                if (pset.RTMatchPenalty == RTMatchPenalty.DecayWithin0NoPenalty)
                {
                    searchParams.RTMatchFactorType = RTMatchFactorType.Decay;
                    searchParams.RTRange = pset.RTRange;
                    searchParams.RTRangeNoPenalty = pset.RTRangeNoPenalty;
                }
                else if (pset.RTMatchPenalty == RTMatchPenalty.StepWithinSpec)
                {
                    searchParams.RTMatchFactorType = RTMatchFactorType.Step;
                    searchParams.RTRange = pset.RTRange;
                }
                else
                {
                    throw new NotSupportedException(pset.RTMatchPenalty.ToString());
                }

                // Only the penalty-if-not-within type carries a maximum penalty value.
                if (pset.RTPenalty == RTPenalty.PenaltyIfNotWithin)
                {
                    searchParams.RTPenaltyType = RTPenaltyType.If;
                    searchParams.MaxRTPenalty = pset.MaxRTPenalty;
                }
                else if (pset.RTPenalty == RTPenalty.PenaltyOrNegativePenalty)
                {
                    searchParams.RTPenaltyType = RTPenaltyType.Or;
                }
                else
                {
                    throw new NotSupportedException(pset.RTPenalty.ToString());
                }

            }
            else
            {
                // None is what Search checks to decide whether to pass a target retention time at
                // all.
                searchParams.RTMatchFactorType = RTMatchFactorType.None;
            }


            return searchParams;
        }

        /// <summary>
        /// Abundances are stored as floats in the spectrum and copied into a double array, since
        /// Array.Copy widens float to double.
        /// </summary>
        void ExtractXY(IMassSpectrum mspec, out double[] mz, out double[] abundance)
        {
            mz = null;
            abundance = null;
            
            IFXArrayStore mspecXY = mspec.XYStore as IFXArrayStore;

            mz = mspecXY.GetXArray();

            float[] absfloat = mspecXY.GetYArray();
            abundance = new double[absfloat.Length];
            Array.Copy(absfloat, abundance, absfloat.Length);

        }

        /// <summary>
        /// Narrows library intensities to float, because the hit's Y array takes floats.
        /// </summary>
        float[] ConvertToFloat(double[] vals) {
            float[] fvals = new float[vals.Length];
            for (int k = 0; k < vals.Length; ++k) {
                fvals[k] = (float)vals[k];
            }
            return fvals;
        }

		double m_appDelayTime = 0;
		IUnitsConverter m_converter;

		List<LibraryHolder> m_LibraryHolders;
        Dictionary<string, DotProductSearch> m_SearchEngine = new Dictionary<string, DotProductSearch>(); 
        IMassSpectrum m_centroidSpec;
        ICompound m_compound;
        ILibrarySearchSettings m_librarySearchSettings;
        double[] m_MZ;           // target_mz   
        double[] m_Abundance;    // target_abund
        int m_LibCount;
        int m_MaxHitCount;
        List<string> m_AbbrPaths = new List<string>();

        static double s_fvTolerance = 1.0;
    }
}
