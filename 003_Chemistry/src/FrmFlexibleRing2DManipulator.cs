/*
 * Shows a flexible ring in a 3D molecular editor and lets the user reshape it with sliders. The
 * ring-size spinner and the R²/R³ radio buttons lead to CreateNewRing. CreateNewRing builds a
 * FlexibleRingSkeleton, adds it to the editor and fills the flow panel with one slider per ring
 * coordinate and per pseudo ring coordinate. Each slider's Tag holds a signed index, so one shared
 * handler can write any value back, recompute positions and repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Space3D;

namespace Chemistry
{
	/// <summary>
	///  Summary description for FrmFlexibleRing2DManipulator.
	/// </summary>
	public class FrmFlexibleRing2DManipulator : System.Windows.Forms.Form
	{
		private MolecularEditor3D molecularEditor;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.NumericUpDown numericUpDownRingSize;
		private System.Windows.Forms.Label labelRingSize;
		private System.Windows.Forms.GroupBox groupBoxSpaceDimension;
		private System.Windows.Forms.RadioButton radioButton3D;
		private System.Windows.Forms.RadioButton radioButton2D;
		private System.Windows.Forms.CheckBox checkBoxShowCoordinateSystem;
		private System.Windows.Forms.Label labelGeneralizedRingCoordinates;
		private System.Windows.Forms.CheckBox checkBoxShowTriangleFractal;

		// ring coordinates information
		FlexibleRingSkeleton flexibleRing = null;
		/// <summary>
		/// Picks the FlexibleRingSkeleton constructor in CreateNewRing and sets the ring-size
		/// minimum (6 when true, 5 when false); it starts true to match the default-checked
		/// radioButton3D.
		/// </summary>
		bool ringClosure3D = true;

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 2D Ladder-like Ring Coordinates 
		/// </summary>
		public FrmFlexibleRing2DManipulator()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// set rsize range to minimum (ring test)
			numericUpDownRingSize.Minimum = this.ringClosure3D ? 6 : 5;

			// Replaces the shorter designer text with a four-line legend naming both kinds of
			// slider the panel will hold.
			labelGeneralizedRingCoordinates.Text =
				"Generalized Ring Coordinates q(i)\n" +
				"for ring stretching and folding\n\n" +
				"Pseudo Ring Coordinates p(j)\n" +
				"for chain and corner flapping";

			// Sizes the form to three quarters of the primary screen's working area, e.g.
			// 1920×1040 gives 1440×780; the user cannot shrink it below 640×480.
			this.Size = new Size((int)(Screen.PrimaryScreen.WorkingArea.Width * 0.75), (int)(Screen.PrimaryScreen.WorkingArea.Height * 0.75));
			this.MinimumSize = new Size(640, 480);
		}

		/// <summary>
		/// Turns on the axes that the designer left off, then calls the size handler directly so
		/// that the ring and its sliders exist once the form loads.
		/// </summary>
		private void FrmFlexibleRing2DManipulator_Load(object sender, System.EventArgs e)
		{
			// show coordinate system
			molecularEditor.ShowCoordinateSystem = true;

			// flexible ring creation
			this.numericUpDownRingSize_ValueChanged(this.numericUpDownRingSize, new System.EventArgs());
		}

		private void CreateNewRing()
		{
			// A ring is rebuilt only when none exists or its point count differs from the spinner;
			// otherwise nothing happens, so the current coordinates and sliders survive a repeated
			// call.
			bool newRing = this.flexibleRing == null || this.flexibleRing.CountPoints != (int)numericUpDownRingSize.Value;
			if (newRing)
			{
				// clear space from previous ring
				molecularEditor.Clear();

				// length for 3-dimensional axes indicator is 5 angstroms
				molecularEditor.AxisLength = 5.0;

				// create flexible ring of certain dimension: ringsize
				this.flexibleRing = ringClosure3D ?
					new FlexibleRingSkeleton((int)numericUpDownRingSize.Value, 1.54, 1.9106332362490186) : // for ladder ring
					new FlexibleRingSkeleton((int)numericUpDownRingSize.Value, 1.0); // for 2D ring

				// set ring coordinates
				this.flexibleRing.RingCoordinatesToCartesianCoordinates();

				// add spatial point set to space
				molecularEditor.Add(flexibleRing);

				// display new ring
				molecularEditor.Refresh();


				// generate parameter controls
				flowLayoutPanel.Controls.Clear();

				// When this is null, the sliders fall back to plain labels q(1)… and p(1)… instead
				// of symbols from RingCoordinates.GetSymbol.
				FractalRingCoordinates actualFractal = this.flexibleRing.FractalRingCoordinates;

				// get actual fractal representation (if there is one)

				// ring_stretch_increments
				for (int i = 0; i < flexibleRing.CountRingCoordinates; i++)
				{
					ParameterControl pc1 = new ParameterControl();
					pc1.ParameterName = actualFractal != null ?
						RingCoordinates.GetSymbol(actualFractal.GetRingCoordinateType(i), i + 1) : "q(" + (i + 1).ToString() + ")";
					pc1.MinValue = 0.0;
					pc1.MaxValue = 1.0;
					pc1.Value = flexibleRing.GetRingCoordinate(i);
					// The 1-based index is positive here and negated for pseudo coordinates below,
					// so index 0 can still be told apart by its sign.
					pc1.Tag = i + 1;
					pc1.ValueChanged += new EventHandler(this.parameterControl_ValueChanged);
					pc1.BackColor = Color.Gray;
					flowLayoutPanel.Controls.Add(pc1);
				}

				// chain_flapping
				for (int i = 0; i < flexibleRing.CountPseudoRingCoordinates; i++)
				{
					ParameterControl pc1 = new ParameterControl();
					pc1.ParameterName = actualFractal != null ?
					RingCoordinates.GetSymbol(actualFractal.GetPseudoRingCoordinateType(i), i + 1) : "p(" + (i + 1).ToString() + ")";
					// Pseudo coordinates span -1 to 1, rather than 0 to 1, and get a lighter
					// background to set them apart.
					pc1.MinValue = -1.0;
					pc1.MaxValue = 1.0;
					pc1.Increments = 1;
					pc1.Value = flexibleRing.GetPseudoRingCoordinate(i);
					pc1.Tag = -(i + 1);
					pc1.ValueChanged += new EventHandler(this.parameterControl_ValueChanged);
					pc1.BackColor = Color.LightGray;
					flowLayoutPanel.Controls.Add(pc1);
				}
			}
		}

		private void numericUpDownRingSize_ValueChanged(object sender, System.EventArgs e)
		{
			// create new ring
			CreateNewRing();
		}

		/// <summary>
		/// A positive tag t sets ring coordinate t-1 and a negative tag sets pseudo coordinate
		/// -(t+1), e.g. tag 3 → ring 2 and tag -3 → pseudo 2. All Cartesian positions are then
		/// recomputed and the editor repaints.
		/// </summary>
		private void parameterControl_ValueChanged(object sender, System.EventArgs e)
		{
			if(flexibleRing != null)
			{
				ParameterControl pc = sender as ParameterControl;
				double parameter = pc.Value;
				int index = (int)pc.Tag;
				if(index > 0)
					flexibleRing.SetRingCoordinate(index - 1, parameter);
				if(index < 0)
					flexibleRing.SetPseudoRingCoordinate( -(index+1) , parameter);

				flexibleRing.RingCoordinatesToCartesianCoordinates();
				molecularEditor.Invalidate();
			}
		}

		private void radioButton2D_CheckedChanged(object sender, System.EventArgs e)
		{
			// Lowers the minimum ring size to 5. Clearing the editor and nulling flexibleRing
			// forces CreateNewRing to rebuild even when the point count is unchanged.
			ringClosure3D = false;
			numericUpDownRingSize.Minimum = 5;

			molecularEditor.Clear();
			this.flexibleRing = null;
			CreateNewRing();
		}

		private void radioButton3D_CheckedChanged(object sender, System.EventArgs e)
		{
			// Does the same as the R² handler, but with a minimum of 6 and the other skeleton
			// constructor.
			ringClosure3D = true;
			numericUpDownRingSize.Minimum = 6;

			molecularEditor.Clear();
			this.flexibleRing = null;
			CreateNewRing();
		}

		private void checkBoxShowCoordinateSystem_CheckedChanged(object sender, System.EventArgs e)
		{
			molecularEditor.ShowCoordinateSystem = this.checkBoxShowCoordinateSystem.Checked;
		}

		private void checkBoxShowTriangleFractal_CheckedChanged(object sender, System.EventArgs e)
		{
			bool showTriangleFractal = this.checkBoxShowTriangleFractal.Checked;

			// Only sets the ring's flag; no repaint is requested here.
			this.flexibleRing.ShowTriangleFractal = showTriangleFractal;
		}

		/// <summary>
		/// Clean up any resources being used.
		///  </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFlexibleRing2DManipulator));
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxShowTriangleFractal = new System.Windows.Forms.CheckBox();
            this.labelGeneralizedRingCoordinates = new System.Windows.Forms.Label();
            this.checkBoxShowCoordinateSystem = new System.Windows.Forms.CheckBox();
            this.groupBoxSpaceDimension = new System.Windows.Forms.GroupBox();
            this.radioButton3D = new System.Windows.Forms.RadioButton();
            this.radioButton2D = new System.Windows.Forms.RadioButton();
            this.numericUpDownRingSize = new System.Windows.Forms.NumericUpDown();
            this.labelRingSize = new System.Windows.Forms.Label();
            this.molecularEditor = new Chemistry.MolecularEditor3D();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBoxSpaceDimension.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRingSize)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowLayoutPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(477, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(251, 441);
            this.panel1.TabIndex = 4;
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 215);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(251, 226);
            this.flowLayoutPanel.TabIndex = 4;
            this.flowLayoutPanel.WrapContents = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel2.Controls.Add(this.checkBoxShowTriangleFractal);
            this.panel2.Controls.Add(this.labelGeneralizedRingCoordinates);
            this.panel2.Controls.Add(this.checkBoxShowCoordinateSystem);
            this.panel2.Controls.Add(this.groupBoxSpaceDimension);
            this.panel2.Controls.Add(this.numericUpDownRingSize);
            this.panel2.Controls.Add(this.labelRingSize);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(251, 215);
            this.panel2.TabIndex = 5;
            // 
            // checkBoxShowTriangleFractal
            // 
            this.checkBoxShowTriangleFractal.AutoSize = true;
            this.checkBoxShowTriangleFractal.ForeColor = System.Drawing.Color.Navy;
            this.checkBoxShowTriangleFractal.Location = new System.Drawing.Point(26, 112);
            this.checkBoxShowTriangleFractal.Name = "checkBoxShowTriangleFractal";
            this.checkBoxShowTriangleFractal.Size = new System.Drawing.Size(150, 17);
            this.checkBoxShowTriangleFractal.TabIndex = 5;
            this.checkBoxShowTriangleFractal.Text = "Show Triangle Fractal";
            this.checkBoxShowTriangleFractal.UseVisualStyleBackColor = true;
            this.checkBoxShowTriangleFractal.CheckedChanged += new System.EventHandler(this.checkBoxShowTriangleFractal_CheckedChanged);
            // 
            // labelGeneralizedRingCoordinates
            // 
            this.labelGeneralizedRingCoordinates.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelGeneralizedRingCoordinates.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralizedRingCoordinates.ForeColor = System.Drawing.Color.Navy;
            this.labelGeneralizedRingCoordinates.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.labelGeneralizedRingCoordinates.Location = new System.Drawing.Point(3, 140);
            this.labelGeneralizedRingCoordinates.Name = "labelGeneralizedRingCoordinates";
            this.labelGeneralizedRingCoordinates.Size = new System.Drawing.Size(244, 70);
            this.labelGeneralizedRingCoordinates.TabIndex = 4;
            this.labelGeneralizedRingCoordinates.Text = "Generalized Ring Coordinates";
            this.labelGeneralizedRingCoordinates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxShowCoordinateSystem
            // 
            this.checkBoxShowCoordinateSystem.AutoSize = true;
            this.checkBoxShowCoordinateSystem.Checked = true;
            this.checkBoxShowCoordinateSystem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowCoordinateSystem.ForeColor = System.Drawing.Color.Navy;
            this.checkBoxShowCoordinateSystem.Location = new System.Drawing.Point(26, 89);
            this.checkBoxShowCoordinateSystem.Name = "checkBoxShowCoordinateSystem";
            this.checkBoxShowCoordinateSystem.Size = new System.Drawing.Size(166, 17);
            this.checkBoxShowCoordinateSystem.TabIndex = 3;
            this.checkBoxShowCoordinateSystem.Text = "Show Coordinate System";
            this.checkBoxShowCoordinateSystem.UseVisualStyleBackColor = true;
            this.checkBoxShowCoordinateSystem.CheckedChanged += new System.EventHandler(this.checkBoxShowCoordinateSystem_CheckedChanged);
            // 
            // groupBoxSpaceDimension
            // 
            this.groupBoxSpaceDimension.Controls.Add(this.radioButton3D);
            this.groupBoxSpaceDimension.Controls.Add(this.radioButton2D);
            this.groupBoxSpaceDimension.ForeColor = System.Drawing.Color.Navy;
            this.groupBoxSpaceDimension.Location = new System.Drawing.Point(26, 12);
            this.groupBoxSpaceDimension.Name = "groupBoxSpaceDimension";
            this.groupBoxSpaceDimension.Size = new System.Drawing.Size(92, 69);
            this.groupBoxSpaceDimension.TabIndex = 2;
            this.groupBoxSpaceDimension.TabStop = false;
            this.groupBoxSpaceDimension.Text = "Space";
            // 
            // radioButton3D
            // 
            this.radioButton3D.AutoSize = true;
            this.radioButton3D.Checked = true;
            this.radioButton3D.Location = new System.Drawing.Point(7, 42);
            this.radioButton3D.Name = "radioButton3D";
            this.radioButton3D.Size = new System.Drawing.Size(38, 17);
            this.radioButton3D.TabIndex = 1;
            this.radioButton3D.TabStop = true;
            this.radioButton3D.Text = "R³";
            this.radioButton3D.UseVisualStyleBackColor = true;
            this.radioButton3D.CheckedChanged += new System.EventHandler(this.radioButton3D_CheckedChanged);
            // 
            // radioButton2D
            // 
            this.radioButton2D.AutoSize = true;
            this.radioButton2D.Location = new System.Drawing.Point(7, 19);
            this.radioButton2D.Name = "radioButton2D";
            this.radioButton2D.Size = new System.Drawing.Size(38, 17);
            this.radioButton2D.TabIndex = 0;
            this.radioButton2D.Text = "R²";
            this.radioButton2D.UseVisualStyleBackColor = true;
            this.radioButton2D.CheckedChanged += new System.EventHandler(this.radioButton2D_CheckedChanged);
            // 
            // numericUpDownRingSize
            // 
            this.numericUpDownRingSize.AutoSize = true;
            this.numericUpDownRingSize.Location = new System.Drawing.Point(136, 31);
            this.numericUpDownRingSize.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownRingSize.Name = "numericUpDownRingSize";
            this.numericUpDownRingSize.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownRingSize.TabIndex = 1;
            this.numericUpDownRingSize.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownRingSize.ValueChanged += new System.EventHandler(this.numericUpDownRingSize_ValueChanged);
            // 
            // labelRingSize
            // 
            this.labelRingSize.AutoSize = true;
            this.labelRingSize.ForeColor = System.Drawing.Color.Navy;
            this.labelRingSize.Location = new System.Drawing.Point(133, 15);
            this.labelRingSize.Name = "labelRingSize";
            this.labelRingSize.Size = new System.Drawing.Size(61, 13);
            this.labelRingSize.TabIndex = 0;
            this.labelRingSize.Text = "Ring Size";
            this.labelRingSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // molecularEditor
            // 
            this.molecularEditor.AxisLength = 5D;
            this.molecularEditor.BackColor = System.Drawing.Color.Black;
            this.molecularEditor.CenterOnLoad = true;
            this.molecularEditor.DepthCueing = true;
            this.molecularEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.molecularEditor.GraphicsQuality = Space3D.GraphicsQuality.Low;
            this.molecularEditor.Location = new System.Drawing.Point(0, 0);
            this.molecularEditor.Name = "molecularEditor";
            this.molecularEditor.SelectLevel = Chemistry.SelectLevel.Atoms;
            this.molecularEditor.ShowAtomLabels = true;
            this.molecularEditor.ShowCoordinateSystem = false;
            this.molecularEditor.ShowHydrogenBonds = true;
            this.molecularEditor.ShowHydrogens = true;
            this.molecularEditor.ShowSolvent = true;
            this.molecularEditor.ShowSpatialArea = false;
            this.molecularEditor.Size = new System.Drawing.Size(477, 441);
            this.molecularEditor.SpatialAreaCenter = Chemistry.SpatialAreaCenter.ToAtom;
            this.molecularEditor.SpatialAreaOperation = Chemistry.SpatialAreaOperation.SelectInside;
            this.molecularEditor.TabIndex = 2;
            this.molecularEditor.UseBackColorGradient = true;
            // 
            // FrmFlexibleRing2DManipulator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(728, 441);
            this.Controls.Add(this.molecularEditor);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Navy;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmFlexibleRing2DManipulator";
            this.Text = "Flexible Ring Manipulator";
            this.Load += new System.EventHandler(this.FrmFlexibleRing2DManipulator_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBoxSpaceDimension.ResumeLayout(false);
            this.groupBoxSpaceDimension.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRingSize)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
