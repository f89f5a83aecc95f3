using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis {
  public partial class UIHostDialog : Form {
		#region Constructor, initializer, destructor
		HelpProvider m_helpProvider = new HelpProvider();

		// allows resizing of the dialog to be turned off
		public bool m_resize = true;
		/// <summary>
		/// Builds only the designer controls. m_uiSettingsItem and m_ParamControls stay null, so
		/// the button handlers and UpdateComponent must not run on an instance made this way.
		/// </summary>
		private UIHostDialog()
		{
			InitializeComponent();
		}
		
		// normal constructor
    public UIHostDialog(ISettingsEditorItem settingsItem, string helpnamespace) {
			// This is a virtual call made from the constructor, so a derived override runs before
			// the derived constructor body.
			InitializeUIComponents();
			m_helpProvider.HelpNamespace = helpnamespace;
			this.Text = settingsItem.TitleName;
			// This must be set before UpdateComponent, which reads it throughout.
			m_uiSettingsItem = settingsItem;


			m_buttonOK.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.OK;
			m_CancelButton.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Cancel;
			m_buttonDefault.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Default;
			
			UpdateComponent();

		}

		// constructor that allows specifying whether or not to resize
		public UIHostDialog(ISettingsEditorItem settingsItem, string helpnamespace, bool resize) {
			InitializeUIComponents();
			m_helpProvider.HelpNamespace = helpnamespace;
			this.Text = settingsItem.TitleName;
			m_uiSettingsItem = settingsItem;
			m_resize = resize;

			UpdateComponent();

		}


		/// <summary>
		/// This method is for adding new UI components looking at protected variables that have been allocated in derived class
		/// </summary>
		protected virtual void InitializeUIComponents() {
      InitializeComponent();
    }


		/// <summary>
		/// This method is for updating the UI with the pSet references
		/// or with new enable states or other conditions based on the
		/// passed in pSets
		/// </summary>
    protected virtual void UpdateUIComponents() {
			// When the counts differ, every control gets all parameter sets. Otherwise control i
			// gets sorted list i, so PSetSortedLists needs at least one entry per control.
			if (m_uiSettingsItem.UIParamControlClassNames.Length != m_uiSettingsItem.PSetUseKeyNameLists.Count) {
				foreach (IParamControl paramControl in m_ParamControls) {
					paramControl.ParameterSets = m_uiSettingsItem.PSets;
				}
			}
			else {
				List<List<PSetReferences>> lists = m_uiSettingsItem.PSetSortedLists;
				for (int i = 0; i < m_ParamControls.Length; i++) {
					m_ParamControls[i].ParameterSets = lists[i].ToArray();
				}
			}
    }

		/// <summary>
		/// Creates the UI components if not already existing
		/// Uses the UIParamControlClassNames to lookup the type of each control
		/// then uses Activator.CreateInstance to make the controls, then
		/// puts them into the tab control or UI host panel as appropriate
		/// </summary>
    protected void UpdateComponent() {
			// The catch below passes everything on to the caller, including the MissingAttributeExceptions
			// thrown here.
			try {
				this.SuspendLayout();
        // This resets any earlier ShowButtons value each time the component is rebuilt.
        ShowButtons = DialogButtons.OK | DialogButtons.Default | DialogButtons.Cancel;


				int length = m_uiSettingsItem.UIParamControlClassNames.Length;
				m_ParamControls = new IParamControl[length];
				m_UserControls = new UserControl[length];
				int i = 0;
				foreach (string className in m_uiSettingsItem.UIParamControlClassNames) {
					Type type = null;
					try {
						type = CoreUtilities.GetTypeInfo(className);
					}
					catch { type = null; }
					if (type == null)
						throw new Agilent.MassSpectrometry.DataAnalysis.MissingAttributeException("UIHostDialog", className);

					IParamControl paramControl = null;
					try {
						// A type that does not implement IParamControl also yields null here, and
						// is reported like a missing class.
						paramControl = Activator.CreateInstance(type) as IParamControl;
					}
					catch { paramControl = null; }
					if (paramControl == null) {
						throw new Agilent.MassSpectrometry.DataAnalysis.MissingAttributeException("UIHostDialog", className);
					}

					m_ParamControls[i] = paramControl;
					// Every control class must derive from UserControl. Otherwise userControl is
					// null and the next line throws.
					UserControl userControl = m_ParamControls[i] as UserControl;
					m_UserControls[i] = userControl;
					userControl.BorderStyle = BorderStyle.None;

					i++;
				}

				if(length ==0){
					m_ParamControls = new IParamControl[0];
					throw new Agilent.MassSpectrometry.DataAnalysis.MissingAttributeException("UIHostDialog", this.Text);
				}
				if (length != i) {
					throw new Agilent.MassSpectrometry.DataAnalysis.MissingAttributeException("Failed to create all the UIParamControl classes.", this.Text);
				}

				// In single-control mode the tab control is hidden and removed from the host
				// panel, and the control sits directly in the panel. HelpStrings must have an
				// entry at index 0.
				if (m_UserControls.Length == 1) {
					m_tabsControl.Visible = false;
					m_HostPanel.Controls.Clear();
					m_UserControls[0].Parent = m_HostPanel;
					m_UserControls[0].Name = Text;
					if (m_resize) {
						ResizeForSingleControl();
					}
					m_UserControls[0].Focus();
					InitializeOurHelp(m_UserControls[0], m_uiSettingsItem.HelpStrings[0]);
				}
				else {
					// The image keys are the resource strings, which UpdateTabIconDisplay uses as
					// ImageKey, so the two must match.
					m_tabsControl.Visible = true;
					m_imageList = new ImageList();
					m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_erroricon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.erroricon);
					m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_warningicon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.warningicon);
					m_imageList.Images.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_changeicon, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.changeicon);
					m_tabsControl.ImageList = m_imageList;

					for (i = 0; i < m_ParamControls.Length; i++) {
						IIndicatorIcon iic = m_ParamControls[i] as IIndicatorIcon;
						if (iic != null) {
							iic.IndicatorIconChangeEvent += new EventHandler(OnParamControl_IndicatorIconChangeEvent);
						}
					}
					//	update the helpfiles
					m_tabsControl.SelectedIndexChanged -= new System.EventHandler(TabControl_SelectedIndexChanged);

					m_tabsControl.TabPages.Clear();
					CreateTabbedDisplay();
					if (m_resize) {
						ResizeForTabbedControl();
					}

					// There are at least two controls here, so page 0 exists and its Controls[0]
					// is the hosted user control.
					m_tabsControl.SelectedTab = m_tabsControl.TabPages[0];
					m_tabsControl.SelectedTab.Controls[0].Focus();
					// This is called by hand because the handler was detached above, so help for
					// the first tab is set before any user selection.
					TabControl_SelectedIndexChanged(null, null);
					// The handler is removed above and re-added here, so repeated UpdateComponent
					// calls keep one subscription and tab rebuilding does not fire it.
					m_tabsControl.SelectedIndexChanged += new System.EventHandler(TabControl_SelectedIndexChanged);

					m_HostPanel.Controls.Clear();
					m_HostPanel.Controls.Add(m_tabsControl);
				}

				// Parameter sets are assigned before the icon update, so the icons reflect the
				// loaded values.
				UpdateUIComponents();

				// put up tab differentiation icon
				UpdateTabIconDisplay();
			}
			catch (Exception) {
				throw;
			}
			finally {
				this.ResumeLayout();
			}
		}

		private void ResizeForSingleControl(){
			// set user controls to fill the tab controlframe, and then set the size of the dialog based on that and the controlframe size)
			int height = m_UserControls[0].PreferredSize.Height - m_HostPanel.Size.Height;
			int width = m_UserControls[0].PreferredSize.Width - m_HostPanel.Size.Width;
			this.Height = this.Height + height;
			this.Width = this.Width + width;
		}
    
		private void ResizeForTabbedControl() {
			int height = m_UserControls[0].PreferredSize.Height;
			int width = m_UserControls[0].PreferredSize.Width;
			for (int i = 1; i < m_UserControls.Length; i++) {
				if (height < m_UserControls[i].PreferredSize.Height) height = m_UserControls[i].PreferredSize.Height;
				if (width < m_UserControls[i].PreferredSize.Width) width = m_UserControls[i].PreferredSize.Width;
			}
			// The largest preferred size among all tabs is used. With every margin 3, a height of
			// 300 becomes 300 + 3 + 30 = 333.
			height += this.DefaultMargin.Top + 10 *this.DefaultMargin.Bottom; // just guessing that the bounds of the tabbed display are controlled by lots of nice whitespace big enough to encompass the tabs
			width += this.DefaultMargin.Left + 10 * this.DefaultMargin.Right; 
			int changeNeededInHeight = height - m_HostPanel.Height;
			int changeNeededInWidth = width - m_HostPanel.Width;
			Size s = this.Size;
			s.Height += changeNeededInHeight;
			s.Width += changeNeededInWidth;
			this.Size = s;
		}

    private void InitializeOurHelp(Control control, string helpString) {
			// A null or empty help string leaves the control without help. The keyword is read as
			// a topic id.
			if (!string.IsNullOrEmpty(helpString)) {
				m_helpProvider.SetHelpKeyword(control, helpString);
				m_helpProvider.SetShowHelp(control, true);
				m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
			}
		}

		private void TabControl_SelectedIndexChanged(object sender, EventArgs e) {
			// HelpStrings may be shorter than the tab count. A tab with no help string keeps the
			// help of the previous tab.
			if (m_uiSettingsItem.HelpStrings.Length > m_tabsControl.SelectedIndex) {
				if (m_uiSettingsItem.HelpStrings[m_tabsControl.SelectedIndex] != null) {
					if (m_uiSettingsItem.HelpStrings[m_tabsControl.SelectedIndex].Length > 0) {
						InitializeOurHelp(this, m_uiSettingsItem.HelpStrings[m_tabsControl.SelectedIndex]);
						InitializeOurHelp(m_tabsControl, m_uiSettingsItem.HelpStrings[m_tabsControl.SelectedIndex]);
					}
				}
			}
		}

		private void CreateTabbedDisplay() {
			try {
				//unnecessarily paranoid check
				if (m_uiSettingsItem.UIParamControlClassNames.Length != m_UserControls.Length
					|| m_uiSettingsItem.UIParamControlClassDisplayNames.Length != m_UserControls.Length) {
					// Display names are indexed in step with the controls, so all three counts
					// must match.
					throw new MissingAttributeException("UIHostDialog", "UIParamControlClassDisplayNames mismatch");
				}

				TabPage tabPage = null;
				for (int i = 0; i < m_UserControls.Length; i++) {
					UserControl userControl = m_UserControls[i];
					string name = m_uiSettingsItem.UIParamControlClassDisplayNames[i];

					// if the Parameter Editor adapter author didn't specify tab page names use the user control name
					if (name.Length == 0) {
						name = userControl.Name;
					}

					tabPage = new TabPage();
					tabPage.TabIndex = i;
					tabPage.Name = name;
					userControl.Name = name;
					tabPage.Text = name;
					tabPage.Padding = new Padding(3);
					tabPage.AutoScroll = true;
					userControl.Parent = tabPage;
					// HelpStrings needs an entry for every control index.
					if (m_uiSettingsItem.HelpStrings[i] != null) {
						if (m_uiSettingsItem.HelpStrings[i].Length > 0) {
							InitializeOurHelp(userControl, m_uiSettingsItem.HelpStrings[i]);
							InitializeOurHelp(tabPage, m_uiSettingsItem.HelpStrings[i]);
						}
					}
					m_tabsControl.Controls.Add(tabPage);
				}

				if (m_tabsControl.Controls.Count > 0) {
					m_tabsControl.Controls[0].Focus();
				}

			}
			catch (Exception) {
				throw;
			}
		}

		/// <summary>
		/// Updates the bullet indicators associated with tabs in a tab controll (one per tab, corresponding to one per each 
		/// indicating the danger or severity level of that tab)
		/// </summary>
		private void UpdateTabIconDisplay() {
			// This also covers single-control mode, where the tab control has no pages.
			if (m_tabsControl == null || m_tabsControl.TabPages.Count == 0)
				return;

			int i = 0;

			// In tabbed mode every control must implement IIndicatorIcon with non-null messages.
			// The icon priority is error, then warning, then change, and the tooltip shows the
			// chosen message.
			foreach (IParamControl paramControl in m_ParamControls) {
				IIndicatorIcon iic = paramControl as IIndicatorIcon;
				// Controls beyond the page count get no icon.
				if (i >= m_tabsControl.TabPages.Count) break;
				TabPage tabPage = m_tabsControl.TabPages[i];

				if (iic.ErrorMessage.Length > 0) {
					tabPage.ImageKey = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_erroricon;
					tabPage.ToolTipText = iic.ErrorMessage;
				}
				else if (iic.WarningMessage.Length > 0) {
					tabPage.ImageKey = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_warningicon;
					tabPage.ToolTipText = iic.WarningMessage;
				}
				else if (iic.ChangeMessage.Length > 0) {
					tabPage.ImageKey = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.String_changeicon;
					tabPage.ToolTipText = iic.ChangeMessage;
				}
				else {
					tabPage.ImageKey = String.Empty;
					tabPage.ToolTipText = String.Empty;
				}
				i++;
			}
		}
		#endregion

		#region Event Handlers
		private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e) {
			try {
				if (m_tabsControl == null) {
					return;
				}

				// The event may be raised off the UI thread. BeginInvoke re-enters this method on
				// the UI thread, which then takes the direct branch, so the icons update later.
				if (m_tabsControl.InvokeRequired == false) {
					UpdateTabIconDisplay();
				}
				else {
					EventHandler methodDelegate = OnParamControl_IndicatorIconChangeEvent;
					try {
						this.BeginInvoke(methodDelegate, new Object[] { sender, e });
					}
					catch (Exception) {
						throw;
					}
				}
			}
			catch (Exception) {
				throw;
			}
		}


    protected virtual void m_buttonOK_Click(object sender, EventArgs e) {
			// this is called when the OK button is pressed in settings editor.
			// call sythis to validate the parameter set
			bool failed = true;
			// The OK path runs only when ArePsetsValid returns true. Otherwise DialogResult is
			// left unchanged and the dialog stays open.
			failed = HostDialogUtility.ArePsetsValid(m_ParamControls, m_uiSettingsItem);

			if (failed) {
				// This is set before polling the controls. The first control that vetoes resets it
				// to None, which keeps the modal dialog open, and the rest are not asked. Controls
				// without ICommonBaseParamControl have no vote.
				DialogResult = DialogResult.OK;
				// check with the controls	 to ensure that we want to continue
				bool continueOkButtonPress = true;
				foreach (IParamControl paramControl in m_ParamControls) {
					ICommonBaseParamControl cpc = paramControl as ICommonBaseParamControl;
					if (cpc != null) {
						continueOkButtonPress = cpc.ContinueOKButtonPress();
						if (continueOkButtonPress == false) {
							DialogResult = DialogResult.None;
							return;
						}
					}
				}
			}
			return;
		}

    protected virtual void m_CancelButton_Click(object sender, EventArgs e) {
			// Escape reaches here through CancelButton. Closing from the title bar does not, so
			// controls are not reset then.
			DialogResult = DialogResult.Cancel;
			foreach (IParamControl paramControl in m_ParamControls) {
				if (paramControl != null) {
					paramControl.Reset();
				}
			}
		}

		private void m_buttonDefault_Click(object sender, EventArgs e) {
      foreach (IParamControl paramControl in m_ParamControls) {
        if (paramControl != null) {
          // Defaults are applied to every control, not just the selected tab.
          paramControl.Default();
        }
      }
    }

		protected UserControl[] m_UserControls;
		protected IParamControl[] m_ParamControls;

		public void OnButton_Click(object sender, UISettingsButtonPressEventArgs e) {
      try {
        ParamControlButtons btn = e.Button;
        if (btn == ParamControlButtons.Paste) {
					// Only Paste is handled. Other buttons are ignored.
					ClipboardTextBoxHelper.ProcessKeyStroke(this, e.Button);
        }
      }
      catch (Exception) {
        throw;
      }
    }

    /// <summary>
    /// sets button texts for OK, cancel, and default buttons
    /// </summary>
    public void SetButtonText(DialogButtons button, string text) {
      // This uses exact equality, so a combined flag value matches no branch and changes nothing.
      if (button == (DialogButtons.OK))
        m_buttonOK.Text = text;
      if (button == (DialogButtons.Default))
        m_buttonDefault.Text = text;
      if (button == DialogButtons.Cancel)
        m_CancelButton.Text = text;
    }

    private DialogButtons m_diaogButtons;
    public DialogButtons ShowButtons {
      get { return m_diaogButtons; }
      set {
        SuspendLayout();
        try {
          m_diaogButtons = value;
          bool okbutton = false;
          bool cancelbutton = false;
          bool defaultbutton = false;
          if ((m_diaogButtons & DialogButtons.OK) == DialogButtons.OK)
            okbutton = true;
          if ((m_diaogButtons & DialogButtons.Cancel) == DialogButtons.Cancel)
            cancelbutton = true;
          if ((m_diaogButtons & DialogButtons.Default) == DialogButtons.Default)
            defaultbutton = true;

          // These steps run in order. With Default hidden, OK takes Cancel's spot and Cancel takes
          // Default's. If Cancel is also hidden, OK then moves onto Default's old spot. The setter
          // only hides and moves buttons. It never shows one again or restores a location.
          if (defaultbutton == false) {
            m_buttonDefault.Enabled = false;
            m_buttonDefault.Visible = false;
            m_buttonOK.Location = new System.Drawing.Point(m_CancelButton.Location.X, m_CancelButton.Location.Y);
            m_CancelButton.Location = new System.Drawing.Point(m_buttonDefault.Location.X, m_buttonDefault.Location.Y);
          }
          if (cancelbutton == false) {
            m_CancelButton.Enabled = false;
            m_CancelButton.Visible = false;
            m_buttonOK.Location = new System.Drawing.Point(m_CancelButton.Location.X, m_CancelButton.Location.Y);
          }

          if (okbutton == false) {
            m_buttonOK.Enabled = false;
            m_buttonOK.Visible = false;
          }
        }
        catch (Exception) {
          // not important enough to fail on showing buttons.
        }
        finally {
          ResumeLayout();
        }

      }
    }
    #endregion
    
    /// <summary>
    /// returns the parameter sets of the settings item
    /// </summary>
    public PSetReferences[] ParameterSets { get { return m_uiSettingsItem.PSets; } }

    
		protected ISettingsEditorItem m_uiSettingsItem;
		private System.Windows.Forms.ImageList m_imageList;

		private void UIHostDialog_KeyDown(object sender, KeyEventArgs e) {
      // allow control-V to paste into text box
      if (e.Control && (e.KeyCode == Keys.V)) {
        // KeyPreview lets the form see the key first. Suppressing it keeps the focused text box
        // from pasting a second time.
        e.SuppressKeyPress = true;  // eat the ^V so the dialog doesn't make a noise.
        e.Handled = true;
        if(m_uiSettingsItem != null){
          UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(m_uiSettingsItem, ParamControlButtons.Paste);
					OnButton_Click(this, args);
				}
			}
		}

	}
}
