/*
 * Sets up the shared AppFeatureConfig feature switches for the qualitative application and keeps
 * parameter sets consistent with them. InitializeAppFeatureConfig clears the configuration,
 * installs the two delegates below, registers plain and OR keys, and then derives the
 * mass-accuracy, MS-level, separation and ionization keys from the configured MS device and
 * separation technique. InitRegistryFromAppConfig then overwrites several switches from
 * appSettings. The initialize delegate writes defaults into a parameter set. The change delegate
 * mostly corrects an existing set only where its values belong to the other mass-accuracy or
 * separation mode. Both delegates try every helper on the same set and OR their results, so one
 * set can be touched by several helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The initialization of the qualitative parameter sets according to
    /// AppFeatureConfig configuration
    /// </summary>
    public class QualFeatureConfig
    {
        /// <summary>
        /// Key names this class adds to AppFeatureConfig.Configuration; the helpers below read them
        /// through IsApplicable. InitRegistryFromAppConfig fills some of them from appSettings
        /// entries with different names, such as FactoryOnly from Functionality_Factory and Lite
        /// from Functionality_BasicOnly.
        /// </summary>
        public static readonly String Key_FactoryOnly = "FactoryOnly";
        public static readonly String Key_AdvancedFeatures = "AdvancedFeatures";
        public static readonly String Key_DisableShowAllWindows = "DisableShowAllWindows";
        public static readonly String Key_BioConfirmEnabled = "BioConfirmEnabled";
        public static readonly String Key_Automation = "Automation";
        public static readonly String Key_Wizard = "Wizard";
        /// <summary>
        /// AnyMs, AnySpec, AnySep, AnyNonGcSep, MsOrAccurateMass, LcOrGc and
        /// OptimizerSupportOrBioConfirm are registered with AddOrKey over lists of other keys, not
        /// with AddKey, so they are never set directly in this class.
        /// </summary>
        public static readonly String Key_AnyMs = "AnyMs";
        public static readonly String Key_AnySpec = "AnySpec";
        public static readonly String Key_AnySep = "AnySep";
        public static readonly String Key_AnyNonGcSep = "AnyNonGcSep";
        public static readonly String Key_MsOrAccurateMass = "MsOrAccurateMass";
        public static readonly String Key_Lite = "Lite";
        public static readonly String Key_NotImplemented = "NotImplemented";
        public static readonly String Key_OptimizerSupport = "OptimizerSupport";
        public static readonly String Key_OptimizerSupportOrBioConfirm = "OptimizerSupportOrBioConfirm";
        public static readonly String Key_CombineCompoundIdResults = "CombineCompoundIdResults";
        public static readonly String Key_ShowDifferentialCompare = "ShowDifferentialCompare";
        public static readonly String Key_LcOrGc = "LcOrGc";

        /// <summary>
        /// Values written to a BoolParameter's FeatureConfigTag by the compound-processing helpers:
        /// NotApplicable where the current mass or separation keys rule the option out, NotExcluded
        /// (0) where they allow it again.
        /// </summary>
        private const long FeatureConfigTagNotApplicable = 99L;
        private const long FeatureConfigTagNotExcluded = 0L;

        /// <summary>
        /// Each 'as' cast gives null when the set is not of that type, and every helper returns
        /// false for null, so only the matching helpers act. On bool, '|=' does not short-circuit,
        /// so later helpers still run after an earlier one reports a change.
        /// </summary>
        public static bool QualFeatureConfigInitializeDelegate(IAppFeatureConfig config, IParameterSet pset)
        {
            bool didUpdate = false;

            didUpdate |= InitPsetQualFeatureConfiguration(config, pset as IPSetQualFeatureConfiguration);
            didUpdate |= InitPSetPrecision(config, pset as IPSetPrecision);
            didUpdate |= InitPSetExtractChrom(config, pset as IPSetExtractChrom);
            didUpdate |= InitPSetExcludeMass(config, pset as IPSetExcludeMass);
            didUpdate |= InitPSetIntegratorSelection(config, pset as IPSetIntegratorSelection);
            didUpdate |= InitPSetMSSpectrumPlotTitleDef(config, pset as PSetMSSpectrumPlotTitleDef);
            didUpdate |= InitPSetMSChromPlotTitleDef(config, pset as PSetMSChromPlotTitleDef);
            didUpdate |= InitPSetMassHunterProcessing(config, pset as IPSetMassHunterProcessing);
            didUpdate |= InitPSetChargeStateAssignment(config, pset as IPSetChargeStateAssignment);
            didUpdate |= InitPSetIdentityScoring(config, pset as IPSetIdentityScoring);
            didUpdate |= InitPSetFindCpdsFormula(config, pset as IPSetFindCpdsFormula);
            didUpdate |= InitPSetCpdProcessing(config, pset as IPSetCpdProcessing);
            didUpdate |= InitPSetExportSelection(config, pset as IPSetExportSelection);

            // Peak labels, mass-list options and library search have no Init helpers, so their
            // Change helpers run here as well, after every Init helper above.
            didUpdate |= ChangePSetMSPeakLabel(config, pset as IPSetPeakLabel);
            didUpdate |= ChangePSetMSMSPeakLabel(config, pset as IPSetMSMSPeakLabel);
            didUpdate |= ChangePSetMassListOptions(config, pset as IPSetMassListOptions);
            didUpdate |= ChangePSetLibrarySearch(config, pset as PSetLibrarySearch);

            // True if any helper reported a change; false when the set matched none of the casts
            // or no matching helper changed anything.
            return didUpdate;
        }

        /// <summary>
        /// Keeps the mass-list identification choice valid when GC and LC separation are not both
        /// applicable. Nothing happens when both apply or when DoNoIdentification is already on.
        /// Otherwise GC-only turns on whole-spectrum identification, LC-only turns on
        /// identification by individual peaks, and neither turns on no identification. Each flag is
        /// written only when it is currently false, so true comes back only for a real change.
        /// </summary>
        private static bool ChangePSetMassListOptions(IAppFeatureConfig config, IPSetMassListOptions ipset)
        {
            bool didUpdate = false;
            if(ipset != null)
            {
                // When restricting options, if NO restriction selection is lost. So choose
                // other options manually in this case.
                bool gcSepFeature = config.IsApplicable(AppFeatureConfig.Key_GcSep);
                bool lcSepFeature = config.IsApplicable(AppFeatureConfig.Key_LcSep);

                // With both GC and LC applicable every identification option stays available, so
                // the whole block is skipped.
                if (gcSepFeature == false || lcSepFeature == false)
                {
                    if(ipset.DoNoIdentification == false)
                    {
                        if(gcSepFeature == true && lcSepFeature == false)
                        {
                            if(ipset.DoIdentifyWholeSpectrum == false)
                            {
                                ipset.DoIdentifyWholeSpectrum = true;
                                didUpdate = true;
                            }
                        }
                        else if(gcSepFeature == false && lcSepFeature == true)
                        {
                            if(ipset.DoIdentifyUsingIndividualPeaks == false)
                            {
                                ipset.DoIdentifyUsingIndividualPeaks = true;
                                didUpdate = true;
                            }
                        }
                        else if(gcSepFeature == false && lcSepFeature == false)
                        {
                            if (ipset.DoNoIdentification == false)
                            {
                                ipset.DoNoIdentification = true;
                                didUpdate = true;
                            }
                        }
                    }// else no identification is selected so nothing to do.
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Same dispatch as the initialize delegate, but most helpers here only correct values that
        /// conflict with the current keys. Several detect a conflict by comparing a value with a
        /// threshold lying between the two presets the Init helpers write, such as 0.05 for
        /// charge-state tolerance and 50 mDa for identity scoring.
        /// </summary>
        public static bool QualFeatureConfigChangeDelegate(IAppFeatureConfig config, IParameterSet pset)
        {
            bool didUpdate = false;

            didUpdate |= ChangePSetPrecision(config, pset as IPSetPrecision);
            didUpdate |= ChangePSetExtractChrom(config, pset as IPSetExtractChrom);
            didUpdate |= ChangePSetExcludeMass(config, pset as IPSetExcludeMass);
            didUpdate |= ChangePSetIntegratorSelection(config, pset as IPSetIntegratorSelection);
            didUpdate |= ChangePSetMSSpectrumPlotTitleDef(config, pset as PSetMSSpectrumPlotTitleDef);
            didUpdate |= ChangePSetMSChromPlotTitleDef(config, pset as PSetMSChromPlotTitleDef);
            didUpdate |= ChangePSetMassHunterProcessing(config, pset as IPSetMassHunterProcessing);
            didUpdate |= ChangePSetChargeStateAssignment(config, pset as IPSetChargeStateAssignment);
            didUpdate |= ChangePSetIdentityScoring(config, pset as IPSetIdentityScoring);
            didUpdate |= ChangePSetFindCpdsFormula(config, pset as IPSetFindCpdsFormula);
            didUpdate |= ChangePSetCpdProcessing(config, pset as IPSetCpdProcessing);
            didUpdate |= ChangePSetExportSelection(config, pset as IPSetExportSelection);

            didUpdate |= ChangePSetMSPeakLabel(config, pset as IPSetPeakLabel);
            didUpdate |= ChangePSetMSMSPeakLabel(config, pset as IPSetMSMSPeakLabel);
            didUpdate |= ChangePSetMassListOptions(config, pset as IPSetMassListOptions);
            didUpdate |= ChangePSetLibrarySearch(config, pset as PSetLibrarySearch);

            return didUpdate;
        }

        /// <summary>
        /// Rebuilds the feature configuration: Clear is called first, then the delegates are
        /// installed and the base switches, this class's plain keys and its OR keys are registered.
        /// The instrument-derived keys are set next. BioConfirmEnabled and the composite
        /// OptimizerSupportOrBioConfirm key that lists it are registered last.
        /// </summary>
        public static void InitializeAppFeatureConfig()
        {
            AppFeatureConfig.Clear();
            AppFeatureConfig.AppInitializeDelegate = new AppFeatureConfigInitializeDelegate(QualFeatureConfigInitializeDelegate);
            AppFeatureConfig.AppChangeDelegate = new AppFeatureConfigChangeDelegate(QualFeatureConfigChangeDelegate);

            // Base-library switches get fixed starting states here; InitRegistryFromAppConfig can
            // later overwrite each of these six from appSettings.
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_Debug, false);
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_Incomplete, false);
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_PlotTitleHistoryDetail, false);
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_ShowChangeIconInUI, true);
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_ShowErrorIconInUI, true);
            AppFeatureConfig.Configuration.SetKeyState(AppFeatureConfig.Key_ShowWarningIconInUI, true);

            // The second argument is the key's starting state; Automation, Wizard and
            // CombineCompoundIdResults start on, the other seven start off.
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_FactoryOnly, false);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_AdvancedFeatures, false);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_DisableShowAllWindows, false); // allow all windows to be opened
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_Automation, true); // target MS1 or MS1/MS2 automation enable.
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_Wizard, true); // wizard enabled
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_Lite, false);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_NotImplemented, false);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_OptimizerSupport, false);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_CombineCompoundIdResults, true);
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_ShowDifferentialCompare, false);

            // OR Keys
            String[] anyMs = new String[] { AppFeatureConfig.Key_MsLevel1, AppFeatureConfig.Key_MsLevel2 };
            String[] anySpec = new String[] { AppFeatureConfig.Key_MsLevel1, AppFeatureConfig.Key_MsLevel2, AppFeatureConfig.Key_UvData };
            String[] anySep = new String[] { AppFeatureConfig.Key_GcSep, AppFeatureConfig.Key_LcSep, AppFeatureConfig.Key_OtherSep };
            String[] anyNonGcSep = new String[] { AppFeatureConfig.Key_LcSep, AppFeatureConfig.Key_NoSep, AppFeatureConfig.Key_OtherSep };
            String[] msOrAccurateMass = new String[] { AppFeatureConfig.Key_MsLevel1, AppFeatureConfig.Key_AccurateMass };
            String[] anyLcOrGc = new String[] { AppFeatureConfig.Key_LcSep, AppFeatureConfig.Key_GcSep };

            // Each OR key is registered with its member list. AnySep lists GC, LC and other
            // separation but not NoSep, while AnyNonGcSep lists LC, NoSep and other separation;
            // AnySpec adds UV data to the two MS levels of AnyMs.
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_AnyMs, anyMs);
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_AnySpec, anySpec);
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_AnySep, anySep);
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_AnyNonGcSep, anyNonGcSep);
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_MsOrAccurateMass, msOrAccurateMass);
            AppFeatureConfig.Configuration.AddOrKey(QualFeatureConfig.Key_LcOrGc, anyLcOrGc);

            // The device and separation strings decide the accurate/unit mass, MS level,
            // separation and ionization keys. An unrecognised device leaves those keys as they
            // were.
            String configuredMsDevice = CoreUtilities.GetConfiguredMsDevice();
            String configuredSepTechnique = CoreUtilities.GetConfiguredSeparationTechnique();
            QualFeatureConfig.SetInitialFeatureConfigForInstrument(configuredMsDevice, configuredSepTechnique);

            // Configure based on instrument support.
            bool bioConfirmInstalled = CoreUtilities.IsDeconvolutionInstalled();
            // BioConfirmEnabled starts from whether deconvolution is installed, checked once here.
            AppFeatureConfig.Configuration.AddKey(QualFeatureConfig.Key_BioConfirmEnabled, bioConfirmInstalled);

            // Composite key.
            string[] args = new string[] {Key_BioConfirmEnabled, Key_OptimizerSupport};
            // Composite key over BioConfirmEnabled and OptimizerSupport, both registered before
            // this call.
            AppFeatureConfig.Configuration.AddOrKey(Key_OptimizerSupportOrBioConfirm, args);
        }

        /// <summary>
        /// Copies each separation, ionization, data-type, MS-level and mass-accuracy key, plus
        /// BioConfirmEnabled, into the matching flag of the parameter set. Returns true for every
        /// non-null set, even when no flag value changed. BioConfirmInstalled is taken from the
        /// deconvolution check rather than from the BioConfirmEnabled key, so the set carries both
        /// the key state and the installation state.
        /// </summary>
        private static bool InitPsetQualFeatureConfiguration(IAppFeatureConfig config, IPSetQualFeatureConfiguration ipset)
        {
            // IPSetQualFeatureConfiguration specifies these functional strings that must be
            // updated based on feature config:
            //
            //SepGC
            //SepLC
            //SepNone
            //SepOther
            //IonHardSource
            //IonSoftSource
            //AnySpec,AdcData
            //AnySpec,UvData
            //AnySpec,MsLevel1
            //AnySpec,MsLevel2
            //AnyMs,MsLevel1
            //AnyMs,MsLevel2
            //MsAccurateMass
            //MsUnitMass

            if (ipset != null)
            {
                ipset.SeparationGC              = config.IsApplicable(AppFeatureConfig.Key_GcSep);
                ipset.SeparationLC              = config.IsApplicable(AppFeatureConfig.Key_LcSep);
                ipset.SeparationNone            = config.IsApplicable(AppFeatureConfig.Key_NoSep);
                ipset.SeparationOther           = config.IsApplicable(AppFeatureConfig.Key_OtherSep);
                ipset.IonizationHard            = config.IsApplicable(AppFeatureConfig.Key_HardIonization);
                ipset.IonizationSoft            = config.IsApplicable(AppFeatureConfig.Key_SoftIonization);
                ipset.AdcData                   = config.IsApplicable(AppFeatureConfig.Key_AdcData);
                ipset.UvData                    = config.IsApplicable(AppFeatureConfig.Key_UvData);
                ipset.MsLevel1                  = config.IsApplicable(AppFeatureConfig.Key_MsLevel1);
                ipset.MsLevel2                  = config.IsApplicable(AppFeatureConfig.Key_MsLevel2);
                ipset.MsAccurateMass            = config.IsApplicable(AppFeatureConfig.Key_AccurateMass);
                ipset.MsUnitMass                = config.IsApplicable(AppFeatureConfig.Key_UnitMass);
                ipset.BioConfirmEnabled         = config.IsApplicable(Key_BioConfirmEnabled);
                // The installation check runs again on every call rather than reusing the result
                // from InitializeAppFeatureConfig.
                ipset.BioConfirmInstalled       = CoreUtilities.IsDeconvolutionInstalled();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites feature switches from the application's appSettings section. Each entry is a
        /// Functionality_* name read with bool.Parse, which accepts only 'true' or 'false' in any
        /// case with optional surrounding whitespace. A missing entry gives null, and null or any
        /// other text makes Parse throw, so the catch block supplies the default shown there.
        /// </summary>
        public static void InitRegistryFromAppConfig()
        {
            IAppFeatureConfig config = AppFeatureConfig.Configuration;

            NameValueCollection valueCollection = ConfigurationManager.AppSettings;

            string settingValue = string.Empty;
            bool settingBool = false;

            try
            {
                // Debug, factory, incomplete and window auto-show all fall back to off.
                settingValue = valueCollection["Functionality_Debug"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            config.SetKeyState(AppFeatureConfig.Key_Debug, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_Factory"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            // Functionality_Factory feeds FactoryOnly, which InitPSetIntegratorSelection uses to
            // choose between the twelve-entry and seven-entry integrator lists.
            config.SetKeyState(Key_FactoryOnly, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_Incomplete"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            config.SetKeyState(AppFeatureConfig.Key_Incomplete, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_DisableAutoShowOfAllWindows"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            // The appSettings name is DisableAutoShowOfAllWindows while the key is
            // DisableShowAllWindows.
            config.SetKeyState(Key_DisableShowAllWindows, settingBool);

            try
            {
                // Automation and Wizard fall back to on, the same states they get from AddKey in
                // InitializeAppFeatureConfig.
                settingValue = valueCollection["Functionality_Automation"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(Key_Automation, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_Wizard"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(Key_Wizard, settingBool);

            try
            {
                // Functionality_BasicOnly maps to the Lite key.
                settingValue = valueCollection["Functionality_BasicOnly"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            config.SetKeyState(Key_Lite, settingBool);

            try
            {
                // Unlike the other entries, a missing or unparsable value leaves
                // CombineCompoundIdResults in whatever state it already has, because SetKeyState
                // is reached only after a successful parse.
                settingValue = valueCollection["Functionality_CombineCompoundIdResults"];
                settingBool = bool.Parse(settingValue);
                config.SetKeyState(Key_CombineCompoundIdResults, settingBool);
            }
            catch (Exception)
            {
                // Use defaults.
            }

            try
            {
                // A successful parse sets the key inside the try and again below with the same
                // value; a failure sets it to true.
                settingValue = valueCollection["Functionality_LcMsMassCalRules"];
                settingBool = bool.Parse(settingValue);
                config.SetKeyState(AppFeatureConfig.Key_LcMsMassCalRules, settingBool);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(AppFeatureConfig.Key_LcMsMassCalRules, settingBool);

            // The default is assigned before the try: a missing entry skips Parse, and a bad one
            // throws before the assignment completes, so true is kept in both cases.
            settingBool = true;
            try
            {
                settingValue = valueCollection["Functionality_NewMfeMassDefectFilter"];
                if (settingValue != null)
                {
                    settingBool = bool.Parse(settingValue);
                }
            }
            catch (Exception)
            {
                // Use defaults.
            }
            config.SetKeyState(AppFeatureConfig.Key_NewMfeMassDefectFilter, settingBool);

            try
            {
                // Plot title detail falls back to off; the three UI icon switches below fall back
                // to on.
                settingValue = valueCollection["Functionality_PlotTitleHistoryDetail"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = false;
            }
            config.SetKeyState(AppFeatureConfig.Key_PlotTitleHistoryDetail, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_ShowChangeIconInUI"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(AppFeatureConfig.Key_ShowChangeIconInUI, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_ShowWarningIconInUI"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(AppFeatureConfig.Key_ShowWarningIconInUI, settingBool);

            try
            {
                settingValue = valueCollection["Functionality_ShowErrorIconInUI"];
                settingBool = bool.Parse(settingValue);
            }
            catch (Exception)
            {
                // Use defaults.
                settingBool = true;
            }
            config.SetKeyState(AppFeatureConfig.Key_ShowErrorIconInUI, settingBool);
        }

        /// <summary>
        /// Chooses display digits for peak m/z, extraction width and m/z range centre from the mass
        /// accuracy: 4 when ExpectAccurateMass is true, 1 otherwise. The same PrecisionInfo
        /// instance is passed for all three value types. Returns true for any non-null set.
        /// </summary>
        private static bool InitPSetPrecision(IAppFeatureConfig config, IPSetPrecision ipset)
        {
            if (ipset != null)
            {
                int precision = 1;
                if (ExpectAccurateMass(config))
                {
                    precision = 4;
                }

                IPrecisionInfo precisionInfo = new PrecisionInfo(DisplayPrecisionType.DisplayPrecisionDigits, precision);

                ipset.SetPrecisionInfo(DataValueType.MSPeakMz, DataUnit.Mz, precisionInfo);
                ipset.SetPrecisionInfo(DataValueType.MSPeakExtractWidth, DataUnit.Daltons, precisionInfo);
                ipset.SetPrecisionInfo(DataValueType.MzRangeCenterMzRange, DataUnit.Daltons, precisionInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes retention time in minutes the secondary MS/MS peak label, only for sets that are
        /// PSetMSMSPeakLabel. With GC applicable and LC not, the attribute is first appended to the
        /// parameter's ValueChoices if missing; in every other case it is selected without touching
        /// the choices. Returns true only when the selection changed.
        /// </summary>
        private static bool ChangePSetMSMSPeakLabel(IAppFeatureConfig config, IPSetMSMSPeakLabel ipset)
        {
            bool didUpdate = false;
            if (ipset != null &&
                ipset is PSetMSMSPeakLabel)
            {
                bool gcSepFeature = config.IsApplicable(AppFeatureConfig.Key_GcSep);
                bool lcSepFeature = config.IsApplicable(AppFeatureConfig.Key_LcSep);
                if (gcSepFeature == true && lcSepFeature == false)
                {
                    ResultAttribute curSelection = ipset.MSMSSecondaryPeakLabel;
                    if (curSelection != ResultAttribute.MssRtPeakRetentionTimeInMinutes)
                    {
                        // Copies the current choices into a list so the attribute can be added
                        // without duplication, then writes them back as a new array.
                        List<ResultAttribute> list = new List<ResultAttribute>((((EnumParameter<ResultAttribute>)ipset[PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel]).ValueChoices));
                        if (!list.Contains(ResultAttribute.MssRtPeakRetentionTimeInMinutes))
                        {
                            list.Add(ResultAttribute.MssRtPeakRetentionTimeInMinutes);
                        }
                        ((EnumParameter<ResultAttribute>)ipset[PSetMSMSPeakLabel.KeyMSMSSecondaryPeakLabel]).ValueChoices = list.ToArray();
                        ipset.MSMSSecondaryPeakLabel = ResultAttribute.MssRtPeakRetentionTimeInMinutes;
                        didUpdate = true;
                    }
                }
                else
                {
                    ResultAttribute curSelection = ipset.MSMSSecondaryPeakLabel;
                    if (curSelection != ResultAttribute.MssRtPeakRetentionTimeInMinutes)
                    {
                        ipset.MSMSSecondaryPeakLabel = ResultAttribute.MssRtPeakRetentionTimeInMinutes;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Same rule as ChangePSetMSMSPeakLabel, applied to SecondaryPeakLabel of a
        /// PSetMsPeakLabel.
        /// </summary>
        private static bool ChangePSetMSPeakLabel(IAppFeatureConfig config, IPSetPeakLabel ipset)
        {
            bool didUpdate = false;
            if (ipset != null &&
                ipset is PSetMsPeakLabel)
            {
                bool gcSepFeature = config.IsApplicable(AppFeatureConfig.Key_GcSep);
                bool lcSepFeature = config.IsApplicable(AppFeatureConfig.Key_LcSep);

                if (gcSepFeature == true && lcSepFeature == false)
                {
                    ResultAttribute curSelection = ipset.SecondaryPeakLabel;
                    if (curSelection != ResultAttribute.MssRtPeakRetentionTimeInMinutes)
                    {
                        List<ResultAttribute> list = new List<ResultAttribute>((((EnumParameter<ResultAttribute>)ipset[PSetMsPeakLabel.KeySecondaryPeakLabel]).ValueChoices));
                        if (!list.Contains(ResultAttribute.MssRtPeakRetentionTimeInMinutes))
                        {
                            list.Add(ResultAttribute.MssRtPeakRetentionTimeInMinutes);
                        }
                        ((EnumParameter<ResultAttribute>)ipset[PSetMsPeakLabel.KeySecondaryPeakLabel]).ValueChoices = list.ToArray();
                        ipset.SecondaryPeakLabel = ResultAttribute.MssRtPeakRetentionTimeInMinutes;
                        didUpdate = true;
                    }
                }
                else
                {
                    ResultAttribute curSelection = ipset.SecondaryPeakLabel;
                    if (curSelection != ResultAttribute.MssRtPeakRetentionTimeInMinutes)
                    {
                        ipset.SecondaryPeakLabel = ResultAttribute.MssRtPeakRetentionTimeInMinutes;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Moves existing precision only toward the current mass accuracy, using the m/z entry as
        /// reference. Accurate mass raises digits below 4 to 4; unit mass lowers digits above 1 to
        /// 1. Example: 2 digits under accurate mass becomes 4 while 6 stays 6; 3 digits under unit
        /// mass becomes 1 while 0 stays 0.
        /// </summary>
        private static bool ChangePSetPrecision(IAppFeatureConfig config, IPSetPrecision ipset)
        {
            bool updated = false;
            if (ipset != null)
            {
                int precision = 1;

                IPrecisionInfo precisionInfo = ipset.GetPrecisionInfo(DataValueType.MSPeakMz, DataUnit.Mz);
                if (ExpectAccurateMass(config))
                {
                    precision = 4;
                    if (precisionInfo.Digits < precision)
                    {
                        updated = true;
                    }
                }
                else
                {
                    if (precisionInfo.Digits > precision)
                    {
                        updated = true;
                    }
                }
                
                if (updated)
                {
                    // The m/z entry is modified and then applied to all three value types, so
                    // extraction width and range centre end up with the m/z entry's settings and
                    // the new digit count.
                    precisionInfo.Digits = precision;
                    
                    ipset.SetPrecisionInfo(DataValueType.MSPeakMz, DataUnit.Mz, precisionInfo);
                    ipset.SetPrecisionInfo(DataValueType.MSPeakExtractWidth, DataUnit.Daltons, precisionInfo);
                    ipset.SetPrecisionInfo(DataValueType.MzRangeCenterMzRange, DataUnit.Daltons, precisionInfo);
                }
            }
            return updated;
        }

        /// <summary>
        /// Decides whether mass values are treated as accurate: true whenever UnitMass is not
        /// applicable, otherwise the AccurateMass state. With the keys from
        /// SetInitialFeatureConfigForInstrument, TOF or QTOF (unit off) gives true, Q or QQQ (unit
        /// on, accurate off) gives false, and a configuration with neither key on also gives true.
        /// </summary>
        private static bool ExpectAccurateMass(IAppFeatureConfig config)
        {
            bool rtnValue = true;
            bool accurateMass = config.IsApplicable(AppFeatureConfig.Key_AccurateMass);
            bool unitMass = config.IsApplicable(AppFeatureConfig.Key_UnitMass);

            if (!unitMass)
            {
                rtnValue = true;
            }
            else
            {
                rtnValue = accurateMass;
            }

            return rtnValue;
        }

        /// <summary>
        /// Writes a single-m/z extraction window: 0.5 in m/z mode when UseWideExtractionWindow is
        /// true, 20 ppm otherwise. Returns true for any non-null set.
        /// </summary>
        private static bool InitPSetExtractChrom(IAppFeatureConfig config, IPSetExtractChrom ipset)
        {
            if (ipset != null)
            {
                if (UseWideExtractionWindow(config))
                {
                    ipset.SingleMzExpansionMode  = SingleMzExpansionMode.Mz;
                    ipset.SingleMzWidth = 0.5; // default value for MSD.
                }
                else
                {
                    ipset.SingleMzExpansionMode = SingleMzExpansionMode.PartsPerMillion;
                    ipset.SinglePpmWidth = 20.0;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches only the expansion mode when it disagrees with the mass accuracy; SingleMzWidth
        /// and SinglePpmWidth are not written, so whatever width is stored for the new mode takes
        /// effect. Returns true only when the mode changed.
        /// </summary>
        private static bool ChangePSetExtractChrom(IAppFeatureConfig config, IPSetExtractChrom ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                SingleMzExpansionMode curSelection = ipset.SingleMzExpansionMode;
                if (UseWideExtractionWindow(config))
                {
                    if (curSelection == SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.Mz;
                        didUpdate = true;
                    }
                }
                else
                {
                    if (curSelection != SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.PartsPerMillion;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Wide m/z windows apply when UnitMass is applicable or when neither UnitMass nor
        /// AccurateMass is; only AccurateMass without UnitMass gives the ppm window. Example: Q or
        /// QQQ gives true, TOF or QTOF gives false.
        /// </summary>
        private static bool UseWideExtractionWindow(IAppFeatureConfig config)
        {
            bool useWideEiw = true;

            if (config.IsApplicable(AppFeatureConfig.Key_UnitMass))
            {
                useWideEiw = true;
            }
            else if (config.IsApplicable(AppFeatureConfig.Key_AccurateMass))
            {
                useWideEiw = false;
            }

            return useWideEiw;
        }

        /// <summary>
        /// Same window defaults as InitPSetExtractChrom, written into the exclude-mass set.
        /// </summary>
        private static bool InitPSetExcludeMass(IAppFeatureConfig config, IPSetExcludeMass ipset)
        {
            if (ipset != null)
            {
                if (UseWideExtractionWindow(config))
                {
                    ipset.SingleMzExpansionMode  = SingleMzExpansionMode.Mz;
                    ipset.SingleMzWidth          = 0.5; // default value for MSD.
                }
                else
                {
                    ipset.SingleMzExpansionMode  = SingleMzExpansionMode.PartsPerMillion;
                    ipset.SinglePpmWidth         = 20.0;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors ChangePSetExtractChrom for the exclude-mass window, with the same mode-only
        /// switch.
        /// </summary>
        private static bool ChangePSetExcludeMass(IAppFeatureConfig config, IPSetExcludeMass ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                SingleMzExpansionMode curSelection = ipset.SingleMzExpansionMode;
                if (UseWideExtractionWindow(config))
                {
                    if (curSelection == SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.Mz;
                        didUpdate = true;
                    }
                }
                else
                {
                    if (curSelection != SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.PartsPerMillion;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Replaces the integrator algorithm choices: twelve when FactoryOnly is applicable, seven
        /// otherwise, then restricts the value to that list. ValleyDrop, SlopeToBaseline,
        /// TangentSkim, SmartMarkDrop and MarkToValley appear only in the factory list. Returns
        /// true for any non-null set.
        /// </summary>
        private static bool InitPSetIntegratorSelection(IAppFeatureConfig config, IPSetIntegratorSelection ipset)
        {
            if (ipset != null)
            {
                bool factory = config.IsApplicable(Key_FactoryOnly);
                EnumParameter<IntegratorAlgorithm> integratorAlgoParameter =
                    (EnumParameter<IntegratorAlgorithm>)ipset[PSetIntegratorSelection.KeyIntegratorAlgorithm];

                if (factory)
                {
                    integratorAlgoParameter.ValueChoices = new IntegratorAlgorithm[] 
                    { 
                            IntegratorAlgorithm.LinearTwoPoint, IntegratorAlgorithm.MarkDrop, IntegratorAlgorithm.MarkToMark, 
                            IntegratorAlgorithm.ValleyToValley, IntegratorAlgorithm.ValleyDrop, IntegratorAlgorithm.Median, 
                            IntegratorAlgorithm.SlopeToBaseline, IntegratorAlgorithm.TangentSkim, IntegratorAlgorithm.SmartMarkDrop,
                            IntegratorAlgorithm.MarkToValley, IntegratorAlgorithm.Agile, IntegratorAlgorithm.Agile2,
                    };
                }
                else
                {
                    integratorAlgoParameter.ValueChoices = new IntegratorAlgorithm[] 
					{	
							IntegratorAlgorithm.LinearTwoPoint, IntegratorAlgorithm.MarkDrop,        IntegratorAlgorithm.MarkToMark,
							IntegratorAlgorithm.ValleyToValley, IntegratorAlgorithm.Median,          IntegratorAlgorithm.Agile,
							IntegratorAlgorithm.Agile2};
                }
                integratorAlgoParameter.RestrictValueToChoices = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initialization and change both go through UpdatePSetExportSelection, so export choices
        /// follow one rule at creation and later.
        /// </summary>
        private static bool InitPSetExportSelection(IAppFeatureConfig config, IPSetExportSelection ipset)
        {
            bool updated = false;
            if (ipset != null)
            {
                updated = UpdatePSetExportSelection(config, ipset);
            }
            return updated;
        }

        /// <summary>
        /// For unit mass only, sets the maximum Z parameter to 2 when it is found as an
        /// ILongParameter. Accurate-mass sets keep their values and the method returns false.
        /// </summary>
        private static bool InitPSetMassHunterProcessing(IAppFeatureConfig config, IPSetMassHunterProcessing ipset)
        {
            bool updated = false;

            if (ipset != null)
            {
                if (!ExpectAccurateMass(config))
                {
                    ILongParameter maximumZ = ((ParameterSet)ipset).GetParameter(PSetMassHunterProcessing.KeyMaximumZ) as ILongParameter;
                    if (maximumZ != null)
                    {
                        maximumZ.Value = 2;
                        updated = true;
                    }
                }
            }

            return updated;
        }

        /// <summary>
        /// Returns false without reading the set, so the maximum Z written at initialization is not
        /// revisited on change.
        /// </summary>
        private static bool ChangePSetMassHunterProcessing(IAppFeatureConfig config, IPSetMassHunterProcessing ipset)
        {
            return false;
        }

        /// <summary>
        /// Unit-mass defaults: absolute tolerance 0.0525 and maximum charge state 2. Accurate-mass
        /// sets keep their own values and the method returns false.
        /// </summary>
        private static bool InitPSetChargeStateAssignment(IAppFeatureConfig config, IPSetChargeStateAssignment ipset)
        {
            bool updated = false;
            if (ipset != null)
            {
                if (!ExpectAccurateMass(config))
                {
                    ipset.AbsoluteTolerance = .0525;
                    ipset.MaximumChargeState = 2;
                    updated = true;
                }
            }
            return updated;
        }

        /// <summary>
        /// Tells which preset the set holds by the 0.05 threshold between 0.0025 (accurate) and
        /// 0.0525 (unit), and replaces it only when it belongs to the other mode. Example: accurate
        /// mass with 0.0525 becomes 0.0025 and charge 4; unit mass with 0.0025 becomes 0.0525 and
        /// charge 2; exactly 0.05 is left alone in both modes.
        /// </summary>
        private static bool ChangePSetChargeStateAssignment(IAppFeatureConfig config, IPSetChargeStateAssignment ipset)
        {
            bool didUpdate = false;

            if (ipset != null)
            {
                double currentTolerance = ipset.AbsoluteTolerance;
                if (ExpectAccurateMass(config))
                {
                    if (currentTolerance > .05)
                    {
                        ipset.AbsoluteTolerance = .0025;
                        ipset.MaximumChargeState = 4;
                        didUpdate = true;
                    }
                }
                else
                {
                    if (currentTolerance < .05)
                    {
                        ipset.AbsoluteTolerance = .0525;
                        ipset.MaximumChargeState = 2;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }


        /// <summary>
        /// Unit-mass initialization writes abundance, mass and spacing weights of 100, 100 and 0
        /// and mass-error coefficients of 100 mDa and 5.6 ppm. The accurate-mass branch only reads
        /// the current coefficients and writes nothing, so it returns false.
        /// </summary>
        private static bool InitPSetIdentityScoring(IAppFeatureConfig config, IPSetIdentityScoring ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                if (ExpectAccurateMass(config))
                {
                    double tolerance = ipset.MsMassErrorCoeffMDa;
                    double ppm = ipset.MsMassErrorCoeffPpm;
                }
                else
                {
                    ipset.AbundanceScoreWeight    = 100;
                    ipset.MassScoreWeight         = 100;
                    ipset.SpacingScoreWeight      = 0;

                    ipset.MsMassErrorCoeffMDa     = 100;
                    ipset.MsMassErrorCoeffPpm     = 5.6;
                    didUpdate = true;
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Uses 50 mDa as the dividing line between the accurate preset (2 mDa) and the unit preset
        /// (100 mDa). Accurate mass above 50 gets mass 100, abundance 60, spacing 50 and 2 mDa;
        /// unit mass below 50 gets 100, 100, 0 and 100 mDa. The ppm coefficient is 5.6 in both
        /// presets, and exactly 50 changes nothing.
        /// </summary>
        private static bool ChangePSetIdentityScoring(IAppFeatureConfig config, IPSetIdentityScoring ipset)
        {
            bool didUpdate = false;

            if (ipset != null)
            {
                double currentTolerance = ipset.MsMassErrorCoeffMDa;
                if (ExpectAccurateMass(config))
                {
                    if (currentTolerance > 50)
                    {
                        ipset.MassScoreWeight = 100;
                        ipset.AbundanceScoreWeight = 60;
                        ipset.SpacingScoreWeight = 50;

                        ipset.MsMassErrorCoeffMDa = 2;
                        ipset.MsMassErrorCoeffPpm = 5.6;
                        didUpdate = true;
                    }
                }
                else
                {
                    if (currentTolerance < 50)
                    {
                        ipset.MassScoreWeight = 100;
                        ipset.AbundanceScoreWeight = 100;
                        ipset.SpacingScoreWeight = 0;

                        ipset.MsMassErrorCoeffMDa = 100;
                        ipset.MsMassErrorCoeffPpm = 5.6;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        /// <summary>
        /// Ensures ExactBiologicalSpeciesConfirm is among the formula-source choices, appended at
        /// the end when missing. For unit mass it then switches to an absolute tolerance of 100 and
        /// a 0.5 m/z window. The return value reflects only the unit-mass step, not the choice
        /// list.
        /// </summary>
        private static bool InitPSetFindCpdsFormula(IAppFeatureConfig config, IPSetFindCpdsFormula ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                // The list is rebuilt and written back on every call, even when the source is
                // already present.
                List<FormulaSource> formSourceVals = new List<FormulaSource>(((EnumParameter<FormulaSource>)ipset[PSetFindCpdsFormula.KeyFormulaSourceToConfirm]).ValueChoices);
                if (!formSourceVals.Contains(FormulaSource.ExactBiologicalSpeciesConfirm))
                {
                    formSourceVals.Add(FormulaSource.ExactBiologicalSpeciesConfirm);
                }
                ((EnumParameter<FormulaSource>)ipset[PSetFindCpdsFormula.KeyFormulaSourceToConfirm]).ValueChoices = formSourceVals.ToArray();

                if (!ExpectAccurateMass(config))
                {
                    ipset.AbsoluteMassTolerance = 100;
                    ipset.UseAbsoluteMassTolerance = true;
                    ipset.SingleMzExpansionMode = SingleMzExpansionMode.Mz;
                    ipset.SingleMzWidth = 0.5;
                    didUpdate = true;
                }
            }

            return didUpdate;
        }

        /// <summary>
        /// Acts only when GC is applicable and LC is not. It forces MsCompoundMining, narrows the
        /// mining choices to MsCompoundMining and FiveLibraryMatches, tags MatchSequences
        /// NotApplicable, tags DoDbSearch and DoMfg by whether AccurateMass applies, and turns
        /// library search on. Any other separation setup leaves the set untouched and returns
        /// false.
        /// </summary>
        private static bool InitPSetCpdProcessing(IAppFeatureConfig config, IPSetCpdProcessing ipset)
        {
            bool didUpdate = false;

            if (ipset != null)
            {
                if(config.IsApplicable(AppFeatureConfig.Key_GcSep) &&
                   !config.IsApplicable(AppFeatureConfig.Key_LcSep))
                {
                    if (ipset.CpdMiningAlgorithm != CpdMiningAlgorithm.MsCompoundMining)
                    {
                        // The value is written before the choices are narrowed, and the new
                        // two-entry list contains it.
                        ipset.CpdMiningAlgorithm = CpdMiningAlgorithm.MsCompoundMining;
                    }

                    EnumParameter<CpdMiningAlgorithm> pset = ((EnumParameter<CpdMiningAlgorithm>)ipset[PSetCpdProcessing.KeyCpdMiningAlgorithm]);
                    CpdMiningAlgorithm[] options = pset.ValueChoices;
                    pset.ValueChoices = new CpdMiningAlgorithm[] { CpdMiningAlgorithm.MsCompoundMining, CpdMiningAlgorithm.FiveLibraryMatches };

                    BoolParameter matchSeq = (BoolParameter)ipset[PSetCpdProcessing.KeyMatchSequences];
                    matchSeq.FeatureConfigTag = FeatureConfigTagNotApplicable;

                    if (!config.IsApplicable(AppFeatureConfig.Key_AccurateMass))
                    {
                        ((BoolParameter)ipset[PSetCpdProcessing.KeyDoDbSearch]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                        ((BoolParameter)ipset[PSetCpdProcessing.KeyDoMfg]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                    }
                    else
                    {
                        ((BoolParameter)ipset[PSetCpdProcessing.KeyDoDbSearch]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                        ((BoolParameter)ipset[PSetCpdProcessing.KeyDoMfg]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                    }
                    ipset.DoLibrarySearch = true;
                    didUpdate = true;
                }
            }

            return didUpdate;
        }

        /// <summary>
        /// The GC-only block repeats the mining-algorithm restriction, then the DoDbSearch, DoMfg,
        /// MatchSequences and DoLibrarySearch tags are recomputed from the mass and separation
        /// keys. Every branch of the two later if/else pairs sets didUpdate, so any non-null set
        /// returns true even when no tag changed.
        /// </summary>
        private static bool ChangePSetCpdProcessing(IAppFeatureConfig config, IPSetCpdProcessing ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                if (config.IsApplicable(AppFeatureConfig.Key_GcSep) &&
                   !config.IsApplicable(AppFeatureConfig.Key_LcSep))
                {
                    if (ipset.CpdMiningAlgorithm != CpdMiningAlgorithm.MsCompoundMining)
                    {
                        ipset.CpdMiningAlgorithm = CpdMiningAlgorithm.MsCompoundMining;
                    }

                    EnumParameter<CpdMiningAlgorithm> pset = ((EnumParameter<CpdMiningAlgorithm>)ipset[PSetCpdProcessing.KeyCpdMiningAlgorithm]);
                    CpdMiningAlgorithm[] options = pset.ValueChoices;
                    pset.ValueChoices = new CpdMiningAlgorithm[] { CpdMiningAlgorithm.MsCompoundMining, CpdMiningAlgorithm.FiveLibraryMatches };
                    didUpdate = true;
                }

                if (!config.IsApplicable(AppFeatureConfig.Key_AccurateMass))
                {
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoDbSearch]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoMfg]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyMatchSequences]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                    didUpdate = true;
                }
                else
                {
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoDbSearch]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoMfg]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                    
                    // MatchSequences becomes NotExcluded only with accurate mass and LC; with
                    // accurate mass and no LC its tag keeps its earlier value, such as
                    // NotApplicable from InitPSetCpdProcessing in a GC-only setup.
                    if (config.IsApplicable(AppFeatureConfig.Key_LcSep))
                    {
                        ((BoolParameter)ipset[PSetCpdProcessing.KeyMatchSequences]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                    }

                    didUpdate = true;

                }

                // With the instrument keys above, TOF and QTOF leave UnitMass off and get
                // NotApplicable for library search, while Q and QQQ get NotExcluded.
                if (!config.IsApplicable(AppFeatureConfig.Key_UnitMass))
                {
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoLibrarySearch]).FeatureConfigTag = FeatureConfigTagNotApplicable;
                    didUpdate = true;
                }
                else
                {
                    ((BoolParameter)ipset[PSetCpdProcessing.KeyDoLibrarySearch]).FeatureConfigTag = FeatureConfigTagNotExcluded;
                    didUpdate = true;
                }               
            }
            return didUpdate;
        }

        /// <summary>
        /// Keeps the formula-source choices complete as the initializer does, then uses the
        /// expansion mode as the marker of which preset the set holds. Accurate mass with a non-ppm
        /// mode switches to relative tolerance 5, ppm mode and SingleMzWidth 100; unit mass with
        /// ppm mode switches to absolute tolerance 100, m/z mode and width 0.5. The choice-list
        /// update alone does not make the method return true.
        /// </summary>
        private static bool ChangePSetFindCpdsFormula(IAppFeatureConfig config, IPSetFindCpdsFormula ipset)
        {
            bool didUpdate = false;
            if (ipset != null)
            {
                List<FormulaSource> formSourceVals = new List<FormulaSource>(((EnumParameter<FormulaSource>)ipset[PSetFindCpdsFormula.KeyFormulaSourceToConfirm]).ValueChoices);
                if (!formSourceVals.Contains(FormulaSource.ExactBiologicalSpeciesConfirm))
                {
                    formSourceVals.Add(FormulaSource.ExactBiologicalSpeciesConfirm);
                }
                ((EnumParameter<FormulaSource>)ipset[PSetFindCpdsFormula.KeyFormulaSourceToConfirm]).ValueChoices = formSourceVals.ToArray();
                
                if (ExpectAccurateMass(config))
                {
                    if (ipset.SingleMzExpansionMode != SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.RelativeMassTolerance = 5;
                        ipset.UseAbsoluteMassTolerance = false;
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.PartsPerMillion;
                        ipset.SingleMzWidth = 100;
                        didUpdate = true;
                    }
                }
                else
                {
                    if (ipset.SingleMzExpansionMode == SingleMzExpansionMode.PartsPerMillion)
                    {
                        ipset.AbsoluteMassTolerance = 100;
                        ipset.UseAbsoluteMassTolerance = true;
                        ipset.SingleMzExpansionMode = SingleMzExpansionMode.Mz;
                        ipset.SingleMzWidth = 0.5;
                        didUpdate = true;
                    }
                }
            }
            return didUpdate;
        }

        private static bool ChangePSetExportSelection(IAppFeatureConfig config, IPSetExportSelection ipset)
        {
            bool updated = false;
            if (ipset != null)
            {
                updated = UpdatePSetExportSelection(config, ipset);
            }
            return updated;
        }

        /// <summary>
        /// Ensures the export-flag choices include CompoundExchange. When they are null or lack it,
        /// they are replaced by a fixed list that starts with the enum's zero value and ends with
        /// CompoundExchange, and the value is restricted to that list. A later call finds
        /// CompoundExchange and returns false, so the list is not rewritten again.
        /// </summary>
        private static bool UpdatePSetExportSelection(IAppFeatureConfig config, IPSetExportSelection ipset)
        {
            bool updated = false;
            try
            {
                PSetExportSelection pset = ipset as PSetExportSelection;
                EnumParameter<ExportFormat> exportFlags = (EnumParameter<ExportFormat>)pset[PSetExportSelection.m_KeyExportFlags];

                // Check whether the value choices already include compound exchange.
                bool needsNewValueChoices = false;
                // A null choice list is handled like one that lacks CompoundExchange.
                if (exportFlags.ValueChoices == null)
                {
                    needsNewValueChoices = true;
                }
                else
                {
                    bool foundAsr = false;
                    foreach (ExportFormat format in exportFlags.ValueChoices)
                    {
                        if (format == ExportFormat.CompoundExchange)
                        {
                            foundAsr = true;
                            break;
                        }
                    }
                    if (!foundAsr)
                    {
                        needsNewValueChoices = true;
                    }
                }


                if (needsNewValueChoices)
                {
                    exportFlags.ValueChoices = new ExportFormat[] { default(ExportFormat),
                    ExportFormat.Asr, 
                        ExportFormat.CompoundSummaryCsv, 
                        ExportFormat.Mgf, 
                        ExportFormat.MzData, 
                        ExportFormat.ExportInclusionList,
                        ExportFormat.CompoundExchange};
                    exportFlags.RestrictValueToChoices = true;
                    updated = true;
                }
            } 
            catch(Exception)
            {
                throw; 
            }

            return updated;
        }

        /// <summary>
        /// When factoryOnly is true, MarkToValley serves as the marker of the installed list, since
        /// only the twelve-entry factory list contains it, and InitPSetIntegratorSelection is
        /// called again when the list does not match the FactoryOnly key.
        /// </summary>
        private static bool ChangePSetIntegratorSelection(IAppFeatureConfig config, IPSetIntegratorSelection ipset)
        {
            bool updated = false;
            bool factoryOnly = false;     // disable change of algorithms set...see PSetIntegratorSelection.cs return false from OnValidateParameterValue().

            if (ipset != null)
            {
                if (factoryOnly)
                {
                    bool factory = config.IsApplicable(Key_FactoryOnly);
                    EnumParameter<IntegratorAlgorithm> integratorAlgoParameter =
                        (EnumParameter<IntegratorAlgorithm>)ipset[PSetIntegratorSelection.KeyIntegratorAlgorithm];

                    bool foundMinMax = false;
                    foreach (IntegratorAlgorithm alg in integratorAlgoParameter.ValueChoices)
                    {
                        if (alg == IntegratorAlgorithm.MarkToValley)
                        {
                            foundMinMax = true;
                            break;
                        }
                    }

                    if (factory)
                    {
                        if (!foundMinMax)
                        {
                            InitPSetIntegratorSelection(config, ipset);
                            updated = true;
                        }
                    }
                    else
                    {
                        if (foundMinMax)
                        {
                            InitPSetIntegratorSelection(config, ipset);
                            updated = true;
                        }
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// Turns on expanded titles for spectrum plots and reports a change for any non-null set.
        /// </summary>
        private static bool InitPSetMSSpectrumPlotTitleDef(IAppFeatureConfig config, PSetMSSpectrumPlotTitleDef pset)
        {
            if (pset != null)
            {
                pset.ExpandedTitle = true;        
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without reading the set, so expanded spectrum titles are written only at
        /// initialization.
        /// </summary>
        private static bool ChangePSetMSSpectrumPlotTitleDef(IAppFeatureConfig config, PSetMSSpectrumPlotTitleDef pset)
        {
            bool didUpdate = false;        
            return didUpdate;
        }

        /// <summary>
        /// Turns on expanded titles for chromatogram plots.
        /// </summary>
        private static bool InitPSetMSChromPlotTitleDef(IAppFeatureConfig config, PSetMSChromPlotTitleDef pset)
        {
            if (pset != null)
            {
                pset.ExpandedTitle = true;
            }
            return false;
        }

        private static bool ChangePSetMSChromPlotTitleDef(IAppFeatureConfig config, PSetMSChromPlotTitleDef pset)
        {
            bool didUpdate = false;
            return didUpdate;
        }

        /// <summary>
        /// Mirrors the AdvancedFeatures key into IsAdvancedSelected on both initialization and
        /// change, returning true for any non-null set, so a later key change is picked up by the
        /// next change-delegate call.
        /// </summary>
        private static bool ChangePSetLibrarySearch(IAppFeatureConfig config, PSetLibrarySearch pset)
        {
            if (pset != null)
            {
                if (pset != null)
                {
                    pset.IsAdvancedSelected = config.IsApplicable(Key_AdvancedFeatures);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets and then sets instrument-related keys from the analyzer and separation strings.
        /// Only the exact, case-sensitive analyzer values Q, QQQ, TOF and QTOF are acted on;
        /// anything else, null and empty included, returns before any key is touched. Example: QTOF
        /// with an empty separation ends with AccurateMass, AbundanceSaturates, MsLevel1, MsLevel2,
        /// LcSep, NoSep, SoftIonization, AdcData and UvData on and every other key written here
        /// off.
        /// </summary>
        private static void SetInitialFeatureConfigForInstrument(String msAnalyzer, String sepTechnique)
        {
            bool relevantMs = false;
            if (msAnalyzer != null && msAnalyzer != string.Empty)
            {
                if (msAnalyzer == "Q" || msAnalyzer == "QQQ" || msAnalyzer == "TOF" || msAnalyzer == "QTOF")
                {
                    relevantMs = true;
                }
            }

            if (!relevantMs)
            {
                return;
            }

            bool relevantSep = false;
            if (sepTechnique != null && sepTechnique != string.Empty)
            {
                if (sepTechnique == "LC" || sepTechnique == "GC")
                {
                    relevantSep = true;
                }
            }

            IAppFeatureConfig config = AppFeatureConfig.Configuration;

            // Every key set below is cleared first, so earlier states of these keys do not carry
            // over for a recognised analyzer.
            config.SetKeyState(AppFeatureConfig.Key_LcSep, false);
            config.SetKeyState(AppFeatureConfig.Key_GcSep, false);
            config.SetKeyState(AppFeatureConfig.Key_OtherSep, false);
            config.SetKeyState(AppFeatureConfig.Key_NoSep, false);

            config.SetKeyState(AppFeatureConfig.Key_SoftIonization, false);
            config.SetKeyState(AppFeatureConfig.Key_HardIonization, false);
            config.SetKeyState(AppFeatureConfig.Key_AdcData, false);
            config.SetKeyState(AppFeatureConfig.Key_UvData, false);
            config.SetKeyState(AppFeatureConfig.Key_MsLevel1, false);
            config.SetKeyState(AppFeatureConfig.Key_MsLevel2, false);
            config.SetKeyState(AppFeatureConfig.Key_MsLevel3, false);

            // To mark saturation of base peak as possibly being due to multiple compounds noise.
            config.SetKeyState(AppFeatureConfig.Key_AbundanceSaturates, false);

            config.SetKeyState(AppFeatureConfig.Key_AccurateMass, false);
            config.SetKeyState(AppFeatureConfig.Key_UnitMass, false);

            // Q and QQQ are unit mass and TOF and QTOF accurate mass; QQQ adds MsLevel2 over Q,
            // and QTOF adds MsLevel2 over TOF.
            switch (msAnalyzer)
            {
                case "Q":
                    config.SetKeyState(AppFeatureConfig.Key_UnitMass, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel1, true);
                    break;
                case "QQQ":
                    config.SetKeyState(AppFeatureConfig.Key_UnitMass, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel1, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel2, true);
                    break;
                case "TOF":
                    config.SetKeyState(AppFeatureConfig.Key_AccurateMass, true);
                    config.SetKeyState(AppFeatureConfig.Key_AbundanceSaturates, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel1, true);
                    break;
                case "QTOF":
                    config.SetKeyState(AppFeatureConfig.Key_AccurateMass, true);
                    config.SetKeyState(AppFeatureConfig.Key_AbundanceSaturates, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel1, true);
                    config.SetKeyState(AppFeatureConfig.Key_MsLevel2, true);
                    break;
            }


            // If sep technique not configured then default to LC.
            if (!relevantSep)
            {
                // Any value other than exactly 'LC' or 'GC', such as lower-case 'gc', also ends up
                // here.
                sepTechnique = "LC";
            }

            switch (sepTechnique)
            {
                case "GC":
                    // These false settings repeat the reset above; GC ends with HardIonization on
                    // and no ADC or UV data.
                    config.SetKeyState(AppFeatureConfig.Key_LcSep, false);
                    config.SetKeyState(AppFeatureConfig.Key_OtherSep, false);
                    config.SetKeyState(AppFeatureConfig.Key_NoSep, false);
                    config.SetKeyState(AppFeatureConfig.Key_GcSep, true);

                    // Set these so analysis summary does not show wrong flag.
                    config.SetKeyState(AppFeatureConfig.Key_SoftIonization, false);
                    config.SetKeyState(AppFeatureConfig.Key_HardIonization, true);
                    break;
                case "LC":
                    config.SetKeyState(AppFeatureConfig.Key_GcSep, false);
                    config.SetKeyState(AppFeatureConfig.Key_OtherSep, false);
                    // LC setups have NoSep on as well, so InitPsetQualFeatureConfiguration reports
                    // SeparationNone as true alongside SeparationLC.
                    config.SetKeyState(AppFeatureConfig.Key_LcSep, true);
                    config.SetKeyState(AppFeatureConfig.Key_NoSep, true);

                    // Set these so analysis summary does not show wrong flag.
                    config.SetKeyState(AppFeatureConfig.Key_SoftIonization, true);
                    config.SetKeyState(AppFeatureConfig.Key_AdcData, true);
                    config.SetKeyState(AppFeatureConfig.Key_UvData, true);
                    break;
            }
        }
    }
}
