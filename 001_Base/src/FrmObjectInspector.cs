/*
 * Builds a resizable tool window that edits one object in a property grid, with a description
 * label above it and OK and Cancel below. Callers set Object and Description before showing the
 * form and read DialogResult afterwards. The grid writes each committed edit straight into the
 * object, so Cancel only reports the choice and does not undo those edits.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// Edits the properties of an object in a property grid, under a line that says what they are
	/// for, and closes with OK or Cancel.
	/// </summary>
	public class FrmObjectInspector : Form
	{
		private readonly Label labelDescription = new Label();
		private readonly PropertyGrid propertyGrid = new PropertyGrid();

		public FrmObjectInspector()
		{
			Button buttonOk = new Button();
			Button buttonCancel = new Button();
			Panel panelButtons = new Panel();

			this.labelDescription.Dock = DockStyle.Top;
			this.labelDescription.Height = 32;
			this.labelDescription.Padding = new Padding(4);
			this.propertyGrid.Dock = DockStyle.Fill;
			// Hides the grid's toolbar for sorting and property pages.
			this.propertyGrid.ToolbarVisible = false;

			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.Location = new Point(132, 8);
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			// Anchoring both buttons to the top right keeps them at the panel's right edge when
			// the window is resized.
			buttonOk.Anchor = buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCancel.Location = new Point(214, 8);
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Size = new Size(300, 40);
			panelButtons.Controls.Add(buttonOk);
			panelButtons.Controls.Add(buttonCancel);

			// The grid is added first so that docking lays it out last, letting it fill the space
			// between the label and the button panel.
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(panelButtons);
			this.AcceptButton = buttonOk;
			this.CancelButton = buttonCancel;
			this.ClientSize = new Size(300, 400);
			// The window keeps a resizable border but gets a small tool-window caption.
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// This property can only be set; it hands the object to the grid, which then shows and
		/// edits its public properties.
		/// </summary>
		public object Object
		{
			set { this.propertyGrid.SelectedObject = value; }
		}

		public string Description
		{
			set { this.labelDescription.Text = value; }
		}
	}
}
