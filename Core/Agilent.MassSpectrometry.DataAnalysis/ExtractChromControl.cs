/*
 * Builds a tabbed editor for two parameter sets, one for chromatogram extraction and one for mass
 * exclusion, which arrive together through the ParameterSets property and are kept in m_PSets
 * slots 0 and 1. The chromatogram-type combo decides which tab pages are shown. Each tab hosts a
 * child parameter control that shares the same set references. This control edits only the
 * chromatogram type and the integrate flag itself, and leaves every other field to the children.
 * The children's error, warning and change messages drive the icons on their tabs, and their
 * partial-data events are passed on to this control's own subscribers. ParameterSets must be
 * assigned before any edit, reset or default call, because those paths read the current sets it
 * stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAccess.Util;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class ExtractChromControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Info level traces entry and exit of the handlers and interface calls; error level traces
        /// exceptions caught while updating tab icons.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExtractChromControl", "ExtractChromControl debugging");

        /// <summary>
        /// Governs only this control's own error, change and warning icons; children receive the
        /// value each time PopulateUIControl runs.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Set only by the ParameterSets setter; the original is the baseline that change icons
        /// compare the current set against.
        /// </summary>
        private PSetExtractChrom m_OriginalExtractChrom;
        private PSetExtractChrom m_CurrentExtractChrom;
        private PSetExcludeMass m_OriginalExcludeMass;
        private PSetExcludeMass m_CurrentExcludeMass;
        private MSChromControl m_MSChromControl;
        private MSChromAdvancedControl m_MSChromAdvancedControl;
        private ExcludeMassUIControl m_ExcludeMassControl;
        private OtherChromControl m_OtherChromControl;
        private InstrumentCurveControl m_InstCurveControl;
        /// <summary>
        /// One combo entry that stands for all three non-MS types: UVAbsorbance, OtherDevices and
        /// Adc.
        /// </summary>
        private string m_NonMSDisplayString = Properties.Resources.Other_Chromatograms;
        private bool m_EventRaised;
        private ImageList m_imageList;
        /// <summary>
        /// Children that implement IIndicatorIcon, in the order Init adds them;
        /// UpdateTabIconDisplay walks this list to set each tab's icon.
        /// </summary>
        private List<IIndicatorIcon> m_UIParamControls = new List<IIndicatorIcon>();

        #region Constructors
        /// <summary>
        /// Children must exist (Init) before the image list, icon refresh and event wiring that
        /// follow, since all of them touch the child controls.
        /// </summary>
        public ExtractChromControl()
        {
            InitializeComponent();

            AssociateControlsWithParameters();
            Init();

            if (m_imageList == null)
            {
                // The keys given here are the same resource strings that UpdateTabIconDisplay
                // later assigns as TabPage.ImageKey, so the names must match exactly.
                m_imageList = new ImageList();
                m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
                m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
                m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
            }
            m_TabControl.ImageList = m_imageList;

            UpdateTabIconDisplay();

            //Connect events for change detection
            m_ComboChromType.SelectedIndexChanged += new EventHandler(ComboChromType_SelectedIndexChanged);
            // Click is used because WinForms toggles Checked before raising Click, and setting
            // Checked from code (as PopulateUIControl does) does not raise Click, so loading
            // values is not taken as a user edit.
            m_CheckBoxIntegrate.Click += new EventHandler(m_CheckBoxIntegrate_Click);

            // Mouse-downs inside the three MS-related children are forwarded so subscribers to
            // this control also see them.
            m_MSChromControl.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_MSChromAdvancedControl.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_ExcludeMassControl.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            m_MSChromControl.PartialDataChangeEvent += new ParamControlPartialDataEventHandler(OnPartialDataChange);
            m_MSChromAdvancedControl.PartialDataChangeEvent += new ParamControlPartialDataEventHandler(OnPartialDataChange);
            m_ExcludeMassControl.PartialDataChangeEvent += new ParamControlPartialDataEventHandler(OnPartialDataChange);

            // Slot 0 holds the extraction set references and slot 1 the exclusion set references;
            // the ParameterSets setter writes into these slots, so it relies on this allocation.
            m_PSets = new PSetReferences[2];
        }

        /// <summary>
        /// Each child fills the whole of its own tab page, so every tab contains exactly one child
        /// and UpdateTabIconDisplay can find the tab through the child's Parent.
        /// </summary>
        private void Init()
        {
            m_MSChromControl = new MSChromControl();
            m_MSChromControl.Parent = m_MSChromTab;
            m_MSChromControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_MSChromControl);

            m_MSChromAdvancedControl = new MSChromAdvancedControl();
            m_MSChromAdvancedControl.Parent = m_AdvancedTab;
            m_MSChromAdvancedControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_MSChromAdvancedControl);

            m_ExcludeMassControl = new ExcludeMassUIControl();
            m_ExcludeMassControl.Parent = m_ExcludeMassTab;
            m_ExcludeMassControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_ExcludeMassControl);

            m_OtherChromControl = new OtherChromControl();
            m_OtherChromControl.Parent = m_OtherChromTab;
            m_OtherChromControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_OtherChromControl);

            m_InstCurveControl = new InstrumentCurveControl();
            m_InstCurveControl.Parent = m_InstCurveTab;
            m_InstCurveControl.Dock = DockStyle.Fill;
            AddUIParamControlsToList(m_InstCurveControl);
        }

        /// <summary>
        /// The tags record which parameter key each control edits.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_ComboChromType.Tag = PSetExtractChrom.KeyChromatogramType;
            m_CheckBoxIntegrate.Tag = PSetExtractChrom.KeyIntegrate;
        }

        /// <summary>
        /// The label and check box captions come from the parameter definitions' display names, so
        /// m_CurrentExtractChrom must already be set.
        /// </summary>
        private void DisplayLabels()
        {
            m_LabelChromType.Text = m_CurrentExtractChrom[PSetExtractChrom.KeyChromatogramType].DisplayName;
            m_CheckBoxIntegrate.Text = m_CurrentExtractChrom[PSetExtractChrom.KeyIntegrate].DisplayName;
            m_MSChromTab.Text = Properties.Resources.ExtractChromControl_MSChrom;
            m_OtherChromTab.Text = Properties.Resources.ExtractChromControl_OtherChroms;
            m_InstCurveTab.Text = Properties.Resources.ExtractChromControl_InstrumentCurve;
            m_AdvancedTab.Text = Properties.Resources.ExtractChromControl_Advanced;
            m_ExcludeMassTab.Text = Properties.Resources.ExtractChromControl_ExcludeMass;
        }

        /// <summary>
        /// Fills the combo from the parameter's allowed choices and merges duplicates. For choices
        /// {UVAbsorbance, Adc, MsScanCentroided, MsScanCentroided} it adds two entries: the shared
        /// non-MS label and one centroided label. When the parameter does not restrict values to
        /// choices, the combo is left empty.
        /// </summary>
        private void SetChromTypes(PSetExtractChrom paramSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);             
                m_ComboChromType.Items.Clear();
                bool foundNonMSAlready = false;
                bool foundCentroidAlready = false;
                
                // The as-cast gives null if the parameter is not an EnumParameter<ChromType>, and
                // the next line would then throw.
                EnumParameter<ChromType> chromParam = paramSet[PSetExtractChrom.KeyChromatogramType] as EnumParameter<ChromType>;
                if (chromParam.RestrictValueToChoices == true)
                {
                    ChromType[] Chromtypes = chromParam.ValueChoices;
                    for (int i = 0; i < Chromtypes.Length; ++i)
                    {
                        if (Chromtypes[i] == ChromType.UVAbsorbance || Chromtypes[i] == ChromType.OtherDevices || Chromtypes[i] == ChromType.Adc)
                        {
                            if(foundNonMSAlready == false)
                            {
                                m_ComboChromType.Items.Add(m_NonMSDisplayString);
                                foundNonMSAlready = true;
                            }
                        }
                        else if (Chromtypes[i] == ChromType.MsScanCentroided)
                        {
                            //do not add the Centroided twice
                            if(foundCentroidAlready == false) 
                            {
                                m_ComboChromType.Items.Add(BaseUtilities.GetEnumString(Chromtypes[i], DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true));
                                foundCentroidAlready = true;
                            }
                        }
                        else
                        {
                            m_ComboChromType.Items.Add(BaseUtilities.GetEnumString(Chromtypes[i], DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true));
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Loads both sets into the UI and hands each child its set references. The combo handler
        /// is detached while the selection is set so that loading a value is not written back or
        /// flagged as a user change.
        /// </summary>
        private void PopulateUIControl(PSetExtractChrom extractPSet, PSetExcludeMass excludePSet)
        {
            SetChromTypes(extractPSet);
            m_ComboChromType.SelectedIndexChanged -= new EventHandler(ComboChromType_SelectedIndexChanged);
            // All three non-MS types select the single shared entry, so the combo alone cannot
            // tell which of them is stored.
            if (extractPSet.ChromatogramType == ChromType.Adc || extractPSet.ChromatogramType == ChromType.OtherDevices || extractPSet.ChromatogramType == ChromType.UVAbsorbance)
            {
                m_ComboChromType.SelectedItem = m_NonMSDisplayString;
            }
            else
            {
                // The selection matches only if this string equals the one SetChromTypes produced
                // for the same type; otherwise the combo shows no selection.
                m_ComboChromType.SelectedItem = BaseUtilities.GetEnumString(extractPSet.ChromatogramType, DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true);
            }
            extractPSet.ChromatogramType = extractPSet.ChromatogramType; //trigger off setting all parms to defaults
            m_ComboChromType.SelectedIndexChanged += new EventHandler(ComboChromType_SelectedIndexChanged);
           
            // Tabs are synced here directly because the combo handler, which normally does it, was
            // detached while the selection was made.
            UpdateTabPagesForChromType(extractPSet.ChromatogramType);
            m_CheckBoxIntegrate.Checked = extractPSet.Integrate;

            ((IParamControl)m_MSChromControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
            ((IParamControl)m_MSChromAdvancedControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
            ((IParamControl)m_ExcludeMassControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
            ((IParamControl)m_OtherChromControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;
            ((IParamControl)m_InstCurveControl).ShowErrorProviderIcons = m_ShowErrorProviderIcons;

            // The extraction set from slot 0 is shared by the four children that edit chromatogram
            // fields, as a one-element array of its own.
            PSetReferences[] psRefs = new PSetReferences[1];
            psRefs[0].OriginalPSet = m_PSets[0].OriginalPSet;
            psRefs[0].CurrentPSet = m_PSets[0].CurrentPSet;
            ((IParamControl)m_MSChromControl).ParameterSets = psRefs;
            ((IParamControl)m_MSChromAdvancedControl).ParameterSets = psRefs;
            ((IParamControl)m_OtherChromControl).ParameterSets = psRefs;
            ((IParamControl)m_InstCurveControl).ParameterSets = psRefs;

            // Only the exclude-mass child receives slot 1, the exclusion set.
            PSetReferences[] psExRefs = new PSetReferences[1];
            psExRefs[0].OriginalPSet = m_PSets[1].OriginalPSet;
            psExRefs[0].CurrentPSet = m_PSets[1].CurrentPSet;
            ((IParamControl)m_ExcludeMassControl).ParameterSets = psExRefs;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Copies the new check state into the current set, refreshes the change icon, then
        /// validates. The icon is refreshed first so that, when validation fails, CheckValidation
        /// can clear it and show the error in its place.
        /// </summary>
        private void m_CheckBoxIntegrate_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                
                m_CurrentExtractChrom.Integrate = m_CheckBoxIntegrate.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
       
        /// <summary>
        /// Updates the tab pages depending on what the chromatogram type is.
        /// </summary>
        /// <param name="chromType">The chromatogram type to update for.</param>
        private void UpdateTabPagesForChromType(ChromType chromType)
        {
            // Non-MS types show only the Other Chromatograms tab.
            if ((chromType == ChromType.UVAbsorbance || chromType == ChromType.Adc || chromType == ChromType.OtherDevices))
            {
                if (m_TabControl.TabPages.Contains(m_MSChromTab))
                {
                    m_TabControl.TabPages.Remove(m_MSChromTab);
                    m_TabControl.TabPages.Remove(m_AdvancedTab);
                    m_TabControl.TabPages.Remove(m_ExcludeMassTab);
                }
                if (m_TabControl.TabPages.Contains(m_InstCurveTab))
                {
                    m_TabControl.TabPages.Remove(m_InstCurveTab);
                }
                if (!m_TabControl.TabPages.Contains(m_OtherChromTab))
                {
                    m_TabControl.TabPages.Add(m_OtherChromTab);
                }
            }
            else if (chromType == ChromType.CorrelationSum)
            {
                if (m_TabControl.TabPages.Contains(m_MSChromTab))
                {
                    m_TabControl.TabPages.Remove(m_MSChromTab);
                    m_TabControl.TabPages.Remove(m_AdvancedTab);
                    m_TabControl.TabPages.Remove(m_ExcludeMassTab);
                }
                if (m_TabControl.TabPages.Contains(m_OtherChromTab))
                {
                    m_TabControl.TabPages.Remove(m_OtherChromTab);
                }
                if (!m_TabControl.TabPages.Contains(m_InstCurveTab))
                {
                    m_TabControl.TabPages.Add(m_InstCurveTab);
                }
            }
            else
            {
                if (m_TabControl.TabPages.Contains(m_OtherChromTab))
                {
                    m_TabControl.TabPages.Remove(m_OtherChromTab);
                }
                if (m_TabControl.TabPages.Contains(m_InstCurveTab))
                {
                    m_TabControl.TabPages.Remove(m_InstCurveTab);
                }
                if (!m_TabControl.TabPages.Contains(m_MSChromTab))
                {
                    m_TabControl.TabPages.Add(m_MSChromTab);
                    m_TabControl.TabPages.Add(m_AdvancedTab);
                    m_TabControl.TabPages.Add(m_ExcludeMassTab);
                }
            }
        }

        /// <summary>
        /// Maps the combo text back to a ChromType by searching ValueChoices in order, so the first
        /// match wins. If the choices list Adc before UVAbsorbance, picking the shared non-MS entry
        /// stores Adc. When nothing matches, or choices are not restricted, the stored type is left
        /// unchanged but tabs, icons and validation still refresh.
        /// </summary>
        private void ComboChromType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                
                // The combo text is matched against the display text of each entry in ValueChoices.
                int selectedIndex = m_ComboChromType.SelectedIndex;
                EnumParameter<ChromType> chromParam = m_CurrentExtractChrom[PSetExtractChrom.KeyChromatogramType] as EnumParameter<ChromType>;
                if (chromParam.RestrictValueToChoices == true)
                {
                    ChromType[] Chromtypes = chromParam.ValueChoices;
                    string selectedText = m_ComboChromType.SelectedItem as string;
                    for (int i = 0; i < Chromtypes.Length; ++i)
                    {
                        string text;
                        if (Chromtypes[i] == ChromType.UVAbsorbance || Chromtypes[i] == ChromType.OtherDevices || Chromtypes[i] == ChromType.Adc)
                        {
                            text = m_NonMSDisplayString;
                        }
                        else
                        {
                            text = BaseUtilities.GetEnumString(Chromtypes[i], DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true);
                        }
                        if (text == selectedText)
                        {
                            m_CurrentExtractChrom.ChromatogramType = Chromtypes[i];
                            break;
                        }
                    }
                }
                // Reads the type back from the set rather than the local match, so tabs reflect
                // whatever the set actually holds after the assignment.
                UpdateTabPagesForChromType(m_CurrentExtractChrom.ChromatogramType);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The tooltip baseline for the combo is the enum display string of the original type, even
        /// for the non-MS types whose combo entry reads as the shared label.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons)
            {
                string origStringValue = BaseUtilities.GetEnumString(m_OriginalExtractChrom.ChromatogramType, DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentExtractChrom, m_OriginalExtractChrom, m_ComboChromType,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origStringValue, m_ToolTip);

                // The check box baseline is shown as the resource text for Checked or Unchecked,
                // not as a bool.
                if (m_OriginalExtractChrom.Integrate == true)
                {
                    origStringValue = Properties.Resources.Checked;
                }
                else
                {
                    origStringValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentExtractChrom, m_OriginalExtractChrom, m_CheckBoxIntegrate,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origStringValue, m_ToolTip);
            }
        }

        /// <summary>
        /// Clears the stored message and the error icons on both of this control's editors; it does
        /// not touch the children.
        /// </summary>
        private void ResetErrorState()
        {
            m_ErrorInfo = string.Empty;
            m_ErrorProvider.SetError(m_ComboChromType, string.Empty);
            m_ErrorProvider.SetError(m_CheckBoxIntegrate, string.Empty);
        }

        /// <summary>
        /// When several keys are invalid, m_ErrorInfo keeps the message of the last one checked,
        /// because each call overwrites it.
        /// </summary>
        private void CheckValidation(string key, Control control)
        {
            if (!m_CurrentExtractChrom[key].IsValid)
            {
                m_ErrorInfo = m_CurrentExtractChrom[key].ValidationMessage;
                // Other icons are cleared first so the error icon is not shown next to a change or
                // warning icon on the same control.
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        /// <summary>
        /// The whole set is validated first; only if it fails are the two keys this control owns
        /// examined for their own messages.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Perform parameter validation
            if (m_CurrentExtractChrom.Validate())
            {
                ResetErrorState();
            }
            else
            {
                CheckValidation(PSetExtractChrom.KeyChromatogramType, m_ComboChromType);
                CheckValidation(PSetExtractChrom.KeyIntegrate, m_CheckBoxIntegrate);
            }
        }

        /// <summary>
        /// Re-raises the child's mouse-down as this control's MouseDown; the event args are passed
        /// on unchanged.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Raised asynchronously with this control as sender, so subscribers see the composite
        /// control rather than the child.
        /// </summary>
        private void OnPartialDataChange(object sender, EventArgs e)
        {
            // Fire event to notify parent control that data has been changed via partial data change object
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
        }

        /// <summary>
        /// Controls that do not implement IIndicatorIcon are neither subscribed nor listed, so
        /// their tabs never get an icon.
        /// </summary>
        private void AddUIParamControlsToList(BaseUIParamControl paramControl)
        {
            IIndicatorIcon caller = paramControl as IIndicatorIcon;
            if (caller != null)
            {
                caller.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                m_UIParamControls.Add(caller);
            }
        }

        /// <summary>
        /// Precedence per tab is error, then warning, then change, then none; only the highest
        /// message present is shown as the icon and tooltip. For example, a child with both an
        /// error and a change message gets the error icon with the error text.
        /// </summary>
        private void UpdateTabIconDisplay()
        {
            if (m_TabControl == null) return;

            // The foreach casts each listed child to Control, so every IIndicatorIcon added must
            // also be a Control.
            foreach (Control control in m_UIParamControls)
            {
                TabPage parent = control.Parent as TabPage;
                if (parent != null)
                {
                    IIndicatorIcon piControl = control as IIndicatorIcon;
                    if (piControl.ErrorMessage.Length > 0)
                    {
                        parent.ImageKey = Properties.Resources.String_erroricon;
                        parent.ToolTipText = piControl.ErrorMessage;
                    }
                    else if (piControl.WarningMessage.Length > 0)
                    {
                        parent.ImageKey = Properties.Resources.String_warningicon;
                        parent.ToolTipText = piControl.WarningMessage;
                    }
                    else if (piControl.ChangeMessage.Length > 0)
                    {
                        parent.ImageKey = Properties.Resources.String_changeicon;
                        parent.ToolTipText = piControl.ChangeMessage;
                    }
                    else
                    {
                        parent.ImageKey = string.Empty;
                        parent.ToolTipText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Children may raise this from another thread; in that case the same handler is queued
        /// through BeginInvoke and runs again on the UI thread, where it repaints the tab icons.
        /// </summary>
        private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            try
            {
                if (m_TabControl == null) return;

                if (m_TabControl.InvokeRequired)
                {
                    EventHandler d = new EventHandler(OnParamControl_IndicatorIconChangeEvent);
                    try
                    {
                        this.BeginInvoke(d, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        // A failure to queue the call is traced and rethrown, and the outer catch
                        // traces it again before passing it on.
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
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
        #endregion

        #region IParamControl Implementation
        /// <summary>
        /// When the tab control holds focus, children are tried in a fixed order and only the first
        /// whose Focus call succeeds is validated. Otherwise the base forced validation runs on
        /// this control's own editors.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // force validation only on hidden tabs
                if (ActiveControl == this.m_TabControl)
                {
                    if (m_MSChromControl.Focus())
                        ((IParamControl)m_MSChromControl).ForceValidation();
                    else if (m_MSChromAdvancedControl.Focus())
                        ((IParamControl)m_MSChromAdvancedControl).ForceValidation();
                    else if (m_ExcludeMassControl.Focus())
                        ((IParamControl)m_ExcludeMassControl).ForceValidation();
                    else if (m_OtherChromControl.Focus())
                        ((IParamControl)m_OtherChromControl).ForceValidation();
                    else if (m_InstCurveControl.Focus())
                        ((IParamControl)m_InstCurveControl).ForceValidation();
                }
                else
                {
                    // Force validation of current activity
                    this.DoForcedValidation();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Comparison is delegated to the base class.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return(this.AreAllParameterSetsEqual());
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Only repopulates when the base reports it applied defaults. Error state is cleared
        /// before validating so stale messages from the previous values do not remain.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if(SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentExtractChrom, m_CurrentExcludeMass);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the first non-empty message, checking this control's own message and then the
        /// children in order: MS, Advanced, Exclude Mass, Other, Instrument Curve. The result is
        /// empty when none has a message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                if (m_ErrorInfo != "" && m_ErrorInfo != null)
                {
                    return m_ErrorInfo;
                }
                else
                {
                    if (((IParamControl)m_MSChromControl).ErrorMessage != "" && ((IParamControl)m_MSChromControl).ErrorMessage != null)
                    {
                        return ((IParamControl)m_MSChromControl).ErrorMessage;
                    }
                    else
                    {
                        if (((IParamControl)m_MSChromAdvancedControl).ErrorMessage != "" && ((IParamControl)m_MSChromAdvancedControl).ErrorMessage != null)
                        {
                            return ((IParamControl)m_MSChromAdvancedControl).ErrorMessage;
                        }
                        else
                        {
                            if (((IParamControl)m_ExcludeMassControl).ErrorMessage != "" && ((IParamControl)m_ExcludeMassControl).ErrorMessage != null)
                            {
                                return ((IParamControl)m_ExcludeMassControl).ErrorMessage;
                            }
                            else
                            {
                                if (((IParamControl)m_OtherChromControl).ErrorMessage != "" && ((IParamControl)m_OtherChromControl).ErrorMessage != null)
                                {
                                    return ((IParamControl)m_OtherChromControl).ErrorMessage;
                                }
                                else
                                {
                                    if (((IParamControl)m_InstCurveControl).ErrorMessage != "" && ((IParamControl)m_InstCurveControl).ErrorMessage != null)
                                    {
                                        return ((IParamControl)m_InstCurveControl).ErrorMessage;
                                    }
                                }
                            }
                        }
                    }
                }
                return string.Empty;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                return (this.AreCurrentSetsValid());
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if(ResetUIControl())
                {
                    PopulateUIControl(m_CurrentExtractChrom, m_CurrentExcludeMass);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This control edits two sets, so the single-set accessors are not supported; callers must
        /// use ParameterSets.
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

        /// <summary>
        /// Sets are matched by type, whatever their order in the array. An entry is taken only when
        /// both its original and current sets are of the same type, and later matches overwrite
        /// earlier ones. A null array is ignored.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    PSetExtractChrom origChrom = null;
                    PSetExtractChrom currChrom = null;
                    PSetExcludeMass origMass = null;
                    PSetExcludeMass currMass = null;

                    foreach (PSetReferences psRef in value)
                    {
                        origChrom = psRef.OriginalPSet as PSetExtractChrom;
                        if (origChrom != null)
                        {
                            currChrom = psRef.CurrentPSet as PSetExtractChrom;
                            if (currChrom != null)
                            {
                                m_OriginalExtractChrom = origChrom;
                                m_CurrentExtractChrom = currChrom;
                                m_PSets[0].OriginalPSet = m_OriginalExtractChrom;
                                m_PSets[0].CurrentPSet = m_CurrentExtractChrom;
                            }
                        }

                        origMass = psRef.OriginalPSet as PSetExcludeMass;
                        if (origMass != null)
                        {
                            currMass = psRef.CurrentPSet as PSetExcludeMass;
                            if (currMass != null)
                            {
                                m_OriginalExcludeMass = origMass;
                                m_CurrentExcludeMass = currMass;
                                m_PSets[1].OriginalPSet = m_OriginalExcludeMass;
                                m_PSets[1].CurrentPSet = m_CurrentExcludeMass;
                            }
                        }
                    }

                    // The UI is populated only once both originals are known, whether from this
                    // call or an earlier one. For example, an array holding only the extraction
                    // set stores it but leaves the UI untouched until an exclusion set arrives.
                    if ((m_OriginalExtractChrom != null) && (m_OriginalExcludeMass != null))
                    {
                        DisplayLabels();
                        PopulateUIControl(m_CurrentExtractChrom, m_CurrentExcludeMass);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        m_EventRaised = false;
                    }
                }
            }
        }

        /// <summary>
        /// Changing this does not refresh icons already shown; it takes effect for children and
        /// this control's own icons at the next population.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region IParamControl Event Implementation

        /// <summary>
        /// Raised by OnPartialDataChange whenever any MS-related child reports a partial data
        /// change.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

    }
}
