/*
 * Edits library search tolerances that are held in two parameter sets: a PSetLibrarySearchLC with
 * precursor and product ion tolerances in ppm and m/z, and a PSetLibrarySearch with the single m/z
 * expansion mode, its width, the minimum m/z and the ratio uncertainty. The ParameterSets setter
 * takes both sets from the references it is given. PopulateUIControl then shows their values,
 * CheckForChangesAndSetIcon marks edits against the original sets, and ValidateCurrentParameterSet
 * marks invalid values. Each control's Tag holds its parameter key, so the Validating handlers
 * write typed text into the matching current set and then refresh the icons and validation. App
 * configuration decides which of the two group boxes is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.UI;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.CoreSpectralLibrarySearch;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// LC Library Search parameter control
    /// </summary>
    public partial class  UnifiedLibrarySearchTolerancesUIControl : BaseUIParamControl, IParamControl
    {
        #region Private Fields
        /// <summary>
        /// Original and current LC sets, taken from the ParameterSets setter; the original is only
        /// read, for change icons, while the current one takes every edit to the four ion tolerance
        /// boxes.
        /// </summary>
        private PSetLibrarySearchLC m_OriginalParamSet;
        private PSetLibrarySearchLC m_CurrentParamSet;
        /// <summary>
        /// Original and current library search sets, filled the same way; edits to the expansion
        /// mode, widths, minimum m/z and ratio uncertainty go into the current one.
        /// </summary>
        private PSetLibrarySearch m_OriginalLibrarySearch;
        private PSetLibrarySearch m_CurrentLibrarySearch;
        /// <summary>
        /// Set after the first keystroke fires PartialDataChangeEvent so later keystrokes do not
        /// fire it again; the ParameterSets setter clears it for each new pair of sets.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// When false, CheckForChangesAndSetIcon returns at once, and CheckValidation and the width
        /// combo handler still update the parameters but set no error, warning or tooltip text.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Keys and controls that ValidateCurrentParameterSet passes together to
        /// SetErrorAndWarningProviderForControls when the LC set is valid; the control list also
        /// feeds ResetErrorState.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        private List<string> m_extensions = new List<string>();
        /// <summary>
        /// Static, so one switch serves every instance; its level gates all the Trace.WriteLineIf
        /// calls in this class.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("LibrarySearchLCSettingsUIControl", "LibrarySearchLCSettingsUIControl debugging");
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Control Constructor
        /// </summary>
        public UnifiedLibrarySearchTolerancesUIControl() 
        {
            // Controls must exist before the next two calls, which set their Tags and attach
            // handlers to them.
            InitializeComponent();
            // Tags are set before any handler runs, because the Validating handlers and
            // UIControlUtilities read the parameter key from the sender's Tag.
            AssociateControlsWithParamters();
            EnableEventHandlers();
            m_GroupSingleMz.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_GroupSingleUnitMz.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            // Two slots: the setter puts the LC pair in slot 0 and the library search pair in slot
            // 1.
            m_PSets = new PSetReferences[2];
            m_Timer.Tick += new EventHandler(OnTimerTick);
            // Runs last, when InitializeComponent has set the group sizes that the layout here
            // reads.
            ShowHideBasedOnConfig();
        }
        #endregion Constructors

        #region IParamControl Members
        /// <summary>
        /// Checks whether all parameter sets are equal.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The base class does the comparison over m_PSets.
            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets the parameter sets to default and refreshes the UI.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when the base reports that it changed the sets.
            if (base.SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySearch);
                CheckForChangesAndSetIcon();
                // Error marks are cleared before validation, so only the marks that apply to the
                // default values are set again.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Error message
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Forces validation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Handled by the base class; nothing in this class adds to it.
            base.DoForcedValidation();
        }

        /// <summary>
        /// Checks whether the current sets are valid.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Parameter sets handled by this control
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored: the old sets and the UI stay as they were.
                if (value != null)
                {
                    foreach (PSetReferences pSetReference in value)
                    {
                        // Each reference is sorted by the type of its original set, and the LC
                        // type is tried first. A pair is taken only when the current set has the
                        // same type as the original; a later reference of the same type replaces
                        // an earlier one.
                        PSetLibrarySearchLC originalLC = pSetReference.OriginalPSet as PSetLibrarySearchLC;
                        if (originalLC != null)
                        {
                            PSetLibrarySearchLC currentLC = pSetReference.CurrentPSet as PSetLibrarySearchLC;
                            if (currentLC != null)
                            {
                                m_OriginalParamSet = originalLC;
                                m_CurrentParamSet = currentLC;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }
                        else
                        {
                            PSetLibrarySearch originalSearch = pSetReference.OriginalPSet as PSetLibrarySearch;
                            if (originalSearch != null)
                            {
                                PSetLibrarySearch currentSearch = pSetReference.CurrentPSet as PSetLibrarySearch;
                                if (currentSearch != null)
                                {
                                    m_OriginalLibrarySearch = originalSearch;
                                    m_CurrentLibrarySearch = currentSearch;
                                    m_PSets[1].OriginalPSet = m_OriginalLibrarySearch;
                                    m_PSets[1].CurrentPSet = m_CurrentLibrarySearch;
                                }
                            }
                        }
                    }
                    // After the loop the UI shows whichever sets are now held; a set that was
                    // never supplied is skipped by PopulateUIControl.
                    DisplayLabels();
                    PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySearch);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Cleared so the first keystroke on the new sets fires PartialDataChangeEvent
                    // again.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Raised when the user starts changing data
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Resets the UI control.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Same refresh sequence as Default, run only when the base reports that it reset the
            // sets.
            if (base.ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet, m_CurrentLibrarySearch);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Whether error provider icons are shown
        /// </summary>
        public bool ShowErrorProviderIcons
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
        #endregion IParamControl Members

        #region Private Methods

        /// <summary>
        /// Associates controls with respective parameters.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // These Tags are the keys that the Validating handlers and the change and validation
            // code use to find each control's parameter. The width combo's Tag is not set here,
            // because ShowSingleMzWidth sets it per expansion mode.
            this.m_txtPrecursorPpm.Tag = PSetLibrarySearchLC.KeyPrecursorIonPpm;
            this.m_txtPrecursorDa.Tag = PSetLibrarySearchLC.KeyPrecursorIonMz;
            this.m_txtProductPpm.Tag = PSetLibrarySearchLC.KeyProductIonPpm;
            this.m_txtProductDa.Tag = PSetLibrarySearchLC.KeyProductIonMz;
            this.m_ComboSingleMzExpMode.Tag = PSetLibrarySearch.KeySingleMzExpansionMode;
            this.m_TextWidthLow.Tag = PSetLibrarySearch.KeyAsymmetricMzWidthLow;
            this.m_TextWidthHigh.Tag = PSetLibrarySearch.KeyAsymmetricMzWidthHigh;
            this.m_txtMinMZ.Tag = PSetLibrarySearch.KeyMinMZ;
            this.m_txtBoxRatioPercentUncertainty.Tag = PSetLibrarySearch.KeyRatioPercentUncertainty;

            // Order here has no bearing on the shown code; the list is passed whole to
            // UIControlUtilities.
            m_ListOfKeys.Add(PSetLibrarySearch.KeyMinMZ);
            m_ListOfKeys.Add(PSetLibrarySearch.KeyRatioPercentUncertainty);
            m_ListOfKeys.Add(PSetLibrarySearch.KeySingleMzExpansionMode);
            m_ListOfKeys.Add(PSetLibrarySearch.KeyAsymmetricMzWidthLow);
            m_ListOfKeys.Add(PSetLibrarySearch.KeyAsymmetricMzWidthHigh);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeySearchCriteria);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyPrecursorIonPpm);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyPrecursorIonMz);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyProductIonPpm);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyProductIonMz);

            // Only the six text boxes are listed; the combo boxes and the asymmetric width boxes
            // are handled by name in the validation and reset methods.
            m_ListOfControls.Add(m_txtPrecursorPpm);
            m_ListOfControls.Add(m_txtPrecursorDa);
            m_ListOfControls.Add(m_txtProductPpm);
            m_ListOfControls.Add(m_txtProductDa);
            m_ListOfControls.Add(m_txtMinMZ);
            m_ListOfControls.Add(m_txtBoxRatioPercentUncertainty);
        }

        /// <summary>
        /// Enables handling events.
        /// </summary>
        private void EnableEventHandlers()
        {
            
            // KeyPress only announces that editing has started; the value is written to the set
            // when the box loses focus and Validating fires.
            this.m_txtPrecursorPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtPrecursorPpm.Validating += new CancelEventHandler(TextBox_Validating);

            this.m_txtPrecursorDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtPrecursorDa.Validating += new CancelEventHandler(TextBox_Validating);

            this.m_txtProductDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtProductDa.Validating += new CancelEventHandler(TextBox_Validating);

            this.m_txtProductPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtProductPpm.Validating += new CancelEventHandler(TextBox_Validating);

            // The low and high width boxes have their own Validating handler, which always writes
            // into the library search set.
            m_TextWidthLow.Validating += new CancelEventHandler(m_TextWidthLow_Validating);

            this.m_TextWidthHigh.Validating += new CancelEventHandler(m_TextWidthHigh_Validating);

            this.m_TextWidthLow.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextWidthHigh.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Changing the mode writes to the set at once, not on Validating.
            this.m_ComboSingleMzExpMode.SelectedIndexChanged += new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            this.m_ComboSingleWidth.Validating += new CancelEventHandler(m_ComboSingleWidth_Validating);
            this.m_ComboSingleWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtMinMZ.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinMZ.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtBoxRatioPercentUncertainty.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxRatioPercentUncertainty.Validating += new CancelEventHandler(TextBox_Validating);
        }

        /// <summary>
        /// DisableEventHandlers. Useful when switching between unit mass and accurate mass applications
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing a newly created delegate works because C# delegates compare equal when they
            // have the same target and method. Each line here has to match one in
            // EnableEventHandlers, or a handler would stay attached or be attached twice.
            this.m_txtPrecursorPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtPrecursorPpm.Validating -= new CancelEventHandler(TextBox_Validating);

            this.m_txtPrecursorDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtPrecursorDa.Validating -= new CancelEventHandler(TextBox_Validating);

            this.m_txtProductDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtProductDa.Validating -= new CancelEventHandler(TextBox_Validating);

            this.m_txtProductPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtProductPpm.Validating -= new CancelEventHandler(TextBox_Validating);

            m_TextWidthLow.Validating -= new CancelEventHandler(m_TextWidthLow_Validating);

            this.m_TextWidthHigh.Validating -= new CancelEventHandler(m_TextWidthHigh_Validating);

            this.m_TextWidthLow.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextWidthHigh.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboSingleMzExpMode.SelectedIndexChanged -= new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            this.m_ComboSingleWidth.Validating -= new CancelEventHandler(m_ComboSingleWidth_Validating);
            this.m_ComboSingleWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtMinMZ.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinMZ.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtBoxRatioPercentUncertainty.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxRatioPercentUncertainty.Validating -= new CancelEventHandler(TextBox_Validating);
        }

        /// <summary>
        /// Updates CheckBox
        /// </summary>
        /// <param name="valEnum"></param>
        /// <param name="chBox"></param>
        private void UpdateCheckBox(SearchCriteria valEnum, CheckBox chBox)
        {
            // The box is checked only when every bit of valEnum is set. For example, valEnum
            // 0b0110 with criteria 0b0010 leaves the box unchecked and clears the partial bit, so
            // the criteria become 0b0000.
            if ((m_CurrentParamSet.SearchCriteria & valEnum) == valEnum)
                chBox.Checked = true;
            else
            {
                chBox.Checked = false;
                m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria & ~(valEnum);
            }

            // The change icons are refreshed, since clearing bits can change the current set.
            CheckForChangesAndSetIcon();
        }

        private void DisplayLabels()
        {
            
        }

        /// <summary>
        /// FillSingleMzExpansionModes
        /// </summary>
        /// <param name="comboSingleMzExpMode"></param>
        private void FillSingleMzExpansionModes(ComboBox comboSingleMzExpMode)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The items are cleared before they are added, so repeated calls do not add
                // duplicates. The index of each item matches a case in
                // m_ComboSingleMzExpMode_SelectedIndexChanged: 0 Fixed, 1 Linear, 2 Asymmetric.
                comboSingleMzExpMode.Items.Clear();
                comboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Fixed, true));
                comboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Linear, true));
                comboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Asymmetric, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// FillSingleMzWidthValues
        /// </summary>
        /// <param name="comboSingleWidth"></param>
        /// <param name="mode"></param>
        private void FillSingleMzWidthValues(ComboBox comboSingleWidth, SingleMzExpansionMode mode)
        {
            // Fixed lists m/z widths 0.1 to 1.0 and Linear lists ppm widths 10 to 500. Any other
            // mode, such as Asymmetric, leaves the list empty; the combo is hidden then anyway.
            comboSingleWidth.Items.Clear();
            if (mode == SingleMzExpansionMode.Fixed)
            {
                comboSingleWidth.Items.AddRange(new object[] { 0.1, 0.2, 0.5, 1.0});
            }
            if (mode == SingleMzExpansionMode.Linear)
            {
                comboSingleWidth.Items.AddRange(new object[] { 10, 20, 50, 100, 200, 500});
            }
        }

        /// <summary>
        /// Shows both parameter sets in the controls; the event handlers are detached meanwhile so
        /// that showing the values writes nothing back. A set that was never supplied is skipped.
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchLC paramSetLC, PSetLibrarySearch paramSetLibrarySearch)
        {
            // Setting SelectedItem or Text would otherwise fire SelectedIndexChanged and
            // Validating and write the shown values back into the current sets.
            DisableEventHandlers();
            if (paramSetLC != null)
            {
                m_txtPrecursorPpm.Text = paramSetLC[PSetLibrarySearchLC.KeyPrecursorIonPpm].ValueString;
                m_txtPrecursorDa.Text = paramSetLC[PSetLibrarySearchLC.KeyPrecursorIonMz].ValueString;
                m_txtProductPpm.Text = paramSetLC[PSetLibrarySearchLC.KeyProductIonPpm].ValueString;
                m_txtProductDa.Text = paramSetLC[PSetLibrarySearchLC.KeyProductIonMz].ValueString;
            }
            if (paramSetLibrarySearch != null)
            {
                FillSingleMzExpansionModes(m_ComboSingleMzExpMode);
                // The item is picked by its display string, the same string
                // FillSingleMzExpansionModes adds for that mode.
                m_ComboSingleMzExpMode.SelectedItem = BaseUtilities.GetEnumString(paramSetLibrarySearch.SingleMzExpansionMode, true);
                ShowSingleMzWidth(paramSetLibrarySearch);
                m_txtMinMZ.Text = paramSetLibrarySearch[PSetLibrarySearch.KeyMinMZ].ValueString;
                m_txtBoxRatioPercentUncertainty.Text = paramSetLibrarySearch[PSetLibrarySearch.KeyRatioPercentUncertainty].ValueString;
            }
            // Handlers are attached again on every path, because neither set branch returns early.
            EnableEventHandlers();
        }

        /// <summary>
        /// Shows the width of the set's expansion mode: the width combo box (its Tag names the
        /// width parameter of the mode, m/z for Fixed, ppm for Linear) or the minus and plus
        /// widths for Asymmetric.
        /// </summary>
        private void ShowSingleMzWidth(PSetLibrarySearch paramSet)
        {
            // Both width kinds are loaded whatever the mode, so switching mode later shows values
            // that are already in place.
            SingleMzExpansionMode mode = paramSet.SingleMzExpansionMode;
            FillSingleMzWidthValues(m_ComboSingleWidth, mode);
            // Linear uses the ppm width parameter, while Fixed and Asymmetric both use the m/z
            // width. The Tag has to be set before the next line and before validation, which read
            // it as the key.
            m_ComboSingleWidth.Tag = (mode == SingleMzExpansionMode.Linear) ? PSetLibrarySearch.KeySinglePpmWidth : PSetLibrarySearch.KeySingleMzWidth;
            m_ComboSingleWidth.Text = paramSet[m_ComboSingleWidth.Tag as string].ValueString;
            m_TextWidthLow.Text = paramSet[PSetLibrarySearch.KeyAsymmetricMzWidthLow].ValueString;
            m_TextWidthHigh.Text = paramSet[PSetLibrarySearch.KeyAsymmetricMzWidthHigh].ValueString;
            // For example, Linear gives (false, false): the combo and m_LabelOp show, the
            // asymmetric boxes hide, and m_lblDA1 hides. Fixed gives (false, true), and Asymmetric
            // gives (true, false).
            ChangeVisible(mode == SingleMzExpansionMode.Asymmetric, mode == SingleMzExpansionMode.Fixed);
        }

        /// <summary>
        /// Marks each control whose parameter differs from the original sets with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (!m_ShowErrorProviderIcons)
            {
                return;
            }
            // Each pair of sets is checked only when both of its sets are held, so a control with
            // one set only shows its values without change icons.
            if (m_CurrentParamSet != null && m_OriginalParamSet != null)
            {
                foreach (TextBox textBox in new TextBox[] { m_txtPrecursorPpm, m_txtPrecursorDa, m_txtProductPpm, m_txtProductDa })
                {
                    // The original value string is passed so that the icon can show what the value
                    // was before the edit.
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_OriginalParamSet[textBox.Tag as string].ValueString, m_ToolTip);
                }
            }
            if (m_CurrentLibrarySearch != null && m_OriginalLibrarySearch != null)
            {
                List<Control> controls = new List<Control> { m_ComboSingleMzExpMode, m_txtMinMZ, m_txtBoxRatioPercentUncertainty };
                // Only the width controls of the current mode are compared, so hidden width boxes
                // get no change icons.
                if (m_CurrentLibrarySearch.SingleMzExpansionMode == SingleMzExpansionMode.Asymmetric)
                {
                    controls.Add(m_TextWidthLow);
                    controls.Add(m_TextWidthHigh);
                }
                else
                {
                    controls.Add(m_ComboSingleWidth);
                }
                foreach (Control control in controls)
                {
                    // The mode combo shows an enum display string rather than a parameter
                    // ValueString, so its original is formatted the same way to compare like with
                    // like.
                    string original = (control == m_ComboSingleMzExpMode)
                        ? BaseUtilities.GetEnumString(m_OriginalLibrarySearch.SingleMzExpansionMode, true)
                        : m_OriginalLibrarySearch[control.Tag as string].ValueString;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentLibrarySearch, m_OriginalLibrarySearch, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        original, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Validates the current parameter set and sets error providers for all the UI controls accordingly.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // The branch depends on the LC set alone. When it validates, the helper sets marks for
            // the listed keys and controls; otherwise each control is checked on its own below.
            if (m_CurrentParamSet.Validate())
            {
                // Validate all individual UI controls
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                     m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Minimum m/z and ratio uncertainty belong to the library search set, so they go
                // through ProcessInvalidParameter with that set.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentLibrarySearch, m_txtMinMZ, m_ErrorProvider,
                                             m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentLibrarySearch, m_txtBoxRatioPercentUncertainty, m_ErrorProvider,
                                             m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                CheckValidation(PSetLibrarySearchLC.KeyPrecursorIonMz, m_txtPrecursorDa, m_CurrentParamSet);
                CheckValidation(PSetLibrarySearchLC.KeyPrecursorIonPpm, m_txtPrecursorPpm, m_CurrentParamSet);
                CheckValidation(PSetLibrarySearchLC.KeyProductIonMz, m_txtProductDa, m_CurrentParamSet);
                CheckValidation(PSetLibrarySearchLC.KeyProductIonPpm, m_txtProductPpm, m_CurrentParamSet);
                
                CheckValidation(PSetLibrarySearch.KeySingleMzExpansionMode, m_ComboSingleMzExpMode, m_CurrentLibrarySearch);
                // The width combo is checked under whichever key its Tag holds for the current
                // mode.
                CheckValidation(m_ComboSingleWidth.Tag as string, m_ComboSingleWidth, m_CurrentLibrarySearch);
                // In WinForms, Visible also reads false while a parent is hidden, so these two are
                // checked only in Asymmetric mode while the unit-mass group is shown.
                if (m_TextWidthLow.Visible) CheckValidation(PSetLibrarySearch.KeyAsymmetricMzWidthLow, m_TextWidthLow, m_CurrentLibrarySearch);
                if (m_TextWidthHigh.Visible) CheckValidation(PSetLibrarySearch.KeyAsymmetricMzWidthHigh, m_TextWidthHigh, m_CurrentLibrarySearch);
                
            }
        }

        /// <summary>
        /// Resets error state for all the UI controls to none.
        /// Resets the tooltips and icons corresponding to such UI controls.
        /// </summary>
        private void ResetErrorState()
        {
            // Only error marks are cleared here; change and warning icons are left as they are.
            m_ErrorProvider.SetError(this.m_ComboSingleMzExpMode, String.Empty);
            m_ErrorProvider.SetError(this.m_ComboSingleWidth, String.Empty);
            m_ErrorProvider.SetError(this.m_TextWidthLow, String.Empty);
            m_ErrorProvider.SetError(this.m_TextWidthHigh, String.Empty);
            m_ErrorProvider.SetError(this.m_txtPrecursorPpm, String.Empty);
            m_ErrorProvider.SetError(this.m_txtPrecursorDa, String.Empty);
            m_ErrorProvider.SetError(this.m_txtProductPpm, String.Empty);
            m_ErrorProvider.SetError(this.m_txtProductDa, String.Empty);
            // The helper clears the six listed text boxes again, including the four LC boxes
            // already cleared above.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
            
        }

        /// <summary>
        /// Sets string to check or uncheck corresponding to the boolean state of the parameter.
        /// </summary>
        /// <param name="pSet">Param set</param>
        /// <param name="val">Value to be checked with</param>
        /// <returns></returns>
        private string SetParameterStr(PSetLibrarySearchLC pSet, SearchCriteria val)
        {
            // Every bit of val must be set for the string to read as checked.
            if ((pSet.SearchCriteria & val) == val)
            {
                return Properties.Resource.Checked;
            }
            return Properties.Resource.Unchecked;
        }

        /// <summary>
        /// Checks for changes in enum and set icons to provide interactive feedback to the user.
        /// </summary>
        /// <param name="val">Value to be checked</param>
        /// <param name="valControl">Check box correspoding to Enum value</param>
        private void CheckForChangesInEnum(SearchCriteria val, CheckBox valControl)
        {
            // Check for changes in Value
            string originalValue = SetParameterStr(m_OriginalParamSet, val);
            // Both sides go through SetParameterStr, so the comparison is between the same two
            // resource strings and not between raw flag values.
            string currentValue = SetParameterStr(m_CurrentParamSet, val);

            // When the value is unchanged, any change icon and tooltip left from earlier are
            // cleared.
            if (currentValue.Equals(originalValue))
            {
                m_ChangeProvider.SetError(valControl, String.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, valControl, String.Empty);
            }
            else
            {
                // The change icon and the tooltip get the same text, which names the original
                // checked or unchecked state.
                m_ChangeProvider.SetError(valControl, String.Format(CultureInfo.CurrentUICulture,
                Properties.Resource.ValueChangedOriginalValue_0, originalValue));

                UIControlUtilities.SetToolTip(m_ToolTip, valControl, String.Format(CultureInfo.CurrentUICulture,
                Properties.Resource.ValueChangedOriginalValue_0, originalValue));
            }
        }

        /// <summary>
        /// Validates for key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="control"></param>
        /// <param name="pset"></param>
        private void CheckValidation(string key, Control control, ParameterSet pset)
        {
            // A valid parameter is left as it is, so this method only adds error marks and never
            // removes them.
            if (pset[key].IsValid == false)
            {
                // The message is kept in m_ErrorInfo even when icons are off, so
                // IParamControl.ErrorMessage still reports it. When several parameters are
                // invalid, the last one checked wins.
                m_ErrorInfo = pset[key].ValidationMessage;
                ClearIcons(control);
                // The icons are cleared even when icons are turned off, so a stale change or
                // warning icon does not stay next to an invalid value.
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        private void ShowHideBasedOnConfig()
        {
           // Both features are read from the application configuration once, when the control is
           // built.
           IAppFeatureConfig config = AppFeatureConfig.Configuration;
           bool unitMass = config.IsApplicable(AppFeatureConfig.Key_UnitMass);
           bool accMass = config.IsApplicable(AppFeatureConfig.Key_AccurateMass);
           //For GCSep...IsApplicable(AppFeatureConfig.Key_GCSep) will return true,
           //which conflicts with the idea of showing both the control...
           //For GCSep ...unitmass key is also added , to resolve this conflict.
           //For GCSep case, we need Unit Mass UI too.
           if (config.IsApplicable(AppFeatureConfig.Key_GcSep))
               if (accMass) unitMass = true;

           // Both flags set shows both groups, the accurate-mass group first. The unit-mass group
           // goes 10 pixels below it: a group 120 high at y 4 puts the second group at y 14 + 120
           // = 134.
           if (unitMass && accMass)
           {
               m_GroupSingleMz.Location = new Point(4, 4);
               m_GroupSingleMz.Visible = true;
               m_GroupSingleUnitMz.Location = new Point (4, 14 + m_GroupSingleMz.Size.Height);
               m_GroupSingleUnitMz.Visible = true;
           }
           else if (accMass && !unitMass)
           {
               // Accurate mass only: the unit-mass group is laid out but hidden.
               m_GroupSingleMz.Location = new Point(4, 4);
               m_GroupSingleMz.Visible = true;
               m_GroupSingleUnitMz.Location = new Point (4, 14 + m_GroupSingleMz.Size.Height);
               m_GroupSingleUnitMz.Visible = false;
           }
           else if (unitMass && !accMass)
           {
               // Unit mass only: the unit-mass group moves to the top, where the hidden group
               // would be.
               m_GroupSingleMz.Location = new Point(4, 4);
               m_GroupSingleMz.Visible = false;
               m_GroupSingleUnitMz.Location = new Point(4, 4);
               m_GroupSingleUnitMz.Visible = true;
           }
           else
           {
               // With neither feature, the layout is the same as with both.
               m_GroupSingleMz.Location = new Point(4, 4);
               m_GroupSingleMz.Visible = true;
               m_GroupSingleUnitMz.Location = new Point (4, 14 + m_GroupSingleMz.Size.Height);
               m_GroupSingleUnitMz.Visible = true;
           }    
        }
        #endregion Private Methods

        #region Event Handlers
        /// <summary>
        /// Throws partial data change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // The control that has a mark decides which path is taken.
            Control control = sender as Control;
            // A control with an error or warning clears its icons and fires the event on every
            // keystroke, whatever m_EventRaised holds.
            if (m_ErrorProvider.GetError(control) != String.Empty ||
                m_WarningProvider.GetError(control) != String.Empty)
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] 
                                                                         { this, EventArgs.Empty });
                return;
            }
            // Otherwise the event fires only once until m_EventRaised is cleared again.
            if(!m_EventRaised)
            {
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] 
                                                                        { this, EventArgs.Empty });
            m_EventRaised = true;
            }
        }

        /// <summary>
        /// Handles Validating event of each textbox.
        /// </summary>
        /// <param name="sender">Source of Event</param>
        /// <param name="e">Cancel Event Args</param>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            // Minimum m/z and ratio uncertainty are library search parameters; the other boxes
            // routed here are the four LC tolerance boxes. The helper finds the parameter by the
            // sender's Tag.
            if (textBox == this.m_txtMinMZ || textBox == this.m_txtBoxRatioPercentUncertainty)
            {
                // Icons and validation are refreshed only when the helper returns true; otherwise
                // the marks the helper set stay as they are.
                if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentLibrarySearch, m_WarningProvider, m_Timer,
                    m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
                {
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
            else
            {
                if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer,
                    m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
                {
                    // Check for changes and set icon
                    CheckForChangesAndSetIcon();

                    // Validate the current param set
                    ValidateCurrentParameterSet();
                }
            }
        }

        /// <summary>
        /// On Timer Tick.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The shown code starts this timer from Validating paths, and the helper does the tick
            // work.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Sets icons.
        /// </summary>
        /// <param name="control">Control corresponding to icons to be cleared</param>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning marks and the tooltip of one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Makes sure the cell does not loose focus when clicked on a group box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwards the group box's mouse-down as this control's own; the event args are passed
            // as they are, with coordinates relative to the group box.
            base.OnMouseDown (e);
        }
        #endregion Event Handlers

        /// <summary>
        /// CheckBoxClick
        /// </summary>
        /// <param name="chBox"></param>
        /// <param name="valEnum"></param>
        private void CheckBoxClick(CheckBox chBox, SearchCriteria valEnum)
        {
            // With no LC set the click is ignored and the box keeps its state without changing any
            // criteria.
            if (m_CurrentParamSet != null)
            {
                // Checked turns every bit of valEnum on, and unchecked turns them all off.
                if (chBox.Checked == true)
                    m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria | valEnum;
                else
                    m_CurrentParamSet.SearchCriteria = m_CurrentParamSet.SearchCriteria & ~(valEnum);

                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// ChangeVisible
        /// </summary>
        /// <param name="showAsymmetricWidths"></param>
        private void ChangeVisible(bool showAsymmetricWidths, bool showFixedWidthLabel)
        {
            // When showAsymmetricWidths is true, the low and high width boxes and their labels are
            // shown and the single width combo box is hidden; when it is false, the opposite holds.
            // showFixedWidthLabel controls only m_lblDA1.
            m_LabelPlus2.Visible = showAsymmetricWidths;
            m_LabelMinus.Visible = showAsymmetricWidths;
            m_TextWidthLow.Visible = showAsymmetricWidths;
            m_TextWidthHigh.Visible = showAsymmetricWidths;
            m_lslDA2.Visible = showAsymmetricWidths;
            // m_lblDA1 is driven by its own flag, so in Linear mode it hides even though the width
            // combo shows.
            m_lblDA1.Visible = showFixedWidthLabel;
            // The combo and m_LabelOp always take the opposite state of the asymmetric controls,
            // so only one kind of width entry is visible.
            m_ComboSingleWidth.Visible = !showAsymmetricWidths;
            m_LabelOp.Visible = !showAsymmetricWidths;
        }

        /// <summary>
        /// Sets the expansion mode picked (in the order FillSingleMzExpansionModes adds them) and
        /// shows its width.
        /// </summary>
        private void m_ComboSingleMzExpMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex -1, or any index outside 0 to 2, matches no case and leaves the mode
            // unchanged, but the width display is still rebuilt.
            switch (m_ComboSingleMzExpMode.SelectedIndex)
            {
                case 0:
                    m_CurrentLibrarySearch.SingleMzExpansionMode = SingleMzExpansionMode.Fixed;
                    break;
                case 1:
                    m_CurrentLibrarySearch.SingleMzExpansionMode = SingleMzExpansionMode.Linear;
                    break;
                case 2:
                    m_CurrentLibrarySearch.SingleMzExpansionMode = SingleMzExpansionMode.Asymmetric;
                    break;
            }
            // Retags the width combo for the new mode, so the validation that follows checks that
            // mode's width parameter.
            ShowSingleMzWidth(m_CurrentLibrarySearch);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Validating for the minus width of the asymmetric expansion (a library search parameter).
        /// </summary>
        private void m_TextWidthLow_Validating(object sender, CancelEventArgs e)
        {
            // Low and high widths are library search parameters, so they are written to that set;
            // the helper picks the parameter by the sender's Tag.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentLibrarySearch, m_WarningProvider, m_Timer,
                m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Validating for the plus width of the asymmetric expansion (a library search parameter).
        /// </summary>
        private void m_TextWidthHigh_Validating(object sender, CancelEventArgs e)
        {
            // Routes to the low handler with the high box as sender, so the high box's own Tag
            // selects the parameter.
            m_TextWidthLow_Validating(sender, e);
        }

        /// <summary>
        /// Validating for m_ComboSingleWidth
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ComboSingleWidth_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The typed text is kept before parsing, both to compare with the stored value and
                // to show in the warning.
                string strCompare = this.m_ComboSingleWidth.Text;

                // The old value and its string are taken first so that either catch block can
                // restore both the parameter and the text.
                double originalValue = (((ParameterSet)m_CurrentLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value;
                string valueString = ((IParameter)(((ParameterSet)m_CurrentLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter)).ValueString;

                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    // Parsing uses the current UI culture, so in a culture with a comma decimal
                    // separator "0,5" reads as 0.5.
                    double tempChange = Convert.ToDouble(m_ComboSingleWidth.Text,
                        CultureInfo.CurrentUICulture);
                    (((ParameterSet)m_CurrentLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = tempChange;

                    // Standalone ValueChangeDirectly
                    if (m_ShowErrorProviderIcons == true &&
                        ((strCompare == valueString) &&
                        (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth) == false)))
                    {
                        // When the text is the stored value unchanged and the warning helper
                        // returns false, the focus change is cancelled and icons and validation
                        // are not refreshed.
                        e.Cancel = true;
                        return;
                    }

                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (FormatException formatException)
                {
                    // FormatException derives from SystemException, so this block has to come
                    // before the one below to be reached.
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught);

                    // Restore original value
                    (((ParameterSet)m_CurrentLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = originalValue;

                    // The text goes back to the last stored value, so the box never shows a value
                    // the set does not hold.
                    m_ComboSingleWidth.Text = valueString;

                    // Clear existing icons
                    ClearIcons(m_ComboSingleWidth);


                    // The limits are taken from the original set's parameter under the same key.
                    string limitString = String.Format(CultureInfo.CurrentUICulture,
                        Properties.Resource.ValueMustBe, (((ParameterSet)m_OriginalLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter).LimitString(true));
                    if (m_ShowErrorProviderIcons)
                    {
                        // Blank input is named with a resource word in the message, not shown as
                        // an empty string.
                        if (strCompare.Trim() == string.Empty)
                        {
                            strCompare = Properties.Resource.Empty;
                        }
                        m_WarningProvider.SetError(m_ComboSingleWidth,
                            String.Format(CultureInfo.CurrentUICulture, 
                            Properties.Resource.NotValidVal, strCompare, limitString));

                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, String.Format(
                            CultureInfo.CurrentUICulture,
                            Properties.Resource.NotValidVal, strCompare,
                            limitString));

                        // With icons shown, the warning stays up, the timer is started and leaving
                        // the box is cancelled; with icons off, only the value and text are
                        // restored.
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                }
                catch (SystemException ex)
                {
                    // Any other SystemException from parsing or from assigning the value is
                    // handled the same way, but the message shows the exception text instead of
                    // the limits.
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
		    // Restore original value
                    (((ParameterSet)m_CurrentLibrarySearch)[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = originalValue;

                    m_ComboSingleWidth.Text = valueString;

                    // Clear existing icons
                    ClearIcons(m_ComboSingleWidth);
                    if(m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_ComboSingleWidth,
                            String.Format(CultureInfo.CurrentUICulture, Properties.Resource.NotValidVal, strCompare, ex.Message));

                        // Also update tool tip
                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth,
                            String.Format(CultureInfo.CurrentUICulture,
                            Properties.Resource.NotValidVal, strCompare,
                            ex.Message));

                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        // Cancelling keeps focus in the width combo while the warning is shown.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception )
            {
            }
        }

    }
}
