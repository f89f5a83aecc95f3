using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
	/// PeptideMatch takes a protein sequence and a collection of compounds, and matches those compounds
	/// to the possible set of peptides produced by digesting the protein sequence.
	/// The protein sequence is given as a <see cref="Agilent.ProteinTools.DataDictionary_Sequence.SequenceInformation"/>
	/// object. 
	/// </summary>
    /// <remarks>
    /// <para>
    /// <list type="number">
    /// <item>
    /// Protein sequence digestion is done by getting predicted digest information using ProteinDigest in 
    /// MatchDigest.  Then the MatchDigest overload taking a DigestInformationCollection is called to 
    ///  match the digestion result to the compounds.
    ///  <para/>
    ///  For each digest piece, compounds within the mass tolerance are matched. The monoisotopic mass is used,
    ///  or the average mass if the compounds come from a deconvolution algorithm.
    /// </item>
    /// <item>
    /// If no digest site is provided (non-specific digest), the missed cleavage count is derived from the maximum compound mass.
    /// </item>
    /// </list>
    /// </para>
    /// </remarks>
	public partial class PeptideMatch: IMatchMgr, IInterruptAlgorithm
	{
        /// <summary>
        /// Electron mass in Dalton
        /// </summary>
        public const double ELECTRONMASS = 0.00054857990943;

		private static IChemDataDictionary _dataDictionary;
		private readonly BioMatchProductIon _emptyBioMatchProductIon;
		private ReScaling _reScaling;
        private CancelIndicator cancellIndicator_;
		/// <summary>
		/// Specifies whether cancellation of the current operation is permitted or not.
		/// </summary>
		public CancelIndicator CancelIndicator
		{
			get
			{
				return cancellIndicator_;
			}
			set
			{
				cancellIndicator_ = value;
			}
		}

		/// <summary>
		/// Specifies/re-specifies the percentage range for progress notification.
		/// </summary>
		public ReScaling ReScaling
		{
			get { return _reScaling; }
			set { _reScaling = value; }
		}
        #region Progress Event Support

		private ProgressEventHandler _progressEvent;

		/// <summary>Occurs whenever progress needs to be notified.
		/// </summary>		
		public event ProgressEventHandler ProgressEvent
		{
			add { _progressEvent = (ProgressEventHandler)Delegate.Combine(_progressEvent, value); }
			remove { _progressEvent = (ProgressEventHandler)Delegate.Remove(_progressEvent, value); }
		}

		/// <summary>Called by functions within this class and any derived classes 
		/// (except in this class file) so that we can fire the event.</summary>
		/// <param name="stage">Value to notify client of matching stage.</param>
        /// <param name="message">Text message for client to be notified of.</param>
		/// <param name="percentComplete">Percent done with matching.</param>
		internal void NotifyFunctionProgress ( ProgressStage stage, string message, int percentComplete )
		{
			try
			{
				Trace.WriteLineIf ( ts.TraceInfo, Tm.Start );

				// The raw percentage is mapped through ReScaling, which is 0 to 100 by default, so
				// a caller can fit this work into a wider progress range.
				var e = new ProgressEventArgs ( stage, message, _reScaling.Scale ( percentComplete ) );
				
				EventHelper.FireEventSynchronously ( _progressEvent, new object [ ] { this, e } );
			}
			finally
			{
				Trace.WriteLineIf ( ts.TraceInfo, Tm.Finish );
			}
		}

		#endregion

		/// <summary>
		/// PeptideMatch constructor.
		/// </summary>
		public PeptideMatch()
		{
			// _dataDictionary is static, so every new instance overwrites it for all instances.
			_dataDictionary = ChemDataDictionaryStore.Dictionary;
			_emptyBioMatchProductIon = new BioMatchProductIon();
			_reScaling = new ReScaling(0, 100);
		}



		private static bool IsAsparagineGlycanConsensusSite(string sequence, int index)
		{
			if (index < 0)
			{
				return false;
			}
			// A glycosylation site needs N at index and S or T two places later. Indexes too close
			// to the end return false.
			if (index + 2 >= sequence.Length)
			{
				return false;
			}
			if (sequence[index] == 'N')
			{
				if (sequence[index + 2] == 'S' || sequence[index + 2] == 'T')
				{
					return true;
				}
			}
			return false;
		}
		
        /// <summary>
        /// Matching a list of molecule compounds to digest pieces for the input protien sequence.
        /// </summary>
        /// <param name="seqInfo">input protein sequence</param>
        /// <param name="arrCompList">molecule compound list</param>
        /// <param name="matchParams">matching condition</param>
        /// <param name="arrEnumMassMatchSets">match missed and predicted modification</param>
        /// <param name="arrDigestPredictedMods">predicted modification name string list</param>
        /// <param name="maxCompoundMass">max compound mass</param>
        /// <returns>list of match compound with parent protein information</returns>
		public DigestMatchInformationCollection MatchDigest(SequenceInformation seqInfo, CompoundInformation[] arrCompList,
			MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, String[] arrDigestPredictedMods, double maxCompoundMass)
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			var arrMatchList = new DigestMatchInformationCollection();
			try
			{
				// Add support of non-sequence specific digest or "NSS" which will split the protein into singles
				if (ProteinDigest.IsNonspecificDigest(seqInfo.Reagents))
				{
					// A non-specific digest has no cleavage sites to count, so the allowed missed
					// cleavages come from the largest compound mass divided by 57. That divisor
					// acts as a per-residue mass floor, so the count covers the longest peptide
					// that could still fit. Example: 5700 Da gives 100 missed cleavages.
					seqInfo.SequenceMissedCleavage = (long)(maxCompoundMass / 57);
				}
				var proteinDigest = new ProteinDigest(seqInfo);
				// Digest() hands back pieces in batches and returns null once the protein is
				// exhausted. Each batch is matched against the full compound array again.
				while (true)
				{
					DigestInformationCollection arrDigestList = proteinDigest.Digest();
					if (arrDigestList == null)
					{
						break;						
					};

					DigestMatchInformationCollection tempMatchList = MatchDigest(arrDigestList, arrCompList, matchParams, arrEnumMassMatchSets, arrDigestPredictedMods,seqInfo);

					//copy all the matches except the unmatched remainder
					foreach (DigestMatchInformation digestMatch in tempMatchList)
					{
						// Each batch reports its own unmatched compounds. Those are dropped here,
						// so the combined result carries no remainder entries from any batch.
						if (digestMatch.Description != E_MATCH_MASS_SETS.MSD_REMAINDER_DC)
						{
							arrMatchList.Add(digestMatch);
						}
					}
				}
			}
			catch (Exception )
			{
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}

			return arrMatchList;		
		}

		/// <summary>
		/// Calls MatchDigest to match the input compound list to the digestion informaiton.
		/// </summary>
		/// <param name="arrDigestList">Input digestion list.</param>
		/// <param name="arrCompList">Compound list</param>
		/// <param name="matchParams">Matching parameters including delta and window</param>
		/// <param name="arrEnumMassMatchSets">Matching condition like missed cleavage, predicted modifications.</param>
		/// <param name="arrDigestPredictedMods">predicted modification name string list</param>
		/// <param name="seqInfo">input protein sequence</param>
		/// <returns>For each digestion object that has a matched compound inside the mass range specified and its 
		/// association compound will be added to the collection of DigestMatchInformation.</returns>
		public DigestMatchInformationCollection MatchDigest(DigestInformationCollection arrDigestList, CompoundInformation[] arrCompList, MatchParameters matchParams,
			MatchSetCollection arrEnumMassMatchSets, String[] arrDigestPredictedMods, SequenceInformation seqInfo)
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			var arrMatchList = new DigestMatchInformationCollection();
			try
			{
				if (arrDigestList == null || matchParams == null || arrCompList == null || arrEnumMassMatchSets == null)
				{
					arrMatchList = null;
					Trace.WriteLineIf(ts.TraceVerbose, "Error - input arrDigestList arrCompList matchParams arrEnumMassMatchSets is null");
					throw new ArgumentNullException("Error - input arrDigestList arrCompList matchParams arrEnumMassMatchSets is null");
				}

				// Work on a copy so that matched compounds can be removed without changing the
				// caller's array. Each match set then only sees compounds that earlier sets left
				// unclaimed, so the order of arrEnumMassMatchSets decides which category claims a
				// compound first.
				var tempArrCompList = new CompoundInformationCollection(); // temporary compound collection for handling deletion in the process
				foreach (CompoundInformation t in arrCompList)
				{
					tempArrCompList.Add(t);
				}

				// MatchSetCollection is an collection of defined matches 
				for (int x = arrEnumMassMatchSets.Count, i = 0; i < x; i++)
				{
					if (arrEnumMassMatchSets[i] == E_MATCH_MASS_SETS.MSD_COMPLETE_DC) // complete digest
					{
						Trace.WriteLineIf(ts.TraceVerbose, "Do match for complete digest");
						var completeDigestList = new DigestInformationCollection();
						// A piece counts as a complete digest only when every one of its locations
						// has zero missed cleavages.
						for (int a = arrDigestList.Count, m = 0; m < a; m++)
						{
							bool bComplete = true;
							for (int b = 0; b < arrDigestList[m].Locations.Count; b++)
							{
								int mc = arrDigestList[m].Locations[b].MissCleavage;
								if (mc != 0)
								{
									bComplete = false;
								}
							}
							if (bComplete)
							{
								completeDigestList.Add(arrDigestList[m]);
							}
						}

						DigestMatchInformationCollection completeDigestMatchList = DoDigestMatch(completeDigestList, ref tempArrCompList, matchParams, true);
						
						DoDigestMSMSMatch(ref completeDigestMatchList, matchParams);

						foreach (DigestMatchInformation dm in completeDigestMatchList)
						{
							dm.Description = E_MATCH_MASS_SETS.MSD_COMPLETE_DC;
							arrMatchList.Add(dm);
						}
					}
					else if (arrEnumMassMatchSets[i] == E_MATCH_MASS_SETS.MSD_INCOMPLETE_DC) // incomplete digest
					{
						Trace.WriteLineIf(ts.TraceVerbose, "Do match for incomplete digest");
						var incompleteDigestList = new DigestInformationCollection();
						for (int l = arrDigestList.Count, mm = 0; mm < l; mm++)
						{
							bool inComplete = false;
							// This is the complement of the complete-digest test: any location
							// with a nonzero missed cleavage puts the piece in the incomplete set.
							for (int a = arrDigestList[mm].Locations.Count, m = 0; m < a; m++)
							{
								int mc = arrDigestList[mm].Locations[m].MissCleavage;
								if (mc != 0)
								{
									inComplete = true;
									break;
								}
							}
							if (inComplete)
							{
								incompleteDigestList.Add(arrDigestList[mm]);
							}
						}

						DigestMatchInformationCollection incompleteDigestMatchList = DoDigestMatch(incompleteDigestList, ref tempArrCompList, matchParams, true);

						DoDigestMSMSMatch(ref incompleteDigestMatchList, matchParams);

						foreach (DigestMatchInformation dm in incompleteDigestMatchList)
						{
							dm.Description = E_MATCH_MASS_SETS.MSD_INCOMPLETE_DC;
							arrMatchList.Add(dm);
						}
					}
					else if (arrEnumMassMatchSets[i] == E_MATCH_MASS_SETS.MSD_PTMS_DC || arrEnumMassMatchSets[i] == E_MATCH_MASS_SETS.MSD_MODIFS_DC)
					{ // enzymatically predicted modified digest - or - Purely Predicted Modified Digest Matching
						Trace.WriteLineIf(ts.TraceVerbose, "Do match for predicted modifications");
						// Predicted-modification matches pass false to DoDigestMatch, so their
						// compounds stay available to later sets and can appear both here and
						// elsewhere.
						var predModDecorator = new PredictedModDecorator ( arrDigestPredictedMods );

						var decoratedDigestList = new DigestInformationCollection();
						var predModMatchList = new DigestMatchInformationCollection();
						foreach (DigestInformation t in arrDigestList)
						{
							// Decorate expands one digest piece into its modified variants,
							// writing them into decoratedDigestList, and the result is matched
							// straight away.
							predModDecorator.Decorate(t, ref decoratedDigestList);
							DigestMatchInformationCollection tempMatchList = DoDigestMatch(decoratedDigestList, ref tempArrCompList, matchParams, false);
							foreach (DigestMatchInformation dm in tempMatchList)
							{
								predModMatchList.Add(dm);
							}
						}
						// Cleanup must run after every piece is decorated and before localisation,
						// so the caller's digest list is not left holding the expanded
						// modifications.
						predModDecorator.Cleanup();		// don't leave unused predicted mods expanded inside arrDigestList

						LocatePredictModsByMSMSMatch(ref predModMatchList, matchParams, seqInfo);
						
						// remove any predicted modification which fails to localize to a site:
						// go through the list to find any in the list with no modification position
						// and remove such predicted modifications from the list
						var tempList = new DigestMatchInformationCollection();
						// Localisation leaves ModificationPosition empty when a modification could
						// not be placed. A match with any such modification is dropped as a whole,
						// and tempList keeps each match only once. The removal is done in a second
						// pass because the list is being enumerated here.
						foreach (DigestMatchInformation dm in predModMatchList)
						{
							foreach (SequenceModification sm in dm.PredictedModificationCollection)
							{
								if (sm.ModificationPosition == "" && !tempList.Contains(dm))
								{
									tempList.Add(dm);
								}
							}
						}
						foreach (DigestMatchInformation dmtemp in tempList)
						{
							if (predModMatchList.Contains(dmtemp)){
								predModMatchList.Remove(dmtemp);
							}
						}

						DoDigestMSMSMatch(ref predModMatchList, matchParams);

						foreach (DigestMatchInformation dm in predModMatchList)
						{
							// Both MSD_PTMS_DC and MSD_MODIFS_DC results are labelled MSD_PTMS_DC.
							dm.Description = E_MATCH_MASS_SETS.MSD_PTMS_DC;
							arrMatchList.Add(dm);															
						}		
					}
					else if (arrEnumMassMatchSets[i] == E_MATCH_MASS_SETS.MSD_MUTATIONS_DC)
					{ // DNA point mutation digest matching
						Trace.WriteLineIf(ts.TraceVerbose, "Do match for DNA point mutation");
						var dnaDigestList = new DigestInformationCollection();
						GetDNAMutationTargetList(arrDigestList, out dnaDigestList);
						DigestMatchInformationCollection dnaMatchList = DoDigestMatch(dnaDigestList, ref tempArrCompList, matchParams, true);

						foreach (DigestMatchInformation dm in dnaMatchList)
						{
							dm.Description = E_MATCH_MASS_SETS.MSD_MUTATIONS_DC;
							arrMatchList.Add(dm);
						}
					}
				}

				// look for any leftover tempArrCompList too
				foreach (CompoundInformation compLeft in tempArrCompList)
				{
					var remainDigest = new DigestMatchInformation(); //collection for none-matching compound list
					remainDigest.Description = E_MATCH_MASS_SETS.MSD_REMAINDER_DC;
					remainDigest.RetentionTime = compLeft.CompoundRetentionTime;
					remainDigest.RetentionTimePeakWidth = compLeft.CompoundRetentionTimePeakWidth;
					remainDigest.MeasuredMass = compLeft.CompoundMonoMass;
					remainDigest.AreaAbundance = compLeft.CompoundArea;
					arrMatchList.Add(remainDigest);
				}
			}
			catch (Exception )
			{
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}

			return arrMatchList;
		}

		/// <summary>
		/// Match experimental compound list with digestion list.
		/// </summary>
		/// <param name="arrDigestList">A collection of digest objects</param>
		/// <param name="arrCompList">Compound list</param>
		/// <param name="matchParams">Matching parameters. Mass window tolerances. Window units</param>
		/// <param name="bRemoveMatchedComp">if true remove matched compounds</param>
		/// <returns>A collection of matched compounds and maybe including its linked digestion object</returns>
		public DigestMatchInformationCollection DoDigestMatch(DigestInformationCollection arrDigestList, ref CompoundInformationCollection arrCompList, MatchParameters matchParams, bool bRemoveMatchedComp)
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			var arrMatchList = new DigestMatchInformationCollection();
			try
			{
				if (arrDigestList == null || matchParams == null || arrCompList == null)
				{
					arrMatchList = null;
					Trace.WriteLineIf(ts.TraceVerbose, "Error - input arrDigestList arrCompList matchParams is null");
					throw new ArgumentNullException("Error - input arrDigestList arrCompList matchParams is null");
				}

				string m  = String.Format("Match window type: {0}, delta: {1}.", matchParams.WindowType, matchParams.Window);
				Trace.WriteLineIf(ts.TraceVerbose, m);

				CompoundInformationCollection tempList = new CompoundInformationCollection();

				int x = arrDigestList.Count;
				m = String.Format("Number of digest pieces: {0}.", x);
				Trace.WriteLineIf(ts.TraceVerbose, m);

				// This is done for performance improvements.  A flag tells whether monoisotopic or avg mass is used.  A "table" contains
				// the values already figured out outside of the loops.
				bool[] masses = new bool[arrCompList.Count];
				double[] table = new double[arrCompList.Count];
				for ( int pos = 0; pos < arrCompList.Count; pos++ )
				{
				    if ((arrCompList[pos].AlgorithmName != MAXENT_DECONVOLUTION) && (arrCompList[pos].AlgorithmName != PMOD_DECONVOLUTION) && 
						(arrCompList[pos].AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME)&& (arrCompList[pos].AlgorithmName != LARGE_MFE)) 
                    { 
						masses[pos] = true;
                        table[pos] = arrCompList[pos].CompoundMonoMass;
                    } 
                    else 
                    {
						masses[pos] = false;
						table[pos] = arrCompList[pos].CompoundAvgMass;
					}
				}

				for (int i = 0; i < x; i++)
				{
					double targetMass = arrDigestList[i].TargetMass;
					double targetMassAvg = arrDigestList[i].TargetAvgMass;
					double deltaMz = 0;
					double deltaMzAvg = 0;
					if (matchParams.WindowType == E_MASSWINDOWTYPE.MASS_DELTA_WINDOW)
					{
						deltaMz = matchParams.Window;
						deltaMzAvg = matchParams.Window;
					}
					else
					{
						// In ppm mode a zero target mass leaves the tolerance at zero, so only an
						// exact zero mass can match. Example: 10 ppm at 1000 Da gives a tolerance
						// of 1000 * 10 / 1E6 = 0.01 Da.
						if (targetMass != 0)
						{
							deltaMz = matchParams.Window / 1E6 * targetMass;
						}
						if (targetMassAvg != 0)
						{
							deltaMzAvg = matchParams.Window / 1E6 * targetMassAvg;
						}
					}

					bool boolmatch = false;
					var matchComp = new CompoundInformationCollection();

					boolmatch = false;
					for (int y = arrCompList.Count, j = 0; j < y; j++)
					{
						if (masses[j])
						{
							// The window is inclusive at both ends. A compound can match several
							// pieces, and a piece can match several compounds.
							if (table[j] >= targetMass - deltaMz && table[j] <= targetMass + deltaMz)
							{
                                matchComp.Add(arrCompList[j]);
								boolmatch = true;
							}
						}
                        else
                        {
							if (table[j] >= targetMassAvg - deltaMzAvg && table[j] <= targetMassAvg + deltaMzAvg)
							{
								matchComp.Add(arrCompList[j]);
								boolmatch = true;
							}
						}
					}

					if (boolmatch)
					{
						// Add matched compound to Peptide Compound Mapping result
						foreach (CompoundInformation cpd in matchComp)
						{
							// A compound is recorded once per matching piece, so tempList can hold
							// duplicates. The Contains check at removal handles that.
							tempList.Add(cpd);
						}

						int y = matchComp.Count;
						for (int n = 0; n < y; n++)
						{
							var tempCompList = new CompoundInformation();
							// MS/MS spectra are copied only for monoisotopic matches. Average-mass
							// matches carry none.
							tempCompList = matchComp[n];
							
							var deltaInfo = new DigestMatchInformation();
							deltaInfo.RetentionTime = tempCompList.CompoundRetentionTime;
							deltaInfo.RetentionTimePeakWidth = tempCompList.CompoundRetentionTimePeakWidth;
							deltaInfo.AreaAbundance = tempCompList.CompoundArea;
							if (tempCompList.AlgorithmName != MAXENT_DECONVOLUTION && tempCompList.AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME 
								&& tempCompList.AlgorithmName != PMOD_DECONVOLUTION && tempCompList.AlgorithmName != LARGE_MFE) // Not Maxent Deconv
							{
								deltaInfo.MeasuredMass = tempCompList.CompoundMonoMass;
								deltaInfo.TheoreticalMass = arrDigestList[i].TargetMass;
								int z = tempCompList.cpdMSMSSpectra.Count;
								for (int k = 0; k < z; k++)
								{
									deltaInfo.cpdMSMSSpectra.Add(tempCompList.cpdMSMSSpectra[k]);
								}
							}
							else //Maxent or Undeconv result
							{
								deltaInfo.MeasuredMass = tempCompList.CompoundAvgMass;
								deltaInfo.TheoreticalMass = arrDigestList[i].TargetAvgMass;
							}

							if (tempCompList.AlgorithmName != MAXENT_DECONVOLUTION && tempCompList.AlgorithmName != PMOD_DECONVOLUTION && 
								tempCompList.AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME && tempCompList.AlgorithmName != LARGE_MFE) // Not Maxent Deconv
							{
								if (matchParams.WindowType == E_MASSWINDOWTYPE.MASS_PPM_WINDOW)
								{
									// Despite its name, DeltaPPM holds ppm only in ppm mode. In
									// delta mode it holds the plain mass difference in Da.
									// Example: 1000.005 measured against 1000.000 gives 5 ppm, or
									// 0.005 Da.
									deltaInfo.DeltaPPM = ((tempCompList.CompoundMonoMass - targetMass) / targetMass) * 1E6;
								}
								else if (matchParams.WindowType == E_MASSWINDOWTYPE.MASS_DELTA_WINDOW)
								{
									deltaInfo.DeltaPPM = (tempCompList.CompoundMonoMass - targetMass);
								}
							}
							else //Maxent or Undeconv result
							{
								if (matchParams.WindowType == E_MASSWINDOWTYPE.MASS_PPM_WINDOW)
								{
									deltaInfo.DeltaPPM = ((tempCompList.CompoundAvgMass - targetMassAvg) / targetMassAvg) * 1E6;
								}
								else if (matchParams.WindowType == E_MASSWINDOWTYPE.MASS_DELTA_WINDOW)
								{
									deltaInfo.DeltaPPM = tempCompList.CompoundAvgMass - targetMassAvg;
								}							
							}

							deltaInfo.EnzymeName = arrDigestList[i].EnzymeName;

							foreach (Modification mod in arrDigestList[i].PredictedModificationCollection)
							{
								var newMod = new SequenceModification();
								// Only the modification name is carried over, and its position
								// stays empty until localisation fills it in.
								newMod.ModificationName = mod.ModificationName;
								deltaInfo.PredictedModificationCollection.Add(newMod);
							}
							deltaInfo.PredictedModification = arrDigestList[i].PredictedModification;

							foreach (SequenceModification mod in arrDigestList[i].Modifications)
							{
								deltaInfo.Modifications.Add(mod);
							}

							foreach (SequenceLinks link in arrDigestList[i].Links)
							{
								deltaInfo.Links.Add(link);
							}

							// Locations, links and modifications are shared by reference with the
							// digest piece rather than cloned.
							foreach (DigestSeqLocation loc in arrDigestList[i].Locations)
							{
								deltaInfo.Locations.Add(loc);
							}
							arrMatchList.Add(deltaInfo);
						}
					}
				} //end of particular digest sequence

				// Remove matched compound from original compound list
				if (bRemoveMatchedComp)
				{
					foreach (CompoundInformation cpd in tempList)
					{
						if (arrCompList.Contains(cpd))
							arrCompList.Remove(cpd);
					}
				}
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
			return arrMatchList;
		}
 	}
}
