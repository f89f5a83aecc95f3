using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Algorithms;
using Agilent.MassSpectrometry.DataAnalysis.Statistics;
using Agilent.MassSpectrometry.DataAnalysis.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// A class that defines a database of compounds with various retention times and monoisotopic
	/// masses and chemical formulae, used for putative annotation and targeted screening.
	/// </summary>
	public class CpdDatabase : ICpdDatabase
	{
		private ICpdDbAccessor m_dbAccessor;

		/// <summary>
		/// Control class to hold definition of a simple function that is always returning 1.0
		/// This is used when calculating theoretical spacing between isotopes.
		/// </summary>
		class SimplePkWidthModel : IFunction
		{
			bool IFunction.IsConstant
			{
				get
				{
					return true;
				}
			}

			double IFunction.Y(double x)
			{
				return 1.0;
			}
		}

		public CpdDatabase()
		{
		}

		public CpdDatabase(ICpdDbAccessor dbAccessor)
		{
			m_dbAccessor = dbAccessor;
		}

		/// <summary>
		/// Function to provide a member of the CpdDatabase class that is used in calculations of mass
		/// etc.  Handy for static functions below that have need of these values.
		/// </summary>
		/// <param name="cpdDbPath">Path to the compound database</param>
		/// <returns>Compound Database object</returns>
		public static ICpdDbAccessor GetAccessor(string cpdDbPath)
		{
			string extension = Path.GetExtension(cpdDbPath).ToLower(CultureInfo.CurrentUICulture);
			if (extension == ".csv")
			{
				ICpdDbAccessor csvDatabase = new CsvCpdDbAccessor();
				if (csvDatabase.OpenDatabase(cpdDbPath))
				{
                    return csvDatabase;
				}
			}
			else if (extension == ".mtl")
			{
                ICpdDbAccessor database = new MetlinCpdDbAccessor();
                if (database.OpenDatabase(cpdDbPath))
                {
		            return database;
                }
			}
			else if (extension == ".cdb")
			{
				ICpdDbAccessor pcpdDatabase = new PcdlCpdDbAccessor();
				if (pcpdDatabase.OpenDatabase(cpdDbPath))
				{
					return pcpdDatabase;
				}
			}
			else if (extension.ToLowerInvariant() == ".owl")
			{
				ICpdDbAccessor pcpdDatabase = new BioPAXCpdDbAccessor();
				if (pcpdDatabase.OpenDatabase(cpdDbPath))
				{
					return pcpdDatabase;
				}
			}
			else if (extension == ".xml")
			{
				ICpdDbAccessor dbAccessor = new XmlCpdDbAccessor();
				if (dbAccessor.OpenDatabase(cpdDbPath))
				{
					return dbAccessor;
				}
			}
			else if (extension == ".l")
			{
				ICpdDbAccessor dbAccessor = new DotLCpdDbAccessor();
				if (dbAccessor.OpenDatabase(cpdDbPath))
				{
					return dbAccessor;
				}
			}
				
			throw new IOException(Resources.Could_Not_Create_Db_Accessor + " " + cpdDbPath);
		}

		/// <summary>
		/// Function to provide a member of the CpdDatabase class that is used in calculations of mass
		/// etc.  Handy for static functions below that have need of these values.
		/// </summary>
		/// <param name="psetDatabase">Search database parameter set</param>
		/// <returns>Compound Database object</returns>
		public static ICpdDbAccessor GetQualifiedAccessor(IPSetCpdDatabase psetDatabase)
		{
			ICpdDbAccessor accessor = GetAccessor(psetDatabase.DatabasePath);
			if (null == accessor)
			{
				throw new System.IO.IOException("Could not initialize a database accessor for " + psetDatabase.DatabasePath);
			}

			return accessor;
		}

		private static bool DoSearchByFormula(IPSetCpdDbSearch psetSearch)
		{
			bool res = false;
			if (0 < (psetSearch.SearchFields & CpdDbSearchFields.RadicalFormula))
			{
				res = true;
			}

			return res;
		}

		private static bool DoSearchByMass(IPSetCpdDbSearch psetSearch)
		{
			bool res = false;
			if (0 < (psetSearch.SearchFields & CpdDbSearchFields.Mass))
			{
				res = true;
			}

			return res;
		}

		private static bool DoSearchByRtOptional(IPSetCpdDbSearch psetSearch)
		{
			bool res = false;
			if (0 < (psetSearch.SearchFields & CpdDbSearchFields.RetentionTimeOptional))
			{
				res = true;
			}

			return res;
		}

		private static bool DoSearchByRtRequired(IPSetCpdDbSearch psetSearch)
		{
			bool res = false;
			if (0 < (psetSearch.SearchFields & CpdDbSearchFields.RetentionTimeRequired))
			{
				res = true;
			}

			return res;
		}

		private static void AssignRetentionTimeMatchScores(List<SearchResult> searchResults, IPSetCpdDbSearch psetSearch)
		{
			// Half the configured tolerance is the Gaussian width, capped at 0.5 so a wide
			// tolerance does not flatten the score. A tolerance of 2.0 still gives a width of 0.5.
			double rtWidth = psetSearch.RetentionTimeTolerance / 2.0;
			if (rtWidth > 0.5)
			{
				rtWidth = 0.5;
			}
			bool searchByRt = (DoSearchByRtRequired(psetSearch) || DoSearchByRtOptional(psetSearch));
			foreach (SearchResult result in searchResults)
			{
				// Every result gets 0 first, so a hit without an RT value, or a search that does
				// not use RT, scores 0 instead of keeping its NaN default.
				result.RtScore = 0.0;
				if (searchByRt)
				{
					IResultAttributes ira = result.Hit as IResultAttributes;
					if (ira.HasValue(ResultAttribute.RT))
					{
						double rtDelta = result.Hit.RetentionTimeDifference;
						// Gaussian score in [0,1]: 1.0 when the hit's RT difference is zero,
						// falling to about 0.37 (e^-1) when the difference equals rtWidth.
						// Example: tolerance 0.4 gives rtWidth 0.2, so a 0.1 difference scores
						// exp(-0.25) ≈ 0.78.
						result.RtScore = Math.Exp(-1.0 * (rtDelta * rtDelta) / (rtWidth * rtWidth));
					}
				}
			}
		}

		private static void AssignMassMatchScores(List<SearchResult> searchResults, IPSetIdentityScoring psetIdScoring)
		{
			foreach (SearchResult result in searchResults)
			{
				IResultAttributes ira = result.Hit as IResultAttributes;
				if (ira.HasValue(ResultAttribute.NeutralMass) && ira.HasValue(ResultAttribute.ReferenceMass))
				{
					if (null == psetIdScoring)
					{
						throw new ArgumentNullException("psetIdScoring");
					}
					double observedMass = result.Hit.Mass;
					double referenceMass = result.Hit.ReferenceMass;
					double massScore = MsUtilities.MassMatchProbability(observedMass, referenceMass, MSLevel.MS, psetIdScoring);
					result.MassScore = massScore;
				}
			}
		}

		private static void AssignIsotopeMatchScores(List<SearchResult> searchResults, IList<SpectralPeak> cluster, IPSetIdentityScoring psetIdScoring)
		{
			if (null == cluster)
			{
				return;
			}

			// These two values are shared across iterations and passed by ref, so a hit only gets
			// new scores when the matcher runs for it.
			float abundanceScore = 0.0f;
			float spacingScore = 0.0f;
			// The loop runs backwards because hits whose formula cannot produce a pattern are
			// removed in place; a forward index would skip the element after each removal.
			for (int i = searchResults.Count - 1; i >= 0; --i)
			{
				SearchResult result = searchResults[i];
				string formula = result.Hit.FormulaOfM;
				string speciesString = result.SearchSpecies.SpeciesString;
				IIonSpeciesDetails species = SpeciesDefinition.Parse(speciesString);
				IFunction pkWidthModel = new SimplePkWidthModel();
				IsotopePattern pattern = null;
				try
				{
					pattern = MSCalculator.CalculateIsotopePattern(formula, species, pkWidthModel);
				}
				catch (MSDAApplicationException)
				{
					// The formula cannot be used to calculate a pattern, so the hit is dropped
					searchResults.RemoveAt(i);
					continue;
				}

				double[] massErrorCoeffs = new double[2];
				// mDa is converted to Da and ppm to a fraction, then both are divided by the
				// spacing factor so the matcher compares isotope spacings, not absolute masses.
				massErrorCoeffs[0] = psetIdScoring.MsMassErrorCoeffMDa / 1000.0;
				massErrorCoeffs[1] = psetIdScoring.MsMassErrorCoeffPpm / 1E6;
				float abundanceError = (float)(psetIdScoring.MsAbundanceErrorPct / 100.0);
				massErrorCoeffs[0] /= CommonAlgorithms.MassErrorToSpacingErroConvertor.Factor;
				massErrorCoeffs[1] /= CommonAlgorithms.MassErrorToSpacingErroConvertor.Factor;
				IsotopeMatcher matcher = new IsotopeMatcher(massErrorCoeffs, abundanceError, false, false, 1);
				// The charge is the magnitude of the species' electron count, so the sign of the
				// ion does not matter to the matcher.
				byte charge = (byte)Math.Abs(species.ElectronCount);
				// Scores and isotope details are only set when both the theoretical pattern and
				// the observed cluster have peaks; otherwise the result keeps NaN and drops out of
				// the weighted score.
				if (null != pattern.Peaks && pattern.Peaks.Length > 0 && cluster.Count > 0)
				{
					matcher.CalculateMatchingScore(pattern.Peaks, cluster, charge, ref abundanceScore, ref spacingScore);
					result.AbundanceScore = abundanceScore;
					result.SpacingScore = spacingScore;
					GenerateIsotopeDetails(result.Hit, pattern.Peaks, cluster);
				}
			}
		}

		private static void GenerateIsotopeDetails(ICpdDbSearchHit hit, SpectralPeak[] synthetic, IList<SpectralPeak> observed)
		{
			if (null == hit)
			{
				return;
			}

			// Only the first min(observed, synthetic) peaks are used for scaling, so an extra
			// observed or theoretical peak does not skew the ratio.
			int numObserved = observed.Count;
			int numSynthetic = synthetic.Length;
			double scale = 1.0;
			int numToScale = numObserved;
			if (numSynthetic < numObserved)
			{
				numToScale = numSynthetic;
			}

			// Scale the calculated heights to the observed heights
			double observedSum = 0.0;
			double syntheticSum = 0.0;
			for (int i = 0; i < numToScale; ++i)
			{
				observedSum += observed[i].Height;
				syntheticSum += synthetic[i].Height;
			}
			if (syntheticSum > 0.0)
			{
				// One scale factor maps theoretical heights onto observed ones. Example: observed
				// 1000+500 over synthetic 1.0+0.5 gives scale 1000. If the synthetic sum is 0,
				// scale stays 1.0 to avoid dividing by zero.
				scale = observedSum / syntheticSum;
			}

			// Observed peaks beyond the theoretical pattern get no detail unless the single-peak
			// case applies.
			for (int i = 0; i < numObserved; ++i)
			{
				IFormulaMsDetail detail = new FormulaMsDetail();
				bool addDetail = false;
				double calculatedHeight = 0.0;
				if (i < numSynthetic)
				{
					addDetail = true;
					detail.Mz = observed[i].CentroidMZ;
					detail.Height = (double)observed[i].Height;
					detail.CalculatedMz = synthetic[i].CentroidMZ;
					calculatedHeight = scale * synthetic[i].Height;
				}
				else if (numSynthetic == 0 && numObserved == 1)
				{
					addDetail = true;
					detail.Mz = observed[i].CentroidMZ;
					detail.Height = (double)observed[i].Height;
					detail.CalculatedMz = detail.Mz + (hit.ReferenceMass - hit.Mass);
					calculatedHeight = detail.Height;
				}
				// CalculatedHeight is left unset when it is zero, so a detail without a
				// theoretical peak carries no calculated height.
				if (calculatedHeight > 0.0)
				{
					detail.CalculatedHeight = calculatedHeight;
				}
				if (addDetail)
				{
					hit.Add(detail);
				}
			}
		}

		ICpdDbSearchResults ICpdDatabase.SearchMass(double mass, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetSpecies)
		{
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}

			if (DoSearchByRtRequired(psetSearch))
			{
				throw new InvalidOperationException(Resources.RetentionTime_Required);
			}

			// NaN marks "no retention time"; SearchAllSpecies throws if an RT search meets NaN,
			// which is why RT-required is refused above.
			double rt = Double.NaN;
			IPSetCpdDbSearch psetSearchNoRt = psetSearch;
			if (DoSearchByRtOptional(psetSearch))
			{
				psetSearchNoRt = psetSearch.Clone();
				psetSearchNoRt.SearchFields = psetSearch.SearchFields & ~CpdDbSearchFields.RetentionTimeOptional;
			}
			ICpdDbSearchResults results = ((ICpdDatabase)this).SearchMassAndRT(mass, rt, psetDatabase, psetSearchNoRt, psetIdScoring, psetSpecies);

			return results;
		}

		ICpdDbSearchResults ICpdDatabase.SearchMassAndRT(double mass, double retentionTime, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetSpecies)
		{
			ICpdDbSearchResults results = null;
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}

			ICpdDbAccessor accessor = DbAccessor(psetDatabase);
			if (null != accessor)
			{
				results = SearchWithNeutralMass(mass, retentionTime, null, accessor, psetSearch, psetIdScoring, psetSpecies);
			}

			// This also runs when no accessor was found, in which case results is null and the
			// caller gets null back.
			SetBestAsHighlighted(results);

			return results;
		}

		/// <summary>
		/// Performs a compound database search using the formula of a compound.
		/// </summary>
		/// <param name="formula">The formula to search</param>
		/// <param name="observedRt">The observed chromatographic retension time</param>
		/// <param name="observedMass">The observed monoisopic mass of the compound.  This might differ from the mass determined by the formula
		/// because the formula given may indicate a stable ion while the observed mass represents a radical or
		/// some other specie that differs in 1 or 2 electrons.</param>
		/// <param name="psetDatabase">Parameter set identifying the compound database to be searched</param>
		/// <param name="psetSearch">Parameter set used to control the search</param>
		/// <param name="psetIdScoring">Parameter set used to configure the match scoring</param>
		/// <returns>Returns compound database search hits</returns>
		ICpdDbSearchResults ICpdDatabase.SearchFormula(string formula, double observedRt, double observedMass, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring)
		{
			ICpdDbSearchResults results = null;
			ICpdDbAccessor accessor = DbAccessor(psetDatabase);
			if (null != accessor)
			{
				results = SearchFormula(formula, observedRt, observedMass, null, accessor, psetSearch, psetIdScoring);
			}

			SetBestAsHighlighted(results);

			return results;
		}

		/// <summary>
		/// Method to search a database for compounds in the database that match a compound in the TheUnknownsSummary.
		/// </summary>
		/// <param name="cpdToSearch">Unknown compound that is to be searched</param>
		/// <param name="psetDatabase">Parameter set identifying the source database to be searched</param>
		/// <param name="psetSearch">Parameter set that describes how the search should be conducted</param>
		/// <param name="psetIdScoring">Parameter set to define how to score the mass isotope match scores.</param>
		/// <param name="psetPositiveSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For positive mode compounds</param>
		/// <param name="psetNegativeSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For negative mode compounds</param>
		/// <returns>Search hits in the compound database that match the compound</returns>
		ICpdDbSearchResults ICpdDatabase.SearchCompound(ICompound cpdToSearch, 
													IPSetCpdDatabase psetDatabase, 
													IPSetCpdDbSearch psetSearch, 
													IPSetIdentityScoring psetIdScoring, 
													IPSetProbableSpecies psetPositiveSpecies,
													IPSetProbableSpecies psetNegativeSpecies)
		{
			if (cpdToSearch == null)
			{
				throw new ArgumentNullException("cpdToSearch");
			}
			// A null database parameter set is allowed only when an accessor was already supplied
			// or cached.
			if (psetDatabase == null && null == m_dbAccessor)
			{
				throw new ArgumentNullException("psetDatabase");
			}
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}

			double delayTime = 0.0;
			DataUnit chromXUnit = DataUnit.Second;
			if (cpdToSearch is Compound)
			{
				delayTime = ((Compound)cpdToSearch).DelayTime;
				chromXUnit = ((Compound)cpdToSearch).CurrentUnit(DataValueType.RTorAcqTime);
			}
			// The compound acts as the unit converter. The delay is changed temporarily here and
			// restored in the finally block, so it is restored even if the search throws.
			IUnitsConverter compoundUnitConverter = cpdToSearch;
			double saveDelay = FXDataBase.UnitConverterDelayChange(ref compoundUnitConverter, delayTime);
			try
			{
				ICpdDbSearchResults results = null;
				ICpdDbAccessor accessor = DbAccessor(psetDatabase);
				if (null != accessor)
				{
					if (DoSearchByFormula(psetSearch))
					{
						results = SearchCpdByFormula(cpdToSearch, null, accessor, psetSearch, psetIdScoring);
					}
					else
					{
						// This overload has no spectrum, so there is no isotope cluster to rank by
						// abundance.
						if (psetSearch.UseIsotopeRanking)
						{
							throw new InvalidOperationException("Wrong function called.  Options require abundance ranking of results, but this function does not get a spectrum.");
						}
						
						if (! ((IResultAttributes)cpdToSearch).HasValue(ResultAttribute.NeutralMass))
						{
							throw new InvalidOperationException("Wrong function called.  SearchCompound w/o a spectrum can only be called for compounds that have neutral mass values assigned.");
						}
						double cpdMass = CpdKnownMass(cpdToSearch);

						double rt = CpdRt(cpdToSearch);
						// The RT is converted to seconds and moved to zero delay before searching.
						// The hits are converted back to the compound's delay and units
						// afterwards.
						rt = compoundUnitConverter.Convert(chromXUnit, DataUnit.Second, rt);
						rt = DelayCalculator.Adjust(delayTime, 0.0, DataUnit.Second, rt);

						IonPolarity polarity = MsCpdIonPolarity(cpdToSearch, null);
						IPSetProbableSpecies psetSpecies = null;
						if (polarity == IonPolarity.Positive)
						{
							psetSpecies = psetPositiveSpecies;
						}
						else
						{
							psetSpecies = psetNegativeSpecies;
						}
					
						results = ((ICpdDatabase)this).SearchMassAndRT(cpdMass, rt, psetDatabase, psetSearch, psetIdScoring, psetSpecies);
					}
				}
				if (null != results)
				{
					// The hits come back in seconds at zero delay. This shifts them back to the
					// compound's delay and unit so they line up with the compound.
					IAdjustDelayTime adjustableHits = results;
					adjustableHits.AdjustDelayTime(0.0, delayTime);
					IConvertibleValueContainer hits = results;
					IPSetUnits psetUnits = new PSetUnits();
                    psetUnits.ChromXValueUnitType = chromXUnit;
                    hits.ConvertUnits(psetUnits, compoundUnitConverter);
				}

				return results;
			}
			finally
			{
				FXDataBase.UnitConverterDelayRestore(compoundUnitConverter, saveDelay);
			}
		}

		/// <summary>
		/// Method to search a database for compounds in the database with masses and retention times matching a compound in the TheUnknownsSummary.
		/// The compounds returned should have the same chromatographic peak.
		/// </summary>
		/// <param name="cpdToSearch">Unknown compound that is to be searched</param>
		/// <param name="spectrum">Mass spectrum from which the comound was detected.</param>
		/// <param name="psetDatabase">Parameter set identifying the source database to be searched</param>
		/// <param name="psetSearch">Parameter set that describes how the search should be conducted</param>
		/// <param name="psetIdScoring">Parameter set to define how to score the mass isotope match scores.</param>
		/// <param name="psetPositiveSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For positive mode compounds</param>
		/// <param name="psetNegativeSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For negative mode compounds</param>
		/// <param name="psetCharge">Parameter set to be used to determine charge of a target compound, if cpd's charge state has not been assigned. If null, application default values or user visible settings are used.</param>
		/// <returns>Search hits in the compound database that match the compound</returns>
		ICpdDbSearchResults ICpdDatabase.SearchCompound(ICompound cpdToSearch, 
													IMassSpectrum spectrum, 
													IPSetCpdDatabase psetDatabase, 
													IPSetCpdDbSearch psetSearch, 
													IPSetIdentityScoring psetIdScoring, 
													IPSetProbableSpecies psetPositiveSpecies,
													IPSetProbableSpecies psetNegativeSpecies, IPSetChargeStateAssignment psetCharge)
		{
			ICpdDbSearchResults results = null;

			if (cpdToSearch == null)
			{
				throw new ArgumentNullException("cpdToSearch");
			}
			if (spectrum == null)
			{
				throw new ArgumentNullException("spectrum");
			}
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}

			double delayTime = 0.0;
			DataUnit chromXUnit = DataUnit.Second;
			if (cpdToSearch is Compound)
			{
				delayTime = ((Compound)cpdToSearch).DelayTime;
				chromXUnit = ((Compound)cpdToSearch).CurrentUnit(DataValueType.RTorAcqTime);
			}
			IUnitsConverter compoundUnitConverter = cpdToSearch;
			double saveDelay = FXDataBase.UnitConverterDelayChange(ref compoundUnitConverter, delayTime);
			try
			{
				ICpdDbAccessor accessor = DbAccessor(psetDatabase);
				if (null != accessor)
				{
					double rt = CpdRt(cpdToSearch);
					rt = compoundUnitConverter.Convert(chromXUnit, DataUnit.Second, rt);
					rt = DelayCalculator.Adjust(delayTime, 0.0, DataUnit.Second, rt);

					IonPolarity polarity = MsCpdIonPolarity(cpdToSearch, spectrum);
					IPSetProbableSpecies psetSpecies = null;
					if (polarity == IonPolarity.Positive)
					{
						psetSpecies = psetPositiveSpecies;
					}
					else
					{
						psetSpecies = psetNegativeSpecies;
					}
					CpdMiningAlgorithm miningAlgorithm = cpdToSearch.CpdMiningAlgorithm;
					// Compounds with this tag are searched the same way as split-run MS/MS
					// compounds.
					if (miningAlgorithm == CpdMiningAlgorithm.GenFormulaTagRecent)
						miningAlgorithm = CpdMiningAlgorithm.SplitRun;
					else if (miningAlgorithm == CpdMiningAlgorithm.Unspecified)
					{
						ISpecDescription specDescription = spectrum.Description;
						if (specDescription.SpecType == SpecType.MFE)
							miningAlgorithm = CpdMiningAlgorithm.FormulaConfirm;
					}
					switch (miningAlgorithm)
					{
						case CpdMiningAlgorithm.Unspecified:
							break;
						case CpdMiningAlgorithm.FormulaConfirm:
							results = SearchFindByFormulaCpd(cpdToSearch, spectrum, rt, psetSearch, psetIdScoring, psetSpecies, accessor);
							break;
						case CpdMiningAlgorithm.BasicMfe:
						case CpdMiningAlgorithm.MFEwithSIR:
						case CpdMiningAlgorithm.PeptideMakerDerived:
							results = SearchMfeCpd(cpdToSearch, spectrum, rt, psetSearch, psetIdScoring, psetSpecies, accessor);
							break;
						case CpdMiningAlgorithm.AutoMsMs:
						case CpdMiningAlgorithm.SimpleMsMs:
						case CpdMiningAlgorithm.SplitRun:
							results = SearchMsMsCompound(cpdToSearch, spectrum, accessor, psetSearch, psetIdScoring, psetPositiveSpecies, psetNegativeSpecies, psetCharge);
							break;
						case CpdMiningAlgorithm.Deconvolution:
							throw new Exception(Resources.DatabaseSearch_DeconvolutionCpds__Not_Supported);
					}	
				}
				// Highlighting runs inside the try so it happens before the hits are converted
				// back to the compound's units.
				SetBestAsHighlighted(results);

				if (null != results)
				{
					IAdjustDelayTime adjustableHits = results;
					adjustableHits.AdjustDelayTime(0.0, delayTime);
					IConvertibleValueContainer hits = results;
					IPSetUnits psetUnits = new PSetUnits();
					psetUnits.ChromXValueUnitType = chromXUnit;
					hits.ConvertUnits(psetUnits, compoundUnitConverter);
				}
				
				return results;
			}
			finally
			{
				FXDataBase.UnitConverterDelayRestore(compoundUnitConverter, saveDelay);
			}
		}

		/// <summary>
		/// Method to search a database for compounds in the database with masses and retention times
		/// matching the peaks in a spectrum.  The peaks can be limited by setting mz values to search.
		/// </summary>
		/// <param name="spectrum">Mass spectrum from which hits are to be automatically determined</param>
		/// <param name="mzValuesToSearch">An array of m/z values to search.  If empty or null, the method will search
		/// the psetSearch.NumPeaksToSearch largest peaks in the mass spectrum</param>
		/// <param name="psetDatabase">Parameter set identifying the source database to be searched</param>
		/// <param name="psetSearch">Parameter set that describes how the search should be conducted</param>
		/// <param name="psetIdScoring">Parameter set to define how to score the mass isotope match scores.</param>
		/// <param name="psetPositiveSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For positive mode compounds</param>
		/// <param name="psetNegativeSpecies">Parameter set that defines how to form search species from the neutral formula and m/z inside cpdToSearch.  For negative mode compounds</param>
		/// <param name="psetCharge">Parameter set to be used to determine charge of the target compound, if charge state has not been assigned. If null, application default values or user visible settings are used.</param>
		/// <param name="psetTofPeakFinder">Parameter set to be used to adjust the TOF peak picker algorithm parameters. If null, application default values or user visible settings are used.</param>
		/// <returns>Search hits in the compound database that match the compound</returns>
		ICpdDbSearchResults ICpdDatabase.SearchPeak(IMassSpectrum spectrum, 
													double[] mzValuesToSearch, 
													IPSetCpdDatabase psetDatabase, 
													IPSetCpdDbSearch psetSearch, 
													IPSetIdentityScoring psetIdScoring, 
													IPSetProbableSpecies psetPositiveSpecies,
													IPSetProbableSpecies psetNegativeSpecies, 
													IPSetChargeStateAssignment psetCharge, 
													IPSetTofPeakFinder psetTofPeakFinder)
		{
			// Results start empty, not null, so the delay and unit conversion below always has an
			// object to work on, even when no accessor exists.
			ICpdDbSearchResults results = new CpdDbSearchResults();
			if (spectrum == null)
			{
				throw new ArgumentNullException("spectrumToSearch");
			}
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}

			IMassSpecDescription description = spectrum.Description;
			if (null == description)
			{
				throw new Exception("Encountered a mass spectrum without a description!");
			}

			double delayTime = spectrum.DelayTime;
			DataUnit chromXUnit = DataUnit.Second;
			RangeCollection acqRanges = description.AcqTimeRanges;
			if (null != acqRanges)
			{
				chromXUnit = acqRanges.DataUnit;
			}
			IUnitsConverter specUnitConverter = ((IXYData)spectrum).AcquisitionMetaData;
			double saveDelay = FXDataBase.UnitConverterDelayChange(ref specUnitConverter, delayTime);
			try
			{
				ICpdDbAccessor accessor = DbAccessor(psetDatabase);
				if (null != accessor)
				{
					double rt = Double.NaN;
					// The RT is NaN unless the spectrum covers exactly one acquisition range; see
					// RepresentativeSpectrumRt.
					rt = RepresentativeSpectrumRt(spectrum);
					if (!Double.IsNaN(rt))
					{
						rt = specUnitConverter.Convert(chromXUnit, DataUnit.Second, rt);
						rt = DelayCalculator.Adjust(delayTime, 0.0, DataUnit.Second, rt);
					}

					if (DoSearchByFormula(psetSearch))
					{
						results = SearchPeakByFormula(spectrum, mzValuesToSearch, accessor, psetSearch, psetCharge, psetTofPeakFinder, psetIdScoring, rt);
					}
					else
					{
						// formula is not required or will not not be used
						// find out the polarity of the spectrum
						IonPolarity specPol = MsCpdIonPolarity(null, spectrum);
						if (specPol == IonPolarity.Bipolar)
						{
							throw new Exception("Encountered a mass spectrum without an ion polarity!");
						}

						// now select a pset that corresponds to the polarity of the spectrum
						IPSetProbableSpecies psetSpecies = null;
						if (specPol == IonPolarity.Negative)
						{
							if (psetNegativeSpecies == null)
							{
								throw new ArgumentNullException("psetNegativeSpecies");
							}
							else
							{
								psetSpecies = psetNegativeSpecies;
							}
						}
						else
						{
							if (psetPositiveSpecies == null)
							{
								throw new ArgumentNullException("psetPositiveSpecies");
							}
							else
							{
								psetSpecies = psetPositiveSpecies;
							}
						}

						// Only search by rt if we have retention time ranges from the spectrum.  If everything
						// is setup to search by mass and formula, then we can use formula.  If spectrum has
						// rt's and everything is setup to also use formula, we must search by formula and
						// ignore the rt information of the spectrum because we can't search by both rt and formula.
						bool doSearchByRtRequired = DoSearchByRtRequired(psetSearch);
						bool doSearchByRtOptional = DoSearchByRtOptional(psetSearch);
						IPSetCpdDbSearch psetSearchNoRt = psetSearch;
						// When RT searching is configured but the spectrum has no RT, a cloned
						// parameter set with only the mass and formula bits is used, so
						// SearchAllSpecies does not throw on NaN. The caller's parameter set is
						// left unchanged.
						if (doSearchByRtRequired || doSearchByRtOptional)
						{
							// This takes care of the case where we are searching by formula and rt, but the spectrum
							// has no associated rt information.  In that case, search by formula instead of formula
							// and rt.
							if (Double.IsNaN(rt))
							{
								psetSearchNoRt = psetSearch.Clone();
								CpdDbSearchFields searchFields = CpdDbSearchFields.None;
								if (DoSearchByMass(psetSearch))
								{
									searchFields |= CpdDbSearchFields.Mass;
								}
								if (DoSearchByFormula(psetSearch))
								{
									searchFields |= CpdDbSearchFields.RadicalFormula;
								}
								psetSearchNoRt.SearchFields = searchFields;
								doSearchByRtRequired = false;
								doSearchByRtOptional = false;
							}
						}

						// If there are specific m/z's to search, make a list of them.  If there are no 
						// specific m/z's to search, then search the largest n peaks
						double[] mzToSearch = null;
						if (null != mzValuesToSearch && mzValuesToSearch.Length > 0)
						{
							mzToSearch = mzValuesToSearch;
						}
						else
						{
							// Without explicit m/z values, the largest peaks are used after
							// deisotoping, so isotopes of one ion are not searched twice.
							int numPeaksToSearch = (int)psetSearch.MaxPeaksToSearch;
							List<IPeak> largestPeaks = GetNLargestDeisotopedPeaks(spectrum, numPeaksToSearch);
							mzToSearch = new double[largestPeaks.Count];
							for (int i = 0; i < largestPeaks.Count; ++i)
							{
								mzToSearch[i] = largestPeaks[i].CenterX;
							}
						}

						// At this point, we know how we are going to search the mass spectrum and are ready to start finding compounds in the database
						// that match the above criteria
						if (null == psetCharge)
						{
							throw new ArgumentNullException("psetCharge");
						}
						MsUtilities msUtilities = new MsUtilities(psetCharge, psetTofPeakFinder);
						for (int i = 0; i < mzToSearch.Length; ++i)
						{
							// (If a peak doesn't exist at the mz value, msutilities will create it)
							CpdMiningAlgorithm miningAlgorithm = ((IDescription)spectrum.Description).CpdMiningAlgorithm;
							double userMz = mzToSearch[i];
							double tolerancePpm = msUtilities.MzMatchTolerance(userMz, miningAlgorithm);
							// The search m/z snaps to the nearest peak within the ppm tolerance.
							// Per the note above, a peak is created when none exists there.
							IMsPeak userPk = msUtilities.ClosestExistingOrNewPeak(userMz, spectrum, tolerancePpm);
							if (null != userPk)
							{
								userMz = userPk.CenterX;
								int charge = 0;
								if (((IResultAttributes)userPk).HasValue(ResultAttribute.QuadApexChargeState))
								{
									charge = Math.Abs(userPk.ChargeState);
								}
								string speciesString = null;

								List<IMsPeak> cluster = msUtilities.GetClusterPeaks(spectrum, userMz, userPk.Height, charge, speciesString);
								IList<SpectralPeak> clusterSpectralPeaks = msUtilities.PeakListToSpectralPeakList(cluster);
								double reportMz = userMz;
								if (null != clusterSpectralPeaks && clusterSpectralPeaks.Count > 0)
								{
									// The reported m/z is the first peak of the cluster, which can
									// differ from the requested m/z when that value fell on an
									// isotope.
									reportMz = clusterSpectralPeaks[0].CentroidMZ;
								}
	
								List<SearchSpecies> searchSpecies = FormSearchSpeciesList(reportMz, charge, specPol, psetSpecies, psetSearch);
								List<SearchResult> speciesResults = SearchAllSpecies(accessor, searchSpecies, rt, psetSearchNoRt);
								// Scoring and trimming use psetSearchNoRt so they agree with how
								// the database was actually searched.
								AssignScores(speciesResults, psetSearchNoRt, psetIdScoring, clusterSpectralPeaks);
								bool trimResults = psetSearchNoRt.LimitNumberOfHits;
								if (trimResults)
								{
									speciesResults = TrimResults(speciesResults, psetSearchNoRt.MaxHits);
								}
								ICpdDbSearchHitList resultsForIon = CreateHitList(accessor, speciesResults);
								resultsForIon.Mz = reportMz;
								results.Add(resultsForIon);
							}
						}
					}
				}

				SetBestAsHighlighted(results);

				IAdjustDelayTime adjustableHits = results;
				adjustableHits.AdjustDelayTime(0.0, delayTime);
				IConvertibleValueContainer hits = results;
				IPSetUnits psetUnits = new PSetUnits();
				psetUnits.ChromXValueUnitType = chromXUnit;
				hits.ConvertUnits(psetUnits, specUnitConverter);

				return results;
			}
			finally
			{
				FXDataBase.UnitConverterDelayRestore(specUnitConverter, saveDelay);
			}
		}

		/// <summary>
		/// Sorting class for peak list.  Sorts based on peak center (m/z).
		/// </summary>
		class PeakComparerCenterX : IComparer<IPeak> 
		{
			int IComparer<IPeak>.Compare(IPeak x, IPeak y)
			{
				double xValue = x.CenterX;
				double yValue = y.CenterX;

				return xValue.CompareTo(yValue);
			}
		}

		/// <summary>
		/// Sorting class for peak list.  Sorts based on peak height.
		/// </summary>
		class PeakComparerHeight :IComparer<IPeak> 
		{
			int IComparer<IPeak>.Compare(IPeak x, IPeak y)
			{
				double xValue = x.Height;
				double yValue = y.Height;

				return xValue.CompareTo(yValue);
			}
		}

        /// <summary>
        /// Method to return the n largest peaks in a mass spectrum, but nevertheless limited by the deisotoping set.
        /// </summary>
        /// <param name="spectrum">Mass spectrum to search</param>
        /// <param name="maxNumToReturn">Maximum number of deisotoped peaks to return</param>
        private static List<IPeak> GetNLargestDeisotopedPeaks(IMassSpectrum spectrum, int maxNumToReturn)
        {
            List<IPeak> largestPeaks = new List<IPeak>();
            IPeakList peakList = spectrum.PeakList;
            if (null == peakList)
            {
                return largestPeaks;
            }
            // As we are performing deisotoping before the search, we have to look at more peaks,
            // knowing that deisotoping will remove some peaks
            int numToLookFor = maxNumToReturn;
            bool done = false;
            // The loop asks for one more candidate each round until deisotoping leaves exactly
            // maxNumToReturn peaks or the whole list has been tried. On a large spectrum this can
            // take many rounds, each re-running deisotoping.
            while (!done)
            {
                List<int> peaksToSearch = peakList.PeaksWithLargestValue(ResultAttribute.PeakHt, numToLookFor);
                List<IPeak> candidatePks = new List<IPeak>();
                for (int i = 0; i < peaksToSearch.Count; ++i)
                {
                    candidatePks.Add(peakList.PeakWithID(peaksToSearch[i]));
                }
                candidatePks = DeisotopeListOfPeaks(candidatePks);
                if (candidatePks.Count == maxNumToReturn)
                {
                    largestPeaks = candidatePks;
                    done = true;
                }
                else
                {
                    // Once every peak has been considered, whatever survived is returned, even if
                    // that is fewer than requested.
                    if (numToLookFor >= peakList.Count)
                    {
                        largestPeaks = candidatePks;
                        done = true;
                    }
                    else
                    {
                        ++numToLookFor;
                    }
                }
            }

            return largestPeaks;
        }

		private static bool CompoundIsFormulaCompound(ICompound cpd)
		{
			if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.FormulaConfirm)
			{
				return true;
			}
			
			return false;
		}

		private static List<IPeak> DeisotopeListOfPeaks(List<IPeak> inPeaks)
		{
			List<IPeak> outPeaks = new List<IPeak>();

			// The list is sorted by m/z in place, so the caller's list order changes. For each
			// isotope parent ID, the lowest-m/z peak is the one kept.
			inPeaks.Sort(new CpdDatabase.PeakComparerCenterX());

			List<int> parentIDsAlreadySeen = new List<int>();

			foreach (IPeak pk in inPeaks)
			{
				IResultAttributes ira = pk as IResultAttributes;
                // Peaks without a parent ID always pass; only peaks sharing a parent ID are
                // collapsed to one.
                if (!(ira.HasValue(ResultAttribute.IsotopeParentPeakID)))
				{
					outPeaks.Add(pk);
					continue;
				}

				int pid = (int)ira.Value(ResultAttribute.IsotopeParentPeakID);
				if (parentIDsAlreadySeen.Contains(pid))
				{
					continue;
				}
				parentIDsAlreadySeen.Add(pid);
				outPeaks.Add(pk);
			}

			return outPeaks;
		}

		private static double RepresentativeSpectrumRt(IMassSpectrum spectrum)
		{
			double rt = double.NaN;
			
			IMassSpecDescription specDescription = spectrum.Description;
			if (null == specDescription)
			{
				throw new Exception ("Encountered a mass spectrum without a description!");
			}
			RangeCollection acqRanges = specDescription.AcqTimeRanges;
			// A representative RT exists only for exactly one acquisition range: the midpoint,
			// e.g. 2.0–3.0 gives 2.5. Zero or several ranges, or no
			// AcqTimeRanges at all, give NaN.
			if (null != acqRanges && 1 == acqRanges.Count)
			{
				IRange range = acqRanges[0];
				rt = (range.Start + range.End) / 2.0;
			}

			return rt;
		}

		/// <summary>
		/// Internal class to contain search species ion
		/// </summary>
		class SearchSpecies
		{
			private string m_speciesString;
			private double m_massToSearch;
			private bool m_searchAsCation;
			private bool m_searchAsAnion;
			private bool m_isSimpleIon;

			public SearchSpecies()
			{
				m_speciesString = string.Empty;
				m_massToSearch = 0.0;
				m_searchAsAnion = false;
				m_searchAsCation = false;
				m_isSimpleIon = false;
			}

			// species string is set when searching a mass spectrum (unknown cpd DBS) and
			// represents the type of ion detected (/cpd1, /2M+H, etc)
			public string SpeciesString
			{
				get
				{
					return m_speciesString;
				}
				set
				{
					m_speciesString = value;
				}
			}

			public double MassToSearch
			{
				get
				{
					return m_massToSearch;
				}
				set
				{
					m_massToSearch = value;
				}
			}

			public bool SearchAsAnion
			{
				get
				{
					return m_searchAsAnion;
				}
				set
				{
					m_searchAsAnion = value;
				}
			}

			public bool SearchAsCation
			{
				get
				{
					return m_searchAsCation;
				}
				set
				{
					m_searchAsCation = value;
				}
			}

			/// <summary>
			/// Flag set to indicate that the mass to search is the neutral m/z of a single ion that carries
			/// no modifier, e.g. a radical cation or anion.
			/// </summary>
			public bool IsSimpleIon
			{
				get
				{
					return m_isSimpleIon;
				}
				set
				{
					m_isSimpleIon = value;
				}
			}
		}

		/// <summary>
		/// Internal class to contain search species ion and a counter of matches.  Note that the class
		/// enhances the compound database but is not saved as part of the database.
		/// </summary>
		class SearchResult
		{
			private SearchSpecies m_searchSpecies;
			private ICpdDbSearchHit m_hit;
			private double m_massMatch;
			private double m_rtMatch;
			private double m_abundMatch;
			private double m_spacingMatch;
			private double m_searchedMass;
			private double m_searchedRt;

			/// <summary>
			/// Results with no match score sort below scored ones, and scored ones sort by
			/// ascending score. Callers reverse the sorted list to put the best first.
			/// </summary>
			static public int Compare(SearchResult x, SearchResult y)
			{
				bool xHasScore = ((IResultAttributes)x.Hit).HasValue(ResultAttribute.MatchScore);
				bool yHasScore = ((IResultAttributes)y.Hit).HasValue(ResultAttribute.MatchScore);
				if (false == xHasScore && false == yHasScore)
				{
					return 0;
				}
				if (xHasScore && ! yHasScore)
				{
					return 1;
				}
				else if (! xHasScore)
				{
					if (yHasScore)
					{
						return -1;
					}
				}

				double xScore = x.Hit.MatchScore;
				double yScore = y.Hit.MatchScore;
				return xScore.CompareTo(yScore);
			}

			public SearchResult()
			{
				m_searchSpecies = null;
				m_hit = null;
				m_rtMatch = Double.NaN;
				m_massMatch = Double.NaN;
				m_abundMatch = Double.NaN;
				m_spacingMatch = Double.NaN;
				m_searchedMass = Double.NaN;
				m_searchedRt = Double.NaN;
			}

			public SearchResult(SearchSpecies species)
			{
				m_searchSpecies = species;
				m_hit = null;
				m_rtMatch = Double.NaN;
				m_massMatch = Double.NaN;
				m_abundMatch = Double.NaN;
				m_spacingMatch = Double.NaN;
				m_searchedMass = species.MassToSearch;
				m_searchedRt = Double.NaN;
			}



			public SearchSpecies SearchSpecies
			{
				get
				{
					return m_searchSpecies;
				}
			}

			public ICpdDbSearchHit Hit
			{
				get
				{
					return m_hit;
				}
				set
				{
					m_hit = value;
				}
			}

			public double MassScore
			{
				get
				{
					return m_massMatch;
				}
				set
				{
					m_massMatch = value;
				}
			}

			public double RtScore
			{
				get
				{
					return m_rtMatch;
				}
				set
				{
					m_rtMatch = value;
				}
			}

			public double AbundanceScore
			{
				get
				{
					return m_abundMatch;
				}
				set
				{
					m_abundMatch = value;
				}
			}

			public double SpacingScore
			{
				get
				{
					return m_spacingMatch;
				}
				set
				{
					m_spacingMatch = value;
				}
			}

			public double SearchedMass
			{
				get
				{
					return m_searchedMass;
				}
				set
				{
					m_searchedMass = value;
				}
			}

			public double SearchedRt
			{
				get
				{
					return m_searchedRt;
				}
				set
				{
					m_searchedRt = value;
				}
			}

		}

		/// <summary>
		/// Structure to hold cluster information
		/// </summary>
		class IsotopeCluster
		{
			private List<SpectralPeak> m_spectralPeakList;
			private ISpeciesDefinition m_species;
			private int m_chargeState;
			private IonPolarity m_polarity;

			public IsotopeCluster()
			{
				m_spectralPeakList = null;
				m_species = null;
				m_chargeState = 0;
				m_polarity = IonPolarity.Positive;
			}

			public List<SpectralPeak> SpectralPeakList
			{
				get
				{
					return m_spectralPeakList;
				}
				set
				{
					m_spectralPeakList = value;
				}
			}

			public ISpeciesDefinition Species
			{
				get
				{
					return m_species;
				}
				set
				{
					m_species = value;
				}
			}

			public int ChargeState
			{
				get
				{
					return m_chargeState;
				}
				set
				{
					// The charge is stored unsigned; polarity is kept separately in IonPolarity.
					m_chargeState = Math.Abs(value);
				}
			}

			public IonPolarity IonPolarity
			{
				get
				{
					return m_polarity;
				}
				set
				{
					m_polarity = value;
				}
			}
		}

		/// <summary>
		/// Structure to hold cluster information
		/// </summary>
		class IonClusterInfo
		{
			private int m_clusterID;
			private double m_lowestMz;
			private double m_lowestMzAbundance;
			private double m_maxClusterHeight;
			private string m_speciesString;
			private bool m_isSaturated;
			private int m_chargeState;
			private IonPolarity m_polarity;

			public IonClusterInfo()
			{
				// -1 means no cluster ID has been assigned; formula-confirm clusters never set
				// one.
				m_clusterID = -1;
				m_chargeState = 0;
				m_lowestMz = 0.0;
				m_lowestMzAbundance = 0.0;
				m_maxClusterHeight = 0.0;
				m_isSaturated = false;
				m_speciesString = string.Empty;
				m_polarity = IonPolarity.Positive;
			}

			public int ClusterID
			{
				get
				{
					return m_clusterID;
				}
				set
				{
					m_clusterID = value;
				}
			}

			public int ChargeState
			{
				get
				{
					return m_chargeState;
				}
				set
				{
					// The charge is stored as a magnitude, so negative-mode charge states compare
					// with the 0 "unknown" test the same way positive ones do.
					m_chargeState = Math.Abs(value);
				}
			}

			public double MaxHeight
			{
				get
				{
					return m_maxClusterHeight;
				}
				set
				{
					m_maxClusterHeight = value;
				}
			}

			public IonPolarity IonPolarity
			{
				get
				{
					return m_polarity;
				}
				set
				{
					m_polarity = value;
				}
			}

			public bool IsSaturated
			{
				get
				{
					return m_isSaturated;
				}
				set
				{
					m_isSaturated = value;
				}
			}

			public double LowestMz
			{
				get
				{
					return m_lowestMz;
				}
				set
				{
					m_lowestMz = value;
				}
			}

			public double LowestMzAbundance
			{
				get
				{
					return m_lowestMzAbundance;
				}
				set
				{
					m_lowestMzAbundance = value;
				}
			}

			public string SpeciesString
			{
				get
				{
					return m_speciesString;
				}
				set
				{
					m_speciesString = value;
				}
			}
		}

		/// <summary>
		/// Performs a compound database search using the formula of a compound.
		/// </summary>
		/// <param name="cpdToSearch">Compound to be searched</param>
		/// <param name="spectrum">Mass spectrum containing the peaks</param>
		/// <param name="rt">The observed chromatographic retension time</param>
		/// <param name="psetSearch">Parameter set used to control the search</param>
		/// <param name="psetIdScoring">Parameter set used to configure the match scoring</param>
		/// <param name="psetSpecies">Parameter set defining how to scale up the ion's base mass to create list of ions to search</param>
		/// <param name="accessor">Accessor to be used to open the database</param>
		/// <returns>Returns compound database search hits</returns>
		private ICpdDbSearchResults SearchFindByFormulaCpd(ICompound cpdToSearch,
														   IMassSpectrum spectrum, 
														   double rt,
														   IPSetCpdDbSearch psetSearch,
														   IPSetIdentityScoring psetIdScoring,
														   IPSetProbableSpecies psetSpecies,
														   ICpdDbAccessor accessor)
		{
			ICpdDbSearchResults results = new CpdDbSearchResults();
			UserMessage msg = null;

			bool foundMass;
			IsotopeCluster cluster = GetBestTgtCpdIsotopeCluster(spectrum, out foundMass);
			
			if (DoSearchByFormula(psetSearch))
			{
				return SearchCpdByFormula(cpdToSearch, cluster, accessor, psetSearch, psetIdScoring);
			}
			else
			{
				bool hasMass = cpdToSearch.HasKnownMass;
				if (hasMass)
				{
					// A neutral-mass search runs only when the formula-confirm data yielded an
					// unambiguous mass; otherwise the ion-based search below is tried.
					if (foundMass)
					{
						// make sure I know enough to create a search species list, skip search if not.
						return SearchWithNeutralMass(CpdKnownMass(cpdToSearch), rt, cluster, accessor, psetSearch, psetIdScoring, psetSpecies);
					}
				}
				
				// do an ion mass search if we know which ion was observed in the data, because otherwise we
				// might ask to search hundreds of thousands of possible species in a database, most of
				// which were not observed.
				//
				if (null != cluster && null != cluster.Species && null != cluster.SpectralPeakList && cluster.SpectralPeakList.Count > 0)
				{
					double mz = cluster.SpectralPeakList[0].CentroidMZ;
					ISpeciesDefinition species = cluster.Species;
					IPSetProbableSpecies pset = ExpandPSetSpecies(psetSpecies, species);
					IonPolarity polarity = MsCpdIonPolarity(cpdToSearch, spectrum);
					List<SearchSpecies> searchSpecies = FormSearchSpeciesList(mz, cluster.ChargeState, polarity, pset, psetSearch);
					List<SearchResult> speciesResults = SearchAllSpecies(accessor, searchSpecies, rt, psetSearch);
					AssignScores(speciesResults, psetSearch, psetIdScoring, cluster.SpectralPeakList);
					bool trimResults = psetSearch.LimitNumberOfHits;
					if (trimResults)
					{
						speciesResults = TrimResults(speciesResults, psetSearch.MaxHits);
					}
					ICpdDbSearchHitList resultsForIon = CreateHitList(accessor, speciesResults);
					resultsForIon.Mz = mz;
					results.Add(resultsForIon);
					return results;
				}

				// Reached when there is neither an unambiguous mass nor an observed ion species,
				// so there is nothing specific enough to search.
				msg = new UserMessage(0, string.Empty, ProgramModule.NotSet, CoreDBSearchMessages.Msg_MustSearchByFormula);
				throw new MSDAApplicationException(msg);

			}

			
		}

		/// <summary>
		/// Performs a compound database search using the formula of a compound.
		/// </summary>
		/// <param name="cpdToSearch">Compound to be searched</param>
		/// <param name="spectrum">Mass spectrum containing the peaks</param>
		/// <param name="rt">The observed chromatographic retension time</param>
		/// <param name="psetSearch">Parameter set used to control the search</param>
		/// <param name="psetIdScoring">Parameter set used to configure the match scoring</param>
		/// <param name="psetSpecies">Parameter set defining how to scale up the ion's base mass to create list of ions to search</param>
		/// <param name="accessor">Accessor to be used to open the database</param>
		/// <returns>Returns compound database search hits</returns>
		private ICpdDbSearchResults SearchMfeCpd(ICompound cpdToSearch, 
												 IMassSpectrum spectrum, 
												 double rt,
												 IPSetCpdDbSearch psetSearch, 
												 IPSetIdentityScoring psetIdScoring,
												 IPSetProbableSpecies psetSpecies,
												 ICpdDbAccessor accessor)
		{
			// This object is never used; every path returns a result built elsewhere or throws.
			new CpdDbSearchResults();

			bool massIsUnambiguous;
			IsotopeCluster cluster = GetBestMfeIsotopeCluster(spectrum, out massIsUnambiguous);

			// Always search by formula if that option is selected
			if (DoSearchByFormula(psetSearch))
			{
				return SearchCpdByFormula(cpdToSearch, cluster, accessor, psetSearch, psetIdScoring);
			}


			// Standard settings options
			if (! cpdToSearch.HasKnownMass)
			{
				throw new NotImplementedException("Database search (by mass) of MFE compound without assigned mass is not supported");
			}

			// we have a mass!
			//
			if (massIsUnambiguous || null == psetSpecies)
			{
				return SearchWithNeutralMass(CpdKnownMass(cpdToSearch), rt, cluster, accessor, psetSearch, psetIdScoring, psetSpecies);
			}

			
			// If mass is ambiguous, check to see if we know the ion of the compound
			if (null != cluster && null != cluster.Species && null != cluster.SpectralPeakList && cluster.SpectralPeakList.Count > 0)
			{
				// we know the mass and ion too...
				return SearchWithIonMz(cluster, rt, psetSearch, psetIdScoring, psetSpecies, accessor);
	
			}

			throw new InvalidOperationException("Database search (by mass) of MFE compound without peaks is not permitted");
			
		}

		private IPSetProbableSpecies ExpandPSetSpecies(IPSetProbableSpecies pset, ISpeciesDefinition sd)
		{
			// The parameter set is cloned, and the observed species is merged into the clone:
			// dimer or trimer switched on, charge range widened to include the observed z, and its
			// modifier activated or added. The clone's charge carriers list is changed in place.
			IPSetProbableSpecies expandedPset = pset.Clone();
			if (2 == sd.BaseCount)
			{
				expandedPset.IncludeDimers = true;
			}
			if (3 == sd.BaseCount)
			{
				expandedPset.IncludeTrimers = true;
			}
			IRange chargeRange = expandedPset.ChargeStateRange;
			double start = chargeRange.Start;
			double end = chargeRange.End;
			// Example: species with ElectronCount -2 (a 2+ ion) and range 1..1 becomes 1..2.
			double spectrumZ = Math.Abs((double)(-sd.ElectronCount));
			if (spectrumZ < start)
			{
				start = spectrumZ;
			}
			if (spectrumZ > end)
			{
				end = spectrumZ;
			}
			IRange expandedChargeRange = new MinMaxRange(start, end);
			expandedPset.ChargeStateRange = expandedChargeRange;


			string speciesModifierFormula = sd.ModifierFormula;
			bool foundIt = false;
			ICoreList<ISpeciesDefinition> modifiers = expandedPset.ChargeCarriers;
			foreach (ISpeciesDefinition sdef in modifiers)
			{
				if (sdef.ModifierFormula == speciesModifierFormula)
				{
					foundIt = true;
					sdef.Active = true;
					break;
				}
			}

			if (false == foundIt)
			{
				ISpeciesDefinition modifier = new SpeciesDefinition();
				modifier.ModifierFormula = speciesModifierFormula;
				modifier.Active = true;
				modifiers.Add(modifier);
			}
			expandedPset.ChargeCarriers = modifiers;

			return expandedPset;
		}

		private List<SpectralPeak> GetClusterFromPeak(IMassSpectrum spectrum, IMsPeak userPk, IPSetChargeStateAssignment psetCharge, IPSetTofPeakFinder psetTofPeakFinder)
		{
			if (null == userPk)
			{
				return null;
			}
			MsUtilities msUtilities = new MsUtilities(psetCharge, psetTofPeakFinder);
			double userMz = userPk.CenterX;
			double userHeight = userPk.Height;
			int charge = 0;
			if (((IResultAttributes)userPk).HasValue(ResultAttribute.QuadApexChargeState))
			{
				// Unlike SearchPeak, this charge is not made absolute before building the cluster.
				charge = userPk.ChargeState;
			}
			string speciesString = null;
			List<IMsPeak> cluster = msUtilities.GetClusterPeaks(spectrum, userMz, userHeight, charge, speciesString);
			List<SpectralPeak> userPkClusterSpectralPeaks = msUtilities.PeakListToSpectralPeakList(cluster) as List<SpectralPeak>;
			return userPkClusterSpectralPeaks;
		}

		private ICpdDbSearchResults SearchFormula(string formula, 
												double observedRt,
												double observedMass,
												IsotopeCluster cluster, 
												ICpdDbAccessor accessor, 
												IPSetCpdDbSearch psetSearch, 
												IPSetIdentityScoring psetIdScoring)

		{
			ICpdDbSearchResults results = new CpdDbSearchResults();
			bool doFormulaSearch = DoSearchByFormula(psetSearch);
			if (false == doFormulaSearch)
			{
				throw new InvalidOperationException("Should not call SearchFormula when the search criteria is not for a formula search");
			}

			SearchSpecies s = new SearchSpecies();
			if (null != cluster && null != cluster.Species)
			{
				s.SpeciesString = cluster.Species.ShorthandSpeciesFormula;
			}
			else
			{
				// Without a cluster species the hit is labelled as the plain molecule.
				s.SpeciesString = "(M)";
			}
			// A NaN observed mass leaves MassToSearch at 0, and ResultsFromDataSet then does not
			// overwrite the hit mass.
			if (!Double.IsNaN(observedMass))
			{
				s.MassToSearch = observedMass;
			}

			ICpdDbSearchHitList hits = SearchForFormula(accessor, formula, s, observedRt, cluster,
				psetSearch, psetIdScoring);

			results.Add(hits);

			return results;
		}

		private ICpdDbSearchResults SearchPeakByFormula(IMassSpectrum spectrum, double[] mzValuesToSearch,
			            ICpdDbAccessor accessor, IPSetCpdDbSearch psetSearch, IPSetChargeStateAssignment psetCharge, 
			            IPSetTofPeakFinder psetTofPeakFinder, IPSetIdentityScoring psetIdScoring, double rt)
		{
            if (spectrum == null)
			{
				throw new ArgumentNullException("spectrumToSearch");
			}
			if (psetSearch == null)
			{
				throw new ArgumentNullException("psetSearch");
			}
			ICpdDbSearchResults results = new CpdDbSearchResults();

			List<IPeak> peaksToSearch = new List<IPeak>();
			IPeakList pkList = spectrum.PeakList;
			if (null != pkList)
			{
				if ((null != mzValuesToSearch) && (mzValuesToSearch.Length > 0))
				{
					// First, filter the peaks based on whether we should search them or not.  We shouldn't 
					// search peaks that have no searchable formula.  
					int startPeakIndex = -1;
					for (int i = 0; i < mzValuesToSearch.Length; ++i)
					{
						double searchMz = mzValuesToSearch[i];
						// The match window is 1 ppm of the search m/z. Example: 500.0 gives
						// ±0.0005.
						double matchTol = searchMz / 1E6;
						// The inner scan resumes after the last matched peak. This assumes both
						// the m/z list and the peak list are in ascending m/z; otherwise later
						// values are missed.
						for (int j = startPeakIndex + 1; j < pkList.Count; ++j)
						{
							if (Math.Abs(pkList[j].CenterX - searchMz) < matchTol)
							{
								IResultAttributes ira = pkList[j] as IResultAttributes;
								string peakFormula = GetSearchableFormula(ira);
								if (peakFormula != string.Empty)
								{
									startPeakIndex = j;
									peaksToSearch.Add(pkList[j]);
									break;
								}
							}
						}
					}
				}
                else
                {
                    int numPeaksToSearch = (int)psetSearch.MaxPeaksToSearch;
                    //Compute the largest peaks for pkLst.count, so we can then filter the de-isotoped, non futile peaks ourselves
                    List<IPeak> largestPeaks = GetNLargestDeisotopedPeaks(spectrum, pkList.Count);
                    largestPeaks.Sort(new PeakComparerHeight());
                    largestPeaks.Reverse(); // make sure the largest is first

                    int cntr = 0;
                    for (int i = 0; i < largestPeaks.Count; ++i)
                    {
                        IResultAttributes ira = largestPeaks[i] as IResultAttributes;
                        string peakFormula = GetSearchableFormula(ira);
                        if (peakFormula != string.Empty) //skip futile
                        {
                            peaksToSearch.Add(largestPeaks[i]);
                            cntr++;
                            if (cntr >= numPeaksToSearch)
                                break;
                        }

                    }
                }
			}

			foreach (IPeak pk in peaksToSearch)
			{
				IMsPeak msPk = pk as IMsPeak;
				IResultAttributes ira = pk as IResultAttributes;
				double peakMz = pk.CenterX;
				
				string peakFormula = GetSearchableFormula(ira);
				if (peakFormula == string.Empty)
				{
					continue;
				}
				string peakSpecies = string.Empty;
				if (ira.HasValue(ResultAttribute.NeutralFormula))
				{
					peakSpecies = msPk.TargetCpdIonSpecies;
				}
				else if (ira.HasValue(ResultAttribute.Formula))
				{
					peakSpecies = msPk.GeneratedFormulaIonSpecies;
				}
				ISpeciesDefinition species = SpeciesDefinition.Parse(peakSpecies);
				Molecule formulaMolecule = Molecule.Parse(peakFormula);
				// The modifier is subtracted from the formula so that a formula stored for the ion
				// becomes the neutral formula that is searched. Example: ModifierCount 1 with
				// modifier H removes one H.
				if (0 != species.ModifierCount)
				{
					Molecule modifier = Molecule.Parse(species.ModifierFormula);
					int modifierCount = - species.ModifierCount;
					formulaMolecule.Add(modifier, modifierCount);
				}
				string searchFormula = formulaMolecule.Formula;

				SearchSpecies s = new SearchSpecies();
				s.SpeciesString = species.ShorthandSpeciesFormula;
				s.MassToSearch = species.NeutralMassOfM(peakMz);

				// Extract the isotope cluster around the peak so that the isotope pattern can be scored
				IsotopeCluster cluster = new IsotopeCluster();
				cluster.SpectralPeakList = GetClusterFromPeak(spectrum, msPk, psetCharge, psetTofPeakFinder);
				cluster.ChargeState = Math.Abs(species.ElectronCount);
				// A positive electron count means extra electrons, so the ion is negative.
				if (species.ElectronCount > 0)
				{
					cluster.IonPolarity = IonPolarity.Negative;
				}
				else
				{
					cluster.IonPolarity = IonPolarity.Positive;
				}
				

				cluster.Species = species;

				ICpdDbSearchHitList hits = SearchForFormula(accessor, searchFormula, s, rt, cluster, psetSearch, psetIdScoring);
				hits.Mz = peakMz;
				results.Add(hits);
			}
			return results;
		}

		private ICpdDbSearchHitList SearchForFormula(ICpdDbAccessor accessor, string formula, SearchSpecies species, double rt, 
                                               IsotopeCluster cluster,
											   IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring)
		{
			// Before we can search the database for a formula, we must make sure we are using a standard format for the formula
			// because different formulas (like N10H20 and H20N10) can both be legit if someone doesn't follow the right
			// convention and chooses to ignore the fact that formulas must follow the Hill ordering
			string hillFormula = Molecule.CompactFormula(formula);
			// Hill ordering is preferred; the compact formula is the fallback when full parsing
			// fails, so the formula search never throws here on an odd formula.
			try
			{
				Molecule testMolecule = Molecule.ParseComplex(formula);
				hillFormula = testMolecule.HillFormula;
			}
			catch
			{
				// Intentionally left blank: if we can't parse the formula into a Molecule, the previous
				// CompactFormula is still good enough to use.
			}

            // An exact formula match is used, so hits differing only in ordering are caught by the
            // Hill normalisation above, not by the database.
            DataSet dataSet = accessor.SearchByFormula(RadicalSearchMode.FormulaExactMatch, hillFormula);
			List<SearchResult> speciesResults = ResultsFromDataSet(species, rt, dataSet);
			AssignScores(speciesResults, psetSearch, psetIdScoring, cluster);
			bool trimResults = psetSearch.LimitNumberOfHits;
			if (trimResults)
			{
				speciesResults = TrimResults(speciesResults, psetSearch.MaxHits);
			}
			ICpdDbSearchHitList results = CreateHitList(accessor, speciesResults);
			if (null != cluster && null != cluster.SpectralPeakList && cluster.SpectralPeakList.Count > 0)
			{
				results.Mz = cluster.SpectralPeakList[0].CentroidMZ;
			}
			return results;
		}

		private ICpdDbSearchResults SearchMsMsCompound(ICompound cpdToSearch, IMassSpectrum spectrum, 
							ICpdDbAccessor accessor, 
							IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring,
							IPSetProbableSpecies psetPositiveSpecies,
							IPSetProbableSpecies psetNegativeSpecies, IPSetChargeStateAssignment psetCharge)
		{
			ICpdDbSearchResults results = new CpdDbSearchResults();
			if (null == psetCharge)
			{
				throw new ArgumentNullException("psetCharge");
			}
			IPSetProbableSpecies psetSpecies = null;
			IonPolarity polarity = MsCpdIonPolarity(cpdToSearch, spectrum);
			if (polarity == IonPolarity.Negative)
			{
				psetSpecies = psetNegativeSpecies;
				if (null == psetSpecies)
				{
					throw new ArgumentNullException("psetNegativeSpecies");
				}
			}
			else
			{
				psetSpecies = psetPositiveSpecies;
				if (null == psetSpecies)
				{
					throw new ArgumentNullException("psetPositiveSpecies");
				}
			}


			IResultAttributes ira = cpdToSearch;
			double rt = Double.NaN;
			// Without an apex acquisition time the RT stays NaN, which makes an RT-based search
			// throw in SearchAllSpecies.
			if (ira.HasValue(ResultAttribute.QuadApexAcqTime))
			{
				rt = cpdToSearch.RetentionTime;
			}
			if (!(cpdToSearch.SignificantIonMz > 0))
			{
				throw new Exception("Cannot search for a compound that has no neutral mass or precursor m/z assigned.");
			}
			double mzToBaseSearch = cpdToSearch.SignificantIonMz;
			int charge = 0;
			if (ira.HasValue(ResultAttribute.QuadMaximumChargeState))
			{
				charge = cpdToSearch.MaxZ;
			}
			else if (ira.HasValue(ResultAttribute.QuadMinimumChargeState))
			{
				charge = cpdToSearch.MinZ;
			}
			IPSetTofPeakFinder psetTofPeakFinder = new PSetTofPeakFinder();
			MsUtilities msUtilities = new MsUtilities(psetCharge, psetTofPeakFinder);
			CpdMiningAlgorithm miningAlgorithm = ((IDescription)spectrum.Description).CpdMiningAlgorithm;
			double tolerancePpm = msUtilities.MzMatchTolerance(mzToBaseSearch, miningAlgorithm);
			// It is important to build the cluster based on the most accurate mz to start the cluster, not
			// the reported Quad Precursor value, therefore do the cluster extraction after the peak search
			IMsPeak baseSearchPk = msUtilities.ClosestExistingOrNewPeak(mzToBaseSearch, spectrum, tolerancePpm);
			List<IMsPeak> cluster = null;
			if (null != baseSearchPk)
			{
				mzToBaseSearch = baseSearchPk.CenterX;
				double heightOfPeakToSearchCluster = baseSearchPk.Height;
				if (0 == charge && ((IResultAttributes)baseSearchPk).HasValue(ResultAttribute.QuadApexChargeState))
				{
					charge = Math.Abs(baseSearchPk.ChargeState);
				}
				string speciesString = null;
				
				cluster = msUtilities.GetClusterPeaks(spectrum, mzToBaseSearch, heightOfPeakToSearchCluster, charge, speciesString);

				PrecursorIdResults precursors = null;
				if (null != cluster && cluster.Count > 0)
				{
					precursors = new PrecursorIdResults(cluster, charge);
				}

				// Move the main search mz to the first peak of the precursor's cluster.  Sometimes,
				// due to the isotopes, the ms/ms based search is off by the comb of isotopes or more depending
				// upon the charge state
				CpdMiningAlgorithm baseMiningAlgorithm = cpdToSearch.CpdMiningAlgorithm;
				if (baseMiningAlgorithm == CpdMiningAlgorithm.SplitRun && null != cluster && cluster.Count > 0)
				{
					double clusterFirstPeakMz = cluster[0].CenterX;
					// The jump to the first cluster peak is only taken for split-run compounds.
					// Example: precursor 500.000 and first peak 499.990 gives −20 ppm, which
					// passes. Any peak below the precursor passes, since a negative delta is
					// always under 50.
					double ppmDelta = 1E6 * (clusterFirstPeakMz - mzToBaseSearch) / mzToBaseSearch;
					// apply "greater" criteria so that we don't accidentally go to the wrong starting mass -
					// if the peaks are different by more than 50ppm, assume they are different.  In testing,
					// we've only seen three decimal point precision in vendor defintions of MS/MS precursor values
					if (ppmDelta < 50.0)
					{
						mzToBaseSearch = clusterFirstPeakMz;
					}

				}		
	

				// Save precursor id results because the MSMS compound MFE values perform the best matches, but both
				// compounds (sample and database) may have PrecursorIdResults can be used to improve the confidence
				// of an ID.  First, save them to an unknown if relevant
				IResult res;
				if (baseMiningAlgorithm == CpdMiningAlgorithm.SimpleMsMs || baseMiningAlgorithm == CpdMiningAlgorithm.SplitRun)
				{
					res = cpdToSearch.ResultList.ResultOfType(typeof(IPrecursorIdResults));
					// Precursor results are only added when none are stored yet, so repeated
					// searches do not add duplicates.
					if (null == res && null != precursors)
					{
						cpdToSearch.ResultList.Add(precursors);
					}
				}

				// Now we're storing compound results in the mass spectrum - so let's do the same here.  This information
				// is needed by downstream annotation processes that might look for qualified hits.
				res = spectrum.ResultList.ResultOfType(typeof(IPrecursorIdResults));
				if (null == res && null != precursors)
				{
					spectrum.ResultList.Add(precursors);

					// Mark as special - this makes it easy for other software to determine which peak was the precursor.
					foreach (IMsPeak pk in cluster)
					{
						pk.IsSpecial = true;
					}
				}
			}

			
			List<SearchSpecies> searchSpecies = FormSearchSpeciesList(mzToBaseSearch, charge, polarity, psetSpecies, psetSearch);
			List<SearchResult> speciesResults = SearchAllSpecies(accessor, searchSpecies, rt, psetSearch);
			// The cluster stays null when no base peak was found, so scoring then skips isotope
			// scores.
			IList<SpectralPeak> clusterSpectralPeaks = msUtilities.PeakListToSpectralPeakList(cluster);
			AssignScores(speciesResults, psetSearch, psetIdScoring, clusterSpectralPeaks);
			bool trimResults = psetSearch.LimitNumberOfHits;
			if (trimResults)
			{
				speciesResults = TrimResults(speciesResults, psetSearch.MaxHits);
			}
			results = CreateResultObjectForIon(accessor, mzToBaseSearch, speciesResults);

			return results;

		}

		private void SetBestAsHighlighted(ICpdDbSearchResults results)
		{
			if (null == results)
			{
				// A null input is replaced by a local empty object, so nothing is highlighted. The
				// caller's reference stays null.
				results = new CpdDbSearchResults();
			}
			results.ClearHighlights();
			foreach (ICpdDbSearchHitList hits in results)
			{
				foreach (ICpdDbSearchHit hit in hits)
				{
					// Only the first hit flagged best in each list is highlighted.
					if (hit.Best)
					{
						hit.Highlighted = true;
						break;
					}
				}
			}
		}

		private static string GetSearchableFormula(IResultAttributes ira, CoreDBSearchMessages errorMsg)
		{
			string peakFormula = GetSearchableFormula(ira);
			if (peakFormula == string.Empty)
			{
				UserMessage msg = new UserMessage(0, string.Empty, ProgramModule.NotSet, errorMsg);
				throw new MSDAApplicationException(msg);
			}
			return peakFormula;
		}

		private static string GetSearchableFormula(IResultAttributes ira)
		{
			string peakFormula = string.Empty;
			if (ira.HasValue(ResultAttribute.SummaryMolecularFormula))
			{
				peakFormula = ira.ValueString(ResultAttribute.SummaryMolecularFormula);
				string fcString = "<>";
				// A neutral formula that is wholly wrapped in angle brackets loses exactly two
				// characters when trimmed, and is treated as having no searchable formula.
				string noFCString = peakFormula.Trim(fcString.ToCharArray());
				if (noFCString.Length == peakFormula.Length - 2)
				{
					peakFormula = string.Empty;
				}
			}
			else if (ira.HasValue(ResultAttribute.Formula))
			{
				peakFormula = ira.ValueString(ResultAttribute.Formula);
			}

			if ((string.Empty == peakFormula) || (Compound.NotFoundString == peakFormula))
			{
				peakFormula = string.Empty;
			}

			return peakFormula;
		}

		private ICpdDbSearchResults SearchCpdByFormula(ICompound cpdToSearch, IsotopeCluster cluster, ICpdDbAccessor accessor, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring)
		{
			bool doFormulaSearch = DoSearchByFormula(psetSearch);
			bool doFormulaSearchOfCpd = CompoundIsFormulaCompound(cpdToSearch);
			if (!doFormulaSearch && !doFormulaSearchOfCpd)
			{
				throw new InvalidOperationException("Should not call SearchCpdByFormula when the search criteria is not for a formula search");
			}

			double rt = CpdRt(cpdToSearch);
			double mass = CpdKnownMass(cpdToSearch);
			
			string peakFormula = GetSearchableFormula(cpdToSearch, CoreDBSearchMessages.Msg_CantSearchCpdByFormula);
			
			return SearchFormula(peakFormula, rt, mass, cluster, accessor, psetSearch, psetIdScoring);
		}

		private double CpdKnownMass(ICompound cpd)
		{
			double knownMass = Double.NaN;
			if (cpd.HasKnownMass)
			{
				knownMass = cpd.Mass;
			}
			return knownMass;
		}

		private double CpdRt(ICompound cpd)
		{
			double rt = Double.NaN;
			if (((IResultAttributes)cpd).HasValue(ResultAttribute.QuadApexAcqTime))
			{
				rt = cpd.RetentionTime;
			}
			return rt;
		}

		private IonPolarity MsCpdIonPolarity(ICompound cpd, IMassSpectrum ms)
		{
			IonPolarity pol = IonPolarity.Bipolar;
			if ((null != cpd) && ((IResultAttributes)cpd).HasValue(ResultAttribute.Polarity))
			{
				pol = cpd.IonPolarity;
			}
			if ((IonPolarity.Bipolar == pol) ||
				(IonPolarity.EibMs == pol))
			{
				if (null != ms)
				{
					pol = ms.Description.MSDetails.IonPolarity;
				}
			}
			// If it is still ambiguous, go with positive as the default
			if ((IonPolarity.Bipolar == pol) ||
				(IonPolarity.EibMs == pol))
			{
				pol = IonPolarity.Positive;
			}
			return pol;
		}

		private ICpdDbAccessor DbAccessor(IPSetCpdDatabase psetDatabase)
		{
		    // The accessor is created once and cached, so later calls ignore a different parameter
		    // set. FormSearchSpeciesList passes null and relies on this cache.
		    if (m_dbAccessor == null)
		    {
                if (psetDatabase == null)
                {
                    throw new ArgumentNullException("psetDatabase");
                }

                m_dbAccessor = GetQualifiedAccessor(psetDatabase);
		    }

		    return m_dbAccessor;
		}

		/// <summary>
		/// Performs a compound database search using a neutral mass for a compound.
		/// </summary>
		/// <param name="mass">The neutral monoisopic mass of the compound to search for</param>
		/// <param name="rt">The observed chromatographic retension time</param>
		/// <param name="cluster">Isotope cluster containing the observed isotopes from the data that would be searched.  Can be
		/// null if cpdToSearch was found using FindByFormula and no cluster data was extracted/stored</param>
		/// <param name="accessor">Cpd database accessor</param>
		/// <param name="psetSearch">Parameter set used to control the search</param>
		/// <param name="psetIdScoring">Parameter set used to configure the match scoring</param>
		/// <param name="psetSpecies">Parameter set defining how to scale up the ion's base mass to create list of ions to search</param>
		/// <returns>Returns compound database search hits</returns>
		private ICpdDbSearchResults SearchWithNeutralMass(double mass, double rt, IsotopeCluster cluster, ICpdDbAccessor accessor, 
			IPSetCpdDbSearch psetSearch,
			IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetSpecies)
		{
			ICpdDbSearchResults results = null;
			string sourceSpeciesString = string.Empty;
			if ((null != cluster) && (null != cluster.Species))
			{
				sourceSpeciesString = cluster.Species.ShorthandSpeciesFormula;
			}
			List<SearchSpecies> searchSpecies = FormNeutralLossSearchSpeciesList(mass, psetSpecies, sourceSpeciesString);
			List<SearchResult> speciesResults = SearchAllSpecies(accessor, searchSpecies, rt, psetSearch);
			AssignScores(speciesResults, psetSearch, psetIdScoring, cluster);
			bool trimResults = psetSearch.LimitNumberOfHits;
			if (trimResults)
			{
				speciesResults = TrimResults(speciesResults, psetSearch.MaxHits);
			}
			ICpdDbSearchHitList resultsForIon = CreateHitList(accessor, speciesResults);
			if (null != cluster && null != cluster.SpectralPeakList && cluster.SpectralPeakList.Count > 0)
			{
				resultsForIon.Mz = cluster.SpectralPeakList[0].CentroidMZ;
			}
			results = new CpdDbSearchResults();
			results.Add(resultsForIon);
			return results;
		}

		/// <summary>
		/// Performs a compound database search using an ion m/z value for a compound.
		/// </summary>
		/// <param name="cluster">Isotope cluster from the current data that would be searched</param>
		/// <param name="rt">The observed chromatographic retension time</param>
		/// <param name="psetSearch">Parameter set used to control the search</param>
		/// <param name="psetIdScoring">Parameter set used to configure the match scoring</param>
		/// <param name="psetSpecies">Parameter set defining how to scale up the ion's base mass to create list of ions to search</param>
		/// <param name="accessor">Accessor to be used to open the database</param>
		/// <returns>Returns compound database search hits</returns>
		private ICpdDbSearchResults SearchWithIonMz(IsotopeCluster cluster, double rt,
													IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring,
													IPSetProbableSpecies psetSpecies, ICpdDbAccessor accessor)
		{
			ICpdDbSearchResults results = new CpdDbSearchResults();
			List<SpectralPeak> clusterPks = cluster.SpectralPeakList;
			double mz = clusterPks[0].CentroidMZ;
			ISpeciesDefinition species = cluster.Species;
			IPSetProbableSpecies pset = ExpandPSetSpecies(psetSpecies, species);
			List<SearchSpecies> searchSpecies = FormSearchSpeciesList(mz, cluster.ChargeState, cluster.IonPolarity, pset, psetSearch);
			List<SearchResult> speciesResults = SearchAllSpecies(accessor, searchSpecies, rt, psetSearch);
			AssignScores(speciesResults, psetSearch, psetIdScoring, clusterPks);
			bool trimResults = psetSearch.LimitNumberOfHits;
			if (trimResults)
			{
				speciesResults = TrimResults(speciesResults, psetSearch.MaxHits);
			}
			ICpdDbSearchHitList resultsForIon = CreateHitList(accessor, speciesResults);
			resultsForIon.Mz = mz;
			results.Add(resultsForIon);

			return results;

		}

		private List<SearchSpecies> FormNeutralLossSearchSpeciesList(double mass, 
			                                                        IPSetProbableSpecies pset, 
			                                                        string sourceSpeciesString)
		{
			List<SearchSpecies> searchSpeciesList = new List<SearchSpecies>();

			string sourceStringToUse = sourceSpeciesString;
			// An empty source species means none was observed. Each active charge carrier is then
			// expanded recursively with its own shorthand; "(M)" is used when there are no active
			// carriers or no parameter set.
			if (sourceStringToUse == string.Empty)
			{
				if (null == pset)
				{
					sourceStringToUse = "(M)";
				}
				else
				{
					// As we are handling 'Database Search With Neutral Mass', we should not handle the case where
					// psetSpecies allow us to search for multiple ion species, like "[M+2H]++" and "[M+H]+" for example,
					// since this cannot happen without knowing the peak charge state or the observed ion from the data
					IEnumerable<ISpeciesDefinition> psetModifiers = from ISpeciesDefinition cc in pset.ChargeCarriers
																	where cc.Active && (cc.ShorthandSpeciesFormula != string.Empty)
																	select cc;
					if (! psetModifiers.Any())
					{
						sourceStringToUse = "(M)";
					}
					else
					{
						foreach (ISpeciesDefinition cc in psetModifiers)
						{
							List<SearchSpecies> list = FormNeutralLossSearchSpeciesList(mass, pset, cc.ShorthandSpeciesFormula);
							searchSpeciesList.AddRange(list);
						}
						return searchSpeciesList;
					}
				}
			}
			SearchSpecies s = new SearchSpecies();
			s.MassToSearch = mass;
			s.SpeciesString = sourceStringToUse;
			searchSpeciesList.Add(s);

			if (null != pset)
			{
				IList<ISpeciesDefinition> nl = pset.NeutralLosses;
				foreach (ISpeciesDefinition ms in nl)
				{
					if (ms.Active)
					{
						string nlFormula = ms.NeutralLoss;
						if (!MSCalculator.FormulaIsValid(nlFormula))
						{
							throw new ArgumentException("'" + nlFormula + "' is not a valid neutral formula.");
						}
						Molecule nlMolecule = Molecule.Parse(nlFormula);

						s = new SearchSpecies();
						s.SpeciesString = string.Format(CultureInfo.InvariantCulture, 
							                            "{0}[-{1}]", 
							                            new object[] {sourceStringToUse, nlFormula});
						// The neutral-loss mass is added back, so the database is searched for the
						// compound before the loss. Example: a 300.0 mass with an H2O loss
						// searches about 318.01.
						s.MassToSearch = mass + nlMolecule.MonoisotopicMass;
						searchSpeciesList.Add (s);
					}
				}
			}
			return searchSpeciesList;
		}

		private List<SearchSpecies> FormSearchSpeciesList(double mz, int z, IonPolarity polarity, 
			IPSetProbableSpecies psetSpecies, IPSetCpdDbSearch psetSearch)
		{
			List<SearchSpecies> searchSpeciesList = null;
			ICpdDbAccessor accessor = DbAccessor(null);
			MetlinCpdDbAccessor metlinAccessor = accessor as MetlinCpdDbAccessor;
			PcdlCpdDbAccessor pcdlAccessor = accessor as PcdlCpdDbAccessor;

			bool useSimpleFormulasAsNeutrals = true;
			// Only these two accessor types honour the simple-ion-as-neutral option. Every other
			// accessor always treats simple ions as neutrals.
			if ((null != metlinAccessor) || (null != pcdlAccessor))
			{
				useSimpleFormulasAsNeutrals = psetSearch.SearchSimpleIonMassAsNeutral;
			}
			IRange chargeRange = psetSpecies.ChargeStateRange;
			if (z != 0)
			{
				// A known charge narrows the range to that single value; 0 means unknown and uses
				// the whole configured range.
				chargeRange = new MinMaxRange(Math.Abs(z), Math.Abs(z));
			}
			if (IonPolarity.Negative == polarity)
			{
				searchSpeciesList = FormNegativeSearchSpeciesList(mz, chargeRange, 
                                                                  psetSpecies.ChargeCarriers, 
                                                                  psetSpecies.NeutralLosses,
								                                  psetSpecies.IncludeDimers,
								                                  psetSpecies.IncludeTrimers,
								                                  useSimpleFormulasAsNeutrals);
			}
			else // all non-negative polarities are treated as positive
			{
				searchSpeciesList = FormPositiveSearchSpeciesList(mz, chargeRange, 
                                                                  psetSpecies.ChargeCarriers, 
                                                                  psetSpecies.NeutralLosses,
								                                  psetSpecies.IncludeDimers,
								                                  psetSpecies.IncludeTrimers,
                                                                  useSimpleFormulasAsNeutrals);
			}
			return searchSpeciesList;
		}

		private List<SearchSpecies> FormPositiveSearchSpeciesList(double mz, 
            IRange zRange, 
            ICoreList<ISpeciesDefinition> species,
            ICoreList<ISpeciesDefinition> neutrals,
			bool doDimers,
			bool doTrimers, 
            bool simpleIonsAsNeutrals)
		{
			// Set species modifier count to lowest search z (seeding point)
			List<SpeciesDefinition> requestedModifiers = new List<SpeciesDefinition>();
			foreach (ISpeciesDefinition sd in species)
			{
				if (sd.Active)
				{
					SpeciesDefinition modifier = new SpeciesDefinition(sd);
					requestedModifiers.Add(modifier);
				}
			}
			List<ISpeciesDefinition> adductModifiersToSearch = new List<ISpeciesDefinition>();
			foreach (SpeciesDefinition modifier in requestedModifiers)
			{
				// Each active modifier gives one monomer species per charge in the range. In
				// positive mode the electron count is -z, so a 2+ adduct has ModifierCount 2 and
				// ElectronCount -2.
				for (int z = (int)zRange.Start; z <= (int)zRange.End; ++z)
				{
					ISpeciesDefinition monomerToSearch = new SpeciesDefinition(modifier);
					monomerToSearch.BaseCount = 1;
					switch (monomerToSearch.SpeciesType)
					{
						case SpeciesType.ProtonAdduct:
							monomerToSearch.ModifierCount = z;
							monomerToSearch.ElectronCount = -z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						case SpeciesType.ProtonLoss:
							monomerToSearch.ModifierCount = -z;
							monomerToSearch.ElectronCount = -z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						case SpeciesType.BaseIonization:
							monomerToSearch.ModifierCount = 0;
							monomerToSearch.ElectronCount = -z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						default:
							throw new Exception("Unexpected SpeciesType = " + monomerToSearch.SpeciesType.ToString());

					}
				}
			}
            // if mass exists in database as M+2H++, M+2H+, and M+H+, then m/z 768, z=2 could be 
            //    [2M+H]+   MW=1535
            //    [2M+2H]++ MW=765
            //    [M+H]+    MW=767
            // if mass exists in database as M+H+, then m/z 768, z=2 could be
            //    [M+2H]++   MW=766
			List<ISpeciesDefinition> dimerTrimerModifiersToSearch = new List<ISpeciesDefinition>();
			if (doDimers)
			{
				foreach (SpeciesDefinition modifier in requestedModifiers)
				{
					// Dimers and trimers keep the modifier's own counts and are not expanded over
					// the charge range; modifiers with count 0 get none.
					if (modifier.ModifierCount != 0)
					{
						ISpeciesDefinition dimerToSearch = new SpeciesDefinition(modifier);
						dimerToSearch.BaseCount = 2;
						dimerTrimerModifiersToSearch.Add(dimerToSearch);
					}
				}
			}
			if (doTrimers)
			{
				foreach (SpeciesDefinition modifier in requestedModifiers)
				{
					if (modifier.ModifierCount != 0)
					{
						ISpeciesDefinition trimerToSearch = new SpeciesDefinition(modifier);
						trimerToSearch.BaseCount = 3;
						dimerTrimerModifiersToSearch.Add(trimerToSearch);
					}
				}
			}

			
			List<ISpeciesDefinition> speciesModifiersToSearch = new List<ISpeciesDefinition>();
			speciesModifiersToSearch.AddRange(adductModifiersToSearch);
			speciesModifiersToSearch.AddRange(dimerTrimerModifiersToSearch);
			List<SearchSpecies> searchSpeciesList = new List<SearchSpecies>();
			foreach (ISpeciesDefinition sd in speciesModifiersToSearch)
			{
				SearchSpecies s = new SearchSpecies();
				s.SpeciesString = sd.ShorthandSpeciesFormula;
				s.MassToSearch = sd.NeutralMassOfM(mz);
				// A species with no modifier but a charge is a bare radical ion. Unless simple
				// ions are treated as neutrals, it is searched as a cation.
				if (sd.ModifierCount == 0 && sd.ElectronCount != 0)
				{
					s.IsSimpleIon = true;
					if (! simpleIonsAsNeutrals)
					{
						s.SearchAsCation = true;
					}
				}
				searchSpeciesList.Add(s);
			}


			List<SearchSpecies> searchSpeciesListPlusNeutralLosses = new List<SearchSpecies>();
			searchSpeciesListPlusNeutralLosses.AddRange(searchSpeciesList);

			// Neutral losses are applied once to each base species, never stacked on each other.
			foreach (SearchSpecies s in searchSpeciesList)
			{
				foreach (ISpeciesDefinition ms in neutrals)
				{
					if (ms.Active)
					{
						string nlFormula = ms.NeutralLoss;
						if (!MSCalculator.FormulaIsValid(nlFormula))
						{
							throw new ArgumentException("'" + nlFormula + "' is not a valid neutral formula.");
						}
						Molecule nlMolecule = Molecule.Parse(nlFormula);

						SearchSpecies s2 = new SearchSpecies();
						s2.SpeciesString = string.Format(CultureInfo.InvariantCulture, 
                                                        "{0}[-{1}]", 
                                                        new object[] {s.SpeciesString, nlFormula});
						s2.MassToSearch = s.MassToSearch + nlMolecule.MonoisotopicMass;
						s2.IsSimpleIon = s.IsSimpleIon;
						s2.SearchAsCation = s.SearchAsCation;
						searchSpeciesListPlusNeutralLosses.Add (s2);
					}
				}
			}

			return searchSpeciesListPlusNeutralLosses;

		}

		private List<SearchSpecies> FormNegativeSearchSpeciesList(double mz, 
            IRange zRange, 
            ICoreList<ISpeciesDefinition> species, 
            ICoreList<ISpeciesDefinition> neutrals, 
			bool doDimers,
			bool doTrimers, 
            bool simpleIonsAsNeutrals)
		{
			// Set species modifier count to lowest search z (seeding point)
			List<SpeciesDefinition> requestedModifiers = new List<SpeciesDefinition>();
			foreach (ISpeciesDefinition sd in species)
			{
				if (sd.Active)
				{
					SpeciesDefinition modifier = new SpeciesDefinition(sd);
					requestedModifiers.Add(modifier);
				}
			}
			List<ISpeciesDefinition> adductModifiersToSearch = new List<ISpeciesDefinition>();
			foreach (SpeciesDefinition modifier in requestedModifiers)
			{
				for (int z = (int)zRange.Start; z <= (int)zRange.End; ++z)
				{
					ISpeciesDefinition monomerToSearch = new SpeciesDefinition(modifier);
					monomerToSearch.BaseCount = 1;
					switch (monomerToSearch.SpeciesType)
					{
						case SpeciesType.ProtonAdduct:
							monomerToSearch.ModifierCount = z;
							// In negative mode the electron count is +z, the mirror of the
							// positive case.
							monomerToSearch.ElectronCount = z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						case SpeciesType.ProtonLoss:
							monomerToSearch.ModifierCount = -z;
							monomerToSearch.ElectronCount = z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						case SpeciesType.BaseIonization:
							monomerToSearch.ModifierCount = 0;
							monomerToSearch.ElectronCount = z;
							adductModifiersToSearch.Add(monomerToSearch);
							break;
						default:
							throw new Exception("Unexpected SpeciesType = " + monomerToSearch.SpeciesType.ToString());

					}

				}
			}
			List<ISpeciesDefinition> dimerTrimerModifiersToSearch = new List<ISpeciesDefinition>();
			if (doDimers)
			{
				foreach (SpeciesDefinition modifier in requestedModifiers)
				{
					if (modifier.ModifierCount != 0)
					{
						ISpeciesDefinition dimerToSearch = new SpeciesDefinition(modifier);
						dimerToSearch.BaseCount = 2;
						dimerTrimerModifiersToSearch.Add(dimerToSearch);
					}
				}
			}
			if (doTrimers)
			{
				foreach (SpeciesDefinition modifier in requestedModifiers)
				{
					if (modifier.ModifierCount != 0)
					{
						ISpeciesDefinition trimerToSearch = new SpeciesDefinition(modifier);
						trimerToSearch.BaseCount = 3;
						dimerTrimerModifiersToSearch.Add(trimerToSearch);
					}
				}
			}
            


			List<ISpeciesDefinition> speciesModifiersToSearch = new List<ISpeciesDefinition>();
			speciesModifiersToSearch.AddRange(adductModifiersToSearch);
			speciesModifiersToSearch.AddRange(dimerTrimerModifiersToSearch);
			List<SearchSpecies> searchSpeciesList = new List<SearchSpecies>();
			foreach (ISpeciesDefinition sd in speciesModifiersToSearch)
			{
				SearchSpecies s = new SearchSpecies();
				s.SpeciesString = sd.ShorthandSpeciesFormula;
				s.MassToSearch = sd.NeutralMassOfM(mz);
				if (sd.ModifierCount == 0 && sd.ElectronCount != 0)
				{
					s.IsSimpleIon = true;
					if (! simpleIonsAsNeutrals)
					{
						s.SearchAsAnion = true;
					}
				}
				searchSpeciesList.Add(s);
			}

			List<SearchSpecies> searchSpeciesListPlusNeutralLosses = new List<SearchSpecies>();
			searchSpeciesListPlusNeutralLosses.AddRange(searchSpeciesList);

			foreach (SearchSpecies s in searchSpeciesList)
			{
				foreach (ISpeciesDefinition ms in neutrals)
				{
					if (ms.Active)
					{
						string nlFormula = ms.NeutralLoss;
						if (!MSCalculator.FormulaIsValid(nlFormula))
						{
							throw new ArgumentException("'" + nlFormula + "' is not a valid neutral formula.");
						}
						Molecule nlMolecule = Molecule.Parse(nlFormula);

						SearchSpecies s2 = new SearchSpecies();
						s2.SpeciesString = string.Format(CultureInfo.InvariantCulture, "{0}[-{1}]", 
							                             new object[] {s.SpeciesString, nlFormula});
						s2.MassToSearch = s.MassToSearch + nlMolecule.MonoisotopicMass;
						s2.IsSimpleIon = s.IsSimpleIon;
						s2.SearchAsAnion = s.SearchAsAnion;
						searchSpeciesListPlusNeutralLosses.Add (s2);
					}
				}
			}
			return searchSpeciesListPlusNeutralLosses;
		}

		private List<SearchResult> SearchAllSpecies(ICpdDbAccessor accessor, List<SearchSpecies> searchSpecies, double retentionTime, 
			                    IPSetCpdDbSearch pset)
		{
			List<SearchResult> results = new List<SearchResult>();
			if (null != accessor)
			{
				if ((null != searchSpecies) && (searchSpecies.Count > 0))
				{
					bool searchByRtRequired = DoSearchByRtRequired(pset);
					bool searchByRtOptional = DoSearchByRtOptional(pset);
					bool useAbsoluteMassTolerance = pset.UseAbsoluteMassTolerance;
					double relativeMassToleranceInPpm = pset.RelativeMassTolerance;  // Ppm
					double absMassToleranceInMDa = pset.AbsoluteMassTolerance / 1000.0; // mDa to Da
					foreach (SearchSpecies sSpecies in searchSpecies)
					{
                        RadicalSearchMode searchRadicalMode = RadicalSearchMode.ExactMatch;
						if (sSpecies.SearchAsAnion)
						{
                            searchRadicalMode = RadicalSearchMode.FindMinusOneElectron;
						}
						else if (sSpecies.SearchAsCation)
						{
                            searchRadicalMode = RadicalSearchMode.FindPlusOneElectron;
						}
						else
						{
                            searchRadicalMode = RadicalSearchMode.ExactMatchPlusRadicals;
						}
						DataSet ds = null;
						if (!useAbsoluteMassTolerance)
						{
							// Without an absolute tolerance, each species gets its own window from
							// ppm. Example: 10 ppm at 500 Da gives 0.005 Da. The variable then
							// holds Da despite its name.
							absMassToleranceInMDa = ((sSpecies.MassToSearch * relativeMassToleranceInPpm) / 1E6);
						}
						if (searchByRtRequired || searchByRtOptional)
						{
							if (Double.IsNaN(retentionTime))
							{
								throw new InvalidOperationException("No retention time specified for search based on retention time and mass");
							}
							double rtTolerance = pset.RetentionTimeTolerance;
							ds = accessor.SearchByMassAndTime(searchRadicalMode, sSpecies.MassToSearch, absMassToleranceInMDa, searchByRtOptional, retentionTime, rtTolerance);
						}
						else
						{
							ds = accessor.SearchByMass(searchRadicalMode, sSpecies.MassToSearch, absMassToleranceInMDa);
						}
						List<SearchResult> speciesResults = ResultsFromDataSet(sSpecies, retentionTime, ds);
						results.AddRange(speciesResults);
					}
				}
			}

			return results;
		}

		/// <summary>
		/// The hit attribute of a database column the accessors name otherwise (the compound's
		/// id, reference mass, name, formula, retention time and notes).
		/// </summary>
		private static readonly Dictionary<ResultAttribute, ResultAttribute> s_databaseColumnAttributes = new Dictionary<ResultAttribute, ResultAttribute>
		{
			{ ResultAttribute.Id, ResultAttribute.CompoundId },
			{ ResultAttribute.AccurateMass, ResultAttribute.ReferenceMass },
			{ ResultAttribute.ExactMass, ResultAttribute.ReferenceMass },
			{ ResultAttribute.MolWeight, ResultAttribute.ReferenceMass },
			{ ResultAttribute.DisplayName, ResultAttribute.CompoundName },
			{ ResultAttribute.ProteinName, ResultAttribute.CompoundName },
			{ ResultAttribute.Formula, ResultAttribute.FormulaOfM },
			{ ResultAttribute.ReferenceMolecularFormula, ResultAttribute.FormulaOfM },
			{ ResultAttribute.RetentionTime, ResultAttribute.ReferenceRetentionTime },
			{ ResultAttribute.Rt, ResultAttribute.ReferenceRetentionTime },
			{ ResultAttribute.Description, ResultAttribute.Notes },
		};

		private List<SearchResult> ResultsFromDataSet(SearchSpecies species, double retentionTime, DataSet ds)
		{
			List<SearchResult> resultsForSpecies = new List<SearchResult>();
			IResultAttributeDefinitions iraDefinitions = CpdDbSearchHit.ResultAttributeDefinitions;
			DataTable searchResults = ds.Tables["SearchResults"];
			for (int i = 0; i < searchResults.Rows.Count; ++i)
			{
				DataRow row = searchResults.Rows[i];
				CpdDbSearchHit hit = new CpdDbSearchHit();
				ICpdDbSearchHit iHit = hit;
				for (int j = 0; j < searchResults.Columns.Count; ++j)
				{
					string columnName = searchResults.Columns[j].ColumnName;
					// Every column name must parse as a ResultAttribute value, or Enum.Parse
					// throws; unsupported attributes are skipped.
					ResultAttribute ra = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), columnName);
					ResultAttribute hitAttribute;
					if (s_databaseColumnAttributes.TryGetValue(ra, out hitAttribute))
					{
						ra = hitAttribute;
					}
					if (iraDefinitions.IsSupported(ra))
					{
						object o = row[columnName];
						bool isDbNull = Convert.IsDBNull(o);
						if (!isDbNull)
						{
							hit.SetValue(o, ra);
						}
						// A hit with no stored RT is marked "N", so it is not offered as a best
						// choice in the dropdown.
						if (ra == ResultAttribute.RT)
						{
							if (isDbNull)
							{
                                hit.SetValue("N", ResultAttribute.BestDropdownVisibility);
							}
							else
							{
                                hit.SetValue("Y", ResultAttribute.BestDropdownVisibility);
							}
						}
					}
				}
				// The hit mass becomes the searched mass only when that mass is positive; a 0 or
				// NaN mass leaves the database value.
				if (!Double.IsNaN(species.MassToSearch) && (species.MassToSearch > 0))
				{
					iHit.Mass = species.MassToSearch;
				}
				if (species.SpeciesString != string.Empty)
				{
					iHit.IonSpecies = species.SpeciesString;
				}
				if (!Double.IsNaN(retentionTime))
				{
					iHit.RetentionTime = retentionTime;
				}
				SearchResult result = new SearchResult(species);
				result.SearchedRt = retentionTime;
				result.Hit = iHit;
				resultsForSpecies.Add(result);
			}

			return resultsForSpecies;
		}

		private bool ResultsHaveFormulas(List<SearchResult> searchResults)
		{
			bool formulasExist = false;
			foreach (SearchResult result in searchResults)
			{
				IResultAttributes ira = result.Hit as IResultAttributes;
				if (ira.HasValue(ResultAttribute.CompoundFormula))
				{
					formulasExist = true;
					break;
				}
			}
			return formulasExist;
		}

		private void AssignScores(List<SearchResult> searchResults, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IsotopeCluster cluster)
		{
			List<SpectralPeak> clusterPeaks = null;
			if (null != cluster)
			{
				clusterPeaks = cluster.SpectralPeakList;
			}
			AssignScores(searchResults, psetSearch, psetIdScoring, clusterPeaks);
		}

		private void AssignScores(List<SearchResult> searchResults, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IList<SpectralPeak> cluster)
		{
			if (null == searchResults)
			{
				return;
			}

			bool searchByRt = (DoSearchByRtRequired(psetSearch) || DoSearchByRtOptional(psetSearch));
			// Isotope scoring needs both a formula on some hit and an observed cluster; an empty
			// cluster list still counts as present here.
			bool resultsHaveFormulas = (ResultsHaveFormulas(searchResults) && (null != cluster));
			
			// Assign isotope abundance and spacing scores when the hits have formulas and an observed cluster exists.
			if (resultsHaveFormulas)
			{
				if (null == psetIdScoring)
				{
					throw new ArgumentNullException("psetIdScoring");
				}

				AssignIsotopeMatchScores(searchResults, cluster, psetIdScoring);
			}

			// This is called even when the scoring parameter set is null; it only throws if a hit
			// actually has both masses.
			AssignMassMatchScores(searchResults, psetIdScoring);

			if (searchByRt)
			{
				AssignRetentionTimeMatchScores(searchResults, psetSearch);
			}

			double massScoreWeight = 1.0;
			if (null != psetIdScoring)
			{
				massScoreWeight = psetIdScoring.MassScoreWeight / 100.0;
			}
			double abundScoreWeight = 0.0;
			double spacingScoreWeight = 0.0;
			// The weights are normalised, and RT is not part of the match score. Example: mass 100
			// and abundance and spacing 50 each give total 2.0. Mass 0.9, abundance 0.8, spacing
			// 0.6 then gives 100·(0.9+0.4+0.3)/2 = 80.
			double totalScoreWeight = massScoreWeight;

			if (resultsHaveFormulas)
			{
				abundScoreWeight = psetIdScoring.AbundanceScoreWeight / 100.0;
				spacingScoreWeight = psetIdScoring.SpacingScoreWeight / 100.0;
				totalScoreWeight += abundScoreWeight;
				totalScoreWeight += spacingScoreWeight;
			}
			
			// Final loop to assign match score.
			foreach (SearchResult result in searchResults)
			{
				if (Double.IsNaN(result.MassScore) &&
					Double.IsNaN(result.AbundanceScore) &&
					Double.IsNaN(result.SpacingScore) &&
					Double.IsNaN(result.RtScore))
				{
					// Hits with no score at all keep no match score; the sort then places them
					// last and the best pick skips them.
					continue;
				}
				double mass = result.MassScore;
				double abundance = result.AbundanceScore;
				double spacing = result.SpacingScore;
				double matchScore = 0.0;
				if (! Double.IsNaN(mass))
				{
					matchScore += massScoreWeight * mass;
				}
				if (! Double.IsNaN(abundance))
				{
					matchScore += abundScoreWeight * abundance;
				}
				if (! Double.IsNaN(spacing))
				{
					matchScore += spacingScoreWeight * spacing;
				}

				result.Hit.MatchScore = 100.0 * (matchScore / totalScoreWeight);

				// If rt is relevant, has been calculated, assign it to the hit also
				if (! Double.IsNaN(result.RtScore))
				{
					result.Hit.RetentionTimeMatch = 100.0 * result.RtScore;
					
				}
				if (! Double.IsNaN(result.MassScore))
				{
					result.Hit.MassMatch = 100.0 * result.MassScore;
				}
				if (! Double.IsNaN(result.AbundanceScore))
				{
					result.Hit.IsotopeAbundanceMatch = 100.0 * result.AbundanceScore;
				}
				if (! Double.IsNaN(result.SpacingScore))
				{
					result.Hit.IsotopeSpacingMatch = 100.0 * result.SpacingScore;
				}

			}

		}

		private List<SearchResult> TrimResults(List<SearchResult> searchResults, long maxHits)
		{
			List<SearchResult> resultsToAttachToCompound = null;
			if (null != searchResults)
			{
				resultsToAttachToCompound = new List<SearchResult>(searchResults);

				// Now trim, but only if we have more results than we're supposed to return
				if (maxHits < resultsToAttachToCompound.Count)
				{
					// The list is sorted best first before trimming, so the top maxHits are kept.
					// The caller's list is copied, so its order is left unchanged.
					resultsToAttachToCompound.Sort(CpdDatabase.SearchResult.Compare);
					resultsToAttachToCompound.Reverse();
					resultsToAttachToCompound.RemoveRange((int)maxHits, (int)(resultsToAttachToCompound.Count - maxHits));
				}
			}
			return resultsToAttachToCompound;
		}

		private ICpdDbSearchResults CreateResultObjectForIon(ICpdDbAccessor accessor, double mzOfInterest, List<SearchResult> searchResults)
		{
			ICpdDbSearchResults results = new CpdDbSearchResults();
			ICpdDbSearchHitList resultsToAdd = CreateHitList(accessor, searchResults);
			resultsToAdd.Mz = mzOfInterest;
			results.Add(resultsToAdd);
			return results;
		}

		private ICpdDbSearchHitList CreateHitList(ICpdDbAccessor accessor, List<SearchResult> searchResults)
		{
			ICpdDbSearchHitList results = new CpdDbSearchHitList();
			if (null != searchResults)
			{
				// This sorts the caller's list in place, best first.
				searchResults.Sort(CpdDatabase.SearchResult.Compare);
				searchResults.Reverse();
				
				results.DatabaseName = accessor.DatabaseName;
				results.DatabaseVersion = accessor.DatabaseVersion;

				double highestMatchScore = double.MinValue;
				int cIdOfHighestMatchScore = -1;
				int lowestCompoundId = int.MaxValue;
                foreach (SearchResult searchResult in searchResults)
				{
					ICpdDbSearchHit hit = searchResult.Hit;
					IResultAttributes ira = hit as IResultAttributes;
					results.Add(hit);
					
					if (ira.HasValue(ResultAttribute.MatchScore) && (hit.MatchScore > highestMatchScore))
					{
						highestMatchScore = hit.MatchScore;
						cIdOfHighestMatchScore = hit.CompoundId;
					}

					if (hit.CompoundId < lowestCompoundId)
					{
						lowestCompoundId = hit.CompoundId;
					}
				}

				// The best hit is the highest match score; when nothing is scored, the lowest
				// compound ID is used instead. Ties keep the first hit, which is the one sorted
				// higher.
				if (-1 < cIdOfHighestMatchScore)
				{
					results.SetAsBest(cIdOfHighestMatchScore);
				}
				else if (int.MaxValue > lowestCompoundId)
				{
					results.SetAsBest(lowestCompoundId);
				}
			}
			return results;
		}

		/// <summary>
		/// Method extracts isotope cluster info from an mfe spectrum
		/// </summary>
		/// <param name="spectrum">Capillary mfe spectrum</param>
		/// <returns>Dictionary with cluster infos.  The key is the ion's species displayed as text.</returns>
		private Dictionary<string, IonClusterInfo> MfeCpdClusterInfo(IMassSpectrum spectrum)
		{
			IPeakList specPeaks = spectrum.PeakList;
			if (null == specPeaks)
			{
				throw new Exception("MFE spectrum has no peak list!");
			}
			Dictionary<string, IonClusterInfo> clusterDict = SpeciatedClusterInfoFromPeakList(spectrum);

			return clusterDict;
		}

		private Dictionary<string, IonClusterInfo> SpeciatedClusterInfoFromPeakList(IMassSpectrum spectrum)
		{
			Dictionary<string, IonClusterInfo> clusterDict = new Dictionary<string, IonClusterInfo>();

			IPeakList specPeaks = spectrum.PeakList;
			if (null == specPeaks)
			{
				return clusterDict;
			}

			IonPolarity polarity = MsCpdIonPolarity(null, spectrum);

			foreach (IPeak pk in specPeaks)
			{
				IMsPeak msPk = pk as IMsPeak;
				IResultAttributes ira = pk as IResultAttributes;

				if (false == ira.HasValue(ResultAttribute.TargetCpdIonSpecies))
				{
					continue;
				}

				// Only add peaks that have an ion species in the peak list header
				string ionSpeciesString = msPk.IonSpecies;
				int clusterID = msPk.IsotopeCluster;
				double mz = pk.CenterX;
				double height = pk.Height;
				// Peaks are grouped by ion species. For each species, this keeps the tallest
				// height, any saturation, the lowest m/z with its height, and the first charge
				// found.
				if (clusterDict.ContainsKey(ionSpeciesString))
				{
					IonClusterInfo ici = clusterDict[ionSpeciesString];
					ici.IonPolarity = polarity;
					if (ici.MaxHeight < height)
					{
						ici.MaxHeight = height;
					}
					if (msPk.SaturationWarning)
					{
						ici.IsSaturated = true;
					}
					if (mz < ici.LowestMz)
					{
						ici.LowestMz = mz;
						ici.LowestMzAbundance = height;
					}
					if (0 == ici.ChargeState && ira.HasValue(ResultAttribute.QuadApexChargeState))
					{
						ici.ChargeState = msPk.ChargeState;
					}
				}
				else
				{
					IonClusterInfo ici = new IonClusterInfo();
					ici.IonPolarity = polarity;
					ici.ClusterID = clusterID;
					ici.MaxHeight = height;
					ici.IsSaturated = msPk.SaturationWarning;
					ici.LowestMz = pk.CenterX;
					ici.LowestMzAbundance = height;
					ici.SpeciesString = msPk.IonSpecies;
					clusterDict.Add(ici.SpeciesString, ici);
					if (ira.HasValue(ResultAttribute.QuadApexChargeState))
					{
						ici.ChargeState = msPk.ChargeState;
					}
				}
			}

			return clusterDict;
		}

		private Dictionary<string, IonClusterInfo> ClusterInfoFromFormulaConfirmResults(IFbfResult results, IonPolarity ionPolarity)
		{
			Dictionary<string, IonClusterInfo> clusterDict = new Dictionary<string, IonClusterInfo>();
			if ((null == results) || (results.Count <= 0))
			{
				return clusterDict;
			}
			foreach (IMsPeakInfo info in results)
			{
				// Only add peaks that have an ion species in the peak list header
				string ionSpeciesString = info.IonSpecies;
				double mz = info.Mz;
				double height = info.MaxY;
				bool isSaturated = info.Saturated;
				int charge = Math.Abs(info.ChargeState);
				if (clusterDict.ContainsKey(ionSpeciesString))
				{
					IonClusterInfo ici = clusterDict[info.IonSpecies];
					ici.IonPolarity = ionPolarity;
					if (ici.MaxHeight < height)
					{
						ici.MaxHeight = height;
					}
					if (isSaturated)
					{
						ici.IsSaturated = true;
					}
					if (mz < ici.LowestMz)
					{
						ici.LowestMz = mz;
						ici.LowestMzAbundance = height;
					}
					if ((0 == ici.ChargeState) && (0 != charge))
					{
						ici.ChargeState = charge;
					}
				}
				else
				{
					IonClusterInfo ici = new IonClusterInfo();
					ici.IonPolarity = ionPolarity;
					ici.MaxHeight = height;
					ici.IsSaturated = isSaturated;
					ici.LowestMz = mz;
					ici.LowestMzAbundance = height;
					ici.SpeciesString = ionSpeciesString;
					ici.ChargeState = charge;
					clusterDict.Add(ionSpeciesString, ici);
				}
			}

			return clusterDict;
		}

		private List<ISpeciesDefinition> SpeciesListFromClusterDict(Dictionary<string, IonClusterInfo> clusterDict)
		{
			Dictionary<string, IonClusterInfo>.KeyCollection ionSpecies = clusterDict.Keys;
			List<ISpeciesDefinition> list = new List<ISpeciesDefinition>();
			foreach (string ionSpecieString in ionSpecies)
			{
				ISpeciesDefinition sd = SpeciesDefinition.Parse(ionSpecieString);
				list.Add(sd);
			}
			return list;
		}

		private IsotopeCluster GetBestMfeIsotopeCluster(IMassSpectrum spectrum, out bool
			cpdMassIsUnambiguous)
		{
			IsotopeCluster cluster = new IsotopeCluster();
			cluster.SpectralPeakList = new List<SpectralPeak>();
			cpdMassIsUnambiguous = false;
			cluster.IonPolarity = MsCpdIonPolarity(null, spectrum);
			Dictionary<string, IonClusterInfo> clusterDict = MfeCpdClusterInfo(spectrum);
			if (clusterDict.Count <= 0)
			{
				return cluster;
			}
			bool aceptSingleMultiplyChargedSpecies = true;
			List<ISpeciesDefinition> speciesList = SpeciesListFromClusterDict(clusterDict);
			cpdMassIsUnambiguous = CpdMassIsUnambiguous(speciesList, aceptSingleMultiplyChargedSpecies);

			string bestIonEver = string.Empty;
			// In MFE spectra the tallest cluster is chosen, saturated or not.
			double maxHeightEver = double.MinValue;
			foreach (KeyValuePair<string, IonClusterInfo> pair in clusterDict)
			{
				IonClusterInfo info = pair.Value;
				if (info.MaxHeight > maxHeightEver)
				{
					bestIonEver = info.SpeciesString;
					maxHeightEver = info.MaxHeight;
				}
			}
			if (bestIonEver == string.Empty)
			{
				throw new Exception("MFE spectrum with no isotope cluster information cannot be processed.");
			}

			string bestIon = bestIonEver;

			// Now, go through the peaks and find the cluster
			IPeakList pkList = spectrum.PeakList;
			if (bestIon != string.Empty)
			{
				ISortByAttribute sortPk = pkList as ISortByAttribute;
				// The peak list is sorted in place by abundance, which changes the spectrum's own
				// order. The first matching peak then supplies the species.
				sortPk.Sort(ResultAttribute.Abundance);
				cluster.ChargeState = clusterDict[bestIon].ChargeState;
				cluster.IonPolarity = clusterDict[bestIon].IonPolarity;
				foreach (IMsPeak pk in pkList)
				{
					IResultAttributes ira = pk as IResultAttributes;
					if (ira.HasValue(ResultAttribute.TargetCpdIonSpecies))
					{
						if (pk.IonSpecies == bestIon)
						{
							SpectralPeak sPeak = new SpectralPeak();
							sPeak.CentroidMZ = pk.CenterX;
							sPeak.Height = (float)pk.Height;
							cluster.SpectralPeakList.Add(sPeak);
							if (null == cluster.Species && 
								pk.IonSpecies != string.Empty)
							{
								ISpeciesDefinition sd = SpeciesDefinition.Parse(pk.IonSpecies);
								cluster.Species = sd;
							}
							if (0 == cluster.ChargeState && ira.HasValue(ResultAttribute.QuadApexChargeState))
							{
								cluster.ChargeState = pk.ChargeState;
							}
						}
					}
				}
			}
			
			return cluster;

		}

		private IsotopeCluster GetBestTgtCpdIsotopeCluster(IMassSpectrum spectrum, out bool cpdMassIsUnambiguous)
		{
			IsotopeCluster cluster = new IsotopeCluster();
			cluster.SpectralPeakList = new List<SpectralPeak>();
			cpdMassIsUnambiguous = false;
			
			cluster.IonPolarity = MsCpdIonPolarity(null, spectrum);
			IFbfResultList resultList = spectrum.ResultList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
			IFbfResult results = null;
			if (null != resultList)
			{
				results = resultList.BestOrFirstHit;
			}
			Dictionary<string, IonClusterInfo> clusterDict = null;
			if (null != resultList)
			{
				clusterDict = ClusterInfoFromFormulaConfirmResults(results, cluster.IonPolarity);
			}
			else
			{
				clusterDict = SpeciatedClusterInfoFromPeakList(spectrum);
			}

			if (clusterDict.Count <= 0)
			{
				return cluster;
			}

			List<ISpeciesDefinition> speciesList = SpeciesListFromClusterDict(clusterDict);
			bool aceptSingleMultiplyChargedSpecies = false;
			cpdMassIsUnambiguous = CpdMassIsUnambiguous(speciesList, aceptSingleMultiplyChargedSpecies);

			string bestIonNotSaturated = string.Empty;
			// The saturated cluster with the smallest height is the fallback. It is used when
			// there is no unsaturated cluster, or when the tallest unsaturated one is below 2000.
			double minHeightSaturated = double.MaxValue;
			foreach (KeyValuePair<string, IonClusterInfo> pair in clusterDict)
			{
				IonClusterInfo info = pair.Value;
				if (info.IsSaturated && info.MaxHeight < minHeightSaturated)
				{
					minHeightSaturated = info.MaxHeight;
					bestIonNotSaturated = pair.Key;
				}
			}

			string bestIon = string.Empty;
			double maxHeight = 0.0;
			foreach (KeyValuePair<string, IonClusterInfo> pair in clusterDict)
			{
				IonClusterInfo info = pair.Value;
				if (false == info.IsSaturated && info.MaxHeight > maxHeight)
				{
					maxHeight = pair.Value.MaxHeight;
					bestIon = pair.Key;
				}
			}
			if (string.Empty == bestIon)
			{
				bestIon = bestIonNotSaturated;
			}
			else
			{
				if ((maxHeight < 2000) && (bestIonNotSaturated != string.Empty))
				{
					bestIon = bestIonNotSaturated;
				}
			}

			int chargeState = 0;
			if (string.Empty != bestIon)
			{
				if (null != results)
				{
					foreach (IMsPeakInfo info in results)
					{
						if (info.IonSpecies == bestIon)
						{
							SpectralPeak tPeak = new SpectralPeak(info.Mz, (float)info.MaxY);
							cluster.SpectralPeakList.Add(tPeak);
							{
								if ((0 == chargeState) && (0 < info.ChargeState))
								{
									chargeState = info.ChargeState;
								}
							}
						}
					}
				}
				else
				{
					IPeakList pkList = spectrum.PeakList;
					if (null != pkList)
					{
						foreach (IPeak pk in pkList)
						{
							IResultAttributes ira = pk as IResultAttributes;
							if ((ira.HasValue(ResultAttribute.TargetCpdIonSpecies)
								    && (ira.ValueString(ResultAttribute.TargetCpdIonSpecies) == bestIon)))
							{
								SpectralPeak tPeak = new SpectralPeak(pk.CenterX, (float)pk.Height);
								cluster.SpectralPeakList.Add(tPeak);
								if ((0 == chargeState) && (ira.HasValue(ResultAttribute.QuadApexChargeState)))
								{
									chargeState = (int)ira.Value(ResultAttribute.QuadApexChargeState);
								}
							}
						}
					}
				}
			}
			cluster.ChargeState = chargeState;
			// This parses bestIon even when it is empty, which happens when no cluster had any
			// height.
			cluster.Species = SpeciesDefinition.Parse(bestIon);
			return cluster;
		}

		private bool CpdMassIsUnambiguous(List<ISpeciesDefinition> speciesList, bool
			acceptSingleMultiplyChargedSpecies)
		{
			List<int> adductCharges = new List<int>();
			List<string> modifiers = new List<string>();
			foreach (ISpeciesDefinition sd in speciesList)
			{
				// The sign is flipped so that positive ions, which have negative electron counts,
				// give positive charges.
				int ec = -sd.ElectronCount;
				string mod = sd.ModifierFormula;
				if (0 != ec && false == adductCharges.Contains(ec))
				{
					adductCharges.Add(ec);
				}
				if (false == modifiers.Contains(mod))
				{
					modifiers.Add(mod);
				}
			}
			// The mass is unambiguous when two or more different charges or modifiers were
			// observed together. Only the MFE path also accepts one multiply charged species.
			if (adductCharges.Count > 1 || modifiers.Count > 1)
			{
				return true;
			}
			if (acceptSingleMultiplyChargedSpecies && adductCharges.Count > 0 && Math.Abs(adductCharges[0]) > 1)
			{
				return true;
			}
			return false;

		}
	}

}
