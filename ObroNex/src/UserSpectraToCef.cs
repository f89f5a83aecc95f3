/*
 * A dialog that chooses how highlighted user spectra are grouped into compounds, whether spectrum
 * points or the peak list are exported, and the target CEF file. The choices live in static
 * fields, so they carry over between dialog instances, and other code reads them through the
 * static properties after the dialog closes. The constructor copies the statics into the controls,
 * and only OK copies the controls back; Cancel leaves them unchanged. The last path is cached in
 * memory and persisted to a fixed text file, which is read lazily on first use.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Windows.Forms;

    using Agilent.MassSpectrometry.DataAnalysis;

    /// <summary>
    /// This form appears when the user chooses Export Highlighted User Spectra to CEF File. It controls the 
    /// algorithm used to group the spectra into Cpds for export to CEF.
    /// </summary>
    public class UserSpectraToCef : System.Windows.Forms.Form
    {
        /// <summary>
        /// Enumeration indicator what algorithm was used to create the compounds
        /// </summary>
        private enum CpdCreationType
        {
            /// <summary>
            /// One manual compound per spectrum; this is the only value for which
            /// OneCompoundPerSpectrum is true.
            /// </summary>
            EachManual,
            /// <summary>
            /// The All values put all spectra into a single compound mined with the named
            /// algorithm.
            /// </summary>
            AllManual,
            AllMfe,
            AllAmdis,
            AllTargetedMsMs,
			AllAutoMsMs
        }
		
        /// <summary>
        /// The initial choice is one compound per spectrum.
        /// </summary>
        private static CpdCreationType m_cpdType = CpdCreationType.EachManual;
        private static bool m_exportSpectrum = false; // export spectrum, or peaklist as spectrum
		
        /// <summary>
        /// Fixed file whose first line holds the last CEF path.
        /// </summary>
        private static string m_lastFileFile = @"C:\_lastCefImportExportPath.txt";
        /// <summary>
        /// An empty string means the path has not been loaded yet; the LastFilePath getter reads
        /// the file on first access.
        /// </summary>
        private static string m_lastFilePath = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbSingleCpd;
        private System.Windows.Forms.RadioButton rbOneMsPerCpd;
        private System.Windows.Forms.GroupBox grpCpdType;
        private System.Windows.Forms.RadioButton rbAutoMsMsCpd;
        private System.Windows.Forms.RadioButton rbTargetedMsMsCpd;
        private System.Windows.Forms.RadioButton rbAmdisCpd;
        private System.Windows.Forms.RadioButton rbMfeCpd;
        private System.Windows.Forms.RadioButton rbManualCpd;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cbBrowse;
        private System.Windows.Forms.TextBox txtCefPath;
        private System.Windows.Forms.Button cbOk;
        private System.Windows.Forms.Button cbCancel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbExportPkList;
        private System.Windows.Forms.RadioButton rbExportSpectrum;

        private static string LastFilePath
        {
            get
            {
                // Emptiness is the not-loaded marker, so an empty path is never cached. For
                // example, if OK is pressed with an empty text box, the setter writes an empty
                // line, and the next read finds that line empty and returns the default data path
                // instead.
                if (m_lastFilePath == string.Empty)
                {
                    m_lastFilePath = ReadLastFilePath();
                }
                return m_lastFilePath;
            }
            set
            {
                // The new path is kept in memory and also written to disk, even when it has not
                // changed. If the disk denies access, the path is kept in memory only.
                m_lastFilePath = value;
                // Only UnauthorizedAccessException is caught; other IO exceptions propagate to the
                // caller, which is UpdateStaticsFromUI when OK is pressed.
                try
                {
                    WriteLastFilePath(value);
                }
                catch (System.UnauthorizedAccessException)
                {
                }
            }
        }
        /// <summary>
        /// Replaces the file by deleting it and writing the path followed by a line break. Closing
        /// and nulling the writer inside the try means the finally block closes it only when
        /// writing threw partway.
        /// </summary>
        private static void WriteLastFilePath(string path)
        {
            if (System.IO.File.Exists(m_lastFileFile))
            {
                System.IO.File.Delete(m_lastFileFile);
            }

            System.IO.StreamWriter sw = null;
            try
            {
                sw = new System.IO.StreamWriter(m_lastFileFile);
                sw.WriteLine(path);
                sw.Flush();
                sw.Close();
                sw = null;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Starts from the default data path and replaces it with the file's first line when the
        /// file exists and that line is not an empty string.
        /// </summary>
        private static string ReadLastFilePath()
        {
            string path = CoreUtilities.GetDADefaultDataPath();

            System.IO.StreamReader sr = null;
            try
            {
                if (System.IO.File.Exists(m_lastFileFile))
                {
                    sr = new System.IO.StreamReader(m_lastFileFile);
                    string lastFile = sr.ReadLine();
                    sr.Close();
                    sr = null;

                    if (lastFile != string.Empty)
                    {
                        path = lastFile;
                    }
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return path;
        }

        /// <summary>
        /// The CEF file the user selected for export
        /// </summary>
        public static string CefFilePath
        {
            // Before any OK this is the persisted or default path; afterwards it is whatever the
            // text box held when OK was pressed.
            get 
            {
                return LastFilePath;
            }
        }

        /// <summary>
        /// Return TRUE/FALSE to indicate whether compound mining should occur by importing one Cpd per spectrum
        /// </summary>
        public static bool OneCompoundPerSpectrum
        {
            get 
            {
                return m_cpdType == CpdCreationType.EachManual;
            }
        }

        /// <summary>
        /// Return TRUE/FALSE to indicate whether the user has indicated that they are interested in exporting
        /// spectrum points, or peaks for the the User Spectra
        /// </summary>
        public static bool ExportSpectrumPoints
        {
            get
            {
                return m_exportSpectrum;
            }
        }

        /// <summary>
        /// The CpdMiningAlgorithm to use when creating the CpdSummary
        /// </summary>
        public static CpdMiningAlgorithm CpdMiningAlgorithm
        {
            get
            {
                // EachManual and AllManual both map to Manual and differ only in
                // OneCompoundPerSpectrum. For example, choosing all spectra in one compound with
                // MFE stores AllMfe, which gives MFE here and false for OneCompoundPerSpectrum.
                switch (m_cpdType)
                {
                    case CpdCreationType.EachManual:
                    case CpdCreationType.AllManual:
                        return CpdMiningAlgorithm.Manual;
                    case CpdCreationType.AllAmdis:
                        return CpdMiningAlgorithm.AMDIS;
					case CpdCreationType.AllAutoMsMs:
						return CpdMiningAlgorithm.AutoMsMs;
					case CpdCreationType.AllMfe:
                        return CpdMiningAlgorithm.MFE;
                    case CpdCreationType.AllTargetedMsMs:
                        return CpdMiningAlgorithm.TargetedMsMs;
                    default:
                        return CpdMiningAlgorithm.Manual;
                }
            }
        }

        
        public UserSpectraToCef()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it writes to the controls created there.
            UpdateFromStatics();
        }

        /// <summary>
        /// Using the static members, display the appropriate values on the form
        /// </summary>
        private void UpdateFromStatics()
        {
            // In per-spectrum mode the algorithm group is disabled and shows Manual, matching the
            // Manual algorithm that EachManual maps to.
            if (m_cpdType == CpdCreationType.EachManual)
            {
                rbOneMsPerCpd.Checked = true;
                rbSingleCpd.Checked = false;
                rbManualCpd.Checked = true;
                grpCpdType.Enabled = false;
            }
            else
            {
                rbOneMsPerCpd.Checked = false;
                rbSingleCpd.Checked = true;
                grpCpdType.Enabled = true;
                // Radio buttons in the same group box uncheck one another, so checking one
                // algorithm button clears the rest.
                switch (m_cpdType)
                {
					case CpdCreationType.AllAutoMsMs:
						{
							rbAutoMsMsCpd.Checked = true;
							break;
						}
                    case CpdCreationType.AllManual:
                        {
                            rbManualCpd.Checked = true;
                            break;
                        }
                    case CpdCreationType.AllMfe:
                        {
                            rbMfeCpd.Checked = true;
                            break;
                        }
                    case CpdCreationType.AllTargetedMsMs:
                        {
                            rbTargetedMsMsCpd.Checked = true;
                            break;
                        }
                    default:
                        break;
                }
            }



            // Both buttons are set explicitly, so the export choice shows correctly whatever the
            // designer state.
            rbExportSpectrum.Checked = m_exportSpectrum;
            rbExportPkList.Checked = !m_exportSpectrum;
            // On the first dialog this getter may load the persisted path from disk.
            txtCefPath.Text = LastFilePath;
        }
        /// <summary>
        /// Using the checked state of the controls on the form, update the 
        /// static members that will be consulted by the plug-in to determine
        /// how to perform the CEF export
        /// </summary>
        private void UpdateStaticsFromUI()
        {
            // The one-per-spectrum option takes precedence; otherwise the first checked algorithm
            // button in this order decides, and if none is checked m_cpdType keeps its previous
            // value.
            if (rbOneMsPerCpd.Checked)
            {
                m_cpdType = CpdCreationType.EachManual;
            }
            else if (rbAmdisCpd.Checked)
            {
                m_cpdType = CpdCreationType.AllAmdis;
            }
			else if (rbAutoMsMsCpd.Checked)
			{
				m_cpdType = CpdCreationType.AllAutoMsMs;
			}
			else if (rbManualCpd.Checked)
            {
                m_cpdType = CpdCreationType.AllManual;
            }
            else if (rbMfeCpd.Checked)
            {
                m_cpdType = CpdCreationType.AllMfe;
            }
            else if (rbTargetedMsMsCpd.Checked)
            {
                m_cpdType = CpdCreationType.AllTargetedMsMs;
            }


            m_exportSpectrum = rbExportSpectrum.Checked;
            // Assigning through the LastFilePath setter also persists the text box content to the
            // file.
            LastFilePath = txtCefPath.Text;
        }

        private void cbCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        private void cbOk_Click(object sender, System.EventArgs e)
        {
            // Statics change only on OK, so a cancelled dialog leaves the previous export settings
            // in force.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            UpdateStaticsFromUI();
            Close();
        }
        /// <summary>
        /// The save dialog starts at the remembered path, not at the current text box content. A
        /// chosen name only updates the text box; nothing is stored until OK.
        /// </summary>
        private void cbBrowse_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.FileName = LastFilePath;
            dlg.CheckPathExists = true;
            dlg.Filter = "cef files (*.cef)|*.cef";
            dlg.DefaultExt = "cef";

            DialogResult dlgRes = dlg.ShowDialog();
            if (dlgRes == System.Windows.Forms.DialogResult.OK)
            {
                txtCefPath.Text = dlg.FileName;
            }
        }
        /// <summary>
        /// Both option buttons share one update, because switching between them fires
        /// CheckedChanged on each.
        /// </summary>
        private void rbSingleCpd_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCpdTypeGroup();
        }
        private void rbOneMsPerCpd_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCpdTypeGroup();
        }
        /// <summary>
        /// The algorithm choice is available only when all spectra go into one compound.
        /// </summary>
        private void UpdateCpdTypeGroup()
        {
            grpCpdType.Enabled = rbSingleCpd.Checked;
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpCpdType = new System.Windows.Forms.GroupBox();
            this.rbAutoMsMsCpd = new System.Windows.Forms.RadioButton();
            this.rbTargetedMsMsCpd = new System.Windows.Forms.RadioButton();
            this.rbAmdisCpd = new System.Windows.Forms.RadioButton();
            this.rbMfeCpd = new System.Windows.Forms.RadioButton();
            this.rbManualCpd = new System.Windows.Forms.RadioButton();
            this.rbSingleCpd = new System.Windows.Forms.RadioButton();
            this.rbOneMsPerCpd = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbBrowse = new System.Windows.Forms.Button();
            this.txtCefPath = new System.Windows.Forms.TextBox();
            this.cbOk = new System.Windows.Forms.Button();
            this.cbCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbExportSpectrum = new System.Windows.Forms.RadioButton();
            this.rbExportPkList = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.grpCpdType.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.grpCpdType);
            this.groupBox1.Controls.Add(this.rbSingleCpd);
            this.groupBox1.Controls.Add(this.rbOneMsPerCpd);
            this.groupBox1.Location = new System.Drawing.Point(7, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(369, 189);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Compound Creation";
            // 
            // grpCpdType
            // 
            this.grpCpdType.Controls.Add(this.rbAutoMsMsCpd);
            this.grpCpdType.Controls.Add(this.rbTargetedMsMsCpd);
            this.grpCpdType.Controls.Add(this.rbAmdisCpd);
            this.grpCpdType.Controls.Add(this.rbMfeCpd);
            this.grpCpdType.Controls.Add(this.rbManualCpd);
            this.grpCpdType.Location = new System.Drawing.Point(24, 67);
            this.grpCpdType.Name = "grpCpdType";
            this.grpCpdType.Size = new System.Drawing.Size(316, 96);
            this.grpCpdType.TabIndex = 2;
            this.grpCpdType.TabStop = false;
            this.grpCpdType.Text = "Compound Mining Algorithm";
            // 
            // rbAutoMsMsCpd
            // 
            this.rbAutoMsMsCpd.AutoSize = true;
            this.rbAutoMsMsCpd.Location = new System.Drawing.Point(173, 65);
            this.rbAutoMsMsCpd.Name = "rbAutoMsMsCpd";
            this.rbAutoMsMsCpd.Size = new System.Drawing.Size(87, 17);
            this.rbAutoMsMsCpd.TabIndex = 6;
            this.rbAutoMsMsCpd.TabStop = true;
            this.rbAutoMsMsCpd.Text = "Auto MS/MS";
            this.rbAutoMsMsCpd.UseVisualStyleBackColor = true;
            // 
            // rbTargetedMsMsCpd
            // 
            this.rbTargetedMsMsCpd.AutoSize = true;
            this.rbTargetedMsMsCpd.Location = new System.Drawing.Point(173, 42);
            this.rbTargetedMsMsCpd.Name = "rbTargetedMsMsCpd";
            this.rbTargetedMsMsCpd.Size = new System.Drawing.Size(108, 17);
            this.rbTargetedMsMsCpd.TabIndex = 5;
            this.rbTargetedMsMsCpd.TabStop = true;
            this.rbTargetedMsMsCpd.Text = "Targeted MS/MS";
            this.rbTargetedMsMsCpd.UseVisualStyleBackColor = true;
            // 
            // rbAmdisCpd
            // 
            this.rbAmdisCpd.AutoSize = true;
            this.rbAmdisCpd.Location = new System.Drawing.Point(43, 65);
            this.rbAmdisCpd.Name = "rbAmdisCpd";
            this.rbAmdisCpd.Size = new System.Drawing.Size(59, 17);
            this.rbAmdisCpd.TabIndex = 4;
            this.rbAmdisCpd.TabStop = true;
            this.rbAmdisCpd.Text = "AMDIS";
            this.rbAmdisCpd.UseVisualStyleBackColor = true;
            // 
            // rbMfeCpd
            // 
            this.rbMfeCpd.AutoSize = true;
            this.rbMfeCpd.Location = new System.Drawing.Point(43, 42);
            this.rbMfeCpd.Name = "rbMfeCpd";
            this.rbMfeCpd.Size = new System.Drawing.Size(47, 17);
            this.rbMfeCpd.TabIndex = 3;
            this.rbMfeCpd.TabStop = true;
            this.rbMfeCpd.Text = "MFE";
            this.rbMfeCpd.UseVisualStyleBackColor = true;
            // 
            // rbManualCpd
            // 
            this.rbManualCpd.AutoSize = true;
            this.rbManualCpd.Location = new System.Drawing.Point(43, 19);
            this.rbManualCpd.Name = "rbManualCpd";
            this.rbManualCpd.Size = new System.Drawing.Size(63, 17);
            this.rbManualCpd.TabIndex = 2;
            this.rbManualCpd.TabStop = true;
            this.rbManualCpd.Text = "Manual ";
            this.rbManualCpd.UseVisualStyleBackColor = true;
            // 
            // rbSingleCpd
            // 
            this.rbSingleCpd.AutoSize = true;
            this.rbSingleCpd.Location = new System.Drawing.Point(24, 42);
            this.rbSingleCpd.Name = "rbSingleCpd";
            this.rbSingleCpd.Size = new System.Drawing.Size(159, 17);
            this.rbSingleCpd.TabIndex = 1;
            this.rbSingleCpd.TabStop = true;
            this.rbSingleCpd.Text = "All spectra in one compound";
            this.rbSingleCpd.UseVisualStyleBackColor = true;
            this.rbSingleCpd.CheckedChanged += new System.EventHandler(this.rbSingleCpd_CheckedChanged);
            // 
            // rbOneMsPerCpd
            // 
            this.rbOneMsPerCpd.AutoSize = true;
            this.rbOneMsPerCpd.Location = new System.Drawing.Point(24, 19);
            this.rbOneMsPerCpd.Name = "rbOneMsPerCpd";
            this.rbOneMsPerCpd.Size = new System.Drawing.Size(233, 17);
            this.rbOneMsPerCpd.TabIndex = 0;
            this.rbOneMsPerCpd.TabStop = true;
            this.rbOneMsPerCpd.Text = "One \"manual\" compound for each spectrum";
            this.rbOneMsPerCpd.UseVisualStyleBackColor = true;
            this.rbOneMsPerCpd.CheckedChanged += new System.EventHandler(this.rbOneMsPerCpd_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbBrowse);
            this.groupBox2.Controls.Add(this.txtCefPath);
            this.groupBox2.Location = new System.Drawing.Point(7, 274);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(369, 66);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Cef File Location";
            // 
            // cbBrowse
            // 
            this.cbBrowse.Location = new System.Drawing.Point(327, 27);
            this.cbBrowse.Name = "cbBrowse";
            this.cbBrowse.Size = new System.Drawing.Size(36, 23);
            this.cbBrowse.TabIndex = 3;
            this.cbBrowse.Text = ". . .";
            this.cbBrowse.UseVisualStyleBackColor = true;
            this.cbBrowse.Click += new System.EventHandler(this.cbBrowse_Click);
            // 
            // txtCefPath
            // 
            this.txtCefPath.Location = new System.Drawing.Point(6, 29);
            this.txtCefPath.Name = "txtCefPath";
            this.txtCefPath.Size = new System.Drawing.Size(315, 20);
            this.txtCefPath.TabIndex = 1;
            // 
            // cbOk
            // 
            this.cbOk.Location = new System.Drawing.Point(301, 346);
            this.cbOk.Name = "cbOk";
            this.cbOk.Size = new System.Drawing.Size(75, 23);
            this.cbOk.TabIndex = 2;
            this.cbOk.Text = "OK";
            this.cbOk.UseVisualStyleBackColor = true;
            this.cbOk.Click += new System.EventHandler(this.cbOk_Click);
            // 
            // cbCancel
            // 
            this.cbCancel.Location = new System.Drawing.Point(220, 346);
            this.cbCancel.Name = "cbCancel";
            this.cbCancel.Size = new System.Drawing.Size(75, 23);
            this.cbCancel.TabIndex = 3;
            this.cbCancel.Text = "Cancel";
            this.cbCancel.UseVisualStyleBackColor = true;
            this.cbCancel.Click += new System.EventHandler(this.cbCancel_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbExportPkList);
            this.groupBox3.Controls.Add(this.rbExportSpectrum);
            this.groupBox3.Location = new System.Drawing.Point(7, 200);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(369, 68);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Spectrum Data";
            // 
            // rbExportSpectrum
            // 
            this.rbExportSpectrum.AutoSize = true;
            this.rbExportSpectrum.Location = new System.Drawing.Point(24, 19);
            this.rbExportSpectrum.Name = "rbExportSpectrum";
            this.rbExportSpectrum.Size = new System.Drawing.Size(157, 17);
            this.rbExportSpectrum.TabIndex = 6;
            this.rbExportSpectrum.TabStop = true;
            this.rbExportSpectrum.Text = "Export spectrum (x,y) values";
            this.rbExportSpectrum.UseVisualStyleBackColor = true;
            // 
            // rbExportPkList
            // 
            this.rbExportPkList.AutoSize = true;
            this.rbExportPkList.Location = new System.Drawing.Point(24, 42);
            this.rbExportPkList.Name = "rbExportPkList";
            this.rbExportPkList.Size = new System.Drawing.Size(193, 17);
            this.rbExportPkList.TabIndex = 7;
            this.rbExportPkList.TabStop = true;
            this.rbExportPkList.Text = "Export current peak list as spectrum";
            this.rbExportPkList.UseVisualStyleBackColor = true;
            // 
            // UserSpectraToCef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 382);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cbCancel);
            this.Controls.Add(this.cbOk);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "UserSpectraToCef";
            this.Text = "Export Highlighted User Spectra to CEF File";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpCpdType.ResumeLayout(false);
            this.grpCpdType.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
