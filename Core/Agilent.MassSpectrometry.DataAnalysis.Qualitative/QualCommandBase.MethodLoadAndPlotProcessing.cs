/*
 * Shared helpers for Qualitative Analysis commands: loading a data analysis method, copying or
 * moving spectra into the Results or Background groups, picking a compound's representative MS and
 * MS/MS spectra from its child data items, filling in a compound's missing polarity and mining
 * algorithm, integrating chromatograms, and clearing processing results. Most helpers record their
 * changes in an ActionItemCollection given by the caller. Object changes are wrapped in
 * StartDataItemUpdate/EndDataItemUpdate pairs around the work. State is shared through
 * m_AppManager, which holds the parameter sets and the data hierarchy, and through
 * m_DataHierarchy. IntegrateChromatogram runs a fixed sequence: FindPeaksInPlot, then
 * CalculateSystemSuitability, then CalculateSignalToNoise when needed, then peak highlighting.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.CommandModel.Model;
    using Agilent.MassSpectrometry.BusinessManager.PeakIntegration;
    using Agilent.MassSpectrometry.DataAnalysis.Common;
    using Agilent.MassSpectrometry.DataAnalysis.DAOs;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Utility;
    using Agilent.MassSpectrometry.DataAnalysis.QualMethod;
    using Agilent.MassSpectrometry.DataAnalysis.UI;

    /// <summary>
    /// The base class for compound-related commands in Qualitative Analysis.
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase
    {
        /// <summary>Load a method and update the state of the app.
        /// </summary>
        /// <param name="daMethodPath">The path to the method to load.</param>
        protected void LoadMethodAndUpdate(string daMethodPath)
        {
            // When LoadMethod returns null, the method returns without applying anything, without
            // changing the last loaded path and without setting Description.
            QualDAMethod daMethod = QualDAMethod.LoadMethod(daMethodPath);
            if (daMethod != null)
            {
                // The method is applied with the command's own GeneratedActions list, so this
                // overload records everything in this command's action list.
                OnOpenDAMethod(daMethod, GeneratedActions);

                // add this method Path as lastLoadedMethod
                IPSetFileLocations ipSetFileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;
                // The file locations parameter set is changed here and then written back through
                // SetParameterSet, so the new last loaded path is recorded in the same action list
                // as the method open.
                ipSetFileLocations.LastLoadedMethod = daMethodPath;
                m_AppManager.SetParameterSet(ipSetFileLocations, this.GeneratedActions);

                // The loaded path fills the {0} slot of the resource format string used as the
                // command description.
                Description = string.Format(AppLogic.Resources.CommandDescriptions.OpenDAMethod_0, daMethodPath);
            }
        }

        /// <summary>Load a method and update the state of the app.
        /// </summary>
        /// <param name="daMethodPath">The path to the method to load.</param>
        /// <param name="actions">An ActionCollection containing actions to add to undo list.</param>
        protected void LoadMethodAndUpdate(string daMethodPath, ActionItemCollection actions)
        {
            // Same steps as the overload above, but every change goes into the caller's actions
            // rather than GeneratedActions, so a caller can add the load to a larger undo list.
            QualDAMethod daMethod = QualDAMethod.LoadMethod(daMethodPath);
            if (daMethod != null)
            {
                OnOpenDAMethod(daMethod, actions);

                // add this method Path as lastLoadedMethod
                IPSetFileLocations ipSetFileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;
                ipSetFileLocations.LastLoadedMethod = daMethodPath;
                m_AppManager.SetParameterSet(ipSetFileLocations, actions);

                Description = string.Format(AppLogic.Resources.CommandDescriptions.OpenDAMethod_0, daMethodPath);
            }
        }

        /// <summary>
        /// Copies temporary spectrum into Results.
        /// </summary>
        /// <param name="actions">The list of actions completed.</param>
        protected void CopyTemporarySpectrumToResults(ActionItemCollection actions)
        {
            IUserMessage message;
            object context;
            // IsCommandAllowed checks that the command may run and also returns the selection
            // through context; when the command is not allowed, its message is thrown as an
            // MSDAApplicationException and nothing is copied.
            if (!CmdCopyViewSpectrumToUserSpectra.IsCommandAllowed(m_App, m_DataHierarchy, out message, out context))
            {
                throw new Agilent.MassSpectrometry.DataAnalysis.MSDAApplicationException(message);
            }

            // The context is cast to a DataItem array, and the loop walks it from its lower bound
            // to its upper bound.
            DataItem[] selectedSpectra = (DataItem[])context;
            bool first = true;
            for (int index = selectedSpectra.GetLowerBound(0); index <= selectedSpectra.GetUpperBound(0); index++)
            {
                DataItem dataItem = selectedSpectra[index];
                // The analysis is looked up for each item by its DataSourceID, so spectra from
                // different data files are each cloned by their own business manager.
                Analysis analysis = GetAnalysis(dataItem.DataSourceID);

                AppBusinessManager bm = analysis.DataBusinessManager;

                ISpectrum originalRange = dataItem.InnerDataObject as ISpectrum;

                // Items whose inner object is not an ISpectrum are skipped, and they do not clear
                // the first flag.
                if (originalRange != null)
                {
                    // The clone from the analysis business manager is added to Results, not the
                    // selected object itself.
                    ISpectrum newRange = bm.CloneSpectrum(originalRange);

                    // first is true only for the first spectrum actually added; with three
                    // selected spectra the calls pass true, false, false.
                    this.AddNewSpectrum(analysis.DataSourceID, newRange, ItemGroup.Results, ViewBase.UnDeterminedItemId, ViewBase.UnDeterminedItemId, first, actions);

                    first = false;
                }
            }
        }

        /// <summary>
        /// For CAI use only.
        /// </summary>
        protected void GetCompoundSpectraForMFG(DataItem diCompound, ref IMassSpectrum ms1Spectrum, ref IMassSpectrum ms2Spectrum, ref DataItem diMS1Spectrum, ref DataItem diMS2Spectrum)
        {
            // All four outputs are reset at the start, so a caller gets null for any spectrum not
            // found, even when the method returns early.
            ms2Spectrum = null;
            diMS2Spectrum = null;
            ms1Spectrum = null;
            diMS1Spectrum = null;

            // Only children whose inner object is an IMassSpectrum are kept, so chromatogram
            // children are never candidates.
            var childDIs = m_AppManager.DataHeirarchy.GetChildDataItems(diCompound.ItemID, null)
                                       .Where(di => di.InnerDataObject is IMassSpectrum)
                                       .ToList();

            // A compound with no spectrum children leaves all four outputs null.
            if (!childDIs.Any()) { return; }

            var compound = diCompound.InnerDataObject as ICompound;
            CpdMiningAlgorithm cma = compound.CpdMiningAlgorithm;

            // The MS1 candidates are the children with MS stage 1, in hierarchy order.
            var ms1diList = childDIs.Where(di => (di.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage == 1);
            if (ms1diList.Any())
            {
                // The MS1 pick searches only the MS stage 1 list, where a MahSum or MsmsSum
                // child wins.
                diMS1Spectrum = ms1diList.Where(di => (di.InnerDataObject as IMassSpectrum).Description.SpecType == SpecType.MahSum || (di.InnerDataObject as IMassSpectrum).Description.SpecType == SpecType.MsmsSum).FirstOrDefault();
                if (diMS1Spectrum == null)
                {
                    // Falls back to the first stage 1 spectrum child in hierarchy order.
                    diMS1Spectrum = ms1diList.FirstOrDefault();
                }
                if (diMS1Spectrum != null)
                {
                    ms1Spectrum = diMS1Spectrum.InnerDataObject as IMassSpectrum;
                }
            }

            // Any child whose MS stage is not 1 is an MS/MS candidate.
            var ms2diList = childDIs.Where(di => (di.InnerDataObject as IMassSpectrum).Description.MSDetails.MSStage != 1);
            if (ms2diList.Any())
            {
                // Among candidates not filtered on collision energy, the one with the largest
                // summed peak height wins; with sums of 5000 and 12000, the 12000 spectrum is
                // chosen. The cast to MassSpectrum gives null for other types, and those score 0.
                // OrderByDescending is stable, so ties keep hierarchy order.
                diMS2Spectrum = ms2diList.Where(di => (di.InnerDataObject as IMassSpectrum).Description.MSDetails.FilteredOnCollisionEnergy == false).OrderByDescending(di => CalculateMSPeakListHeightSum(di.InnerDataObject as MassSpectrum)).FirstOrDefault();

                // The result is null only when every MS/MS candidate is filtered on collision
                // energy; then the candidate with the most peaks is taken instead.
                if (diMS2Spectrum == null)
                {
                    diMS2Spectrum = ms2diList.OrderByDescending(di => (di.InnerDataObject as IMassSpectrum).PeakList.Count).FirstOrDefault();
                }
                if (diMS2Spectrum != null)
                {
                    ms2Spectrum = diMS2Spectrum.InnerDataObject as IMassSpectrum;
                }
            }
        }

        /// <summary>
        /// Returns the total Height of the peaks that carry a HEIGHT value; for heights 100 and 250
        /// plus one peak with no height, the result is 350. A null spectrum, a null or empty peak
        /// list, or a peak list that is not an IMsPeakList gives 0.
        /// </summary>
        private double CalculateMSPeakListHeightSum(MassSpectrum msSpectrum)
        {
            if(msSpectrum == null || msSpectrum.PeakList == null || msSpectrum.PeakList.Count == 0)
            {
                return 0;
            }

           var peaks = msSpectrum.PeakList as IMsPeakList;
           if (peaks == null)
           {
               return 0;
           }

           return peaks.Where(p => p.HasValue(ResultAttribute.HEIGHT)).Sum(p => p.Height);

        }

        /// <summary>
        /// Get the mass and chromatographic spectra for the specified compound.
        /// </summary>
        /// <param name="diCompound">The compound for which to retrieve spectra.</param>
        /// <param name="msSpectrum">An IMassSpectrum representing the MS spectrum, null if this compound has none.</param>
        /// <param name="msMsSpectrum">An IMassSpectrum representing the MS/MS spectrum, null if this compound has none.</param>
        /// <param name="diMsSpectrum">A DataItem representing the MS spectrum, null if this compound has none.</param>
        /// <param name="diMsMsSpectrum">A DataItem representing the MS/MS spectrum, null if this compound has none.</param>
        protected void GetCompoundSpectra(
            DataItem diCompound,
            ref IMassSpectrum msSpectrum,
            ref IMassSpectrum msMsSpectrum,
            ref DataItem diMsSpectrum,
            ref DataItem diMsMsSpectrum)
        {
            // The outputs are reset first, so any spectrum the compound lacks comes back as null.
            msMsSpectrum = null;
            msSpectrum = null;
            diMsMsSpectrum = null;
            diMsSpectrum = null;

            // IntelliCpd candidates are kept in two lists filled together, so a spectrum and its
            // data item share the same index.
            List<IMassSpectrum> autoMs2Spectra = new List<IMassSpectrum>();
            List<DataItem> autoMs2SpectrumDataItems = new List<DataItem>();

            // Get the child items for the given compound
            List<DataItem> children = m_AppManager.DataHeirarchy.GetChildDataItems(diCompound.ItemID, null);
            ICompound diCpd = diCompound.InnerDataObject as ICompound;
            CpdMiningAlgorithm algorithm = diCpd.CpdMiningAlgorithm;

            // Children are visited in hierarchy order; a later match overwrites an earlier one
            // until the break below fires.
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].InnerDataObject as IMassSpectrum != null)
                {
                    IMassSpectrum massSpectrum = children[i].InnerDataObject as IMassSpectrum;
                    IMassSpecDescription description = massSpectrum.Description;
                    // The switch uses the compound's mining algorithm, not the algorithm stored on
                    // each spectrum.
                    switch (algorithm)
                    {
                        case CpdMiningAlgorithm.MFE:
                        case CpdMiningAlgorithm.MSE:
                        case CpdMiningAlgorithm.SIR:
                            // For MFE, MSE and SIR only the MS outputs are set, so the early break
                            // never fires and the last MahSum child wins.
                            if (description != null && description.SpecType == SpecType.MahSum)
                            {
                                msSpectrum = massSpectrum;
                                diMsSpectrum = children[i];
                            }

                            break;
                        case CpdMiningAlgorithm.IntelliCpd:
                            // IntelliCpd collects its MsmsSum spectra here; after the loop one of
                            // them is put in the MS outputs, not the MS/MS outputs.
                            if (massSpectrum.Description.SpecType == SpecType.MsmsSum)
                            {
                                autoMs2Spectra.Add(massSpectrum);
                                autoMs2SpectrumDataItems.Add(children[i]);
                            }

                            break;
                        // In the default branch, a stage 1 spectrum whose own mining algorithm is
                        // known becomes the MS spectrum. A stage above 1 becomes the MS/MS
                        // spectrum, except for MFG, whose MS/MS spectrum is found after the loop.
                        default:
                            // Make sure we don't get the ChromType.UVSum and ChromType.UVpeakSum
                            if (massSpectrum.Description.MSDetails.MSStage == 1 && description != null && description.CpdMiningAlgorithm != CpdMiningAlgorithm.Unknown)
                            {
                                msSpectrum = massSpectrum;
                                diMsSpectrum = children[i];
                            }
                            else if (massSpectrum.Description.MSDetails.MSStage > 1 && algorithm != CpdMiningAlgorithm.MFG)
                            {
                                msMsSpectrum = massSpectrum;
                                diMsMsSpectrum = children[i];
                            }

                            break;
                    }
                }

                // The scan stops as soon as both an MS and an MS/MS spectrum are set, which only
                // the default branch can cause.
                if (msMsSpectrum != null && msSpectrum != null)
                {
                    break;
                }
            }

            // For IntelliCpd with exactly two candidates, the one with the larger MaxHeight
            // becomes the MS spectrum; equal heights such as 8000 and 8000 choose the second. One
            // candidate is taken as is. With zero or more than two candidates, the MS outputs stay
            // null.
            if (algorithm == CpdMiningAlgorithm.IntelliCpd)
            {
                if (autoMs2Spectra.Count == 2 && autoMs2SpectrumDataItems.Count == 2)
                {
                    IPeakList peaklist1 = ((IFXData)autoMs2Spectra[0]).PeakList;
                    IPeakList peakList2 = ((IFXData)autoMs2Spectra[1]).PeakList;
                    // If either candidate has no peak list, neither is chosen and the MS outputs
                    // stay null.
                    if (peaklist1 != null && peakList2 != null)
                    {
                        if (peaklist1.MaxHeight > peakList2.MaxHeight)
                        {
                            msSpectrum = autoMs2Spectra[0];
                            diMsSpectrum = autoMs2SpectrumDataItems[0];
                        }
                        else
                        {
                            msSpectrum = autoMs2Spectra[1];  
                            diMsSpectrum = autoMs2SpectrumDataItems[1];
                        }
                    }
                }
                else if (autoMs2Spectra.Count == 1)
                {
                    msSpectrum = autoMs2Spectra[0];
                    diMsSpectrum = autoMs2SpectrumDataItems[0];
                }
            }
            else if (algorithm == CpdMiningAlgorithm.MFG)
            {
                // For MFG the loop never assigns an MS/MS spectrum, so it is taken from the
                // averaged spectrum found over all children. When that search returns false,
                // msMsSpectrum stays null.
                if (msMsSpectrum == null)
                {
                    if (FindAverageMsMsSpectrumForAllCEs(children.ToArray(), out diMsMsSpectrum))
                    {
                        msMsSpectrum = diMsMsSpectrum.InnerDataObject as IMassSpectrum;
                    }
                }
            }
        }


        /// <summary>
        /// Updates the given compound's IonPolarity and CpdMiningAlgorithm properties using results attributes from the
        /// given compound's children.
        /// </summary>
        /// <param name="diCompound">The source DataItem for the compound for which to update the properties.</param>
        protected void UpdateCompoundFromOldResults(DataItem diCompound)
        {
            // diCpd stays null when diCompound is null or does not hold an ICompound.
            ICompound diCpd = null;
            if (diCompound != null)
            {
                diCpd = diCompound.InnerDataObject as ICompound;
            }

            // The compound is read through its IResultAttributes view, so HasValue can tell
            // whether a value was actually stored.
            IResultAttributes resultAttributes = diCpd;
            // A compound that already has an ion polarity value and a known mining algorithm needs
            // nothing, so the method returns without scanning children.
            if (resultAttributes != null && resultAttributes.HasValue(ResultAttribute.IONPOLARITY)
                    && diCpd.CpdMiningAlgorithm != CpdMiningAlgorithm.Unknown)
            {
                return;
            }

            CpdMiningAlgorithm algorithm = CpdMiningAlgorithm.Unknown;
            IonPolarity ionPolarity = IonPolarity.Unknown;
            List<DataItem> children = m_AppManager.DataHeirarchy.GetChildDataItems(diCompound.ItemID, null);
            // Spectrum children can supply both the algorithm and the polarity, while chromatogram
            // children supply only the polarity. Later children overwrite earlier values until
            // both are known.
            for (int i = 0; i < children.Count; i++)
            {
                object innerDataObject = children[i].InnerDataObject;
                IMassSpectrum massSpectrum = innerDataObject as IMassSpectrum;
                IMSChromatogram datum = innerDataObject as IMSChromatogram;

                // set the two variables if we can find from the child data item
                if (massSpectrum != null)
                {
                    IMassSpecDescription description = massSpectrum.Description;
                    if (description.CpdMiningAlgorithm != CpdMiningAlgorithm.Unknown)
                    {
                        algorithm = description.CpdMiningAlgorithm;
                    }

                    if (massSpectrum.Description.MSDetails.IonPolarity != IonPolarity.Unknown)
                    {
                        ionPolarity = massSpectrum.Description.MSDetails.IonPolarity;
                    }
                }
                else if (datum != null)
                {
                    IMSChromDescription description = datum.Description;
                    // From chromatograms only Positive or Negative is accepted; a spectrum's
                    // polarity is taken whenever it is not Unknown.
                    if (description.MSDetails.IonPolarity == IonPolarity.Positive
                            || description.MSDetails.IonPolarity == IonPolarity.Negative)
                    {
                        ionPolarity = description.MSDetails.IonPolarity;
                    }
                }

                if (algorithm != CpdMiningAlgorithm.Unknown && ionPolarity != IonPolarity.Unknown)
                {
                    break;
                }
            }

            // Polarity is written only when the compound has no stored IONPOLARITY value, so an
            // existing value is never overwritten.
            if (!resultAttributes.HasValue(ResultAttribute.IONPOLARITY) && ionPolarity != IonPolarity.Unknown)
            {
                diCpd.IonPolarity = ionPolarity;
            }

            // The found algorithm is copied only onto an Unknown compound algorithm, and it can
            // still be Unknown if no child had one.
            if (diCpd.CpdMiningAlgorithm == CpdMiningAlgorithm.Unknown)
            {
                diCpd.CpdMiningAlgorithm = algorithm;
            }

            // As a fallback for compounds with a significant ion, the algorithm name text is
            // mapped: "Auto MS/MS" becomes AutoMsMs and "Targeted MS/MS" becomes MFG. Any other
            // name leaves the compound unchanged. None of these edits go through an
            // ActionItemCollection.
            if (diCpd.CpdMiningAlgorithm == CpdMiningAlgorithm.Unknown && resultAttributes.HasValue(ResultAttribute.SIGNIFICANT_ION))
            {
                algorithm = CpdMiningAlgorithm.Unknown;
                string miningAlgorithm = diCpd.AlgorithmName;
                switch (miningAlgorithm)
                {
                    case "Auto MS/MS":
                        algorithm = CpdMiningAlgorithm.AutoMsMs;
                        break;
                    case "Targeted MS/MS":
                        algorithm = CpdMiningAlgorithm.MFG;
                        break;
                }

                if (algorithm != CpdMiningAlgorithm.Unknown)
                {
                    // When the compound has both MZ and EXTRACTION_WINDOW but no precursor ID
                    // result, one is added holding a single peak centered on SignificantIonMz; a
                    // significant ion at 301.14 gives one MsPeak with CenterX 301.14.
                    if (resultAttributes.HasValue(ResultAttribute.MZ) && resultAttributes.HasValue(ResultAttribute.EXTRACTION_WINDOW))
                    {
                        double precursor = diCpd.SignificantIonMz;
                        IPrecursorIdResults results = diCpd.ResultList.ResultOfType(typeof(IPrecursorIdResults)) as IPrecursorIdResults;
                        if (results == null)
                        {
                            MsPeak precursorPeak = new MsPeak();
                            precursorPeak.CenterX = precursor;
                            results = new PrecursorIdResults(new List<IMsPeak> { precursorPeak }, 0);
                            diCpd.ResultList.Add(results);
                        }
                    }

                    // The mapped algorithm is set whether or not a precursor result was added.
                    diCpd.CpdMiningAlgorithm = algorithm;
                }
            }
        }


        /// <summary>
        /// Move the selected spectra to be background spectra.
        /// </summary>
        /// <param name="actions">The list of actions completed.</param>
        protected void MoveSelectedSpectraToBackGroundSpectra(ActionItemCollection actions)
        {
            IUserMessage message;
            object context;

            // Same validation as the copy helper: a disallowed command throws its message, and an
            // allowed one returns the selected items through context.
            if (!CmdSetBackgroundSpectrum.IsCommandAllowed(m_App, m_DataHierarchy, out message, out context))
            {
                throw new Agilent.MassSpectrometry.DataAnalysis.MSDAApplicationException(message);
            }
            DataItem[] selectedItems = (DataItem[])context;

            // A null selection returns without changing anything.
            if (selectedItems == null)
            {
                return;
            }

            // One query builder is reused, and its conditions are cleared at the start of each
            // pass.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();

            //// Each of the selected datafiles
            for (int index = 0; index < selectedItems.Length; index++)
            {
                DataItem selectedItem = selectedItems[index];
                Analysis analysis = GetAnalysis(selectedItem.DataSourceID);

                // get all spectra in this datafile
                queryBuilder.ClearConditions();
                // The query finds the Background spectra that belong to the same data source as
                // the selected item.
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualTo, ItemGroup.Background);
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Spectrum);
                queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.EqualTo, selectedItem.DataSourceID);
                DataItem[] diA = m_DataHierarchy.QueryForDataItems(queryBuilder);

                var selectedSpectrum = selectedItem.InnerDataObject as IMassSpectrum;

                // delete the existing ones first
                for (int i = 0; i < diA.Length; i++)
                {
                    var backgroundSpectrum = diA[i].InnerDataObject as IMassSpectrum;
                    // An existing background is deleted only when its profile mode and ion
                    // polarity both match the selected spectrum. Selecting a positive profile
                    // spectrum removes positive profile backgrounds but keeps negative or centroid
                    // ones.
                    if ( (selectedSpectrum.IsProfile && backgroundSpectrum.IsProfile) ||
                         (!selectedSpectrum.IsProfile && !backgroundSpectrum.IsProfile ))
                    {
                        if(selectedSpectrum.Description.MSDetails.IonPolarity == backgroundSpectrum.Description.MSDetails.IonPolarity)
                        { 
                            this.DeleteNode(diA[i], actions, false);
                        }
                    }
                }

                // move the spectra in
                ISpectrum newRange = analysis.DataBusinessManager.CloneSpectrum(selectedItem.InnerDataObject as ISpectrum);
                // A clone of the selected spectrum is added to the Background group, always with
                // first set to false.
                this.AddNewSpectrum(analysis.DataSourceID, newRange, ItemGroup.Background,
                        ViewBase.UnDeterminedItemId, ViewBase.UnDeterminedItemId, false, actions);
            }

            // The selected originals are deleted only after all clones are added, which completes
            // the move.
            this.DeleteNodes(selectedItems, actions, false);
        }

        /// <summary>
        /// Runs only for chromatograms of type UV, EIC/XIC or TIC. UV uses the UV suitability set,
        /// and the other two use the MS set. When the calculation is disabled, nothing changes. It
        /// reads datum.PeakList, so it must run after peak finding, as IntegrateChromatogram orders
        /// it.
        /// </summary>
        private void CalculateSystemSuitability(DataItem diChrom, ActionItemCollection actions)
        {
            if (diChrom.ItemType != ItemType.Chromatogram)
            {
                return;
            }

            QualDataType daDataType = AppHelper.GetQualDataType(diChrom);
            if (daDataType != QualDataType.UVChromatogram && daDataType != QualDataType.EIC_XIC &&
                daDataType != QualDataType.TIC)
            {
                return;
            }

            // get the correct paramSet based on parsed info of DIChrom
            IPSetSystemSuitability ipSetSystemSuitability = null;
            if (daDataType == QualDataType.UVChromatogram)
            {
                ipSetSystemSuitability = m_AppManager[QualDAMethod.ParamKeyUVSystemSuitability] as IPSetSystemSuitability;
            }
            else
            {
                ipSetSystemSuitability = m_AppManager[QualDAMethod.ParamKeyMSSystemSuitability] as IPSetSystemSuitability;
            }

            // verify if the calculation is enabled
            if (!ipSetSystemSuitability.EnableSuitabilityCalculation)
            {
                return;
            }

            // The calculation is wrapped in an UpdateObject action, so the change to the
            // chromatogram object is recorded in actions.
            DataActionItem actionDataUpdate = actions.StartDataItemUpdate(DataAction.UpdateObject, diChrom);

            // calculate system suitability
            IChromatogram datum = diChrom.InnerDataObject as IChromatogram;
            PeakUtilities.CalculateSystemSuitability(datum, datum.PeakList, ipSetSystemSuitability);

            actions.EndDataItemUpdate(actionDataUpdate);
        }

        /// <summary>
        /// Integrate an entire chrommatogram.
        /// </summary>
        /// <remarks>
        /// This method integrates the entire chromatogram. This method does not take into account the
        /// time range selections from the active view.
        /// </remarks>
        /// <param name="chromDataItem">The chromatogram data item.</param>
        /// <param name="selectedTimeRanges">The range collection.</param>
        /// <param name="actions">The action items list.</param>
        /// <param name="tracker">The tracker.</param>
        /// <param name="startPercent">The start percent.</param>
        /// <param name="endPercent">The end percent.</param>
        protected void IntegrateChromatogram(DataItem chromDataItem, RangeCollection selectedTimeRanges, ActionItemCollection actions, ProgressTracker tracker, int startPercent, int endPercent, bool useDeconvIntegrationParams = false)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            // The tracker's cancel setting is saved and cancelling is turned off during
            // integration; the finally block restores the saved value.
            bool isTrackerCancelable = false;
            if (tracker != null)
            {
                isTrackerCancelable = tracker.CanCancelTask;
                tracker.CanCancelTask = false;
                // Progress is reported at the midpoint using integer division: a start of 20 and
                // an end of 60 gives 40, and a start of 0 and an end of 5 gives 2.
                tracker.ReportProgress(ProgressStage.Calculating, startPercent + (endPercent - startPercent) / 2, new QualUserMessage(QualMessage.Integrating_0, chromDataItem.Description));
            }

            // busMgr is declared outside the try block so the finally block can reset its flag
            // even when the lookup fails partway.
            AppBusinessManager busMgr = null;
 
            try
            {
                // Links are broken for the chromatogram item before its peaks are replaced, using
                // the same actions.
                BreakLinks(new DataItem[] { chromDataItem }, true, actions);
                Analysis analysis = GetAnalysis(chromDataItem.DataSourceID);
                busMgr = analysis.DataBusinessManager;

                // The flag is set on the analysis-wide business manager only for this run. The
                // finally block sets it to false rather than back to its earlier value.
                busMgr.UseDeconvolutionIntegrationParameters = useDeconvIntegrationParams;
                this.FindPeaksInPlot(chromDataItem, selectedTimeRanges, busMgr, actions);

                // System suitability runs after peak finding because it works on the new peak
                // list.
                this.CalculateSystemSuitability(chromDataItem, actions);

                // Signal to noise is recalculated only when the signal to noise parameter set
                // exists and has RunOnIntegration enabled.
                if (IsRecalulateSNRAfterIntegrationNeeded(chromDataItem.InnerDataObject as IFXData))
                {
                    this.CalculateSignalToNoise(chromDataItem, selectedTimeRanges, actions, busMgr);
                }

                // If the option is set to highlight all the peak
                // Highlight all the peaks correct.
                IPSetResultsOption resultsOption = m_AppManager[QualDAMethod.ParamKeyClearPeakSpectra] as PSetResultsOption;
                // With HighlightAll set, every peak is highlighted, recorded in GeneratedActions
                // rather than the actions argument.
                if (resultsOption.HighlightAll)
                {
                    this.HighlightPeaks(chromDataItem, true, GeneratedActions);
                }
                else
                {
                    // Otherwise, when the new peak list is not empty, only the first peak (index
                    // 0) is highlighted.
                    IFXData plot = chromDataItem.DataObj as IFXData;
                    if (plot.PeakList.Count > 0)
                    {
                        // If no peaks are highlighted, highlight the first peak.
                        ItemStateChange[] stateChange = new ItemStateChange[1];
                        stateChange[0].itemId = plot.PeakList[0].ID;
                        stateChange[0].newState = true;
                        HighlightPeaks(chromDataItem.ItemID, stateChange, true, actions);
                    }
                }

                // The find compound result flag is reset only when it is currently true.
                if (chromDataItem.FindCompoundResult == true)
                {
                    chromDataItem.SetFindCompoundResult(false, actions);
                }
            }
            catch (Agilent.MassSpectrometry.DataAnalysis.MSDAApplicationException exception)
            {
                // An MSDAApplicationException is turned into user messages on actions instead of
                // being passed on; changes already recorded stay in actions, and other exception
                // types still propagate.
                Agilent.MassSpectrometry.DataAnalysis.IUserMessage[] messages = exception.UserMessages;
                foreach (Agilent.MassSpectrometry.DataAnalysis.IUserMessage message in messages)
                {
                    actions.AddUserMessage(message);
                }
            }
            finally
            {
                if (tracker != null)
                {
                    // The end percentage is reported even when integration failed, so progress
                    // always reaches endPercent.
                    tracker.ReportProgress(ProgressStage.Calculating, endPercent, new QualUserMessage(QualMessage.Integrating_0, chromDataItem.Description));
                    tracker.CanCancelTask = isTrackerCancelable;
                }

                if(busMgr != null)
                {
                    busMgr.UseDeconvolutionIntegrationParameters = false;
                }

                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Integrate the given plots data item.
        /// </summary>
        /// <param name="plotDataItem">The plot data item.</param>
        /// <param name="selectedRanges">The selected ranges.</param>
        /// <param name="busMgr">The Business Manager object.</param>
        /// <param name="actions">The actions.</param>
        protected void FindPeaksInPlot(DataItem plotDataItem, RangeCollection selectedRanges, AppBusinessManager busMgr, ActionItemCollection actions)
        {
            IFXData plot = plotDataItem.InnerDataObject as IFXData;
            // Peak finding is wrapped in an UpdateObject action so the change to the plot object
            // is recorded in actions.
            DataActionItem dataActionItemUpdate = actions.StartDataItemUpdate(DataAction.UpdateObject, plotDataItem);

            busMgr.FindPeaksInPlot(plot, selectedRanges);

            actions.EndDataItemUpdate(dataActionItemUpdate);

            // After peak finding, the item's peaks highlighted flag is set from whether any peak
            // in the new list is highlighted.
            IItemHighlighting peakList = plot.PeakList as IItemHighlighting;
            plotDataItem.SetPeaksHighlighted(peakList.IsAnyItemHighLighted(), actions);

            // The item is marked as needing a save, and that mark is also recorded in actions.
            m_DataHierarchy.SetSaveNeeded(plotDataItem, true, actions);
        }

        /// <summary>
        /// Calculate the signal to noise for the given plot.
        /// </summary>
        /// <param name="plotDataItem">The plot data item.</param>
        /// <param name="selectedXRanges">The selected ranges.</param>
        /// <param name="actions">The actions requiring undoing.</param>
        /// <param name="busMgr">The Business Manager object.</param>
        protected void CalculateSignalToNoise(DataItem plotDataItem, RangeCollection selectedXRanges, ActionItemCollection actions, AppBusinessManager busMgr)
        {
            IChromatogram data = plotDataItem.InnerDataObject as IChromatogram;

            // Two actions are opened, the CalculateSNR audit on the outside and UpdateObject
            // inside, and they are closed in reverse order.
            DataActionItem dataActionItemAudit = actions.StartDataItemUpdate(DataAction.CalculateSNR, plotDataItem);
            DataActionItem dataActionItemUpdate = actions.StartDataItemUpdate(DataAction.UpdateObject, plotDataItem);

            busMgr.CalculateSignalToNoiseRatio(plotDataItem.InnerDataObject as IFXData, selectedXRanges);

            actions.EndDataItemUpdate(dataActionItemUpdate);
            actions.EndDataItemUpdate(dataActionItemAudit);

            this.m_DataHierarchy.SetSaveNeeded(plotDataItem, true, actions);

            // Set the annotations of the sn chromatogram
            if (data != null)
            {
                // Annotations are set only when the plot is a chromatogram; other IFXData plots
                // get the ratio but no annotations.
                this.SetChromatogramAnnotations(plotDataItem, actions);
            }
        }

        /// <summary>
        /// Determines if is recalulate SNR after integration is needed.
        /// </summary>
        /// <param name="plot">The plot.</param>
        /// <returns>
        /// <c>true</c> if is recalulate SNR after integration is needed; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsRecalulateSNRAfterIntegrationNeeded(IFXData plot)
        {
            // A null plot never needs recalculation.
            if (plot == null)
            {
                return false;
            }

            IPSetSignalToNoise snrPS = m_AppManager[QualDAMethod.ParamKeySignalToNoise] as IPSetSignalToNoise;
            // A missing signal to noise parameter set counts as disabled.
            return (snrPS != null && snrPS.RunOnIntegration);
        }

        /// <summary>
        /// Deletes any processing results data from the given DataItem.
        /// </summary>
        /// <param name="dtItem">The data item.</param>
        /// <param name="actions">The object used for tracking all the
        /// actions that are taken in the update.</param>
        protected void ClearProcessingResults(DataItem dtItem, ActionItemCollection actions)
        {
            // Chromatograms and spectra keep their item but lose plot and spectral results.
            // Compounds lose their results and the analysis its result sequences.
            if (dtItem.ItemType == ItemType.Chromatogram || dtItem.ItemType == ItemType.Spectrum)
            {
                // Keep the meta data but kill the Plot
                ClearPlotResults(dtItem, actions);
                // Plot results are cleared before spectral results, both using the same actions.
                ClearSpectralResults(dtItem, actions);
            }
            else if (dtItem.ItemType == ItemType.Compound)
            {
                // Result sequences are removed for the whole analysis that owns the compound, not
                // only for this compound.
                ClearResultSequence(dtItem, actions);
                ClearCpdResults(dtItem, actions);
            }
            else
            {
                // Any item type other than chromatogram, spectrum or compound throws
                // NotImplementedException carrying the type name.
                throw new NotImplementedException(dtItem.ItemType.ToString());
            }
        }

        private void ClearResultSequence(DataItem dtItem, ActionItemCollection actions)
        {
            Analysis analysis = GetAnalysis(dtItem.DataSourceID);
            // Every result sequence node found for the analysis is deleted, and the deletions are
            // recorded in actions.
            DataItem[] dis = this.QueryForResultSequence(analysis);
            this.DeleteNodes(dis, actions, false);
        }
    }
}
