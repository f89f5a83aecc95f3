/*
 * Gives each help page of the qualitative analysis program a fixed integer, all in one enum. Most
 * entries are written as a block base plus an offset, so their numbers are worked out at compile
 * time from the base. Some blocks have a fixed base placed just past the last value of the block
 * before it. Some entries are chained off a sibling rather than off their own block base, so
 * moving one member can shift others in a different group. The blocks mostly occupy separate
 * thousands: compare view 10000s, windows 11000s, workflow pages 13000s and 18000s, display
 * settings 14000s, printing 15000s, dialogs 16000s, translator and Max_ pages 17000s. The members
 * after IDH_LastHelp are second names that resolve to values already defined above, so several
 * names can share one number.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
    /// <summary>
    /// Constant value definitions for help command ID's and help context ID's - i.e., those preceded with "IDH_"
    /// </summary>
    public enum QualHelpIds {
        /// <summary> No help is available.</summary>
        IDH_NoHelp = 10000,

        /// <summary>
        /// Base of the compare-view block; each member below adds a fixed offset to it. Moving this
        /// base moves every member that derives from it.
        /// </summary>
        IDH_QualCompare_MainMenus = 10010,

        /// <summary>
        /// The compare block steps by 5, so this is 10015 and the last caliper entry is 10060.
        /// </summary>
        IDH_QualCompare_ChromatogramCompareResults = IDH_QualCompare_MainMenus + 5,

        /// <summary>
        /// Adds 10 to the compare base, giving 10020. Like every entry in this block, its value is
        /// computed at compile time from IDH_QualCompare_MainMenus, so it cannot drift away from
        /// the base on its own.
        /// </summary>
        IDH_QualCompare_MSSpectrumCompareResults = IDH_QualCompare_MainMenus + 10,

        /// <summary>
        /// 10025. The step of 5 leaves four unused numbers between neighbours, so an entry can be
        /// added between two of them without moving anything else.
        /// </summary>
        IDH_QualCompare_MSMSSpectrumCompareResults = IDH_QualCompare_MainMenus + 15,

        /// <summary>
        /// 10030. No other block in the enum takes a number between 10010 and 10060, so this range
        /// belongs to the compare view alone.
        /// </summary>
        IDH_QualCompare_CompoundCompareList = IDH_QualCompare_MainMenus + 20,

        /// <summary>
        /// 10035, the sequence coverage map in the compare view.
        /// </summary>
        IDH_QualCompare_SequenceCompareCoverageMap = IDH_QualCompare_MainMenus + 25,

        /// <summary>
        /// 10040. The reference and sample peak lists are a pair one step apart, 10040 and 10045.
        /// </summary>
        IDH_QualCompare_ReferenceMSSpectrumPeakList = IDH_QualCompare_MainMenus + 30,

        /// <summary>
        /// 10045, the sample half of the pair that starts with the reference peak list above.
        /// </summary>
        IDH_QualCompare_SampleMSSpectrumPeakList = IDH_QualCompare_MainMenus + 35,

        /// <summary>
        /// 10050. The dialog box block has entries with similar names at 16322, 16324 and 16326.
        /// Those carry different numbers, so to this enum the two sets are separate topics.
        /// </summary>
        IDH_QualCompare_DialogBox_TextAnnotationSettings = IDH_QualCompare_MainMenus + 40,

        /// <summary>
        /// 10055, between the text annotation entry at 10050 and the caliper entry at 10060.
        /// </summary>
        IDH_QualCompare_DialogBox_ImageAnnotationSettings = IDH_QualCompare_MainMenus + 45,

        /// <summary>
        /// 10060, the highest offset taken from the compare base. A new compare entry placed above
        /// it would start at 10065 unless it fills one of the gaps.
        /// </summary>
        IDH_QualCompare_DialogBox_DeltaMassCaliperSettings = IDH_QualCompare_MainMenus + 50,

        /// <summary>
        /// Base of the main window block. Members add offsets of 5 to 161, so the block runs from
        /// 11005 to 11161.
        /// </summary>
        IDH_MainMenus = 11000,

        /// <summary>
        /// 11005, the first offset taken from the main window base. The base value 11000 is the
        /// topic that HelpApplicationLink and many other names at the end of the enum resolve to.
        /// </summary>
        IDH_NavigationTreeWindow = IDH_MainMenus + 5,

        /// <summary>
        /// 11010. The main window block keeps a step of 5 from here to 11020.
        /// </summary>
        IDH_ChromatogramResultsWindow = IDH_MainMenus + 10,

        /// <summary>
        /// 11015, between the chromatogram results window at 11010 and the spectrum results window
        /// at 11020.
        /// </summary>
        IDH_SpectrumPreviewWindow = IDH_MainMenus + 15,

        /// <summary>
        /// 11020, the last entry before the step of 5 is broken by the compound list entries at
        /// 11026 and 11028.
        /// </summary>
        IDH_SpectrumResultsWindow = IDH_MainMenus + 20,

        /// <summary>
        /// This entry and the next use offsets 26 and 28 rather than a step of 5: 11026 and 11028.
        /// </summary>
        IDH_CombinedCompoundListWindow = IDH_MainMenus + 26,

        /// <summary>
        /// 11028. CustomizeCompoundTable and CustomizeTable at the end resolve to the combined list
        /// entry at 11026 above, not to this one.
        /// </summary>
        IDH_CompoundIdListWindow = IDH_MainMenus + 28,

        /// <summary>
        /// 11030, where the block returns to multiples of 5 after the two compound list entries.
        /// </summary>
        IDH_IntegrationPeakListWindow = IDH_MainMenus + 30,

        /// <summary>
        /// 11035. The second spectrum peak list window is at 11065, much further down, rather than
        /// next to this one.
        /// </summary>
        IDH_SpectrumPeakListOneWindow = IDH_MainMenus + 35,

        /// <summary>
        /// 11040, followed by the settings explorer at 11045.
        /// </summary>
        IDH_SettingsEditorWindow = IDH_MainMenus + 40,

        /// <summary>
        /// 11045. The two wizard entries that follow use 11047 and 11048 to fit below recalibration
        /// at 11050.
        /// </summary>
        IDH_SettingsExplorerWindow = IDH_MainMenus + 45,

        /// <summary>
        /// 11047. It and the next entry, 11048, fill the gap between the settings explorer at 11045
        /// and recalibration at 11050 without moving either of them.
        /// </summary>
        IDH_WizardOptionsWindow = IDH_MainMenus + 47,

        /// <summary>
        /// 11048, one above the wizard options window and two below the recalibration window.
        /// </summary>
        IDH_WizardExploreAndEditWindow = IDH_MainMenus + 48,

        /// <summary>
        /// 11050. SelectAnalysisFileForCheckCalibration near the end of the enum is a second name
        /// for this value, so moving this offset moves that name too.
        /// </summary>
        IDH_RecalibrationUIWindow = IDH_MainMenus + 50,

        /// <summary>
        /// 11055, back to the step of 5.
        /// </summary>
        IDH_MSActualsWindow = IDH_MainMenus + 55,

        /// <summary>
        /// 11060, followed by the second spectrum peak list window at 11065.
        /// </summary>
        IDH_SampleInfoWindow = IDH_MainMenus + 60,

        /// <summary>
        /// 11065. After it the block skips 11070, which no member uses, and continues at 11075.
        /// </summary>
        IDH_SpectrumPeakListTwoWindow = IDH_MainMenus + 65,

        /// <summary>
        /// 11075. The formula and mass calculator windows sit together at 11075 and 11080.
        /// </summary>
        IDH_FormulaCalculatorWindow = IDH_MainMenus + 75,

        /// <summary>
        /// 11080, one step of 5 after the formula calculator window.
        /// </summary>
        IDH_MassCalculatorWindow = IDH_MainMenus + 80,

        /// <summary>
        /// 11085. The block steps by 5 from here to the deconvolution window at 11095.
        /// </summary>
        IDH_MSMSDetailsWindow = IDH_MainMenus + 85,

        /// <summary>
        /// 11090, between the MS/MS details window and the deconvolution window.
        /// </summary>
        IDH_UVResultsWindow = IDH_MainMenus + 90,

        /// <summary>
        /// 11095. The next entries skip to 11104, so 11096 to 11103 are not taken by any member.
        /// </summary>
        IDH_DeconvolutionWindow = IDH_MainMenus + 95,

        /// <summary>
        /// The three structure viewer entries take consecutive values: 11104, 11105 and 11106.
        /// </summary>
        IDH_StructureViewerWindow_Overview = IDH_MainMenus + 104,

        IDH_StructureViewerWindow_Structure = IDH_MainMenus + 105,

        IDH_StructureViewerWindow_Text = IDH_MainMenus + 106,

        /// <summary>
        /// 11110, the first entry after the three consecutive structure viewer values.
        /// </summary>
        IDH_SequenceEditorWindow = IDH_MainMenus + 110,

        /// <summary>
        /// 11115. The next entry skips to 11125, so 11120 is not used by any member.
        /// </summary>
        IDH_SequenceViewerWindow = IDH_MainMenus + 115,

        /// <summary>
        /// 11125, after a gap at 11120.
        /// </summary>
        IDH_DigestListWindow = IDH_MainMenus + 125,

        /// <summary>
        /// 11130. The next offset jumps by 10 to 11140 instead of 5.
        /// </summary>
        IDH_DifferenceResultsWindow = IDH_MainMenus + 130,

        /// <summary>
        /// 11140, reached by a jump of 10 from the difference results window.
        /// </summary>
        IDH_HeatmapResultsWindow = IDH_MainMenus + 140,

        IDH_SpectrumIdResultsWindow = IDH_MainMenus + 140,

        /// <summary>
        /// 11145, the last step-of-5 entry before the compound result windows, which take
        /// consecutive values from 11150.
        /// </summary>
        IDH_DeconvolutionMirrorWindow = IDH_MainMenus + 145,

        /// <summary>
        /// The compound result windows use consecutive offsets from 150 to 153, which gives 11150
        /// to 11153.
        /// </summary>
        IDH_CpdChromResultWindow = IDH_MainMenus + 150,
        IDH_CpdMSSpectrumResultsWindow = IDH_MainMenus + 151,
        IDH_CpdMSMSSpectrumResultsWindow = IDH_MainMenus + 152,
        IDH_CpdOverAllChromResultsWindow = IDH_MainMenus + 153,
        /// <summary>
        /// These two table entries sit at 11160 and 11161.
        /// </summary>
        IDH_CompoundGroupTable = IDH_MainMenus + 160,
        IDH_CompoundDetailsTable = IDH_MainMenus + 161,

        /// <summary>
        /// Stands alone between the window block and the workflow block.
        /// </summary>
        IDH_IsotopeDistributionCalculator = 12000,

        #region Workflow Help

        /// <summary>
        /// Base of the integration workflow block at 13000. The MS/MS, UV and other integration
        /// pages share this base rather than having bases of their own. For example, the MS/MS
        /// overview is 13020.
        /// </summary>
        IDH_Integration_Overview = 13000,

        /// <summary>
        /// 13005. The integration pages step by 5 from the overview, with system suitability placed
        /// one above the results page.
        /// </summary>
        IDH_Integration_Integrator = IDH_Integration_Overview + 5,

        /// <summary>
        /// 13010, the chromatogram peak filter page of the base integration group.
        /// </summary>
        IDH_Integration_ChromPeakFilters = IDH_Integration_Overview + 10,

        /// <summary>
        /// 13015. System suitability takes the next number, 13016, rather than a further step of 5.
        /// </summary>
        IDH_Integration_Results = IDH_Integration_Overview + 15,

        /// <summary>
        /// 13016, one above the results page. The MS/MS group repeats this layout at 13035 and
        /// 13036.
        /// </summary>
        IDH_Integration_SystemSuitability = IDH_Integration_Overview + 16,

        /// <summary>
        /// 13020. The MS/MS pages are offsets from IDH_Integration_Overview, not from this member,
        /// so changing this member alone leaves the MS/MS pages below where they are.
        /// </summary>
        IDH_IntegrationMSMS_Overview = IDH_Integration_Overview + 20,

        /// <summary>
        /// 13025, taken from the shared integration base rather than from the MS/MS overview above
        /// it.
        /// </summary>
        IDH_IntegrationMSMS_Integrator = IDH_Integration_Overview + 25,

        /// <summary>
        /// 13030, the MS/MS chromatogram peak filter page.
        /// </summary>
        IDH_IntegrationMSMS_ChromPeakFilters = IDH_Integration_Overview + 30,

        /// <summary>
        /// 13035. The MS/MS system suitability page takes 13036, the same pattern as the base group
        /// at 13015 and 13016.
        /// </summary>
        IDH_IntegrationMSMS_Results = IDH_Integration_Overview + 35,

        /// <summary>
        /// 13036, the highest MS/MS integration value. The UV group starts four above it at 13040.
        /// </summary>
        IDH_IntegrationMSMS_SystemSuitability = IDH_Integration_Overview + 36,

        /// <summary>
        /// The UV integration entries step by 2 or fewer: 13040, 13042, 13043, 13044 and 13046.
        /// </summary>
        IDH_IntegrationUV_Overview = IDH_Integration_Overview + 40,

        /// <summary>
        /// 13042. All UV pages are offsets from the shared integration base, so the UV overview at
        /// 13040 does not carry them.
        /// </summary>
        IDH_IntegrationUV_Integrator = IDH_Integration_Overview + 42,

        /// <summary>
        /// 13043. In the UV group the suitability page comes before the peak filter page. In the
        /// base and MS/MS groups system suitability comes after results.
        /// </summary>
        IDH_IntegrationUV_Suitability = IDH_Integration_Overview + 43,

        /// <summary>
        /// 13044, between the UV suitability page at 13043 and the UV results page at 13046.
        /// </summary>
        IDH_IntegrationUV_ChromPeakFilters = IDH_Integration_Overview + 44,

        /// <summary>
        /// 13046, the last UV integration page. The other-integration group starts at 13050.
        /// </summary>
        IDH_IntegrationUV_Results = IDH_Integration_Overview + 46,

        /// <summary>
        /// 13050. The other-integration pages step by 2, giving 13052, 13054 and 13056.
        /// </summary>
        IDH_IntegrationOther_Overview = IDH_Integration_Overview + 50,

        /// <summary>
        /// 13052, the first of the other-integration pages at steps of 2.
        /// </summary>
        IDH_IntegrationOther_Integrator = IDH_Integration_Overview + 52,

        /// <summary>
        /// 13054, between the other-integration integrator at 13052 and results at 13056.
        /// </summary>
        IDH_IntegrationOther_ChromPeakFilters = IDH_Integration_Overview + 54,

        /// <summary>
        /// 13056. Smoothing follows at 13060, still taken from the same integration base.
        /// </summary>
        IDH_IntegrationOther_Results = IDH_Integration_Overview + 56,



        /// <summary>
        /// Smoothing, mass exclusion, signal-to-noise, user chromatograms and delay time continue
        /// from the same base. They run from 13060 to 13080.
        /// </summary>
        IDH_SmoothChromatogram_Smooth = IDH_Integration_Overview + 60,

        /// <summary>
        /// 13065, the mass exclusion list, still an offset from the integration base.
        /// </summary>
        IDH_ExcludeMasses_MassExclusionList = IDH_Integration_Overview + 65,

        /// <summary>
        /// 13070. Signal-to-noise stays in the step-of-5 run that ends at 13080.
        /// </summary>
        IDH_SignalToNoise_SignalToNoise = IDH_Integration_Overview + 70,

        /// <summary>
        /// 13075, the user-defined chromatogram page.
        /// </summary>
        IDH_UserDefinedChromatograms_UserDefinedChromatograms = IDH_Integration_Overview + 75,

        /// <summary>
        /// 13080, the last value taken from IDH_Integration_Overview. The extraction overview is
        /// fixed at 13085 rather than derived, so moving the integration base would leave 13085 in
        /// place and could make the two blocks overlap.
        /// </summary>
        IDH_Chromatogram_DelayTime = IDH_Integration_Overview + 80,

        /// <summary>
        /// Fixed at 13085, five above the delay-time entry at 13080. The extraction entries then
        /// run in steps of 5, up to 13140.
        /// </summary>
        IDH_ExtractMS_Overview = 13085,

        /// <summary>
        /// 13090, the first offset from the extraction overview.
        /// </summary>
        IDH_ExtractMS_Manual = IDH_ExtractMS_Overview + 5,

        /// <summary>
        /// 13095. The MS extraction pages keep a step of 5 up to the charge state page at 13110.
        /// </summary>
        IDH_ExtractMS_ExtractPeakSpectrum = IDH_ExtractMS_Overview + 10,

        /// <summary>
        /// 13100, the MS peak location page.
        /// </summary>
        IDH_ExtractMS_MSPeakLocation = IDH_ExtractMS_Overview + 15,

        /// <summary>
        /// 13105, the MS peak filter page.
        /// </summary>
        IDH_ExtractMS_MSPeakFilters = IDH_ExtractMS_Overview + 20,

        /// <summary>
        /// 13110, the last MS page before the MS/MS extraction overview at 13115.
        /// </summary>
        IDH_ExtractMS_ChargeStateAssignment = IDH_ExtractMS_Overview + 25,

        /// <summary>
        /// 13115. Like the MS/MS integration pages, the MS/MS extraction pages are offsets from the
        /// MS extraction overview, not from this member.
        /// </summary>
        IDH_ExtractMSMS_Overview = IDH_ExtractMS_Overview + 30,

        /// <summary>
        /// 13120, the first MS/MS extraction page, measured from the MS extraction base.
        /// </summary>
        IDH_ExtractMSMS_ExtractPeakSpectrum = IDH_ExtractMS_Overview + 35,

        /// <summary>
        /// 13125, the MS/MS peak location page.
        /// </summary>
        IDH_ExtractMSMS_MSPeakLocation = IDH_ExtractMS_Overview + 40,

        /// <summary>
        /// 13130, the MS/MS peak filter page.
        /// </summary>
        IDH_ExtractMSMS_PeakFilters = IDH_ExtractMS_Overview + 45,

        /// <summary>
        /// 13135, one step below the UV extraction page.
        /// </summary>
        IDH_ExtractMSMS_ChargeStateAssignment = IDH_ExtractMS_Overview + 50,

        /// <summary>
        /// 13140, the last extraction value. The deconvolution overview is fixed at 13144 rather
        /// than derived from this entry, so the two do not move together.
        /// </summary>
        IDH_ExtractUV_ExtractPeakSpectrum = IDH_ExtractMS_Overview + 55,

        /// <summary>
        /// Fixed at 13144, four above the last extraction entry at 13140. Its first three pages
        /// follow at 13145 to 13147.
        /// </summary>
        IDH_Deconvolution_Overview = 13144,

        /// <summary>
        /// 13145. The first three deconvolution pages are consecutive, up to 13147, so the
        /// find-compound deconvolution overview can sit at 13148.
        /// </summary>
        IDH_Deconvolution_Deconvolute = IDH_Deconvolution_Overview + 1,

        /// <summary>
        /// 13146, the middle page of the three consecutive deconvolution pages.
        /// </summary>
        IDH_Deconvolution_Results = IDH_Deconvolution_Overview + 2,

        /// <summary>
        /// 13147. The later deconvolution pages at 13159 and 13161 skip past the find-compound and
        /// Ri deconvolution values.
        /// </summary>
        IDH_Deconvolution_Advanced = IDH_Deconvolution_Overview + 3,

        /// <summary>
        /// These two deconvolution offsets give 13159 and 13161.
        /// </summary>
        IDH_Deconvolution_PeakModeling = IDH_Deconvolution_Overview + 15,

        IDH_Deconvolution_MaximumEntropy = IDH_Deconvolution_Overview + 17,

        /// <summary>
        /// Fixed at 13148, directly after the first three deconvolution pages. Its pages run 13149
        /// to 13153, then 13162 to 13164.
        /// </summary>
        IDH_FindCompoundDeconvolution_Overview = 13148,

        /// <summary>
        /// 13149. The find-compound deconvolution pages are consecutive up to 13153, which leaves
        /// 13154 free for the Ri deconvolution overview.
        /// </summary>
        IDH_FindCompoundDeconvolution_Integrator = IDH_FindCompoundDeconvolution_Overview + 1,

        /// <summary>
        /// 13150, the chromatogram peak filter page of find-compound deconvolution.
        /// </summary>
        IDH_FindCompoundDeconvolution_ChromPeakFilters = IDH_FindCompoundDeconvolution_Overview + 2,

        /// <summary>
        /// 13151, the deconvolute page.
        /// </summary>
        IDH_FindCompoundDeconvolution_Deconvolute = IDH_FindCompoundDeconvolution_Overview + 3,

        /// <summary>
        /// 13152, the results page.
        /// </summary>
        IDH_FindCompoundDeconvolution_Results = IDH_FindCompoundDeconvolution_Overview + 4,

        /// <summary>
        /// 13153, the last consecutive page in this group before the Ri deconvolution overview at
        /// 13154.
        /// </summary>
        IDH_FindCompoundDeconvolution_Advanced = IDH_FindCompoundDeconvolution_Overview + 5,

        /// <summary>
        /// 13162. The jump to +14 steps over 13154 to 13161, which are taken by the Ri
        /// deconvolution group, the mzData overview and the two later deconvolution pages.
        /// </summary>
        IDH_FindCompoundDeconvolution_MaximumEntropy = IDH_FindCompoundDeconvolution_Overview + 14,

        /// <summary>
        /// 13163, one above the maximum entropy page of this group.
        /// </summary>
        IDH_FindCompoundDeconvolution_TimeBound = IDH_FindCompoundDeconvolution_Overview + 15,

        /// <summary>
        /// 13164, the last find-compound deconvolution value. The first mzData page follows at
        /// 13165.
        /// </summary>
        IDH_FindCompoundDeconvolution_TimeBoundRanges = IDH_FindCompoundDeconvolution_Overview + 16,

        /// <summary>
        /// Fixed at 13154. Its four pages take 13155 to 13158.
        /// </summary>
        IDH_RiDeconvolution_Overview = 13154,

        /// <summary>
        /// 13155. The Ri deconvolution pages are consecutive from here to 13158, one below the peak
        /// modeling page at 13159.
        /// </summary>
        IDH_RiDeconvolution_PeakLocation = IDH_RiDeconvolution_Overview + 1,

        /// <summary>
        /// 13156, the Ri peak filter page.
        /// </summary>
        IDH_RiDeconvolution_PeakFilters = IDH_RiDeconvolution_Overview + 2,

        /// <summary>
        /// 13157, the Ri ion species page.
        /// </summary>
        IDH_RiDeconvolution_IonSpecies = IDH_RiDeconvolution_Overview + 3,

        /// <summary>
        /// 13158, the last Ri deconvolution page.
        /// </summary>
        IDH_RiDeconvolution_ChargeState = IDH_RiDeconvolution_Overview + 4,

        /// <summary>
        /// Derived from the preceding overview rather than fixed, so it equals 13160. The mzData
        /// pages below add to this value: 13165 up to 13195.
        /// </summary>
        IDH_MzDataOptions_Overview = IDH_RiDeconvolution_Overview + 6,

        /// <summary>
        /// 13165. The mzData overview is itself derived from IDH_RiDeconvolution_Overview, so each
        /// mzData page moves if that Ri base moves, two levels up the chain.
        /// </summary>
        IDH_MzDataOptions_MzDataOptions = IDH_MzDataOptions_Overview + 5,

        /// <summary>
        /// 13166, one above the mzData options page rather than a step of 5.
        /// </summary>
        IDH_MzDataOptions_MzDataSettings = IDH_MzDataOptions_Overview + 6,

        /// <summary>
        /// 13170. The mzData pages return to a step of 5 from here.
        /// </summary>
        IDH_MzDataOptions_BrowseButton = IDH_MzDataOptions_Overview + 10,

        /// <summary>
        /// 13175, the mzData peak location page.
        /// </summary>
        IDH_MzDataOptions_PeakLocation = IDH_MzDataOptions_Overview + 15,

        /// <summary>
        /// 13180, the mzData peak filter page.
        /// </summary>
        IDH_MzDataOptions_PeakFilters = IDH_MzDataOptions_Overview + 20,

        /// <summary>
        /// 13185, the mzData charge state assignment page.
        /// </summary>
        IDH_MzDataOptions_ChargeStateAssignment = IDH_MzDataOptions_Overview + 25,

        /// <summary>
        /// 13190, the MS/MS peak filter page of the mzData group.
        /// </summary>
        IDH_MzDataOptions_MSMSPeakFilters = IDH_MzDataOptions_Overview + 30,

        /// <summary>
        /// 13195, the last mzData page. The manual MS/MS block is fixed at 13200, five above it.
        /// </summary>
        IDH_MzDataOptions_MSMSChargeStateAssignment = IDH_MzDataOptions_Overview + 35,

        /// <summary>
        /// Fixed at 13200. Its pages step by 5, with a final +27 that gives 13227.
        /// </summary>
        IDH_FindCompoundManualMSMS_Overview = 13200,

        /// <summary>
        /// 13205, the first offset from the manual MS/MS overview.
        /// </summary>
        IDH_FindCompoundManualMSMS_Integrator = IDH_FindCompoundManualMSMS_Overview + 5,

        /// <summary>
        /// 13210, the processing page.
        /// </summary>
        IDH_FindCompoundManualMSMS_Processing = IDH_FindCompoundManualMSMS_Overview + 10,

        /// <summary>
        /// 13215. This member uses a shorter ManMSMS spelling in its name but is still an offset
        /// from the manual MS/MS overview.
        /// </summary>
        IDH_FindCompoundManMSMS_PeakFilters = IDH_FindCompoundManualMSMS_Overview + 15,

        /// <summary>
        /// 13220, the peak spectrum page.
        /// </summary>
        IDH_FindCompoundManualMSMS_PeakSpectrum = IDH_FindCompoundManualMSMS_Overview + 20,

        /// <summary>
        /// 13225. The advanced page takes +27 rather than +30, leaving 13228 and 13229 free below
        /// the auto MS/MS overview at 13230.
        /// </summary>
        IDH_FindCompoundManualMSMS_Results = IDH_FindCompoundManualMSMS_Overview + 25,

        /// <summary>
        /// 13227, the last value of the manual MS/MS block.
        /// </summary>
        IDH_FindCompoundManualMSMS_Advanced = IDH_FindCompoundManualMSMS_Overview + 27,

        /// <summary>
        /// Fixed at 13230. Its pages are 13235, 13240 and 13245.
        /// </summary>
        IDH_FindCompoundAutoMSMS_Overview = 13230,

        /// <summary>
        /// 13235, the first page of the auto MS/MS block.
        /// </summary>
        IDH_FindCompoundAutoMSMS_Processing = IDH_FindCompoundAutoMSMS_Overview + 5,

        /// <summary>
        /// 13240, the mass exclusion page of auto MS/MS.
        /// </summary>
        IDH_FindCompoundAutoMSMS_ExcludeMasses = IDH_FindCompoundAutoMSMS_Overview + 10,

        /// <summary>
        /// 13245. The MassHunter find-compound overview is fixed at 13250, five above it.
        /// </summary>
        IDH_FindCompoundAutoMSMS_Results = IDH_FindCompoundAutoMSMS_Overview + 15,

        /// <summary>
        /// Fixed at 13250. Most pages are offsets from this overview, but the mass filter entry is
        /// chained off the compound filter entry.
        /// </summary>
        IDH_FindCompoundMassHunter_Overview = 13250,

        /// <summary>
        /// 13255, the extraction page.
        /// </summary>
        IDH_FindCompoundMassHunter_Extraction = IDH_FindCompoundMassHunter_Overview + 5,

        /// <summary>
        /// 13260, the charge state page.
        /// </summary>
        IDH_FindCompoundMassHunter_ChargeState = IDH_FindCompoundMassHunter_Overview + 10,

        /// <summary>
        /// 13265, the ion species page.
        /// </summary>
        IDH_FindCompoundMassHunter_IonSpecies = IDH_FindCompoundMassHunter_Overview + 15,

        /// <summary>
        /// 13270. The mass filter entry below is chained off this member, so moving this offset
        /// also moves it.
        /// </summary>
        IDH_FindCompoundMassHunter_CompoundFilters = IDH_FindCompoundMassHunter_Overview + 20,

        /// <summary>
        /// Chained off the compound filter entry (13270), so this is 13271. Moving the compound
        /// filter entry also moves this one.
        /// </summary>
        IDH_FindCompoundMassHunter_MassFilters = IDH_FindCompoundMassHunter_CompoundFilters + 1,

        /// <summary>
        /// 13275. The mass defect page goes back to offsets from the overview, after the chained
        /// mass filter entry.
        /// </summary>
        IDH_FindCompoundMassHunter_MassDefect = IDH_FindCompoundMassHunter_Overview + 25,

        /// <summary>
        /// 13277, two above the mass defect page.
        /// </summary>
        IDH_FindCompoundMassHunter_PeakFilters = IDH_FindCompoundMassHunter_Overview + 27,

        /// <summary>
        /// 13280, the results page.
        /// </summary>
        IDH_FindCompoundMassHunter_Results = IDH_FindCompoundMassHunter_Overview + 30,

        /// <summary>
        /// 13282. The advanced page follows at 13285, the highest value from this overview.
        /// </summary>
        IDH_FindCompoundMassHunter_LMFE = IDH_FindCompoundMassHunter_Overview + 32,

        /// <summary>
        /// 13285. The search database overview is fixed at 13310, so 13286 to 13309 are not taken
        /// by any member.
        /// </summary>
        IDH_FindCompoundMassHunter_Advanced = IDH_FindCompoundMassHunter_Overview + 35,

        /// <summary>
        /// Fixed at 13310. Its pages run from 13315 to 13335.
        /// </summary>
        IDH_FindCompoundSearchDB_Overview = 13310,

        /// <summary>
        /// 13315, the search criteria page.
        /// </summary>
        IDH_FindCompoundSearchDB_SearchCriteria = IDH_FindCompoundSearchDB_Overview + 5,

        /// <summary>
        /// 13317, the database location page, placed two above the search criteria page.
        /// </summary>
        IDH_FindCompoundSearchDB_DBLocation = IDH_FindCompoundSearchDB_Overview + 7,

        /// <summary>
        /// 13320, the peak limit page.
        /// </summary>
        IDH_FindCompoundSearchDB_PeakLimits = IDH_FindCompoundSearchDB_Overview + 10,

        /// <summary>
        /// 13325. The positive and negative ion species pages are one step of 5 apart.
        /// </summary>
        IDH_FindCompoundSearchDB_PositivePossibleIonSpecies = IDH_FindCompoundSearchDB_Overview + 15,

        /// <summary>
        /// 13330, the negative ion species page.
        /// </summary>
        IDH_FindCompoundSearchDB_NegativePossibleIonSpecies = IDH_FindCompoundSearchDB_Overview + 20,

        /// <summary>
        /// 13332. Scoring and search mode take consecutive numbers, 13332 and 13333.
        /// </summary>
        IDH_FindCompoundSearchDB_Scoring = IDH_FindCompoundSearchDB_Overview + 22,

        /// <summary>
        /// 13333, one above the scoring page.
        /// </summary>
        IDH_FindCompoundSearchDB_SearchMode = IDH_FindCompoundSearchDB_Overview + 23,

        /// <summary>
        /// 13335, the last search database page.
        /// </summary>
        IDH_FindCompoundSearchDB_SearchResults = IDH_FindCompoundSearchDB_Overview + 25,

        /// <summary>
        /// Fixed at 13340. Its pages run from 13345 to 13358.
        /// </summary>
        IDH_CalculateFormulas_Overview = 13340,

        /// <summary>
        /// 13345, the species page of the formula calculation group.
        /// </summary>
        IDH_CalculateFormulas_Species = IDH_CalculateFormulas_Overview + 5,

        /// <summary>
        /// 13350, the limits page.
        /// </summary>
        IDH_CalculateFormulas_Limits = IDH_CalculateFormulas_Overview + 10,

        /// <summary>
        /// 13355. Scoring and fragment formula pages follow closely at 13357 and 13358.
        /// </summary>
        IDH_CalculateFormulas_ChargeStateAssignment = IDH_CalculateFormulas_Overview + 15,

        /// <summary>
        /// 13357, between the charge state page and the fragment formula page.
        /// </summary>
        IDH_CalculateFormulas_Scoring = IDH_CalculateFormulas_Overview + 17,

        /// <summary>
        /// 13358, the last formula calculation page. The common report overview is fixed at 13360.
        /// </summary>
        IDH_CalculateFormulas_FragmentFormulas = IDH_CalculateFormulas_Overview + 18,

        /// <summary>
        /// Fixed at 13360. The analysis, compound and report selection pages also derive from it,
        /// with offsets up to +25 (13385).
        /// </summary>
        IDH_CommonReport_Overview = 13360,

        /// <summary>
        /// 13365, the template selection page.
        /// </summary>
        IDH_CommonReport_TemplateSelection = IDH_CommonReport_Overview + 5,

        /// <summary>
        /// 13370, the common report settings page.
        /// </summary>
        IDH_CommonReport_Common = IDH_CommonReport_Overview + 10,

        /// <summary>
        /// 13375. The analysis and compound report pages share the common report base, so the three
        /// report groups form one numbered run.
        /// </summary>
        IDH_AnalysisReport_AnalysisOptions = IDH_CommonReport_Overview + 15,

        /// <summary>
        /// 13380, the compound report options page, still taken from the common report base.
        /// </summary>
        IDH_CompoundReport_CompoundOptions = IDH_CommonReport_Overview + 20,

        /// <summary>
        /// 13385, the last value taken from the common report base.
        /// </summary>
        IDH_ReportSelection_ReportOptions = IDH_CommonReport_Overview + 25,

        /// <summary>
        /// Fixed at 13395. Scripts, file save and retention time pages derive from it, up to 13410.
        /// </summary>
        IDH_ExtractionOptions_Options = 13395,

        /// <summary>
        /// 13396. The chromatogram and spectrum options take the two numbers right after the
        /// extraction options base.
        /// </summary>
        IDH_ExtractionOptions_ChromOptions = IDH_ExtractionOptions_Options + 1,

        /// <summary>
        /// 13397, one above the chromatogram options page.
        /// </summary>
        IDH_ExtractionOptions_SpectrumOptions = IDH_ExtractionOptions_Options + 2,

        /// <summary>
        /// 13400. The load scripts page is an offset from the extraction options base, not from a
        /// script base of its own.
        /// </summary>
        IDH_Scripts_LoadScripts = IDH_ExtractionOptions_Options + 5,

        /// <summary>
        /// 13402, the file save options page, between the two script pages.
        /// </summary>
        IDH_FileSaveOptions = IDH_ExtractionOptions_Options + 7,

        /// <summary>
        /// 13405, the automation scripts page.
        /// </summary>
        IDH_Scripts_AutomationScripts = IDH_ExtractionOptions_Options + 10,

        /// <summary>
        /// 13410, the last value taken from the extraction options base.
        /// </summary>
        IDH_Automation_RetentionTimes = IDH_ExtractionOptions_Options + 15,

        /// <summary>
        /// A standalone fixed value of 13415, not tied to any base.
        /// </summary>
        IDH_MassListOptions_Options = 13415,

        /// <summary>
        /// Fixed at 13420. The mass list chromatogram pages run from 13425 to 13455.
        /// </summary>
        IDH_MassListChromatograms_Overview = 13420,

        /// <summary>
        /// 13425, the first page of the mass list chromatogram group.
        /// </summary>
        IDH_MassListChromatograms_Selection = IDH_MassListChromatograms_Overview + 5,

        /// <summary>
        /// 13430, the base peak chromatogram exclusion page.
        /// </summary>
        IDH_MassListChromatograms_BPCExclusion = IDH_MassListChromatograms_Overview + 10,

        /// <summary>
        /// 13435, the delay time page.
        /// </summary>
        IDH_MassListChromatograms_DelayTime = IDH_MassListChromatograms_Overview + 15,

        /// <summary>
        /// 13438. The integration overview is placed three above the delay time page, and the MS,
        /// UV and other integration pages follow more closely.
        /// </summary>
        IDH_MassListChromatograms_IntegrationOverview = IDH_MassListChromatograms_Overview + 18,

        /// <summary>
        /// 13440, the MS integration page.
        /// </summary>
        IDH_MassListChromatograms_MSIntegration = IDH_MassListChromatograms_Overview + 20,

        /// <summary>
        /// 13442, the MS peaks page.
        /// </summary>
        IDH_MassListChromatograms_MSPeaks = IDH_MassListChromatograms_Overview + 22,

        /// <summary>
        /// 13444. The three UV pages are consecutive, 13444 to 13446.
        /// </summary>
        IDH_MassListChromatograms_UVIntegration = IDH_MassListChromatograms_Overview + 24,

        /// <summary>
        /// 13445, the UV suitability page.
        /// </summary>
        IDH_MassListChromatograms_UVSuitability = IDH_MassListChromatograms_Overview + 25,

        /// <summary>
        /// 13446, the last of the three consecutive UV pages.
        /// </summary>
        IDH_MassListChromatograms_UVPeaks = IDH_MassListChromatograms_Overview + 26,

        /// <summary>
        /// 13450, back to a step of 5.
        /// </summary>
        IDH_MassListChromatograms_OtherIntegration = IDH_MassListChromatograms_Overview + 30,

        /// <summary>
        /// 13455. The mass list mass spectra overview is fixed at 13460.
        /// </summary>
        IDH_MassListChromatograms_OtherPeaks = IDH_MassListChromatograms_Overview + 35,

        /// <summary>
        /// Fixed at 13460. Its pages are 13465, 13470 and 13472.
        /// </summary>
        IDH_MassListMassSpectra_Overview = 13460,

        /// <summary>
        /// 13465, the peak spectrum page.
        /// </summary>
        IDH_MassListMassSpectra_PeakSpectrum = IDH_MassListMassSpectra_Overview + 5,

        /// <summary>
        /// 13470, the peak location page.
        /// </summary>
        IDH_MassListMassSpectra_PeakLocation = IDH_MassListMassSpectra_Overview + 10,

        /// <summary>
        /// 13472. This identification page is an offset from the mass spectra overview, so it moves
        /// with that overview.
        /// </summary>
        IDH_MassListIdentification_Options = IDH_MassListMassSpectra_Overview + 12,

        /// <summary>
        /// Fixed at 13475. Its pages run up to 13492.
        /// </summary>
        IDH_MassListFormulas_Overview = 13475,

        /// <summary>
        /// 13480, the allowed species page.
        /// </summary>
        IDH_MassListFormulas_AllowedSpecies = IDH_MassListFormulas_Overview + 5,

        /// <summary>
        /// 13485, the limits page.
        /// </summary>
        IDH_MassListFormulas_Limits = IDH_MassListFormulas_Overview + 10,

        /// <summary>
        /// 13490. Scoring is two above it at 13492.
        /// </summary>
        IDH_MassListFormulas_MSChargeState = IDH_MassListFormulas_Overview + 15,

        /// <summary>
        /// 13492, the last mass list formula page. The mass list extraction options entry is fixed
        /// at 13498.
        /// </summary>
        IDH_MassListFormulas_Scoring = IDH_MassListFormulas_Overview + 17,

        /// <summary>
        /// A standalone fixed value of 13498.
        /// </summary>
        IDH_MassListExtractionOptions_Options = 13498,

        /// <summary>
        /// Fixed at 13500. The report and automation sub-blocks chain off it below.
        /// </summary>
        IDH_MassListSearchDB_Overview = 13500,

        /// <summary>
        /// 13505, the search criteria page of the mass list search.
        /// </summary>
        IDH_MassListSearchDB_Criteria = IDH_MassListSearchDB_Overview + 5,

        /// <summary>
        /// 13507. It sits two above the search criteria page, the same layout as the find-compound
        /// search database block at 13315 and 13317.
        /// </summary>
        IDH_MassListSearchDB_DBLocation = IDH_MassListSearchDB_Overview + 7,

        /// <summary>
        /// 13510, the positive ion page.
        /// </summary>
        IDH_MassListSearchDB_PositiveIons = IDH_MassListSearchDB_Overview + 10,

        /// <summary>
        /// 13515. Results and scoring follow one apart at 13516 and 13517.
        /// </summary>
        IDH_MassListSearchDB_NegativeIons = IDH_MassListSearchDB_Overview + 15,

        /// <summary>
        /// 13516, the search results page.
        /// </summary>
        IDH_MassListSearchDB_Results = IDH_MassListSearchDB_Overview + 16,

        /// <summary>
        /// 13517, the last offset from the search overview before the report overview at +18.
        /// </summary>
        IDH_MassListScoring_Scoring = IDH_MassListSearchDB_Overview + 17,

        /// <summary>
        /// Derived from the search database overview: 13500 + 18 = 13518. The report pages chain
        /// from this value.
        /// </summary>
        IDH_MassListReport_Overview = IDH_MassListSearchDB_Overview + 18,

        /// <summary>
        /// 13519. The report pages are consecutive from the report overview.
        /// </summary>
        IDH_MassListReport_Options = IDH_MassListReport_Overview + 1,

        /// <summary>
        /// 13520, the common report page.
        /// </summary>
        IDH_MassListReport_Common = IDH_MassListReport_Overview + 2,

        /// <summary>
        /// 13521, the template selection page.
        /// </summary>
        IDH_MassListReport_TemplateSelection = IDH_MassListReport_Overview + 3,

        /// <summary>
        /// 13522, the worklist options page. The automation overview follows at 13523.
        /// </summary>
        IDH_MassListReport_WorklistOptions = IDH_MassListReport_Overview + 4,

        /// <summary>
        /// Chained off the report overview: 13518 + 5 = 13523. Its three pages are 13524 to 13526.
        /// </summary>
        IDH_MassListAutomation_Overview = IDH_MassListReport_Overview + 5,

        IDH_MassListAutomation_LoadScripts = IDH_MassListAutomation_Overview + 1,

        IDH_MassListAutomation_AutomationScripts = IDH_MassListAutomation_Overview + 2,

        IDH_MassListAutomation_RetentionTimes = IDH_MassListAutomation_Overview + 3,

        /// <summary>
        /// Fixed at 13530. The find-by-ion entries are interleaved with this block, at 13531, 13541
        /// and 13558.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_Overview = 13530,
        /// <summary>
        /// 13531. Each find-by-ion entry takes the number just above its formula counterpart:
        /// overview 13530/13531 and matching 13540/13541.
        /// </summary>
        IDH_FindByIonOptions_Overview = IDH_FindCompoundsFormulaOptions_Overview + 1,
        /// <summary>
        /// 13535, the source page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_Source = IDH_FindCompoundsFormulaOptions_Overview + 5,

        /// <summary>
        /// 13540. The find-by-ion matching page takes 13541, one above it.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_Matching = IDH_FindCompoundsFormulaOptions_Overview + 10,
        /// <summary>
        /// 13541, the find-by-ion matching page, one above the formula matching page.
        /// </summary>
        IDH_FindByIonOptions_Matching = IDH_FindCompoundsFormulaOptions_Overview + 11,

        /// <summary>
        /// 13545, the positive ion page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_PositiveIons = IDH_FindCompoundsFormulaOptions_Overview + 15,

        /// <summary>
        /// 13550, the negative ion page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_NegativeIons = IDH_FindCompoundsFormulaOptions_Overview + 20,

        /// <summary>
        /// 13552, the scoring page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_Scoring = IDH_FindCompoundsFormulaOptions_Overview + 22,

        /// <summary>
        /// 13555. The results filter, fragment ion and find-by-ion results filter pages follow at
        /// 13556 to 13558.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_Results = IDH_FindCompoundsFormulaOptions_Overview + 25,

        /// <summary>
        /// 13556, the results filter page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_ResultsFilter = IDH_FindCompoundsFormulaOptions_Overview + 26,

        /// <summary>
        /// 13557, the fragment ion page.
        /// </summary>
        IDH_FindCompoundsFormulaOptions_FragmentIons = IDH_FindCompoundsFormulaOptions_Overview + 27,

        /// <summary>
        /// 13558, the find-by-ion results filter page. It sits two above the formula results filter
        /// at 13556, with the fragment ion page between them.
        /// </summary>
        IDH_FindByIonOptions_ResultsFilter = IDH_FindCompoundsFormulaOptions_Overview + 28,
        /// <summary>
        /// Falls at 13559, the last offset used from this base.
        /// </summary>
        IDH_CompoundGroupFilter = IDH_FindCompoundsFormulaOptions_Overview + 29,

        /// <summary>
        /// Fixed at 13560. Its entries are 13562, 13565, 13570 and 13571.
        /// </summary>
        IDH_FindCompoundsFormulaChromatograms_Overview = 13560,

        /// <summary>
        /// 13562, the EIC smoothing page.
        /// </summary>
        IDH_FindCompoundsFormulaChromatograms_EICSmoothing = IDH_FindCompoundsFormulaChromatograms_Overview + 2,

        /// <summary>
        /// 13565, the EIC integration page.
        /// </summary>
        IDH_FindCompoundsFormulaChromatograms_EICIntegrations = IDH_FindCompoundsFormulaChromatograms_Overview + 5,

        /// <summary>
        /// 13570. The find-by-ion peak filter page takes 13571, one above it.
        /// </summary>
        IDH_FindCompoundsFormulaChromatograms_EICPeakFilters = IDH_FindCompoundsFormulaChromatograms_Overview + 10,

        /// <summary>
        /// 13571, the find-by-ion peak filter page, one above the formula peak filter page.
        /// </summary>
        IDH_FindByIonChromatograms_EICPeakFilters = IDH_FindCompoundsFormulaChromatograms_Overview + 11,

        /// <summary>
        /// Fixed at 13575. Its entries run from 13580 to 13597.
        /// </summary>
        IDH_FindCompoundsFormulaMassSpectra_Overview = 13575,

        /// <summary>
        /// 13580, the peak spectrum page.
        /// </summary>
        IDH_FindCompoundsFormulaMassSpectra_PeakSpectrum = IDH_FindCompoundsFormulaMassSpectra_Overview + 5,

        /// <summary>
        /// 13585, the peak location page.
        /// </summary>
        IDH_FindCompoundsFormulaMassSpectra_PeakLocation = IDH_FindCompoundsFormulaMassSpectra_Overview + 10,

        /// <summary>
        /// 13590, the peak filter page.
        /// </summary>
        IDH_FindCompoundsFormulaMassSpectra_PeakFilters = IDH_FindCompoundsFormulaMassSpectra_Overview + 15,

        /// <summary>
        /// 13595, the charge state page.
        /// </summary>
        IDH_FindCompoundsFormulaMassSpectra_ChargeState = IDH_FindCompoundsFormulaMassSpectra_Overview + 20,

        /// <summary>
        /// 13596. This page and the next, 13597, are compound group filter pages placed after the
        /// charge state page. IDH_CompoundGroupFilter at 13559 is a separate value.
        /// </summary>
        IDH_CompoundGroupFilterMFE = IDH_FindCompoundsFormulaMassSpectra_Overview + 21,
        IDH_CompoundGroupFilterFbFFbI = IDH_FindCompoundsFormulaMassSpectra_Overview + 22,

        /// <summary>
        /// A standalone fixed value of 13610.
        /// </summary>
        IDH_CompoundProcessingResults_Options = 13610,

        /// <summary>
        /// Fixed at 13615. Its pages run from 13620 to 13635.
        /// </summary>
        IDH_CompoundProcessingOptions_Overview = 13615,

        /// <summary>
        /// 13620, the compound processing options page.
        /// </summary>
        IDH_CompoundProcessingOptions_Options = IDH_CompoundProcessingOptions_Overview + 5,

        /// <summary>
        /// 13625. The member name is spelled Chromatorams, and code that refers to it must use that
        /// spelling exactly.
        /// </summary>
        IDH_CompoundProcessingOptions_AdditionalChromatorams = IDH_CompoundProcessingOptions_Overview + 10,

        /// <summary>
        /// 13630, the base peak chromatogram exclusion page.
        /// </summary>
        IDH_CompoundProcessingOptions_BPCExclusions = IDH_CompoundProcessingOptions_Overview + 15,

        /// <summary>
        /// 13635. The compound processing report page is an offset from the processing options
        /// overview, so it moves with that overview.
        /// </summary>
        IDH_CompoundProcessingReport_Options = IDH_CompoundProcessingOptions_Overview + 20,

        /// <summary>
        /// Fixed at 13650. Its pages run from 13655 to 13670.
        /// </summary>
        IDH_SequenceMatching_Overview = 13650,

        /// <summary>
        /// 13655, the sequence matching options page.
        /// </summary>
        IDH_SequenceMatching_Options = IDH_SequenceMatching_Overview + 5,

        /// <summary>
        /// 13660, the sequences page.
        /// </summary>
        IDH_SequenceMatching_Sequences = IDH_SequenceMatching_Overview + 10,

        /// <summary>
        /// 13665. Scoring takes the next number, 13666, rather than a step of 5.
        /// </summary>
        IDH_SequenceMatching_MassMatching = IDH_SequenceMatching_Overview + 15,

        /// <summary>
        /// 13666, one above the mass matching page.
        /// </summary>
        IDH_SequenceMatching_Scoring = IDH_SequenceMatching_Overview + 16,

        /// <summary>
        /// 13670, the last sequence matching page.
        /// </summary>
        IDH_SequenceMatching_Results = IDH_SequenceMatching_Overview + 20,

        /// <summary>
        /// Fixed at 13680. Its pages run from 13685 to 13717.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_Overview = 13680,

        /// <summary>
        /// 13685, the sample purity options page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_Options = IDH_FindCompoundsFormulaSamplePurity_Overview + 5,

        /// <summary>
        /// 13690, the delay time page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_DelayTime = IDH_FindCompoundsFormulaSamplePurity_Overview + 10,

        /// <summary>
        /// 13695, the mass exclusion page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_ExcludeMasses = IDH_FindCompoundsFormulaSamplePurity_Overview + 15,

        /// <summary>
        /// 13700. The three peak pages use steps of 5, from 13700 to 13710.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_MSPeaks = IDH_FindCompoundsFormulaSamplePurity_Overview + 20,

        /// <summary>
        /// 13705, the UV peaks page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_UVPeaks = IDH_FindCompoundsFormulaSamplePurity_Overview + 25,

        /// <summary>
        /// 13710. The three integration pages follow at even offsets, 13712 to 13716.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_ADCPeaks = IDH_FindCompoundsFormulaSamplePurity_Overview + 30,

        /// <summary>
        /// 13712, the MS integration page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_MSIntegration = IDH_FindCompoundsFormulaSamplePurity_Overview + 32,

        /// <summary>
        /// 13714, the UV integration page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_UVIntegration = IDH_FindCompoundsFormulaSamplePurity_Overview + 34,

        /// <summary>
        /// 13716, the ADC integration page.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_ADCIntegration = IDH_FindCompoundsFormulaSamplePurity_Overview + 36,

        /// <summary>
        /// 13717, the last sample purity page. The export list entry is fixed at 13720.
        /// </summary>
        IDH_FindCompoundsFormulaSamplePurity_UVSuitability = IDH_FindCompoundsFormulaSamplePurity_Overview + 37,

        /// <summary>
        /// A standalone fixed value of 13720.
        /// </summary>
        IDH_ExportList_ExportList = 13720,

        /// <summary>
        /// Fixed at 13730. The CEF, CSV, MGF and wizard entries also derive from it, up to +41
        /// (13771).
        /// </summary>
        IDH_ASROptions_Overview = 13730,
        /// <summary>
        /// 13735. The options and settings pages take consecutive numbers.
        /// </summary>
        IDH_ASROptions_ASROptions = IDH_ASROptions_Overview + 5,
        /// <summary>
        /// 13736, one above the ASR options page.
        /// </summary>
        IDH_ASROptions_ASRSettings = IDH_ASROptions_Overview + 6,


        /// <summary>
        /// 13739. The CEF options page is an offset from the ASR base, so it moves when that base
        /// moves.
        /// </summary>
        IDH_CEFOptions_CEFOptions = IDH_ASROptions_Overview + 9,

        /// <summary>
        /// 13740, one above the CEF options page.
        /// </summary>
        IDH_SummaryCSVOptions_SummaryCSVOptions = IDH_ASROptions_Overview + 10,

        /// <summary>
        /// 13745, the result CSV options page.
        /// </summary>
        IDH_ResultCSVOptions_ResultCSVOptions = IDH_ASROptions_Overview + 15,

        /// <summary>
        /// 13750. The MGF overview is itself an offset from the ASR base, and so are the MGF pages
        /// below it, so moving this member alone leaves them in place.
        /// </summary>
        IDH_MGFOptions_Overview = IDH_ASROptions_Overview + 20,
        /// <summary>
        /// 13755, the MGF options page, measured from the ASR base.
        /// </summary>
        IDH_MGFOptions_MGFOptions = IDH_ASROptions_Overview + 25,
        /// <summary>
        /// 13757, two above the MGF options page.
        /// </summary>
        IDH_MGFOptions_MGFSettings = IDH_ASROptions_Overview + 27,
        /// <summary>
        /// 13760, the MGF peak location page.
        /// </summary>
        IDH_MGFOptions_PeakLocation = IDH_ASROptions_Overview + 30,
        /// <summary>
        /// 13765, the MGF MS/MS peak filter page.
        /// </summary>
        IDH_MGFOptions_MSMSPeakFilters = IDH_ASROptions_Overview + 35,
        /// <summary>
        /// 13770, the MGF charge state assignment page.
        /// </summary>
        IDH_MGFOptions_MSMSChargeStateAssignment = IDH_ASROptions_Overview + 40,
        /// <summary>
        /// 13771, the last value taken from the ASR base. The BioConfirm integration overview is
        /// fixed at the next number, 13772.
        /// </summary>
        IDH_Wizard_SelectExtractionAlgorithm = IDH_ASROptions_Overview + 41,

        /// <summary>
        /// Fixed at 13772, directly after the wizard entry at 13771. The UV pages share this base,
        /// with even offsets up to 13788.
        /// </summary>
        IDH_Workflow_BioConfirmIntegration_Overview = 13772,

        /// <summary>
        /// 13774. The BioConfirm integration pages step by 2 from their overview.
        /// </summary>
        IDH_Workflow_BioConfirmIntegration_Integrator = IDH_Workflow_BioConfirmIntegration_Overview + 2,

        /// <summary>
        /// 13776, the chromatogram peak filter page.
        /// </summary>
        IDH_Workflow_BioConfirmIntegration_ChromPeakFilters = IDH_Workflow_BioConfirmIntegration_Overview + 4,

        /// <summary>
        /// 13778, the results page.
        /// </summary>
        IDH_Workflow_BioConfirmIntegration_Results = IDH_Workflow_BioConfirmIntegration_Overview + 6,



        /// <summary>
        /// 13780. The UV pages continue the even offsets from the BioConfirm integration overview,
        /// not from this member.
        /// </summary>
        IDH_Workflow_BioConfirmIntegrationUV_Overview = IDH_Workflow_BioConfirmIntegration_Overview + 8,

        /// <summary>
        /// 13782, the UV integrator page.
        /// </summary>
        IDH_Workflow_BioConfirmIntegrationUV_Integrator = IDH_Workflow_BioConfirmIntegration_Overview + 10,

        /// <summary>
        /// 13784, the UV suitability page.
        /// </summary>
        IDH_Workflow_BioConfirmIntegrationUV_Suitability = IDH_Workflow_BioConfirmIntegration_Overview + 12,

        /// <summary>
        /// 13786, the UV chromatogram peak filter page.
        /// </summary>
        IDH_Workflow_BioConfirmIntegrationUV_ChromPeakFilters = IDH_Workflow_BioConfirmIntegration_Overview + 14,

        /// <summary>
        /// 13788, the last value taken from the BioConfirm integration base.
        /// </summary>
        IDH_Workflow_BioConfirmIntegrationUV_Results = IDH_Workflow_BioConfirmIntegration_Overview + 16,

        /// <summary>
        /// Fixed at 13790. Its pages run from 13792 to 13799.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_Overview = 13790,

        /// <summary>
        /// 13792. The BioConfirm extraction pages step by 2 until the last one.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_Manual = IDH_Workflow_BioConfirmExtractMS_Overview + 2,

        /// <summary>
        /// 13794, the extract peak spectrum page.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_ExtractPeakSpectrum = IDH_Workflow_BioConfirmExtractMS_Overview + 4,

        /// <summary>
        /// 13796, the MS peak location page.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_MSPeakLocation = IDH_Workflow_BioConfirmExtractMS_Overview + 6,

        /// <summary>
        /// 13798, the MS peak filter page.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_MSPeakFilters = IDH_Workflow_BioConfirmExtractMS_Overview + 8,

        /// <summary>
        /// 13799, one above the peak filter page. The deconvolution overview at 13800 follows
        /// directly.
        /// </summary>
        IDH_Workflow_BioConfirmExtractMS_ChargeStateAssignment = IDH_Workflow_BioConfirmExtractMS_Overview + 9,

        /// <summary>
        /// Fixed at 13800. Its first pages are 13801 to 13803, and the later offsets give 13811 and
        /// 13813.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_Overview = 13800,

        /// <summary>
        /// 13801. The first three BioConfirm deconvolution pages are consecutive, so the
        /// find-compound deconvolution overview can start at 13804.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_Deconvolute = IDH_Workflow_BioConfirmDeconvolution_Overview + 1,

        /// <summary>
        /// 13802, the results page.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_Results = IDH_Workflow_BioConfirmDeconvolution_Overview + 2,

        /// <summary>
        /// 13803, the advanced page.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_Advanced = IDH_Workflow_BioConfirmDeconvolution_Overview + 3,

        /// <summary>
        /// 13811. The odd values 13811, 13813 and 13815 lie between the even pages of the
        /// BioConfirm MassHunter block at 13810 to 13828, so these blocks share that range without
        /// sharing a value.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_PeakModeling = IDH_Workflow_BioConfirmDeconvolution_Overview + 11,

        /// <summary>
        /// 13813, another odd value among the even MassHunter pages.
        /// </summary>
        IDH_Workflow_BioConfirmDeconvolution_MaximumEntropy = IDH_Workflow_BioConfirmDeconvolution_Overview + 13,

        /// <summary>
        /// Fixed at 13804. Its pages are 13805 to 13809, plus 13815.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview = 13804,

        /// <summary>
        /// 13805. The find-compound deconvolution pages are consecutive up to 13809, ending just
        /// below the MassHunter overview at 13810.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_Integrator = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 1,

        /// <summary>
        /// 13806, the deconvolute page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_Deconvolute = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 2,

        /// <summary>
        /// 13807, the chromatogram peak filter page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_ChromPeakFilters = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 3,

        /// <summary>
        /// 13808, the results page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_Results = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 4,

        /// <summary>
        /// 13809, the last consecutive page of this group.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_Advanced = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 5,

        /// <summary>
        /// 13815, an odd value among the even MassHunter pages, two above the deconvolution maximum
        /// entropy page at 13813.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_MaximumEntropy = IDH_Workflow_BioConfirmFindCompoundDeconvolution_Overview + 11,

        /// <summary>
        /// Fixed at 13810. Its pages run from 13812 to 13828.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview = 13810,

        /// <summary>
        /// 13812. The BioConfirm MassHunter pages mostly use even offsets so that the odd
        /// deconvolution pages can share the range.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_Extraction = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 2,

        /// <summary>
        /// 13814, the ion species page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_IonSpecies = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 4,

        /// <summary>
        /// 13816, the charge state page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_ChargeState = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 6,

        /// <summary>
        /// 13818, the compound filter page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_CompoundFilters = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 8,

        /// <summary>
        /// 13820. Unlike the plain MassHunter block, the mass filter page here is an offset from
        /// the overview and is not chained off the compound filter page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_MassFilters = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 10,

        /// <summary>
        /// 13822, the mass defect page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_MassDefect = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 12,

        /// <summary>
        /// 13823, an odd offset. 13823 is not taken by any deconvolution page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_PeakFilters = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 13,

        /// <summary>
        /// 13824, the results page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_Results = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 14,

        /// <summary>
        /// 13826, the LMFE page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_LMFE = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 16,

        /// <summary>
        /// 13828, the last MassHunter page. The search database overview is fixed at 13830.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundMassHunter_Advanced = IDH_Workflow_BioConfirmFindCompoundMassHunter_Overview + 18,

        /// <summary>
        /// Fixed at 13830. Its pages run from 13832 to 13844.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview = 13830,

        /// <summary>
        /// 13832. The search database pages step by 2 up to scoring.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_SearchCriteria = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 2,

        /// <summary>
        /// 13834, the database location page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_DBLocation = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 4,

        /// <summary>
        /// 13836, the peak limit page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_PeakLimits = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 6,

        /// <summary>
        /// 13838, the positive ion species page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_PositivePossibleIonSpecies = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 8,

        /// <summary>
        /// 13840, the negative ion species page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_NegativePossibleIonSpecies = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 10,

        /// <summary>
        /// 13842. Search mode and results follow at 13843 and 13844.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_Scoring = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 12,

        /// <summary>
        /// 13843, one above the scoring page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_SearchMode = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 13,

        /// <summary>
        /// 13844, the last search database page.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundSearchDB_SearchResults = IDH_Workflow_BioConfirmFindCompoundSearchDB_Overview + 14,

        /// <summary>
        /// Fixed at 13850. Two deconvolution time-bound entries also derive from this base.
        /// </summary>
        IDH_Workflow_BioConfirmSequenceMatching_Overview = 13850,

        /// <summary>
        /// 13851. This deconvolution page takes an odd offset from the sequence matching base, and
        /// the sequence matching pages take the even ones around it, so 13851 to 13854 alternate
        /// between the two groups.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_TimeBound = IDH_Workflow_BioConfirmSequenceMatching_Overview + 1,

        /// <summary>
        /// 13853, the second odd-offset deconvolution page in this range.
        /// </summary>
        IDH_Workflow_BioConfirmFindCompoundDeconvolution_TimeBoundRanges = IDH_Workflow_BioConfirmSequenceMatching_Overview + 3,

        /// <summary>
        /// 13852, declared after the two deconvolution entries but lying between them in value.
        /// </summary>
        IDH_Workflow_BioConfirmSequenceMatching_Options = IDH_Workflow_BioConfirmSequenceMatching_Overview + 2,

        /// <summary>
        /// 13854, the sequences page.
        /// </summary>
        IDH_Workflow_BioConfirmSequenceMatching_Sequences = IDH_Workflow_BioConfirmSequenceMatching_Overview + 4,

        /// <summary>
        /// 13856, the mass matching page.
        /// </summary>
        IDH_Workflow_BioConfirmSequenceMatching_MassMatching = IDH_Workflow_BioConfirmSequenceMatching_Overview + 6,

        /// <summary>
        /// 13858, the last sequence matching page. The compound report options entry is fixed at
        /// 13860.
        /// </summary>
        IDH_Workflow_BioConfirmSequenceMatching_Results = IDH_Workflow_BioConfirmSequenceMatching_Overview + 8,

        /// <summary>
        /// A standalone fixed value of 13860.
        /// </summary>
        IDH_Workflow_BioConfirmCompoundReport_CompoundOptions = 13860,

        /// <summary>
        /// Fixed at 13864. Its two pages are 13866 and 13868.
        /// </summary>
        IDH_Workflow_BioConfirmCommonReport_Overview = 13864,

        /// <summary>
        /// 13866, the template selection page.
        /// </summary>
        IDH_Workflow_BioConfirmCommonReport_TemplateSelection = IDH_Workflow_BioConfirmCommonReport_Overview + 2,

        /// <summary>
        /// 13868, the last BioConfirm report page. The compound screening extraction options entry
        /// is fixed at 13870.
        /// </summary>
        IDH_Workflow_BioConfirmCommonReport_Common = IDH_Workflow_BioConfirmCommonReport_Overview + 4,

        /// <summary>
        /// From here the compound screening block uses small fixed bases. Each one is placed just
        /// after the values taken by the block before it.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractionOptions_Options = 13870,

        /// <summary>
        /// Fixed at 13871. Its pages are 13872 and 13874.
        /// </summary>
        IDH_Workflow_CpdScreeningIntegration_Overview = 13871,

        /// <summary>
        /// 13872, the integrator page.
        /// </summary>
        IDH_Workflow_CpdScreeningIntegration_Integrator = IDH_Workflow_CpdScreeningIntegration_Overview + 1,

        /// <summary>
        /// 13874. The extraction overview is fixed at the next number, 13875.
        /// </summary>
        IDH_Workflow_CpdScreeningIntegration_ChromPeakFilters = IDH_Workflow_CpdScreeningIntegration_Overview + 3,

        /// <summary>
        /// Fixed at 13875. Its pages run from 13876 to 13880.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractMS_Overview = 13875,

        /// <summary>
        /// 13876. The extraction pages are consecutive to 13878, then skip to 13880.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractMS_ExtractPeakSpectrum = IDH_Workflow_CpdScreeningExtractMS_Overview + 1,

        /// <summary>
        /// 13877, the peak filter page.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractMS_PeakFilters = IDH_Workflow_CpdScreeningExtractMS_Overview + 2,

        /// <summary>
        /// 13878, the charge state assignment page.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractMS_ChargeStateAssignment = IDH_Workflow_CpdScreeningExtractMS_Overview + 3,

        /// <summary>
        /// 13880, the MS peak location page, after a skip of 13879.
        /// </summary>
        IDH_Workflow_CpdScreeningExtractMS_MSPeakLocation = IDH_Workflow_CpdScreeningExtractMS_Overview + 5,

        /// <summary>
        /// Fixed at 13881. Its pages run from 13882 to 13893.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview = 13881,

        /// <summary>
        /// 13882, the extraction page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_Extraction = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 1,

        /// <summary>
        /// 13884, the ion species page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_IonSpecies = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 3,

        /// <summary>
        /// 13885, the charge state page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_ChargeState = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 4,

        /// <summary>
        /// 13886, the compound filter page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_CompoundFilters = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 5,

        /// <summary>
        /// 13888, the mass filter page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_MassFilters = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 7,

        /// <summary>
        /// 13890, the mass defect page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_MassDefect = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 9,

        /// <summary>
        /// 13891, the peak filter page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_PeakFilters = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 10,

        /// <summary>
        /// 13892, the results page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_Results = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 11,

        /// <summary>
        /// 13893, the last MassHunter page. The formula source page takes 13894 just above it.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundMassHunter_Advanced = IDH_Workflow_CpdScreeningFindCompoundMassHunter_Overview + 12,

        /// <summary>
        /// Fixed at 13895. Formula, chromatogram and results pages derive from it, from 13894 up to
        /// 13907.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview = 13895,

        /// <summary>
        /// Fixed at 13905. Its pages are 13906, 13908 and 13910, interleaved with the formula
        /// pages.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundSearchDB_Overview = 13905,

        /// <summary>
        /// 13894, one below its overview. A negative offset is a plain subtraction worked out at
        /// compile time, so the source page sits between the last MassHunter page at 13893 and the
        /// overview at 13895.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Source = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview - 1,

        /// <summary>
        /// 13896, the matching page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Matching = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 1,

        /// <summary>
        /// 13898, the positive ion page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_PositiveIons = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 3,

        /// <summary>
        /// 13900, the negative ion page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_NegativeIons = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 5,

        /// <summary>
        /// 13901. The two chromatogram pages are offsets from the formula options overview even
        /// though their names say chromatograms.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaChromatograms_EICSmoothing = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 6,

        /// <summary>
        /// 13902, the EIC peak filter page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaChromatograms_EICPeakFilters = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 7,

        /// <summary>
        /// 13904, one below the search database overview at 13905.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Results = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 9,

        /// <summary>
        /// 13906, placed among the formula pages. It derives from the search overview at 13905,
        /// while the entries around it derive from the formula overview.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundSearchDB_DBLocation = IDH_Workflow_CpdScreeningFindCompoundSearchDB_Overview + 1,

        /// <summary>
        /// 13907, between the search database location page at 13906 and the search criteria page
        /// at 13908.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_ResultsFilter = IDH_Workflow_CpdScreeningFindCompoundsFormulaOptions_Overview + 12,

        /// <summary>
        /// 13908, the search criteria page.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundSearchDB_SearchCriteria = IDH_Workflow_CpdScreeningFindCompoundSearchDB_Overview + 3,

        /// <summary>
        /// 13910, the last search database page. The formula calculation overview is fixed at the
        /// next number, 13911.
        /// </summary>
        IDH_Workflow_CpdScreeningFindCompoundSearchDB_SearchResults = IDH_Workflow_CpdScreeningFindCompoundSearchDB_Overview + 5,

        /// <summary>
        /// Fixed at 13911. Its pages are 13912, 13914 and 13915.
        /// </summary>
        IDH_Workflow_CpdScreeningCalculateFormulas_Overview = 13911,

        /// <summary>
        /// 13912, the species page.
        /// </summary>
        IDH_Workflow_CpdScreeningCalculateFormulas_Species = IDH_Workflow_CpdScreeningCalculateFormulas_Overview + 1,

        /// <summary>
        /// 13914, the limits page.
        /// </summary>
        IDH_Workflow_CpdScreeningCalculateFormulas_Limits = IDH_Workflow_CpdScreeningCalculateFormulas_Overview + 3,

        /// <summary>
        /// 13915. Despite the MassListFormulas part of its name, it is an offset from the compound
        /// screening formula calculation overview.
        /// </summary>
        IDH_Workflow_CpdScreeningMassListFormulas_Scoring = IDH_Workflow_CpdScreeningCalculateFormulas_Overview + 4,

        /// <summary>
        /// Fixed at 13919. Some pages use negative offsets: 13916 and 13918 lie below it, and 13920
        /// and 13922 lie above.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundReport_Overview = 13919,

        /// <summary>
        /// 13916, three below the report overview and one above the formula scoring page at 13915.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundReport_CompoundOptions = IDH_Workflow_CpdScreeningCompoundReport_Overview - 3,

        IDH_Workflow_CpdScreeningCompoundReport_Common = IDH_Workflow_CpdScreeningCompoundReport_Overview - 1,

        IDH_Workflow_CpdScreeningCompoundReport_TemplateSelection = IDH_Workflow_CpdScreeningCompoundReport_Overview + 1,

        IDH_Workflow_CpdScreeningCompoundReport_ReportOptions = IDH_Workflow_CpdScreeningCompoundReport_Overview + 3,

        /// <summary>
        /// Fixed at 13923. Its pages use odd offsets from 13924 to 13936.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview = 13923,

        /// <summary>
        /// 13924. The processing pages use odd offsets and so take even values.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_Options = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 1,

        /// <summary>
        /// 13926. The name keeps the Chromatorams spelling, which code must use exactly.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_AdditionalChromatorams = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 3,

        /// <summary>
        /// 13928, the base peak chromatogram exclusion page.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_BPCExclusions = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 5,

        /// <summary>
        /// 13930, the results page.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_Results = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 7,

        /// <summary>
        /// 13932, the load scripts page.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_LoadScripts = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 9,

        /// <summary>
        /// 13934, the automation scripts page.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_AutomationScripts = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 11,

        /// <summary>
        /// 13936, the last compound screening value. The sample purity block starts two above it,
        /// at 13938.
        /// </summary>
        IDH_Workflow_CpdScreeningCompoundProcessingOptions_RetentionTimes = IDH_Workflow_CpdScreeningCompoundProcessingOptions_Overview + 13,

        /// <summary>
        /// The sample purity block follows the screening block, starting at 13938.
        /// </summary>
        IDH_Workflow_SamplePurityExtractionOptions_Options = 13938,

        /// <summary>
        /// Fixed at 13939. Its pages use odd offsets from 13940 to 13952.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview = 13939,

        /// <summary>
        /// 13940, the MS integration page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_MSIntegration = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 1,

        /// <summary>
        /// 13942, the MS peaks page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_MSPeaks = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 3,

        /// <summary>
        /// 13944, the UV integration page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_UVIntegration = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 5,

        /// <summary>
        /// 13946, the UV suitability page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_UVSuitability = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 7,

        /// <summary>
        /// 13948, the UV peaks page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_UVPeaks = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 9,

        /// <summary>
        /// 13950, the ADC integration page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_ADCIntegration = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 11,

        /// <summary>
        /// 13952. The extraction overview is fixed at the next number, 13953.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_ADCPeaks = IDH_Workflow_SamplePurityFindCompoundsFormulaChromatogram_Overview + 13,

        /// <summary>
        /// Fixed at 13953. Its pages are 13954 to 13956.
        /// </summary>
        IDH_Workflow_SamplePurityExtractMS_Overview = 13953,

        /// <summary>
        /// 13954, the extract peak spectrum page.
        /// </summary>
        IDH_Workflow_SamplePurityExtractMS_ExtractPeakSpectrum = IDH_Workflow_SamplePurityExtractMS_Overview + 1,

        /// <summary>
        /// 13955, the peak filter page.
        /// </summary>
        IDH_Workflow_SamplePurityExtractMS_PeakFilters = IDH_Workflow_SamplePurityExtractMS_Overview + 2,

        /// <summary>
        /// 13956, the charge state assignment page.
        /// </summary>
        IDH_Workflow_SamplePurityExtractMS_ChargeStateAssignment = IDH_Workflow_SamplePurityExtractMS_Overview + 3,

        IDH_Workflow_SamplePurityExtractMS_MSPeakLocation = 139758,

        /// <summary>
        /// Fixed at 13959. Its pages run from 13960 to 13975.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview = 13959,

        /// <summary>
        /// 13960, the source page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Source = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 1,

        /// <summary>
        /// 13962, the matching page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Matching = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 3,

        /// <summary>
        /// 13964, the positive ion page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_PositiveIons = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 5,

        /// <summary>
        /// 13966, the negative ion page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_NegativeIons = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 7,

        /// <summary>
        /// 13967. The chromatogram pages are consecutive offsets from the formula options overview.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatograms_EICSmoothing = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 8,

        /// <summary>
        /// 13968, the EIC peak filter page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatograms_EICPeakFilters = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 9,

        /// <summary>
        /// 13969, the scoring page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaChromatograms_Scoring = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 10,

        /// <summary>
        /// 13970, the results page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Results = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 11,

        /// <summary>
        /// 13975. The +16 offset steps past the sample purity pages at 13971 to 13974, which are
        /// interleaved with this block.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_ResultsFilter = IDH_Workflow_SamplePurityFindCompoundsFormulaOptions_Overview + 16,

        /// <summary>
        /// Fixed at 13971. Its pages are 13972, 13974 and 13976.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_Overview = 13971,

        /// <summary>
        /// 13972, one above its overview and between the formula results page at 13970 and the
        /// results filter at 13975.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_Options = IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_Overview + 1,

        /// <summary>
        /// 13974, the delay time page.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_DelayTime = IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_Overview + 3,

        /// <summary>
        /// 13976, one above the formula results filter at 13975.
        /// </summary>
        IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_ExcludeMasses = IDH_Workflow_SamplePurityFindCompoundsFormulaSamplePurity_Overview + 5,

        /// <summary>
        /// Fixed at 13989. Its pages are 13990, 13992, 13994 and 13996.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundReport_Overview = 13989,

        /// <summary>
        /// 13990. The report pages use odd offsets, giving even values up to 13996.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundReport_CompoundOptions = IDH_Workflow_SamplePurityCompoundReport_Overview + 1,

        /// <summary>
        /// 13992, the common report page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundReport_Common = IDH_Workflow_SamplePurityCompoundReport_Overview + 3,

        /// <summary>
        /// 13994, the template selection page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundReport_TemplateSelection = IDH_Workflow_SamplePurityCompoundReport_Overview + 5,

        /// <summary>
        /// 13996, the report options page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundReport_ReportOptions = IDH_Workflow_SamplePurityCompoundReport_Overview + 7,

        /// <summary>
        /// Fixed at 13997. It has a single derived page at 13998.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_Overview = 13997,

        /// <summary>
        /// 13998. The member name uses a shorter SampPurity spelling. After this value, numbering
        /// resumes at 18000 rather than continuing at 13999.
        /// </summary>
        IDH_Workflow_SampPurityCompoundProcessingOptions_Options = IDH_Workflow_SamplePurityCompoundProcessingOptions_Overview + 1,

        /// <summary>
        /// Restarts numbering at 18000. The remaining processing pages chain off this entry with
        /// even offsets, from 18002 to 18010.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams = 18000,

        /// <summary>
        /// 18002, chained off the additional chromatogram entry rather than off the processing
        /// options overview at 13997.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_BPCExclusions = IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams + 2,

        /// <summary>
        /// 18004, the results page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_Results = IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams + 4,

        /// <summary>
        /// 18006, the load scripts page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_LoadScripts = IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams + 6,

        /// <summary>
        /// 18008, the automation scripts page.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_AutomationScripts = IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams + 8,

        /// <summary>
        /// 18010. The chromatogram deconvolution overview is fixed at 18012.
        /// </summary>
        IDH_Workflow_SamplePurityCompoundProcessingOptions_RetentionTimes = IDH_Workflow_SamplePurityCompoundProcessingOptions_AdditionalChromatorams + 10,

        /// <summary>
        /// Fixed at 18012. Its pages are 18013, 18014, 18017 and 18018.
        /// </summary>
        IDH_FindCompoundChromatogramDeconvolution_Overview = 18012,

        /// <summary>
        /// 18013. The overview name uses FindCompound, while its pages use FindCompounds; both
        /// spellings must be used exactly as declared.
        /// </summary>
        IDH_FindCompoundsChromatogramDeconvolution_Settings = IDH_FindCompoundChromatogramDeconvolution_Overview + 1,

        /// <summary>
        /// 18014, the results page.
        /// </summary>
        IDH_FindCompoundsChromatogramDeconvolution_Results = IDH_FindCompoundChromatogramDeconvolution_Overview + 2,

        /// <summary>
        /// 18017. The +5 skips 18015 and 18016, which no member uses.
        /// </summary>
        IDH_FindCompoundsChromatogramDeconvolution_MassFilters = IDH_FindCompoundChromatogramDeconvolution_Overview + 5,

        /// <summary>
        /// 18018, the last page. The library selection entry is fixed at the next number, 18019.
        /// </summary>
        IDH_FindCompoundsChromatogramDeconvolution_CompoundFilters = IDH_FindCompoundChromatogramDeconvolution_Overview + 6,

        /// <summary>
        /// A standalone fixed value of 18019.
        /// </summary>
        IDH_LibrarySelection_LibrarySelection = 18019,

        /// <summary>
        /// Fixed at 18020. Its pages are 18021 to 18024.
        /// </summary>
        IDH_FindCompoundSearchLibrary_Overview = 18020,

        /// <summary>
        /// 18021. The library search pages are consecutive up to 18024.
        /// </summary>
        IDH_FindCompoundSearchLibrary_Settings = IDH_FindCompoundSearchLibrary_Overview + 1,

        /// <summary>
        /// 18022, the scoring page.
        /// </summary>
        IDH_FindCompoundSearchLibrary_Scoring = IDH_FindCompoundSearchLibrary_Overview + 2,

        /// <summary>
        /// 18023, the library search page.
        /// </summary>
        IDH_FindCompoundSearchLibrary_LibrarySearch = IDH_FindCompoundSearchLibrary_Overview + 3,

        /// <summary>
        /// 18024. The combine identification overview is fixed at the next number, 18025.
        /// </summary>
        IDH_FindCompoundSearchLibrary_SearchResults = IDH_FindCompoundSearchLibrary_Overview + 4,

        /// <summary>
        /// Fixed at 18025. Its pages are 18026, 18028 and 18029.
        /// </summary>
        IDH_CombineIdentificationResults_Overview = 18025,
        /// <summary>
        /// 18026. DlgCombineNoIdentification at the end of the enum resolves to the overview at
        /// 18025, not to this page.
        /// </summary>
        IDH_CombineIdentificationResults_Results = IDH_CombineIdentificationResults_Overview + 1,
        /// <summary>
        /// 18028, skipping 18027.
        /// </summary>
        IDH_CombineIdentificationResults_Advanced = IDH_CombineIdentificationResults_Overview + 3,
        /// <summary>
        /// 18029. The LC library search overview is fixed at the next number, 18030.
        /// </summary>
        IDH_CombineIdentificationResults_Workflow = IDH_CombineIdentificationResults_Overview + 4,

        /// <summary>
        /// Fixed at 18030. Its pages run from 18032 to 18037.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_Overview = 18030,

        /// <summary>
        /// 18032, two above the LC library search overview.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_Settings = IDH_FindCompoundSearchLibraryLC_Overview + 2,

        /// <summary>
        /// 18033, the search criteria page.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_SearchCriteria = IDH_FindCompoundSearchLibraryLC_Overview + 3,

        /// <summary>
        /// 18034, the scoring page.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_Scoring = IDH_FindCompoundSearchLibraryLC_Overview + 4,

        /// <summary>
        /// 18036, the search results page.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_SearchResults = IDH_FindCompoundSearchLibraryLC_Overview + 6,

        /// <summary>
        /// 18037. The GC integration overview is fixed at 18039.
        /// </summary>
        IDH_FindCompoundSearchLibraryLC_PeakFilters = IDH_FindCompoundSearchLibraryLC_Overview + 7,

        /// <summary>
        /// Fixed at 18039. Its pages are 18040, 18042, 18044 and 18045.
        /// </summary>
        IDH_IntegrationGC_Overview = 18039,

        /// <summary>
        /// 18040, the integrator page.
        /// </summary>
        IDH_IntegrationGC_Integrator = IDH_IntegrationGC_Overview + 1,

        /// <summary>
        /// 18042, the suitability page.
        /// </summary>
        IDH_IntegrationGC_Suitability = IDH_IntegrationGC_Overview + 3,

        /// <summary>
        /// 18044, the chromatogram peak filter page.
        /// </summary>
        IDH_IntegrationGC_ChromPeakFilters = IDH_IntegrationGC_Overview + 5,

        /// <summary>
        /// 18045. The MRM overview is fixed at the next number, 18046.
        /// </summary>
        IDH_IntegrationGC_Results = IDH_IntegrationGC_Overview + 6,

        /// <summary>
        /// Fixed at 18046. Its pages run from 18047 to 18053.
        /// </summary>
        IDH_FindCompoundMRM_Overview = 18046,
        /// <summary>
        /// 18047, the MRM options page.
        /// </summary>
        IDH_FindCompoundMRM_Options = IDH_FindCompoundMRM_Overview + 1,
        /// <summary>
        /// 18048, the MRM integrator page.
        /// </summary>
        IDH_FindCompoundMRM_Integrator = IDH_FindCompoundMRM_Overview + 2,
        /// <summary>
        /// 18050, the MRM peak filter page.
        /// </summary>
        IDH_FindCompoundMRM_PeakFilters = IDH_FindCompoundMRM_Overview + 4,
        /// <summary>
        /// 18052, the MRM peak spectrum page.
        /// </summary>
        IDH_FindCompoundMRM_PeakSpectrum = IDH_FindCompoundMRM_Overview + 6,
        /// <summary>
        /// 18053. The inclusion list overview is fixed at the next number, 18054.
        /// </summary>
        IDH_FindCompoundMRM_Results = IDH_FindCompoundMRM_Overview + 7,

        /// <summary>
        /// Fixed at 18054. The plain pages and the _AS pages both derive from it, with even offsets
        /// up to +24 (18078).
        /// </summary>
        IDH_ExportInclusionListOptions_Overview = 18054,

        /// <summary>
        /// 18056. The inclusion list pages step by 2 from the overview.
        /// </summary>
        IDH_ExportInclusionListOptions_Options = IDH_ExportInclusionListOptions_Overview + 2,

        /// <summary>
        /// 18058, the results page.
        /// </summary>
        IDH_ExportInclusionListOptions_Results = IDH_ExportInclusionListOptions_Overview + 4,

        /// <summary>
        /// 18060, the precursor page.
        /// </summary>
        IDH_ExportInclusionListOptions_Precursor = IDH_ExportInclusionListOptions_Overview + 6,

        /// <summary>
        /// 18062, the ion species page.
        /// </summary>
        IDH_ExportInclusionListOptions_IonSpecies = IDH_ExportInclusionListOptions_Overview + 8,

        /// <summary>
        /// 18064, the last plain inclusion list page.
        /// </summary>
        IDH_ExportInclusionListOptions_ChargeStateAssignment = IDH_ExportInclusionListOptions_Overview + 10,

        /// <summary>
        /// 18066. The _AS pages are also offsets from the plain overview and continue its even
        /// steps, so this _AS overview is not a base for the entries after it.
        /// </summary>
        IDH_ExportInclusionListOptions_Overview_AS = IDH_ExportInclusionListOptions_Overview + 12,

        /// <summary>
        /// 18068, the _AS options page.
        /// </summary>
        IDH_ExportInclusionListOptions_Options_AS = IDH_ExportInclusionListOptions_Overview + 14,

        /// <summary>
        /// 18070, the _AS results page.
        /// </summary>
        IDH_ExportInclusionListOptions_Results_AS = IDH_ExportInclusionListOptions_Overview + 16,

        /// <summary>
        /// 18072, the _AS precursor page.
        /// </summary>
        IDH_ExportInclusionListOptions_Precursor_AS = IDH_ExportInclusionListOptions_Overview + 18,

        /// <summary>
        /// 18074, the _AS ion species page.
        /// </summary>
        IDH_ExportInclusionListOptions_IonSpecies_AS = IDH_ExportInclusionListOptions_Overview + 20,

        /// <summary>
        /// 18078. The +24 skips 18076. The protein digest entries follow at 18080.
        /// </summary>
        IDH_ExportInclusionListOptions_ChargeStateAssignment_AS = IDH_ExportInclusionListOptions_Overview + 24,

        /// <summary>
        /// These two fixed values are 18080 and 18081.
        /// </summary>
        IDH_CompareProteinDigest_AlignmentInformation = 18080,

        /// <summary>
        /// 18081. The GCMS workflow block is fixed at the next number, 18082.
        /// </summary>
        IDH_CompareProteinDigest_CompareDataFiles = 18081,

        /// <summary>
        /// Fixed at 18082. Its twelve pages are consecutive: 18083 to 18094.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings = 18082,

        /// <summary>
        /// 18083. Every GCMS entry below is an offset from this settings member, with a step of 1.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_MassFilters = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 1,

        /// <summary>
        /// 18084, the compound filter page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_CompoundFilters = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 2,

        /// <summary>
        /// 18085, the results page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Results = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 3,

        /// <summary>
        /// 18086. The GCMS formula pages continue the same consecutive run from the deconvolution
        /// settings base rather than having a base of their own.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_Source = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 4,

        /// <summary>
        /// 18087, the matching page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_Matching = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 5,

        /// <summary>
        /// 18088, the positive ion page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_PositiveIons = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 6,

        /// <summary>
        /// 18089, the negative ion page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_NegativeIons = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 7,

        /// <summary>
        /// 18090, the EIC smoothing page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaChromatograms_EICSmoothing = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 8,

        /// <summary>
        /// 18091, the EIC peak filter page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaChromatograms_EICPeakFilters = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 9,

        /// <summary>
        /// 18092, the formula results page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_Results = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 10,

        /// <summary>
        /// 18093, the results filter page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaOptions_ResultsFilter = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 11,

        /// <summary>
        /// 18094, the last value taken from the GCMS settings base. The manual MS/MS entry is fixed
        /// at the next number, 18095.
        /// </summary>
        IDH_Workflow_GCMSCompoundReport_CompoundOptions = IDH_Workflow_GCMSFindCompoundsChromatogramDeconvolution_Settings + 12,

        /// <summary>
        /// Fixed at 18095. The eight entries below are consecutive, from 18096 to 18103.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator = 18095,

        /// <summary>
        /// 18096. Each entry below steps by 1 from the GCMS manual MS/MS integrator.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManualMSMS_Processing = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 1,

        /// <summary>
        /// 18097, the peak filter page, named with the shorter ManMSMS spelling.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManMSMS_PeakFilters = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 2,

        /// <summary>
        /// 18098, the peak spectrum page.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManualMSMS_PeakSpectrum = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 3,

        /// <summary>
        /// 18099, the results page.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManualMSMS_Results = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 4,

        /// <summary>
        /// 18100, the advanced page.
        /// </summary>
        IDH_Workflow_GCMS_FindCompoundManualMSMS_Advanced = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 5,

        /// <summary>
        /// 18101. The formula chromatogram integration page is chained off the manual MS/MS
        /// integrator, not off the GCMS formula pages.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaChromatograms_EICIntegration = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 6,

        /// <summary>
        /// 18102, the formula chromatogram peak spectrum page.
        /// </summary>
        IDH_Workflow_GCMSFindCompoundsFormulaChromatograms_PeakSpectrum = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 7,

        /// <summary>
        /// 18103. This results page has no GCMS prefix in its name but derives from the same base,
        /// so moving that base moves it too.
        /// </summary>
        IDH_FindCompoundIntegration_Results = IDH_Workflow_GCMS_FindCompoundManualMSMS_Integrator + 8,

        /// <summary>
        /// A fixed value of 19998, sitting one below IDH_LastHelp.
        /// </summary>
        IDH_LastAvailableForMethodUIControlsInContext = 19998,


        #endregion

        /// <summary>
        /// Base of the display settings block at 14000. Its offsets are not in ascending order; for
        /// example, the spectrum color entry is +20, or 14020.
        /// </summary>
        IDH_DisplaySettings_ChromDisplayOptions = 14000,

        /// <summary>
        /// 14002, the common chromatogram display page.
        /// </summary>
        IDH_DisplaySettings_ChromCommonDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 2,

        /// <summary>
        /// 14003, the chromatogram color page.
        /// </summary>
        IDH_DisplaySettings_ChromColorOptions = IDH_DisplaySettings_ChromDisplayOptions + 3,

        /// <summary>
        /// 14004, the spectrum display page.
        /// </summary>
        IDH_DisplaySettings_SpecDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 4,

        /// <summary>
        /// 14006, the spectrum compound label page.
        /// </summary>
        IDH_DisplaySettings_SpecCompoundLabelConfiguration = IDH_DisplaySettings_ChromDisplayOptions + 6,

        /// <summary>
        /// 14008, the common spectrum display page.
        /// </summary>
        IDH_DisplaySettings_SpecCommonDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 8,

        /// <summary>
        /// 14009. The spectrum color entry that follows in the source is 14020, not 14010.
        /// </summary>
        IDH_DisplaySettings_SpecPeakLabelOptions = IDH_DisplaySettings_ChromDisplayOptions + 9,

        /// <summary>
        /// 14020. It is declared between the entries at 14009 and 14010, so declaration order does
        /// not match value order here. C# enums allow any order, and only the computed value
        /// matters.
        /// </summary>
        IDH_DisplaySettings_SpecColorOptions = IDH_DisplaySettings_ChromDisplayOptions + 20,

        /// <summary>
        /// 14010, which is below the spectrum color entry declared just above it.
        /// </summary>
        IDH_DisplaySettings_DeconvolutionDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 10,

        /// <summary>
        /// 14012, the common deconvolution display page.
        /// </summary>
        IDH_DisplaySettings_DeconvolutionCommonDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 12,

        /// <summary>
        /// 14014, the UV display page.
        /// </summary>
        IDH_DisplaySettings_UVDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 14,

        /// <summary>
        /// 14016. The line definitions entry jumps to 14030.
        /// </summary>
        IDH_DisplaySettings_UVCommonDisplayOptions = IDH_DisplaySettings_ChromDisplayOptions + 16,

        /// <summary>
        /// 14030. The text definitions and URL settings follow at 14031 and 14032.
        /// </summary>
        IDH_LineDefinitions_LineDefinitions = IDH_DisplaySettings_ChromDisplayOptions + 30,

        /// <summary>
        /// 14031, one above the line definitions entry.
        /// </summary>
        IDH_TextDefinitions_TextDefinitions = IDH_DisplaySettings_ChromDisplayOptions + 31,

        /// <summary>
        /// 14032, the URL settings page.
        /// </summary>
        IDH_TextDefinitions_URLSettings = IDH_DisplaySettings_ChromDisplayOptions + 32,

        /// <summary>
        /// 14040, the message box options page.
        /// </summary>
        IDH_MessageBoxPreferences_MessageBoxOptions = IDH_DisplaySettings_ChromDisplayOptions + 40,

        /// <summary>
        /// 14045, the intermediate report file location page.
        /// </summary>
        IDH_IntermediateReportFiles_Location = IDH_DisplaySettings_ChromDisplayOptions + 45,

        /// <summary>
        /// 14050, the compound label configuration page.
        /// </summary>
        IDH_CompoundLabel_Configuration = IDH_DisplaySettings_ChromDisplayOptions + 50,

        /// <summary>
        /// 14055, the highest offset from the display settings base.
        /// </summary>
        IDH_QualFeature_Configuration = IDH_DisplaySettings_ChromDisplayOptions + 55,

        /// <summary>
        /// Base of the print block at 15000. The graphics entries share it, at 15015 to 15025.
        /// </summary>
        IDH_PrintTable_Overview = 15000,

        /// <summary>
        /// 15005, the table report options page.
        /// </summary>
        IDH_PrintTable_ReportOptionsTable = IDH_PrintTable_Overview + 5,

        /// <summary>
        /// 15010, the window table print page.
        /// </summary>
        IDH_PrintTable_WindowPrintTable = IDH_PrintTable_Overview + 10,

        /// <summary>
        /// 15015. The graphics print pages are offsets from the table print base, so moving this
        /// member alone leaves the two entries below in place.
        /// </summary>
        IDH_PrintGraphics_Overview = IDH_PrintTable_Overview + 15,

        /// <summary>
        /// 15020, the graphics report options page.
        /// </summary>
        IDH_PrintGraphics_ReportOptionsGraphics = IDH_PrintTable_Overview + 20,

        /// <summary>
        /// 15025, the window graphics print page.
        /// </summary>
        IDH_PrintGraphics_WindowPrintGraphics = IDH_PrintTable_Overview + 25,

        /// <summary>
        /// Base of the dialog box block at 16000. Offsets run up to +334, so the block reaches
        /// 16334.
        /// </summary>
        IDH_DialogBox_AnalysisOpen = 16000,

        IDH_DialogBox_AnalysisReload = 160002,

        /// <summary>
        /// 16005, the analysis save dialog.
        /// </summary>
        IDH_DialogBox_AnalysisSave = IDH_DialogBox_AnalysisOpen + 5,

        /// <summary>
        /// 16010, the analysis close dialog.
        /// </summary>
        IDH_DialogBox_AnalysisClose = IDH_DialogBox_AnalysisOpen + 10,

        /// <summary>
        /// 16020, the method open dialog.
        /// </summary>
        IDH_DialogBox_MethodOpen = IDH_DialogBox_AnalysisOpen + 20,

        /// <summary>
        /// 16030, the method save-as dialog.
        /// </summary>
        IDH_DialogBox_MethodSaveAs = IDH_DialogBox_AnalysisOpen + 30,

        /// <summary>
        /// 16035. The chromatogram, user-defined chromatogram and spectrum extraction dialogs take
        /// three numbers in a row, 16035 to 16037.
        /// </summary>
        IDH_DialogBox_ExtractChromatograms = IDH_DialogBox_AnalysisOpen + 35,

        /// <summary>
        /// 16036. ChromatogramExtractUserDefined at the end of the enum resolves to this value.
        /// </summary>
        IDH_DialogBox_ExtractUserDefinedChroms = IDH_DialogBox_AnalysisOpen + 36,

        /// <summary>
        /// 16037, the spectrum extraction dialog.
        /// </summary>
        IDH_DialogBox_ExtractSpectrum = IDH_DialogBox_AnalysisOpen + 37,

        /// <summary>
        /// 16040. Help_FileMenuLoadWindowLayout resolves to this value.
        /// </summary>
        IDH_DialogBox_LayoutOpen = IDH_DialogBox_AnalysisOpen + 40,

        /// <summary>
        /// 16045. Help_FileMenuSaveWindowLayout resolves to this value.
        /// </summary>
        IDH_DialogBox_LayoutSave = IDH_DialogBox_AnalysisOpen + 45,

        /// <summary>
        /// 16050. The compound, analysis and method selection dialogs are consecutive, 16050 to
        /// 16052.
        /// </summary>
        IDH_DialogBox_CompoundSelectAndPrint = IDH_DialogBox_AnalysisOpen + 50,

        /// <summary>
        /// 16051, the analysis select-and-print dialog.
        /// </summary>
        IDH_DialogBox_AnalysisSelectAndPrint = IDH_DialogBox_AnalysisOpen + 51,

        /// <summary>
        /// 16052, the data analysis method select dialog.
        /// </summary>
        IDH_DialogBox_DAMethodSelect = IDH_DialogBox_AnalysisOpen + 52,

        /// <summary>
        /// 16055, the acquisition select-and-print dialog.
        /// </summary>
        IDH_DialogBox_AcquisitionSelectAndPrint = IDH_DialogBox_AnalysisOpen + 55,

        /// <summary>
        /// 16065. DFC_Find_Compounds_Dlg at the end is a second name for this value.
        /// </summary>
        IDH_DialogBox_FindMassHunter = IDH_DialogBox_AnalysisOpen + 65,

        /// <summary>
        /// 16070. DFC_Find_Auto_MSMS_Dlg resolves here.
        /// </summary>
        IDH_DialogBox_FindAutoMSMS = IDH_DialogBox_AnalysisOpen + 70,

        /// <summary>
        /// 16075. The find dialogs from here to 16081 are consecutive except for the step from
        /// 16070 to 16075.
        /// </summary>
        IDH_DialogBox_FindManualMSMS = IDH_DialogBox_AnalysisOpen + 75,

        /// <summary>
        /// 16076. DFC_Find_By_Formula resolves here.
        /// </summary>
        IDH_DialogBox_FindFormula = IDH_DialogBox_AnalysisOpen + 76,

        /// <summary>
        /// 16077. DFC_Find_By_LC_Chrom_Deconv resolves here.
        /// </summary>
        IDH_DialogBox_FindChromatogramDeconvolution = IDH_DialogBox_AnalysisOpen + 77,

        /// <summary>
        /// 16078. DFC_Find_By_MRM_Settings resolves here.
        /// </summary>
        IDH_DialogBox_FindMRM = IDH_DialogBox_AnalysisOpen + 78,

        /// <summary>
        /// 16079. DFC_Find_By_Max_Entropy resolves here.
        /// </summary>
        IDH_DialogBox_FindMaximumEntropy = IDH_DialogBox_AnalysisOpen + 79,

        /// <summary>
        /// 16080. DFC_Clear_Find_Compounds_Results and CLM_Dialog both resolve to this value.
        /// </summary>
        IDH_DialogBox_ClearResultsChromatogram = IDH_DialogBox_AnalysisOpen + 80,

        /// <summary>
        /// 16081. DFC_Find_By_Integration resolves here.
        /// </summary>
        IDH_DialogBox_FindByIntegration = IDH_DialogBox_AnalysisOpen + 81,

        /// <summary>
        /// 16090. Help_FileMenuAbout at the end resolves to this value.
        /// </summary>
        IDH_DialogBox_About = IDH_DialogBox_AnalysisOpen + 90,

        /// <summary>
        /// 16095. The column grid dialog takes the next number, 16096.
        /// </summary>
        IDH_DialogBox_AddRemoveColumns = IDH_DialogBox_AnalysisOpen + 95,

        /// <summary>
        /// 16096, one above the add-remove columns dialog.
        /// </summary>
        IDH_DialogBox_AddRemoveColumnsGrid = IDH_DialogBox_AnalysisOpen + 96,

        /// <summary>
        /// 16105. The export table, export graphics and print preview dialogs are consecutive,
        /// 16105 to 16107.
        /// </summary>
        IDH_DialogBox_WindowExportTable = IDH_DialogBox_AnalysisOpen + 105,

        /// <summary>
        /// 16106, the window export graphics dialog.
        /// </summary>
        IDH_DialogBox_WindowExportGraphics = IDH_DialogBox_AnalysisOpen + 106,

        /// <summary>
        /// 16107, the window print preview dialog.
        /// </summary>
        IDH_DialogBox_WindowPrintPreviewTable = IDH_DialogBox_AnalysisOpen + 107,

        /// <summary>
        /// 16110. DlgSelectAnalysisScripts resolves to this value.
        /// </summary>
        IDH_DialogBox_RunUserScripts = IDH_DialogBox_AnalysisOpen + 110,

        /// <summary>
        /// 16115, the automation script dialog.
        /// </summary>
        IDH_DialogBox_RunAutomationScripts = IDH_DialogBox_AnalysisOpen + 115,

        /// <summary>
        /// 16120, the load script dialog.
        /// </summary>
        IDH_DialogBox_RunLoadScripts = IDH_DialogBox_AnalysisOpen + 120,

        /// <summary>
        /// 16125. SaveRecalibrationToAnalysisSelectAnalysisMenuItem resolves to this value.
        /// </summary>
        IDH_DialogBox_RecalibrationSaveToAnalysis = IDH_DialogBox_AnalysisOpen + 125,

        /// <summary>
        /// 16130. ClearRecalibrationSelectAnalysisMenuItem resolves to this value.
        /// </summary>
        IDH_DialogBox_RecalibrationClear = IDH_DialogBox_AnalysisOpen + 130,

        /// <summary>
        /// 16135, the peak list header dialog.
        /// </summary>
        IDH_DialogBox_PeakListHeaderShow = IDH_DialogBox_AnalysisOpen + 135,

        /// <summary>
        /// 16140, the progress bar dialog.
        /// </summary>
        IDH_DialogBox_ProgressBar = IDH_DialogBox_AnalysisOpen + 140,

        /// <summary>
        /// 16142, the import compound dialog.
        /// </summary>
        IDH_DialogBox_ImportCompound = IDH_DialogBox_AnalysisOpen + 142,

        /// <summary>
        /// 16145. The project file dialogs are consecutive from here to 16148.
        /// </summary>
        IDH_DialogBox_AddRemoveSampleFiles = IDH_DialogBox_AnalysisOpen + 145,

        /// <summary>
        /// 16146, the open project file dialog.
        /// </summary>
        IDH_DialogBox_OpenProjectFile = IDH_DialogBox_AnalysisOpen + 146,

        /// <summary>
        /// 16147, the save project file dialog.
        /// </summary>
        IDH_DialogBox_SaveProjectFile = IDH_DialogBox_AnalysisOpen + 147,

        /// <summary>
        /// 16148, the resolve missing files dialog.
        /// </summary>
        IDH_DialogBox_ResolveMissingFiles = IDH_DialogBox_AnalysisOpen + 148,

        /// <summary>
        /// 16159, an overview placed one below the global modifications page at 16160. The links
        /// overview at 16169 follows the same pattern.
        /// </summary>
        IDH_DialogBox_SequenceModificationsOverview = IDH_DialogBox_AnalysisOpen + 159,

        /// <summary>
        /// 16160, the global modifications dialog.
        /// </summary>
        IDH_DialogBox_SequenceGlobalModifications = IDH_DialogBox_AnalysisOpen + 160,

        /// <summary>
        /// 16165. The applied modifications dialog takes the next number, 16166.
        /// </summary>
        IDH_DialogBox_SequenceLocalModifications = IDH_DialogBox_AnalysisOpen + 165,

        /// <summary>
        /// 16166, one above the local modifications dialog.
        /// </summary>
        IDH_DialogBox_SequenceAppliedModifications = IDH_DialogBox_AnalysisOpen + 166,

        /// <summary>
        /// 16169, one below the sequence links dialog at 16170.
        /// </summary>
        IDH_DialogBox_SequenceLinksOverview = IDH_DialogBox_AnalysisOpen + 169,

        /// <summary>
        /// 16170, the sequence links dialog.
        /// </summary>
        IDH_DialogBox_SequenceLinks = IDH_DialogBox_AnalysisOpen + 170,

        /// <summary>
        /// 16171, the applied links dialog.
        /// </summary>
        IDH_DialogBox_SequenceLinksApplied = IDH_DialogBox_AnalysisOpen + 171,

        /// <summary>
        /// 16175, the sequence chains dialog.
        /// </summary>
        IDH_DialogBox_SequenceChains = IDH_DialogBox_AnalysisOpen + 175,

        /// <summary>
        /// 16180, the digest reagents dialog.
        /// </summary>
        IDH_DialogBox_SequenceDigestReagents = IDH_DialogBox_AnalysisOpen + 180,

        /// <summary>
        /// 16185, the sequence rules dialog.
        /// </summary>
        IDH_DialogBox_SequenceRules = IDH_DialogBox_AnalysisOpen + 185,

        /// <summary>
        /// 16190, the sequence description dialog.
        /// </summary>
        IDH_DialogBox_SequenceDescription = IDH_DialogBox_AnalysisOpen + 190,

        /// <summary>
        /// 16199, an overview one below the ASR options dialog at 16200.
        /// </summary>
        IDH_DialogBox_ASROverview = IDH_DialogBox_AnalysisOpen + 199,

        /// <summary>
        /// 16200, the ASR options dialog.
        /// </summary>
        IDH_DialogBox_ASROptions = IDH_DialogBox_AnalysisOpen + 200,

        /// <summary>
        /// 16201, the ASR settings dialog.
        /// </summary>
        IDH_DialogBox_ASRSettings = IDH_DialogBox_AnalysisOpen + 201,

        /// <summary>
        /// 16204. The four SequenceMatchingOptionEditDictionary CEF aliases at the end all resolve
        /// to this value.
        /// </summary>
        IDH_DialogBox_CEFOptions = IDH_DialogBox_AnalysisOpen + 204,

        /// <summary>
        /// 16205, the summary CSV options dialog.
        /// </summary>
        IDH_DialogBox_SummaryCSVOptions = IDH_DialogBox_AnalysisOpen + 205,

        /// <summary>
        /// 16206, the detailed CSV options dialog.
        /// </summary>
        IDH_DialogBox_DetailedCSVOptions = IDH_DialogBox_AnalysisOpen + 206,

        /// <summary>
        /// 16210, the result CSV options dialog.
        /// </summary>
        IDH_DialogBox_ResultCSVOptions = IDH_DialogBox_AnalysisOpen + 210,

        /// <summary>
        /// 16214, an overview one below the MGF options dialog at 16215.
        /// </summary>
        IDH_DialogBox_MGFOverview = IDH_DialogBox_AnalysisOpen + 214,

        /// <summary>
        /// 16215, the MGF options dialog.
        /// </summary>
        IDH_DialogBox_MGFOptions = IDH_DialogBox_AnalysisOpen + 215,

        /// <summary>
        /// 16220. The three MGF pages after it are consecutive, 16221 to 16223.
        /// </summary>
        IDH_DialogBox_MGFSettings = IDH_DialogBox_AnalysisOpen + 220,

        /// <summary>
        /// 16221, the MGF peak location dialog.
        /// </summary>
        IDH_DialogBox_MGFPeakLocation = IDH_DialogBox_AnalysisOpen + 221,

        /// <summary>
        /// 16222, the MGF MS/MS peak filter dialog.
        /// </summary>
        IDH_DialogBox_MGFMSMSPeakFilters = IDH_DialogBox_AnalysisOpen + 222,

        /// <summary>
        /// 16223, the MGF charge state assignment dialog.
        /// </summary>
        IDH_DialogBox_MGFMSMSChargeStateAssignment = IDH_DialogBox_AnalysisOpen + 223,

        /// <summary>
        /// 16224, directly after the last MGF page.
        /// </summary>
        IDH_DialogBox_MzDataOverview = IDH_DialogBox_AnalysisOpen + 224,

        /// <summary>
        /// 16225. The mzData pages then step by 5 up to 16255.
        /// </summary>
        IDH_DialogBox_MzDataPeakLocation = IDH_DialogBox_AnalysisOpen + 225,

        /// <summary>
        /// 16230, the mzData peak filter dialog.
        /// </summary>
        IDH_DialogBox_MzDataPeakFilters = IDH_DialogBox_AnalysisOpen + 230,

        /// <summary>
        /// 16235, the mzData MS/MS peak filter dialog.
        /// </summary>
        IDH_DialogBox_MzDataMSMSPeakFilters = IDH_DialogBox_AnalysisOpen + 235,

        /// <summary>
        /// 16240, the mzData charge state assignment dialog.
        /// </summary>
        IDH_DialogBox_MzDataChargeStateAssignment = IDH_DialogBox_AnalysisOpen + 240,

        /// <summary>
        /// 16245, the mzData MS/MS charge state assignment dialog.
        /// </summary>
        IDH_DialogBox_MzDataMSMSChargeStateAssignment = IDH_DialogBox_AnalysisOpen + 245,

        /// <summary>
        /// 16250, the mzData options dialog.
        /// </summary>
        IDH_DialogBox_MzDataOptions = IDH_DialogBox_AnalysisOpen + 250,

        /// <summary>
        /// 16255, the mzData settings dialog.
        /// </summary>
        IDH_DialogBox_MzDataSettings = IDH_DialogBox_AnalysisOpen + 255,

        /// <summary>
        /// 16260. The sequence viewer dialogs step by 5 up to 16280.
        /// </summary>
        IDH_DialogBox_SequenceViewerModifications = IDH_DialogBox_AnalysisOpen + 260,

        /// <summary>
        /// 16265, the sequence viewer links dialog.
        /// </summary>
        IDH_DialogBox_SequenceViewerLinks = IDH_DialogBox_AnalysisOpen + 265,

        /// <summary>
        /// 16270, the sequence viewer digest reagents dialog.
        /// </summary>
        IDH_DialogBox_SequenceViewerDigestReagents = IDH_DialogBox_AnalysisOpen + 270,

        /// <summary>
        /// 16275, the sequence viewer rules dialog.
        /// </summary>
        IDH_DialogBox_SequenceViewerRules = IDH_DialogBox_AnalysisOpen + 275,

        /// <summary>
        /// 16280, the sequence viewer description dialog.
        /// </summary>
        IDH_DialogBox_SequenceViewerDescription = IDH_DialogBox_AnalysisOpen + 280,

        /// <summary>
        /// 16285. MatchSequencesOnAnalysisDialog resolves to this value.
        /// </summary>
        IDH_DialogBox_MatchSequence = IDH_DialogBox_AnalysisOpen + 285,

        /// <summary>
        /// 16287, the analysis export selection dialog.
        /// </summary>
        IDH_DialogBox_SelectAnalysisExport = IDH_DialogBox_AnalysisOpen + 287,

        /// <summary>
        /// 16290, the chemical data dictionary overview.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_Overview = IDH_DialogBox_AnalysisOpen + 290,

        /// <summary>
        /// 16295. The modification summary takes the next number, 16296.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_Modifications = IDH_DialogBox_AnalysisOpen + 295,

        /// <summary>
        /// 16296, one above the modifications dialog.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_ModificationSummary = IDH_DialogBox_AnalysisOpen + 296,

        /// <summary>
        /// 16300. The link summary takes 16301, the same pairing as the modifications pages.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_Links = IDH_DialogBox_AnalysisOpen + 300,

        /// <summary>
        /// 16301, one above the links dialog.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_LinkSummary = IDH_DialogBox_AnalysisOpen + 301,

        /// <summary>
        /// 16303. The member name is spelled ChemDatadictionary with a lower-case d, and code must
        /// use that spelling.
        /// </summary>
        IDH_DialogBox_ChemDatadictionary_ReagentsSummary = IDH_DialogBox_AnalysisOpen + 303,

        /// <summary>
        /// 16304, a summary overview between the reagents summary at 16303 and the digest reagents
        /// page at 16305.
        /// </summary>
        IDH_DialogBox_ChemSummary_Overview = IDH_DialogBox_AnalysisOpen + 304,

        /// <summary>
        /// 16305, the digest reagents dialog of the chemical data dictionary.
        /// </summary>
        IDH_DialogBox_ChemDataDictionary_DigestReagents = IDH_DialogBox_AnalysisOpen + 305,

        /// <summary>
        /// 16306. The library and manual identification dialogs that follow use even values up to
        /// 16312.
        /// </summary>
        IDH_DialogBox_AddEditManualIdentificationForCompound = IDH_DialogBox_AnalysisOpen + 306,

        /// <summary>
        /// 16308, the add compound to library dialog.
        /// </summary>
        IDH_DialogBox_AddCompoundToLibrarySettings = IDH_DialogBox_AnalysisOpen + 308,

        /// <summary>
        /// 16310, the add spectrum to library dialog.
        /// </summary>
        IDH_DialogBox_AddSpectrumToLibrarySettings = IDH_DialogBox_AnalysisOpen + 310,

        /// <summary>
        /// 16312. The text annotation dialog jumps to 16322.
        /// </summary>
        IDH_DialogBox_AddEditManualIdentification = IDH_DialogBox_AnalysisOpen + 312,

        /// <summary>
        /// 16322. The +322 to +326 run has names like the three compare dialog entries at 10050 to
        /// 10060 but different values.
        /// </summary>
        IDH_DialogBox_TextAnnotationSettings = IDH_DialogBox_AnalysisOpen + 322,

        /// <summary>
        /// 16324, the image annotation dialog.
        /// </summary>
        IDH_DialogBox_ImageAnnotationSettings = IDH_DialogBox_AnalysisOpen + 324,

        /// <summary>
        /// 16326, the delta mass caliper dialog.
        /// </summary>
        IDH_DialogBox_DeltaMassCaliperSettings = IDH_DialogBox_AnalysisOpen + 326,

        /// <summary>
        /// 16328, the mass subsequence search dialog.
        /// </summary>
        IDH_DialogBox_MassSubsequenceSearch = IDH_DialogBox_AnalysisOpen + 328,

        /// <summary>
        /// 16330, the workflow configuration dialog.
        /// </summary>
        IDH_DialogBox_WorkflowConfiguration = IDH_DialogBox_AnalysisOpen + 330,

        /// <summary>
        /// 16332. EditPeaksDialog resolves to this value.
        /// </summary>
        IDH_DialogBox_EditPeakListTable = IDH_DialogBox_AnalysisOpen + 332,

        /// <summary>
        /// 16334, the highest offset in the dialog block. InitiateQuantDialog and
        /// SelectCalFileForQuantify both resolve to it.
        /// </summary>
        IDH_DialogBox_InitiateQuant = IDH_DialogBox_AnalysisOpen + 334,

        /// <summary>
        /// Base of the translator block at 17000. Its entries are 17005 and 17010.
        /// </summary>
        IDH_WiffTranslator = 17000,

        /// <summary>
        /// 17005. The translator entries step by 5 from their base.
        /// </summary>
        IDH_IonTrapTranslator = IDH_WiffTranslator + 5,

        /// <summary>
        /// 17010, the last translator entry.
        /// </summary>
        IDH_MzXMLTranslator = IDH_WiffTranslator + 10,

        /// <summary>
        /// The Max_ entries start at fixed values from 17505.
        /// </summary>
        IDH_Max_AcqMethodDATab = 17505,

        /// <summary>
        /// 17510. The Max_ window entries are fixed values, not offsets, and step by 5 up to 17530.
        /// </summary>
        IDH_Max_MainMenus = 17510,

        /// <summary>
        /// 17515, the Max_ chromatogram results entry.
        /// </summary>
        IDH_Max_ChromatogramResults = 17515,

        /// <summary>
        /// 17520, the Max_ spectrum results entry.
        /// </summary>
        IDH_Max_SpectrumResults = 17520,

        /// <summary>
        /// 17525, the Max_ navigator entry.
        /// </summary>
        IDH_Max_PlatViewNavigator = 17525,

        /// <summary>
        /// 17530. The Max_ dialog base is fixed at 17550.
        /// </summary>
        IDH_Max_SummaryResults = 17530,

        /// <summary>
        /// Base of the Max_ dialog entries at 17550. Offsets run up to +55, which gives 17605.
        /// </summary>
        IDH_Max_DialogBox_AnalysisOpen = 17550,

        /// <summary>
        /// 17555, the Max_ analysis close dialog.
        /// </summary>
        IDH_Max_DialogBox_AnalysisClose = IDH_Max_DialogBox_AnalysisOpen + 5,

        /// <summary>
        /// 17557, two above the close dialog.
        /// </summary>
        IDH_Max_DialogBox_AnalysisSave = IDH_Max_DialogBox_AnalysisOpen + 7,

        /// <summary>
        /// 17560. The target list import entry takes the next number, 17561.
        /// </summary>
        IDH_Max_DialogBox_About = IDH_Max_DialogBox_AnalysisOpen + 10,

        /// <summary>
        /// 17561. Targelist is spelled this way in the name, and code must use it as declared.
        /// </summary>
        IDH_Max_DialogBox_ImportTargelist = IDH_Max_DialogBox_AnalysisOpen + 11,

        /// <summary>
        /// 17563, the target list export dialog.
        /// </summary>
        IDH_Max_DialogBox_ExportTargelist = IDH_Max_DialogBox_AnalysisOpen + 13,

        /// <summary>
        /// 17565. The coefficient calculation dialog takes the next number, 17566.
        /// </summary>
        IDH_Max_DialogBox_Targelist = IDH_Max_DialogBox_AnalysisOpen + 15,

        /// <summary>
        /// 17566, the coefficient calculation dialog.
        /// </summary>
        IDH_Max_DialogBox_CalcCoefficient = IDH_Max_DialogBox_AnalysisOpen + 16,

        /// <summary>
        /// 17568. The calculation dialogs step by 2 from here to 17574.
        /// </summary>
        IDH_Max_DialogBox_PrecursorCalculations = IDH_Max_DialogBox_AnalysisOpen + 18,

        /// <summary>
        /// 17570, the meta calculation dialog.
        /// </summary>
        IDH_Max_DialogBox_MetaCalculations = IDH_Max_DialogBox_AnalysisOpen + 20,

        /// <summary>
        /// 17572. NeuralLoss is spelled this way in the name, and code must use it as declared.
        /// </summary>
        IDH_Max_DialogBox_NeuralLossCalculations = IDH_Max_DialogBox_AnalysisOpen + 22,

        /// <summary>
        /// 17574, the MRM calculation dialog.
        /// </summary>
        IDH_Max_DialogBox_MRMCalculations = IDH_Max_DialogBox_AnalysisOpen + 24,

        /// <summary>
        /// 17575, one above the MRM calculation dialog.
        /// </summary>
        IDH_Max_DialogBox_AdvSpectrumExtraction = IDH_Max_DialogBox_AnalysisOpen + 25,

        /// <summary>
        /// 17580. The method dialogs step by 5 up to the method editor at 17590.
        /// </summary>
        IDH_Max_DialogBox_MethodOpen = IDH_Max_DialogBox_AnalysisOpen + 30,

        /// <summary>
        /// 17585, the Max_ method save-as dialog.
        /// </summary>
        IDH_Max_DialogBox_MethodSaveAs = IDH_Max_DialogBox_AnalysisOpen + 35,

        /// <summary>
        /// 17590, the Max_ method editor dialog.
        /// </summary>
        IDH_Max_DialogBox_MethodEditor = IDH_Max_DialogBox_AnalysisOpen + 40,


        /// <summary>
        /// 17595, the Max_ reprocess dialog.
        /// </summary>
        IDH_Max_DialogBox_ReprocessAnalysis = IDH_Max_DialogBox_AnalysisOpen + 45,

        /// <summary>
        /// 17600, the Max_ message box options page, placed in the dialog block by its offset.
        /// </summary>
        IDH_Max_MessageBoxPreferences_MessageBoxOptions = IDH_Max_DialogBox_AnalysisOpen + 50,

        /// <summary>
        /// 17605, the highest offset from the Max_ dialog base.
        /// </summary>
        IDH_Max_DialogBox_ExportCSVOptions = IDH_Max_DialogBox_AnalysisOpen + 55,

        /// <summary>
        /// Base at 17700. The batch, single sample and warning entries chain off it, up to 17785.
        /// </summary>
        IDH_Max_IntegrationMSMS_Integrator = 17700,

        /// <summary>
        /// 17705. The Max_ pages from here to 17740 step by 5 from the integrator base.
        /// </summary>
        IDH_Max_IntegrationMSMS_SystemSuitability = IDH_Max_IntegrationMSMS_Integrator + 5,

        /// <summary>
        /// 17710, the Max_ chromatogram peak filter page.
        /// </summary>
        IDH_Max_IntegrationMSMS_ChromPeakFilters = IDH_Max_IntegrationMSMS_Integrator + 10,

        /// <summary>
        /// 17715, the Max_ integration results page.
        /// </summary>
        IDH_Max_IntegrationMSMS_Results = IDH_Max_IntegrationMSMS_Integrator + 15,

        /// <summary>
        /// 17720. The Max_ extraction pages are offsets from the integration base rather than from
        /// a base of their own.
        /// </summary>
        IDH_Max_ExtractMSMS_ExtractPeakSpectrum = IDH_Max_IntegrationMSMS_Integrator + 20,

        /// <summary>
        /// 17725, the Max_ extraction peak filter page.
        /// </summary>
        IDH_Max_ExtractMSMS_PeakFilters = IDH_Max_IntegrationMSMS_Integrator + 25,

        /// <summary>
        /// 17730, the Max_ extraction charge state page.
        /// </summary>
        IDH_Max_ExtractMSMS_ChargeStateAssignment = IDH_Max_IntegrationMSMS_Integrator + 30,

        /// <summary>
        /// 17735, the custom row filter dialog.
        /// </summary>
        IDH_Max_DialogBox_CustomRowFilters = IDH_Max_IntegrationMSMS_Integrator + 35,

        /// <summary>
        /// 17740, one step below the batch print settings at 17745.
        /// </summary>
        IDH_Max_DialogBox_AddRemoveColumns = IDH_Max_IntegrationMSMS_Integrator + 40,

        /// <summary>
        /// Chained off 17700, so this is 17745. Its options and report entries are 17750 and 17755.
        /// </summary>
        IDH_Max_Batch_PrintSettings = IDH_Max_IntegrationMSMS_Integrator + 45,
        /// <summary>
        /// 17750, chained off the batch print settings member.
        /// </summary>
        IDH_Max_Batch_PrintOptions = IDH_Max_Batch_PrintSettings + 5,
        /// <summary>
        /// 17755, chained off the batch print settings member.
        /// </summary>
        IDH_Max_Batch_ReportSettings = IDH_Max_Batch_PrintSettings + 10,

        /// <summary>
        /// Chained off 17700, so this is 17760. Its options and report entries are 17765 and 17770.
        /// </summary>
        IDH_Max_SingleSample_PrintSettings = IDH_Max_IntegrationMSMS_Integrator + 60,
        /// <summary>
        /// 17765, chained off the single sample print settings member.
        /// </summary>
        IDH_Max_SingleSample_PrintOptions = IDH_Max_SingleSample_PrintSettings + 5,
        /// <summary>
        /// 17770, chained off the single sample print settings member.
        /// </summary>
        IDH_Max_SingleSample_ReportSettings = IDH_Max_SingleSample_PrintSettings + 10,

        /// <summary>
        /// Chained off 17700, so this is 17775. The two warning entries that follow are 17780 and
        /// 17785.
        /// </summary>
        IDH_Max_DialogBox_ReprocessResultsOverWriteWarning = IDH_Max_IntegrationMSMS_Integrator + 75,
        /// <summary>
        /// 17780, chained off the reprocess warning rather than off the integrator base. Moving the
        /// warning moves this entry.
        /// </summary>
        IDH_Max_DialogBox_MethodSaveWarning = IDH_Max_DialogBox_ReprocessResultsOverWriteWarning + 5 ,
        /// <summary>
        /// 17785, also chained off the reprocess warning, and the highest value in the Max_
        /// integration chain.
        /// </summary>
        IDH_Max_DialogBox_ResultSaveWarning = IDH_Max_DialogBox_ReprocessResultsOverWriteWarning + 10 ,
        /// <summary>
        /// 19999. IDH_LastAvailableForMethodUIControlsInContext is fixed one below it rather than
        /// derived from it, so changing one does not change the other.
        /// </summary>
        IDH_LastHelp = 19999, // just below 20,000

        // The names the main window gives the topics of its dialogs and menus.
        HelpApplicationLink = IDH_MainMenus,
        /// <summary>
        /// Each name from here down is a compile-time copy of another member's value, not a new
        /// number. When an enum value has several names, Enum.ToString and debuggers may show any
        /// one of them, so code that formats these values cannot count on getting a particular name
        /// back.
        /// </summary>
        Help_FileMenuAbout = IDH_DialogBox_About,
        /// <summary>
        /// 16040, the window layout open dialog.
        /// </summary>
        Help_FileMenuLoadWindowLayout = IDH_DialogBox_LayoutOpen,
        /// <summary>
        /// 16045, the window layout save dialog.
        /// </summary>
        Help_FileMenuSaveWindowLayout = IDH_DialogBox_LayoutSave,
        /// <summary>
        /// 16036. Changing the user-defined chromatogram dialog entry also changes this name.
        /// </summary>
        ChromatogramExtractUserDefined = IDH_DialogBox_ExtractUserDefinedChroms,
        ChromatogramExtractSpectrum = IDH_DialogBox_ExtractChromatograms,
        DlgSelectAnalysisChromatograms = IDH_DialogBox_ExtractChromatograms,
        ClearRecalibrationSelectAnalysisMenuItem = IDH_DialogBox_RecalibrationClear,
        SaveRecalibrationToAnalysisSelectAnalysisMenuItem = IDH_DialogBox_RecalibrationSaveToAnalysis,
        /// <summary>
        /// 16076. The DFC_ names from here on each follow one of the find dialog entries at 16065
        /// to 16081.
        /// </summary>
        DFC_Find_By_Formula = IDH_DialogBox_FindFormula,
        /// <summary>
        /// 16070, the auto MS/MS find dialog.
        /// </summary>
        DFC_Find_Auto_MSMS_Dlg = IDH_DialogBox_FindAutoMSMS,
        /// <summary>
        /// 16081, the find-by-integration dialog.
        /// </summary>
        DFC_Find_By_Integration = IDH_DialogBox_FindByIntegration,
        /// <summary>
        /// 16077, the chromatogram deconvolution find dialog.
        /// </summary>
        DFC_Find_By_LC_Chrom_Deconv = IDH_DialogBox_FindChromatogramDeconvolution,
        /// <summary>
        /// 16078, the MRM find dialog.
        /// </summary>
        DFC_Find_By_MRM_Settings = IDH_DialogBox_FindMRM,
        /// <summary>
        /// 16079, the maximum entropy find dialog.
        /// </summary>
        DFC_Find_By_Max_Entropy = IDH_DialogBox_FindMaximumEntropy,
        /// <summary>
        /// 16065, the MassHunter find dialog.
        /// </summary>
        DFC_Find_Compounds_Dlg = IDH_DialogBox_FindMassHunter,
        /// <summary>
        /// 16075, the manual MS/MS find dialog.
        /// </summary>
        DFC_Find_MsMs_Manual_Dlg = IDH_DialogBox_FindManualMSMS,
        /// <summary>
        /// 16080. This name and CLM_Dialog share one value, so code cannot tell them apart at run
        /// time.
        /// </summary>
        DFC_Clear_Find_Compounds_Results = IDH_DialogBox_ClearResultsChromatogram,
        CLM_Dialog = IDH_DialogBox_ClearResultsChromatogram,
        /// <summary>
        /// 16110, the user script dialog.
        /// </summary>
        DlgSelectAnalysisScripts = IDH_DialogBox_RunUserScripts,
        /// <summary>
        /// 18025, the combine identification results overview rather than one of its pages.
        /// </summary>
        DlgCombineNoIdentification = IDH_CombineIdentificationResults_Overview,
        /// <summary>
        /// 16332, the peak list table edit dialog.
        /// </summary>
        EditPeaksDialog = IDH_DialogBox_EditPeakListTable,
        /// <summary>
        /// 16334. SelectCalFileForQuantify below also resolves to this value.
        /// </summary>
        InitiateQuantDialog = IDH_DialogBox_InitiateQuant,
        /// <summary>
        /// 16285, the sequence match dialog.
        /// </summary>
        MatchSequencesOnAnalysisDialog = IDH_DialogBox_MatchSequence,
        /// <summary>
        /// 11026. Both table customization names share the combined compound list window value.
        /// </summary>
        CustomizeCompoundTable = IDH_CombinedCompoundListWindow,
        CustomizeTable = IDH_CombinedCompoundListWindow,
        /// <summary>
        /// All four CEF names resolve to 16204, so changing IDH_DialogBox_CEFOptions or its dialog
        /// base changes all four.
        /// </summary>
        SequenceMatchingOptionEditDictionary_ExportCEF_ID = IDH_DialogBox_CEFOptions,
        SequenceMatchingOptionEditDictionary_ExportUsageCEF_ID = IDH_DialogBox_CEFOptions,
        SequenceMatchingOptionEditDictionary_ImportCEF_ID = IDH_DialogBox_CEFOptions,
        SequenceMatchingOptionEditDictionary_ImportUsageCEF_ID = IDH_DialogBox_CEFOptions,
        /// <summary>
        /// 13650, the sequence matching overview of the workflow block.
        /// </summary>
        SequenceMatchingOptionEditDictionary_SearchDictionary_ID = IDH_SequenceMatching_Overview,
        /// <summary>
        /// 11000. Many of the names from here down resolve to the main window base, the same value
        /// as HelpApplicationLink.
        /// </summary>
        AnalysisDialogCloseFiles = IDH_MainMenus,
        ApplySaveDialog_ID = IDH_MainMenus,
        OpenDataFileDialog = IDH_MainMenus,
        OpenMethodFile_ID = IDH_MainMenus,
        SaveMethodDialog = IDH_MainMenus,
        /// <summary>
        /// 11050, the recalibration window rather than the main window base used by its neighbours.
        /// </summary>
        SelectAnalysisFileForCheckCalibration = IDH_RecalibrationUIWindow,
        SelectAnalysisFileForCorrelateChromatograms = IDH_MainMenus,
        SelectAnalysisFileForSelectedSettings = IDH_MainMenus,
        SelectAnalysisFilesToRefresh_ID = IDH_MainMenus,
        /// <summary>
        /// 16334, the same value as InitiateQuantDialog.
        /// </summary>
        SelectCalFileForQuantify = IDH_DialogBox_InitiateQuant,
        /// <summary>
        /// 11000, the last alias. An alias only has to name an existing member, and its value
        /// follows that member.
        /// </summary>
        SelectSecondaryAnalysisFileForSIMCheck = IDH_MainMenus,

    }
}
