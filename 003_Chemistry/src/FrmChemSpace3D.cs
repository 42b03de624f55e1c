/*
 * Declares, for one part of the main window class, the fixed texts it reports for user commands
 * and the controls that make up its menus, tool strips, status bar and panes. The string constants
 * are grouped by menu area: an action text for a command that runs or has finished, and an error
 * text that, where it ends in a colon and space, is built to have detail appended. Six integer
 * constants number the mouse cursor modes from 0 to 5. The fields hold the WinForms controls; all
 * are private, so only the parts of this partial class can reach them, and none is assigned here,
 * so each is null until something creates it. The form also implements IMolecularMechanics.
 */
namespace Chemistry
{
  using System;
  using System.IO;
  using System.Collections.Generic;
  using System.Windows.Forms;

  public partial class FrmChemSpace3D : Form, IMolecularMechanics
  {
    /// <summary>
    /// The six cursor mode numbers run without gaps from 0 to 5 and are all distinct, so they can
    /// serve as zero-based indices or as switch labels. A new mode should take 6 to keep the run
    /// unbroken; reusing a value would make two modes impossible to tell apart.
    /// </summary>
    private const int CursorSelectAim = 0;
    private const int CursorRotateXZ = 1;
    private const int CursorRotateY = 2;
    private const int CursorZoom = 3;
    private const int CursorTranslate = 4;
    private const int CursorSpatialArea = 5;
    #region Formatting constants
    #region ChemSpaceExplorer3D
    #region Action constants
    /// <summary>
    /// Being private const, each text is fixed at compile time and can be read from every part of
    /// this partial class but from no other type. Rewording one changes only what the user reads
    /// for that command.
    /// </summary>
    private const string SActionOpenChemSpaceExplorer3D = "Running ChemSpaceExplorer3D...";
    #endregion
    #region Error constants
    /// <summary>
    /// An error text that ends in a colon and space expects detail after it. For example, appending
    /// "file not found" yields "Error while running ChemSpaceExplorer3D: file not found".
    /// </summary>
    private const string SErrorOpenChemSpaceExplorer3D = "Error while running ChemSpaceExplorer3D: ";
    #endregion
    #endregion
    #region File
    #region Action constants
    /// <summary>
    /// Texts that end in three dots, like this one and SActionFileOpeningMultiple, read as work
    /// still in progress. Past-tense texts such as SActionFileOpen report a step that has finished.
    /// </summary>
    private const string SActionFileOpening = "Loading molecular system...";
    private const string SActionFileSaving = "Saving molecular system...";
    private const string SActionFileOpeningMultiple = "Loading molecular systems...";
    /// <summary>
    /// SActionFileOpen and SActionFileSave are the finished-step counterparts of the loading and
    /// saving progress texts above them.
    /// </summary>
    private const string SActionFileOpen = "Molecular system loaded";
    private const string SActionFileSave = "Molecular system saved";
    private const string SActionFileMerge = "MolecularSystem system merged";
    /// <summary>
    /// Unlike its neighbours, this text is worded as a command rather than as a past-tense result.
    /// </summary>
    private const string SActionFileCloseAll = "Close all molecular models";
    #endregion
    #region Error constants
    /// <summary>
    /// Four general prefixes here cover the close-all, open, merge and save commands. The two after
    /// them name the molecular system and the file operation specifically. All six end in a colon
    /// and space so that a file name or message can follow.
    /// </summary>
    private const string SErrorFileCloseAll = "Error while closing: ";
    private const string SErrorFileOpen = "Error while loading: ";
    private const string SErrorFileMerge = "Error while merging: ";
    private const string SErrorFileSave = "Error while saving: ";
    /// <summary>
    /// Appending a path such as "a.mol" gives "Cannot load molecular system from file: a.mol".
    /// </summary>
    private const string SErrorFileLoadMS = "Cannot load molecular system from file: ";
    private const string SErrorFileSaveMS = "Cannot save molecular system to file: ";
    #endregion
    #endregion
    #region Edit
    #region Action constants
    /// <summary>
    /// Each of the fourteen Edit action texts has an error twin below with the same suffix after
    /// SAction or SError, for example SActionEditCenter and SErrorEditCenter. Keeping the suffixes
    /// matched keeps each pair easy to find when one message is reworded.
    /// </summary>
    private const string SActionEditGeometricOverlay = "Geometric overlay";
    private const string SActionEditCenter = "Molecular system is centered";
    private const string SActionEditAlignMoleculesInSpace = "Molecules aligned in space";
    private const string SActionEditAlignMoleculesToOrigin = "Molecules aligned to origin";
    private const string SActionEditComplementSelections = "Selections complemented";
    private const string SActionEditSelectAll = "Selected all";
    private const string SActionEditSelectRotatableBonds = "Rotatable bonds are selected";
    private const string SActionEditSelectRings = "Rings (SSSR) are selected";
    private const string SActionEditSetSelectLevel = "Level of selection changed";
    private const string SActionEditUnselectAll = "Unselected all";
    private const string SActionEditCreateActiveSite = "Created an active site";
    private const string SActionEditCopyImage = "Copied an image of the molecular system to clipboard";
    private const string SActionEditMarkAtoms = "Marked atoms";
    private const string SActionEditUnmarkAtoms = "Unmarked atoms";
    #endregion
    #region Error constants
    /// <summary>
    /// The fourteen Edit error texts follow the same order as the action texts above, one for one.
    /// </summary>
    private const string SErrorEditGeometricOverlay = "Error while performing a geometric overlay: ";
    private const string SErrorEditCenter = "Error while centering: ";
    private const string SErrorEditAlignMoleculesInSpace = "Error while aligning molecules in space: ";
    private const string SErrorEditAlignMoleculesToOrigin = "Error while aligning molecules to origin: ";
    private const string SErrorEditComplementSelections = "Error while complementing selections";
    private const string SErrorEditSelectAll = "Error while selection: ";
    private const string SErrorEditSelectRotatableBonds = "Error while selecting rotatable bonds: ";
    private const string SErrorEditSelectRings = "Error while selecting rings: ";
    private const string SErrorEditSetSelectLevel = "Error while changing level of selection: ";
    private const string SErrorEditUnselectAll = "Error while undoing selections: ";
    private const string SErrorEditCreateActiveSite = "Error while creating an active site: ";
    private const string SErrorEditCopyImage = "Error while copying image to clipboard: ";
    private const string SErrorEditMarkAtoms = "Error while marking atoms: ";
    private const string SErrorEditUnmarkAtoms = "Error while unmarking atoms: ";
    #endregion
    #endregion
    #region View
    #region Action constants
    /// <summary>
    /// The eight View action texts pair with the eight View error texts by suffix.
    /// </summary>
    private const string SActionViewScaleToFit = "Auto scaled viewer";
    private const string SActionViewHide = "Atoms were hidden";
    private const string SActionViewUnhide = "Hidden atoms recovered";
    private const string SActionViewUnghost = "Ghosted atoms recovered";
    /// <summary>
    /// The four toggle texts say that a visibility changed without saying to which state. The same
    /// text therefore serves both for switching on and for switching off.
    /// </summary>
    private const string SActionViewToggleShowAtomLabels = "Visibility of atom labels changed";
    private const string SActionViewToggleShowHydrogens = "Visibility of hydrogens changed";
    private const string SActionViewToggleShowHydrogenBonds = "Visibility of hydrogen bonds changed";
    private const string SActionViewToggleShowSolvent = "Visibility of solvent molecules changed";
    #endregion
    #region Error constants
    /// <summary>
    /// The View error texts list hydrogen bonds before hydrogens, the reverse of the action texts.
    /// Look pairs up by name rather than by position.
    /// </summary>
    private const string SErrorViewScaleToFit = "Error while auto scaling viewer: ";
    private const string SErrorViewHide = "Error while hiding: ";
    private const string SErrorViewUnhide = "Error while unhiding: ";
    private const string SErrorViewUnghost = "Error while unghosting: ";
    private const string SErrorViewToggleShowAtomLabels = "Error while changing visibility of atom labels: ";
    private const string SErrorViewToggleShowHydrogenBonds = "Error while changing visibility of hydrogen bonds: ";
    private const string SErrorViewToggleShowHydrogens = "Error while changing visibility of hydrogens: ";
    private const string SErrorViewToggleShowSolvent = "Error while changing visibility of solvent molecules: ";
    #endregion
    #endregion
    #region Build
    #region Action constants
    /// <summary>
    /// The five Build action texts and the five Build error texts below them share suffixes and
    /// order.
    /// </summary>
    private const string SActionBuildAddHydrogens = "Hydrogens added";
    private const string SActionBuildRemoveHydrogens = "Hydrogens removed";
    private const string SActionBuildRebuildHydrogenBonds = "Hydrogen bonds rebuilt";
    private const string SActionBuildRemoveHydrogenBonds = "Hydrogen bonds removed";
    private const string SActionBuildCalcMechanicsParameters = "Calculated molecular mechanics atom types";
    #endregion
    #region Error constants
    /// <summary>
    /// Appending a message such as "no atoms" gives "Error while adding hydrogens: no atoms".
    /// </summary>
    private const string SErrorBuildAddHydrogens = "Error while adding hydrogens: ";
    private const string SErrorBuildRemoveHydrogens = "Error while removing hydrogens: ";
    private const string SErrorBuildRebuildHydrogenBonds = "Error while rebuilding hydrogen bonds: ";
    private const string SErrorBuildRemoveHydrogenBonds = "Error while removing hydrogen bonds: ";
    private const string SErrorBuildCalcMechanicsParameters = "Error while calculating molecular mechanics atom types: ";
    #endregion
    #endregion
    #region Compute
    #region Action constants
    /// <summary>
    /// The three Compute texts here pair with the three error texts below in the same order. The
    /// geometry optimization text ends in three dots, marking a step still running, while the other
    /// two are past tense.
    /// </summary>
    private const string SActionComputePartialCharges = "Partial charges recomputed";
    private const string SActionComputeCartesianRmsd = "Cartesian RMSD computed";
    private const string SActionComputeGeometryOptimization = "Geometry optimization...";
    #endregion
    #region Error constants
    private const string SErrorComputePartialCharges = "Error while recomputing partial charges: ";
    private const string SErrorComputeCartesianRmsd = "Error while computing cartesian RMSD: ";
    private const string SErrorComputeGeometryOptimization = "Error while performing geometry optimization: ";
    #endregion
    #endregion
    #region Tools
    /// <summary>
    /// Unlike the other areas, Tools keeps its action and error texts together without sub-regions.
    /// All four action texts end in three dots. The error list puts StructureSetCleaner before
    /// FileConverter, so match pairs by suffix.
    /// </summary>
    private const string SActionToolsCavityFinder = "Searching for cavities...";
    private const string SActionToolsClusterBuilder = "Building molecular clusters...";
    private const string SActionToolsFileConverter = "Converting chemical files...";
    private const string SActionToolsStructureSetCleaner = "Cleaning up a set of molecular structures...";
    private const string SErrorToolsCavityFinder = "Error while searching for cavities: ";
    private const string SErrorToolsClusterBuilder = "Error while building molecular clusters: ";
    private const string SErrorToolsStructureSetCleaner = "Error while cleaning up a set of molecular structures: ";
    private const string SErrorToolsFileConverter = "Error while converting chemical files: ";
    #endregion
    #region Window
    #region Action constants
    /// <summary>
    /// The Window area has one action text and one error text, paired by the OpenLog suffix.
    /// </summary>
    private const string SActionWindowOpenLog = "Open log...";
    #endregion
    #region Error constants
    private const string SErrorWindowOpenLog = "Error while opening log: ";
    #endregion
    #endregion
    #region ModelTreeView: Context menu
    #region Action constants

    /// <summary>
    /// These texts carry no menu-area prefix in their names. SActionToggleShowHydrogens here is
    /// therefore a different constant from SActionViewToggleShowHydrogens, with different wording,
    /// so pick the one from the region that matches the command.
    /// </summary>
    private const string SActionAddMolecularCalculator = "Added a molecular calculator";
    private const string SActionCenterAtActiveSite = "Centered molecule at the active site";
    private const string SActionCenterAtReferencePoint = "Centered molecule at reference point";
    private const string SActionCollapseChildren = "Collapsed child-nodes";
    private const string SActionExpandChildren = "Expanded child-nodes";
    private const string SActionCalcSimilarityRanking = "Calculated a similarity ranking";
    private const string SActionRemoveMolecule = "Removed molecule";
    private const string SActionRemoveCalculator = "Removed calculator";
    private const string SActionRemoveMoleculesOfType = "Removed molecules of type";
    private const string SActionSetReferencePointToCenter = "Reference point set to center";
    /// <summary>
    /// SActionSetMechanicsActiveAll covers setting one state across everything, while
    /// SActionToggleMechanicsActive covers flipping it. Neither text names the resulting state.
    /// </summary>
    private const string SActionSetMechanicsActiveAll = "Set state for molecular mechanics calculations";
    private const string SActionToggleMechanicsActive = "Changed state for molecular mechanics calculations";
    private const string SActionToggleMechanicsStationary = "Changed mechanical movability";
    private const string SActionToggleShowHydrogens = "Changed visibility of hydrogens";
    private const string SActionHighlightResidues = "Residues highlighted";
    private const string SActionUnhighlightResidues = "Residues unhighlighted";
    private const string SActionHideAll = "Changed visibility of all molecules to invisible";
    private const string SActionShowAll = "Changed visibility of all molecules to visible";
    #endregion

    #region Error constants
    /// <summary>
    /// The eighteen error texts pair one for one with the eighteen action texts above by suffix.
    /// Here, however, the similarity ranking text comes before the collapse and expand texts, so
    /// pair them by name.
    /// </summary>
    private const string SErrorAddMolecularCalculator = "Error while adding a molecular calculator: ";
    private const string SErrorCenterAtActiveSite = "Error while centering molecule at active site: ";
    private const string SErrorCenterAtReferencePoint = "Error while centering molecule at reference point: ";
    private const string SErrorCalcSimilarityRanking = "Error while calculating a similarity ranking: ";
    private const string SErrorCollapseChildren = "Error while collapsing child-nodes: ";
    private const string SErrorExpandChildren = "Error while expanding child-nodes: ";
    private const string SErrorRemoveMolecule = "Error while removing molecule: ";
    private const string SErrorRemoveCalculator = "Error while removing calculator: ";
    private const string SErrorRemoveMoleculesOfType = "Error while removing molecules of type";
    private const string SErrorSetReferencePointToCenter = "Error while setting reference point to center: ";
    private const string SErrorSetMechanicsActiveAll = "Error while setting state for molecular mechanics calculations: ";
    private const string SErrorToggleMechanicsActive = "Error while changing state for molecular mechanics calculations: ";
    private const string SErrorToggleMechanicsStationary = "Error while changing mechanical movability: ";
    private const string SErrorToggleShowHydrogens = "Error while changing visibility of hydrogens: ";
    private const string SErrorHighlightResidues = "Error while highlighting residues: ";
    private const string SErrorUnhighlightResidues = "Error while unhighlighting residues: ";
    /// <summary>
    /// These are the error counterparts of SActionHideAll and SActionShowAll.
    /// </summary>
    private const string SErrorHideAll = "Error while changing visibility of all molecules to invisible: ";
    /// <summary>
    /// Appending "index out of range" gives "Error while changing visibility of all molecules to
    /// visible: index out of range".
    /// </summary>
    private const string SErrorShowAll = "Error while changing visibility of all molecules to visible: ";
    #endregion
    #endregion
    #region HyperChem
    ///<summary>Hint if user calls HyperChem-related methods w/o being connected to HyperChem.</summary>
    private const string SHintTestNotConnectedToHyperChem = "ChemSpace3D is not connected to HyperChem." +
        " Select Tests/HyperChem/Connect first";
    #region Action constants
    /// <summary>
    /// The HyperChem area has four action texts and two error texts. The connect step has both a
    /// prefix that takes detail and a complete message on its own.
    /// </summary>
    private const string SActionTestConnectToHyperChem = "Connected to HyperChem";
    private const string SActionTestHyperChemGet = "Molecular system received from HyperChem";
    private const string SActionTestHyperChemPut = "Molecular system sent to HyperChem";
    private const string SActionTestHyperChemNameRotatableTorsions = "Rotatable bond torsions named in HyperChem";
    #endregion
    #region Error constants
    private const string SErrorTestConnectToHyperChem = "Error while connecting to HyperChem: ";
    private const string SErrorTestConnectToHyperChemFailed =
        "Setting up a connection to HyperChem failed"; // no colon as there is no further info to display
    #endregion
    #endregion
    #endregion
    #region Fields
    ///<summary>First level menu container, holds all MenuItems.</summary>
    private MenuStrip menuStripMain;
    ///<summary>Menu: contains Open, New, Save, etc.</summary>
    private ToolStripMenuItem menuItemFile;
    ///<summary>Command: opens a MolecularSystem and passes it to MolecularEditor3D.</summary>
    private ToolStripMenuItem menuItemFileOpen;
    ///<summary>Exits the application.</summary>
    private ToolStripMenuItem menuItemFileExit;
    ///<summary>Command: Opens a new, empty, molecular system.</summary>
    private ToolStripMenuItem menuItemFileNew;
    ///<summary>Command: Saves the molecular model to the file it was previously loaded from (only if any).</summary>
    private ToolStripMenuItem menuItemFileSave;
    ///<summary>Command: Saves the molecular model to a new or existing file.</summary>
    private ToolStripMenuItem menuItemFileSaveAs;
    /// <summary>
    /// A ToolStripSeparator draws a dividing line between groups of items in a menu or tool strip.
    /// It raises no command of its own.
    /// </summary>
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripSeparator3;
    ///<summary>Menu: contains commands to edit the molecular system rendered in the MolecularEditor3D.</summary>
    private ToolStripMenuItem menuItemEdit;
    ///<summary>Command: Centers the molecular model.</summary>
    private ToolStripMenuItem menuItemEditCenter;
    ///<summary>Command: Merges a molecular model loaded from file to the current one.</summary>
    private ToolStripMenuItem menuItemFileMerge;
    ///<summary>StatusStrip displaing messages at the bottom of the form.</summary>
    private StatusStrip statusBar;
    ///<summary>Provides toolstrips with integrated dock control.</summary>
    private ToolStripContainer toolStripContainer;
    ///<summary>Menu: Contains help commands.</summary>
    private ToolStripMenuItem menuItemHelp;
    ///<summary>Command: Display a dialog box with further information about the application and its author.</summary>
    private ToolStripMenuItem menuItemHelpAbout;
    /// <summary>
    /// List of images used for graphical abstraction in the TreeView.
    /// </summary>
    private ImageList imageListModelTreeView;
    /// <summary>
    /// The central molecular renderer, so to speak ChemSpace3D core.
    /// </summary>
    private MolecularEditor3D molecularEditor;
    /// <summary>
    /// Splitter between <i>this.treeViewMolecularModels</i> and <i>this.molecularEditor</i>.
    /// </summary>
    private Splitter splitterV;
    /// <summary>
    /// Panel holding <i>this.treeViewMolecularModels</i>.
    /// </summary>
    private Panel panelMolecularModels;
    /// <summary>
    /// A PropertyGrid shows the public properties of whatever object is assigned to its
    /// SelectedObject and writes edits back through their setters. Assigning a different object
    /// replaces the whole display.
    /// </summary>
    private PropertyGrid propertyGrid;
    /// <summary>
    /// A Splitter resizes the control docked just before it on the same edge. The order in which
    /// controls are added to their parent, together with their Dock values, decides which pane this
    /// one sizes, so reordering them changes what dragging it moves.
    /// </summary>
    private Splitter splitterH;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem menuItemEditSelectAll;
    /// <summary>
    /// As a ToolStripMenuItem, menuItemEditSelect can carry further items in its DropDownItems. An
    /// item with drop-down items opens them when the pointer rests on it.
    /// </summary>
    private ToolStripMenuItem menuItemEditSelect;
    private ToolStripMenuItem menuItemEditSelectRotatableBonds;
    private ToolStripMenuItem menuItemEditSelectRings;
    private ToolStripMenuItem menuItemEditUnselectAll;
    /// <summary>
    /// The HyperChem hint text names the path Tests/HyperChem/Connect. The field names
    /// menuItemTests, menuItemTestHyperChem and menuItemTestHyperChemConnect follow that path, so
    /// keep the hint in step with their captions.
    /// </summary>
    private ToolStripMenuItem menuItemTests;
    /// <summary>
    /// ToolStripStatusLabel entries are laid out left to right in the StatusStrip in the order they
    /// appear in its Items. A label whose Spring property is true takes up the spare width.
    /// </summary>
    private ToolStripStatusLabel statusLabelAction;
    /// <summary>
    /// A ContextMenuStrip appears on right-click only over a control whose ContextMenuStrip
    /// property refers to it.
    /// </summary>
    private ContextMenuStrip contextMenuStripModelTreeView;
    private ToolStripMenuItem menuItemAddCalculators;
    private ToolStripMenuItem menuItemTools;
    /// <summary>
    /// statusLabelResultA, statusLabelResultB and statusLabelResultC are three separate labels.
    /// Writing to one leaves the text of the others as it was.
    /// </summary>
    private ToolStripStatusLabel statusLabelResultA;
    private ToolStripStatusLabel statusLabelResultB;
    private ToolStripStatusLabel statusLabelMethod;
    private ToolStripMenuItem menuItemTestsRingClosure;
    private ToolStripMenuItem menuItemRingClosureSolveButane2D;
    private ToolStripMenuItem menuItemTestPointSetsXYZ;
    private ToolStripMenuItem menuItemCompute;
    private ToolStripMenuItem menuItemComputeEnergy;
    private ToolStripMenuItem menuItemComputeEnergyBondStretch;
    private ToolStripMenuItem menuItemComputeEnergyAngleBend;
    private ToolStripMenuItem menuItemComputeEnergyTorsional;
    private ToolStripMenuItem menuItemComputeEnergyVanDerWaals;
    private ToolStripMenuItem menuItemComputeEnergyElectrostatic;
    private ToolStripMenuItem menuItemComputeEnergyHBond;
    private ToolStripMenuItem menuItemComputeEnergyTotal;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripMenuItem menuItemRingClosureSolvePentane3D;
    private ToolStripMenuItem menuItemRingClosureSolvePentane2D;
    private ToolStripMenuItem menuItemView;
    /// <summary>
    /// menuItemShowHydrogens and menuItemViewShowHydrogens, further down, are separate fields. Each
    /// holds its own Checked state and its own event handlers.
    /// </summary>
    private ToolStripMenuItem menuItemShowHydrogens;
    private ToolStripMenuItem menuItemEditComplementSelections;
    private ToolStripMenuItem menuItemViewHideSelections;
    private ToolStripMenuItem menuItemViewUnhide;
    private ToolStripMenuItem menuItemComputeConformationalSearch;
    private ToolStripMenuItem menuItemComputeDocking;
    private ToolStripSeparator toolStripSeparator14;
    private ToolStripMenuItem menuItemComputeEnergyInterMolecular;
    private ToolStripMenuItem menuItemViewUnghost;
    private ToolStripMenuItem menuItemComputeEnergyLigandTarget;
    private ToolStripMenuItem menuItemComputeDockingRigidLigand;
    private ToolStripMenuItem menuItemComputeDockingFlexibleLigand;
    private ToolStripMenuItem menuItemFileCloseAll;
    private ToolStripSeparator toolStripSeparator17;
    private ToolStripMenuItem menuItemComputeDockingFlexibleLigandFixed;
    private ToolStripMenuItem menuItemToolsClusterBuilder;
    private ToolStripMenuItem menuItemEditAlignMolecules;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripMenuItem menuItemEditCopyImage;
    private ToolStripSeparator toolStripSeparator19;
    private ToolStripMenuItem menuItemTestSmilesRead;
    private ToolStripMenuItem menuItemTestSmilesWrite;
    private ToolStripSeparator toolStripSeparator21;
    private ToolStripSeparator toolStripSeparator22;
    private ToolStripMenuItem menuItemViewShowHydrogenBonds;
    private ToolStripMenuItem menuItemViewShowHydrogens;
    private ToolStripMenuItem menuItemRingClosureRigidRotor;
    private ToolStripMenuItem menuItemTestSurfaceFindAtoms;
    private ToolStripMenuItem menuItemBuild;
    private ToolStripMenuItem menuItemBuildHydrogens;
    private ToolStripMenuItem menuItemBuildAddHydrogens;
    private ToolStripMenuItem menuItemTestDescriptorTOTO;
    private ToolStripMenuItem menuItemTestDescriptorDPSM;
    private ToolStripMenuItem menuItemEditCreateActiveSite;
    private ToolStripSeparator toolStripSeparator15;
    private ToolStripMenuItem menuItemCenterAtActiveSite;
    private ToolStripSeparator toolStripSeparator20;
    private ToolStripMenuItem menuItemRingClosureRingCoordinates;
    private ToolStripMenuItem menuItemViewShowSolvent;
    private ToolStripSeparator toolStripSeparator24;
    private ToolStripMenuItem menuItemBuildCalcMechanicsParameters;
    private ToolStripMenuItem menuItemTestDescriptorSolvation;
    private ToolStripMenuItem menuItemComputeEnergySolvation;
    private ToolStripMenuItem menuItemComputeSinglePoint;
    private ToolStripMenuItem menItemTestActiveSiteDPSM;
    private ToolStripMenuItem menuItemComputeGeometryOptimization;
    private ToolStripStatusLabel statusLabelResultC;
    private ToolStripMenuItem menuItemComputePartialCharges;
    private ToolStripMenuItem menuItemTestActiveSiteSearch;
    /// <summary>
    /// A Button raises Click on the UI thread. If the form's CancelButton property refers to it,
    /// pressing Esc clicks it too.
    /// </summary>
    private Button buttonCancel;
    private ToolStripMenuItem menuItemToolsCavityFinder;
    /// <summary>
    /// menuItemSaveAs is a separate object from menuItemFileSaveAs. Enabling, disabling or wiring
    /// one leaves the other unchanged.
    /// </summary>
    private ToolStripMenuItem menuItemSaveAs;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripSeparator toolStripSeparator27;
    private ToolStripMenuItem menuItemMarkAtoms;
    private ToolStripMenuItem menuItemEditUnmarkAtoms;
    private ToolStripMenuItem menuItemEditMarkAtomsPivot;
    private ToolStripMenuItem menuItemEditUnmarkAtomsPivot;
    private ToolStripMenuItem menuItemTestDescriptorGAP;
    private ToolStripMenuItem menuItemMechanicsActive;
    private ToolStripSeparator toolStripSeparator28;
    private ToolStripMenuItem menuItemTestsBuild;
    private ToolStripMenuItem menuItemTestBuildAddHydrogens;
    private ToolStripMenuItem menuItemTestBuildCalcMechanicParams;
    private ToolStripMenuItem menuItemtTestHyperSurfaces;
    private ToolStripMenuItem menuItemTestHyperSurface1;
    private ToolStripMenuItem menuItemTestHyperSurface2;
    private ToolStripMenuItem menuItemTestHyperSurface3;
    private ToolStripMenuItem menuItemTestHyperSurface4;
    private ToolStripMenuItem menuItemTestPointSetsXYZRead;
    private ToolStripMenuItem menuItemTestPointSetsXYZWrite;
    private ToolStripMenuItem menuItemTestForceField;
    private ToolStripMenuItem menuItemTestCompute;
    private ToolStripMenuItem menuItemTestComputeEnergies;
    private ToolStripMenuItem menuItemTestsEdit;
    private ToolStripMenuItem menuItemTestEditAlignToOrigin;
    private ToolStripMenuItem menuItemResidues;
    private ToolStripMenuItem menuItemResiduesHighlight;
    private ToolStripMenuItem menuItemResiduesUnhighlight;
    private ToolStripMenuItem menuItemTestHyperChem;
    private ToolStripMenuItem menuItemTestHyperChemConnect;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem menuItemTestHyperChemGetMolecularSystem;
    private ToolStripMenuItem menuItemTestHyperChemPutMolecularSystem;
    private ToolStripSeparator toolStripSeparator16;
    private ToolStripMenuItem menuItemTestHyperChemNameRotatableTorsions;
    private ToolStripMenuItem menuItemTestHyperChemBuildModels;
    private ToolStripSeparator toolStripSeparator23;
    private ToolStripMenuItem menuItemEditAlignMoleculesInSpace;
    private ToolStripMenuItem menuItemEditAlignMoleculesToOrigin;
    private ToolStripMenuItem menuItemBuildHydrogenBonds;
    private ToolStripMenuItem menuItemBuildRebuildHydrogenBonds;
    private ToolStripMenuItem menuItemBuildRemoveHydrogenBonds;
    /// <summary>
    /// Despite its name, toolStripMenuItem1 is declared as a ToolStripSeparator. It has no Click
    /// event or Checked state of a menu item.
    /// </summary>
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem menuItemViewShowAtomLabels;
    private ToolStripMenuItem menuItemTestTools;
    private ToolStripMenuItem menuItemTestToolsMolecularViewer;
    private ToolStripMenuItem menuItemComputeConformationalSearchByRandomSearch;
    private ToolStripMenuItem menuItemComputeConformationalSearchByGeneticAlgorithm;
    private ToolStripSeparator toolStripSeparator18;
    private ToolStripMenuItem menuItemRemove;
    private ToolStripMenuItem menuItemMechanicsStationary;
    private ToolStripMenuItem menuItemEditSelectLevel;
    private ToolStripMenuItem menuItemEditSelectLevelAtoms;
    private ToolStripMenuItem menuItemEditSelectLevelBonds;
    private ToolStripMenuItem menuItemEditSelectLevelMolecules;
    private ToolStripMenuItem menuItemViewScaleToFit;
    private ToolStripSeparator toolStripSeparator25;
    private ToolStripSeparator toolStripSeparator26;
    private ToolStripMenuItem menuItemCollapseChildren;
    private ToolStripMenuItem menuItemExpandChildren;
    private ToolStripMenuItem menuItemRemoveSolvent;
    /// <summary>
    /// ToolStripButton does not uncheck its siblings by itself. If only one mouse tool in this
    /// strip should show as checked, the code that checks one must clear the others.
    /// </summary>
    private ToolStrip toolStripMouseTools;
    private ToolStripButton toolStripButtonMouseToolSelect;
    private ToolStripButton toolStripButtonMouseToolRotateViewer;
    private ToolStripButton toolStripButtonnMouseToolTranslateViewe;
    private ToolStripSeparator toolStripSeparator31;
    private ToolStripButton toolStripButtonMouseToolRotateMolecularObject;
    private ToolStripButton toolStripButtonMouseToolTranslateMolecularObject;
    private ToolStripSeparator toolStripSeparator32;
    private ToolStripButton toolStripButtonModifyBondLengthTool;
    private ToolStripButton toolStripButtonnModifyBondAngleTool;
    private ToolStripButton toolStripButtonModifyBondTorsionTool;
    private ToolStripSeparator toolStripSeparator33;
    /// <summary>
    /// Clicking a ToolStripDropDownButton opens the list in its DropDownItems, so the four items
    /// after it are reachable only through that list.
    /// </summary>
    private ToolStripDropDownButton toolStripDropDownButtonSpatialAreaAction;
    private ToolStripMenuItem toolStripMenuItemSelectInside;
    private ToolStripMenuItem toolStripMenuItemGhostOutside;
    private ToolStripMenuItem toolStripMenuItemHideOutside;
    private ToolStripMenuItem toolStripMenuItemActiveSite;
    private ToolStripSeparator toolStripSeparator7;
    /// <summary>
    /// These two tool strip buttons are separate objects from menuItemComputeSinglePoint and
    /// menuItemComputeGeometryOptimization. Any enabled state has to be kept on each of them.
    /// </summary>
    private ToolStripButton toolStripButtonComputeSinglePoint;
    private ToolStripButton toolStripButtonComputeGeometryOptimization;
    /// <summary>
    /// A PrintDocument draws nothing by itself. Its Print method raises PrintPage for each page,
    /// and the handler for that event does the drawing.
    /// </summary>
    private System.Drawing.Printing.PrintDocument printDocument1;
    private ToolStripMenuItem menuItemTestHyperSurface1b;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem menuItemRingClosureSolveHexane3D;
    private ToolStripMenuItem menuItemRingClosureZeroSumCoordinates;
    private ToolStripMenuItem menuItemRingClosureFlexibleTriangle;
    private ToolStripMenuItem menuItemRingClosureAnimatePentane3D;
    private ToolStripMenuItem menuItemRingClosureAnimateHexane3D;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripMenuItem menuItemTestHyperChemNonBondedDefaultParams;
    private ToolStripMenuItem menuItemTestsStructureMapper;
    private ToolStripSeparator toolStripSeparator29;
    private ToolStripMenuItem menuItemRingClosureCyclohexane3D;
    private ToolStripMenuItem menuItemTestConformerFinder;
    private ToolStripMenuItem menuItemRingClosureCycloheptane3D;
    private ToolStripSeparator toolStripSeparator35;
    private ToolStripSeparator toolStripSeparator34;
    /// <summary>
    /// The DropDownItems of menuItemFileRecentFiles can be filled and cleared while the program
    /// runs, unlike items fixed at design time.
    /// </summary>
    private ToolStripMenuItem menuItemFileRecentFiles;
    private ToolStripSeparator toolStripSeparator36;
    /// <summary>
    /// treeViewMolecularModels is the tree that the comments on splitterV and panelMolecularModels
    /// refer to. It sits inside that panel beside the molecular editor.
    /// </summary>
    private ModelTreeView treeViewMolecularModels;
    private ToolStripMenuItem menuItemTestPDB;
    private ToolStripMenuItem menuItemTestPDBMissingCoordinates;
    private ToolStripMenuItem menuItemWindow;
    private ToolStripMenuItem menuItemWindowOpenLog;
    private ToolStripMenuItem menuItemRingClosureFlexibleRing2D;
    private ToolStripMenuItem menuItemTestConformationalDistance;
    private ToolStripMenuItem menuItemTestRingFlexibility;
    private ToolStripMenuItem menuItemTestPDBIdentifyBondTypes;
    private ToolStripMenuItem menuItemRingClosureFlexibleTriangleExecuteManipulator;
    private ToolStripMenuItem menuItemRingClosureFlexibleRing2DExecuteManipulator;
    private ToolStripMenuItem menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates;
    private ToolStripMenuItem menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths;
    private ToolStripMenuItem menuItemMechanics;
    /// <summary>
    /// menuItemMechanicsActiveAll and menuItemMechanicsInactiveAll are distinct items. Each needs
    /// its own handler even though both change the same setting.
    /// </summary>
    private ToolStripMenuItem menuItemMechanicsActiveAll;
    private ToolStripMenuItem menuItemMechanicsInactiveAll;
    private ToolStripMenuItem menuItemRingClosureRingCoordinatesInternalToCartesian;
    private ToolStripMenuItem menuItemRingClosureRingCoordinatesCartesianToInternal;
    private ToolStripMenuItem menuItemToolsStructureSetCleaner;
    /// <summary>
    /// menuItemHideAll and menuItemShowAll share suffixes with the SActionHideAll and
    /// SActionShowAll texts and with their error counterparts.
    /// </summary>
    private ToolStripMenuItem menuItemHideAll;
    private ToolStripMenuItem menuItemShowAll;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripMenuItem menuItemRingClosureRingCoordinatesStatistics;
    private ToolStripSeparator toolStripSeparator30;
    private ToolStripSeparator toolStripSeparator37;
    private ToolStripSeparator toolStripSeparator38;
    private ToolStripMenuItem menuItemRingClosureStatistics;
    private ToolStripSeparator toolStripSeparator40;
    private ToolStripSeparator toolStripSeparator41;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem menuItemRingClosureRingCoordinatesExecuteManipulator;
    private ToolStripSeparator toolStripSeparator42;
    private ToolStripMenuItem menuItemRingClosureSolvePentane3D1FG;
    private ToolStripMenuItem menuItemRingClosureSolveHexane3D2FG;
    private ToolStripMenuItem menuItemRingClosureSolveHexane3D1FG;
    private ToolStripMenuItem menuItemRingClosureSolveHexane3D0FG;
    private ToolStripMenuItem menuItemTestSelfOrganisation;
    private ToolStripMenuItem menuItemTestSelfOrgansiationNumerical;
    private ToolStripMenuItem menuItemTestSelfOrgansiationChemical;
    #endregion
  }
}
