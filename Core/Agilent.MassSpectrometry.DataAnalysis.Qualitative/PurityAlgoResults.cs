/*
 * Stores one compound's purity values from seven algorithms (TIC, EIC_TIC, UVA, UVB, UVC, ADC,
 * TWC), along with the chromatogram and peak state that other code sets through the explicit
 * IPurityAlgoResults properties. PopulateCompound then turns those values into one result. It
 * combines them by the mode chosen in the IPSetSamplePurity settings (average, largest, smallest
 * or a single algorithm), grades the result against the minimum accepted purity, builds a note,
 * and writes everything onto the compound. Throughout, a value of zero means "no result": it is
 * left out of the average, min and max, and it is not written to the compound.
 */
using System;
using System.Linq;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// this will contain the results of the purity algorithm calculations
    /// including TIC, EIC/TIC, UVA, UVB, UVC, ADC and TWC.
    /// </summary>
    public class PurityAlgoResults: IPurityAlgoResults
    {
        //Data Members
        private ICompound m_Compound;

        /// <summary>
        /// Stores the Compound EIC Chromatogram
        /// </summary>
        private IChromatogram m_CompoundEIC;

        /// <summary>
        /// Stores teh EIC Chrom Peak
        /// </summary>
        private IChromPeak m_eicPk;

        /// <summary>
        /// Stores the Targeted chromatogram for UVA,UVB and UVC calculations
        /// </summary>
        private IChromatogram m_targetedChrom;

        /// <summary>
        /// Stores the ChromPeakList from the Filtered DeconvEIC process
        /// for ADC calculation
        /// </summary>
        private IChromPeakList m_targetedChromPkList;

        /// <summary>
        /// Stores the closest Chromaedak idex to compound peaks retention time 
        /// </summary>
        private int m_closestPkIndex = -1;

        /// <summary>
        /// Stores the Final chosen chrom peak to calculate the purity results
        /// </summary>
        private int m_finalChosenPkIndex = -1;

        /// <summary>
        /// to check whether any purity value (other. than  0) exists for the chosen peak
        /// </summary>
        private bool m_hasValueForFinalIndex = false;

        /// <summary>
        /// to store the final calculated purity result for the current conpound
        /// </summary>
        private double m_purityValue;

        /// <summary>
        /// to store the result type
        /// </summary>
        private SamplePurityResult m_purityResult;


        /// <summary>
        /// store the calculated EIC/TIC peak purity value
        /// </summary>
        private double m_EICTIC;

        /// <summary>
        /// store the calculated TIC peak purity value
        /// </summary>
        private double m_TIC;

        /// <summary>
        /// Store the calculated UVA peak purity value
        /// </summary>
        private double m_UVA;

        /// <summary>
        /// Store the calculated UVB peak purity value
        /// </summary>
        private double m_UVB;

        /// <summary>
        /// store the calculated UVC peak purity value
        /// </summary>
        private double m_UVC;

        /// <summary>
        /// store the calculated ADC peak purity value
        /// </summary>
        private double m_ADC;

        /// <summary>
        /// Store the calculated TWC peak puryt value
        /// </summary>
        private double m_TWC;

        /// <summary>
        /// to store the comments if any
        /// </summary>
        private string m_purityComments = string.Empty;

        /// <summary>
        /// Stores the Primary Base
        /// </summary>
        private string m_primaryBase = string.Empty;

        /// <summary>
        /// to store the primarynote based on selected algorithms.
        /// </summary>
        private string m_primaryNote = string.Empty;
        

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpd"></param>
        public PurityAlgoResults(ICompound cpd)
        {
            // Both peak indexes start at -1, meaning no peak has been chosen yet. The methods
            // below only store these indexes and the flag; other code reads and sets them through
            // the interface.
            m_Compound = cpd;
            m_eicPk = null;
            m_targetedChrom = null;
            m_targetedChromPkList = null;
            m_closestPkIndex = -1;
            m_finalChosenPkIndex = -1;
            m_hasValueForFinalIndex = false;
        }



        /// <summary>
        /// This and the properties below are explicit interface implementations, so they are
        /// reachable only through an IPurityAlgoResults reference. Each one stores or returns its
        /// field with no checks.
        /// </summary>
        ICompound IPurityAlgoResults.Compound
        {
            get { return m_Compound; }
            set { m_Compound = value; }
        }

        /// <summary>
        /// for EIC/TIC related ASQ interface
        /// </summary>
        /// <returns></returns>
        IChromatogram IPurityAlgoResults.CompoundEIC
        {
            get { return m_CompoundEIC; }
            set { m_CompoundEIC = value; }
        }

        /// <summary>
        /// for ADC related ASQ Interface
        /// </summary>
        /// <returns></returns>
        IChromPeakList IPurityAlgoResults.TargetedChromPkList
        {
            get { return m_targetedChromPkList; }
            set { m_targetedChromPkList = value; }
        }

        /// <summary>
        /// For UVA, UVB, UVC ASQ Interface
        /// </summary>
        IChromatogram IPurityAlgoResults.TargetdChrom
        {
            get { return m_targetedChrom; }
            set { m_targetedChrom = value; }
        }

        
        IChromPeak IPurityAlgoResults.EICChromPk
        {
            get { return m_eicPk; }
            set { m_eicPk = value; }
        }

        /// <summary>
        /// Keeps -1 until a caller assigns an index.
        /// </summary>
        int IPurityAlgoResults.ClosestPkIndex
        {
            get { return m_closestPkIndex; }
            set { m_closestPkIndex = value; }
        }

        int IPurityAlgoResults.FinalChosenPkIndex
        {
            get { return m_finalChosenPkIndex; }
            set { m_finalChosenPkIndex = value; }
        }

        bool IPurityAlgoResults.HasValueForFinalIndex
        {
            get { return m_hasValueForFinalIndex; }
            set { m_hasValueForFinalIndex = value; }
        }

        /// <summary>
        /// The per-algorithm values are filled in by callers before PopulateCompound runs. A zero
        /// is treated as "this algorithm produced no result" by the averaging, min, max and
        /// write-back logic.
        /// </summary>
        double IPurityAlgoResults.EICTIC
        {
            get { return m_EICTIC; }
            set { m_EICTIC = value; }
        }

        double IPurityAlgoResults.TIC
        {
            get { return m_TIC; }
            set { m_TIC = value; }
        }

        double IPurityAlgoResults.UVA
        {
            get { return m_UVA; }
            set { m_UVA = value; }
        }

        double IPurityAlgoResults.UVB
        {
            get { return m_UVB; }
            set { m_UVB = value; }
        }

        double IPurityAlgoResults.UVC
        {
            get { return m_UVC; }
            set { m_UVC = value; }
        }

        double IPurityAlgoResults.ADC
        {
            get { return m_ADC; }
            set { m_ADC = value; }
        }

        double IPurityAlgoResults.TWC
        {
            get { return m_TWC; }
            set { m_TWC = value; }
        }

        /// <summary>
        /// PopulateCompound overwrites this with the combined value, so setting it beforehand has
        /// no lasting effect.
        /// </summary>
        double IPurityAlgoResults.PurityValue
        {
            get { return m_purityValue; }
            set { m_purityValue = value; }
        }

        SamplePurityResult IPurityAlgoResults.PurityResult
        {
            get { return m_purityResult; }
            set { m_purityResult = value; }
        }

        /// <summary>
        /// A non-empty comment changes two things: it replaces the algorithm list in the primary
        /// note, and when the combined value is zero it turns the result into NotFound.
        /// </summary>
        string IPurityAlgoResults.PurityComments
        {
            get { return m_purityComments; }
            set { m_purityComments = value; }
        }

        string IPurityAlgoResults.PrimaryBase
        {
            get { return m_primaryBase; }
            set { m_primaryBase = value; }
        }

        string IPurityAlgoResults.PrimaryNote
        {
            get { return m_primaryNote; }
            set { m_primaryNote = value; }
        }



        #region Member Methods

        /// <summary>
        /// Populates the calculated purity values to 
        /// compound level purity objects
        /// according to the selected peak type.
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        void IPurityAlgoResults.PopulateCompound(IPSetSamplePurity psetSamplePurity)
        {
            // With no compound, nothing is calculated and all fields keep their values.
            // psetSamplePurity must not be null past this point, because CalculatePurityValue
            // reads its properties directly.
            if (m_Compound == null)
                return;

            //calculate the purity value
            m_purityValue = CalculatePurityValue(psetSamplePurity);

            //determine the purity result type
            m_purityResult = DeterminePurity(psetSamplePurity);

            // The note depends on m_purityComments, so comments must be assigned before this call.
            m_primaryNote = CreatePrimaryNote(psetSamplePurity);

            // UsePeakArea chooses between the PctArea and PctHeight properties. An algorithm is
            // written only if its flag is set in AlgorithmToUse and its value is nonzero;
            // otherwise the compound keeps whatever that property held before. Example: with
            // AlgorithmToUse = TIC|UVA, m_TIC = 92 and m_UVA = 0, only PurityByTICPctArea is set.
            if (psetSamplePurity.UsePeakArea)
            {
                // A masked result above zero means that algorithm's flag is set in AlgorithmToUse.
                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0) && (m_ADC != 0))
                    m_Compound.PurityByADCPctArea = m_ADC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0) && (m_EICTIC != 0))
                    m_Compound.PurityByEICTICPctArea = m_EICTIC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0) && (m_TIC != 0))
                    m_Compound.PurityByTICPctArea = m_TIC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0) && (m_TWC != 0))
                    m_Compound.PurityByTWCPctArea = m_TWC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0) && (m_UVA != 0))
                    m_Compound.PurityByUVAPctArea = m_UVA;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0) && (m_UVB != 0))
                    m_Compound.PurityByUVBPctArea = m_UVB;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0) && (m_UVC != 0))
                    m_Compound.PurityByUVCPctArea = m_UVC;
            }
            else
            {
                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0) && (m_ADC != 0))
                    m_Compound.PurityByADCPctHeight = m_ADC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0) && (m_EICTIC != 0))
                    m_Compound.PurityByEICTICPctHeight = m_EICTIC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0) && (m_TIC != 0))
                    m_Compound.PurityByTICPctHeight = m_TIC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0) && (m_TWC != 0))
                    m_Compound.PurityByTWCPctHeight = m_TWC;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0) && (m_UVA != 0))
                    m_Compound.PurityByUVAPctHeight = m_UVA;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0) && (m_UVB != 0))
                    m_Compound.PurityByUVBPctHeight = m_UVB;

                if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0) && (m_UVC != 0))
                    m_Compound.PurityByUVCPctHeight = m_UVC;
            }

            // Comments and result are always written, even when they are empty or Fail, so they
            // replace earlier values on the compound.
            m_Compound.PurityComments = m_purityComments;
            m_Compound.PurityResult = m_purityResult;

            // A zero combined value leaves the compound's previous PurityValue in place.
            if (m_purityValue != 0)
                m_Compound.PurityValue = m_purityValue;

            // The note is always written, even when the comment list is empty.
            m_Compound.PrimaryNote = m_primaryNote;
        }//PopulateCompound


        /// <summary>
        /// Creates the primary note
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private string CreatePrimaryNote(IPSetSamplePurity psetSamplePurity)
        {
            // The note is empty without settings.
            if (psetSamplePurity == null)
                return string.Empty;

            StringBuilder pNote = new StringBuilder();

            // Every note starts with the area or height resource text, chosen by UsePeakArea.
            if (psetSamplePurity.UsePeakArea)
                pNote.Append(AppLogic.Resources.CommandDescriptions.UsePeakAreas);
            else
                pNote.Append(AppLogic.Resources.CommandDescriptions.UsePeakHeights);

            // Comments take priority over the algorithm list. The list is added only when there
            // are no comments and a combined mode (not single algorithm) is in use.
            if (m_purityComments != string.Empty)
                pNote.Append(m_purityComments);
            else
                if (!psetSamplePurity.UseSingleAlgorithm)// if it's not single algo mode, check the selected results
                {
                    //append the selected algoritms
                    string note = SelectedAlgoNote(psetSamplePurity);
                    pNote.Append(note);
                }

            return pNote.ToString();
        }//Notes

        
        
        /// <summary>
        /// Determines the selected algorithms result purity with corresponding method.
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private string SelectedAlgoNote(IPSetSamplePurity psetSamplePurity)
        {
            // The separator is a bare comma with no space.
            string transitionStr = ",";
            StringBuilder pNote = new StringBuilder();

            // The mode label is chosen by checking Min first, then Max, then Avg. If none of these
            // flags is set, no label is added.
            if (psetSamplePurity.UseMinResults)
            {
                pNote.Append("Min of ");
            }
            else if (psetSamplePurity.UseLargestResult)
            {
                pNote.Append("Max of ");
            }
            else if (psetSamplePurity.UseAvgResults)
            {
                pNote.Append("Avg of ");
            }

            // The first algorithm name is appended without a separator, and each later name is
            // preceded by a comma. Example: UseAvgResults with TIC|UVA|ADC gives "Avg of " + TIC
            // name + "," + UVA name + "," + ADC name.
            bool append = false;//used for adding ','

            //compose the string with selected algorithms
            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.TIC);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.EIC_TIC);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UVA);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0)
            {

                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UVB);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UVC);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.ADC);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            if ((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0)
            {
                string str = BaseUtilities.GetEnumString(SamplePurityAlgorithms.TWC);

                if (append)
                    pNote.Append(transitionStr);
                else
                    append = true;

                pNote.Append(str);
            }

            return pNote.ToString();
        }//SelectedAlgoNote


        /// <summary>
        /// Determines the purity result type
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        SamplePurityResult DeterminePurity(IPSetSamplePurity psetSamplePurity)
        {
            // The cutoff is a long, so it is widened to double for the comparisons below.
            long purityCutoff = psetSamplePurity.MinimumAcceaptedPurity;

            // NotFound needs both a zero value and a non-empty comment. A zero value without
            // comments is graded against the cutoff like any other value. A value equal to the
            // cutoff passes. Example: with a cutoff of 90, a value of 92.5 is Pass and 89.9 is
            // Fail.
            if ((m_purityValue == 0) && (m_purityComments != string.Empty))
                return SamplePurityResult.NotFound;
            else if (m_purityValue >= purityCutoff)
                return SamplePurityResult.Pass;
            else
                return SamplePurityResult.Fail;
             
        }//DeterminePurity

        
        /// <summary>
        /// return the purity value according to the selected algorithms
        /// from the psetSamplePurity.
        /// Single,Min,Max,Avg Resukts.
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        double CalculatePurityValue(IPSetSamplePurity psetSamplePurity)
        {
            // If several mode flags are set, precedence is Avg, then Largest, then Min, then
            // Single.
            if (psetSamplePurity.UseAvgResults)
                return GetAveragePurityResult(psetSamplePurity);
            else if (psetSamplePurity.UseLargestResult)
                return GetLargestPurityResult(psetSamplePurity);
            else if (psetSamplePurity.UseMinResults)
                return GetMinPurityResult(psetSamplePurity);
            else if (psetSamplePurity.UseSingleAlgorithm)
                return GetSingleAlgoResult(psetSamplePurity);

            // With no mode flag set, the result is 0, which DeterminePurity grades as NotFound
            // only when comments exist.
            return 0;
        }//CalculatePurityValue

        
        /// <summary>
        /// returen the average purity result from the values
        /// that are not zero value.
        /// CHECK WHETHER THE VALUES ARE 0 AND EXCLUDE THEM
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private double GetAveragePurityResult(IPSetSamplePurity psetSamplePurity)
        {
            // The sum and the count include only values whose flag is set in AlgorithmToUse and
            // that are nonzero.
            double totalValue = 0;
            int numOfResults = 0;
            double avgResult = 0;

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0) && (m_TIC != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_TIC;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0) && (m_EICTIC != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_EICTIC;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0) && (m_UVA != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_UVA;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0) && (m_UVB != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_UVB;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0) && (m_UVC != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_UVC;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0) && (m_TWC != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_TWC;
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0) && (m_ADC != 0))
            {
                numOfResults++;
                totalValue = totalValue + m_ADC;
            }

            // Example: with TIC = 90, UVA = 80 and ADC = 0 all flagged, the result is (90 + 80) /
            // 2 = 85. With nothing counted, the guard returns 0 instead of dividing by zero.
            if (numOfResults != 0)
                avgResult = totalValue / numOfResults;

            return avgResult;
        }//GetAveragePurityResult

        
        /// <summary>
        /// return the largest purity from the any of the
        /// non-zero results.
        /// Check whether the values are 0 and exclude them.
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private double GetLargestPurityResult(IPSetSamplePurity psetSamplePurity)
        {
            // The search starts at double.MinValue, so the first accepted value always replaces
            // it, negative values included.
            double largestResult = double.MinValue;
            // This flag records whether any value was accepted, so the MinValue seed is never
            // returned.
            bool atleastOneResult = false;

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0) && (m_TIC != 0))
            {
                if (largestResult < m_TIC)
                {
                    largestResult = m_TIC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0) && (m_EICTIC != 0))
            {
                if (largestResult < m_EICTIC)
                {
                    largestResult = m_EICTIC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0) && (m_UVA != 0))
            {
                if (largestResult < m_UVA)
                {
                    largestResult = m_UVA;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0) && (m_UVB != 0))
            {
                if (largestResult < m_UVB)
                {
                    largestResult = m_UVB;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0) && (m_UVC != 0))
            {
                if (largestResult < m_UVC)
                {
                    largestResult = m_UVC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0) && (m_TWC != 0))
            {
                if (largestResult < m_TWC)
                {
                    largestResult = m_TWC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0) && (m_ADC != 0))
            {
                if (largestResult < m_ADC)
                {
                    largestResult = m_ADC;
                    atleastOneResult = true;
                }
            }

            // If no flagged algorithm has a nonzero value, the result is 0, the same "no result"
            // value the other modes use. Example: with TIC = 90 and EIC_TIC = 95 both flagged, the
            // result is 95.
            if (!atleastOneResult)
                largestResult = 0;

            return largestResult;
        }//GetLargestPurityResult

        /// <summary>
        /// Determines the min result from any of the
        /// non-zero purity results
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private double GetMinPurityResult(IPSetSamplePurity psetSamplePurity)
        {
            // The search starts at double.MaxValue, so the first accepted value always replaces
            // it. Zeros are skipped, so a missing result can never become the minimum.
            double minResult = double.MaxValue;
            bool atleastOneResult = false;

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TIC) > 0) && (m_TIC != 0))
            {
                if (minResult > m_TIC)
                {
                    minResult = m_TIC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.EIC_TIC) > 0) && (m_EICTIC != 0))
            {
                if (minResult > m_EICTIC)
                {
                    minResult = m_EICTIC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVA) > 0) && (m_UVA != 0))
            {
                if (minResult > m_UVA)
                {
                    minResult = m_UVA;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVB) > 0) && (m_UVB != 0))
            {
                if (minResult > m_UVB)
                {
                    minResult = m_UVB;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.UVC) > 0) && (m_UVC != 0))
            {
                if (minResult > m_UVC)
                {
                    minResult = m_UVC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.TWC) > 0) && (m_TWC != 0))
            {
                if (minResult > m_TWC)
                {
                    minResult = m_TWC;
                    atleastOneResult = true;
                }
            }

            if (((psetSamplePurity.AlgorithmToUse & SamplePurityAlgorithms.ADC) > 0) && (m_ADC != 0))
            {
                if (minResult > m_ADC)
                {
                    minResult = m_ADC;
                    atleastOneResult = true;
                }
            }

            // If nothing is accepted, the result is 0 rather than MaxValue. Example: with TIC = 90
            // and EIC_TIC = 95 both flagged, the result is 90.
            if (!atleastOneResult)
                minResult = 0;

            return minResult;
        }//GetMinPurityResult

        /// <summary>
        /// return the selected algorithm related purit results
        /// if any. else returns 0 which will be handled later
        /// </summary>
        /// <param name="psetSamplePurity"></param>
        /// <returns></returns>
        private double GetSingleAlgoResult(IPSetSamplePurity psetSamplePurity)
        {
            // This mode reads AlgorithmForQualification, not AlgorithmToUse, and needs an exact
            // match on one enum value. A combined flag value or any other value falls to the
            // default and returns 0.
            switch (psetSamplePurity.AlgorithmForQualification)
            {
                case SamplePurityAlgorithms.TIC:
                    return m_TIC;
                case SamplePurityAlgorithms.EIC_TIC:
                    return m_EICTIC;
                case SamplePurityAlgorithms.UVA:
                    return m_UVA;
                case SamplePurityAlgorithms.UVB:
                    return m_UVB;
                case SamplePurityAlgorithms.UVC:
                    return m_UVC;
                case SamplePurityAlgorithms.TWC:
                    return m_TWC;
                case SamplePurityAlgorithms.ADC:
                    return m_ADC;
                default:
                    return 0;
            }
        }//GetSingleAlgoResult



        #endregion
    }//class
}//namespace
