using System.Diagnostics;
using System;
using Agilent.ProteinTools;
using Agilent.ProteinTools.DataStructure;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.PeptideServer;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class provides the functionality of computing sequence information.
    /// </summary>
    public class SequenceInfoCalculator : IBioSequenceInfoCalculator
    {
        #region Logging switch
        /// <summary>
        /// trace switch for logging
        /// </summary>
        protected static System.Diagnostics.TraceSwitch ts =
            new System.Diagnostics.TraceSwitch("CoverageCalculator", "");
        #endregion

        #region Public functions

        /// <summary>
        /// compute the all of StrFormula, dMonoMass, dAvgMass and dApexMass
        /// </summary>
        /// <param name="seqDef">IPSetSequenceDefinition which will be converted</param>
        /// <param name="strFormula">empirical formula</param>
        /// <param name="dMonoMass">monoisotopic mass</param>
        /// <param name="dAvgMass">average mass</param> 
        public void ComputeAllSequenceInfo(IPSetSequenceDefinition seqDef, out string strFormula, out double dMonoMass, out double dAvgMass, out double dApexMass)
        {

            // The out values are set first so they carry defaults if the call below fails.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                strFormula = "";
                dMonoMass = 0;
                dAvgMass = 0;
                dApexMass = 0;

                if (seqDef == null)
                {
                    System.Diagnostics.Trace.WriteLine("seqDef is null");
                    // The text passed here becomes the exception's parameter name, not its
                    // message.
                    throw new ArgumentNullException("seqDef object is null or empty");
                }
                else
                {
                    SequenceInformation seqInfo = SequenceMatcher.ConvertPSetSeqDefToSeqInfo(seqDef);

                    PeptideMatch psm = new PeptideMatch();
                    // The formula and all three masses come from PeptideMatch through the out
                    // arguments.
                    psm.ComputeAllSequenceInfo(seqInfo, out strFormula, out dMonoMass, out dAvgMass, out dApexMass);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// compute the monoisotopic, average and apex masses of a subsequence within a sequence
        /// </summary>
        /// <param name="seqDef">IPSetSequenceDefinition of sequence which will be converted</param> 
        /// <param name="strSeqStartPosition">offset into sequence that peptide seq starts from</param>
        /// <param name="strSeq">peptide sequence</param> 
        /// <param name="arrPSetSeqMod">Modifications for the whole protein</param>  
        /// <param name="dMonoMass">monoisotopic mass</param>
        /// <param name="dAvgMass">average mass</param>
        public void ComputeSelectedSubSequenceInfo(IPSetSequenceDefinition seqDef, string strSeqStartPosition, string strSeq, IPSetSequenceModification[] arrPSetSeqMod, out double dMonoMass, out double dAvgMass, out double dApexMass)
        {
            // Only validates strSeq: all three masses always come back as 0, and seqDef,
            // strSeqStartPosition and arrPSetSeqMod are not read.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                dMonoMass = 0;
                dAvgMass = 0;
                dApexMass = 0;

                if (strSeq == null || strSeq == string.Empty)
                {
                    System.Diagnostics.Trace.WriteLine("strSeq is null");
                    throw new ArgumentNullException("strSeq object is null or empty");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        #endregion
    }

}
