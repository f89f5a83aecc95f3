/*
 * Edits a checked list of ion species definitions, each shown through a display string. The caller
 * assigns a two-element parameter array, original first and current second. After that, the list
 * box items sit at the same indexes as the current species list. Checking an item toggles its
 * Active flag, Add builds a species from the trimmed formula text, and Delete removes the selected
 * entry. Each edit writes the list back to the current parameter and calls CheckForChange, which
 * compares it with the original, updates the change icon and raises ValueChanged. Polarity,
 * PositiveIonControl, SupportsNeutralLoss and AllowIsotopes are read only when items are built or
 * added, so set them before assigning the parameters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class SpeciesDefinitionsControl : BaseUIParamControl
    {

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected so a subclass can restyle them. Item i of m_ListBox must describe
        /// m_CurrSpeciesList[i], because the check, add and delete handlers all index both lists by
        /// the same position.
        /// </summary>
        protected System.Windows.Forms.CheckedListBox m_ListBox;
        protected System.Windows.Forms.Button m_BtnAdd;
        protected System.Windows.Forms.Button m_BtnDelete;
        protected System.Windows.Forms.TextBox m_TextFormula;

        /// <summary>
        /// The edited parameter, whose Value is reassigned after every edit. CheckForChange
        /// dereferences it, so edits before SpeciesDefListParameter is set would throw.
        /// </summary>
        private ISpeciesDefinitionListParameter m_CurrSpeciesDefListParam;
        private ICoreList<ISpeciesDefinition> m_CurrSpeciesList;
        /// <summary>
        /// The baseline that CheckForChange compares against; nothing here writes to it.
        /// </summary>
        private ISpeciesDefinitionListParameter m_OriSpeciesDefListParam;
        private ISpeciesDefinitionListParameter[] m_Params;
        private bool m_supportNeutralLoss;
        private bool m_ShowIndicatorIcons;

        private List<string> m_nonDeselectableItems = new List<string>();
        private List<string> m_nonRemovableItems = new List<string>();
        private bool m_allowAllItemsUncheck = true;
        private bool m_allowIsotopes = true;
        /// <summary>
        /// Mixed makes electron species display as "Radical" rather than with a sign.
        /// </summary>
        private IonPolarity m_polarity = IonPolarity.Mixed;

        /// <summary>
        /// Raised synchronously from CheckForChange after every edit and after each parameter
        /// assignment, whether or not anything differs from the original.
        /// </summary>
        public event EventHandler ValueChanged;


        public SpeciesDefinitionsControl()
        {

            
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // A placeholder of two nulls until the setter stores the caller's array.
            m_Params = new ISpeciesDefinitionListParameter[2];

            // Must follow InitializeComponent, since the handlers attach to controls it creates.
            // It must also run only once here, because the setter's Disable/Enable pair assumes
            // exactly one subscription.
            EnableEventHandlers();


            m_BtnAdd.Text = Properties.Resources.Plus;
            

            //set indicator icons
            m_ChangeProvider.SetIconAlignment(
                this,
                ErrorIconAlignment.TopRight);
            m_ErrorProvider.SetIconAlignment(
                this,
                ErrorIconAlignment.TopRight);

            // The backing field starts false, so indicator icons are on by default only because of
            // this line.
            ShowIndicatorIcons = true;

            m_BtnAdd.Enabled = true;


            System.Drawing.Bitmap bm = Properties.Resources.DELETE;
            bm.MakeTransparent();
            m_BtnDelete.Image = bm;

        }

        private void EnableEventHandlers()
        {
            m_TextFormula.TextChanged += new EventHandler(m_TextFormula_TextChanged);
            m_TextFormula.KeyPress += new KeyPressEventHandler(m_TextFormula_KeyPressed);
            m_TextFormula.Validating += new CancelEventHandler(m_TextFormula_Validating);

            m_ListBox.ItemCheck += new ItemCheckEventHandler(m_ListBox_ItemCheck);
            m_ListBox.SelectedIndexChanged += new EventHandler(m_ListBox_SelectedIndexChanged);
        }

        /// <summary>
        /// Clears only the error provider. Warnings placed by Add are cleared by the KeyPress and
        /// Validating handlers.
        /// </summary>
        private void m_TextFormula_TextChanged(object sender, System.EventArgs e)
        {

            //Clear error icon and message
            if (ShowIndicatorIcons)
            {
                m_ErrorProvider.SetError(m_TextFormula, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextFormula, string.Empty);
            }
        }

        private void m_TextFormula_KeyPressed(object sender, KeyPressEventArgs e)
        {


            Control ctrl = sender as System.Windows.Forms.Control;

            if (ShowIndicatorIcons)
            {

                // An empty string from GetError means no icon, so typing into a clean box leaves
                // the icons alone.
                if (m_ErrorProvider.GetError(ctrl) != "" ||
                m_WarningProvider.GetError(ctrl) != "")
                {
                    UIControlUtilities.ClearIcons(
                        ctrl,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Clears every indicator on the text box and never cancels, so focus can always leave it.
        /// </summary>
        private void m_TextFormula_Validating(object sender, CancelEventArgs e)
        {
            if (ShowIndicatorIcons)
            {
                Control ctrl = sender as System.Windows.Forms.Control;

                UIControlUtilities.ClearIcons(
                    ctrl,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    m_ToolTip);
            }
        }

        private void DisableEventHandlers()
        {
            m_TextFormula.TextChanged -= new EventHandler(m_TextFormula_TextChanged);
            m_TextFormula.KeyPress -= new KeyPressEventHandler(m_TextFormula_KeyPressed);
            m_TextFormula.Validating -= new CancelEventHandler(m_TextFormula_Validating);

            m_ListBox.ItemCheck -= new ItemCheckEventHandler(m_ListBox_ItemCheck);
            m_ListBox.SelectedIndexChanged -= new EventHandler(m_ListBox_SelectedIndexChanged);
        }

        /// <summary>
        /// Runs before the check state changes, so overriding e.NewValue decides the final state.
        /// The item at e.Index is mapped to the same index of the species list.
        /// </summary>
        private void m_ListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox list = sender as System.Windows.Forms.CheckedListBox;

            // The lock test uses the selected item's display string, such as "+H", matched against
            // NonDeselectableItems.
            if (list.SelectedItem != null && this.m_nonDeselectableItems.Contains(list.SelectedItem.ToString()) && e.NewValue == CheckState.Unchecked)
            {
                e.NewValue = CheckState.Checked;
            }

            // CheckedItems still holds the old state here. If one item is checked and is being
            // unchecked, Count is 1 and the uncheck is turned back into a check.
            if (!AllowAllItemsUncheck && list.CheckedItems.Count == 1 && e.NewValue == CheckState.Unchecked)
            {
                e.NewValue = CheckState.Checked;
            }

            // An Indeterminate value leaves Active unchanged.
            if (e.NewValue == CheckState.Checked)
            {
                m_CurrSpeciesList[e.Index].Active = true;

            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                m_CurrSpeciesList[e.Index].Active = false;
            }
            
            // Written back so the parameter holds the edited list before CheckForChange compares
            // it with the original.
            m_CurrSpeciesDefListParam.Value = m_CurrSpeciesList;

            CheckForChange();

        }

        /// <summary>
        /// The getter's "as" cast gives null until the setter has stored the caller's array. The
        /// setter needs at least two elements, original at index 0 and current at index 1,
        /// otherwise indexing throws. Handlers are detached while the list box is rebuilt, so
        /// adding checked items cannot run the check handler and write back. CheckForChange still
        /// raises ValueChanged.
        /// </summary>
        public SpeciesDefinitionListParameter[] SpeciesDefListParameter
        {
            get
            {
                return m_Params as SpeciesDefinitionListParameter[];
            }
            set
            {
                m_OriSpeciesDefListParam = (ISpeciesDefinitionListParameter)value[0];
                m_CurrSpeciesDefListParam = (ISpeciesDefinitionListParameter)value[1];
                m_Params = (ISpeciesDefinitionListParameter[])value;
                m_CurrSpeciesList = m_CurrSpeciesDefListParam.Value;

                DisableEventHandlers();

                m_ListBox.Items.Clear();


                for (int i = 0; i < m_CurrSpeciesList.Count; ++i)
                {
                    ISpeciesDefinition tempSpeciesDef = m_CurrSpeciesList[i];

                    // The display text is fixed now. Changing Polarity later does not relabel
                    // existing items.
                    m_ListBox.Items.Add(
                        GetItemDisplayString(tempSpeciesDef),
                        tempSpeciesDef.Active);
                }

                CheckForChange();
                EnableEventHandlers();


                // Selecting the first item after the handlers are back runs SelectedIndexChanged,
                // which sets the Delete button state for it.
                if (m_CurrSpeciesList.Count > 0)
                {
                    m_ListBox.SetSelected(0, true);
                }

            }

        }

        public IonPolarity Polarity
        {
            get
            {
                return m_polarity;
            }
            set
            {
                m_polarity = value;
            }
        }


        /// <summary>
        /// Delete is enabled by default. It is disabled when the selected display string is
        /// non-removable, or when the selection is the only checked item and AllowAllItemsUncheck
        /// is false. With no selection the button stays enabled, and the Delete handler then only
        /// calls CheckForChange.
        /// </summary>
        private void m_ListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CheckedListBox list = sender as System.Windows.Forms.CheckedListBox;
            if (list != null)
            {
                m_BtnDelete.Enabled = true;
                if (list.SelectedIndex != -1)
                {    
                    if (m_nonRemovableItems.Contains(list.SelectedItem.ToString()))
                    {
                        m_BtnDelete.Enabled = false;
                        return;
                    }

                    if (!AllowAllItemsUncheck && list.CheckedItems.Count == 1 && list.CheckedItems[0].Equals(list.SelectedItem))
                    {
                        m_BtnDelete.Enabled = false;  
                    }
                }
            }
        }

        /// <summary>
        /// Maps a species to its list text: a Modifier "Na" becomes "+Na" and a Neutralizer "H"
        /// becomes "-H". A Multimer with BaseCount 2 becomes "Dimer" and one with 6 becomes
        /// "Nmer(6)". Any type not listed gives "". These strings are what the non-deselectable and
        /// non-removable lists are matched against.
        /// </summary>
        private string GetItemDisplayString(ISpeciesDefinition def)
        {
            string display = "";
            
            //get the species display string
            if (def.SpeciesType == SpeciesType.Modifier)
            {
                display = "+" + ((IIonSpeciesDetails)def).ModifierFormula;
            }
            else if (def.SpeciesType == SpeciesType.Neutralizer)
            {
                display = "-" + ((IIonSpeciesDetails)def).ModifierFormula;
            }
            else if (def.SpeciesType == SpeciesType.Electron)
            {
                // The electron's sign follows m_polarity: Negative gives "-", Positive gives "+",
                // and any other value gives "Radical".
                if (m_polarity == IonPolarity.Negative)
                {
                    display = "-" + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Electron;
                }
                else if (m_polarity == IonPolarity.Positive)
                {
                    display = "+" + Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Electron;
                }
                else
                {
                    display = "Radical";
                }
            }
            else if (def.SpeciesType == SpeciesType.Neutral)
            {
                display = "Neutral";
            }
            else if (def.SpeciesType == SpeciesType.NeutralLoss)
            {
                display = ((IIonSpeciesDetails)def).NeutralLoss;
            }
            else if (def.SpeciesType == SpeciesType.Multimer)
            {
                if (((IIonSpeciesDetails)def).BaseCount == 2)
                {
                    display = "Dimer";
                }
                else if (((IIonSpeciesDetails)def).BaseCount == 3)
                {
                    display = "Trimer";
                }
                else if (((IIonSpeciesDetails)def).BaseCount == 4)
                {
                    display = "Tetramer";
                }
                else if (((IIonSpeciesDetails)def).BaseCount == 5)
                {
                    display = "Pentamer";
                }
                else
                {
                    display = "Nmer(" + ((IIonSpeciesDetails)def).BaseCount.ToString(CultureInfo.CurrentUICulture) + ")";
                }
            }
            

            return display;
        }
        /// <summary>
        /// Chooses the second SpeciesDefinition constructor argument used by Add for modifiers: -1
        /// when true, 1 when false.
        /// </summary>
        public bool PositiveIonControl
        {
            get
            {
                return m_PositiveIonControl;
            }
            set
            {
                m_PositiveIonControl = value;
            }
        }

        private bool m_PositiveIonControl = false;


        /// <summary>
        /// Clears old warnings, builds a species from the trimmed text and rejects it if it is
        /// invalid or holds '[' while isotopes are disallowed. A new species goes to the end of
        /// both lists and is selected. A duplicate is dropped silently, with no warning and no
        /// ValueChanged.
        /// </summary>
        private void m_BtnAdd_Click(object sender, System.EventArgs e)
        {
            //Clear error icon and message
            if (ShowIndicatorIcons)
            {
                m_WarningProvider.SetError(m_TextFormula, "");
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextFormula, "");
            }

            ISpeciesDefinition spec;

            string strModifierFormula = m_TextFormula.Text.Trim();

            // A neutral loss is built with a null modifier formula, and the text becomes its
            // NeutralLoss instead.
            if (m_supportNeutralLoss)
            {
                //add new neutral loss
                spec = new SpeciesDefinition(1, 0, 0, null, true);
                ((IIonSpeciesDetails)spec).NeutralLoss = strModifierFormula;
                
            }
            else
            {
                //create a new species
                if (m_PositiveIonControl)
                {
                    spec = new SpeciesDefinition(1, -1, 1, strModifierFormula, true);
                }
                else
                {
                    spec = new SpeciesDefinition(1, 1, 1, strModifierFormula, true);
                }
            }

            bool useIt = true;
            if (!m_allowIsotopes)
            {
                // For example, "[13C]H" is rejected when AllowIsotopes is false and shows the
                // general invalid-formula message.
                int idxBrace = strModifierFormula.IndexOf('[');

                if (idxBrace >= 0)
                {
                    useIt = false;
                }
            }


            //make sure if it does not already exist in the current modifier list
            if (useIt && spec.IsValid())
            {
                bool bFind = false;
                if (m_supportNeutralLoss)
                {
                    //Specicalized routine for neutral loss
                    for (int i = 0; i < m_CurrSpeciesList.Count; ++i)
                    {
                        // The duplicate test compares strings ordinally against neutral-loss
                        // entries only, so "H2O" and "h2o" are not duplicates.
                        if (((IIonSpeciesDetails)spec).NeutralLoss == ((IIonSpeciesDetails)m_CurrSpeciesList[i]).NeutralLoss
                            && m_CurrSpeciesList[i].SpeciesType == SpeciesType.NeutralLoss)
                        {
                            bFind = true;
                            break;
                        }
                    }
                }

                else
                {
                    for (int i = 0; i < m_CurrSpeciesList.Count; ++i)
                    {


                        // Only Modifier entries are compared, so a Neutralizer with the same
                        // formula does not block the add.
                        if (((IIonSpeciesDetails)spec).ModifierFormula == ((IIonSpeciesDetails)m_CurrSpeciesList[i]).ModifierFormula
                            && m_CurrSpeciesList[i].SpeciesType == SpeciesType.Modifier)
                        {
                            bFind = true;
                            break;
                        }
                    }
                }
                
                
                if (!bFind)
                {
                    if (spec.IsValid())
                    {
                        this.m_CurrSpeciesList.Add(spec);
                    }
                    m_CurrSpeciesDefListParam.Value = m_CurrSpeciesList;

                    m_ListBox.Items.Add(
                        GetItemDisplayString(spec),
                        spec.Active);

                    // Selecting the new last item runs SelectedIndexChanged, which updates the
                    // Delete button for it.
                    m_ListBox.SetSelected(m_ListBox.Items.Count - 1, true);
                    CheckForChange();

                }

            }
            else  //something wrong with the formula, show warning icon and tool tip
            {
                // When ShowIndicatorIcons is false, a rejected formula gives no feedback at all.
                if (ShowIndicatorIcons == true)
                {
                    string msg = string.Empty;

                    // The message is chosen by precedence: empty text first, then any parenthesis,
                    // as in "(CH3)2", then the general invalid message.
                    if (string.IsNullOrEmpty(strModifierFormula))
                    {
                        msg = Properties.Resources.msg_EmptyFormula;
                    }
                    else if (strModifierFormula.IndexOf('(') >= 0 || strModifierFormula.IndexOf(')') >= 0)
                    {
                        msg = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.msg_NoParensAllowedInFormula, strModifierFormula);
                    }
                    else
                    {
                        msg = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.msg_InvalidFormula, strModifierFormula);
                    }

                    m_WarningProvider.SetError(m_TextFormula, msg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextFormula, msg);
                    m_TextFormula.Focus();
                }
            }
        }

        /// <summary>
        /// Non-removable items are not checked here; that relies on SelectedIndexChanged having
        /// disabled the button. The last checked item is protected only when AllowAllItemsUncheck
        /// is false. The species list is trimmed before the list box so both keep the same indexes.
        /// </summary>
        private void m_BtnDelete_Click(object sender, System.EventArgs e)
        {
            bool isTryToRemoveLastCheckItem = false;
            if (m_ListBox.SelectedIndex != -1)
            {
                m_BtnDelete.Enabled = true;
                if (m_ListBox.CheckedItems.Count == 1 && m_ListBox.CheckedItems[0].Equals(m_ListBox.SelectedItem))
                {
                    isTryToRemoveLastCheckItem = true;
                }
                if (!AllowAllItemsUncheck)
                {
                    if (isTryToRemoveLastCheckItem)
                    {
                        return;
                    }
                }

                //remove it from list
                int curIndex = m_ListBox.SelectedIndex;
                m_CurrSpeciesList.RemoveAt(curIndex);
                m_CurrSpeciesDefListParam.Value = m_CurrSpeciesList;

                //adjust the selection
                int adjustedIndex = m_ListBox.SelectedIndex;
                // This is computed before removal, while SelectedIndex still points at the doomed
                // item. With 3 items, deleting index 2 selects 1, and deleting index 0 keeps index
                // 0, now the former second item. Deleting the only item gives -1, so nothing is
                // selected and Delete is disabled.
                if (m_ListBox.SelectedIndex == m_ListBox.Items.Count - 1)
                {
                    adjustedIndex = m_ListBox.Items.Count - 2;
                }

                //remove it from UI
                m_ListBox.Items.RemoveAt(curIndex);

                if (adjustedIndex != -1)
                {
                    m_ListBox.SetSelected(adjustedIndex, true);
                }

                if (m_ListBox.Items.Count == 0)
                {
                    m_BtnDelete.Enabled = false;
                }


            }

            CheckForChange();

        }


        /// <summary>
        /// Returns true only for an active "H" modifier plus at least two active modifiers among
        /// "Na", "K" and "NH4". For example, H, Na and NH4 active with K inactive gives a count of
        /// 2 and so true. An inactive H returns false at once. No H, or no list, also gives false.
        /// Formula matches are exact and case-sensitive.
        /// </summary>
        public bool EnableSaltDominated
        {
            get
            {

                if (m_CurrSpeciesList != null)
                {
                    
                    int cnt = 0;
                    bool findH = false;

                    for (int i = 0; i < m_CurrSpeciesList.Count; i++)
                    {

                        if (m_CurrSpeciesList[i].SpeciesType == SpeciesType.Modifier && ((IIonSpeciesDetails)m_CurrSpeciesList[i]).ModifierFormula == "H")
                        {
                            //if it is inactive, we don;t need to check
                            //anyway
                            if (!m_CurrSpeciesList[i].Active)
                            {
                                return false;
                            }

                            findH = true;
                        }
                        else if (m_CurrSpeciesList[i].SpeciesType == SpeciesType.Modifier &&
                            (((IIonSpeciesDetails)m_CurrSpeciesList[i]).ModifierFormula == "Na" ||
                            ((IIonSpeciesDetails)m_CurrSpeciesList[i]).ModifierFormula == "K" ||
                            ((IIonSpeciesDetails)m_CurrSpeciesList[i]).ModifierFormula == "NH4"))
                        {
  
                            if (m_CurrSpeciesList[i].Active)
                            {
                                cnt++;
                            }
                        }

                    }

                    if (findH && cnt >= 2)
                    {
                        return true;
                    }

                    return false;

                }

                return false;

            }

        }


        /// <summary>
        /// Equality is whatever the parameter type's Equals defines. On a difference, all icons on
        /// the control are cleared before the change icon is set. On equality, only the change icon
        /// is cleared. ValueChanged is raised in both cases.
        /// </summary>
        private void CheckForChange()
        {

            if (m_CurrSpeciesDefListParam.Equals(m_OriSpeciesDefListParam) == false)
            {
                if (ShowIndicatorIcons == true)
                {
                    UIControlUtilities.ClearIcons(this, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                    m_ChangeProvider.SetError(this, Properties.Resources.ValueChanged);
                }

            }
            else
            {
                if (ShowIndicatorIcons == true)
                {
                    m_ChangeProvider.SetError(this, string.Empty);
                }
            }

            //fire event
            EventHelper.FireEventSynchronously(ValueChanged, this, EventArgs.Empty);
        }

        /// <summary>
        /// The setter appends rather than replaces, so assigning twice accumulates entries, and a
        /// null array throws in the foreach. The getter returns a new array, so changing it has no
        /// effect. Entries must match display strings such as "+H".
        /// </summary>
        public string[] NonDeselectableItems
        {
            get
            {
                return m_nonDeselectableItems.ToArray();
            }
            set
            {
                foreach (string s in value)
                {
                    m_nonDeselectableItems.Add(s);
                }

            }
        }

        /// <summary>
        /// Appends like NonDeselectableItems. Its entries only disable the Delete button in
        /// SelectedIndexChanged.
        /// </summary>
        public string[] NonRemovableItems
        {
            get
            {
                return m_nonRemovableItems.ToArray();
            }
            set
            {
                foreach (string s in value)
                {
                    m_nonRemovableItems.Add(s);
                }

            }
        }


        /// <summary>
        /// When false, the last checked item can be neither unchecked nor deleted. It is read at
        /// event time, so a change applies immediately.
        /// </summary>
        public bool AllowAllItemsUncheck
        {
            get
            {
                return m_allowAllItemsUncheck;
            }
            set
            {
                m_allowAllItemsUncheck = value;
            }
        }


        /// <summary>
        /// Gates every icon and tooltip update. Setting it false does not remove icons already
        /// shown.
        /// </summary>
        public bool ShowIndicatorIcons
        {
            get
            {
                return m_ShowIndicatorIcons;

            }
            set
            {
                m_ShowIndicatorIcons = value;
            }
        }

        public bool AllowIsotopes
        {
            get
            {
                return m_allowIsotopes;
            }
            set
            {
                m_allowIsotopes = value;
            }

        }

        /// <summary>
        /// Switches Add between creating neutral-loss and modifier entries, and between their
        /// separate duplicate checks.
        /// </summary>
        public bool SupportsNeutralLoss
        {
            get
            {
                return m_supportNeutralLoss;
            }
            set
            {
                m_supportNeutralLoss = value;
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeciesDefinitionsControl));
            this.m_ListBox = new System.Windows.Forms.CheckedListBox();
            this.m_BtnAdd = new System.Windows.Forms.Button();
            this.m_BtnDelete = new System.Windows.Forms.Button();
            this.m_TextFormula = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ListBox
            // 
            this.m_ListBox.CheckOnClick = true;
            this.m_ListBox.FormattingEnabled = true;
            resources.ApplyResources(this.m_ListBox, "m_ListBox");
            this.m_ListBox.Name = "m_ListBox";
            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
            this.m_BtnAdd.Name = "m_BtnAdd";
            this.m_BtnAdd.UseVisualStyleBackColor = true;
            this.m_BtnAdd.Click += new System.EventHandler(this.m_BtnAdd_Click);
            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
            this.m_BtnDelete.Name = "m_BtnDelete";
            this.m_BtnDelete.UseVisualStyleBackColor = true;
            this.m_BtnDelete.Click += new System.EventHandler(this.m_BtnDelete_Click);
            // 
            // m_TextFormula
            // 
            resources.ApplyResources(this.m_TextFormula, "m_TextFormula");
            this.m_TextFormula.Name = "m_TextFormula";
            // 
            // SpeciesDefinitionsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_TextFormula);
            this.Controls.Add(this.m_BtnDelete);
            this.Controls.Add(this.m_BtnAdd);
            this.Controls.Add(this.m_ListBox);
            resources.ApplyResources(this, "$this");
            this.Name = "SpeciesDefinitionsControl";
            this.Controls.SetChildIndex(this.m_ListBox, 0);
            this.Controls.SetChildIndex(this.m_BtnAdd, 0);
            this.Controls.SetChildIndex(this.m_BtnDelete, 0);
            this.Controls.SetChildIndex(this.m_TextFormula, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
