/*
 * Keeps one node's state: its data item, a dirty flag, a flag saying whether a change began here,
 * and a list of data actions that resetting the dirty flag discards.
 */
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    class StateOfNode
    {
        public StateOfNode()
        {
            m_DataActions = new List<DataAction>();
        }
        private IDataItem m_DataItem;
        public IDataItem DataItem
        {
            get { return m_DataItem; }
            set { m_DataItem = value; }
        }
        List<DataAction> m_DataActions;

        bool m_DirtyFlag;
        public bool DirtyFlag
        {
            get { return m_DirtyFlag; }
            set
            {
                m_DirtyFlag = value;
                // Only setting false clears the actions; setting true keeps any already added.
                if (value == false)
                {
                    m_DataActions.Clear();
                }

            }
        }

        bool m_InitiatedHere;
        public bool InitiatedHereFlag
        {
            get { return m_InitiatedHere; }
            set
            {
                m_InitiatedHere = value;
            }
        }
        public void AddItemActionToList(DataAction action)
        {
            m_DataActions.Add(action);
        }
        /// <summary>
        /// Returns the live list, so a caller's edits change this node's actions.
        /// </summary>
        public List<DataAction> Actions { get { return m_DataActions; } }
    }
}
