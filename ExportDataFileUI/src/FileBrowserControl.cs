using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win.UltraWinTree;
using Agilent.MassSpectrometry.DataAnalysis.ExportDataFileUI;
using Agilent.MassSpectrometry.DataAnalysis.ExportDataFileUI.Resources;
using System.IO;
using Agilent.MassSpectrometry.Utility;

namespace Agilent.MassSpectrometry.DataAnalysis
{  
    /// <summary>
    /// Declares the FileBrowserControl class.
    /// </summary>
    public class FileBrowserControl : System.Windows.Forms.UserControl
    {
        #region Private Variables

        // The key for the root node of the tree
        private const string m_RootNodeKey = "RootNode";

        // To store the indices of selected nodes in the Tree
        private ArrayList m_ListSelectedNodes; 

        // Indicates the Data File type to be analyzed.
        private ExportFileTypes m_FileType;

        // To store whether or not to enable the export button.
        private bool m_Active;

        // To store the last clicked node in the Tree.
        private UltraTreeNode m_LastClickedNode;

        // To store the recent clicked node in the Tree.
        private UltraTreeNode m_RecentClickedNode;

        // Stores the index of node corresponding to m_LastClickedNode
        private int m_LastClickedNodeIndex;
        
        // Stores the index of node corresponding to m_RecentClickedNode
        private int m_RecentClickedNodeIndex;
        
        // Stores index of node in array.
        private int m_NodeIndex;

        // Stores the total number of nodes in tree.
        private int m_NodeCount;

        // To store whether or not ctrl key is pressed.
        private bool m_IsCtrlKeyPressed;

        // Stores the nodes corresponding to tree
        private UltraTreeNode[] m_TreeNodes;

        // Check whether search is for directories only (true) or files only (false)
        private bool m_bDirectorySearch = true;

        #endregion

        #region Events
           #region File Double click Event
            /// <summary>
            /// Occurs when a File is double clicked.
            /// </summary>
            public event FileDoubleClickEventDelegate FileDoubleClickEvent;

            /// <summary>
            /// Represents the method that will handle the FileDoubleClick event raised by the control. 
            /// </summary>
            public delegate void FileDoubleClickEventDelegate(object sender, System.EventArgs args);
           #endregion

           #region Show Context Menu Event
            /// <summary>
            /// Occurs when the control needs a context menu.
            /// </summary>
            public event ShowContextMenuEventDelegate ShowContextMenuEvent;
        
            /// <summary>
            /// Represents the method that will handle the ShowContextMenu event raised by the control.
            /// </summary>
            public delegate void ShowContextMenuEventDelegate(object sender, System.EventArgs args);
           #endregion

           #region Nodes Selection Event
            /// <summary>
            /// Occurs when no node or single node is selected
            /// </summary>
            public event NodesSelectionEventDelegate NodesSelectionEvent;
        
            /// <summary>
            /// Represents the method that will handle the NodesSelection event raised by the control
            /// </summary>
            public delegate void NodesSelectionEventDelegate(object sender, System.EventArgs args);
           #endregion
        #endregion

        #region Public Properties
            #region FileType
        /// <summary>
        /// Gets or sets the file type for the tool.
        /// </summary>
        /// Type: <see cref="ExportFileTypes"/>
        [System.ComponentModel.Browsable(false)]
        public ExportFileTypes FileType
        {
            get
            {
                return m_FileType;
            }

            set
            {
                m_FileType = value;
            }
        }
            #endregion

            #region Active
        /// <summary>
        /// Gets or sets whether or not to enable the export button.
        /// </summary>
        /// Type: <see cref="System.Boolean"/>
        [System.ComponentModel.Browsable(false)]
        public bool Active
        {
            get
            {
                return m_Active;
            }

            // Setting Active also enables or disables the whole control.
            set
            {
                m_Active = value;
                Enabled = m_Active;
            }
        }
            #endregion

            #region CurrentlyExpandedFolders
        
        private List<string> m_currentlyExpandedFolders;

        /// <summary>
        /// A list of currently expanded folders. These folders will be restored as expanded the next time the component is displayed.
        /// </summary>
        [Browsable(false)]
        public List<string> CurrentlyExpandedFolders
        {
            get
            {
                return m_currentlyExpandedFolders;
            }
            // The new folders are merged into the existing list rather than replacing it. Paths
            // that no longer exist are pruned, and each remaining path is then created in the tree
            // and expanded.
            set
            {
                foreach (var val in value)
                {
                    if (!m_currentlyExpandedFolders.Contains(val))
                    {
                        m_currentlyExpandedFolders.Add(val);
                    }
                }

                // m_GeneralNodesList is scratch space here, and is cleared before collecting
                // missing paths so earlier results are not reused.
                m_GeneralNodesList.Clear();

                foreach (var val in m_currentlyExpandedFolders)
                {
                    // With the separator the key of a drive's node ("" for the Unix root "/") names its root folder.
                    if (!Directory.Exists(val + Path.DirectorySeparatorChar))
                    {
                        m_GeneralNodesList.Add(val);
                    }
                }
                foreach (var val in m_GeneralNodesList)
                {
                    if (m_currentlyExpandedFolders.Contains(val))
                    {
                        m_currentlyExpandedFolders.Remove(val);
                    }
                }


                if (m_currentlyExpandedFolders != null)
                {
                    foreach (var nodePath in m_currentlyExpandedFolders)
                    {
                        AddNodesIntoTree(nodePath, true);
                        // Setting Expanded raises BeforeExpand, which loads the folder's children
                        // and sets the open image.
                        m_TreeFiles.GetNodeByKey(nodePath).Expanded = true;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FileBrowserControl"/> class.
        /// </summary>
        public FileBrowserControl()
        {
            InitializeComponent();
            InitializeTreeView();
            FileType = ExportFileTypes.DReprocess;
            Active = true;
            // The selection list and the expanded-folder list are created after
            // InitializeTreeView. Nothing in the drive load touches them.
            m_ListSelectedNodes = new ArrayList();
            m_currentlyExpandedFolders = new List<string>();
            m_GeneralNodesList = new List<string>();
            m_IsCtrlKeyPressed = false;

            m_TreeFiles.BeforeExpand += new BeforeNodeChangedEventHandler(OnBeforeTreeNodeIsExpanded);
            m_TreeFiles.AfterCollapse += new AfterNodeChangedEventHandler(OnAfterTreeNodeIsCollapsed);
            m_TreeFiles.MouseDown += new MouseEventHandler(OnMouseDown);
            m_TreeFiles.BeforeSelect += new BeforeNodeSelectEventHandler(OnBeforeNodeSelection);
        }

        #endregion

        #region File List Selection and File Retrieval

        /// <summary>
        /// Function to Initialize Tree View with Drive Nodes.
        /// </summary>
        private void InitializeTreeView()
        {
            // A node's FullPath (its texts joined) is its key, a path of the platform.
            m_TreeFiles.PathSeparator = Path.DirectorySeparatorChar.ToString();
            // Only fixed, CD-ROM and removable drives get a node. Each drive node's key is the
            // drive name without its trailing separator, so "C:\" becomes "C:", and LoadFiles and
            // AddNodesIntoTree rely on that key form.
            DriveInfo[] drives = DriveInfo.GetDrives();  // Fetches the logical drives
              foreach (DriveInfo drive in drives)
              {
                  // Initially only fixed drives, CD-ROMs and removable drives will be loaded to the tree node
                  if (drive.DriveType.Equals(DriveType.Fixed) || drive.DriveType.Equals(DriveType.CDRom) || drive.DriveType.Equals(DriveType.Removable))
                  {
                      DirectoryInfo directoryInfo = new DirectoryInfo(drive.Name);
                      // A fixed drive whose root attributes equal exactly Directory is skipped;
                      // any other attribute combination, or a non-fixed drive, is listed. The
                      // attributes are read before the node is created.
                      // A Unix file system root ("/") has no attribute but Directory and is listed.
                      if (!(drive.DriveType.Equals(DriveType.Fixed) && directoryInfo.Attributes.Equals(System.IO.FileAttributes.Directory))
                          || drive.Name == Path.DirectorySeparatorChar.ToString())
                      {
                          string nodeName = drive.Name;
                          // Adding Drive Nodes
                          m_TreeFiles.Nodes.Add(nodeName.Substring(0, nodeName.Length - 1));
                          m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).LeftImages.Clear();
                          m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).Tag = false;
                          m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).LeftImages.Add(Resource.CloseData);
                          m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).Text = nodeName.Substring(0, nodeName.Length - 1);
                          // Tag false marks the drive as not loaded yet. The "Dummy"+FullPath
                          // child only makes the tree draw a plus sign; LoadFiles removes it once
                          // real children exist.
                          m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).Nodes.Add("Dummy" + m_TreeFiles.GetNodeByKey(nodeName.Substring(0, nodeName.Length - 1)).FullPath);
                      }
                  }
              }
        }
        /// <summary>
        /// Function to Check whether the drive is logical drive .
        /// </summary>
        private bool CheckForLogicalDrive(string dir)
        {
            string[] drives = Directory.GetLogicalDrives();
            foreach (string str in drives)
            {
                if (str.Equals(dir))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Function to Add File or directory Nodes in the respective nodes.
        /// </summary>
        /// <param name="searchDir"></param>
        /// <param name="forceSearch"></param>
        private void LoadFiles(string searchDir, bool forceSearch)
        {
            // Set when listing the folder threw, which skips adding children.
            bool fileAccessFailed = false;

            string[] files = null;

            string[] directories = null;

            string nodeKey = searchDir.Substring(0, searchDir.Length - 1);

            if (m_TreeFiles.GetNodeByKey(nodeKey) != null)
            {
                if (Convert.ToBoolean(m_TreeFiles.GetNodeByKey(nodeKey).Tag) && !forceSearch)
                {
                    return;
                }
            }

            try
            {
                // A forced reload drops all children first, including the dummy, so the dummy
                // check at the end is skipped when forceSearch is true.
                if (forceSearch && (m_TreeFiles.GetNodeByKey(nodeKey) != null))
                {
                    m_TreeFiles.GetNodeByKey(nodeKey).Nodes.Clear();
                }
                if (Directory.Exists(searchDir) || CheckForLogicalDrive(searchDir))
                {
                    // The following loop is for first level nodes of the tree
                    // for incremental file searching, first search file/directory starting from root
                    string fileFilter = GetExtension();
                    // The filter comes from GetExtension and depends on FileType; directories are
                    // always listed unfiltered.
                    files = Directory.GetFiles(searchDir, fileFilter);
                    directories = Directory.GetDirectories(searchDir);
                    if (m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)) != null)
                    {
                        // Tag is set to true only after both listings succeeded, so a failed
                        // listing does not mark the folder as loaded on this path.
                        m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Tag = true;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (UnauthorizedAccessException)
            {
                fileAccessFailed = true;
                m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Tag = true;
                if (m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes.Count > 0 && m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Key.Equals("Dummy" + m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).FullPath))
                {
                    m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Remove();
                }
            }
            catch (System.IO.IOException)
            {
                fileAccessFailed = true;
                m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Tag = true;
                if (m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes.Count > 0 && m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Key.Equals("Dummy" + m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).FullPath))
                {
                    m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Remove();
                }
            }
            // Files are added before directories, so within one folder the files appear first.
            if (!fileAccessFailed)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    AddNodesIntoTree(files[i], false);
                }
                for (int i = 0; i < directories.Length; i++)
                {
                    AddNodesIntoTree(directories[i], true);
                }
                
                // Removes the dummy only if it is still the first child. When real children were
                // added, the dummy stays first because it was added earlier.
                if (!forceSearch && m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Key.Equals("Dummy" + m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).FullPath))
                {
                    m_TreeFiles.GetNodeByKey(searchDir.Substring(0, searchDir.Length - 1)).Nodes[0].Remove();
                }
            }
        }

        /// <summary>
        /// Adds the nodes into the tree.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="isDir">if set to <c>true</c> [is dir].</param>
        private void AddNodesIntoTree(string path, bool isDir)
        {
            // file implementation
            path += Path.DirectorySeparatorChar;
            int startIndex = 0, subPathLength= 0;
            int parentLevel = -1;
            // parentSequence holds the child index at each depth from the root down to the current
            // parent. Paths deeper than 100 segments overflow it.
            int[] parentSequence = new int[100];

            // 0 is valid index for TreeView, Set -1 to initialize
            for (int i = 0; i < parentSequence.Length; i++)
                parentSequence[i] = -1;
            // The appended separator guarantees that the last segment ends on a separator, so
            // startIndex reaches exactly path.Length.
            while (startIndex != path.Length)
            {
                // start level increment loop
                while (path[subPathLength] != Path.DirectorySeparatorChar && subPathLength != path.Length - 1) // get first directory 
                    subPathLength++;

                // Create subpath for a directory
                string sNodeText = path.Substring(startIndex, subPathLength - startIndex);

                // A value of -1 at position 0 means no segment has been placed yet, so this
                // segment is a root-level node, normally a drive.
                if (parentSequence[0] == -1)//create root
                {
                    // first check if node is already exisiting in tree
                    if (m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength))==null)
                    {// new node addition
                        if (isDir)
                        {
                            // Hidden directories are not added, but the index lookup below still
                            // runs. IsValidDir receives the full path, so it checks the whole
                            // path, not this segment.
                            if (IsValidDir(path))
                            {
                                m_TreeFiles.Nodes.Add(path.Substring(0, subPathLength));
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Text = sNodeText;
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Tag = false;
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Clear();
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Add(Resource.CloseData);
                                //To show the plus sign
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).Nodes.Add("Dummy" + m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).FullPath);
                            }
                        }
                        else
                        {
                            m_TreeFiles.Nodes.Add(path.Substring(0, subPathLength));
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Tag = false;
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Text = sNodeText;
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Clear();
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Add(Resource.ExportFile);
                        }
                    }
                    parentLevel++;
                    // Records where this segment sits so the next segment can find its parent by
                    // index.
                    parentSequence[parentLevel] = m_TreeFiles.Nodes.IndexOf(path.Substring(0, subPathLength));
                }
                else
                {
                    UltraTreeNode parentNode = null;
                    // Walks down from the root using the stored indices to reach the node that
                    // will hold the next segment.
                    for (int i = 0; i <= parentLevel; i++)
                    {
                        if (i == 0)
                        {
                            parentNode = m_TreeFiles.Nodes[parentSequence[i]];
                        }
                        else
                        {
                            parentNode = parentNode.Nodes[parentSequence[i]];
                        }
                    }
                    // first check if node is already exisiting in tree
                    if (m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength))==null)
                    {// new node addition
                        if (isDir)
                        {
                            if (IsValidDir(path))
                            {
                                parentNode.Nodes.Add(path.Substring(0, subPathLength));
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).Text = sNodeText;
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Tag = false;
                                // Unlike the root branch, LeftImages is not cleared before the
                                // closed-folder image is added.
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Add(Resource.CloseData);
                                //To show the plus sign
                                m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).Nodes.Add("Dummy" + m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).FullPath);
                            }
                        }
                        else
                        {
                            parentNode.Nodes.Add(path.Substring(0, subPathLength));
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).Tag = false;
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength)).Text = sNodeText;
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Clear();
                            m_TreeFiles.GetNodeByKey(path.Substring(0, subPathLength).ToString()).LeftImages.Add(Resource.ExportFile);
                        }
                    }
                    parentLevel++;
                    parentSequence[parentLevel] = parentNode.Nodes.IndexOf(path.Substring(0, subPathLength));
                }// finished first level node creation

                // Skips past the separator so the next segment starts on its first character.
                startIndex = subPathLength + 1;

                subPathLength = startIndex;
            }
        }

        /// <summary>
        /// Determines whether the specified dir path is valid dir or not.
        /// </summary>
        /// <param name="dirPath">The dir path.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid dir] [the specified dir path]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidDir(string dirPath)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            // A drive root is always valid. Any other path is rejected when its attribute text
            // contains "Hidden".
            if (!this.CheckForLogicalDrive(dirPath) && dirInfo.Attributes.ToString().Contains("Hidden"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Highlights the selected nodes in tree view.
        /// </summary>
        private void PaintSelectedNodes()
        {
            foreach (UltraTreeNode nodeSelected in m_ListSelectedNodes)
            {
                nodeSelected.Override.NodeAppearance.BackColor = SystemColors.Highlight;
                nodeSelected.Override.NodeAppearance.ForeColor = SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Returns the file extension based on the Export Data File Type selected.
        /// </summary>
        /// <returns>File Extension for search</returns>
        private string GetExtension()
        {
            string searchFile;
            switch (FileType) 
            {
                case ExportFileTypes.DReprocess:
                case ExportFileTypes.DRefDbBuild:
                // The export program sets its export file type here: each reads data folders.
                case ExportFileTypes.CSV:
                case ExportFileTypes.TOF_CSV:
                case ExportFileTypes.MZXML:
                case ExportFileTypes.MZML:
                    searchFile = ".D";
                    break;
                default:
                    searchFile = "";
                    break;
            }
            return searchFile;
        }
        #endregion
        #region Tree View Events
        /// <summary>
        /// Deslects the already selected nodes.
        /// </summary>
        private void DeselectNodes()
        {
            foreach (UltraTreeNode nodeSelected in m_ListSelectedNodes)
            {
                nodeSelected.Override.NodeAppearance.ForeColor = Color.Black;
                nodeSelected.Override.NodeAppearance.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Processes the Normal click on the Node
        /// </summary>
        private void ProcessNormalClick()
        {
            if (m_ListSelectedNodes.Count == 0)
            {
                m_ListSelectedNodes.Add(m_RecentClickedNode);
                PaintSelectedNodes();
            }
            else
            {
                DeselectNodes();
                m_ListSelectedNodes.Clear();
                m_ListSelectedNodes.Add(m_RecentClickedNode);
                PaintSelectedNodes();
            }
        }

        /// <summary>
        /// Processes the Ctrl + Click on the Node.
        /// </summary>
        private void ProcessCtrlClick()
        {
            UltraTreeNode selectedNode = m_RecentClickedNode;
            if (m_ListSelectedNodes.Contains(selectedNode))
            {
                UltraTreeNode selectedNodeToBeUnselected = (UltraTreeNode)m_ListSelectedNodes[m_ListSelectedNodes.IndexOf(selectedNode)];
                selectedNodeToBeUnselected.Override.NodeAppearance.ForeColor = Color.Black;
                selectedNodeToBeUnselected.Override.NodeAppearance.BackColor = Color.White;
                m_ListSelectedNodes.RemoveAt(m_ListSelectedNodes.IndexOf(selectedNode));
            }
            else
            {
                m_ListSelectedNodes.Add(selectedNode);
                PaintSelectedNodes();
            }
        }

        /// <summary>
        /// Adds the nodes to the selection list after processing shift click.
        /// </summary>
	    private void AddNodesInSelectionList()
	    {
            if (m_LastClickedNodeIndex > m_RecentClickedNodeIndex)
            {
                for (int index = m_RecentClickedNodeIndex; index <= m_LastClickedNodeIndex; index++)
                {
                    if (!m_ListSelectedNodes.Contains(m_TreeNodes[index]))
                    {
                        if (m_TreeNodes[index].IsInView)
                        {
                            m_ListSelectedNodes.Add(m_TreeNodes[index]);
                        }
                    }
                }
            }
            else
            {
                for (int index = m_LastClickedNodeIndex; index <= m_RecentClickedNodeIndex; index++)
                {
                    if (!m_ListSelectedNodes.Contains(m_TreeNodes[index]))
                    {
                        if (m_TreeNodes[index].IsInView)
                        {
                            m_ListSelectedNodes.Add(m_TreeNodes[index]);
                        }
                    }
                }
            }
	    }
        
        /// <summary>
        /// Returns the index of requested node.
        /// </summary>
        private int GetIndexOfNodeInArray(UltraTreeNode node)
        {
            int index = 0;
            for (; index < m_NodeCount; index++)
            {
                if (m_TreeNodes[index].Equals(node))
                {
                    return index;
                }
            }
            return index;
        }

        /// <summary>
        /// Stores all the child nodes of parent node in array.
        /// </summary>
        private void GetNodesOfParent(UltraTreeNode parentNode)
        {
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                m_TreeNodes[m_NodeIndex] = parentNode.Nodes[i];
                m_NodeIndex++;
                GetNodesOfParent(parentNode.Nodes[i]);
            }
        }

        /// <summary>
        /// Stores all the nodes of tree in an array.
        /// </summary>
        private void StoreNodesInArray()
        {
            // GetNodeCount(true) counts all descendants, including dummy and collapsed children,
            // so the array size matches what the recursive fill writes.
            m_NodeCount = m_TreeFiles.GetNodeCount(true);
            m_TreeNodes = new UltraTreeNode[m_NodeCount];
            m_NodeIndex = 0;
            //stores all the parent nodes in tree as they are first level visibles by default
            for (int i = 0; i < m_TreeFiles.Nodes.Count; i++)
            {
                m_TreeNodes[m_NodeIndex] = m_TreeFiles.Nodes[i];
                m_NodeIndex++;
                GetNodesOfParent(m_TreeFiles.Nodes[i]);
            }
        }

        /// <summary>
        /// Processes the Shift click on the Node.
        /// </summary>
        private void ProcessShiftClick()
        {
            // decision 1 means nothing is selected, so only the anchor is selected. 2 means the
            // previous click used Ctrl, so the selection is replaced by the range. 3 means the
            // anchor is selected and the target is not, so the range is added. 4 means both are
            // selected, so the range is shrunk. Any other case changes nothing but repaint.
            int decision = 0;
            StoreNodesInArray();
            m_LastClickedNodeIndex = GetIndexOfNodeInArray(m_LastClickedNode);
            m_RecentClickedNodeIndex = GetIndexOfNodeInArray(m_RecentClickedNode);

            if (m_ListSelectedNodes.Count == 0)
            {
                decision = 1;
            }
            else if (m_IsCtrlKeyPressed)
            {
                decision = 2;
                // Ctrl state is consumed by one shift click, so the next shift click is judged on
                // selection state alone.
                m_IsCtrlKeyPressed = false;
            }
            else if(m_ListSelectedNodes.Contains(m_LastClickedNode) && !m_ListSelectedNodes.Contains(m_RecentClickedNode))
            {
                decision = 3;
            }
            else if (m_ListSelectedNodes.Contains(m_LastClickedNode) && m_ListSelectedNodes.Contains(m_RecentClickedNode))
            {
                decision = 4;
            }

            switch (decision)
            {
                case 1:
                    {
                        m_ListSelectedNodes.Add(m_LastClickedNode);
                        break;
                    }
                case 2:
                    {
                        DeselectNodes();
                        m_ListSelectedNodes.Clear();
                        AddNodesInSelectionList();
                        break;
                    }
                case 3:
                    {
                        AddNodesInSelectionList();
                        break;
                    }
                case 4:
                    {
                        DeselectNodes();
                        // DeselectNodes repaints every selected node white first.
                        // PaintSelectedNodes below then repaints only the nodes that remain in the
                        // list.
                        RemoveNodesFromSelectionList();
                        break;
                    }
                default:
                    break;
            }
            PaintSelectedNodes();
        }

        /// <summary>
        /// Removes the nodes from selection list on which shift click is pressed.
        /// </summary>
	    private void RemoveNodesFromSelectionList()
	    {
            if (m_LastClickedNodeIndex > m_RecentClickedNodeIndex)
            {
                for (int index = m_RecentClickedNodeIndex + 1; index <= m_LastClickedNodeIndex; index++)
                {
                    m_ListSelectedNodes.Remove(m_TreeNodes[index]);
                }
            }
            else
            {
                for (int index = m_LastClickedNodeIndex; index < m_RecentClickedNodeIndex; index++)
                {
                    m_ListSelectedNodes.Remove(m_TreeNodes[index]);
                }
            }
	    }
	    #endregion
        #region TreeView Refresh and Node File Extraction

        /// <summary>
        /// Refresh tree view to keep the tool uptodate.
        /// </summary>
        public void RefreshTreeView()
        {
            StoreNodesInArray();
            foreach (UltraTreeNode Pnode in m_TreeNodes)
            {
                if (Convert.ToBoolean(Pnode.Tag))
                {
                    for (int i = Pnode.Nodes.Count - 1; i >= 0; i--)
                    {
                        UltraTreeNode Cnode = Pnode.Nodes[i];
                        if (!Directory.Exists(Cnode.Key) && !File.Exists(Cnode.Key))
                        {
                            Pnode.Nodes.Remove(Cnode);
                        }
                    }
                }
            }

            // The array is rebuilt because the first pass changed the tree.
            StoreNodesInArray();
            foreach (UltraTreeNode node in m_TreeNodes)
            {
                if (Convert.ToBoolean(node.Tag))
                {
                    LoadFiles(node.Key + Path.DirectorySeparatorChar, true);
                }
            }
            // Assigning the list to itself runs the setter. That drops folders that no longer
            // exist and re-expands the rest.
            CurrentlyExpandedFolders = m_currentlyExpandedFolders;
            DeselectNodes();
            m_ListSelectedNodes.Clear();
            m_LastClickedNode = null;
            m_RecentClickedNode = null;

            OnNodesSelection();
        }

        /// <summary>
        /// Determines whether node actually exist or not.
        /// </summary>
        /// <param name="node"></param>
        /// <returns>true if node exists otherwise false</returns>
        private bool IsNodeExists(UltraTreeNode node)
        {
            // With the separator the key of a drive's node ("C:", or "" for the Unix root "/")
            // names its root folder.
            if (!Directory.Exists(node.Key + Path.DirectorySeparatorChar))
            {
                if (File.Exists(node.Key))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Retrieves the list of directories selected for batch processing.
        /// </summary>
        /// <returns>Directories selected</returns>
        public ArrayList GetSelectedFiles()
        {

            string extension = GetExtension();
            ArrayList retrievedList = new ArrayList();
            foreach (UltraTreeNode PNode in m_ListSelectedNodes)
            {
                if (IsNodeExists(PNode))
                {
                    if (Directory.Exists(PNode.FullPath + Path.DirectorySeparatorChar) || CheckForLogicalDrive(PNode.FullPath + Path.DirectorySeparatorChar))
                    {
                        if (m_bDirectorySearch && PNode.FullPath.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
                        {
                            retrievedList.Add(PNode.Key);
                        }

                        if (!Convert.ToBoolean(PNode.Tag))
                        {
                            LoadFiles(PNode.FullPath + Path.DirectorySeparatorChar, false);
                        }
                        foreach (UltraTreeNode node in PNode.Nodes)
                        {
                            if (m_bDirectorySearch)
                            {
                                if (node.FullPath.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    retrievedList.Add(node.Key);
                                }
                            }
                            else
                            {
                                if (File.Exists(node.FullPath + Path.DirectorySeparatorChar))
                                {
                                    retrievedList.Add(node.Key);
                                }
                            }
                        }
                    }
                    else
                    {
                        retrievedList.Add(PNode.Key);
                    }
                }
            }
            return retrievedList;
        }
        
        #endregion

        #region Public Methods and Component Events
        /// <summary>
        /// Refreshes the files.
        /// </summary>
        public void RefreshFiles()
        {
            RefreshTreeView();
        }
        #endregion
        #region Events running the component
        /// <summary>
        /// Executes the OnBeforeNodeSelection event of the m_TreeFiles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTree.BeforeSelectEventArgs"/> instance containing the event data.</param>
        private void OnBeforeNodeSelection(object sender, BeforeSelectEventArgs e)
        {
            e.Cancel = true;
            if (m_LastClickedNode == null && m_RecentClickedNode == null)
            {
                m_LastClickedNode = e.NewSelections[0];
                m_RecentClickedNode = m_LastClickedNode;
            }
            else
            {
                m_LastClickedNode = m_RecentClickedNode;
                m_RecentClickedNode = e.NewSelections[0];
            }

            // Modifiers are compared for exact equality, so a click with Ctrl+Shift or Alt held
            // only updates the anchor nodes and reports the selection.
            if (Control.ModifierKeys == Keys.None)
            {
                ProcessNormalClick();
            }

            if (Control.ModifierKeys == Keys.Control)
            {
                m_IsCtrlKeyPressed = true;
                ProcessCtrlClick();
            }

            if (Control.ModifierKeys == Keys.Shift)
            {
                ProcessShiftClick();
            }
            OnNodesSelection();
        }

        /// <summary>
        /// Called when a node is about to expand.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTree.CancelableNodeEventArgs"/> instance containing the event data.</param>
        private void OnBeforeTreeNodeIsExpanded(object sender, CancelableNodeEventArgs e)
        {
            if (IsNodeExists(e.TreeNode))
            {
                if (Directory.Exists(e.TreeNode.Key + Path.DirectorySeparatorChar) || CheckForLogicalDrive(e.TreeNode.Key + Path.DirectorySeparatorChar))
                {
                    if (!m_currentlyExpandedFolders.Contains(e.TreeNode.Key))
                    {
                        m_currentlyExpandedFolders.Add(e.TreeNode.Key);
                    }

                    LoadFiles(e.TreeNode.Key + Path.DirectorySeparatorChar, false);
                    e.TreeNode.LeftImages.Clear();
                    e.TreeNode.LeftImages.Add(Resource.OPEN);
                }
                else
                {
                    FileDoubleClickEventArguments fileDCEventArgs = new FileDoubleClickEventArguments();
                    fileDCEventArgs.filePath = e.TreeNode.Key;
                    EventHelper.FireEventSynchronously(this.FileDoubleClickEvent, new object[] { this, fileDCEventArgs });
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Called after a node is collapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTree.NodeEventArgs"/> instance containing the event data.</param>
        private void OnAfterTreeNodeIsCollapsed(object sender, NodeEventArgs e)
        {
            if (Directory.Exists(e.TreeNode.Key + Path.DirectorySeparatorChar) || CheckForLogicalDrive(e.TreeNode.Key + Path.DirectorySeparatorChar))
            {
                if (m_currentlyExpandedFolders.Contains(e.TreeNode.Key))
                {
                    m_currentlyExpandedFolders.Remove(e.TreeNode.Key);
                }
                e.TreeNode.LeftImages.Clear();
                e.TreeNode.LeftImages.Add(Resource.CloseData);
            }

            else
            {
                if (File.Exists(e.TreeNode.Key))
                {
                    FileDoubleClickEventArguments fileDCEventArgs = new FileDoubleClickEventArguments();
                    fileDCEventArgs.filePath = e.TreeNode.Key;
                    EventHelper.FireEventSynchronously(this.FileDoubleClickEvent, new object[] { this, fileDCEventArgs });
                }
                else
                {
                    e.TreeNode.LeftImages.Clear();
                    e.TreeNode.LeftImages.Add(Resource.CloseData);
                }
            }
        }

        /// <summary>
        /// Called when mouse down is pressed on a node.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Right)) 
            {
                ShowFileBrowserContextMenuEventArguments ShowFileBrowserCMEventArgs = new ShowFileBrowserContextMenuEventArguments();
                Point p = new Point(e.X, e.Y);
                // The point is converted to screen coordinates so the host can place a context
                // menu directly.
                Point pp = m_TreeFiles.PointToScreen(p);
                ShowFileBrowserCMEventArgs.location = pp;
                EventHelper.FireEventSynchronously(this.ShowContextMenuEvent, new object[] { this, ShowFileBrowserCMEventArgs });
            }
        }

        /// <summary>
        /// Called when node selection is made and to manage the availability of Export button on Export Tool.
        /// </summary>
        private void OnNodesSelection()
        {
            NodesSelectionEventArguments nodesSelectionEventArgs = new NodesSelectionEventArguments();
            if (m_ListSelectedNodes.Count == 1)
            {
                nodesSelectionEventArgs.AnyNodeSelected = true;
                EventHelper.FireEventSynchronously(this.NodesSelectionEvent, new object[] { this, nodesSelectionEventArgs });
            }
            if (m_ListSelectedNodes.Count == 0)
            {
                nodesSelectionEventArgs.AnyNodeSelected = false;
                EventHelper.FireEventSynchronously(this.NodesSelectionEvent, new object[] { this, nodesSelectionEventArgs });
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If true, the method releases all resources; otherwise, releases only unmanaged resources</param>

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
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// To store the drives textual information.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTree m_TreeFiles;

        /// <summary>
        /// To store the generic non existent directories.
        /// </summary>
        private List<string> m_GeneralNodesList;

        /// <summary>
        /// Method to initialize the Tree Control as a whole.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override treeOverride1 = new Infragistics.Win.UltraWinTree.Override();

            m_TreeFiles = new Infragistics.Win.UltraWinTree.UltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.m_TreeFiles)).BeginInit();
            this.SuspendLayout();

            // 
            // m_TreeFiles
            // 
            this.m_TreeFiles.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.m_TreeFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TreeFiles.HideSelection = false;
            this.m_TreeFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_TreeFiles.Location = new System.Drawing.Point(0, 0);
            this.m_TreeFiles.Name = "m_TreeFiles";
            treeOverride1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.m_TreeFiles.Override = treeOverride1;
            this.m_TreeFiles.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.None;
            this.m_TreeFiles.Size = new System.Drawing.Size(303, 940);
            this.m_TreeFiles.TabIndex = 0;

            // 
            // DataFileBrowserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.m_TreeFiles);
            this.Name = "DataFileBrowserControl";
            this.Size = new System.Drawing.Size(303, 940);

            ((System.ComponentModel.ISupportInitialize)(this.m_TreeFiles)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }  
}
