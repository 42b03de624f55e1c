/*
 * A window whose whole client area is taken by one FunctionViewer2D, docked to fill it, with a
 * light blue gradient background and axes labelled "x" and "y". The window opens centred over its
 * parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mathematics
{
    public class FrmFunctionViewer2D : Form
    {
        /// <summary>
        /// This field is assigned only in InitializeComponent, so it stays null until the
        /// constructor has called that method.
        /// </summary>
        private FunctionViewer2D functionViewer;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        public FrmFunctionViewer2D()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only when disposing is true, while base.Dispose runs in
            // every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.functionViewer = new Mathematics.FunctionViewer2D();
            this.SuspendLayout();
            // 
            // functionViewer
            // 
            this.functionViewer.BackColor = System.Drawing.Color.LightBlue;
            this.functionViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.functionViewer.LabelXAxis = "x";
            this.functionViewer.LabelYAxis = "y";
            this.functionViewer.Location = new System.Drawing.Point(0, 0);
            this.functionViewer.Name = "functionViewer";
            this.functionViewer.Size = new System.Drawing.Size(292, 266);
            this.functionViewer.TabIndex = 0;
            this.functionViewer.UseBackColorGradient = true;
            // 
            // FrmFunctionViewer2D
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.functionViewer);
            this.Name = "FrmFunctionViewer2D";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Function Viewer 2D";
            this.ResumeLayout(false);

        }
        
        #endregion
    }
}
