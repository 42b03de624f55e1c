/*
 * Hosts a single MolecularViewer3D that fills the form, set up in code with a black gradient
 * background, low graphics quality and hidden axes. The MolecularViewer property exposes it within
 * the assembly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Space3D;

namespace Chemistry
{
	/// <summary> MDI subform.
	/// </summary>
	public class FrmMolecularViewer3D : Form
	{
		private MolecularViewer3D molecularViewer;

		public FrmMolecularViewer3D()
			: base()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.molecularViewer = new MolecularViewer3D();

			this.SuspendLayout();

			// 
			// molecularViewer
			// 
			this.molecularViewer.BackColor = System.Drawing.Color.Black;
			this.molecularViewer.DepthCueing = true;
			this.molecularViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.molecularViewer.GraphicsQuality = Space3D.GraphicsQuality.Low;
			this.molecularViewer.AxisLength = 5.0;
			this.molecularViewer.Location = new System.Drawing.Point(0, 0);
			this.molecularViewer.Name = "molecularViewer";
			this.molecularViewer.ShowCoordinateSystem = false;
			this.molecularViewer.Size = new System.Drawing.Size(848, 519);
			this.molecularViewer.TabIndex = 0;
			this.molecularViewer.UseBackColorGradient = true;

			// 
			// FrmMolecularViewer3D
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(848, 519);
			this.Controls.Add(this.molecularViewer);
			this.Name = "FrmMolecularViewer3D";
			this.Text = "ChemSpaceViewer3D";

			this.ResumeLayout(false);
		}

		internal MolecularViewer3D MolecularViewer
		{
			get
			{
				return this.molecularViewer;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
