/*
 * Connects the form's menus, toolbar buttons and model tree to the molecular editor and to the
 * compute and tool routines. Each DropDownOpening handler sets the Enabled or Checked states from
 * Can* predicates or editor state every time the menu opens, and most action methods check the
 * same predicate again before acting. The cavity finder, cluster builder and structure set cleaner
 * follow one pattern: edit a settings object in an object inspector, copy the settings into a
 * worker once the dialog returns OK, run it, and show or add the results. The tree handlers keep
 * the editor's active model, the property grid and residue highlighting in step with the selected
 * node.
 */
#define UseLogging

#define UseMolecularEditor3DLegacy

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Mathematics;
using Space3D;
using Base;

namespace Chemistry {
    public partial class FrmChemSpace3D : Form, IMolecularMechanics {
        #region Molecular mechanics event handler

        /// <summary>
        /// Each single-term energy item passes one ForceField.EnergyType to ComputeEnergy. Its
        /// Enabled state comes from CanComputeEnergy with the same type in
        /// menuItemCompute_DropDownOpening, so a new term must be added in both places.
        /// </summary>
        private void menuItemComputeEnergyTorsional_Click(object sender, System.EventArgs e) {
            this.ComputeEnergy(ForceField.EnergyType.Torsional);
        }

        private void menuItemComputeEnergyVanDerWaals_Click(object sender, System.EventArgs e) {
            this.ComputeEnergy(ForceField.EnergyType.VanDerWaals);
        }

        private void menuItemComputeEnergyElectrostatic_Click(object sender, System.EventArgs e) {
            this.ComputeEnergy(ForceField.EnergyType.ElectroStatic);
        }

        private void menuItemComputeEnergyHBond_Click(object sender, System.EventArgs e) {
            this.ComputeEnergy(ForceField.EnergyType.HBond);
        }

        private void menuItemComputeEnergySolvation_Click(object sender, System.EventArgs e) {
            this.ComputeEnergy(ForceField.EnergyType.Solvation);
        }

        /// <summary>
        /// Inter-molecular and ligand-target energies are not force-field terms, so they go through
        /// their own compute methods and their own Can* checks.
        /// </summary>
        private void menuItemComputeEnergyInterMolecular_Click(object sender, System.EventArgs e) {
            this.ComputeInterMolecularEnergy();
        }

        private void menuItemComputeEnergyLigandTarget_Click(object sender, System.EventArgs e) {
            this.ComputeLigandTargetEnergy();
        }

        private void menuItemComputeSinglePoint_Click(object sender, System.EventArgs e) {
            this.ComputeSinglePoint();
        }

        private void menuItemComputeGeometryOptimization_Click(object sender, System.EventArgs e) {
            this.ComputeGeometryOptimization();
        }

        private void menuItemComputePartialCharges_Click(object sender, System.EventArgs e) {
            this.ComputePartialCharges();
        }

        /// <summary>
        /// The exploration type picks what is explored and the explorer type picks the search
        /// method. Only this entry uses random search; the other search and docking entries use the
        /// genetic algorithm.
        /// </summary>
        private void menuItemComputeConformationalSearchByRandomSearch_Click(object sender, System.EventArgs e) {
            this.OpenChemSpaceExplorer3D(StructureExplorationType.ConformationalSearch,
                                         StructureExplorerType.RandomSearch);
        }

        private void menuItemComputeConformationalSearchByGeneticAlgorithm_Click(object sender, System.EventArgs e) {
            this.OpenChemSpaceExplorer3D(StructureExplorationType.ConformationalSearch, StructureExplorerType.GeneticAlgorithm);
        }

        private void menuItemComputeDockingRigidLigand_Click(object sender, System.EventArgs e) {
            this.OpenChemSpaceExplorer3D(StructureExplorationType.DockingRigidLigand, StructureExplorerType.GeneticAlgorithm);
        }

        private void menuItemComputeDockingFlexibleLigand_Click(object sender, System.EventArgs e) {
            this.OpenChemSpaceExplorer3D(
                StructureExplorationType.DockingFlexibleLigand,
                StructureExplorerType.GeneticAlgorithm);
        }

        private void menuItemComputeDockingFlexibleLigandFixed_Click(object sender, System.EventArgs e) {
            this.OpenChemSpaceExplorer3D(
                StructureExplorationType.DockingFlexibleLigandFixed, 
                StructureExplorerType.GeneticAlgorithm);
        }
        #endregion

        #region Compute event handler

        /// <summary>
        /// Enabled states are recomputed each time the menu opens, so they follow the current model
        /// and explorer state. Both conformational search entries share the ConformationalSearch check.
        /// </summary>
        private void menuItemCompute_DropDownOpening(object sender, System.EventArgs e) {
            // Total energy has its own predicate instead of CanComputeEnergy, so it can be enabled
            // or disabled apart from the individual terms.
            this.menuItemComputeEnergyTotal.Enabled = this.CanComputeTotalEnergy();
            this.menuItemComputeEnergyBondStretch.Enabled = this.CanComputeEnergy(ForceField.EnergyType.BondStretch);
            this.menuItemComputeEnergyAngleBend.Enabled = this.CanComputeEnergy(ForceField.EnergyType.AngleBend);
            this.menuItemComputeEnergyTorsional.Enabled = this.CanComputeEnergy(ForceField.EnergyType.Torsional);
            this.menuItemComputeEnergyVanDerWaals.Enabled = this.CanComputeEnergy(ForceField.EnergyType.VanDerWaals);
            this.menuItemComputeEnergyElectrostatic.Enabled = this.CanComputeEnergy(ForceField.EnergyType.ElectroStatic);
            this.menuItemComputeEnergyHBond.Enabled = this.CanComputeEnergy(ForceField.EnergyType.HBond);
            this.menuItemComputeEnergySolvation.Enabled = this.CanComputeEnergy(ForceField.EnergyType.Solvation);
            this.menuItemComputeEnergyInterMolecular.Enabled = this.CanComputeInterMolecularEnergy();
            this.menuItemComputeEnergyLigandTarget.Enabled = this.CanComputeLigandTargetEnergy();
            this.menuItemComputeSinglePoint.Enabled = this.CanComputeSinglePoint();
            this.menuItemComputeGeometryOptimization.Enabled = this.CanComputeGeometryOptimization();
            this.menuItemComputePartialCharges.Enabled = this.CanComputePartialCharges();
            this.menuItemComputeConformationalSearchByRandomSearch.Enabled = this.CanOpenChemSpaceExplorer3D(StructureExplorationType.ConformationalSearch);
            this.menuItemComputeConformationalSearchByGeneticAlgorithm.Enabled = this.CanOpenChemSpaceExplorer3D(StructureExplorationType.ConformationalSearch);
            this.menuItemComputeDockingRigidLigand.Enabled = this.CanOpenChemSpaceExplorer3D(StructureExplorationType.DockingRigidLigand);
            this.menuItemComputeDockingFlexibleLigand.Enabled = this.CanOpenChemSpaceExplorer3D(StructureExplorationType.DockingFlexibleLigand);
            this.menuItemComputeDockingFlexibleLigandFixed.Enabled = this.CanOpenChemSpaceExplorer3D(StructureExplorationType.DockingFlexibleLigandFixed);
        }

        #endregion

        #region Tools event handler

        /// <summary>
        /// The cavity finder also needs the editor to report that active sites can be searched. The
        /// cluster builder and the cleaner need only a closed explorer.
        /// </summary>
        private bool CanToolsCavityFinder() {
            return !this.IsChemSpaceExplorer3DOpen() && this.molecularEditor.CanSearchActiveSites();
        }

        private bool CanToolsClusterBuilder() {
            return !this.IsChemSpaceExplorer3DOpen();
        }

        private bool CanToolsStructureSetCleaner() {
            return !this.IsChemSpaceExplorer3DOpen();
        }

        /// <summary>
        /// The CavityFinder built with a null peptide array only carries the probe settings the
        /// user edits in the inspector. SearchActiveSites receives it and returns the CavityFinder
        /// that holds the result.
        /// </summary>
        private void ToolsCavityFinder() {
            try {
                // When the check fails nothing happens, but the outer finally still calls
                // RestoreCursor. The same is true when the dialog is cancelled.
                if (this.CanToolsCavityFinder()) {
                    using (FrmObjectInspector propertyDialog = new FrmObjectInspector()) {
                        CavityFinder cavityFinder = new CavityFinder((Peptide[])null);
                        propertyDialog.Object = cavityFinder;
                        propertyDialog.Description = "Define settings of the probe cavity.";
                        propertyDialog.Icon = this.Icon;
                        propertyDialog.Text = "Cavity Finder";
                        if (propertyDialog.ShowDialog() == DialogResult.OK) {
                            // Refresh repaints the form so the new status text is visible before
                            // the GUI is disabled and the blocking search starts.
                            this.SetStatusLabelText(StatusField.Action, SActionToolsCavityFinder);
                            this.Refresh();
                            this.ShowCursor(Cursors.WaitCursor);
                            this.EnableGui(false);
                            CavityFinder result;
                            // The inner finally re-enables the GUI even if the search throws. The
                            // exception then reaches the outer catch, which shows the error, and
                            // the outer finally restores the cursor.
                            try {
                                result = this.molecularEditor.SearchActiveSites(cavityFinder);
                            }
                            finally {
                                this.EnableGui(true);
                            }
                            // A null result means no cavity was found. The single result is
                            // wrapped in an array because FrmCavityFinder takes a list of finders.
                            if (result != null) {
                                FrmCavityFinder resultWindow = new FrmCavityFinder(new CavityFinder[] { result });
                                resultWindow.Text = "Cavities found";
                                resultWindow.Icon = this.Icon;
                                // The result window is modeless and owned by this form, so the
                                // user can keep working while it is open. Each cavity selected in
                                // it goes to CavityDialog_CavitySelected.
                                resultWindow.TopLevel = true;
                                resultWindow.CavitySelected += new EventHandler<CavityEventArgs>(this.CavityDialog_CavitySelected);
                                resultWindow.Show(this);
                            }
                            else {
                                MessageHandler.Information(this, "No cavities found", this.Text);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                MessageHandler.Error(this, SErrorToolsCavityFinder + ex.Message, this.Text);
            }
            finally {
                this.RestoreCursor();
            }
        }

        private void CavityDialog_CavitySelected(object sender, CavityEventArgs e) {
            // The operation is set before PerformSpatialAreaOperation so the cavity becomes the
            // active site, whatever operation the spatial-area menu had chosen. The editor keeps
            // DefineActiveSite afterwards, and the next opening of that menu shows the Active Site
            // item checked.
            this.molecularEditor.SpatialAreaOperation = SpatialAreaOperation.DefineActiveSite;
            this.molecularEditor.TranslateSpatialArea(e.Cavity.Center, false);
            this.molecularEditor.PerformSpatialAreaOperation(false);
            this.molecularEditor.ShowSpatialArea = true;
        }

        /// <summary>
        /// The check sits outside the try, so RestoreCursor in the finally runs only when the
        /// builder was allowed to start.
        /// </summary>
        private void ToolsClusterBuilder() {
            if (this.CanToolsClusterBuilder()) {
                try {
                    using (FrmObjectInspector propertyDialog = new FrmObjectInspector()) {
                        ClusterBuilder3D clusterBuilder = new ClusterBuilder3D();
                        propertyDialog.Object = clusterBuilder;
                        propertyDialog.Description = "Define settings for building molecular clusters.";
                        propertyDialog.Icon = this.Icon;
                        propertyDialog.Text = "Cluster Builder";
                        if (propertyDialog.ShowDialog() == DialogResult.OK) {
                            // Passing null or an empty list to the next steps is avoided: either
                            // one ends the action without a message. Only the first system is
                            // used. The assert expecting exactly one applies only in debug builds.
                            IList<MolecularSystem> molecularSystems = this.RequestLoadMolecularSystems(true);
                            if (molecularSystems != null) {
                                if (molecularSystems.Count > 0) {
                                    Debug.Assert(molecularSystems.Count == 1);
                                    this.SetStatusLabelText(StatusField.Action, SActionToolsClusterBuilder);
                                    this.ShowCursor(Cursors.WaitCursor);
                                    // Internal coordinates are set up and derived from the
                                    // Cartesian ones before the molecules are handed to the
                                    // builder.
                                    molecularSystems[0].SetupInternalCoordinates();
                                    molecularSystems[0].CartesianToInternal();
                                    // The inspector's instance only collected settings. A fresh
                                    // builder gets the metric, the descriptor type and the maximum
                                    // in-cluster distance copied from it and does the actual work.
                                    ClusterBuilder3D cb = new ClusterBuilder3D();
                                    cb.Metric = clusterBuilder.Metric;
                                    cb.MolecularDescriptorType = clusterBuilder.MolecularDescriptorType;
                                    cb.MaxInClusterDistance = clusterBuilder.MaxInClusterDistance;
                                    cb.Initialize(molecularSystems[0].GetMolecules());
                                    // DoNextCycle is called until it returns false.
                                    // Application.DoEvents between cycles lets the window repaint
                                    // and handle input while clustering runs on the UI thread.
                                    while (cb.DoNextCycle())
                                        Application.DoEvents();
                                    // BeginUpdate and EndUpdate suppress tree redraws while the
                                    // clusters are added. Names are 1-based, so clusters[0]
                                    // becomes "Cluster_1" and clusters[2] becomes "Cluster_3".
                                    this.treeViewMolecularModels.BeginUpdate();
                                    MolecularSystem[] clusters = cb.Clusters;
                                    for (int clusterIndex = 0; clusterIndex < clusters.Length; clusterIndex++) {
                                        MolecularSystem cluster = clusters[clusterIndex];
                                        cluster.Name = "Cluster_" + (clusterIndex + 1).ToString();
                                        this.CreateMolecularModel(cluster);
                                    }
                                    this.treeViewMolecularModels.EndUpdate();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    MessageHandler.Error(this, SErrorToolsClusterBuilder + ex.Message, this.Text);
                }
                finally {
                    this.RestoreCursor();
                }
            }
        }

        private void ToolsCleanStructureSet() {
            if (this.CanToolsStructureSetCleaner()) {
                try {
                    using (FrmObjectInspector propertyDialog = new FrmObjectInspector()) {
                        StructureSetCleaner structureSetCleaner = new StructureSetCleaner();
                        propertyDialog.Object = structureSetCleaner;
                        propertyDialog.Description = "Define settings for cleaning up a set of molecular structures.";
                        propertyDialog.Icon = this.Icon;
                        propertyDialog.Text = "Structure Set Cleaner";
                        // After the settings dialog, a multi-select file dialog filtered to the
                        // Hin format chooses the structure files. Cancelling either dialog ends
                        // the action with no status change.
                        if (propertyDialog.ShowDialog() == DialogResult.OK) {
                            using (OpenFileDialog openFileDialog = new OpenFileDialog()) {
                                openFileDialog.Multiselect = true;
                                openFileDialog.Filter = ChemicalFile.GetChemicalFileFilter(ChemicalFileFormat.Hin);
                                openFileDialog.Title = "Select Structure Set For Cleanup";
                                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                                    this.SetStatusLabelText(StatusField.Action, SActionToolsStructureSetCleaner);
                                    this.ShowCursor(Cursors.WaitCursor);
                                    // As with the cluster builder, the metric, the descriptor type
                                    // and MaxStructureSimilarity are copied into a fresh cleaner.
                                    // Initialize receives every chosen file name, and
                                    // CleanStructureSet runs synchronously on the UI thread.
                                    StructureSetCleaner cleaner = new StructureSetCleaner();
                                    cleaner.Metric = structureSetCleaner.Metric;
                                    cleaner.MolecularDescriptorType = structureSetCleaner.MolecularDescriptorType;
                                    cleaner.MaxStructureSimilarity = structureSetCleaner.MaxStructureSimilarity;
                                    cleaner.Initialize(openFileDialog.FileNames);
                                    cleaner.CleanStructureSet();
                                    this.treeViewMolecularModels.BeginUpdate();
                                    // Each structure left in the cleaned set becomes a new
                                    // molecular model in the tree, inside one
                                    // BeginUpdate/EndUpdate pair.
                                    foreach (IMolecularSystem molecularSystem in cleaner.CleanedStructureSet) {
                                        MolecularSystem m = molecularSystem as MolecularSystem;
                                        this.CreateMolecularModel(m);
                                    }
                                    this.treeViewMolecularModels.EndUpdate();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    MessageHandler.Error(this, SErrorToolsStructureSetCleaner + ex.Message, this.Text);
                }
                finally {
                    this.RestoreCursor();
                }
            }
        }

        private void menuItemToolsCavityFinder_Click(object sender, System.EventArgs e) {
            this.ToolsCavityFinder();
        }

        private void menuItemToolsClusterBuilder_Click(object sender, System.EventArgs e) {
            this.ToolsClusterBuilder();
        }

        private void menuItemToolsStructureSetCleaner_Click(object sender, System.EventArgs e) {
            this.ToolsCleanStructureSet();
        }

        /// <summary>
        /// These run the same predicates the action methods check, so a disabled item matches an
        /// action that would do nothing.
        /// </summary>
        private void menuItemTools_DropDownOpening(object sender, EventArgs e) {
            this.menuItemToolsClusterBuilder.Enabled = this.CanToolsClusterBuilder();
            this.menuItemToolsCavityFinder.Enabled = this.CanToolsCavityFinder();
            this.menuItemToolsStructureSetCleaner.Enabled = this.CanToolsStructureSetCleaner();
        }

        #endregion

        #region Window event handler

        /// <summary>
        /// Only one log window exists at a time. FrmLog_FormClosed clears the field, which lets the
        /// log be opened again after it is closed.
        /// </summary>
        private bool CanWindowOpenLog() {
            return this.logWindow == null;
        }

        private void WindowOpenLog() {
            try {
                if (this.CanWindowOpenLog()) {
                    this.SetStatusLabelText(StatusField.Action, SActionWindowOpenLog);
                    // open log window
                    this.logWindow = new FrmLog(MessageHandler.Log);
                    this.logWindow.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmLog_FormClosed);
                    // The log takes the editor's full width and a quarter of its height. With an
                    // 800x600 editor the window is 800x150.
                    int width = this.molecularEditor.Width;
                    int height = this.molecularEditor.Height / 4;
                    this.logWindow.Size = new Size(width, height);
                    this.logWindow.Show(this);
                    Point screenPos = molecularEditor.PointToScreen(this.molecularEditor.Location);
                    // Moving the top edge down by the editor height minus the log height places
                    // the window over the editor's bottom strip. With a 600-pixel editor that is
                    // 600 - 150 = 450 pixels below the converted point.
                    screenPos.Y += (molecularEditor.Height - height);
                    this.logWindow.Location = screenPos;
                    Base.MessageHandler.Status("Log opened");
                }
            }
            catch (Exception ex) {
                MessageHandler.Error(this, SErrorWindowOpenLog + ex.Message, this.Text);
            }
        }

        private void menuItemWindowOpenLog_Click(object sender, System.EventArgs e) {
            this.WindowOpenLog();
        }

        private void FrmLog_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {
            // Comparing the sender with the field means that only the closing of the current log
            // instance clears the reference.
            if (this.logWindow == sender) {
                this.logWindow = null;
                Debug.WriteLine("FrmChemSpace3D.FrmLog_FormClosed");
                MessageHandler.Status("Log closed");
            }
        }

        private void menuItemWindow_DropDownOpening(object sender, EventArgs e) {
            this.menuItemWindowOpenLog.Enabled = this.CanWindowOpenLog();
        }

        #endregion

        #region Help event handler

        private void menuItemHelpAbout_Click(object sender, System.EventArgs e) {
            // The about box is modal, and the using block disposes it when it closes.
            using (FrmAbout aboutDialog = new FrmAbout()) {
                aboutDialog.ShowDialog();
            }
        }

        #endregion

        #region Event handler mouse tools

        private void toolStripButtonMouseToolRotateViewer_Click(object sender, EventArgs e) {
            // Each mouse-tool button replaces the editor's MouseTool with a new tool bound to the
            // editor and a cursor looked up in mouseToolCursors. Viewer rotation and object
            // rotation share the XZ-rotation cursor, and the translation tools share the translate
            // cursor.
            this.molecularEditor.MouseTool = new RotationTool(this.molecularEditor, this.mouseToolCursors[CursorRotateXZ]);
        }

        private void toolStripButtonMouseToolTranslateViewer_Click_1(object sender, EventArgs e) {
            this.molecularEditor.MouseTool = new TranslationTool(this.molecularEditor, this.mouseToolCursors[CursorTranslate]);
        }

        private void toolStripButtonMouseToolSelect_Click(object sender, System.EventArgs e) {
            this.molecularEditor.MouseTool = new SelectTool(this.molecularEditor, this.mouseToolCursors[CursorSelectAim]);
        }

        private void toolStripButtonModifyBondLengthTool_Click(object sender, System.EventArgs e) {
            // Bond length, bond angle and torsion editing use the same ModelTool class and the
            // select-aim cursor; only the ModelAction differs.
            this.molecularEditor.MouseTool = new ModelTool(this.molecularEditor, this.mouseToolCursors[CursorSelectAim], ModelAction.ModifyBondLength);
        }

        private void toolStripButtonModifyBondAngleTool_Click(object sender, System.EventArgs e) {
            this.molecularEditor.MouseTool = new ModelTool(this.molecularEditor, this.mouseToolCursors[CursorSelectAim], ModelAction.ModifyBondAngle);
        }

        private void toolStripButtonModifyBondTorsionTool_Click(object sender, System.EventArgs e) {
            this.molecularEditor.MouseTool = new ModelTool(this.molecularEditor, this.mouseToolCursors[CursorSelectAim], ModelAction.ModifyBondTorsion);
        }

        private void toolStripDropDownButtonSpatialAreaAction_Click(object sender, System.EventArgs e) {
            // The tool defines the spatial area only. The operation applied to it is kept in the
            // editor's SpatialAreaOperation and set by the menu items below, so changing the
            // operation leaves the active tool in place.
            this.molecularEditor.MouseTool = new SpatialAreaOperationTool(this.molecularEditor, this.mouseToolCursors[CursorSpatialArea]);
        }

        private void toolStripMenuItemSelectInside_Click(object sender, System.EventArgs e) {
            // Only the clicked item is checked here. The other items keep their marks until the
            // dropdown opens again, and the opening handler then recomputes all four from the
            // editor.
            this.molecularEditor.SpatialAreaOperation = SpatialAreaOperation.SelectInside;
            this.toolStripMenuItemSelectInside.Checked = true;
        }

        private void toolStripMenuItemGhostOutside_Click(object sender, System.EventArgs e) {
            this.molecularEditor.SpatialAreaOperation = SpatialAreaOperation.GhostOutside;
            this.toolStripMenuItemGhostOutside.Checked = true;
        }

        private void toolStripMenuItemHideOutside_Click(object sender, System.EventArgs e) {
            this.molecularEditor.SpatialAreaOperation = SpatialAreaOperation.HideOutside;
            this.toolStripMenuItemHideOutside.Checked = true;
        }

        private void toolStripMenuItemLigandTargetArea_Click(object sender, System.EventArgs e) {
            // The ligand target area entry maps to DefineActiveSite and checks the item named
            // toolStripMenuItemActiveSite.
            this.molecularEditor.SpatialAreaOperation = SpatialAreaOperation.DefineActiveSite;
            this.toolStripMenuItemActiveSite.Checked = true;
        }

        private void toolStripDropDownButtonSpatialAreaAction_DropDownOpening(object sender, System.EventArgs e) {
            // Each mark is derived from the editor's current operation, so at most one of the four
            // is checked, including after CavityDialog_CavitySelected changed the operation.
            this.toolStripMenuItemSelectInside.Checked = (this.molecularEditor.SpatialAreaOperation == SpatialAreaOperation.SelectInside);
            this.toolStripMenuItemGhostOutside.Checked = (this.molecularEditor.SpatialAreaOperation == SpatialAreaOperation.GhostOutside);
            this.toolStripMenuItemHideOutside.Checked = (this.molecularEditor.SpatialAreaOperation == SpatialAreaOperation.HideOutside);
            this.toolStripMenuItemActiveSite.Checked = (this.molecularEditor.SpatialAreaOperation == SpatialAreaOperation.DefineActiveSite);
        }

        private void toolStripButtonMouseToolRotateMolecularObject_Click(object sender, System.EventArgs e) {
            this.molecularEditor.MouseTool = new MolecularObjectRotationTool(this.molecularEditor, this.mouseToolCursors[CursorRotateXZ]);
        }

        private void toolStripButtonMouseToolTranslateMolecularObject_Click(object sender, System.EventArgs e) {
            this.molecularEditor.MouseTool = new MolecularObjectTranslationTool(this.molecularEditor, this.mouseToolCursors[CursorTranslate]);
        }

        /// <summary>
        /// These toolbar buttons call the same compute methods as the corresponding Compute menu
        /// items.
        /// </summary>
        private void toolStripButtonComputeSinglePoint_Click(object sender, System.EventArgs e) {
            this.ComputeSinglePoint();
        }

        private void toolStripButtonComputeGeometryOptimization_Click(object sender, System.EventArgs e) {
            this.ComputeGeometryOptimization();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e) {
            // Cancellation is cooperative: this handler only raises the flag, and nothing here
            // stops a running optimization directly.
            this.optimizationCanceled = true;
        }

        #endregion

        #region Methods

        #region Molecular models

        private void SetupMolecularModelsTree() {
            // The tree is cleared and refilled with the editor's models in index order.
            // BeginUpdate and EndUpdate prevent a redraw after each addition.
            this.modelTree.BeginUpdate();
            this.modelTree.Clear();
            for (int modelIndex = 0; modelIndex < this.molecularEditor.CountMolecularModels; modelIndex++) {
                MolecularModel molecularModel = this.molecularEditor.GetMolecularModel(modelIndex);
                this.modelTree.Add(molecularModel);
            }
            // Everything is expanded first, then the root's first child is collapsed again.
            this.modelTree.RootNode.ExpandAll();
            this.modelTree.RootNode.Nodes[0].Collapse();
            this.modelTree.EndUpdate();
        }

        private void treeViewMolecularModels_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            // A right click makes the clicked node the selected one, because the context-menu
            // predicates all read modelTree.SelectedNode.
            if (e.Button == MouseButtons.Right) {
                this.modelTree.SelectedNode = e.Node as ModelTreeNode;
            }
            ModelTreeNode mtn = e.Node as ModelTreeNode;
            // Any click on a residue node toggles its highlight in the editor and in the tree
            // together, so the two views stay in step.
            if (mtn.NodeType == ModelTreeNode.Type.Residue) {
                AminoAcid residue = mtn.AminoAcid;
                this.molecularEditor.ToggleHighlighting(residue);
                this.modelTree.ToggleHighlighting(mtn);
            }
        }

        private void treeViewMolecularModels_MouseDown(object sender, MouseEventArgs e) {
            // Under Mono the context menu opens before NodeMouseClick, so a right click selects
            // the node under the mouse here, before the menu's items are enabled.
            TreeNode node = this.treeViewMolecularModels.GetNodeAt(e.Location);
            // A right click on empty space finds no node and leaves the current selection
            // unchanged.
            if (e.Button == MouseButtons.Right && node != null) {
                this.modelTree.SelectedNode = node as ModelTreeNode;
            }
        }

        private void treeViewMolecularModels_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            ModelTreeNode mtn = e.Node as ModelTreeNode;
            // Double-clicking a molecule toggles its visibility in the editor. A node has only one
            // type, so at most one of the two branches runs.
            if (mtn.NodeType == ModelTreeNode.Type.Molecule) {
                Molecule molecule = mtn.Molecule;
                this.molecularEditor.ToggleVisible(molecule);
            }
            if (mtn.NodeType == ModelTreeNode.Type.MolecularCalculator) {
                // Each double click on a calculator node opens a new calculator window, owned by
                // this form so it stays above it. The title names the calculator's molecular
                // system only when one is set.
                FrmChemicalCalculator calculator = new FrmChemicalCalculator();
                MolecularCalculator<double> mc = mtn.MolecularCalculator;
                calculator.Add(mc);
                if (mc.MolecularSystem != null) {
                    calculator.Text = mc.MolecularSystem.Name + " - " + mc.Name;
                }
                AddOwnedForm(calculator);
                // The window is square with a side of half the form's larger dimension. A 1200x800
                // form gives a 600x600 window.
                int size = (int)(0.5 * Math.Max(this.Size.Width, this.Size.Height));
                calculator.Size = new System.Drawing.Size(size, size);
                calculator.Show();
            }
        }

        private void treeViewMolecularModels_KeyDown(object sender, KeyEventArgs e) {
        }

        private void treeViewMolecularModels_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            ModelTreeNode mtn = e.Node as ModelTreeNode;
            // The root models node shows the editor options in the property grid. Any other node
            // first makes its owning model active and then shows its own model object.
            if (mtn.NodeType == ModelTreeNode.Type.MolecularModels) {
                this.propertyGrid.SelectedObject = this.molecularEditor.EditorOptions;
                this.SetStatusLabelText(StatusField.Action, "Molecular Editor");
            }
            else {
                this.EnsureMolecularModelIsActive(mtn);
                this.propertyGrid.SelectedObject = mtn.ModelObject;
            }
        }

        private void treeViewMolecularModels_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
            ModelTreeNode mtn = e.Node as ModelTreeNode;
            // Disabled nodes cannot be selected, so AfterSelect and the context menu never act on
            // them.
            e.Cancel = !mtn.Enabled;
        }

        private void EnsureMolecularModelIsActive(ModelTreeNode modelTreeNode) {
            // The loop climbs Parent links until it reaches a MolecularSystem node and activates
            // that system. It relies on every node below the root being a system node or having
            // one as an ancestor; a system node activates itself without looping.
            if (modelTreeNode.NodeType != ModelTreeNode.Type.MolecularModels) {
                ModelTreeNode node = modelTreeNode;
                while (node.NodeType != ModelTreeNode.Type.MolecularSystem) {
                    node = node.Parent as ModelTreeNode;
                }
                this.molecularEditor.SetActiveMolecularModel(node.MolecularSystem);
            }
        }

        private void CollapseToMolecules() {
            
        }

        #region Model tree context menu

        /// <summary>
        /// The context-menu predicates read modelTree.SelectedNode without a null check, so they
        /// assume a node is selected. The mouse-down and click handlers select the node on a right
        /// click.
        /// </summary>
        private bool CanAddMolecularCalculator() {
            ModelTreeNode mtn = this.modelTree.SelectedNode;
            return mtn.NodeType == ModelTreeNode.Type.MolecularSystem ||
                mtn.NodeType == ModelTreeNode.Type.Molecule;
        }

        /// <summary>
        /// The molecule count is read from the editor's active model. AfterSelect makes that the
        /// selected node's system, so a single-molecule system disables the ranking.
        /// </summary>
        private bool CanCalcSimilarityRanking() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularSystem &&
                this.molecularEditor.MolecularModel.MolecularSystem.CountMolecules > 1;
        }

        private bool CanCenterAtActiveSite() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.Molecule
                && !this.IsChemSpaceExplorer3DOpen()
                && this.molecularEditor.CanCenterAtActiveSite(modelTree.SelectedNode.Molecule);
        }

        private bool CanCollapseChildren() {
            // Collapsing and expanding are always offered, whatever node is selected.
            return true;
        }

        private bool CanExpandChildren() {
            return true;
        }

        private bool CanRemoveModelElement() {
            // Only molecule and calculator nodes can be removed, each through the editor overload
            // for its kind. Every other node type returns false.
            if (modelTree.SelectedNode.NodeType == ModelTreeNode.Type.Molecule) {
                return !this.IsChemSpaceExplorer3DOpen() &&
                    this.molecularEditor.CanRemoveFromMolecularModel(modelTree.SelectedNode.Molecule);
            }
            else if (modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularCalculator) {
                return !this.IsChemSpaceExplorer3DOpen() &&
                    this.molecularEditor.CanRemoveFromMolecularModel(modelTree.SelectedNode.MolecularCalculator);
            }
            return false;
        }

        private bool CanRemoveMolecules(MoleculeType moleculeType) {
            // Removing all molecules of one type is offered only on a system node, and only while
            // no explorer is open.
            return !this.IsChemSpaceExplorer3DOpen() && 
                modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularSystem &&
                this.molecularEditor.CanRemoveFromMolecularModel(moleculeType);
        }

        /// <summary>
        /// Highlighting and unhighlighting share the same condition. Neither checks whether
        /// anything is highlighted already.
        /// </summary>
        private bool CanResiduesHighlight() {
            ModelTreeNode mtn = this.modelTree.SelectedNode;
            return mtn.NodeType == ModelTreeNode.Type.Residues || mtn.NodeType == ModelTreeNode.Type.ActiveSite;
        }

        private bool CanResiduesUnhighlight() {
            ModelTreeNode mtn = this.modelTree.SelectedNode;
            return mtn.NodeType == ModelTreeNode.Type.Residues || mtn.NodeType == ModelTreeNode.Type.ActiveSite;
        }

        /// <summary>
        /// Mechanics flags cannot change while an explorer is open. The hydrogen display and the
        /// show and hide predicates below have no such restriction.
        /// </summary>
        private bool CanToggleMechanicsActive() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.Molecule
                && !this.IsChemSpaceExplorer3DOpen()
                && this.molecularEditor.CanToggleMechanicsActive(modelTree.SelectedNode.Molecule);
        }

        private bool CanSetMechanicsActiveAll(bool active) {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularSystem
                && !this.IsChemSpaceExplorer3DOpen()
                && this.molecularEditor.CanSetMechanicsActiveAll(active);
        }

        private bool CanToggleMechanicsStationary() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.Molecule
                && !this.IsChemSpaceExplorer3DOpen()
                && this.molecularEditor.CanToggleMechanicsStationary(modelTree.SelectedNode.Molecule);
        }

        private bool CanToggleShowHydrogens() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.Molecule
                && this.molecularEditor.CanToggleShowHydrogens(modelTree.SelectedNode.Molecule);
        }

        private bool CanHideAll() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularSystem
                && this.molecularEditor.CanHideAll(modelTree.SelectedNode.MolecularSystem);
        }

        private bool CanShowAll() {
            return modelTree.SelectedNode.NodeType == ModelTreeNode.Type.MolecularSystem
                && this.molecularEditor.CanShowAll(modelTree.SelectedNode.MolecularSystem);
        }

        private void AddMolecularCalculator() {
            try {
                if (this.CanAddMolecularCalculator()) {
                    // The list shows every calculator name the factory reports, in index order.
                    FrmListView listDialog = new FrmListView();
                    listDialog.Text = "Add molecular calculator(s)";
                    listDialog.ListLabel = "Available molecular calculator(s):";
                    for (int i = 0; i < ChemicalCalculatorFactory.Instance.CountMolecularCalculators; i++)
                        listDialog.List.Items.Add(ChemicalCalculatorFactory.Instance.GetMolecularCalculatorName(i));
                    if (listDialog.ShowDialog() == DialogResult.OK) {
                        ModelTreeNode mtn = this.modelTree.SelectedNode;
                        // One calculator is created for each selected name, and all of them are
                        // added under the node that was selected when the dialog closed. If a
                        // creation throws, the calculators already added stay in the tree and the
                        // error is shown.
                        for (int i = 0; i < listDialog.List.SelectedIndices.Count; i++) {
                            string typeName = listDialog.List.Items[listDialog.List.SelectedIndices[i]] as string;
                            MolecularCalculator<double> molecularCalculator =
                                ChemicalCalculatorFactory.Instance.CreateMolecularCalculator(typeName);
                            this.modelTree.Add(molecularCalculator, mtn, this.molecularEditor);
                        }
                        // The status text is set only after every selected calculator has been
                        // added.
                        this.SetStatusLabelText(StatusField.Action, SActionAddMolecularCalculator);
                    }
                }
            }
            catch (Exception ex) {
                MessageHandler.Error(this, SErrorAddMolecularCalculator + ex.Message, this.Text);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
