namespace Agilent.MassSpectrometry.DataAnalysis
{
   partial class ModificationSummary
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModificationSummary));
         this.m_lstViewMod = new System.Windows.Forms.ListView();
         this.columnName = new System.Windows.Forms.ColumnHeader();
         this.columnLosses = new System.Windows.Forms.ColumnHeader();
         this.columnGain = new System.Windows.Forms.ColumnHeader();
         this.columnDeltaMass = new System.Windows.Forms.ColumnHeader();
         this.columnAvgMass = new System.Windows.Forms.ColumnHeader();
         this.columnSpecificity = new System.Windows.Forms.ColumnHeader();
         this.SuspendLayout();
         // 
         // m_lstViewMod
         // 
         this.m_lstViewMod.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnLosses,
            this.columnGain,
            this.columnDeltaMass,
            this.columnAvgMass,
            this.columnSpecificity});
         resources.ApplyResources(this.m_lstViewMod, "m_lstViewMod");
         this.m_lstViewMod.FullRowSelect = true;
         this.m_lstViewMod.GridLines = true;
         this.m_lstViewMod.Name = "m_lstViewMod";
         this.m_lstViewMod.Sorting = System.Windows.Forms.SortOrder.Ascending;
         this.m_lstViewMod.UseCompatibleStateImageBehavior = false;
         this.m_lstViewMod.View = System.Windows.Forms.View.Details;
         this.m_lstViewMod.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.m_lstViewMod_ColumnClick);
         this.m_lstViewMod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_lstViewMod_KeyDown);
         // 
         // columnName
         // 
         resources.ApplyResources(this.columnName, "columnName");
         // 
         // columnLosses
         // 
         resources.ApplyResources(this.columnLosses, "columnLosses");
         // 
         // columnGain
         // 
         resources.ApplyResources(this.columnGain, "columnGain");
         // 
         // columnDeltaMass
         // 
         resources.ApplyResources(this.columnDeltaMass, "columnDeltaMass");
         // 
         // columnAvgMass
         // 
         resources.ApplyResources(this.columnAvgMass, "columnAvgMass");
         // 
         // columnSpecificity
         // 
         resources.ApplyResources(this.columnSpecificity, "columnSpecificity");
         // 
         // ModificationSummary
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.m_lstViewMod);
         this.Name = "ModificationSummary";
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.ListView m_lstViewMod;
      private System.Windows.Forms.ColumnHeader columnName;
      private System.Windows.Forms.ColumnHeader columnLosses;
      private System.Windows.Forms.ColumnHeader columnDeltaMass;
      private System.Windows.Forms.ColumnHeader columnSpecificity;
      private System.Windows.Forms.ColumnHeader columnGain;
      private System.Windows.Forms.ColumnHeader columnAvgMass;


   }

}
