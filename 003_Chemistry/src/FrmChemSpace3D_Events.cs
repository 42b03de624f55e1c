/*
 * Wires the window's menus to the action methods and keeps the menus in step with the model. Click
 * handlers only delegate, while the opening handlers of the tree context menu and the Tests menu
 * enable, disable and check items using the same Can... checks as the actions. Status-bar helpers
 * map each StatusField to its label and set its text and colour. A test section works with an
 * external program through the HyperChem class; the connectedToHyperChem field, set by the connect
 * test, decides which tests are offered, so a connection has to be made before the get, put and
 * torsion-naming tests.
 */
namespace Chemistry
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Data;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;

  using Base;

  public partial class FrmChemSpace3D: System.Windows.Forms.Form
  {

    //
    // Menu actions
    //

    
    // Compose menu

    
    private void menuItemAddCalculators_Click(object sender, EventArgs e)
    {
      // The click handlers below only forward to action methods, which run their own guard checks.
      AddMolecularCalculator();
    }

    private void menuItemShowHydrogens_Click(object sender, EventArgs e)
    {
      ToggleShowHydrogens();
    }

    private void menuItemHideAll_Click(object sender, EventArgs e)
    {
      HideAll();
    }

    private void menuItemShowAll_Click(object sender, EventArgs e)
    {
      ShowAll();
    }



    private void menuItemCenterAtActiveSite_Click(object sender, EventArgs e)
    {
      CenterAtActiveSite();
    }

    
    // Calculation menu
    
    
    private void menuItemSimilarityRanking_Click(object sender, EventArgs e)
    {
      CalcSimilarityRanking();
    }

    
#region Tree handling events
    
    private void menuItemSaveAs_Click(object sender, EventArgs e)
    {
      FileSaveAs();
    }

    private void menuItemRemove_Click(object sender, EventArgs e)
    {
      RemoveModelElement();
    }
    
    private void menuItemRemoveSolvent_Click(object sender, EventArgs e)
    {
      // Solvent is the only molecule type this menu removes in bulk.
      RemoveMolecules(MoleculeType.Solvent);
    }

    private void menuItemMechanicsActive_Click(object sender, EventArgs e)
    {
      ToggleMechanicsActive();
    }

    private void menuItemMechanicsActiveAll_Click(object sender, EventArgs e)
    {
      // Both mechanics items share one action; the argument selects activation or deactivation.
      SetMechanicsActiveAll(true);
    }
    private void menuItemMechanicsInactiveAll_Click(object sender, EventArgs e)
    {
      SetMechanicsActiveAll(false);
    }

    private void menuItemMechanicsStationary_Click(object sender, EventArgs e)
    {
      ToggleMechanicsStationary();
    }
    
    private void menuItemResiduesHighlight_Click(object sender, EventArgs e)
    {
      ResiduesHighlight();
    }

    private void menuItemResiduesUnhighlight_Click(object sender, EventArgs e)
    {
      ResiduesUnhighlight();
    }

    private void menuItemCollapseChildren_Click(object sender, EventArgs e)
    {
      CollapseChildren();
    }

    private void menuItemExpandChildren_Click(object sender, EventArgs e)
    {
      ExpandChildren();
    }

    /// <summary>
    /// Recomputes every item's Enabled and Checked state each time the menu opens, so the items
    /// match the node selected at that moment.
    /// </summary>
    private void contextMenuStripMMTreeView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // With no node selected (e.g. after a Remove), no menu opens.
      ModelTreeNode modelTreeNode = modelTree.SelectedNode;
      e.Cancel = (modelTreeNode == null);
      if (e.Cancel)
        return;
      
      // Save As is never offered from this menu.
      menuItemSaveAs.Enabled = false;
      
      menuItemRemove.Enabled = CanRemoveModelElement();
      
      menuItemRemoveSolvent.Enabled = CanRemoveMolecules(MoleculeType.Solvent);

      menuItemMechanicsActiveAll.Enabled = CanSetMechanicsActiveAll(true);
      
      menuItemMechanicsInactiveAll.Enabled = CanSetMechanicsActiveAll(false);

      menuItemMechanicsActive.Enabled = CanToggleMechanicsActive();
      // The checked state is read from the editor only when the item is enabled, because the query
      // needs the selected node's molecule; disabled items are shown unchecked.
      menuItemMechanicsActive.Checked = (menuItemMechanicsActive.Enabled ?
        molecularEditor.IsMechanicsActive(modelTreeNode.Molecule) : false);
      
      menuItemMechanicsStationary.Enabled = CanToggleMechanicsStationary();
      // Same pattern: the check mark reflects the molecule's stationary state only while the item
      // is enabled.
      menuItemMechanicsStationary.Checked = (menuItemMechanicsStationary.Enabled ?
        molecularEditor.IsMechanicsStationary(modelTreeNode.Molecule) : false);

      menuItemHideAll.Enabled = CanHideAll();
      
      menuItemShowAll.Enabled = CanShowAll();
      
      menuItemShowHydrogens.Enabled = CanToggleShowHydrogens();
      // Same pattern: the check mark reflects the molecule's hydrogen display only while the item
      // is enabled.
      menuItemShowHydrogens.Checked = (menuItemShowHydrogens.Enabled ?
        molecularEditor.IsShowingHydrogens(modelTreeNode.Molecule) : false);

      menuItemAddCalculators.Enabled = CanAddMolecularCalculator();
      
      menuItemCenterAtActiveSite.Enabled = CanCenterAtActiveSite();
      
      menuItemResiduesHighlight.Enabled = CanResiduesHighlight();
      
      menuItemResiduesUnhighlight.Enabled = CanResiduesUnhighlight();
      
      menuItemCollapseChildren.Enabled = CanCollapseChildren();
      
      menuItemExpandChildren.Enabled = CanExpandChildren();
    }
    #endregion

    #region Status Bar
    /// <summary>
    /// Blanks all five status fields; their colours are left as they were.
    /// </summary>
    private void ClearStatusLabels()
    {
      GetStatusLabel(StatusField.Action).Text = string.Empty;
      GetStatusLabel(StatusField.ResultA).Text = string.Empty;
      GetStatusLabel(StatusField.ResultB).Text = string.Empty;
      GetStatusLabel(StatusField.ResultC).Text = string.Empty;
      GetStatusLabel(StatusField.Method).Text = string.Empty;
    }
    /// <summary>
    /// Maps each StatusField value to its label; an unlisted value yields null.
    /// </summary>
    private ToolStripStatusLabel GetStatusLabel(StatusField statusField)
    {
      switch (statusField)
      {
        case StatusField.Action:
          return statusLabelAction;
        case StatusField.ResultA:
          return statusLabelResultA;
        case StatusField.ResultB:
          return statusLabelResultB;
        case StatusField.ResultC:
          return statusLabelResultC;
        case StatusField.Method:
          return statusLabelMethod;
        default:
          return null;
      }
    }
    /// <summary>
    /// Normal messages are navy, set on every call, so a field that showed a red warning earlier
    /// turns navy again.
    /// </summary>
    private void SetStatusLabelText(StatusField statusField, string text)
    {
      ToolStripStatusLabel statusLabel = GetStatusLabel(statusField);
      statusLabel.ForeColor = Color.Navy;
      statusLabel.Text = text;
    }
    /// <summary>
    /// Warnings always go to the ResultA field, in red.
    /// </summary>
    private void SetStatusLabelWarning(string text)
    {
      ToolStripStatusLabel statusLabel = GetStatusLabel(StatusField.ResultA);
      statusLabel.ForeColor = Color.Red;
      statusLabel.Text = text;
    }
    /// <summary>
    /// Resets the status bar: all fields are cleared, then the force field's name goes into the
    /// Method field when the model has a force field.
    /// </summary>
    private void SetStatusLabelsDefault()
    {
      ClearStatusLabels();
      if (molecularEditor.MolecularModel.HasForceField)
        SetStatusLabelText(StatusField.Method, molecularEditor.MolecularModel.ForceField.Name);
    }
    #endregion

    #region Tests
    /// <summary>
    /// Opens a report in a text editor window owned by this form.
    /// </summary>
    private void ShowReport(String report, string title)
    {
      FrmTextEditor frmTextEditor = new FrmTextEditor();
      frmTextEditor.Text = title;
      frmTextEditor.SetText(report);
      AddOwnedForm(frmTextEditor);
      frmTextEditor.Show();
    }

    /// <summary>
    /// Connecting is offered only while unconnected; the get, put and torsion-naming tests are
    /// offered only while connected.
    /// </summary>
    private bool CanTestHyperChemConnect()
    {
      return !connectedToHyperChem;
    }
    
    private bool CanTestHyperChemGetMolecularSystem()
    {
      return connectedToHyperChem;
    }
    
    private bool CanTestHyperChemPutMolecularSystem()
    {
      return connectedToHyperChem;
    }

    private bool CanTestHyperChemNameRotatableTorsions()
    {
      return connectedToHyperChem;
    }



    /// <summary>
    /// Connects to the external program, starting its process first when no process with the
    /// expected name is running. On success the flag that enables the other tests is set and the
    /// menu item is checked; a failed connect shows an error, and exceptions are reported with
    /// their text. The cursor is restored in finally.
    /// </summary>
    private void TestHyperChemConnect()
    {
      try
      {
        if (CanTestHyperChemConnect())
        {
          this.Refresh();
          ShowCursor(Cursors.WaitCursor);

          bool start = true;
          // Start HyperChem client first
          System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("chem");
          if (processes.Length == 0)
          {
            System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();
            procStartInfo.FileName = @"C:\Hyper80\Program\chem.exe";
            procStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            System.Diagnostics.Process proc = System.Diagnostics.Process.Start(procStartInfo);
            proc.WaitForExit(5000);
            start = (proc != null);
          }

          if (start)
          {
            connectedToHyperChem = HyperChem.Connect();
            if (connectedToHyperChem)
            {
              menuItemTestHyperChemConnect.Checked = true;
              SetStatusLabelText(StatusField.Action, SActionTestConnectToHyperChem);
            }
            else
              MessageHandler.Error(this, SErrorTestConnectToHyperChemFailed, this.Text);
          }
        }
      }
      catch (Exception exception)
      {
        MessageHandler.Error(this, SErrorTestConnectToHyperChem + exception.Message, this.Text);
      }
      finally
      {
        RestoreCursor();
      }
    }

    /// <summary>
    /// Reads the external program's molecular system into a new MolecularSystem and passes it to
    /// CreateMolecularModel.
    /// </summary>
    private void TestHyperChemGetMolecularSystem()
    {
      if (CanTestHyperChemGetMolecularSystem())
      {
        this.Refresh();
        ShowCursor(Cursors.WaitCursor);
        MolecularSystem hyperChemSystem = new MolecularSystem();
        hyperChemSystem.HyperChemGet();
        CreateMolecularModel(hyperChemSystem);
        SetStatusLabelText(StatusField.Action, SActionTestHyperChemGet);
        RestoreCursor();
      }
      else
        MessageHandler.Information(this, SHintTestNotConnectedToHyperChem, this.Text);
    }

    /// <summary>
    /// Sends the editor's current molecular system to the connected program.
    /// </summary>
    private void TestHyperChemPutMolecularSystem()
    {
      if (CanTestHyperChemPutMolecularSystem())
      {
        MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
        molecularSystem.HyperChemPut(true);
        SetStatusLabelText(StatusField.Action, SActionTestHyperChemPut);
      }
      else
        MessageHandler.Information(this, SHintTestNotConnectedToHyperChem, this.Text);
    }
    
    /// <summary>
    /// For each molecule of the current system, writes that molecule alone to a .hin file, has the
    /// external program open and optimize it, and writes the result back to the same file. This
    /// test checks the connection flag directly and does nothing when unconnected.
    /// </summary>
    private void TestHyperChemBuildModels()
    {
      if (connectedToHyperChem)
      {
        MolecularSystem molecularSystem = new MolecularSystem();
        MolecularSystem molecularSystemToHyperChem = molecularEditor.MolecularModel.MolecularSystem;
        for (int i = 0; i < molecularSystemToHyperChem.CountMolecules; i++)
        {
          Molecule molecule = molecularSystemToHyperChem[i];
          // One scratch system is reused, cleared and refilled, so each file holds exactly one
          // molecule.
          molecularSystem.Clear();
          molecularSystem.Add(molecule);
          // File names use the 1-based molecule index; for example, a molecule named Benzene at
          // index 0 gives Benzene_1.hin. The path is relative, so the file is written to the
          // process's current directory.
          string fileName = molecule.Name + @"_" + (i + 1).ToString() + ".hin";
          HinFile fileHin = new HinFile(fileName);
          fileHin.Open(ChemicalObjectStore.OpenMode.Write);
          fileHin.Save(molecularSystem);
          fileHin.Close();
          HyperChem.OpenFile(fileName);
          HyperChem.DoOptimization();
          HyperChem.WriteFile(fileName);
        }
      }
    }
    
    /// <summary>
    /// Gives every rotatable torsion of the system a named selection in the external program,
    /// numbered T1, T2 and so on across all molecules. Example: two rotatable torsions in the first
    /// molecule and one in the second give T1 and T2 in the first and T3 in the second.
    /// </summary>
    private void TestHyperChemNameRotatableTorsions()
    {
      if (CanTestHyperChemNameRotatableTorsions())
      {
        MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
        int torsionNumber = 1;
        for (int i = 0; i < molecularSystem.CountMolecules; i++)
        {
          Molecule molecule = molecularSystem[i];
          for (int j = 0; j < molecule.CountDeterministicBondTorsions; j++)
          {
            // Only rotatable torsions among the deterministic ones are named; the others do not
            // advance the counter.
            if (molecule.IsRotatableBondTorsion(j))
            {
              BondTorsion bondTorsion = molecule.GetBondTorsion(j);
              // The selection is cleared first so each name covers just the four torsion atoms,
              // which are selected by atom Id and 1-based molecule number.
              HyperChem.SelectNone();
              HyperChem.SelectAtom(bondTorsion.AtomA.Id, i + 1);
              HyperChem.SelectAtom(bondTorsion.AtomB.Id, i + 1);
              HyperChem.SelectAtom(bondTorsion.AtomC.Id, i + 1);
              HyperChem.SelectAtom(bondTorsion.AtomD.Id, i + 1);
              HyperChem.NameSelection(@"T" + torsionNumber.ToString());
              torsionNumber++;
            }
          }
        }
        SetStatusLabelText(StatusField.Action, SActionTestHyperChemNameRotatableTorsions);
      }
      else
        MessageHandler.Information(this, SHintTestNotConnectedToHyperChem, this.Text);
    }
    
    /// <summary>
    /// For each .hin file in the diatomic test folder, optimizes the file in the external program
    /// and compares the nonbonded energy and half of the two-atom selection value with the
    /// element's epsilon and van der Waals radius, listing one row per file. It connects first when
    /// no connection exists.
    /// </summary>
    private void TestHyperChemNonBondedDefaultParams()
    {
      // Definition of nonbonded interaction parameters
      if (!connectedToHyperChem)
        TestHyperChemConnect();
      StringBuilder report = new StringBuilder();
      report.AppendLine("E(vdW)\t\tepsilon\t\trAB\t\trStar\t\tElement");
      string testDir = Path.Combine(testDirectory, @"EnergyCalculation\DiAtomic");
      string[] fileNames = Directory.GetFiles(testDir, @"*.hin");
      for (int i = 0; i < fileNames.Length; i++)
      {
        HyperChem.OpenFile(fileNames[i]);
        HyperChem.SelectNone();
        HyperChem.DoOptimization();
        double hClbAB = HyperChem.NonBondEnergy();
        // The element is taken from atom 1 of molecule 1; the two atoms selected next are atom 1
        // of molecule 1 and atom 1 of molecule 2.
        PeriodicTable.Element element = (PeriodicTable.Element)HyperChem.GetAtomicNumber(1, 1);
        HyperChem.SelectAtom(1, 1);
        HyperChem.SelectAtom(1, 2);
        double rAB = HyperChem.SelectionValue() / 2.0;
        double rVdW = ChemicalData.GetAtomicRadius(element, ChemicalData.AtomicRadiusSet.VanDerWaals);
        double epsilon = AmberParams.GetEpsilon(new Atom(element));
        // The row text is built before the energy is made positive, so the report shows the signed
        // energy.
        string info = hClbAB.ToString(@"f4") + "\t\t" + epsilon.ToString(@"f4") + "\t\t" + rAB.ToString(@"f4") + "\t\t" + rVdW.ToString(@"f4")
          + "\t\t" + element.ToString();
        hClbAB = System.Math.Abs(hClbAB);
        // A row gets a trailing x when either value falls outside the 0.0001 tolerance. Example:
        // an energy of -0.1 against an epsilon of 0.1 matches after Abs, so that row is not
        // marked.
        if (!Mathematics.MathExt.IsDifferenceNearZero(hClbAB, epsilon, 0.0001) ||
          !Mathematics.MathExt.IsDifferenceNearZero(rAB, rVdW, 0.0001))
          report.AppendLine(info + "\tx");
        else
          report.AppendLine(info);
      }

      ShowReport(report.ToString(), @"HyperChem nonbonded default parameters");
    }
    
    private void menuItemTestHyperChemConnect_Click(object sender, EventArgs e)
    {
      TestHyperChemConnect();
    }

    private void menuItemTestHyperChemGetMolecularSystem_Click(object sender, EventArgs e)
    {
      TestHyperChemGetMolecularSystem();
    }

    private void menuItemTestHyperChemPutMolecularSystem_Click(object sender, EventArgs e)
    {
      TestHyperChemPutMolecularSystem();
    }

    private void menuItemTestHyperChemNameRotatableTorsions_Click(object sender, EventArgs e)
    {
      TestHyperChemNameRotatableTorsions();
    }
    
    private void menuItemTestHyperChemBuildModels_Click(object sender, EventArgs e)
    {
      TestHyperChemBuildModels();
    }

    private void menuItemTestHyperChemNonBondedDefaultParams_Click(object sender, EventArgs e)
    {
      TestHyperChemNonBondedDefaultParams();
    }

    /// <summary>
    /// Refreshes the enabled state of the four connection-dependent test items each time the Tests
    /// menu opens.
    /// </summary>
    private void menuItemTests_DropDownOpening(object sender, EventArgs e)
    {
      menuItemTestHyperChemConnect.Enabled = CanTestHyperChemConnect();
      menuItemTestHyperChemGetMolecularSystem.Enabled = CanTestHyperChemGetMolecularSystem();
      menuItemTestHyperChemPutMolecularSystem.Enabled = CanTestHyperChemPutMolecularSystem();
      menuItemTestHyperChemNameRotatableTorsions.Enabled = CanTestHyperChemNameRotatableTorsions();
    }

    /// <summary>
    /// Aligns each molecule of the current system to the origin. The pivot path finds three pivot
    /// atoms, selects them in the view by their device coordinates and aligns the molecule on them,
    /// and it reports an error for a molecule without pivot atoms.
    /// </summary>
    private void menuItemTestEditAlignToOrigin_Click(object sender, EventArgs e)
    {
      MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
    
      bool dumpAtoms = false;
      for (int m = 0; m < molecularSystem.CountMolecules; m++)
      {
        Molecule molecule = molecularSystem[m];
        if (dumpAtoms)
        {
          Atom[] pivots = new Atom[3];
          bool foundPivotAtoms = MolecularAligner.FindPivotAtoms(molecule, pivots, false);
          if (foundPivotAtoms)
          {
            molecularEditor.Select(pivots[0].XDevice, pivots[0].YDevice);
            molecularEditor.Select(pivots[1].XDevice, pivots[1].YDevice);
            molecularEditor.Select(pivots[2].XDevice, pivots[2].YDevice);
            MolecularAligner.AlignToOrigin(molecule, pivots[0], pivots[1], pivots[2]);
          }
          else
            MessageHandler.Error(this, @"No pivot atoms found for molecule: " + molecule.Name, this.Name);
        }
        else
          molecule.AlignToOrigin();
      }
    }
    
    /// <summary>
    /// Adds hydrogens and then computes their 3D coordinates, in that order; this runs only when
    /// the system holds exactly one molecule and does nothing otherwise.
    /// </summary>
    private void menuItemTestBuildAddHydrogens_Click(object sender, EventArgs e)
    {
      MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
      if (molecularSystem.CountMolecules == 1)
      {
        Molecule molecule = molecularSystem[0];
        MolecularModeller.AddHydrogens(molecule);
        MolecularModeller.CalculateHydrogenCoordinates3D(molecule);
      }
    }
    
    #endregion // Tests
  }
}
