/*
 * Defines the main window of a molecular modelling application as a WinForms form whose whole
 * layout is built in InitializeComponent, which the constructor calls once. The window has a top
 * menu of eight drop-downs and a bottom status strip. Between them sit three side-by-side regions
 * separated by draggable splitters: a 3D molecular editor with a vertical mouse-tool strip, a
 * tabbed explorer and optimizer pane with run, stop and reset buttons, and a right column holding
 * two tree views over a property grid. Every control lives in a private field that
 * InitializeComponent creates and configures, so the fields are null until the constructor has run
 * it. Dispose releases the designer component container, if one exists, and then lets the base
 * form dispose the rest.
 */
using System;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Space3D;
using Chemistry;
using Evolution;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// The designer sizes add up exactly. The client width of 1444 is 619 editor panel + 5 splitter
	/// + 515 tab panel + 5 splitter + 300 side panel. The height of 586 is the 24-pixel menu + 540
	/// for the panels + the 22-pixel status bar.
	/// </summary>
	public class FrmChemSpaceExplorer : Form
	{
		/// <summary>
		/// Top-docked strip holding File, Edit, View, Build, Compute, Tools, Help and Tests in that
		/// order; its 24-pixel height is why every panel starts at y = 24.
		/// </summary>
		private System.Windows.Forms.MenuStrip menuStripMain;
		private System.Windows.Forms.ToolStripMenuItem menuItemFile;
		/// <summary>
		/// New, Open, Merge and Save carry Ctrl+N, Ctrl+O, Ctrl+M and Ctrl+S; Save As, Close All
		/// and Exit have no shortcut keys.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemFileNew;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileOpen;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileMerge;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileSave;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileClose;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileExit;
		private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
		/// <summary>
		/// Bound to F2 as its shortcut key.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemEditCenter;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditGeometricOverlay;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditAlignMolecules;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditAlignMoleculesInSpace;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditAlignMoleculesToOrigin;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditCopyImage;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
		/// <summary>
		/// Parent of three choices: Atoms, Bonds and Molecules. The editor itself starts at
		/// SelectLevel.Atoms.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectLevel;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectLevelAtoms;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectLevelBonds;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectLevelMolecules;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelect;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectRotatableBonds;
		/// <summary>
		/// Shows the text "Rings (SSSR)" and has AutoToolTip enabled, so its text doubles as its
		/// tooltip.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectRings;
		/// <summary>
		/// Select All uses Ctrl+A and Unselect All uses Ctrl+U; Toggle Selection has no shortcut.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemEditSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditUnselectAll;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditComplementSelections;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditCreateActiveSite;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
		/// <summary>
		/// Holds Pivot and Proxy entries, mirrored one for one by the Unmark Atoms submenu below.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemMarkAtoms;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditMarkAtomsPivot;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditMarkAtomsProxy;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditUnmarkAtoms;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditUnmarkAtomsPivot;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditUnmarkAtomsProxy;
		private System.Windows.Forms.ToolStripMenuItem menuItemView;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewScaleToFit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewHide;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewUnhide;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewUnghost;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
		/// <summary>
		/// These four items share names with the editor flags ShowAtomLabels, ShowHydrogens,
		/// ShowHydrogenBonds and ShowSolvent, all of which the editor starts with set to true; Show
		/// Hydrogens is bound to F3.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemViewShowAtomLabels;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewShowHydrogens;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewShowHydrogenBonds;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewShowSolvent;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuild;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildHydrogens;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildAddHydrogens;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildRemoveHydrogens;
		/// <summary>
		/// Rebuild is bound to Ctrl+H and Remove to Ctrl+Alt+H, so the two differ only by the Alt
		/// modifier.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildHydrogenBonds;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildRebuildHydrogenBonds;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildRemoveHydrogenBonds;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
		private System.Windows.Forms.ToolStripMenuItem menuItemBuildRecalcMechanicsParameters;
		private System.Windows.Forms.ToolStripMenuItem menuItemCompute;
		/// <summary>
		/// Its drop-down holds twelve entries: Total, a separator, seven individual energy terms,
		/// another separator, then Intermolecular and Ligand Target.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergy;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyTotal;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyBondStretch;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyAngleBend;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyTorsional;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyVanDerWaals;
		/// <summary>
		/// AutoSize is turned off here with a width of 154, while its siblings auto-size to 160.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyElectrostatic;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyHBond;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergySolvation;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyInterMolecular;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeEnergyLigandTarget;
		/// <summary>
		/// Single Point uses F4 and Geometry Optimization uses F5; the same two actions also appear
		/// as the last two buttons of the mouse-tool strip.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeSinglePoint;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeGeometryOptimization;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputePartialCharges;
		/// <summary>
		/// Despite its name this is a ToolStripSeparator, placed between Partial Charges and
		/// Conformational Search.
		/// </summary>
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeConformationalSearch;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeConformationalSearchByRandomWalk;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeConformationalSearchByGeneticAlgorithm;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeDocking;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeDockingRigidLigand;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeDockingFlexibleLigand;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeDockingFlexibleLigandFixed;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem menuItemComputeCartesianRmsd;
		private System.Windows.Forms.ToolStripMenuItem menuItemTools;
		private System.Windows.Forms.ToolStripMenuItem menuItemToolsCavityFinder;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
		private System.Windows.Forms.ToolStripMenuItem menuItemToolsClusterBuilder;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator30;
		private System.Windows.Forms.ToolStripMenuItem menuItemToolsFileConverter;
		private System.Windows.Forms.ToolStripMenuItem menuItemToolsFileConverterToPdb;
		private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem menuItemHelpAbout;
		private System.Windows.Forms.ToolStripMenuItem menuItemTests;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChem;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChemConnect;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChemGetMolecularSystem;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChemPutMolecularSystem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChemNameRotatableTorsions;
		/// <summary>
		/// Starts with Visible set to false, so it does not appear in the HyperChem test submenu.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperChemBuildModels;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestsEdit;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestEditAlignToOrigin;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestsBuild;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestBuildAddHydrogens;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestBuildCalcMechanicParams;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestCompute;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestComputeEnergies;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestTools;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestToolsMolecularViewer;
		/// <summary>
		/// Six entries whose captions state the test equations, plus one plain "TEST" item at the
		/// end.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem menuItemtTestHyperSurfaces;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperSurface1;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperSurface1b;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperSurface2;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperSurface3;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestHyperSurface4;
		private System.Windows.Forms.ToolStripMenuItem tESTToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestsRingClosure;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureSolveButane2D;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureSolvePentane2D;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureSolvePentane3D;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureSolveHexane3D;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureAnimatePentane3D;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureAnimateHexane3D;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureDynamicTriangle;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureRigidRotor;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureRingCoordinates;
		private System.Windows.Forms.ToolStripMenuItem menuItemRingClosureZeroSumCoordinates;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestPointSetsXYZ;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestPointSetsXYZRead;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestPointSetsXYZWrite;
		private System.Windows.Forms.ToolStripMenuItem menuItemTestForceField;
		/// <summary>
		/// The form docks its controls from the last added back to the first. So the status bar and
		/// menu take the bottom and top edges first. Then panel1, splitter1, panel2 and splitter2
		/// stack in from the right edge, which places them at x = 1144, 1139, 624 and 619, and
		/// panel3 fills what remains.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// A splitter resizes the control docked just before it on the same edge, so dragging this
		/// one changes the 300-pixel width of panel1.
		/// </summary>
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Sits between the editor area and panel2 and resizes the 515-pixel-wide panel2.
		/// </summary>
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Docked left at 38 pixels wide, so the fill-docked molecularEditor starts at x = 38 and
		/// gets 619 − 38 = 581 pixels.
		/// </summary>
		private System.Windows.Forms.ToolStrip toolStripMouseTools;
		private System.Windows.Forms.ToolStripButton toolStripButtonMouseToolSelect;
		private System.Windows.Forms.ToolStripButton toolStripButtonMouseToolRotateViewer;
		private System.Windows.Forms.ToolStripButton toolStripButtonnMouseToolTranslateViewe;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator31;
		private System.Windows.Forms.ToolStripButton toolStripButtonMouseToolRotateMolecularObject;
		private System.Windows.Forms.ToolStripButton toolStripButtonnTranslateMolecularObject;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator32;
		private System.Windows.Forms.ToolStripButton toolStripButtonModifyBondLengthTool;
		private System.Windows.Forms.ToolStripButton toolStripButtonnModifyBondAngleTool;
		private System.Windows.Forms.ToolStripButton toolStripButtonModifyBondTorsionTool;
		/// <summary>
		/// A text-only drop-down captioned "R³" that offers the four sphere operations; the editor
		/// starts with SpatialAreaOperation.SelectInside and ShowSpatialArea set to false.
		/// </summary>
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSpatialAreaAction;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectInside;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGhostOutside;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideOutside;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemActiveSite;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator33;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton toolStripButtonComputeSinglePoint;
		private System.Windows.Forms.ToolStripButton toolStripButtonComputeGeometryOptimization;
		/// <summary>
		/// Starts with a black gradient background, depth cueing, low graphics quality, centering
		/// on load and the coordinate system hidden.
		/// </summary>
		private MolecularEditor3D molecularEditor;
		/// <summary>
		/// The three Run buttons share one image and differ only in position and tooltip; the two
		/// separators are fixed at 16 pixels so the groups stay apart.
		/// </summary>
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunExplorer;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopExplorer;
		private System.Windows.Forms.ToolStripButton toolStripButtonResetExplorer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunOptimizer;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopOptimizer;
		private System.Windows.Forms.ToolStripButton toolStripButtonResetOptimizer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunSearch;
		/// <summary>
		/// Fills panel2 below the 31-pixel toolStrip, which docks first because it was added
		/// second, leaving a height of 540 − 31 = 509.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageStructureExplorer;
		private System.Windows.Forms.TabPage tabPageStructureOptimizer;
		private StructureOptimizerView structureOptimizerView;
		/// <summary>
		/// Action (300 pixels) and Method (80 pixels, right-aligned) have fixed widths. The three
		/// Result labels have Spring set, so they split the remaining width equally, at 349 each at
		/// the designer size.
		/// </summary>
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelAction;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelResultA;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelResultB;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelResultC;
		private System.Windows.Forms.ToolStripStatusLabel statusLabelMethod;
		/// <summary>
		/// Fills the top of panel1. At design size it gets 245 pixels, which with splitterH's 5 and
		/// propertyGrid's 290 makes 540.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// Bottom-docked directly above propertyGrid, so dragging it changes the grid's 290-pixel
		/// height.
		/// </summary>
		private System.Windows.Forms.Splitter splitterH;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary>
		/// HideSelection is false, so the highlighted node stays visible when focus moves to
		/// another control.
		/// </summary>
		private System.Windows.Forms.TreeView treeViewMolecularModels;
		/// <summary>
		/// Lives on the "Structure Search" tab and is seeded with a single root node, named
		/// "NodeRoot", with the text "Configuration".
		/// </summary>
		private System.Windows.Forms.TreeView treeView;
		/// <summary>
		/// Remains null unless something assigns a container, which is why Dispose checks it before
		/// use.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Every control field is null until InitializeComponent runs, so any setup added here must
        /// come after that call.
        /// </summary>
        public FrmChemSpaceExplorer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Edit Events

		#region Toolbar Edit Events

		/// <summary>
		/// Handlers in this region are named after items of the left-docked toolStripMouseTools
		/// strip and its R³ drop-down.
		/// </summary>
		private void toolStripButtonMouseToolSelect_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonMouseToolRotateViewer_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonMouseToolTranslateViewer_Click_1(object sender, EventArgs e)
		{
		}

		private void toolStripButtonMouseToolRotateMolecularObject_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonTranslateMolecularObject_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonModifyBondLengthTool_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonModifyBondAngleTool_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonModifyBondTorsionTool_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Named after the first entry of the R³ drop-down, "Select Inside Sphere", which matches
		/// the editor's starting SpatialAreaOperation.
		/// </summary>
		private void toolStripMenuItemSelectInside_Click(object sender, EventArgs e)
		{
		}

		private void toolStripMenuItemGhostOutside_Click(object sender, EventArgs e)
		{
		}

		private void toolStripMenuItemHideOutside_Click(object sender, EventArgs e)
		{
		}

		private void toolStripMenuItemLigandTargetArea_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Named after the two compute buttons at the bottom of the mouse-tool strip, which
		/// duplicate the F4 and F5 Compute menu items.
		/// </summary>
		private void toolStripButtonComputeSinglePoint_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonComputeGeometryOptimization_Click(object sender, EventArgs e)
		{
		}

		#endregion

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only on an explicit Dispose call, not from a finalizer, so managed
			// objects such as the container are touched only in that case.
			if( disposing )
			{
				// Guards the case where no component container was ever created.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs in both cases; the base Form disposal also disposes the child controls and
			// releases the window handle.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Configuration");
			this.menuStripMain = new System.Windows.Forms.MenuStrip();
			this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileMerge = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemFileClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditCenter = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditGeometricOverlay = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditAlignMolecules = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditAlignMoleculesInSpace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditAlignMoleculesToOrigin = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemEditCopyImage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemEditSelectLevel = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectLevelAtoms = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectLevelBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectLevelMolecules = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectRotatableBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectRings = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditComplementSelections = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemEditCreateActiveSite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemMarkAtoms = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditMarkAtomsPivot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditMarkAtomsProxy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditUnmarkAtoms = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditUnmarkAtomsPivot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditUnmarkAtomsProxy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewScaleToFit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemViewHide = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewUnhide = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewUnghost = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemViewShowAtomLabels = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewShowHydrogens = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewShowHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewShowSolvent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuild = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildHydrogens = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildAddHydrogens = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildRemoveHydrogens = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildRebuildHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemBuildRemoveHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemBuildRecalcMechanicsParameters = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemCompute = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyTotal = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemComputeEnergyBondStretch = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyAngleBend = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyTorsional = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyVanDerWaals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyElectrostatic = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyHBond = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergySolvation = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemComputeEnergyInterMolecular = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeEnergyLigandTarget = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeSinglePoint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeGeometryOptimization = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemComputePartialCharges = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemComputeConformationalSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeConformationalSearchByRandomWalk = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeConformationalSearchByGeneticAlgorithm = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeDocking = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeDockingRigidLigand = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeDockingFlexibleLigand = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemComputeDockingFlexibleLigandFixed = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemComputeCartesianRmsd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemToolsCavityFinder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemToolsClusterBuilder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemToolsFileConverter = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemToolsFileConverterToPdb = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTests = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperChem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperChemConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemTestHyperChemGetMolecularSystem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperChemPutMolecularSystem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemTestHyperChemNameRotatableTorsions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperChemBuildModels = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestsEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestEditAlignToOrigin = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestsBuild = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestBuildAddHydrogens = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestBuildCalcMechanicParams = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestCompute = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestComputeEnergies = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestTools = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestToolsMolecularViewer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemtTestHyperSurfaces = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperSurface1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperSurface1b = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperSurface2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperSurface3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestHyperSurface4 = new System.Windows.Forms.ToolStripMenuItem();
			this.tESTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestsRingClosure = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureSolveButane2D = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureSolvePentane2D = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemRingClosureSolvePentane3D = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureSolveHexane3D = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureAnimatePentane3D = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureAnimateHexane3D = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemRingClosureDynamicTriangle = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureRigidRotor = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureRingCoordinates = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRingClosureZeroSumCoordinates = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestPointSetsXYZ = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestPointSetsXYZRead = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestPointSetsXYZWrite = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemTestForceField = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.treeViewMolecularModels = new System.Windows.Forms.TreeView();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.splitterH = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageStructureExplorer = new System.Windows.Forms.TabPage();
			this.tabPageStructureOptimizer = new System.Windows.Forms.TabPage();
			this.structureOptimizerView = new Chemistry.StructureOptimizerView();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonRunExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonStopExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResetExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRunOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonStopOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResetOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRunSearch = new System.Windows.Forms.ToolStripButton();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.molecularEditor = new Chemistry.MolecularEditor3D();
			this.toolStripMouseTools = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonMouseToolSelect = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMouseToolRotateViewer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonnMouseToolTranslateViewe = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonMouseToolRotateMolecularObject = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonnTranslateMolecularObject = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator32 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonModifyBondLengthTool = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonnModifyBondAngleTool = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonModifyBondTorsionTool = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButtonSpatialAreaAction = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemSelectInside = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemGhostOutside = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemHideOutside = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemActiveSite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator33 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonComputeSinglePoint = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonComputeGeometryOptimization = new System.Windows.Forms.ToolStripButton();
			this.treeView = new System.Windows.Forms.TreeView();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.statusLabelAction = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelResultA = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelResultB = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelResultC = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLabelMethod = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStripMain.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPageStructureOptimizer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panel3.SuspendLayout();
			this.toolStripMouseTools.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripMain
			// 
			this.menuStripMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(219)))), ((int)(((byte)(233)))));
			this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemView,
            this.menuItemBuild,
            this.menuItemCompute,
            this.menuItemTools,
            this.menuItemHelp,
            this.menuItemTests});
			this.menuStripMain.Location = new System.Drawing.Point(0, 0);
			this.menuStripMain.Name = "menuStripMain";
			this.menuStripMain.Size = new System.Drawing.Size(1444, 24);
			this.menuStripMain.TabIndex = 1;
			// 
			// menuItemFile
			// 
			this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFileNew,
            this.menuItemFileOpen,
            this.menuItemFileMerge,
            this.toolStripSeparator2,
            this.menuItemFileSave,
            this.menuItemFileSaveAs,
            this.toolStripSeparator3,
            this.menuItemFileClose,
            this.toolStripSeparator17,
            this.menuItemFileExit});
			this.menuItemFile.Name = "menuItemFile";
			this.menuItemFile.Size = new System.Drawing.Size(40, 20);
			this.menuItemFile.Text = "FILE";
			// 
			// menuItemFileNew
			// 
			this.menuItemFileNew.Name = "menuItemFileNew";
			this.menuItemFileNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.menuItemFileNew.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileNew.Text = "New";
			// 
			// menuItemFileOpen
			// 
			this.menuItemFileOpen.Name = "menuItemFileOpen";
			this.menuItemFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.menuItemFileOpen.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileOpen.Text = "Open...";
			// 
			// menuItemFileMerge
			// 
			this.menuItemFileMerge.Name = "menuItemFileMerge";
			this.menuItemFileMerge.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
			this.menuItemFileMerge.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileMerge.Text = "Merge...";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(161, 6);
			// 
			// menuItemFileSave
			// 
			this.menuItemFileSave.Name = "menuItemFileSave";
			this.menuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.menuItemFileSave.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileSave.Text = "Save";
			// 
			// menuItemFileSaveAs
			// 
			this.menuItemFileSaveAs.Name = "menuItemFileSaveAs";
			this.menuItemFileSaveAs.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileSaveAs.Text = "Save As...";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(161, 6);
			// 
			// menuItemFileClose
			// 
			this.menuItemFileClose.Name = "menuItemFileClose";
			this.menuItemFileClose.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileClose.Text = "Close All";
			// 
			// toolStripSeparator17
			// 
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(161, 6);
			// 
			// menuItemFileExit
			// 
			this.menuItemFileExit.Name = "menuItemFileExit";
			this.menuItemFileExit.Size = new System.Drawing.Size(164, 22);
			this.menuItemFileExit.Text = "Exit";
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditCenter,
            this.menuItemEditGeometricOverlay,
            this.menuItemEditAlignMolecules,
            this.toolStripSeparator1,
            this.menuItemEditCopyImage,
            this.toolStripSeparator19,
            this.menuItemEditSelectLevel,
            this.menuItemEditSelect,
            this.menuItemEditSelectAll,
            this.menuItemEditUnselectAll,
            this.menuItemEditComplementSelections,
            this.toolStripSeparator6,
            this.menuItemEditCreateActiveSite,
            this.toolStripSeparator27,
            this.menuItemMarkAtoms,
            this.menuItemEditUnmarkAtoms});
			this.menuItemEdit.Name = "menuItemEdit";
			this.menuItemEdit.Size = new System.Drawing.Size(43, 20);
			this.menuItemEdit.Text = "EDIT";
			// 
			// menuItemEditCenter
			// 
			this.menuItemEditCenter.Name = "menuItemEditCenter";
			this.menuItemEditCenter.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.menuItemEditCenter.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditCenter.Text = "Center";
			// 
			// menuItemEditGeometricOverlay
			// 
			this.menuItemEditGeometricOverlay.Name = "menuItemEditGeometricOverlay";
			this.menuItemEditGeometricOverlay.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditGeometricOverlay.Text = "Geometric Overlay";
			// 
			// menuItemEditAlignMolecules
			// 
			this.menuItemEditAlignMolecules.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditAlignMoleculesInSpace,
            this.menuItemEditAlignMoleculesToOrigin});
			this.menuItemEditAlignMolecules.Name = "menuItemEditAlignMolecules";
			this.menuItemEditAlignMolecules.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditAlignMolecules.Text = "Align Molecules";
			// 
			// menuItemEditAlignMoleculesInSpace
			// 
			this.menuItemEditAlignMoleculesInSpace.Name = "menuItemEditAlignMoleculesInSpace";
			this.menuItemEditAlignMoleculesInSpace.Size = new System.Drawing.Size(155, 22);
			this.menuItemEditAlignMoleculesInSpace.Text = "Align In Space";
			// 
			// menuItemEditAlignMoleculesToOrigin
			// 
			this.menuItemEditAlignMoleculesToOrigin.Name = "menuItemEditAlignMoleculesToOrigin";
			this.menuItemEditAlignMoleculesToOrigin.Size = new System.Drawing.Size(155, 22);
			this.menuItemEditAlignMoleculesToOrigin.Text = "Align To Origin";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemEditCopyImage
			// 
			this.menuItemEditCopyImage.Name = "menuItemEditCopyImage";
			this.menuItemEditCopyImage.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditCopyImage.Text = "Copy Image";
			// 
			// toolStripSeparator19
			// 
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemEditSelectLevel
			// 
			this.menuItemEditSelectLevel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditSelectLevelAtoms,
            this.menuItemEditSelectLevelBonds,
            this.menuItemEditSelectLevelMolecules});
			this.menuItemEditSelectLevel.Name = "menuItemEditSelectLevel";
			this.menuItemEditSelectLevel.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditSelectLevel.Text = "Select Level";
			// 
			// menuItemEditSelectLevelAtoms
			// 
			this.menuItemEditSelectLevelAtoms.Name = "menuItemEditSelectLevelAtoms";
			this.menuItemEditSelectLevelAtoms.Size = new System.Drawing.Size(128, 22);
			this.menuItemEditSelectLevelAtoms.Text = "Atoms";
			// 
			// menuItemEditSelectLevelBonds
			// 
			this.menuItemEditSelectLevelBonds.Name = "menuItemEditSelectLevelBonds";
			this.menuItemEditSelectLevelBonds.Size = new System.Drawing.Size(128, 22);
			this.menuItemEditSelectLevelBonds.Text = "Bonds";
			// 
			// menuItemEditSelectLevelMolecules
			// 
			this.menuItemEditSelectLevelMolecules.Name = "menuItemEditSelectLevelMolecules";
			this.menuItemEditSelectLevelMolecules.Size = new System.Drawing.Size(128, 22);
			this.menuItemEditSelectLevelMolecules.Text = "Molecules";
			// 
			// menuItemEditSelect
			// 
			this.menuItemEditSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditSelectRotatableBonds,
            this.menuItemEditSelectRings});
			this.menuItemEditSelect.Name = "menuItemEditSelect";
			this.menuItemEditSelect.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditSelect.Text = "Select";
			// 
			// menuItemEditSelectRotatableBonds
			// 
			this.menuItemEditSelectRotatableBonds.Name = "menuItemEditSelectRotatableBonds";
			this.menuItemEditSelectRotatableBonds.Size = new System.Drawing.Size(160, 22);
			this.menuItemEditSelectRotatableBonds.Text = "Rotatable Bonds";
			// 
			// menuItemEditSelectRings
			// 
			this.menuItemEditSelectRings.AutoToolTip = true;
			this.menuItemEditSelectRings.Name = "menuItemEditSelectRings";
			this.menuItemEditSelectRings.Size = new System.Drawing.Size(160, 22);
			this.menuItemEditSelectRings.Text = "Rings (SSSR)";
			// 
			// menuItemEditSelectAll
			// 
			this.menuItemEditSelectAll.Name = "menuItemEditSelectAll";
			this.menuItemEditSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.menuItemEditSelectAll.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditSelectAll.Text = "Select All";
			// 
			// menuItemEditUnselectAll
			// 
			this.menuItemEditUnselectAll.Name = "menuItemEditUnselectAll";
			this.menuItemEditUnselectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
			this.menuItemEditUnselectAll.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditUnselectAll.Text = "Unselect All";
			// 
			// menuItemEditComplementSelections
			// 
			this.menuItemEditComplementSelections.Name = "menuItemEditComplementSelections";
			this.menuItemEditComplementSelections.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditComplementSelections.Text = "Toggle Selection";
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemEditCreateActiveSite
			// 
			this.menuItemEditCreateActiveSite.Name = "menuItemEditCreateActiveSite";
			this.menuItemEditCreateActiveSite.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditCreateActiveSite.Text = "Make Active Site";
			// 
			// toolStripSeparator27
			// 
			this.toolStripSeparator27.Name = "toolStripSeparator27";
			this.toolStripSeparator27.Size = new System.Drawing.Size(177, 6);
			// 
			// menuItemMarkAtoms
			// 
			this.menuItemMarkAtoms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditMarkAtomsPivot,
            this.menuItemEditMarkAtomsProxy});
			this.menuItemMarkAtoms.Name = "menuItemMarkAtoms";
			this.menuItemMarkAtoms.Size = new System.Drawing.Size(180, 22);
			this.menuItemMarkAtoms.Text = "Mark Atoms";
			// 
			// menuItemEditMarkAtomsPivot
			// 
			this.menuItemEditMarkAtomsPivot.Name = "menuItemEditMarkAtomsPivot";
			this.menuItemEditMarkAtomsPivot.Size = new System.Drawing.Size(103, 22);
			this.menuItemEditMarkAtomsPivot.Text = "Pivot";
			// 
			// menuItemEditMarkAtomsProxy
			// 
			this.menuItemEditMarkAtomsProxy.Name = "menuItemEditMarkAtomsProxy";
			this.menuItemEditMarkAtomsProxy.Size = new System.Drawing.Size(103, 22);
			this.menuItemEditMarkAtomsProxy.Text = "Proxy";
			// 
			// menuItemEditUnmarkAtoms
			// 
			this.menuItemEditUnmarkAtoms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditUnmarkAtomsPivot,
            this.menuItemEditUnmarkAtomsProxy});
			this.menuItemEditUnmarkAtoms.Name = "menuItemEditUnmarkAtoms";
			this.menuItemEditUnmarkAtoms.Size = new System.Drawing.Size(180, 22);
			this.menuItemEditUnmarkAtoms.Text = "Unmark Atoms";
			// 
			// menuItemEditUnmarkAtomsPivot
			// 
			this.menuItemEditUnmarkAtomsPivot.Name = "menuItemEditUnmarkAtomsPivot";
			this.menuItemEditUnmarkAtomsPivot.Size = new System.Drawing.Size(103, 22);
			this.menuItemEditUnmarkAtomsPivot.Text = "Pivot";
			// 
			// menuItemEditUnmarkAtomsProxy
			// 
			this.menuItemEditUnmarkAtomsProxy.Name = "menuItemEditUnmarkAtomsProxy";
			this.menuItemEditUnmarkAtomsProxy.Size = new System.Drawing.Size(103, 22);
			this.menuItemEditUnmarkAtomsProxy.Text = "Proxy";
			// 
			// menuItemView
			// 
			this.menuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemViewScaleToFit,
            this.toolStripSeparator25,
            this.menuItemViewHide,
            this.menuItemViewUnhide,
            this.menuItemViewUnghost,
            this.toolStripSeparator22,
            this.menuItemViewShowAtomLabels,
            this.menuItemViewShowHydrogens,
            this.menuItemViewShowHydrogenBonds,
            this.menuItemViewShowSolvent});
			this.menuItemView.Name = "menuItemView";
			this.menuItemView.Size = new System.Drawing.Size(46, 20);
			this.menuItemView.Text = "VIEW";
			// 
			// menuItemViewScaleToFit
			// 
			this.menuItemViewScaleToFit.Name = "menuItemViewScaleToFit";
			this.menuItemViewScaleToFit.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewScaleToFit.Text = "Scale to Fit";
			// 
			// toolStripSeparator25
			// 
			this.toolStripSeparator25.Name = "toolStripSeparator25";
			this.toolStripSeparator25.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemViewHide
			// 
			this.menuItemViewHide.Name = "menuItemViewHide";
			this.menuItemViewHide.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewHide.Text = "Hide Selections";
			// 
			// menuItemViewUnhide
			// 
			this.menuItemViewUnhide.Name = "menuItemViewUnhide";
			this.menuItemViewUnhide.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewUnhide.Text = "Unhide";
			// 
			// menuItemViewUnghost
			// 
			this.menuItemViewUnghost.Name = "menuItemViewUnghost";
			this.menuItemViewUnghost.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewUnghost.Text = "Unghost";
			// 
			// toolStripSeparator22
			// 
			this.toolStripSeparator22.Name = "toolStripSeparator22";
			this.toolStripSeparator22.Size = new System.Drawing.Size(192, 6);
			// 
			// menuItemViewShowAtomLabels
			// 
			this.menuItemViewShowAtomLabels.Name = "menuItemViewShowAtomLabels";
			this.menuItemViewShowAtomLabels.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewShowAtomLabels.Text = "Show Atom Labels";
			// 
			// menuItemViewShowHydrogens
			// 
			this.menuItemViewShowHydrogens.Name = "menuItemViewShowHydrogens";
			this.menuItemViewShowHydrogens.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.menuItemViewShowHydrogens.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewShowHydrogens.Text = "Show Hydrogens";
			// 
			// menuItemViewShowHydrogenBonds
			// 
			this.menuItemViewShowHydrogenBonds.Name = "menuItemViewShowHydrogenBonds";
			this.menuItemViewShowHydrogenBonds.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewShowHydrogenBonds.Text = "Show Hydrogen Bonds";
			// 
			// menuItemViewShowSolvent
			// 
			this.menuItemViewShowSolvent.Name = "menuItemViewShowSolvent";
			this.menuItemViewShowSolvent.Size = new System.Drawing.Size(195, 22);
			this.menuItemViewShowSolvent.Text = "Show Solvent";
			// 
			// menuItemBuild
			// 
			this.menuItemBuild.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemBuildHydrogens,
            this.menuItemBuildHydrogenBonds,
            this.toolStripSeparator24,
            this.menuItemBuildRecalcMechanicsParameters});
			this.menuItemBuild.Name = "menuItemBuild";
			this.menuItemBuild.Size = new System.Drawing.Size(51, 20);
			this.menuItemBuild.Text = "BUILD";
			// 
			// menuItemBuildHydrogens
			// 
			this.menuItemBuildHydrogens.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemBuildAddHydrogens,
            this.menuItemBuildRemoveHydrogens});
			this.menuItemBuildHydrogens.Name = "menuItemBuildHydrogens";
			this.menuItemBuildHydrogens.Size = new System.Drawing.Size(236, 22);
			this.menuItemBuildHydrogens.Text = "Hydrogens";
			// 
			// menuItemBuildAddHydrogens
			// 
			this.menuItemBuildAddHydrogens.Name = "menuItemBuildAddHydrogens";
			this.menuItemBuildAddHydrogens.Size = new System.Drawing.Size(117, 22);
			this.menuItemBuildAddHydrogens.Text = "Add";
			// 
			// menuItemBuildRemoveHydrogens
			// 
			this.menuItemBuildRemoveHydrogens.Name = "menuItemBuildRemoveHydrogens";
			this.menuItemBuildRemoveHydrogens.Size = new System.Drawing.Size(117, 22);
			this.menuItemBuildRemoveHydrogens.Text = "Remove";
			// 
			// menuItemBuildHydrogenBonds
			// 
			this.menuItemBuildHydrogenBonds.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemBuildRebuildHydrogenBonds,
            this.menuItemBuildRemoveHydrogenBonds});
			this.menuItemBuildHydrogenBonds.Name = "menuItemBuildHydrogenBonds";
			this.menuItemBuildHydrogenBonds.Size = new System.Drawing.Size(236, 22);
			this.menuItemBuildHydrogenBonds.Text = "Hydrogen Bonds";
			// 
			// menuItemBuildRebuildHydrogenBonds
			// 
			this.menuItemBuildRebuildHydrogenBonds.Name = "menuItemBuildRebuildHydrogenBonds";
			this.menuItemBuildRebuildHydrogenBonds.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
			this.menuItemBuildRebuildHydrogenBonds.Size = new System.Drawing.Size(185, 22);
			this.menuItemBuildRebuildHydrogenBonds.Text = "Rebuild";
			// 
			// menuItemBuildRemoveHydrogenBonds
			// 
			this.menuItemBuildRemoveHydrogenBonds.Name = "menuItemBuildRemoveHydrogenBonds";
			this.menuItemBuildRemoveHydrogenBonds.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) 
            | System.Windows.Forms.Keys.H)));
			this.menuItemBuildRemoveHydrogenBonds.Size = new System.Drawing.Size(185, 22);
			this.menuItemBuildRemoveHydrogenBonds.Text = "Remove";
			// 
			// toolStripSeparator24
			// 
			this.toolStripSeparator24.Name = "toolStripSeparator24";
			this.toolStripSeparator24.Size = new System.Drawing.Size(233, 6);
			// 
			// menuItemBuildRecalcMechanicsParameters
			// 
			this.menuItemBuildRecalcMechanicsParameters.Name = "menuItemBuildRecalcMechanicsParameters";
			this.menuItemBuildRecalcMechanicsParameters.Size = new System.Drawing.Size(236, 22);
			this.menuItemBuildRecalcMechanicsParameters.Text = "Recalculate Mechanics Params";
			// 
			// menuItemCompute
			// 
			this.menuItemCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemComputeEnergy,
            this.menuItemComputeSinglePoint,
            this.menuItemComputeGeometryOptimization,
            this.toolStripSeparator20,
            this.menuItemComputePartialCharges,
            this.toolStripMenuItem1,
            this.menuItemComputeConformationalSearch,
            this.menuItemComputeDocking,
            this.toolStripSeparator12,
            this.menuItemComputeCartesianRmsd});
			this.menuItemCompute.Name = "menuItemCompute";
			this.menuItemCompute.Size = new System.Drawing.Size(75, 20);
			this.menuItemCompute.Text = "COMPUTE";
			// 
			// menuItemComputeEnergy
			// 
			this.menuItemComputeEnergy.BackColor = System.Drawing.SystemColors.Control;
			this.menuItemComputeEnergy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemComputeEnergyTotal,
            this.toolStripSeparator5,
            this.menuItemComputeEnergyBondStretch,
            this.menuItemComputeEnergyAngleBend,
            this.menuItemComputeEnergyTorsional,
            this.menuItemComputeEnergyVanDerWaals,
            this.menuItemComputeEnergyElectrostatic,
            this.menuItemComputeEnergyHBond,
            this.menuItemComputeEnergySolvation,
            this.toolStripSeparator14,
            this.menuItemComputeEnergyInterMolecular,
            this.menuItemComputeEnergyLigandTarget});
			this.menuItemComputeEnergy.Name = "menuItemComputeEnergy";
			this.menuItemComputeEnergy.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeEnergy.Text = "Energy";
			// 
			// menuItemComputeEnergyTotal
			// 
			this.menuItemComputeEnergyTotal.Name = "menuItemComputeEnergyTotal";
			this.menuItemComputeEnergyTotal.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyTotal.Text = "Total";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(157, 6);
			// 
			// menuItemComputeEnergyBondStretch
			// 
			this.menuItemComputeEnergyBondStretch.Name = "menuItemComputeEnergyBondStretch";
			this.menuItemComputeEnergyBondStretch.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyBondStretch.Text = "Bond Stretch";
			// 
			// menuItemComputeEnergyAngleBend
			// 
			this.menuItemComputeEnergyAngleBend.Name = "menuItemComputeEnergyAngleBend";
			this.menuItemComputeEnergyAngleBend.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyAngleBend.Text = "Angle Bend";
			// 
			// menuItemComputeEnergyTorsional
			// 
			this.menuItemComputeEnergyTorsional.Name = "menuItemComputeEnergyTorsional";
			this.menuItemComputeEnergyTorsional.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyTorsional.Text = "Torsional";
			// 
			// menuItemComputeEnergyVanDerWaals
			// 
			this.menuItemComputeEnergyVanDerWaals.Name = "menuItemComputeEnergyVanDerWaals";
			this.menuItemComputeEnergyVanDerWaals.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyVanDerWaals.Text = "Van der Waals";
			// 
			// menuItemComputeEnergyElectrostatic
			// 
			this.menuItemComputeEnergyElectrostatic.AutoSize = false;
			this.menuItemComputeEnergyElectrostatic.Name = "menuItemComputeEnergyElectrostatic";
			this.menuItemComputeEnergyElectrostatic.Size = new System.Drawing.Size(154, 22);
			this.menuItemComputeEnergyElectrostatic.Text = "Electrostatic";
			// 
			// menuItemComputeEnergyHBond
			// 
			this.menuItemComputeEnergyHBond.Name = "menuItemComputeEnergyHBond";
			this.menuItemComputeEnergyHBond.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyHBond.Text = "Hydrogen-Bond";
			// 
			// menuItemComputeEnergySolvation
			// 
			this.menuItemComputeEnergySolvation.Name = "menuItemComputeEnergySolvation";
			this.menuItemComputeEnergySolvation.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergySolvation.Text = "Solvation";
			// 
			// toolStripSeparator14
			// 
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(157, 6);
			// 
			// menuItemComputeEnergyInterMolecular
			// 
			this.menuItemComputeEnergyInterMolecular.Name = "menuItemComputeEnergyInterMolecular";
			this.menuItemComputeEnergyInterMolecular.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyInterMolecular.Text = "Intermolecular";
			// 
			// menuItemComputeEnergyLigandTarget
			// 
			this.menuItemComputeEnergyLigandTarget.Name = "menuItemComputeEnergyLigandTarget";
			this.menuItemComputeEnergyLigandTarget.Size = new System.Drawing.Size(160, 22);
			this.menuItemComputeEnergyLigandTarget.Text = "Ligand Target";
			// 
			// menuItemComputeSinglePoint
			// 
			this.menuItemComputeSinglePoint.Name = "menuItemComputeSinglePoint";
			this.menuItemComputeSinglePoint.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.menuItemComputeSinglePoint.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeSinglePoint.Text = "Single Point";
			// 
			// menuItemComputeGeometryOptimization
			// 
			this.menuItemComputeGeometryOptimization.Name = "menuItemComputeGeometryOptimization";
			this.menuItemComputeGeometryOptimization.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.menuItemComputeGeometryOptimization.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeGeometryOptimization.Text = "Geometry Optimization";
			// 
			// toolStripSeparator20
			// 
			this.toolStripSeparator20.Name = "toolStripSeparator20";
			this.toolStripSeparator20.Size = new System.Drawing.Size(214, 6);
			// 
			// menuItemComputePartialCharges
			// 
			this.menuItemComputePartialCharges.Name = "menuItemComputePartialCharges";
			this.menuItemComputePartialCharges.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputePartialCharges.Text = "Partial Charges";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(214, 6);
			// 
			// menuItemComputeConformationalSearch
			// 
			this.menuItemComputeConformationalSearch.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemComputeConformationalSearchByRandomWalk,
            this.menuItemComputeConformationalSearchByGeneticAlgorithm});
			this.menuItemComputeConformationalSearch.Name = "menuItemComputeConformationalSearch";
			this.menuItemComputeConformationalSearch.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeConformationalSearch.Text = "Conformational Search";
			// 
			// menuItemComputeConformationalSearchByRandomWalk
			// 
			this.menuItemComputeConformationalSearchByRandomWalk.Name = "menuItemComputeConformationalSearchByRandomWalk";
			this.menuItemComputeConformationalSearchByRandomWalk.Size = new System.Drawing.Size(171, 22);
			this.menuItemComputeConformationalSearchByRandomWalk.Text = "Random Walk";
			// 
			// menuItemComputeConformationalSearchByGeneticAlgorithm
			// 
			this.menuItemComputeConformationalSearchByGeneticAlgorithm.Name = "menuItemComputeConformationalSearchByGeneticAlgorithm";
			this.menuItemComputeConformationalSearchByGeneticAlgorithm.Size = new System.Drawing.Size(171, 22);
			this.menuItemComputeConformationalSearchByGeneticAlgorithm.Text = "Genetic Algorithm";
			// 
			// menuItemComputeDocking
			// 
			this.menuItemComputeDocking.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemComputeDockingRigidLigand,
            this.menuItemComputeDockingFlexibleLigand,
            this.menuItemComputeDockingFlexibleLigandFixed});
			this.menuItemComputeDocking.Name = "menuItemComputeDocking";
			this.menuItemComputeDocking.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeDocking.Text = "Docking";
			// 
			// menuItemComputeDockingRigidLigand
			// 
			this.menuItemComputeDockingRigidLigand.Name = "menuItemComputeDockingRigidLigand";
			this.menuItemComputeDockingRigidLigand.Size = new System.Drawing.Size(182, 22);
			this.menuItemComputeDockingRigidLigand.Text = "Rigid Ligand";
			// 
			// menuItemComputeDockingFlexibleLigand
			// 
			this.menuItemComputeDockingFlexibleLigand.Name = "menuItemComputeDockingFlexibleLigand";
			this.menuItemComputeDockingFlexibleLigand.Size = new System.Drawing.Size(182, 22);
			this.menuItemComputeDockingFlexibleLigand.Text = "Flexible Ligand";
			// 
			// menuItemComputeDockingFlexibleLigandFixed
			// 
			this.menuItemComputeDockingFlexibleLigandFixed.Name = "menuItemComputeDockingFlexibleLigandFixed";
			this.menuItemComputeDockingFlexibleLigandFixed.Size = new System.Drawing.Size(182, 22);
			this.menuItemComputeDockingFlexibleLigandFixed.Text = "Flexible Ligand Fixed";
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(214, 6);
			// 
			// menuItemComputeCartesianRmsd
			// 
			this.menuItemComputeCartesianRmsd.Name = "menuItemComputeCartesianRmsd";
			this.menuItemComputeCartesianRmsd.Size = new System.Drawing.Size(217, 22);
			this.menuItemComputeCartesianRmsd.Text = "Cartesian RMSD";
			// 
			// menuItemTools
			// 
			this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsCavityFinder,
            this.toolStripSeparator23,
            this.menuItemToolsClusterBuilder,
            this.toolStripSeparator30,
            this.menuItemToolsFileConverter});
			this.menuItemTools.Name = "menuItemTools";
			this.menuItemTools.Size = new System.Drawing.Size(56, 20);
			this.menuItemTools.Text = "TOOLS";
			// 
			// menuItemToolsCavityFinder
			// 
			this.menuItemToolsCavityFinder.Name = "menuItemToolsCavityFinder";
			this.menuItemToolsCavityFinder.Size = new System.Drawing.Size(160, 22);
			this.menuItemToolsCavityFinder.Text = "Cavity Finder...";
			// 
			// toolStripSeparator23
			// 
			this.toolStripSeparator23.Name = "toolStripSeparator23";
			this.toolStripSeparator23.Size = new System.Drawing.Size(157, 6);
			// 
			// menuItemToolsClusterBuilder
			// 
			this.menuItemToolsClusterBuilder.Name = "menuItemToolsClusterBuilder";
			this.menuItemToolsClusterBuilder.Size = new System.Drawing.Size(160, 22);
			this.menuItemToolsClusterBuilder.Text = "Cluster Builder...";
			// 
			// toolStripSeparator30
			// 
			this.toolStripSeparator30.Name = "toolStripSeparator30";
			this.toolStripSeparator30.Size = new System.Drawing.Size(157, 6);
			// 
			// menuItemToolsFileConverter
			// 
			this.menuItemToolsFileConverter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsFileConverterToPdb});
			this.menuItemToolsFileConverter.Name = "menuItemToolsFileConverter";
			this.menuItemToolsFileConverter.Size = new System.Drawing.Size(160, 22);
			this.menuItemToolsFileConverter.Text = "File Converter...";
			// 
			// menuItemToolsFileConverterToPdb
			// 
			this.menuItemToolsFileConverterToPdb.Name = "menuItemToolsFileConverterToPdb";
			this.menuItemToolsFileConverterToPdb.Size = new System.Drawing.Size(113, 22);
			this.menuItemToolsFileConverterToPdb.Text = "To PDB";
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpAbout});
			this.menuItemHelp.Name = "menuItemHelp";
			this.menuItemHelp.Size = new System.Drawing.Size(47, 20);
			this.menuItemHelp.Text = "HELP";
			// 
			// menuItemHelpAbout
			// 
			this.menuItemHelpAbout.BackColor = System.Drawing.SystemColors.Control;
			this.menuItemHelpAbout.Name = "menuItemHelpAbout";
			this.menuItemHelpAbout.Size = new System.Drawing.Size(116, 22);
			this.menuItemHelpAbout.Text = "About...";
			// 
			// menuItemTests
			// 
			this.menuItemTests.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestHyperChem,
            this.menuItemTestsEdit,
            this.menuItemTestsBuild,
            this.menuItemTestCompute,
            this.menuItemTestTools,
            this.menuItemtTestHyperSurfaces,
            this.menuItemTestsRingClosure,
            this.menuItemTestPointSetsXYZ,
            this.menuItemTestForceField});
			this.menuItemTests.Name = "menuItemTests";
			this.menuItemTests.Size = new System.Drawing.Size(51, 20);
			this.menuItemTests.Text = "TESTS";
			// 
			// menuItemTestHyperChem
			// 
			this.menuItemTestHyperChem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestHyperChemConnect,
            this.toolStripSeparator4,
            this.menuItemTestHyperChemGetMolecularSystem,
            this.menuItemTestHyperChemPutMolecularSystem,
            this.toolStripSeparator16,
            this.menuItemTestHyperChemNameRotatableTorsions,
            this.menuItemTestHyperChemBuildModels});
			this.menuItemTestHyperChem.Name = "menuItemTestHyperChem";
			this.menuItemTestHyperChem.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestHyperChem.Text = "HyperChem";
			// 
			// menuItemTestHyperChemConnect
			// 
			this.menuItemTestHyperChemConnect.Name = "menuItemTestHyperChemConnect";
			this.menuItemTestHyperChemConnect.Size = new System.Drawing.Size(207, 22);
			this.menuItemTestHyperChemConnect.Text = "Connect";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(204, 6);
			// 
			// menuItemTestHyperChemGetMolecularSystem
			// 
			this.menuItemTestHyperChemGetMolecularSystem.Name = "menuItemTestHyperChemGetMolecularSystem";
			this.menuItemTestHyperChemGetMolecularSystem.Size = new System.Drawing.Size(207, 22);
			this.menuItemTestHyperChemGetMolecularSystem.Text = "Get Molecular System";
			// 
			// menuItemTestHyperChemPutMolecularSystem
			// 
			this.menuItemTestHyperChemPutMolecularSystem.Name = "menuItemTestHyperChemPutMolecularSystem";
			this.menuItemTestHyperChemPutMolecularSystem.Size = new System.Drawing.Size(207, 22);
			this.menuItemTestHyperChemPutMolecularSystem.Text = "Put Molecular System";
			// 
			// toolStripSeparator16
			// 
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(204, 6);
			// 
			// menuItemTestHyperChemNameRotatableTorsions
			// 
			this.menuItemTestHyperChemNameRotatableTorsions.Name = "menuItemTestHyperChemNameRotatableTorsions";
			this.menuItemTestHyperChemNameRotatableTorsions.Size = new System.Drawing.Size(207, 22);
			this.menuItemTestHyperChemNameRotatableTorsions.Text = "Name Rotatable Torsions";
			// 
			// menuItemTestHyperChemBuildModels
			// 
			this.menuItemTestHyperChemBuildModels.Name = "menuItemTestHyperChemBuildModels";
			this.menuItemTestHyperChemBuildModels.Size = new System.Drawing.Size(207, 22);
			this.menuItemTestHyperChemBuildModels.Text = "Build Models...";
			this.menuItemTestHyperChemBuildModels.Visible = false;
			// 
			// menuItemTestsEdit
			// 
			this.menuItemTestsEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestEditAlignToOrigin});
			this.menuItemTestsEdit.Name = "menuItemTestsEdit";
			this.menuItemTestsEdit.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestsEdit.Text = "EDIT";
			// 
			// menuItemTestEditAlignToOrigin
			// 
			this.menuItemTestEditAlignToOrigin.Name = "menuItemTestEditAlignToOrigin";
			this.menuItemTestEditAlignToOrigin.Size = new System.Drawing.Size(152, 22);
			this.menuItemTestEditAlignToOrigin.Text = "Align to Origin";
			// 
			// menuItemTestsBuild
			// 
			this.menuItemTestsBuild.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestBuildAddHydrogens,
            this.menuItemTestBuildCalcMechanicParams});
			this.menuItemTestsBuild.Name = "menuItemTestsBuild";
			this.menuItemTestsBuild.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestsBuild.Text = "BUILD";
			// 
			// menuItemTestBuildAddHydrogens
			// 
			this.menuItemTestBuildAddHydrogens.Name = "menuItemTestBuildAddHydrogens";
			this.menuItemTestBuildAddHydrogens.Size = new System.Drawing.Size(229, 22);
			this.menuItemTestBuildAddHydrogens.Text = "Add Hydrogens...";
			// 
			// menuItemTestBuildCalcMechanicParams
			// 
			this.menuItemTestBuildCalcMechanicParams.Name = "menuItemTestBuildCalcMechanicParams";
			this.menuItemTestBuildCalcMechanicParams.Size = new System.Drawing.Size(229, 22);
			this.menuItemTestBuildCalcMechanicParams.Text = "Calculate Mechanic Params...";
			// 
			// menuItemTestCompute
			// 
			this.menuItemTestCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestComputeEnergies});
			this.menuItemTestCompute.Name = "menuItemTestCompute";
			this.menuItemTestCompute.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestCompute.Text = "COMPUTE";
			// 
			// menuItemTestComputeEnergies
			// 
			this.menuItemTestComputeEnergies.Name = "menuItemTestComputeEnergies";
			this.menuItemTestComputeEnergies.Size = new System.Drawing.Size(127, 22);
			this.menuItemTestComputeEnergies.Text = "Energies...";
			// 
			// menuItemTestTools
			// 
			this.menuItemTestTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestToolsMolecularViewer});
			this.menuItemTestTools.Name = "menuItemTestTools";
			this.menuItemTestTools.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestTools.Text = "TOOLS";
			// 
			// menuItemTestToolsMolecularViewer
			// 
			this.menuItemTestToolsMolecularViewer.Name = "menuItemTestToolsMolecularViewer";
			this.menuItemTestToolsMolecularViewer.Size = new System.Drawing.Size(165, 22);
			this.menuItemTestToolsMolecularViewer.Text = "Molecular Viewer";
			// 
			// menuItemtTestHyperSurfaces
			// 
			this.menuItemtTestHyperSurfaces.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestHyperSurface1,
            this.menuItemTestHyperSurface1b,
            this.menuItemTestHyperSurface2,
            this.menuItemTestHyperSurface3,
            this.menuItemTestHyperSurface4,
            this.tESTToolStripMenuItem});
			this.menuItemtTestHyperSurfaces.Name = "menuItemtTestHyperSurfaces";
			this.menuItemtTestHyperSurfaces.Size = new System.Drawing.Size(150, 22);
			this.menuItemtTestHyperSurfaces.Text = "HyperSurfaces";
			// 
			// menuItemTestHyperSurface1
			// 
			this.menuItemTestHyperSurface1.Name = "menuItemTestHyperSurface1";
			this.menuItemTestHyperSurface1.Size = new System.Drawing.Size(234, 22);
			this.menuItemTestHyperSurface1.Text = "Ia) x + y + z = -1";
			// 
			// menuItemTestHyperSurface1b
			// 
			this.menuItemTestHyperSurface1b.Name = "menuItemTestHyperSurface1b";
			this.menuItemTestHyperSurface1b.Size = new System.Drawing.Size(234, 22);
			this.menuItemTestHyperSurface1b.Text = "Ib) x + y + z = 0";
			// 
			// menuItemTestHyperSurface2
			// 
			this.menuItemTestHyperSurface2.Name = "menuItemTestHyperSurface2";
			this.menuItemTestHyperSurface2.Size = new System.Drawing.Size(234, 22);
			this.menuItemTestHyperSurface2.Text = "II) cos(x) + cos(y) + cos(z) = -1";
			// 
			// menuItemTestHyperSurface3
			// 
			this.menuItemTestHyperSurface3.Name = "menuItemTestHyperSurface3";
			this.menuItemTestHyperSurface3.Size = new System.Drawing.Size(234, 22);
			this.menuItemTestHyperSurface3.Text = "III) sin(x) + sin(y) + sin(z) = 0";
			// 
			// menuItemTestHyperSurface4
			// 
			this.menuItemTestHyperSurface4.Name = "menuItemTestHyperSurface4";
			this.menuItemTestHyperSurface4.Size = new System.Drawing.Size(234, 22);
			this.menuItemTestHyperSurface4.Text = "II) and III)";
			// 
			// tESTToolStripMenuItem
			// 
			this.tESTToolStripMenuItem.Name = "tESTToolStripMenuItem";
			this.tESTToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.tESTToolStripMenuItem.Text = "TEST";
			// 
			// menuItemTestsRingClosure
			// 
			this.menuItemTestsRingClosure.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRingClosureSolveButane2D,
            this.menuItemRingClosureSolvePentane2D,
            this.toolStripSeparator8,
            this.menuItemRingClosureSolvePentane3D,
            this.menuItemRingClosureSolveHexane3D,
            this.menuItemRingClosureAnimatePentane3D,
            this.menuItemRingClosureAnimateHexane3D,
            this.toolStripSeparator21,
            this.menuItemRingClosureDynamicTriangle,
            this.menuItemRingClosureRigidRotor,
            this.menuItemRingClosureRingCoordinates,
            this.menuItemRingClosureZeroSumCoordinates});
			this.menuItemTestsRingClosure.Name = "menuItemTestsRingClosure";
			this.menuItemTestsRingClosure.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestsRingClosure.Text = "Ring Closure";
			// 
			// menuItemRingClosureSolveButane2D
			// 
			this.menuItemRingClosureSolveButane2D.Name = "menuItemRingClosureSolveButane2D";
			this.menuItemRingClosureSolveButane2D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureSolveButane2D.Text = "Solve Butane-2D";
			// 
			// menuItemRingClosureSolvePentane2D
			// 
			this.menuItemRingClosureSolvePentane2D.Name = "menuItemRingClosureSolvePentane2D";
			this.menuItemRingClosureSolvePentane2D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureSolvePentane2D.Text = "Solve Pentane-2D";
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(186, 6);
			// 
			// menuItemRingClosureSolvePentane3D
			// 
			this.menuItemRingClosureSolvePentane3D.Name = "menuItemRingClosureSolvePentane3D";
			this.menuItemRingClosureSolvePentane3D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureSolvePentane3D.Text = "Solve Pentane-3D";
			// 
			// menuItemRingClosureSolveHexane3D
			// 
			this.menuItemRingClosureSolveHexane3D.Name = "menuItemRingClosureSolveHexane3D";
			this.menuItemRingClosureSolveHexane3D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureSolveHexane3D.Text = "Solve Hexane-3D";
			// 
			// menuItemRingClosureAnimatePentane3D
			// 
			this.menuItemRingClosureAnimatePentane3D.Name = "menuItemRingClosureAnimatePentane3D";
			this.menuItemRingClosureAnimatePentane3D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureAnimatePentane3D.Text = "Animate Pentane-3D";
			// 
			// menuItemRingClosureAnimateHexane3D
			// 
			this.menuItemRingClosureAnimateHexane3D.Name = "menuItemRingClosureAnimateHexane3D";
			this.menuItemRingClosureAnimateHexane3D.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureAnimateHexane3D.Text = "Animate Hexane-3D";
			// 
			// toolStripSeparator21
			// 
			this.toolStripSeparator21.Name = "toolStripSeparator21";
			this.toolStripSeparator21.Size = new System.Drawing.Size(186, 6);
			// 
			// menuItemRingClosureDynamicTriangle
			// 
			this.menuItemRingClosureDynamicTriangle.Name = "menuItemRingClosureDynamicTriangle";
			this.menuItemRingClosureDynamicTriangle.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureDynamicTriangle.Text = "Dynamic Triangle";
			// 
			// menuItemRingClosureRigidRotor
			// 
			this.menuItemRingClosureRigidRotor.Name = "menuItemRingClosureRigidRotor";
			this.menuItemRingClosureRigidRotor.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureRigidRotor.Text = "Rigid Rotor";
			// 
			// menuItemRingClosureRingCoordinates
			// 
			this.menuItemRingClosureRingCoordinates.Name = "menuItemRingClosureRingCoordinates";
			this.menuItemRingClosureRingCoordinates.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureRingCoordinates.Text = "Ring Coordinates";
			// 
			// menuItemRingClosureZeroSumCoordinates
			// 
			this.menuItemRingClosureZeroSumCoordinates.Name = "menuItemRingClosureZeroSumCoordinates";
			this.menuItemRingClosureZeroSumCoordinates.Size = new System.Drawing.Size(189, 22);
			this.menuItemRingClosureZeroSumCoordinates.Text = "ZeroSum Coordinates";
			// 
			// menuItemTestPointSetsXYZ
			// 
			this.menuItemTestPointSetsXYZ.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemTestPointSetsXYZRead,
            this.menuItemTestPointSetsXYZWrite});
			this.menuItemTestPointSetsXYZ.Name = "menuItemTestPointSetsXYZ";
			this.menuItemTestPointSetsXYZ.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestPointSetsXYZ.Text = "Point Sets XYZ";
			// 
			// menuItemTestPointSetsXYZRead
			// 
			this.menuItemTestPointSetsXYZRead.Name = "menuItemTestPointSetsXYZRead";
			this.menuItemTestPointSetsXYZRead.Size = new System.Drawing.Size(111, 22);
			this.menuItemTestPointSetsXYZRead.Text = "Read...";
			// 
			// menuItemTestPointSetsXYZWrite
			// 
			this.menuItemTestPointSetsXYZWrite.Name = "menuItemTestPointSetsXYZWrite";
			this.menuItemTestPointSetsXYZWrite.Size = new System.Drawing.Size(111, 22);
			this.menuItemTestPointSetsXYZWrite.Text = "Write...";
			// 
			// menuItemTestForceField
			// 
			this.menuItemTestForceField.Name = "menuItemTestForceField";
			this.menuItemTestForceField.Size = new System.Drawing.Size(150, 22);
			this.menuItemTestForceField.Text = "Force Field";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabControl1);
			this.panel1.Controls.Add(this.splitterH);
			this.panel1.Controls.Add(this.propertyGrid);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(1144, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(300, 540);
			this.panel1.TabIndex = 2;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(300, 245);
			this.tabControl1.TabIndex = 5;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.treeViewMolecularModels);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(292, 219);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Molecular Model";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// treeViewMolecularModels
			// 
			this.treeViewMolecularModels.BackColor = System.Drawing.Color.Azure;
			this.treeViewMolecularModels.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeViewMolecularModels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewMolecularModels.HideSelection = false;
			this.treeViewMolecularModels.Location = new System.Drawing.Point(3, 3);
			this.treeViewMolecularModels.Name = "treeViewMolecularModels";
			this.treeViewMolecularModels.ShowRootLines = false;
			this.treeViewMolecularModels.Size = new System.Drawing.Size(286, 213);
			this.treeViewMolecularModels.TabIndex = 3;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.treeView);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(292, 219);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Structure Search";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// splitterH
			// 
			this.splitterH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(219)))), ((int)(((byte)(233)))));
			this.splitterH.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterH.Location = new System.Drawing.Point(0, 245);
			this.splitterH.Name = "splitterH";
			this.splitterH.Size = new System.Drawing.Size(300, 5);
			this.splitterH.TabIndex = 4;
			this.splitterH.TabStop = false;
			// 
			// propertyGrid
			// 
			this.propertyGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(219)))), ((int)(((byte)(233)))));
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.propertyGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.propertyGrid.Location = new System.Drawing.Point(0, 250);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(300, 290);
			this.propertyGrid.TabIndex = 3;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(1139, 24);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(5, 540);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.tabControl);
			this.panel2.Controls.Add(this.toolStrip);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(624, 24);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(515, 540);
			this.panel2.TabIndex = 4;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageStructureExplorer);
			this.tabControl.Controls.Add(this.tabPageStructureOptimizer);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabControl.ItemSize = new System.Drawing.Size(96, 25);
			this.tabControl.Location = new System.Drawing.Point(0, 31);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(0, 0);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(515, 509);
			this.tabControl.TabIndex = 2;
			// 
			// tabPageStructureExplorer
			// 
			this.tabPageStructureExplorer.BackColor = System.Drawing.Color.Transparent;
			this.tabPageStructureExplorer.Location = new System.Drawing.Point(4, 29);
			this.tabPageStructureExplorer.Name = "tabPageStructureExplorer";
			this.tabPageStructureExplorer.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageStructureExplorer.Size = new System.Drawing.Size(507, 476);
			this.tabPageStructureExplorer.TabIndex = 0;
			this.tabPageStructureExplorer.Text = "Structure Explorer";
			// 
			// tabPageStructureOptimizer
			// 
			this.tabPageStructureOptimizer.Controls.Add(this.structureOptimizerView);
			this.tabPageStructureOptimizer.Location = new System.Drawing.Point(4, 29);
			this.tabPageStructureOptimizer.Name = "tabPageStructureOptimizer";
			this.tabPageStructureOptimizer.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageStructureOptimizer.Size = new System.Drawing.Size(507, 476);
			this.tabPageStructureOptimizer.TabIndex = 1;
			this.tabPageStructureOptimizer.Text = "Structure Optimizer";
			// 
			// structureOptimizerView
			// 
			this.structureOptimizerView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.structureOptimizerView.Location = new System.Drawing.Point(3, 3);
			this.structureOptimizerView.Name = "structureOptimizerView";
			this.structureOptimizerView.Size = new System.Drawing.Size(501, 470);
			this.structureOptimizerView.TabIndex = 0;
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRunExplorer,
            this.toolStripButtonStopExplorer,
            this.toolStripButtonResetExplorer,
            this.toolStripSeparator9,
            this.toolStripButtonRunOptimizer,
            this.toolStripButtonStopOptimizer,
            this.toolStripButtonResetOptimizer,
            this.toolStripSeparator10,
            this.toolStripButtonRunSearch});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
			this.toolStrip.Size = new System.Drawing.Size(515, 31);
			this.toolStrip.TabIndex = 1;
			// 
			// toolStripButtonRunExplorer
			// 
			this.toolStripButtonRunExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunExplorer.Image = Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunExplorer.Name = "toolStripButtonRunExplorer";
			this.toolStripButtonRunExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunExplorer.ToolTipText = "Run Structure Explorer";
			// 
			// toolStripButtonStopExplorer
			// 
			this.toolStripButtonStopExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonStopExplorer.Image = Chemistry.Properties.Resources.ToolButtonStop;
			this.toolStripButtonStopExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopExplorer.Name = "toolStripButtonStopExplorer";
			this.toolStripButtonStopExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonStopExplorer.ToolTipText = "Stop Structure Explorer";
			// 
			// toolStripButtonResetExplorer
			// 
			this.toolStripButtonResetExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResetExplorer.Image = Chemistry.Properties.Resources.ToolButtonReset;
			this.toolStripButtonResetExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonResetExplorer.Name = "toolStripButtonResetExplorer";
			this.toolStripButtonResetExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonResetExplorer.ToolTipText = "Reset Structure Explorer";
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.AutoSize = false;
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(16, 31);
			// 
			// toolStripButtonRunOptimizer
			// 
			this.toolStripButtonRunOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunOptimizer.Image = Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunOptimizer.Name = "toolStripButtonRunOptimizer";
			this.toolStripButtonRunOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunOptimizer.ToolTipText = "Run Structure Optimizer";
			// 
			// toolStripButtonStopOptimizer
			// 
			this.toolStripButtonStopOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonStopOptimizer.Image = Chemistry.Properties.Resources.ToolButtonStop;
			this.toolStripButtonStopOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopOptimizer.Name = "toolStripButtonStopOptimizer";
			this.toolStripButtonStopOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonStopOptimizer.ToolTipText = "Stop Structure Optimizer";
			// 
			// toolStripButtonResetOptimizer
			// 
			this.toolStripButtonResetOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResetOptimizer.Image = Chemistry.Properties.Resources.ToolButtonReset;
			this.toolStripButtonResetOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonResetOptimizer.Name = "toolStripButtonResetOptimizer";
			this.toolStripButtonResetOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonResetOptimizer.ToolTipText = "Reset Structure Optimizer";
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.AutoSize = false;
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(16, 31);
			// 
			// toolStripButtonRunSearch
			// 
			this.toolStripButtonRunSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunSearch.Image = Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunSearch.Name = "toolStripButtonRunSearch";
			this.toolStripButtonRunSearch.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunSearch.ToolTipText = "Run Structure Search";
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Location = new System.Drawing.Point(619, 24);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(5, 540);
			this.splitter2.TabIndex = 5;
			this.splitter2.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.molecularEditor);
			this.panel3.Controls.Add(this.toolStripMouseTools);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 24);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(619, 540);
			this.panel3.TabIndex = 6;
			// 
			// molecularEditor
			// 
			this.molecularEditor.BackColor = System.Drawing.Color.Black;
			this.molecularEditor.CenterOnLoad = true;
			this.molecularEditor.DepthCueing = true;
			this.molecularEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.molecularEditor.GraphicsQuality = Space3D.GraphicsQuality.Low;
			this.molecularEditor.AxisLength = 5D;
			this.molecularEditor.Location = new System.Drawing.Point(38, 0);
			this.molecularEditor.Name = "molecularEditor";
			this.molecularEditor.SelectLevel = Chemistry.SelectLevel.Atoms;
			this.molecularEditor.ShowAtomLabels = true;
			this.molecularEditor.ShowCoordinateSystem = false;
			this.molecularEditor.ShowHydrogenBonds = true;
			this.molecularEditor.ShowHydrogens = true;
			this.molecularEditor.ShowSolvent = true;
			this.molecularEditor.ShowSpatialArea = false;
			this.molecularEditor.SpatialAreaOperation = Chemistry.SpatialAreaOperation.SelectInside;
			this.molecularEditor.TabIndex = 8;
			this.molecularEditor.UseBackColorGradient = true;
			// 
			// toolStripMouseTools
			// 
			this.toolStripMouseTools.BackColor = System.Drawing.Color.Transparent;
			this.toolStripMouseTools.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolStripMouseTools.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStripMouseTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMouseToolSelect,
            this.toolStripButtonMouseToolRotateViewer,
            this.toolStripButtonnMouseToolTranslateViewe,
            this.toolStripSeparator31,
            this.toolStripButtonMouseToolRotateMolecularObject,
            this.toolStripButtonnTranslateMolecularObject,
            this.toolStripSeparator32,
            this.toolStripButtonModifyBondLengthTool,
            this.toolStripButtonnModifyBondAngleTool,
            this.toolStripButtonModifyBondTorsionTool,
            this.toolStripDropDownButtonSpatialAreaAction,
            this.toolStripSeparator33,
            this.toolStripSeparator7,
            this.toolStripButtonComputeSinglePoint,
            this.toolStripButtonComputeGeometryOptimization});
			this.toolStripMouseTools.Location = new System.Drawing.Point(0, 0);
			this.toolStripMouseTools.Name = "toolStripMouseTools";
			this.toolStripMouseTools.Size = new System.Drawing.Size(38, 540);
			this.toolStripMouseTools.TabIndex = 3;
			// 
			// toolStripButtonMouseToolSelect
			// 
			this.toolStripButtonMouseToolSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMouseToolSelect.Image = Chemistry.Properties.Resources.ToolButtonSelect;
			this.toolStripButtonMouseToolSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMouseToolSelect.Name = "toolStripButtonMouseToolSelect";
			this.toolStripButtonMouseToolSelect.RightToLeftAutoMirrorImage = true;
			this.toolStripButtonMouseToolSelect.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonMouseToolSelect.Text = "Select";
			// 
			// toolStripButtonMouseToolRotateViewer
			// 
			this.toolStripButtonMouseToolRotateViewer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMouseToolRotateViewer.Image = Chemistry.Properties.Resources.ToolButtonRotate;
			this.toolStripButtonMouseToolRotateViewer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMouseToolRotateViewer.Name = "toolStripButtonMouseToolRotateViewer";
			this.toolStripButtonMouseToolRotateViewer.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonMouseToolRotateViewer.Text = "XZ";
			this.toolStripButtonMouseToolRotateViewer.ToolTipText = "Rotate Viewer";
			// 
			// toolStripButtonnMouseToolTranslateViewe
			// 
			this.toolStripButtonnMouseToolTranslateViewe.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonnMouseToolTranslateViewe.Image = Chemistry.Properties.Resources.ToolButtonTranslate;
			this.toolStripButtonnMouseToolTranslateViewe.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonnMouseToolTranslateViewe.Name = "toolStripButtonnMouseToolTranslateViewe";
			this.toolStripButtonnMouseToolTranslateViewe.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonnMouseToolTranslateViewe.Text = "Move in plane";
			this.toolStripButtonnMouseToolTranslateViewe.ToolTipText = "Translate Viewer";
			// 
			// toolStripSeparator31
			// 
			this.toolStripSeparator31.Name = "toolStripSeparator31";
			this.toolStripSeparator31.Size = new System.Drawing.Size(35, 6);
			// 
			// toolStripButtonMouseToolRotateMolecularObject
			// 
			this.toolStripButtonMouseToolRotateMolecularObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMouseToolRotateMolecularObject.Image = Chemistry.Properties.Resources.ToolButtonRotate;
			this.toolStripButtonMouseToolRotateMolecularObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMouseToolRotateMolecularObject.Name = "toolStripButtonMouseToolRotateMolecularObject";
			this.toolStripButtonMouseToolRotateMolecularObject.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonMouseToolRotateMolecularObject.ToolTipText = "Rotate Molecular System";
			// 
			// toolStripButtonnTranslateMolecularObject
			// 
			this.toolStripButtonnTranslateMolecularObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonnTranslateMolecularObject.Image = Chemistry.Properties.Resources.ToolButtonTranslate;
			this.toolStripButtonnTranslateMolecularObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonnTranslateMolecularObject.Name = "toolStripButtonnTranslateMolecularObject";
			this.toolStripButtonnTranslateMolecularObject.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonnTranslateMolecularObject.Text = "toolStripButton2";
			this.toolStripButtonnTranslateMolecularObject.ToolTipText = "Translate Molecular System";
			// 
			// toolStripSeparator32
			// 
			this.toolStripSeparator32.Name = "toolStripSeparator32";
			this.toolStripSeparator32.Size = new System.Drawing.Size(35, 6);
			// 
			// toolStripButtonModifyBondLengthTool
			// 
			this.toolStripButtonModifyBondLengthTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonModifyBondLengthTool.Font = new System.Drawing.Font("Georgia", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripButtonModifyBondLengthTool.ForeColor = System.Drawing.Color.Navy;
			this.toolStripButtonModifyBondLengthTool.Image = Chemistry.Properties.Resources.ToolButtonModifyBL;
			this.toolStripButtonModifyBondLengthTool.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonModifyBondLengthTool.Name = "toolStripButtonModifyBondLengthTool";
			this.toolStripButtonModifyBondLengthTool.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonModifyBondLengthTool.Text = "r";
			this.toolStripButtonModifyBondLengthTool.ToolTipText = "Modify Bond Length";
			// 
			// toolStripButtonnModifyBondAngleTool
			// 
			this.toolStripButtonnModifyBondAngleTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonnModifyBondAngleTool.Font = new System.Drawing.Font("Symbol", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.toolStripButtonnModifyBondAngleTool.ForeColor = System.Drawing.Color.Navy;
			this.toolStripButtonnModifyBondAngleTool.Image = Chemistry.Properties.Resources.ToolButtonModifyBA;
			this.toolStripButtonnModifyBondAngleTool.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonnModifyBondAngleTool.Name = "toolStripButtonnModifyBondAngleTool";
			this.toolStripButtonnModifyBondAngleTool.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonnModifyBondAngleTool.Text = "q";
			this.toolStripButtonnModifyBondAngleTool.ToolTipText = "Modify Bond Angle";
			// 
			// toolStripButtonModifyBondTorsionTool
			// 
			this.toolStripButtonModifyBondTorsionTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonModifyBondTorsionTool.Font = new System.Drawing.Font("Symbol", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.toolStripButtonModifyBondTorsionTool.ForeColor = System.Drawing.Color.Navy;
			this.toolStripButtonModifyBondTorsionTool.Image = Chemistry.Properties.Resources.ToolButtonModifyBT;
			this.toolStripButtonModifyBondTorsionTool.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonModifyBondTorsionTool.Name = "toolStripButtonModifyBondTorsionTool";
			this.toolStripButtonModifyBondTorsionTool.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonModifyBondTorsionTool.Text = "f";
			this.toolStripButtonModifyBondTorsionTool.ToolTipText = "Modify Bond Torsion";
			// 
			// toolStripDropDownButtonSpatialAreaAction
			// 
			this.toolStripDropDownButtonSpatialAreaAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripDropDownButtonSpatialAreaAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSelectInside,
            this.toolStripMenuItemGhostOutside,
            this.toolStripMenuItemHideOutside,
            this.toolStripMenuItemActiveSite});
			this.toolStripDropDownButtonSpatialAreaAction.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripDropDownButtonSpatialAreaAction.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.toolStripDropDownButtonSpatialAreaAction.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonSpatialAreaAction.Name = "toolStripDropDownButtonSpatialAreaAction";
			this.toolStripDropDownButtonSpatialAreaAction.Size = new System.Drawing.Size(35, 19);
			this.toolStripDropDownButtonSpatialAreaAction.Text = "R³";
			this.toolStripDropDownButtonSpatialAreaAction.ToolTipText = "Spatial Area Operators";
			// 
			// toolStripMenuItemSelectInside
			// 
			this.toolStripMenuItemSelectInside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripMenuItemSelectInside.Name = "toolStripMenuItemSelectInside";
			this.toolStripMenuItemSelectInside.Size = new System.Drawing.Size(179, 22);
			this.toolStripMenuItemSelectInside.Text = "Select Inside Sphere";
			// 
			// toolStripMenuItemGhostOutside
			// 
			this.toolStripMenuItemGhostOutside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripMenuItemGhostOutside.Name = "toolStripMenuItemGhostOutside";
			this.toolStripMenuItemGhostOutside.Size = new System.Drawing.Size(179, 22);
			this.toolStripMenuItemGhostOutside.Text = "Ghost Outside Sphere";
			// 
			// toolStripMenuItemHideOutside
			// 
			this.toolStripMenuItemHideOutside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripMenuItemHideOutside.Name = "toolStripMenuItemHideOutside";
			this.toolStripMenuItemHideOutside.Size = new System.Drawing.Size(179, 22);
			this.toolStripMenuItemHideOutside.Text = "Hide Outside Sphere";
			// 
			// toolStripMenuItemActiveSite
			// 
			this.toolStripMenuItemActiveSite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripMenuItemActiveSite.Name = "toolStripMenuItemActiveSite";
			this.toolStripMenuItemActiveSite.Size = new System.Drawing.Size(179, 22);
			this.toolStripMenuItemActiveSite.Text = "Define Active Side";
			// 
			// toolStripSeparator33
			// 
			this.toolStripSeparator33.Name = "toolStripSeparator33";
			this.toolStripSeparator33.Size = new System.Drawing.Size(35, 6);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(35, 6);
			// 
			// toolStripButtonComputeSinglePoint
			// 
			this.toolStripButtonComputeSinglePoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonComputeSinglePoint.Image = Chemistry.Properties.Resources.ToolButtonSinglePoint;
			this.toolStripButtonComputeSinglePoint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonComputeSinglePoint.Name = "toolStripButtonComputeSinglePoint";
			this.toolStripButtonComputeSinglePoint.RightToLeftAutoMirrorImage = true;
			this.toolStripButtonComputeSinglePoint.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonComputeSinglePoint.Text = "Compute Single Point";
			// 
			// toolStripButtonComputeGeometryOptimization
			// 
			this.toolStripButtonComputeGeometryOptimization.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonComputeGeometryOptimization.Image = Chemistry.Properties.Resources.ToolButtonGeometryOptimization;
			this.toolStripButtonComputeGeometryOptimization.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonComputeGeometryOptimization.Name = "toolStripButtonComputeGeometryOptimization";
			this.toolStripButtonComputeGeometryOptimization.RightToLeftAutoMirrorImage = true;
			this.toolStripButtonComputeGeometryOptimization.Size = new System.Drawing.Size(35, 28);
			this.toolStripButtonComputeGeometryOptimization.Text = "Compute Geometry Optimization";
			// 
			// treeView
			// 
			this.treeView.BackColor = System.Drawing.Color.Azure;
			this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
			this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.treeView.ItemHeight = 24;
			this.treeView.Location = new System.Drawing.Point(3, 3);
			this.treeView.Name = "treeView";
			treeNode1.Name = "NodeRoot";
			treeNode1.Text = "Configuration";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
			this.treeView.Size = new System.Drawing.Size(286, 267);
			this.treeView.TabIndex = 14;
			// 
			// statusBar
			// 
			this.statusBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(219)))), ((int)(((byte)(233)))));
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelAction,
            this.statusLabelResultA,
            this.statusLabelResultB,
            this.statusLabelResultC,
            this.statusLabelMethod});
			this.statusBar.Location = new System.Drawing.Point(0, 564);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(1444, 22);
			this.statusBar.TabIndex = 7;
			this.statusBar.Text = "statusStrip1";
			// 
			// statusLabelAction
			// 
			this.statusLabelAction.AutoSize = false;
			this.statusLabelAction.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabelAction.ForeColor = System.Drawing.Color.Navy;
			this.statusLabelAction.Name = "statusLabelAction";
			this.statusLabelAction.Size = new System.Drawing.Size(300, 17);
			this.statusLabelAction.Text = "Action";
			this.statusLabelAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusLabelResultA
			// 
			this.statusLabelResultA.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabelResultA.ForeColor = System.Drawing.Color.Navy;
			this.statusLabelResultA.Name = "statusLabelResultA";
			this.statusLabelResultA.Size = new System.Drawing.Size(349, 17);
			this.statusLabelResultA.Spring = true;
			this.statusLabelResultA.Text = "ResultA";
			this.statusLabelResultA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusLabelResultB
			// 
			this.statusLabelResultB.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabelResultB.ForeColor = System.Drawing.Color.Navy;
			this.statusLabelResultB.Name = "statusLabelResultB";
			this.statusLabelResultB.Size = new System.Drawing.Size(349, 17);
			this.statusLabelResultB.Spring = true;
			this.statusLabelResultB.Text = "ResultB";
			this.statusLabelResultB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusLabelResultC
			// 
			this.statusLabelResultC.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabelResultC.ForeColor = System.Drawing.Color.Navy;
			this.statusLabelResultC.Name = "statusLabelResultC";
			this.statusLabelResultC.Size = new System.Drawing.Size(349, 17);
			this.statusLabelResultC.Spring = true;
			this.statusLabelResultC.Text = "ResultC";
			this.statusLabelResultC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusLabelMethod
			// 
			this.statusLabelMethod.AutoSize = false;
			this.statusLabelMethod.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabelMethod.ForeColor = System.Drawing.Color.Navy;
			this.statusLabelMethod.Name = "statusLabelMethod";
			this.statusLabelMethod.Size = new System.Drawing.Size(80, 17);
			this.statusLabelMethod.Text = "Method";
			this.statusLabelMethod.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// FrmChemSpaceExplorer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1444, 586);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.menuStripMain);
			this.Controls.Add(this.statusBar);
			this.Name = "FrmChemSpaceExplorer";
			this.Text = "FrmChemSpaceExplorer";
			this.menuStripMain.ResumeLayout(false);
			this.menuStripMain.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabPageStructureOptimizer.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.toolStripMouseTools.ResumeLayout(false);
			this.toolStripMouseTools.PerformLayout();
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
