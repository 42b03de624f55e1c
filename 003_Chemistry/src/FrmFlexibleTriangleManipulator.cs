/*
 * Shows one FlexibleTriangle in a molecular editor and lets three sliders, t1 to t3, reshape it.
 * Load adds the triangle to the editor, styles its drawn shape and copies each side's current
 * parameter and flexibility into a slider. Each slider handler then writes its value back to one
 * side and repaints.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Space3D;
using Mathematics;

namespace Chemistry
{
   public class FrmFlexibleTriangleManipulator : Form
   {
	   private MolecularEditor3D molecularEditor;
	   private Panel panelCoordinateControls;
	   private ParameterControl parameterControlT1;
	   private ParameterControl parameterControlT3;
	   private ParameterControl parameterControlT2;

	   /// <summary>
	   /// Built once per form from six fixed numbers; the editor draws this same instance, and
	   /// every slider handler changes it.
	   /// </summary>
	   private FlexibleTriangle triangle = 
			new FlexibleTriangle(2.515, 2.515, 3.4, 4.4, 3.4, 4.4);
		
      /// <summary>
      ///  Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      public FrmFlexibleTriangleManipulator()
      {
         // Required for Windows Form Designer support
         InitializeComponent();
      }

	  private void FrmFlexibleTriangleManipulator_Load(object sender, EventArgs e)
	  {
		 // Only an owned form is resized, to three quarters of the owner's size, e.g. an 800×600
		 // owner gives 600×450.
		 if (this.Owner != null)
		 {
			 this.Height = (int)(this.Owner.Height * 0.75);
			 this.Width = (int)(this.Owner.Width * 0.75);
		 }

		 this.molecularEditor.DepthCueing = false;
		 this.molecularEditor.ShowCoordinateSystem = true;
		 this.molecularEditor.AxisLength = 2.0;
		 molecularEditor.Add(triangle);

		 // The cast gives null if the editor has no shape for the triangle or the shape has
		 // another type; dot size and point numbering are then skipped.
		 SkeletonShape3D<Point3D> triangleShape = this.molecularEditor.FindShape(this.triangle) as SkeletonShape3D<Point3D>;
		 if (triangleShape != null)
		 {
			 triangleShape.DotRadius = 4;
			 triangleShape.PointLabels = PointLabels3D.Number;
		 }

		 // set parameter controls
		 this.parameterControlT1.ParameterName = "t1";
		 // The mapping is t1→c, t2→a, t3→b, and each slider is enabled only if its side is
		 // flexible; the handlers below must keep the same mapping.
		 this.parameterControlT1.Value = this.triangle.GetParameter(TriangleSide.c);
		 this.parameterControlT1.Enabled = this.triangle.IsFlexible(TriangleSide.c);

		 this.parameterControlT2.ParameterName = "t2";
		 this.parameterControlT2.Value = this.triangle.GetParameter(TriangleSide.a);
		 this.parameterControlT2.Enabled = this.triangle.IsFlexible(TriangleSide.a);

		 this.parameterControlT3.ParameterName = "t3";
		 this.parameterControlT3.Value = this.triangle.GetParameter(TriangleSide.b);
		 this.parameterControlT3.Enabled = this.triangle.IsFlexible(TriangleSide.b);
	  }

	  private void parameterControlT1_ValueChanged(object sender, EventArgs e)
	  {
		  double parameter = this.parameterControlT1.Value;

		  // Writes to side c, matching t1 in Load, then invalidates so the editor redraws the
		  // changed triangle.
		  triangle.SetParameter(TriangleSide.c, parameter, true);
		  molecularEditor.Invalidate();
	  }

	  private void parameterControlT2_ValueChanged(object sender, EventArgs e)
	  {
		  double parameter = this.parameterControlT2.Value;

		  triangle.SetParameter(TriangleSide.a, parameter, true);
		  molecularEditor.Invalidate();
	  }

	  private void parameterControlT3_ValueChanged(object sender, EventArgs e)
	  {
		  double parameter = this.parameterControlT3.Value;

		  triangle.SetParameter(TriangleSide.b, parameter, true);
		  molecularEditor.Invalidate();
	  }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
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
		  this.panelCoordinateControls = new System.Windows.Forms.Panel();
		  this.molecularEditor = new Chemistry.MolecularEditor3D();
		  this.parameterControlT3 = new Chemistry.ParameterControl();
		  this.parameterControlT2 = new Chemistry.ParameterControl();
		  this.parameterControlT1 = new Chemistry.ParameterControl();
		  this.panelCoordinateControls.SuspendLayout();
		  this.SuspendLayout();
		  // 
		  // panelCoordinateControls
		  // 
		  this.panelCoordinateControls.BackColor = System.Drawing.SystemColors.ActiveCaption;
		  this.panelCoordinateControls.Controls.Add(this.parameterControlT3);
		  this.panelCoordinateControls.Controls.Add(this.parameterControlT2);
		  this.panelCoordinateControls.Controls.Add(this.parameterControlT1);
		  this.panelCoordinateControls.Dock = System.Windows.Forms.DockStyle.Right;
		  this.panelCoordinateControls.Location = new System.Drawing.Point(364, 0);
		  this.panelCoordinateControls.Name = "panelCoordinateControls";
		  this.panelCoordinateControls.Size = new System.Drawing.Size(200, 357);
		  this.panelCoordinateControls.TabIndex = 1;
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
		  this.molecularEditor.Size = new System.Drawing.Size(364, 357);
		  this.molecularEditor.SpatialAreaCenter = Chemistry.SpatialAreaCenter.ToAtom;
		  this.molecularEditor.SpatialAreaOperation = Chemistry.SpatialAreaOperation.SelectInside;
		  this.molecularEditor.TabIndex = 0;
		  this.molecularEditor.UseBackColorGradient = true;
		  // 
		  // parameterControlT3
		  // 
		  this.parameterControlT3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					  | System.Windows.Forms.AnchorStyles.Right)));
		  this.parameterControlT3.BackColor = System.Drawing.SystemColors.Control;
		  this.parameterControlT3.Increments = 100;
		  this.parameterControlT3.Location = new System.Drawing.Point(3, 109);
		  this.parameterControlT3.MaxValue = 1;
		  this.parameterControlT3.MinValue = 0;
		  this.parameterControlT3.Name = "parameterControlT3";
		  this.parameterControlT3.ParameterName = "t3";
		  this.parameterControlT3.Size = new System.Drawing.Size(194, 53);
		  this.parameterControlT3.TabIndex = 14;
		  this.parameterControlT3.Value = 0;
		  this.parameterControlT3.ValueChanged += new System.EventHandler(this.parameterControlT3_ValueChanged);
		  // 
		  // parameterControlT2
		  // 
		  this.parameterControlT2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					  | System.Windows.Forms.AnchorStyles.Right)));
		  this.parameterControlT2.BackColor = System.Drawing.SystemColors.Control;
		  this.parameterControlT2.Increments = 100;
		  this.parameterControlT2.Location = new System.Drawing.Point(3, 56);
		  this.parameterControlT2.MaxValue = 1;
		  this.parameterControlT2.MinValue = 0;
		  this.parameterControlT2.Name = "parameterControlT2";
		  this.parameterControlT2.ParameterName = "t2";
		  this.parameterControlT2.Size = new System.Drawing.Size(194, 53);
		  this.parameterControlT2.TabIndex = 13;
		  this.parameterControlT2.Value = 0;
		  this.parameterControlT2.ValueChanged += new System.EventHandler(this.parameterControlT2_ValueChanged);
		  // 
		  // parameterControlT1
		  // 
		  this.parameterControlT1.BackColor = System.Drawing.SystemColors.Control;
		  this.parameterControlT1.Increments = 100;
		  this.parameterControlT1.Location = new System.Drawing.Point(3, 3);
		  this.parameterControlT1.MaxValue = 1;
		  this.parameterControlT1.MinValue = 0;
		  this.parameterControlT1.Name = "parameterControlT1";
		  this.parameterControlT1.ParameterName = "t1";
		  this.parameterControlT1.Size = new System.Drawing.Size(194, 53);
		  this.parameterControlT1.TabIndex = 12;
		  this.parameterControlT1.Value = 0;
		  this.parameterControlT1.ValueChanged += new System.EventHandler(this.parameterControlT1_ValueChanged);
		  // 
		  // FrmFlexibleTriangleManipulator
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  this.ClientSize = new System.Drawing.Size(564, 357);
		  this.Controls.Add(this.molecularEditor);
		  this.Controls.Add(this.panelCoordinateControls);
		  this.Name = "FrmFlexibleTriangleManipulator";
		  this.Text = "FrmFlexibleTriangleManipulator";
		  this.Load += new System.EventHandler(this.FrmFlexibleTriangleManipulator_Load);
		  this.panelCoordinateControls.ResumeLayout(false);
		  this.ResumeLayout(false);
	  }
	  #endregion
   }
}
