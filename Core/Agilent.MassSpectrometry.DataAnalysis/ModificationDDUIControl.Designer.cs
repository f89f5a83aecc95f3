namespace Agilent.MassSpectrometry.DataAnalysis
{
	partial class ModificationDDUIControl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModificationDDUIControl));
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
			this.m_textBoxGains = new System.Windows.Forms.TextBox();
			this.m_textBoxLosses = new System.Windows.Forms.TextBox();
			this.m_groupBoxSpecificity = new System.Windows.Forms.GroupBox();
			this.m_labelOGlyco = new System.Windows.Forms.Label();
			this.m_labelNGlyco = new System.Windows.Forms.Label();
			this.m_flowLayoutPanelSpecificity = new System.Windows.Forms.FlowLayoutPanel();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_cueTextBoxProfileName = new CueTextBox();
			this.m_buttonAddProfile = new System.Windows.Forms.Button();
			this.m_buttonRemoveProfile = new System.Windows.Forms.Button();
			this.m_groupBoxProfiles = new System.Windows.Forms.GroupBox();
			this.m_labelProfiles = new System.Windows.Forms.Label();
			this.m_ultraTreeProfiles = new ModificationDDUIControl.ModUltraTree();
			this.m_contextMenuStripProfiles = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_deleteProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_groupBoxModifications = new System.Windows.Forms.GroupBox();
			this.m_groupBoxGlycan = new System.Windows.Forms.GroupBox();
			this.m_buttonBrowse = new System.Windows.Forms.Button();
			this.m_textBoxDatabasePath = new System.Windows.Forms.TextBox();
			this.m_labelCDBPath = new System.Windows.Forms.Label();
			this.m_ultraTreeMods = new ModificationDDUIControl.ModUltraTree();
			this.m_contextMenuStripMods = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_deleteModToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_groupBoxMass = new System.Windows.Forms.GroupBox();
			this.m_labelMonoMass = new System.Windows.Forms.Label();
			this.m_labelAverageMass = new System.Windows.Forms.Label();
			this.m_labelMono = new System.Windows.Forms.Label();
			this.m_labelAverage = new System.Windows.Forms.Label();
			this.m_groupBoxFormula = new System.Windows.Forms.GroupBox();
			this.m_labelGainFormula = new System.Windows.Forms.Label();
			this.m_labelLossFormula = new System.Windows.Forms.Label();
			this.m_pictureBoxSearch = new System.Windows.Forms.PictureBox();
			this.m_ultraListViewMods = new Infragistics.Win.UltraWinListView.UltraListView();
			this.m_buttonAdd = new System.Windows.Forms.Button();
			this.m_buttonDelete = new System.Windows.Forms.Button();
			this.m_cueTextBoxModName = new CueTextBox();
			this.m_labelAvailable = new System.Windows.Forms.Label();
			this.m_cueTextBoxSearch = new CueTextBox();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.m_groupBoxSpecificity.SuspendLayout();
			this.m_groupBoxProfiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraTreeProfiles)).BeginInit();
			this.m_contextMenuStripProfiles.SuspendLayout();
			this.m_groupBoxModifications.SuspendLayout();
			this.m_groupBoxGlycan.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraTreeMods)).BeginInit();
			this.m_contextMenuStripMods.SuspendLayout();
			this.m_groupBoxMass.SuspendLayout();
			this.m_groupBoxFormula.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pictureBoxSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraListViewMods)).BeginInit();
			this.SuspendLayout();
			// 
			// m_textBoxGains
			// 
			this.m_ErrorProvider.SetIconAlignment(this.m_textBoxGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxGains.IconAlignment"))));
			this.m_WarningProvider.SetIconAlignment(this.m_textBoxGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxGains.IconAlignment1"))));
			resources.ApplyResources(this.m_textBoxGains, "m_textBoxGains");
			this.m_textBoxGains.Name = "m_textBoxGains";
			// 
			// m_textBoxLosses
			// 
			this.m_ErrorProvider.SetIconAlignment(this.m_textBoxLosses, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxLosses.IconAlignment"))));
			this.m_ChangeProvider.SetIconAlignment(this.m_textBoxLosses, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxLosses.IconAlignment1"))));
			this.m_WarningProvider.SetIconAlignment(this.m_textBoxLosses, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxLosses.IconAlignment2"))));
			resources.ApplyResources(this.m_textBoxLosses, "m_textBoxLosses");
			this.m_textBoxLosses.Name = "m_textBoxLosses";
			// 
			// m_groupBoxSpecificity
			// 
			this.m_groupBoxSpecificity.Controls.Add(this.m_labelOGlyco);
			this.m_groupBoxSpecificity.Controls.Add(this.m_labelNGlyco);
			this.m_groupBoxSpecificity.Controls.Add(this.m_flowLayoutPanelSpecificity);
			resources.ApplyResources(this.m_groupBoxSpecificity, "m_groupBoxSpecificity");
			this.m_groupBoxSpecificity.Name = "m_groupBoxSpecificity";
			this.m_groupBoxSpecificity.TabStop = false;
			// 
			// m_labelOGlyco
			// 
			resources.ApplyResources(this.m_labelOGlyco, "m_labelOGlyco");
			this.m_labelOGlyco.Name = "m_labelOGlyco";
			// 
			// m_labelNGlyco
			// 
			resources.ApplyResources(this.m_labelNGlyco, "m_labelNGlyco");
			this.m_labelNGlyco.Name = "m_labelNGlyco";
			// 
			// m_flowLayoutPanelSpecificity
			// 
			resources.ApplyResources(this.m_flowLayoutPanelSpecificity, "m_flowLayoutPanelSpecificity");
			this.m_flowLayoutPanelSpecificity.Name = "m_flowLayoutPanelSpecificity";
			// 
			// m_imageList
			// 
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.m_imageList.Images.SetKeyName(0, "Document");
			this.m_imageList.Images.SetKeyName(1, "FolderClosed");
			this.m_imageList.Images.SetKeyName(2, "FolderOpen");
			this.m_imageList.Images.SetKeyName(3, "database.bmp");
			// 
			// m_cueTextBoxProfileName
			// 
			resources.ApplyResources(this.m_cueTextBoxProfileName, "m_cueTextBoxProfileName");
			this.m_cueTextBoxProfileName.Cue = "New profile name";
			this.m_cueTextBoxProfileName.Name = "m_cueTextBoxProfileName";
			// 
			// m_buttonAddProfile
			// 
			resources.ApplyResources(this.m_buttonAddProfile, "m_buttonAddProfile");
			this.m_buttonAddProfile.Name = "m_buttonAddProfile";
			this.m_buttonAddProfile.UseVisualStyleBackColor = true;
			// 
			// m_buttonRemoveProfile
			// 
			resources.ApplyResources(this.m_buttonRemoveProfile, "m_buttonRemoveProfile");
			this.m_buttonRemoveProfile.Name = "m_buttonRemoveProfile";
			this.m_buttonRemoveProfile.UseVisualStyleBackColor = true;
			// 
			// m_groupBoxProfiles
			// 
			resources.ApplyResources(this.m_groupBoxProfiles, "m_groupBoxProfiles");
			this.m_groupBoxProfiles.Controls.Add(this.m_labelProfiles);
			this.m_groupBoxProfiles.Controls.Add(this.m_ultraTreeProfiles);
			this.m_groupBoxProfiles.Controls.Add(this.m_buttonAddProfile);
			this.m_groupBoxProfiles.Controls.Add(this.m_buttonRemoveProfile);
			this.m_groupBoxProfiles.Controls.Add(this.m_cueTextBoxProfileName);
			this.m_groupBoxProfiles.Name = "m_groupBoxProfiles";
			this.m_groupBoxProfiles.TabStop = false;
			// 
			// m_labelProfiles
			// 
			resources.ApplyResources(this.m_labelProfiles, "m_labelProfiles");
			this.m_labelProfiles.Name = "m_labelProfiles";
			// 
			// m_ultraTreeProfiles
			// 
			this.m_ultraTreeProfiles.AllowDrop = true;
			resources.ApplyResources(this.m_ultraTreeProfiles, "m_ultraTreeProfiles");
			this.m_ultraTreeProfiles.ContextMenuStrip = this.m_contextMenuStripProfiles;
			this.m_ultraTreeProfiles.HideSelection = false;
			this.m_ultraTreeProfiles.ImageList = this.m_imageList;
			this.m_ultraTreeProfiles.Name = "m_ultraTreeProfiles";
			_override1.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			_override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			this.m_ultraTreeProfiles.Override = _override1;
			this.m_ultraTreeProfiles.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
			// 
			// m_contextMenuStripProfiles
			// 
			this.m_contextMenuStripProfiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_deleteProfileToolStripMenuItem});
			this.m_contextMenuStripProfiles.Name = "m_contextMenuStripProfiles";
			resources.ApplyResources(this.m_contextMenuStripProfiles, "m_contextMenuStripProfiles");
			// 
			// m_deleteProfileToolStripMenuItem
			// 
			this.m_deleteProfileToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_deleteProfileToolStripMenuItem.Name = "m_deleteProfileToolStripMenuItem";
			resources.ApplyResources(this.m_deleteProfileToolStripMenuItem, "m_deleteProfileToolStripMenuItem");
			// 
			// m_groupBoxModifications
			// 
			resources.ApplyResources(this.m_groupBoxModifications, "m_groupBoxModifications");
			this.m_groupBoxModifications.Controls.Add(this.m_groupBoxGlycan);
			this.m_groupBoxModifications.Controls.Add(this.m_ultraTreeMods);
			this.m_groupBoxModifications.Controls.Add(this.m_groupBoxMass);
			this.m_groupBoxModifications.Controls.Add(this.m_groupBoxFormula);
			this.m_groupBoxModifications.Controls.Add(this.m_pictureBoxSearch);
			this.m_groupBoxModifications.Controls.Add(this.m_ultraListViewMods);
			this.m_groupBoxModifications.Controls.Add(this.m_buttonAdd);
			this.m_groupBoxModifications.Controls.Add(this.m_buttonDelete);
			this.m_groupBoxModifications.Controls.Add(this.m_cueTextBoxModName);
			this.m_groupBoxModifications.Controls.Add(this.m_groupBoxSpecificity);
			this.m_groupBoxModifications.Controls.Add(this.m_labelAvailable);
			this.m_groupBoxModifications.Controls.Add(this.m_cueTextBoxSearch);
			this.m_groupBoxModifications.Name = "m_groupBoxModifications";
			this.m_groupBoxModifications.TabStop = false;
			// 
			// m_groupBoxGlycan
			// 
			this.m_groupBoxGlycan.Controls.Add(this.m_buttonBrowse);
			this.m_groupBoxGlycan.Controls.Add(this.m_textBoxDatabasePath);
			this.m_groupBoxGlycan.Controls.Add(this.m_labelCDBPath);
			resources.ApplyResources(this.m_groupBoxGlycan, "m_groupBoxGlycan");
			this.m_groupBoxGlycan.Name = "m_groupBoxGlycan";
			this.m_groupBoxGlycan.TabStop = false;
			// 
			// m_buttonBrowse
			// 
			resources.ApplyResources(this.m_buttonBrowse, "m_buttonBrowse");
			this.m_buttonBrowse.Name = "m_buttonBrowse";
			this.m_buttonBrowse.UseVisualStyleBackColor = true;
			// 
			// m_textBoxDatabasePath
			// 
			resources.ApplyResources(this.m_textBoxDatabasePath, "m_textBoxDatabasePath");
			this.m_textBoxDatabasePath.Name = "m_textBoxDatabasePath";
			// 
			// m_labelCDBPath
			// 
			resources.ApplyResources(this.m_labelCDBPath, "m_labelCDBPath");
			this.m_labelCDBPath.Name = "m_labelCDBPath";
			// 
			// m_ultraTreeMods
			// 
			resources.ApplyResources(this.m_ultraTreeMods, "m_ultraTreeMods");
			this.m_ultraTreeMods.ContextMenuStrip = this.m_contextMenuStripMods;
			this.m_ultraTreeMods.HideSelection = false;
			this.m_ultraTreeMods.ImageList = this.m_imageList;
			this.m_ultraTreeMods.Name = "m_ultraTreeMods";
			_override2.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			_override2.SelectionType = Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag;
			_override2.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			this.m_ultraTreeMods.Override = _override2;
			this.m_ultraTreeMods.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
			this.m_ultraTreeMods.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.SelectOnMouseDown;
			// 
			// m_contextMenuStripMods
			// 
			this.m_contextMenuStripMods.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_deleteModToolStripMenuItem});
			this.m_contextMenuStripMods.Name = "m_contextMenuStripMods";
			resources.ApplyResources(this.m_contextMenuStripMods, "m_contextMenuStripMods");
			// 
			// m_deleteModToolStripMenuItem
			// 
			this.m_deleteModToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_deleteModToolStripMenuItem.Name = "m_deleteModToolStripMenuItem";
			resources.ApplyResources(this.m_deleteModToolStripMenuItem, "m_deleteModToolStripMenuItem");
			// 
			// m_groupBoxMass
			// 
			this.m_groupBoxMass.Controls.Add(this.m_labelMonoMass);
			this.m_groupBoxMass.Controls.Add(this.m_labelAverageMass);
			this.m_groupBoxMass.Controls.Add(this.m_labelMono);
			this.m_groupBoxMass.Controls.Add(this.m_labelAverage);
			resources.ApplyResources(this.m_groupBoxMass, "m_groupBoxMass");
			this.m_groupBoxMass.Name = "m_groupBoxMass";
			this.m_groupBoxMass.TabStop = false;
			// 
			// m_labelMonoMass
			// 
			resources.ApplyResources(this.m_labelMonoMass, "m_labelMonoMass");
			this.m_labelMonoMass.Name = "m_labelMonoMass";
			// 
			// m_labelAverageMass
			// 
			resources.ApplyResources(this.m_labelAverageMass, "m_labelAverageMass");
			this.m_labelAverageMass.Name = "m_labelAverageMass";
			// 
			// m_labelMono
			// 
			resources.ApplyResources(this.m_labelMono, "m_labelMono");
			this.m_labelMono.Name = "m_labelMono";
			// 
			// m_labelAverage
			// 
			resources.ApplyResources(this.m_labelAverage, "m_labelAverage");
			this.m_labelAverage.Name = "m_labelAverage";
			// 
			// m_groupBoxFormula
			// 
			this.m_groupBoxFormula.Controls.Add(this.m_labelGainFormula);
			this.m_groupBoxFormula.Controls.Add(this.m_labelLossFormula);
			this.m_groupBoxFormula.Controls.Add(this.m_textBoxLosses);
			this.m_groupBoxFormula.Controls.Add(this.m_textBoxGains);
			resources.ApplyResources(this.m_groupBoxFormula, "m_groupBoxFormula");
			this.m_groupBoxFormula.Name = "m_groupBoxFormula";
			this.m_groupBoxFormula.TabStop = false;
			// 
			// m_labelGainFormula
			// 
			resources.ApplyResources(this.m_labelGainFormula, "m_labelGainFormula");
			this.m_labelGainFormula.Name = "m_labelGainFormula";
			// 
			// m_labelLossFormula
			// 
			resources.ApplyResources(this.m_labelLossFormula, "m_labelLossFormula");
			this.m_labelLossFormula.Name = "m_labelLossFormula";
			// 
			// m_pictureBoxSearch
			// 
			resources.ApplyResources(this.m_pictureBoxSearch, "m_pictureBoxSearch");
			this.m_pictureBoxSearch.Name = "m_pictureBoxSearch";
			this.m_pictureBoxSearch.TabStop = false;
			// 
			// m_ultraListViewMods
			// 
			resources.ApplyResources(this.m_ultraListViewMods, "m_ultraListViewMods");
			this.m_ultraListViewMods.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_ultraListViewMods.GroupHeadersVisible = Infragistics.Win.DefaultableBoolean.False;
			this.m_ultraListViewMods.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
			this.m_ultraListViewMods.ItemSettings.HideSelection = false;
			this.m_ultraListViewMods.MainColumn.ShowSortIndicators = Infragistics.Win.DefaultableBoolean.False;
			this.m_ultraListViewMods.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
			this.m_ultraListViewMods.Name = "m_ultraListViewMods";
			this.m_ultraListViewMods.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.m_ultraListViewMods.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
			this.m_ultraListViewMods.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
			this.m_ultraListViewMods.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
			this.m_ultraListViewMods.ViewSettingsList.MultiColumn = false;
			// 
			// m_buttonAdd
			// 
			resources.ApplyResources(this.m_buttonAdd, "m_buttonAdd");
			this.m_buttonAdd.Name = "m_buttonAdd";
			this.m_buttonAdd.UseVisualStyleBackColor = true;
			// 
			// m_buttonDelete
			// 
			resources.ApplyResources(this.m_buttonDelete, "m_buttonDelete");
			this.m_buttonDelete.Name = "m_buttonDelete";
			this.m_buttonDelete.UseVisualStyleBackColor = true;
			// 
			// m_cueTextBoxModName
			// 
			resources.ApplyResources(this.m_cueTextBoxModName, "m_cueTextBoxModName");
			this.m_cueTextBoxModName.Cue = "New modification name";
			this.m_cueTextBoxModName.Name = "m_cueTextBoxModName";
			// 
			// m_labelAvailable
			// 
			resources.ApplyResources(this.m_labelAvailable, "m_labelAvailable");
			this.m_labelAvailable.Name = "m_labelAvailable";
			// 
			// m_cueTextBoxSearch
			// 
			this.m_cueTextBoxSearch.Cue = "Search";
			resources.ApplyResources(this.m_cueTextBoxSearch, "m_cueTextBoxSearch");
			this.m_cueTextBoxSearch.Name = "m_cueTextBoxSearch";
			// 
			// ModificationDDUIControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_groupBoxModifications);
			this.Controls.Add(this.m_groupBoxProfiles);
			this.Name = "ModificationDDUIControl";
			this.Controls.SetChildIndex(this.m_groupBoxProfiles, 0);
			this.Controls.SetChildIndex(this.m_groupBoxModifications, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.m_groupBoxSpecificity.ResumeLayout(false);
			this.m_groupBoxSpecificity.PerformLayout();
			this.m_groupBoxProfiles.ResumeLayout(false);
			this.m_groupBoxProfiles.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraTreeProfiles)).EndInit();
			this.m_contextMenuStripProfiles.ResumeLayout(false);
			this.m_groupBoxModifications.ResumeLayout(false);
			this.m_groupBoxModifications.PerformLayout();
			this.m_groupBoxGlycan.ResumeLayout(false);
			this.m_groupBoxGlycan.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraTreeMods)).EndInit();
			this.m_contextMenuStripMods.ResumeLayout(false);
			this.m_groupBoxMass.ResumeLayout(false);
			this.m_groupBoxMass.PerformLayout();
			this.m_groupBoxFormula.ResumeLayout(false);
			this.m_groupBoxFormula.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pictureBoxSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ultraListViewMods)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TextBox m_textBoxGains;
		private System.Windows.Forms.TextBox m_textBoxLosses;
		private System.Windows.Forms.GroupBox m_groupBoxSpecificity;
		private CueTextBox m_cueTextBoxProfileName;
		private System.Windows.Forms.Button m_buttonAddProfile;
		private System.Windows.Forms.Button m_buttonRemoveProfile;
		private System.Windows.Forms.GroupBox m_groupBoxProfiles;
		private System.Windows.Forms.GroupBox m_groupBoxModifications;
		private CueTextBox m_cueTextBoxSearch;
		private System.Windows.Forms.Label m_labelAvailable;
		private System.Windows.Forms.Button m_buttonAdd;
		private System.Windows.Forms.Button m_buttonDelete;
		private CueTextBox m_cueTextBoxModName;
		private System.Windows.Forms.ImageList m_imageList;
		private ModificationDDUIControl.ModUltraTree m_ultraTreeProfiles;
		private Infragistics.Win.UltraWinListView.UltraListView m_ultraListViewMods;
		private System.Windows.Forms.PictureBox m_pictureBoxSearch;
		private System.Windows.Forms.ContextMenuStrip m_contextMenuStripProfiles;
		private System.Windows.Forms.ToolStripMenuItem m_deleteProfileToolStripMenuItem;
		private System.Windows.Forms.FlowLayoutPanel m_flowLayoutPanelSpecificity;
		private System.Windows.Forms.Label m_labelProfiles;
		private System.Windows.Forms.GroupBox m_groupBoxMass;
		private System.Windows.Forms.Label m_labelMono;
		private System.Windows.Forms.Label m_labelAverage;
		private System.Windows.Forms.GroupBox m_groupBoxFormula;
		private System.Windows.Forms.Label m_labelGainFormula;
		private System.Windows.Forms.Label m_labelLossFormula;
		private System.Windows.Forms.Label m_labelMonoMass;
		private System.Windows.Forms.Label m_labelAverageMass;
		private System.Windows.Forms.Label m_labelOGlyco;
		private System.Windows.Forms.Label m_labelNGlyco;
		private ModificationDDUIControl.ModUltraTree m_ultraTreeMods;
		private System.Windows.Forms.GroupBox m_groupBoxGlycan;
		private System.Windows.Forms.Button m_buttonBrowse;
		private System.Windows.Forms.TextBox m_textBoxDatabasePath;
		private System.Windows.Forms.Label m_labelCDBPath;
		private System.Windows.Forms.ContextMenuStrip m_contextMenuStripMods;
		private System.Windows.Forms.ToolStripMenuItem m_deleteModToolStripMenuItem;
	}
}
