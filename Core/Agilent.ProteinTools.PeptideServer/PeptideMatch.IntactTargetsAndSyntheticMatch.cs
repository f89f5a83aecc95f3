/*
 * Matches lists of measured compounds against theoretical targets built from a
 * SequenceInformation, either as an intact protein (MatchProtein_Deprecated) or as a synthetic
 * peptide (MatchSynthetic). Both entry points first build intact targets through
 * GetIntactProteinInfo or GetIntactPeptideInfo, which both fill their list through
 * GetIntactInfoWithVariableModifications. They copy the compound array into one collection that is
 * shared, by ref, across every DoSyntheticMatch call of a run. The requested match sets are then
 * handled in the order given, and each set's matches are appended to a single result collection.
 * MatchSynthetic also reports a purity percentage and isotope clusters taken from the largest
 * intact match, and ends with one NoDetection entry for each compound still held in the shared
 * collection.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
	public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
	{
		/// <summary>
		/// Copies the array elements, in order and with duplicates kept, into a new collection; a
		/// null array throws when the foreach starts.
		/// </summary>
		private CompoundInformationCollection CastIntoSyntheticInformationCollection(CompoundInformation[] arrCompList)
		{
			CompoundInformationCollection arrCompCollection = new CompoundInformationCollection();
			foreach (CompoundInformation compo in arrCompList)
			{
				arrCompCollection.Add(compo);
			}
			return arrCompCollection;
		}

		// public methods
		public Agilent.ProteinTools.DataDictionary_Sequence.SyntheticMatchInformationCollection MatchProtein_Deprecated(SequenceInformation seqInfo, CompoundInformation[] arrCompList, MatchParameters matchParams, MatchSetCollection arrEnumMassMatchSets, string[] arrProteinPredictedMods)
		{
			// Paired with the Finish trace in the finally block, so a Start is always followed by
			// a Finish, even when the method throws.
			System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			//actually does synthetic match against intact protein mass
			SyntheticMatchInformationCollection retval = new SyntheticMatchInformationCollection();
			// There is no catch here, so exceptions from the null check or from any matching call
			// reach the caller, and nothing collected so far is returned.
			try
			{
				// Only these two arguments are checked; the match set collection and the match
				// parameters are used as given.
				if (seqInfo == null || arrCompList == null)
				{
					retval = null;
					System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrCompList is null");
					throw new System.ArgumentNullException("seqInfo or arrCompList object is null");
				}

				//To hold all the CompoundInformation
				CompoundInformationCollection arrSuperCompList = new CompoundInformationCollection();
				// DoSyntheticMatch receives this collection by ref rather than the caller's array,
				// so the caller's array is never reassigned. Every match set in the loop below
				// works on this same collection instance.
				foreach (CompoundInformation compo in arrCompList)
				{
					arrSuperCompList.Add(compo);
				}

				SyntheticInformationCollection arrInatctSequence;
				// seqInfo is already known to be non-null here, so the ArgumentNullException path
				// inside GetIntactProteinInfo is not reached from this call.
				GetIntactProteinInfo(seqInfo, out arrInatctSequence);

				//search databse to match query masses
				int nLength = (int)(arrEnumMassMatchSets.Count);
				// Each entry is compared with each branch independently. An entry that appears
				// twice runs its match twice and adds its results twice.
				for (int nIndex = 0; nIndex < nLength; ++nIndex)
				{
					//msMatchBy_C = 10
					if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchBy_C)
					{
						System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match intact protein.");
						bool bMatchMods = true;
						SyntheticMatchInformationCollection arrCurrSynMatch;
						// Only the unmodified intact targets are matched in this branch, with
						// modification matching turned on.
						arrCurrSynMatch = DoSyntheticMatch(arrInatctSequence, ref arrSuperCompList, matchParams, bMatchMods);
						foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
						{
							// Tags each match with the set that produced it, so callers can tell
							// intact matches apart from PTM matches in the merged result.
							synMatchInfo.Description = E_MATCH_MASS_SETS.msMatchBy_C;
							retval.Add(synMatchInfo);
						}
					}
					//msMatchByPredictedPTMs = 18    This value overrides value msMatchByTSPTMBFromSequenceCoverage = 11;
					if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByPredictedPTMs || arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByTSPTMBFromSeqCoverage)
					{
						// Both PredictedPTMs and TSPTMB-from-coverage entries follow this path,
						// and their matches are always tagged PredictedPTMs at the end of the
						// branch.
						System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match predicted modifications.");

						// Collects the modified targets from every intact target before one
						// combined DoSyntheticMatch call is made.
						SyntheticInformationCollection arrIntactPtmSequences = new SyntheticInformationCollection();

						//special handling for native protein seems necessary
						//probably because of tractable search space
						bool useMixMatchModifications = BaseUtilities.GetAppConfigSetting<bool>("UseMixMatchModificationsForIntactProtein", true);
						// Sent once each time this branch runs, before any intact target is
						// enumerated.
						NotifyFunctionProgress(ProgressStage.Done,"Matching sequences",0);
						foreach (SyntheticInformation synInfoIntact in arrInatctSequence)
						{
							SyntheticInformationCollection arrIntactPtmSequencesSoFar = null;

							// The setting defaults to true when it is absent from the application
							// config, so the enumerator path is taken unless it is turned off
							// explicitly.
							if (useMixMatchModifications)
							{
								// A new enumerator is built for each intact target from that
								// target's theoretical average mass, the whole shared compound
								// collection, the predicted modification names and the current
								// _reScaling value.
								var mixModeModsEnumerator = new MixMatchModificationsEnumerator(synInfoIntact.TheoreticalAvgMass, arrSuperCompList, matchParams, arrProteinPredictedMods, synInfoIntact, _reScaling);
								// On cancellation, the matches gathered by earlier branches are
								// returned as they stand; the finally block still writes the
								// Finish trace.
								if (cancellIndicator_ != null && cancellIndicator_.Cancel == true) return retval;
								// The cancel indicator and the progress handler must be attached
								// before GetEnumeration, so the enumeration can be stopped and can
								// report progress while it runs.
								mixModeModsEnumerator.CancelIndicator = this.CancelIndicator;
								mixModeModsEnumerator.ProgressEvent += _progressEvent;
								arrIntactPtmSequencesSoFar = mixModeModsEnumerator.GetEnumeration();
							}
							else
							{
								//old code
								GetIntactProteinVariableModificationTargetList(synInfoIntact, arrProteinPredictedMods, out arrIntactPtmSequencesSoFar);
							}

							// Duplicate targets produced by different intact entries are dropped
							// through the collection's own Contains check, so each distinct target
							// is matched only once.
							foreach (SyntheticInformation synInfoCurrent in arrIntactPtmSequencesSoFar)
							{
								if (arrIntactPtmSequences.Contains(synInfoCurrent) == false)
								{
									arrIntactPtmSequences.Add(synInfoCurrent);
								}
							}

						}

						bool bMatchMods = true;
						SyntheticMatchInformationCollection arrCurrSynMatch;
						// A single match over the merged, de-duplicated target list, sharing the
						// same compound collection as the intact branch.
						arrCurrSynMatch = DoSyntheticMatch(arrIntactPtmSequences, ref arrSuperCompList, matchParams, bMatchMods);
						foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
						{
							synMatchInfo.Description = E_MATCH_MASS_SETS.msMatchByPredictedPTMs;
							retval.Add(synMatchInfo);
						}
					}
				}
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}

			// Returns an empty collection when no requested set matched any of these branches.
			return retval;
		}

		/// <summary>
		/// Same path as GetIntactPeptideInfo: null check, then the variable-modification expansion
		/// of the sequence into intact targets.
		/// </summary>
		public void GetIntactProteinInfo(SequenceInformation seqInfo, out SyntheticInformationCollection arrIntactProteinInfo)
		{
			System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			// A fresh collection is created first, because GetIntactInfoWithVariableModifications
			// takes it by ref to fill.
			arrIntactProteinInfo = new SyntheticInformationCollection();
			try
			{
				if (seqInfo == null)
				{
					arrIntactProteinInfo = null;
					System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
					throw new System.ArgumentNullException("seqInfo object is null");
				}

				//check required variable modifications
				GetIntactInfoWithVariableModifications(seqInfo, ref arrIntactProteinInfo);
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Builds the predicted-PTM target list for one intact target and is the fallback used when
		/// the mix-match setting is off. The work is done by GetPredictModificationTargetList,
		/// always with the PredictedPTMs match set.
		/// </summary>
		public void GetIntactProteinVariableModificationTargetList(SyntheticInformation synInfoIntact, string[] arrProteinPredictedMods, out SyntheticInformationCollection arrSynTargetList)
		{
			System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			// Assigned because an out parameter must be set. On success the call below overwrites
			// this value through its own out argument.
			arrSynTargetList = new SyntheticInformationCollection();

			try
			{
				// Throws ArgumentNullException for a null target. arrProteinPredictedMods is
				// passed on unchecked.
				if (synInfoIntact == null)
				{
					synInfoIntact = null;
					System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "synInfoIntact is null");
					throw new System.ArgumentNullException("synInfoIntact object is null");
				}

				GetPredictModificationTargetList(synInfoIntact, E_MATCH_MASS_SETS.msMatchByPredictedPTMs, arrProteinPredictedMods, out arrSynTargetList);
			}
			catch (Exception)
			{
				// Rethrows with the original stack trace, so the catch changes nothing except that
				// the finally trace still runs first.
				throw;
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
        }

        /// <summary>
        /// Matches a synthetic peptide's intact form and its variants (one extra residue, one
        /// missing residue, Fmoc, tBOC) against the compounds. It also reports purity and peak
        /// width of the largest intact match, plus a copy of that match's isotope clusters.
        /// </summary>
        public SyntheticMatchInformationCollection MatchSynthetic(SequenceInformation seqInfo,
            CompoundInformation[] arrCompList,
            MatchParameters matchParams,
            MatchSetCollection arrEnumMassMatchSets,
            out double intactPepPurity, out double intactPepRTPeakWidth,
            out CompIsotopeClusterInfo[] arrIsotopeClusters)
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // These defaults come back unchanged when no intact set is requested or nothing
            // matches. The cluster array also stays null when no chosen match carries clusters.
            intactPepPurity = 0;
            intactPepRTPeakWidth = 0;
            arrIsotopeClusters = null;
            //actually does synthetic match
            SyntheticMatchInformationCollection retval = new SyntheticMatchInformationCollection();
            try
            {
                if (seqInfo == null || arrCompList == null)
                {
                    retval = null;
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrCompList is null");
                    throw new System.ArgumentNullException("seqInfo or arrCompList object is null");
                }

                //To hold all the CompoundInformation
                double totalArea = 0;
                // The copied collection is shared by ref with every DoSyntheticMatch call below,
                // and its final contents drive the NoDetection entries at the end.
                CompoundInformationCollection arrSuperCompList = new CompoundInformationCollection();
                foreach (CompoundInformation compond in arrCompList)
                {
                    arrSuperCompList.Add(compond);
                    // Summed over all input compounds, matched or not, to give the denominator of
                    // the purity percentage.
                    totalArea += compond.CompoundArea;
                }

                SyntheticInformationCollection arrSynIntactInfo;
                GetIntactPeptideInfo(seqInfo, out arrSynIntactInfo);
                // Tracks the area of the selected intact match. Seeded from the first match and
                // raised only by strictly larger areas.
                double largestIntactArea = 0;

                //search databse to match query masses
                int nLength = (int)(arrEnumMassMatchSets.Count);
                for (int nIndex = 0; nIndex < nLength; ++nIndex)
                {
                    // Unlike the other branches, no continue follows this block. Each entry equals
                    // only one set value, so the later comparisons simply fail.
                    if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchSyntheticIntact)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match intact synthetic peptide.");
                        bool bMatchMods = true;
                        SyntheticMatchInformationCollection arrCurrSynMatch;
                        arrCurrSynMatch = DoSyntheticMatch(arrSynIntactInfo, ref arrSuperCompList, matchParams, bMatchMods);

                        //Added fragment and partial sequence match to intact mathc list
                        DoSyntheticMSMSMatch(ref arrCurrSynMatch, matchParams);
                        // Seeds the selection from the first match, so one result is chosen even
                        // when every area is zero.
                        if (arrCurrSynMatch.Count != 0)
                        {
                            // With areas 50, 80, 80 the seed is 50, then the second match wins on
                            // 80 > 50, and the third loses because 80 < 80 is false. Ties keep the
                            // earliest match.
                            largestIntactArea = arrCurrSynMatch[0].AreaAbundance;
                            intactPepRTPeakWidth = arrCurrSynMatch[0].RetentionTimePeakWidth;
                            #region UseIsoCluster

                            if (arrCurrSynMatch[0].IsotopeClusters != null)
                            {
                                int nClusterCount = arrCurrSynMatch[0].IsotopeClusters.Length;
                                // New CompIsotopeClusterInfo objects are built field by field
                                // (charge, mono mass, species), so the out array does not share
                                // cluster objects with the match.
                                arrIsotopeClusters = new CompIsotopeClusterInfo[nClusterCount];
                                for (int iClusterIndex = 0; iClusterIndex < nClusterCount; ++iClusterIndex)
                                {
                                    arrIsotopeClusters[iClusterIndex] = new CompIsotopeClusterInfo();
                                    arrIsotopeClusters[iClusterIndex].CompIsotopeClusterZ = arrCurrSynMatch[0].IsotopeClusters[iClusterIndex].CompIsotopeClusterZ;
                                    arrIsotopeClusters[iClusterIndex].CompIsotopeClusterMonoMass = arrCurrSynMatch[0].IsotopeClusters[iClusterIndex].CompIsotopeClusterMonoMass;
                                    arrIsotopeClusters[iClusterIndex].CompIsotopeClusterSpecies = arrCurrSynMatch[0].IsotopeClusters[iClusterIndex].CompIsotopeClusterSpecies;
                                }
                            }
                            #endregion
                        }
                        foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
                        {
                            retval.Add(synMatchInfo);
                            // Every match is added to the result, but only a strictly larger area
                            // replaces the selected peak width and isotope clusters.
                            if (largestIntactArea < synMatchInfo.AreaAbundance)// take the first one or the largest one
                            {
                                largestIntactArea = synMatchInfo.AreaAbundance;
                                intactPepRTPeakWidth = synMatchInfo.RetentionTimePeakWidth;
                                #region UseIsoCluster

                                if (synMatchInfo.IsotopeClusters != null)
                                {
                                    int nClusterCount = synMatchInfo.IsotopeClusters.Length;
                                    arrIsotopeClusters = new CompIsotopeClusterInfo[nClusterCount];
                                    for (int iClusterIndex = 0; iClusterIndex < nClusterCount; ++iClusterIndex)
                                    {
                                        arrIsotopeClusters[iClusterIndex] = new CompIsotopeClusterInfo();
                                        arrIsotopeClusters[iClusterIndex].CompIsotopeClusterZ = synMatchInfo.IsotopeClusters[iClusterIndex].CompIsotopeClusterZ;
                                        arrIsotopeClusters[iClusterIndex].CompIsotopeClusterMonoMass = synMatchInfo.IsotopeClusters[iClusterIndex].CompIsotopeClusterMonoMass;
                                        arrIsotopeClusters[iClusterIndex].CompIsotopeClusterSpecies = synMatchInfo.IsotopeClusters[iClusterIndex].CompIsotopeClusterSpecies;
                                    }
                                }
                                #endregion
                            }
                        }
                       
                        // Prevents division by zero when all compound areas sum to zero. For
                        // example, a largest intact area of 80 out of a total of 400 gives 80 /
                        // 400 * 100 = 20 percent.
                        if (totalArea != 0)
                        {
                            intactPepPurity = largestIntactArea / totalArea * 100;
                        }
                        else
                        {
                            intactPepPurity = 0;
                        }
                    }

                    // Targets with one extra residue are built for each intact target and
                    // de-duplicated before a single combined match.
                    if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByAAPlusOne)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match extra amino acid for synthetic peptide.");
                        SyntheticInformationCollection arrSynPlusOneAA = new SyntheticInformationCollection();
                        foreach (SyntheticInformation synInfoIntact in arrSynIntactInfo)
                        {
                            SyntheticInformationCollection arrSynTargetList;
                            // GetExtraAATargetList works from the intact target alone, while the
                            // missing-residue branch below also passes seqInfo.
                            GetExtraAATargetList(synInfoIntact, out arrSynTargetList);
                            foreach (SyntheticInformation synInfo in arrSynTargetList)
                            {
                                if (arrSynPlusOneAA.Contains(synInfo) == false)
                                {
                                    arrSynPlusOneAA.Add(synInfo);
                                }
                            }
                        }
                        bool bMatchMods = true;
                        SyntheticMatchInformationCollection arrCurrSynMatch;
                        arrCurrSynMatch = DoSyntheticMatch(arrSynPlusOneAA, ref arrSuperCompList, matchParams, bMatchMods);
                        //Added fragment and partial sequence match
                        DoSyntheticMSMSMatch(ref arrCurrSynMatch, matchParams);
                        foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
                        {
                            retval.Add(synMatchInfo);
                        }
                        // Skips the remaining set comparisons for this entry, which could not
                        // match anyway.
                        continue;
                    }


                    if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByAAMinusOneForSynPep)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match missing amino acid for synthetic peptide.");
                        SyntheticInformationCollection arrSynMinusOneAA = new SyntheticInformationCollection();
                        foreach (SyntheticInformation synInfoIntact in arrSynIntactInfo)
                        {
                            SyntheticInformationCollection arrSynTargetList;
                            // This target builder receives both the original sequence and the
                            // intact target.
                            GetMissingAATargetList(seqInfo, synInfoIntact, out arrSynTargetList);
                            foreach (SyntheticInformation synInfo in arrSynTargetList)
                            {
                                if (arrSynMinusOneAA.Contains(synInfo) == false)
                                {
                                    arrSynMinusOneAA.Add(synInfo);
                                }
                            }
                        }
                        bool bMatchMods = true;
                        SyntheticMatchInformationCollection arrCurrSynMatch;
                        arrCurrSynMatch = DoSyntheticMatch(arrSynMinusOneAA, ref arrSuperCompList, matchParams, bMatchMods);
                        //Added fragment and partial sequence match
                        DoSyntheticMSMSMatch(ref arrCurrSynMatch, matchParams);

                        foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
                        {
                            retval.Add(synMatchInfo);
                        }
                        continue;

                    }
                    // The Fmoc and tBOC branches also call LocatePredictModsByMSMSMatchForSynPep
                    // on the mass matches, before the same MS/MS step used by the other branches.
                    if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByFmocSynPep)
                    {
                       
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match FMOC for synthetic peptide.");
                        SyntheticInformationCollection arrSyntFmocList = new SyntheticInformationCollection();
                        foreach (SyntheticInformation synInfoIntact in arrSynIntactInfo)
                        {
                            SyntheticInformationCollection arrSynTargetList;
                            // Each intact target contributes its Fmoc targets, and repeats across
                            // intact targets are removed before matching.
                            GetFmocTargetList(synInfoIntact, out arrSynTargetList);
                            foreach (SyntheticInformation synInfo in arrSynTargetList)
                            {
                                if (arrSyntFmocList.Contains(synInfo) == false)
                                {
                                    arrSyntFmocList.Add(synInfo);
                                }
                            }
                        }
                        bool bMatchMods = true;
                        SyntheticMatchInformationCollection arrCurrSynMatch;
                        arrCurrSynMatch = DoSyntheticMatch(arrSyntFmocList, ref arrSuperCompList, matchParams, bMatchMods);

                        // Runs on the mass matches before DoSyntheticMSMSMatch, and both take the
                        // match collection by ref.
                        LocatePredictModsByMSMSMatchForSynPep(ref arrCurrSynMatch, matchParams);

                        DoSyntheticMSMSMatch(ref arrCurrSynMatch, matchParams);

                        foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
                        {
                            retval.Add(synMatchInfo);
                        }
                        continue;
                    }

                    if (arrEnumMassMatchSets[nIndex] == E_MATCH_MASS_SETS.msMatchByTbocSynPep)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "Match tBOC for synthetic peptide.");

                        SyntheticInformationCollection arrSynTbocList = new SyntheticInformationCollection();
                        foreach (SyntheticInformation synInfoIntact in arrSynIntactInfo)
                        {
                            SyntheticInformationCollection arrSynTargetList;
                            // Same build, de-duplicate and match sequence as the Fmoc branch,
                            // using the tBOC target builder.
                            GetTbocTargetList(synInfoIntact, out arrSynTargetList);
                            foreach (SyntheticInformation synInfo in arrSynTargetList)
                            {
                                if (arrSynTbocList.Contains(synInfo) == false)
                                {
                                    arrSynTbocList.Add(synInfo);
                                }
                            }
                        }
                        bool bMatchMods = true;
                        SyntheticMatchInformationCollection arrCurrSynMatch;
                        arrCurrSynMatch = DoSyntheticMatch(arrSynTbocList, ref arrSuperCompList, matchParams, bMatchMods);

                        // Same order as in the Fmoc branch: locate modifications first, then the
                        // fragment and partial-sequence match.
                        LocatePredictModsByMSMSMatchForSynPep(ref arrCurrSynMatch, matchParams);

                        //Added fragment and partial sequence match
                        DoSyntheticMSMSMatch(ref arrCurrSynMatch, matchParams);

                        foreach (SyntheticMatchInformation synMatchInfo in arrCurrSynMatch)
                        {
                            retval.Add(synMatchInfo);
                        }
                    }//end match Tboc for synthetic peptide
                }


                //For OverDetection and NoDetection
                foreach (CompoundInformation compo in arrSuperCompList)
                {
                    // One entry per compound still in the shared collection after all sets have
                    // run, even when no sets were requested. Only the compound's retention time,
                    // peak width, mono mass and area are copied.
                    SyntheticMatchInformation noDetectionMatch = new SyntheticMatchInformation();
                    noDetectionMatch.Description = E_MATCH_MASS_SETS.msMatch_NoDetection;//value should be 9
                    noDetectionMatch.RetentionTime = compo.CompoundRetentionTime;
                    noDetectionMatch.RetentionTimePeakWidth = compo.CompoundRetentionTimePeakWidth;
                    noDetectionMatch.MeasuredMass = compo.CompoundMonoMass;
                    noDetectionMatch.AreaAbundance = compo.CompoundArea;
                    retval.Add(noDetectionMatch);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            // The result holds the set matches in the order of the requested sets, followed by the
            // NoDetection entries.
            return retval;
        }

        /// <summary>
        /// Builds the intact synthetic-peptide targets by treating the sequence as a synthetic
        /// peptide. This follows the same steps as GetIntactProteinInfo.
        /// </summary>
        public void GetIntactPeptideInfo(SequenceInformation seqInfo, out SyntheticInformationCollection arrSynIntactInfo)
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Created before the null check because GetIntactInfoWithVariableModifications takes
            // the list by ref and adds to it.
            arrSynIntactInfo = new SyntheticInformationCollection();
            try
            {
                if (seqInfo == null)
                {
                    arrSynIntactInfo = null;
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
                    throw new System.ArgumentNullException("seqInfo object is null");
                }

                //take it as synthetic peptide
                //check required variable modifications
                GetIntactInfoWithVariableModifications(seqInfo, ref arrSynIntactInfo);
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
    }
}
