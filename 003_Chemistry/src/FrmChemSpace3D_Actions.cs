/*
 * Implements the calculation and model-tree actions of the 3D chemistry window, each started from
 * a menu handler. Most actions share one shape: a matching Can... check gates the action, the work
 * goes to the molecular editor and, where the tree changes, to the model tree, and then the action
 * status label is set. Any exception becomes an error message made of the action's error prefix
 * and the exception text. Most actions work on the tree's selected node, so their result depends
 * on the selection current when they are invoked. The similarity ranking builds a text report and
 * opens it in an owned text editor window.
 */
namespace Chemistry
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Windows.Forms;

  using Mathematics;
  using Chemistry;
  using Base;


  public partial class FrmChemSpace3D: System.Windows.Forms.Form
  {

    // Actions: calculation
    

    void CalcSimilarityRanking()
    {
      // Ranks the molecules of the current system by similarity under five descriptors and shows
      // one report, with a section per descriptor headed by the descriptor's name. The wait cursor
      // is restored in the finally block, so it is reset when the calculation throws as well.
      if (CanCalcSimilarityRanking())
      {
        try
        {
          SetStatusLabelText(StatusField.Action, SActionCalcSimilarityRanking);
          // Repaints the form so the new status text is visible before the long calculation blocks
          // the UI thread.
          this.Refresh();
          ShowCursor(Cursors.WaitCursor);
          // The molecular system behind the editor's current model supplies both the molecules to
          // rank and the report window's title.
          MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
          // Make a copy of molecules
          var molecules = new System.Collections.Generic.List<Molecule>(molecularSystem.GetMolecules());
          // Becomes true only when a Reference molecule exists, and tells the ranker that index 0
          // holds that reference. Example: [A, B(Reference), C] becomes [B, A, C] with first =
          // true; with no Reference molecule the order is unchanged and first stays false.
          bool first = false;
          // Move the first depot molecule to the front
          for (int i = 0; i < molecules.Count; i++)
          {
            if (molecules[i].MoleculeType == MoleculeType.Reference)
            {
              first = true;
              Molecule moleculeDepot = molecules[i];
              molecules.Remove(moleculeDepot);
              molecules.Insert(0, moleculeDepot);
              // Stops at the first Reference molecule, so any later Reference molecules keep their
              // positions.
              break;
            }
          }          
          bool combined = false;
          if (combined)
          {
            StringBuilder report = new StringBuilder();
            SimilarityRanker similarityRanker = new SimilarityRanker();
            
            similarityRanker.SimilarityDescriptor = SimilarityDescriptor.Usr3D;
            IList<SimilarityCompareResult> resultListShape = similarityRanker.CalcSimilarityRanking(molecules, first, false, new List<Vector<double>>());
            similarityRanker.SimilarityDescriptor = SimilarityDescriptor.Ardf3D;
            IList<SimilarityCompareResult> resultListAtomAtom = similarityRanker.CalcSimilarityRanking(molecules, first, false, new List<Vector<double>>());
            
            for (int i = 0; i < resultListShape.Count; i++)
            {
              double shapeValue = resultListShape[i].CompareValue;
              double atomatomValue = resultListAtomAtom[i].CompareValue;
              double combinedValue = shapeValue * atomatomValue * 100;
              report.AppendLine(resultListShape[i].MoleculeA.Name + @"/" + resultListShape[i].MoleculeB.Name 
                + "\t\t" + shapeValue.ToString("F4") + "\t" + atomatomValue.ToString("F4") + "\t" + combinedValue.ToString("F4"));
            }        

            FrmTextEditor frmTextEditor = new FrmTextEditor();
            frmTextEditor.Text = @"Combined Similarity Scores - " + molecularSystem.Name;
            frmTextEditor.SetText(report.ToString());
            AddOwnedForm(frmTextEditor);
            frmTextEditor.Show();
          }
          else
          {        
            StringBuilder report = new StringBuilder();
            // Descriptors are ranked in this order, which is also the order of their sections in
            // the report.
            SimilarityDescriptor[] similarityDescriptorsToCalc = new SimilarityDescriptor[] {
              SimilarityDescriptor.Usr3D,
              SimilarityDescriptor.Vib2D,
              SimilarityDescriptor.Toto2D,
              SimilarityDescriptor.Ardf3D,
              SimilarityDescriptor.Dpsm3D };
            foreach (SimilarityDescriptor similarityDescriptor in similarityDescriptorsToCalc)
            {
              // A new ranker is created for each descriptor, and every run gets the same reordered
              // molecule list and first flag.
              SimilarityRanker similarityRanker = new SimilarityRanker();
              similarityRanker.SimilarityDescriptor = similarityDescriptor;
              // An empty list with room for one entry per molecule is handed to each ranking run.
              List<Mathematics.Vector<double>> descriptorVectors = new List<Mathematics.Vector<double>>(molecules.Count);
              IList<SimilarityCompareResult> resultList = similarityRanker.CalcSimilarityRanking(molecules, first, true, descriptorVectors);
              report.Append(similarityDescriptor.ToString() + "\n");
              report.Append(similarityRanker.WriteSimilarityRanking(resultList));
              report.Append("\n\n");
            }
            
            // AddOwnedForm ties the report window to this form, so it is minimized and closed
            // together with it, while Show keeps both windows usable.
            FrmTextEditor frmTextEditor = new FrmTextEditor();
            frmTextEditor.Text = @"Similarity Ranking - " + molecularSystem.Name;
            frmTextEditor.SetText(report.ToString());
            AddOwnedForm(frmTextEditor);
            frmTextEditor.Show();
          }
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorCalcSimilarityRanking + exception.Message, this.Text);
        }
        finally
        {
          RestoreCursor();
        }
      }
    }

    
    // Actions: tree
    
    void CenterAtActiveSite()
    {
      // Centers the view on the active site of the molecule held by the selected tree node.
      if (CanCenterAtActiveSite())
      {
        try
        {
          molecularEditor.CenterAtActiveSite(modelTree.SelectedNode.Molecule);
          SetStatusLabelText(StatusField.Action, SActionCenterAtActiveSite);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorCenterAtActiveSite + exception.Message, this.Text);
        }
      }
    }

    void CollapseChildren()
    {
      if (CanCollapseChildren())
      {
        try
        {
          // Collapses the subtree below the selected node; the model tree does the folding itself.
          ModelTreeNode modelTreeNode = modelTree.SelectedNode;
          modelTree.CollapseChildren(modelTreeNode);
          SetStatusLabelText(StatusField.Action, SActionCollapseChildren);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorCollapseChildren + exception.Message, this.Text);
        }
      }
    }

    void ExpandChildren()
    {
      if (CanExpandChildren())
      {
        try
        {
          // Expands the subtree below the selected node; the model tree does the unfolding itself.
          ModelTreeNode modelTreeNode = modelTree.SelectedNode;
          modelTree.ExpandChildren(modelTreeNode);
          SetStatusLabelText(StatusField.Action, SActionExpandChildren);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorExpandChildren + exception.Message, this.Text);
        }
      }
    }

    /// <summary>
    /// One action serves both directions: the active flag goes to the guard and to the editor
    /// alike, so the menu's enabled state and the action follow the same rule.
    /// </summary>
    void SetMechanicsActiveAll(bool active)
    {
      if (CanSetMechanicsActiveAll(active))
      {
        try
        {
          molecularEditor.SetMechanicsActiveAll(active);
          SetStatusLabelText(StatusField.Action, SActionSetMechanicsActiveAll);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorSetMechanicsActiveAll + exception.Message, this.Text);
        }
      }
    }
    
    /// <summary>
    /// Flips the mechanics-active state of the selected molecule only; the context menu shows the
    /// current state as a check mark.
    /// </summary>
    void ToggleMechanicsActive()
    {
      if (CanToggleMechanicsActive())
      {
        try
        {
          molecularEditor.ToggleMechanicsActive(modelTree.SelectedNode.Molecule);
          SetStatusLabelText(StatusField.Action, SActionToggleMechanicsActive);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorToggleMechanicsActive + exception.Message, this.Text);
        }
      }
    }

    /// <summary>
    /// Flips the stationary state of the selected molecule only; the context menu shows the current
    /// state as a check mark.
    /// </summary>
    void ToggleMechanicsStationary()
    {
      if (CanToggleMechanicsStationary())
      {
        try
        {
          molecularEditor.ToggleMechanicsStationary(modelTree.SelectedNode.Molecule);
          SetStatusLabelText(StatusField.Action, SActionToggleMechanicsStationary);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorToggleMechanicsStationary + exception.Message, this.Text);
        }
      }
    }

    /// <summary>
    /// Removes the selected molecule or calculator from both the tree and the molecular model; any
    /// other node type does nothing. The node is captured before removal, so its Molecule or
    /// MolecularCalculator can still be read after the tree drops it.
    /// </summary>
    void RemoveModelElement()
    {
      if (CanRemoveModelElement())
      {
        ModelTreeNode modelTreeNode = modelTree.SelectedNode;
        if (modelTreeNode.NodeType == ModelTreeNode.Type.Molecule)
        {
          try
          {
            modelTree.RemoveNode(modelTreeNode);
            molecularEditor.RemoveFromMolecularModel(modelTreeNode.Molecule);
            // Resetting the status fields clears them and then puts the force field's name back
            // into the method field.
            SetStatusLabelsDefault();
            SetStatusLabelText(StatusField.Action, SActionRemoveMolecule);
          }
          catch (Exception exception)
          {
            MessageHandler.Error(this, SErrorRemoveMolecule + exception.Message, this.Text);
          }
        }

        if (modelTreeNode.NodeType == ModelTreeNode.Type.MolecularCalculator)
        {
          try
          {
            modelTree.RemoveNode(modelTreeNode);
            molecularEditor.RemoveFromMolecularModel(modelTreeNode.MolecularCalculator);
            // A calculator may have an owned window, which is closed together with the model
            // element.
            CloseOwnedCalculatorForm(modelTreeNode.MolecularCalculator);
            SetStatusLabelsDefault();
            SetStatusLabelText(StatusField.Action, SActionRemoveCalculator);
          }
          catch (Exception exception)
          {
            MessageHandler.Error(this, SErrorRemoveCalculator + exception.Message, this.Text);
          }
        }
      }
    }

    /// <summary>
    /// Removes every molecule of the given type, such as Solvent from the context menu, both from
    /// the model and from under the selected system node. The assertion states that precondition
    /// and is checked only in debug builds.
    /// </summary>
    void RemoveMolecules(MoleculeType moleculeType)
    {
      if (CanRemoveMolecules(moleculeType))
      {
        try
        {
          ModelTreeNode modelTreeNode = modelTree.SelectedNode;
          System.Diagnostics.Debug.Assert(modelTreeNode.NodeType == ModelTreeNode.Type.MolecularSystem,
            "Removing molecules affords a selected tree node of type ModelTreeNodeType.MolecularSystem");       
          molecularEditor.RemoveFromMolecularModel(moleculeType);
          modelTree.RemoveNodes(modelTreeNode, moleculeType);
          SetStatusLabelsDefault();
          // The model tree's classifier text for the type names what was removed.
          SetStatusLabelText(StatusField.Action, @"Removed molecules of type " + ModelTree.GetMoleculeClassifier(moleculeType));
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, @"Error while removing molecules of type "
            + ModelTree.GetMoleculeClassifier(moleculeType) + @": " + exception.Message, Text);
        }
      }
    }
    /// <summary>
    /// Highlights residues in the tree and in the view. The selected node sits under a molecule
    /// node, whose Molecule is read from the parent; a Residues node highlights all amino acids,
    /// and any other node type highlights only those of the active site.
    /// </summary>
    void ResiduesHighlight()
    {
      if (CanResiduesHighlight())
      {
        try
        {
          ModelTreeNode modelTreeNode = modelTree.SelectedNode;
          ModelTreeNode molecularNode = modelTree.SelectedNode.Parent as ModelTreeNode;
          modelTree.HighlightResidues(modelTreeNode, true);
          if (modelTreeNode.NodeType == ModelTreeNode.Type.Residues)
            molecularEditor.HighlightAminoAcids(molecularNode.Molecule, true);
          else
            molecularEditor.HighlightActiveSiteAminoAcids(molecularNode.Molecule, true);
          SetStatusLabelText(StatusField.Action, SActionHighlightResidues);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorHighlightResidues + exception.Message, this.Text);
        }
      }
    }

    /// <summary>
    /// Mirror of ResiduesHighlight with false, undoing the same tree and view highlights.
    /// </summary>
    void ResiduesUnhighlight()
    {
      if (CanResiduesUnhighlight())
      {
        try
        {
          ModelTreeNode modelTreeNode = modelTree.SelectedNode;
          ModelTreeNode molecularNode = modelTree.SelectedNode.Parent as ModelTreeNode;
          modelTree.HighlightResidues(modelTreeNode, false);
          if (modelTreeNode.NodeType == ModelTreeNode.Type.Residues)
            molecularEditor.HighlightAminoAcids(molecularNode.Molecule, false);
          else
            molecularEditor.HighlightActiveSiteAminoAcids(molecularNode.Molecule, false);
          SetStatusLabelText(StatusField.Action, SActionUnhighlightResidues);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorUnhighlightResidues + exception.Message, this.Text);
        }
      }
    }

    /// <summary>
    /// Toggles hydrogen display for the selected molecule; the context menu shows the current state
    /// as a check mark.
    /// </summary>
    void ToggleShowHydrogens()
    {
      if (CanToggleShowHydrogens())
      {
        try
        {
          molecularEditor.ToggleShowHydrogens(modelTree.SelectedNode.Molecule);
          SetStatusLabelText(StatusField.Action, SActionToggleShowHydrogens);
        }
        catch (Exception exception)
        {
          MessageHandler.Error(this, SErrorToggleShowHydrogens + exception.Message, this.Text);
        }
      }
    }
    
    /// <summary>
    /// Hides every molecule of the selected system: their tree nodes are unhighlighted first, then
    /// the editor hides the molecules. It acts only when the selected node is a system node; other
    /// node types do nothing.
    /// </summary>
    void HideAll()
    {
      ModelTreeNode modelTreeNode = modelTree.SelectedNode;
      if (modelTreeNode.NodeType == ModelTreeNode.Type.MolecularSystem)
      {
        // Hack: hide all molecular nodes while suppressing all update events then update again
        modelTree.BeginUpdate();        
        // Only direct children of the system node are visited, and only those of type Molecule.
        foreach (ModelTreeNode molecularNode in modelTreeNode.Nodes)
        {
          if (molecularNode.NodeType == ModelTreeNode.Type.Molecule)
          {
            modelTree.UnhighlightNode(molecularNode);
            Molecule molecule = molecularNode.Molecule;
          }
        }
        modelTree.EndUpdate();
        // The view is changed after the tree's batched update has ended.
        molecularEditor.HideAll(modelTreeNode.MolecularSystem);
      }
    }

    /// <summary>
    /// Counterpart of HideAll: the molecule nodes are highlighted to mark them as shown, then the
    /// editor shows every molecule of the system.
    /// </summary>
    void ShowAll()
    {
      ModelTreeNode modelTreeNode = modelTree.SelectedNode;
      if (modelTreeNode.NodeType == ModelTreeNode.Type.MolecularSystem)
      {
        // Hack: show all molecular nodes while suppressing all update events then update again
        modelTree.BeginUpdate();        
        foreach (ModelTreeNode molecularNode in modelTreeNode.Nodes)
        {
          if (molecularNode.NodeType == ModelTreeNode.Type.Molecule)
          {
            modelTree.HighlightNode(molecularNode);
            Molecule molecule = molecularNode.Molecule;
          }
        }
        modelTree.EndUpdate();
        molecularEditor.ShowAll(modelTreeNode.MolecularSystem);
      }
    }
  }
}
