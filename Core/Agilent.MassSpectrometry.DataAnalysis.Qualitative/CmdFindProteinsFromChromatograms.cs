/*
 * Finds protein compounds in the selected chromatograms, one analysis at a time. For each
 * analysis, IntegrateAndExtractPeakSpectra first integrates the chromatograms over the selected
 * ranges and extracts peak spectra. ExtractProteinCpdsFromMzSpectra then builds protein compounds
 * from those spectra. Analyses without MS scan information, or whose spectra are not stored as
 * profile data, are skipped and named together in one user message at the end. Progress is split
 * evenly between analyses, and a cancel after either step ends the run.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   [CommandClass("CmdFindProteinsFromChromatograms")]
    public class CmdFindProteinsFromChromatograms: FindCpdCommandBase
    {
        private RangeCollection m_selectedRanges;

        public CmdFindProteinsFromChromatograms(AppManager appManager, RangeCollection selectedRanges) : base(appManager)
        {
            m_selectedRanges = selectedRanges;   
        }        
        public override object[] GetParameters()
        {
            return new object[] { m_selectedRanges };
        }

         internal override  void DoSpecialized()
       {

           Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            IUserMessage reasonNotAllowed;
            object data;

            if (!IsCommandAllowed(m_AppManager, out reasonNotAllowed, out data))
                throw new MSDAApplicationException(reasonNotAllowed);

            DataItem[] diSelectedChroms = (DataItem[])data;

            LimitProgressTracker pt = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Full, 0, 100);
            pt.ReportProgress(ProgressStage.Begin, 0, new QualUserMessage(QualMessage.OperationStarting));
           
               try
                 {
                    int numanals = FindTotalAnalysisCount(diSelectedChroms);
                    // Each analysis gets an equal share of 98 percent. With 3 analyses, maxperanal
                    // is 32; for i = 1, integration reports from 32 to (int)(32 + 3.2) = 35 and
                    // extraction from 35 to 64, so integration takes about a tenth of each share.
                    int maxperanal = 98 / numanals;  
                    int startpercent=0; int endpercent = 0;

                      List<int> analsProcessed = new List<int>();
                      StringBuilder sb = new StringBuilder();
                      StringBuilder sb2 = new StringBuilder();

                    for (int i = 0; i < numanals; i++)
                   {

                        // analsProcessed is passed by ref across iterations so successive calls
                        // know which analyses were already handled; an empty result skips this
                        // iteration.
                        DataItem[] diSelItemsOfSameAnalysis = GetDataItemOfSameAnalysis(diSelectedChroms, ref analsProcessed);

                       //Integrate and extract peak spectra
                        if (diSelItemsOfSameAnalysis.Length > 0)
                        {

                            Analysis analysis = GetAnalysis(diSelItemsOfSameAnalysis[0].DataSourceID);
                            IBDAFileInformation fileInfo = analysis.DataAccess.FileInformation;
                            IBDAMSScanFileInformation ms_fileInfo = fileInfo.MSScanFileInformation;

                            // An analysis without MS scan information is added to sb, with a comma
                            // separator after the first name, and skipped.
                            if (ms_fileInfo == null)
                            {
                                if (sb.Length == 0)
                                    sb.Append(analysis.Name); 
                                else
                                    sb.Append(",  " + analysis.Name); 
                                continue;
                            }

                            MSStorageMode fmt = ms_fileInfo.SpectraFormat;

                            // Only ProfileSpectra and ProfileSummed storage pass; other formats
                            // join the same sb list, which feeds the
                            // Integrate_Deconvolute_Require_Profile_Data message.
                            if (fmt != MSStorageMode.ProfileSpectra && fmt != MSStorageMode.ProfileSummed)
                            {
                                if (sb.Length == 0)
                                    sb.Append(analysis.Name);
                                else
                                    sb.Append(",  " + analysis.Name); 
                                continue;
                            }

                             startpercent = maxperanal * i;  
                             endpercent = (int)(maxperanal *i + maxperanal * .10);

                             List<DataItem> extractedSpecList = IntegrateAndExtractPeakSpectra(diSelItemsOfSameAnalysis, m_selectedRanges, false, new LimitProgressTracker(m_AppManager, null, ProgressCategory.Full, startpercent, endpercent), true, GeneratedActions, false, false, false);
                        
                            // A cancel returns from inside the try, so the finally still reports
                            // End, but the skipped-analysis message is not added.
                            if (CancelCommandIndicator.Cancel)
                                return;
                            
                            //Extract protein compounds
                            startpercent= endpercent;   
                            endpercent = (maxperanal * (i+1));
                            // pcscount is filled through ref by the extraction step; a count of
                            // zero adds the analysis name to sb2.
                            int pcscount = 0; 
                       
                            ExtractProteinCpdsFromMzSpectra(extractedSpecList.ToArray(), ref pcscount, new LimitProgressTracker(m_AppManager, null, ProgressCategory.Full, startpercent, endpercent), GeneratedActions);


                            if (CancelCommandIndicator.Cancel)
                                return;

                            if (pcscount == 0)
                            {
                                if (sb2.Length == 0)
                                    sb2.Append(analysis.Name);
                                else
                                    sb2.Append(",  " + analysis.Name); 

                            }
                                                     
                        }
                   }


               if (sb.Length > 0)
               {
                             IUserMessage userMsg = new QualUserMessage(QualMessage.Integrate_Deconvolute_Require_Profile_Data_0, new object[] { sb.ToString()});
                            GeneratedActions.AddUserMessage(userMsg);
                }
         
             }
               finally
                {
                    // Runs on every exit after the Begin report, including cancel and exceptions,
                    // so the progress display gets its End report.
                    pt.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));	
                }

       }

       /// <summary>
       /// Delegates to the chromatogram integration command's check with true as the extra
       /// argument; on success, data holds the selected chromatogram items as a DataItem array.
       /// </summary>
       public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
            {
              return CmdIntegrateSelectedChromatograms.IsCommandAllowed(appState, true, out reasonIfNotAllowed, out data);
            }

   }
}
