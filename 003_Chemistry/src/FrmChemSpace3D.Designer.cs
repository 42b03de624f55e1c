namespace Chemistry
{
    partial class FrmChemSpace3D
    {
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChemSpace3D));
            menuStripMain = new System.Windows.Forms.MenuStrip();
            menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            menuItemFileNew = new System.Windows.Forms.ToolStripMenuItem();
            menuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            menuItemFileMerge = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            menuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            menuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            menuItemFileCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            menuItemFileRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator36 = new System.Windows.Forms.ToolStripSeparator();
            menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditCenter = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditAlignMolecules = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditAlignMoleculesInSpace = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditAlignMoleculesToOrigin = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            menuItemEditCopyImage = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            menuItemEditSelectLevel = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectLevelAtoms = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectLevelBonds = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectLevelMolecules = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelect = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectRotatableBonds = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectRings = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditComplementSelections = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            menuItemEditCreateActiveSite = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
            menuItemMarkAtoms = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditMarkAtomsPivot = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditUnmarkAtoms = new System.Windows.Forms.ToolStripMenuItem();
            menuItemEditUnmarkAtomsPivot = new System.Windows.Forms.ToolStripMenuItem();
            menuItemView = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewScaleToFit = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            menuItemViewHideSelections = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewUnhide = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewUnghost = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            menuItemViewShowAtomLabels = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewShowHydrogens = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewShowHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
            menuItemViewShowSolvent = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuild = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuildHydrogens = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuildAddHydrogens = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuildHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuildRebuildHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
            menuItemBuildRemoveHydrogenBonds = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            menuItemBuildCalcMechanicsParameters = new System.Windows.Forms.ToolStripMenuItem();
            menuItemCompute = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergy = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyTotal = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            menuItemComputeEnergyBondStretch = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyAngleBend = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyTorsional = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyVanDerWaals = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyElectrostatic = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyHBond = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergySolvation = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            menuItemComputeEnergyInterMolecular = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeEnergyLigandTarget = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeSinglePoint = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeGeometryOptimization = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            menuItemComputePartialCharges = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            menuItemComputeConformationalSearch = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeConformationalSearchByRandomSearch = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeConformationalSearchByGeneticAlgorithm = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeDocking = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeDockingRigidLigand = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeDockingFlexibleLigand = new System.Windows.Forms.ToolStripMenuItem();
            menuItemComputeDockingFlexibleLigandFixed = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            menuItemToolsCavityFinder = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            menuItemToolsClusterBuilder = new System.Windows.Forms.ToolStripMenuItem();
            menuItemToolsStructureSetCleaner = new System.Windows.Forms.ToolStripMenuItem();
            menuItemWindow = new System.Windows.Forms.ToolStripMenuItem();
            menuItemWindowOpenLog = new System.Windows.Forms.ToolStripMenuItem();
            menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            menuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTests = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperChem = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperChemConnect = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            menuItemTestHyperChemGetMolecularSystem = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperChemPutMolecularSystem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            menuItemTestHyperChemNameRotatableTorsions = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperChemBuildModels = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            menuItemTestHyperChemNonBondedDefaultParams = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestsEdit = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestEditAlignToOrigin = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestsBuild = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestBuildAddHydrogens = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestBuildCalcMechanicParams = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestCompute = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestComputeEnergies = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestTools = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestToolsMolecularViewer = new System.Windows.Forms.ToolStripMenuItem();
            menuItemtTestHyperSurfaces = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperSurface1 = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperSurface1b = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperSurface2 = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperSurface3 = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestHyperSurface4 = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestsRingClosure = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureStatistics = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureRingCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureRingCoordinatesStatistics = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureRingCoordinatesExecuteManipulator = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator42 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureRingCoordinatesInternalToCartesian = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureRingCoordinatesCartesianToInternal = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator40 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureFlexibleTriangle = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureFlexibleTriangleExecuteManipulator = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator41 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureFlexibleRing2D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureFlexibleRing2DExecuteManipulator = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator37 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureSolveButane2D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolvePentane2D = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureSolvePentane3D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolvePentane3D1FG = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolveHexane3D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolveHexane3D2FG = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolveHexane3D1FG = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureSolveHexane3D0FG = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator38 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureAnimatePentane3D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureAnimateHexane3D = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureCyclohexane3D = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureCycloheptane3D = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRingClosureRigidRotor = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRingClosureZeroSumCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSelfOrganisation = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSelfOrgansiationNumerical = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSelfOrgansiationChemical = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPointSetsXYZ = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPointSetsXYZRead = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPointSetsXYZWrite = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestForceField = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPDB = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPDBMissingCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestPDBIdentifyBondTypes = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator35 = new System.Windows.Forms.ToolStripSeparator();
            menuItemTestsStructureMapper = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator34 = new System.Windows.Forms.ToolStripSeparator();
            menuItemTestConformerFinder = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestConformationalDistance = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestRingFlexibility = new System.Windows.Forms.ToolStripMenuItem();
            menItemTestActiveSiteDPSM = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestActiveSiteSearch = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestDescriptorGAP = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestDescriptorTOTO = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestDescriptorDPSM = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestDescriptorSolvation = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSmilesRead = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSmilesWrite = new System.Windows.Forms.ToolStripMenuItem();
            menuItemTestSurfaceFindAtoms = new System.Windows.Forms.ToolStripMenuItem();
            statusBar = new System.Windows.Forms.StatusStrip();
            statusLabelAction = new System.Windows.Forms.ToolStripStatusLabel();
            statusLabelResultA = new System.Windows.Forms.ToolStripStatusLabel();
            statusLabelResultB = new System.Windows.Forms.ToolStripStatusLabel();
            statusLabelResultC = new System.Windows.Forms.ToolStripStatusLabel();
            statusLabelMethod = new System.Windows.Forms.ToolStripStatusLabel();
            toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            molecularEditor = new MolecularEditor3D();
            splitterV = new System.Windows.Forms.Splitter();
            panelMolecularModels = new System.Windows.Forms.Panel();
            treeViewMolecularModels = new ModelTreeView();
            contextMenuStripModelTreeView = new System.Windows.Forms.ContextMenuStrip(components);
            menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            menuItemRemoveSolvent = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            menuItemMechanics = new System.Windows.Forms.ToolStripMenuItem();
            menuItemMechanicsActiveAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemMechanicsInactiveAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemMechanicsActive = new System.Windows.Forms.ToolStripMenuItem();
            menuItemMechanicsStationary = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
            menuItemHideAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemShowAll = new System.Windows.Forms.ToolStripMenuItem();
            menuItemShowHydrogens = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            menuItemResidues = new System.Windows.Forms.ToolStripMenuItem();
            menuItemResiduesHighlight = new System.Windows.Forms.ToolStripMenuItem();
            menuItemResiduesUnhighlight = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            menuItemAddCalculators = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            menuItemCenterAtActiveSite = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            menuItemCollapseChildren = new System.Windows.Forms.ToolStripMenuItem();
            menuItemExpandChildren = new System.Windows.Forms.ToolStripMenuItem();
            imageListModelTreeView = new System.Windows.Forms.ImageList(components);
            splitterH = new System.Windows.Forms.Splitter();
            propertyGrid = new System.Windows.Forms.PropertyGrid();
            toolStripMouseTools = new System.Windows.Forms.ToolStrip();
            toolStripButtonMouseToolSelect = new System.Windows.Forms.ToolStripButton();
            toolStripButtonMouseToolRotateViewer = new System.Windows.Forms.ToolStripButton();
            toolStripButtonnMouseToolTranslateViewe = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonMouseToolRotateMolecularObject = new System.Windows.Forms.ToolStripButton();
            toolStripButtonMouseToolTranslateMolecularObject = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator32 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonModifyBondLengthTool = new System.Windows.Forms.ToolStripButton();
            toolStripButtonnModifyBondAngleTool = new System.Windows.Forms.ToolStripButton();
            toolStripButtonModifyBondTorsionTool = new System.Windows.Forms.ToolStripButton();
            toolStripDropDownButtonSpatialAreaAction = new System.Windows.Forms.ToolStripDropDownButton();
            toolStripMenuItemSelectInside = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItemGhostOutside = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItemHideOutside = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItemActiveSite = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator33 = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonComputeSinglePoint = new System.Windows.Forms.ToolStripButton();
            toolStripButtonComputeGeometryOptimization = new System.Windows.Forms.ToolStripButton();
            buttonCancel = new System.Windows.Forms.Button();
            printDocument1 = new System.Drawing.Printing.PrintDocument();
            menuStripMain.SuspendLayout();
            statusBar.SuspendLayout();
            toolStripContainer.ContentPanel.SuspendLayout();
            toolStripContainer.LeftToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            panelMolecularModels.SuspendLayout();
            contextMenuStripModelTreeView.SuspendLayout();
            toolStripMouseTools.SuspendLayout();
            SuspendLayout();
            // 
            // menuStripMain
            // 
            menuStripMain.BackColor = System.Drawing.SystemColors.Control;
            menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemFile, menuItemEdit, menuItemView, menuItemBuild, menuItemCompute, menuItemTools, menuItemWindow, menuItemHelp, menuItemTests });
            menuStripMain.Location = new System.Drawing.Point(0, 0);
            menuStripMain.Name = "menuStripMain";
            menuStripMain.Size = new System.Drawing.Size(1264, 24);
            menuStripMain.TabIndex = 0;
            // 
            // menuItemFile
            // 
            menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemFileNew, menuItemFileOpen, menuItemFileMerge, toolStripSeparator2, menuItemFileSave, menuItemFileSaveAs, toolStripSeparator3, menuItemFileCloseAll, toolStripSeparator17, menuItemFileRecentFiles, toolStripSeparator36, menuItemFileExit });
            menuItemFile.Name = "menuItemFile";
            menuItemFile.Size = new System.Drawing.Size(40, 20);
            menuItemFile.Text = "FILE";
            menuItemFile.DropDownOpening += menuItemFile_DropDownOpening;
            // 
            // menuItemFileNew
            // 
            menuItemFileNew.Name = "menuItemFileNew";
            menuItemFileNew.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
            menuItemFileNew.Size = new System.Drawing.Size(164, 22);
            menuItemFileNew.Text = "New";
            menuItemFileNew.Click += menuItemFileNew_Click;
            // 
            // menuItemFileOpen
            // 
            menuItemFileOpen.Name = "menuItemFileOpen";
            menuItemFileOpen.ShortcutKeys = System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control;
            menuItemFileOpen.Size = new System.Drawing.Size(164, 22);
            menuItemFileOpen.Text = "Open...";
            menuItemFileOpen.Click += menuItemFileOpen_Click;
            // 
            // menuItemFileMerge
            // 
            menuItemFileMerge.Name = "menuItemFileMerge";
            menuItemFileMerge.ShortcutKeys = System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control;
            menuItemFileMerge.Size = new System.Drawing.Size(164, 22);
            menuItemFileMerge.Text = "Merge...";
            menuItemFileMerge.Click += menuItemFileMerge_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(161, 6);
            // 
            // menuItemFileSave
            // 
            menuItemFileSave.Name = "menuItemFileSave";
            menuItemFileSave.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control;
            menuItemFileSave.Size = new System.Drawing.Size(164, 22);
            menuItemFileSave.Text = "Save";
            menuItemFileSave.Click += menuItemFileSave_Click;
            // 
            // menuItemFileSaveAs
            // 
            menuItemFileSaveAs.Name = "menuItemFileSaveAs";
            menuItemFileSaveAs.Size = new System.Drawing.Size(164, 22);
            menuItemFileSaveAs.Text = "Save As...";
            menuItemFileSaveAs.Click += menuItemFileSaveAs_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(161, 6);
            // 
            // menuItemFileCloseAll
            // 
            menuItemFileCloseAll.Name = "menuItemFileCloseAll";
            menuItemFileCloseAll.Size = new System.Drawing.Size(164, 22);
            menuItemFileCloseAll.Text = "Close All";
            menuItemFileCloseAll.Click += menuItemFileCloseAll_Click;
            // 
            // toolStripSeparator17
            // 
            toolStripSeparator17.Name = "toolStripSeparator17";
            toolStripSeparator17.Size = new System.Drawing.Size(161, 6);
            // 
            // menuItemFileRecentFiles
            // 
            menuItemFileRecentFiles.Name = "menuItemFileRecentFiles";
            menuItemFileRecentFiles.Size = new System.Drawing.Size(164, 22);
            menuItemFileRecentFiles.Text = "Recent Files";
            menuItemFileRecentFiles.DropDownOpening += menuItemFileRecentFiles_DropDownOpening;
            // 
            // toolStripSeparator36
            // 
            toolStripSeparator36.Name = "toolStripSeparator36";
            toolStripSeparator36.Size = new System.Drawing.Size(161, 6);
            // 
            // menuItemFileExit
            // 
            menuItemFileExit.Name = "menuItemFileExit";
            menuItemFileExit.Size = new System.Drawing.Size(164, 22);
            menuItemFileExit.Text = "Exit";
            menuItemFileExit.Click += menuItemFileExit_Click;
            // 
            // menuItemEdit
            // 
            menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditCenter, menuItemEditAlignMolecules, toolStripSeparator1, menuItemEditCopyImage, toolStripSeparator19, menuItemEditSelectLevel, menuItemEditSelect, menuItemEditSelectAll, menuItemEditUnselectAll, menuItemEditComplementSelections, toolStripSeparator6, menuItemEditCreateActiveSite, toolStripSeparator27, menuItemMarkAtoms, menuItemEditUnmarkAtoms });
            menuItemEdit.Name = "menuItemEdit";
            menuItemEdit.Size = new System.Drawing.Size(42, 20);
            menuItemEdit.Text = "EDIT";
            menuItemEdit.DropDownOpening += menuItemEdit_DropDownOpening;
            // 
            // menuItemEditCenter
            // 
            menuItemEditCenter.Name = "menuItemEditCenter";
            menuItemEditCenter.ShortcutKeys = System.Windows.Forms.Keys.F2;
            menuItemEditCenter.Size = new System.Drawing.Size(180, 22);
            menuItemEditCenter.Text = "Center";
            menuItemEditCenter.Click += menuItemEditCenter_Click;
            // 
            // menuItemEditAlignMolecules
            // 
            menuItemEditAlignMolecules.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditAlignMoleculesInSpace, menuItemEditAlignMoleculesToOrigin });
            menuItemEditAlignMolecules.Name = "menuItemEditAlignMolecules";
            menuItemEditAlignMolecules.Size = new System.Drawing.Size(180, 22);
            menuItemEditAlignMolecules.Text = "Align Molecules";
            // 
            // menuItemEditAlignMoleculesInSpace
            // 
            menuItemEditAlignMoleculesInSpace.Name = "menuItemEditAlignMoleculesInSpace";
            menuItemEditAlignMoleculesInSpace.Size = new System.Drawing.Size(153, 22);
            menuItemEditAlignMoleculesInSpace.Text = "Align In Space";
            menuItemEditAlignMoleculesInSpace.Click += menuItemEditAlignMoleculesInSpace_Click;
            // 
            // menuItemEditAlignMoleculesToOrigin
            // 
            menuItemEditAlignMoleculesToOrigin.Name = "menuItemEditAlignMoleculesToOrigin";
            menuItemEditAlignMoleculesToOrigin.Size = new System.Drawing.Size(153, 22);
            menuItemEditAlignMoleculesToOrigin.Text = "Align To Origin";
            menuItemEditAlignMoleculesToOrigin.Click += menuItemEditAlignMoleculesToOrigin_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // menuItemEditCopyImage
            // 
            menuItemEditCopyImage.Name = "menuItemEditCopyImage";
            menuItemEditCopyImage.Size = new System.Drawing.Size(180, 22);
            menuItemEditCopyImage.Text = "Copy Image";
            menuItemEditCopyImage.Click += menuItemEditCopyImage_Click;
            // 
            // toolStripSeparator19
            // 
            toolStripSeparator19.Name = "toolStripSeparator19";
            toolStripSeparator19.Size = new System.Drawing.Size(177, 6);
            // 
            // menuItemEditSelectLevel
            // 
            menuItemEditSelectLevel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditSelectLevelAtoms, menuItemEditSelectLevelBonds, menuItemEditSelectLevelMolecules });
            menuItemEditSelectLevel.Name = "menuItemEditSelectLevel";
            menuItemEditSelectLevel.Size = new System.Drawing.Size(180, 22);
            menuItemEditSelectLevel.Text = "Select Level";
            // 
            // menuItemEditSelectLevelAtoms
            // 
            menuItemEditSelectLevelAtoms.Name = "menuItemEditSelectLevelAtoms";
            menuItemEditSelectLevelAtoms.Size = new System.Drawing.Size(128, 22);
            menuItemEditSelectLevelAtoms.Text = "Atoms";
            menuItemEditSelectLevelAtoms.Click += menuItemEditSelectLevelAtoms_Click;
            // 
            // menuItemEditSelectLevelBonds
            // 
            menuItemEditSelectLevelBonds.Name = "menuItemEditSelectLevelBonds";
            menuItemEditSelectLevelBonds.Size = new System.Drawing.Size(128, 22);
            menuItemEditSelectLevelBonds.Text = "Bonds";
            menuItemEditSelectLevelBonds.Click += menuItemEditSelectLevelBonds_Click;
            // 
            // menuItemEditSelectLevelMolecules
            // 
            menuItemEditSelectLevelMolecules.Name = "menuItemEditSelectLevelMolecules";
            menuItemEditSelectLevelMolecules.Size = new System.Drawing.Size(128, 22);
            menuItemEditSelectLevelMolecules.Text = "Molecules";
            menuItemEditSelectLevelMolecules.Click += menuItemEditSelectLevelMolecules_Click;
            // 
            // menuItemEditSelect
            // 
            menuItemEditSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditSelectRotatableBonds, menuItemEditSelectRings });
            menuItemEditSelect.Name = "menuItemEditSelect";
            menuItemEditSelect.Size = new System.Drawing.Size(180, 22);
            menuItemEditSelect.Text = "Select";
            // 
            // menuItemEditSelectRotatableBonds
            // 
            menuItemEditSelectRotatableBonds.Name = "menuItemEditSelectRotatableBonds";
            menuItemEditSelectRotatableBonds.Size = new System.Drawing.Size(160, 22);
            menuItemEditSelectRotatableBonds.Text = "Rotatable Bonds";
            menuItemEditSelectRotatableBonds.Click += menuItemEditSelectRotatableBonds_Click;
            // 
            // menuItemEditSelectRings
            // 
            menuItemEditSelectRings.AutoToolTip = true;
            menuItemEditSelectRings.Name = "menuItemEditSelectRings";
            menuItemEditSelectRings.Size = new System.Drawing.Size(160, 22);
            menuItemEditSelectRings.Text = "Rings (SSSR)";
            menuItemEditSelectRings.Click += menuItemEditSelectRings_Click;
            // 
            // menuItemEditSelectAll
            // 
            menuItemEditSelectAll.Name = "menuItemEditSelectAll";
            menuItemEditSelectAll.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control;
            menuItemEditSelectAll.Size = new System.Drawing.Size(180, 22);
            menuItemEditSelectAll.Text = "Select All";
            menuItemEditSelectAll.Click += menuItemEditSelectAll_Click;
            // 
            // menuItemEditUnselectAll
            // 
            menuItemEditUnselectAll.Name = "menuItemEditUnselectAll";
            menuItemEditUnselectAll.ShortcutKeys = System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control;
            menuItemEditUnselectAll.Size = new System.Drawing.Size(180, 22);
            menuItemEditUnselectAll.Text = "Unselect All";
            menuItemEditUnselectAll.Click += menuItemEditUnselectAll_Click;
            // 
            // menuItemEditComplementSelections
            // 
            menuItemEditComplementSelections.Name = "menuItemEditComplementSelections";
            menuItemEditComplementSelections.Size = new System.Drawing.Size(180, 22);
            menuItemEditComplementSelections.Text = "Toggle Selection";
            menuItemEditComplementSelections.Click += menuItemEditComplementSelections_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(177, 6);
            // 
            // menuItemEditCreateActiveSite
            // 
            menuItemEditCreateActiveSite.Name = "menuItemEditCreateActiveSite";
            menuItemEditCreateActiveSite.Size = new System.Drawing.Size(180, 22);
            menuItemEditCreateActiveSite.Text = "Make Active Site";
            menuItemEditCreateActiveSite.Click += menuItemEditCreateActiveSite_Click;
            // 
            // toolStripSeparator27
            // 
            toolStripSeparator27.Name = "toolStripSeparator27";
            toolStripSeparator27.Size = new System.Drawing.Size(177, 6);
            // 
            // menuItemMarkAtoms
            // 
            menuItemMarkAtoms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditMarkAtomsPivot });
            menuItemMarkAtoms.Name = "menuItemMarkAtoms";
            menuItemMarkAtoms.Size = new System.Drawing.Size(180, 22);
            menuItemMarkAtoms.Text = "Mark Atoms";
            // 
            // menuItemEditMarkAtomsPivot
            // 
            menuItemEditMarkAtomsPivot.Name = "menuItemEditMarkAtomsPivot";
            menuItemEditMarkAtomsPivot.Size = new System.Drawing.Size(101, 22);
            menuItemEditMarkAtomsPivot.Text = "Pivot";
            menuItemEditMarkAtomsPivot.Click += menuItemEditMarkAtomsPivot_Click;
            // 
            // menuItemEditUnmarkAtoms
            // 
            menuItemEditUnmarkAtoms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemEditUnmarkAtomsPivot });
            menuItemEditUnmarkAtoms.Name = "menuItemEditUnmarkAtoms";
            menuItemEditUnmarkAtoms.Size = new System.Drawing.Size(180, 22);
            menuItemEditUnmarkAtoms.Text = "Unmark Atoms";
            // 
            // menuItemEditUnmarkAtomsPivot
            // 
            menuItemEditUnmarkAtomsPivot.Name = "menuItemEditUnmarkAtomsPivot";
            menuItemEditUnmarkAtomsPivot.Size = new System.Drawing.Size(101, 22);
            menuItemEditUnmarkAtomsPivot.Text = "Pivot";
            menuItemEditUnmarkAtomsPivot.Click += menuItemEditUnmarkAtomsPivot_Click;
            // 
            // menuItemView
            // 
            menuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemViewScaleToFit, toolStripSeparator25, menuItemViewHideSelections, menuItemViewUnhide, menuItemViewUnghost, toolStripSeparator22, menuItemViewShowAtomLabels, menuItemViewShowHydrogens, menuItemViewShowHydrogenBonds, menuItemViewShowSolvent });
            menuItemView.Name = "menuItemView";
            menuItemView.Size = new System.Drawing.Size(46, 20);
            menuItemView.Text = "VIEW";
            menuItemView.DropDownOpening += menuItemView_DropDownOpening;
            // 
            // menuItemViewScaleToFit
            // 
            menuItemViewScaleToFit.Name = "menuItemViewScaleToFit";
            menuItemViewScaleToFit.Size = new System.Drawing.Size(195, 22);
            menuItemViewScaleToFit.Text = "Scale to Fit";
            menuItemViewScaleToFit.Click += menuItemViewScaleToFit_Click;
            // 
            // toolStripSeparator25
            // 
            toolStripSeparator25.Name = "toolStripSeparator25";
            toolStripSeparator25.Size = new System.Drawing.Size(192, 6);
            // 
            // menuItemViewHideSelections
            // 
            menuItemViewHideSelections.Name = "menuItemViewHideSelections";
            menuItemViewHideSelections.Size = new System.Drawing.Size(195, 22);
            menuItemViewHideSelections.Text = "Hide Selections";
            menuItemViewHideSelections.Click += menuItemViewHideSelections_Click;
            // 
            // menuItemViewUnhide
            // 
            menuItemViewUnhide.Name = "menuItemViewUnhide";
            menuItemViewUnhide.Size = new System.Drawing.Size(195, 22);
            menuItemViewUnhide.Text = "Unhide";
            menuItemViewUnhide.Click += menuItemViewUnhide_Click;
            // 
            // menuItemViewUnghost
            // 
            menuItemViewUnghost.Name = "menuItemViewUnghost";
            menuItemViewUnghost.Size = new System.Drawing.Size(195, 22);
            menuItemViewUnghost.Text = "Unghost";
            menuItemViewUnghost.Click += menuItemViewUnghost_Click;
            // 
            // toolStripSeparator22
            // 
            toolStripSeparator22.Name = "toolStripSeparator22";
            toolStripSeparator22.Size = new System.Drawing.Size(192, 6);
            // 
            // menuItemViewShowAtomLabels
            // 
            menuItemViewShowAtomLabels.Name = "menuItemViewShowAtomLabels";
            menuItemViewShowAtomLabels.Size = new System.Drawing.Size(195, 22);
            menuItemViewShowAtomLabels.Text = "Show Atom Labels";
            menuItemViewShowAtomLabels.Click += menuItemViewShowAtomLabels_Click;
            // 
            // menuItemViewShowHydrogens
            // 
            menuItemViewShowHydrogens.Name = "menuItemViewShowHydrogens";
            menuItemViewShowHydrogens.ShortcutKeys = System.Windows.Forms.Keys.F3;
            menuItemViewShowHydrogens.Size = new System.Drawing.Size(195, 22);
            menuItemViewShowHydrogens.Text = "Show Hydrogens";
            menuItemViewShowHydrogens.Click += menuItemViewShowHydrogens_Click;
            // 
            // menuItemViewShowHydrogenBonds
            // 
            menuItemViewShowHydrogenBonds.Name = "menuItemViewShowHydrogenBonds";
            menuItemViewShowHydrogenBonds.Size = new System.Drawing.Size(195, 22);
            menuItemViewShowHydrogenBonds.Text = "Show Hydrogen Bonds";
            menuItemViewShowHydrogenBonds.Click += menuItemViewShowHydrogenBonds_Click;
            // 
            // menuItemViewShowSolvent
            // 
            menuItemViewShowSolvent.Name = "menuItemViewShowSolvent";
            menuItemViewShowSolvent.Size = new System.Drawing.Size(195, 22);
            menuItemViewShowSolvent.Text = "Show Solvent";
            menuItemViewShowSolvent.Click += menuItemViewShowSolvent_Click;
            // 
            // menuItemBuild
            // 
            menuItemBuild.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemBuildHydrogens, menuItemBuildHydrogenBonds, toolStripSeparator24, menuItemBuildCalcMechanicsParameters });
            menuItemBuild.Name = "menuItemBuild";
            menuItemBuild.Size = new System.Drawing.Size(51, 20);
            menuItemBuild.Text = "BUILD";
            menuItemBuild.DropDownOpening += menuItemBuild_DropDownOpening;
            // 
            // menuItemBuildHydrogens
            // 
            menuItemBuildHydrogens.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemBuildAddHydrogens });
            menuItemBuildHydrogens.Name = "menuItemBuildHydrogens";
            menuItemBuildHydrogens.Size = new System.Drawing.Size(188, 22);
            menuItemBuildHydrogens.Text = "Hydrogens";
            // 
            // menuItemBuildAddHydrogens
            // 
            menuItemBuildAddHydrogens.Name = "menuItemBuildAddHydrogens";
            menuItemBuildAddHydrogens.Size = new System.Drawing.Size(96, 22);
            menuItemBuildAddHydrogens.Text = "Add";
            menuItemBuildAddHydrogens.Click += menuItemBuildAddHydrogens_Click;
            // 
            // menuItemBuildHydrogenBonds
            // 
            menuItemBuildHydrogenBonds.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemBuildRebuildHydrogenBonds, menuItemBuildRemoveHydrogenBonds });
            menuItemBuildHydrogenBonds.Name = "menuItemBuildHydrogenBonds";
            menuItemBuildHydrogenBonds.Size = new System.Drawing.Size(188, 22);
            menuItemBuildHydrogenBonds.Text = "Hydrogen Bonds";
            // 
            // menuItemBuildRebuildHydrogenBonds
            // 
            menuItemBuildRebuildHydrogenBonds.Name = "menuItemBuildRebuildHydrogenBonds";
            menuItemBuildRebuildHydrogenBonds.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control;
            menuItemBuildRebuildHydrogenBonds.Size = new System.Drawing.Size(185, 22);
            menuItemBuildRebuildHydrogenBonds.Text = "Rebuild";
            menuItemBuildRebuildHydrogenBonds.Click += menuItemBuildRebuildHydrogenBonds_Click;
            // 
            // menuItemBuildRemoveHydrogenBonds
            // 
            menuItemBuildRemoveHydrogenBonds.Name = "menuItemBuildRemoveHydrogenBonds";
            menuItemBuildRemoveHydrogenBonds.ShortcutKeys = System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
            menuItemBuildRemoveHydrogenBonds.Size = new System.Drawing.Size(185, 22);
            menuItemBuildRemoveHydrogenBonds.Text = "Remove";
            menuItemBuildRemoveHydrogenBonds.Click += menuItemBuildRemoveHydrogenBonds_Click;
            // 
            // toolStripSeparator24
            // 
            toolStripSeparator24.Name = "toolStripSeparator24";
            toolStripSeparator24.Size = new System.Drawing.Size(185, 6);
            // 
            // menuItemBuildCalcMechanicsParameters
            // 
            menuItemBuildCalcMechanicsParameters.Name = "menuItemBuildCalcMechanicsParameters";
            menuItemBuildCalcMechanicsParameters.Size = new System.Drawing.Size(188, 22);
            menuItemBuildCalcMechanicsParameters.Text = "Calculate Atom Types";
            menuItemBuildCalcMechanicsParameters.Click += menuItemBuildCalcMechanicsParameters_Click;
            // 
            // menuItemCompute
            // 
            menuItemCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemComputeEnergy, menuItemComputeSinglePoint, menuItemComputeGeometryOptimization, toolStripSeparator20, menuItemComputePartialCharges, toolStripMenuItem1, menuItemComputeConformationalSearch, menuItemComputeDocking });
            menuItemCompute.Name = "menuItemCompute";
            menuItemCompute.Size = new System.Drawing.Size(74, 20);
            menuItemCompute.Text = "COMPUTE";
            menuItemCompute.DropDownOpening += menuItemCompute_DropDownOpening;
            // 
            // menuItemComputeEnergy
            // 
            menuItemComputeEnergy.BackColor = System.Drawing.SystemColors.Control;
            menuItemComputeEnergy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemComputeEnergyTotal, toolStripSeparator5, menuItemComputeEnergyBondStretch, menuItemComputeEnergyAngleBend, menuItemComputeEnergyTorsional, menuItemComputeEnergyVanDerWaals, menuItemComputeEnergyElectrostatic, menuItemComputeEnergyHBond, menuItemComputeEnergySolvation, toolStripSeparator14, menuItemComputeEnergyInterMolecular, menuItemComputeEnergyLigandTarget });
            menuItemComputeEnergy.Name = "menuItemComputeEnergy";
            menuItemComputeEnergy.Size = new System.Drawing.Size(217, 22);
            menuItemComputeEnergy.Text = "Energy";
            // 
            // menuItemComputeEnergyTotal
            // 
            menuItemComputeEnergyTotal.Name = "menuItemComputeEnergyTotal";
            menuItemComputeEnergyTotal.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyTotal.Text = "Total";
            menuItemComputeEnergyTotal.Click += menuItemComputeEnergyTotal_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(157, 6);
            // 
            // menuItemComputeEnergyBondStretch
            // 
            menuItemComputeEnergyBondStretch.Name = "menuItemComputeEnergyBondStretch";
            menuItemComputeEnergyBondStretch.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyBondStretch.Text = "Bond Stretch";
            menuItemComputeEnergyBondStretch.Click += menuItemComputeEnergyBondStretch_Click;
            // 
            // menuItemComputeEnergyAngleBend
            // 
            menuItemComputeEnergyAngleBend.Name = "menuItemComputeEnergyAngleBend";
            menuItemComputeEnergyAngleBend.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyAngleBend.Text = "Angle Bend";
            menuItemComputeEnergyAngleBend.Click += menuItemComputeEnergyAngleBend_Click;
            // 
            // menuItemComputeEnergyTorsional
            // 
            menuItemComputeEnergyTorsional.Name = "menuItemComputeEnergyTorsional";
            menuItemComputeEnergyTorsional.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyTorsional.Text = "Torsional";
            menuItemComputeEnergyTorsional.Click += menuItemComputeEnergyTorsional_Click;
            // 
            // menuItemComputeEnergyVanDerWaals
            // 
            menuItemComputeEnergyVanDerWaals.Name = "menuItemComputeEnergyVanDerWaals";
            menuItemComputeEnergyVanDerWaals.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyVanDerWaals.Text = "Van der Waals";
            menuItemComputeEnergyVanDerWaals.Click += menuItemComputeEnergyVanDerWaals_Click;
            // 
            // menuItemComputeEnergyElectrostatic
            // 
            menuItemComputeEnergyElectrostatic.AutoSize = false;
            menuItemComputeEnergyElectrostatic.Name = "menuItemComputeEnergyElectrostatic";
            menuItemComputeEnergyElectrostatic.Size = new System.Drawing.Size(154, 22);
            menuItemComputeEnergyElectrostatic.Text = "Electrostatic";
            menuItemComputeEnergyElectrostatic.Click += menuItemComputeEnergyElectrostatic_Click;
            // 
            // menuItemComputeEnergyHBond
            // 
            menuItemComputeEnergyHBond.Name = "menuItemComputeEnergyHBond";
            menuItemComputeEnergyHBond.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyHBond.Text = "Hydrogen-Bond";
            menuItemComputeEnergyHBond.Click += menuItemComputeEnergyHBond_Click;
            // 
            // menuItemComputeEnergySolvation
            // 
            menuItemComputeEnergySolvation.Name = "menuItemComputeEnergySolvation";
            menuItemComputeEnergySolvation.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergySolvation.Text = "Solvation";
            menuItemComputeEnergySolvation.Click += menuItemComputeEnergySolvation_Click;
            // 
            // toolStripSeparator14
            // 
            toolStripSeparator14.Name = "toolStripSeparator14";
            toolStripSeparator14.Size = new System.Drawing.Size(157, 6);
            // 
            // menuItemComputeEnergyInterMolecular
            // 
            menuItemComputeEnergyInterMolecular.Name = "menuItemComputeEnergyInterMolecular";
            menuItemComputeEnergyInterMolecular.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyInterMolecular.Text = "Intermolecular";
            menuItemComputeEnergyInterMolecular.Click += menuItemComputeEnergyInterMolecular_Click;
            // 
            // menuItemComputeEnergyLigandTarget
            // 
            menuItemComputeEnergyLigandTarget.Name = "menuItemComputeEnergyLigandTarget";
            menuItemComputeEnergyLigandTarget.Size = new System.Drawing.Size(160, 22);
            menuItemComputeEnergyLigandTarget.Text = "Ligand Target";
            menuItemComputeEnergyLigandTarget.Click += menuItemComputeEnergyLigandTarget_Click;
            // 
            // menuItemComputeSinglePoint
            // 
            menuItemComputeSinglePoint.Name = "menuItemComputeSinglePoint";
            menuItemComputeSinglePoint.ShortcutKeys = System.Windows.Forms.Keys.F4;
            menuItemComputeSinglePoint.Size = new System.Drawing.Size(217, 22);
            menuItemComputeSinglePoint.Text = "Single Point";
            menuItemComputeSinglePoint.Click += menuItemComputeSinglePoint_Click;
            // 
            // menuItemComputeGeometryOptimization
            // 
            menuItemComputeGeometryOptimization.Name = "menuItemComputeGeometryOptimization";
            menuItemComputeGeometryOptimization.ShortcutKeys = System.Windows.Forms.Keys.F5;
            menuItemComputeGeometryOptimization.Size = new System.Drawing.Size(217, 22);
            menuItemComputeGeometryOptimization.Text = "Geometry Optimization";
            menuItemComputeGeometryOptimization.Click += menuItemComputeGeometryOptimization_Click;
            // 
            // toolStripSeparator20
            // 
            toolStripSeparator20.Name = "toolStripSeparator20";
            toolStripSeparator20.Size = new System.Drawing.Size(214, 6);
            // 
            // menuItemComputePartialCharges
            // 
            menuItemComputePartialCharges.Name = "menuItemComputePartialCharges";
            menuItemComputePartialCharges.Size = new System.Drawing.Size(217, 22);
            menuItemComputePartialCharges.Text = "Partial Charges";
            menuItemComputePartialCharges.Click += menuItemComputePartialCharges_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(214, 6);
            // 
            // menuItemComputeConformationalSearch
            // 
            menuItemComputeConformationalSearch.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemComputeConformationalSearchByRandomSearch, menuItemComputeConformationalSearchByGeneticAlgorithm });
            menuItemComputeConformationalSearch.Name = "menuItemComputeConformationalSearch";
            menuItemComputeConformationalSearch.Size = new System.Drawing.Size(217, 22);
            menuItemComputeConformationalSearch.Text = "Conformational Search";
            // 
            // menuItemComputeConformationalSearchByRandomSearch
            // 
            menuItemComputeConformationalSearchByRandomSearch.Name = "menuItemComputeConformationalSearchByRandomSearch";
            menuItemComputeConformationalSearchByRandomSearch.Size = new System.Drawing.Size(171, 22);
            menuItemComputeConformationalSearchByRandomSearch.Text = "Random Search";
            menuItemComputeConformationalSearchByRandomSearch.Click += menuItemComputeConformationalSearchByRandomSearch_Click;
            // 
            // menuItemComputeConformationalSearchByGeneticAlgorithm
            // 
            menuItemComputeConformationalSearchByGeneticAlgorithm.Name = "menuItemComputeConformationalSearchByGeneticAlgorithm";
            menuItemComputeConformationalSearchByGeneticAlgorithm.Size = new System.Drawing.Size(171, 22);
            menuItemComputeConformationalSearchByGeneticAlgorithm.Text = "Genetic Algorithm";
            menuItemComputeConformationalSearchByGeneticAlgorithm.Click += menuItemComputeConformationalSearchByGeneticAlgorithm_Click;
            // 
            // menuItemComputeDocking
            // 
            menuItemComputeDocking.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemComputeDockingRigidLigand, menuItemComputeDockingFlexibleLigand, menuItemComputeDockingFlexibleLigandFixed });
            menuItemComputeDocking.Name = "menuItemComputeDocking";
            menuItemComputeDocking.Size = new System.Drawing.Size(217, 22);
            menuItemComputeDocking.Text = "Docking";
            // 
            // menuItemComputeDockingRigidLigand
            // 
            menuItemComputeDockingRigidLigand.Name = "menuItemComputeDockingRigidLigand";
            menuItemComputeDockingRigidLigand.Size = new System.Drawing.Size(184, 22);
            menuItemComputeDockingRigidLigand.Text = "Rigid Ligand";
            menuItemComputeDockingRigidLigand.Click += menuItemComputeDockingRigidLigand_Click;
            // 
            // menuItemComputeDockingFlexibleLigand
            // 
            menuItemComputeDockingFlexibleLigand.Name = "menuItemComputeDockingFlexibleLigand";
            menuItemComputeDockingFlexibleLigand.Size = new System.Drawing.Size(184, 22);
            menuItemComputeDockingFlexibleLigand.Text = "Flexible Ligand";
            menuItemComputeDockingFlexibleLigand.Click += menuItemComputeDockingFlexibleLigand_Click;
            // 
            // menuItemComputeDockingFlexibleLigandFixed
            // 
            menuItemComputeDockingFlexibleLigandFixed.Name = "menuItemComputeDockingFlexibleLigandFixed";
            menuItemComputeDockingFlexibleLigandFixed.Size = new System.Drawing.Size(184, 22);
            menuItemComputeDockingFlexibleLigandFixed.Text = "Flexible Ligand Fixed";
            menuItemComputeDockingFlexibleLigandFixed.Click += menuItemComputeDockingFlexibleLigandFixed_Click;
            // 
            // menuItemTools
            // 
            menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemToolsCavityFinder, toolStripSeparator23, menuItemToolsClusterBuilder, menuItemToolsStructureSetCleaner });
            menuItemTools.Name = "menuItemTools";
            menuItemTools.Size = new System.Drawing.Size(54, 20);
            menuItemTools.Text = "TOOLS";
            menuItemTools.DropDownOpening += menuItemTools_DropDownOpening;
            // 
            // menuItemToolsCavityFinder
            // 
            menuItemToolsCavityFinder.Name = "menuItemToolsCavityFinder";
            menuItemToolsCavityFinder.Size = new System.Drawing.Size(193, 22);
            menuItemToolsCavityFinder.Text = "Cavity Finder...";
            menuItemToolsCavityFinder.Click += menuItemToolsCavityFinder_Click;
            // 
            // toolStripSeparator23
            // 
            toolStripSeparator23.Name = "toolStripSeparator23";
            toolStripSeparator23.Size = new System.Drawing.Size(190, 6);
            // 
            // menuItemToolsClusterBuilder
            // 
            menuItemToolsClusterBuilder.Name = "menuItemToolsClusterBuilder";
            menuItemToolsClusterBuilder.Size = new System.Drawing.Size(193, 22);
            menuItemToolsClusterBuilder.Text = "Cluster Builder...";
            menuItemToolsClusterBuilder.Click += menuItemToolsClusterBuilder_Click;
            // 
            // menuItemToolsStructureSetCleaner
            // 
            menuItemToolsStructureSetCleaner.Name = "menuItemToolsStructureSetCleaner";
            menuItemToolsStructureSetCleaner.Size = new System.Drawing.Size(193, 22);
            menuItemToolsStructureSetCleaner.Text = "Structure Set Cleaner...";
            menuItemToolsStructureSetCleaner.Click += menuItemToolsStructureSetCleaner_Click;
            // 
            // menuItemWindow
            // 
            menuItemWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemWindowOpenLog });
            menuItemWindow.Name = "menuItemWindow";
            menuItemWindow.Size = new System.Drawing.Size(70, 20);
            menuItemWindow.Text = "WINDOW";
            menuItemWindow.DropDownOpening += menuItemWindow_DropDownOpening;
            // 
            // menuItemWindowOpenLog
            // 
            menuItemWindowOpenLog.Name = "menuItemWindowOpenLog";
            menuItemWindowOpenLog.Size = new System.Drawing.Size(126, 22);
            menuItemWindowOpenLog.Text = "Open Log";
            menuItemWindowOpenLog.Click += menuItemWindowOpenLog_Click;
            // 
            // menuItemHelp
            // 
            menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemHelpAbout });
            menuItemHelp.Name = "menuItemHelp";
            menuItemHelp.Size = new System.Drawing.Size(47, 20);
            menuItemHelp.Text = "HELP";
            // 
            // menuItemHelpAbout
            // 
            menuItemHelpAbout.BackColor = System.Drawing.SystemColors.Control;
            menuItemHelpAbout.Name = "menuItemHelpAbout";
            menuItemHelpAbout.Size = new System.Drawing.Size(116, 22);
            menuItemHelpAbout.Text = "About...";
            menuItemHelpAbout.Click += menuItemHelpAbout_Click;
            // 
            // menuItemTests
            // 
            menuItemTests.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestHyperChem, menuItemTestsEdit, menuItemTestsBuild, menuItemTestCompute, menuItemTestTools, menuItemtTestHyperSurfaces, menuItemTestsRingClosure, menuItemTestSelfOrganisation, menuItemTestPointSetsXYZ, menuItemTestForceField, menuItemTestPDB, toolStripSeparator35, menuItemTestsStructureMapper, toolStripSeparator34, menuItemTestConformerFinder, menuItemTestConformationalDistance, menuItemTestRingFlexibility });
            menuItemTests.Name = "menuItemTests";
            menuItemTests.Size = new System.Drawing.Size(49, 20);
            menuItemTests.Text = "TESTS";
            menuItemTests.DropDownOpening += menuItemTests_DropDownOpening;
            // 
            // menuItemTestHyperChem
            // 
            menuItemTestHyperChem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestHyperChemConnect, toolStripSeparator4, menuItemTestHyperChemGetMolecularSystem, menuItemTestHyperChemPutMolecularSystem, toolStripSeparator16, menuItemTestHyperChemNameRotatableTorsions, menuItemTestHyperChemBuildModels, toolStripSeparator13, menuItemTestHyperChemNonBondedDefaultParams });
            menuItemTestHyperChem.Name = "menuItemTestHyperChem";
            menuItemTestHyperChem.Size = new System.Drawing.Size(206, 22);
            menuItemTestHyperChem.Text = "HyperChem";
            // 
            // menuItemTestHyperChemConnect
            // 
            menuItemTestHyperChemConnect.Name = "menuItemTestHyperChemConnect";
            menuItemTestHyperChemConnect.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemConnect.Text = "Connect";
            menuItemTestHyperChemConnect.Click += menuItemTestHyperChemConnect_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(218, 6);
            // 
            // menuItemTestHyperChemGetMolecularSystem
            // 
            menuItemTestHyperChemGetMolecularSystem.Name = "menuItemTestHyperChemGetMolecularSystem";
            menuItemTestHyperChemGetMolecularSystem.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemGetMolecularSystem.Text = "Get Molecular System";
            menuItemTestHyperChemGetMolecularSystem.Click += menuItemTestHyperChemGetMolecularSystem_Click;
            // 
            // menuItemTestHyperChemPutMolecularSystem
            // 
            menuItemTestHyperChemPutMolecularSystem.Name = "menuItemTestHyperChemPutMolecularSystem";
            menuItemTestHyperChemPutMolecularSystem.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemPutMolecularSystem.Text = "Put Molecular System";
            menuItemTestHyperChemPutMolecularSystem.Click += menuItemTestHyperChemPutMolecularSystem_Click;
            // 
            // toolStripSeparator16
            // 
            toolStripSeparator16.Name = "toolStripSeparator16";
            toolStripSeparator16.Size = new System.Drawing.Size(218, 6);
            // 
            // menuItemTestHyperChemNameRotatableTorsions
            // 
            menuItemTestHyperChemNameRotatableTorsions.Name = "menuItemTestHyperChemNameRotatableTorsions";
            menuItemTestHyperChemNameRotatableTorsions.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemNameRotatableTorsions.Text = "Name Rotatable Torsions";
            menuItemTestHyperChemNameRotatableTorsions.Click += menuItemTestHyperChemNameRotatableTorsions_Click;
            // 
            // menuItemTestHyperChemBuildModels
            // 
            menuItemTestHyperChemBuildModels.Name = "menuItemTestHyperChemBuildModels";
            menuItemTestHyperChemBuildModels.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemBuildModels.Text = "Build Models...";
            menuItemTestHyperChemBuildModels.Visible = false;
            menuItemTestHyperChemBuildModels.Click += menuItemTestHyperChemBuildModels_Click;
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new System.Drawing.Size(218, 6);
            // 
            // menuItemTestHyperChemNonBondedDefaultParams
            // 
            menuItemTestHyperChemNonBondedDefaultParams.Name = "menuItemTestHyperChemNonBondedDefaultParams";
            menuItemTestHyperChemNonBondedDefaultParams.Size = new System.Drawing.Size(221, 22);
            menuItemTestHyperChemNonBondedDefaultParams.Text = "Nonbonded Default Params";
            menuItemTestHyperChemNonBondedDefaultParams.Click += menuItemTestHyperChemNonBondedDefaultParams_Click;
            // 
            // menuItemTestsEdit
            // 
            menuItemTestsEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestEditAlignToOrigin });
            menuItemTestsEdit.Name = "menuItemTestsEdit";
            menuItemTestsEdit.Size = new System.Drawing.Size(206, 22);
            menuItemTestsEdit.Text = "EDIT";
            // 
            // menuItemTestEditAlignToOrigin
            // 
            menuItemTestEditAlignToOrigin.Name = "menuItemTestEditAlignToOrigin";
            menuItemTestEditAlignToOrigin.Size = new System.Drawing.Size(152, 22);
            menuItemTestEditAlignToOrigin.Text = "Align to Origin";
            menuItemTestEditAlignToOrigin.Click += menuItemTestEditAlignToOrigin_Click;
            // 
            // menuItemTestsBuild
            // 
            menuItemTestsBuild.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestBuildAddHydrogens, menuItemTestBuildCalcMechanicParams });
            menuItemTestsBuild.Name = "menuItemTestsBuild";
            menuItemTestsBuild.Size = new System.Drawing.Size(206, 22);
            menuItemTestsBuild.Text = "BUILD";
            // 
            // menuItemTestBuildAddHydrogens
            // 
            menuItemTestBuildAddHydrogens.Name = "menuItemTestBuildAddHydrogens";
            menuItemTestBuildAddHydrogens.Size = new System.Drawing.Size(197, 22);
            menuItemTestBuildAddHydrogens.Text = "Add Hydrogens...";
            menuItemTestBuildAddHydrogens.Click += menuItemTestBuildAddHydrogens_Click;
            // 
            // menuItemTestBuildCalcMechanicParams
            // 
            menuItemTestBuildCalcMechanicParams.Name = "menuItemTestBuildCalcMechanicParams";
            menuItemTestBuildCalcMechanicParams.Size = new System.Drawing.Size(197, 22);
            menuItemTestBuildCalcMechanicParams.Text = "Calculate Atom Types...";
            menuItemTestBuildCalcMechanicParams.Click += menuItemTestBuildCalcMechanicParams_Click;
            // 
            // menuItemTestCompute
            // 
            menuItemTestCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestComputeEnergies });
            menuItemTestCompute.Name = "menuItemTestCompute";
            menuItemTestCompute.Size = new System.Drawing.Size(206, 22);
            menuItemTestCompute.Text = "COMPUTE";
            // 
            // menuItemTestComputeEnergies
            // 
            menuItemTestComputeEnergies.Name = "menuItemTestComputeEnergies";
            menuItemTestComputeEnergies.Size = new System.Drawing.Size(127, 22);
            menuItemTestComputeEnergies.Text = "Energies...";
            menuItemTestComputeEnergies.Click += menuItemTestComputeEnergies_Click;
            // 
            // menuItemTestTools
            // 
            menuItemTestTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestToolsMolecularViewer });
            menuItemTestTools.Name = "menuItemTestTools";
            menuItemTestTools.Size = new System.Drawing.Size(206, 22);
            menuItemTestTools.Text = "TOOLS";
            // 
            // menuItemTestToolsMolecularViewer
            // 
            menuItemTestToolsMolecularViewer.Name = "menuItemTestToolsMolecularViewer";
            menuItemTestToolsMolecularViewer.Size = new System.Drawing.Size(165, 22);
            menuItemTestToolsMolecularViewer.Text = "Molecular Viewer";
            menuItemTestToolsMolecularViewer.Click += menuItemTestToolsMolecularViewer_Click;
            // 
            // menuItemtTestHyperSurfaces
            // 
            menuItemtTestHyperSurfaces.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestHyperSurface1, menuItemTestHyperSurface1b, menuItemTestHyperSurface2, menuItemTestHyperSurface3, menuItemTestHyperSurface4 });
            menuItemtTestHyperSurfaces.Name = "menuItemtTestHyperSurfaces";
            menuItemtTestHyperSurfaces.Size = new System.Drawing.Size(206, 22);
            menuItemtTestHyperSurfaces.Text = "HyperSurfaces";
            // 
            // menuItemTestHyperSurface1
            // 
            menuItemTestHyperSurface1.Name = "menuItemTestHyperSurface1";
            menuItemTestHyperSurface1.Size = new System.Drawing.Size(235, 22);
            menuItemTestHyperSurface1.Text = "Ia) x + y + z = -1";
            menuItemTestHyperSurface1.Click += menuItemTestHyperSurface1_Click;
            // 
            // menuItemTestHyperSurface1b
            // 
            menuItemTestHyperSurface1b.Name = "menuItemTestHyperSurface1b";
            menuItemTestHyperSurface1b.Size = new System.Drawing.Size(235, 22);
            menuItemTestHyperSurface1b.Text = "Ib) x + y + z = 0";
            menuItemTestHyperSurface1b.Click += menuItemTestHyperSurface1b_Click;
            // 
            // menuItemTestHyperSurface2
            // 
            menuItemTestHyperSurface2.Name = "menuItemTestHyperSurface2";
            menuItemTestHyperSurface2.Size = new System.Drawing.Size(235, 22);
            menuItemTestHyperSurface2.Text = "II) cos(x) + cos(y) + cos(z) = -1";
            menuItemTestHyperSurface2.Click += menuItemTestHyperSurface2_Click;
            // 
            // menuItemTestHyperSurface3
            // 
            menuItemTestHyperSurface3.Name = "menuItemTestHyperSurface3";
            menuItemTestHyperSurface3.Size = new System.Drawing.Size(235, 22);
            menuItemTestHyperSurface3.Text = "III) sin(x) + sin(y) + sin(z) = 0";
            menuItemTestHyperSurface3.Click += menuItemTestHyperSurface3_Click;
            // 
            // menuItemTestHyperSurface4
            // 
            menuItemTestHyperSurface4.Name = "menuItemTestHyperSurface4";
            menuItemTestHyperSurface4.Size = new System.Drawing.Size(235, 22);
            menuItemTestHyperSurface4.Text = "II) and III)";
            menuItemTestHyperSurface4.Click += menuItemTestHyperSurface4_Click;
            // 
            // menuItemTestsRingClosure
            // 
            menuItemTestsRingClosure.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureStatistics, toolStripSeparator11, menuItemRingClosureRingCoordinates, toolStripSeparator40, menuItemRingClosureFlexibleTriangle, menuItemRingClosureFlexibleRing2D, toolStripSeparator37, menuItemRingClosureSolveButane2D, menuItemRingClosureSolvePentane2D, toolStripSeparator8, menuItemRingClosureSolvePentane3D, menuItemRingClosureSolveHexane3D, toolStripSeparator38, menuItemRingClosureAnimatePentane3D, menuItemRingClosureAnimateHexane3D, toolStripSeparator21, menuItemRingClosureCyclohexane3D, menuItemRingClosureCycloheptane3D, toolStripSeparator29, menuItemRingClosureRigidRotor, menuItemRingClosureZeroSumCoordinates });
            menuItemTestsRingClosure.Name = "menuItemTestsRingClosure";
            menuItemTestsRingClosure.Size = new System.Drawing.Size(206, 22);
            menuItemTestsRingClosure.Text = "Ring Closure";
            // 
            // menuItemRingClosureStatistics
            // 
            menuItemRingClosureStatistics.Name = "menuItemRingClosureStatistics";
            menuItemRingClosureStatistics.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureStatistics.Text = "Statistics...";
            menuItemRingClosureStatistics.Click += menuItemRingClosureStatistics_Click;
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureRingCoordinates
            // 
            menuItemRingClosureRingCoordinates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureRingCoordinatesStatistics, toolStripSeparator30, menuItemRingClosureRingCoordinatesExecuteManipulator, toolStripSeparator42, menuItemRingClosureRingCoordinatesInternalToCartesian, menuItemRingClosureRingCoordinatesCartesianToInternal });
            menuItemRingClosureRingCoordinates.Name = "menuItemRingClosureRingCoordinates";
            menuItemRingClosureRingCoordinates.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureRingCoordinates.Text = "Ring Coordinates";
            // 
            // menuItemRingClosureRingCoordinatesStatistics
            // 
            menuItemRingClosureRingCoordinatesStatistics.Name = "menuItemRingClosureRingCoordinatesStatistics";
            menuItemRingClosureRingCoordinatesStatistics.Size = new System.Drawing.Size(192, 22);
            menuItemRingClosureRingCoordinatesStatistics.Text = "Statistics...";
            menuItemRingClosureRingCoordinatesStatistics.Click += menuItemRingClosureRingCoordinatesStatistics_Click;
            // 
            // toolStripSeparator30
            // 
            toolStripSeparator30.Name = "toolStripSeparator30";
            toolStripSeparator30.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemRingClosureRingCoordinatesExecuteManipulator
            // 
            menuItemRingClosureRingCoordinatesExecuteManipulator.Name = "menuItemRingClosureRingCoordinatesExecuteManipulator";
            menuItemRingClosureRingCoordinatesExecuteManipulator.Size = new System.Drawing.Size(192, 22);
            menuItemRingClosureRingCoordinatesExecuteManipulator.Text = "Execute Manipulator...";
            menuItemRingClosureRingCoordinatesExecuteManipulator.Click += menuItemRingClosureRingCoordinatesExecuteManipulator_Click;
            // 
            // toolStripSeparator42
            // 
            toolStripSeparator42.Name = "toolStripSeparator42";
            toolStripSeparator42.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemRingClosureRingCoordinatesInternalToCartesian
            // 
            menuItemRingClosureRingCoordinatesInternalToCartesian.Name = "menuItemRingClosureRingCoordinatesInternalToCartesian";
            menuItemRingClosureRingCoordinatesInternalToCartesian.Size = new System.Drawing.Size(192, 22);
            menuItemRingClosureRingCoordinatesInternalToCartesian.Text = "Internal To Cartesian";
            menuItemRingClosureRingCoordinatesInternalToCartesian.Click += menuItemRingClosureRingCoordinatesInternalToCartesian_Click;
            // 
            // menuItemRingClosureRingCoordinatesCartesianToInternal
            // 
            menuItemRingClosureRingCoordinatesCartesianToInternal.Name = "menuItemRingClosureRingCoordinatesCartesianToInternal";
            menuItemRingClosureRingCoordinatesCartesianToInternal.Size = new System.Drawing.Size(192, 22);
            menuItemRingClosureRingCoordinatesCartesianToInternal.Text = "Cartesian To Internal";
            menuItemRingClosureRingCoordinatesCartesianToInternal.Click += menuItemRingClosureRingCoordinatesCartesianToInternal_Click;
            // 
            // toolStripSeparator40
            // 
            toolStripSeparator40.Name = "toolStripSeparator40";
            toolStripSeparator40.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureFlexibleTriangle
            // 
            menuItemRingClosureFlexibleTriangle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureFlexibleTriangleExecuteManipulator, toolStripSeparator41, menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates, menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths });
            menuItemRingClosureFlexibleTriangle.Name = "menuItemRingClosureFlexibleTriangle";
            menuItemRingClosureFlexibleTriangle.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureFlexibleTriangle.Text = "Flexible Triangle";
            // 
            // menuItemRingClosureFlexibleTriangleExecuteManipulator
            // 
            menuItemRingClosureFlexibleTriangleExecuteManipulator.Name = "menuItemRingClosureFlexibleTriangleExecuteManipulator";
            menuItemRingClosureFlexibleTriangleExecuteManipulator.Size = new System.Drawing.Size(328, 22);
            menuItemRingClosureFlexibleTriangleExecuteManipulator.Text = "Execute Manipulator...";
            menuItemRingClosureFlexibleTriangleExecuteManipulator.Click += menuItemRingClosureFlexibleTriangleExecuteManipulator_Click;
            // 
            // toolStripSeparator41
            // 
            toolStripSeparator41.Name = "toolStripSeparator41";
            toolStripSeparator41.Size = new System.Drawing.Size(325, 6);
            // 
            // menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates
            // 
            menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates.Name = "menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates";
            menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates.Size = new System.Drawing.Size(328, 22);
            menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates.Text = "Conformational Space (generalized coordinates)";
            menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates.Click += menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates_Click;
            // 
            // menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths
            // 
            menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths.Name = "menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths";
            menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths.Size = new System.Drawing.Size(328, 22);
            menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths.Text = "Conformational Space (triangle side lengths)";
            menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths.Click += menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths_Click;
            // 
            // menuItemRingClosureFlexibleRing2D
            // 
            menuItemRingClosureFlexibleRing2D.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureFlexibleRing2DExecuteManipulator });
            menuItemRingClosureFlexibleRing2D.Name = "menuItemRingClosureFlexibleRing2D";
            menuItemRingClosureFlexibleRing2D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureFlexibleRing2D.Text = "Flexible Ring";
            // 
            // menuItemRingClosureFlexibleRing2DExecuteManipulator
            // 
            menuItemRingClosureFlexibleRing2DExecuteManipulator.Name = "menuItemRingClosureFlexibleRing2DExecuteManipulator";
            menuItemRingClosureFlexibleRing2DExecuteManipulator.Size = new System.Drawing.Size(192, 22);
            menuItemRingClosureFlexibleRing2DExecuteManipulator.Text = "Execute Manipulator...";
            menuItemRingClosureFlexibleRing2DExecuteManipulator.Click += menuItemRingClosureFlexibleRing2DExecuteManipulator_Click;
            // 
            // toolStripSeparator37
            // 
            toolStripSeparator37.Name = "toolStripSeparator37";
            toolStripSeparator37.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureSolveButane2D
            // 
            menuItemRingClosureSolveButane2D.Name = "menuItemRingClosureSolveButane2D";
            menuItemRingClosureSolveButane2D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureSolveButane2D.Text = "Solve Butane-2D";
            menuItemRingClosureSolveButane2D.Click += menuItemRingClosureSolveButane2D_Click;
            // 
            // menuItemRingClosureSolvePentane2D
            // 
            menuItemRingClosureSolvePentane2D.Name = "menuItemRingClosureSolvePentane2D";
            menuItemRingClosureSolvePentane2D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureSolvePentane2D.Text = "Solve Pentane-2D";
            menuItemRingClosureSolvePentane2D.Click += menuItemRingClosureSolvePentane2D_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureSolvePentane3D
            // 
            menuItemRingClosureSolvePentane3D.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureSolvePentane3D1FG });
            menuItemRingClosureSolvePentane3D.Name = "menuItemRingClosureSolvePentane3D";
            menuItemRingClosureSolvePentane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureSolvePentane3D.Text = "Solve Pentane-3D";
            // 
            // menuItemRingClosureSolvePentane3D1FG
            // 
            menuItemRingClosureSolvePentane3D1FG.Name = "menuItemRingClosureSolvePentane3D1FG";
            menuItemRingClosureSolvePentane3D1FG.Size = new System.Drawing.Size(162, 22);
            menuItemRingClosureSolvePentane3D1FG.Text = "RCB const. (1FG)";
            menuItemRingClosureSolvePentane3D1FG.Click += menuItemRingClosureSolvePentane3D1FG_Click;
            // 
            // menuItemRingClosureSolveHexane3D
            // 
            menuItemRingClosureSolveHexane3D.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemRingClosureSolveHexane3D2FG, menuItemRingClosureSolveHexane3D1FG, menuItemRingClosureSolveHexane3D0FG });
            menuItemRingClosureSolveHexane3D.Name = "menuItemRingClosureSolveHexane3D";
            menuItemRingClosureSolveHexane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureSolveHexane3D.Text = "Solve Hexane-3D";
            // 
            // menuItemRingClosureSolveHexane3D2FG
            // 
            menuItemRingClosureSolveHexane3D2FG.Name = "menuItemRingClosureSolveHexane3D2FG";
            menuItemRingClosureSolveHexane3D2FG.Size = new System.Drawing.Size(188, 22);
            menuItemRingClosureSolveHexane3D2FG.Text = "RCB const. (2FG)";
            menuItemRingClosureSolveHexane3D2FG.Click += menuItemRingClosureSolveHexane3D2FG_Click;
            // 
            // menuItemRingClosureSolveHexane3D1FG
            // 
            menuItemRingClosureSolveHexane3D1FG.Name = "menuItemRingClosureSolveHexane3D1FG";
            menuItemRingClosureSolveHexane3D1FG.Size = new System.Drawing.Size(188, 22);
            menuItemRingClosureSolveHexane3D1FG.Text = "RCB/1BA const. (1FG)";
            menuItemRingClosureSolveHexane3D1FG.Click += menuItemRingClosureSolveHexane3D1FG_Click;
            // 
            // menuItemRingClosureSolveHexane3D0FG
            // 
            menuItemRingClosureSolveHexane3D0FG.Name = "menuItemRingClosureSolveHexane3D0FG";
            menuItemRingClosureSolveHexane3D0FG.Size = new System.Drawing.Size(188, 22);
            menuItemRingClosureSolveHexane3D0FG.Text = "RCB/2BA const. (0FG)";
            menuItemRingClosureSolveHexane3D0FG.Click += menuItemRingClosureSolveHexane3D0FG_Click;
            // 
            // toolStripSeparator38
            // 
            toolStripSeparator38.Name = "toolStripSeparator38";
            toolStripSeparator38.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureAnimatePentane3D
            // 
            menuItemRingClosureAnimatePentane3D.Name = "menuItemRingClosureAnimatePentane3D";
            menuItemRingClosureAnimatePentane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureAnimatePentane3D.Text = "Animate Pentane-3D";
            menuItemRingClosureAnimatePentane3D.Click += menuItemRingClosureAnimatePentane3D_Click;
            // 
            // menuItemRingClosureAnimateHexane3D
            // 
            menuItemRingClosureAnimateHexane3D.Name = "menuItemRingClosureAnimateHexane3D";
            menuItemRingClosureAnimateHexane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureAnimateHexane3D.Text = "Animate Hexane-3D";
            menuItemRingClosureAnimateHexane3D.Click += menuItemRingClosureAnimateHexane3D_Click;
            // 
            // toolStripSeparator21
            // 
            toolStripSeparator21.Name = "toolStripSeparator21";
            toolStripSeparator21.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureCyclohexane3D
            // 
            menuItemRingClosureCyclohexane3D.Name = "menuItemRingClosureCyclohexane3D";
            menuItemRingClosureCyclohexane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureCyclohexane3D.Text = "Cyclohexane-3D";
            menuItemRingClosureCyclohexane3D.Click += menuItemRingClosureCyclohexane3D_Click;
            // 
            // menuItemRingClosureCycloheptane3D
            // 
            menuItemRingClosureCycloheptane3D.Name = "menuItemRingClosureCycloheptane3D";
            menuItemRingClosureCycloheptane3D.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureCycloheptane3D.Text = "Cycloheptane-3D";
            menuItemRingClosureCycloheptane3D.Click += menuItemRingClosureCycloheptane3D_Click;
            // 
            // toolStripSeparator29
            // 
            toolStripSeparator29.Name = "toolStripSeparator29";
            toolStripSeparator29.Size = new System.Drawing.Size(186, 6);
            // 
            // menuItemRingClosureRigidRotor
            // 
            menuItemRingClosureRigidRotor.Name = "menuItemRingClosureRigidRotor";
            menuItemRingClosureRigidRotor.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureRigidRotor.Text = "Rigid Rotor";
            menuItemRingClosureRigidRotor.Click += menuItemRingClosureRigidRotor_Click;
            // 
            // menuItemRingClosureZeroSumCoordinates
            // 
            menuItemRingClosureZeroSumCoordinates.Name = "menuItemRingClosureZeroSumCoordinates";
            menuItemRingClosureZeroSumCoordinates.Size = new System.Drawing.Size(189, 22);
            menuItemRingClosureZeroSumCoordinates.Text = "ZeroSum Coordinates";
            menuItemRingClosureZeroSumCoordinates.Click += menuItemRingClosureZeroSumCoordinates_Click;
            // 
            // menuItemTestSelfOrganisation
            // 
            menuItemTestSelfOrganisation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestSelfOrgansiationNumerical, menuItemTestSelfOrgansiationChemical });
            menuItemTestSelfOrganisation.Name = "menuItemTestSelfOrganisation";
            menuItemTestSelfOrganisation.Size = new System.Drawing.Size(206, 22);
            menuItemTestSelfOrganisation.Text = "Self Organisation";
            // 
            // menuItemTestSelfOrgansiationNumerical
            // 
            menuItemTestSelfOrgansiationNumerical.Name = "menuItemTestSelfOrgansiationNumerical";
            menuItemTestSelfOrgansiationNumerical.Size = new System.Drawing.Size(158, 22);
            menuItemTestSelfOrgansiationNumerical.Text = "Numerical...";
            menuItemTestSelfOrgansiationNumerical.Click += menuItemTestSelfOrgansiationNumerical_Click;
            // 
            // menuItemTestSelfOrgansiationChemical
            // 
            menuItemTestSelfOrgansiationChemical.Name = "menuItemTestSelfOrgansiationChemical";
            menuItemTestSelfOrgansiationChemical.ShortcutKeys = System.Windows.Forms.Keys.F12;
            menuItemTestSelfOrgansiationChemical.Size = new System.Drawing.Size(158, 22);
            menuItemTestSelfOrgansiationChemical.Text = "Chemical...";
            menuItemTestSelfOrgansiationChemical.Click += menuItemTestSelfOrgansiationChemical_Click;
            // 
            // menuItemTestPointSetsXYZ
            // 
            menuItemTestPointSetsXYZ.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestPointSetsXYZRead, menuItemTestPointSetsXYZWrite });
            menuItemTestPointSetsXYZ.Name = "menuItemTestPointSetsXYZ";
            menuItemTestPointSetsXYZ.Size = new System.Drawing.Size(206, 22);
            menuItemTestPointSetsXYZ.Text = "Point Sets XYZ";
            // 
            // menuItemTestPointSetsXYZRead
            // 
            menuItemTestPointSetsXYZRead.Name = "menuItemTestPointSetsXYZRead";
            menuItemTestPointSetsXYZRead.Size = new System.Drawing.Size(111, 22);
            menuItemTestPointSetsXYZRead.Text = "Read...";
            menuItemTestPointSetsXYZRead.Click += menuItemTestPointSetsXYZRead_Click;
            // 
            // menuItemTestPointSetsXYZWrite
            // 
            menuItemTestPointSetsXYZWrite.Name = "menuItemTestPointSetsXYZWrite";
            menuItemTestPointSetsXYZWrite.Size = new System.Drawing.Size(111, 22);
            menuItemTestPointSetsXYZWrite.Text = "Write...";
            menuItemTestPointSetsXYZWrite.Click += menuItemTestPointSetsXYZWrite_Click;
            // 
            // menuItemTestForceField
            // 
            menuItemTestForceField.Name = "menuItemTestForceField";
            menuItemTestForceField.Size = new System.Drawing.Size(206, 22);
            menuItemTestForceField.Text = "Force Field";
            menuItemTestForceField.Click += menuItemTestForceField_Click;
            // 
            // menuItemTestPDB
            // 
            menuItemTestPDB.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemTestPDBMissingCoordinates, menuItemTestPDBIdentifyBondTypes });
            menuItemTestPDB.Name = "menuItemTestPDB";
            menuItemTestPDB.Size = new System.Drawing.Size(206, 22);
            menuItemTestPDB.Text = "PDB";
            // 
            // menuItemTestPDBMissingCoordinates
            // 
            menuItemTestPDBMissingCoordinates.Name = "menuItemTestPDBMissingCoordinates";
            menuItemTestPDBMissingCoordinates.Size = new System.Drawing.Size(182, 22);
            menuItemTestPDBMissingCoordinates.Text = "Missing Coordinates";
            menuItemTestPDBMissingCoordinates.Click += menuItemTestPDBMissingCoordinates_Click;
            // 
            // menuItemTestPDBIdentifyBondTypes
            // 
            menuItemTestPDBIdentifyBondTypes.Name = "menuItemTestPDBIdentifyBondTypes";
            menuItemTestPDBIdentifyBondTypes.Size = new System.Drawing.Size(182, 22);
            menuItemTestPDBIdentifyBondTypes.Text = "Identify Bond Types";
            menuItemTestPDBIdentifyBondTypes.Click += menuItemTestPDBIdentifyBondTypes_Click;
            // 
            // toolStripSeparator35
            // 
            toolStripSeparator35.Name = "toolStripSeparator35";
            toolStripSeparator35.Size = new System.Drawing.Size(203, 6);
            // 
            // menuItemTestsStructureMapper
            // 
            menuItemTestsStructureMapper.Name = "menuItemTestsStructureMapper";
            menuItemTestsStructureMapper.Size = new System.Drawing.Size(206, 22);
            menuItemTestsStructureMapper.Text = "Structure Mapper";
            menuItemTestsStructureMapper.Click += menuItemTests_StructureMapper_Click;
            // 
            // toolStripSeparator34
            // 
            toolStripSeparator34.Name = "toolStripSeparator34";
            toolStripSeparator34.Size = new System.Drawing.Size(203, 6);
            // 
            // menuItemTestConformerFinder
            // 
            menuItemTestConformerFinder.Name = "menuItemTestConformerFinder";
            menuItemTestConformerFinder.Size = new System.Drawing.Size(206, 22);
            menuItemTestConformerFinder.Text = "Conformer Finder";
            menuItemTestConformerFinder.Click += menuItemTestConformerFinder_Click;
            // 
            // menuItemTestConformationalDistance
            // 
            menuItemTestConformationalDistance.Name = "menuItemTestConformationalDistance";
            menuItemTestConformationalDistance.Size = new System.Drawing.Size(206, 22);
            menuItemTestConformationalDistance.Text = "Conformational Distance";
            menuItemTestConformationalDistance.Click += menuItemTestConformationalDistance_Click;
            // 
            // menuItemTestRingFlexibility
            // 
            menuItemTestRingFlexibility.Name = "menuItemTestRingFlexibility";
            menuItemTestRingFlexibility.Size = new System.Drawing.Size(206, 22);
            menuItemTestRingFlexibility.Text = "Ring Flexibility";
            menuItemTestRingFlexibility.Click += menuItemTestRingFlexibility_Click;
            // 
            // menItemTestActiveSiteDPSM
            // 
            menItemTestActiveSiteDPSM.Name = "menItemTestActiveSiteDPSM";
            menItemTestActiveSiteDPSM.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestActiveSiteSearch
            // 
            menuItemTestActiveSiteSearch.Name = "menuItemTestActiveSiteSearch";
            menuItemTestActiveSiteSearch.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestDescriptorGAP
            // 
            menuItemTestDescriptorGAP.Name = "menuItemTestDescriptorGAP";
            menuItemTestDescriptorGAP.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestDescriptorTOTO
            // 
            menuItemTestDescriptorTOTO.Name = "menuItemTestDescriptorTOTO";
            menuItemTestDescriptorTOTO.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestDescriptorDPSM
            // 
            menuItemTestDescriptorDPSM.Name = "menuItemTestDescriptorDPSM";
            menuItemTestDescriptorDPSM.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestDescriptorSolvation
            // 
            menuItemTestDescriptorSolvation.Name = "menuItemTestDescriptorSolvation";
            menuItemTestDescriptorSolvation.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestSmilesRead
            // 
            menuItemTestSmilesRead.Name = "menuItemTestSmilesRead";
            menuItemTestSmilesRead.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestSmilesWrite
            // 
            menuItemTestSmilesWrite.Name = "menuItemTestSmilesWrite";
            menuItemTestSmilesWrite.Size = new System.Drawing.Size(32, 19);
            // 
            // menuItemTestSurfaceFindAtoms
            // 
            menuItemTestSurfaceFindAtoms.Name = "menuItemTestSurfaceFindAtoms";
            menuItemTestSurfaceFindAtoms.Size = new System.Drawing.Size(32, 19);
            // 
            // statusBar
            // 
            statusBar.BackColor = System.Drawing.SystemColors.Control;
            statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { statusLabelAction, statusLabelResultA, statusLabelResultB, statusLabelResultC, statusLabelMethod });
            statusBar.Location = new System.Drawing.Point(0, 740);
            statusBar.Name = "statusBar";
            statusBar.Size = new System.Drawing.Size(1264, 22);
            statusBar.TabIndex = 2;
            statusBar.Text = "statusStrip1";
            // 
            // statusLabelAction
            // 
            statusLabelAction.AutoSize = false;
            statusLabelAction.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            statusLabelAction.ForeColor = System.Drawing.Color.Navy;
            statusLabelAction.Name = "statusLabelAction";
            statusLabelAction.Size = new System.Drawing.Size(300, 17);
            statusLabelAction.Text = "Action";
            statusLabelAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusLabelResultA
            // 
            statusLabelResultA.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            statusLabelResultA.ForeColor = System.Drawing.Color.Navy;
            statusLabelResultA.Name = "statusLabelResultA";
            statusLabelResultA.Size = new System.Drawing.Size(289, 17);
            statusLabelResultA.Spring = true;
            statusLabelResultA.Text = "ResultA";
            statusLabelResultA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusLabelResultB
            // 
            statusLabelResultB.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            statusLabelResultB.ForeColor = System.Drawing.Color.Navy;
            statusLabelResultB.Name = "statusLabelResultB";
            statusLabelResultB.Size = new System.Drawing.Size(289, 17);
            statusLabelResultB.Spring = true;
            statusLabelResultB.Text = "ResultB";
            statusLabelResultB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusLabelResultC
            // 
            statusLabelResultC.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            statusLabelResultC.ForeColor = System.Drawing.Color.Navy;
            statusLabelResultC.Name = "statusLabelResultC";
            statusLabelResultC.Size = new System.Drawing.Size(289, 17);
            statusLabelResultC.Spring = true;
            statusLabelResultC.Text = "ResultC";
            statusLabelResultC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusLabelMethod
            // 
            statusLabelMethod.AutoSize = false;
            statusLabelMethod.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            statusLabelMethod.ForeColor = System.Drawing.Color.Navy;
            statusLabelMethod.Name = "statusLabelMethod";
            statusLabelMethod.Size = new System.Drawing.Size(80, 17);
            statusLabelMethod.Text = "Method";
            statusLabelMethod.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStripContainer
            // 
            toolStripContainer.AllowDrop = true;
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            toolStripContainer.BottomToolStripPanel.BackColor = System.Drawing.Color.FromArgb(214, 219, 233);
            // 
            // toolStripContainer.ContentPanel
            // 
            toolStripContainer.ContentPanel.Controls.Add(molecularEditor);
            toolStripContainer.ContentPanel.Controls.Add(splitterV);
            toolStripContainer.ContentPanel.Controls.Add(panelMolecularModels);
            toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1226, 691);
            toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // toolStripContainer.LeftToolStripPanel
            // 
            toolStripContainer.LeftToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            toolStripContainer.LeftToolStripPanel.Controls.Add(toolStripMouseTools);
            toolStripContainer.Location = new System.Drawing.Point(0, 24);
            toolStripContainer.Name = "toolStripContainer";
            toolStripContainer.RightToolStripPanelVisible = false;
            toolStripContainer.Size = new System.Drawing.Size(1264, 716);
            toolStripContainer.TabIndex = 3;
            toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            toolStripContainer.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            toolStripContainer.TopToolStripPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            // 
            // molecularEditor
            // 
            molecularEditor.AxisLength = 5D;
            molecularEditor.BackColor = System.Drawing.Color.Black;
            molecularEditor.CenterOnLoad = true;
            molecularEditor.DepthCueing = true;
            molecularEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            molecularEditor.GraphicsQuality = Space3D.GraphicsQuality.High;
            molecularEditor.Location = new System.Drawing.Point(0, 0);
            molecularEditor.Name = "molecularEditor";
            molecularEditor.PerspectiveFactor = 0.4D;
            molecularEditor.SelectLevel = SelectLevel.Atoms;
            molecularEditor.ShowAtomLabels = true;
            molecularEditor.ShowCoordinateSystem = false;
            molecularEditor.ShowHydrogenBonds = true;
            molecularEditor.ShowHydrogens = true;
            molecularEditor.ShowSolvent = true;
            molecularEditor.ShowSpatialArea = false;
            molecularEditor.Size = new System.Drawing.Size(901, 691);
            molecularEditor.SpatialAreaCenter = SpatialAreaCenter.ToAtom;
            molecularEditor.SpatialAreaOperation = SpatialAreaOperation.SelectInside;
            molecularEditor.TabIndex = 7;
            molecularEditor.UseBackColorGradient = true;
            // 
            // splitterV
            // 
            splitterV.BackColor = System.Drawing.Color.FromArgb(214, 219, 233);
            splitterV.Dock = System.Windows.Forms.DockStyle.Right;
            splitterV.Location = new System.Drawing.Point(901, 0);
            splitterV.Name = "splitterV";
            splitterV.Size = new System.Drawing.Size(5, 691);
            splitterV.TabIndex = 6;
            splitterV.TabStop = false;
            // 
            // panelMolecularModels
            // 
            panelMolecularModels.BackColor = System.Drawing.SystemColors.Control;
            panelMolecularModels.Controls.Add(treeViewMolecularModels);
            panelMolecularModels.Controls.Add(splitterH);
            panelMolecularModels.Controls.Add(propertyGrid);
            panelMolecularModels.Dock = System.Windows.Forms.DockStyle.Right;
            panelMolecularModels.Location = new System.Drawing.Point(906, 0);
            panelMolecularModels.Name = "panelMolecularModels";
            panelMolecularModels.Size = new System.Drawing.Size(320, 691);
            panelMolecularModels.TabIndex = 5;
            // 
            // treeViewMolecularModels
            // 
            treeViewMolecularModels.BackColor = System.Drawing.Color.Azure;
            treeViewMolecularModels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            treeViewMolecularModels.ContextMenuStrip = contextMenuStripModelTreeView;
            treeViewMolecularModels.Dock = System.Windows.Forms.DockStyle.Fill;
            treeViewMolecularModels.HideSelection = false;
            treeViewMolecularModels.ImageIndex = 0;
            treeViewMolecularModels.ImageList = imageListModelTreeView;
            treeViewMolecularModels.ItemHeight = 24;
            treeViewMolecularModels.Location = new System.Drawing.Point(0, 0);
            treeViewMolecularModels.Name = "treeViewMolecularModels";
            treeViewMolecularModels.SelectedImageIndex = 0;
            treeViewMolecularModels.ShowRootLines = false;
            treeViewMolecularModels.Size = new System.Drawing.Size(320, 286);
            treeViewMolecularModels.TabIndex = 2;
            treeViewMolecularModels.BeforeSelect += treeViewMolecularModels_BeforeSelect;
            treeViewMolecularModels.AfterSelect += treeViewMolecularModels_AfterSelect;
            treeViewMolecularModels.NodeMouseClick += treeViewMolecularModels_NodeMouseClick;
            treeViewMolecularModels.NodeMouseDoubleClick += treeViewMolecularModels_NodeMouseDoubleClick;
            treeViewMolecularModels.MouseDown += treeViewMolecularModels_MouseDown;
            treeViewMolecularModels.KeyDown += treeViewMolecularModels_KeyDown;
            // 
            // contextMenuStripModelTreeView
            // 
            contextMenuStripModelTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemSaveAs, toolStripSeparator18, menuItemRemove, menuItemRemoveSolvent, toolStripSeparator10, menuItemMechanics, menuItemMechanicsActive, menuItemMechanicsStationary, toolStripSeparator28, menuItemHideAll, menuItemShowAll, menuItemShowHydrogens, toolStripSeparator12, menuItemResidues, toolStripSeparator9, menuItemAddCalculators, toolStripSeparator15, menuItemCenterAtActiveSite, toolStripSeparator26, menuItemCollapseChildren, menuItemExpandChildren });
            contextMenuStripModelTreeView.Name = "contextMenuStripMMTreeView";
            contextMenuStripModelTreeView.Size = new System.Drawing.Size(188, 354);
            contextMenuStripModelTreeView.Opening += contextMenuStripMMTreeView_Opening;
            // 
            // menuItemSaveAs
            // 
            menuItemSaveAs.Name = "menuItemSaveAs";
            menuItemSaveAs.Size = new System.Drawing.Size(187, 22);
            menuItemSaveAs.Text = "Save as...";
            menuItemSaveAs.Click += menuItemSaveAs_Click;
            // 
            // toolStripSeparator18
            // 
            toolStripSeparator18.Name = "toolStripSeparator18";
            toolStripSeparator18.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemRemove
            // 
            menuItemRemove.Name = "menuItemRemove";
            menuItemRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            menuItemRemove.Size = new System.Drawing.Size(187, 22);
            menuItemRemove.Text = "Remove";
            menuItemRemove.Click += menuItemRemove_Click;
            // 
            // menuItemRemoveSolvent
            // 
            menuItemRemoveSolvent.Name = "menuItemRemoveSolvent";
            menuItemRemoveSolvent.Size = new System.Drawing.Size(187, 22);
            menuItemRemoveSolvent.Text = "Remove Solvent";
            menuItemRemoveSolvent.Click += menuItemRemoveSolvent_Click;
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemMechanics
            // 
            menuItemMechanics.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemMechanicsActiveAll, menuItemMechanicsInactiveAll });
            menuItemMechanics.Name = "menuItemMechanics";
            menuItemMechanics.Size = new System.Drawing.Size(187, 22);
            menuItemMechanics.Text = "Mechanics";
            // 
            // menuItemMechanicsActiveAll
            // 
            menuItemMechanicsActiveAll.Name = "menuItemMechanicsActiveAll";
            menuItemMechanicsActiveAll.Size = new System.Drawing.Size(115, 22);
            menuItemMechanicsActiveAll.Text = "Active";
            menuItemMechanicsActiveAll.Click += menuItemMechanicsActiveAll_Click;
            // 
            // menuItemMechanicsInactiveAll
            // 
            menuItemMechanicsInactiveAll.Name = "menuItemMechanicsInactiveAll";
            menuItemMechanicsInactiveAll.Size = new System.Drawing.Size(115, 22);
            menuItemMechanicsInactiveAll.Text = "Inactive";
            menuItemMechanicsInactiveAll.Click += menuItemMechanicsInactiveAll_Click;
            // 
            // menuItemMechanicsActive
            // 
            menuItemMechanicsActive.Name = "menuItemMechanicsActive";
            menuItemMechanicsActive.Size = new System.Drawing.Size(187, 22);
            menuItemMechanicsActive.Text = "Mechanics Active";
            menuItemMechanicsActive.Click += menuItemMechanicsActive_Click;
            // 
            // menuItemMechanicsStationary
            // 
            menuItemMechanicsStationary.Name = "menuItemMechanicsStationary";
            menuItemMechanicsStationary.Size = new System.Drawing.Size(187, 22);
            menuItemMechanicsStationary.Text = "Mechanics Stationary";
            menuItemMechanicsStationary.Click += menuItemMechanicsStationary_Click;
            // 
            // toolStripSeparator28
            // 
            toolStripSeparator28.Name = "toolStripSeparator28";
            toolStripSeparator28.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemHideAll
            // 
            menuItemHideAll.Name = "menuItemHideAll";
            menuItemHideAll.Size = new System.Drawing.Size(187, 22);
            menuItemHideAll.Text = "Hide All";
            menuItemHideAll.Click += menuItemHideAll_Click;
            // 
            // menuItemShowAll
            // 
            menuItemShowAll.Name = "menuItemShowAll";
            menuItemShowAll.Size = new System.Drawing.Size(187, 22);
            menuItemShowAll.Text = "Show All";
            menuItemShowAll.Click += menuItemShowAll_Click;
            // 
            // menuItemShowHydrogens
            // 
            menuItemShowHydrogens.Checked = true;
            menuItemShowHydrogens.CheckState = System.Windows.Forms.CheckState.Checked;
            menuItemShowHydrogens.Name = "menuItemShowHydrogens";
            menuItemShowHydrogens.Size = new System.Drawing.Size(187, 22);
            menuItemShowHydrogens.Text = "Show Hydrogens";
            menuItemShowHydrogens.Click += menuItemShowHydrogens_Click;
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemResidues
            // 
            menuItemResidues.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItemResiduesHighlight, menuItemResiduesUnhighlight });
            menuItemResidues.Name = "menuItemResidues";
            menuItemResidues.Size = new System.Drawing.Size(187, 22);
            menuItemResidues.Text = "Residues";
            // 
            // menuItemResiduesHighlight
            // 
            menuItemResiduesHighlight.Name = "menuItemResiduesHighlight";
            menuItemResiduesHighlight.Size = new System.Drawing.Size(137, 22);
            menuItemResiduesHighlight.Text = "Highlight";
            menuItemResiduesHighlight.Click += menuItemResiduesHighlight_Click;
            // 
            // menuItemResiduesUnhighlight
            // 
            menuItemResiduesUnhighlight.Name = "menuItemResiduesUnhighlight";
            menuItemResiduesUnhighlight.Size = new System.Drawing.Size(137, 22);
            menuItemResiduesUnhighlight.Text = "Unhighlight";
            menuItemResiduesUnhighlight.Click += menuItemResiduesUnhighlight_Click;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemAddCalculators
            // 
            menuItemAddCalculators.Name = "menuItemAddCalculators";
            menuItemAddCalculators.Size = new System.Drawing.Size(187, 22);
            menuItemAddCalculators.Text = "Add Calculator...";
            menuItemAddCalculators.Click += menuItemAddCalculators_Click;
            // 
            // toolStripSeparator15
            // 
            toolStripSeparator15.Name = "toolStripSeparator15";
            toolStripSeparator15.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemCenterAtActiveSite
            // 
            menuItemCenterAtActiveSite.Name = "menuItemCenterAtActiveSite";
            menuItemCenterAtActiveSite.Size = new System.Drawing.Size(187, 22);
            menuItemCenterAtActiveSite.Text = "Center at Active Site";
            menuItemCenterAtActiveSite.Click += menuItemCenterAtActiveSite_Click;
            // 
            // toolStripSeparator26
            // 
            toolStripSeparator26.Name = "toolStripSeparator26";
            toolStripSeparator26.Size = new System.Drawing.Size(184, 6);
            // 
            // menuItemCollapseChildren
            // 
            menuItemCollapseChildren.Name = "menuItemCollapseChildren";
            menuItemCollapseChildren.Size = new System.Drawing.Size(187, 22);
            menuItemCollapseChildren.Text = "Collapse Children";
            menuItemCollapseChildren.Click += menuItemCollapseChildren_Click;
            // 
            // menuItemExpandChildren
            // 
            menuItemExpandChildren.Name = "menuItemExpandChildren";
            menuItemExpandChildren.Size = new System.Drawing.Size(187, 22);
            menuItemExpandChildren.Text = "Expand Children";
            menuItemExpandChildren.Click += menuItemExpandChildren_Click;
            // 
            // imageListModelTreeView
            // 
            imageListModelTreeView.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageListModelTreeView.ImageStream");
            imageListModelTreeView.TransparentColor = System.Drawing.Color.Empty;
            imageListModelTreeView.Images.SetKeyName(0, "Retort v2.png");
            imageListModelTreeView.Images.SetKeyName(1, "Structure.png");
            imageListModelTreeView.Images.SetKeyName(2, "Water molecule.png");
            imageListModelTreeView.Images.SetKeyName(3, "Sphere.png");
            imageListModelTreeView.Images.SetKeyName(4, "Sum.png");
            imageListModelTreeView.Images.SetKeyName(5, "sum v2-24x24x32b.png");
            imageListModelTreeView.Images.SetKeyName(6, "Cube.png");
            imageListModelTreeView.Images.SetKeyName(7, "Female screw.png");
            imageListModelTreeView.Images.SetKeyName(8, "CubeRed.png");
            imageListModelTreeView.Images.SetKeyName(9, "BenzeneFromFemaleScrew.png");
            imageListModelTreeView.Images.SetKeyName(10, "Torus.png");
            // 
            // splitterH
            // 
            splitterH.BackColor = System.Drawing.Color.FromArgb(214, 219, 233);
            splitterH.Dock = System.Windows.Forms.DockStyle.Bottom;
            splitterH.Location = new System.Drawing.Point(0, 286);
            splitterH.Name = "splitterH";
            splitterH.Size = new System.Drawing.Size(320, 5);
            splitterH.TabIndex = 1;
            splitterH.TabStop = false;
            // 
            // propertyGrid
            // 
            propertyGrid.BackColor = System.Drawing.SystemColors.Control;
            propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            propertyGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            propertyGrid.Location = new System.Drawing.Point(0, 291);
            propertyGrid.Name = "propertyGrid";
            propertyGrid.Size = new System.Drawing.Size(320, 400);
            propertyGrid.TabIndex = 0;
            // 
            // toolStripMouseTools
            // 
            toolStripMouseTools.BackColor = System.Drawing.Color.Transparent;
            toolStripMouseTools.Dock = System.Windows.Forms.DockStyle.None;
            toolStripMouseTools.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            toolStripMouseTools.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolStripMouseTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonMouseToolSelect, toolStripButtonMouseToolRotateViewer, toolStripButtonnMouseToolTranslateViewe, toolStripSeparator31, toolStripButtonMouseToolRotateMolecularObject, toolStripButtonMouseToolTranslateMolecularObject, toolStripSeparator32, toolStripButtonModifyBondLengthTool, toolStripButtonnModifyBondAngleTool, toolStripButtonModifyBondTorsionTool, toolStripDropDownButtonSpatialAreaAction, toolStripSeparator33, toolStripSeparator7, toolStripButtonComputeSinglePoint, toolStripButtonComputeGeometryOptimization });
            toolStripMouseTools.Location = new System.Drawing.Point(0, 3);
            toolStripMouseTools.Name = "toolStripMouseTools";
            toolStripMouseTools.Size = new System.Drawing.Size(38, 367);
            toolStripMouseTools.TabIndex = 2;
            // 
            // toolStripButtonMouseToolSelect
            // 
            toolStripButtonMouseToolSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonMouseToolSelect.Image = Properties.Resources.ToolButtonSelect;
            toolStripButtonMouseToolSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMouseToolSelect.Name = "toolStripButtonMouseToolSelect";
            toolStripButtonMouseToolSelect.RightToLeftAutoMirrorImage = true;
            toolStripButtonMouseToolSelect.Size = new System.Drawing.Size(36, 28);
            toolStripButtonMouseToolSelect.Text = "Select";
            toolStripButtonMouseToolSelect.Click += toolStripButtonMouseToolSelect_Click;
            // 
            // toolStripButtonMouseToolRotateViewer
            // 
            toolStripButtonMouseToolRotateViewer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonMouseToolRotateViewer.Image = Properties.Resources.ToolButtonRotate;
            toolStripButtonMouseToolRotateViewer.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMouseToolRotateViewer.Name = "toolStripButtonMouseToolRotateViewer";
            toolStripButtonMouseToolRotateViewer.Size = new System.Drawing.Size(36, 28);
            toolStripButtonMouseToolRotateViewer.Text = "XZ";
            toolStripButtonMouseToolRotateViewer.ToolTipText = "Rotate Viewer";
            toolStripButtonMouseToolRotateViewer.Click += toolStripButtonMouseToolRotateViewer_Click;
            // 
            // toolStripButtonnMouseToolTranslateViewe
            // 
            toolStripButtonnMouseToolTranslateViewe.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonnMouseToolTranslateViewe.Image = Properties.Resources.ToolButtonTranslate;
            toolStripButtonnMouseToolTranslateViewe.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonnMouseToolTranslateViewe.Name = "toolStripButtonnMouseToolTranslateViewe";
            toolStripButtonnMouseToolTranslateViewe.Size = new System.Drawing.Size(36, 28);
            toolStripButtonnMouseToolTranslateViewe.Text = "Move in plane";
            toolStripButtonnMouseToolTranslateViewe.ToolTipText = "Translate Viewer";
            toolStripButtonnMouseToolTranslateViewe.Click += toolStripButtonMouseToolTranslateViewer_Click_1;
            // 
            // toolStripSeparator31
            // 
            toolStripSeparator31.Name = "toolStripSeparator31";
            toolStripSeparator31.Size = new System.Drawing.Size(36, 6);
            // 
            // toolStripButtonMouseToolRotateMolecularObject
            // 
            toolStripButtonMouseToolRotateMolecularObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonMouseToolRotateMolecularObject.Image = Properties.Resources.ToolButtonRotate;
            toolStripButtonMouseToolRotateMolecularObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMouseToolRotateMolecularObject.Name = "toolStripButtonMouseToolRotateMolecularObject";
            toolStripButtonMouseToolRotateMolecularObject.Size = new System.Drawing.Size(36, 28);
            toolStripButtonMouseToolRotateMolecularObject.ToolTipText = "Rotate Molecular System";
            toolStripButtonMouseToolRotateMolecularObject.Click += toolStripButtonMouseToolRotateMolecularObject_Click;
            // 
            // toolStripButtonMouseToolTranslateMolecularObject
            // 
            toolStripButtonMouseToolTranslateMolecularObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonMouseToolTranslateMolecularObject.Image = Properties.Resources.ToolButtonTranslate;
            toolStripButtonMouseToolTranslateMolecularObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMouseToolTranslateMolecularObject.Name = "toolStripButtonMouseToolTranslateMolecularObject";
            toolStripButtonMouseToolTranslateMolecularObject.Size = new System.Drawing.Size(36, 28);
            toolStripButtonMouseToolTranslateMolecularObject.Text = "toolStripButton2";
            toolStripButtonMouseToolTranslateMolecularObject.ToolTipText = "Translate Molecular System";
            toolStripButtonMouseToolTranslateMolecularObject.Click += toolStripButtonMouseToolTranslateMolecularObject_Click;
            // 
            // toolStripSeparator32
            // 
            toolStripSeparator32.Name = "toolStripSeparator32";
            toolStripSeparator32.Size = new System.Drawing.Size(36, 6);
            // 
            // toolStripButtonModifyBondLengthTool
            // 
            toolStripButtonModifyBondLengthTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonModifyBondLengthTool.Font = new System.Drawing.Font("Georgia", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            toolStripButtonModifyBondLengthTool.ForeColor = System.Drawing.Color.Navy;
            toolStripButtonModifyBondLengthTool.Image = Properties.Resources.ToolButtonModifyBL;
            toolStripButtonModifyBondLengthTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonModifyBondLengthTool.Name = "toolStripButtonModifyBondLengthTool";
            toolStripButtonModifyBondLengthTool.Size = new System.Drawing.Size(36, 28);
            toolStripButtonModifyBondLengthTool.Text = "r";
            toolStripButtonModifyBondLengthTool.ToolTipText = "Modify Bond Length";
            toolStripButtonModifyBondLengthTool.Click += toolStripButtonModifyBondLengthTool_Click;
            // 
            // toolStripButtonnModifyBondAngleTool
            // 
            toolStripButtonnModifyBondAngleTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonnModifyBondAngleTool.Font = new System.Drawing.Font("Symbol", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 2);
            toolStripButtonnModifyBondAngleTool.ForeColor = System.Drawing.Color.Navy;
            toolStripButtonnModifyBondAngleTool.Image = Properties.Resources.ToolButtonModifyBA;
            toolStripButtonnModifyBondAngleTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonnModifyBondAngleTool.Name = "toolStripButtonnModifyBondAngleTool";
            toolStripButtonnModifyBondAngleTool.Size = new System.Drawing.Size(36, 28);
            toolStripButtonnModifyBondAngleTool.Text = "q";
            toolStripButtonnModifyBondAngleTool.ToolTipText = "Modify Bond Angle";
            toolStripButtonnModifyBondAngleTool.Click += toolStripButtonModifyBondAngleTool_Click;
            // 
            // toolStripButtonModifyBondTorsionTool
            // 
            toolStripButtonModifyBondTorsionTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonModifyBondTorsionTool.Font = new System.Drawing.Font("Symbol", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 2);
            toolStripButtonModifyBondTorsionTool.ForeColor = System.Drawing.Color.Navy;
            toolStripButtonModifyBondTorsionTool.Image = Properties.Resources.ToolButtonModifyBT;
            toolStripButtonModifyBondTorsionTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonModifyBondTorsionTool.Name = "toolStripButtonModifyBondTorsionTool";
            toolStripButtonModifyBondTorsionTool.Size = new System.Drawing.Size(36, 28);
            toolStripButtonModifyBondTorsionTool.Text = "f";
            toolStripButtonModifyBondTorsionTool.ToolTipText = "Modify Bond Torsion";
            toolStripButtonModifyBondTorsionTool.Click += toolStripButtonModifyBondTorsionTool_Click;
            // 
            // toolStripDropDownButtonSpatialAreaAction
            // 
            toolStripDropDownButtonSpatialAreaAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            toolStripDropDownButtonSpatialAreaAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItemSelectInside, toolStripMenuItemGhostOutside, toolStripMenuItemHideOutside, toolStripMenuItemActiveSite });
            toolStripDropDownButtonSpatialAreaAction.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            toolStripDropDownButtonSpatialAreaAction.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            toolStripDropDownButtonSpatialAreaAction.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripDropDownButtonSpatialAreaAction.Name = "toolStripDropDownButtonSpatialAreaAction";
            toolStripDropDownButtonSpatialAreaAction.Size = new System.Drawing.Size(36, 19);
            toolStripDropDownButtonSpatialAreaAction.Text = "R³";
            toolStripDropDownButtonSpatialAreaAction.ToolTipText = "Spatial Area Operators";
            toolStripDropDownButtonSpatialAreaAction.DropDownOpening += toolStripDropDownButtonSpatialAreaAction_DropDownOpening;
            toolStripDropDownButtonSpatialAreaAction.Click += toolStripDropDownButtonSpatialAreaAction_Click;
            // 
            // toolStripMenuItemSelectInside
            // 
            toolStripMenuItemSelectInside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItemSelectInside.Name = "toolStripMenuItemSelectInside";
            toolStripMenuItemSelectInside.Size = new System.Drawing.Size(179, 22);
            toolStripMenuItemSelectInside.Text = "Select Inside Sphere";
            toolStripMenuItemSelectInside.Click += toolStripMenuItemSelectInside_Click;
            // 
            // toolStripMenuItemGhostOutside
            // 
            toolStripMenuItemGhostOutside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItemGhostOutside.Name = "toolStripMenuItemGhostOutside";
            toolStripMenuItemGhostOutside.Size = new System.Drawing.Size(179, 22);
            toolStripMenuItemGhostOutside.Text = "Ghost Outside Sphere";
            toolStripMenuItemGhostOutside.Click += toolStripMenuItemGhostOutside_Click;
            // 
            // toolStripMenuItemHideOutside
            // 
            toolStripMenuItemHideOutside.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItemHideOutside.Name = "toolStripMenuItemHideOutside";
            toolStripMenuItemHideOutside.Size = new System.Drawing.Size(179, 22);
            toolStripMenuItemHideOutside.Text = "Hide Outside Sphere";
            toolStripMenuItemHideOutside.Click += toolStripMenuItemHideOutside_Click;
            // 
            // toolStripMenuItemActiveSite
            // 
            toolStripMenuItemActiveSite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItemActiveSite.Name = "toolStripMenuItemActiveSite";
            toolStripMenuItemActiveSite.Size = new System.Drawing.Size(179, 22);
            toolStripMenuItemActiveSite.Text = "Define Active Site";
            toolStripMenuItemActiveSite.Click += toolStripMenuItemLigandTargetArea_Click;
            // 
            // toolStripSeparator33
            // 
            toolStripSeparator33.Name = "toolStripSeparator33";
            toolStripSeparator33.Size = new System.Drawing.Size(36, 6);
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(36, 6);
            // 
            // toolStripButtonComputeSinglePoint
            // 
            toolStripButtonComputeSinglePoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonComputeSinglePoint.Image = Properties.Resources.ToolButtonSinglePoint;
            toolStripButtonComputeSinglePoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonComputeSinglePoint.Name = "toolStripButtonComputeSinglePoint";
            toolStripButtonComputeSinglePoint.RightToLeftAutoMirrorImage = true;
            toolStripButtonComputeSinglePoint.Size = new System.Drawing.Size(36, 28);
            toolStripButtonComputeSinglePoint.Text = "Compute Single Point";
            toolStripButtonComputeSinglePoint.Click += toolStripButtonComputeSinglePoint_Click;
            // 
            // toolStripButtonComputeGeometryOptimization
            // 
            toolStripButtonComputeGeometryOptimization.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonComputeGeometryOptimization.Image = Properties.Resources.ToolButtonGeometryOptimization;
            toolStripButtonComputeGeometryOptimization.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonComputeGeometryOptimization.Name = "toolStripButtonComputeGeometryOptimization";
            toolStripButtonComputeGeometryOptimization.RightToLeftAutoMirrorImage = true;
            toolStripButtonComputeGeometryOptimization.Size = new System.Drawing.Size(36, 28);
            toolStripButtonComputeGeometryOptimization.Text = "Compute Geometry Optimization";
            toolStripButtonComputeGeometryOptimization.Click += toolStripButtonComputeGeometryOptimization_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.BackColor = System.Drawing.Color.DarkRed;
            buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonCancel.ForeColor = System.Drawing.Color.Yellow;
            buttonCancel.Location = new System.Drawing.Point(1164, 0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Break";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Visible = false;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // FrmChemSpace3D
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1264, 762);
            Controls.Add(buttonCancel);
            Controls.Add(toolStripContainer);
            Controls.Add(statusBar);
            Controls.Add(menuStripMain);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStripMain;
            Name = "FrmChemSpace3D";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "ChemSpace 3D";
            FormClosing += FrmChemSpace3D_FormClosing;
            Load += FrmChemSpace3D_Load;
            Shown += FrmChemSpace3D_Shown;
            menuStripMain.ResumeLayout(false);
            menuStripMain.PerformLayout();
            statusBar.ResumeLayout(false);
            statusBar.PerformLayout();
            toolStripContainer.ContentPanel.ResumeLayout(false);
            toolStripContainer.LeftToolStripPanel.ResumeLayout(false);
            toolStripContainer.LeftToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            panelMolecularModels.ResumeLayout(false);
            contextMenuStripModelTreeView.ResumeLayout(false);
            toolStripMouseTools.ResumeLayout(false);
            toolStripMouseTools.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
