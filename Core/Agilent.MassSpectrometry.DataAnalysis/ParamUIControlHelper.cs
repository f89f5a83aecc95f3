using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.ErrorReporting;
using Agilent.MassSpectrometry.Parameters;
using Agilent.MassSpectrometry.DataStorage;
using Agilent.MassSpectrometry.BaseError;
using System.ComponentModel;
using Agilent.MassSpectrometry.CoreTypes;



namespace Agilent.MassSpectrometry.DataAnalysis
{
	public class ParamUIControlHelper
	{

		/// <summary>
		/// default ctor
		/// </summary>
		public ParamUIControlHelper()
		{
		}

		/// <summary>
		/// determines if the parameter contained in the Tag property of the specified control contains a valid value
		/// if it is, then that control is colored correctly
		/// if it is not, then that control is colored as having an invalid value with a message to go along with it
		/// </summary>
		/// <param name="paramControl">the control whose Tag contains the string of the parameter to investigate
		/// for correct value</param>
		/// <param name="paramSet">the parameter set to investigate for correct value</param>
		/// <param name="errProvider">the error provider to use</param>
		/// <param name="errorMessage">OUT the message to give to the user if the method fails due to an invalid
		/// value; "" if the parameter had a valid value</param>
		/// <returns>true if the passed control contains the name of a parameter that currently has a valid value
		/// false if it is not</returns>
		public static bool IsValidParameter(Control paramControl, IParameterSet paramSet, ErrorProvider errProvider, out string errorMessage)
		{
			errorMessage = "";
			// Tag must be set and must name a key in paramSet, or this throws. Note that the valid
			// branch clears the error text but leaves BackColor as it was.
			if (!(paramSet[paramControl.Tag.ToString()].IsValid))
			{
				errorMessage = paramSet[paramControl.Tag.ToString()].ValidationMessage;
				errProvider.SetError(paramControl, errorMessage);
				paramControl.BackColor = UIControlUtilities.GetErrorColor();
				return false;
			}
			else
			{
				errProvider.SetError(paramControl, "");
				return true;
			}
		}

		/// <summary>
		/// Only the direct children of the container are visited, not nested controls. Labels,
		/// radio buttons and check boxes whose Tag is null are skipped through the caught
		/// NullReferenceException.
		/// </summary>
		public static void SetUIControlLables(ContainerControl paramUIControl, IParameterSet paramSet)
		{
			for (int i = 0; i < paramUIControl.Controls.Count; i++)
			{
				Control control = paramUIControl.Controls[i];

				if (control is Label || control is RadioButton || control is CheckBox)
				{
					try
					{
						string paramName = control.Tag.ToString();
						control.Text = paramSet[paramName].DisplayName;
					}
					catch (NullReferenceException)
					{
						continue;
					}
				}
			}
		}

		public static void EnableControls(ContainerControl paramUIControl, IParameter parameter)
		{
			for (int i = 0; i < paramUIControl.Controls.Count; i++)
			{
				Control control = paramUIControl.Controls[i];
				// Every direct child must have a Tag, or ToString throws here, unlike in
				// SetUIControlLables.
				if (control.Tag.ToString() == parameter.UsageKey)
				{
					control.Enabled = true;
				}
			}
		}

		public static void DisableControls(ContainerControl paramUIControl, IParameter parameter)
		{
			for (int i = 0; i < paramUIControl.Controls.Count; i++)
			{
				Control control = paramUIControl.Controls[i];
				// The same Tag rule applies as in EnableControls: a child with a null Tag throws.
				if (control.Tag.ToString() == parameter.UsageKey)
				{
					control.Enabled = false;
				}
			}
		}

	}

}
