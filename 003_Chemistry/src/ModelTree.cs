/*
 * Builds and maintains a WinForms tree that mirrors molecular models. It has one root node, one
 * node per molecular system beneath it, and under each system its molecules with their shape,
 * surface, ring, residue and active-site nodes, plus an optional force field with its energy
 * minimizer. Initialize loads the icon list and creates the root, and it must run before any other
 * node is created, because every node takes its icons from the indices that call records. Nodes
 * are built by CreateModelTreeNode and found again later by a depth-first search on the model
 * object they carry. Event subscriptions made while building keep captions and gray states in step
 * with name, type and visibility changes in the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace Chemistry
{
   /// <summary>
   /// Wraps a TreeView it does not create; apart from the icon indices, all state lives in that
   /// view's nodes.
   /// </summary>
   class ModelTree
   {
      #region Fields
      /// <summary>
      /// Positions in the view's image list. Each is -1 until LoadImageListModelTreeView assigns
      /// it, so a node built before Initialize would carry -1 indices.
      /// </summary>
      private int imageIndexRetort           = -1;
      private int imageIndexStructure        = -1;
      private int imageIndexBenzene          = -1;
      private int imageIndexBenzeneGrayed    = -1;
      private int imageIndexWater            = -1;
      private int imageIndexWaterGrayed      = -1;
      private int imageIndexSphere           = -1;
      private int imageIndexSphereGrayed     = -1;
      private int imageIndexSum              = -1;
      private int imageIndexSum2             = -1;
      private int imageIndexCube             = -1;
      private int imageIndexCubeRed          = -1;
      private int imageIndexActiveSite       = -1;
      private int imageIndexRing = -1;
      private TreeView treeView = null;
      #endregion


      #region Construction
      /// <summary>
      /// Stores the view only. The view must already have an ImageList, because Initialize writes
      /// its ImageSize.
      /// </summary>
      public ModelTree(TreeView treeView)
      {
         this.treeView = treeView;
      }
      #endregion

      #region Methods
      /// <summary>
      /// Sets 16x16 icons on 24-pixel rows, fills the image list and adds the root node with no
      /// model object. RootNode reads Nodes[0], so this call has to come before any Add, Merge or
      /// search.
      /// </summary>
      public void Initialize()
      {
         // The size is set before any image is added, so every icon is stored at 16x16.
         treeView.ImageList.ImageSize = new System.Drawing.Size(16, 16);
         treeView.ItemHeight = 24;
         this.LoadImageListModelTreeView(treeView.ImageList);

         ModelTreeNode node = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularModels, null);
         treeView.Nodes.Add(node);
      }
      /// <summary>
      /// Appends fourteen icons and records where each one lands. The hard-coded indices 0 to 13
      /// are correct only if the list is empty on entry, since Images.Add appends after any
      /// existing images. The order of the Add calls and the index values must be changed together.
      /// </summary>
      private void LoadImageListModelTreeView(ImageList imageListModelTreeView)
      {
         imageListModelTreeView.Images.Add(Properties.Resources.RetortPng24x24);
         imageIndexRetort = 0;

         imageListModelTreeView.Images.Add(Properties.Resources.StructurePng24x24);
         imageIndexStructure = 1;

         imageListModelTreeView.Images.Add(Properties.Resources.BenzenePng24x24);
         imageListModelTreeView.Images.Add(Properties.Resources.BenzeneGrayedPng24x24);
         imageIndexBenzene       = 2;
         imageIndexBenzeneGrayed = 3;

         imageListModelTreeView.Images.Add(Properties.Resources.WaterPng24x24);
         imageListModelTreeView.Images.Add(Properties.Resources.WaterGrayedPng24x24);
         imageIndexWater       = 4;
         imageIndexWaterGrayed = 5;

         imageListModelTreeView.Images.Add(Properties.Resources.SpherePng24x24);
         imageListModelTreeView.Images.Add(Properties.Resources.SphereGrayedPng24x24);
         imageIndexSphere       = 6;
         imageIndexSphereGrayed = 7;

         imageListModelTreeView.Images.Add(Properties.Resources.SumPng24x24);
         imageListModelTreeView.Images.Add(Properties.Resources.Sum2vPng24x24);
         imageIndexSum  = 8;
         imageIndexSum2 = 9;

         imageListModelTreeView.Images.Add(Properties.Resources.CubePng24x24);
         imageListModelTreeView.Images.Add(Properties.Resources.CubeRedPng24x24);
         imageIndexCube    = 10;
         imageIndexCubeRed = 11;

         imageListModelTreeView.Images.Add(Properties.Resources.ActiveSitePng4x24);
         imageIndexActiveSite = 12;

         imageListModelTreeView.Images.Add(Properties.Resources.TorusPng24x24);
         imageIndexRing = 13;
      }
      #endregion

      #region Properties
      internal TreeView TreeView
      {
         get { return treeView; }
      }
      /// <summary>
      /// Depends on Initialize having added the root; on an empty view, indexing Nodes[0] throws.
      /// </summary>
      internal ModelTreeNode RootNode
      {
         get { return treeView.Nodes[0] as ModelTreeNode; }
      }
      /// <summary>
      /// Reading gives null when nothing is selected or the selection is not a ModelTreeNode.
      /// Setting it moves the view's selection and raises the view's own selection events.
      /// </summary>
      internal ModelTreeNode SelectedNode
      {
         get { return treeView.SelectedNode as ModelTreeNode; }
         set { treeView.SelectedNode = value; }
      }
      #endregion

      #region Queries
      /// <summary>
      /// Searches only the direct children of rootNode, not deeper levels, and returns the first
      /// child whose type matches, or null. SetupActiveSiteSubTree uses it to reuse an existing
      /// active-site node under a molecule.
      /// </summary>
      internal ModelTreeNode FindFirstModelTreeNode(ModelTreeNode rootNode, ModelTreeNode.Type nodeType)
      {
         ModelTreeNode node = null;

         for (int index = 0; index < rootNode.Nodes.Count; index++)
         {
            ModelTreeNode child = rootNode.Nodes[index] as ModelTreeNode;

            if (child.NodeType == nodeType)
            {
               node = child; 
               break;
            }
         }
         return node;
      }
      /// <summary>
      /// Pre-order, depth-first search that compares model objects by reference, because == is
      /// applied to object. rootNode itself is checked before its children, and the first match
      /// wins; null means the subtree has no match. The event handlers start from RootNode, so each
      /// lookup may visit the whole tree.
      /// </summary>
      internal ModelTreeNode FindModelTreeNode(ModelTreeNode rootNode, object modelObject)
      {
         ModelTreeNode node = null;
         
         if (rootNode.ModelObject == modelObject)
            node = rootNode;
         else
         {
            for (int index = 0; index < rootNode.Nodes.Count; index++)
            {
               ModelTreeNode child = rootNode.Nodes[index] as ModelTreeNode;

               node = this.FindModelTreeNode(child, modelObject);
               if (node != null)
                  break;
            }
         }
         return node;
      }
      /// <summary>
      /// Returns false when nothing is selected, so callers need no null check of their own.
      /// </summary>
      internal bool IsSelectedNodeOfType(ModelTreeNode.Type nodeType)
      {
         ModelTreeNode node = this.SelectedNode;

         return node != null ? node.NodeType == nodeType : false;
      }
      #endregion   

      #region Methods
      /// <summary>
      /// Only residue nodes can be highlighted; a node of any other type is left unchanged, and so
      /// is a residue that is already highlighted.
      /// </summary>
      internal void HighlightNode(ModelTreeNode node)
      {
         if (node.NodeType == ModelTreeNode.Type.Residue)
         {
            if (node.NodeState != ModelTreeNode.State.Highlighted)
            {
               node.NodeState = ModelTreeNode.State.Highlighted;
            }
         }
      }
      /// <summary>
      /// Acts only on Residues and ActiveSite group nodes and changes only their direct children.
      /// BeginUpdate and EndUpdate bracket the loop so the view repaints once rather than once per
      /// residue.
      /// </summary>
      internal void HighlightResidues(ModelTreeNode residuesNode, bool highlight)
      {
         if (residuesNode.NodeType == ModelTreeNode.Type.Residues ||
             residuesNode.NodeType == ModelTreeNode.Type.ActiveSite)
         {
            BeginUpdate();
            foreach (TreeNode node in residuesNode.Nodes)
            {
               if (highlight)
                  HighlightNode(node as ModelTreeNode);
               else
                  UnhighlightNode(node as ModelTreeNode);
            }
            EndUpdate();
         }
      }
      /// <summary>
      /// Moves a highlighted residue back to Normal. Residues in any other state, and nodes that
      /// are not residues, stay as they are.
      /// </summary>
      internal void UnhighlightNode(ModelTreeNode node)
      {
         if (node.NodeType == ModelTreeNode.Type.Residue)
         {
            if (node.NodeState == ModelTreeNode.State.Highlighted)
            {
               node.NodeState = ModelTreeNode.State.Normal;
            }
         }
      }
      /// <summary>
      /// Ignores nodes that are not residues. For a residue, Highlighted becomes Normal, and any
      /// other state, Grayed included, becomes Highlighted.
      /// </summary>
      internal void ToggleHighlighting(ModelTreeNode node)
      {
         if (node.NodeType == ModelTreeNode.Type.Residue)
         {
            if (node.NodeState == ModelTreeNode.State.Highlighted)
               this.UnhighlightNode(node);
            else
               this.HighlightNode(node);
         }
      }
      /// <summary>
      /// Detaches the node together with its whole subtree from the view.
      /// </summary>
      internal void RemoveNode(System.Windows.Forms.TreeNode node)
      {
         node.Remove();
      }
      /// <summary>
      /// Removes the molecule nodes of one molecule type from a molecular-system node; any other
      /// parent type is ignored. Matches are collected first and removed afterwards, because
      /// removing inside the foreach would change the collection being enumerated. Children that
      /// are not molecules, such as the force field node, are kept. Example: for a system with two
      /// solvent molecules and one ligand, calling with Solvent removes the two solvent nodes and
      /// keeps the ligand.
      /// </summary>
      internal void RemoveNodes(ModelTreeNode rootNode, MoleculeType moleculeType)
      {
         if (rootNode.NodeType == ModelTreeNode.Type.MolecularSystem)
         {
            List<TreeNode> nodesToRemove = new List<TreeNode>();
            foreach (object obj in rootNode.Nodes)
            {
               TreeNode moleculeNode = obj as TreeNode;

               if ((moleculeNode as ModelTreeNode).NodeType == ModelTreeNode.Type.Molecule)
                  if ((moleculeNode as ModelTreeNode).Molecule.MoleculeType == moleculeType)
                     nodesToRemove.Add(moleculeNode);
            }

            // Skips the update bracket entirely when nothing matched.
            if (nodesToRemove.Count > 0)
            {
               treeView.BeginUpdate();
               foreach (TreeNode node in nodesToRemove)
                  this.RemoveNode(node);
               treeView.EndUpdate();
            }
         }
      }
      /// <summary>
      /// Attaches the calculator to the model that owns the parent's system or molecule, then shows
      /// it as a child of parentNode. A Molecule is assigned to calculator.MolecularSystem, so a
      /// single molecule serves where a system is taken. The calculator node is added under
      /// parentNode in every case; the assert reports an unsupported parent type in debug builds
      /// only.
      /// </summary>
      internal void Add(MolecularCalculator<double> calculator, ModelTreeNode parentNode, MolecularEditor3D molecularEditor)
      {
         bool success = true;

         if (parentNode.NodeType == ModelTreeNode.Type.MolecularSystem)
         {
            MolecularSystem molecularSystem = parentNode.MolecularSystem;
            MolecularModel molecularModel = molecularEditor.FindMolecularModel(molecularSystem);
            calculator.MolecularSystem = molecularSystem;
            molecularModel.Add(calculator);
         }
         else if (parentNode.NodeType == ModelTreeNode.Type.Molecule)
         {
            Molecule molecule = parentNode.Molecule;
            MolecularModel molecularModel = molecularEditor.FindMolecularModel(molecule);
            calculator.MolecularSystem = molecule;
            molecularModel.Add(calculator);
         }
         else
            success = false;

         Debug.Assert(success,
            "ModelTree.Add: Cannot add a molecular calculator to the specified parent tree node: " + parentNode.NodeType.ToString());

         ModelTreeNode node = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularCalculator, calculator);
         node.MolecularCalculator = calculator;
         parentNode.Nodes.Add(node);
         // Expands from the grandparent so the new node and its parent's siblings are all visible.
         // Both accepted parent types sit below another node, so Parent is not null for them.
         parentNode.Parent.ExpandAll();
         this.SelectedNode = node;
      }
      /// <summary>
      /// Builds a fresh subtree for a new model, appends it under the root, then expands and
      /// selects it.
      /// </summary>
      internal void Add(MolecularModel molecularModel)
      {
         ModelTreeNode node = this.SetupMolecularSystemSubTree(molecularModel, false);
         RootNode.Nodes.Add(node);
         node.Expand();
         SelectedNode = node;
      }
      /// <summary>
      /// Adds to an existing system's subtree only the molecules it does not show yet. The system
      /// node is already in the tree, so it is not added again.
      /// </summary>
      internal void Merge(MolecularModel molecularModel)
      {
         ModelTreeNode node = this.SetupMolecularSystemSubTree(molecularModel, true);
         node.Expand();
         SelectedNode = node;
      }

      /// <summary>
      /// With merge false, creates a new system node and builds everything below it. With merge
      /// true, reuses the node found by reference to the model's system and adds nodes only for
      /// molecules not already found under it, so handlers are never subscribed twice for a
      /// molecule that is already shown. Returns the system node; when the node is new, the caller
      /// attaches it.
      /// </summary>
      internal ModelTreeNode SetupMolecularSystemSubTree(MolecularModel molecularModel, bool merge)
      {
         ModelTreeNode molecularSystemNode = null;
         if (merge)
         {
            molecularSystemNode = this.FindModelTreeNode(RootNode, molecularModel.MolecularSystem);
            Debug.Assert(molecularSystemNode != null,
               "ModelTree.Add: Tree node for molecular system not found: SetupMolecularSystemSubTree");
            Debug.Assert(molecularSystemNode.MolecularSystem == molecularModel.MolecularSystem,
               "ModelTree.Add: Wrong tree node: SetupMolecularSystemSubTree");
         }
         else
         {
            molecularSystemNode = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularSystem, molecularModel.MolecularSystem);
            molecularSystemNode.MolecularSystem = molecularModel.MolecularSystem;
            // Keeps the system caption in step with renames. The subscription is made only when
            // the node is first created.
            molecularModel.MolecularSystem.NameChanged += this.MolecularSystem_NameChanged;
         }
         for (int index = 0; index < molecularModel.MolecularSystem.CountMolecules; index++)
         {
            Molecule molecule = molecularModel.GetMolecule(index);
            // Null here means the molecule is new. Without merge that is always the case; when
            // merging, it happens only if no node under this system carries the molecule.
            ModelTreeNode moleculeNode = merge ? this.FindModelTreeNode(molecularSystemNode, molecule) : null;

            if (moleculeNode == null)
            {
               // Children are built in a fixed order: shape, surface with its surface shape,
               // rings, the residue group, then the active site.
               moleculeNode = this.CreateModelTreeNode(ModelTreeNode.Type.Molecule, molecule);
               moleculeNode.Molecule = molecule;
               molecularSystemNode.Nodes.Add(moleculeNode);

               //--  Molecular Shape:
               ModelTreeNode molecularShapeNode = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularShape, molecularModel.GetMolecularShape(index));
               // The same index selects the molecule, its shape and its surface shape from the
               // model.
               molecularShapeNode.MolecularShape = molecularModel.GetMolecularShape(index);
               moleculeNode.Nodes.Add(molecularShapeNode);

               //--  Molecular Surface Shape:
               ModelTreeNode molecularSurfaceNode = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularSurface, molecule.MolecularSurface);
               molecularSurfaceNode.MolecularSurface = molecule.MolecularSurface;
               moleculeNode.Nodes.Add(molecularSurfaceNode);

               ModelTreeNode molecularSurfaceShapeNode = this.CreateModelTreeNode(ModelTreeNode.Type.MolecularSurfaceShape, molecularModel.GetMolecularSurfaceShape(index));
               molecularSurfaceShapeNode.MolecularSurfaceShape = molecularModel.GetMolecularSurfaceShape(index);
               molecularSurfaceNode.Nodes.Add(molecularSurfaceShapeNode);

               this.SetupRingSubTree(molecule, moleculeNode);

               this.SetupResidueSubTree(molecule, moleculeNode);
               this.SetupActiveSiteSubTree(molecule, moleculeNode);

               molecule.NameChanged += this.Molecule_NameChanged;
               molecule.MoleculeTypeChanged += Molecule_MoleculeTypeChanged;

               // When visibility changes, these handlers gray or restore the shape nodes together
               // with their parents.
               molecularShapeNode.MolecularShape.VisibleChanged += this.MolecularShape_VisibleChanged;
               molecularSurfaceShapeNode.MolecularSurfaceShape.VisibleChanged += this.MolecularSurfaceShape_VisibleChanged;

               // Expanded here, but CollapseChildren below may close it again for systems with
               // more than three molecules.
               moleculeNode.Expand();
            }
         }
         // The force field and minimizer are added only together with a new system node, so a
         // merge never duplicates them.
         if (!merge)
         {
            if (molecularModel.HasForceField)
            {
               ModelTreeNode forceFieldNode = this.CreateModelTreeNode(ModelTreeNode.Type.ForceField, molecularModel.ForceField);
               forceFieldNode.ForceField = molecularModel.ForceField;
               // Inserted at position 0 so the force field sits above the molecules; the energy
               // minimizer nests under it.
               molecularSystemNode.Nodes.Insert(0, forceFieldNode);

               ModelTreeNode energyMinimizerNode = this.CreateModelTreeNode(ModelTreeNode.Type.EnergyMinimizer, molecularModel.EnergyMinimizer);
               energyMinimizerNode.EnergyMinimizer = molecularModel.EnergyMinimizer;
               forceFieldNode.Nodes.Add(energyMinimizerNode);
            }
         }

         // Example: with 4 molecules, every direct child of the system is collapsed, a force field
         // node included, so only the system level stays open. With 3 or fewer, the molecule nodes
         // stay expanded. On a merge the count is the merged system's total, not the number just
         // added.
         if (molecularModel.MolecularSystem.CountMolecules > 3)
            this.CollapseChildren(molecularSystemNode);

         return molecularSystemNode;
      }
      /// <summary>
      /// For a peptide with an active site, fills one active-site node under the molecule with a
      /// residue node per amino acid. Other molecules, and peptides without an active site, get
      /// nothing. An existing active-site node is cleared and refilled rather than duplicated, so
      /// the method can run again on the same molecule node.
      /// </summary>
      internal void SetupActiveSiteSubTree(Molecule molecule, ModelTreeNode moleculeNode)
      {
         if (molecule is Peptide)
         {
            Peptide peptide = molecule as Peptide;
            ActiveSite activeSite = peptide.ActiveSite;
            if (activeSite != null)
            {
               ModelTreeNode activeSiteNode = this.FindFirstModelTreeNode(moleculeNode, ModelTreeNode.Type.ActiveSite);
               if (activeSiteNode != null)
                  activeSiteNode.Nodes.Clear();
               else
               {
                  activeSiteNode = this.CreateModelTreeNode(ModelTreeNode.Type.ActiveSite, activeSite);
                  moleculeNode.Nodes.Add(activeSiteNode);
               }
               // Assigned in both branches, so a reused node points at the current active-site
               // object.
               activeSiteNode.ActiveSite = activeSite;

               // These residue nodes are newly created and separate from those in the Residues
               // group, even when they carry the same amino acid object.
               for (int acidIndex = 0; acidIndex < activeSite.CountAminoAcids; acidIndex++)
               {
                  AminoAcid acid = activeSite.GetAminoAcid(acidIndex);

                  ModelTreeNode acidNode = this.CreateModelTreeNode(ModelTreeNode.Type.Residue, acid);
                  acidNode.AminoAcid = acid;
                  activeSiteNode.Nodes.Add(acidNode);
               }
            }
         }
      }
      /// <summary>
      /// For peptides only, adds a Residues group node with one residue node per amino acid, in the
      /// peptide's order. Unlike the active site, it always adds a new group rather than reusing an
      /// existing one.
      /// </summary>
      internal void SetupResidueSubTree(Molecule molecule, ModelTreeNode moleculeNode)
      {
         if (molecule is Peptide)
         {
            Peptide peptide = molecule as Peptide;

            ModelTreeNode peptideNode = this.CreateModelTreeNode(ModelTreeNode.Type.Residues, null);
            moleculeNode.Nodes.Add(peptideNode);

            for (int acidIndex = 0; acidIndex < peptide.CountAminoAcids; acidIndex++)
            {
               AminoAcid acid = peptide[acidIndex];

               ModelTreeNode acidNode = this.CreateModelTreeNode(ModelTreeNode.Type.Residue, acid);
               acidNode.AminoAcid = acid;
               peptideNode.Nodes.Add(acidNode);
            }
         }
      }
      /// <summary>
      /// Adds one ring node per ring directly under the molecule node, in the molecule's ring
      /// order.
      /// </summary>
      internal void SetupRingSubTree(Molecule molecule, ModelTreeNode moleculeNode)
      {
         for (int index = 0; index < molecule.CountRings; index++)
         {
            Ring ring = molecule.GetRing(index);

            ModelTreeNode ringNode = this.CreateModelTreeNode(ModelTreeNode.Type.Ring, ring);
            ringNode.Ring = ring;
            moleculeNode.Nodes.Add(ringNode);
         }
      }      
      /// <summary>
      /// Collapses each direct child of treeNode while treeNode itself stays open. The update
      /// bracket gives a single repaint.
      /// </summary>
      internal void CollapseChildren(ModelTreeNode treeNode)
      {
         this.BeginUpdate();
         for (int index = 0; index < treeNode.Nodes.Count; index++)
         {
            TreeNode childNode = treeNode.Nodes[index];
            childNode.Collapse();
         }
         this.EndUpdate();
      }
      /// <summary>
      /// Expands each direct child of treeNode; deeper levels are not expanded by this call.
      /// </summary>
      internal void ExpandChildren(ModelTreeNode treeNode)
      {
         this.BeginUpdate();
         for (int index = 0; index < treeNode.Nodes.Count; index++)
         {
            TreeNode childNode = treeNode.Nodes[index];
            childNode.Expand();
         }
         this.EndUpdate();
      }
      /// <summary>
      /// Sets Enabled on the node and then on every descendant, recursively and in pre-order.
      /// </summary>
      internal void EnableSubTree(ModelTreeNode node, bool enable)
      {
         node.Enabled = enable;

         foreach (TreeNode child in node.Nodes)
         {
            this.EnableSubTree(child as ModelTreeNode, enable);
         }
      }
      /// <summary>
      /// Passes straight through to the view. Each call must be paired with EndUpdate, as
      /// HighlightResidues and CollapseChildren do, or the view stops repainting.
      /// </summary>
      internal void BeginUpdate()
      {
         treeView.BeginUpdate();
      }
      /// <summary>
      /// Removes every system subtree but keeps the root, so RootNode stays valid afterwards.
      /// </summary>
      internal void Clear()
      {
         this.RootNode.Nodes.Clear();
      }
      internal void EndUpdate()
      {
         treeView.EndUpdate();
      }
      #endregion

      #region Utility methods
      /// <summary>
      /// Chooses the caption classifier, the displayed name and four image indices according to the
      /// node type, then gives the node the view's background color. A null model object only
      /// writes a debug line, and the root type is exempt from that. Wherever a grayed icon exists,
      /// it is passed as the third index. Group and shape node types use the constructor overload
      /// that takes no name.
      /// </summary>
      internal ModelTreeNode CreateModelTreeNode(ModelTreeNode.Type nodeType, object modelObject)
      {
         if (modelObject == null)
            if (nodeType != ModelTreeNode.Type.MolecularModels)
               System.Diagnostics.Debug.WriteLine("ModelTree.CreateModelTreeNode: The specified model object is null: " + nodeType.ToString());

         ModelTreeNode node = null;
         switch (nodeType)
         {
            case ModelTreeNode.Type.MolecularModels:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, GetTreeNodeClassifier(nodeType),
                             imageIndexRetort, imageIndexRetort, imageIndexRetort, imageIndexRetort);
               break;
            case ModelTreeNode.Type.MolecularSystem:
               Debug.Assert(modelObject is MolecularSystem,
                  "ModelTree.CreateModelTreeNode: Model object is not a molecular system");
               MolecularSystem molecularSystem = modelObject as MolecularSystem;
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, 
                          GetTreeNodeClassifier(nodeType), molecularSystem.Name,
                          imageIndexStructure, imageIndexStructure, imageIndexStructure, imageIndexStructure);
               break;
            case ModelTreeNode.Type.Molecule:
               Debug.Assert(modelObject is Molecule,
                  "ModelTree.CreateModelTreeNode: Model object is not a molecule");
               Molecule molecule = modelObject as Molecule;

               // Molecule nodes take their subtype, classifier and icons from the molecule type:
               // solvents get the water icons, and every other listed type gets the benzene icons.
               switch (molecule.MoleculeType)
               {
                  case MoleculeType.Molecule:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Molecule,
                                GetMoleculeClassifier(MoleculeType.Molecule),
                                molecule.Name, 
                                   imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
                     break;
                  case MoleculeType.Solvent:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Solvent,
                                GetMoleculeClassifier(MoleculeType.Solvent),
                                molecule.Name,
                                   imageIndexWater, imageIndexWater, imageIndexWaterGrayed, imageIndexWaterGrayed);
                     break;
                  case MoleculeType.Ligand:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Ligand,
                                GetMoleculeClassifier(MoleculeType.Ligand),
                                molecule.Name,
                                   imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
                     break;
                  case MoleculeType.Target:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Target,
                                GetMoleculeClassifier(MoleculeType.Target),
                                molecule.Name,
                                   imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
                     break;
                  case MoleculeType.Peptide:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Peptide,
                                GetMoleculeClassifier(MoleculeType.Peptide),
                                molecule.Name,
                                   imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
                     break;
                  case MoleculeType.Reference:
                     node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.Reference,
                                GetMoleculeClassifier(MoleculeType.Reference),
                                molecule.Name,
                                   imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
                     break;
               }
               break;
            case ModelTreeNode.Type.MolecularShape:
               Debug.Assert(modelObject is MolecularShape3D,
                  "ModelTree.CreateModelTreeNode: Model object is not a molecular shape");
               MolecularShape3D molecularShape = modelObject as MolecularShape3D;

               // Shape icons follow the owning molecule: water for a solvent, benzene for anything
               // else.
               if (molecularShape.Molecule.MoleculeType == MoleculeType.Solvent)
                  node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                             GetTreeNodeClassifier(ModelTreeNode.Type.MolecularShape),
                             imageIndexWater, imageIndexWater, imageIndexWaterGrayed, imageIndexWater);
               else
                  node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                             GetTreeNodeClassifier(ModelTreeNode.Type.MolecularShape),
                             imageIndexBenzene, imageIndexBenzene, imageIndexBenzeneGrayed, imageIndexBenzene);
               break;
            case ModelTreeNode.Type.MolecularSurface:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, 
                          GetTreeNodeClassifier(ModelTreeNode.Type.MolecularSurface), 
                          imageIndexSphere, imageIndexSphere, imageIndexSphereGrayed, imageIndexSphere);
               break;
            case ModelTreeNode.Type.MolecularSurfaceShape:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                          GetTreeNodeClassifier(ModelTreeNode.Type.MolecularSurfaceShape),
                          imageIndexSphere, imageIndexSphere, imageIndexSphereGrayed, imageIndexSphere);
               break;
            case ModelTreeNode.Type.MolecularCalculator:
               Debug.Assert(modelObject is MolecularCalculator<double>,
                  "ModelTree.CreateModelTreeNode: Model object is not a molecular calculator");
               MolecularCalculator<double> molecularCalculator = modelObject as MolecularCalculator<double>;
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                          GetTreeNodeClassifier(ModelTreeNode.Type.MolecularCalculator), molecularCalculator.Name, 
                          imageIndexSum2, imageIndexSum2, imageIndexSum2, imageIndexSum2);
               break;
            case ModelTreeNode.Type.AtomicCalculator:
               Debug.Assert(modelObject is AtomicCalculator<double>,
                  "ModelTree.CreateModelTreeNode: Model object is not an atomic calculator");
               AtomicCalculator<double> atomicCalculator = modelObject as AtomicCalculator<double>;
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                          GetTreeNodeClassifier(ModelTreeNode.Type.AtomicCalculator), atomicCalculator.Name,
                          imageIndexSum2, imageIndexSum2, imageIndexSum2, imageIndexSum2);
               break;
            case ModelTreeNode.Type.ForceField:
               Debug.Assert(modelObject is ForceField,
                  "ModelTree.CreateModelTreeNode: Model object is not a force field");
               ForceField forceField = modelObject as ForceField;
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                         GetTreeNodeClassifier(ModelTreeNode.Type.ForceField), forceField.Name,
                         imageIndexSum, imageIndexSum, imageIndexSum, imageIndexSum);
               break;
            case ModelTreeNode.Type.EnergyMinimizer:
               Debug.Assert(modelObject is EnergyMinimizer,
                  "ModelTree.CreateModelTreeNode: Model object is not an energy minimizer");
               EnergyMinimizer energyMinimizer = modelObject as EnergyMinimizer;
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, 
                          GetTreeNodeClassifier(ModelTreeNode.Type.EnergyMinimizer), energyMinimizer.Name,
                          imageIndexSum, imageIndexSum, imageIndexSum, imageIndexSum);
               break;
            case ModelTreeNode.Type.Residues:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, 
                          GetTreeNodeClassifier(ModelTreeNode.Type.Residues),
                          imageIndexCube, imageIndexCube, imageIndexCube, imageIndexCube);
               break;
            case ModelTreeNode.Type.Residue:
               Debug.Assert(modelObject is AminoAcid,
                  "ModelTree.CreateModelTreeNode: Model object is not an amino acid");
               AminoAcid aminoAcid = modelObject as AminoAcid;
               // A residue's caption comes from the amino acid's PdbCode. Only the fourth icon
               // differs, being the red cube.
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None, 
                          GetTreeNodeClassifier(ModelTreeNode.Type.Residue), aminoAcid.PdbCode,
                          imageIndexCube, imageIndexCube, imageIndexCube, imageIndexCubeRed);
               break;
            case ModelTreeNode.Type.ActiveSite:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                          GetTreeNodeClassifier(ModelTreeNode.Type.ActiveSite),
                          imageIndexActiveSite, imageIndexActiveSite, imageIndexActiveSite, imageIndexActiveSite);
               break;
            case ModelTreeNode.Type.Ring:
               node = new ModelTreeNode(nodeType, ModelTreeNode.SubType.None,
                          GetTreeNodeClassifier(ModelTreeNode.Type.Ring),
                          imageIndexRing, imageIndexRing, imageIndexRing, imageIndexRing);
               break;
         }
         // Requires one of the cases above to have set node; a node or molecule type with no case
         // leaves it null.
         node.BackColor = this.treeView.BackColor;

         return node;
      }
      /// <summary>
      /// Maps a molecule type to the classifier shown on molecule nodes. The type and name change
      /// handlers call it too, so rebuilt captions use the same classifier as at creation. Values
      /// without a case throw ArgumentException.
      /// </summary>
      internal static string GetMoleculeClassifier(MoleculeType moleculeType)
      {
         switch (moleculeType)
         {
            case MoleculeType.Molecule:
               return "MOLECULE";
            case MoleculeType.Solvent:
               return "SOLVENT";
            case MoleculeType.Ligand:
               return "LIGAND";
            case MoleculeType.Target:
               return "TARGET";
            case MoleculeType.Peptide:
               return "PEPTIDE";
            case MoleculeType.Reference:
               return "REFERENCE";
            default:
               throw new ArgumentException("Cannot provide a classifier for the specified molecule type: " + moleculeType.ToString(),
                  "moleculeType");
         }
      }
      /// <summary>
      /// Gives the classifier for each node type. Shape and surface shape both map to SHAPE, both
      /// calculator kinds map to CALCULATOR, and a residue gets an empty string. Node types without
      /// a case throw ArgumentException.
      /// </summary>
      internal static string GetTreeNodeClassifier(ModelTreeNode.Type nodeType)
      {
         switch (nodeType)
         {
            case ModelTreeNode.Type.MolecularModels:
               return "EDITOR";
            case ModelTreeNode.Type.MolecularSystem:
               return "SYSTEM";
            case ModelTreeNode.Type.Molecule:
               return "MOLECULE";
            case ModelTreeNode.Type.MolecularShape:
               return "SHAPE";
            case ModelTreeNode.Type.MolecularSurface:
               return "SURFACE";
            case ModelTreeNode.Type.MolecularSurfaceShape:
               return "SHAPE";
            case ModelTreeNode.Type.MolecularCalculator:
               return "CALCULATOR";
            case ModelTreeNode.Type.AtomicCalculator:
               return "CALCULATOR";
            case ModelTreeNode.Type.ForceField:
               return "FORCEFIELD";
            case ModelTreeNode.Type.EnergyMinimizer:
               return "MINIMIZER";
            case ModelTreeNode.Type.Residues:
               return "RESIDUES";
            case ModelTreeNode.Type.Residue:
               return string.Empty;
            case ModelTreeNode.Type.ActiveSite:
               return "ACTIVE SITE";
            case ModelTreeNode.Type.Ring:
               return "RING";
            default:
               throw new ArgumentException("Cannot provide a classifier for the specified type of tree node: " + nodeType.ToString(),
                  "nodeType");
         }
      }
      #endregion   

      #region Event handling
      /// <summary>
      /// Rebuilds the caption when a molecule's type changes, searching the whole tree for the node
      /// that carries the sender. Only the text changes; the subtype and icons chosen at creation
      /// stay.
      /// </summary>
      private void Molecule_MoleculeTypeChanged(object sender, MoleculeEventArgs e)
      {
         ModelTreeNode node = this.FindModelTreeNode(this.RootNode, sender);
         if (node != null)
            node.Text = ModelTreeNode.CalcText(GetMoleculeClassifier(node.Molecule.MoleculeType), node.Molecule.Name);
      }
      /// <summary>
      /// Rebuilds the caption the same way after a rename; a sender that is not found in the tree
      /// is ignored.
      /// </summary>
      private void Molecule_NameChanged(object sender, EventArgs e)
      {
         ModelTreeNode node = this.FindModelTreeNode(this.RootNode, sender);
         if (node != null)
            node.Text = ModelTreeNode.CalcText(GetMoleculeClassifier(node.Molecule.MoleculeType), node.Molecule.Name);
      }
      /// <summary>
      /// Rebuilds a system node's caption from its current name with the SYSTEM classifier.
      /// </summary>
      private void MolecularSystem_NameChanged(object sender, EventArgs e)
      {
         ModelTreeNode node = this.FindModelTreeNode(this.RootNode, sender);
         if (node != null)
            node.Text = ModelTreeNode.CalcText(GetTreeNodeClassifier(ModelTreeNode.Type.MolecularSystem), 
                           node.MolecularSystem.Name);
      }
      /// <summary>
      /// Grays or restores the shape node and its molecule node together when the shape's
      /// visibility changes. The parent is the molecule node because SetupMolecularSystemSubTree
      /// adds the shape directly under it.
      /// </summary>
      private void MolecularShape_VisibleChanged(object sender, MolecularShape3DEventArgs e)
      {
         System.Diagnostics.Debug.WriteLine("ModelTree.MolecularShape_VisibleChanged: " + e.MolecularShape.Visible.ToString());

         ModelTreeNode molecularShapeNode = this.FindModelTreeNode(RootNode, sender);
         molecularShapeNode.NodeState = molecularShapeNode.MolecularShape.Visible ? ModelTreeNode.State.Normal : ModelTreeNode.State.Grayed;

         ModelTreeNode moleculeNode = molecularShapeNode.Parent as ModelTreeNode;
         moleculeNode.NodeState = molecularShapeNode.MolecularShape.Visible ? ModelTreeNode.State.Normal : ModelTreeNode.State.Grayed;
      }
      /// <summary>
      /// Same behavior for surface shapes: the surface shape node and its parent surface node
      /// switch together between Normal and Grayed, while the molecule node is left unchanged.
      /// </summary>
      private void MolecularSurfaceShape_VisibleChanged(object sender, Space3D.Shape3DEventArgs e)
      {
         System.Diagnostics.Debug.WriteLine("ModelTree.MolecularSurfaceShape_VisibleChanged: " + e.Shape.Visible.ToString());

         ModelTreeNode molecularSurfaceShapeNode = this.FindModelTreeNode(RootNode, sender);
         molecularSurfaceShapeNode.NodeState = molecularSurfaceShapeNode.MolecularSurfaceShape.Visible ? ModelTreeNode.State.Normal : ModelTreeNode.State.Grayed;

         ModelTreeNode molecularSurfaceNode = molecularSurfaceShapeNode.Parent as ModelTreeNode;
         molecularSurfaceNode.NodeState = molecularSurfaceShapeNode.MolecularSurfaceShape.Visible ? ModelTreeNode.State.Normal : ModelTreeNode.State.Grayed;
      }
      #endregion
   }
}
