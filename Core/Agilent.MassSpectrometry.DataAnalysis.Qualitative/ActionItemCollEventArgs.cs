using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is a custom class which inherits from the EventArgs
    /// base class. It provides a strongly typed parameter
    /// to consumers that carries a collection of action items.
    /// </summary>
    public class ActionItemCollEventArgs : EventArgs
    {
        protected ActionItemCollection m_ActionItemColl;
       
        /// <summary>
        /// The collection is kept by reference, so handlers see later changes made to it.
        /// </summary>
        public ActionItemCollEventArgs(ActionItemCollection ActionItemColl)
        {
             m_ActionItemColl = ActionItemColl;
        }

        public ActionItemCollection ActionsCollection
        {
            get { return m_ActionItemColl; }            
        }
    }
}
