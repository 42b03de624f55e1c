namespace Chemistry
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a windows forms parameter control, a control that can be used to define one parameter t ∈ [tMin, tMax] in the xParametric space. 
    /// The control comprises of a track bar that can be used to increment or decrement the value of the parameter t.
    /// The control also offers a bank of numeric displays bounded from below by tMin, on the left, from above by tMax, on the right, and in the middle the current value of t.
    /// The track bar is a slider which holds three numbers in different slots, the lower bound tMin, the upper bound tMax and the current value of t. 
    /// </summary>
    public class ParameterControl : UserControl // Public class declaration.
    {

        private double minValue;                                        // The current minimum value of the parameter.
        private double maxValue;                                        // The current maximum value of the parameter.
        private double value;                                           // The current value of the parameter.

        #region ControlArray
        private System.Windows.Forms.TrackBar trackBarParameter;        // The trackbar used to modify the current value of the parameter.
        private System.Windows.Forms.Label labelParameterName;          // The name of the parameter.
        private System.Windows.Forms.Label labelMinValue;               // The minvalue of the parameter.
        private System.Windows.Forms.Label labelMaxValue;               // The maxvalue of the parameter.
        private System.Windows.Forms.Label labelValue;                  // The value of the parameter.
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor of the class which sets the control to its default values, and paints it.
        /// </summary>
        public ParameterControl() // Default constructor
        {
            // Must run first because it creates the track bar and labels used below.
            InitializeComponent();         // This method initializes the form.
            minValue = 0.0;                // Set by default min value to zero.
            maxValue = 1.0;                // Set by default max value to one.
            value = 0.0;

            // These override the designer settings, so that the slider gives 101 positions, one
            // tick each.
            trackBarParameter.Minimum = 0;                          // The minimum value is configured to 0.
            trackBarParameter.Maximum = 100;
            trackBarParameter.Value = 0;
            trackBarParameter.TickFrequency = 1;
            trackBarParameter.SmallChange = 1;
            labelParameterName.Text = "t";
            // Bounds show one decimal and the current value two.
            labelMinValue.Text = minValue.ToString("F1");
            labelMaxValue.Text = maxValue.ToString("F1");
            labelValue.Text = minValue.ToString("F2");
        }
        #endregion

        #region PropertiesAndView
        /// <summary>
        /// Gets or sets the maximum value [tMax] of the codomain [tMin, tMax] of t.    
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Codomain"),
         System.ComponentModel.DescriptionAttribute("The maximum value tMax that defines the upper limit of the codomain [tMin, tMax] of the parameter.")]
        public double MaxValue
        {
            set
            {
                // Setting tMax below tMin collapses the range to one point rather than leaving
                // tMin > tMax: with tMin 2, MaxValue = 1 gives [1, 1].
                if (value < minValue)
                {
                    maxValue = value;
                    minValue = value;
                }
                else
                {
                    maxValue = value;
                }

                labelMaxValue.Text = maxValue.ToString("F1");
            }

            get
            {
                return maxValue;
            }
        }

        /// <summary>
        /// Gets or sets the minimum value [tMin] of the codomain [tMin, tMax] of t.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Codomain"),
         System.ComponentModel.DescriptionAttribute("The minimum value tMin that defines the lower limit of the codomain [tMin, tMax] of the parameter.")]
        public double MinValue
        {
            set
            {
                // Setting tMin above tMax collapses the range to one point so that tMin <= tMax
                // always holds.
                if (value > maxValue)
                {
                    minValue = value;
                    maxValue = value;
                }
                else
                {
                    minValue = value;
                }

                labelMinValue.Text = minValue.ToString("F1");
            }

            get
            {
                return minValue;
            }
        }

        /// <summary>
        /// Gets or sets the parameter name (e.g. t1, t2, etc ...)
        /// </summary>
        [System.ComponentModel.CategoryAttribute("General"),
         System.ComponentModel.DescriptionAttribute("The name of the parameter.")]
        public string ParameterName
        {
            set
            {
                labelParameterName.Text = value;
            }

            get
            {
                return labelParameterName.Text;
            }
        }

        /// <summary>
        /// Gets or sets the number of increments to use in a subdivision of the codomain [min, max] of t.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Codomain"),
         System.ComponentModel.DescriptionAttribute("The number of increments used to subdivide the codomain [tMin, tMax] of the parameter.")]
        public int Increments
        {
            set
            {
                // Zero is rejected because Maximum is the divisor in the Value getter; this keeps
                // it positive.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Increments", "The number of increments must satisfy condition: n > 0");
                }

                // The step size becomes (tMax - tMin) / n; for [0, 1] with n = 4 the slider stops
                // at 0, 0.25, 0.5, 0.75 and 1.
                trackBarParameter.Maximum = value;

            }

            get
            {
                return trackBarParameter.Maximum;
            }
        }

        /// <summary>
        /// Gets or sets the current value t ∈ [tMin, tMax] of the parameter.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Codomain"),
         System.ComponentModel.DescriptionAttribute("The current value t ϵ [tMin, tMax] of the parameter.")]
        public double Value
        {
            set
            {
                if (value < minValue || value > maxValue)
                {
                    throw new ArgumentOutOfRangeException("Value", "The value of parameter t must satisfy condition: t ϵ [tMin, tMax]");
                }

                // Reassigning the current value neither moves the slider nor raises ValueChanged.
                if (value != this.value)
                {
                    this.value = value;

                    // A collapsed range (tMin == tMax) would divide by zero, so the slider is
                    // parked at its left end.
                    if (maxValue - minValue != 0)
                    {
                        // Maps t linearly onto 0..Maximum and rounds to the nearest step: with [0, 2]
                        // and Maximum 100, t = 0.5 gives position 25, and t = 0.519 gives 26.
                        trackBarParameter.Value = (int)Math.Round((value - minValue) / (maxValue - minValue) * trackBarParameter.Maximum);
                    }
                    else
                    {
                        trackBarParameter.Value = 0;
                    }

                    // Update display
                    labelValue.Text = value.ToString("F2");

                    if (ValueChanged != null) { ValueChanged(this, new EventArgs()); }
                }
            }

            get
            {
                // Position is read back from the slider, so the result is quantized to one of
                // Maximum+1 steps: with [0, 1] and Maximum 100, position 37 gives 0.37. The cached
                // field is overwritten, so the equality check in the setter compares against the
                // last value read.
                double value = minValue + ((double)trackBarParameter.Value / (double)trackBarParameter.Maximum) * (maxValue - minValue);
                this.value = value;
                return value;
            }
        }

        /// <summary>
        /// Event listener driver for event ValueChanged(sender, e).
        /// </summary>
        private void trackBarParameter_ValueChanged(object sender, EventArgs e)
        {
            // Reads the getter, so the label shows the value of the slider position, not a value
            // set in code.
            labelValue.Text = Value.ToString("F2");
            if (ValueChanged != null) { ValueChanged(this, e); }
        }

        /// <summary>
        /// This event is raised when the value of the parameter changes.
        /// </summary>
        public event EventHandler ValueChanged;
        #endregion

        #region Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds non-visual components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackBarParameter = new System.Windows.Forms.TrackBar();
            this.labelParameterName = new System.Windows.Forms.Label();
            this.labelMinValue = new System.Windows.Forms.Label();
            this.labelMaxValue = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarParameter)).BeginInit();
            this.SuspendLayout();
            //
            // trackBarParameter
            //
            this.trackBarParameter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.trackBarParameter.Location = new System.Drawing.Point(30, 4);
            this.trackBarParameter.Maximum = 100;
            this.trackBarParameter.Name = "trackBarParameter";
            this.trackBarParameter.Size = new System.Drawing.Size(162, 45);
            this.trackBarParameter.TabIndex = 0;
            this.trackBarParameter.ValueChanged += new System.EventHandler(this.trackBarParameter_ValueChanged);
            //
            // labelParameterName
            //
            this.labelParameterName.Location = new System.Drawing.Point(4, 7);
            this.labelParameterName.Name = "labelParameterName";
            this.labelParameterName.Size = new System.Drawing.Size(28, 15);
            this.labelParameterName.TabIndex = 1;
            this.labelParameterName.Text = "t1";
            this.labelParameterName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // labelMinValue
            //
            this.labelMinValue.Location = new System.Drawing.Point(37, 33);
            this.labelMinValue.Name = "labelMinValue";
            this.labelMinValue.Size = new System.Drawing.Size(46, 15);
            this.labelMinValue.TabIndex = 2;
            this.labelMinValue.Text = "0";
            this.labelMinValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // labelMaxValue
            //
            this.labelMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxValue.Location = new System.Drawing.Point(137, 33);
            this.labelMaxValue.Name = "labelMaxValue";
            this.labelMaxValue.Size = new System.Drawing.Size(46, 15);
            this.labelMaxValue.TabIndex = 3;
            this.labelMaxValue.Text = "100";
            this.labelMaxValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // labelValue
            //
            this.labelValue.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelValue.Location = new System.Drawing.Point(88, 34);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(42, 15);
            this.labelValue.TabIndex = 4;
            this.labelValue.Text = "50";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // ParameterControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelMaxValue);
            this.Controls.Add(this.labelMinValue);
            this.Controls.Add(this.labelParameterName);
            this.Controls.Add(this.trackBarParameter);
            this.Name = "ParameterControl";
            this.Size = new System.Drawing.Size(196, 55);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarParameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.ComponentModel.IContainer components = null;        // Required designer variable.
    }
}
