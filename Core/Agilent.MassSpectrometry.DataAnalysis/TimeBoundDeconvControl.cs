/*
 * Edits the time-bound integration settings: whether to integrate, which chromatogram (TIC or a UV
 * detector channel), which signal, which integrator algorithm, and the MS and detector delays.
 * Assigning ParameterSets sends each incoming original/current pair, by its type, into a field
 * pair and a fixed slot of m_PSets. It then refills the combos and controls with the event
 * handlers detached. User edits flow through the handlers into the current sets, and then
 * CheckForChangesAndSetIcon compares current against original and ValidateCurrentParameterSet
 * runs. Settings that belong to one integrator are handled by four child parameter controls on tab
 * pages, and each repopulation hands them their slots of m_PSets.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// TimeBound Deconvolution Control
    /// </summary>
    public class TimeBoundDeconvControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Ordinal 1 has three roles: it is the suffix on detector labels (a device named "DAD" is
        /// shown as "DAD1"), the ordinal passed when delay entries are added, and the fallback
        /// combo index in SetIntegratorSelectionUI. The chromatogram handler strips exactly one
        /// trailing character from a label, so the suffix must stay a single digit.
        /// </summary>
        private const int DefaultOrdinal = 1;

        #region member variables

        // since this control has lots of controls these need some
        // extra support.
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Reset to false whenever a new parameter-set array is assigned through ParameterSets.
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Copied onto the child integrator controls' ShowErrorProviderIcons each time the
        /// selection or the UI is refreshed. A new value therefore reaches the children on the next
        /// SetIntegratorStateBasedOnSelection or PopulateUIControl.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        #region ParameterSets
        // On We have many more parameter sets then the interface support for parameters indicates.
        // will will store them locally.

        #region Integrator
        private PSetIntegratorSelection m_IntSelCurrentPSet;
        /// <summary>
        /// The original set is the baseline that CheckForChangesAndSetIcon compares against, and
        /// the current set is what m_cmbIntegrator_SelectedIndexChanged writes. Both are also kept
        /// in slot 1 of m_PSets.
        /// </summary>
        private PSetIntegratorSelection m_IntSelOriginalPSet;
        #endregion Integrator

        #region RTE Integrator

        /// <summary>
        /// Slot 2 of m_PSets. This control only forwards the RTE pair to m_RTEIntegratorUIControl2
        /// and never edits its values itself.
        /// </summary>
        private PSetRTEIntegrator m_CurrentRTEParamSet;
        private PSetRTEIntegrator m_OriginalRTEParamSet;
        #endregion RTE Integrator
        #region Chemstation
        /// <summary>
        /// Slot 3 of m_PSets. One pair is shared by both twelve-tone child controls.
        /// </summary>
        private PSetChemStationIntegratorSettings m_Current12ToneParamSet;
        private PSetChemStationIntegratorSettings m_Original12ToneParamSet;
        #endregion
        #region Genie
        /// <summary>
        /// Slot 4 of m_PSets, forwarded to m_GenieIntegratorControl.
        /// </summary>
        private PSetGenieIntegratorSettings m_GenieIntegratorOriginalPset;
        private PSetGenieIntegratorSettings m_GenieIntegratorCurrentPset;
        #endregion

        #region Device Delay Time
        /// <summary>
        /// Slot 5 of m_PSets. It holds per-device delay entries looked up by key, "MS1" plus one
        /// ordinal-1 key per detector type. The delay text boxes and radio buttons edit it.
        /// </summary>
        private PSetDeviceDelayInfo m_delayTimeOriginalPSet;
        private PSetDeviceDelayInfo m_delayTimeCurrentPSet;
        #endregion

        #region Extract Chromatogram
        /// <summary>
        /// Slot 0 of m_PSets. It carries the integrate flag, chromatogram type, device name, device
        /// type and signal name, and most of the UI logic reads it without a null check.
        /// </summary>
        private PSetExtractChrom m_extractOriginalPSet;
        private PSetExtractChrom m_extractCurrentPSet;
        #endregion
        #endregion ParameterSets


        // The integrator UI for each integrator
        private RTEIntegratorUIControl2 m_RTEIntegratorUIControl2;
        /// <summary>
        /// The two twelve-tone controls share one parameter pair but sit on separate pages,
        /// m_12ToneOptions for settings and m_EventsTab for events.
        /// </summary>
        private TwelveToneIntegratorControl m_12ToneEventsControl;
        private TwelveToneIntegratorSettingsControl m_12ToneSettingControl;
        private GenieIntegratorUIControl m_GenieIntegratorControl;

        // this is really static time bound, so share the file information.
        private static IBDAFileInformation s_fileInformation = DeviceConfigInfo.GetDeviceConfigInformation();
        /// <summary>
        /// Gates the Tm.Start and caught-exception traces of this class. The static device
        /// information above is fetched once for the type and shared by every instance.
        /// InitChromatogramCombo and SetUVSignals read their device and signal tables from it.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TimeBoundDeconvControl", "TimeBoundDeconvControl debugging");

        /// <summary>
        /// Algorithms offered in m_cmbIntegrator, in item order. Combo index i always stands for
        /// m_AllowedAlgorithms[i], and the selection handler depends on that. The field stays null
        /// until ParameterSets receives an integrator-selection set.
        /// </summary>
        private IntegratorAlgorithm[] m_AllowedAlgorithms;
        #endregion member variables

        /// <summary>
        /// Raised when the user modifies a parameter setting
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #region Constructor
        /// <summary>
        /// The order of these steps matters. The designer controls must exist before tags and
        /// handlers are attached. The four children must exist before UpdateTabIconDisplay reads
        /// their messages through their parent pages. The handlers are live before any parameter
        /// set arrives, but each handler first checks a parameter set for null, so early events do
        /// nothing.
        /// </summary>
        public TimeBoundDeconvControl()
        {
            InitializeComponent();
            AssociateControlsWithParamters();
            EnableEventHandlers();
            // The Validating handlers start m_Timer after a rejected entry, and each tick is
            // passed to UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            InitIntegratorControls();
            // Each image is stored under its resource string as the key. UpdateTabPageIcon assigns
            // the same strings as TabPage.ImageKey, so the keys here and there must match.
            if (m_imageList == null)
            {
                m_imageList = new ImageList();
                m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
                m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
                m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
            }
            m_TabControl.ImageList = m_imageList;
            // Runs only after all four children are created, because UpdateTabPageIcon reads each
            // child's ErrorMessage, WarningMessage and ChangeMessage.
            UpdateTabIconDisplay();

            // Six slots, fixed by type: 0 chromatogram extraction, 1 integrator selection, 2 RTE
            // integrator, 3 twelve-tone settings, 4 m_GenieIntegratorControl's set, 5 device
            // delay. The Set*ParameterSets methods write these slots, and PopulateUIControl reads
            // slots 2 to 4 for the children.
            m_PSets = new PSetReferences[6]; // the number of parameter sets in this control

            // Three pages share the Options caption. The switch in UpdateTabPages never attaches
            // two of them at once, so the user never sees two Options tabs side by side.
            m_GeneralIntegratorTab.Text = Properties.Resources.Options;
            m_12ToneOptions.Text = Properties.Resources.Options;
            m_EventsTab.Text = Properties.Resources.Events;
            m_GenieTab.Text = Properties.Resources.Options;
            m_EmptyTab.Text = Properties.Resources.Options;
            m_lblEmpty.Text = Properties.Resources.ParamLessInt;

            // Replaces the designer's placeholder chromatogram items with TIC plus the UV
            // detectors found in the shared device information.
            InitChromatogramCombo();
        }
        #endregion Constructor

        #region Store Objects

        /// <summary>
        /// Storage for the image list of tab icons
        /// </summary>
        private readonly ImageList m_imageList;
        #endregion // Store Objects

        #region Error Provider Support

        /// <summary>Gets or sets a value indicating whether error provider on/off is user or program controlled.</summary>
        /// <value>
        /// <c>true</c> if [show error provider icons]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>Some implementations need to prevent the error provider icons from showing 
        /// when modified by the paramater set chooser control. <br/> This will allow is to turn 
        /// them on or off</remarks>
        bool IParamControl.ShowErrorProviderIcons
        {
            set { m_ShowErrorProviderIcons = value; }
            get { return m_ShowErrorProviderIcons; }
        }

        #endregion

        #region IParamControl
        /// <summary>
        /// Only the four children are forced to validate. This control's own fields are checked by
        /// their handlers as the user edits them, not here.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // call the contained controls forcevalidation
            ((IParamControl)m_RTEIntegratorUIControl2).ForceValidation();
            ((IParamControl)m_12ToneEventsControl).ForceValidation();
            ((IParamControl)m_12ToneSettingControl).ForceValidation();
            ((IParamControl)m_GenieIntegratorControl).ForceValidation();
        }
        /// <summary>
        /// Given a parameter set it validates whether it is the same or different that the one contained by this control
        /// </summary>
        /// <returns>true - this control's parameter set is the same as pset; 
        ///			 false - this control's parameter set is different from pset</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Evaluated left to right with short-circuiting. This control's own sets are compared
            // first, then each child in a fixed order, and the first difference stops the
            // remaining comparisons.
            return  AreAllParameterSetsEqual() &&
                ((IParamControl)m_RTEIntegratorUIControl2).AreParameterSetsEqual() &&
                ((IParamControl)m_12ToneEventsControl).AreParameterSetsEqual() &&
                ((IParamControl)m_12ToneSettingControl).AreParameterSetsEqual() &&
                ((IParamControl)m_GenieIntegratorControl).AreParameterSetsEqual() ;
        }


        /// <summary>
        /// Sets parameters and properties of the UI Parameter controls to their default values
        /// During initialization, we could take the default values of each parameter set class
        /// and map the default property values of each property/parameter to a varaiable and save that as part of 
        /// the static info. Then use these defaults in our UI controls.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is repopulated only when the defaults were applied. PopulateUIControl runs
            // with the handlers detached, so its writes to the controls do not flow back into the
            // sets. SetIntegratorSelectionUI runs after the handlers are reattached, so if the
            // combo index changes, the integrator handler stores m_AllowedAlgorithms at that index
            // into the current selection set.
            if (SetParameterSetsToDefault())
            {
                DisableEventHandlers();
                PopulateUIControl();
                EnableEventHandlers();
                SetIntegratorSelectionUI();
            }
        }
        /// <summary>
        /// Gets a well defined error message for the control
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // The first non-empty message wins, in this order: this control's own m_ErrorInfo,
                // then the RTE, twelve-tone events, twelve-tone settings and
                // m_GenieIntegratorControl children. Each child's message is read twice, once to
                // test it and once to return it.
                if (!String.IsNullOrEmpty(m_ErrorInfo))
                {
                    return m_ErrorInfo;
                }

                if (!String.IsNullOrEmpty(((IParamControl)m_RTEIntegratorUIControl2).ErrorMessage))
                {
                    return ((IParamControl)m_RTEIntegratorUIControl2).ErrorMessage;
                }
                else if (!String.IsNullOrEmpty(((IParamControl)m_12ToneEventsControl).ErrorMessage))
                {
                    return ((IParamControl)m_12ToneEventsControl).ErrorMessage;
                }
                else if (!String.IsNullOrEmpty(((IParamControl)m_12ToneSettingControl).ErrorMessage))
                {
                    return ((IParamControl)m_12ToneSettingControl).ErrorMessage;
                }
                else if (!String.IsNullOrEmpty(((IParamControl)m_GenieIntegratorControl).ErrorMessage))
                {
                    return ((IParamControl)m_GenieIntegratorControl).ErrorMessage;
                }
                else
                {
                    // Returns an empty string, not null, when nothing reports an error.
                    return String.Empty;
                }
            }
        }
        /// <summary>
        /// indicates if the controls parameters are valid
        /// </summary>
        /// <returns>
        /// true if  valid
        /// </returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Valid only when this control's sets and all four children are valid.
            // Short-circuiting stops at the first invalid one.
            return AreCurrentSetsValid() &&
                ((IParamControl)m_RTEIntegratorUIControl2).IsCurrentSetValid() &&
                ((IParamControl)m_12ToneEventsControl).IsCurrentSetValid() && 
                ((IParamControl)m_12ToneSettingControl).IsCurrentSetValid() &&
                ((IParamControl)m_GenieIntegratorControl).IsCurrentSetValid();
        }


        /// <summary>
        /// Sets the parameters and properties of the UI parameter controls to thier original
        /// values provided by OriginalPSet
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // This control's UI is rebuilt only when ResetUIControl reports success. The four
            // children are reset afterwards in every case, each against its own original set.
            if (ResetUIControl())
            {
                DisableEventHandlers();
                // populate the int selection ui from PSets
                PopulateUIControl();
                EnableEventHandlers();
                // Icons are recomputed first, then error marks are cleared and the extraction set
                // revalidated, so change marks left from the values before the reset go away.
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
            ((IParamControl)m_RTEIntegratorUIControl2).Reset();
            ((IParamControl)m_12ToneEventsControl).Reset();
            ((IParamControl)m_12ToneSettingControl).Reset();
            ((IParamControl)m_GenieIntegratorControl).Reset();
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Returns the six-slot array this control maintains, not the array that was
                // assigned. Slots for set types that were never supplied keep their default
                // entries.
                return m_PSets;
            }
            set
            {
                // A null array is ignored, and the previously assigned sets stay in place.
                if (value != null)
                {
                    // Each reference is tested by its OriginalPSet against every supported set
                    // type. A reference of an unknown type matches none and is skipped. A later
                    // reference of the same type replaces an earlier one in both the field pair
                    // and the slot.
                    foreach (PSetReferences pRef in value)
                    {
                        #region Integrator Selection
                        PSetIntegratorSelection intSelPSet = pRef.OriginalPSet as PSetIntegratorSelection;
                        if (intSelPSet != null)
                        {
                            // Stores the pair first, then reads the allowed algorithms from the
                            // original set's algorithm parameter.
                            SetIntSelectParameterSets(pRef);
                            // get the valid choices
                            EnumParameter<IntegratorAlgorithm> m_enumAlgor =
                                intSelPSet[PSetIntegratorSelection.KeyIntegratorAlgorithm]
                                as EnumParameter<IntegratorAlgorithm>;
                            // When the parameter restricts its value to a list of choices, only
                            // those choices are offered; otherwise the full list below is used.
                            // m_enumAlgor is used without a null check, so the selection set must
                            // carry its algorithm as an EnumParameter<IntegratorAlgorithm>.
                            if (m_enumAlgor.RestrictValueToChoices)
                            {
                                m_AllowedAlgorithms = m_enumAlgor.ValueChoices;
                            }
                            else
                            {
                                // The full list holds twelve algorithms, in the order the combo
                                // shows them.
                                m_AllowedAlgorithms = new IntegratorAlgorithm[] 
                                { 
                                    IntegratorAlgorithm.Agilent, 
                                    IntegratorAlgorithm.Twelve_Tone, 
                                    IntegratorAlgorithm.Agilent_Siganl, 
                                    IntegratorAlgorithm.Twelve_Tone_Signal, 
                                    IntegratorAlgorithm.Twelve_Tone_Figs, 
                                    IntegratorAlgorithm.Twelve_Tone_Figs_Signal, 
                                    IntegratorAlgorithm.Twelve_Tone_DetailedSessting, 
                                    IntegratorAlgorithm.Genie, 
                                    IntegratorAlgorithm.ChromatographyPackage, 
                                    IntegratorAlgorithm.Caliper, 
                                    IntegratorAlgorithm.AgileTof, 
                                    IntegratorAlgorithm.Recommended
                                };

                            }
                        }
                        #endregion // Int Selction
                        #region RTE Integrator

                        // Routed to slot 2 and later handed to the RTE child.
                        PSetRTEIntegrator rtePSet = pRef.OriginalPSet as PSetRTEIntegrator;
                        if (rtePSet != null)
                        {
                            SetRTEParameterSets(pRef);
                        }
                        #endregion // RTE
                        #region 12 Tone

                        // Routed to slot 3, which feeds both twelve-tone child controls.
                        PSetChemStationIntegratorSettings twelveTonePSet = pRef.OriginalPSet as PSetChemStationIntegratorSettings;
                        if (twelveTonePSet != null)
                        {
                            Set12ToneParameterSets(pRef);
                        }

                        #endregion

                        #region Genie

                        // Routed to slot 4 for m_GenieIntegratorControl.
                        PSetGenieIntegratorSettings geniePSet = pRef.OriginalPSet as PSetGenieIntegratorSettings;
                        if (geniePSet != null)
                        {
                            SetGenieParameterSets(pRef);
                        }
                        #endregion // Genie

                        #region Device Delay Time

                        // The delay set feeds only the delay page. PopulateUIControl still expects
                        // one to be present for both TIC and UV chromatograms, because both
                        // branches look up "MS1".
                        PSetDeviceDelayInfo delayPSet = pRef.OriginalPSet as PSetDeviceDelayInfo;
                        if (delayPSet != null)
                        {
                            SetDeviceDelayParameterSets(pRef);
                        }
                        #endregion
                        #region Extract Chrom

                        // PopulateUIControl and UpdateTabPages read the extraction set without a
                        // null check, so the assigned array must include one.
                        PSetExtractChrom extractPSet = pRef.OriginalPSet as PSetExtractChrom;
                        if (extractPSet != null)
                        {
                            SetChromExtractionParameterSets(pRef);
                        }
                        #endregion
                    }

                    // Disable event handlers to prevent paramterset from being marked dirty while we collect the values.
                    // Once the pset initialization takes place, the dirty param-set will be reverted to a clean pset thereby
                    //   messing up our comparisons for dirty states of multiple integration methods.
                    DisableEventHandlers();

                    // First the combo items are filled, then the index is chosen from the stored
                    // algorithm, then the rest of the UI is populated, all while the handlers are
                    // detached. PopulateIntegratorCombo needs m_AllowedAlgorithms, so an
                    // integrator-selection set must have arrived in this or an earlier assignment.
                    PopulateIntegratorCombo();
                    SetIntegratorSelectionUI();
                    PopulateUIControl();
                    EnableEventHandlers();
                    // valid control indicator
                    m_EventRaised = false;
                }
            }
        }

        #endregion IParamControl

        #region PSets

        /// <summary>
        /// Keeps the extraction pair in two places: in typed fields for the handlers, and in slot 0
        /// of m_PSets for the array getter and base-class use.
        /// </summary>
        private void SetChromExtractionParameterSets(PSetReferences pRef)
        {
            m_extractOriginalPSet = pRef.OriginalPSet as PSetExtractChrom;
            if (m_extractOriginalPSet != null)
            {
                m_extractCurrentPSet = pRef.CurrentPSet as PSetExtractChrom;
                m_PSets[0].CurrentPSet = m_extractCurrentPSet;
                m_PSets[0].OriginalPSet = m_extractOriginalPSet;
            }
        }


        /// <summary>
        /// Keeps the integrator-selection pair in typed fields and in slot 1.
        /// </summary>
        private void SetIntSelectParameterSets(PSetReferences pRef)
        {
            m_IntSelOriginalPSet = pRef.OriginalPSet as PSetIntegratorSelection;
            if (m_IntSelOriginalPSet != null)
            {
                m_IntSelCurrentPSet = pRef.CurrentPSet as PSetIntegratorSelection;
                m_PSets[1].CurrentPSet = m_IntSelCurrentPSet;
                m_PSets[1].OriginalPSet = m_IntSelOriginalPSet;
            }

        }

        /// <summary>
        /// Keeps the RTE pair in typed fields and in slot 2, from which PopulateUIControl builds
        /// the RTE child's array.
        /// </summary>
        private void SetRTEParameterSets(PSetReferences pRef)
        {
            m_OriginalRTEParamSet = pRef.OriginalPSet as PSetRTEIntegrator;
            if (m_OriginalRTEParamSet != null)
            {
                m_CurrentRTEParamSet = pRef.CurrentPSet as PSetRTEIntegrator;
                m_PSets[2].CurrentPSet = m_CurrentRTEParamSet;
                m_PSets[2].OriginalPSet = m_OriginalRTEParamSet;
            }

        }
        /// <summary>
        /// Keeps the twelve-tone pair in typed fields and in slot 3, which both twelve-tone
        /// children receive.
        /// </summary>
        private void Set12ToneParameterSets(PSetReferences pRef)
        {
            m_Original12ToneParamSet = pRef.OriginalPSet as PSetChemStationIntegratorSettings;
            if (m_Original12ToneParamSet != null)
            {
                m_Current12ToneParamSet = pRef.CurrentPSet as PSetChemStationIntegratorSettings;
                m_PSets[3].CurrentPSet = m_Current12ToneParamSet;
                m_PSets[3].OriginalPSet = m_Original12ToneParamSet;
            }
        }

        /// <summary>
        /// Keeps the pair for m_GenieIntegratorControl in typed fields and in slot 4.
        /// </summary>
        private void SetGenieParameterSets(PSetReferences pRef)
        {
            m_GenieIntegratorOriginalPset = pRef.OriginalPSet as PSetGenieIntegratorSettings;
            if (m_GenieIntegratorOriginalPset != null)
            {
                m_GenieIntegratorCurrentPset = pRef.CurrentPSet as PSetGenieIntegratorSettings;
                m_PSets[4].CurrentPSet = m_GenieIntegratorCurrentPset;
                m_PSets[4].OriginalPSet = m_GenieIntegratorOriginalPset;
            }

        }

        /// <summary>
        /// Keeps the device-delay pair in typed fields and in slot 5. Only the original is used
        /// when comparing delays for change icons.
        /// </summary>
        private void SetDeviceDelayParameterSets(PSetReferences pRef)
        {
            m_delayTimeOriginalPSet = pRef.OriginalPSet as PSetDeviceDelayInfo;
            if (m_delayTimeOriginalPSet != null)
            {
                m_delayTimeCurrentPSet = pRef.CurrentPSet as PSetDeviceDelayInfo;
                m_PSets[5].CurrentPSet = m_delayTimeCurrentPSet;
                m_PSets[5].OriginalPSet = m_delayTimeOriginalPSet;
            }
        }
        #endregion // PSets

        #region Control Support
        /// <summary>
        /// Create some support variables
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // Each control's Tag holds the key of the parameter it edits: the extraction keys for
            // the checkbox and the two chromatogram/signal combos, and the selection key for the
            // integrator combo. The key and control lists below are filled in the same order, so
            // index k of one pairs with index k of the other.
            m_checkBoxIntegrate.Tag = PSetExtractChrom.KeyIntegrate ;
            m_comboBoxChromatogram.Tag = PSetExtractChrom.KeyChromatogramType;
            m_comboBoxSignal.Tag = PSetExtractChrom.KeySignalName;
            m_cmbIntegrator.Tag = PSetIntegratorSelection.KeyIntegratorAlgorithm;

            m_ListOfKeys.Add(PSetExtractChrom.KeyIntegrate);
            m_ListOfKeys.Add(PSetExtractChrom.KeyChromatogramType);
            m_ListOfKeys.Add(PSetExtractChrom.KeySignalName);  
            m_ListOfKeys.Add(PSetIntegratorSelection.KeyIntegratorAlgorithm);

            m_ListOfControls.Add(m_checkBoxIntegrate);
            m_ListOfControls.Add(m_comboBoxChromatogram);
            m_ListOfControls.Add(m_comboBoxSignal);
            m_ListOfControls.Add(m_cmbIntegrator);
        }

        /// <summary>
        /// Register UI control event handlers with their UI event handling routines
        /// </summary>
        private void EnableEventHandlers()
        {
            // Must stay paired with DisableEventHandlers, where each subscription here has a
            // matching removal. Calling this twice without a Disable in between would attach every
            // handler twice, and each would then run twice per event.
            this.m_checkBoxIntegrate.CheckedChanged += new EventHandler(this.m_checkBoxIntegrate_CheckedChanged);
            this.m_comboBoxChromatogram.SelectedIndexChanged += new EventHandler(this.m_comboBoxChromatogram_SelectedIndexChanged);
            this.m_cmbIntegrator.SelectedIndexChanged += new EventHandler(this.m_cmbIntegrator_SelectedIndexChanged);
            this.m_comboBoxSignal.SelectedIndexChanged += new EventHandler(this.m_comboBoxSignal_SelectedIndexChanged);
            this.m_radioButtonSpecifyDelay.CheckedChanged += new EventHandler(this.m_radioButtonSpecifyDelay_CheckedChanged);
            this.m_textBoxMSDelay.Validating += new CancelEventHandler(this.m_textBoxMSDelay_Validating);
            this.m_textBoxUVDelay.Validating += new CancelEventHandler(this.m_textBoxUVDelay_Validating);
            this.m_radioButtonCalculateDelay.CheckedChanged += new EventHandler(this.m_radioButtonCalculateDelay_CheckedChanged);
            this.m_textBoxMSRT.Validating += new CancelEventHandler(this.m_textBoxMSRT_Validating);
            this.m_textBoxUVRT.Validating += new CancelEventHandler(this.m_textBoxUVRT_Validating);
        }

        /// <summary>
        /// Unregister UI control event handlers with their UI event handling routines
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing freshly created delegates works because delegates with the same target and
            // method compare equal. Callers wrap programmatic control updates in Disable/Enable so
            // that those updates are not written back into the current sets.
            this.m_checkBoxIntegrate.CheckedChanged -= new EventHandler(this.m_checkBoxIntegrate_CheckedChanged);
            this.m_comboBoxChromatogram.SelectedIndexChanged -= new EventHandler(this.m_comboBoxChromatogram_SelectedIndexChanged);
            this.m_cmbIntegrator.SelectedIndexChanged -= new EventHandler(this.m_cmbIntegrator_SelectedIndexChanged);
            this.m_comboBoxSignal.SelectedIndexChanged -= new EventHandler(this.m_comboBoxSignal_SelectedIndexChanged);
            this.m_radioButtonSpecifyDelay.CheckedChanged -= new EventHandler(this.m_radioButtonSpecifyDelay_CheckedChanged);
            this.m_textBoxMSDelay.Validating -= new CancelEventHandler(this.m_textBoxMSDelay_Validating);
            this.m_textBoxUVDelay.Validating -= new CancelEventHandler(this.m_textBoxUVDelay_Validating);
            this.m_radioButtonCalculateDelay.CheckedChanged -= new EventHandler(this.m_radioButtonCalculateDelay_CheckedChanged);
            this.m_textBoxMSRT.Validating -= new CancelEventHandler(this.m_textBoxMSRT_Validating);
            this.m_textBoxUVRT.Validating -= new CancelEventHandler(this.m_textBoxUVRT_Validating);
        }

        /// <summary>
        /// Populate the selction combo
        /// </summary>
        private void PopulateIntegratorCombo()
        {
            // windows sends selections event on clear?!
            m_cmbIntegrator.Items.Clear();
            // Items are added in m_AllowedAlgorithms order, which gives the index mapping the
            // selection handler relies on. Each item's text is the algorithm's display string,
            // which SetIntegratorStateBasedOnSelection later matches through SelectedItem.
            foreach (IntegratorAlgorithm algo in m_AllowedAlgorithms)
            {
                m_cmbIntegrator.Items.Add(BaseUtilities.GetEnumString(algo, true));
            }

        }

        /// <summary>
        /// Set UI based on selection, call this outside the even handler
        /// </summary>
        private void SetIntegratorSelectionUI()
        {
            // noting to do if the main set is null
            if (m_IntSelCurrentPSet != null)
            {
                // Linear search for the position of the stored algorithm in the allowed list.
                IntegratorAlgorithm algo = m_IntSelCurrentPSet.IntegratorAlgorithm;
                int i = -1;
                for (int j = 0; j < m_AllowedAlgorithms.Length; j++)
                {
                    if (algo == m_AllowedAlgorithms[j])
                    {
                        i = j;
                        break;
                    }
                }
                // With an empty allowed list, Math.Min(1, -1) gives -1, and the combo is left with
                // no selection.
                if (i < 0)
                {
                    // The stored algorithm is not in the allowed list, so index 1 is selected
                    // instead, or the last entry when the combo holds fewer than two.
                    i = Math.Min(DefaultOrdinal, m_AllowedAlgorithms.Length - 1);
                }
                // find the integrator based on its enum
                m_cmbIntegrator.SelectedIndex = i;
                // The pages and the children's icon settings are derived from the algorithm stored
                // in the current set, then the change icons are refreshed against the original
                // set.
                SetIntegratorStateBasedOnSelection();
                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// Set properties for each page, based on selection.
        /// </summary>
        private void SetIntegratorStateBasedOnSelection()
        {
            // our control is pglobal for showing error icons
            // so we need to turn each on/off based on the selection
            if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Agilent)
            {
                // For each algorithm named here, the combo item whose text equals the algorithm's
                // display string is selected. Only the child controls belonging to that algorithm
                // receive the error-icon setting.
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Agilent, true);

                ((IParamControl)m_RTEIntegratorUIControl2).ShowErrorProviderIcons
                    = m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Twelve_Tone)
            {
                // Twelve-tone has two children, settings and events, and both receive the setting.
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Twelve_Tone, true);
                ((IParamControl)m_12ToneEventsControl).ShowErrorProviderIcons =
                    m_ShowErrorProviderIcons;
                ((IParamControl)m_12ToneSettingControl).ShowErrorProviderIcons =
                    m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Genie)
            {
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Genie, true);
                ((IParamControl)m_GenieIntegratorControl).ShowErrorProviderIcons =
                    m_ShowErrorProviderIcons;
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.AgileTof)
            {
                // IntegratorAlgorithm.AgileTof and IntegratorAlgorithm.Recommended have no child
                // control, so only the combo item is set.
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.AgileTof, true);
            }
            else if (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Recommended )
            {
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Recommended, true);
            }
            else
            {
                // all remaining cases set to Other
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Other, true);
            }
            // Runs on every selection change so the visible pages follow the stored algorithm.
            UpdateTabPages();
        }

        /// <summary>
        /// Creates the integrator UI controls and hosts each one on its tab page
        /// </summary>
        private void InitIntegratorControls()
        {
            // Setting Parent ties each child to its tab page. UpdateTabPageIcon finds the page
            // through that link, and UpdateTabPages shows or hides a child only by attaching or
            // detaching its page.
            m_RTEIntegratorUIControl2 = new RTEIntegratorUIControl2();
            m_RTEIntegratorUIControl2.Parent = m_GeneralIntegratorTab;
            m_RTEIntegratorUIControl2.Dock = DockStyle.Fill;
            m_RTEIntegratorUIControl2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Registers the child with the base class and routes its icon changes to the tab-page
            // icon refresh.
            AddUIParamControlsToList(m_RTEIntegratorUIControl2);

            m_12ToneEventsControl = new TwelveToneIntegratorControl();
            m_12ToneEventsControl.Parent = m_EventsTab;
            m_12ToneEventsControl.Dock = DockStyle.Fill;
            m_12ToneEventsControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            AddUIParamControlsToList(m_12ToneEventsControl);

            m_12ToneSettingControl = new TwelveToneIntegratorSettingsControl();
            m_12ToneSettingControl.Parent = m_12ToneOptions;
            m_12ToneSettingControl.Dock = DockStyle.Fill;
            m_12ToneSettingControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            AddUIParamControlsToList(m_12ToneSettingControl);

            m_GenieIntegratorControl = new GenieIntegratorUIControl();
            m_GenieIntegratorControl.Parent = m_GenieTab;
            m_GenieIntegratorControl.Dock = DockStyle.Fill;
            m_GenieIntegratorControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            AddUIParamControlsToList(m_GenieIntegratorControl);
        }

        /// <summary>
        /// Registers a child parameter control and listens to its indicator icon changes
        /// </summary>
        /// <param name="paramControl">The child parameter control.</param>
        private void AddUIParamControlsToList(BaseUIParamControl paramControl)
        {
            // The assignment compiles because BaseUIParamControl implements IIndicatorIcon. Every
            // icon change of a child triggers OnParamControl_IndicatorIconChangeEvent, which
            // refreshes the icons of all four pages, not only the child's own page.
            AddChildUIParamControl(paramControl);
            IIndicatorIcon iconSource = paramControl;
            if (iconSource != null)
            {
                iconSource.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
            }
        }

        /// <summary>
        /// Populate the UI control from the parameter set objects
        /// </summary>
        protected virtual void PopulateUIControl()
        {
            // The integrate flag enables or disables the chromatogram, signal and integrator
            // combos and the whole tab control together, the same way the checkbox handler does on
            // a user click.
            bool CheckBoxIntegrateIsChecked = m_extractCurrentPSet.Integrate;
            m_checkBoxIntegrate.Checked = CheckBoxIntegrateIsChecked;

            m_comboBoxChromatogram.Enabled = CheckBoxIntegrateIsChecked;
            m_comboBoxSignal.Enabled = CheckBoxIntegrateIsChecked;
            m_cmbIntegrator.Enabled = CheckBoxIntegrateIsChecked;
            m_TabControl.Enabled = CheckBoxIntegrateIsChecked;

            // Only the algorithm served by the RTE page is re-selected by item here. The other
            // algorithms were selected earlier through SetIntegratorSelectionUI or the combo
            // handler.
            if ((m_IntSelCurrentPSet != null) && (m_IntSelCurrentPSet.IntegratorAlgorithm == IntegratorAlgorithm.Agilent))
            {
                m_cmbIntegrator.SelectedItem =
                    BaseUtilities.GetEnumString(IntegratorAlgorithm.Agilent, true);
            }

            // since this is integrator specific, and the combo is above the selection the change in selection
            // will not have an effect unless we do this here.
            UpdateTabPages();

            // TIC has no detector. The stored device name is cleared, the combo goes to its first
            // item, the signal row is hidden, the delay page is removed, and every delay entry,
            // MS1 included, is marked not used.
            if (m_extractCurrentPSet.ChromatogramType == ChromType.TIC)
            {
                (m_extractCurrentPSet[PSetExtractChrom.KeyDeviceName] as StringParameter).Value = String.Empty;
                // combo boxes never have empty choices, and if the are 
                // set to empty they will get clear AND the index will change
                // to 1, thus if the event is wired up 1st, then every time the user
                // choses a new paramater set they will see 2 change events.
                // thus we need to set the index last or disable the event

                // both reside on the same page
                m_comboBoxChromatogram.SelectedIndex = 0;
                m_comboBoxSignal.Visible = false;
                m_labelSignal.Visible = false;

                if (m_TabControl.TabPages.Contains(m_tabPageDelayTime))
                {
                    m_TabControl.TabPages.Remove(m_tabPageDelayTime);
                }

                IDeviceDelayInfoParameter ddiTIC =
                    m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
                ddiTIC.Used = false;

                ClearUVDelays();

            }
            else if (m_extractCurrentPSet.ChromatogramType == ChromType.UVTimeBound)
            {
                string deviceName = m_extractCurrentPSet.DeviceName; // must be called first
                m_extractCurrentPSet.DeviceName = deviceName;


                // The combo lists detectors with the ordinal appended, so a stored name "DAD" is
                // searched for as "DAD1". If no item matches, the combo keeps its current index.
                string deviceNameMs = m_extractCurrentPSet.DeviceName + DefaultOrdinal;

                int cnt = 0;
                foreach (object o in m_comboBoxChromatogram.Items)
                {
                    if (o.ToString() == deviceNameMs)
                    {
                        // changing this cleared the combobox and caused another event
                        m_comboBoxChromatogram.SelectedIndex = cnt;
                        break;
                    }
                    cnt++;
                }

                // The signal row and the delay page are shown only for a UV detector.
                m_comboBoxSignal.Visible = true;
                m_labelSignal.Visible = true;

                if (!m_TabControl.TabPages.Contains(m_tabPageDelayTime))
                {
                    m_TabControl.TabPages.Add(m_tabPageDelayTime);
                    // this tab should de-activeate if not used
                }
                // The order is needed. Signals are loaded first so that a default signal can be
                // written into the set. The detector's delay entries are then ensured and shown.
                // Finally the entries of other detectors are switched off before delays are
                // recalculated from the remaining ones.
                SetUVSignals(deviceNameMs, m_extractCurrentPSet.SignalName);

                SetDelayTime(deviceNameMs);

                // recalc if new or algo change
                ClearUnusedDelays();
                CalculateDelays();

            }

            ((IParamControl)m_RTEIntegratorUIControl2).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
            // Each child receives a fresh one-element array built from its slot: 2 for RTE, 3 for
            // both twelve-tone controls, 4 for m_GenieIntegratorControl. This repeats on every
            // repopulation, and each array holds the same set references found in the slot.
            if (m_PSets != null)
            {
                PSetReferences[] inner = new PSetReferences[1];
                // may spawn new instance on each call
                inner[0].OriginalPSet = m_PSets[2].OriginalPSet;
                inner[0].CurrentPSet = m_PSets[2].CurrentPSet;
                ((IParamControl)m_RTEIntegratorUIControl2).ParameterSets = inner;

                // spawn new instances

                ((IParamControl)m_12ToneEventsControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
                ((IParamControl)m_12ToneSettingControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
                // The same array instance goes to both twelve-tone controls, so they work on one
                // shared pair.
                PSetReferences[] inner12tone = new PSetReferences[1];
                inner12tone[0].OriginalPSet = m_PSets[3].OriginalPSet;
                inner12tone[0].CurrentPSet = m_PSets[3].CurrentPSet;
                ((IParamControl)m_12ToneEventsControl).ParameterSets = inner12tone;
                ((IParamControl)m_12ToneSettingControl).ParameterSets = inner12tone;

                // may spawn new instance on each call
                PSetReferences[] innerGenie = new PSetReferences[1];
                innerGenie[0].OriginalPSet = m_PSets[4].OriginalPSet;
                innerGenie[0].CurrentPSet = m_PSets[4].CurrentPSet;
                ((IParamControl)m_GenieIntegratorControl).ParameterSets = innerGenie;
            }
        }

        /// <summary>
        /// Sets the text the delay controls
        /// </summary>
        /// <param name="fullDeviceName">Full name of the device.(must include the 1</param>
        private void SetDelayTime(string fullDeviceName)
        {
            // Both labels name the detector with its ordinal, for example "DAD1", through the
            // resource formats.
            m_labelUVDelay.Text = string.Format(Properties.Resources.UVDelayedBy_0, fullDeviceName);
            m_labelUVRT.Text = string.Format(Properties.Resources.PeakRTInUV_0, fullDeviceName);

            DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;
            IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
            // Two entries are ensured before the lookups: the detector's ordinal-1 entry and MS1.
            // Both lookups below are used without a null check, so these Add calls must come
            // first.
            ddi.Add(devType, DefaultOrdinal);
            ddi.Add(DeviceType.Mass, DefaultOrdinal); // in case not found, MS is always added

            IDeviceDelayInfoParameter dev1 = DeviceDelay(m_delayTimeCurrentPSet, devType);

            // there should always be an MS1
            IDeviceDelayInfoParameter ms1 =
                m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
            // MS1 always takes part when a UV detector is chosen. Only the TIC branch and the
            // chromatogram handler switch it off.
            ms1.Used = true;

            m_textBoxMSDelay.Text = ms1.DelayValueString();
            m_textBoxMSRT.Text = ms1.RTValueString();

            m_textBoxUVDelay.Text = dev1.DelayValueString();
            m_textBoxUVRT.Text = dev1.RTValueString();

            // rte calc enum
            bool calulate = dev1.Used;
            // The detector entry's Used flag also records the mode. Used means delays are
            // calculated from the two retention times; not used means delays are typed in. Callers
            // run this with handlers detached, so setting the radio buttons does not re-enter
            // their handlers.
            m_radioButtonSpecifyDelay.Checked = !calulate;
            m_radioButtonCalculateDelay.Checked = calulate;

            // when we calc we can't edit
            m_textBoxMSDelay.Enabled = !calulate;
            // In calculate mode the two RT boxes are editable and the MS delay box is not; in
            // specify mode it is the reverse. This method does not change the UV delay box.
            m_textBoxMSRT.Enabled = calulate;
            m_textBoxUVRT.Enabled = calulate;
        }

        /// <summary>
        /// Based on the current selection update the tab pages to show the correct one
        /// to the user with the correct controls
        /// </summary>
        private void UpdateTabPages()
        {
            // All pages are detached first, then only the pages for the current algorithm are
            // added back. The page objects stay in their fields, so their child controls stay
            // alive between switches. Both the extraction set and the selection set are read
            // without a null check.
            m_TabControl.TabPages.Clear();
            bool tbd = m_extractCurrentPSet.ChromatogramType ==
                ChromType.UVTimeBound;

            bool isHiddenForAgileTOF = false;

            // for the Agilent 12-Tone like integrators the general page has no parameters this combo should 
            // be called prior to associating the #ListOfControls
            switch (m_IntSelCurrentPSet.IntegratorAlgorithm)
            {
                // Examples: the algorithm served by the RTE page shows m_GeneralIntegratorTab;
                // Twelve_Tone shows options, then events; Twelve_Tone_Signal or Caliper fall to
                // the default and show the empty page.
                case (IntegratorAlgorithm.Agilent):
                {
                    m_TabControl.TabPages.Add(m_GeneralIntegratorTab);
                    break;
                }
                case (IntegratorAlgorithm.Twelve_Tone):
                {
                    m_TabControl.TabPages.Add(m_12ToneOptions);
                    m_TabControl.TabPages.Add(m_EventsTab);
                    break;
                }
                case (IntegratorAlgorithm.Genie):
                {
                    m_TabControl.TabPages.Add(m_GenieTab);
                    break;
                }
                case (IntegratorAlgorithm.AgileTof):
                // These two algorithms add no page. The flag lets the block below hide the
                // otherwise empty tab control.
                case (IntegratorAlgorithm.Recommended):
                {
					isHiddenForAgileTOF = true;
					break;
                }
				default:
                {
                    m_TabControl.TabPages.Add(m_EmptyTab);
                    break;
                }
            }

            // A UV time-bound chromatogram always adds the delay page and keeps the tab control
            // visible. For IntegratorAlgorithm.AgileTof or IntegratorAlgorithm.Recommended, the
            // delay page is then the only page.
            if (tbd)
            {
                m_TabControl.TabPages.Add(m_tabPageDelayTime);
                m_TabControl.Visible = true;
            }
            else if (isHiddenForAgileTOF)
            {
                // there is noting to show for Agile TOF
                m_TabControl.Visible = false;
            }
            else
            {
                // 12 tone pars can change based on channel selection
                m_TabControl.Visible = true;
            }

            // sets all tabs same background color
            foreach (TabPage page in m_TabControl.TabPages)
            {
                // Every attached page takes the host's BackColor, so the pages match the
                // surrounding control.
                page.BackColor = BackColor;
            }
        }

        /// <summary>
        /// Updates the UI Control on event or programmtically
        /// </summary>
        private void UpdateTabIconDisplay()
        {
            // Guards calls that arrive before InitializeComponent has created the tab control.
            if (m_TabControl == null)
            {
                return;
            }
            UpdateTabPageIcon(m_12ToneEventsControl);
            UpdateTabPageIcon(m_12ToneSettingControl);
            UpdateTabPageIcon(m_RTEIntegratorUIControl2);
            UpdateTabPageIcon(m_GenieIntegratorControl);
        }

        private static void UpdateTabPageIcon(Control paramControl)
        {
            // The page is found through the child's Parent, and a child not hosted on a TabPage
            // gets no icon. Error wins over warning, and warning wins over change; the tooltip
            // shows the chosen state's message. For example, a child with both a warning and a
            // change message shows the warning icon and the warning text.
            TabPage page = paramControl.Parent as TabPage;
            if (page != null)
            {
                // The cast result is used without a check, so every control passed in must
                // implement IIndicatorIcon. All four children do, through BaseUIParamControl.
                IIndicatorIcon iconSetter = paramControl as IIndicatorIcon;
                if (iconSetter.ErrorMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_erroricon;
                    page.ToolTipText = iconSetter.ErrorMessage;
                }
                else if (iconSetter.WarningMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_warningicon;
                    page.ToolTipText = iconSetter.WarningMessage;
                }
                else if (iconSetter.ChangeMessage.Length > 0)
                {
                    page.ImageKey = Properties.Resources.String_changeicon;
                    page.ToolTipText = iconSetter.ChangeMessage;
                }
                else
                {
                    // An empty key and tooltip clear any icon shown earlier on the page.
                    page.ImageKey = string.Empty;
                    page.ToolTipText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Validates current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // valid so clear old errors
            if (m_extractCurrentPSet.Validate())
            {
                // A failed validation leaves existing error marks in place. Success clears only
                // the checkbox and the chromatogram and signal combos; the delay boxes and the
                // integrator combo are left alone.
                ResetIntegrationErrorState();
            }
        }

        /// <summary>
        /// Reset all error/warning/change icons for all controls
        /// </summary>
        private  void ResetErrorState()
        {
            // Covers every control this class edits, including the four delay text boxes, unlike
            // ResetIntegrationErrorState, which clears only three.
            Control[] controlArray = {m_checkBoxIntegrate,
                                      m_comboBoxChromatogram,
                                      m_comboBoxSignal,
                                      m_cmbIntegrator,
                                      m_textBoxMSRT,
                                      m_textBoxUVRT,
                                      m_textBoxMSDelay,
                                      m_textBoxUVDelay };

            UIControlUtilities.ResetErrorState(controlArray, m_ErrorProvider);
        }

        /// <summary>
        /// Resets error icons for integration controls
        /// </summary>
        private void ResetIntegrationErrorState()
        {
            Control[] controlArray = { m_checkBoxIntegrate,
                                       m_comboBoxChromatogram,
                                       m_comboBoxSignal };
            UIControlUtilities.ResetErrorState(controlArray, m_ErrorProvider);
        }

        /// <summary>
        /// Compares Current PSet to Original PSet to determine if any change icons need to be set.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Compare Check Boxes
            if (m_extractCurrentPSet.Integrate == m_extractOriginalPSet.Integrate)
            {
                // Each block follows the same pattern. When the values are equal, the change icon
                // and tooltip are cleared. When they differ, both are set to a message that names
                // the original value.
                UIControlUtilities.ClearProvider(m_checkBoxIntegrate, m_ChangeProvider);
                UIControlUtilities.SetToolTip(m_ToolTip, m_checkBoxIntegrate, string.Empty);
            }
            else
            {
                // The original checkbox state is shown as a checked or unchecked word appended to
                // the ErrorMessage resource.
                string paramValue = m_extractOriginalPSet.Integrate ? Properties.Resources.Radio_Checked : Properties.Resources.Radio_Unchecked;
                string message = Properties.Resources.ErrorMessage + paramValue;
                m_ChangeProvider.SetError(m_checkBoxIntegrate, message);
                UIControlUtilities.SetToolTip(m_ToolTip, m_checkBoxIntegrate, message);
            }

            // Compare Combo Boxes
            // Chromatogram type + device name is same (TIC has no device name)
            if ((m_extractCurrentPSet.ChromatogramType ==
                m_extractOriginalPSet.ChromatogramType) &&
                (((m_extractCurrentPSet.ChromatogramType == ChromType.TIC)
                || (m_extractCurrentPSet.DeviceName == m_extractOriginalPSet.DeviceName))))
            {
                // Counts as unchanged when the type is the same and, unless the type is TIC, the
                // device name is the same. TIC with any stored device name is unchanged, while
                // switching from one UV detector to another is a change.
                UIControlUtilities.ClearProvider(m_comboBoxChromatogram, m_ChangeProvider) ;
                UIControlUtilities.SetToolTip(m_ToolTip, m_comboBoxChromatogram, string.Empty);                
            }
            else
            {
                // The original is described by its detector label with the ordinal, for example
                // "DAD1", or by "TIC". Any other chromatogram type leaves the description empty.
                string strOrigChromType = string.Empty;
                switch (m_extractOriginalPSet.ChromatogramType)
                {
                    case ChromType.UVTimeBound:
                        {
                            strOrigChromType = m_extractOriginalPSet.DeviceName + DefaultOrdinal;
                            break;
                        }
                    case ChromType.TIC:
                        {
                            strOrigChromType = "TIC";
                            break;
                        }
                }

                string message = String.Format(CultureInfo.CurrentUICulture,
                                Properties.Resources.ValueChangedOriginalValue_0, strOrigChromType);
                m_ChangeProvider.SetError(m_comboBoxChromatogram, message);
                UIControlUtilities.SetToolTip(m_ToolTip, m_comboBoxChromatogram, message);
            }

            // Signal combo
            if (m_extractCurrentPSet.SignalName == m_extractOriginalPSet.SignalName)
            {
                UIControlUtilities.ClearProvider(m_comboBoxSignal, m_ChangeProvider);
                UIControlUtilities.SetToolTip(m_ToolTip, m_comboBoxSignal, string.Empty);
            }
            else
            {
                // An empty original signal name gives an empty description instead of a formatted
                // signal label.
                string message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, string.IsNullOrEmpty(m_extractOriginalPSet.SignalName)
                    ? String.Empty : string.Format(Properties.Resources.Signal_0, m_extractOriginalPSet.SignalName));
                m_ChangeProvider.SetError(m_comboBoxSignal, message);
                UIControlUtilities.SetToolTip(m_ToolTip, m_comboBoxSignal, message);
            }

            // Integrator combo
            if (m_IntSelCurrentPSet.IntegratorAlgorithm ==
                m_IntSelOriginalPSet.IntegratorAlgorithm)
            {
                UIControlUtilities.ClearProvider(m_cmbIntegrator, m_ChangeProvider);
                UIControlUtilities.SetToolTip(m_ToolTip, m_cmbIntegrator, string.Empty);
            }
            else
            {
                // The original algorithm is shown by the same display string the combo items use.
                string strOriginaltIntegratorAlgorithm = BaseUtilities.GetEnumString(m_IntSelOriginalPSet.IntegratorAlgorithm, true);
                string message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, strOriginaltIntegratorAlgorithm);
                m_ChangeProvider.SetError(m_cmbIntegrator, message);
                UIControlUtilities.SetToolTip(m_ToolTip, m_cmbIntegrator, message);
            }

            // Delay fields are compared only for UV time-bound chromatograms, the only case in
            // which the delay page is shown. Values are compared as their display strings, so two
            // numbers that format the same count as unchanged.
            if (m_extractCurrentPSet.ChromatogramType == ChromType.UVTimeBound)
            {
                string message;

                string deviceName = m_extractCurrentPSet.DeviceName; // must be called first
                m_extractCurrentPSet.DeviceName = deviceName;
                DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;

                // dev1Orig is null when the original delay set has no entry for the detector now
                // chosen. Both UV boxes then get the new-detector message instead of a compared
                // value.
                IDeviceDelayInfoParameter dev1Cur = DeviceDelay(m_delayTimeCurrentPSet, devType);
                IDeviceDelayInfoParameter dev1Orig = DeviceDelay(m_delayTimeOriginalPSet, devType);

                // The Delay Time Pset should always have an MS1
                IDeviceDelayInfoParameter ms1Cur =
                    m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
                IDeviceDelayInfoParameter ms1Orig =
                    m_delayTimeOriginalPSet["MS1"] as IDeviceDelayInfoParameter;

                // MS RT value
                if (ms1Cur.RTValueString() != ms1Orig.RTValueString())
                {
                    message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, ms1Orig.RTValueString());
                    m_ChangeProvider.SetError(m_textBoxMSRT, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxMSRT, message);
                }
                else
                {
                    // This passes the error, change and warning providers and the tooltip to
                    // ClearIcons, whereas the combo blocks above clear only the change provider.
                    ClearIcons(m_textBoxMSRT);
                }

                // UV RT value.
                if (dev1Orig == null)
                {
                    // A detector the original set never had is flagged as new, whatever value the
                    // box holds.
                    message = Properties.Resources.msg_NewDetector;
                    m_ChangeProvider.SetError(m_textBoxUVRT, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVRT, message);
                }
                else if (dev1Cur.RTValueString() != dev1Orig.RTValueString())
                {
                    message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, dev1Orig.RTValueString());
                    m_ChangeProvider.SetError(m_textBoxUVRT, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVRT, message);
                }
                else
                {
                    ClearIcons(m_textBoxUVRT);
                }


                // MS Delay value
                if (ms1Cur.DelayValueString() != ms1Orig.DelayValueString())
                {
                    message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, ms1Orig.DelayValueString());
                    m_ChangeProvider.SetError(m_textBoxMSDelay, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxMSDelay, message);
                }
                else
                {
                    ClearIcons(m_textBoxMSDelay);
                }

                // UV Delay value
                if (dev1Orig == null)
                {
                    message = Properties.Resources.msg_NewDetector;
                    m_ChangeProvider.SetError(m_textBoxUVDelay, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVDelay, message);                    
                }
                else if (dev1Cur.DelayValueString() != dev1Orig.DelayValueString())
                {
                    message = String.Format(CultureInfo.CurrentUICulture, 
                                Properties.Resources.ValueChangedOriginalValue_0, dev1Orig.DelayValueString());
                    m_ChangeProvider.SetError(m_textBoxUVDelay, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVDelay, message);
                }
                else
                {
                    ClearIcons(m_textBoxUVDelay);
                }
            }
        }
        #endregion Control Support

        #region Control Event Handlers
        /// <summary>
        /// UI event handler
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments sent</param>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            // Runs after a Validating handler has started the timer on a rejected entry.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears all icons provided by various error and changes providers for control
        /// </summary>
        /// <param name="control">windows forms control</param>
        private void ClearIcons(System.Windows.Forms.Control control)
        {
            // Passes every provider and the tooltip of this control to the utility, so one call
            // covers all kinds of mark on the given control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }
         /// <summary>
        /// Determines whether  event should be thrown
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void ThrowPartialDataChangeEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Control control = sender as Control;
            if (m_ErrorProvider.GetError(control) != string.Empty ||
                m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }
        /// <summary>
        /// Handles the IndicatorIconChangeEvent event of the OnParamControl_ control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            // A child may raise this event from another thread. The method then queues itself on
            // the UI thread with BeginInvoke and returns, and the queued call takes the else
            // branch. Exceptions on either path are traced and then rethrown.
            try
            {
                if (m_TabControl == null)
                {
                    return; // early on during startup
                }
                if (m_TabControl.InvokeRequired)
                {
                    // call this method again on the main UI thread.
                    EventHandler handler
                        = new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                    try
                    {
                        BeginInvoke(
                            handler,
                            new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                    return;
                }
                else
                {
                    UpdateTabIconDisplay();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Handles the m_CheckBoxIntegrate_CheckedChanged event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void m_checkBoxIntegrate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_extractCurrentPSet != null)
            {
                // The flag is written to the current extraction set first. Assigning Checked the
                // same value again raises no new CheckedChanged, so this does not loop.
                bool hasChecked = m_checkBoxIntegrate.Checked;
                m_extractCurrentPSet.Integrate = hasChecked;
                m_checkBoxIntegrate.Checked = hasChecked;

                m_comboBoxChromatogram.Enabled = hasChecked;
                m_comboBoxSignal.Enabled = hasChecked;
                m_cmbIntegrator.Enabled = hasChecked;
                m_TabControl.Enabled = hasChecked;


                // Change icons compare the flag against the original set. The integration error
                // marks clear only if the extraction set validates.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Sets the parameter set based on channel selection
        /// Sets UI for time bound.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void m_comboBoxChromatogram_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_extractCurrentPSet != null)
            {
                // An index of -1 (no selection) is ignored.
                int i = m_comboBoxChromatogram.SelectedIndex;
                if (i == -1)
                {
                    return;
                }
                // This ordinal is always a MS device.

                // keep local refs to hide nested property calls
                IDeviceDelayInfoParameter ms1Dev =
                    m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;

                // Index 0 is the TIC item that InitChromatogramCombo adds first; every later index
                // is a UV detector label.
                if (i == 0)
                {
                    // disable ms device
                    // TIC, has no signal
                    m_extractCurrentPSet.ChromatogramType = ChromType.TIC;
                    // has no effect on calulation
                    ms1Dev.Used = false;
                }
                else
                {
                    // set UV device
                    m_extractCurrentPSet.ChromatogramType = ChromType.UVTimeBound;
                    // strip off the 1
                    string objStr = m_comboBoxChromatogram.SelectedItem.ToString();
                    // Drops the one-character ordinal suffix, so "DAD1" gives the device name
                    // "DAD". The detector's ordinal-1 delay entry is then ensured, and MS1 becomes
                    // part of the calculation.
                    string deviceName = objStr.Substring(0, objStr.Length - 1);
                    m_extractCurrentPSet.DeviceName = deviceName;
                    ((IPSetDeviceDelayInfo)m_delayTimeCurrentPSet).Add(
                        (DeviceType)m_extractCurrentPSet.DeviceType, DefaultOrdinal);

                    // pars involved in calulation
                    ms1Dev.Used = true;
                }

                // not cheap!
                DisableEventHandlers();
                // Repopulating shows or hides the signal row and delay page, reloads the signals
                // and recalculates the delays for the new choice. Handlers stay detached so that
                // the index and text writes it makes do not re-enter this method.
                PopulateUIControl();
                EnableEventHandlers();

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// Changes the algorithm.
        /// </summary>
        private void m_cmbIntegrator_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_IntSelCurrentPSet != null)
            {
                // The combo index maps straight into m_AllowedAlgorithms. With the full list,
                // index 7 stores IntegratorAlgorithm.Genie. The new algorithm then drives the
                // pages and icons.
                int i = m_cmbIntegrator.SelectedIndex;
                m_IntSelCurrentPSet.IntegratorAlgorithm = m_AllowedAlgorithms[i];
                SetIntegratorStateBasedOnSelection();
                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// Resets error state for the TextBoxes to empty string and sets the parameterset to the
        /// new chrom selection of m_comboBoxChromatogram
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void m_comboBoxSignal_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_extractCurrentPSet == null)
            {
                return;
            }
            if (m_comboBoxSignal.SelectedIndex < 0)
            {
                return;
            }

            // Keeps only the last character of the item text, so an item ending in "A" stores "A".
            // This matches SetUVSignals, which builds each item from the Signal_0 format.
            string name = m_comboBoxSignal.SelectedItem.ToString();
            // select item signal name == "Signal "C
            m_extractCurrentPSet.SignalName = name.Substring(name.Length - 1, 1);

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_radioButtonCalculateDelay control.
        /// Enables and disables the textboxes and sets the delay calulation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_radioButtonCalculateDelay_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_delayTimeCurrentPSet != null)
            {
                // When the choice flips, both radio handlers run, one for each button. They write
                // consistent Used and Enabled values, so the final state is the same whichever
                // runs last.
                bool relative = m_radioButtonCalculateDelay.Checked;
                // enable textboxes if specified
                m_textBoxMSDelay.Enabled = !relative;
                m_textBoxMSRT.Enabled = relative;
                m_textBoxUVRT.Enabled = relative;

                DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
                // need to check this in case the detector channel changed
                ddi.Add(devType, DefaultOrdinal);

                IDeviceDelayInfoParameter dev1 =
                    DeviceDelay(m_delayTimeCurrentPSet, devType);
                dev1.Used = relative;

                // Only calculate mode recomputes the delays. Switching to specify mode keeps the
                // delays currently shown.
                if (relative == true)
                {
                    CalculateDelays();
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Handles the Validating event of the m_textBoxMSRT control.
        /// Sets the retention time in its device ordinal
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_textBoxMSRT_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_delayTimeCurrentPSet != null)
            {
                // called to ensure we spawn MS1 instances
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
                ddi.Add(DeviceType.Mass, DefaultOrdinal);

                IDeviceDelayInfoParameter ms1 =
                    m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
                // The previous text is kept so that a rejected entry can be put back.
                string oldValue = ms1.RTValueString();
                double newValue;
                // validating a double is pretty easy
                if ((!Double.TryParse(m_textBoxMSRT.Text, out newValue))
                    || (newValue < 0))
                {
                    // Rejects text that does not parse as a double in the current culture, and
                    // rejects negative times. The error is shown through the providers and the
                    // tooltip, the timer is started, the old text is restored, and Cancel keeps
                    // focus in the box.
                    string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value,
                                    m_textBoxMSRT.Text);
                    UIControlUtilities.UpdateControlStateOnException(m_textBoxMSRT, message,
                        m_ChangeProvider, m_ErrorProvider, m_WarningProvider, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxMSRT, message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    m_textBoxMSRT.Text = oldValue;
                    // keep focus
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // MS1's retention time may not be below the detector's. With a UV RT of 2.0,
                    // entering 1.5 is rejected, while 2.0 or more is accepted and stored.
                    IDeviceDelayInfoParameter delayPSet =
                        DeviceDelay(m_delayTimeCurrentPSet, (DeviceType)m_extractCurrentPSet.DeviceType);

                    // the MS peak must not come before the UV peak
                    if (newValue < delayPSet.RetentionTime)
                    {
                        // verify that current is in per-device structure.
                        string detectorUv1 = m_extractCurrentPSet.DeviceName + DefaultOrdinal;

                        string message = string.Format(CultureInfo.CurrentUICulture,
                                                       Properties.Resources.ErrorRetentionTime_0, detectorUv1);

                        UIControlUtilities.UpdateControlStateOnException(m_textBoxMSRT, message,
                            m_ChangeProvider, m_ErrorProvider,
                            m_WarningProvider, message);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxMSRT, message);
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        m_textBoxMSRT.Text = oldValue;
                        // stay on control
                        e.Cancel = true;
                        return;
                    }
                    ms1.RetentionTime = newValue;
                }
                // normalize display
                m_textBoxMSRT.Text = ms1.RTValueString();

                // For an unchanged value, HandleWarnings decides: a false result cancels the event
                // before anything is recalculated. Otherwise, and for every changed value, the
                // delays are recomputed from the retention times, and then icons and validation
                // follow.
                if ((oldValue == m_textBoxMSRT.Text) &&
                    (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_textBoxMSRT)))
                {
                    e.Cancel = true;
                    return;
                }
                CalculateDelays();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// Handles the Validating event of the m_textBoxUVRT control.
        /// Sets the retention time in its device ordinal:  UV1,2,3...
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_textBoxUVRT_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_delayTimeCurrentPSet != null && m_extractCurrentPSet != null)
            {
                // called to ensure we spawn MS and UV1 instances
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;

                DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;
                ddi.Add(devType, DefaultOrdinal);

                IDeviceDelayInfoParameter dev1 =
                    DeviceDelay(m_delayTimeCurrentPSet, devType);
                // The detector entry was ensured just above, so the lookup finds the entry for the
                // detector now chosen.
                string oldValue = dev1.RTValueString();
                double newValue;
                // validating a double is pretty easy
                if ((!Double.TryParse(m_textBoxUVRT.Text, out newValue))
                    || (newValue < 0))
                {
                    string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value,
                                    m_textBoxUVRT.Text);
                    UIControlUtilities.UpdateControlStateOnException(m_textBoxUVRT, message,
                        m_ChangeProvider, m_ErrorProvider, m_WarningProvider, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVRT, message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    m_textBoxUVRT.Text = oldValue;
                    // keep focus
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // This mirrors the MS check: the detector's retention time may not exceed
                    // MS1's. With an MS RT of 3.0, entering 3.5 is rejected and 3.0 is accepted.
                    IDeviceDelayInfoParameter ms1 =
                        m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;

                    // the UV peak must not come after the MS peak
                    if (newValue > ms1.RetentionTime)
                    {
                        // verify that current is in per-device structure.
                        string detectorUv1 = m_extractCurrentPSet.DeviceName + DefaultOrdinal;

                        string message = string.Format(CultureInfo.CurrentUICulture,
                                                       Properties.Resources.ErrorRetentionTime_0, detectorUv1);

                        UIControlUtilities.UpdateControlStateOnException(m_textBoxUVRT, message,
                            m_ChangeProvider, m_ErrorProvider,
                            m_WarningProvider, message);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVRT, message);
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        m_textBoxUVRT.Text = oldValue;
                        // stay on control
                        e.Cancel = true;
                        return;
                    }
                    dev1.RetentionTime = newValue;
                }
                // normalize display
                m_textBoxUVRT.Text = dev1.RTValueString();

                // Same outcome as for the MS retention time: an unchanged value defers to
                // HandleWarnings, and a changed value recalculates the delays.
                if ((oldValue == m_textBoxUVRT.Text) &&
                    (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_textBoxUVRT)))
                {
                    e.Cancel = true;
                    return;
                }
                CalculateDelays();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_radioButtonSpecifyDelay control.
        /// Enable and disabled the textboxes and sets the delay calculation
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_radioButtonSpecifyDelay_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_delayTimeCurrentPSet != null)
            {
                // The inverse of calculate mode: the MS delay box is enabled, both RT boxes are
                // disabled, and the detector entry is marked not used. Unlike the calculate
                // handler, this one does not recompute the delays.
                bool SpecifyDelayIsChecked = m_radioButtonSpecifyDelay.Checked;
                m_textBoxMSDelay.Enabled = SpecifyDelayIsChecked;
                m_textBoxMSRT.Enabled = !SpecifyDelayIsChecked;
                m_textBoxUVRT.Enabled = !SpecifyDelayIsChecked;

                DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
                // need to check this in case the detector channel changed
                ddi.Add(devType, DefaultOrdinal);

                IDeviceDelayInfoParameter dev1 =
                    DeviceDelay(m_delayTimeCurrentPSet, devType);
                dev1.Used = !SpecifyDelayIsChecked;

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Handles the Validating event of the m_textBoxMSDelay control.
        /// Validate the delays
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_textBoxMSDelay_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_delayTimeCurrentPSet != null)
            {
                // called to ensure we spawn MS1 instances
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
                ddi.Add(DeviceType.Mass, DefaultOrdinal);

                IDeviceDelayInfoParameter ms1 =
                    m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
                // The only requirement is a non-negative double. There is no ordering rule between
                // the MS and detector delays, and the delays are not recalculated after the edit.
                string oldValue = ms1.DelayValueString();
                double newValue;
                if ((!Double.TryParse(m_textBoxMSDelay.Text, out newValue))
                    || (newValue < 0))
                {
                    string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value,
                                    m_textBoxMSDelay.Text);
                    UIControlUtilities.UpdateControlStateOnException(m_textBoxMSDelay, message,
                                      m_ChangeProvider, m_ErrorProvider, m_WarningProvider, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxMSDelay, message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    m_textBoxMSDelay.Text = oldValue;
                    e.Cancel = true;
                    return;
                }
                else
                {
                    ms1.Delay = newValue;
                }
                // normalize display
                m_textBoxMSDelay.Text = ms1.DelayValueString();

                // When the value is unchanged, HandleWarnings decides whether focus stays. When it
                // changed, only the icons and the validation are refreshed.
                if ((oldValue == m_textBoxMSDelay.Text) &&
                    (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_textBoxMSDelay)))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Handles the Validating event of the m_textBoxUVDelay control.
        /// Validate the delay
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_textBoxUVDelay_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_delayTimeCurrentPSet != null && m_extractCurrentPSet != null)
            {
                IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
                // called to ensure we spawn MS1 instances
                DeviceType devType = (DeviceType)m_extractCurrentPSet.DeviceType;
                ddi.Add(devType, DefaultOrdinal);

                IDeviceDelayInfoParameter dev1 =
                    DeviceDelay(m_delayTimeCurrentPSet, devType);
                // The detector entry is ensured first, so the delay can be edited even right after
                // the detector changed.
                string oldValue = dev1.DelayValueString();
                double newValue;
                if ((!Double.TryParse(m_textBoxUVDelay.Text, out newValue))
                    || (newValue < 0))
                {
                    string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value,
                                    m_textBoxUVDelay.Text);
                    UIControlUtilities.UpdateControlStateOnException(m_textBoxUVDelay, message,
                        m_ChangeProvider, m_ErrorProvider, m_WarningProvider, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_textBoxUVDelay, message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    m_textBoxUVDelay.Text = oldValue;
                    e.Cancel = true;
                    return;

                }
                else
                {
                    dev1.Delay = newValue;
                }
                // normalize display
                m_textBoxUVDelay.Text = dev1.DelayValueString();

                // Same rule as the MS delay: an unchanged value defers to HandleWarnings, and a
                // changed value refreshes the icons and the validation without recalculating.
                if ((oldValue == m_textBoxUVDelay.Text) &&
                    (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_textBoxUVDelay)))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        #endregion Control Event Handlers

        #region Support Methods
        /// <summary>
        /// Populates the chromatogram combo with a list of TIC + uv devices
        /// in camel notation
        /// </summary>
        private void InitChromatogramCombo()
        {
            // Clearing drops the designer's resource items. TIC is always index 0, which the
            // chromatogram handler and PopulateUIControl rely on.
            m_comboBoxChromatogram.Items.Clear();
            m_comboBoxChromatogram.Items.Add("TIC");

            // Each device row's Type decides whether it is listed. An accepted row appears as its
            // Name plus the ordinal, so a UV row named "DAD" appears as "DAD1". Rows of any other
            // type, such as the mass device, are left out.
            DataTable devices = s_fileInformation.GetDeviceTable(StoredDataType.BDAData);
            foreach (DataRow row in devices.Rows)
            {
                DeviceType devType = (DeviceType)row["Type"];
                if (IsUVDevice(devType))
                {
                    string name = row["Name"].ToString() + DefaultOrdinal;
                    m_comboBoxChromatogram.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified device type is a UV Device.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>
        /// 	<c>true</c> if the specified device type is [2 UV];<br/>if device is a MWD RI Fluor = <c> Other </c> otherwise, <c>false</c>.
        /// </returns>
        private static bool IsUVDevice(DeviceType deviceType)
        {
            // Exactly four types count: DAD, MWD, UVVisible and Other. Every other type returns
            // false.
            switch (deviceType)
            {
                // if we ever add another user case we will need to expand this
                case DeviceType.DAD:
                case DeviceType.MWD:
                case DeviceType.UVVisible:
                case DeviceType.Other:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets the signal combo with the uv signal list
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="signalToSelect">The signal to select.</param>
        private void SetUVSignals(string deviceName, string signalToSelect)
        {
            // Signals are looked up by the detector label including its ordinal. Each item is
            // built from the Signal_0 format, and the item whose raw name equals signalToSelect
            // becomes selected.
            DataTable signals =
                s_fileInformation.GetSignalTable(deviceName, StoredDataType.BDAData);
            // no protection for device not in list as the combo prevents it
            m_comboBoxSignal.Items.Clear();
            // A null table leaves the signal combo empty and the stored signal name unchanged.
            if (signals == null)
                return;
            foreach (DataRow row in signals.Rows)
            {
                string signalName = row["SignalName"].ToString();
                int itemAdded = m_comboBoxSignal.Items.Add(string.Format(Properties.Resources.Signal_0, signalName));

                if (signalName == signalToSelect)
                {
                    m_comboBoxSignal.SelectedIndex = itemAdded; //so the combo defaults to a signal
                }
            }
            // When nothing matched, the first signal is selected and also written into the set
            // directly. Callers run this with handlers detached, so the signal handler would not
            // store it. Assuming the item text ends with the signal name, a stored "Z" among
            // signals A and B selects A and stores "A".
            if (m_comboBoxSignal.SelectedIndex == -1 && m_comboBoxSignal.Items.Count > 0)
            {
                m_comboBoxSignal.SelectedIndex = 0;
                string objString = m_comboBoxSignal.Items[0].ToString();
                m_extractCurrentPSet.SignalName = objString.Substring(objString.Length - 1, 1);
            }
        }

        /// <summary>
        /// Calcualted the valid delay times between the specified peak relative time and 
        /// the one specified
        /// </summary>
        private void CalculateDelays()
        {
            // First, every delay entry that is neither the mass device nor the chosen detector is
            // switched off, together with the entry named by its UsageKey. With DAD chosen, an MWD
            // entry is set not used, while the mass and DAD entries keep their flags.
            IPSetDeviceDelayInfo ddi = m_delayTimeCurrentPSet;
            DeviceType currentDeviceType = (DeviceType)m_extractCurrentPSet.DeviceType;

            // any ui keeping device with no parameter sets
            foreach (IDeviceDelayInfoParameter devPSet in (System.Collections.IEnumerable)ddi)
            {
                if (
                    (devPSet.DeviceType != DeviceType.Mass) &&
                    (devPSet.DeviceType != currentDeviceType)
                    )
                {
                    //turn off unused delays
                    devPSet.Used = false;
                    // maked the other detector not used.
                    IDeviceDelayInfoParameter otherPSet =
                        m_delayTimeCurrentPSet[devPSet.UsageKey] as IDeviceDelayInfoParameter;
                    otherPSet.Used = false;
                }
            }
            // The set computes the delays only in calculate mode; in specify mode the typed delays
            // stand. Either way, both delay boxes are then refreshed from the set.
            if (m_radioButtonCalculateDelay.Checked)
            {
                ddi.CalculateDeviceDelay();
            }
            IDeviceDelayInfoParameter currentDevice =
                DeviceDelay(m_delayTimeCurrentPSet, currentDeviceType);
            m_textBoxUVDelay.Text = currentDevice.DelayValueString();
            IDeviceDelayInfoParameter ms1Device =
                m_delayTimeCurrentPSet["MS1"] as IDeviceDelayInfoParameter;
            m_textBoxMSDelay.Text = ms1Device.DelayValueString();
        }

        /// <summary>
        /// Clears the delays for not used devices.
        /// </summary>
        private void ClearUnusedDelays()
        {
            // Uses the same filter as CalculateDelays, but only the entry named by each UsageKey
            // is switched off, and nothing is recalculated or displayed.
            DeviceType currentDeviceType = (DeviceType)m_extractCurrentPSet.DeviceType;

            // any ui keeping device with no parameter sets
            foreach (IDeviceDelayInfoParameter devPSet in (ParameterSet)m_delayTimeCurrentPSet)
            {
                if (
                    (devPSet.DeviceType != DeviceType.Mass) &&
                    (devPSet.DeviceType != currentDeviceType)
                    )
                {
                    //turn off unused delays
                    // maked the other detector not used.
                    IDeviceDelayInfoParameter otherPSet =
                        m_delayTimeCurrentPSet[devPSet.UsageKey] as IDeviceDelayInfoParameter;
                    otherPSet.Used = false;
                }
            }
        }

        /// <summary>
        /// Clear all the uv delays
        /// </summary>
        private void ClearUVDelays()
        {
            // Used for TIC: the UsageKey target of every non-mass entry is switched off, whichever
            // detector was chosen before.
            foreach (IDeviceDelayInfoParameter devPSet in (ParameterSet)m_delayTimeCurrentPSet)
            {
                if (devPSet.DeviceType != DeviceType.Mass)
                {
                    //turn off unused delays
                    // maked the other detector not used.
                    IDeviceDelayInfoParameter otherPSet =
                        m_delayTimeCurrentPSet[devPSet.UsageKey] as IDeviceDelayInfoParameter;
                    otherPSet.Used = false;
                }
            }
        }

        /// <summary>
        /// Returns the enumerated device delay given a device type.
        /// </summary>
        /// <param name="delayPSet">The delay P set.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        private static IDeviceDelayInfoParameter DeviceDelay(PSetDeviceDelayInfo delayPSet, DeviceType deviceType)
        {
            // Looks up the detector entry under its ordinal-1 key. The as-cast yields null when
            // the parameter found is not a delay entry. Several callers call Add first so that the
            // entry exists.
            IDeviceDelayInfoParameter uv1 =
                delayPSet.GetParameter(DeviceDelayUsageKey(deviceType)) as IDeviceDelayInfoParameter;
            return uv1;
        }

        /// <summary>
        /// Translates the device type to an detector ordinal
        /// </summary>
        /// <param name="devType">Type of the dev.</param>
        /// <returns></returns>
        private static string DeviceDelayUsageKey(DeviceType devType)
        {
            // we don't allow single device types per file in this ui, so mapsTo ordinal 1
            string DeviceUsage = BaseUtilities.GetEnumString(devType,
                DataValueType.StringValue,
                StringType.Default,
                StringCasing.CamelNotation,
                false // HyphenateNumeric
                );
            // The key is the device type's name in camel notation followed by the ordinal 1. Delay
            // entries for a detector are read and written under this key.
            return String.Format("{0}{1}", DeviceUsage, DefaultOrdinal);
        }
               
        #endregion Support Methods

        #region Designer Code

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the designer components container; a call with
            // disposing false skips it and only calls the base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The chromatogram combo lists TIC followed by the detector labels, and the signal combo
        /// lists the chosen detector's signals. Both use the DropDownList style, so only listed
        /// items can be chosen.
        /// </summary>
        private System.Windows.Forms.ComboBox m_comboBoxSignal;
        private System.Windows.Forms.Label m_labelSignal;
        private System.Windows.Forms.ComboBox m_comboBoxChromatogram;
        private System.Windows.Forms.ComboBox m_cmbIntegrator;
        private System.Windows.Forms.Label m_labelIntegratorChoice;
        /// <summary>
        /// Container for designer components, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl m_TabControl;
        private System.Windows.Forms.TabPage m_GeneralIntegratorTab;
        private System.Windows.Forms.TabPage m_12ToneOptions;
        private System.Windows.Forms.TabPage m_EventsTab;
        private System.Windows.Forms.TabPage m_EmptyTab;
        private System.Windows.Forms.Label m_lblEmpty;
        private System.Windows.Forms.TabPage m_GenieTab;
        private System.Windows.Forms.TabPage m_tabPageDelayTime;
        private System.Windows.Forms.CheckBox m_checkBoxIntegrate;
        private Panel m_radiobuttonGroupingPanel;

        /// <summary>
        /// Designer layout. The combo items added here from resources are replaced at runtime by
        /// InitChromatogramCombo and SetUVSignals. All six pages start on the tab control until
        /// UpdateTabPages rebuilds the list. Specify delay starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeBoundDeconvControl));
            m_comboBoxSignal = new System.Windows.Forms.ComboBox();
            m_labelSignal = new System.Windows.Forms.Label();
            m_comboBoxChromatogram = new System.Windows.Forms.ComboBox();
            m_cmbIntegrator = new System.Windows.Forms.ComboBox();
            m_labelIntegratorChoice = new System.Windows.Forms.Label();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_GeneralIntegratorTab = new System.Windows.Forms.TabPage();
            this.m_12ToneOptions = new System.Windows.Forms.TabPage();
            this.m_EventsTab = new System.Windows.Forms.TabPage();
            this.m_EmptyTab = new System.Windows.Forms.TabPage();
            this.m_lblEmpty = new System.Windows.Forms.Label();
            this.m_GenieTab = new System.Windows.Forms.TabPage();
            this.m_tabPageDelayTime = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_textBoxUVRT = new System.Windows.Forms.TextBox();
            this.m_textBoxMSRT = new System.Windows.Forms.TextBox();
            this.m_labelUVRT = new System.Windows.Forms.Label();
            this.m_labelMSRT = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_textBoxUVDelay = new System.Windows.Forms.TextBox();
            this.m_textBoxMSDelay = new System.Windows.Forms.TextBox();
            this.m_labelUVDelay = new System.Windows.Forms.Label();
            this.m_labelMSDelay = new System.Windows.Forms.Label();
            this.m_radioButtonCalculateDelay = new System.Windows.Forms.RadioButton();
            this.m_radioButtonSpecifyDelay = new System.Windows.Forms.RadioButton();
            this.m_checkBoxIntegrate = new System.Windows.Forms.CheckBox();
            this.m_radiobuttonGroupingPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_TabControl.SuspendLayout();
            this.m_EmptyTab.SuspendLayout();
            this.m_tabPageDelayTime.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_radiobuttonGroupingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ChangeProvider
            // 
            resources.ApplyResources(this.m_ChangeProvider, "m_ChangeProvider");
            // 
            // m_ErrorProvider
            // 
            resources.ApplyResources(this.m_ErrorProvider, "m_ErrorProvider");
            // 
            // m_WarningProvider
            // 
            resources.ApplyResources(this.m_WarningProvider, "m_WarningProvider");
            // 
            // m_comboBoxSignal
            // 
            this.m_comboBoxSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxSignal.FormattingEnabled = true;
            this.m_comboBoxSignal.Items.AddRange(new object[] {
            resources.GetString("m_comboBoxSignal.Items"),
            resources.GetString("m_comboBoxSignal.Items1"),
            resources.GetString("m_comboBoxSignal.Items2"),
            resources.GetString("m_comboBoxSignal.Items3"),
            resources.GetString("m_comboBoxSignal.Items4"),
            resources.GetString("m_comboBoxSignal.Items5"),
            resources.GetString("m_comboBoxSignal.Items6"),
            resources.GetString("m_comboBoxSignal.Items7")});
            resources.ApplyResources(this.m_comboBoxSignal, "m_comboBoxSignal");
            this.m_comboBoxSignal.Name = "m_comboBoxSignal";
            // 
            // m_labelSignal
            // 
            resources.ApplyResources(this.m_labelSignal, "m_labelSignal");
            this.m_labelSignal.Name = "m_labelSignal";
            // 
            // m_comboBoxChromatogram
            // 
            this.m_comboBoxChromatogram.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxChromatogram.FormattingEnabled = true;
            this.m_comboBoxChromatogram.Items.AddRange(new object[] {
            resources.GetString("m_comboBoxChromatogram.Items"),
            resources.GetString("m_comboBoxChromatogram.Items1"),
            resources.GetString("m_comboBoxChromatogram.Items2"),
            resources.GetString("m_comboBoxChromatogram.Items3"),
            resources.GetString("m_comboBoxChromatogram.Items4"),
            resources.GetString("m_comboBoxChromatogram.Items5")});
            resources.ApplyResources(this.m_comboBoxChromatogram, "m_comboBoxChromatogram");
            this.m_comboBoxChromatogram.Name = "m_comboBoxChromatogram";
            // 
            // m_cmbIntegrator
            // 
            this.m_cmbIntegrator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbIntegrator.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbIntegrator, "m_cmbIntegrator");
            this.m_cmbIntegrator.Name = "m_cmbIntegrator";
            // 
            // m_labelIntegratorChoice
            // 
            resources.ApplyResources(this.m_labelIntegratorChoice, "m_labelIntegratorChoice");
            this.m_labelIntegratorChoice.Name = "m_labelIntegratorChoice";
            // 
            // m_TabControl
            // 
            resources.ApplyResources(this.m_TabControl, "m_TabControl");
            this.m_TabControl.Controls.Add(this.m_GeneralIntegratorTab);
            this.m_TabControl.Controls.Add(this.m_12ToneOptions);
            this.m_TabControl.Controls.Add(this.m_EventsTab);
            this.m_TabControl.Controls.Add(this.m_EmptyTab);
            this.m_TabControl.Controls.Add(this.m_GenieTab);
            this.m_TabControl.Controls.Add(this.m_tabPageDelayTime);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            // 
            // m_GeneralIntegratorTab
            // 
            resources.ApplyResources(this.m_GeneralIntegratorTab, "m_GeneralIntegratorTab");
            this.m_ErrorProvider.SetIconAlignment(this.m_GeneralIntegratorTab, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GeneralIntegratorTab.IconAlignment"))));
            this.m_GeneralIntegratorTab.Name = "m_GeneralIntegratorTab";
            this.m_GeneralIntegratorTab.UseVisualStyleBackColor = true;
            // 
            // m_12ToneOptions
            // 
            resources.ApplyResources(this.m_12ToneOptions, "m_12ToneOptions");
            this.m_12ToneOptions.Name = "m_12ToneOptions";
            this.m_12ToneOptions.UseVisualStyleBackColor = true;
            // 
            // m_EventsTab
            // 
            resources.ApplyResources(this.m_EventsTab, "m_EventsTab");
            this.m_EventsTab.Name = "m_EventsTab";
            this.m_EventsTab.UseVisualStyleBackColor = true;
            // 
            // m_EmptyTab
            // 
            this.m_EmptyTab.Controls.Add(this.m_lblEmpty);
            resources.ApplyResources(this.m_EmptyTab, "m_EmptyTab");
            this.m_EmptyTab.Name = "m_EmptyTab";
            this.m_EmptyTab.UseVisualStyleBackColor = true;
            // 
            // m_lblEmpty
            // 
            resources.ApplyResources(this.m_lblEmpty, "m_lblEmpty");
            this.m_lblEmpty.Name = "m_lblEmpty";
            // 
            // m_GenieTab
            // 
            this.m_ErrorProvider.SetIconAlignment(this.m_GenieTab, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_GenieTab.IconAlignment"))));
            resources.ApplyResources(this.m_GenieTab, "m_GenieTab");
            this.m_GenieTab.Name = "m_GenieTab";
            this.m_GenieTab.UseVisualStyleBackColor = true;
            // 
            // m_tabPageDelayTime
            // 
            this.m_tabPageDelayTime.Controls.Add(this.panel1);
            resources.ApplyResources(this.m_tabPageDelayTime, "m_tabPageDelayTime");
            this.m_tabPageDelayTime.Name = "m_tabPageDelayTime";
            this.m_tabPageDelayTime.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.m_textBoxUVRT);
            this.panel1.Controls.Add(this.m_textBoxMSRT);
            this.panel1.Controls.Add(this.m_labelUVRT);
            this.panel1.Controls.Add(this.m_labelMSRT);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.m_textBoxUVDelay);
            this.panel1.Controls.Add(this.m_textBoxMSDelay);
            this.panel1.Controls.Add(this.m_labelUVDelay);
            this.panel1.Controls.Add(this.m_labelMSDelay);
            this.panel1.Controls.Add(this.m_radioButtonCalculateDelay);
            this.panel1.Controls.Add(this.m_radioButtonSpecifyDelay);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_textBoxUVRT
            // 
            resources.ApplyResources(this.m_textBoxUVRT, "m_textBoxUVRT");
            this.m_textBoxUVRT.Name = "m_textBoxUVRT";
            // 
            // m_textBoxMSRT
            // 
            resources.ApplyResources(this.m_textBoxMSRT, "m_textBoxMSRT");
            this.m_textBoxMSRT.Name = "m_textBoxMSRT";
            // 
            // m_labelUVRT
            // 
            resources.ApplyResources(this.m_labelUVRT, "m_labelUVRT");
            this.m_labelUVRT.Name = "m_labelUVRT";
            // 
            // m_labelMSRT
            // 
            resources.ApplyResources(this.m_labelMSRT, "m_labelMSRT");
            this.m_labelMSRT.Name = "m_labelMSRT";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_textBoxUVDelay
            // 
            resources.ApplyResources(this.m_textBoxUVDelay, "m_textBoxUVDelay");
            this.m_textBoxUVDelay.Name = "m_textBoxUVDelay";
            // 
            // m_textBoxMSDelay
            // 
            resources.ApplyResources(this.m_textBoxMSDelay, "m_textBoxMSDelay");
            this.m_textBoxMSDelay.Name = "m_textBoxMSDelay";
            // 
            // m_labelUVDelay
            // 
            resources.ApplyResources(this.m_labelUVDelay, "m_labelUVDelay");
            this.m_labelUVDelay.Name = "m_labelUVDelay";
            // 
            // m_labelMSDelay
            // 
            resources.ApplyResources(this.m_labelMSDelay, "m_labelMSDelay");
            this.m_labelMSDelay.Name = "m_labelMSDelay";
            // 
            // m_radioButtonCalculateDelay
            // 
            resources.ApplyResources(this.m_radioButtonCalculateDelay, "m_radioButtonCalculateDelay");
            this.m_radioButtonCalculateDelay.Name = "m_radioButtonCalculateDelay";
            this.m_radioButtonCalculateDelay.UseVisualStyleBackColor = true;
            // 
            // m_radioButtonSpecifyDelay
            // 
            resources.ApplyResources(this.m_radioButtonSpecifyDelay, "m_radioButtonSpecifyDelay");
            this.m_radioButtonSpecifyDelay.Checked = true;
            this.m_radioButtonSpecifyDelay.Name = "m_radioButtonSpecifyDelay";
            this.m_radioButtonSpecifyDelay.TabStop = true;
            this.m_radioButtonSpecifyDelay.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxIntegrate
            // 
            resources.ApplyResources(this.m_checkBoxIntegrate, "m_checkBoxIntegrate");
            this.m_ChangeProvider.SetIconAlignment(this.m_checkBoxIntegrate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_checkBoxIntegrate.IconAlignment"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_checkBoxIntegrate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_checkBoxIntegrate.IconAlignment1"))));
            this.m_checkBoxIntegrate.Name = "m_checkBoxIntegrate";
            this.m_checkBoxIntegrate.UseVisualStyleBackColor = true;
            // 
            // m_radiobuttonGroupingPanel
            // 
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_checkBoxIntegrate);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_TabControl);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_labelIntegratorChoice);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_cmbIntegrator);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_comboBoxChromatogram);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_labelSignal);
            this.m_radiobuttonGroupingPanel.Controls.Add(this.m_comboBoxSignal);
            resources.ApplyResources(this.m_radiobuttonGroupingPanel, "m_radiobuttonGroupingPanel");
            this.m_radiobuttonGroupingPanel.Name = "m_radiobuttonGroupingPanel";
            // 
            // TimeBoundDeconvControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_radiobuttonGroupingPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "TimeBoundDeconvControl";
            this.Controls.SetChildIndex(this.m_radiobuttonGroupingPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_TabControl.ResumeLayout(false);
            this.m_EmptyTab.ResumeLayout(false);
            this.m_EmptyTab.PerformLayout();
            this.m_tabPageDelayTime.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.m_radiobuttonGroupingPanel.ResumeLayout(false);
            this.m_radiobuttonGroupingPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Designer Code

        /// <summary>
        /// Delay page layout: panel1 holds the two mode radio buttons and the MS and detector delay
        /// and retention-time boxes, together with their labels.
        /// </summary>
        private Panel panel1;
        private RadioButton m_radioButtonCalculateDelay;
        private RadioButton m_radioButtonSpecifyDelay;

        #region Status Controls
        /// <summary>
        /// m_labelUVDelay and m_labelUVRT receive the detector label from SetDelayTime; the other
        /// labels keep their resource text.
        /// </summary>
        private Label label4;
        private Label label3;
        /// <summary>
        /// Each of the four delay and retention-time boxes has a Validating handler that restores
        /// the previous text and keeps focus when an entry is rejected.
        /// </summary>
        private TextBox m_textBoxUVDelay;
        private TextBox m_textBoxMSDelay;
        private Label m_labelUVDelay;
        private Label m_labelMSDelay;
        private Label label5;
        private Label label6;
        private TextBox m_textBoxUVRT;
        private TextBox m_textBoxMSRT;
        private Label m_labelUVRT;
        private Label m_labelMSRT;
        #endregion // Status Spots
    }
}
