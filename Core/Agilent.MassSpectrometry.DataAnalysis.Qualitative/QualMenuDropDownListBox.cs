/*
 * A user control wraps a list box that lists the run-button choices of the current settings editor
 * item and keeps the chosen name as a string parameter in a dynamic-strings set, under the item's
 * settings editor key. Assigning SettingsEditorItem rebuilds the list and restores the stored
 * choice. A user selection goes through OnSelectedIndexChanged, which writes the name back to the
 * set and then raises SelectedIndexChangedEvent. Both paths read m_psetDynamicStrings, so assign
 * PSetDynamicStrings before SettingsEditorItem whenever a shared set is wanted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class QualMenuDropDownListBox :  System.Windows.Forms.UserControl
    {
        #region Events

        protected event System.EventHandler m_SelectedIndexChangedEvent;
        /// <summary>
        /// Subscriptions are kept in the protected m_SelectedIndexChangedEvent delegate, which
        /// OnSelectedIndexChanged fires only after the parameter set has been updated.
        /// </summary>
        public event System.EventHandler SelectedIndexChangedEvent
        {
            add
            {
                m_SelectedIndexChangedEvent += value;
            }
            remove
            {
                m_SelectedIndexChangedEvent -= value;
            }
        }

        #endregion Events

        #region Constructors

        public QualMenuDropDownListBox()
            : base()
        {
            InitializeComponent();
        }	// ctor

        #endregion Constructors

        #region Public Properties

        public IPSetDynamicStrings PSetDynamicStrings
        {
            get
            {
                return m_psetDynamicStrings;
            }
            set
            {
                // The as-cast stores null for any IPSetDynamicStrings value that is not a
                // PSetDynamicStrings, so later GetParameter calls would have no set to use.
                m_psetDynamicStrings = value as PSetDynamicStrings;
            }
        }	// PSetDynamicStrings

        public ISettingsEditorItem SettingsEditorItem
        {
            get
            {
                return m_settingsEditorItem;
            }
            set
            {
                try
                {
                    SettingsEditorItem item = value as SettingsEditorItem;
                    // A null item, or one that is not a SettingsEditorItem, clears both the
                    // current item and the list.
                    if (item == null)
                    {
                        m_settingsEditorItem = item;
                        m_listBox.Items.Clear();
                        return;
                    }

                    // An item with the same key as the current one leaves the list as it is. A new
                    // key, or no current item, falls through and rebuilds the list.
                    bool isOKtoUpdate = true;
                    if (m_settingsEditorItem == null)
                    {
                        isOKtoUpdate = true;
                    }
                    else if (item.SettingsEditorKey == m_settingsEditorItem.SettingsEditorKey)
                    {
                        isOKtoUpdate = false;
                    }

                    if (!isOKtoUpdate)
                    {
                        return;
                    }

                    try
                    {
                        // The handler is detached so that Clear, AddRange and the programmatic
                        // SelectedIndex assignments below neither write into the parameter set nor
                        // raise SelectedIndexChangedEvent. The finally block reattaches it on
                        // every exit, including the early returns.
                        m_listBox.SelectedIndexChanged -=new System.EventHandler(OnSelectedIndexChanged);

                        m_settingsEditorItem = item;
                        m_listBox.Items.Clear();
                     
                        // With no run-button names the list stays empty and nothing is selected.
                        if (m_settingsEditorItem.RunButtonNames.Length <= 0)
                        {
                            return;
                        }

                        List<DDLBItem> addList = new List<DDLBItem>();

                        for (int ii = 0; ii < m_settingsEditorItem.RunButtonNames.Length; ++ii)
                        {
                            // Names are paired by index with RunButtonOperations, so that array
                            // must be at least as long. Bioconfirm and Quan entries are dropped
                            // unless the BioConfirm feature is applicable. For example, names [A,
                            // B, C] with operations [X, Quan, Y] and the feature off give a list
                            // of A and C.
                            if (AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_BioConfirmEnabled) ||
                                (m_settingsEditorItem.RunButtonOperations[ii] != AppOperations.Bioconfirm &&
                                m_settingsEditorItem.RunButtonOperations[ii] != AppOperations.Quan))
                            {
                                DDLBItem ddlbItem = new DDLBItem(m_settingsEditorItem.RunButtonNames[ii],
                                    m_settingsEditorItem.RunButtonOperations[ii]);

                                addList.Add(ddlbItem);

                            }
                        }

                        m_listBox.Items.AddRange(addList.ToArray());

                        IStringParameter stringParameter = m_psetDynamicStrings.GetParameter(m_settingsEditorItem.SettingsEditorKey
                        ) as IStringParameter;

                        // When no value has been stored for this key yet, the first entry is
                        // selected.
                        if (stringParameter == null)
                        {
                            m_listBox.SelectedIndex = 0;
                            return;
                        }

                        // FindStringExact compares the stored value with each item's ToString,
                        // which is the DDLBItem name. A stored name that has since been filtered
                        // out or renamed gives -1 and falls back to the first entry.
                        int index = m_listBox.FindStringExact(stringParameter.Value);
                        if (index == -1)
                        {
                            m_listBox.SelectedIndex = 0;
                        }
                        else
                        {
                            m_listBox.SelectedIndex = index;
                        }

                    }
                    catch (Exception e)
                    {
                        // The exception is logged and rethrown, and the outer catch logs it once
                        // more before it reaches the caller.
                        Debug.WriteLine("QualMenuDropDownListBox.SettingsEditorItem", e.ToString());
                        throw;
                    }
                    finally
                    {
                        m_listBox.SelectedIndexChanged +=new System.EventHandler(OnSelectedIndexChanged);
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("QualMenuDropDownListBox.SettingsEditorItem" + e.Message, e.StackTrace);
                    throw;
                }
            }
        }	// SettingsEditorItem

        public AppOperations SelectedItem_Operation
        {
            get
            {
                // With no selection this returns AppOperations.None.
                DDLBItem item = m_listBox.SelectedItem as DDLBItem;
                if ( item != null)
                {
                    return item.Tag;
                }

                return AppOperations.None;
            }
        }

        public string SelectedItem_String
        {
            get
            {
                DDLBItem item = m_listBox.SelectedItem as DDLBItem;
                if (item != null)
                {
                    return item.Name;
                }
                // With no selection this returns the localized "str_disabled" resource string
                // instead of an item name.
                return BaseUtilities.GetResourceString("str_disabled", true);
            }
        }

        #endregion Public Properties

        #region Protected Events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Events

        #region Private Events

        /// <summary>
        /// The selected item's name is saved under the item's key. A missing parameter is created
        /// as a non-reportable StringParameter whose usage key and display name are both the key.
        /// SelectedIndexChangedEvent fires even when no settings item is set.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_settingsEditorItem != null)
            {
                IStringParameter stringparameter;
                stringparameter = m_psetDynamicStrings.GetParameter(m_settingsEditorItem.SettingsEditorKey) as IStringParameter;

                string sValue = m_listBox.SelectedItem.ToString();

                if (stringparameter == null)
                {
                    StringParameter stringParameter = new StringParameter(sValue);
                    stringParameter.UsageKey = m_settingsEditorItem.SettingsEditorKey;
                    stringParameter.DisplayName = m_settingsEditorItem.SettingsEditorKey;
                    stringParameter.IsReportable = false;
                    m_psetDynamicStrings.AddParameter(m_settingsEditorItem.SettingsEditorKey, stringParameter);
                }
                else
                {
                    stringparameter.Value = sValue;
                }
            }

            // Subscribers receive this control as the sender and a new empty EventArgs.
            EventHelper.FireEventSynchronously(m_SelectedIndexChangedEvent, new object[] { this, new System.EventArgs() } );
        }
        #endregion Private Events

        #region Private Members

        /// <summary>
        /// An empty set is used until the PSetDynamicStrings property replaces it.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.PSetDynamicStrings m_psetDynamicStrings = new Agilent.MassSpectrometry.DataAnalysis.PSetDynamicStrings();
        private SettingsEditorItem m_settingsEditorItem = null;

        /// <summary>
        /// data class that is used to show string and associated tag item in list box
        /// </summary>
        class DDLBItem
        {
            /// <summary>
            /// The name is what the list box displays and matches. The tag is the operation that
            /// SelectedItem_Operation returns.
            /// </summary>
            public DDLBItem(string name, AppOperations tag)
            {
                m_name = name;
                m_tag = tag;
            }

            public override string ToString()
            {
                return m_name.ToString();
            }

            public string Name
            {
                get
                {
                    return m_name;
                }
                set
                {
                    m_name = value;
                }
            }
            public AppOperations Tag
            {
                get
                {
                    return m_tag;
                }
                set
                {
                    m_tag = value;
                }
            }
            private string m_name = string.Empty;
            private AppOperations m_tag = AppOperations.None;
        }

        #endregion Private Members
        
    }
}
