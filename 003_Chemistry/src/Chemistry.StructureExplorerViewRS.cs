/*
 * Hosts a StructureExplorerRS run in a WinForms view and shows its status. A one-node tree is
 * bound to the explorer, and selecting a node shows its Tag in the property grid. Labels show the
 * cycle and structure counts. Assigning StructureExplorer rebuilds the tree and refreshes the
 * labels. Run then repeats DoNextCycle on the UI thread and pumps messages between cycles, so Stop
 * can clear the running flag.
 */
namespace Chemistry {
using System;
using System.ComponentModel;
using Base;
using Space3D;
using Evolution;
using System.Drawing;
using System.Windows.Forms;

public class StructureExplorerViewRS : StructureExplorerView {

private Label labelTextLowestEnergy;
private Label labelLowestEnergy;
private ImageList modelTreeImageList;
private ImageList imageListObjectModel;
private Panel panelModel;
private Splitter splitterV;
private Panel panelMain;
private Panel panelInfo;
private GroupBox groupBoxInfo;
private Label labelStructuresPerCycle;
private Label labelTextStructuresPerCycle;
private Label labelTextCyclesDone;
private Label labelCyclesDone;
private Label labelTimeElapsed;
private Label labelTextTimeElapsed;
private TreeView treeView;
private PropertyGrid propertyGrid;
private Splitter splitterH;

/// <summary>
/// Image index for the root node. Both image lists are loaded with a single image at key 0.
/// </summary>
private int imageIndexStructureExplorerRS = 0;

private StructureExplorerRS structureExplorer = null;
private bool running = false;
private IContainer components = null;


public StructureExplorerViewRS() {
InitializeComponent();
splitterH.BackColor = Color.FromArgb(214, 219, 233);
splitterV.BackColor = Color.FromArgb(214, 219, 233);
}

/// <summary>
/// Replaces the designer's placeholder node with a root whose Tag is the explorer. Selecting that
/// root fires AfterSelect, which puts the explorer into the property grid.
/// </summary>
private TreeNode SetupModelTree() {
treeView.BeginUpdate();
treeView.Nodes.Clear();
TreeNode rootNode = new TreeNode("Structure Explorer");
rootNode.Tag = structureExplorer;
rootNode.ImageIndex = imageIndexStructureExplorerRS;
rootNode.SelectedImageIndex = imageIndexStructureExplorerRS;
treeView.Nodes.Add(rootNode);
GuiHelpers.SetTreeNodeBackColors(treeView.Nodes[0], treeView.BackColor);
        
treeView.SelectedNode = treeView.Nodes[0];
treeView.Nodes[0].ExpandAll();
treeView.EndUpdate();
return rootNode;
}

private void treeView_AfterSelect(object sender, TreeViewEventArgs e) {
propertyGrid.SelectedObject = e.Node.Tag;
}


public override StructureExplorer StructureExplorer {
get { return structureExplorer; }
set {
	if(value == null) throw new ArgumentNullException("StructureExplorer");
	// Any other subtype is rejected because the cast below would then yield null.
	if(!(value is StructureExplorerRS)) throw new ArgumentException("The specified structure explorer must be of type [StructureExplorerRS]", "StructureExplorer");
	// Assigning the same instance again leaves the tree and labels untouched.
	if(structureExplorer != value) {
		structureExplorer = value as StructureExplorerRS;
		this.SetupModelTree();
		this.UpdateViews();
	}
}}

public override void Reset() {
if(structureExplorer == null) return;
// Reset is ignored while a Run loop is active.
if(!running) {
	structureExplorer.Reset();
	this.UpdateViews();
	// the workbench shows the start structure again
	this.OnSelectedStructureChanged();
}}

public override void Run() {
if(structureExplorer == null) return;
if(running) return;

running = true;
int count = 0;
while(running) {
	bool proceed = structureExplorer.DoNextCycle();
	count++;
	
// update view
	this.UpdateViews();
	// Handles pending UI input between cycles, including a Stop click.
	Application.DoEvents();
	// Ends after DoNextCycle returns false, or after Stop cleared the flag during this cycle.
	running = running ? proceed : false;
} // while

// final update views
this.UpdateViews();
Application.DoEvents();
running = false;
}

public override void Stop() {
running = false;
}

public override void UpdateViews() {
this.UpdatePanelInfo();
}

public void UpdatePanelInfo() {
if(structureExplorer != null) {
	// Until the explorer is initialized, the labels keep their previous text, which is "0" at
	// start.
	if(structureExplorer.IsInitialized) {
		labelCyclesDone.Text = structureExplorer.CountCycles.ToString();
		labelStructuresPerCycle.Text = structureExplorer.CountStructures.ToString();
	}
}}

#region Component Designer generated code ------------------------------

/// <summary>
/// Disposing the container also releases both image lists, which it owns.
/// </summary>
protected override void Dispose( bool disposing ) {
if(disposing) {
	if(components != null) {
		components.Dispose();
	}
}
base.Dispose( disposing );
}

private void InitializeComponent() {
this.components = new System.ComponentModel.Container();
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureExplorerViewRS));
System.Windows.Forms.TreeNode NodeRoot = new System.Windows.Forms.TreeNode("Structure Explorer");
this.labelTextLowestEnergy = new System.Windows.Forms.Label();
this.labelLowestEnergy = new System.Windows.Forms.Label();
this.modelTreeImageList = new System.Windows.Forms.ImageList(this.components);
this.imageListObjectModel = new System.Windows.Forms.ImageList(this.components);
this.panelModel = new System.Windows.Forms.Panel();
this.propertyGrid = new System.Windows.Forms.PropertyGrid();
this.splitterH = new System.Windows.Forms.Splitter();
this.treeView = new System.Windows.Forms.TreeView();
this.splitterV = new System.Windows.Forms.Splitter();
this.panelMain = new System.Windows.Forms.Panel();
this.panelInfo = new System.Windows.Forms.Panel();
this.groupBoxInfo = new System.Windows.Forms.GroupBox();
this.labelStructuresPerCycle = new System.Windows.Forms.Label();
this.labelTextStructuresPerCycle = new System.Windows.Forms.Label();
this.labelTextCyclesDone = new System.Windows.Forms.Label();
this.labelCyclesDone = new System.Windows.Forms.Label();
this.labelTimeElapsed = new System.Windows.Forms.Label();
this.labelTextTimeElapsed = new System.Windows.Forms.Label();
this.panelModel.SuspendLayout();
this.panelMain.SuspendLayout();
this.panelInfo.SuspendLayout();
this.groupBoxInfo.SuspendLayout();
this.SuspendLayout();
// 
// labelTextLowestEnergy
// 
this.labelTextLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelTextLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelTextLowestEnergy.Location = new System.Drawing.Point(6, 45);
this.labelTextLowestEnergy.Name = "labelTextLowestEnergy";
this.labelTextLowestEnergy.Size = new System.Drawing.Size(110, 23);
this.labelTextLowestEnergy.TabIndex = 8;
this.labelTextLowestEnergy.Text = "Lowest energy:";
this.labelTextLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.labelTextLowestEnergy.Visible = false;
// 
// labelLowestEnergy
// 
this.labelLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelLowestEnergy.Location = new System.Drawing.Point(122, 45);
this.labelLowestEnergy.Name = "labelLowestEnergy";
this.labelLowestEnergy.Size = new System.Drawing.Size(100, 23);
this.labelLowestEnergy.TabIndex = 9;
this.labelLowestEnergy.Text = "0";
this.labelLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.labelLowestEnergy.Visible = false;
// 
// modelTreeImageList
// 
this.modelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("modelTreeImageList.ImageStream")));
this.modelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
this.modelTreeImageList.Images.SetKeyName(0, "EnergyIndexed24x24.png");
// 
// imageListObjectModel
// 
this.imageListObjectModel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListObjectModel.ImageStream")));
this.imageListObjectModel.TransparentColor = System.Drawing.Color.Transparent;
this.imageListObjectModel.Images.SetKeyName(0, "EnergyIndexed24x24.png");
// 
// panelModel
// 
this.panelModel.Controls.Add(this.propertyGrid);
this.panelModel.Controls.Add(this.splitterH);
this.panelModel.Controls.Add(this.treeView);
this.panelModel.Dock = System.Windows.Forms.DockStyle.Right;
this.panelModel.Location = new System.Drawing.Point(600, 0);
this.panelModel.Name = "panelModel";
this.panelModel.Size = new System.Drawing.Size(200, 600);
this.panelModel.TabIndex = 3;
// 
// propertyGrid
// 
this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
this.propertyGrid.Location = new System.Drawing.Point(0, 353);
this.propertyGrid.Name = "propertyGrid";
this.propertyGrid.Size = new System.Drawing.Size(200, 247);
this.propertyGrid.TabIndex = 18;
// 
// splitterH
// 
this.splitterH.Cursor = System.Windows.Forms.Cursors.HSplit;
this.splitterH.Dock = System.Windows.Forms.DockStyle.Top;
this.splitterH.Location = new System.Drawing.Point(0, 350);
this.splitterH.Name = "splitterH";
this.splitterH.Size = new System.Drawing.Size(200, 3);
this.splitterH.TabIndex = 17;
this.splitterH.TabStop = false;
// 
// treeView
// 
this.treeView.BackColor = System.Drawing.Color.Azure;
this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.treeView.HideSelection = false;
this.treeView.ImageIndex = 0;
this.treeView.ImageList = this.modelTreeImageList;
this.treeView.ItemHeight = 24;
this.treeView.Location = new System.Drawing.Point(0, 0);
this.treeView.Name = "treeView";
NodeRoot.Name = "NodeRoot";
NodeRoot.Text = "Structure Explorer";
this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
 NodeRoot});
this.treeView.SelectedImageIndex = 0;
this.treeView.Size = new System.Drawing.Size(200, 350);
this.treeView.TabIndex = 14;
this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
// 
// splitterV
// 
this.splitterV.Dock = System.Windows.Forms.DockStyle.Right;
this.splitterV.Location = new System.Drawing.Point(597, 0);
this.splitterV.Name = "splitterV";
this.splitterV.Size = new System.Drawing.Size(3, 600);
this.splitterV.TabIndex = 4;
this.splitterV.TabStop = false;
// 
// panelMain
// 
this.panelMain.Controls.Add(this.panelInfo);
this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
this.panelMain.Location = new System.Drawing.Point(0, 0);
this.panelMain.Name = "panelMain";
this.panelMain.Size = new System.Drawing.Size(597, 600);
this.panelMain.TabIndex = 5;
// 
// panelInfo
// 
this.panelInfo.BackColor = System.Drawing.SystemColors.Control;
this.panelInfo.Controls.Add(this.groupBoxInfo);
this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
this.panelInfo.Location = new System.Drawing.Point(0, 0);
this.panelInfo.Name = "panelInfo";
this.panelInfo.Padding = new System.Windows.Forms.Padding(3);
this.panelInfo.Size = new System.Drawing.Size(597, 130);
this.panelInfo.TabIndex = 1;
// 
// groupBoxInfo
// 
this.groupBoxInfo.BackColor = System.Drawing.Color.Transparent;
this.groupBoxInfo.Controls.Add(this.labelStructuresPerCycle);
this.groupBoxInfo.Controls.Add(this.labelTextStructuresPerCycle);
this.groupBoxInfo.Controls.Add(this.labelTextCyclesDone);
this.groupBoxInfo.Controls.Add(this.labelCyclesDone);
this.groupBoxInfo.Controls.Add(this.labelTimeElapsed);
this.groupBoxInfo.Controls.Add(this.labelTextTimeElapsed);
this.groupBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
this.groupBoxInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.groupBoxInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.groupBoxInfo.ForeColor = System.Drawing.SystemColors.ControlText;
this.groupBoxInfo.Location = new System.Drawing.Point(3, 3);
this.groupBoxInfo.Name = "groupBoxInfo";
this.groupBoxInfo.Size = new System.Drawing.Size(591, 124);
this.groupBoxInfo.TabIndex = 12;
this.groupBoxInfo.TabStop = false;
this.groupBoxInfo.Text = "Status";
// 
// labelStructuresPerCycle
// 
this.labelStructuresPerCycle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelStructuresPerCycle.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelStructuresPerCycle.Location = new System.Drawing.Point(122, 45);
this.labelStructuresPerCycle.Name = "labelStructuresPerCycle";
this.labelStructuresPerCycle.Size = new System.Drawing.Size(100, 23);
this.labelStructuresPerCycle.TabIndex = 13;
this.labelStructuresPerCycle.Text = "0";
this.labelStructuresPerCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// labelTextStructuresPerCycle
// 
this.labelTextStructuresPerCycle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelTextStructuresPerCycle.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelTextStructuresPerCycle.Location = new System.Drawing.Point(6, 45);
this.labelTextStructuresPerCycle.Name = "labelTextStructuresPerCycle";
this.labelTextStructuresPerCycle.Size = new System.Drawing.Size(110, 23);
this.labelTextStructuresPerCycle.TabIndex = 12;
this.labelTextStructuresPerCycle.Text = "Structrures per cycle:";
this.labelTextStructuresPerCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// labelTextCyclesDone
// 
this.labelTextCyclesDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelTextCyclesDone.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelTextCyclesDone.Location = new System.Drawing.Point(6, 22);
this.labelTextCyclesDone.Name = "labelTextCyclesDone";
this.labelTextCyclesDone.Size = new System.Drawing.Size(110, 23);
this.labelTextCyclesDone.TabIndex = 6;
this.labelTextCyclesDone.Text = "Cycles done:";
this.labelTextCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// labelCyclesDone
// 
this.labelCyclesDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelCyclesDone.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelCyclesDone.Location = new System.Drawing.Point(122, 22);
this.labelCyclesDone.Name = "labelCyclesDone";
this.labelCyclesDone.Size = new System.Drawing.Size(100, 23);
this.labelCyclesDone.TabIndex = 7;
this.labelCyclesDone.Text = "0";
this.labelCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// labelTimeElapsed
// 
this.labelTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelTimeElapsed.Location = new System.Drawing.Point(122, 68);
this.labelTimeElapsed.Name = "labelTimeElapsed";
this.labelTimeElapsed.Size = new System.Drawing.Size(100, 23);
this.labelTimeElapsed.TabIndex = 11;
this.labelTimeElapsed.Text = "0";
this.labelTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.labelTimeElapsed.Visible = false;
// 
// labelTextTimeElapsed
// 
this.labelTextTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelTextTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
this.labelTextTimeElapsed.Location = new System.Drawing.Point(6, 68);
this.labelTextTimeElapsed.Name = "labelTextTimeElapsed";
this.labelTextTimeElapsed.Size = new System.Drawing.Size(110, 23);
this.labelTextTimeElapsed.TabIndex = 10;
this.labelTextTimeElapsed.Text = "Time elapsed:";
this.labelTextTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.labelTextTimeElapsed.Visible = false;
// 
// StructureExplorerViewRS
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.Controls.Add(this.panelMain);
this.Controls.Add(this.splitterV);
this.Controls.Add(this.panelModel);
this.Name = "StructureExplorerViewRS";
this.Size = new System.Drawing.Size(800, 600);
this.panelModel.ResumeLayout(false);
this.panelMain.ResumeLayout(false);
this.panelInfo.ResumeLayout(false);
this.groupBoxInfo.ResumeLayout(false);
this.ResumeLayout(false);

}

#endregion Component Designer generated code ---------------------------


}// end class
}// end namespace
