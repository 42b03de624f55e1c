/*
 * Builds a list-choice dialog in code: a label docked at the top, a list box filling the middle,
 * and a button panel docked at the bottom. Callers set ListLabel, fill the list and read its
 * selection through List, and check DialogResult after showing the form modally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// A labelled list to choose one or several items from, closed with OK or Cancel.
	/// </summary>
	public class FrmListView : Form
	{
		private readonly Label label = new Label();
		private readonly ListBox listBox = new ListBox();

		public FrmListView()
		{
			Button buttonOk = new Button();
			Button buttonCancel = new Button();
			Panel panelButtons = new Panel();

			this.label.Dock = DockStyle.Top;
			this.label.Height = 24;
			this.label.Padding = new Padding(4);
			this.listBox.Dock = DockStyle.Fill;
			// Lets the user pick several items with Shift and Ctrl.
			this.listBox.SelectionMode = SelectionMode.MultiExtended;
			// Without this, the list box would shrink to a whole number of rows and leave a gap
			// above the button panel.
			this.listBox.IntegralHeight = false;
			// A double-click closes the dialog with OK only while an item is selected.
			// SelectedIndex is -1 when nothing is selected, and then the form stays open.
			this.listBox.DoubleClick += (sender, e) => { if (this.listBox.SelectedIndex >= 0) this.DialogResult = DialogResult.OK; };

			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.Location = new Point(112, 8);
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			// Anchoring both buttons to the top right keeps them at the panel's right edge when
			// the form is resized.
			buttonOk.Anchor = buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCancel.Location = new Point(194, 8);
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Size = new Size(280, 40);
			panelButtons.Controls.Add(buttonOk);
			panelButtons.Controls.Add(buttonCancel);

			// Docking lays out the control added first last, so the list box takes whatever space
			// the label and the button panel leave.
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.label);
			this.Controls.Add(panelButtons);
			this.AcceptButton = buttonOk;
			this.CancelButton = buttonCancel;
			this.ClientSize = new Size(280, 300);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		public string ListLabel
		{
			set { this.label.Text = value; }
		}

		/// <summary>
		/// Exposes the list box itself, so callers work with Items and SelectedItems directly.
		/// </summary>
		public ListBox List
		{
			get { return this.listBox; }
		}
	}
}
