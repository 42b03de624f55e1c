using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;

using Core = Chemistry;
using Space = Space3D;
using Maths = Mathematics;
using Base;
using Evolution;

namespace Chemistry
{
    public partial class FrmChemSpace3D : Form, IMolecularMechanics
    {
        #region Private members

        private ModelTree modelTree = null;

        private List<Cursor> mouseToolCursors = new List<Cursor>(8);
        private Cursor prevCursor = null;
        private FrmChemSpaceExplorer3D chemSpaceExplorer3D = null;

        private bool structureSearchRunning = false;

        private bool inhibitRedisplay = false;

        private Base.FrmLog logWindow = null;
        private bool optimizationCanceled = false;
        private bool optimizationRunning = false;

        private bool connectedToHyperChem = false;
        private bool useHyperChemMolecularMechanics = false;

        private Stack<string> recentFiles = new Stack<string>();
        /// <summary>
        /// This limit applies only to the recent-files menu. The in-memory stack is never trimmed,
        /// and saving always keeps at most five paths whatever this value is.
        /// </summary>
        private int maxCountRecentFiles = 5;
        private System.ComponentModel.IContainer components = null;

        #endregion


        #region Constructors

        public FrmChemSpace3D()
        {
            InitializeComponent();

            // The window starts at 90 % of the primary working area; for example, 1920 x 1040
            // gives 1728 x 936. The 800 x 600 minimum set next enlarges it on smaller screens.
            this.Size = new Size((int)(Screen.PrimaryScreen.WorkingArea.Width * 0.9), (int)(Screen.PrimaryScreen.WorkingArea.Height * 0.9));
            this.MinimumSize = new Size(800, 600);
            this.Text = AssemblyInfo.Product;

            molecularEditor.ActiveMolecularModelChanged += new EventHandler(MolecularEditor3D_ActiveMolecularModelChanged);
            molecularEditor.GeometryChanged += new EventHandler(MolecularEditor3D_GeometryChanged);
            molecularEditor.SelectClick += new EventHandler<SelectClickEventArgs>(MolecularEditor3D_SelectClick);
            molecularEditor.SpatialAreaOperationPerformed += new EventHandler<SpatialAreaOperationEventArgs>(MolecularEditor3D_SpatialAreaOperationPerformed);
            molecularEditor.DragEnter += new DragEventHandler(MolecularEditor3D_DragEnter);
            molecularEditor.DragDrop += new DragEventHandler(MolecularEditor3D_DragDrop);
            molecularEditor.AllowDrop = true;

            this.modelTree = new ModelTree(this.treeViewMolecularModels);
            this.modelTree.Initialize();

            // The save items are hidden here and are also disabled again each time the File menu
            // opens.
            menuItemFileSave.Visible = false;
            menuItemFileSaveAs.Visible = false;

            this.menuItemTests.Enabled = false;
            this.menuItemTests.Visible = false;

            menuItemTests.Enabled = false;
            menuItemTests.Visible = false;
        }
        #endregion


        #region Internal methods

        internal MolecularEditor3D MolecularEditor
        {
            get { return molecularEditor; }
        }

        internal bool InhibitRedisplay
        {
            get { return inhibitRedisplay; }
            set
            {
                // The setter acts only on a real change, so assigning the same value again does
                // not call EnableGui twice.
                if (value != this.inhibitRedisplay)
                {
                    this.inhibitRedisplay = value;
                    if (this.inhibitRedisplay)
                    {
                        this.EnableGui(false);
                    }
                    else
                    {
                        this.EnableGui(true);
                    }
                }
            }
        }

        #endregion


        #region Private event handling methods

        private void MolecularEditor3D_ActiveMolecularModelChanged(object sender, EventArgs e)
        {
            SetStatusLabelsDefault();
        }

        private void MolecularEditor3D_GeometryChanged(object sender, EventArgs e)
        {
            ComputeSinglePoint();
        }

        private void MolecularEditor3D_SelectClick(object sender, SelectClickEventArgs e)
        {
            // With no atoms selected, the action field is cleared.
            int selectedAtoms = this.molecularEditor.CountSelectedAtoms;
            if (selectedAtoms > 0)
                this.SetStatusLabelText(StatusField.Action, selectedAtoms.ToString() + " atoms selected.");
            else
                this.SetStatusLabelText(StatusField.Action, string.Empty);
        }

        private void MolecularEditor3D_SpatialAreaOperationPerformed(object sender, SpatialAreaOperationEventArgs e)
        {
            // The radius is shown with three decimals, in Å.
            this.SetStatusLabelText(StatusField.ResultC, "Sphere radius: r = " + e.Radius.ToString("F3") + " Å");
        }


        /// <summary>
        /// This method is called when a drag'n'drop operation enters the 3D editor area.
        /// It indicates with which kind of drag'n'drop operation the entering data will be processed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MolecularEditor3D_DragEnter(object sender, DragEventArgs e)
        {
            // Initialize Effect property to `None` to forbid any DragDrop operations.
            e.Effect = DragDropEffects.None;

            // Effect stays None unless exactly one file with a recognised chemical format is
            // dragged, so dropping several files or an unknown format is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files.Length == 1)
                {
                    if (ChemicalFile.IsSupportedChemicalFileFormat(files[0]))
                    {
                        ChemicalFileFormat chemicalFileFormat = ChemicalFile.GetChemicalFileFormat(files[0]);
                        if (chemicalFileFormat != ChemicalFileFormat.Undefined)
                        {
                            // Currently, only one chemical object store at once is supported.
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when the drag'n'drop operation is finished and
        /// can be concluded by processing the dragged data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MolecularEditor3D_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

                if (files.Length == 1)
                {
                    // A dropped file becomes a new model; nothing is merged into the current one.
                    if (this.CanFileOpen() && ChemicalFile.IsSupportedChemicalFileFormat(files[0]))
                    {
                        // Currently, only one chemical object store at once is supported.
                        FileOpen(files[0]);
                    }
                }
            }        	
        }

        /// <summary>
        /// This method is called when the main form has been loaded.
        /// It initializes all necessary member variables, too!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmChemSpace3D_Load(object sender, EventArgs e)
        {
            try
            {
                // An exception anywhere in this sequence is reported, and the form keeps whatever
                // was initialized before it.
                LoadSettings();
                
                LoadCursors(); // must be called before any SetCursor
                SetDefaultMouseTool();
                
                SetupMolecularModelsTree();
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, "Error while initializing ChemSpace3D: " + exception.Message, this.Text, true);
            }
        }

        /// <summary>
        /// This method is called when the main windows closing event has arrived.
        /// It asks for a confirmation of the close operation and saves all
        /// important user settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmChemSpace3D_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // While an optimization runs, closing is refused without asking the user.
                bool closeApplication = (!this.optimizationRunning);

                if (closeApplication)
                    closeApplication = (MessageBoxes.ShowQuestion(this, "Do you really want to close ChemSpace3D", this.Text) == System.Windows.Forms.DialogResult.Yes);
                
                if (closeApplication)
                {
                    // The disconnect and the settings save run only after the user confirmed.
                    if (connectedToHyperChem)
                        HyperChem.Disconnect();

                    SaveSettings();
                }
                    
                e.Cancel = (!closeApplication);
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, "Error while closing ChemSpace3D: " + exception.Message, this.Text, true);
                // Any failure while closing keeps the form open, including a failure to save
                // settings.
                e.Cancel = true;
            }
        }


        /// <summary>
        /// This method is called when the main windows shows up at the screen.
        /// This event comes after the FormLoad event and may be needed if parts of the GUI
        /// should be updated after all windows are drawn.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmChemSpace3D_Shown(object sender, EventArgs e)
        {
            this.treeViewMolecularModels.Focus();
            this.SetStatusLabelsDefault();
            this.SetStatusLabelText(StatusField.Action, "Ready");
        }
        #endregion


        #region Private helper methods

        private void LoadCursors()
        {
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorSelectAim.cur"));
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorRotationXZ.cur"));
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorRotationY.cur"));
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorZoom.cur"));
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorTranslate.cur"));
            this.mouseToolCursors.Add(new Cursor(this.GetType(), @"Resources.CursorSpatialArea.cur"));
        }

        /// <summary>
        /// Slot 5 is pushed first and slot 1 last, so RecentFile1 ends up on top of the stack, the
        /// same order SaveSettings writes. Reversing the pushes would flip the list on every
        /// restart. Blank slots are skipped, so the stack holds only real paths.
        /// </summary>
        private void LoadSettings()
        {
            this.maxCountRecentFiles = Core.Properties.Settings.Default.MaxCountRecentFiles;
            if (!string.IsNullOrWhiteSpace(Core.Properties.Settings.Default.RecentFile5))
                this.recentFiles.Push(Core.Properties.Settings.Default.RecentFile5);
            if (!string.IsNullOrWhiteSpace(Core.Properties.Settings.Default.RecentFile4))
                this.recentFiles.Push(Core.Properties.Settings.Default.RecentFile4);
            if (!string.IsNullOrWhiteSpace(Core.Properties.Settings.Default.RecentFile3))
                this.recentFiles.Push(Core.Properties.Settings.Default.RecentFile3);
            if (!string.IsNullOrWhiteSpace(Core.Properties.Settings.Default.RecentFile2))
                this.recentFiles.Push(Core.Properties.Settings.Default.RecentFile2);
            if (!string.IsNullOrWhiteSpace(Core.Properties.Settings.Default.RecentFile1))
                this.recentFiles.Push(Core.Properties.Settings.Default.RecentFile1);
        }

        /// <summary>
        /// Stack.ToArray returns the most recently pushed path first, so index 0 goes to
        /// RecentFile1. There are only five slots: with seven entries in the stack, the two oldest
        /// are not saved and are gone at the next start.
        /// </summary>
        private void SaveSettings()
        {
            string[] files = this.recentFiles.ToArray();
            Core.Properties.Settings.Default.RecentFile1 = (files.Length > 0 ? files[0] : string.Empty);
            Core.Properties.Settings.Default.RecentFile2 = (files.Length > 1 ? files[1] : string.Empty);
            Core.Properties.Settings.Default.RecentFile3 = (files.Length > 2 ? files[2] : string.Empty);
            Core.Properties.Settings.Default.RecentFile4 = (files.Length > 3 ? files[3] : string.Empty);
            Core.Properties.Settings.Default.RecentFile5 = (files.Length > 4 ? files[4] : string.Empty);
            Core.Properties.Settings.Default.Save();
        }
        #endregion

        #region Private GUI methods

        private void CloseOwnedForms()
        {
            // OwnedForms returns an array, so closing forms inside the loop does not change what
            // is being iterated.
            Form[] ownedForms = this.OwnedForms;
            foreach (Form form in ownedForms)
                form.Close();
        }

        private void CloseOwnedCalculatorForm(MolecularCalculator<double> calculator)
        {
            Form[] ownedForms = this.OwnedForms;
            foreach (Form form in ownedForms)
            {
                // Only calculator windows that hold the given calculator are closed; other owned
                // forms stay open.
                if (form is FrmChemicalCalculator)
                {
                    FrmChemicalCalculator frm = form as FrmChemicalCalculator;
                    if (frm.Contains(calculator))
                    {
                        form.Close();
                    }
                }
            }
        }

        /// <summary>
        /// It sets up a flag indicating whether a FrmChemSpaceExplorer3D can be opened with a specific structure exploration type.
        /// </summary>
        /// <param name="structureExplorationType">
        /// The kind of structure exploration to be performed with FrmChemSpaceExplorer3D.
        /// It may be ConformationalSearch or one of the docking types.
        /// </param>
        private bool CanOpenChemSpaceExplorer3D(StructureExplorationType structureExplorationType)
        {
            bool canOpenChemSpaceExplorer3D = false;
            // Only one explorer may exist at a time; while one is open this returns false for
            // every exploration type.
            if (this.chemSpaceExplorer3D == null)
            {
                MolecularModel model = molecularEditor.MolecularModel;
                switch (structureExplorationType)
                {
                    case StructureExplorationType.ConformationalSearch:
                        {
                            // For a conformational search, an empty model gives false, and one molecule or more gives
                            // true.
                            if (model.CountMolecules == 1) // [Molecular to Conformational Space]
                                canOpenChemSpaceExplorer3D = true;

                            if (model.CountMolecules > 1) // [Molecular Docking towards a Conformational Emsemble]
                                canOpenChemSpaceExplorer3D = true;
                        }
                        break;

                    case StructureExplorationType.DockingRigidLigand:
                    case StructureExplorationType.DockingFlexibleLigand:
                    case StructureExplorationType.DockingFlexibleLigandFixed:
                        {
                            // The remaining exploration types require the model to form a
                            // ligand-target system.
                            canOpenChemSpaceExplorer3D = model.MolecularSystem.IsLigandTargetSystem(true);
                        }
                        break;
                }
            }

            return canOpenChemSpaceExplorer3D;
        }

        private void OpenChemSpaceExplorer3D(StructureExplorationType structureExplorationType, StructureExplorerType structureExplorerType)
        {
            if (CanOpenChemSpaceExplorer3D(structureExplorationType))
            {
                try
                {
                    this.Refresh();
                    this.ShowCursor(Cursors.WaitCursor);

                    chemSpaceExplorer3D = new FrmChemSpaceExplorer3D();
                    chemSpaceExplorer3D.Icon = this.Icon;

                    chemSpaceExplorer3D.FormClosed += new FormClosedEventHandler(this.FrmChemSpaceExplorer3D_FormClosed);
                    chemSpaceExplorer3D.StructureExplorerStart += new EventHandler(this.FrmChemSpaceExplorer3D_StructureExplorerStart);
                    chemSpaceExplorer3D.StructureExplorerStop += new EventHandler(this.FrmChemSpaceExplorer3D_StructureExplorerStop);
                    chemSpaceExplorer3D.StructureOptimizerStart += new EventHandler(this.FrmChemSpaceExplorer3D_StructureOptimizerStart);
                    chemSpaceExplorer3D.StructureOptimizerStop += new EventHandler(this.FrmChemSpaceExplorer3D_StructureOptimizerStop);
                    chemSpaceExplorer3D.StructureSearchStart += new EventHandler(this.FrmChemSpaceExplorer3D_StructureSearchStart);
                    chemSpaceExplorer3D.StructureSearchStop += new EventHandler(this.FrmChemSpaceExplorer3D_StructureSearchStop);

                    IMolecularMechanics molecularMechanics;
                    // The HyperChem implementation is built on the current model. The built-in one
                    // is given this form, which itself implements IMolecularMechanics.
                    if (this.useHyperChemMolecularMechanics)
                    {
                        molecularMechanics = new HyperChemMolecularMechanics(this.molecularEditor.MolecularModel);
                        chemSpaceExplorer3D.Initialize(molecularMechanics, structureExplorationType, structureExplorerType);
                    }
                    else
                    {
                        molecularMechanics = new ChemSpace3DMolecularMechanics(this);
                        chemSpaceExplorer3D.Initialize(molecularMechanics, structureExplorationType, structureExplorerType);
                    }

                    this.SetStatusLabelText(StatusField.Action, SActionOpenChemSpaceExplorer3D);

                    Rectangle r = Screen.PrimaryScreen.WorkingArea;

                    // A maximized form does not take new Location and Size values, so it is set to
                    // Normal first. The form is hidden while its bounds change and shown again
                    // afterwards.
                    this.WindowState = FormWindowState.Normal;
                    this.Visible = false;
                    // The explorer sits 25 px in from the left, and the main form starts 25 px to
                    // its right, leaving 25 px at the right edge. Example: a working area 1920
                    // wide and an explorer 400 wide give x = 450 and width 1920 - 75 - 400 = 1445,
                    // ending at 1895. Both windows get y = 25 and the area height minus 50.
                    this.Location = new Point(r.X + 50 + chemSpaceExplorer3D.Width, r.Y + 25);
                    this.Size = new Size(r.Width - 75 - chemSpaceExplorer3D.Width, r.Height - 50);
                    this.Visible = true;

                    chemSpaceExplorer3D.Size = new Size(chemSpaceExplorer3D.Width, r.Height - 50);
                    chemSpaceExplorer3D.Show(this);
                    // Location is set after Show so it replaces any position the form picked when
                    // it first appeared. Show(this) makes the explorer an owned form of this
                    // window.
                    chemSpaceExplorer3D.Location = new Point(r.X + 25, r.Y + 25);

                    // AdjustGuiOnChemSpaceExplorer3DOpened reads the model through
                    // chemSpaceExplorer3D, so it must run after the explorer is assigned and
                    // initialized.
                    this.AdjustGuiOnChemSpaceExplorer3DOpened();
                    MessageHandler.Status("ChemSpaceExplorer3D opened", string.Empty, false);
                }
                catch (Exception exception)
                {
                    MessageHandler.Error(this, SErrorOpenChemSpaceExplorer3D + exception.Message, this.Text, true);
                    if (chemSpaceExplorer3D != null)
                    {
                        FrmChemSpaceExplorer3D explorer = chemSpaceExplorer3D;
                        chemSpaceExplorer3D = null;
                        explorer.Dispose();
                        AdjustGuiOnChemSpaceExplorer3DClosed();
                    }
                }
                finally
                {
                    this.RestoreCursor();
                }
            }
        }

        private void FrmChemSpaceExplorer3D_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only the explorer currently referenced resets the state, so a closed event from any
            // other instance leaves the reference untouched.
            if (this.chemSpaceExplorer3D == sender)
            {
                chemSpaceExplorer3D = null;
                AdjustGuiOnChemSpaceExplorer3DClosed();
                Debug.WriteLine("FrmChemSpace3D.FrmChemSpaceExplorer3D_FormClosed");
                MessageHandler.Status("ChemSpaceExplorer3D closed", string.Empty, false);
            }
        }

        private void FrmChemSpaceExplorer3D_StructureExplorerStart(object sender, EventArgs e)
        {
        }

        private void FrmChemSpaceExplorer3D_StructureExplorerStop(object sender, EventArgs e)
        {
        }

        private void FrmChemSpaceExplorer3D_StructureOptimizerStart(object sender, EventArgs e)
        {
        }

        private void FrmChemSpaceExplorer3D_StructureOptimizerStop(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A running search disables the GUI through InhibitRedisplay, and its stop event enables
        /// it again.
        /// </summary>
        private void FrmChemSpaceExplorer3D_StructureSearchStart(object sender, EventArgs e)
        {
            structureSearchRunning = true;
            InhibitRedisplay = true;
        }

        private void FrmChemSpaceExplorer3D_StructureSearchStop(object sender, EventArgs e)
        {
            structureSearchRunning = false;
            InhibitRedisplay = false;
        }

    
        private void AdjustGuiOnChemSpaceExplorer3DOpened()
        {
            MolecularSystem molecularSystem = this.chemSpaceExplorer3D.MolecularMechanics.MolecularModel.MolecularSystem;
            // The node is looked up before the whole tree is disabled; then only this node's
            // subtree is enabled again.
            ModelTreeNode node = this.modelTree.FindModelTreeNode(this.modelTree.RootNode, molecularSystem);
            
            // Disable all trees nodes except sub tree containing the model to be explored...
            this.modelTree.EnableSubTree(this.modelTree.RootNode, false);

            // ... but enable the sub tree containing the model to be explored.
            this.modelTree.EnableSubTree(node, true);

            // Ensure to enable root node of tree!
            this.modelTree.RootNode.Enabled = true;

            // Disable action buttons referring to the molecular model which is explored.
            toolStripButtonMouseToolRotateViewer.PerformClick();
            
            // The viewer rotation tool picked above stays enabled. The tools below act on the
            // explored model and remain disabled until the explorer closes.
            toolStripButtonMouseToolSelect.Enabled = false;
            toolStripButtonMouseToolRotateMolecularObject.Enabled = false;
            toolStripButtonMouseToolTranslateMolecularObject.Enabled = false;
            toolStripButtonModifyBondLengthTool.Enabled = false;
            toolStripButtonnModifyBondAngleTool.Enabled = false;
            toolStripButtonModifyBondTorsionTool.Enabled = false;
            toolStripDropDownButtonSpatialAreaAction.Enabled = false;
        }

        /// <summary>
        /// This re-enables the whole tree and the same seven tools that were disabled on opening;
        /// both lists must stay in step.
        /// </summary>
        private void AdjustGuiOnChemSpaceExplorer3DClosed()
        {
            // Enable all trees nodes again.
            this.modelTree.EnableSubTree(this.modelTree.RootNode, true);
            
            toolStripButtonMouseToolSelect.Enabled = true;
            toolStripButtonMouseToolRotateMolecularObject.Enabled = true;
            toolStripButtonMouseToolTranslateMolecularObject.Enabled = true;
            toolStripButtonModifyBondLengthTool.Enabled = true;
            toolStripButtonnModifyBondAngleTool.Enabled = true;
            toolStripButtonModifyBondTorsionTool.Enabled = true;
            toolStripDropDownButtonSpatialAreaAction.Enabled = true;
        }
        
        private bool IsChemSpaceExplorer3DOpen()
        {
            return (chemSpaceExplorer3D != null);
        }
        #endregion

        #region Private methods for actions of tool strip

        // This method creates a molecular model based on the specified molecular system
        // and inserts it into the vitual viewer.
        internal void CreateMolecularModel(MolecularSystem molecularSystem)
        {
            // Create molecular model using the specified molecular system.
            this.molecularEditor.CreateMolecularModel(molecularSystem);
            this.molecularEditor.ScaleToFit();

            // The editor's current model is the one just created, so it is read back here for the
            // tree and the status bar.
            MolecularModel molecularModel = this.molecularEditor.MolecularModel;
            modelTree.Add(molecularModel);

            // Without a force field the model still opens; only energy calculations become
            // unavailable, as the warning says.
            if (molecularModel.HasForceField)
                this.SetStatusLabelText(StatusField.Method, molecularModel.ForceField.Name);
            else
                this.SetStatusLabelWarning("Setting up default force field failed: Energy calulations won't be available!");
        }

        private void CreateActiveSite()
        {
            this.molecularEditor.CreateActiveSite();
            MolecularSystem molecularSystem = this.molecularEditor.MolecularModel.MolecularSystem;
            ModelTreeNode node = this.modelTree.FindModelTreeNode(this.modelTree.RootNode, molecularSystem);
            for (int i = 0; i < molecularSystem.CountMolecules; i++)
            {  
                Molecule molecule = molecularSystem[i];
                // Only peptides get an active-site subtree in the model tree.
                if (molecule is Peptide)
                {
                    Peptide peptide = molecule as Peptide;
                    ModelTreeNode molecularNode = this.modelTree.FindModelTreeNode(node, peptide);
                    this.modelTree.SetupActiveSiteSubTree(peptide, molecularNode);
                }
            }
        }
        
        // This method merges the molecular system into the current molecular model
        // and inserts it into the vitual viewer.
        private void MergeWithMolecularModel(MolecularSystem molecularSystem)
        {
            // Merge new molecular model into current molecule molecular model.
            this.molecularEditor.MergeWithMolecularModel(molecularSystem);
            MolecularModel molecularModel = this.molecularEditor.MolecularModel;

            this.modelTree.Merge(molecularModel);

            if (molecularModel.HasForceField)
                this.SetStatusLabelText(StatusField.Method, molecularModel.ForceField.Name);
            else
                this.SetStatusLabelWarning("Setting up default force field failed: Energy calulations won't be available!");
        }

        private bool CanFileCloseAll()
        {
            return (this.IsChemSpaceExplorer3DOpen() == false);
        }

        private bool CanFileExit()
        {
            return (this.IsChemSpaceExplorer3DOpen() == false);
        }

        private bool CanFileOpen()
        {
            return (this.IsChemSpaceExplorer3DOpen() == false);
        }

        private bool CanFileRecentFiles()
        {
            // This counts stored paths, including files that no longer exist, so the submenu can
            // be enabled yet come up empty.
            return (this.IsChemSpaceExplorer3DOpen() == false) &&
                   (recentFiles.Count > 0);
        }

        /// <summary>
        /// Merge is enabled only while a molecular-system node is selected and no explorer is open.
        /// </summary>
        private bool CanFileMerge()
        {
            return (this.IsChemSpaceExplorer3DOpen() == false) &&
                   (this.modelTree.IsSelectedNodeOfType(ModelTreeNode.Type.MolecularSystem));
        }

        /// <summary>
        /// New is never enabled, although FileNew would close all models.
        /// </summary>
        private bool CanFileNew()
        {
            return false;
        }

        private bool CanFileSave()
        {
            return (this.IsChemSpaceExplorer3DOpen() == false) &&
                   (this.modelTree.IsSelectedNodeOfType(ModelTreeNode.Type.MolecularSystem) || this.modelTree.IsSelectedNodeOfType(ModelTreeNode.Type.Molecule));
        }

        private bool CanFileSaveAs()
        {
            return (this.modelTree.IsSelectedNodeOfType(ModelTreeNode.Type.MolecularSystem) || this.modelTree.IsSelectedNodeOfType(ModelTreeNode.Type.Molecule));
        }

        private ChemicalObjectStore CreateChemicalObjectStore(string path)
        {
            return ChemicalFile.CreateChemicalFile(path);
        }

        // This method closes all open molecular models.	
        internal void FileCloseAll()
        {
            try
            {
                // Check for enabling the action.
                if (this.CanFileCloseAll())
                {
                    // Owned windows close first; then the viewer, mouse tool, tree and status
                    // labels are reset.
                    CloseOwnedForms();

                    molecularEditor.Clear();
                    SetDefaultMouseTool();

                    this.SetupMolecularModelsTree();
                    this.ClearStatusLabels();
                    this.SetStatusLabelText(StatusField.Action, SActionFileCloseAll);
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileCloseAll + exception.Message, this.Text, true);
            }
        }

        // This method specifies the action of the merge menu and the tool strip item.
        // It opens a molecular system, adds it to the new molecular model, inserts the
        // new molecular model into the vitual viewer and computes the total energy of
        // the new molecular model.	
        private void FileMerge()
        {
            try
            {
                // Check for enabling the action.
                if (this.CanFileMerge())
                {
                    // Load molecular system from specified file.
                    MolecularSystem molecularSystem = this.RequestLoadMolecularSystem();

                    // Execute action, if user did not cancel the operation.
                    if (molecularSystem != null)
                    {
                        this.ShowCursor(Cursors.WaitCursor);
                        this.ClearStatusLabels();
                        this.MergeWithMolecularModel(molecularSystem);
                        this.SetStatusLabelText(StatusField.Action, SActionFileMerge);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileMerge + exception.Message, this.Text, true);
            }
            finally
            {
                this.RestoreCursor();
            }
        }

        private void FileNew()
        {
            FileCloseAll();
        }
        
        // This method specifies the action of the open menu and the tool strip item.
        // It opens a molecular system, adds it to the new molecular model, inserts 
        // the new molecular model into the vitual viewer and computes total energie of
        // the new molecular model.	
        private void FileOpen(string path)
        {
            try
            {
                // Load molecular system from specified file.
                MolecularSystem molecularSystem = this.DoLoadMolecularSystem(path);

                // Ececute action, if user did not cancel the operation.
                if (molecularSystem != null)
                {
                    this.ShowCursor(Cursors.WaitCursor);
                    this.ClearStatusLabels();
                    this.CreateMolecularModel(molecularSystem);
                    this.SetStatusLabelText(StatusField.Action, SActionFileOpen);
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileOpen + exception.Message, this.Text, true);
            }
            finally
            {
                this.RestoreCursor();
            }
        }

        private void FileOpen()
        {
            try
            {
                // Load molecular system
                MolecularSystem molecularSystem = this.RequestLoadMolecularSystem();

                // Ececute action, if user did not cancel the operation.
                if (molecularSystem != null)
                {
                    this.ShowCursor(Cursors.WaitCursor);
                    this.ClearStatusLabels();
                    this.CreateMolecularModel(molecularSystem);
                    this.SetStatusLabelText(StatusField.Action, SActionFileOpen);
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileOpen + exception.Message, this.Text, true);
            }
            finally
            {
                this.RestoreCursor();
            }
        }

        // This methos specifies the action of the open menu and the tool strip item
        // providing loading a multiple molecular systems at a time.
        private void FileOpenMultiple(bool mergeMolecularSystems)
        {
            try
            {
                // Check for enabling the action.
                if (this.CanFileOpen())
                {
                    // Load molecular system from specified file.
                    IList<MolecularSystem> molecularSystems = this.RequestLoadMolecularSystems(mergeMolecularSystems);

                    // Execute action, if user did not cancel the operation.
                    if (molecularSystems != null)
                    {
                        this.ShowCursor(Cursors.WaitCursor);
                        this.ClearStatusLabels();
                        // With merge set, all chosen files arrive as one system and yield one
                        // model; otherwise each file becomes its own model.
                        for (int i = 0; i < molecularSystems.Count; i++)
                            this.CreateMolecularModel(molecularSystems[i]);
                        this.SetStatusLabelText(StatusField.Action, SActionFileOpen);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileOpen + exception.Message, this.Text, true);
            }
            finally
            {
                this.RestoreCursor();
            }
        }

        // This method specifies the action of the save menu and the tool strip item.
        // It can be called if the tree view is focused and a molecular system or a
        // molecular model is highlighted.
        private void FileSave()
        {
            try
            {
                // Check for enabling the action.
                if (this.CanFileSave())
                {
                    // Open save file dialog.
                    using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.Title = "Save molecular system";
                        saveFileDialog.Filter = HinFile.FileFilter + "|" + CsfFile.FileFilter + "|" + SdfFile.FileFilter + "|" + MolFile.FileFilter + "|" + PdbFile.FileFilter;
                        saveFileDialog.CheckPathExists = true;
                        saveFileDialog.CheckFileExists = false;
                        saveFileDialog.CreatePrompt = false;

                        // Save molecular system if chosen path is valid.
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // This method may need some time. Show waitcursor.
                            this.SetStatusLabelText(StatusField.Action, SActionFileSaving);
                            this.Refresh();
                            this.ShowCursor(Cursors.WaitCursor);

                            ChemicalObjectStore chemicalObjectStore = this.CreateChemicalObjectStore(saveFileDialog.FileName);

                            // A null store is turned into an exception and reported by the outer
                            // handler.
                            if (chemicalObjectStore != null)
                            {
                                // Which node is selected in the tree?
                                ModelTreeNode modelTreeNode = this.modelTree.SelectedNode;
                                
                                // Create a new molecular system object which contains all selected molecules
                                // including molecules contained in one or more selected molecular systems.

                                MolecularSystem molecularSystem = null;
                                Molecule molecule = null;

                                // CanFileSave admits only these two node types. A single molecule
                                // is wrapped in a new system, so a store is always given a
                                // MolecularSystem.
                                switch (modelTreeNode.NodeType)
                                {
                                    case ModelTreeNode.Type.MolecularSystem:
                                        molecularSystem = modelTreeNode.MolecularSystem;
                                        break;
                                    
                                    case ModelTreeNode.Type.Molecule:
                                        molecularSystem = new MolecularSystem();
                                        molecule = modelTreeNode.Molecule;
                                        molecularSystem.Add(molecule);
                                        break;
                                }

                                Debug.Assert(molecularSystem != null);

                                try
                                {
                                    // The store is closed even when opening or saving throws, and
                                    // the exception still reaches the outer handler.
                                    chemicalObjectStore.Open(ChemicalObjectStore.OpenMode.Write);
                                    chemicalObjectStore.Save(molecularSystem);
                                }
                                finally
                                {
                                    chemicalObjectStore.Close();
                                }

                                this.SetStatusLabelText(StatusField.Action, SActionFileSave);
                            }
                            else
                                throw new Exception(SErrorFileSave + saveFileDialog.FileName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, SErrorFileSave + exception.Message, this.Text, true);
            }
            finally
            {
                this.RestoreCursor();
            }
        }

        private void FileSaveAs()
        {
            this.FileSave();
        }

        private MolecularSystem DoLoadMolecularSystem(string path)
        {
            // The system is created before the store, so this method never returns null. When no
            // store can be made for the path, the caller gets this system back empty.
            MolecularSystem molecularSystem = new MolecularSystem();

            try
            {
                // This method may need some time. Show waitcursor.
                this.SetStatusLabelText(StatusField.Action, SActionFileOpening);
                this.Refresh();
                this.ShowCursor(Cursors.WaitCursor);

                ChemicalObjectStore chemicalObjectStore = this.CreateChemicalObjectStore(path);
                if (chemicalObjectStore != null)
                {
                    try
                    {
                        chemicalObjectStore.Open(ChemicalObjectStore.OpenMode.Read);
                        chemicalObjectStore.Load(molecularSystem);

                        // A path already in the stack keeps its old position and is not moved to
                        // the top. The push comes after Load, so a file that fails to load is
                        // never recorded.
                        if (!this.recentFiles.Contains(path))
                            this.recentFiles.Push(path);
                    }
                    finally
                    {
                        chemicalObjectStore.Close();
                    }
                }
            }
            finally
            {
                this.RestoreCursor();
            }

            return molecularSystem;
        }

        private IList<MolecularSystem> DoLoadMolecularSystems(string[] paths, bool merge)
        {
            List<MolecularSystem> molecularSystems = new List<MolecularSystem>();

            try
            {
                // This method may need some time. Show waitcursor.
                this.SetStatusLabelText(StatusField.Action, SActionFileOpening);
                this.Refresh();
                this.ShowCursor(Cursors.WaitCursor);

                // When merging, this one system collects the molecules of every file. It is added
                // to the result list once, on the first file that yields a store.
                MolecularSystem molecularSystem = new MolecularSystem();

                for (int i = 0; i < paths.Length; i++)
                {
                    ChemicalObjectStore chemicalObjectStore = this.CreateChemicalObjectStore(paths[i]);
                    if (chemicalObjectStore != null)
                    {
                        MolecularSystem fileMolecularSystem = new MolecularSystem();
                        
                        try
                        {
                            chemicalObjectStore.Open(ChemicalObjectStore.OpenMode.Read);
                            chemicalObjectStore.Load(fileMolecularSystem);

                            if (!this.recentFiles.Contains(paths[i]))
                                this.recentFiles.Push(paths[i]);
                        }
                        finally
                        {
                            chemicalObjectStore.Close();
                        }

                        if (merge)
                        {
                            if (molecularSystems.Count == 0)
                                molecularSystems.Add(molecularSystem);
                            
                            for (int j = 0; j < fileMolecularSystem.CountMolecules; j++)
                                molecularSystem.Add(fileMolecularSystem[j]);
                            // The per-file system is emptied after its molecules were copied, so
                            // each molecule is held by the merged system alone.
                            fileMolecularSystem.Clear();

                            // The merged system takes the file's name only when a single path was
                            // given. With several files it keeps the name it was created with.
                            if (paths.Length == 1) // Appropriate only for a single file.
                                molecularSystem.Name = fileMolecularSystem.Name;
                        }
                        else
                        {
                            molecularSystems.Add(fileMolecularSystem);
                        }
                    }
                }
            }
            finally
            {
                this.RestoreCursor();
            }

            // This list is empty, not null, when no path yields a store; the caller then creates
            // no model.
            return molecularSystems;
        }

        private MolecularSystem RequestLoadMolecularSystem()
        {
            MolecularSystem molecularSystem = null;

            // Open file dialog panel and request a file name.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Load molecular system";
                openFileDialog.Filter = HinFile.FileFilter + "|" + CsfFile.FileFilter + "|" + SdfFile.FileFilter + "|" + MolFile.FileFilter + "|" + PdbFile.FileFilter;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    molecularSystem = this.DoLoadMolecularSystem(openFileDialog.FileName);
                }
            }

            // Return loaded molecular system.
            return molecularSystem;
        }

        // Open file dialog panel and request a file name(s).
        private IList<MolecularSystem> RequestLoadMolecularSystems(bool merge)
        {
            IList<MolecularSystem> molecularSystems = null;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Load molecular system(s)";
                openFileDialog.Filter = HinFile.FileFilter + "|" + CsfFile.FileFilter + "|" + SdfFile.FileFilter + "|" + MolFile.FileFilter + "|" + PdbFile.FileFilter;
                openFileDialog.Multiselect = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    molecularSystems = this.DoLoadMolecularSystems(openFileDialog.FileNames, merge);
                }
            }

            return molecularSystems;
        }

        // This method sets up the recent files sub menu of File main menu.
        private void SetupRecentFilesMenu()
        {
            // Clear sub menu.
            menuItemFileRecentFiles.DropDownItems.Clear();

            if (recentFiles.Count > 0)
            {
                // Add items for recent files.
                int fileCount = 0;
                // The stack enumerates from the most recently pushed path down.
                foreach (string filePath in recentFiles)
                {
                    // Safety uses may have renamed or deleted previously opened files.
                    if (File.Exists(filePath))
                    {
                        // Missing files are skipped without using up a number, and the loop stops
                        // after maxCountRecentFiles existing files. Example: a stack of a
                        // (missing), b, c with a limit of 5 gives the items "1 b" and "2 c".
                        if (fileCount < this.maxCountRecentFiles)
                        {
                            // Create next menu item.
                            fileCount++;
                            ToolStripMenuItem recentMenuItem = new ToolStripMenuItem();
                            // Associate path string with sub menu item and set up its index or alias.                        
                            recentMenuItem.Text = fileCount.ToString() + " " + filePath;
                            recentMenuItem.Tag = filePath;

                            // Add action method to sub menu item.
                            recentMenuItem.Click += menuItemFileOpenRecentFile_Click;

                            // Insert sub menu item into main menu.
                            this.menuItemFileRecentFiles.DropDownItems.Add(recentMenuItem);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private methods for actions of main menu

        // This method specifies the action of the File - Open menu item.
        // It opens a molecular system, adds it to the new molecular model, inserts 
        // the new molecular model into the vitual viewer and computes total energie of
        // the new molecular model.	
        private void menuItemFileOpen_Click(object sender, EventArgs e)
        {
            // The Open menu always merges, so selecting several files opens them as a single
            // model.
            this.FileOpenMultiple(true);
        }
        
        // This method specifies the action of the File - Merge menu item.
        // It opens a molecular system, adds it to the new molecular model, inserts the
        // new molecular model into the vitual viewer and computes total energy of
        // the new molecular model.	
        private void menuItemFileMerge_Click(object sender, EventArgs e)
        {
            this.FileMerge();
        }

        // This method specifies the action of the File - New menu item.
        // It opens a new molecular model, adds it to the new molecular table and inserts 
        // the new molecular model into the vitual viewer.
        private void menuItemFileNew_Click(object sender, EventArgs e)
        {
            this.FileNew();
        }

        // This method specifies the action of the File - Exit menu item.
        private void menuItemFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // This method specifies the action of the File - Save menu item.
        private void menuItemFileSave_Click(object sender, EventArgs e)
        {
            this.FileSave();
        }

        // This method specifies the action of the File - Save As menu item.
        private void menuItemFileSaveAs_Click(object sender, EventArgs e)
        {
            this.FileSaveAs();
        }

        // This method specifies the action of the File - Close menu item.
        private void menuItemFileCloseAll_Click(object sender, EventArgs e)
        {
            this.FileCloseAll();
        }

        // This method opens the recent molecular model choosen by the user from File - RecentFile sub menu.
        private void menuItemFileOpenRecentFile_Click(object sender, EventArgs e)
        {
            // Current menu item must be a tool strip item.
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem toolStripItem = sender as ToolStripMenuItem;
                Debug.Assert(toolStripItem.Tag != null, "menuItemFileOpenRecentFile_Click: Menu item does not specify a path");
                // CanFileOpen is not checked here; the Recent Files menu is itself disabled while
                // an explorer is open.
                this.FileOpen(toolStripItem.Tag as string);
            }
        }

        // This method fills the recent file sub menu of main menu File.
        private void menuItemFileRecentFiles_DropDownOpening(object sender, EventArgs e)
        {
            this.SetupRecentFilesMenu();
        }

        // This method enables or disables File main menu items.
        private void menuItemFile_DropDownOpening(object sender, EventArgs e)
        {
            // Enabled states are recomputed each time the File menu opens, because they depend on
            // the explorer and on the tree selection.
            menuItemFileNew.Enabled = CanFileNew();
            menuItemFileOpen.Enabled = CanFileOpen();
            menuItemFileMerge.Enabled = CanFileMerge();

            menuItemFileSave.Enabled = false;
            menuItemFileSaveAs.Enabled = false;
            menuItemFileCloseAll.Enabled = CanFileCloseAll();
            menuItemFileExit.Enabled = CanFileExit();

            menuItemFileRecentFiles.Enabled = CanFileRecentFiles();
        }
        #endregion
    }
}
