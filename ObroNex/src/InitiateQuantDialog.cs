/*
 * A modal options dialog: the caller sets Method and four flags, then calls ShowDialog. On Load
 * the values are copied into the controls, and CheckedChanged handlers copy every later change
 * back into the properties. Each of two radio pairs maps to one bool: all versus highlighted
 * compounds, and append versus clear existing. Callers read the flags once the dialog closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
    public class InitiateQuantDialog : Form {
        public InitiateQuantDialog() {
            // The Checked values set inside InitializeComponent are assigned before their handlers
            // are attached, so they never reach the properties. The assignments below supply the
            // matching values instead.
            InitializeComponent();
            // These defaults match the Checked states set in InitializeComponent.
            AllCompounds           = false;
            RemoveDuplicateTargets = true;
            AppendExisting         = true;
            QualifiedOnly          = false;
        }

        /// <summary>
        /// Shown only in a read-only text box. Nothing in the dialog writes it back.
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// True selects allCompoundsRadioButton; false selects onlyHighlightedRadioButton.
        /// </summary>
        public bool AllCompounds { get; set; }
        public bool RemoveDuplicateTargets { get; set; }
        /// <summary>
        /// True selects appendRadioButton; false selects clearExistingRadioButton.
        /// </summary>
        public bool AppendExisting { get; set; }
        public bool QualifiedOnly { get; set; }
        
        /// <summary>
        /// Runs before the dialog appears, so a caller sets these properties between construction
        /// and ShowDialog. Each Checked assignment below can fire a CheckedChanged handler that
        /// writes back into the properties while this method is still reading them.
        /// </summary>
        private void InitiateQuantDialog_Load(object sender, System.EventArgs e) {
            methodPathTextBox.Text            = Method;
            // Each radio is set from the same flag, once negated, so exactly one button of the
            // pair ends checked. With AllCompounds true, this line unchecks the highlighted button
            // and its handler writes nothing. The next line checks allCompounds, whose handler
            // writes true again.
            onlyHighlightedRadioButton.Checked= !AllCompounds;
            allCompoundsRadioButton.Checked   = AllCompounds;
            removeDuplicateCheckBox.Checked   = RemoveDuplicateTargets;
            appendRadioButton.Checked         = AppendExisting;
            clearExistingRadioButton.Checked  = !AppendExisting;
            checkBoxQualifiedOnly.Checked     = QualifiedOnly;
        }

        /// <summary>
        /// Runs on both check and uncheck but writes only when its button is checked. For each radio
        /// pair, the property therefore follows the checked button.
        /// </summary>
        private void onlyHighlightedRadioButton_CheckedChanged(object sender, System.EventArgs e) {
            // The uncheck event fired when the sibling button takes over is ignored here, so the
            // property is never set twice in conflicting directions.
            if (onlyHighlightedRadioButton.Checked) AllCompounds = false;
        }

        private void allCompoundsRadioButton_CheckedChanged(object sender, System.EventArgs e) {
            if (allCompoundsRadioButton.Checked) AllCompounds = true;
        }

        /// <summary>
        /// Check boxes copy their actual state, unlike the radio handlers.
        /// </summary>
        private void removeDuplicateCheckBox_CheckedChanged(object sender, System.EventArgs e) {
            RemoveDuplicateTargets = removeDuplicateCheckBox.Checked;
        }

        private void appendRadioButton_CheckedChanged(object sender, System.EventArgs e) {
            if (appendRadioButton.Checked) AppendExisting = true;
        }

        private void clearExistingRadioButton_CheckedChanged(object sender, System.EventArgs e) {
            if (clearExistingRadioButton.Checked) AppendExisting = false;
        }

        private void checkBoxQualifiedOnly_CheckedChanged(object sender, System.EventArgs e) {
            QualifiedOnly = checkBoxQualifiedOnly.Checked;
        }
        
        #region Dispose()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The Form base class releases the window handle and child controls.
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion	// Dispose()

        #region Designer generated code

        private IContainer components;
        /// <summary>
        /// Its DialogResult is OK. Callers read the properties after ShowDialog returns OK.
        /// </summary>
        private Button launchButton;
        private Button cancelButton;
        private GroupBox compoundsGroupBox;
        private CheckBox removeDuplicateCheckBox;
        private RadioButton allCompoundsRadioButton;
        private RadioButton onlyHighlightedRadioButton;
        /// <summary>
        /// This second container puts the append and clear radios in their own exclusive group,
        /// separate from the compound radios, so choosing one pair never unchecks the other.
        /// </summary>
        private GroupBox groupBox1;
        private RadioButton clearExistingRadioButton;
        private RadioButton appendRadioButton;
        private TextBox methodPathTextBox;
        private Label methodLabel;
        /// <summary>
        /// This box lives in compoundsGroupBox next to the compound radios, but it is independent
        /// of them.
        /// </summary>
        private CheckBox checkBoxQualifiedOnly;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitiateQuantDialog));
            this.launchButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.compoundsGroupBox = new System.Windows.Forms.GroupBox();
            this.removeDuplicateCheckBox = new System.Windows.Forms.CheckBox();
            this.allCompoundsRadioButton = new System.Windows.Forms.RadioButton();
            this.onlyHighlightedRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.clearExistingRadioButton = new System.Windows.Forms.RadioButton();
            this.appendRadioButton = new System.Windows.Forms.RadioButton();
            this.methodPathTextBox = new System.Windows.Forms.TextBox();
            this.methodLabel = new System.Windows.Forms.Label();
            this.checkBoxQualifiedOnly = new System.Windows.Forms.CheckBox();
            this.compoundsGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // launchButton
            // 
            resources.ApplyResources(this.launchButton, "launchButton");
            this.launchButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.launchButton.Name = "launchButton";
            this.launchButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // compoundsGroupBox
            // 
            this.compoundsGroupBox.Controls.Add(this.checkBoxQualifiedOnly);
            this.compoundsGroupBox.Controls.Add(this.removeDuplicateCheckBox);
            this.compoundsGroupBox.Controls.Add(this.allCompoundsRadioButton);
            this.compoundsGroupBox.Controls.Add(this.onlyHighlightedRadioButton);
            resources.ApplyResources(this.compoundsGroupBox, "compoundsGroupBox");
            this.compoundsGroupBox.Name = "compoundsGroupBox";
            this.compoundsGroupBox.TabStop = false;
            // 
            // removeDuplicateCheckBox
            // 
            resources.ApplyResources(this.removeDuplicateCheckBox, "removeDuplicateCheckBox");
            this.removeDuplicateCheckBox.Checked = true;
            this.removeDuplicateCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.removeDuplicateCheckBox.Name = "removeDuplicateCheckBox";
            this.removeDuplicateCheckBox.UseVisualStyleBackColor = true;
            this.removeDuplicateCheckBox.CheckedChanged += new System.EventHandler(this.removeDuplicateCheckBox_CheckedChanged);
            // 
            // allCompoundsRadioButton
            // 
            resources.ApplyResources(this.allCompoundsRadioButton, "allCompoundsRadioButton");
            this.allCompoundsRadioButton.Name = "allCompoundsRadioButton";
            this.allCompoundsRadioButton.UseVisualStyleBackColor = true;
            this.allCompoundsRadioButton.CheckedChanged += new System.EventHandler(this.allCompoundsRadioButton_CheckedChanged);
            // 
            // onlyHighlightedRadioButton
            // 
            resources.ApplyResources(this.onlyHighlightedRadioButton, "onlyHighlightedRadioButton");
            this.onlyHighlightedRadioButton.Checked = true;
            this.onlyHighlightedRadioButton.Name = "onlyHighlightedRadioButton";
            this.onlyHighlightedRadioButton.TabStop = true;
            this.onlyHighlightedRadioButton.UseVisualStyleBackColor = true;
            this.onlyHighlightedRadioButton.CheckedChanged += new System.EventHandler(this.onlyHighlightedRadioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.clearExistingRadioButton);
            this.groupBox1.Controls.Add(this.appendRadioButton);
            this.groupBox1.Controls.Add(this.methodPathTextBox);
            this.groupBox1.Controls.Add(this.methodLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // clearExistingRadioButton
            // 
            resources.ApplyResources(this.clearExistingRadioButton, "clearExistingRadioButton");
            this.clearExistingRadioButton.Name = "clearExistingRadioButton";
            this.clearExistingRadioButton.UseVisualStyleBackColor = true;
            this.clearExistingRadioButton.CheckedChanged += new System.EventHandler(this.clearExistingRadioButton_CheckedChanged);
            // 
            // appendRadioButton
            // 
            resources.ApplyResources(this.appendRadioButton, "appendRadioButton");
            this.appendRadioButton.Checked = true;
            this.appendRadioButton.Name = "appendRadioButton";
            this.appendRadioButton.TabStop = true;
            this.appendRadioButton.UseVisualStyleBackColor = true;
            this.appendRadioButton.CheckedChanged += new System.EventHandler(this.appendRadioButton_CheckedChanged);
            // 
            // methodPathTextBox
            // 
            resources.ApplyResources(this.methodPathTextBox, "methodPathTextBox");
            this.methodPathTextBox.Name = "methodPathTextBox";
            this.methodPathTextBox.ReadOnly = true;
            // 
            // methodLabel
            // 
            resources.ApplyResources(this.methodLabel, "methodLabel");
            this.methodLabel.Name = "methodLabel";
            // 
            // checkBoxQualifiedOnly
            // 
            resources.ApplyResources(this.checkBoxQualifiedOnly, "checkBoxQualifiedOnly");
            this.checkBoxQualifiedOnly.Name = "checkBoxQualifiedOnly";
            this.checkBoxQualifiedOnly.UseVisualStyleBackColor = true;
            this.checkBoxQualifiedOnly.CheckedChanged += new System.EventHandler(this.checkBoxQualifiedOnly_CheckedChanged);
            // 
            // InitiateQuantDialog
            // 
            this.AcceptButton = this.launchButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.compoundsGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.launchButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "InitiateQuantDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.InitiateQuantDialog_Load);
            this.compoundsGroupBox.ResumeLayout(false);
            this.compoundsGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
