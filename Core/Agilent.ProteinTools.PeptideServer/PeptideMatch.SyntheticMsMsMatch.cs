using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.Companion.CoreTypes.MoleculeStructure;

namespace Agilent.ProteinTools.PeptideServer
{
  public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
  {
    #region Private Methods

    /// <summary>
    ///     Performs the MSMS matching for the synthetic peptide with the MSMS spectra.
    /// </summary>
    /// <remarks>
    ///     This method performs the MSMS mining on the synthetic peptide hits from 
    ///     the Intact Mass mining with the MSMS spectra in the CpdData. The MSMS spectra
    ///     is kept only if there is at least one matched fragment ion and the total
    ///     BioMSMS Score is greater than the threshold set by the user.
    /// </remarks>
    /// <param name="arrIntactSynMatchList">The list of synthetic match information from DoSyntheticMatch</param>
    /// <param name="matchParams">The match parameter list for the Peptide mining</param>
    private void DoSyntheticMSMSMatch(
      ref SyntheticMatchInformationCollection arrIntactSynMatchList,
      MatchParameters matchParams)
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      try
      {
        #region Check input argument
        if (arrIntactSynMatchList == null || matchParams == null)
        {
          Trace.WriteLineIf(ts.TraceVerbose, "Error - DoSyntheticMatch input argument is null");
          throw new ArgumentNullException("Error - DoSyntheticMatch input argument is null");
        }
        #endregion Check input argument

        foreach (SyntheticMatchInformation synItem in arrIntactSynMatchList)
        {
          #region Convert to single chain for MS/MS Matching
          if (synItem.Links.Count > 0)
          {
            Trace.WriteLineIf(ts.TraceError, "Error - DoSyntheticMatch not support links for MSMS sequence matching.");
            continue;
          }

          if (synItem.cpdMSMSSpectra == null)
          {
            // No MS/MS Data, continue and skip to next intact mass match.
            continue;
          }

          SequenceInformation synSeqInfo = new SequenceInformation();

          int numberOfChains = synItem.SyntheticLocations.Count;
          synSeqInfo.Chains = new string[numberOfChains];
          synSeqInfo.Sequences = new string[numberOfChains];
          for (int subSeqIdx = 0; subSeqIdx < numberOfChains; subSeqIdx++)
          {
            synSeqInfo.Chains[subSeqIdx] = synItem.SyntheticLocations[subSeqIdx].ChainName;
            synSeqInfo.Sequences[subSeqIdx] = synItem.SyntheticLocations[subSeqIdx].SubSequence;
          }

          // Append all the modifications to the new SequenceInformation struct.
          foreach (SequenceModification mod in synItem.Modifications)
          {
            synSeqInfo.Modifications.Add(mod);
          }

          // calculate the sequence monomass
          string formula; 
            double monomass;
            double avgmass;
            double monomasstolerance;
          ComputeAllSequenceInfo(synSeqInfo, out formula, out monomass, out avgmass, out monomasstolerance);
          synSeqInfo.SequenceMonoMass = monomass;
          synSeqInfo.SequenceAvgMass = avgmass;
          synSeqInfo.SequenceFormula = formula;
          synSeqInfo.SequenceMonoMass = synSeqInfo.SequenceMonoMass;
          #endregion Update to single chain for MS/MS matching

          #region DoMSMSMatching for each cpdMSMSSpectra
          string protonFormula = "H";
          double protonMass = 0.0d;
          double electronMass = 0.0d;
          double neutronMass = 0.0d;
          IChemDataDictionary cdd = _dataDictionary;
          cdd.GetFormulaMass(protonFormula, out protonMass, out electronMass, out neutronMass);

          // Loop through each cpdMSMSSpectra and match the synthetic peptide.
          int numberofCpdMSMSSpectra = synItem.cpdMSMSSpectra.Count;
          for (int cpdIdx = 0; cpdIdx < numberofCpdMSMSSpectra; cpdIdx++)
          {
            #region Create new BioMatchMsMsDetails for each cpdMSMSSpectra.
            BioMatchMsMsDetails bioMatch = new BioMatchMsMsDetails();
            #endregion Create new BioMatchMsMsDetails for each cpdMSMSSpectra.

            if (synItem.cpdMSMSSpectra[cpdIdx] != null)
            {
              int z = synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.ChargeState;

              // Determine the theoretical precursor m/z at the precursor charge state.
              double theoMZ;
              if (z != 0)
              {
                // Precursor m/z for charge z: (M + z·H) / |z|. For example, M = 1000.0 and z = 2
                // give (1000.0 + 2·1.00728) / 2 ≈ 501.007. With a negative z the numerator
                // subtracts protons while the divisor stays positive.
                theoMZ = (synSeqInfo.SequenceMonoMass + z * protonMass) / Math.Abs(z);
              }
              else
              {   // Zero Charge State...
                // With no charge state known, the neutral monoisotopic mass stands in for the m/z,
                // so the window check compares against the mass itself.
                theoMZ = synSeqInfo.SequenceMonoMass;
              }

              // Check if the MS/MS precursor - centerx is within the window.
              //
              // Match MS/MS of the precursor m/z, with the theoretical.
              //
              // Find the observed precursor m/z closest to the theoretical.
              //
              double observedMZ = 0d;
              double mzDiff = 0d;

              int mzOfIntSize = synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.MZOfInterest.Count;
              // The first range seeds the best distance so the loop below can use "<=". If there
              // are no ranges, mzDiff and observedMZ stay 0, and only a window reaching down to 0
              // can then accept the spectrum.
              if (mzOfIntSize >= 1)
              {
                CenterWidthRange cwr = synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.MZOfInterest[0] as CenterWidthRange;
                mzDiff = Math.Abs(theoMZ - cwr.Center);
              }

              // Each entry is cast to CenterWidthRange with no null check, so any other IRange
              // kind would throw here. Because the test is "<=", a later range at an equal
              // distance replaces an earlier one.
              foreach (IRange mz in synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.MZOfInterest)
              {
                CenterWidthRange mzCwr = mz as CenterWidthRange;
                double diff = Math.Abs(theoMZ - mzCwr.Center);

                // The first range always passes this test, since mzDiff was seeded from it, so
                // observedMZ is set whenever at least one range exists.
                if (diff <= mzDiff)
                {
                  mzDiff = diff;
                  observedMZ = mzCwr.Center;
                }
              }

              //
              // Compare and see if the observedMZ is within the MS/MS window
              // with respect to theoMZ.
              //
              double mzWindow = 0d;
              if (matchParams.WindowTypeMSMS == E_MASSWINDOWTYPE.eWMTabsolute)
              {
                mzWindow = matchParams.WindowMSMS;
              }
              else
              {
                // PPM window type
                if (theoMZ != 0.0)
                {
                  // A PPM window scales with m/z. For example, 10 ppm at 501.007 gives about
                  // ±0.00501.
                  mzWindow = (matchParams.WindowMSMS / 1e6) * theoMZ;
                }
                else
                {
                  // The window stays zero when theoMZ is 0.0.
                }
              }

              // Spectra whose precursor lies outside the window are dropped without producing any
              // BioMatchMsMsDetails entry.
              if (observedMZ >= (theoMZ - mzWindow) && observedMZ <= (theoMZ + mzWindow))
              {
                #region Get -->> - Predicted MSMS Fragment Ions - <<--
                FragmentIonInformationCollection fragIonInfoCol;
                GetPredictedMSMSFragmentIonsForSyntheticPeptide(
                  synSeqInfo,
                  z,
                  out fragIonInfoCol);
                #endregion Get -->> - Predicted MSMS Fragment Ions - <<-

                #region Do the matching now !!
                IPeakList cpdPeaklistOriginal = 
                  synItem.cpdMSMSSpectra[cpdIdx].PeakList as IPeakList;
                // This is the same list object as cpdPeaklistOriginal, not a copy. Peaks are
                // cloned below before they go into msmsPeakList.
                IPeakList top25msmsPeakList = cpdPeaklistOriginal;

                // Obtain the peaks used to calculate the "matched peak list index".
                List<int> topNPeakListIds = new List<int>();
                List<int> topNPeakListIndices = new List<int>();
                List<int> matchedInTopPeaksIndexList = new List<int>();

                //
                // BMSMS-177: Backwards Compatability for "Use This Number Of Peaks" user
                //            interface parameter.
                //
                int ct = (int)matchParams.UseTopPeak;
                  // Peaks are ranked by abundance, user-flagged peaks included, and only the top
                  // ct peak IDs are returned. The matched rate and SPI are computed against this
                  // subset rather than the full spectrum.
                  topNPeakListIds =
                top25msmsPeakList.MostSignificantPeaks(ResultAttribute.csPeakAbundance | ResultAttribute.csIsUserPeakFlag, SignificantPeaks.SortDescending, ct);

                if (topNPeakListIds.Count > 0)
                {
                  foreach (int pkID in topNPeakListIds)
                  {
                    int indexVal = top25msmsPeakList.IndexFromID(pkID);
                    // Different IDs can resolve to the same index, so duplicates are skipped to
                    // keep the matched-rate denominator exact.
                    if (!topNPeakListIndices.Contains(indexVal))
                    {
                      topNPeakListIndices.Add(indexVal);
                    }
                  }
                }
                IPeakList msmsPeakList = new MsPeakList<MsPeak>();
                // This walk goes in original list order, so msmsPeakList keeps m/z order rather
                // than intensity order. Indexes into msmsPeakList are what
                // matchedInTopPeaksIndexList records.
                for (int i = 0; i < top25msmsPeakList.Count(); i++)
                {
                  if (topNPeakListIndices.Contains(i))
                  {
                    IMsPeak orgPeak = top25msmsPeakList[i].Clone() as IMsPeak;
                    if (!msmsPeakList.Contains(orgPeak))
                    {
                      msmsPeakList.Add(orgPeak);
                    }
                  }
                }

                foreach (FragmentIonInformation fragEntry in fragIonInfoCol)
                {
                  // Lets loop through each theoretical fragment ion peak
                  foreach (FragmentIonInfoDetails fragInfo in fragEntry.FragmentIonDetails)
                  {
                    double fragIonMZ = fragInfo.FragmentIonMZ;
                    int fragIonZ = fragInfo.FragmentIonZ;

                    double fragWindowMsMs = 0d;
                    if (matchParams.WindowTypeMSMS == E_MASSWINDOWTYPE.eWMTabsolute)
                    {
                      fragWindowMsMs = matchParams.WindowMSMS;
                    }
                    else
                    {
                      // PPM window type
                      if (fragIonMZ != 0.0)
                      {
                        // The fragment window uses the same WindowMSMS setting as the precursor
                        // window, scaled here by each fragment's own m/z.
                        fragWindowMsMs = (matchParams.WindowMSMS / 1e6) * fragIonMZ;
                      }
                      else
                      {
                        // The window stays zero when fragIonMZ is 0.0.
                      }
                    }

                    // Lets loop through each spectral peak.
                    int msmsPeakListSize = msmsPeakList.Count();
                    for (int i = 0; i < msmsPeakListSize; i++)
                    {
                      // The same theoretical fragment can match several peaks, and one peak can
                      // match several fragments. Each pairing adds a Fragments entry, but each
                      // peak index counts only once toward the matched rate.
                      if (msmsPeakList[i] != null)
                      {
                        IMsPeak msmsMatchPeak = msmsPeakList[i] as IMsPeak;
                        double peakMz = msmsMatchPeak.CenterX;
                        if (peakMz >= (fragIonMZ - fragWindowMsMs) && peakMz <= (fragIonMZ + fragWindowMsMs))
                        {
                          // Match found - but if no charge state for the 
                          // MS/MS peak?
                          //
                          // Might be smoothed peaks - no charge state...
                          if (msmsMatchPeak.HasValue(ResultAttribute.csChargeState))
                          {
                            int absChargeState = msmsMatchPeak.ChargeState;
                            if (absChargeState == fragIonZ)
                            {
                              // Found
                              BioMatchProductIon iomProductIon = new BioMatchProductIon(_emptyBioMatchProductIon);
                              iomProductIon.ProductIonName = fragEntry.FragmentIonName;
                              iomProductIon.ProductIonSequence = fragEntry.FragmentIonSequence;
                              iomProductIon.AAonCTerm = fragEntry.AAonCTerm;
                              iomProductIon.AAonNTerm = fragEntry.AAonNTerm;
                              iomProductIon.ProductIonSequence = fragEntry.FragmentIonSequence;
                              iomProductIon.ProductIonMeasuredMZ = peakMz;
                              iomProductIon.ProductIonMeasuredAbundance = msmsMatchPeak.Height;
                              iomProductIon.ProductIonMZ = fragIonMZ;
                              iomProductIon.ProductIonZ = fragInfo.FragmentIonZ;

                              bioMatch.Fragments.Add(iomProductIon);

                              // The recorded value is the index into msmsPeakList (the top-N
                              // subset), which CalculateMSMSMatchRates expects.
                              if (matchedInTopPeaksIndexList.Contains(i) == false)
                              {
                                matchedInTopPeaksIndexList.Add(i);
                              }
                            }
                          }
                          else
                          {
                            BioMatchProductIon iomProductIon = new BioMatchProductIon(_emptyBioMatchProductIon);
                            iomProductIon.ProductIonName = fragEntry.FragmentIonName;
                            iomProductIon.ProductIonSequence = fragEntry.FragmentIonSequence;
                            iomProductIon.AAonCTerm = fragEntry.AAonCTerm;
                            iomProductIon.AAonNTerm = fragEntry.AAonNTerm;
                            iomProductIon.ProductIonSequence = fragEntry.FragmentIonSequence;
                            iomProductIon.ProductIonMeasuredMZ = peakMz;
                            iomProductIon.ProductIonMeasuredAbundance = msmsMatchPeak.Height;
                            iomProductIon.ProductIonMZ = fragIonMZ;
                            iomProductIon.ProductIonZ = fragInfo.FragmentIonZ;

                            bioMatch.Fragments.Add(iomProductIon);

                            if (matchedInTopPeaksIndexList.Contains(i) == false)
                            {
                              matchedInTopPeaksIndexList.Add(i);
                            }
                          }
                        }
                      }
                    }
                  }
                }

                // A spectrum with no matched fragments is never scored or kept, whatever the
                // threshold.
                if (bioMatch.Fragments.Count > 0)
                {
                  bioMatch.PrecursorZ = z;
                  bioMatch.PrecursorMZ = observedMZ;

                    // Collision Energy, Fragmentor Voltage for Algorithm MRM
                  bioMatch.CollisionEnergy = synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.CollisionEnergy;
                  bioMatch.FragmentorVoltage = synItem.cpdMSMSSpectra[cpdIdx].Description.MSDetails.FragmentorVoltage;

                  double matchedRate = 0d;
                  double spi = 0d;
                  //
                  // SPI is calculated against the "top N peak".
                  //      
                  CalculateMSMSMatchRates(msmsPeakList, matchedInTopPeaksIndexList, out matchedRate, out spi);
                  
                  bioMatch.SPI = spi;
                  bioMatch.MatchedIonScore = matchedRate;
                  
                  // Calculate the BioMatchScore
                  double totalContributions = 
                    matchParams.MSMSScoreMatchedIonContribution
                    + matchParams.MSMSScoreSPIContribution;
                  double matchedIonScoreContribution = 
                    matchParams.MSMSScoreMatchedIonContribution
                    / totalContributions;
                  double spiContribution = 
                    matchParams.MSMSScoreSPIContribution
                    / totalContributions;
                  // For example, weights 1 and 1, a matched rate of 40 and an SPI of 60 give
                  // 0.5·40 + 0.5·60 = 50, on the same 0–100 scale as the two inputs.
                  bioMatch.BioMSMSScore = 
                    matchedRate * matchedIonScoreContribution + spi * spiContribution;

                  // Check if BioMSMSScore is above the user Input threshold
                  double bioScoreThreshold = matchParams.MSMSScoreThreshold;
                  if (bioMatch.BioMSMSScore >= bioScoreThreshold)
                  {
                    // Add the BioMatch to the available list.
                    synItem.BioMatchMsMsDetails.Add(bioMatch);
                    
                  }
                  else
                  {
                    // Below BioScore threshold
                    // so don't add into the available list.
                  }
                }
                else
                {
                  // Nothing to do here; no BioMatchMSMSDetails
                }
                #endregion Do the matching now !!
              }
              else
              {
                // MS/MS PrecursorMZ not in window of the IntactMass, so skip this one...
              }
            }
          }
          #endregion DoMSMSMatching for each cpdMSMSSpectra
        }
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    ///     DeIsotoping the MSMS PeakList.
    /// </summary>
    /// <remarks>
    ///     This routine finds the IMsPeaks of the IPeakList MSMS peakset
    ///     that belong to the same isotope group.  Each IMsPeak in the input
    ///     MSMS IPeakList are per the monoisotopic charge loss.
    ///     The IMsPeaks that belong to the same Isotope Group are added
    ///     together all into the output MSMS IPeakList (deIsotiping of the data).
    /// </remarks>
    /// <param name="msmsPeakListOriginal">The IPeakList read in from the cpdMSMSSpectra</param>
    /// <param name="msmsPeakListDeisotope">Out: The msmsPeakListOiginal that has been deisoped data</param>
    private void DeIsotopingMSMSPeakList(
      IPeakList msmsPeakListOriginal,
      out IPeakList msmsPeakListDeisotope)
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      try
      {
        #region Check input arguments
        if (msmsPeakListOriginal == null)
        {
          Trace.WriteLineIf(ts.TraceVerbose, "Error - DeIsotopingMSMSPeakList input argument is null");
          throw new ArgumentNullException("Error - DeIsotopingMSMSPeakList input argument is null");
        }
        #endregion

        List<int> poolHolePeakListIsotopeCluster = new List<int>();
        List<IMsPeak> poolHolePeakList = new List<IMsPeak>();

        // Heights are merged into peaks of this clone. Depending on Clone's depth, the peaks of
        // the original list may be changed as well.
        msmsPeakListDeisotope = msmsPeakListOriginal.Clone();

        int numberOfPeaks = msmsPeakListOriginal.Count();
        for (int pIdx = 0; pIdx < numberOfPeaks; pIdx++)
        {
          // Peaks are visited in list order. The first peak found for a cluster collects every
          // later peak with the same cluster number, and that cluster number is then recorded so
          // it is never processed again.
          if (msmsPeakListDeisotope[pIdx] != null)
          {
            List<IMsPeak> tempClusterPoolHolePList = new List<IMsPeak>();

            IMsPeak mp0 = msmsPeakListDeisotope[pIdx] as IMsPeak;
            if (mp0.HasValue(ResultAttribute.csIsotopeCluster))
            {
              {
                int isoCluster = mp0.IsotopeCluster;
                // Peaks without csIsotopeCluster are left untouched.
                if (poolHolePeakListIsotopeCluster.Contains(isoCluster) != true)
                {
                  // Found a hit...
                  // Get all the rest with the same IsotopeCluster number
                  tempClusterPoolHolePList.Add(mp0);

                  for (int subPIdx = pIdx + 1; subPIdx < numberOfPeaks; subPIdx++)
                  {
                    IMsPeak mpSub = msmsPeakListDeisotope[subPIdx] as IMsPeak;

                    //
                    // IsTP: BMSMS-52: PF NTP: Bio PF - MSMSData.cs - A different peak is selected for SPI calculations compared to Matched Ion Rate Score
                    //
                    // Remove duplicate Isotope IsotopeCluster in the msmsPeakListDeisotope !!!
                    //
                    if (mpSub.HasValue(ResultAttribute.csIsotopeCluster) 
                      && (poolHolePeakListIsotopeCluster.Contains(mpSub.IsotopeCluster) == false))
                    {
                      if (mpSub.IsotopeCluster == isoCluster)
                      {
                        // Found
                        tempClusterPoolHolePList.Add(mpSub);
                      }
                      else
                      {
                        // different isotope cluster number is not in the pool....
                      }
                    }
                  }
                  poolHolePeakListIsotopeCluster.Add(isoCluster);

                  int listSize = tempClusterPoolHolePList.Count();
                  double firstPeakX = tempClusterPoolHolePList[0].CenterX;
                  IMsPeak firstPeak = tempClusterPoolHolePList[0];
                  for (int subPIdx = 0; subPIdx < listSize; subPIdx++)
                  {
                    // The lowest-m/z member of the cluster is the peak that survives. With "<=",
                    // ties go to the last peak seen.
                    if (tempClusterPoolHolePList[subPIdx].CenterX <= firstPeakX)
                    {
                      firstPeakX = tempClusterPoolHolePList[subPIdx].CenterX;
                      firstPeak = tempClusterPoolHolePList[subPIdx];
                    }
                  }
                  for (int subPIdx = 0; subPIdx < listSize; subPIdx++)
                  {
                    // Every member whose CenterX differs from the lowest is added into it and
                    // queued for removal. A member with exactly the same CenterX is neither summed
                    // nor removed.
                    if (tempClusterPoolHolePList[subPIdx].CenterX != firstPeakX)
                    {
                      // Update first with the sum of the other peaks with the same cluster
                      firstPeak.Height = firstPeak.Height + tempClusterPoolHolePList[subPIdx].Height;

                      // Mark down bad ones to be deleted later...
                      poolHolePeakList.Add(tempClusterPoolHolePList[subPIdx]);
                    }
                  }
                }
              }
            }
          }
        }

        // Remove bad ones in the final peaklist
        int poolHoleCount = poolHolePeakList.Count();
        // Removal happens after the scan because removing during the scan would shift the indexes
        // still being read.
        for (int i = 0; i < poolHoleCount; i++)
        {
          if (msmsPeakListDeisotope.Contains(poolHolePeakList[i]))
          {
            msmsPeakListDeisotope.Remove(poolHolePeakList[i]);
          }
          else
          {
            // Not there
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }

    /// <summary>
    ///     Calculate the matched rate rate and SPI for the MSMS matching.
    /// </summary>
    /// <param name="top25msmsPeakList">The top25msmsPeakList from the MSMS sequence matching.</param>
    /// <param name="matchedInTop25PeaksIndexList">The indexs of the peaks used to calculate the matched rate rate and SPI.</param>
    /// <param name="matchedRate">Out: The matched rate rate for the MSMS sequence.</param>
    /// <param name="SPI">Out: The SPI for the MSMS sequence.</param>
    private void CalculateMSMSMatchRates(
      IPeakList top25msmsPeakList,
      List<int> matchedInTop25PeaksIndexList,
      out double matchedRate, 
      out double SPI)
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      try
      {
        #region Check input arguments
        if (top25msmsPeakList == null || matchedInTop25PeaksIndexList == null)
        {
          Trace.WriteLineIf(ts.TraceVerbose, "Error - CalculateMSMSMatchRates input argument is null");
          throw new ArgumentNullException("Error - CalculateMSMSMatchRates input argument is null");
        }
        #endregion Chech input arguments

        matchedRate = 0d;
        SPI = 0d;
        double spiTopPeaksMatchedHeights = 0d;          // MatchedMeasuredAbundance
        double totalTop25Height = 0d;
        int numberMatchedInTop25Peaks = 0;
        int numberOfTop25Peaks = 0;

        #region Get total counts and matched Peaks
        for (int i = 0; i < top25msmsPeakList.Count(); i++)
        {
          if (top25msmsPeakList[i] != null)
          {
            IMsPeak currPeak = top25msmsPeakList[i] as IMsPeak;
            totalTop25Height += currPeak.Height;

            // Each listed index adds that peak's height once per occurrence, so the index list
            // must hold no duplicates. The caller keeps it unique.
            for (int j = 0; j < matchedInTop25PeaksIndexList.Count(); j++)
            {
              if (i == matchedInTop25PeaksIndexList[j])
              {
                spiTopPeaksMatchedHeights += currPeak.Height;
              }
            }
          }
        }

        // The denominator counts every slot, including null entries, while the heights above skip
        // nulls.
        numberOfTop25Peaks = top25msmsPeakList.Count();
        numberMatchedInTop25Peaks = matchedInTop25PeaksIndexList.Count();
        #endregion Get total counts and matched Peaks

        if (numberOfTop25Peaks != 0)
        {
          // This is the percentage of top-N peaks hit by at least one fragment. For example, 5 of
          // 25 peaks gives 20.
          matchedRate = ((double)numberMatchedInTop25Peaks / (double)numberOfTop25Peaks) * 100.0d;
        }

        if (totalTop25Height != 0.0d)
        {
          // This is the percentage of the top-N total intensity that was matched. For example,
          // matched heights of 300 out of 1200 give 25.
          SPI = (spiTopPeaksMatchedHeights / totalTop25Height) * 100.0d;
        }
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
      }
    }
    #endregion Private Methods
  }
}
