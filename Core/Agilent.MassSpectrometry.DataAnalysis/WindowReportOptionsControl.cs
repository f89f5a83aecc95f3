/*
 * Edits the window report options: footer mode (none, page number or user-defined
 * left/center/right text), page orientation and fit-to-one-page-wide. The host hands in an
 * original and a current PSetWindowReportOptions through IParamControl.ParameterSets; the control
 * copies the current set into the widgets. Each user edit writes straight back into the current
 * set, then compares it with the original to show change icons and validates it to show error or
 * warning icons. Event handlers are detached while values are pushed into the widgets, so filling
 * the UI in code never writes back into the parameter set. A timer from the base class delays
 * warning handling after a rejected footer text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class WindowReportOptionsControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Gates the Trace.WriteLineIf calls at the entry of the interface methods; nothing is
        /// written unless the switch is configured at Info level or higher.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("WindowReportOptionsControl", "WindowReportOptionsControl debugging");

        /// <summary>
        /// Orignal ParameterSet and Current ParameterSet for Window Report Options
        /// </summary>
        private PSetWindowReportOptions m_OriginalParamSet = null;     // should not change once it is set at the beginning
        /// <summary>
        /// Every UI edit lands in this set. CheckForChangesAndSetIcon compares it field by field
        /// against m_OriginalParamSet to decide which change icons to show.
        /// </summary>
        private PSetWindowReportOptions m_CurrentParamSet = null;      // keep track of the latest settings

        /// <summary>
        /// Flag used to specify whether the partial data Event has been raised or not
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Only stored and returned through IParamControl.ShowErrorProviderIcons in this class.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Events handler
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>Default constructor</summary>
        public WindowReportOptionsControl()
        {
            // Controls must exist before AssociateControlsWithParameters writes their Tag values,
            // and tags must be set before handlers are subscribed, because
            // OnCustomFooterTextChanged reads the Tag to pick its parameter key.
            InitializeComponent();
            AssociateControlsWithParameters();
            // This is the one unpaired subscription. From here on, every EnableEventHandlers call
            // has to follow a DisableEventHandlers call, or each handler would fire twice per
            // event.
            EnableEventHandlers();

            // One slot, because the ParameterSets setter keeps exactly one original/current pair.
            m_PSets = new PSetReferences[1];

            // Resource texts shown before any parameter set arrives. SetDisplayLabels later
            // replaces the radio button and checkbox texts; the labels and group box captions keep
            // these texts.
            m_RadioBtnNoFooter.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.NoFooter;
            m_RadioBtnPgNoInFooter.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PageNumberFooter;
            m_RadioBtnCustFooter.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.UserDefinedFooter;

            label1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.LeftText;
            label2.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.CenterText;
            label3.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.RightText;
            m_RadioBtnPortrait.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Portrait;
            m_RadioBtnLandscape.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Landscape;
            m_ChkBoxFitToOnePgWide.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.FitToOnePageWide;
            m_GrpBoxFooter.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Footer;
            m_GrpBoxOrientation.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Orientation;
            m_GrpBoxScaling.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Scaling;
        }

        #region IParamControl Members

        /// <summary>
        /// Delegates to the base class's DoForcedValidation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// The getter returns the single-slot array. The setter replaces both working sets and
        /// rebuilds the whole UI state from them.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored, leaving the previous sets and UI untouched.
                if (value != null)
                {
                    PSetWindowReportOptions orgPSet = null;
                    PSetWindowReportOptions curPSet = null;

                    // The first reference whose original and current sets are both
                    // PSetWindowReportOptions wins. Later references, and any reference of another
                    // type, are skipped. If none qualifies, nothing changes.
                    foreach (PSetReferences psetRef in value)
                    {
                        // Validate argument type
                        orgPSet = psetRef.OriginalPSet as PSetWindowReportOptions;

                        if (orgPSet != null)
                        {
                            curPSet = psetRef.CurrentPSet as PSetWindowReportOptions;

                            if (curPSet != null)
                            {
                                m_OriginalParamSet = orgPSet;
                                m_CurrentParamSet = curPSet;

                                // Update structure with validated argument
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Order matters. SetDisplayLabels reads DisplayName from the
                                // original set. The tag setters read the Checked states that
                                // PopulateUIControl just set. Change icons are drawn before
                                // validation adds error or warning icons.
                                SetDisplayLabels();
                                PopulateUIControl();
                                SetTagForOrientation();
                                SetTagForFooterOption();
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Reset so the first keypress against the new sets fires
                                // PartialDataChangeEvent again.
                                m_EventRaised = false;

                                // Stop after the first matching pair; only one pair is ever kept.
                                return;     // => singular ParameterSet argument required...
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the base class comparison of the registered sets.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The UI is refreshed only when the base class reports that the sets were changed to
        /// defaults. Error state is then cleared before change icons and validation are redone
        /// against the new values.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();

                ResetErrorState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Holds the text accumulated by UIControlUtilities.ProcessInvalidParameter, which writes
        /// it through a ref argument in ValidateCurrentParameterSet.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Same refresh sequence as Default, but driven by the base class ResetUIControl result.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetUIControl())
            {
                PopulateUIControl();

                ResetErrorState();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Single-set access is not offered; callers must go through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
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

        /// <summary>
        /// Throws for the same reason as CurrentParameterSet.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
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

        #endregion

        /// <summary>
        /// Plain flag storage exposed to the host.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// Both lists are filled once, by AssociateControlsWithParameters. They are passed together
        /// to SetErrorAndWarningProviderForControls whenever the current set validates.
        /// </summary>
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Associate parameter keys with corresponding control
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // should reflect the value as per code which is having no footer, page number some custom
            m_RadioBtnNoFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
            // The three footer buttons share one key, as the two orientation buttons do.
            // SetTagForFooterOption and SetTagForOrientation later leave the key only on the
            // checked button and blank the rest.
            m_RadioBtnPgNoInFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
            m_RadioBtnCustFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
            // These text box tags never change afterwards. OnCustomFooterTextChanged relies on
            // them to know which footer slot a box edits.
            m_TxtLeftCustFooter.Tag = PSetWindowReportOptions.KeyLeftText_CustomFooter;
            m_TxtCenterCustFooter.Tag = PSetWindowReportOptions.KeyCenterText_CustomFooter;
            m_TxtRightCustFooter.Tag = PSetWindowReportOptions.KeyRightText_CustomFooter;
            m_RadioBtnPortrait.Tag = PSetWindowReportOptions.KeyOrientation;
            m_RadioBtnLandscape.Tag = PSetWindowReportOptions.KeyOrientation;
            m_ChkBoxFitToOnePgWide.Tag = PSetWindowReportOptions.KeyFitToOnePageWide;

            // Keys used when the current set validates, to refresh provider icons for the related
            // controls.
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyFitToOnePageWide);
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyOrientation);
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyLeftText_CustomFooter);
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyCenterText_CustomFooter);
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyRightText_CustomFooter);
            m_ListOfKeys.Add(PSetWindowReportOptions.KeyFooterOption);

            // Every editable widget, including each radio button, so all of them can be cleared
            // when the set validates.
            m_ListOfControls.Add(m_RadioBtnNoFooter);
            m_ListOfControls.Add(m_RadioBtnPgNoInFooter);
            m_ListOfControls.Add(m_RadioBtnCustFooter);
            m_ListOfControls.Add(m_TxtLeftCustFooter);
            m_ListOfControls.Add(m_TxtCenterCustFooter);
            m_ListOfControls.Add(m_TxtRightCustFooter);
            m_ListOfControls.Add(m_ChkBoxFitToOnePgWide);
            m_ListOfControls.Add(m_RadioBtnLandscape);
            m_ListOfControls.Add(m_RadioBtnPortrait);
        }

        /// <summary>
        /// Radio texts come from the enum display strings. The checkbox text comes from the
        /// original set's parameter metadata, so m_OriginalParamSet must already be assigned.
        /// </summary>
        private void SetDisplayLabels()
        {
            m_RadioBtnNoFooter.Text = BaseUtilities.GetEnumString(ReportFooterOptions.NoFooter, true);
            m_RadioBtnPgNoInFooter.Text = BaseUtilities.GetEnumString(ReportFooterOptions.PageNumber, true);
            m_RadioBtnCustFooter.Text = BaseUtilities.GetEnumString(ReportFooterOptions.UserDefinition, true);
            m_ChkBoxFitToOnePgWide.Text = m_OriginalParamSet[PSetWindowReportOptions.KeyFitToOnePageWide].DisplayName;
            m_RadioBtnPortrait.Text = BaseUtilities.GetEnumString(ReportOrientationType.Portrait, true);
            m_RadioBtnLandscape.Text = BaseUtilities.GetEnumString(ReportOrientationType.Landscape, true);
        }

        /// <summary>
        /// Set the Tag attribute based on the selection.
        /// </summary>
        private void SetTagForOrientation()
        {
            // Only the checked button carries KeyOrientation. If neither button is checked, the
            // else branch still gives the key to Landscape and blanks Portrait.
            if (m_RadioBtnPortrait.Checked)
            {
                m_RadioBtnPortrait.Tag = PSetWindowReportOptions.KeyOrientation;
                m_RadioBtnLandscape.Tag = string.Empty;
            }
            else
            {
                m_RadioBtnPortrait.Tag = string.Empty;
                m_RadioBtnLandscape.Tag = PSetWindowReportOptions.KeyOrientation;
            }
        }
        /// <summary>
        /// Set the Tag attribute based on the selection.
        /// </summary>
        private void SetTagForFooterOption()
        {
            // The checked footer button gets the key and the other two get empty strings. If no
            // footer button is checked, none of the branches runs and the tags stay as they were.
            if (m_RadioBtnNoFooter.Checked)
            {
                m_RadioBtnNoFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
                m_RadioBtnPgNoInFooter.Tag = string.Empty;
                m_RadioBtnCustFooter.Tag = string.Empty;
            }
            else
                if (m_RadioBtnCustFooter.Checked)
                {
                    m_RadioBtnCustFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
                    m_RadioBtnPgNoInFooter.Tag = string.Empty;
                    m_RadioBtnNoFooter.Tag = string.Empty;
                }
                else
                    if (m_RadioBtnPgNoInFooter.Checked)
                    {
                        m_RadioBtnPgNoInFooter.Tag = PSetWindowReportOptions.KeyFooterOption;
                        m_RadioBtnCustFooter.Tag = string.Empty;
                        m_RadioBtnNoFooter.Tag = string.Empty;
                    }
        }

        /// <summary>
        /// Show data
        /// </summary>
        private void PopulateUIControl()
        {
            // With no current set there is nothing to show, so the widgets keep their state.
            if (m_CurrentParamSet != null)
            {
                // turn off event handling temporarily
                DisableEventHandlers();

                // Text boxes start disabled; only the UserDefinition case below enables them.
                m_TxtLeftCustFooter.Enabled = false;
                m_TxtCenterCustFooter.Enabled = false;
                m_TxtRightCustFooter.Enabled = false;

                // There could be left over icons from previous error - make sure they are cleared
                ClearIcons(m_TxtLeftCustFooter, m_ToolTip);
                ClearIcons(m_TxtCenterCustFooter, m_ToolTip);
                ClearIcons(m_TxtRightCustFooter, m_ToolTip);

                #region Display of radio button for 
                // Unknown leaves every footer button as it was. Any value not listed falls back to
                // checking No footer.
                switch (m_CurrentParamSet.FooterOption)
                {
                    case ReportFooterOptions.NoFooter:
                        m_RadioBtnNoFooter.Checked = true;
                        break;
                    case ReportFooterOptions.PageNumber:
                        m_RadioBtnPgNoInFooter.Checked = true;
                        break;
                    case ReportFooterOptions.UserDefinition:
                        m_RadioBtnCustFooter.Checked = true;
                        m_TxtLeftCustFooter.Enabled = true;
                        m_TxtCenterCustFooter.Enabled = true;
                        m_TxtRightCustFooter.Enabled = true;
                        break;
                    case ReportFooterOptions.Unknown:
                        break;
                    default:
                        m_RadioBtnNoFooter.Checked = true;
                        break;
                }
                #endregion
                // The stored footer texts are loaded whatever the footer mode, so a disabled box
                // still shows what would be used if user-defined text were chosen.
                m_TxtLeftCustFooter.Text = m_CurrentParamSet.CustomFooterText_Left;
                m_TxtCenterCustFooter.Text = m_CurrentParamSet.CustomFooterText_Center;
                m_TxtRightCustFooter.Text = m_CurrentParamSet.CustomFooterText_Right;
                // Setting Checked from code does not raise Click, and the handlers are detached
                // anyway, so this does not write back into the set.
                m_ChkBoxFitToOnePgWide.Checked = m_CurrentParamSet.FitToOnePageWide;
                // An orientation other than Portrait or Landscape leaves both buttons unchanged.
                if (m_CurrentParamSet.ReportOrientation == ReportOrientationType.Portrait)
                {
                    m_RadioBtnPortrait.Checked = true;
                }
                else if (m_CurrentParamSet.ReportOrientation == ReportOrientationType.Landscape)
                {
                    m_RadioBtnLandscape.Checked = true;
                }

                // turn on event handling
                EnableEventHandlers();
            }
        }
        /// <summary>
        /// Unsubscribe event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removal uses new delegate instances. This works because C# delegate removal matches
            // on target and method, not on instance.
            m_RadioBtnNoFooter.Click -= new EventHandler(OnReportFooterOptionChanged);
            m_RadioBtnPgNoInFooter.Click -= new EventHandler(OnReportFooterOptionChanged);
            m_RadioBtnCustFooter.Click -= new EventHandler(OnReportFooterOptionChanged);

            m_RadioBtnPortrait.Click -= new EventHandler(OnReportOrientationTypeChanged);
            m_RadioBtnLandscape.Click -= new EventHandler(OnReportOrientationTypeChanged);

            // Detaching Validating prevents OnCustomFooterTextChanged from rewriting the set while
            // texts are assigned in code.
            m_TxtLeftCustFooter.Validating -= new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtLeftCustFooter.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TxtCenterCustFooter.Validating -= new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtCenterCustFooter.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TxtRightCustFooter.Validating -= new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtRightCustFooter.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_ChkBoxFitToOnePgWide.Click -= new EventHandler(OnChkBoxFitToOnePgWideClicked);

            // The timer tick is detached together with the rest and reattached in
            // EnableEventHandlers.
            m_Timer.Tick -= new EventHandler(OnTimerTick);

            m_GrpBoxFooter.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxOrientation.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxScaling.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Subscribe event handler
        /// </summary>
        private void EnableEventHandlers()
        {
            // Mirrors DisableEventHandlers one for one. Each call adds exactly one subscription
            // per event.
            m_RadioBtnNoFooter.Click += new EventHandler(OnReportFooterOptionChanged);
            m_RadioBtnPgNoInFooter.Click += new EventHandler(OnReportFooterOptionChanged);
            m_RadioBtnCustFooter.Click += new EventHandler(OnReportFooterOptionChanged);

            m_RadioBtnPortrait.Click += new EventHandler(OnReportOrientationTypeChanged);
            m_RadioBtnLandscape.Click += new EventHandler(OnReportOrientationTypeChanged);

            // Footer text is committed on Validating, when focus leaves the box, not on every
            // keystroke. KeyPress only raises the partial-data notification.
            m_TxtLeftCustFooter.Validating += new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtLeftCustFooter.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TxtCenterCustFooter.Validating += new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtCenterCustFooter.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TxtRightCustFooter.Validating += new System.ComponentModel.CancelEventHandler(OnCustomFooterTextChanged);
            m_TxtRightCustFooter.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_ChkBoxFitToOnePgWide.Click += new EventHandler(OnChkBoxFitToOnePgWideClicked);

            // Subscribe to the timer tick event
            m_Timer.Tick += new EventHandler(OnTimerTick);

            // Mouse presses on the group boxes are forwarded by OnMouseDownOnGroupBox.
            m_GrpBoxFooter.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxOrientation.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GrpBoxScaling.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>validate the current parameter sets and act accordingly</summary>
        private void ValidateCurrentParameterSet()
        {
            // A valid set refreshes the icons of all listed controls in one call. An invalid set
            // is reported per control, and ProcessInvalidParameter accumulates the message in
            // m_ErrorInfo.
            if (m_CurrentParamSet != null)
            {
                if (m_CurrentParamSet.Validate())
                {
                    UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
                }
                else     // show error/warning state for invalid params
                {
                    // The footer option is reported on whichever footer button is checked. If none
                    // is checked, ctrl stays null and is still passed on.
                    Control ctrl = null;
                    if (m_RadioBtnNoFooter.Checked)
                    {
                        ctrl = m_RadioBtnNoFooter;
                    }
                    else if (m_RadioBtnPgNoInFooter.Checked)
                    {
                        ctrl = m_RadioBtnPgNoInFooter;
                    }
                    else if (m_RadioBtnCustFooter.Checked)
                    {
                        ctrl = m_RadioBtnCustFooter;
                    }
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, ctrl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtLeftCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtCenterCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtRightCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                    // Reused for the orientation pair: the checked orientation button receives any
                    // orientation error.
                    ctrl = null;
                    if (m_RadioBtnLandscape.Checked)
                    {
                        ctrl = m_RadioBtnLandscape;
                    }
                    else if (m_RadioBtnPortrait.Checked)
                    {
                        ctrl = m_RadioBtnPortrait;
                    }
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, ctrl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxFitToOnePgWide, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
            }
        }
        /// <summary>
        /// Set the checked and error state
        /// </summary>
        private void ResetErrorState()
        {
            // Passes every editable control, so error icons from an earlier parameter set do not
            // survive Default or Reset.
            UIControlUtilities.ResetErrorState(new Control[] { m_RadioBtnPortrait, m_RadioBtnCustFooter, m_RadioBtnLandscape, m_RadioBtnPgNoInFooter, m_RadioBtnNoFooter, m_TxtLeftCustFooter, m_ChkBoxFitToOnePgWide, m_TxtRightCustFooter, m_TxtCenterCustFooter }, m_ErrorProvider);
        }
        /// <summary>
        /// Check for changes and set icon
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            #region Footer options
            //  Footer properties like noFooter, pageNumber and user defined details
            string originalValue = string.Empty;
            #region Footer option
            // Dereferences both sets without null checks, so both must be assigned before this
            // runs. For the radio groups, the icon goes on the checked button and the tooltip
            // names the original choice.
            if (m_CurrentParamSet.FooterOption != m_OriginalParamSet.FooterOption)
            {
                // Sentence-cased display text of the original option, shown in the change tooltip;
                // for example, the original might be No footer while Page number is now checked.
                originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.FooterOption,
                                                            DataValueType.Enum,
                                                            StringType.Display,
                                                            StringCasing.Sentence,
                                                            true);

                // Icons on all three buttons are cleared first, so a stale icon cannot stay on a
                // button that is no longer checked.
                ClearIcons(m_RadioBtnNoFooter, m_ToolTip);
                ClearIcons(m_RadioBtnPgNoInFooter, m_ToolTip);
                ClearIcons(m_RadioBtnCustFooter, m_ToolTip);

                // All checked radio buttons are to be treated as one entity. The hardcoding below is ok in this
                // case because the default value is none, and the only way there is a save is if one of
                // these radio buttons is checked
                RadioButton[] radioBtns = new RadioButton[3] { m_RadioBtnNoFooter, m_RadioBtnPgNoInFooter, m_RadioBtnCustFooter };
                // The three buttons are handed over as one group, so a single change icon
                // represents the footer option.
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else     // Clear icons from the controls because value is back to the original one
            {
                // Equal to the original again, so every footer button loses its change icon.
                ClearIcons(m_RadioBtnNoFooter, m_ToolTip);
                ClearIcons(m_RadioBtnPgNoInFooter, m_ToolTip);
                ClearIcons(m_RadioBtnCustFooter, m_ToolTip);
            }
            #endregion

            #region Left text
            // Original left text for the tooltip. An empty original becomes the word Empty, so the
            // tooltip shows something readable.
            originalValue = (m_OriginalParamSet[PSetWindowReportOptions.KeyLeftText_CustomFooter] as StringParameter).Value;
            if (originalValue == string.Empty)
            {
                originalValue = "Empty";
            }
            // Change icons for the footer texts are evaluated only while the boxes are enabled,
            // which means only in user-defined mode. PopulateUIControl and
            // OnReportFooterOptionChanged clear these icons when the boxes are disabled.
            if (m_TxtLeftCustFooter.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtLeftCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            #endregion
            #region Center text
            // Same handling as the left text, for the center slot.
            originalValue = (m_OriginalParamSet[PSetWindowReportOptions.KeyCenterText_CustomFooter] as StringParameter).Value;
            if (originalValue == string.Empty)
            {
                originalValue = "Empty";
            }
            if (m_TxtCenterCustFooter.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtCenterCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            #endregion
            #region Right text
            // Same handling as the left text, for the right slot.
            originalValue = (m_OriginalParamSet[PSetWindowReportOptions.KeyRightText_CustomFooter] as StringParameter).Value;
            if (originalValue == string.Empty)
            {
                originalValue = "Empty";
            }
            if (m_TxtRightCustFooter.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtRightCustFooter, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            #endregion
            #endregion

            #region Page Settings
            #region Fit to one page wide
            // Checkbox text being displayed is not something the Parameter this uses is configured to understand as a true/false. 
            if ((m_OriginalParamSet[PSetWindowReportOptions.KeyFitToOnePageWide] as BoolParameter).Value)
            {
                // The original bool is shown as Checked or Unchecked in the change tooltip, not as
                // true or false.
                originalValue = "Checked";
            }
            else
            {
                originalValue = "Unchecked";
            }

            // Unlike the footer texts, the checkbox is always compared, since it is always
            // enabled.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxFitToOnePgWide, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            #endregion
            #region Orientation
            // Orientation gets the same group treatment as the footer option: clear both buttons,
            // then mark the checked one if the value differs from the original.
            if (m_CurrentParamSet.ReportOrientation != m_OriginalParamSet.ReportOrientation)
            {
                originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.ReportOrientation,
                                                            DataValueType.Enum,
                                                            StringType.Display,
                                                            StringCasing.Sentence,
                                                            true);

                ClearIcons(m_RadioBtnLandscape, m_ToolTip);
                ClearIcons(m_RadioBtnPortrait, m_ToolTip);

                // Handles checked radio buttons as one entity
                RadioButton[] radioBtns = new RadioButton[2] { m_RadioBtnLandscape, m_RadioBtnPortrait };
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else     // Clear icons from the controls because value is back to the original one
            {
                ClearIcons(m_RadioBtnLandscape, m_ToolTip);
                ClearIcons(m_RadioBtnPortrait, m_ToolTip);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Binds the three providers of this control, so callers only pass the control and the
        /// tooltip.
        /// </summary>
        private void ClearIcons(Control control, object tooltip)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltip);
        }

        /// <summary>
        /// Throw partial event 
        /// </summary>
        /// <param name="sender">The object from which the event is raised for ThrowPartialDataChangeEvent</param>
        /// <param name="e">The arguments for the raised event for ThrowPartialDataChangeEvent</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // ErrorProvider.GetError returns an empty string when no message is set. A control
            // that already shows an error or warning has its icons cleared, and the event is fired
            // on every keypress.
            Control ctrl = sender as Control;
            if (m_ErrorProvider.GetError(ctrl) != "" || m_WarningProvider.GetError(ctrl) != "")
            {
                UIControlUtilities.ClearIcons(ctrl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                // Fired on every keystroke while a problem icon is present, so the host learns
                // that the faulty entry is being edited.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty, });
            }
            else
            {
                // Let us throw partial data event when it has not been raised till now..
                // Once the complete data has been entered there is no need for this event.
                // The DataChangeEvent will be sufficient to set the flags.
                if (!m_EventRaised)
                {
                    // notify that the data is available in the control
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    // Stays true until the ParameterSets setter resets it, so clean typing fires
                    // the event at most once per parameter set.
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Mouse down event for group control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Re-raises the press as this control's own MouseDown, so listeners on the control
            // also see clicks on the group boxes. The coordinates in e are relative to the group
            // box, not to this control.
            base.OnMouseDown(e);
        }

        #region Event handlers

        /// <summary>
        /// ChkBox Fit to one page vent handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnChkBoxFitToOnePgWideClicked(object sender, EventArgs e)
        {
            // The click has already toggled Checked, so the checkbox state is copied into the set
            // before icons and validation are refreshed.
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.FitToOnePageWide = m_ChkBoxFitToOnePgWide.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event handler to handle footer text validating event
        /// </summary>
        /// <param name="sender">The object raising this event</param>
        /// <param name="e">The event arguments</param>
        void OnCustomFooterTextChanged(object sender, CancelEventArgs e)
        {
            // Trimmed text is what gets stored. For example, "  Page " is saved as "Page".
            TextBox currentControl = sender as TextBox;
            string curText = currentControl.Text.Trim();

            // Keep track of the adjacent text controls so that the error state can be checked accurately
            string prevAdjacentText = string.Empty;
            // The neighbour values come from the stored parameter set, not from the other boxes.
            // Only committed text counts toward the empty and length rules.
            string nextAdjacentText = string.Empty;
            string administeredControlText = string.Empty;

            // The fixed tag picks the slot. For the left box, prev is Center and next is Right;
            // the names only mean "the other two".
            string controlType = currentControl.Tag as string;
            if (controlType.Equals(PSetWindowReportOptions.KeyCenterText_CustomFooter))
            {
                administeredControlText = m_CurrentParamSet.CustomFooterText_Center;
                prevAdjacentText = m_CurrentParamSet.CustomFooterText_Left;
                nextAdjacentText = m_CurrentParamSet.CustomFooterText_Right;
            }
            else if (controlType.Equals(PSetWindowReportOptions.KeyLeftText_CustomFooter))
            {
                administeredControlText = m_CurrentParamSet.CustomFooterText_Left;
                prevAdjacentText = m_CurrentParamSet.CustomFooterText_Center;
                nextAdjacentText = m_CurrentParamSet.CustomFooterText_Right;
            }
            else if (controlType.Equals(PSetWindowReportOptions.KeyRightText_CustomFooter))
            {
                administeredControlText = m_CurrentParamSet.CustomFooterText_Right;
                prevAdjacentText = m_CurrentParamSet.CustomFooterText_Left;
                nextAdjacentText = m_CurrentParamSet.CustomFooterText_Center;
            }

            // Check for the literal escape sequence \t in the text
            if (curText.Contains(@"\t"))
            {
                // On every rejection the box reverts to the stored value, a warning icon and
                // tooltip explain why, and the timer is started.
                currentControl.Text = administeredControlText;
                string warningMessage = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.WindowReportOptionsControl_warning, Environment.NewLine);

                ClearIcons(currentControl, m_ToolTip);
                m_WarningProvider.SetError(currentControl, warningMessage);
                UIControlUtilities.SetToolTip(m_ToolTip, currentControl, warningMessage);

                m_Timer.Enabled = true;     // Give some time for the text to reach the control before raising the event,
                m_Timer.Start();

                // Cancelling Validating keeps focus in the box until acceptable text is entered.
                e.Cancel = true;
            }
            #region If the current control is empty...
            else if (string.IsNullOrEmpty(curText) && string.IsNullOrEmpty(prevAdjacentText) && string.IsNullOrEmpty(nextAdjacentText))
            {
                // Rejects only when all three slots would be empty. For example, an empty left box
                // is refused if Center and Right are also stored empty, but accepted if Center
                // holds "Page".
                currentControl.Text = administeredControlText;
                string warningMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.WindowReportOptionsControl_FooterCntEmpty;

                ClearIcons(currentControl, m_ToolTip);
                m_WarningProvider.SetError(currentControl, warningMessage);
                UIControlUtilities.SetToolTip(m_ToolTip, currentControl, warningMessage);

                m_Timer.Enabled = true;     // Give some time for the text to reach the control before raising the event,
                m_Timer.Start();

                e.Cancel = true;
            }
            #endregion
            #region If too many characters in the footer (combination of single text and multiple tabs)
            else if ((curText.Length + prevAdjacentText.Length + nextAdjacentText.Length) > 500)
            {
                // The combined length of all three slots may not exceed 500. For example, 300 +
                // 150 + 60 = 510 is refused; exactly 500 is accepted.
                currentControl.Text = administeredControlText;
                string warningMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.WindowReportOptionsControl_FooterTooLong;

                ClearIcons(currentControl, m_ToolTip);
                m_WarningProvider.SetError(currentControl, warningMessage);
                UIControlUtilities.SetToolTip(m_ToolTip, currentControl, warningMessage);

                m_Timer.Enabled = true;     // Give some time for the text to reach the control before raising the event,
                m_Timer.Start();

                e.Cancel = true;
            }
            #endregion
            else
            {
                (m_CurrentParamSet[controlType] as StringParameter).Value = curText;

                // The trimmed text is written before this check. When the text equals the stored
                // value and HandleWarnings returns false, validation is cancelled and the icon
                // refresh is skipped.
                if (curText == administeredControlText && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, currentControl))
                {
                    e.Cancel = true;
                    return;
                }
                // Accepted text gets its change icon and validation state refreshed like any other
                // edit.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Report footer radio button option changed
        /// </summary>
        /// <param name="sender">The object raising this event</param>
        /// <param name="e">The event arguments</param>
        void OnReportFooterOptionChanged(object sender, EventArgs e)
        {
            // Every click first disables and clears the three text boxes. Only the user-defined
            // option enables them again, so stale text icons never remain on disabled boxes.
            if (m_CurrentParamSet != null)
            {
                m_TxtLeftCustFooter.Enabled = false;
                m_TxtRightCustFooter.Enabled = false;
                m_TxtCenterCustFooter.Enabled = false;

                ClearIcons(m_TxtLeftCustFooter, m_ToolTip);
                ClearIcons(m_TxtRightCustFooter, m_ToolTip);
                ClearIcons(m_TxtCenterCustFooter, m_ToolTip);

                // Click is raised after the radio button has become checked, so the Checked states
                // already reflect the new choice.
                if (m_RadioBtnNoFooter.Checked)
                {
                    m_CurrentParamSet.FooterOption = ReportFooterOptions.NoFooter;
                }
                else if (m_RadioBtnPgNoInFooter.Checked)
                {
                    m_CurrentParamSet.FooterOption = ReportFooterOptions.PageNumber;
                }
                else if (m_RadioBtnCustFooter.Checked)
                {
                    m_CurrentParamSet.FooterOption = ReportFooterOptions.UserDefinition;
                    m_TxtLeftCustFooter.Enabled = true;
                    m_TxtRightCustFooter.Enabled = true;
                    m_TxtCenterCustFooter.Enabled = true;
                }

                // Icons and validation run before the tags are moved to the newly checked button.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // get this changed to work as per the changes and reflect in the property
                SetTagForFooterOption();
            }
        }

        /// <summary>
        /// Report orientation type radio button option changed
        /// </summary>
        /// <param name="sender">The object raising this event</param>
        /// <param name="e">The event arguments</param>
        void OnReportOrientationTypeChanged(object sender, EventArgs e)
        {
            // Same pattern as the footer handler: copy the checked button into the set, refresh
            // icons and validation, then move the tag.
            if (m_CurrentParamSet != null)
            {
                if (m_RadioBtnLandscape.Checked)
                {
                    m_CurrentParamSet.ReportOrientation = ReportOrientationType.Landscape;
                }
                else if(m_RadioBtnPortrait.Checked)
                {
                    m_CurrentParamSet.ReportOrientation = ReportOrientationType.Portrait;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // get this changed to work as per the changes and reflect in the property
                SetTagForOrientation();
            }
        }

        /// <summary>
        /// Handles the Timer Tick event.
        /// </summary>
        /// <param name="sender">The sender from where this event is being handled.</param>
        /// <param name="e">The event argument.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // All timer behaviour after a rejected footer text is delegated to the shared utility.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        #endregion
    }
}
