using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Keeps a copy of each control's error text, keyed by control.Name. MessageChangeEvent is
    /// raised only when that copy changes. Clear and SetError hide the base methods, so calls made
    /// through an ErrorProvider reference bypass the copy.
    /// </summary>
    public class CoreUIErrorProvider : ErrorProvider
    {
        private Dictionary<String, String> m_myDictionary = new Dictionary<string, string>();

        /// <summary>
        /// The controls this provider shows an error icon for. Mono's ErrorProvider adds an icon
        /// control to a control's parent the first time it is asked about the control, even to
        /// clear an error that was never set; panels that clear every child of a panel in a
        /// foreach would meet those new icons and grow the list without end. A clear of a control
        /// that shows no icon of this provider therefore does not reach the base provider.
        /// </summary>
        private HashSet<Control> m_marked = new HashSet<Control>();

        private event EventHandler m_messageChangeEvent;

        public CoreUIErrorProvider(ContainerControl parentControl)
            : base(parentControl)
        {
        }


        /// <summary>
        /// The event is raised only when there were messages to drop. Clearing an already empty
        /// provider raises nothing.
        /// </summary>
        public void Clear()
        {
            base.Clear();
            m_marked.Clear();
            
            if (m_myDictionary.Count > 0)
            {
                this.m_myDictionary.Clear();
                FireMessageChangeEvent(new EventArgs());
            }      
        }

        public void SetError(Control control, string message)
        {
            StringBuilder builder = new StringBuilder();
            // Each lone '&' becomes "&&&", including a trailing one. For example, "A&B" becomes
            // "A&&&B" and "A&" becomes "A&&&". Text without '&' is passed through unchanged.
            if (message.Contains("&"))
            {
                for (int i = 0; i < message.Length; i++)
                {
                    if (message[i] == '&')
                    {
                        if (i == message.Length - 1)
                        {
                            builder.Append("&&&");
                            break;
                        }

                        if (message[i + 1] == '&')
                        {
                            builder.Append("&&");
                        }
                        else
                        {
                            builder.Append("&&&");
                        }
                    }
                    else
                    {
                        builder.Append(message[i]);
                    }
                }

                message = builder.ToString();
            }

            if ((message.Length > 0 || m_marked.Contains(control)) && !(control is TabPage))
            {
                base.SetError(control, message);
                if (message.Length > 0)
                {
                    m_marked.Add(control);
                }
                else
                {
                    m_marked.Remove(control);
                }
            }

            // Controls with the same Name share one entry. An empty message removes the entry, and
            // empty text is never stored.
            if (m_myDictionary.ContainsKey(control.Name))
            {
                if (message.Length == 0)
                {
                    this.m_myDictionary.Remove(control.Name);
                    FireMessageChangeEvent(new EventArgs());
                    return;
                }

                this.m_myDictionary[control.Name] = message;
                FireMessageChangeEvent(new EventArgs());
            }
            else
            {
                if (message.Length == 0)
                {
                    // An empty message for a control with no entry changes nothing, so no event is
                    // raised.
                    return;
                }

                this.m_myDictionary.Add(control.Name, message);
                FireMessageChangeEvent(new EventArgs());
            }            
        }

        /// <summary>
        /// Mono's ErrorProvider puts a control's icon into the control's parent, and a tab page's
        /// parent (a tab control) takes only tab pages: tab pages get no icon (their tab shows
        /// the state instead); other controls are handled by the base provider.
        /// </summary>
        public new void SetIconAlignment(Control control, ErrorIconAlignment value)
        {
            if (!(control is TabPage))
            {
                base.SetIconAlignment(control, value);
            }
        }

        /// <summary>See <see cref="SetIconAlignment"/>: tab pages get no icon.</summary>
        public new void SetIconPadding(Control control, int padding)
        {
            if (!(control is TabPage))
            {
                base.SetIconPadding(control, padding);
            }
        }

        public event EventHandler MessageChangeEvent
        {
            add
            {
                this.m_messageChangeEvent += value;
            }
            remove
            {
                this.m_messageChangeEvent -= value;
            }
        }

        protected void FireMessageChangeEvent(EventArgs e)
        {
            try
            {
                // Handlers run synchronously on the caller's thread. Their exceptions propagate to
                // the caller of SetError or Clear.
                EventHelper.FireEventSynchronously(m_messageChangeEvent, new object[]
			    {
				    this, 
				    e
			    });
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns only the first message in dictionary enumeration order, or an empty string when
        /// there are no errors.
        /// </summary>
        public string MessageString
        {
            get 
            {
                foreach (string message in m_myDictionary.Values)
                {
                    return message;
                }

                return string.Empty;
            }
        }
    }
}
