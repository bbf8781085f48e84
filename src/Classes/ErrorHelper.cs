/*
 * Reports an exception: with the shared Debug flag on it opens the error dialog with source,
 * message and stack trace, otherwise a message box with the message only.
 */
using System;
using SmartView.Dialogs;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

namespace SmartView.Classes
{
	/// <summary>
	/// Error Handler
	/// </summary>
	class ErrorHelper
	{
		public static void DisplayError(Exception ex)
		{
			if (StaticVar.DataObject.Debug)
			{
				ErrorDialog errorDialog = new ErrorDialog();

				errorDialog.Activate();
				errorDialog.Show();
				errorDialog.DisplayError(ex.Source, ex.Message, ex.StackTrace);
			}
            else
                MessageBox.Show(ex.Message);
		}
	}
}
