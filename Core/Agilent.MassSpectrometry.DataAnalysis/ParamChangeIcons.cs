using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The change marks of the library search and library editing panels.
    /// </summary>
    internal static class ParamChangeIcons
    {
        /// <summary>
        /// Sets the change marks of all the controls a panel holds (see the other overload).
        /// </summary>
        public static void SetChangeIcons(Control panel, IParameterSet currentPSet, IParameterSet originalPSet,
            CoreUIErrorProvider errorProvider, CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, object toolTip)
        {
            SetChangeIcons(Descendants(panel), currentPSet, originalPSet, errorProvider, changeProvider, warningProvider, toolTip);
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Marks each control whose parameter (the key in its Tag) differs between the current and
        /// the original set with the change icon, showing the original value, and clears the mark
        /// of the others. Of radio buttons that share a parameter only the checked one is marked.
        /// Controls whose Tag names no parameter of the set are left alone.
        /// </summary>
        public static void SetChangeIcons(IEnumerable<Control> controls, IParameterSet currentPSet, IParameterSet originalPSet,
            CoreUIErrorProvider errorProvider, CoreUIErrorProvider changeProvider, CoreUIErrorProvider warningProvider, object toolTip)
        {
            if (currentPSet == null || originalPSet == null)
            {
                return;
            }
            foreach (Control control in controls)
            {
                string key = control.Tag as string;
                if (!currentPSet.ContainsKey(key) || !originalPSet.ContainsKey(key))
                {
                    continue;
                }
                RadioButton radioButton = control as RadioButton;
                if (radioButton != null && !radioButton.Checked)
                {
                    changeProvider.SetError(radioButton, string.Empty);
                    continue;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(currentPSet, originalPSet, control, errorProvider, changeProvider, warningProvider,
                    originalPSet[key].ValueString, toolTip);
            }
        }
    }
}
