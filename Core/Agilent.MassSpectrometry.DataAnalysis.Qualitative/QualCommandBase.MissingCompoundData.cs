/*
 * Works out which per-compound data objects, such as source and MS/MS spectra, EICs, filtered TICs
 * and ID results, are absent from a compound's child data items, and requests that they be
 * extracted. GetCpdMissingData reads the find-compounds algorithm types recorded on the compound
 * and, for each, calls a FindMissingTypeFor... helper. Each helper scans the compound's children,
 * sorts them into roles by spectrum or chromatogram properties, and ORs one CpdDataObjectType flag
 * into a shared by-ref value for every role left empty. The combined flags are then passed to
 * ExtractMissingCpdData. GetDifferentialCpdResults extracts the requested data for both sides of a
 * differential compound from the sample and reference analyses. Other helpers recover the
 * extract-spectrum parameter set from a spectrum's processing history.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis.Qualitative.ProcessUtil;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.AMDIS;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.DataAnalysis.FindCompounds;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.DataModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.DefCompound;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Algorithm;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base class for all qualtitative analysis commands
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region Protected helpers

        /// <summary>
        /// Given a Compound find out whats missing from the compound data and
        /// extracts that information from the raw spectral sources
        /// </summary>
        /// <param name="diCompound">Compound DataItem to be updated</param>
        /// <param name="actions">
        /// Add any data actions to this Action Item 
        /// collection which can be passed onto the command executer
        /// Actions are need to savedata
        /// </param>
        protected void GetCpdMissingData(DataItem diCompound, ActionItemCollection actions)
        {
            // Starts with no flags set, so that each helper can OR in only what its algorithm is
            // missing. A compound found by several algorithms collects the union of their flags,
            // and a repeated algorithm type adds nothing new because OR is idempotent.
            CpdDataObjectType extractType = CpdDataObjectType.NONE;

            // The item's InnerDataObject must be an ICompound, because the next call dereferences
            // the result of the cast without a null check.
            ICompound compound = diCompound.InnerDataObject as ICompound;
            List<Type> findCpdsByTypes = compound.GetFindCompoundAlgorithmTypes();

            // Every helper scans this same child list, so it is fetched once, before the dispatch
            // loop.
            List<DataItem> children = m_AppManager.DataHeirarchy.GetChildDataItems(diCompound.ItemID);

            // With an empty algorithm list the loop never runs, extractType stays NONE, and the
            // method returns without extracting anything.
            for (int ind = 0; ind < findCpdsByTypes.Count; ind++)
            {
                Type type = findCpdsByTypes[ind];

                // The branches below are matched by exact type equality, so a subclass of one of
                // these algorithm types falls through to FindMissingTypeForOtherAlgo.
                if (type == typeof(AMDISAlgorithm))
                {
                    FindMissingTypeForChromDeconv(ref extractType, children);
                }
                else if (type == typeof(FindCpdsMassHunter))
                {
                    FindMissingTypeForMFE(ref extractType, children);
                }
                else if (type == typeof(FindCpdsManualMsMs))
                {
                    FindMissingTypeForManualMSMS(ref extractType, children, diCompound);
                }
                else if (type == typeof(FindCpdsByFormula))
                {
                    FindMissingTypeForFindByFormula(ref extractType, children);
                }
                else if (type == typeof(FindCompoundsByMRM))
                {
                    FindMissingTypeForMRM(ref extractType, children, diCompound);
                }
                else if (type == typeof(CmdFindBySpectrum) || type == typeof(CmdFindCompoundsByIntegration))
                {
                    // Find-by-spectrum and find-by-integration compounds share one check, which
                    // only tests whether any child spectrum exists.
                    FindMissingTypeForFbI(ref extractType, children, diCompound);
                }
                else
                {
                    FindMissingTypeForOtherAlgo(ref extractType, children);
                }

            }
            // Example: a FindCpdsMassHunter compound whose only children are a source spectrum and
            // an unfiltered MS EIC mined by AMDIS ends with MSMSTIC | MS_SPECTRUM | MSMS_SPECTRUM
            // | ID_RESULTS. That value is non-NONE, so extraction runs.
            if (extractType == CpdDataObjectType.NONE)
                return;
            ExtractMissingCpdData(diCompound, extractType, actions);

        }

        /// <summary>
        /// Given a Differential Compound find out whats missing from the compound data and
        /// extracts that information from the raw analysis spectral sources referenced by the 
        /// pin compounds
        /// </summary>
        /// <param name="diDiffCpd">Differential Compound item that refers the pin compounds</param>
        /// <param name="actions">
        /// Add any data actions to this Action Item 
        /// collection which can be passed onto the command executer
        /// Actions are need to savedata
        /// </param>
        protected void GetDifferentialCpdResults(DataItem diDiffCpd, CpdDataObjectType extractType, ActionItemCollection actions)
        {
            // Unlike GetCpdMissingData, the caller supplies the flags here; nothing in this method
            // inspects the children to decide what is missing.
            if (extractType == CpdDataObjectType.NONE)
                return;
            IDifferentialCompound diffCpd = diDiffCpd.InnerDataObject as IDifferentialCompound;
            // Either side may be null. Each side's data is taken from its own compound when
            // present, and otherwise from the other side's compound applied to this side's
            // analysis.
            ICompound refCpd = diffCpd.ReferencedCompound;
            ICompound samCpd = diffCpd.SampleCompound;

            // This processing parameter set is used only for the cross-side EIC extractions below,
            // where one side has no compound of its own.
            IPSetMassHunterProcessing msFeProcMethod = m_AppManager[QualDAMethod.ParamKeyMFEProcessing] as IPSetMassHunterProcessing;

            // The differential compound's parent item must hold a DifferentialAnalysis, whose
            // data-source IDs identify the two analyses to extract from.
            DataItem diffAnalysisItem = m_DataHierarchy.GetDataItem(diDiffCpd.ParentID);

            DifferentialAnalysis diffAnalysis = diffAnalysisItem.InnerDataObject as DifferentialAnalysis;

            Analysis samAnalysis = m_DataHierarchy.GetDataItem(diffAnalysis.SampleDataSourceID).InnerDataObject as Analysis;
            Analysis refAnalysis = m_DataHierarchy.GetDataItem(diffAnalysis.ReferenceDataSourceID).InnerDataObject as Analysis;

            // Without both analyses nothing is extracted, and no actions are added.
            if (samAnalysis == null || refAnalysis == null)
            {
                return;
            }

            List<IFXData> samFxDatas = new List<IFXData>();
            List<IFXData> refFxDatas = new List<IFXData>();
         
            if(samCpd!=null)
            {
                // The sample compound exists, so its data is extracted from the sample analysis by
                // ExtractDifferentialCpdResults.
                samFxDatas =  ExtractDifferentialCpdResults(samAnalysis, samCpd, extractType);
            }
            else if (refCpd != null)
            {
                // In this section we extract the EIC and MS spectra on RT/MZ of the MS-MS spectrum.
                if (extractType == CpdDataObjectType.CHROMDECON_RESULTS || extractType == CpdDataObjectType.EIC || extractType == CpdDataObjectType.MSMSTIC)
                {
                    // No sample compound exists, so the reference compound's details are used to
                    // pull an EIC out of the sample analysis's data.
                    IChromatogram eic = FindCpdsMassHunter.ExtractEicWithCpdDetails(msFeProcMethod, refCpd, samAnalysis.DataAccess);

                    if(eic != null)
                        samFxDatas.Add(eic);
                }
                // Likewise, the reference compound's details select a raw spectrum from the sample
                // analysis; a result that is null or not an IMassSpectrum is not added.
                if (extractType == CpdDataObjectType.RAW_SPECTRUM || extractType == CpdDataObjectType.MS_SPECTRUM )
                {
                    IMassSpectrum rawSpec =
                       FindCpdsMassHunter.ExtractRawSpectrum(refCpd, samAnalysis.DataAccess) as IMassSpectrum;
                    
                    if(rawSpec != null)
                        samFxDatas.Add(rawSpec);

                }
            }

            if (refCpd != null)
            {
                // Mirrors the sample side: the reference compound's own data comes from the
                // reference analysis, and the sample compound is used only when no reference
                // compound exists.
                refFxDatas = ExtractDifferentialCpdResults(refAnalysis, refCpd, extractType);
            }
            else if (samCpd != null)
            {
                // In this section we extract the EIC and MS spectra on RT/MZ of the MS-MS spectrum.
                if (extractType == CpdDataObjectType.CHROMDECON_RESULTS || extractType == CpdDataObjectType.EIC || extractType == CpdDataObjectType.MSMSTIC)
                {
                    IChromatogram eic = FindCpdsMassHunter.ExtractEicWithCpdDetails(msFeProcMethod, samCpd, refAnalysis.DataAccess);

                    if(eic != null)
                        refFxDatas.Add(eic);
                }
                if (extractType == CpdDataObjectType.RAW_SPECTRUM || extractType == CpdDataObjectType.MS_SPECTRUM)
                {
                    // Kept as ISpectrum without a cast, so any non-null result is added.
                    ISpectrum rawSummedSpec = FindCpdsMassHunter.ExtractRawSpectrum(samCpd, refAnalysis.DataAccess);

                    if (rawSummedSpec != null)
                        refFxDatas.Add(rawSummedSpec);

                }
            }

            // ExtractDifferentialCpdResults may have replaced the pre-created lists, so both are
            // checked for null before iterating.
            if (refFxDatas != null)
            {
                for (int ind = 0; ind < refFxDatas.Count; ind++)
                {
                    // The boolean is false for the reference side and true for the sample side.
                    // Reference items are added before sample items.
                    AddDifferentialCpdFXData(refFxDatas[ind], refCpd, diDiffCpd, refAnalysis, false, actions);
                }
            }

            if (samFxDatas != null)
            {
                for (int ind = 0; ind < samFxDatas.Count; ind++)
                {
                    // Each sample item is attached with the sample compound, which is null when
                    // the data came from the reference compound's details.
                    AddDifferentialCpdFXData(samFxDatas[ind], samCpd, diDiffCpd, samAnalysis, true, actions);
                }
            }

            // bypass byions for isotopic confirm you can't get the diffcpd byions with Life sciences isotopicdataprocessing 
            if (extractType == CpdDataObjectType.ID_RESULTS)
            {
                if (refCpd != null)
                {
                    // Note that the boolean passed to UpdateDiffCpdBYIons is true for the
                    // reference side, the opposite of the flag given to AddDifferentialCpdFXData
                    // above.
                    ICombinedIDResultsPlus comboRes = refCpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (comboRes != null)
                    {
                        IMergedIDHitPlus bestHit = comboRes.GetBest();
                        // The best merged hit is computed per side, and a side is skipped when its
                        // compound lacks combined ID results.
                        UpdateDiffCpdBYIons(diDiffCpd, true, comboRes, bestHit);
                    }
                }

                if (samCpd != null)
                {
                    ICombinedIDResultsPlus comboRes = samCpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (comboRes != null)
                    {
                        IMergedIDHitPlus bestHit = comboRes.GetBest();
                        UpdateDiffCpdBYIons(diDiffCpd, false, comboRes, bestHit);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the types of result to extract for the given find compound algorithms
        /// </summary>
        private CpdDataObjectType FindResultTypeToExtract(CpdDataObjectType missingTypes, List<Type> findCompoundAlgoTypes)
        {
            // Unlike the FindMissingTypeFor... helpers, this ignores the children and ORs a fixed
            // flag set per algorithm into the passed-in value, then returns it. There is no
            // find-by-spectrum or find-by-integration branch, so those types take the final else
            // set.
            for (int ind = 0; ind < findCompoundAlgoTypes.Count; ind++)
            {
                Type type = findCompoundAlgoTypes[ind];
                if (type == typeof(AMDISAlgorithm))
                {
                    // A chromatographic-deconvolution compound always requests raw and
                    // deconvoluted spectra, deconvolution results and the EIC.
                    missingTypes |= (CpdDataObjectType.RAW_SPECTRUM | CpdDataObjectType.CHROMDECON_SPECTRUM | CpdDataObjectType.CHROMDECON_RESULTS | CpdDataObjectType.EIC);

                }
                else if (type == typeof(FindCpdsMassHunter))
                {
                    missingTypes |= (
                          CpdDataObjectType.MSMSTIC
                        | CpdDataObjectType.RAW_SPECTRUM
                        | CpdDataObjectType.MS_SPECTRUM
                        | CpdDataObjectType.EIC
                        | CpdDataObjectType.MSMS_SPECTRUM
                        | CpdDataObjectType.ID_RESULTS);
                }
                else if (type == typeof(FindCpdsManualMsMs))
                {
                    missingTypes |= (
                       CpdDataObjectType.RAW_SPECTRUM | CpdDataObjectType.EIC
                       | CpdDataObjectType.CHECK_ID_EIC | CpdDataObjectType.ID_RESULTS
                       | CpdDataObjectType.MSMS_SPECTRUM
                       );
                }
                else if (type == typeof(FindCpdsByFormula))
                {
                    missingTypes |= (CpdDataObjectType.MSMS_SPECTRUM | CpdDataObjectType.DECON_SPECTRUM | CpdDataObjectType.CHECK_ID_EIC);
                }
                else if (type == typeof(FindCompoundsByMRM))
                {
                    //data type missing from the default cpd
                    missingTypes |= (CpdDataObjectType.MSMS_SPECTRUM | CpdDataObjectType.CHECK_ID_EIC);
                }
                else
                {
                    missingTypes |= (CpdDataObjectType.MSMS_SPECTRUM | CpdDataObjectType.RAW_SPECTRUM
                        | CpdDataObjectType.EIC | CpdDataObjectType.CHECK_ID_EIC);
                }
            }

            // Example: for types [FindCompoundsByMRM, FindCpdsByFormula] starting from NONE, the
            // result is MSMS_SPECTRUM | CHECK_ID_EIC | DECON_SPECTRUM.
            return missingTypes;
        }

        /// <summary>
        /// FbS/FbI helper
        /// </summary>
        private void FindMissingTypeForFbI(ref CpdDataObjectType missingTypes, List<DataItem> children, DataItem diCompound)
        {
            // Only the presence of a spectrum matters; if several are present, the last one seen
            // is kept.
            IMassSpectrum sourceSpec = null;
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spec = children[i].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    sourceSpec = spec;
                }
            }
            if (sourceSpec == null)
            {
                // With no child spectrum at all, every spectrum kind this path can produce is
                // requested at once.
                missingTypes |= (CpdDataObjectType.RAW_SPECTRUM | CpdDataObjectType.MS_SPECTRUM | CpdDataObjectType.CHROMDECON_SPECTRUM | CpdDataObjectType.MSMS_DECON_SPECTRUM);
            }
        }

        private void FindMissingTypeForManualMSMS(ref CpdDataObjectType missingTypes, List<DataItem> children, DataItem diCompound)
        {
            // A null compound leaves the flags unchanged.
            if (diCompound == null)
                return;
            IMassSpectrum sourceSpec = null;
            IMassSpectrum msmsSpec = null,confirmSpec=null;

            IChromatogram msEic = null;
            IChromatogram msmsEic = null;
            
            //get all child of compound by id
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spec = children[i].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    // Spectra are sorted by MS stage: stage 1 is the source spectrum, and higher
                    // stages split on collision-energy filtering. A stage below 1 fills no role.
                    if (spec.Description.MSDetails.MSStage == 1)
                    {
                        sourceSpec = spec;
                    }
                    else if (spec.Description.MSDetails.MSStage > 1)
                    {
                        // A CE-filtered MS/MS spectrum counts as the confirmation spectrum, and
                        // its absence requests ID_RESULTS. An unfiltered one is the MS/MS
                        // spectrum.
                        if (spec.Description.MSDetails.FilteredOnCollisionEnergy)
                        {
                            confirmSpec = spec;
                        }
                        else
                        {
                            msmsSpec = spec;
                        }
                    }

                }
                else
                {
                    // Only MS chromatograms are examined, and only for items that are not spectra.
                    IMSChromatogram ms = children[i].InnerDataObject as IMSChromatogram;
                    if (ms != null)
                    {
                        IMSDetails details = ms.Description.MSDetails;
                        // Mixed MS/MS-MS scan types are skipped so that they cannot fill either
                        // the MS or the MS/MS EIC role.
                        if (BaseUtilities.IsScanTypeMixedMSMS_MS(details.MSScanType))
                            continue;
                        if (BaseUtilities.IsScanTypeMS(details.MSScanType))
                        {
                            msEic = ms;
                        }
                        else if (BaseUtilities.IsScanTypeMSMS(details.MSScanType))
                        {
                            msmsEic = ms;
                        }
                    }
                }

            }

            if (sourceSpec == null)
            {
                missingTypes |= CpdDataObjectType.RAW_SPECTRUM;
            }
            if (msEic == null)
            {
                missingTypes |= CpdDataObjectType.EIC;
            }
            if (msmsEic == null)
            {
                // The MS/MS chromatogram role is reported as CHECK_ID_EIC.
                missingTypes |= CpdDataObjectType.CHECK_ID_EIC;
            }
            if (confirmSpec == null)
            {
                missingTypes |= CpdDataObjectType.ID_RESULTS;
            }
            if (msmsSpec == null)
            {
                missingTypes |= CpdDataObjectType.MSMS_SPECTRUM;
            }
        }

        private void FindMissingTypeForMRM(ref CpdDataObjectType missingTypes, List<DataItem> children, DataItem diCompound)
        {
            if (diCompound == null)
                return;
            IMassSpectrum sourceSpec = null;
            IChromatogram msmsTic = null;
            //get all child of compound by id
            for (int ind = 0; ind < children.Count; ind++)
            {
                IMassSpectrum spec = children[ind].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    // Only MRM-scan spectra and chromatograms count, and other children are
                    // ignored.
                    if (spec.Description.MSDetails.MSScanType == MSScanType.MRM)
                    {
                        sourceSpec = spec;
                    }
                }
                else
                {
                    IMSChromatogram ms = children[ind].InnerDataObject as IMSChromatogram;
                    if (ms != null)
                    {
                        IMSDetails details = ms.Description.MSDetails;
                        if (details.MSScanType == MSScanType.MRM)
                        {
                            msmsTic = ms;
                        }
                    }
                }
                // The scan stops as soon as both roles are filled, since later children could not
                // change the result.
                if (sourceSpec != null && msmsTic != null)
                {
                    break;
                }
            }

            if (sourceSpec == null)
            {
                // A missing MRM spectrum is requested as MSMS_SPECTRUM and a missing MRM
                // chromatogram as CHECK_ID_EIC.
                missingTypes |= CpdDataObjectType.MSMS_SPECTRUM;
            }
            if (msmsTic == null)
            {
                missingTypes |= CpdDataObjectType.CHECK_ID_EIC;
            }
        }
        /// <summary>
        /// Finds the average ms ms spectrum for all CEs and filter on CES.
        /// </summary>
        /// <param name="childrenOfCpd">The children of CPD.</param>
        /// <param name="msmsSpectrum">The MSMS spectrum.</param>
        private bool FindAverageMsMsSpectrumForAllCEs(DataItem[] childrenOfCpd,out DataItem msmsSpectrum)
        {
            // Cleared first, so the out value is null whenever false is returned.
            msmsSpectrum = null;
            foreach(DataItem child in childrenOfCpd)
            {
                 IMassSpectrum spec = child.InnerDataObject as IMassSpectrum;
                 // Uses the same test that FindMissingTypeForManualMSMS and FindMissingTypeForMFE
                 // apply to the MS/MS spectrum: stage above 1 and not filtered on collision
                 // energy. The first match in array order wins, and a null array throws in
                 // foreach.
                 if (spec != null && spec.Description.MSDetails.MSStage>1 && !spec.Description.MSDetails.FilteredOnCollisionEnergy)
                 {
                     msmsSpectrum = child;
                     return true ;
                 }
            }
            return false;
        }

        /// <summary>
        /// Gets the spectrum definition.
        /// </summary>
        /// <param name="dtItem">The dt item.</param>
        private IPSetExtractSpectrum GetSpectrumDefinition(DataItem dtItem)
        {
            // Rejects any item that is not a spectrum before its data object is read.
            if (dtItem.ItemType != ItemType.Spectrum)
            {
                throw new ArgumentException("Only spectrum data items expected");
            }

            //get the process history of the spectrum
            IFXData fxData = dtItem.DataObj as IFXData;
            // The spectrum's DataObj is cast to IFXData, so a non-IFXData object reaches the
            // helper as null and yields a warning and a null result.
            return GetPSetSpectrumExtract(fxData);

        }
         
        /// <summary>
        /// Gets the p set spectrum extract.
        /// </summary>
        /// <param name="fxData">The fx data.</param>
        private IPSetExtractSpectrum GetPSetSpectrumExtract(
            IFXData fxData)
        {
            if (fxData != null)
            {
                IXYProcessingHistory procHistory = fxData.XYProcessingHistory;
                IXYProcessingHistory leftHistory = null;
                // Walks the FirstOperandProcessingHistory chain to its end, because the extraction
                // parameters sit on the left-most history. Example: history A with first operand
                // B, whose first operand is null, leaves leftHistory as B.
                while (procHistory != null)
                {
                    leftHistory = procHistory;
                    procHistory = procHistory.FirstOperandProcessingHistory;
                }
                if (leftHistory != null)
                {
                    var pSets = leftHistory.AlgorithmInfo.ParameterSets;
                    IPSetExtractSpectrum psetExtractSpectrum = null;
                    // Returns the first parameter set that is an IPSetExtractSpectrum. If none is
                    // found, the loop ends and null is returned without a trace message.
                    for (int ind = 0; ind < pSets.Count; ind++)
                    {
                        psetExtractSpectrum = pSets[ind] as IPSetExtractSpectrum;
                        if (psetExtractSpectrum != null)
                            return psetExtractSpectrum;
                    }
                }
                else
                {
                    // Reached when the data has no processing history at all; a warning is traced
                    // and null is returned.
                    string msg = "Left most processing history null for spectrum -" + fxData.Description;
                    Trace.WriteLineIf(Ts.TraceWarning, msg);
                }

            }
            else
            {
                string msg = "FXData null for spectrum";
                Trace.WriteLineIf(Ts.TraceWarning, msg);
            }
            return null;
        } 
       /// <summary>
        /// Finds the data types missing from the children of a compound found by molecular feature extraction
        /// </summary>
        private void FindMissingTypeForMFE(ref CpdDataObjectType missingTypes, List<DataItem> children)
        {
            IMassSpectrum sourceSpec = null ,msmsSpec = null,msmsDeconSpec=null, confirmSpec = null;
            IChromatogram msEic = null ;
            IChromatogram msmsFilteredTic = null;
            //get all child of compound by id
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spec = children[i].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    // Checked before the MS stage, so a MassPurifyDecon spectrum fills the decon
                    // role whatever its stage. Its absence is reported as MS_SPECTRUM.
                    if (spec.Description !=null && spec.Description.SpecType == SpecType.MassPurifyDecon)
                    {
                        //decon spec is child of the compound
                        msmsDeconSpec = spec;
                        continue;
                    }
    
                    else if (spec.Description != null && spec.Description.MSDetails.MSStage > 1)
                    {
                        //2w and iso
                        if (spec.Description.MSDetails.FilteredOnCollisionEnergy)
                        {
                            confirmSpec = spec;
                        }
                        else
                        {
                            msmsSpec = spec;
                        }
                        continue;
                    }
                    else
                    {
                        // Any other spectrum, including one with a null description, is taken as
                        // the source spectrum.
                        sourceSpec = spec;
                        continue;
                    }
                }
                else
                {
                    IMSChromatogram ms = children[i].InnerDataObject as IMSChromatogram;
                    if (ms != null)
                    {
                        IMSDetails details = ms.Description.MSDetails;
                        // Mixed-scan chromatograms are skipped, and MS/MS-only chromatograms fall
                        // through unused; only MS-scan chromatograms can fill a role.
                        if (BaseUtilities.IsScanTypeMixedMSMS_MS(details.MSScanType))
                            continue;
                        if (BaseUtilities.IsScanTypeMS(details.MSScanType))
                        {
                            // Only chromatograms mined by AMDIS, ChemStation or DirectChem count.
                            // A filtered one fills the TIC role, reported as MSMSTIC, and any
                            // other fills the EIC role.
                            if (ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.AMDIS ||
                                ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.ChemStation ||
                                ms.Description.CpdMiningAlgorithm==CpdMiningAlgorithm.DirectChem)
                            {
                                //filtered tic
                                if (ms.Description.ChromType == ChromType.FilteredChromatogram)
                                {
                                    msmsFilteredTic = ms;
                                }
                                else
                                {
                                    msEic = ms;
                                }
                            }
                        }
                    }
                }
            }

            // There is no early exit, so every child is scanned before the six roles are mapped to
            // flags.
            if (msmsFilteredTic == null)
            {
               missingTypes |= CpdDataObjectType.MSMSTIC;
            }
            if (sourceSpec == null)
            {
                missingTypes |= CpdDataObjectType.RAW_SPECTRUM;
            }
            if (msEic == null)
            {
                missingTypes |= CpdDataObjectType.EIC;
            }
            if (msmsDeconSpec == null)
            {
                missingTypes |= CpdDataObjectType.MS_SPECTRUM;
            }
            if (msmsSpec == null)
            {
                missingTypes |= CpdDataObjectType.MSMS_SPECTRUM;
            }
            if (confirmSpec == null)
            {
                missingTypes |= CpdDataObjectType.ID_RESULTS;
            }
        }

        private void FindMissingTypeForFindByFormula(ref CpdDataObjectType missingTypes, List<DataItem> children)
        {
            IMassSpectrum sourceSpec = null, deconSpec = null, msmsDeconSpec = null,confirmSpec = null;
            IMassSpectrum idMsSpec = null;
            IMassSpectrum confirmNoCEMsSpec = null;
            
            IChromatogram msEic = null ;
            IChromatogram idMsEic = null;

            //get all child of compound by id
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spec = children[i].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    // Spectrum roles are tested in a fixed order: IdSpectrum, then MS stage above
                    // 1, then IdMsSpectrum, then subtype None. An IdSpectrum at stage 2 therefore
                    // counts only as the decon spectrum.
                    if (spec.Description.SpecType == SpecType.IdSpectrum)
                    {
                        deconSpec = spec;
                        continue;
                    }
                    else if (spec.Description != null && spec.Description.MSDetails.MSStage > 1)
                    {
                        //0w 2w.iso
                        if (spec.Description.MSDetails.FilteredOnCollisionEnergy)
                        {
                            confirmSpec = spec;
                        }
                        else
                        {
                            msmsDeconSpec = spec;
                        }
                        continue;
                    }
                    else if (spec.Description.SpecType == SpecType.IdMsSpectrum)
                    {
                        confirmNoCEMsSpec = spec;
                    }
                    else if (spec.Description.SpecSubType == SpecSubType.None)
                    {
                        // A stage-1 spectrum with no subtype is the source spectrum, and any other
                        // subtype is taken as the by-formula MS spectrum.
                        sourceSpec = spec;
                    }
                    else
                    {
                        idMsSpec = spec;
                    }

                }
                else
                {
                    IMSChromatogram ms = children[i].InnerDataObject as IMSChromatogram;
                    if (ms != null)
                    {
                        // No scan-type filter applies here: every MS chromatogram with subtype
                        // None is the EIC, and any other subtype fills the by-formula TIC role.
                        if (ms.Description.ChromSubType == ChromSubType.None)
                        {
                            msEic = ms;
                        }
                        else
                        {
                            idMsEic = ms;
                        }
                       
                    }
                }
                // The early exit waits until every role, including the MS/MS and confirmation
                // spectra, has been filled.
                if (sourceSpec != null && deconSpec != null 
                    && msEic != null && idMsEic != null
                    && confirmNoCEMsSpec != null && idMsSpec != null
                    && msmsDeconSpec != null && confirmSpec != null)
                {
                    break;
                }
            }
            // Each of the eight roles maps to its own flag, so a compound with no children gets
            // all eight.
            if (sourceSpec == null)
            {
                missingTypes |= CpdDataObjectType.RAW_SPECTRUM;
            }
            if (deconSpec == null)
            {
                missingTypes |= CpdDataObjectType.DECON_SPECTRUM;
            }
            if (msEic == null)
            {
                missingTypes |= CpdDataObjectType.EIC;
            }
            if (msmsDeconSpec == null)
            {
                missingTypes |= CpdDataObjectType.MSMS_SPECTRUM;
            }
            if (confirmSpec == null)
            {
                missingTypes |= CpdDataObjectType.ID_RESULTS;
            }
            if (idMsEic == null) //added for bysformula spectra 
            {
                missingTypes |= CpdDataObjectType.BYFORMULA_TIC;
            }
            if (idMsSpec == null) //added for bysformula spectra 
            {
                missingTypes |= CpdDataObjectType.BYFORMULA_MS_SPECTRUM;
            }
            if (confirmNoCEMsSpec == null) 
            {
                missingTypes |= CpdDataObjectType.ID_MS_SPECTRUM;
            }
        }
        /// <summary>
        /// Finds the data types missing from the children of a compound found by chromatographic deconvolution
        /// </summary>
        private void FindMissingTypeForChromDeconv(ref CpdDataObjectType missingTypes, List<DataItem> children)
        {
            IMassSpectrum sourceSpec = null, msmsDeconSpec = null;
            IChromatogram msEic = null, msmsFilteredTic = null;
            //get all child of compound by id
            for (int i = 0; i < children.Count; i++)
            {
                IMassSpectrum spec = children[i].InnerDataObject as IMassSpectrum;
                if (spec != null)
                {
                    // AMDIS-deconvoluted spectra fill the decon role, and every other spectrum,
                    // including one with a null description, is the source spectrum.
                    if (spec.Description != null && spec.Description.SpecType == SpecType.AmdisDecon)
                    {
                        msmsDeconSpec = spec;
                    }
                    else
                    {
                        sourceSpec = spec;
                    }

                }
                else
                {
                    IMSChromatogram ms = children[i].InnerDataObject as IMSChromatogram;
                    if (ms != null)
                    {
                        IMSDetails details = ms.Description.MSDetails;
                        // Both MS and MS/MS chromatograms qualify here, but only when mined by
                        // chromatographic deconvolution; mixed scan types are skipped.
                        if (BaseUtilities.IsScanTypeMixedMSMS_MS(details.MSScanType))
                            continue;
                        if (BaseUtilities.IsScanTypeMS(details.MSScanType) || BaseUtilities.IsScanTypeMSMS(details.MSScanType))
                        {
                            if (ms.Description.CpdMiningAlgorithm == CpdMiningAlgorithm.Chromdeconv)
                            {
                                if (ms.Description.ChromType == ChromType.FilteredChromatogram)
                                {
                                    msmsFilteredTic = ms;
                                }
                                else
                                {
                                    msEic = ms;
                                }
                            }
                        }
                    }
                }
                // Stops scanning once all four roles are filled.
                if (sourceSpec != null && msmsDeconSpec != null && msEic != null && msmsFilteredTic != null)
                {
                    break;
                }
            }
            if (msmsFilteredTic == null)
            {
                // A missing filtered TIC is requested as CHROMDECON_RESULTS and a missing decon
                // spectrum as CHROMDECON_SPECTRUM.
                missingTypes |= CpdDataObjectType.CHROMDECON_RESULTS;
            }
            if (sourceSpec == null)
            {
                missingTypes |= CpdDataObjectType.RAW_SPECTRUM;
            }
            if (msEic == null)
            {
                missingTypes |= CpdDataObjectType.EIC;
            }
            if (msmsDeconSpec == null)
            {
                missingTypes |= CpdDataObjectType.CHROMDECON_SPECTRUM;
            }
        }
        
        #endregion Protected helpers

    }
}
