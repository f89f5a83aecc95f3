/*
 * Checks the parameter controls of a host dialog and reports any invalid settings in a single
 * message box. ArePsetsValid asks each control whether its current set is valid, gathers lines of
 * control name and message, and returns the combined result so the caller can decide whether to go
 * on.
 */
using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Parameters;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class HostDialogUtility
    {
        #region Methods

        public static bool ArePsetsValid(IParamControl[] paramControls, ISettingsEditorItem uiSettingsItem)
        {
            bool retval = true;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // When the settings item allows invalid parameter sets, no control is checked and the
            // method returns true with no dialog.
            if (!uiSettingsItem.AllowInvalidPSetInDialogBoxes)
            {
                foreach (IParamControl paramControl in paramControls)
                {
                    bool isValidComponent = paramControl.IsCurrentSetValid();
                    // Using &= instead of returning early checks every control, so all errors
                    // reach the message.
                    retval &= isValidComponent;
                    if (!isValidComponent)
                    {
                        UserControl control = paramControl as UserControl;
                        string message = paramControl.ErrorMessage;

						// We want to do validation on the DB selection, but can't put this logic 
						// into the param object because the param UI hasn't been created yet.
						// So here we check for the DB component case.
                        if (message == null && control.Name.Equals(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.MassHunterCpdDetails_MassFilters))
						{
							// The database set is expected at index 1 of the mass-filter control's
							// sets, and its path validation message stands in for the control's
							// own.
							if (paramControl.ParameterSets.Length > 1 && paramControl.ParameterSets[1].CurrentPSet.DisplayName.Equals(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PsetCpdDatabse))
								message = paramControl.ParameterSets[1].CurrentPSet[PSetCpdDatabase.KeyDatabasePath].ValidationMessage;
						}

                        if (message != null && message.Length > 0)
                        {
                            sb.Append(control.Name);
                            sb.Append(":");
                            sb.Append(message);
                            sb.Append(Environment.NewLine);
                        }
                    }
                }
            }
            if(!retval)
            {
                // A control can be invalid without a message, so an empty builder falls back to a
                // generic error text.
                if (sb.Length == 0)
                {
                    MessageBox.Show(Properties.Resources.Unidentified_Error, Properties.Resources.UiHostDialog_error);
                }
                else
                {
                    MessageBox.Show(sb.ToString(), Properties.Resources.UiHostDialog_error);
                }
            }
            return retval;
        }

        #endregion Methods
    }
}
