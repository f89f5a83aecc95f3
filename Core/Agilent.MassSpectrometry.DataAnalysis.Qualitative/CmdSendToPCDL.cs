/*
 * Sends identified mass spectra to a PCDL library through SendToPCDLHelper and reports the
 * outcome. DoSpecialized either resolves the caller's item IDs or, when none were given, queries
 * the data hierarchy through IsCommandAllowed. Both paths then run FilterSelectedData, which keeps
 * supported spectra, applies the optional base peak abundance filter and records rejected items in
 * instance fields. Identified spectra go into m_dictToSend, which SendToPCDL passes to the helper.
 * The counts from all the lists then feed one user message and one log block appended by
 * LogDetails, so both must run only after filtering and sorting are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.IO;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.AppMediator;
using Agilent.MassSpectrometry.DataAnalysis.Database;
using Agilent.MassSpectrometry.DataAnalysis.Database.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.MassHunter.CEF;
using Agilent.MassSpectrometry.DataAnalysis.Database.PCDL;
using Agilent.MassSpectrometry.DataAnalysis.Database.Qualitative.PCDL;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command object that holds the chosen item IDs and the parameter set; its list and dictionary
    /// fields are per-run tallies read by the user message and the log.
    /// </summary>
    [CommandClass("CmdSendToPCDL")]
    public class CmdSendToPCDL : QualCommandBase
    {
        /// <summary>
        /// IDs chosen by the caller; when this is null, DoSpecialized takes its candidate spectra
        /// from the hierarchy query in IsCommandAllowed instead.
        /// </summary>
        int[] m_itemIds = null;
        /// <summary>
        /// Parameter set that supplies the target library file name and the base peak abundance
        /// filter switch and minimum.
        /// </summary>
        IPSetSendToPCDL m_pset = null;

        /// <summary>
        /// Filled by SendToPCDLHelper.Send; SendToPCDL creates both lists fresh, so they are null
        /// until it runs.
        /// </summary>
        List<int> m_itemsSuccessfullyAdded;
        List<int> m_itemsSkippedForConflict;
        /// <summary>
        /// Identified spectra to send, keyed by item ID; Add throws if the same ID is added twice,
        /// so the items handed in must hold no repeated IDs.
        /// </summary>
        private Dictionary<int, IMergedIDHitPlus> m_dictToSend = new Dictionary<int, IMergedIDHitPlus>();
        private List<int> m_itemsWithNoIdentification = new List<int>();
        /// <summary>
        /// Maps each rejected item ID to the reason text written to the log; FilterSelectedData
        /// replaces this and the next list at the start of each call.
        /// </summary>
        private Dictionary<int, string> m_itemsNotSupported = new Dictionary<int, string>();
        private List<int> m_itemsSkippedForNotMeetingFilterCriteria = new List<int>();

        public CmdSendToPCDL(AppManager appManager, int[] itemsIds, IPSetSendToPCDL pset)
            : base(appManager)
        {
            this.m_itemIds = itemsIds;
            this.m_pset = pset;
        }

        /// <summary>
        /// Sorts the candidate spectra into m_dictToSend and m_itemsWithNoIdentification, then
        /// sends them. Any reason returned by filtering aborts the command with an exception before
        /// anything is sent.
        /// </summary>
        internal override void DoSpecialized()
        {
            // Get selected items or the item based on m_itemID
            if (m_itemIds != null)
            {
                IUserMessage reason;
                DataItem[] selectedItems = FilterSelectedData(m_itemIds, out reason);
                if (reason != null)
                    throw new MSDAApplicationException(reason);

                foreach (var item in selectedItems)
                {
                    IMergedIDHitPlus hit = null;
                    // In this path only spectrum items with an identification are queued; an
                    // identified item of another type lands in neither collection, while every
                    // unidentified item is counted.
                    bool ret = HasIdentification(item, out hit, true);
                    if (item.ItemType == ItemType.Spectrum && ret == true)
                        m_dictToSend.Add(item.ItemID, hit);
                    else if (ret == false)
                        m_itemsWithNoIdentification.Add(item.ItemID);
                }
            }
            else
            {
                IUserMessage reason;
                object data;
                // With no explicit IDs, the candidates come from the hierarchy query; data holds
                // the whole query result, not only the allowed spectra, so the filter below still
                // has to run.
                if (!IsCommandAllowed(m_AppManager, out reason, out data))
                    throw new MSDAApplicationException(reason);
                // The cast holds because IsCommandAllowed sets data to the DataItem array whenever
                // it returns true.
                var selectedItems = (DataItem[])data;
                DataItem[] childrenSpecItems = FilterSelectedData(selectedItems, out reason);
                if (reason != null)
                    throw new MSDAApplicationException(reason);
                foreach (var item in childrenSpecItems)
                {
                    IMergedIDHitPlus hit = null;
                    if (HasIdentification(item, out hit, true))
                        m_dictToSend.Add(item.ItemID, hit);
                    else
                        m_itemsWithNoIdentification.Add(item.ItemID);
                }
            }

            // Runs after sorting so that the reported and logged counts cover every item handled
            // above.
            SendToPCDL();
        }

        /// <summary>
        /// Hands the queued spectra to the helper, then builds one user message from the tallies
        /// and appends the log. The returned flag comes straight from the helper.
        /// </summary>
        private bool SendToPCDL()
        {
            SendToPCDLHelper stpcdlHelper = new SendToPCDLHelper(m_AppManager, m_dictToSend, m_pset);
            m_itemsSkippedForConflict = new List<int>();
            m_itemsSuccessfullyAdded = new List<int>();

            // The helper fills the two lists passed by ref with the IDs it added and the IDs it
            // skipped because of a conflict with a library spectrum.
            bool success = stpcdlHelper.Send(ref m_itemsSuccessfullyAdded, ref m_itemsSkippedForConflict);

            // Set filter condition data
            string filterMessageData = string.Empty;

            // Show appropriate message depending on if filter unchecked or checked
            if (!m_pset.UseBasePeakAbundanceFilter && m_itemsNotSupported.Count == 0)
            {
                // With the filter off and nothing unsupported there is no extra text; the other
                // three branches give the filter minimum with its skip count, the unsupported
                // count, or both joined by a line break.
                filterMessageData = string.Empty; // all supported spectra were send to pcdl
            }
            else if (m_pset.UseBasePeakAbundanceFilter && m_itemsNotSupported.Count == 0)
            {
                filterMessageData = string.Format(AppLogic.Resources.CommandDescriptions.SendToPCDL_MinHt, m_pset.MinimumBasePeakAbundance, m_itemsSkippedForNotMeetingFilterCriteria.Count);
            }
            else if (!m_pset.UseBasePeakAbundanceFilter && m_itemsNotSupported.Count > 0)
            {
                filterMessageData = string.Format(AppLogic.Resources.CommandDescriptions.SendToPCDL_SpectraUnsupported, m_itemsNotSupported.Count);
            }
            else // (m_pset.UseBasePeakAbundanceFilter && m_itemsNotSupported.Count > 0)
            {
                string minHtMessage = string.Format(AppLogic.Resources.CommandDescriptions.SendToPCDL_MinHt, m_pset.MinimumBasePeakAbundance, m_itemsSkippedForNotMeetingFilterCriteria.Count);
                string unsupportedMessage = string.Format(AppLogic.Resources.CommandDescriptions.SendToPCDL_SpectraUnsupported, m_itemsNotSupported.Count);
                filterMessageData = minHtMessage + Environment.NewLine + unsupportedMessage;
            }

            // A trailing line break is added only to non-empty text, so the user message gets no
            // blank line when there is nothing to report.
            if (string.IsNullOrEmpty(filterMessageData)) // Do not add extra NewLine character if no message
            {                
                // then do nothing.. 
            }
            else
            {
                filterMessageData = filterMessageData + Environment.NewLine;
            }

            // Show success or failure message            
            if (success)
            {
                // The argument order matches the message: added, unidentified and conflicting
                // counts, then the filter text; the none-sent message leaves out the added count.
                GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.SendToPCDLSentSpectra, new object[] { m_itemsSuccessfullyAdded.Count, 
                                                                                                                      m_itemsWithNoIdentification.Count, 
                                                                                                                      m_itemsSkippedForConflict.Count,
                                                                                                                      filterMessageData }));
            }
            else
            {
                GeneratedActions.AddUserMessage(new QualUserMessage(QualMessage.SendToPCDLNoneSent, new object[] { m_itemsWithNoIdentification.Count, 
                                                                                                                   m_itemsSkippedForConflict.Count,
                                                                                                                   filterMessageData }));
            }

            // The log is written for both outcomes, after the user message is queued.
            LogDetails();
            return success;
        }

        /// <summary>
        /// Appends a block to a fixed log file in the temporary folder, creating the folder if needed. Every run adds to
        /// the same file, and nothing is ever truncated.
        /// </summary>
        private void LogDetails()
        {
            FileStream fs = null;

            string filename = Path.Combine(Path.GetTempPath(), "SendToPCDL.log");
            if (!Directory.Exists(Path.GetTempPath()))
            {
                Directory.CreateDirectory(Path.GetTempPath());
            }

            // just keep adding to the same log file for now
            if (File.Exists(filename))
                fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
            else
                fs = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);

            // The writer wraps the stream; both are closed at the end, writer first, so buffered
            // text is flushed before the file is closed.
            TextWriter tw = new StreamWriter(fs);

            // Make file names header
            var qualCmd = m_AppManager.CurrentAppCmd;

            // Collects the abbreviated names of the analyses that own any handled item, in
            // first-seen order and without repeats, across all five result groups; items no longer
            // in the hierarchy are skipped.
            List<string> analysisFileNames = new List<string>();

            for (int i = 0; i < m_itemsSuccessfullyAdded.Count; i++)
            {
                var dataItem = m_AppManager.DataHeirarchy.GetDataItem(m_itemsSuccessfullyAdded[i]);
                if (dataItem != null)
                {
                    var parentAnalysis = qualCmd.GetAnalysis(dataItem.DataSourceID);
                    if (!analysisFileNames.Contains(parentAnalysis.AbbreviatedName))
                        analysisFileNames.Add(parentAnalysis.AbbreviatedName);                                        
                }
            }

            for (int i = 0; i < m_itemsWithNoIdentification.Count; i++)
            {
                var dataItem = m_AppManager.DataHeirarchy.GetDataItem(m_itemsWithNoIdentification[i]);
                if (dataItem != null)
                {
                    var parentAnalysis = qualCmd.GetAnalysis(dataItem.DataSourceID);
                    if (!analysisFileNames.Contains(parentAnalysis.AbbreviatedName))
                        analysisFileNames.Add(parentAnalysis.AbbreviatedName);
                }
            }

            for (int i = 0; i < m_itemsSkippedForConflict.Count; i++)
            {
                var dataItem = m_AppManager.DataHeirarchy.GetDataItem(m_itemsSkippedForConflict[i]);
                if (dataItem != null)
                {
                    var parentAnalysis = qualCmd.GetAnalysis(dataItem.DataSourceID);
                    if (!analysisFileNames.Contains(parentAnalysis.AbbreviatedName))
                        analysisFileNames.Add(parentAnalysis.AbbreviatedName);
                }                
            }

            for (int i = 0; i < m_itemsSkippedForNotMeetingFilterCriteria.Count; i++)
            {
                var dataItem = m_AppManager.DataHeirarchy.GetDataItem(m_itemsSkippedForNotMeetingFilterCriteria[i]);
                if (dataItem != null)
                {
                    var parentAnalysis = qualCmd.GetAnalysis(dataItem.DataSourceID);
                    if (!analysisFileNames.Contains(parentAnalysis.AbbreviatedName))
                        analysisFileNames.Add(parentAnalysis.AbbreviatedName);
                }
            }

            foreach (var unsupportedItemId in m_itemsNotSupported.Keys)
            {
                var dataItem = m_AppManager.DataHeirarchy.GetDataItem(unsupportedItemId);
                if (dataItem != null)
                {
                    var parentAnalysis = qualCmd.GetAnalysis(dataItem.DataSourceID);
                    if (!analysisFileNames.Contains(parentAnalysis.AbbreviatedName))
                        analysisFileNames.Add(parentAnalysis.AbbreviatedName);
                }
            }      

            // Each name is added with a leading space, so names A and B give " A B", and the
            // heading then shows two spaces after "File(s):".
            string analysisFilesList = string.Empty;
            for (int i = 0; i < analysisFileNames.Count; i++)
            {
                analysisFilesList = string.Format("{0} {1}", analysisFilesList, analysisFileNames[i]);
            }
            
            DateTime currentDateTime = DateTime.Now;            
            // The heading names the library by file name only and stamps the local date and time
            // in short formats.
            string heading = string.Format("Send To PCDL ({0}) Details (Date/Time: {1} {2}, File(s): {3}) ........",
                Path.GetFileName(m_pset.CdbFilename), currentDateTime.ToShortDateString(), currentDateTime.ToShortTimeString(), analysisFilesList);

            tw.WriteLine(heading);

            // Five sections follow in a fixed order, each with its total even when it is zero;
            // compound details are written only for added and conflicting spectra, whose hits are
            // looked up in m_dictToSend.
            tw.WriteLine(string.Format("Following spectra were added successfully (Total {0}):", m_itemsSuccessfullyAdded.Count));
            for (int i = 0; i < m_itemsSuccessfullyAdded.Count; i++)
            {
                LogSpectrumDataItem(m_itemsSuccessfullyAdded[i], tw, true);
            }

            tw.WriteLine(string.Format("Following spectra were unidentified in Qual, hence skipped (Total {0}):", m_itemsWithNoIdentification.Count));
            for (int i = 0; i < m_itemsWithNoIdentification.Count; i++)
            {
                LogSpectrumDataItem(m_itemsWithNoIdentification[i], tw, false);
            }

            tw.WriteLine(string.Format("Following spectra were skipped due to conflict with library spectrum (Total {0}):", m_itemsSkippedForConflict.Count));
            for (int i = 0; i < m_itemsSkippedForConflict.Count; i++)
            {
                LogSpectrumDataItem(m_itemsSkippedForConflict[i], tw, true);
            }

            tw.WriteLine(string.Format("Following spectra were skipped as minimum base peak height < {0} counts (Total {1}):", m_pset.MinimumBasePeakAbundance,
                                                                                                                                m_itemsSkippedForNotMeetingFilterCriteria.Count));
            for (int i = 0; i < m_itemsSkippedForNotMeetingFilterCriteria.Count; i++)
            {
                LogSpectrumDataItem(m_itemsSkippedForNotMeetingFilterCriteria[i], tw, false);
            }

            tw.WriteLine(string.Format("Following spectra are not supported by this feature (Total {0}):", m_itemsNotSupported.Count));
            // Each unsupported spectrum is followed by its recorded reason on its own line,
            // starting with a dash.
            foreach (int itemId in m_itemsNotSupported.Keys)
            {
                LogSpectrumDataItem(itemId, tw, false);
                tw.WriteLine(string.Format(" - {0}", m_itemsNotSupported[itemId]));
            }

            // A blank line separates this run's block from the next one appended to the file.
            tw.WriteLine();
            tw.Close();
            fs.Close();
        }

        /// <summary>
        /// Writes one line per spectrum: the spectrum's own text, optionally followed by the
        /// formula and CAS number from its queued hit. Items no longer in the hierarchy, or not
        /// holding a mass spectrum, write nothing.
        /// </summary>
        private void LogSpectrumDataItem(int dataItemId, TextWriter writer, bool writeCpdDetails)
        {
            var dataItem = m_AppManager.DataHeirarchy.GetDataItem(dataItemId);
            if (dataItem == null)
                return;
            var spectrum = dataItem.InnerDataObject as IMassSpectrum;
            if (spectrum == null)
                return;

            string logInfo = spectrum.ToString();
            
            // The indexer throws if the ID is not a key of m_dictToSend, so callers pass true only
            // for IDs that came from the send path.
            if (writeCpdDetails && m_dictToSend[dataItemId] != null)
            {
                string cpdFormula = string.Empty;
                string casID = string.Empty;
                var hit = m_dictToSend[dataItemId] as IResultAttributes;
                // The formula comes from the hit's formula, else from the classifier formula
                // wrapped as Cpd-'...', else the literal New Compound; the CAS part stays empty
                // when the hit has no CAS value.
                if (hit.HasValue(ResultAttribute.Formula))
                {
                    cpdFormula = Molecule.CompactFormula(hit.ValueString(ResultAttribute.Formula));
                }
                else if (hit.HasValue(ResultAttribute.ProteinCompoundClassifierMetFormula))
                {
                    cpdFormula = string.Format("Cpd-'{0}'", Molecule.CompactFormula(hit.ValueString(ResultAttribute.ProteinCompoundClassifierMetFormula)));
                }
                else
                {
                    cpdFormula = "New Compound";
                }

                if (hit.HasValue(ResultAttribute.CAS))
                {
                    casID = hit.ValueString(ResultAttribute.CAS);
                }

                logInfo = string.Format("{0} (Compound Name: {1}, CAS ID: {2})", logInfo, cpdFormula, casID);
            }

            writer.WriteLine(logInfo);
        }

      //! filters out to get the children spectra
        private DataItem[] FilterSelectedData(int[] itemIDs, out IUserMessage reason)
        {
            List<DataItem> items = new List<DataItem>();
            foreach (int itemID in itemIDs)
            {
                DataItem item = this.m_AppManager.DataHeirarchy.GetDataItem(itemID);
                items.Add(item);
            }

            return FilterSelectedData(items.ToArray(), out reason);
        }

        //! filters out to get the children spectra
        private DataItem[] FilterSelectedData(DataItem[] items, out IUserMessage reason)
        {
            List<DataItem> itemList = new List<DataItem>();

            // Both reject collections are replaced here, so they only describe the current call.
            m_itemsNotSupported = new Dictionary<int, string>();
            m_itemsSkippedForNotMeetingFilterCriteria = new List<int>();
           
            if ((items == null) || (items.Length <= 0)) 
            {               
                reason = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return itemList.ToArray();
            }

            reason = null;
     
            // Items are grouped by parent ID and the groups are visited in ascending parent ID
            // order, which sets the order of the returned array.
            var groupped = from dataItem in items group dataItem by dataItem.ParentID into g
                           orderby g.Key select g;
                           
            foreach (var g in groupped)
            {
                IDataItem parentItem = this.m_AppManager.DataHeirarchy.GetDataItem(g.Key);
                bool isProteins = false;
                // A group is treated as protein data only when its parent is a compound mined with
                // the protein bio-transform algorithm.
                if (parentItem.ItemType == ItemType.Compound)
                {
                    ICompound parentCompound = parentItem.DataObj as ICompound;
                    // Check for protein bio-transform compound set
                    if (parentCompound.CpdMiningAlgorithm == CpdMiningAlgorithm.BioTransformProteins)
                    {
                        isProteins = true;
                    }
                }

                if (!isProteins)
                {
                    // The query is deferred, so Count() and the foreach each run
                    // IsSpectrumAllowedInPCDL again; its overwrite-or-add update of
                    // m_itemsNotSupported keeps the second pass from adding duplicate keys.
                    var specs = from specDataItem in g
                                where IsSpectrumAllowedInPCDL(specDataItem, m_AppManager, m_itemsNotSupported)
                                select specDataItem;
                    // This just returns a reference to the collection, not a copy so should be ok
                    if (specs.Count() > 0)
                    {
                        foreach (var item in specs)
                        {
                            itemList.Add(item);
                        }
                    }
                }
                else
                {
                    // For proteins analysis compound
                    // Just add the "Cleaned Mq-MS: CID" spectra to the list
                    var specs = from specDataItem in g
                                let s = new { specDataItem = specDataItem, spectrum = specDataItem.InnerDataObject as IMassSpectrum }
                                where (s.spectrum.Description.MSDetails.MSStage == 2)
                                select s.specDataItem;
                    if (specs.Count() > 0)
                    {
                        foreach (var item in specs)
                        {
                            itemList.Add(item);
                        }
                    }

                    // Add others to the notSupported list
                    var notSupportedSpecs = from specDataItem in g
                    let s = new { specDataItem = specDataItem, spectrum = specDataItem.InnerDataObject as IMassSpectrum }
                    where !(s.spectrum.Description.MSDetails.MSStage == 2)
                    select s.specDataItem;
                    if (notSupportedSpecs.Count() > 0)
                    {
                        // Every spectrum in a protein group that is not MS stage 2 gets this same
                        // message text as its reason, replacing any earlier one.
                        var userMsg = new QualUserMessage(QualMessage.SelectCleanedOrHighESpectra);
                        foreach (var item in notSupportedSpecs)
                        {
                            if (m_itemsNotSupported.ContainsKey(item.ItemID))
                                m_itemsNotSupported[item.ItemID] = userMsg.Message;
                            else
                                m_itemsNotSupported.Add(item.ItemID, userMsg.Message);
                        }
                    }
                }
            }

            // Apply filter criteria set by user prior to returning items
            bool filterApplied = false;
            // With the filter on, a spectrum stays only if its base peak is at least the minimum:
            // with a minimum of 1000, peaks of 1000 and 1500 stay, and 800 is skipped and
            // recorded.
            if (m_pset.UseBasePeakAbundanceFilter)
            {
                List<DataItem> filteredItemsList = new List<DataItem>();
                foreach (DataItem item in itemList)
                {
                    IMassSpectrum spectrum = item.InnerDataObject as IMassSpectrum;
                    double maxAbundance = GetBasePeakAbundance(spectrum);
                    if (maxAbundance >= m_pset.MinimumBasePeakAbundance)
                    {
                        filteredItemsList.Add(item);
                    }
                    else
                    {
                        filterApplied = true;
                        m_itemsSkippedForNotMeetingFilterCriteria.Add(item.ItemID);
                    }
                }

                // itemList is replaced only when at least one spectrum was dropped; otherwise the
                // filtered copy holds the same items anyway.
                if (filterApplied)
                {
                    // Set itemlist to filtered lsit                    
                    itemList = filteredItemsList;                    
                }
            }

            // An empty result gets the base peak message when the filter removed something, and
            // the unsupported message otherwise, including when every spectrum was rejected
            // earlier.
            if (itemList.Count <= 0)
            {
                if (filterApplied)
                    reason = new QualUserMessage(QualMessage.SendToPCDLBasePeakAbundance_0, m_pset.MinimumBasePeakAbundance);
                else
                    reason = new QualUserMessage(QualMessage.SendToPCDLNotSupportedSpectra);
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Decides whether one spectrum can go to the library and, when a dictionary is given,
        /// records why not under the item ID. Passing null, as IsCommandAllowed does, only tests.
        /// Spectra from imported CEF analyses are always refused.
        /// </summary>
        private static bool IsSpectrumAllowedInPCDL(DataItem spectrumDataItem, AppManager appMgr, Dictionary<int, string> reasonsForUnsupportedSpectra, bool includeCleanHighE = false)
        {
            bool ret = false;

            IMassSpectrum spectrum = spectrumDataItem.InnerDataObject as IMassSpectrum;

            // The analysis is looked up through the item's data source ID, not its parent ID.
            IDataItem parentDataItem = appMgr.DataHeirarchy.GetDataItem(spectrumDataItem.DataSourceID);
            Analysis analysis = parentDataItem.DataObj as Analysis;

            if (analysis is CefAnalysis)
            {
                if (reasonsForUnsupportedSpectra != null)
                {
                    string reason = AppLogic.Resources.CommandDescriptions.SendToPCDL_ImportedSpectraNotSupported;
                    if (reasonsForUnsupportedSpectra.ContainsKey(spectrumDataItem.ItemID))
                        reasonsForUnsupportedSpectra[spectrumDataItem.ItemID] = reason;
                    else
                        reasonsForUnsupportedSpectra.Add(spectrumDataItem.ItemID, reason);
                }
                return false;
            }   
            
            if (spectrum != null)
            {
                // clean high E spectra
                if (includeCleanHighE == true && spectrum.Description.SpecType ==  SpecType.MS && 
                    spectrum.Description.SpecSubType == SpecSubType.MSMS_CleanedToPrec)
                {
                    ret = true;
                }
                else if (spectrum.Description.MSDetails.MSStage == 2)
                {
                    ret = true;
                }
                else if (spectrum.Description.MSDetails.MSStage == 1)
                {
                    // Get the separation technique as "GC" from the FileInformation Business parameters
                    IBDAFileInformation info = analysis.DataBusinessManager.DataAccessObject.FileInformation;

                    if (info.SeparationTechnique == SeparationTechnique.GC)
                    {
                        ret = true;
                    }
                }
            }
            
            // A null spectrum also ends up here as refused, with the generic supported-spectra
            // text as its reason.
            if (ret == false)
            {
                if (reasonsForUnsupportedSpectra != null)
                {
                    string reason = AppLogic.Resources.CommandDescriptions.SendToPCDL_SupportedSpectra;
                    if (reasonsForUnsupportedSpectra.ContainsKey(spectrumDataItem.ItemID))
                        reasonsForUnsupportedSpectra[spectrumDataItem.ItemID] = reason;
                    else
                        reasonsForUnsupportedSpectra.Add(spectrumDataItem.ItemID, reason);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses the peak list's highest peak when a peak list exists, and falls back to the
        /// spectrum's Y maximum otherwise.
        /// </summary>
        protected double GetBasePeakAbundance(IMassSpectrum spectrum)
        {
            IPeakList peakList = spectrum.PeakList;
            if (peakList == null)
                return spectrum.Limits.YMax;
            else
                return peakList.MaxHeight;
        }

        /// <summary>
        /// Returns the constructor arguments that follow the AppManager, in the same order.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_itemIds, m_pset };
        }

        /// <summary>
        /// Finds spectrum items matching conditions on children, hidden flag and item type, and
        /// allows the command only if at least one of them passes IsSpectrumAllowedInPCDL. On
        /// success data holds every matching item, refused ones included, and reason stays null; on
        /// failure data is null and reason says why.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appManager, out IUserMessage reason, out object data)
        {
            reason = null;
            data = null;

            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.HasChildren, CompareOptions.IsEqual, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.IsHidden, CompareOptions.IsEqual, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.IsEqual, ItemType.Spectrum);
            

            DataItem[] allChildrenSpecItems = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);

            reason = null;
            data = null;

            if ((allChildrenSpecItems == null) || (allChildrenSpecItems.Length <= 0))
            {
                reason = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }

            var childrenSpecItems = from specDataItem in allChildrenSpecItems
                                    where IsSpectrumAllowedInPCDL(specDataItem, appManager, null)
                                    select specDataItem;

            // The allowed-spectrum test runs without a reason dictionary, so no reasons are
            // recorded here.
            if (childrenSpecItems.Count<DataItem>() == 0)
            {
                reason = new QualUserMessage(QualMessage.SendToPCDLNotSupportedSpectra);
                return false;
            }
            
            data = allChildrenSpecItems;
            return true;
        }
    }
}
