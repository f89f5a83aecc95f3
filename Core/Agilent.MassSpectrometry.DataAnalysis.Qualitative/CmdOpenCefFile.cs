/*
 * Imports compound results from .cef or .mhd files into the data hierarchy, creating one new
 * analysis per path. DoSpecialized works through the paths in order. For each one it creates and
 * registers an analysis, then picks the CEF or MHD importer by file extension. Each importer turns
 * every compound into a data item, attaches its FX data as children and highlights the first
 * compound. After each file, isotope patterns are computed for compounds whose best combined hit
 * has a molecular formula. Progress is split evenly across files and then across compounds, and
 * per-file failures are gathered into one exception at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Generic.CommandModel;
using Agilent.MassSpectrometry.UI;
using Agilent.MassSpectrometry.IMS;
using Agilent.MassSpectrometry.ADAU;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAnalysis.Objects;
using Agilent.MassSpectrometry.DataAnalysis.Display;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdOpenCefFile")]
	public class CmdOpenCefFile : QualCommandBase
    {
        #region Variables
        private string[] m_filePaths;
		/// <summary>
		/// Shared with ImportCefFile and ImportMhdFile so they report onto the same progress bar,
		/// so those methods can only run after DoSpecialized has created it.
		/// </summary>
		private ProgressTracker progressTracker;	//Note: gets set by the DoSpecialized()
        #endregion

        #region Constructors

        public CmdOpenCefFile(AppManager appManager, string[] filePaths)
			: base(appManager)
		{
            m_filePaths = filePaths;
			m_enableUndo = false;
        }
        #endregion

        internal override void DoSpecialized()
		{
			List<IUserMessage> userMessageList = new List<IUserMessage>();
			progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.COARSE);
			bool displayProgress = true;

			// GenerateCefAnalysis, both importers and HighlightDataItem all append their actions
			// to this new collection through GeneratedActions.
			SetGeneratedActions(new ActionItemCollection(false));

			try
			{
				SetDescription();
				#region Try to import the file
                // An empty path list returns here, but the finally block still reports completion
                // at 100 percent.
                if (m_filePaths.Length == 0) return;

			    // Integer share of the progress bar per file: with 3 files each gets 33, so the
			    // last file ends at 99 and the final Complete report sets 100.
			    int progressATime = 100 / m_filePaths.Length;

				if (displayProgress)
				{
					progressTracker.ReportProgress(ProgressStage.Initialization, 0,
						new QualUserMessage(QualMessage.OperationStarting));
				}

			    int s = 0;

                for (int j = 0; j < m_filePaths.Length; j++)
                {
                    // Cancellation is checked once per file here and once per compound inside the
                    // importers; files already imported stay in the hierarchy.
                    if (this.CancelCommandIndicator.Cancel) break;
                    try
                    {
                        CefAnalysis analysis = GenerateCefAnalysis(m_filePaths[j]);

                        AppBusinessManager busiManager = new AppBusinessManager(m_AppManager);
             	        // We are making sure that the this business manager is not destroyed by the GC during
		                        // the loop.
                        analysis.DataBusinessManager = busiManager;
                        // s is this file's starting percent, and progressATime is passed as the
                        // span this file's compounds share, not as an end value.
                        GetCompoundDataItems(analysis, s, progressATime);
                        s += progressATime;

                        // This covers every compound item in the hierarchy, so compounds from
                        // files opened earlier, including earlier passes of this loop, are
                        // processed again.
                        SetupIsotopePatternForCpdSpectrum();
                    }
                    catch (Exception e)
                    {
                        // If the last file fails and no earlier file has failed, the original
                        // exception propagates unchanged; otherwise the failure becomes user
                        // messages and the loop moves on to the next file.
                        if ((j == m_filePaths.Length - 1) && userMessageList.Count == 0)
                            throw;

                        // Application exceptions already carry user messages, which are copied as
                        // they are; any other exception becomes one message naming the file, with
                        // its stack trace as the details.
                        MSDAApplicationException msdaE = e as MSDAApplicationException;
                        if (msdaE != null)
                        {
                            for (int i = 0; i < msdaE.UserMessages.Length; i++)
                                userMessageList.Add(msdaE.UserMessages[i]);
                        }
                        else
                        {
                            QualUserMessage userMessage = new QualUserMessage(QualMessage.OpenFile_0_FailedWithError_1, m_filePaths[j], e.Message);
                            userMessage.SetDetails(e.StackTrace);
                            userMessageList.Add(userMessage);
                        }
                    }
                }

				// All collected failures are raised together only after every file has been tried,
				// so one bad file does not stop the rest.
				if (userMessageList.Count > 0)
					throw new MSDAApplicationException(userMessageList.ToArray());
				#endregion
			}
			finally
			{
				if (displayProgress)
				{
					progressTracker.ReportProgress(ProgressStage.Complete, 100,
						new QualUserMessage(QualMessage.OperationComplete));
				}
			}
        }

        #region CommandBase Virtual Functions
        public override object[] GetParameters()
        {
            return new object[] { m_filePaths };
        }

        #endregion
        private CefAnalysis GenerateCefAnalysis(string filePath)
        {
            // An empty path is rejected before any analysis object is created.
            if (filePath.Length == 0)
            {
                Trace.WriteLineIf(CmdOpenCefFile.ts.TraceError, "DataFileName is empty");
                throw new ArgumentException ("Data file name is empty");
            }

            CefAnalysis analysis = new CefAnalysis ();
            analysis.SetFilePath(filePath);

			// The analysis gets its color and is announced to the hierarchy through
			// GeneratedActions before any compounds are imported; those compounds then use its
			// DataSourceID.
			m_AppManager.SetupAnalysisColorCycle(analysis, GeneratedActions);
			// DoSpecialized assigns a new business manager right after this method returns.
			analysis.DataBusinessManager = null;

            m_DataHierarchy.OnAnalysisOpen(analysis, GeneratedActions);

            return analysis;
        }

		private void GetCompoundDataItems(CefAnalysis analysis, int startPercent, int endPercent)
		{
			// The extension tests use ordinal, case-sensitive string equality, so a path ending in
			// .CEF reaches the NotImplementedException branch.
			bool isCEF = (Path.GetExtension(analysis.FilePath) == ".cef");
			bool isMHD = (Path.GetExtension(analysis.FilePath) == ".mhd");

			if (isCEF)
			{
				ImportCefFile(analysis, startPercent, endPercent);
			}
			else if (isMHD)
			{
				ImportMhdFile(analysis, startPercent, endPercent);
			}
			else
			{
				throw new NotImplementedException("Importing is only supported from .cef and .mhd files");
			}
		}

		/// <summary>
		/// Compounds are numbered from 1 in file order. Each one becomes a tentative compound item
		/// with its FX data attached as children, and its combined identification results are built
		/// inside a data-item update so the change is recorded in the action list.
		/// </summary>
		private void ImportCefFile(CefAnalysis analysis, double startPercent, int endPercent)
		{
			double increment = 0;

			CefImportExport cef = new CefImportExport();
			cef.Import(analysis.FilePath);
			IList<ICpdResult> cpdList = cef.CpdResultList;
			if (cpdList.Count > 0)
				increment = (double)endPercent / cpdList.Count;

			ActionItemCollection actions = GeneratedActions;
			double perc = startPercent;

			int firstCompoundItemId = 0;
			for (int i = 0; i < cpdList.Count; i++)
			{
				ICompound cpd = cpdList[i].Compound;
				cpd.CompoundNumber = i + 1;

				DataItem cpdDataItem = CreateNewDataItem(analysis.DataSourceID, ItemType.Compound, 
					ItemGroup.Compounds, false, CheckMarkStatus.Tentative, cpd, false, actions);

				// Cancellation is checked after the item is created, so the current compound stays
				// in the hierarchy and the first compound is not highlighted.
				if (this.CancelCommandIndicator.Cancel) return;

				progressTracker.ReportProgress(ProgressStage.IntermediateComputation,
					(int)(increment + perc), new QualUserMessage(QualMessage.OpeningCEFFile0_1_2, analysis.Name + ".cef", i + 1, cpdList.Count));
				perc += increment;

				if (cpdList[i].FxDataList != null && cpdList[i].FxDataList.Count > 0)
				{
					foreach (IFXData fxData in cpdList[i].FxDataList)
						AddCompoundFXData(fxData, cpdDataItem, actions);
				}

				#region Create Combined Id Result
				DataActionItem dexecute = GeneratedActions.StartDataItemUpdate(DataAction.CombinedIdResults, cpdDataItem);

				CombineIDResultAlgoPlus.CreateCombinedIDResultsPlusFromCompound(cpd);

				GeneratedActions.EndDataItemUpdate(dexecute);
				#endregion

				// The first compound's item is remembered so it can be highlighted once all
				// compounds are in; 0 means none was recorded.
				if (i == 0) firstCompoundItemId = cpdDataItem.ItemID;
			}

			if (firstCompoundItemId != 0)
				HighlightDataItem(firstCompoundItemId, true, GeneratedActions);
		}

		/// <summary>
		/// Same flow as ImportCefFile but for .mhd input: compounds keep the numbers they arrive
		/// with and no combined identification results are built. The importer is given a peak
		/// finder for mass spectra, and the result list is requested with both compounds and their
		/// FX data.
		/// </summary>
		private void ImportMhdFile(CefAnalysis analysis, double startPercent, int endPercent)
		{
			double increment = 0;

            MhdImportExport mhd = new MhdImportExport(CreatePeakFinderForMassSpectrum());
			IImportExport importer = mhd;
			importer.Import(analysis.FilePath);
			ICoreList<ICpdResult> cpdList = mhd.CpdResultList(CpdDataObjectType.Compound | CpdDataObjectType.FxData);
            if (cpdList.Count > 0)
				increment = (double)endPercent / cpdList.Count;

			ActionItemCollection actions = GeneratedActions;
			double perc = startPercent;

			int firstCompoundItemId = 0;
            for (int i = 0; i < cpdList.Count; i++)
			{
				ICompound cpd = cpdList[i].Compound;

				DataItem cpdDataItem = CreateNewDataItem(analysis.DataSourceID, ItemType.Compound,
					ItemGroup.Compounds, false, CheckMarkStatus.Tentative, cpd, false, actions);

				if (this.CancelCommandIndicator.Cancel) return;

				// Unlike the CEF path, the message shows the file name with its own extension
				// rather than the analysis name plus .cef.
				progressTracker.ReportProgress(ProgressStage.IntermediateComputation,
					(int)(increment + perc), new QualUserMessage(QualMessage.OpeningCEFFile0_1_2, 
					Path.GetFileName(analysis.FilePath), i + 1, cpdList.Count));
				perc += increment;

                ICoreList<IFXData> fxdataList = cpdList[i].FxDataList;
                // For a QualFXDataList, each entry's plot preferences are read at the same index,
                // and QualFXData entries are added under the compound item with those preferences.
                // Other entries, and lists of any other type, go through AddCompoundFXData.
                QualFXDataList qualFXDataList = fxdataList as QualFXDataList;
                if (qualFXDataList != null)
                {
                    for (int ii = 0; ii < qualFXDataList.Count; ii++)
                    {
                        IFXData fxData = fxdataList[ii];

                        QualFXData qualFXData = fxData as QualFXData;
                        if (qualFXData != null)
                        {
                            AddQualFXData(qualFXData,
                                qualFXDataList.GetPlotPreferences(ii),
                                cpdDataItem.ItemID,
                                analysis.DataSourceID,
                                ItemGroup.Compounds,
                                cpdDataItem.SourceItemId,
                                cpdDataItem.SourceSubId,
                                false,
                                actions);
                        }
                        else
                        {
                            AddCompoundFXData(fxData, cpdDataItem, actions);
                        }
                    }
                }
                else
                {
                    for (int ii = 0; ii < fxdataList.Count; ii++)
                    {
                        IFXData fxData = fxdataList[ii];
                        AddCompoundFXData(fxData, cpdDataItem, actions);
                    }
                }

				if (i == 0) firstCompoundItemId = cpdDataItem.ItemID;
			}

			if (firstCompoundItemId != 0)
				HighlightDataItem(firstCompoundItemId, true, GeneratedActions);
		}

        #region Private helper functions

        /// <summary>
        /// Joins all paths with " &amp; " for the command description; for example, a.cef and b.mhd
        /// give "a.cef &amp; b.mhd".
        /// </summary>
        private void SetDescription()
        {
            string desc = "";
            for (int i = 0; i < m_filePaths.Length; i++)
            {
                desc += m_filePaths[i];
                if (i != m_filePaths.Length - 1)
                    desc += " & ";
            }

            Description = string.Format(AppLogic.Resources.CommandDescriptions.OpenCefFiles_0, desc);
        }

        public override bool VisibleOnUndoRedoStack
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Queries every compound item in the hierarchy. For each one whose combined identification
        /// result has a best hit with a molecular formula, it computes the isotope pattern
        /// displayed for the compound spectrum.
        /// </summary>
        private void SetupIsotopePatternForCpdSpectrum()
        {
            DataItem[] cpdItemList = null;

            DataItemQueryBuilder itemQuery = new DataItemQueryBuilder();
            itemQuery.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);
            cpdItemList = m_DataHierarchy.QueryForDataItems(itemQuery);

            if (cpdItemList.Length > 0)
            {
                for (int i = 0; i < cpdItemList.Length; i++)
                {
                    ICompound cpd = cpdItemList[i].InnerDataObject as ICompound;

                    ICombinedIDResultsPlus combObj = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

                    if (combObj != null)
                    {
                        IMergedIDHitPlus hit = combObj.GetBest();
                        if (hit != null && hit.ContainMolecularFormula)
                        {
                            CalculateDisplayIsotopePattern(cpdItemList[i], ref hit);
                        }
                    }
                }
            }
        }

        #endregion

    }


}
