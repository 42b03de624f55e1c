/*
 * Defines a WinForms user control that acts as a base for structure explorer views. It raises two
 * notifications with empty event args through protected raiser methods. Its virtual members throw
 * NotImplementedException here, so a derived view has to supply them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Chemistry
{
	public class StructureExplorerView : UserControl
	{
		public event EventHandler ResetNeeded;
		public event EventHandler SelectedStructureChanged;

		/// <summary>
		/// Raises ResetNeeded with this control as sender; the null check skips the call when no
		/// handler is attached.
		/// </summary>
		protected void OnResetNeeded() {
			if (ResetNeeded != null) ResetNeeded(this, new EventArgs());
		}

		protected void OnSelectedStructureChanged() {
			if (SelectedStructureChanged != null) SelectedStructureChanged(this, new EventArgs());
		}

		private IContainer components = null;

		public StructureExplorerView() {
			InitializeComponent();
		}

		/// <summary>
		/// Every member from here through UpdateViews throws in this class, so callers only reach
		/// working code through a derived override.
		/// </summary>
		public virtual StructureExplorer StructureExplorer {
			get { throw new NotImplementedException("StructureExplorerView.StructureExplorer.Get"); }
			set { throw new NotImplementedException("StructureExplorerView.StructureExplorer.Set"); }
		}

		public virtual void Reset() {
			throw new NotImplementedException("StructureExplorerView.Reset()");
		}

		public virtual void Run() {
			throw new NotImplementedException("StructureExplorerView.Run()");
		}

		public virtual void Stop() {
			throw new NotImplementedException("StructureExplorerView.Stop()");
		}

		public virtual void UpdateViews() {
			throw new NotImplementedException("StructureExplorerView.UpdateViews()");
		}

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base control
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "StructureExplorerView";
			this.ResumeLayout(false);
		}
		#endregion
    }
}
