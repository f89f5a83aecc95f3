/*
 * Turns spectra into new compound items. Each qualifying spectrum is cloned and wrapped in a new
 * compound, which takes the spectrum's result list, label, polarity and base peak. When the
 * spectrum came from a chromatogram peak, the compound also takes that peak's timing and area, and
 * the original spectrum node is then deleted. DoSpecialized takes either explicit spectrum item
 * IDs or, when none were given, the current selection returned by IsCommandAllowed, and calls
 * CreateCompound once per spectrum. CreateCompound numbers each compound one past the highest
 * existing number in its analysis using GetNextCompoundNumber, and records its changes in an
 * action collection. The algorithm type chosen at construction sets the mining algorithm tag and
 * is stored in ManualCompoundDetails, which GetCpdDataObjects reads to rebuild data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A command to create new compounds from sanpshot ms spectra.
    /// The Command creates a new compound from a selected item and then 
    /// finds the remaining item as compound spectra using a given algorithm
    /// </summary>
    [CommandClass("CmdCreateCompound")]
    public class CmdCreateCompound : QualCommandBase, IFindCompounds
    {
        /// <summary>
        /// Explicit spectrum item IDs to convert; null makes DoSpecialized work on the current
        /// selection instead.
        /// </summary>
        int[] m_SpectrumItemIDs;
        /// <summary>
        /// Recorded in each compound's details; CreateCompound sets a mining algorithm tag only for
        /// CmdFindCompoundsByIntegration or CmdFindBySpectrum.
        /// </summary>
        Type m_AlgorithmType;

        #region construction and destruction

        public CmdCreateCompound(AppManager appManager, int[] spectrumItemIDs, Type algorithmType)
            : base(appManager)
        {
            m_SpectrumItemIDs = spectrumItemIDs;
            if (algorithmType != null)
            {
                m_AlgorithmType = algorithmType;
            }
            else
            {
                // A null algorithm type falls back to CmdFindBySpectrum, so the FindBySpectrum
                // branch in CreateCompound applies by default.
                m_AlgorithmType = typeof(CmdFindBySpectrum);
            }
        }
        #endregion


        #region OVERLOADED METHODS


        /// <summary>
        /// Returns a set of parameters describing this command...used for command logging
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            // Only the item IDs are logged; the algorithm type is not part of the logged
            // parameters.
            return new object[] { m_SpectrumItemIDs };
        }


        /// <summary>
        /// Implementation of the Command execute.  Called by base.Execute.
        /// </summary>
        internal override void DoSpecialized()
        {
            // With no explicit IDs, the selection query in IsCommandAllowed supplies the spectra,
            // and an empty result aborts the command with its reason message.
            if (m_SpectrumItemIDs == null)
            {
                IUserMessage reason;
                object data;
                if (!IsCommandAllowed(base.m_AppManager, out reason, out data))
                    throw new MSDAApplicationException(reason);
                DataItem[] dataItems = (DataItem[])data;
                if (dataItems != null && dataItems.Length > 0)
                {
                    foreach (DataItem dataItem in dataItems)
                    {
                        CreateCompound(dataItem.DataSourceID, dataItem, base.GeneratedActions);

                    }
                }
            }
            else
            {
                // Explicit IDs are only checked for being a spectrum outside the compound spectra
                // group; spec type and selection state are not checked here, and IDs that fail the
                // check are skipped without a message.
                foreach (int itemID in m_SpectrumItemIDs)
                {
                    DataItem dataItem = m_AppManager.DataHeirarchy.GetDataItem(itemID);
                    if (dataItem.ItemType == ItemType.Spectrum &&
                        dataItem.ItemGroup != ItemGroup.CompoundSpectra)
                    {
                        CreateCompound(dataItem.DataSourceID, dataItem, base.GeneratedActions);
                    }
                }
            }
        }


        #endregion

        #region SPECIFIC METHODS

        /// <summary>
        /// Is the command currently allowable?
        /// </summary>
        public static bool IsCommandAllowed(AppManager appManager, out IUserMessage reason, out object data)
        {
            reason = null;
            data = null;
            // we allow MSD Spectra, MSTS spectra
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            // Conditions: selected, a spectrum, of MSD or MSTS type (the two Or conditions), and
            // not already in the compound spectra group.
            qb.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.IsEqual, true);
            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.IsEqual, ItemType.Spectrum);
            qb.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Equal | CompareOptions.Or, SpecType.MSDSpec);
            qb.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Equal | CompareOptions.Or, SpecType.MSTSSpec);
            qb.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.IsNotEqual, ItemGroup.CompoundSpectra);
            DataItem[] dataItems = appManager.DataHeirarchy.QueryForDataItems(qb);
            // Every empty result, including nothing selected at all, is reported with the
            // compound-spectra message.
            if (dataItems == null || dataItems.Length == 0)
            {
                reason = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }
            data = dataItems;
            return true;
        }


        /// <summary>
        /// Builds one compound from a spectrum item, adds it and a clone of the spectrum to the
        /// hierarchy, deletes the source item and returns the new compound item's ID.
        /// </summary>
        public int CreateCompound(int analysisID, DataItem dataItem, ActionItemCollection actions)
        {
            // Get the current max compound number for this analysisID
            int nextCompoundNumber = -1;
            int nextGroupNumber = -1;

            // The number is taken before anything is added, so the new compound gets one past the
            // current maximum in this analysis.
            GetNextCompoundNumber(analysisID, ref nextCompoundNumber, ref nextGroupNumber);

            object dataObject = dataItem.InnerDataObject;
            // The spectrum is cloned because the source item is deleted at the end while the copy
            // lives on under the compound.
            IMassSpectrum massSpec = (dataItem.InnerDataObject as IMassSpectrum).Clone();
            ICompound compound = new Compound();
            ((Compound)compound).AcquisitionMetaData = HacqMetaData();
            // Any other algorithm type leaves the spectrum description and the compound without a
            // mining algorithm or algorithm name.
            if (m_AlgorithmType == typeof(CmdFindCompoundsByIntegration))
            {
                massSpec.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.FindChromPeaksBySpectrum;
                compound.AlgorithmName = BaseUtilities.GetEnumString(CpdMiningAlgorithm.FindChromPeaksBySpectrum, true);
                compound.CpdMiningAlgorithm = CpdMiningAlgorithm.FindChromPeaksBySpectrum;
            }
            else if (m_AlgorithmType == typeof(CmdFindBySpectrum))
            {
                massSpec.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.FindBySpectrum;
                compound.AlgorithmName = BaseUtilities.GetEnumString(CpdMiningAlgorithm.FindBySpectrum, true);
                compound.CpdMiningAlgorithm = CpdMiningAlgorithm.FindBySpectrum;
            }

            compound.ResultList = massSpec.ResultList;
            compound.CompoundName = massSpec.Compoundlabel;
            compound.CompoundNumber = nextCompoundNumber;
            // These details keep the algorithm type, spec type and processing history that
            // GetCpdDataObjects later needs to reconstruct data.
            compound.SetCpdDetails(m_AlgorithmType, new ManualCompoundDetails(m_AlgorithmType, massSpec.Description.SpecType, massSpec.XYProcessingHistory as XYProcessingHistory));

            // -1 means the spectrum has no source item, so no chromatogram peak values are copied.
            if (dataItem.SourceItemId != -1)
            {
                //Most likely manual PG created cpd spectra.  Compounds created *must*
                //have the spectra practically the same as an identified compound.
                if (m_AppManager.DataHeirarchy.GetDataItem(dataItem.SourceItemId).InnerDataObject != null)
                {
                    IChromatogram chrom = m_AppManager.DataHeirarchy.GetDataItem(dataItem.SourceItemId).InnerDataObject as IChromatogram;
                    if (chrom != null)
                    {
                        // SourceSubId is a peak ID, not an index; a negative index means the peak
                        // is absent, leaving retention time and peak values unset.
                        int chromPeakIdx = chrom.PeakList.IndexFromID(dataItem.SourceSubId);
                        if (chromPeakIdx > -1)
                        {
                            compound.RetentionTime = chrom.PeakList[chromPeakIdx].CenterX;

                            // #531063 - peak positions in chromatograms may not be the RT in the spectrum
                            IChromPeak chromPeak = chrom.PeakList[chromPeakIdx] as IChromPeak;
                            if (null != chromPeak)
                            {
                                compound.Area = chromPeak.Area;
                                compound.StartTime = chromPeak.StartX;
                                compound.EndTime = chromPeak.EndX;
                                compound.Width = chromPeak.Width;
                                // Height is copied only when the peak carries one; otherwise the
                                // compound's height stays unset.
                                if (chromPeak.HasValue(ResultAttribute.Height))
                                {
                                    compound.Height = chromPeak.Height;
                                }
                            }
                        }
                    }
                }
            }

            compound.DataFileName = GetAnalysis(analysisID).Name;
            compound.IonPolarity = massSpec.Description.MSDetails.IonPolarity;
            compound.BasePeakMz = massSpec.Limits.XAtMaxY;

            // detect and propogate saturation warnings in peaks to the compound level
            if ((null != massSpec.PeakList) && (0 < massSpec.PeakList.Count))
            {
                // The first peak whose saturation warning is present and true sets the compound
                // flag and ends the scan; with no such peak the flag is left untouched.
                foreach (IMsPeak msPeak in massSpec.PeakList)
                {
                    if (msPeak.HasValue(ResultAttribute.SaturationWarnings))
                    {
                        if (msPeak.SaturationWarning)
                        {
                            compound.SaturationWarning = true;
                            break;
                        }
                    }
                }
            }

            // The compound item is created first so its ID can be passed to AddSpectrum as the
            // owner of the cloned spectrum.
            DataItem compoundItem = this.CreateNewDataItem(analysisID, ItemType.Compound,
                            ItemGroup.CompoundSpectra, false, CheckMarkStatus.Checked,
                            compound, false, actions);
            compoundItem.SetFindCompoundResult(true, actions);

            DataItem newDataItem = AddSpectrum(massSpec, compoundItem.ItemID, analysisID,
                    ItemGroup.CompoundSpectra, ViewBase.UnDeterminedItemId,
                    ViewBase.UnDeterminedItemId, false, actions);
            compoundItem.SetFindCompoundResult(true, actions);
            newDataItem.SetFindCompoundResult(true, actions);

            // Source IDs are copied from the original item before DeleteNode removes it below.
            compoundItem.SetSourceItemId(dataItem.SourceItemId, actions);
            compoundItem.SetSourceSubId(dataItem.SourceSubId, actions);

            compound.UpdateFromResults();

            // The combined ID results are appended between StartDataItemUpdate and
            // EndDataItemUpdate, so the change is recorded as an UpdateChildren action on the
            // compound item.
            DataActionItem hSendMSMSDepDataItem = this.GeneratedActions.StartDataItemUpdate(DataAction.UpdateChildren, compoundItem);

            // append S2S/S2Sn results
            CombineIDResultAlgoPlus.CreateCombinedIDResultsPlusFromCompound(compound);

            this.GeneratedActions.EndDataItemUpdate(hSendMSMSDepDataItem);
            // The source spectrum is deleted last, after every value read from it above has been
            // captured.
            DeleteNode(dataItem, actions, true);

            return compoundItem.ItemID;
        }

        private static IAcqMetaData m_hackMetaData;
        /// <summary>
        /// Lazily builds one metadata object with 1000 points, x running 0 to 999 and y fixed at
        /// 100, and caches it in a static field shared by every command instance.
        /// </summary>
        private static IAcqMetaData HacqMetaData()
        {
            if (m_hackMetaData is null)
            {
                int cnt = 999;
                m_hackMetaData = new AcqMetaData();
                double[] xAxis = new double[cnt + 1];
                double[] yAxis = new double[cnt + 1];
                for (int i = 0; i < xAxis.Length; i++)
                {
                    xAxis[i] = i;
                    yAxis[i] = 100;
                }
                m_hackMetaData.SetData(xAxis, yAxis, xAxis.Length);
            }
            return m_hackMetaData;

        }



        /// <summary>
        /// Calculate the next compound number and group number
        /// </summary>
        /// <param name="analysisID"></param>
        /// <param name="nextCompoundNumber"></param>
        /// <param name="nextGroupNumber"></param>
        private void GetNextCompoundNumber(int analysisID, ref int nextCompoundNumber, ref int nextGroupNumber)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.ClearConditions();
            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.IsEqual, ItemType.Compound);
            qb.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.IsEqual, analysisID);// analysis item

            DataItem[] items = m_DataHierarchy.QueryForDataItems(qb);
            // With no compounds in the analysis the number is 1, and the group number keeps the
            // caller's value.
            if (items.Length <= 0)
            {
                nextCompoundNumber = 1;
                return;
            }
            //look for the max compoundnumber
            for (int i = 0; i < items.Length; i++)
            {
                ICompound cpd = items[i].DataObj as ICompound;
                // Example: compounds numbered 3 and 7 give 8. Compounds without a number are
                // ignored, so if none has one the result stays at the caller's starting -1; group
                // numbers follow the same rule.
                if (cpd.HasValue(ResultAttribute.CompoundNumber))
                {
                    if (cpd.CompoundNumber >= nextCompoundNumber)
                    {
                        nextCompoundNumber = cpd.CompoundNumber + 1;
                    }
                }
                if (cpd.HasValue(ResultAttribute.GroupNumber))
                {
                    if (cpd.GroupNumber >= nextGroupNumber)
                    {
                        nextGroupNumber = cpd.GroupNumber + 1;
                    }
                }
            }
        }
        #endregion

        #region IFindCompounds members


        /// <summary>
        /// Both accessors throw NotSupportedException, as does FindCompounds; GetCpdDataObjects is
        /// the only implemented IFindCompounds member.
        /// </summary>
        ICreateFXDataList IFindCompounds.FXDataCoreListCreator
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        IFindCpdResults IFindCompounds.FindCompounds(IFindCompoundsParameters findParameters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps each requested flag to a spec type. If the compound's manual details have one of
        /// those spec types, one FX data object is rebuilt from the stored processing history and
        /// the compound's result list, through the analysis named by the data file name. The break
        /// keeps the list to at most one entry, and no match returns an empty list.
        /// </summary>
        List<IFXData> IFindCompounds.GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type, IDataAccess dataAccess, IParameterSet resultOptions)
        {
            List<IFXData> fxDataList = new List<IFXData>();
            List<SpecType> getThese = new List<SpecType>();
            // CreateCompound stores ManualCompoundDetails as the compound details, which supply
            // the spec type and processing history used below.
            ManualCompoundDetails mcd = details as ManualCompoundDetails;
            // Either the real or the simulated reconstructed average spectrum flag requests MSD
            // spectra.
            if (((type & CpdDataObjectType.ReconstructedRealAvgSpec) > 0 || (type & CpdDataObjectType.ReconstructedSimulatedAvgSpec) > 0))
            {
                getThese.Add(SpecType.MSDSpec);
            }
            if ((type & CpdDataObjectType.ReconstructedSimulatedAvgMSTSSpec) > 0)
            {
                getThese.Add(SpecType.MSTSSpec);
            }
            if ((type & CpdDataObjectType.ReconstructedChrom) > 0)
            {
                getThese.Add(SpecType.Chromatogram);
            }
            if ((type & CpdDataObjectType.ReconstructedCompoundDataWithAssocLibSpec) > 0)
            {
                getThese.Add(SpecType.CompoundSpectrum);
            }
            foreach (SpecType specType in getThese)
            {
                if (mcd.SpecType == specType)
                {
                    fxDataList.Add(m_AppManager.DataHeirarchy.GetAnalysis(dataAccess.DataFileName).DataBusinessManager.
                        ReconstructFXData(mcd.XYProcessingHistory, compound.ResultList));
                    break;
                }
            }
            return fxDataList;
        }
        #endregion

    }
}
