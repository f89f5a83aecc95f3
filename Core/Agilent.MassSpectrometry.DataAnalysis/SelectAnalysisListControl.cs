/*
 * Owner-draws a list box of data item descriptions and maps its selection back to the data items.
 * AnalysisFiles rebuilds the rows and sizes their height, and HighlightFiles selects the rows of
 * the given items. Each selection change rebuilds SelectedFiles and then raises
 * SelectionChangeEvent with it. Selection and drawing both read row i as ListTotalDataItems[i].
 * Items whose display preferences have Exhibit false are drawn in gray, and items passed through
 * AnalysisFilesWithResults get a trailing asterisk.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// user control for the SelectAnalysis Dialog.
	/// </summary>
	public class SelectAnalysisListControl : System.Windows.Forms.UserControl, ISelectAnalysis
	{
		static System.Diagnostics.TraceSwitch ts = 
			new System.Diagnostics.TraceSwitch("SelectAnalysisListControl", "SelectAnalysisListControl debugging");

		/// <summary>
		/// Every item passed to AnalysisFiles; row positions are matched to this array's indexes.
		/// </summary>
		IDataItem[] ListTotalDataItems;
		IDataItem[] ListInitialHighlightedItems;
		/// <summary>
		/// Items currently selected, rebuilt on every selection change; null until the first one.
		/// </summary>
		IDataItem[] ListSelectedDataItems;
        /// <summary>
        /// Items drawn with an asterisk, matched by ItemID.
        /// </summary>
        IDataItem[] ListDataItemsWithResult;

		/// <summary>
		/// Event handler for the SelectionChange event.
		/// </summary>
		public event SelectionChangeEventHandler SelectionChangeEvent;

		public SelectAnalysisListControl()
		{
			InitializeComponent();
			// Owner drawing lets DataItemListBox_DrawItem choose colours and add the result
			// marker.
			DataItemListBox.DrawMode = DrawMode.OwnerDrawFixed;
			DataItemListBox.SelectedIndexChanged += new EventHandler(DataItemListBox_SelectedIndexChanged);
			DataItemListBox.DrawItem += new DrawItemEventHandler(DataItemListBox_DrawItem);
		}

		/// <summary>
		/// creates a list of data, highlights the item given as parameterItem.
		/// </summary>
		public IDataItem[] AnalysisFiles
		{
			set
			{
				// null is ignored and the current rows stay.
				if (null != value)
				{
					ListTotalDataItems = value;
					InitListControl();
				}
			}
		}

		/// <summary>
		/// Highlight multiple data item.
		/// </summary>
		public IDataItem[] HighlightFiles
		{
			set 
			{
				// null is ignored; otherwise the matching rows are added to the selection, and
				// rows already selected stay selected.
				if (null != value)
				{
					ListInitialHighlightedItems = value;
					SetSelectedItems();
				}
			}
		}

		/// <summary>
		/// Gets array of selected data item.
		/// </summary>
		public IDataItem[] SelectedFiles
		{
			get {return ListSelectedDataItems;}
		}


        /// <summary>
        /// Gets/sets whether only a single item can be selected.
        /// </summary>
        public bool SingleSelect
        {
            get { return DataItemListBox.SelectionMode == SelectionMode.One; }
            set 
            {
                // false selects MultiExtended, which lets Shift and Ctrl pick several rows.
                if (value)
                    DataItemListBox.SelectionMode = SelectionMode.One;
                else
                    DataItemListBox.SelectionMode = SelectionMode.MultiExtended;
            }
        }

        /// <summary>
        /// Highlight multiple data item with result.
        /// </summary>
        public IDataItem[] AnalysisFilesWithResults
        {
            set
            {
                if (null != value)
                {
                    ListDataItemsWithResult = value;
                    // Only marks the control for repainting; the markers themselves are drawn in
                    // DrawItem.
                    this.Invalidate();
                }
            }
        }

		private void InitListControl()
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
				// Clearing drops the old rows and their selection before the new descriptions are
				// added.
				DataItemListBox.Items.Clear();

				if (null != ListTotalDataItems)
				{
					foreach (IDataItem anItem in ListTotalDataItems)
					{
						// Null entries get no row.
						if (anItem != null)
						{
							DataItemListBox.Items.Add(anItem.DisplayPreferences.Description);
						}
					}
				}
			}
			finally
			{
				// Runs in finally, so the item height is set even if reading a description throws.
				this.SetLstItemHeight();
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		private void SetSelectedItems()
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
				if (null != ListInitialHighlightedItems && null != ListTotalDataItems)
				{
					int i;
					bool blFind;
					foreach (IDataItem hItem in ListInitialHighlightedItems)
					{
						if (null != hItem)
						{
							i = 0;
							blFind = false;
							foreach(IDataItem tItem in ListTotalDataItems)
							{
								// Matched by reference, and the first match wins; e.g. if the item
								// is the third array entry, i stops at 2 and row 2 is selected.
								if (hItem == tItem)
								{
									blFind = true;
									break;
								}
								i++;
							}

							if (blFind)
							{
								// Each SetSelected can raise SelectedIndexChanged, so one
								// SelectionChangeEvent may fire per highlighted item.
								DataItemListBox.SetSelected(i,true);
							}
						}
					}
				}
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		private void DataItemListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

				int nSelectedItemsCnt = DataItemListBox.SelectedItems.Count;
				ListSelectedDataItems = null;
				// A new array is built from the selected indexes, e.g. rows 0 and 3 selected give
				// a two-element array holding ListTotalDataItems[0] and [3].
				ListSelectedDataItems = new IDataItem[nSelectedItemsCnt];

				for (int i = 0; i < nSelectedItemsCnt; i++)
				{
					int nSelectedItem =DataItemListBox.SelectedIndices[i];
					IDataItem dataItem =ListTotalDataItems[nSelectedItem];
					ListSelectedDataItems[i] =dataItem;
				}

				// Raised after SelectedFiles is rebuilt, so handlers can read it.
				if (null != this.SelectionChangeEvent)
				{
					SelectionChangedEventArgs eventArgs = 
						new SelectionChangedEventArgs(this.ListSelectedDataItems);
					this.SelectionChangeEvent(this, eventArgs);
				}
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		private int GetLongestLenLstItemInd()
		{
			// Needs at least one row, since row 0 seeds the maximum. Only a strictly longer string
			// replaces it, so ties keep the earlier index: rows "ab", "abcd", "wxyz" give 1.
			// Length is counted in characters, not drawn width.
			int nTemp = (DataItemListBox.Items[0] as string).Length;
			int nInd = 0;

			int nNum = 0;
			foreach (Object lstItem in DataItemListBox.Items)
			{
				if ((lstItem as string).Length > nTemp)
				{
					nTemp = (DataItemListBox.Items[nNum] as string).Length;
					nInd = nNum;
				}
				nNum ++;
			}

			return nInd;
		}

		private void SetLstItemHeight()
		{
			string fontHeight = "";
			// With no rows a sample string is measured, so the height still follows the font.
			if (DataItemListBox.Items.Count >= 1)
			{
				fontHeight = DataItemListBox.Items[0].ToString();
			}
			else
			{
				fontHeight = "temp"; //just want get height
			}
			DataItemListBox.ItemHeight = GetStringHeight(fontHeight);
		}

		private int GetStringHeight(string str)
		{
			Graphics graphic = DataItemListBox.CreateGraphics();
			float fHeight;
			int nHeight;
			SizeF fResult = graphic.MeasureString(str, DataItemListBox.Font);
			fHeight = fResult.Height;
			nHeight = (int) graphic.MeasureString(str, DataItemListBox.Font).Height;
			// Rounds the measured height up: 15.3 truncates to 15 and returns 16, while 15.0
			// returns 15.
			if (fHeight - nHeight > 0)
			{
				return (nHeight + 1);
			}

			return nHeight;
		}

        private void DataItemListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index is passed when the list is empty; nothing is drawn then.
            if (null == sender || e.Index < 0) return;

            IDataItem dataItem = null;
            if (null != ListTotalDataItems &&  ListTotalDataItems.Length > 0)
            {
                dataItem = ListTotalDataItems[e.Index];
            }

            bool isDataItemWithResult = false;
            if (null != dataItem)
            {
                IDisplayPreferences displayPreferences = dataItem.DisplayPreferences;
                SolidBrush foreBrush = null;
                // Matches results by ItemID, not by reference as HighlightFiles does.
                if (null != ListDataItemsWithResult && ListDataItemsWithResult.Length > 0)
                {
                    isDataItemWithResult =
                        Array.Exists<IDataItem>(ListDataItemsWithResult,
                            delegate(IDataItem resultitem)
                            {
                                return (resultitem.ItemID == dataItem.ItemID);
                            });
                }
                
                // Without display preferences nothing is drawn for the row, not even its
                // background.
                if (null != displayPreferences)
                {
                    // Exhibit false gives gray text whether or not the row is selected; otherwise
                    // selected rows use the highlight text colour.
                    if (dataItem.DisplayPreferences.Exhibit)
                    {
                        //selected item
                        if ((e.State & DrawItemState.Selected) > 0)
                            foreBrush = new SolidBrush(SystemColors.HighlightText);
                        else
                            foreBrush = new SolidBrush(SystemColors.WindowText);
                    }
                    else
                    {
                        foreBrush = new SolidBrush(SystemColors.GrayText);
                    }

                    e.DrawBackground();
                    e.Graphics.DrawString(displayPreferences.Description, e.Font, foreBrush, e.Bounds,
                        StringFormat.GenericDefault);


                    // The asterisk goes right after the measured width of the description, on the
                    // same line.
                    if (isDataItemWithResult)
                    {
                        SizeF stringSize = e.Graphics.MeasureString(displayPreferences.Description, e.Font);
                        e.Graphics.DrawString("*", e.Font, foreBrush,
                            e.Bounds.X + stringSize.Width, e.Bounds.Y);
                    }

                    //make horizontal scroll bar if necessary
                    int nLLen = GetLongestLenLstItemInd();
                    // The extent is the pixel width of the row with the most characters,
                    // recomputed each time a row is drawn.
                    SizeF size = e.Graphics.MeasureString(DataItemListBox.Items[nLLen] as string, e.Font);
                    DataItemListBox.HorizontalExtent = Convert.ToInt32(size.Width);
                }
            }
        }

		/// <summary>
		/// Sets file selection to all files.
		/// </summary>
		public void SelectAll()
		{
			// Selects every row through the same matching as HighlightFiles; does nothing before
			// AnalysisFiles is set, since null is ignored.
			this.HighlightFiles = ListTotalDataItems;
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox DataItemListBox;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the list starts in MultiExtended mode, and the constructor switches it
		/// to owner drawing.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(SelectAnalysisListControl));
			this.DataItemListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// DataItemListBox
			// 
			resources.ApplyResources(this.DataItemListBox, "DataItemListBox");
			this.DataItemListBox.FormattingEnabled = true;
			this.DataItemListBox.Name = "DataItemListBox";
			this.DataItemListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			// 
			// SelectAnalysisListControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DataItemListBox);
			this.Name = "SelectAnalysisListControl";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
