using System;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Design;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
    {
    /// <summary>
    /// Core support methods for Toolbar infrastructure.
    /// </summary>
    public class QualToolbarManager : IQualToolbarManager
    {
	#region declarations

	private UltraToolbarsManager m_UltraToolbarsManager;
        private ResourceManager m_ResourceManager;
	private XmlDocument m_toolbarsXml;
	private List<System.Reflection.Assembly> m_UsefulAssemblies = new List<Assembly>();//list of assemblies for resource searching

	#endregion

	#region public methods
	/// <summary>
	/// Constructors
	/// </summary>
	/// <param name="ultraToolbarsManager"></param>
	/// <param name="resourceManager"></param>
	public QualToolbarManager(UltraToolbarsManager ultraToolbarsManager,
                        ResourceManager resourceManager)
        {
            // Both dependencies are required. A null for either throws ArgumentNullException
            // before any file is read.
            if (ultraToolbarsManager == null)
            {
                throw new ArgumentNullException();
            }
            m_UltraToolbarsManager = ultraToolbarsManager;

            if (resourceManager == null)
            {
                throw new ArgumentNullException();
            }
            m_ResourceManager = resourceManager;

            string baseToolbarFile = String.Empty;
            try
            {
                // Magenta pixels in tool images are drawn as transparent.
                m_UltraToolbarsManager.ImageTransparentColor = Color.Magenta;

                baseToolbarFile = QualUtilities.GetQualToolbarsFilePath();

                // A missing toolbars file throws here, so the manager is never constructed without
                // a loaded definition document.
                if (System.IO.File.Exists(baseToolbarFile))
                {
                    try
                    {
                        m_toolbarsXml = new XmlDocument();
                        m_toolbarsXml.Load(baseToolbarFile);
                        return;
                    }
                    catch (Exception exc)
                    {
                        throw;
                    }
                }
                else
                {
                    throw new System.InvalidOperationException(String.Format(
                        System.Globalization.CultureInfo.CurrentUICulture,
                        "Cannot find QualToolbar.xlm file: {0}.", baseToolbarFile));
                }               
            }
            catch (Exception exc)
            {
                throw;
            }
        }
        #endregion

        #region public interface

        // Add static application-wide tools to the ToolbarManager tools collection.
        void IQualToolbarManager.AddAllRootTools()
        {
            List<string> resKeysNotFound = new List<string>();
            //
            // load the tool definitions section of the toolbars xml file
            //			
            XmlNode defSectionXmlNode = m_toolbarsXml.SelectSingleNode(@"/Toolbars/ToolDefinitions");
            //
            // For each root tool definition in the xml file, create and add it to the toolbars manager
            //
            Debug.Assert(defSectionXmlNode != null);

            // ChildNodes includes XML comments, such as the "Unused key" comments the dump writes.
            // Comments have no Attributes, so the check below skips them.
            foreach (XmlNode toolNode in defSectionXmlNode.ChildNodes)
            {
                try
                {
                    if (toolNode.Attributes == null)
                    {
                        continue;
                    }

                    // If a node has no "key" attribute, this line throws. The outer catch then
                    // skips that node without adding a tool.
                    string toolKey = toolNode.Attributes["key"].Value;

                    //
                    // make sure this definition is not already in the toolbars manager
                    //

                    try
                    {
                        // The Tools indexer throws when the key is absent, so reaching the catch
                        // means the key is new. When the key already exists, the later definition
                        // with that key is ignored.
                        ToolBase tb = m_UltraToolbarsManager.Tools[toolKey];
                        continue;  //shouldn't be a problem to be here.
                    }
                    catch
                    {
                        //
                        // It is not there.  Proceed to create and add it
                        //
                    }

                    ToolBase toolBase = CreateRootTool(toolNode);

                    //
                    // Handle error situations
                    //
                    if (toolBase == null)
                    {
                        // This return leaves the whole method, not just the current node. The
                        // remaining definitions are not loaded and the missing-key summary is
                        // skipped.
                        return;
                    }

                    if (toolBase.SharedProps == null)
                    {
                        return;
                    }

                    UIMenuTag tag = new UIMenuTag(toolKey);

                    toolBase.SharedProps.Tag = tag;

                    //
                    // process the attributes of the definition into the new tool object and/or its sub-objects
                    //
                    foreach (XmlAttribute attrib in toolNode.Attributes)
                    {
                        // Each attribute is parsed on its own. A value that fails Enum.Parse or
                        // int.Parse leaves that property at its default, and the tool is still
                        // added.
                        try
                        {
                            switch (attrib.Name)
                            {
                                case "key":
                                    break;

                                // Captions and tooltips are derived from the tool key in
                                // UpdateCaptionAndTooltip, so this stored value is not read back
                                // on load.
                                case "resrcKeyBase":      // rely on this value only for determining UI captions and tooltips
                                    break;

                                case "shortcut":
						toolBase.SharedProps.Shortcut = (Shortcut)System.Enum.Parse(typeof(Shortcut), attrib.Value);
                                    break;

                                case "image":
                                    //
                                    // convert the image string into an object
                                    //
						tag.BitmapResourceName = attrib.Value;
						// The image is searched for in this manager's ResourceManager first. Only
						// if that fails is it searched for in the assemblies alone. A null result
						// is recorded in the not-found list and still assigned, so the tool has no
						// image.
						object resourceObject = QualUtilities.DetectAndConvertToResourceObject(attrib.Value, m_UsefulAssemblies, new List<ResourceManager>() { m_ResourceManager });
                                    if (resourceObject == null)
                                    {
							resourceObject = QualUtilities.DetectAndConvertToResourceObject(attrib.Value, m_UsefulAssemblies);
                                    }
                                    if (resourceObject == null)
                                    {
                                        resKeysNotFound.Add(attrib.Value);
                                    }
						toolBase.SharedProps.AppearancesSmall.Appearance.Image = resourceObject;
						// Both the small and the large appearance get the same object.
						toolBase.SharedProps.AppearancesLarge.Appearance.Image = resourceObject;  //so far assuming the same image for both appearances
                                    break;

                                case "optionSetKey":
						if (toolBase is StateButtonTool)
                                    {
							((toolBase as StateButtonTool)).OptionSetKey = attrib.Value;
                                    }
                                    break;

                                case "configTag":
						tag.FeatureConfigKeyString = attrib.Value;	// Capability Configuration
                                    break;

                                case "style":
						toolBase.SharedProps.DisplayStyle = (ToolDisplayStyle)System.Enum.Parse(typeof(ToolDisplayStyle), attrib.Value);
                                    break;

                                case "width":
						toolBase.SharedProps.Width = int.Parse(attrib.Value);
                                    break;

                                case "minwidth":
						toolBase.SharedProps.MinWidth = int.Parse(attrib.Value);
                                    break;

                                case "maxwidth":
						toolBase.SharedProps.MaxWidth = int.Parse(attrib.Value);
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Captions are applied after the attributes and before the tool enters the
                    // manager. A key without a caption resource keeps its default caption.
                    UpdateCaptionAndTooltip(toolBase, m_ResourceManager);

                    m_UltraToolbarsManager.Tools.Add(toolBase);
                }
                catch (Exception exc)
                {
                }
            }// end foreach root toolNode in defSectionXmlNode.ChildNodes

            if (resKeysNotFound.Count > 0)
            {
                StringBuilder msg = new StringBuilder();

                msg.AppendLine("The following resource keys were not found:");

                foreach (string resKey in resKeysNotFound)
                {
                    msg.AppendLine(resKey);
                }
            }
        }

        // Create a tool object based on the type of tag in the XML node.
        private static ToolBase CreateRootTool(XmlNode toolNode)
        {
            string resBaseName = toolNode.Attributes["key"].Value;

            // The element name alone decides the tool type. Any other element, including Toolbar,
            // yields null, and the callers must handle that.
            switch (toolNode.Name)
            {
                case "ButtonTool":
                    return new ButtonTool(resBaseName);

                case "StateButtonTool":
                    return new StateButtonTool(resBaseName);

                case "PopupMenuTool":
                    return new PopupMenuTool(resBaseName);

                case "PopupControlContainerTool":
                    return new PopupControlContainerTool(resBaseName);

                case "ComboBoxTool":
                    return new ComboBoxTool(resBaseName);

                case "TextBoxTool":
                    return new TextBoxTool(resBaseName);

                default:
                    return null;
            }
        }

        // Create each toolbar.
        void IQualToolbarManager.CreateToolbars()
        {
            XmlNodeList toolbarLayoutNodes = 
                m_toolbarsXml.SelectNodes("/Toolbars/ToolbarLayouts/Toolbar");

            foreach (XmlNode toolbarNode in toolbarLayoutNodes)
            {
                AddToolbar(toolbarNode);
            }
        }

        /// <summary>
        /// Recursively traverses HWUI/Toolbars/ToolbarLayouts and fills in appropriately typed tools
        /// with appropriately named instance members.
        /// </summary>
        /// <remarks>
        /// items are retrieved by unique name in the collection in HWUI/Toolbars/ToolbarLayouts,
        /// and added to the toolbars collection.
        /// </remarks>
        /// <param name="toolBarNode">Southbound XmlNode {e.g. HWUI/Toolbars/ToolbarLayouts/Toolbar}.</param>
        private void AddToolbar(XmlNode toolBarNode)
        {
            // Only Toolbar elements are handled here. The "key" attribute is required, and a
            // missing one throws.
            if (toolBarNode.Name != "Toolbar") return;

            string toolBarKey = toolBarNode.Attributes["key"].Value;

			UltraToolbar toolBarObj = new UltraToolbar(toolBarKey);

			foreach (XmlAttribute attrib in toolBarNode.Attributes)
			{
				switch (attrib.Name)
				{
					case "key":
						break;

					// The pane value is written by the dump but has no effect when loading.
					case "pane":
						break;

					case "main":
						toolBarObj.IsMainMenuBar = System.Boolean.Parse(attrib.Value);
						break;

					case "row":
						toolBarObj.DockedRow = System.Int32.Parse(attrib.Value);
						break;

					case "col":
						toolBarObj.DockedColumn = System.Int32.Parse(attrib.Value);
						break;
				}
			}

			// The toolbar is registered with the manager before its instance tools are added.
			// AddInstanceTool adds children by key to this toolbar's Tools collection.
			m_UltraToolbarsManager.Toolbars.Add(toolBarObj);

			foreach (XmlNode childNode in toolBarNode.ChildNodes)
			{
				AddInstanceTool(childNode, toolBarObj);
			}
        }

        /// <summary>
        /// Recursively add one level to a popup tool
        /// </summary>
        /// <param name="popupNode">Entry</param>
        /// <param name="tb">Exit</param>
        private void AddPopup(XmlNode popupNode, PopupMenuTool tb)
        {
            // A null tb means the popup does not exist yet and must be created and registered
            // here. A non-null tb is an existing, empty popup that only needs its items filled in.
            bool newTool = (tb == null);

            if (popupNode.Name != "PopupMenuTool") return;

            string toolKey = popupNode.Attributes["key"].Value;

            if (newTool)
            {
                tb = new PopupMenuTool(toolKey);
            }


            foreach (XmlAttribute attrib in popupNode.Attributes)
            {
                switch (attrib.Name)
                {
                    case "key":
                        break;
                }
            }

            if (newTool)
            {
                m_UltraToolbarsManager.Tools.Add(tb);
            }

            foreach (XmlNode childNode in popupNode.ChildNodes)
            {
                AddInstanceTool(childNode, tb);
            }
        }

        /// <summary>
        /// Recursively add one level of Tool instances.
        /// </summary>
        /// <param name="toolNode">Entry</param>
        /// <param name="toolCollection">Exit</param>
        private void AddInstanceTool(XmlNode toolNode, object toolCollection)
        {
            if (toolCollection == null) return;

            string toolKey;

            try
            {
                toolKey = toolNode.Attributes["key"].Value;
            }
            catch
            {
                return;
            }

            ToolBase tb;

            //
            // get the tool definition
            //
            try
            {
                // The indexer throws for an unknown key. In that case the root definition is built
                // from the layout node itself, so a layout may introduce a tool that is not
                // declared in ToolDefinitions.
                tb = m_UltraToolbarsManager.Tools[toolKey];
            }
            catch
            {
                tb = CreateRootTool(toolNode);

                UpdateCaptionAndTooltip(tb, m_ResourceManager);

                m_UltraToolbarsManager.Tools.Add(tb);
            }

            bool IncludeToolInstance = true;

            ToolBase childToolBase = null;

            //
            // link the tool definition to the toolbar, popup, appearance, etc.
            //
            switch (toolCollection.GetType().Name)
            {
                case "UltraToolbarsManager":
                    //
                    // add the registered tool def to the manager as toolbar
                    //
                    try
                    {
                        // An existing toolbar with this key is reused. Otherwise a new one is
                        // added under the tool's key.
                        UltraToolbar toolbarObj = (toolCollection as UltraToolbarsManager).Toolbars[toolKey];
                    }
                    catch
                    {
                        (toolCollection as UltraToolbarsManager).Toolbars.AddToolbar(toolKey);
                    }
                    break;

                case "UltraToolbar":
					//
					// add the registered tool def to the manager as toolbar
					//
                    try
                    {
					    ToolBase toolBaseObj = (toolCollection as UltraToolbar).Tools[toolKey];
                    }
                    catch
                    {
						// A tool already present in this toolbar is not added twice. In that case
						// childToolBase stays null and the instance attributes below are not
						// applied.
						childToolBase = (toolCollection as UltraToolbar).Tools.AddTool(toolKey);
                    }
                    break;

                case "PopupMenuTool":
                    //
                    // add the tool to the instance collection in the menu-toolbar
                    //
                    try
                    {
					    ToolBase toolBaseObj = (toolCollection as PopupMenuTool).Tools[toolKey];
                    }
                    catch
                    {
						childToolBase = (toolCollection as PopupMenuTool).Tools.AddTool(toolKey);
                    }
                    break;

                default:
                    IncludeToolInstance = false;
                    break;
            }
            //
            // add children if they were just added to the collection
            //
            if (IncludeToolInstance)
            {
                // The child nodes are added to tb, the root definition, not to the new instance.
                // Only a PopupMenuTool definition matches a case above. Children of buttons and
                // other tools fall to the default case and are ignored.
                foreach (XmlNode childNode in toolNode.ChildNodes)
                {
                    AddInstanceTool(childNode, tb);
                }
            }

            // Instance-level attributes are applied only to an instance created in this call.
            if (childToolBase != null)
            {
                foreach (XmlAttribute attrib in toolNode.Attributes)
                {
                    switch (attrib.Name)
                    {
                        case "separator":
						// A "separator" value of true starts a new group before this instance.
						childToolBase.InstanceProps.IsFirstInGroup = System.Boolean.Parse(attrib.Value);
                            break;

                        case "optionSetKey":
						if (childToolBase is StateButtonTool)
                            {
							((childToolBase as StateButtonTool)).OptionSetKey = attrib.Value;
                            }
                            break;

                        case "instanceCaption":
						childToolBase.InstanceProps.Caption = attrib.Value;
                            break;

                        case "style":
						childToolBase.InstanceProps.DisplayStyle = (ToolDisplayStyle)System.Enum.Parse(typeof(ToolDisplayStyle), attrib.Value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Figure out what to display when a client asks for a toolbar
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        UltraToolbar IQualToolbarManager.GetToolbar(string key)
        {
            //
            // see whether the requested toolbar is already populated in the manager
            //
        	try
	        {
		        UltraToolbar ut = m_UltraToolbarsManager.Toolbars[key];
	        }
	        catch
	        {
                // The key is placed into the XPath string literal unescaped, so a key must not
                // contain an apostrophe.
                XmlNode toolbarNode = 
                        m_toolbarsXml.SelectSingleNode(
                                String.Format(@"/Toolbars/ToolbarLayouts/Toolbar[@key='{0}']", key));

                if (toolbarNode == null)
                {
                    return null;
                }

                // This builds the toolbar from its layout node the first time it is requested.
                // Later requests find it in the manager.
                AddToolbar(toolbarNode);
	        }

	        return m_UltraToolbarsManager.Toolbars[key];
        }

        /// <summary>
        /// Figure out what to display when a client asks for a popup menu
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        PopupMenuTool IQualToolbarManager.GetPopupTool(string key)
        {
            // Only top-level PopupMenuTool elements under ToolbarLayouts can be requested. Any
            // other key returns null.
            XmlNode popupNode =
                m_toolbarsXml.SelectSingleNode(
                        String.Format(@"/Toolbars/ToolbarLayouts/PopupMenuTool[@key='{0}']", key));

            if (popupNode == null)
            {
                return null;
            }

            //
            // see whether the requested popup is already populated in the manager
            //			                    
            try
            {
					// The catch covers a key the manager does not hold yet. In that case a new
					// popup is created.
					PopupMenuTool tool = m_UltraToolbarsManager.Tools[key] as PopupMenuTool;

				// Items are filled in only when the popup is empty, so repeated requests do not
				// add duplicate items.
				if (tool.Tools.Count == 0)
				{
					AddPopup(popupNode, tool); //existing popup without items gets them filled in
				}
			}
			catch
			{
					AddPopup(popupNode, null);	//new request creates requested control
			}

			return m_UltraToolbarsManager.Tools[key] as PopupMenuTool;
        }

        /// <summary>
        /// Set Caption and ToolTip text values to values found in the resource files.
        /// </summary>
		/// <param name="toolBase"></param>
        /// <param name="resourceManager"></param>
        /// <remarks>
        /// For many toolbar items, the Caption displayed on the toolbar button or menu item is different from the
        /// SharedProps.Caption, which remains the same for instances of the same Tool.  The InstanceProps.Caption
        /// is set to a localized string appropriate to the displayed menu item.  If neither a localized string
        /// nor an empty string is found in ResourceManager for the "whatever" portion of
        /// "{resourceKeyPrefix}._menucaption_whatever" for a given item, the caption is taken from the xml file
        /// as a hard coded string
        ///</remarks>
        private static void UpdateCaptionAndTooltip(ToolBase toolBase, ResourceManager resourceManager)
        {
            try
            {
                // Resource names are derived from the tool key, not from its caption. For example,
                // key "Open File..." gives "{prefix}_menu_OpenFile".
                string resourceKeyBase = FormatKeyResourceStringBaseName(toolBase.Key);

                string resourceGetString = string.Format(QualTool.FormatResourceStringName_Caption, resourceKeyBase);
                if (resourceGetString == null)
                {
                    return;
                }

                //
                // CURRENTLY assumes SharedProps.Caption is the value to display, and not InstanceProps.Caption...
                //

                string fetchedValue = resourceManager.GetString(resourceGetString, System.Globalization.CultureInfo.CurrentUICulture);
                // When no caption resource exists, the tooltip and instance caption lookups are
                // skipped as well, and the tool keeps its current texts.
                if (fetchedValue == null)
                {
                    return;
                }

                toolBase.SharedProps.Caption = fetchedValue;

                resourceGetString = string.Format(QualTool.FormatResourceStringName_Tooltip, FormatKeyResourceStringBaseName(toolBase.Key));

                fetchedValue = resourceManager.GetString(resourceGetString, System.Globalization.CultureInfo.CurrentUICulture);

                // A missing or empty tooltip resource leaves the existing tooltip in place.
                if (fetchedValue != null && fetchedValue.Length > 0)
                {
                    toolBase.SharedProps.ToolTipText = fetchedValue;
                }

                // Only instance tools, such as tools on a toolbar or popup, receive an instance
                // caption. Root tools have only shared properties.
                if (!(toolBase.IsRootTool))
                {
                    resourceGetString = string.Format(QualTool.FormatResourceStringName_CaptionInstance, resourceKeyBase);

                    fetchedValue = resourceManager.GetString(resourceGetString, System.Globalization.CultureInfo.CurrentUICulture);

                    if (fetchedValue != null && fetchedValue.Length > 0)
                    {
                        toolBase.InstanceProps.Caption = fetchedValue;
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        #endregion
        
        /// <summary>
        /// Dump items in the toolbar manager object to xml
        /// </summary>
        /// <param name="ultraToolbarsMgrs"></param>
        public static void DumpMenusToXML(UltraToolbarsManager[] ultraToolbarsMgrs)
        {
            // This writes to the same file the constructor loads, replacing the current
            // definitions.
            string xmlTreePath = QualUtilities.GetQualToolbarsFilePath();  

            XmlTextWriter xmlOut = new XmlTextWriter(xmlTreePath, Encoding.UTF8);

            xmlOut.Formatting = Formatting.Indented;

            xmlOut.WriteStartDocument();
            //
            // XML workspace level start tag
            //
            xmlOut.WriteStartElement("Toolbars");

            XmlDocument tbDoc = new XmlDocument();
            tbDoc.CreateElement("RootToolDefinitions");

            // The resource file is written next to the toolbars file, as "<path>.resx".
            string resxPath = String.Format("{0}.{1}", QualUtilities.GetQualToolbarsFilePath(), "resx");

            XmlTextWriter resxWriter = new XmlTextWriter(resxPath, Encoding.UTF8);

            resxWriter.Formatting = Formatting.Indented;

            string headerPath = String.Format("{0}.{1}", QualUtilities.GetQualToolbarsFilePath(), "ResxHeader.xml");

            // The header is copied verbatim and opens the root element of the resource file. The
            // matching "</root>" is written raw at the end of this method, so the two must stay
            // paired.
            using (System.IO.StreamReader srdr = new System.IO.StreamReader(headerPath, true))
            {
                resxWriter.WriteRaw(srdr.ReadToEnd());
                srdr.Close();
                //
                // the closing tag of the resource file is written at the end of DumpMenusToXML
                //
            }

            //
            // make a list of all of tool keys for all of the ultraToolbarsMgrs in all of the workspaces
            //
            List<string> keyList = new List<string>();

            // Keys are gathered from toolbars and from popups reachable from the manager's Tools.
            // GetKeysRecursive adds each key only once.
            foreach (UltraToolbarsManager tbMgr in ultraToolbarsMgrs)
            {
                //
                // get the toolbars keys
                //
                foreach (UltraToolbar tb in tbMgr.Toolbars)
                {
                    GetKeysRecursive(tb, ref keyList);
                }

                //
                // get the Tools collection keys
                //
                foreach (ToolBase tb in tbMgr.Tools)
                {
                    PopupMenuTool pmTool = tb as PopupMenuTool;

                    if (pmTool != null)
                    {
                        GetKeysRecursive(pmTool, ref keyList);
                    }
                }
            }
            // 
            // order the keys list to make comparisons between xml versions easier
            //
            keyList.Sort();

            //
            // dump the feature keys in the ToolDefinitions section of the workspace
            //
            xmlOut.WriteStartElement("ToolDefinitions");

            foreach (string toolKey in keyList)
            {
                // A key held by several managers is written once for each manager that has it. The
                // loader keeps the first of these definitions.
                foreach (UltraToolbarsManager tbMgr in ultraToolbarsMgrs)
                {
                    try
                    {
                        ToolBase tb = tbMgr.Tools[toolKey];
                        DumpRootTool(tb, xmlOut, resxWriter);
                    }
                    catch
                    {
                        //
                        // It isn't in this manager.  Skip it.
                        //
                    }
                }
            }

            //
            // write a list of keys that are not being used
            //
            {
                List<string> unUsedKeysList = new List<string>();

                foreach (UltraToolbarsManager tbMgr in ultraToolbarsMgrs)
                {
                    //
                    // find unused keys
                    //
                    foreach (ToolBase tb in tbMgr.Tools)
                    {
                        // Tools that appear in no toolbar and no popup are written only as XML
                        // comments. The loader skips comments, so these tools are not recreated on
                        // the next load.
                        if (!keyList.Contains(tb.Key))
                        {
                            unUsedKeysList.Add(tb.Key);
                        }
                    }
                }

                unUsedKeysList.Sort();

                foreach (string strUnusdKey in unUsedKeysList)
                {
                    xmlOut.WriteComment(String.Format("Unused key: {0}", strUnusdKey));
                }

                //
                // close tag for ToolDefinitions
                //
                xmlOut.WriteEndElement();

                //
                // begin the section of the xml file that reproduces the captured layout
                //
                xmlOut.WriteStartElement("ToolbarLayouts");
            }

            //
            // for each workspace
            //
            foreach (UltraToolbarsManager tbMgr in ultraToolbarsMgrs)
            {
                System.Collections.Generic.List<string> popups = new List<string>();

                //
                // write out each toolbar and its contents
                //
                foreach (UltraToolbar tb in tbMgr.Toolbars)
                {
                    xmlOut.WriteStartElement(QualToolbarXmlElementNames.Toolbar.ToString());
                    {
                        xmlOut.WriteAttributeString("key", tb.Key);
                        xmlOut.WriteAttributeString("pane", tbMgr.DockWithinContainer.Name);
                        // The value is lowercased ("true"/"false"). This is the form read back by
                        // Boolean.Parse in AddToolbar.
                        xmlOut.WriteAttributeString("main", tb.IsMainMenuBar.ToString().ToLower());
                        xmlOut.WriteAttributeString("row", tb.DockedRow.ToString());
                        xmlOut.WriteAttributeString("col", tb.DockedColumn.ToString());

                        //
                        // write the child nodes as well
                        //
                        foreach (object obj in tb.Tools)
                        {
                            DumpToolObject(obj, xmlOut, resxWriter);

                            if (obj is PopupMenuTool)
                            {
                                popups.Add((obj as PopupMenuTool).Key);
                            }
                        }
                        xmlOut.WriteEndElement();
                    }
                }

                // Popups that are not nested in any toolbar or other popup are written as
                // top-level layout entries. These are the ones GetPopupTool can find.
                List<string> popupKeys = GetContextMenuKeys(tbMgr);

                foreach (string popupKey in popupKeys)
                {
                    PopupMenuTool popupTool = tbMgr.Tools[popupKey] as PopupMenuTool;

                    DumpToolObject(popupTool, xmlOut, resxWriter);
                }
            }// end foreach workspace

            //
            // end layouts section
            //
            xmlOut.WriteEndElement();

            //
            // end top-level section
            //
            xmlOut.WriteEndElement();

            //
            // Saves and closes the toolbars xml file.
            //
            xmlOut.Flush();
            xmlOut.Close();

            //
            // terminate the resource file
            //
            resxWriter.WriteRaw("\n</root>\n");
            resxWriter.Flush();
            resxWriter.Close();            
        }

        /// <summary>
        /// collect all keys for the toolbars manager's popup menus that are not contained in toolbars or other popup menus.
        /// </summary>
        /// <param name="tbMgr"></param>
        /// <returns></returns>
        private static List<string> GetContextMenuKeys(UltraToolbarsManager tbMgr)
        {
            // Every popup in Tools is listed first. Any popup reachable from a toolbar or from
            // inside another popup is then removed, which leaves only the free-standing context
            // menus.
            List<string> keys = new List<string>();

            foreach (ToolBase tb in tbMgr.Tools)
            {
                if (tb is PopupMenuTool)
                {
                    keys.Add(tb.Key);
                }
            }

            foreach (UltraToolbar tb in tbMgr.Toolbars)
            {
                foreach (ToolBase tb1 in tb.Tools)
                {
                    if (tb1 is PopupMenuTool)
                    {
                        // A popup placed directly on a toolbar is removed too, not only its nested
                        // popups.
                        RemovePopupMenus(tb1 as PopupMenuTool, ref keys);
                    }
                }
            }

            foreach (ToolBase tb in tbMgr.Tools)
            {
                if (tb is PopupMenuTool)
                {
                    foreach (ToolBase tb1 in (tb as PopupMenuTool).Tools)
                    {
                        if (tb1 is PopupMenuTool)
                        {
                            RemovePopupMenus(tb1 as PopupMenuTool, ref keys);
                        }
                    }
                }
            }

            keys.Sort();

            return keys;
        }

        private static void RemovePopupMenus(PopupMenuTool pmt, ref List<string> keys)
        {
            // Removal is by key, so one listed occurrence removes the entry for every place that
            // popup is used.
            if (keys.Contains(pmt.Key))
            {
                keys.Remove(pmt.Key);
            }
            foreach (ToolBase tb in pmt.Tools)
            {
                if (tb is PopupMenuTool)
                {
                    RemovePopupMenus(tb as PopupMenuTool, ref keys);
                }
            }
        }

        /// <summary>
        /// gather tool element keys recursively
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="keys"></param>
        private static void GetKeysRecursive(object tool, ref List<string> keys)
        {
            // Toolbars and tools both derive from KeyedSubObjectBase, so toolbar keys are also
            // collected into the list.
            KeyedSubObjectBase sObj = tool as KeyedSubObjectBase;

            if (sObj != null && !keys.Contains(sObj.Key))
            {
                keys.Add(sObj.Key);
            }

            PopupMenuTool pmt = tool as PopupMenuTool;

            if (pmt != null)
            {
                foreach (ToolBase tb in pmt.Tools)
                {
                    GetKeysRecursive(tb, ref keys);
                }
            }

            UltraToolbar ut = tool as UltraToolbar;

            if (ut != null)
            {
                foreach (ToolBase tb in ut.Tools)
                {
                    GetKeysRecursive(tb, ref keys);
                }
            }
        }

        /// <summary>
        /// write a root level tool description
        /// </summary>
        /// <param name="toolBase">Root level tool for type determination</param>
        /// <param name="menuXML"></param>
        /// <param name="resxXML"></param>
        private static void DumpRootTool(ToolBase toolBase, XmlTextWriter menuXML, XmlTextWriter resxXML)
        {
            // Only root tools are written as definitions. Null and instance tools produce no
            // output.
            if (toolBase == null || !(toolBase.IsRootTool)) return;

            IUIMenuTag tag = toolBase.SharedProps.Tag as IUIMenuTag;

            if (!tag.IncludeInDumpToXML)
            {
                return;
            }

            // The resource entries are written before the element. The returned base name becomes
            // "resrcKeyBase".
            string toolKey = DumpResourceStrings(toolBase, resxXML);

            QualToolbarXmlElementNames ElementName = DetermineQualXmlElementName(toolBase);

            menuXML.WriteStartElement(ElementName.ToString());

            menuXML.WriteAttributeString("key", toolBase.Key);

            menuXML.WriteAttributeString("resrcKeyBase", toolKey);

            switch (ElementName)
            {
                case QualToolbarXmlElementNames.ButtonTool:
                case QualToolbarXmlElementNames.StateButtonTool:

                    // The shortcut is written only when one is set, and as its enum name. This is
                    // the form Enum.Parse reads in AddAllRootTools.
                    if (toolBase.ShortcutResolved != Shortcut.None)
                    {
                        menuXML.WriteAttributeString("shortcut",
                                toolBase.ShortcutResolved.ToString());
                    }

                    if ((tag.BitmapResourceName != null) && (tag.BitmapResourceName != string.Empty))
                    {
                        menuXML.WriteAttributeString("image", tag.BitmapResourceName);
                    }

                    if (ElementName == QualToolbarXmlElementNames.StateButtonTool)
                    {
                        StateButtonTool stateButton = toolBase as StateButtonTool;

                        if (stateButton.OptionSetKey != string.Empty)
                        {
                            menuXML.WriteAttributeString("optionSetKey",
                                    stateButton.OptionSetKey.ToString());
                        }
                    }
                    break;

                case QualToolbarXmlElementNames.ComboBoxTool:
                    menuXML.WriteAttributeString("width",
                            toolBase.WidthResolved.ToString());
                    menuXML.WriteAttributeString("minwidth",
                            toolBase.MinWidthResolved.ToString());
                    menuXML.WriteAttributeString("maxwidth",
                            toolBase.MaxWidthResolved.ToString());
                    break;

                case QualToolbarXmlElementNames.TextBoxTool:
                    menuXML.WriteAttributeString("width",
                            toolBase.WidthResolved.ToString());
                    menuXML.WriteAttributeString("minwidth",
                            toolBase.MinWidthResolved.ToString());
                    menuXML.WriteAttributeString("maxwidth",
                            toolBase.MaxWidthResolved.ToString());
                    break;

                case QualToolbarXmlElementNames.PopupControlContainerTool:
                    menuXML.WriteAttributeString("style",
                            (toolBase.SharedProps.DisplayStyle).ToString());
                    break;

                default:
                    break;
            }

            // The configTag attribute is written only when a feature configuration key is set.
            if (tag.FeatureConfigKeyString != null && tag.FeatureConfigKeyString.Length > 0)
            {
                menuXML.WriteAttributeString(
                        "configTag", tag.FeatureConfigKeyString);    // Capability Configuration
            }

            menuXML.WriteEndElement();
        }

        /// <summary>
        /// Recursively write tool element descriptions
        /// </summary>
        /// <param name="menuObj"></param>
        /// <param name="menuXML"></param>
        /// <param name="resxXML"></param>
        private static void DumpToolObject(object menuObj, XmlTextWriter menuXML, XmlTextWriter resxXML)
        {
            if (menuObj == null) return;

            ToolBase baseObj = menuObj as ToolBase;

            // A tool with no IUIMenuTag is still written. Only a tag that explicitly excludes
            // itself suppresses output.
            IUIMenuTag tag = baseObj.SharedProps.Tag as IUIMenuTag;

            //
            // can happen in product for old keys.
            //
            if (tag != null && !tag.IncludeInDumpToXML)
            {
                return;
            }

            // Every written tool, root or instance, adds caption and tooltip entries to the
            // resource file. A key used in several places therefore produces repeated entries.
            DumpResourceStrings(menuObj, resxXML);

            //
            // figure out what we're working with here.
            //
            QualToolbarXmlElementNames ElementName = DetermineQualXmlElementName(menuObj);

            //
            // dump the appropriate xml node for the object
            //
            switch (ElementName)
            {
                case QualToolbarXmlElementNames.OptionSet:
                case QualToolbarXmlElementNames.ValueList:
                case QualToolbarXmlElementNames.ValueListItem:
                    menuXML.WriteStartElement(ElementName.ToString());
                    menuXML.WriteAttributeString("id", (menuObj as KeyedSubObjectBase).Key);
                    menuXML.WriteEndElement();
                    break;

                default:
                    menuXML.WriteStartElement(ElementName.ToString());
                    {
                        menuXML.WriteAttributeString("key", baseObj.Key);
                        // The "separator" attribute is written only when true. On load, an absent
                        // attribute leaves IsFirstInGroup at its default.
                        if (baseObj.IsFirstInGroupResolved)
                        {
                            menuXML.WriteAttributeString("separator", "true");
                        }

                        switch (ElementName)
                        {
                            case QualToolbarXmlElementNames.ButtonTool:
                            case QualToolbarXmlElementNames.StateButtonTool:
                                // Only non-empty instance captions are written, because the loader
                                // reads "instanceCaption" only for instances.
                                if (baseObj.IsRootTool == false && (baseObj.InstanceProps.Caption) != string.Empty)
                                {
                                    menuXML.WriteAttributeString("instanceCaption", baseObj.InstanceProps.Caption);
                                }

                                if (ElementName == QualToolbarXmlElementNames.StateButtonTool)
                                {
                                    StateButtonTool stateButton = baseObj as StateButtonTool;

                                    if (stateButton.OptionSetKey != string.Empty)
                                    {
                                        menuXML.WriteAttributeString("optionSetKey",
                                                stateButton.OptionSetKey.ToString());
                                    }
                                }
                                break;

                            case QualToolbarXmlElementNames.ComboBoxTool:
                                ComboBoxTool comboObj = (menuObj as ComboBoxTool);

                                ValueList vl = comboObj.ValueList;

                                // A combo box with no value list, or an empty one, gets no
                                // ValueList child element.
                                if (vl == null || vl.ValueListItems.Count == 0)
                                {
                                    break;
                                }

                                menuXML.WriteStartElement(QualToolbarXmlElementNames.ValueList.ToString());

                                foreach (ValueListItem vli in vl.ValueListItems)
                                {
                                    menuXML.WriteStartElement(QualToolbarXmlElementNames.ValueListItem.ToString());
                                    // Each item is stored by DataValue.ToString(). Display text is
                                    // not written.
                                    menuXML.WriteAttributeString("value", vli.DataValue.ToString());
                                    menuXML.WriteEndElement();
                                }

                                menuXML.WriteEndElement();
                                break;

                            case QualToolbarXmlElementNames.PopupControlContainerTool:
                                menuXML.WriteAttributeString("style",
                                        (baseObj.SharedProps.DisplayStyle).ToString());
                                break;

                            case QualToolbarXmlElementNames.PopupMenuTool:
                                // Popup contents are written recursively, so nested popups appear
                                // in full wherever they are used.
                                foreach (object obj in (menuObj as PopupMenuTool).Tools)
                                {
                                    DumpToolObject(obj, menuXML, resxXML);
                                }
                                break;

                            default:
                                break;
                        }
                        menuXML.WriteEndElement();
                    }
                    break;
            }
        }

        /// <summary>
        /// Write resource names and data, if it exists (not the case with ordinary components).
        /// Return base name for writing keys to other parts of the output xml file
        /// </summary>
        /// <param name="toolObj"></param>
        /// <param name="resxXML"></param>
        /// <returns></returns>
        static private string DumpResourceStrings(object toolObj, XmlTextWriter resxXML)
        {
            // Non-tool objects, such as toolbars, cannot be passed in, and they throw here.
            if (toolObj == null || !(toolObj is ToolBase))
            {
                throw new System.ArgumentNullException();
            }

            ToolBase tBase = toolObj as ToolBase;

            //
            // dump resource names and data to the resource info xml
            //
            string resourceKeyBase = FormatKeyResourceStringBaseName(tBase.Key);
            //
            // Caption
            //
            string captionResKeyName = string.Format(QualTool.FormatResourceStringName_Caption, resourceKeyBase);

            // The resolved caption is used, so the written text reflects instance overrides where
            // they exist.
            string captionResKeyValue = tBase.CaptionResolved;

            //
            // ToolTip
            //
            string toolTipResKeyName = string.Format(QualTool.FormatResourceStringName_Tooltip, resourceKeyBase);

            string toolTipResKeyValue = string.Empty;

            // A tooltip entry is written only when the tooltip is non-empty. A caption entry is
            // always written, even when empty.
            if (tBase.SharedProps.ToolTipText != null && tBase.SharedProps.ToolTipText.Length > 0)
            {
                toolTipResKeyValue = tBase.SharedProps.ToolTipText;

                resxXML.WriteStartElement("data");
                resxXML.WriteAttributeString("name", toolTipResKeyName);
                resxXML.WriteAttributeString("xml:space", "preserve");
                resxXML.WriteElementString("value", toolTipResKeyValue);
                resxXML.WriteEndElement();
            }

            //
            // Caption resource key and value
            //
            resxXML.WriteStartElement("data");
            {
                resxXML.WriteAttributeString("name", captionResKeyName);
                resxXML.WriteAttributeString("xml:space", "preserve");
                resxXML.WriteElementString("value", captionResKeyValue);
            }
            resxXML.WriteEndElement();
            

            return resourceKeyBase;
        }

        /// <summary>
        /// Update captions and tooltips of all tools and toolbar tools from the resource files.
        /// </summary>
        /// <param name="ultraToolbarsMgrs"></param>
        /// <param name="resourceManager"></param>
        public static void UpdateCaptionsAndTooltips(UltraToolbarsManager[] ultraToolbarsMgrs, ResourceManager resourceManager)
        {
            // Both the shared definitions and each toolbar's instances are refreshed. Popup
            // instances are reached only through their shared definitions.
            foreach (UltraToolbarsManager tbMgr in ultraToolbarsMgrs)
            {
                foreach (ToolBase tool in tbMgr.Tools)
                {
                    UpdateCaptionAndTooltip(tool, resourceManager);
                }

                foreach (UltraToolbar toolbar in tbMgr.Toolbars)
                {
                    foreach (ToolBase tool in toolbar.Tools)
                    {
                        UpdateCaptionAndTooltip(tool, resourceManager);
                    }
                }
            }
        }

        /// <summary>
        /// Given a string of custom text that is to serve as part or all of a resource string name {resourceKeyBase},
        /// format a series of underscore flagged words.
        /// </summary>
        /// <param name="caption">partial or complete text of a resource string name {resourceKeyBase}</param>
        /// <returns>partial or complete resource string name {resourceKeyBase}</returns>
        private static string FormatKeyResourceStringBaseName(string caption)
        {
            string baseName = caption;

            //
            // Toss leading and trailing space
            //
            baseName = baseName.Trim();

            // This removes spaces, '&', parentheses, '/', '\', '-' and ':'. Single dots are kept,
            // and only a run of three is removed below. For example, " Zoom In/Out... " becomes
            // "ZoomInOut", and the method returns "{ResourcePrefixFlag}_menu_ZoomInOut".
            baseName = Regex.Replace(baseName, @"[ &\(\)/\\\-:]", string.Empty);

            //
            // ...and the ellipsis
            //
            baseName = baseName.Replace("...", "");

            // A key made only of stripped characters ends up empty and throws.
            // UpdateCaptionAndTooltip swallows this error, but DumpResourceStrings lets it reach
            // the dump caller.
            if (baseName.Length == 0)
            {
                throw new Exception("FormatResourceStringBaseName encountered empty BaseName string");
            }

            baseName = String.Format("{0}_menu_{1}", QualUtilities.ResourcePrefixFlag, baseName);

            return baseName;
        }

        /// <summary>
        /// Format a valid element name in the toolXML document based on the tool type.
        /// </summary>
        /// <param name="toolObject">a tool object in the base collection</param>
        /// <returns>an toolXml element name (a tag)</returns>
        private static QualToolbarXmlElementNames DetermineQualXmlElementName(object toolObject)
        {
            // The checks run in this order, and the first type that matches decides the element
            // name.
            if (toolObject is StateButtonTool)
            {
                return QualToolbarXmlElementNames.StateButtonTool;
            }
            else if (toolObject is ButtonTool)
            {
                return QualToolbarXmlElementNames.ButtonTool;
            }
            else if (toolObject is ComboBoxTool)
            {
                return QualToolbarXmlElementNames.ComboBoxTool;
            }
            else if (toolObject is TextBoxTool)
            {
                return QualToolbarXmlElementNames.TextBoxTool;
            }
            else if (toolObject is PopupControlContainerTool)
            {
                return QualToolbarXmlElementNames.PopupControlContainerTool;
            }
            else if (toolObject is PopupMenuTool)
            {
                return QualToolbarXmlElementNames.PopupMenuTool;
            }
            else if (toolObject is UltraToolbar)
            {
                return QualToolbarXmlElementNames.Toolbar;
            }
            else
            {
                // Any object that is not one of the tool types above throws. This stops the dump
                // in progress.
                throw new ArgumentException(
                    String.Format("{0} is not an Infragistics Tool object or it is a previously unused Tool object.",
                        toolObject.GetType().ToString())); 
            }
        }

        /// <summary>
        /// Remove caption and tooltip resource lines, and for a count of 3 the two lines that follow each of them
        /// </summary>
        /// <param name="filename">path and name of the file to edit</param>
        /// <param name="lineDeleteCount">number of lines to delete for each match</param>
        public static void RemoveResourceLines(string filename, int lineDeleteCount)
        {          
            StringBuilder sb = new StringBuilder();

            using (System.IO.StreamReader rdr = new System.IO.StreamReader(filename, true))
            {
                string nextLine = rdr.ReadLine();
                try
                {
                    // The loop has no exit test of its own. At end of file ReadLine returns null,
                    // Contains then throws, and the catch below ends the read. Every line before
                    // that point has already been handled.
                    while (true)
                    {
                        if (nextLine.Contains("resource.Caption") ||
                            nextLine.Contains("resource.CustomizerCaption") ||
                            nextLine.Contains("resource.ToolTipText"))
                        {
                            // A lineDeleteCount of 1, or any value other than 3, drops only the
                            // matching line. A count of 3 also drops the two lines that follow it,
                            // which are expected to be the closing value and data tags.
                            if (lineDeleteCount != 1)
                            {
                                if (lineDeleteCount == 3)
                                {
                                    //
                                    // delete one more more lines from the input file.
                                    //
                                    nextLine = rdr.ReadLine();  // </value>
                                    nextLine = rdr.ReadLine();  // </data>
                                }

                            }
                        }
                        else
                        {
                            sb.AppendLine(nextLine);
                        }

                        nextLine = rdr.ReadLine();
                    }
                }
                catch (Exception exc)
                {
                    //
                    // end of file
                    //
                }
                rdr.Close();
            }

            // The result goes to a new file named filename + ".txt", overwritten if it exists. The
            // input file is left as it was.
            using (System.IO.StreamWriter strwr = new System.IO.StreamWriter(filename + ".txt", false))
            {
                strwr.Write(sb.ToString());
                strwr.Flush();
                strwr.Close();
            }
        }
    }
    }
