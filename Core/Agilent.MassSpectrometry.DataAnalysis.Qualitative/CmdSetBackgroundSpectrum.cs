/*
 * Checks whether the selected spectra can become background spectra and performs the move.
 * IsCommandAllowed walks every opened analysis, queries its selected spectrum items that are not
 * already backgrounds and not of MSD or TOF type, and validates each analysis's set with
 * CanAssignBackgroundSpectra. The first analysis that fails stops the check and supplies the
 * reason. Otherwise the spectra of all analyses are returned together as one array.
 * CanAssignBackgroundSpectra allows at most one spectrum in each of four slots, formed by positive
 * or negative polarity combined with profile or peak data.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Sets a set of an analysis's spectrum to be a background spectrum
    /// </summary>
    [CommandClass("CmdSetBackgroundSpectrum")]
    public class CmdSetBackgroundSpectrum : QualCommandBase
    {
        /// <summary>
        /// Constructs a CmdSetBackgroundSpectrum class
        /// </summary>
        public CmdSetBackgroundSpectrum(AppManager appManager) : base(appManager) { }

        /// <summary>
        /// The command carries no parameters, so it is re-created with an empty list.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            // Delegates the move to the base class, recording the changes in GeneratedActions.
            MoveSelectedSpectraToBackGroundSpectra(base.GeneratedActions);
        }

        /// <summary>
        /// Verifies that the selected spectra can be assigned as a background to an analysis
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="dataHierarchy"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(IAppState appState,DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed,out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            // Has the user selected any spectra?
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            List<DataItem> backgroundSpectra = new List<DataItem>();

            // The opened analyses are enumerated as dictionary entries, and each entry's Value is
            // used as the Analysis.
            System.Collections.IDictionaryEnumerator enumerator = appState.GetOpenedAnalysis().GetEnumerator();
            enumerator.Reset();
            while(enumerator.MoveNext())
            {
                Analysis analysis = enumerator.Value as Analysis;
                // Conditions are cleared for each analysis, so every query is limited to that
                // analysis's children.
                queryBuilder.ClearConditions();
                queryBuilder.AddCondition(DataItemXMLAttrs.ParentID, CompareOptions.equals, analysis.DataSourceID);
                queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.equals, true);
                queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.equals, ItemType.SpectrumItem);
                // Spectra already in the background group are excluded, so reselecting an existing
                // background does not count against the limits.
                queryBuilder.AddCondition(DataItemXMLAttrs.Group, CompareOptions.notequals, ItemGroup.BackGroundSpectrum);
                queryBuilder.AddCondition(DataItemXMLAttrs.DataAnalysisMSDType, CompareOptions.notequals, SpecType.MSD);
                queryBuilder.AddCondition(DataItemXMLAttrs.DataAnalysisMSDType, CompareOptions.notequals, SpecType.TOF);
                // An analysis with no matching spectra returns an empty array. It passes
                // CanAssignBackgroundSpectra because that check's loop never runs.
                DataItem[] selectedSpectrumDatasetNodes = dataHierarchy.QueryForDataItems(queryBuilder);
                if (CmdSetBackgroundSpectrum.CanAssignBackgroundSpectra(selectedSpectrumDatasetNodes, analysis, out reasonIfNotAllowed))
                {
                    backgroundSpectra.AddRange(selectedSpectrumDatasetNodes);
                }
                else
                {
                    // Stops at the first analysis that fails. Spectra accepted from earlier
                    // analyses are discarded and the reason set by CanAssignBackgroundSpectra is
                    // returned.
                    return false;
                }
            }

            // Every analysis passed but none had a selected spectrum, so the command is refused
            // with a selection message.
            if (backgroundSpectra.Count <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                data = null;
                return false;
            }

            // Combines the spectra of all analyses into one array for the caller.
            data = backgroundSpectra.ToArray();
            reasonIfNotAllowed = null;
            return true;
        }

        /// <summary>
        /// Validates one analysis's selection and returns false with a reason at the first rule
        /// that is broken.
        /// </summary>
        private static bool CanAssignBackgroundSpectra(DataItem[] selectedSpectra,Analysis analysis, out IUserMessage reasonIfCantAssign)
        {
            reasonIfCantAssign = null;
            const int kMaxBackgroundCount = 4;
			// Five or more spectra fail at once. At most four can pass the slot checks below
			// anyway.
			if (selectedSpectra.Length > kMaxBackgroundCount)
            {
                reasonIfCantAssign = new QualUserMessage(QualMessage.NoMoreThat_0_BackgroundsAllowedForAnalysis_1, kMaxBackgroundCount, analysis.AbbreviatedName);
                return false;
            }

            // One flag for each polarity and data type pair. A second spectrum that lands in a
            // slot already taken rejects the selection.
            bool alreadyHaveAnOpenBackGroundSlotForPositiveProfile = false;
            bool alreadyHaveAnOpenBackGroundSlotForPositivePeak = false;
            bool alreadyHaveAnOpenBackGroundSlotForNegativeProfile = false;
            bool alreadyHaveAnOpenBackGroundSlotForNegativePeak = false;
            for (int i = 0; i < selectedSpectra.Length; i++)
            {
                bool isProfile = false;
                bool isPositive = false;
                IMassSpectrum spectrumToCheck = selectedSpectra[i].InnerDataObject as IMassSpectrum;
                int msStague = spectrumToCheck.Description.MSDetails.MSStage;

                // Only MS1 spectra are accepted. A stage of 2 or more is reported together with
                // that stage and the allowed stage of 1.
                if (msStague > 1)
                {
                    reasonIfCantAssign = new QualUserMessage(QualMessage.MSMSSpectrum_0_cantbeBackgroundSpectrum, selectedSpectra[i].Description,msStague,1);
                    return false;
                }

                isProfile = spectrumToCheck.IsProfile;
                IonPolarity polarityToCheck = spectrumToCheck.Description.MSDetails.IonPolarity;

                if (polarityToCheck == IonPolarity.Negative)
                {
                    isPositive = false;
                }
                else if (polarityToCheck == IonPolarity.Positive)
                {
                    isPositive = true;
                }
                else
                {
                    // Any polarity other than positive or negative is rejected, and its lowercased
                    // name is shown in the message.
                    reasonIfCantAssign = new QualUserMessage(QualMessage.BackGroundMSSpectrumWithGivenPolarity_NOT_SUPPORTED_0, polarityToCheck.ToString().ToLower(System.Globalization.CultureInfo.CurrentUICulture));
                    return false;
                }

                // Example: a positive profile spectrum followed by a positive peak spectrum
                // passes, while two positive profile spectra fail on the second.
                if (isPositive)
                {
                    if (isProfile)
                    {
                        if (alreadyHaveAnOpenBackGroundSlotForPositiveProfile)
                        {
                            reasonIfCantAssign = new QualUserMessage(QualMessage.MoreThanOnePositiveProfileSpectraForAnalysis_0, analysis.AbbreviatedName);
                            return false;
                        }
                        alreadyHaveAnOpenBackGroundSlotForPositiveProfile = true;
                    }
                }

                if (isPositive && !isProfile)
                {
                    if (alreadyHaveAnOpenBackGroundSlotForPositivePeak)
                    {
                        reasonIfCantAssign = new QualUserMessage(QualMessage.MoreThanOnePositivePeakSpectraForAnalysis_0, analysis.AbbreviatedName);
                        return false;
                    }
                    alreadyHaveAnOpenBackGroundSlotForPositivePeak = true;
                }

                if (!isPositive)
                {
                    if (isProfile)
                    {
                        if (alreadyHaveAnOpenBackGroundSlotForNegativeProfile)
                        {
                            reasonIfCantAssign = new QualUserMessage(QualMessage.MoreThanOneNegativeProfileSpectraForAnalysis_0, analysis.AbbreviatedName);
                            return false;
                        }
                        alreadyHaveAnOpenBackGroundSlotForNegativeProfile = true;
                    }
                }

                if (!isPositive && !isProfile)
                {
                    if (alreadyHaveAnOpenBackGroundSlotForNegativePeak)
                    {
                        reasonIfCantAssign = new QualUserMessage(QualMessage.MoreThanOneNegativePeakSpectraForAnalysis_0, analysis.AbbreviatedName);
                        return false;
                    }
                    alreadyHaveAnOpenBackGroundSlotForNegativePeak = true;
                }
            }
            // Reached only when every spectrum has a distinct slot and is an MS1 spectrum with
            // positive or negative polarity.
            return true;

        }
    }
}
