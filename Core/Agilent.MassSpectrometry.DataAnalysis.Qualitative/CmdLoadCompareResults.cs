/*
 * Loads saved compare (differential analysis) results for a sample file into the data hierarchy,
 * then makes the method saved with them the current method. DoSpecialized first opens the sample
 * file, or takes it from the hierarchy if it is already open. It then checks that results exist
 * and finds or creates the compare-result method node. LoadCompareResults deserializes the results
 * file and returns the loaded analysis. Its chromatograms are then moved under the matching
 * compare-result node, and TWC chromatograms are added there too. A success flag, set only after
 * both the load and the method load finish, decides whether the finally block rolls back by
 * closing the analysis and deleting the compare-result subtree.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region using

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using Agilent.MassSpectrometry;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.DataAnalysis;

	#endregion

	/// <summary>
	/// Class to load Compare results for Load Compare Results UI command.
	/// </summary>
    [CommandClassAttribute("CmdLoadCompareResults")]
	public class CmdLoadCompareResults : QualCommandBase
	{
        /// <summary>
        /// Path of the sample data file whose compare results are loaded; it is also the only
        /// command parameter.
        /// </summary>
        private string m_sampleFilePath;

        /// <summary>
        /// Highest result file format version the loader accepts; a stored version above this, or a
        /// stored version of 0, is rejected.
        /// </summary>
        public readonly static int CurrentResultFileFormatVersion = 3;

        public CmdLoadCompareResults(AppManager appManager, string sampleFilePath) :  base(appManager)
		{
            m_sampleFilePath = sampleFilePath;
		}

		/// <summary>
		/// Returned command parameters.
		/// </summary>
		/// <returns>An object array commands parameters.</returns>
		public override object[] GetParameters()
		{
			return new object[] { m_sampleFilePath };
		}

		#region ICommand Members

        /// <summary>
        /// Every failure reaches the caller as an MSDAApplicationException that carries the failing
        /// path and the exception message, with the stack trace as details.
        /// </summary>
        internal override void DoSpecialized()
		{
			
			List<IUserMessage> errors = new List<IUserMessage>();
			ProgressTracker progressTracker = null;
            List<string> umMessages = new List<string>();

            progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.AnalysisOpen);
			DifferentialAnalysis loadedDiffAnalysis = null;
			
			DataItem compareResultResultsDataItem = null;
			Analysis earlierOpenedAnalysis = null;
			bool success = false;
			try
			{

			    // If the sample is not open yet, it is opened and its first results are generated.
			    // Either way, earlierOpenedAnalysis ends up holding the analysis that the finally
			    // block closes on failure.
			    if (!m_DataHierarchy.IsAnalysisOpen(m_sampleFilePath))
                {
                    try
                    {
                        // open file
                        var bizManager = OpenDataFile(m_sampleFilePath, 45, 65, GeneratedActions);
                        earlierOpenedAnalysis = AutoGenerateFirstResults(m_sampleFilePath, bizManager, true, GeneratedActions);
                    }
                    catch (Exception ex)
                    {
                        umMessages.Clear();
                        umMessages.Add(m_sampleFilePath);
                        umMessages.Add(ex.Message);
                        QualUserMessage message = new QualUserMessage(QualMessage.OpenSampleFile_0_Error_1, umMessages.ToArray());
                        message.SetDetails(ex.StackTrace);
                        // Opening errors are rethrown with the sample path and the original
                        // message, so the user sees which file failed.
                        throw new MSDAApplicationException(message);
                    }
                }
                else
                {
                    earlierOpenedAnalysis = m_DataHierarchy.GetAnalysis(m_sampleFilePath);
                }

                int resultVersion = 0;
                // resultVersion comes back from this check and later picks the results file path
                // that LoadCompareResults reads.
                if (!QualUtilities.IsDifferentialResultAvailable(m_sampleFilePath, out resultVersion))
                {
                    IUserMessage notifyNoResultsAvailable = new QualUserMessage(QualMessage.File_0_NoCompareResults, new string[] { m_sampleFilePath });
                    throw new MSDAApplicationException(notifyNoResultsAvailable);
                }
                
                DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualCaseSensitive, ItemGroup.CompareResultOptions);
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualCaseSensitive, ItemType.Method);
                var queryResult = m_DataHierarchy.QueryForDataItems(queryBuilder);

                // use this later when associating loaded compare results to appropriate compare result category
                if (queryResult == null || queryResult.Length == 0)
                {
                    compareResultResultsDataItem = CreateNewDataItem(0,
                                     ItemType.Method,
                                     ItemGroup.CompareResultOptions,
                                     true,
                                     CheckMarkStatus.CheckedState,
                                     null,
                                     true,
                                     GeneratedActions);
                }
                else
                {
                    compareResultResultsDataItem = queryResult[0];
                }

                try
                {
                    loadedDiffAnalysis = LoadCompareResults(m_sampleFilePath, resultVersion, progressTracker, GeneratedActions);
                    // A null result returns with success still false, so the finally block rolls
                    // back.
                    if (loadedDiffAnalysis == null)
                        return;

                    // determined associated data items
                    var compareResultsDataItems = QueryAllDifferentialAnalyses();
                    // Compare results are matched to the loaded one by label, and only the first
                    // match is used.
                    var selectedCompareResults = from d in compareResultsDataItems where (d.InnerDataObject as DifferentialAnalysis).DifferentialAnalysisLabel == loadedDiffAnalysis.DifferentialAnalysisLabel select d;
                    if (selectedCompareResults != null && selectedCompareResults.Count() > 0)
                    {
                        DataItem associatedCompareResult = selectedCompareResults.First();
                        DataItem referenceDataItem = m_DataHierarchy.GetDataItem(loadedDiffAnalysis.ReferenceDataSourceID);
                        DataItem sampleDataItem = m_DataHierarchy.GetDataItem(loadedDiffAnalysis.SampleDataSourceID);

                        // For both the reference and the sample, only the first unknown
                        // accurate-mass chromatogram is handled.
                        var refComchrom = QueryCompareChromatogramFromAnalysis(loadedDiffAnalysis.ReferenceDataSourceID, ItemGroup.ChromUnknown, ChromType.AccurateMass);
                        var sampleComchrom = QueryCompareChromatogramFromAnalysis(loadedDiffAnalysis.SampleDataSourceID, ItemGroup.ChromUnknown, ChromType.AccurateMass);

                        if (refComchrom != null && refComchrom.Count() > 0)
                        {
                            // The chromatogram is deleted from its old place and added again under
                            // the compare-result node and its data source. Reference chromatograms
                            // go to the search-library group, sample chromatograms to the
                            // differential-analysis group.
                            DeleteNode(refComchrom[0], GeneratedActions);
                            AddChromatogram(refComchrom[0].InnerDataObject as IChromatogram, associatedCompareResult.ItemID, referenceDataItem.ItemID, ItemGroup.ChromExtractedBySearchLib, true, GeneratedActions);
                        }

                        if (sampleComchrom != null && sampleComchrom.Count() > 0)
                        {
                            DeleteNode(sampleComchrom[0], GeneratedActions);
                            AddChromatogram(sampleComchrom[0].InnerDataObject as IChromatogram, associatedCompareResult.ItemID, sampleDataItem.ItemID, ItemGroup.ChromExtractedByDifferentialAnalysis, true, GeneratedActions);
                        }

                        // process TWC
                        if (earlierOpenedAnalysis != null)
                        {
                            IChromatogram twcChrom = ExtractTWC(earlierOpenedAnalysis);
                            if (twcChrom != null)
                            {
                                AddChromatogram(twcChrom, associatedCompareResult.ItemID, sampleDataItem.ItemID, ItemGroup.ChromExtractedByDifferentialAnalysis, true, GeneratedActions);                                
                            }
                        }

                        if (loadedDiffAnalysis.ReferenceFilePath != "" || loadedDiffAnalysis.ReferenceFilePath != string.Empty)
                        {
                            // The reference TWC is added only when the reference file is open in
                            // the hierarchy; a null analysis skips it.
                            var refAnalysis = m_DataHierarchy.GetAnalysis(loadedDiffAnalysis.ReferenceFilePath);
                            if (refAnalysis != null)
                            {
                                IChromatogram twcChrom = ExtractTWC(refAnalysis);
                                if (twcChrom != null)
                                {
                                    AddChromatogram(twcChrom, associatedCompareResult.ItemID, referenceDataItem.ItemID, ItemGroup.ChromExtractedBySearchLib, true, GeneratedActions);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {                       
                    // there is a error during the load, display error message and close the data file
                    umMessages.Clear();
                    umMessages.Add(m_sampleFilePath);
                    umMessages.Add(ex.Message);

                    QualUserMessage message = new QualUserMessage(QualMessage.LoadCompareResults_0_error_1,umMessages.ToArray());	
					message.SetDetails(ex.StackTrace);
					throw new MSDAApplicationException(message);					
				}

			
				if(loadedDiffAnalysis == null)
					return;

				try
				{
                    // The method saved with the compare results becomes the current method (this
                    // version's method has no linked-results, retention-time or report settings of
                    // its own to fill in from the compared files).
                    LoadMethodAndUpdate(loadedDiffAnalysis.DAMethodFilePath);
				}
				catch(Exception ex)
				{
					// there is a error during the load, display error message and close the data file
					umMessages.Clear();
					// Method load errors name the method file path, not the sample path.
					umMessages.Add(loadedDiffAnalysis.DAMethodFilePath);
					umMessages.Add(ex.Message);

					QualUserMessage message = new QualUserMessage(QualMessage.LoadCompareMethod_0_Error_1,umMessages.ToArray());					
					message.SetDetails(ex.StackTrace);
					throw new MSDAApplicationException(message);					
				}

				// Set only after both the results and the method have loaded; any earlier exit
				// leaves it false for the rollback below.
				success = true;
			}
			finally
			{
				// Progress is always closed at 100. On failure, both the sample analysis, even if
				// it was open before this command, and the compare-result subtree are removed.
				progressTracker.ReportProgress(ProgressStage.OperationEnd,100,new QualUserMessage(QualMessage.OperationComplete));

				if(!success)
				{
                    if (earlierOpenedAnalysis != null)
                        m_DataHierarchy.OnAnalysisClose(earlierOpenedAnalysis, GeneratedActions);
                    
                    if(compareResultResultsDataItem != null)
						m_DataHierarchy.DeleteSubtree(compareResultResultsDataItem, GeneratedActions);
				}
			}
		}

        /// <summary>
        /// Checks the sample, reference and method files in that order and throws a message naming
        /// the first one missing.
        /// </summary>
        private static void ValidateFilesExist(DifferentialAnalysis loadedDiffAnalysis)
        {
            if (!File.Exists(loadedDiffAnalysis.SampleFilePath))
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.Samplefile_0_doesnt_exist, loadedDiffAnalysis.SampleFilePath));
            if (!File.Exists(loadedDiffAnalysis.ReferenceFilePath))
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.Referencefile_0_doesnt_exist, loadedDiffAnalysis.ReferenceFilePath));
            if (!File.Exists(loadedDiffAnalysis.DAMethodFilePath))
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.DAmethodSavedwithCompareresults_0_doesnt_exist, loadedDiffAnalysis.DAMethodFilePath));
        }

        /// <summary>
		/// Loads Compare results for a file that has already been opened
		/// </summary>
        /// <param name="analysisPath">Path for which we need to load results</param>
		/// <param name="resultVersion">Version of the results that are to be loaded.</param>
		/// <param name="progressTracker">Object used to track progress for long operations.</param>
        /// <param name="actions">Actions to populate</param>
		/// <returns>The differntial analysis for the sample file from which we loaded the meta data.</returns>
		private DifferentialAnalysis LoadCompareResults(string analysisPath, int resultVersion, ProgressTracker progressTracker, ActionItemCollection actions)
		{
			// create binary serializer object
            Stream resultsFileStrm = null;
            DifferentialAnalysis loadedDiffAnalysis = null;

            try
            {
                String sampleFileResultFilePath = QualUtilities.GetDifferentialResultFilePath(analysisPath, resultVersion, false);
                // The formatter gets surrogates for DataItem, whose surrogate holds the progress
                // tracker, and for the E_MATCH_MASS_SETS enum parameter, plus a binder that maps
                // changed type names.
                IFormatter formatter = new BinaryFormatter();

                // Cancelling is turned off because deserialization cannot stop partway.
                progressTracker.CanCancelTask = false;

                AppSerializationSurrogate surrogate = new AppSerializationSurrogate(progressTracker);
                var surrogates = new MatchSetsSurrograte();
                var surrogateSelector = new SurrogateSelector();
                surrogateSelector.AddSurrogate(typeof(DataItem), new StreamingContext(StreamingContextStates.All), surrogate);
                surrogateSelector.AddSurrogate(typeof(EnumParameter<E_MATCH_MASS_SETS>), new StreamingContext(StreamingContextStates.All), surrogates);
                formatter.SurrogateSelector = surrogateSelector;
                formatter.Binder = new ChangedNameTypeSerializationBinder();

                // open the differntial analysis file to extract meta data
                resultsFileStrm = new FileStream(sampleFileResultFilePath, FileMode.Open, FileAccess.Read, FileShare.None);
                // read version number for the file
                int storedResultsVersion = (int)formatter.Deserialize(resultsFileStrm);
                // For example, a stored version of 2 or 3 passes and is handed on to the hierarchy
                // loader, while 4 or 0 is rejected.
                if ((CurrentResultFileFormatVersion < storedResultsVersion) || (storedResultsVersion == 0))
                {
                    throw new MSDAApplicationException(new QualUserMessage(QualMessage.ResultFileFormatOf_0_NotSupported, analysisPath));
                }
                // now lets load the results
                loadedDiffAnalysis = m_DataHierarchy.LoadCompareResults(analysisPath, formatter, resultsFileStrm, m_AppManager, surrogate, storedResultsVersion, progressTracker, 100, actions);
                // query all Compare result categories in the tree, and changes their checked state to checked
                DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualCaseSensitive, ItemType.Method);
                var queryResult = m_DataHierarchy.QueryForDataItems(queryBuilder);
                // After loading, every method item's check-mark state is adjusted, so the
                // compare-result categories show as checked.
                for (int i = 0; i < queryResult.Length; i++)
                {
                    AdjustCategoryNodeCheckMarkState(queryResult[i], actions);
                }
            }
			catch(Exception ex)
			{
                Exception currException = ex;
                // Each exception in the inner-exception chain is traced. The bare throw then
                // rethrows the original with its stack intact for the caller's wrapping.
                while(currException != null )
                {
                    Trace.WriteLineIf(Ts.TraceError, currException.ToString());
                    currException = currException.InnerException; 
                }

				throw;
			}
			finally
			{
                // The stream is closed on both success and failure.
                if(resultsFileStrm != null)
				resultsFileStrm.Close();
			}
            return loadedDiffAnalysis;
		}

		#endregion
	}
}
