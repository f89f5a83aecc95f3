/*
 * Edits a device delay parameter set. The control holds an original and a current
 * PSetDeviceDelayInfo and shows one DelayTimeInfoControl row per parameter, stacked in panel1.
 * Assigning parameter sets, Default, Reset, deleting a row and Calculate each change or replace
 * the current set. Each then rebuilds the rows, refreshes change icons and revalidates. Data
 * changes reported by any row are passed on asynchronously to PartialDataChangeEvent subscribers,
 * and mouse-downs on the inner boxes, panel and rows are raised again as this control's own
 * MouseDown.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class DelayTimeUIControl:  BaseUIParamControl, IParamControl
	{
        /// <summary>
        /// Baseline set; each row gets the entry with the same usage key from it, so the row can
        /// compare its value against the baseline.
        /// </summary>
        private PSetDeviceDelayInfo                 m_OriginalDeviceDelayInfoPSet;
        /// <summary>
        /// The set being edited; delete and calculate change it in place, and the rows are rebuilt
        /// from it.
        /// </summary>
        private PSetDeviceDelayInfo                 m_CurrentDeviceDelayInfoPSet;

        /// <summary>
        /// Backing delegate for PartialDataChangeEvent. It is replaced only through
        /// Interlocked.CompareExchange in the accessors and is read when a row's change is
        /// forwarded.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;

        private static TraceSwitch                  ts = new TraceSwitch("DelayTimeUIControl", "DelayTimeUIControl");
        /// <summary>
        /// Copied into each row when the row is created, so changing it only affects rows built
        /// afterwards. When false, CheckForChangesAndSetIcon skips the rows entirely.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
                
        public DelayTimeUIControl()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                InitializeComponent();

                m_CalculateButton.Click += new EventHandler(m_CalculateButton_Click);

                // A single slot, filled by the ParameterSets setter with the delay set pair this
                // control accepted.
                m_PSets = new PSetReferences[1];

                m_UseDelayLabel.Text    = Properties.Resources.DelayTimeUIControl_UseDelay;
                m_DetectorLabel.Text    = Properties.Resources.DelayTimeUIControl_Detector;
                m_RTLabel.Text          = Properties.Resources.DelayTimeUIControl_RetentionTime;
                // The unit suffix is appended to the localized text rather than coming from
                // resources.
                m_TimeDelayLabel.Text   = Properties.Resources.DelayTimeUIControl_TimeDelay + "(min)";
                m_DeleteLabel.Text      = Properties.Resources.DelayTimeUIControl_Delete;
                m_CalculateButton.Text  = Properties.Resources.DelayTimeUIControl_CalculateDelayFromRT;

                // Trying to resolve problem with border lines that are not shown 
                // when groupBox has a focus - so let's check mouse down event in groupBox.
                groupBox1.MouseDown += OnMouseDownOnGroupBox;
                groupBox2.MouseDown += OnMouseDownOnGroupBox;
                // Also covers clicks on the empty part of the row panel.
                panel1.MouseDown += OnMouseDownOnGroupBox;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #region IParamControl Members
        void IParamControl.ForceValidation()
        {
            // Handled by the base class.
            DoForcedValidation();
        }
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Comparison is done by the base class over the sets it tracks.
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The rows are refreshed only when the base class reports that defaults were
                // applied. Populate must run first because the three calls after it iterate
                // panel1's rows and would otherwise act on the old ones. Error state is cleared
                // before revalidation so that only current errors remain.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentDeviceDelayInfoPSet);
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
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                return AreCurrentSetsValid();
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

                // Same refresh sequence as Default, gated by the base class reset succeeding.
                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentDeviceDelayInfoPSet);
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
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // Single sets are not accepted; callers use ParameterSets.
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
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previous sets stay in place. Entries whose
                // original or current set is not a PSetDeviceDelayInfo are skipped.
                if (value != null)
                {
                    PSetDeviceDelayInfo original = null;
                    PSetDeviceDelayInfo current = null;

                    foreach (PSetReferences psetReference in value)
                    {
                        original = psetReference.OriginalPSet as PSetDeviceDelayInfo;
                        if (null != original)
                        {
                            current = psetReference.CurrentPSet as PSetDeviceDelayInfo;
                            if (null != current)
                            {
                                // Every matching entry replaces the stored pair and rebuilds the
                                // rows, so with several matches the last one wins.
                                m_OriginalDeviceDelayInfoPSet = original;
                                m_CurrentDeviceDelayInfoPSet = current;

                                m_PSets[0].OriginalPSet = m_OriginalDeviceDelayInfoPSet;
                                m_PSets[0].CurrentPSet = m_CurrentDeviceDelayInfoPSet;

                                PopulateUIControl(m_CurrentDeviceDelayInfoPSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                            }
                        }
                    }
                }
            }
        }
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
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler combined;

                // Lock-free subscribe: if another thread swaps the handler field between the read and the
                // exchange, the compare fails and the combine is retried on the newer list, so no
                // handler is lost.
                do
                {
                    previous = m_PartialDataChangeHandler;
                    combined = (ParamControlPartialDataEventHandler)Delegate.Combine(previous, value);
                }
                while (Interlocked.CompareExchange(ref m_PartialDataChangeHandler, combined, previous) != previous);
            }
            // Mirrors the add accessor, retrying the removal if the field changed between the read
            // and the exchange.
            remove
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler reduced;

                do
                {
                    previous = m_PartialDataChangeHandler;
                    reduced = (ParamControlPartialDataEventHandler)Delegate.Remove(previous, value);
                }
                while (Interlocked.CompareExchange(ref m_PartialDataChangeHandler, reduced, previous) != previous);
            }
        }
        #endregion
        private void PopulateUIControl(PSetDeviceDelayInfo delaytimePSet)
        {
	        try
	        {
                // Old rows are dropped both from the panel and from the base class's child list
                // before new ones are made.
                panel1.Controls.Clear();
                RemoveAllChildUIParamControl();

                if (null != delaytimePSet)
                {
                    int top = 0;
                    foreach (DeviceDelayInfoParameter p in delaytimePSet)
                    {
                        if (null != p)
                        {
                            DelayTimeInfoControl ctrl = new DelayTimeInfoControl();
                            // Each row starts at the previous row's Bottom, with the first at 0;
                            // rows 30 pixels high would sit at 0, 30 and 60.
                            ctrl.Top = top;
                            ctrl.ShowErrorProviderIcons = m_ShowErrorProviderIcons;
                            panel1.Controls.Add(ctrl);
                            // Every row is wired to this control's delete, change and mouse-down
                            // handlers.
                            ctrl.DeleteEvent += new DelayTimeInfoControl.DeleteEventDeletegate(ctrl_DeleteEvent);
                            ctrl.PartialDataChangeEvent += new ParamControlPartialDataEventHandler(ctrl_PartialDataChangeEvent);
                            ctrl.MouseDown += OnMouseDownOnGroupBox;
                            
                            // Index 0 holds the original entry and index 1 the current entry for
                            // the same usage key, which is the pair the row expects.
                            DeviceDelayInfoParameter[] dspara = new DeviceDelayInfoParameter[2];
                            try
                            {
                                dspara[0] = m_OriginalDeviceDelayInfoPSet.GetParameter(p.UsageKey) as DeviceDelayInfoParameter;
                            }
                            catch
                            {
                                // If looking the key up in the original set throws, the row gets
                                // no original to compare against. The current-set lookup has no
                                // such guard.
                                dspara[0] = null;
                            }
                            dspara[1] = m_CurrentDeviceDelayInfoPSet.GetParameter(p.UsageKey) as DeviceDelayInfoParameter;
                            ctrl.DeviceDelayInfo = dspara;
                            top = ctrl.Bottom;
                            AddChildUIParamControl(ctrl);
                        }
                    }
                }
	        }
	        catch 
	        {
		        // An exception while rebuilding is swallowed after tracing, so the rows added
		        // before it remain in the panel.
		        Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
	        }
        }
        private void ctrl_DeleteEvent(string usageKey)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The row reports only its usage key; the set removes by device type and ordinal,
                // so both are read from the current entry first.
                DeviceDelayInfoParameter p = m_CurrentDeviceDelayInfoPSet.GetParameter(usageKey) as DeviceDelayInfoParameter;
                m_CurrentDeviceDelayInfoPSet.Remove(p.Value.DeviceType, p.Value.OrdinalNumber);

                // The deleted row is still in the panel until this rebuild.
                PopulateUIControl(m_CurrentDeviceDelayInfoPSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        void m_CalculateButton_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Changes the current set in place; the rows are rebuilt afterwards so they show
                // the calculated delays.
                m_CurrentDeviceDelayInfoPSet.CalculateDeviceDelay();

                PopulateUIControl(m_CurrentDeviceDelayInfoPSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons)
            {
                // Each child is cast to DelayTimeInfoControl, relying on PopulateUIControl being
                // the only code that adds to panel1.
                foreach (Control c in panel1.Controls)
                {
                    (c as DelayTimeInfoControl).CheckForChangesAndSetIcon();
                }
            }
        }

        private void ValidateCurrentParameterSet()
        {
            // Each row validates its own parameter; this method returns nothing and records no
            // result.
            foreach (Control c in panel1.Controls)
            {
                (c as DelayTimeInfoControl).ValidateParameter();
            }
        }

        private void ResetErrorState()
        {
            // Clears the error state held by each row.
            foreach (Control c in panel1.Controls)
            {
                (c as DelayTimeInfoControl).ResetErrorState();
            }
        }
        void ctrl_PartialDataChangeEvent(object sender, EventArgs e)
        {
            // The row's own sender and arguments are not passed on: subscribers always see this
            // control as the sender, with empty arguments.
            EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by both group boxes, the panel and every row created in PopulateUIControl.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Event bubbling up didn't work, and since we want to trigger the
            // ParamControlDocs mouse down event, we call it here
            this.OnMouseDown(e);
        }
    }
}
