/*
 * Overlays a transparent label, docked over the whole box, that holds the hint, and shows it only
 * while the box is empty, unfocused and the hint is non-empty; setting the cue, text changes and
 * focus changes each recompute that visibility.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A text box that shows a grey hint (the cue) while it is empty and has no focus.
    /// </summary>
    public class CueTextBox : TextBox
    {
        private readonly Label m_cueLabel;

        public CueTextBox()
        {
            m_cueLabel = new Label();
            m_cueLabel.ForeColor = SystemColors.GrayText;
            m_cueLabel.BackColor = Color.Transparent;
            m_cueLabel.AutoSize = false;
            m_cueLabel.Dock = DockStyle.Fill;
            // The label covers the text area, so a click on it would not reach the box; this hands
            // focus to the box.
            m_cueLabel.Click += delegate { Focus(); };
            Controls.Add(m_cueLabel);
        }

        /// <summary>The hint shown while the box is empty.</summary>
        public string Cue
        {
            get { return m_cueLabel.Text; }
            set
            {
                m_cueLabel.Text = value;
                // Re-evaluated at once, so setting an empty cue hides the label straight away.
                UpdateCue();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            UpdateCue();
            base.OnTextChanged(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            UpdateCue();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateCue();
        }

        private void UpdateCue()
        {
            // All three must hold: typing one character hides it, and clearing the text while
            // focused keeps it hidden until focus leaves.
            m_cueLabel.Visible = TextLength == 0 && !Focused && !string.IsNullOrEmpty(m_cueLabel.Text);
        }
    }
}
