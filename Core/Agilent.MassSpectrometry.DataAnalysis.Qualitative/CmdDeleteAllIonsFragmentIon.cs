/*
 * Removes an isolated-fragment extracted ion chromatogram (EIC) from under its compound and
 * withdraws the matching All Ions fragment result. IsCommandAllowed resolves the item id and
 * checks that it is a fragment EIC under a compound. It then matches the EIC's m/z to a confirmed
 * fragment in the compound's fragment result list. DoSpecialized repeats that check and throws on
 * failure, then disqualifies the fragment. If the fragment had been confirmed, it also rebuilds
 * the compound's All Ions results and clears adduct data from the nearest peak of each element
 * composition spectrum. All of this happens before the EIC node is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdDeleteAllIonsFragmentIon")]
    public class CmdDeleteAllIonsFragmentIon : QualCommandBase
    {
        /// <summary>
        /// Id of the fragment EIC data item; it is the only value GetParameters reports for
        /// rebuilding this command.
        /// </summary>
        private int m_dataItemId;


        public CmdDeleteAllIonsFragmentIon(AppManager appManager, int dataItemId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
        }


        public override object[] GetParameters()
        {
            return new object[]
          {
              m_dataItemId
          };
        }


        /// <summary>
        /// This is the actual routine to run.
        /// Note the base class has another place for autheticating and doing other
        /// prep work.
        /// </summary>
        internal override void DoSpecialized()
        {
            object dataAuth;
            IUserMessage message;

            // The permission check runs again at execution time; on success dataAuth carries the
            // fragment EIC's DataItem.
            if (IsCommandAllowed(m_AppManager, m_dataItemId, out message, out dataAuth) == false)
            {
                throw new MSDAApplicationException(message);
            }

            DataItem dataItem = dataAuth as DataItem;

            // IsCommandAllowed already required a fragment EIC, so this normally passes; otherwise
            // nothing is changed and nothing is deleted.
            if (IsFragEIC(dataItem))
            {
                IMSChromatogram eic = dataItem.InnerDataObject as IMSChromatogram;

                // The fragment EIC's parent node is expected to hold the compound whose results
                // are edited.
                DataItem compData = m_DataHierarchy.GetDataItem(dataItem.ParentID);

                ICompound cpd = compData.InnerDataObject as ICompound;
                if (cpd == null)
                    return;

                FragAllIonsResultList fragResultList = cpd.ResultList.ResultOfType(typeof(IFragAllIonsResultList)) as FragAllIonsResultList;

                bool ionConfirmed = false;

                double mz = double.NaN;

                // Without an All Ions result list there is no fragment to disqualify, so only the
                // EIC node is removed.
                if (fragResultList == null)
                {
                    DeleteNode(dataItem, GeneratedActions, false);
                    return;
                }

                // Opens an update on the compound so the disqualification and recomputed results
                // are recorded as one CompoundLevelResultsDeleted action; the EndDataItemUpdate
                // call below closes it on every path through this block.
                DataActionItem action = GeneratedActions.StartDataItemUpdate(DataAction.CompoundLevelResultsDeleted, compData);

                // Also returns the EIC's m/z in mz, which the spectrum step below uses to locate
                // the matching peak.
                IFragmentIonInfo oldFragInfo = FindFragInfoResultForEic(eic, out mz, fragResultList);

                if (oldFragInfo != null)
                {
                    // The confirmed state is captured before disqualifying, because it decides
                    // whether the compound's results and spectra must be rebuilt afterwards.
                    ionConfirmed = oldFragInfo.IonConfirmed;
                    oldFragInfo.DisqualifyFragIon(FindCpdsByFormula.s_ManualDisQualified);
                }

                if (ionConfirmed == true)
                {
                    int fragsConfirmed = fragResultList.NumFragConfirmed;
                    CpdDetailsFindByFormula cpdDetails = cpd.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;
                    CpdFragmentDetails frag = cpdDetails.CpdFragDetails;


                    // Fragment details are made consistent with the updated list first, and only
                    // then are the compound's All Ions results refreshed from that list.
                    FindCpdsByFormula.MakeCpdFragDetailsConsistent(fragResultList.ToArray(), cpd);

                    FindCpdsByFormula.UpdateCpdWithAllIonsResults(cpd, fragResultList);

                }


                GeneratedActions.EndDataItemUpdate(action);


                if (ionConfirmed == true)
                {
                    // Only element composition spectra under the compound are touched, since they
                    // carry the adduct annotation tied to the fragment.
                    List<DataItem> listSpec = m_AppManager.DataHeirarchy.GetChildDataItems(compData.ItemID, null);
                    IMassSpectrum massSpec = null;
                    for (int ii = 0; ii < listSpec.Count; ii++)
                    {
                        IMassSpectrum ms = listSpec[ii].InnerDataObject as IMassSpectrum;
                        if (ms != null && ms.Description.SpecSubType == SpecSubType.ElementComposition)
                        {
                            massSpec = ms;
                            {
                                DataActionItem actionItem = GeneratedActions.StartDataItemUpdate(
                                DataAction.ChromPeakModified, listSpec[ii]);
                                if (massSpec.PeakList != null)
                                {
                                    IMsPeakList peakLst = massSpec.PeakList as IMsPeakList;

                                    // Looks up the peak nearest the fragment m/z; a negative index
                                    // leaves the spectrum unchanged, though its update is still
                                    // opened and closed.
                                    int nIndex = peakLst.NearestPeak(ResultAttribute.PeakMZ, mz, ClosestType.SingleDirection);
                                    if ((nIndex >= 0))
                                    {
                                        IMsPeak peak = massSpec.PeakList[nIndex] as IMsPeak;

                                        /// <summary>
                                        /// Any peaks marked as having an adduct don't have an elemental
                                        /// composition result.
                                        /// </summary>
                                        if ((peak.HasValue(ResultAttribute.PeakAdductIon) == true) &&
                                            (peak.ObservedIonType == ObservedIonType.AllIons))
                                        {
                                            (peak as IResultAttributes).ClearValues(ResultAttribute.PeakAdductIon);
                                            (peak as IResultAttributes).ClearValues(ResultAttribute.IonInfoResult);
                                        }
                                    }
                                }

                                GeneratedActions.EndDataItemUpdate(actionItem);

                            }
                        }
                    }

                }

                /// <summary>
                /// Delete the fragion.
                /// </summary>
                DeleteNode(dataItem, GeneratedActions, false);
            }

        }


        /// <summary>
        /// Finds the fragment ion result whose m/z matches the m/z of the eic.
        /// </summary>
        /// <returns> </returns>
        private static IFragmentIonInfo FindFragInfoResultForEic(IMSChromatogram eic, out double mz,
            FragAllIonsResultList fragResultList)
        {
            string mzStr = (eic.Description as MSChromDescription).SignalRanges.ValueString(1);

            mz = Convert.ToDouble(mzStr);

            IFragmentIonInfo oldFragInfo = null;
            // mz is already set here, so callers get the m/z even when there is no result list.
            if (fragResultList == null)
                return oldFragInfo;

            XYMath math = new XYMath();
            foreach (IFragmentIonInfo frag in fragResultList)
            {
                // The tolerance is 20 ppm of the EIC m/z: for m/z 500.0 that is 0.01, so a
                // fragment at 500.008 matches and one at 500.012 does not.
                double uncVal = math.AbsUncertainty(mz, 20, UncertaintyType.Ppm);

                if (Math.Abs(frag.MZ - mz) <= uncVal)
                {
                    oldFragInfo = frag;
                    // The first fragment within tolerance wins, in list order, even if a later one
                    // is closer.
                    break;
                }
            }

            return oldFragInfo;
        }


        private static bool IsFragEIC(DataItem dataItem)
        {
            IMSChromatogram eic = dataItem.InnerDataObject as IMSChromatogram;
            if (eic == null)
            {
                return false;
            }

            // Only chromatograms of subtype IsolatedFragment count as fragment EICs; any other
            // data object gives false.
            if (eic.Description.ChromSubType == ChromSubType.IsolatedFragment)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// This is conceptually a static function, but the design of the Command Framework
        /// foils the idea of static functions.
        /// </summary>
        /// <param name="appState"> </param>
        /// <returns></returns>
        /// <remarks>
        /// IsCommandAllowed has to be implimented in each command to get the
        /// context specific information about the command as well as provide a higher
        /// level check that the command would succeed.
        /// </remarks>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            bool isFragPtn = false;
            /// 
            /// Any checks that indicate the command isn't completable.
            /// 
            DataItem fragIonItem = appState.DataHeirarchy.GetDataItem(dataItemId);
            if (fragIonItem == null)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSuchDataItem);
                return isFragPtn;
            }

            if (IsFragEIC(fragIonItem) == false)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotQualifiedFragIonEIC);
                return isFragPtn;
            }

            object localObj = fragIonItem.InnerDataObject;

            DataItem cpdItem = appState.DataHeirarchy.GetDataItem(fragIonItem.ParentID);

            ICompound cpd = cpdItem.InnerDataObject as ICompound;
            // When the parent is not a compound, the method returns false with reasonIfNotAllowed
            // still null.
            if (cpd == null)
                return isFragPtn;

            FragAllIonsResultList fragResultList = cpd.ResultList.ResultOfType(
                typeof(IFragAllIonsResultList)) as FragAllIonsResultList;


            IMSChromatogram eic = fragIonItem.InnerDataObject as IMSChromatogram;

            double mz = double.NaN;

            IFragmentIonInfo fragInfo = FindFragInfoResultForEic(eic, out mz, fragResultList);

            // Only a matched and confirmed fragment allows the command; an unmatched or
            // unconfirmed one is reported as NotQualifiedFragIonEIC.
            if (fragInfo != null && fragInfo.IonConfirmed == true)
            {
                // The EIC item itself, not its compound, is handed back for DoSpecialized to work
                // from.
                data = fragIonItem;
                return true;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotQualifiedFragIonEIC);
                return false;
            }

        }

        public override bool IsIdentificationCommand
        {
            get
            {
                return true;
            }
        }

    }
}
