/*
 * A Windows Forms user control that pairs a ParameterControl, set up for the range 0 to 1 with 100
 * increments and the name "t", with a bordered label showing a formatted real value. Changes in
 * the inner control are raised again as this control's own ValueChanged event. The host reaches
 * the inner control through the ParameterControl property and pushes the computed value back with
 * SetRealValue, since nothing inside this control converts one into the other.
 */
using System;
using System.Windows.Forms;
using Base;

namespace Chemistry
{
	public class CoordinateControl : UserControl
	{
		private ParameterControl parameterControlRingCoordinate;
		private Label labelRealValue;
		private Label labelRealValueDisplay;
		private System.ComponentModel.IContainer components = null;
		
		public event EventHandler ValueChanged;
		
		public CoordinateControl ()
		{
			InitializeComponent ();
			// Attached only after InitializeComponent, because the inner control does not exist
			// until that method creates it.
			this.parameterControlRingCoordinate.ValueChanged += new EventHandler (parameterControlRingCoordinate_ValueChanged);
		}
		
		public ParameterControl ParameterControl
		{
			get {
				return this.parameterControlRingCoordinate;
			}
		}
		
		public void SetRealValue (double value, string unit)
		{
			// Two decimals in the current culture, then a space and the unit, e.g. value 3.14159
			// with unit "nm" shows "3.14 nm".
			this.labelRealValueDisplay.Text = value.ToString ("F2") + " " + unit;
		}
		
		public void UpdateRealValue ()
		{
						
		}
		
		void parameterControlRingCoordinate_ValueChanged (object sender, EventArgs e)
		{
			// With no subscribers nothing is raised; the sender becomes this control, while the
			// inner event's args pass through unchanged.
			if (this.ValueChanged != null)
				this.ValueChanged (this, e);
		}
		
		protected override void Dispose (bool disposing)
		{
			// Only the designer container is released here; base.Dispose disposes the child
			// controls added to Controls.
			if (disposing && this.components != null) {
				this.components.Dispose ();
			}
			base.Dispose (disposing);
		}
		
		private void InitializeComponent ()
		{
			this.labelRealValue = new Label ();
			this.labelRealValueDisplay = new Label ();
			this.parameterControlRingCoordinate = new ParameterControl ();
			// Layout stays suspended while the children are sized and added, then runs once
			// through ResumeLayout and PerformLayout.
			this.SuspendLayout ();
			// 
			// labelRealValue
			// 
			this.labelRealValue.AutoSize = true;
			this.labelRealValue.Location = new System.Drawing.Point (205, 11);
			this.labelRealValue.Name = "labelRealValue";
			this.labelRealValue.Size = new System.Drawing.Size (59, 13);
			this.labelRealValue.TabIndex = 1;
			this.labelRealValue.Text = "Real Value";
			// 
			// labelRealValueDisplay
			// 
			this.labelRealValueDisplay.BorderStyle = BorderStyle.FixedSingle;
			this.labelRealValueDisplay.Location = new System.Drawing.Point (205, 33);
			this.labelRealValueDisplay.Name = "labelRealValueDisplay";
			this.labelRealValueDisplay.Size = new System.Drawing.Size (59, 19);
			this.labelRealValueDisplay.TabIndex = 2;
			this.labelRealValueDisplay.Text = "0.0";
			this.labelRealValueDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// parameterControlRingCoordinate
			// 
			this.parameterControlRingCoordinate.BackColor = System.Drawing.SystemColors.Control;
			this.parameterControlRingCoordinate.Increments = 100;
			this.parameterControlRingCoordinate.Location = new System.Drawing.Point (3, 3);
			this.parameterControlRingCoordinate.MaxValue = 1d;
			this.parameterControlRingCoordinate.MinValue = 0d;
			this.parameterControlRingCoordinate.Name = "parameterControlRingCoordinate";
			this.parameterControlRingCoordinate.ParameterName = "t";
			this.parameterControlRingCoordinate.Size = new System.Drawing.Size (196, 55);
			this.parameterControlRingCoordinate.TabIndex = 0;
			this.parameterControlRingCoordinate.Value = 0d;
			// 
			// CoordinateControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF (6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add (this.labelRealValueDisplay);
			this.Controls.Add (this.labelRealValue);
			this.Controls.Add (this.parameterControlRingCoordinate);
			this.Name = "CoordinateControl";
			this.Size = new System.Drawing.Size (279, 67);
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
	}
}
