/*
 * Scores a query MS/MS spectrum against library spectra taken from a compound database and returns
 * ranked hits. Either Search overload first normalizes the query and narrows the caller's query to
 * spectra of named compounds. It then derives a peak tolerance from SearchOption and passes each
 * selected library row through SpectralCompare. SpectralCompare calls ComputeMatchScore once for
 * Forward or Reverse, or twice for Both, where the forward score acts as a gate before the reverse
 * score. PostProcessHitList then sorts the hits with SearchHitComparer and trims them to MaxHit,
 * and the spectrum overload can instead score one spectrum per compound, chosen by closest
 * collision energy. SearchOption is shared state: during a Both search SpectralCompare rewrites
 * its SearchType so ComputeMatchScore picks the right direction, then restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;

namespace Agilent.MassSpectrometry.DataAnalysis.MsMsSpectralSearch
{
    /// <summary>
    /// Holds one library handle for its lifetime; both Search overloads query it and reuse it to
    /// fetch each candidate's peak arrays.
    /// </summary>
    public class SearchEngine : ISearchEngine
    {
        // TEST METHOD
        public static void Main(string[] argv)
        {
            // Console entry point that only runs the demonstration search below.
            DoSearch();
        }

        // Initial searchengine implementation

        private static void DoSearch()
        {
            // Create a search based on the unknown specID

            CDBQuery filter = new CDBQuery();

            // Demonstration query: precursor mass strictly between 190 and 196 at collision energy
            // 10, all three conditions on the same query.
            filter.AddCondition(CDBQuery.CDBField.PrecursorMass, CDBQuery.CDBCompare.GreaterThan, 190.0);
            filter.AddCondition(CDBQuery.CDBField.PrecursorMass, CDBQuery.CDBCompare.LessThan, 196.0);
            filter.AddCondition(CDBQuery.CDBField.CollisionEnergy, CDBQuery.CDBCompare.Equal, 10);

            // Opens the library the same way the constructor does, so the first matching row's
            // spectrum can serve as the unknown.
            CDBData lib = new CDBData();
            lib.Initialize("", "none");
            lib.SetDatabase(DATABASE_FILE);
            DataSet res = lib.QueryLibrary(filter);
            
            // Print the results

            DataTable dt = res.Tables[0];
            System.Console.WriteLine("# of tables in the DataSet: " + res.Tables.Count);
            // Output is grouped by column: for each column every row's value is printed, so n rows
            // and m columns give n*m lines.
            foreach (DataColumn col in res.Tables[0].Columns)
            {
                foreach (DataRow row in res.Tables[0].Rows)
                {
                    System.Console.WriteLine(col.ColumnName + ": " + row[col]);
                }
            }

            // Needs at least one row from the query; the first row's compound and spectrum ids
            // select the spectrum used as the query.
            int cmpId = (int)dt.Rows[0][CDBQuery.CDBField.CpdId.ToString()];
            int specId = (int)dt.Rows[0][CDBQuery.CDBField.SpecId.ToString()];
            double[] xvals, yvals;
            lib.GetSpectralPoints(cmpId, specId, out xvals, out yvals);

            // Create the searchengine

            ISearchEngine engine = new SearchEngine(DATABASE_FILE);

            // Call search method using unknown contained in current selected xvals, yvals arrays

            CDBQuery dummyFilter = new CDBQuery();
            // Both search keeping the top 3 hits; the returned hits are not used further here.
            SearchOption option = new SearchOption();
            option.SearchType = SearchType.Both;
            option.MaxHit = 3;
            // Center 20 ppm; the search reads only Center, so at m/z 200 each peak matches within
            // 0.004 Da on either side.
            IRange peakWidth = new CenterWidthPpmRange(SearchOption.ACCURATE_MASS_TOLERANCE, 0);
            option.SetPeakWidth(peakWidth, MassUnits.Ppm);
            engine.Search(xvals, yvals, dummyFilter, option);
        }

        // Constructors

        public SearchEngine(string libPath)
        {
            // Initialize and SetDatabase run in this order before any query; the comparer assigned
            // here is a static field, so every instance sorts with the same comparer object.
            _spectralLib = new CDBData();
            _spectralLib.Initialize("", "none");
            _spectralLib.SetDatabase(libPath);
            _searchHitComparer = new SearchHitComparer();
        }

        // ISearchEngine properties

        CDBData ISearchEngine.CdbData
        {
            // Exposes the same library instance that the searches query.
            get { return _spectralLib; }
        }

        // ISearchEngine methods

        ISearchHit[] ISearchEngine.Search(double[] xvals, double[] yvals, CDBQuery filter, SearchOption option)
        {
            // Closest-CE selection needs the spectrum's collision energy, which raw arrays do not
            // carry, so that option is accepted only through the IMassSpectrum overload.
            if (option.SearchClosestCe)
                throw new NotSupportedException("Search closest CE is not supported by this method");

            ValidateInput(xvals, yvals);
            // Normalize rescales the caller's yvals array in place so its largest value becomes
            // 100; xvals is untouched.
            Normalize(xvals, yvals);

            // Limit scope to valid hits: library spectra of named compounds

            filter.AddCondition(CDBQuery.CDBField.IncludeSpectra, CDBQuery.CDBCompare.Equals, null);
            // Both conditions are appended to the caller's CDBQuery object itself, so a query
            // object reused across calls receives them again.
            filter.AddCondition(CDBQuery.CDBField.CompoundName, CDBQuery.CDBCompare.NotEqual, null);

            // Execute the query

            DataSet res = _spectralLib.QueryLibrary(filter);
            // Only the first table is read; each row describes one library spectrum and must carry
            // CpdId, SpecId and PrecursorMass columns for SpectralCompare.
            DataTable dt = res.Tables[0];
            List<ISearchHit> hitList = new List<ISearchHit>();

            // Need to save the tolerance window for passing to the SpectralCompare method

            double mzLowLimit = 0;
            double mzHighLimit = 0;
            // If PeakWidthDynamic and PeakWidth are both null these values go unused and
            // ComputeMatchScore matches peaks only at equal m/z.
            double ppmScaleToDalton = 1;

            if (dt.Rows.Count > 0)
            {
                // Default for ppm-based tolerance

                if (option.PeakWidthDynamic != null)
                {
                    // Dynamic tolerance takes precedence: the mDa term becomes a symmetric Dalton
                    // offset and the ppm term a per-m/z fraction, e.g. 5 mDa gives 0.005 and 10
                    // ppm gives 1e-5.
                    mzLowLimit = option.PeakWidthDynamic.Mda / 1000;
                    mzHighLimit = mzLowLimit;
                    ppmScaleToDalton = option.PeakWidthDynamic.Ppm / 1e6;
                }
                else if (option.PeakWidth != null)
                {
                    if (option.PeakWidthUnit == MassUnits.MilliDaltons)
                    {
                        // SetPeakWidth pairs MilliDaltons with an IMinMaxRange, so this cast
                        // matches; Min and Max are converted to Daltons and later subtracted from
                        // and added to each peak's m/z.
                        IMinMaxRange range = option.PeakWidth as IMinMaxRange;
                        mzLowLimit = range.Min / 1000;
                        mzHighLimit = range.Max / 1000;
                    }
                    else
                    {
                        // Every other unit was paired with an ICenterWidthPpmRange by
                        // SetPeakWidth; only Center is used, as ppm on each side, e.g. Center 20
                        // gives 2e-5.
                        ppmScaleToDalton = (option.PeakWidth as ICenterWidthPpmRange).Center / 1e6;
                    }
                }
            }

            // Search through the specified MsMs database for potential match against each hit

            foreach (DataRow row in dt.Rows)
            {
                // Each row is compared on its own; a null hit means the library spectrum had no
                // peak data or fell below the cutoffs.
                SearchHit hit = SpectralCompare(xvals, yvals, row, option, mzLowLimit, mzHighLimit, ppmScaleToDalton);
                if (hit != null)
                {
                    hitList.Add(hit);
                }
            }

            // Sorts best-first and trims to MaxHit before the array is built.
            PostProcessHitList(hitList, option);

            return hitList.ToArray();
        }

        // Create a search method which will take an IMassSpectrum

        ISearchHit[] ISearchEngine.Search(IMassSpectrum spectrum, CDBQuery filter, SearchOption option)
        {
            // The float intensities are widened into a new double array, so Normalize later
            // rescales this copy and not the spectrum's own store.
            IFXArrayStore xy = spectrum.XYStore as IFXArrayStore;
            float[] floatYvals = xy.GetYArray();
            double[] yvals = new double[floatYvals.Length];
            Array.Copy(floatYvals, yvals, floatYvals.Length);

            // Without closest-CE selection this is the plain array search with the same filter and
            // options.
            if (!option.SearchClosestCe)
            {
                return (this as ISearchEngine).Search(xy.GetXArray(), yvals, filter, option);
            }
            // Determine if CE is static or variable

            IMassSpecDescription massSpecDesc = spectrum.Description;

            double ce = 0;
            if (massSpecDesc == null)
            {
                throw new ApplicationException("Spectrum description cannot be null");
            }
            // A dynamic CE reported as 0 gives no usable energy to compare against; a static CE of
            // 0 is accepted as it is.
            if (massSpecDesc.MSDetails.CollisionEnergyIsDynamic && massSpecDesc.MSDetails.CollisionEnergy == 0)
            {
                throw new ApplicationException("Unable to determine the CE on the input spectrum");
            }

            ce = massSpecDesc.MSDetails.CollisionEnergy;

            return this.SearchClosestCe(xy.GetXArray(), yvals, ce, filter, option);
        }

        /// <summary>
        /// Same preparation as the array Search, but returns early on an empty result and scores
        /// only one chosen spectrum per compound.
        /// </summary>
        private ISearchHit[] SearchClosestCe(double[] xvals, double[] yvals, double ce, CDBQuery filter, SearchOption option)
        {
            ValidateInput(xvals, yvals);
            Normalize(xvals, yvals);

            // Limit scope to valid hits: library spectra of named compounds

            filter.AddCondition(CDBQuery.CDBField.IncludeSpectra, CDBQuery.CDBCompare.Equals, null);
            filter.AddCondition(CDBQuery.CDBField.CompoundName, CDBQuery.CDBCompare.NotEqual, null);

            // Execute the query

            DataSet res = _spectralLib.QueryLibrary(filter);
            DataTable dt = res.Tables[0];
            List<ISearchHit> hitList = new List<ISearchHit>();

            if (dt.Rows.Count == 0)
            {
                return hitList.ToArray();
            }

            // Need to save the tolerance window for passing to the SpectralCompare method

            double mzLowLimit = 0;
            double mzHighLimit = 0;
            double ppmScaleToDalton = 1;

            if (dt.Rows.Count > 0)
            {
                // Default for ppm-based tolerance

                if (option.PeakWidthDynamic != null)
                {
                    // Same tolerance derivation as in the array Search; the two must stay in step
                    // because ComputeMatchScore reads these values through the same option
                    // branches.
                    mzLowLimit = option.PeakWidthDynamic.Mda / 1000;
                    mzHighLimit = mzLowLimit;
                    ppmScaleToDalton = option.PeakWidthDynamic.Ppm / 1e6;
                }
                else if (option.PeakWidth != null)
                {
                    if (option.PeakWidthUnit == MassUnits.MilliDaltons)
                    {
                        IMinMaxRange range = option.PeakWidth as IMinMaxRange;
                        mzLowLimit = range.Min / 1000;
                        mzHighLimit = range.Max / 1000;
                    }
                    else
                    {
                        ppmScaleToDalton = (option.PeakWidth as ICenterWidthPpmRange).Center / 1e6;
                    }
                }
            }

            // For each distinct cpdId in dt, find the row containing mass or spectra with CE value closest to the unknown spectrum's CE value.
            // IF there are more than one such rows, pick the row having the average # peaks less than other rows

            this.SearchClosestCe(xvals, yvals, ce, dt, option, mzLowLimit, mzHighLimit, ppmScaleToDalton, ref hitList);

            PostProcessHitList(hitList, option);

            return hitList.ToArray();
        }

        /// <summary>
        /// For each distinct compound id, chooses one library row, the one with CE nearest
        /// inputSpecCe, ties broken by fewer peaks, and appends its hit to hitList. Example: query
        /// CE 20 and library spectra at CE 10 with 12 peaks, 30 with 8 peaks and 40 give
        /// differences 10, 10 and 20, so the CE 30 spectrum wins.
        /// </summary>
        private void SearchClosestCe(double[] xvals, double[] yvals, double inputSpecCe, DataTable librarySpecTable, SearchOption option,
            double mzLowLimit, double mzHighLimit, double ppmScaleToDalton, ref List<ISearchHit> hitList)
        {
            // Column names are the CDBField enum names, matching how SpectralCompare reads the
            // rows.
            string cpdIdStr = CDBQuery.CDBField.CpdId.ToString();
            string specIdStr = CDBQuery.CDBField.SpecId.ToString();
            string ceStr = CDBQuery.CDBField.CollisionEnergy.ToString();

            // For each distinct cpdId, locate the appropriate spec to use

            var cpdIds = from row in librarySpecTable.AsEnumerable() 
                         select row[cpdIdStr];
            // The foreach cast requires CpdId values to be boxed ints; Distinct compares them by
            // value, so each compound id is visited once.
            foreach (int cpdId in cpdIds.Distinct())
            {
                DataRow[] specsWithSameCpdId = (from row in librarySpecTable.AsEnumerable()
                                                where ((int)row[cpdIdStr] == cpdId)
                                                select row).ToArray();

                DataRow specToMatch = null;

                // A compound with a single row uses it whatever its CE, even a null one; CE is
                // compared only when there are several rows.
                if (specsWithSameCpdId.Count() > 1)
                {
                    double closestCe = Double.MaxValue;
                    int numPeaksCurCandidateSpec = 0;
                    foreach (DataRow specInfo in specsWithSameCpdId)
                    {
                        // Rows without a CE cannot be ranked and are skipped; if every row is
                        // skipped specToMatch stays null and SpectralCompare returns no hit.
                        if (specInfo[ceStr] == DBNull.Value)
                            continue;

                        double specCe = (double)specInfo[ceStr];
                        double diff = Math.Abs(specCe - inputSpecCe);
                        int specId = (int)specInfo[specIdStr];
                        double[] mz, intensity;
                        // Each candidate's peaks are fetched only to count them for the tie-break;
                        // a null intensity array counts as 0 peaks.
                        _spectralLib.GetSpectralPoints(cpdId, specId, out mz, out intensity);
                        int numPeaks = 0;
                        if (intensity != null)
                        {
                            numPeaks = intensity.Count();
                        }

                        // Select the spec with diff in CE as small as possible. when diff in CE is same, select the spec with min # peaks.

                        if (diff < closestCe)
                        {
                            // A strictly smaller CE difference always wins; on an exact tie the
                            // spectrum with fewer peaks replaces the current one, and with equal
                            // peaks the earlier row is kept.
                            specToMatch = specInfo;
                            closestCe = diff;
                            numPeaksCurCandidateSpec = numPeaks;
                        }
                        else if (diff == closestCe && numPeaks < numPeaksCurCandidateSpec)
                        {
                            specToMatch = specInfo;
                            numPeaksCurCandidateSpec = numPeaks;
                        }
                    }
                }
                else
                {
                    specToMatch = specsWithSameCpdId[0];
                }

                SearchHit hit = SpectralCompare(xvals, yvals, specToMatch, option, mzLowLimit, mzHighLimit, ppmScaleToDalton);
                if (hit != null)
                {
                    hitList.Add(hit);
                }
            }
        }

        /// <summary>
        /// Builds a SearchHit for one library row, or returns null when the row is missing, has no
        /// peak data, or fails the cutoffs for option.SearchType.
        /// </summary>
        private SearchHit SpectralCompare(double[] xvals, double[] yvals, DataRow librarySpecRow, SearchOption option, double mzLowLimit, double mzHighLimit, double ppmScaleToDalton)
        {
            if (librarySpecRow == null)
            {
                return null;
            }
            int cmpId = (int)librarySpecRow[CDBQuery.CDBField.CpdId.ToString()];
            int specId = (int)librarySpecRow[CDBQuery.CDBField.SpecId.ToString()];
            // -1 marks a missing precursor mass; ComputeMatchScore skips precursor exclusion for
            // it.
            double libPrecursor = -1;
            if (librarySpecRow[CDBQuery.CDBField.PrecursorMass.ToString()] != DBNull.Value)
            {
                libPrecursor = (double)librarySpecRow[CDBQuery.CDBField.PrecursorMass.ToString()];
            }
            // Writes each compared compound and spectrum id to the console.
            System.Console.WriteLine("cpdID=" + cmpId + ", specID=" + specId);
            double[] libXvals, libYvals;
            _spectralLib.GetSpectralPoints(cmpId, specId, out libXvals, out libYvals);
            if ((libXvals == null) || (libYvals == null))
            {
                return null;
            }

            // If SearchType is both, we need to perform two scoring methods:
            // 1) Forward search: score to determine whether to proceed onto 2) reverse search.
            // 2) Reverse search: score to determine whether to accept the hit.

            if (option.SearchType == SearchType.Both)
            {
                int nPeaksMatchedForward;
                bool forwardPrecursorIonMatchOnly;
                // ComputeMatchScore reads option.SearchType to decide direction, so the shared
                // option is switched to Forward, then Reverse, and set back to Both before each
                // return.
                option.SearchType = SearchType.Forward;
                double forwardScore = ComputeMatchScore(xvals, yvals, libXvals, libYvals, libPrecursor, option, mzLowLimit, mzHighLimit, ppmScaleToDalton, out nPeaksMatchedForward, out forwardPrecursorIonMatchOnly);
                // The forward score only gates: below ScoreForwardCutoff, 20 by default, the
                // reverse score is not computed.
                if (forwardScore < option.ScoreForwardCutoff)
                {
                    // put it back to the default
                    option.SearchType = SearchType.Both;
                    return null;
                }

                int nPeaksMatchedReverse;
                option.SearchType = SearchType.Reverse;
                bool precursorIonMatchOnly;
                double reverseScore = ComputeMatchScore(xvals, yvals, libXvals, libYvals, libPrecursor, option, mzLowLimit, mzHighLimit, ppmScaleToDalton, out nPeaksMatchedReverse, out precursorIonMatchOnly);
                // A hit made up only of the excluded precursor peak scores 0 yet is kept, because
                // precursorIonMatchOnly overrides the reverse cutoff, 80 by default.
                if (reverseScore < option.ScoreReverseCutoff && !precursorIonMatchOnly)
                {
                    // put it back to the default
                    option.SearchType = SearchType.Both;
                    return null;
                }

                // put it back to the default
                option.SearchType = SearchType.Both;
                // For Both, the combined score is the reverse score and the matched-ion count
                // comes from the reverse pass; the comparer ranks Both hits by this value.
                double combScore = reverseScore;
                return new SearchHit(cmpId, specId, SearchType.Both, forwardScore, reverseScore, combScore, nPeaksMatchedReverse, precursorIonMatchOnly);
            }
            else
            {
                int nPeaksMatched;
                bool precursorIonMatchOnly;
                // Single-direction search: one score, kept only if it meets that direction's
                // cutoff; the score of the other direction is stored as NO_SCORE.
                double matchScore = ComputeMatchScore(xvals, yvals, libXvals, libYvals, libPrecursor, option, mzLowLimit, mzHighLimit, ppmScaleToDalton, out nPeaksMatched, out precursorIonMatchOnly);
                switch (option.SearchType)
                {
                    case SearchType.Forward:
                        if (matchScore >= option.ScoreForwardCutoff)
                        {
                            return new SearchHit(cmpId, specId, SearchType.Forward, matchScore, SearchHit.NO_SCORE, matchScore, nPeaksMatched, precursorIonMatchOnly);
                        }
                        break;

                    case SearchType.Reverse:
                        // As in Both, a precursor-only match is accepted even below the reverse
                        // cutoff.
                        if (matchScore >= option.ScoreReverseCutoff || precursorIonMatchOnly == true)
                        {
                            return new SearchHit(cmpId, specId, SearchType.Reverse, SearchHit.NO_SCORE, matchScore, matchScore, nPeaksMatched, precursorIonMatchOnly);
                        }
                        break;

                    default:
                        // Both and its alias AsmsTargetMsms take the branch above, so only values
                        // outside the enum reach this.
                        throw new NotSupportedException(option.SearchType + " is not supported");
                }
            }
            return null;
        }

        /// <summary>
        /// Sort by score with highest score at the top.
        /// Trunck at MaxHit
        /// </summary>
        /// <param name="res"></param>
        private void PostProcessHitList(List<ISearchHit> res, SearchOption option)
        {
            // A null list is left as it is.
            if (res == null)
            {
                return;
            }
            // Every hit from one search carries the same SearchType, which the comparer requires;
            // a mixed list would make it throw.
            res.Sort(_searchHitComparer);
            // A negative MaxHit keeps all hits. Example: MaxHit 3 with 5 hits removes 2 entries
            // from index 3, keeping the three best.
            if ((option.MaxHit >= 0) && (res.Count > option.MaxHit))
            {
                // truncate
                int count = res.Count - (int)option.MaxHit;
                res.RemoveRange((int)option.MaxHit, count);
            }
        }

        /// <summary>
        /// Returns a 0 to 100 similarity: the squared sum of sqrt(query*library) over matched
        /// peaks, divided by the product of the two intensity totals, times 100. Forward divides by
        /// the query total and the whole library total. Reverse swaps the roles, so the library
        /// spectrum is the side walked and only matched query intensities enter the other total.
        /// Scaling either spectrum cancels out, so library intensities need no normalization.
        /// </summary>
        private double ComputeMatchScore(double[] unknownXvals, double[] unknownYvals, double[] libXvals, double[] libYvals, double libPrecursor, SearchOption option,
            double mzLowLimit, double mzHighLimit, double ppmScaleToDalton, out int nPeaksMatched, out bool precursorIonMatchOnly)
        {
            double[] xyvals_x = unknownXvals;
            double[] xyvals_y = unknownYvals;
            double[] lib_x = libXvals;
            double[] lib_y = libYvals;

            precursorIonMatchOnly = false;

            // if SearchType is reverse, swap xyVals with libVals since we should be matching the lib against the query
            // if it's forward, swap is not needed

            if (option.SearchType == SearchType.Reverse)
            {
                // Reverse matching walks the library peaks and looks them up in the query, so the
                // arrays trade places and the exclusion below removes library peaks.
                xyvals_x = libXvals;
                xyvals_y = libYvals;
                lib_x = unknownXvals;
                lib_y = unknownYvals;
                bool precursorExcluded = false;

                // ExcludePrecursorTolerance must be set whenever this flag is on; its window adds
                // a ppm part and an mDa part, e.g. precursor 500 with 10 ppm and 2 mDa gives 0.005
                // + 0.002 = 0.007 Da.
                if (option.ExcludePrecursorFromReverseScore && (libPrecursor != -1))
                {
                    // exclude precursor peaks

                    List<double> xyvals_x_list = xyvals_x.ToList();
                    List<double> xyvals_y_list = xyvals_y.ToList();
                    // The threshold uses the total before any removal; ExcludePrecursorPercentage
                    // is a percent, so 50 with a total of 1000 removes only in-window peaks above
                    // 500.
                    double totalIntensity = xyvals_y_list.Sum();
                    double mzTol = (libPrecursor * option.ExcludePrecursorTolerance.Ppm / 1e6) + (option.ExcludePrecursorTolerance.Mda / 1000);
                    double precursorMZ_Lo = libPrecursor - mzTol;
                    double precursorMZ_Hi = libPrecursor + mzTol;

                    // Iterating backwards keeps the remaining indices valid while RemoveAt shifts
                    // later elements.
                    for (int i = xyvals_x_list.Count - 1; i >= 0; i--)
                    {
                        if ((xyvals_x_list[i] >= precursorMZ_Lo) && (xyvals_x_list[i] <= precursorMZ_Hi))
                        {
                            if (xyvals_y_list[i] > (totalIntensity * option.ExcludePrecursorPercentage * 0.01))
                            {
                                xyvals_x_list.RemoveAt(i);
                                xyvals_y_list.RemoveAt(i);
                                precursorExcluded = true;
                            }
                        }
                    }

                    xyvals_x = xyvals_x_list.ToArray();
                    xyvals_y = xyvals_y_list.ToArray();

                    // When nothing is left, precursorIonMatchOnly is set only if a removal
                    // happened, not when the library spectrum had no peaks to begin with.
                    if (xyvals_x.Count() == 0)
                    {
                        if (precursorExcluded)
                        {
                            // hit is entirely composed of the single dominating peak that is equal to the precursor
                            precursorIonMatchOnly = true;
                        }
                    }
                }
            }

            double sumIntensity = 0;
            double libYValTotal = 0;
            int i_iv = 0;

            // compute total intensity

            for (i_iv = 0; i_iv < xyvals_y.Length; i_iv++)
            {
                // Total intensity of the walked side; after Reverse precursor exclusion it no
                // longer includes the removed peaks.
                sumIntensity += xyvals_y[i_iv];
            }

            double sum = 0;
            // j_l only moves forward, so the walk is a single merge pass that relies on both m/z
            // arrays being in ascending order.
            int j_l = 0;
            bool libIndexReachEnd = false;

            nPeaksMatched = 0;

            // loop through the peaks in xyvals X array

            for (i_iv = 0; i_iv < xyvals_x.Length; i_iv++)
            {
                // If lib index reaches the end, exit loop early so we don't waste time

                if (j_l >= lib_x.Length)
                {
                    // Every library-side peak has been consumed, so nothing more can match.
                    break;
                }

                double xLow = xyvals_x[i_iv];
                double xHigh = xyvals_x[i_iv];
                double xyVal_Y = xyvals_y[i_iv];

                // Setup for dynamic width option

                if (option.PeakWidthDynamic != null)
                {
                    // Dynamic window: half-width = m/z*ppm/1e6 + mDa/1000, e.g. m/z 200 with 20
                    // ppm and 1 mDa gives 0.004 + 0.001 = 0.005 Da, a window of 199.995 to
                    // 200.005.
                    double widthAroundPeak = (xLow * ppmScaleToDalton) + mzLowLimit;
                    xLow = xLow - widthAroundPeak;
                    xHigh = xHigh + widthAroundPeak;
                }
                else if (option.PeakWidth != null)
                {
                    if (option.PeakWidthUnit == MassUnits.MilliDaltons)
                    {
                        // fixed window specified in mDa
                        xLow = xLow - mzLowLimit;
                        // Fixed window in Daltons, taken from the MinMaxRange Min below the peak
                        // and Max above it.
                        xHigh = xHigh + mzHighLimit;
                    }
                    else
                    {
                        // window specified in ppm
                        double ppmWidth = (xLow * ppmScaleToDalton);
                        // The half-width scales with m/z: 20 ppm at m/z 500 gives 0.01 Da on each
                        // side.
                        xLow = xLow - ppmWidth;
                        xHigh = xHigh + ppmWidth;
                    }

                }

                // find the first lib index where lib x value >= xLow

                while (lib_x[j_l] < xLow)
                {
                    // Skips library peaks below the window; they cannot match this peak or any
                    // later one with a larger m/z.
                    j_l++;
                    if (j_l >= lib_x.Length)
                    {
                        libIndexReachEnd = true;
                        break;
                    }
                }

                // If lib index reaches the end, exit loop because we will never find a match
                if (libIndexReachEnd)
                {
                    // Every library-side peak lies below the window, so nothing more can match.
                    break;
                }

                // inside the tol window, additionally match yvals. bump j_l index so a point in lib will not be matched twice
                if (lib_x[j_l] >= xLow && lib_x[j_l] <= xHigh)
                {
                    // Only the first library peak inside the window pairs with this peak, and
                    // advancing j_l stops a second query peak from matching it. Example:
                    // intensities 100 and 25 add sqrt(2500) = 50.
                    sum += Math.Sqrt(xyVal_Y * lib_y[j_l]);
                    libYValTotal += lib_y[j_l];
                    j_l++;
                    ++nPeaksMatched;
                }
            }

            double dZ = 0;
            // With no matches libYValTotal stays 0, and with no intensity sumIntensity is 0;
            // either gives a score of 0 instead of a division by zero.
            if ((sumIntensity == 0) || (libYValTotal == 0))
            {
                dZ = 0.0;
            }
            else
            {
                // Re-compute libYvalTotal for forward search
                if (option.SearchType == SearchType.Forward)
                {
                    // Forward divides by the whole library total, so unmatched library peaks lower
                    // the score, while Reverse keeps the matched-only total. Example: query 100 at
                    // m/z 100 and 50 at m/z 150 against library 100 at m/z 100 gives forward
                    // 100²/(150*100), about 66.7, and reverse 100²/(100*100), which is 100.
                    libYValTotal = 0;
                    for (int j_lib = 0; j_lib < lib_y.Length; j_lib++)
                    {
                        libYValTotal += lib_y[j_lib];
                    }
                }

                dZ = Math.Pow(sum, 2) / (sumIntensity * libYValTotal);
                // Caps the ratio at 1 so the returned score stays between 0 and 100.
                if (dZ > 1)
                {
                    dZ = 1;
                }
            }

            return dZ * 100;
        }

        /// <summary>
        /// Rejects null, length-mismatched or empty arrays with ArgumentException before Normalize,
        /// which reads yvals[0].
        /// </summary>
        private void ValidateInput(double[] xvals, double[] yvals)
        {
            if (xvals == null || yvals == null)
            {
                throw new System.ArgumentException("X and Y arrays cannot be null");
            }
            if (xvals.Length != yvals.Length)
            {
                throw new System.ArgumentException("X and Y arrays must contains the same number of points");
            }
            if (xvals.Length == 0)
            {
                throw new System.ArgumentException("Zero spectrum points");
            }
        }

        /// <summary>
        /// Scales yvals in place so the largest becomes 100, e.g. 20, 50, 40 become 40, 100, 80;
        /// xvals is not read.
        /// </summary>
        private void Normalize(double[] xvals, double[] yvals)
        {
            int maxInd = 0;
            double maxVal = yvals[maxInd];
            for (int i = 1; i < yvals.Length; i++)
            {
                if (yvals[i] > maxVal)
                {
                    maxInd = i;
                    maxVal = yvals[i];
                }
            }
            for (int i = 0; i < yvals.Length; i++)
            {
                yvals[i] = ((yvals[i] / maxVal) * 100);
            }
        }

        /// <summary>
        /// Shared by all instances and set again by each constructor call.
        /// </summary>
        private static IComparer<ISearchHit> _searchHitComparer = null;
        /// <summary>
        /// Library path used only by the demonstration search.
        /// </summary>
        private static string DATABASE_FILE = @"C:\Jdoe\MassHunterInstall\Databases\Demo.cdb";

        /// <summary>
        /// Library opened by the constructor and queried by every search.
        /// </summary>
        private CDBData _spectralLib;
    }

    /// <summary>
    /// Specify options for the search
    /// </summary>
    public class SearchOption
    {
        /// <summary>
        /// Starts as Forward, the first SearchType member, until set; SpectralCompare changes and
        /// restores it during a Both search.
        /// </summary>
        public SearchType SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }

        /// <summary>
        /// Number of hits kept after sorting; the default is 10, and any negative value keeps all
        /// of them.
        /// </summary>
        public long MaxHit
        {
            get { return _maxHits; }
            set { _maxHits = value; }
        }

        /// <summary>
        /// Default accurate-mass window in ppm, also used for the initial PeakWidth.
        /// </summary>
        public static double ACCURATE_MASS_TOLERANCE = 20;
        public static double UNIT_MASS_TOLERANCE = 200;

        /// <summary>
        /// Dynamic ppm width. 
        /// Matches windows are specified with ppm*mz + mDa.
        /// </summary>
        public ToleranceWindow PeakWidthDynamic
        {
            // When set, it overrides PeakWidth both in the tolerance setup and in the per-peak
            // window.
            get { return _peakWidthDynamic; }
        }

        /// <summary>
        /// Fixed mass width.
        /// User specifies a range object (MinMaxRange or CenterWidthPpmRange)  to use for the fixed mass width.
        /// </summary>
        public IRange PeakWidth
        {
             get { return _peakWidth; }
        }

        public MassUnits PeakWidthUnit
        {
            get { return _peakWidthUnit; }
        }

        /// <summary>
        /// Enforces the range type each unit needs, because the search casts PeakWidth to
        /// IMinMaxRange for MilliDaltons and to ICenterWidthPpmRange for every other unit; a
        /// mismatched pair is rejected before either field changes.
        /// </summary>
        public void SetPeakWidth(IRange peakWidthRange, MassUnits unit)
        {
            if (unit == MassUnits.Ppm)
            {
                if (!(peakWidthRange is ICenterWidthPpmRange))
                {
                    throw new System.ArgumentException("Must use CenterWidthPpmRange for ppm unit");
                }
            }
            else
            {
                if (!(peakWidthRange is IMinMaxRange))
                {
                    throw new System.ArgumentException("Must use MinMaxRange for mDa unit");
                }
            }

            _peakWidth = peakWidthRange;
            _peakWidthUnit = unit;
       }

        public void SetPeakWidthDynamic(ToleranceWindow tol)
        {
            _peakWidthDynamic = tol;
        }

        private long _maxHits = 10; //default.

        /// <summary>
        /// Initial fixed window with center 20 ppm; the search reads only Center.
        /// </summary>
        private IRange _peakWidth = new CenterWidthPpmRange(ACCURATE_MASS_TOLERANCE, ACCURATE_MASS_TOLERANCE);

        private SearchType _searchType;
        private MassUnits _peakWidthUnit;
        private ToleranceWindow _peakWidthDynamic;
        /// <summary>
        /// Default cutoffs on the 0 to 100 score scale: reverse 80 and forward 20.
        /// </summary>
        private double _scoreReverseCutoff = 80;
        private double _scoreForwardCutoff = 20;

        /// <summary>
        /// Match score must be at least this much to be scored as a match.
        /// Valid only if both forward and reverse cutoffs are the same.
        /// </summary>
        public double ScoreCutoff
        {
            get
            {
                // Reading the single cutoff throws ApplicationException while the forward and
                // reverse cutoffs differ; setting it makes them equal again.
                if (this._scoreReverseCutoff != this._scoreForwardCutoff)
                {
                    throw new System.ApplicationException();
                }
                else
                {
                    return this._scoreReverseCutoff;
                }
            }
            set
            {
                this._scoreForwardCutoff = value;
                this._scoreReverseCutoff = value;
            }
        }

        /// <summary>
        /// Reverse score must be at least this much to be scored as a match
        /// </summary>
        public double ScoreReverseCutoff
        {
            get
            {
                return this._scoreReverseCutoff;
            }
            set
            {
                this._scoreReverseCutoff = value;
            }
        }

        /// <summary>
        /// Forward score must be at least this much to be scored as a match
        /// </summary>
        public double ScoreForwardCutoff
        {
            get
            {
                return this._scoreForwardCutoff;
            }
            set
            {
                this._scoreForwardCutoff = value;
            }
        }

        private bool _searchClosestCe;
        /// <summary>
        /// When true, only the IMassSpectrum Search accepts the option, and it then scores one
        /// spectrum per compound chosen by closest collision energy.
        /// </summary>
        public bool SearchClosestCe
        {
            get { return this._searchClosestCe; }
            set { this._searchClosestCe = value; }
        }

        private bool _excludePrecursorFromReverseScore;
        /// <summary>
        /// Applies only to Reverse passes, including the reverse half of Both, and only when the
        /// library row has a precursor mass.
        /// </summary>
        public bool ExcludePrecursorFromReverseScore
        {
            get { return _excludePrecursorFromReverseScore; }
            set { _excludePrecursorFromReverseScore = value; }
        }

        private ToleranceWindow _excludeprecursorTolerance;
        public ToleranceWindow ExcludePrecursorTolerance
        {
            get { return _excludeprecursorTolerance; }
            set { _excludeprecursorTolerance = value; }
        }

        /// <summary>
        /// Percent of the library spectrum's total intensity that a peak near the precursor must
        /// exceed to be removed; the default 0 removes any in-window peak above 0.
        /// </summary>
        public double ExcludePrecursorPercentage {get; set; }
    }

    /// <summary>
    /// Two-part tolerance combined as m/z*Ppm/1e6 + Mda/1000 Daltons, e.g. Ppm 10 and Mda 2 at m/z
    /// 300 give 0.003 + 0.002 = 0.005 Da.
    /// </summary>
    public class ToleranceWindow
    {
        public ToleranceWindow(double ppm, double mda)
        {
            _ppm = ppm;
            _mda = mda;
        }

        /// <summary>
        /// m/z dependent term. Tol (mda) = ppm * m/z
        /// </summary>
        public double Ppm
        {
            get { return _ppm; }
        }

        /// <summary>
        /// m/z independent term. 
        /// Use when m/z independent tol is desired or in addition to the ppm tol.
        /// </summary>
        public double Mda
        {
            get { return _mda; }
        }

        private double _ppm;
        private double _mda;
    }

    /// <summary>
    /// Describe a search hit.
    /// </summary>
    public class SearchHit : ISearchHit
    {
        /// <summary>
        /// Explicit implementations, so these values are read only through ISearchHit.
        /// </summary>
        int ISearchHit.CompoundId
        {
            get { return _compoundId; }
        }

        int ISearchHit.SpectrumId
        {
            get { return _spectrumId; }
        }

        double ISearchHit.ForwardScore
        {
            get { return _forwardScore; }
        }

        double ISearchHit.ReverseScore
        {
            get { return _reverseScore; }
        }

        double ISearchHit.CombinedScore
        {
            get { return _combinedScore; }
        }

        SearchType ISearchHit.SearchType
        {
            get { return _searchType; }
        }

        int ISearchHit.NumMatchedIons
        {
            get { return _numMatchedIons; }
        }

        bool ISearchHit.PrecursorIonMatchOnly
        {
            get { return _precursorIonMatchOnly; }
        }

        /// <summary>
        /// Marks a score that was not computed, such as the reverse score of a Forward hit; it lies
        /// below every score ComputeMatchScore returns, which range from 0 to 100.
        /// </summary>
        public static double NO_SCORE = -1;

        public SearchHit(int cmpId, int specId, SearchType searchType, double forwardScore, double reverseScore, double combinedScore, int numMatchedIons, bool precursorIonMatchOnly)
        {
            _compoundId = cmpId;
            _spectrumId = specId;
            _searchType = searchType;
            _forwardScore = forwardScore;
            _reverseScore = reverseScore;
            _combinedScore = combinedScore;
            _numMatchedIons = numMatchedIons;
            _precursorIonMatchOnly = precursorIonMatchOnly;
        }

        private int _compoundId = 0;
        private int _spectrumId = 0;
        private SearchType _searchType;
        private double _forwardScore = NO_SCORE;
        private double _reverseScore = NO_SCORE;
        private double _combinedScore = NO_SCORE;
        private int _numMatchedIons = 0;
        private bool _precursorIonMatchOnly = false;
    }

    public class SearchHitComparer : System.Collections.Generic.IComparer<ISearchHit>
    {
        #region IComparer Members

        /// <summary>
        /// Orders hits by descending score, reading ForwardScore, ReverseScore or CombinedScore
        /// according to their shared SearchType, so List.Sort puts the best hit first; equal scores
        /// compare as 0 and keep no guaranteed order.
        /// </summary>
        public int Compare(ISearchHit h1, ISearchHit h2)
        {
            // Hits of different search types throw, because their scores would not be read from
            // the same field.
            if (h1.SearchType != h2.SearchType)
            {
                throw new System.ApplicationException("Unable to compare two hits from different search types. Hit1: " + h1.SearchType + ", Hit2: " + h2.SearchType);
            }

            double s1 = 0;
            double s2 = 0;
            switch (h1.SearchType)
            {
                case SearchType.Forward:
                    s1 = h1.ForwardScore;
                    s2 = h2.ForwardScore;
                    break;

                case SearchType.Reverse:
                    s1 = h1.ReverseScore;
                    s2 = h2.ReverseScore;
                    break;

                default:
                    // Both and its alias rank by CombinedScore, which SpectralCompare sets to the
                    // reverse score.
                    s1 = h1.CombinedScore;
                    s2 = h2.CombinedScore;
                    break;
            }

            if (s1 > s2)
            {
                return -1;
            }
            else if (s1 < s2)
            {
                return 1;
            }
            else
            {
                return 0;
            }   
         }

        #endregion
    }

}
