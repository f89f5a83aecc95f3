/*
 * Asks whether to overwrite a named data file, offering Yes, Yes To All, No and No To All. The
 * constructor appends the quoted file name to the prompt built in InitializeComponent and wires
 * each button to a handler. Each handler stores one integer code in m_Result and closes the form,
 * and callers read Result afterwards. If the form closes without a button click, Result keeps its
 * default 0, the same code as Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class OverWriteDialogBox : Form
    {
        /// <summary>
        /// Codes written to m_Result; callers compare Result against these numbers, since the
        /// constants are private.
        /// </summary>
        private const int m_YES = 0;  
        private const int m_YESTOALL = 1;  
        private const int m_NO = 2;  
        private const int m_NOTOALL = 3;  

        private int m_Result;  

        public OverWriteDialogBox( string fileName)
        {
            InitializeComponent();

            // InitializeComponent must run first because it creates the label; for "a.d" the
            // prompt becomes "Overwrite Data File 'a.d'?".
            m_LabelPromptText.Text = m_LabelPromptText.Text + "'"+fileName +"'?";

            m_ButtonNo.Click += new EventHandler(m_NoButton_Click);
            m_ButtonYes.Click += new EventHandler(m_YesButton_Click);
            m_ButtonNoToAll.Click += new EventHandler(m_NoToAllButton_Click);
            m_ButtonYesToAll.Click += new EventHandler(m_YesToAllButton_Click);
        }

        public int Result
        {
            get
            {
                return m_Result;
            }
            set
            {
                m_Result = value;
            }
        }

        /// <summary>
        /// Each handler sets the code before Close, so Result already holds the choice once the
        /// form has closed.
        /// </summary>
        private void m_NoButton_Click(object sender, EventArgs e)
        {
            m_Result = m_NO;
            Close();
        }

        private void m_YesButton_Click(object sender, System.EventArgs e)
        {
            m_Result = m_YES;
            Close();
        }

        private void m_NoToAllButton_Click(object sender, EventArgs e)
        {
            m_Result = m_NOTOALL;
            Close();
        }

        private void m_YesToAllButton_Click(object sender, EventArgs e)
        {
            m_Result = m_YESTOALL;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the four buttons left to right at y 86, 109 px apart; ControlBox is false, so the
        /// form has no close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_LabelPromptText = new System.Windows.Forms.Label();
            this.m_ButtonYes = new System.Windows.Forms.Button();
            this.m_ButtonYesToAll = new System.Windows.Forms.Button();
            this.m_ButtonNo = new System.Windows.Forms.Button();
            this.m_ButtonNoToAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_LabelPromptText
            // 
            this.m_LabelPromptText.AutoSize = true;
            this.m_LabelPromptText.Location = new System.Drawing.Point(12, 20);
            this.m_LabelPromptText.Name = "m_LabelPromptText";
            this.m_LabelPromptText.Size = new System.Drawing.Size(132, 17);
            this.m_LabelPromptText.TabIndex = 0;
            this.m_LabelPromptText.Text = "Overwrite Data File ";
            // 
            // m_ButtonYes
            // 
            this.m_ButtonYes.Location = new System.Drawing.Point(12, 86);
            this.m_ButtonYes.Name = "m_ButtonYes";
            this.m_ButtonYes.Size = new System.Drawing.Size(100, 26);
            this.m_ButtonYes.TabIndex = 1;
            this.m_ButtonYes.Text = "Yes";
            this.m_ButtonYes.UseVisualStyleBackColor = true;
            // 
            // m_ButtonYesToAll
            // 
            this.m_ButtonYesToAll.Location = new System.Drawing.Point(121, 86);
            this.m_ButtonYesToAll.Name = "m_ButtonYesToAll";
            this.m_ButtonYesToAll.Size = new System.Drawing.Size(100, 26);
            this.m_ButtonYesToAll.TabIndex = 2;
            this.m_ButtonYesToAll.Text = "Yes To All";
            this.m_ButtonYesToAll.UseVisualStyleBackColor = true;
            // 
            // m_ButtonNo
            // 
            this.m_ButtonNo.Location = new System.Drawing.Point(230, 86);
            this.m_ButtonNo.Name = "m_ButtonNo";
            this.m_ButtonNo.Size = new System.Drawing.Size(100, 26);
            this.m_ButtonNo.TabIndex = 3;
            this.m_ButtonNo.Text = "No";
            this.m_ButtonNo.UseVisualStyleBackColor = true;
            // 
            // m_ButtonNoToAll
            // 
            this.m_ButtonNoToAll.Location = new System.Drawing.Point(339, 86);
            this.m_ButtonNoToAll.Name = "m_ButtonNoToAll";
            this.m_ButtonNoToAll.Size = new System.Drawing.Size(100, 26);
            this.m_ButtonNoToAll.TabIndex = 4;
            this.m_ButtonNoToAll.Text = "No To All";
            this.m_ButtonNoToAll.UseVisualStyleBackColor = true;
            // 
            // OverWriteDialogBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(450, 129);
            this.ControlBox = false;
            this.Controls.Add(this.m_ButtonNoToAll);
            this.Controls.Add(this.m_ButtonNo);
            this.Controls.Add(this.m_ButtonYesToAll);
            this.Controls.Add(this.m_ButtonYes);
            this.Controls.Add(this.m_LabelPromptText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OverWriteDialogBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirm File Replace";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.Label m_LabelPromptText;
        private System.Windows.Forms.Button m_ButtonYes;
        private System.Windows.Forms.Button m_ButtonYesToAll;
        private System.Windows.Forms.Button m_ButtonNo;
        private System.Windows.Forms.Button m_ButtonNoToAll;

    }
}
