namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The drop-down list of the undo (or redo) steps: the latest step first. Pointing at a step
    /// selects it and every step above it (the steps an undo of that many would take back); a
    /// click raises SelectedIndexChanged, and Count tells how many steps are selected.
    /// </summary>
    public class CoreUndoListBoxControl : UserControl
    {
        private readonly ListBox m_listBox;
        private bool m_redo;

        /// <summary>Raised when the user picks a step.</summary>
        public event EventHandler SelectedIndexChanged;

        public CoreUndoListBoxControl()
        {
            m_listBox = new ListBox();
            m_listBox.Dock = DockStyle.Fill;
            m_listBox.IntegralHeight = false;
            m_listBox.SelectionMode = SelectionMode.MultiSimple;
            m_listBox.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            m_listBox.MouseClick += new MouseEventHandler(ListBox_MouseClick);

            Controls.Add(m_listBox);
            Size = new Size(300, 150);
        }

        /// <summary>Whether the list shows redo steps.</summary>
        public bool Redo
        {
            get { return m_redo; }
            set { m_redo = value; }
        }

        /// <summary>The number of steps selected.</summary>
        public int Count
        {
            get { return m_listBox.SelectedIndices.Count; }
        }

        /// <summary>Removes every step.</summary>
        public void RemoveAll()
        {
            m_listBox.Items.Clear();
        }

        /// <summary>Shows steps (the latest first).</summary>
        public void AddList(List<string> descriptions)
        {
            if (descriptions == null)
            {
                return;
            }

            m_listBox.BeginUpdate();
            foreach (string description in descriptions)
            {
                m_listBox.Items.Add(description ?? string.Empty);
            }
            m_listBox.EndUpdate();
        }

        private void SelectThrough(int index)
        {
            m_listBox.BeginUpdate();
            for (int i = 0; i < m_listBox.Items.Count; i++)
            {
                m_listBox.SetSelected(i, i <= index);
            }
            m_listBox.EndUpdate();
        }

        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            int index = m_listBox.IndexFromPoint(e.Location);
            if (index != ListBox.NoMatches && (m_listBox.SelectedIndices.Count != index + 1 || !m_listBox.GetSelected(index)))
            {
                SelectThrough(index);
            }
        }

        private void ListBox_MouseClick(object sender, MouseEventArgs e)
        {
            int index = m_listBox.IndexFromPoint(e.Location);
            if (index == ListBox.NoMatches)
            {
                return;
            }

            SelectThrough(index);
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
