/*
 * Pastes mass spectra and chromatograms from the clipboard into the open analyses they were taken
 * from. The clipboard is read once, when the command is constructed. DoSpecialized matches each
 * pasted item to an open analysis by exact file path and converts it to the application's X-axis
 * units using that analysis's acquisition metadata. It then adds the item through
 * AddObjectToAnalysis. Items whose source file is not open are skipped and reported at the end,
 * and import errors are gathered into one exception.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Display;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Objects;
using Agilent.MassSpectrometry.Generic.CommandModel;
using Agilent.MassSpectrometry.Generic.Runtime.Messaging;
using Agilent.MassSpectrometry.IMS;
using Agilent.MassSpectrometry.UI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdPasteIefFromClipboard")]
	public class CmdPasteIefFromClipboard : QualCommandBase
    {
        #region Member Variables

        private ProgressTracker m_progressTracker = null;
		private bool m_getMassSpectra = false;
		private bool m_getChromatograms = false;
		private IefAccess m_iefAccess = null;
        #endregion

        #region Constructors
		public CmdPasteIefFromClipboard(AppManager appManager, bool pasteMassSpectra, bool pasteChromatograms)
            : base(appManager)
        {
			m_progressTracker = null;
			m_getChromatograms = pasteChromatograms;
			m_getMassSpectra = pasteMassSpectra;

		    // The clipboard is read at construction, so clipboard changes made before the command
		    // runs do not affect what it pastes.
		    m_iefAccess = new IefAccess();
			m_iefAccess.ReadFromClipboard();
        }
        #endregion

        #region ICommandBase Implementation
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        #endregion

        #region CommandBase Virtual Functions
        public override bool VisibleOnUndoRedoStack
        {
            get
            {
                return false;
            }
        }

        #endregion

        internal override void DoSpecialized()
		{
			bool needProgress = false;
			
			m_progressTracker = null;

			bool logActions = false;
			SetGeneratedActions(new ActionItemCollection(logActions));

			List<IUserMessage> userMessageList = new List<IUserMessage>();

			try
			{
				// Maps each open analysis's file path to the analysis, keeping the first one found
				// when two share a path. Keys use the default string comparer, so pasted paths
				// must match exactly, including case.
				Dictionary<string, Analysis> analysisDictionary = new Dictionary<string, Analysis>();
				List<IIefMassSpectrum> massSpectra = new List<IIefMassSpectrum>();
				List<IIefChromatogram> chromatograms = new List<IIefChromatogram>();
			    List<string> missingFiles = new List<string>();

				DataItemQueryBuilder diQuery = new DataItemQueryBuilder();
				diQuery.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Analysis);
				DataItem[] analysisItems = this.m_DataHierarchy.QueryForDataItems(diQuery);

				foreach (DataItem item in analysisItems)
				{
					Analysis analysis = m_App.GetDataItem(item.DataSourceID).InnerDataObject as Analysis;
					if (!analysisDictionary.ContainsKey(analysis.FilePath))
					{
						analysisDictionary.Add(analysis.FilePath, analysis);
					}
				}

                // Get the mass spectra
                if (m_getMassSpectra)
                {
                    foreach (IIefMassSpectrum imsSpectrum in m_iefAccess.MassSpectra)
                    {
                        if (analysisDictionary.ContainsKey(imsSpectrum.DataFilePath))
                        {
                            massSpectra.Add(imsSpectrum);
                        }
                        else
                        {
                            // Each unopened source file is listed once, however many pasted items
                            // refer to it.
                            if (!missingFiles.Contains(imsSpectrum.DataFilePath))
                                missingFiles.Add(imsSpectrum.DataFilePath);
                        }
                    }
                }

                // Get the chromatograms
                if (m_getChromatograms)
                {
                    foreach (IIefChromatogram ch in m_iefAccess.Chromatograms)
                    {
                        if (analysisDictionary.ContainsKey(ch.DataFilePath))
                        {
                            chromatograms.Add(ch);
                        }
                        else
                        {
                            if (!missingFiles.Contains(ch.DataFilePath))
                                missingFiles.Add(ch.DataFilePath);
                        }
                    }
                }

                // Nothing matched and nothing missing means the clipboard held none of the
                // requested kind, and the message names data, mass spectra or chromatograms to
                // match the flags. With both flags false nothing is thrown and the command
                // completes without adding anything.
                if ((massSpectra.Count + chromatograms.Count) == 0 && missingFiles.Count == 0)
                {
                    if (m_getChromatograms && m_getMassSpectra)
                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.ClipboardHasNo0, "data"));
                    else if (m_getMassSpectra)
                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.ClipboardHasNo0, "mass spectra"));
                    else if (m_getChromatograms)
                        throw new MSDAApplicationException(new QualUserMessage(QualMessage.ClipboardHasNo0, "chromatograms"));
                }

				int count;
                count = massSpectra.Count + chromatograms.Count;

				// Progress is shown only for more than 10 items; for example, with 20 items each
				// one advances the bar by 5 percent.
				if (count > 10) // Only show progress before copy and after copy:
				{
					needProgress = true;
					m_progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.COARSE);
					m_progressTracker.ReportProgress(ProgressStage.Initialization, 0,
						new QualUserMessage(QualMessage.OperationStarting));
				}

				string filename = "";

				int nImported = 0;

				try
				{
	                IPSetUnits desiredUnit = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;

					int firstItemId = -1;

					#region Try to import the mass spectra
	                for (int i = 0; i < massSpectra.Count; i++)
					{
						if (needProgress)
						{
							// Cancellation is checked only when progress is shown; returning here
							// still runs the outer finally, which reports completion.
							if (this.CancelCommandIndicator.Cancel) return;

							// nImported is counted only on the progress path, so for 10 or fewer
							// items it stays 0.
							int perc = (int)System.Math.Round((100 * ++nImported) / (double)count);

							m_progressTracker.ReportProgress(ProgressStage.IntermediateComputation,
								perc, new QualUserMessage(QualMessage.CopyFromClipboard0_1, nImported, count));
						}

	                    IIefMassSpectrum imsSpectrum = massSpectra[i];
						filename = imsSpectrum.DataFilePath;

						// This lookup always finds a key, because only items whose path matched an
						// open analysis were kept.
						Analysis analysis = analysisDictionary[imsSpectrum.DataFilePath];
	                    IAcqMetaData acqMetaData = analysis.DataBusinessManager.DataAccessObject.AcquisitionMetaData;
	                    IFXData fxData = IefImportUtilities.MakeMassSpectrum(imsSpectrum, acqMetaData);
	                    IConvertibleValueContainer conv = fxData as IConvertibleValueContainer;
	                    // Converts the new object to the X units stored in the application
	                    // settings before it is added.
	                    conv.ConvertUnits(desiredUnit, acqMetaData);

						int newItemId = AddObjectToAnalysis(fxData, analysis);

						if (newItemId >= 0 && firstItemId < 0)
							firstItemId = newItemId;
					}
					#endregion

					#region Try to import the chromatograms
	                for (int i = 0; i < chromatograms.Count; i++)
					{
						if (needProgress)
						{
							if (this.CancelCommandIndicator.Cancel) return;

							int perc = (int)System.Math.Round((100 * ++nImported) / (double)count);

							m_progressTracker.ReportProgress(ProgressStage.IntermediateComputation,
								perc, new QualUserMessage(QualMessage.CopyFromClipboard0_1, nImported, count));
						}

	                    IIefChromatogram imsChromatogram = chromatograms[i];
						filename = imsChromatogram.DataFilePath;

						Analysis analysis = analysisDictionary[imsChromatogram.DataFilePath];
	                    IAcqMetaData acqMetaData = analysis.DataBusinessManager.DataAccessObject.AcquisitionMetaData;
	                    IFXData fxData = IefImportUtilities.MakeChromatogram(imsChromatogram, acqMetaData);
	                    IConvertibleValueContainer conv = fxData as IConvertibleValueContainer;
	                    conv.ConvertUnits(desiredUnit, acqMetaData);

						int newItemId = AddObjectToAnalysis(fxData, analysis);
	                    if (newItemId >= 0 && firstItemId < 0)
							firstItemId = newItemId;
					}
					#endregion
				}
				catch (Exception e)
				{
					// The original exception is rethrown only when progress was counted, the
					// failure came on the final item and no messages exist. For example, with 12
					// items a failure on the 12th has nImported 12 and rethrows, while with 5
					// items nImported is 0 and the failure is wrapped as a message. A failure
					// skips all later items, since both loops share this try.
					if ((nImported > 0 && nImported == count) && userMessageList.Count == 0)
						throw;

					MSDAApplicationException msdaE = e as MSDAApplicationException;
					if (msdaE != null)
					{
						for (int i = 0; i < msdaE.UserMessages.Length; i++)
							userMessageList.Add(msdaE.UserMessages[i]);
					}
					else
					{
						QualUserMessage userMessage = new QualUserMessage(QualMessage.ClipboardCopyFromFile_0_FailedWithError_1, 
							filename, e.Message);
						userMessage.SetDetails(e.StackTrace);
						userMessageList.Add(userMessage);
					}
				}

	            // Unopened files are reported only when no import error occurred, so import errors
	            // take precedence in what the user sees.
	            if (userMessageList.Count ==0 && missingFiles.Count > 0)
	            {
	                foreach (string missingFile in missingFiles)
	                {
	                    QualUserMessage msg = new QualUserMessage(QualMessage.ImsImportAnalysisNotOpen, missingFile);
	                    userMessageList.Add(msg);
	                }
	            }

				if (userMessageList.Count > 0)
					throw new MSDAApplicationException(userMessageList.ToArray());
			}
			finally
			{
				if (needProgress)
				{
					m_progressTracker.ReportProgress(ProgressStage.Complete, 100,
						new QualUserMessage(QualMessage.OperationComplete));
				}
			}
        }

		// Returns the new item id
		private int AddObjectToAnalysis(IFXData fxData, Analysis analysis)
		{
			ActionItemCollection actions = GeneratedActions;

			DataItem newDataItem = null;
			bool unresolvedItem = false;

			if (fxData is IChromatogram)
			{
				IChromatogram chrom = fxData as IChromatogram;
				// Chromatograms are added to the analysis directly, under a parent chosen by the
				// view.
				newDataItem = AddChromatogram(chrom, ViewBase.ViewDeterminedParentId,
					analysis.DataSourceID, ItemGroup.Chromatograms, unresolvedItem, actions);
			}
			else if (fxData is IMassSpectrum)
			{
                // Mass spectra first have peaks found and set up by the analysis's business
                // manager. Any error there is ignored, so the spectrum is still added without
                // peaks from this step.
                AppBusinessManager abm = analysis.DataBusinessManager;
                try
                {
                    IPeakList peaks = abm.FindPeaksInPlot(fxData, null);
                    fxData.PeakList = peaks;
                    abm.SetupPeakList(fxData);
                }
                catch (Exception)
                {
                }

                IMassSpectrum spec = fxData as IMassSpectrum;
				newDataItem = AddSpectrum(spec, ViewBase.ViewDeterminedParentId, analysis.DataSourceID, 
						ItemGroup.MassSpectra, ViewBase.UnDeterminedItemId, ViewBase.UnDeterminedItemId, unresolvedItem, actions);
			}

			// Gives -1 when the object is neither a chromatogram nor a mass spectrum, or no item
			// was created; the caller only records IDs of 0 or more.
			if (newDataItem != null)
				return newDataItem.ItemID;

			return -1;
		}
    }
}
