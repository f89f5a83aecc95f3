using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class ExportSelectionUI : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Constructor of ExportSelectionUI class
        /// </summary>
        public ExportSelectionUI()
        {
            // InitializeComponent must run first, because AssociateControlsWithParameters writes
            // the list box Tag and EnableEventHandlers subscribes to control events, and both need
            // the designer-created controls.
            InitializeComponent();

            //Associate controls with the keys of the Parameterset. This is done when
            //we dont bind controls to the Parameterset
            AssociateControlsWithParameters();

            //Event Handlers are enabled 
            EnableEventHandlers();

            //Initialize m_PSets array with the size 1.
            m_PSets = new PSetReferences[1];

            //Set the text
            m_GrpBoxExportSelection.Text = Resource1.ExportTo;
        }

        #region Private Data Members

        /// <summary>
        /// This is the switch name looked up in the application configuration; renaming it changes
        /// which config entry turns tracing on.
        /// </summary>
        private const string m_LogSwitchName = "ExportSelectionUI";
        /// <summary>
        /// TraceSwitch to enable trace statements. This is used for debugging purposes
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch(m_LogSwitchName, "ExportSelectionUI debugging");

        /// <summary>
        /// Original Parameterset is stored using the member variable m_OriginalParamSet
        /// </summary>
        private PSetExportSelection m_OriginalParamSet = null;

        /// <summary>
        /// Current Parameterset is stored using the member variable m_CurrentParamSet
        /// </summary>
        private PSetExportSelection m_CurrentParamSet = null;

        /// <summary>
        /// To avoid events being raised repeatedly we check whether event has already been invoked or not
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// This is used to store whether to show the Error and Change Provider Icons.
        /// Default is true. For e.g in Qual's Adv Settings, we need to disable this
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// This will contain a list of keys of the Paramterset. This is needed to Set the Error and 
        /// Change Providers Icons and to Validate
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// This will contain a list of controls in ExportSelectionUI. This is needed to Set the Error and 
        /// Change Providers Icons and to Validate
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Handlers which are needed for the partial data exchange (In Qual's Adv Settings)
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandlers;
        #endregion Private Data Members

        #region Interface Implementation 

        /// <summary>
        /// Implementing the method which forces revalidation of the current parameterset.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Implementing this method to determine whether the contents of the 
        /// original and the current parameter sets are equal
        /// </summary>
        /// <returns>true - if the contents of the current parameterset are equal
        /// else returns false</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Implementing this method to Default the contents of the original and current parameterset
        /// and this also populates the UIControl, Sets the change icon if required, resets the 
        /// error state and validates the current parameterset
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Nothing is refreshed when defaulting reports failure. The list is repopulated before
            // the icon and validation steps read it, and ResetErrorState runs before validation so
            // the errors found for the new values are not cleared right after being set.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Implementing the property which gets the error message
        /// </summary>
        string IParamControl.ErrorMessage { get { return m_ErrorInfo; } }

        /// <summary>
        /// Implementing the method to check if current ParameterSet is valid
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Implementing this method to reset the contents of the original and current parameterset
        /// to the contents when ExportSelectionUI was constructed and this also populates 
        /// the UIControl, Sets the change icon if required, resets the error state and 
        /// validates the current parameterset
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // This is the same sequence as Default, gated on ResetUIControl succeeding; a false
            // result leaves the list and icons untouched.
            if (ResetUIControl())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Dont need to implement these properties as they are not required
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // The sets are exchanged only through ParameterSets; a caller using these interface
            // properties gets NotSupportedException.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        #endregion Interface Implementation

        #region Public Properties 
        /// <summary>
        /// To Set the ParameterSets 
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored and the previous sets stay. Only the first entry whose
                // original and current sets are both PSetExportSelection is taken; if none
                // matches, neither the fields nor the list change.
                if (value != null)
                {
                    PSetExportSelection originalParamSet = null;
                    PSetExportSelection currentParamSet = null;

                    foreach (PSetReferences pset in value)
                    {
                        originalParamSet = pset.OriginalPSet as PSetExportSelection;
                        if (originalParamSet != null)
                        {
                            currentParamSet = pset.CurrentPSet as PSetExportSelection;

                            if (currentParamSet != null)
                            {
                                m_OriginalParamSet = originalParamSet;
                                m_CurrentParamSet = currentParamSet;
                                // Slot 0 mirrors the chosen pair, so the getter hands back the
                                // same sets this control edits.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Populate runs before the icon and validation steps, since both
                                // read the freshly built state. Error icons are not reset here,
                                // unlike in Default and Reset.
                                PopulateUIControl();
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                m_EventRaised = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To control the display of Error and Change Provider Icons
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        /// <summary>
        /// Event definition (defined explicitly to raise this event in Qual's Adv Settings)
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                // This is a lock-free add. Combine builds a new delegate and CompareExchange
                // stores it only if the field still holds the value read; otherwise the loop
                // retries with the newer value, so a concurrent add or remove is not lost.
                ParamControlPartialDataEventHandler efirstParent;
                ParamControlPartialDataEventHandler efirstLoc;

                efirstParent = m_PartialDataChangeHandlers;
                do
                {
                    efirstLoc = efirstParent;
                    ParamControlPartialDataEventHandler eResult = (ParamControlPartialDataEventHandler)System.Delegate.Combine(efirstLoc, value);
                    efirstParent = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandlers, eResult, efirstLoc);
                }
                while (efirstParent != efirstLoc);
            }
            remove
            {
                // This uses the same retry loop. Delegate.Remove returns null when the last
                // handler goes, and leaves the list as it is when the handler was never added.
                ParamControlPartialDataEventHandler efirstParent;
                ParamControlPartialDataEventHandler efirstLoc;

                efirstParent = m_PartialDataChangeHandlers;
                do
                {
                    efirstLoc = efirstParent;
                    ParamControlPartialDataEventHandler eResult = (ParamControlPartialDataEventHandler)System.Delegate.Remove(efirstLoc, value);
                    efirstParent = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandlers, eResult, efirstLoc);
                }
                while (efirstParent != efirstLoc);
            }

        }

        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// Associate the controls in ExportSelectionUI with PSetExportSelection's keys
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The Tag carries the parameter key for the shared utilities. Key and control are
            // added at the same position in m_ListOfKeys and m_ListOfControls, which are passed
            // together to SetErrorAndWarningProviderForControls.
            m_ListBoxExportFormats.Tag = PSetExportSelection.m_KeyExportFlags;
            m_ListOfKeys.Add(PSetExportSelection.m_KeyExportFlags);
            m_ListOfControls.Add(m_ListBoxExportFormats);
        }

        /// <summary>
        /// Enabling all the events
        /// </summary>
        private void EnableEventHandlers()
        {
            // Each call adds one more subscription, so every call must be balanced by
            // DisableEventHandlers. Removing with a new delegate instance works because delegates
            // compare equal by target and method.
            m_ListBoxExportFormats.ItemCheck += new ItemCheckEventHandler(m_ListBox_ItemCheck);

            m_GrpBoxExportSelection.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Disabling event handlers. This is required when we are setting Checked 
        /// state programmatically and also when the events are no longer required.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_ListBoxExportFormats.ItemCheck -= new ItemCheckEventHandler(m_ListBox_ItemCheck);

            m_GrpBoxExportSelection.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Popualte any UI control that needs to be populated
        /// </summary>
        private void PopulateUIControl()
        {
            if (m_CurrentParamSet != null)
            {
                // Handlers are detached while items are added with their checked state, so filling
                // the list does not run m_ListBox_ItemCheck and write back into m_CurrentParamSet.
                DisableEventHandlers();

                ExportFormat supportedFormats = m_CurrentParamSet.SupportedFormats();
                m_ListBoxExportFormats.Items.Clear();

                // A format is listed only if all its bits lie in supportedFormats, and checked
                // only if all its bits are set in ExportFlags. For example, with formats 1, 2 and
                // 4, supported 0x3 and flags 0x2 list 1 unchecked and 2 checked, and leave 4 out.
                // A value with no bits passes any mask test, so ExportNone is excluded by name.
                // A format of several names is listed once.
                foreach (int it in new HashSet<ExportFormat>((ExportFormat[])Enum.GetValues(typeof(ExportFormat))))
                {
                    ExportFormat ex = (ExportFormat)Enum.ToObject(typeof(ExportFormat), it);

                    if (ex != ExportFormat.ExportNone && (supportedFormats & ex) == ex)
                    {
                        // The display string is the only link back to the enum. The designer sets
                        // Sorted, so item indexes do not follow enum order, and
                        // m_ListBox_ItemCheck maps an item to its format by comparing this text.
                        String sFormat = BaseUtilities.GetEnumString(ex, true);
                        bool bFormatEnabled = (m_CurrentParamSet.ExportFlags & ex) == ex;
                        m_ListBoxExportFormats.Items.Add(sFormat, bFormatEnabled);
                    }
                }

                //Error and Change Provider Icons are Set
                ShowErrorProviderIcons = true;
                m_ChangeProvider.SetIconAlignment(this.m_ListBoxExportFormats, ErrorIconAlignment.TopRight);
                m_ErrorProvider.SetIconAlignment(this.m_ListBoxExportFormats, ErrorIconAlignment.TopRight);

                //Enable all event handlers
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Reset the error state in UI controls
        /// </summary>
        private void ResetErrorState()
        {
            Control[] _Control = new Control[] { m_ListBoxExportFormats };
            UIControlUtilities.ResetErrorState(_Control, m_ErrorProvider);
        }

        /// <summary>
        /// Check if any value has changed 
        /// If Yes, set the change icon, else clear the change icon
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // The tooltip names the formats of the original set. With original formats A and C it
            // reads: ValueChanged text + "A" + Comma + "C" + ".". When the original has no format,
            // the NoFormat text is used instead. Both m_OriginalParamSet and m_CurrentParamSet
            // must be assigned.
            string ToolTip = Resource1.ExportSelectionUI_ValueChanged;
            // Icons are cleared first, so the change icon appears only when the comparison below
            // finds a difference.
            ClearIcons(m_ListBoxExportFormats);

            bool NoExportFormatsSelected = true;
            foreach (int it in new HashSet<ExportFormat>((ExportFormat[])Enum.GetValues(typeof(ExportFormat))))
            {
                ExportFormat ex = (ExportFormat)Enum.ToObject(typeof(ExportFormat), it);

                if (ex != ExportFormat.ExportNone && m_OriginalParamSet.GetExportFlag(ex))
                {
                    if (NoExportFormatsSelected)
                    {
                        ToolTip = ToolTip + BaseUtilities.GetEnumString(ex, true);
                    }
                    else
                    {
                        ToolTip = ToolTip + Resource1.Comma 
                                          + BaseUtilities.GetEnumString(ex, true);
                    }
                    NoExportFormatsSelected = false;
                }
            }

            if (m_OriginalParamSet.ExportFlags == ExportFormat.ExportNone || NoExportFormatsSelected)
            {
                ToolTip = Resource1.ExportSelectionUI_ValueChangedNoFormat;
            }
            else
            {
                ToolTip = ToolTip + ".";
            }

            // The whole flag value is compared, so ticking or unticking any single format sets the
            // icon, and restoring the original combination leaves it cleared.
            if ((m_CurrentParamSet[PSetExportSelection.m_KeyExportFlags] as EnumParameter<ExportFormat>).Value !=
                (m_OriginalParamSet[PSetExportSelection.m_KeyExportFlags] as EnumParameter<ExportFormat>).Value)
            {
                m_ChangeProvider.SetError(this.m_ListBoxExportFormats, ToolTip);
            }
        } 

        /// <summary>
        /// Clear icons
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Validate method which checks for validatation failures for the current parameterset
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // On failure, ProcessInvalidParameter puts the error on the list box and writes the
            // text into m_ErrorInfo, which ErrorMessage returns.
            if (m_CurrentParamSet.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                                                                            m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                //ProcessInvalidParameter is being called with the ExportFormats Listbox.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ListBoxExportFormats, m_ErrorProvider,
                                                            m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Event Handler for Mouse Click on the GroupBox, to pass this event to the parent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // This raises this control's MouseDown, so its subscribers also see clicks on the
            // group box. The event args pass on unchanged, so the location stays relative to the
            // group box.
            OnMouseDown(e);
        }
        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Event Handler for changing the Checked state of a ExportFormat CheckBox
        /// </summary>
        private void m_ListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's state changes, so e.NewValue, not the list, holds
            // the new state. An Indeterminate or other state leaves the flags untouched, yet the
            // icon and validation steps below still run.
            bool NotIndeterminate = true;

            CheckedListBox cl = sender as CheckedListBox;
            if (cl != null)
            {
                int iChangedItemIndex = e.Index;
                // The mapping goes from index to text, then from text to format, because the
                // sorted list order does not match enum order.
                String sChangedItem = m_ListBoxExportFormats.Items[iChangedItemIndex].ToString();
                bool bIsChecked = false;

                switch(e.NewValue)
                {
                    case CheckState.Checked:
                        bIsChecked = true;
                    break;
                    case CheckState.Unchecked:
                        bIsChecked = false;
                    break;
                    case CheckState.Indeterminate:
                        NotIndeterminate = false;
                    break;
                    default:
                        NotIndeterminate = false;
                    break;
                }

                if (NotIndeterminate)
                {
                    foreach (int it in Enum.GetValues(typeof(ExportFormat)))
                    {
                        ExportFormat ex = (ExportFormat)Enum.ToObject(typeof(ExportFormat), it);

                        // The first format whose display string matches wins, and the loop stops
                        // there.
                        if (sChangedItem.Equals(BaseUtilities.GetEnumString(ex, true)))
                        {
                            m_CurrentParamSet.SetExportFlag(ex, bIsChecked);

                            break;
                        }
                    }
                }
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();

        }
        #endregion Event Handlers
    }
}
