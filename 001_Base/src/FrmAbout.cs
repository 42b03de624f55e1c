using System;
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// Shows the product's name, version and copyright.
	/// </summary>
	public class FrmAbout : Form
	{
		public FrmAbout()
		{
			Label label = new Label();
			Button buttonOk = new Button();

			// Puts the three facts on separate lines, with "Version " before the version number.
			label.Text = AssemblyInfo.Product + Environment.NewLine + "Version " + AssemblyInfo.Version
				+ Environment.NewLine + AssemblyInfo.Copyright;
			label.Location = new Point(12, 12);
			label.Size = new Size(296, 60);
			buttonOk.Text = "OK";
			// When the dialog is shown modally, a click on the button closes it with OK.
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.Location = new Point(233, 80);

			this.Controls.Add(label);
			this.Controls.Add(buttonOk);
			// Making OK both the accept and the cancel button means Enter and Esc both close the
			// dialog with OK.
			this.AcceptButton = buttonOk;
			this.CancelButton = buttonOk;
			this.Text = "About " + AssemblyInfo.Product;
			this.ClientSize = new Size(320, 115);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
