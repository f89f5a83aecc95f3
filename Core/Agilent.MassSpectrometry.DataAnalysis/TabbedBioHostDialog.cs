/*
 * Hosts parameter controls in a dialog and hands them the IBioDialog settings and their parameter
 * sets. Each constructor first sets the four IBioDialog properties, whose setters push the value
 * to every hosted control that implements IBioParamControl, and then gives every control a fresh
 * PSetReferences array whose current set is the passed object and whose original is a clone of it.
 * When requested, the stock Cancel button is hidden and replaced by a new one in the same place.
 * After OK, a MassSubsequenceSearchUIControl in the first slot has its first two current sets
 * copied into massSubsequence.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using BiomarkerPrefiltersR2;
    using AutoScreenerR2;

    public partial class TabbedBioHostDialog : UIHostDialog, IBioDialog
    {
        /// <summary>
        /// Backing fields for the IBioDialog properties; each keeps the last value even when no
        /// hosted control takes it.
        /// </summary>
        private int m_SelectedChainIndex = 0;
        private bool m_AllowUserToEdit = true;
        private string m_Position = string.Empty;
        private string m_SelectedSeqKey = string.Empty;

        // Parameter sets for the raw MS data screen
        public object[] massSubsequence = new object[2];

        /// <summary>
        /// seqDef must not be null, since its UsageKey is read here. The properties are set before
        /// UpdateParameterSets, so each control already has its edit permission, position, chain
        /// and key when its ParameterSets setter runs.
        /// </summary>
        public TabbedBioHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, bool allowEdit, string position,
                                   int selectedIndex, IPSetSequenceDefinition seqDef, bool showNewCancelBtn)
            : base(settingsItem, helpnamespace)
        {
            AllowUserToEdit = allowEdit;
            Position = position;
            SelectedChain = selectedIndex;
            SequenceKey = seqDef.UsageKey;

            UpdateParameterSets(seqDef);

            ShowButtons = DialogButtons.OK | DialogButtons.Cancel;

            // The new button closes the dialog with DialogResult.Cancel and, as the form's
            // CancelButton, is also clicked by the Escape key; copying Location and Size puts it
            // where the hidden button was.
            if (showNewCancelBtn)
            {
                m_CancelButton.Visible = false;
                Button newCancel = new Button();
                
                newCancel.Text = "Cancel";
                newCancel.DialogResult = DialogResult.Cancel;
                newCancel.UseVisualStyleBackColor = true;
                newCancel.Name = "m_btnCancel";
                newCancel.Location = m_CancelButton.Location;
                newCancel.Size = m_CancelButton.Size;
                this.CancelButton = newCancel;
                this.Controls.Add(newCancel);
            }
        }

        /// <summary>
        /// PSets must hold at least one entry, since the sequence key is taken from
        /// PSets[0].UsageKey.
        /// </summary>
        public TabbedBioHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, bool allowEdit, string position,
                                   int selectedIndex, ParameterSet[] PSets, bool showNewCancelBtn)
            : base(settingsItem, helpnamespace)
        {
            AllowUserToEdit = allowEdit;
            Position = position;
            SelectedChain = selectedIndex;
            SequenceKey = PSets[0].UsageKey;

            UpdateParameterSets(PSets);

            ShowButtons = DialogButtons.OK | DialogButtons.Cancel;

            if (showNewCancelBtn)
            {
                m_CancelButton.Visible = false;
                Button newCancel = new Button();

                newCancel.Text = "Cancel";
                newCancel.DialogResult = DialogResult.Cancel;
                newCancel.UseVisualStyleBackColor = true;
                newCancel.Name = "m_btnCancel";
                newCancel.Location = m_CancelButton.Location;
                newCancel.Size = m_CancelButton.Size;
                this.CancelButton = newCancel;
                this.Controls.Add(newCancel);
            }
        }
        /// <summary>
        /// Each control receives its own array and its own clones as original sets, while the
        /// current sets are the passed objects themselves, shared by all controls; a control that
        /// edits its current set in place therefore changes the caller's object.
        /// </summary>
        private void UpdateParameterSets(ParameterSet[] PassedPSets)
        {
            PSetReferences[] settings;
            foreach (IParamControl paramControl in m_ParamControls)
            {
                settings = m_uiSettingsItem.PSets;
                settings = new PSetReferences[PassedPSets.Length];
                for (int i = 0; i < PassedPSets.Length; i++)
                {
                    settings[i].CurrentPSet = PassedPSets[i];
                    settings[i].OriginalPSet = (IParameterSet)PassedPSets[i].Clone();
                }

                paramControl.ParameterSets = settings;
            }
        }

        /// <summary>
        /// Builds one reference per control, with seqDef as the current set and a new clone of it
        /// as the original.
        /// </summary>
        private void UpdateParameterSets(IPSetSequenceDefinition seqDef)
        {
            PSetReferences[] settings;
            foreach (IParamControl paramControl in m_ParamControls)
            {
                settings = m_uiSettingsItem.PSets;
                settings = new PSetReferences[1];
                // Only one PSet for sequence definitions
                settings[0].CurrentPSet = seqDef;
                settings[0].OriginalPSet = seqDef.Clone();

                paramControl.ParameterSets = settings;
            }
        }

        /// <summary>
        /// Base OK handling runs first. The check needs at least one hosted control, and a
        /// MassSubsequenceSearchUIControl there must expose at least two references, or the
        /// indexing fails.
        /// </summary>
        protected override void m_buttonOK_Click(object sender, EventArgs e)
        {
            base.m_buttonOK_Click(sender, e);

            // For the raw MS data screen, keep the current parameter sets of the mass subsequence search control
            if (m_ParamControls[0] is MassSubsequenceSearchUIControl)
            {
                massSubsequence[0] = m_ParamControls[0].ParameterSets[0].CurrentPSet;
                massSubsequence[1] = m_ParamControls[0].ParameterSets[1].CurrentPSet;
            }
           
        }

        #region UI Component Management Methods

        /// <summary>
        /// Add all of the desired UI components to the UIHostDialog here.  Each derived class de-couples
        /// their UI components by updating this method.
        /// </summary>
        protected override void InitializeUIComponents()
        {
            // The base setup runs before InitializeComponent, which suspends and resumes layout on
            // m_HostPanel and so needs that panel to exist already.
            base.InitializeUIComponents();

            InitializeComponent();
        }

        /// <summary>
        /// Update the GUI components.
        /// </summary>
        /// <remarks>
        /// The base UIHostDialog class makes sure that there is an IParamControl object for every PSet.
        /// In this method we just update the individual UIControls with the required PSet information.
        /// </remarks>
        protected override void UpdateUIComponents()
        {

        }
        #endregion UIComponent Management Methods

        #region IBioDialog Members

        /// <summary>
        /// Setting the value pushes it to every hosted control that implements IBioParamControl and
        /// skips the others; Position, SelectedChain and SequenceKey follow the same pattern.
        /// </summary>
        public bool AllowUserToEdit
        {
            get
            {
                return m_AllowUserToEdit;
            }
            set
            {
                m_AllowUserToEdit = value;
                IBioParamControl localBioParamControl;

                // We should be clear on this and use it for all ParamControls since it may be ignored in some cases
                foreach (IParamControl ParamControl in m_ParamControls)
                {
                    localBioParamControl = ParamControl as IBioParamControl;
                    if (localBioParamControl != null)
                    {
                        localBioParamControl.AllowUserToEdit = m_AllowUserToEdit;
                    }
                }
            }
        }

        public string Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
                IBioParamControl localBioParamControl;

                // We should be clear on this and use it for all ParamControls since it may be ignored in some cases
                foreach (IParamControl ParamControl in m_ParamControls)
                {
                    localBioParamControl = ParamControl as IBioParamControl;
                    if (localBioParamControl != null)
                    {
                        localBioParamControl.Position = m_Position;
                    }
                }
            }
        }

        public int SelectedChain
        {
            get
            {
                return m_SelectedChainIndex;
            }
            set
            {
                m_SelectedChainIndex = value;
                IBioParamControl localBioParamControl;

                // We should be clear on this and use it for all ParamControls since it may be ignored in some cases
                foreach (IParamControl ParamControl in m_ParamControls)
                {
                    localBioParamControl = ParamControl as IBioParamControl;
                    if (localBioParamControl != null)
                    {
                        localBioParamControl.SelectedChain = m_SelectedChainIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Both constructors set this from the UsageKey of the passed parameter set.
        /// </summary>
        public string SequenceKey
        {
            get
            {
                return m_SelectedSeqKey;
            }
            set
            {
                m_SelectedSeqKey = value;
                IBioParamControl localBioParamControl;

                foreach (IParamControl ParamControl in m_ParamControls)
                {
                    localBioParamControl = ParamControl as IBioParamControl;
                    if (localBioParamControl != null)
                    {
                        localBioParamControl.SequenceKey = m_SelectedSeqKey;
                    }
                }
            }
        }
        #endregion IBioDialog Members
    }
}
