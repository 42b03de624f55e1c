/*
 * Runs the Edit, View, Build and Compute menus of the 3D chemistry form against the shared
 * molecularEditor and its MolecularModel. Most commands come in three parts: a Can predicate, an
 * action method that checks that predicate again before calling the editor, and a click handler
 * that only forwards to the action. Each DropDownOpening handler re-evaluates the same predicates
 * to set Enabled and Checked whenever its menu opens. Many editing predicates also refuse while
 * IsChemSpaceExplorer3DOpen() is true. Compute methods write energies into the ResultA, ResultB
 * and ResultC status fields, and geometry optimization shares the optimizationRunning,
 * optimizationCanceled and inhibitRedisplay flags with the rest of the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Base;

namespace Chemistry
{
    /// <summary>
    /// Form for ChemSpace3D
    /// </summary>
    public partial class FrmChemSpace3D : Form, IMolecularMechanics
    {
        /// <summary>
        /// Each predicate here serves two callers: its action method and its menu's DropDownOpening
        /// handler. Changing one therefore changes both whether the command runs and whether its
        /// menu item is enabled.
        /// </summary>
        private bool CanEditCreateActiveSite()
        {
            return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanCreateActiveSite();
        }
        /// <summary>
        /// Centering and both align commands need only at least one molecule in the model. Unlike
        /// the selection commands below, they are not blocked while the 3D explorer is open.
        /// </summary>
        private bool CanEditCenter() { return molecularEditor.MolecularModel.CountMolecules > 0; }
        private bool CanEditAlignMoleculesInSpace() { return molecularEditor.MolecularModel.CountMolecules > 0; }
        private bool CanEditAlignMoleculesToOrigin() { return molecularEditor.MolecularModel.CountMolecules > 0; }
        private bool CanEditComplementSelections() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanToggleSelections(); }
        /// <summary>
        /// Copy Image is always available, even on an empty model, because it only captures
        /// whatever the editor control currently shows.
        /// </summary>
        private bool CanEditCopyImage() { return true; }
        private bool CanEditSelectRotatableBonds() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanSelectRotatableBonds(); }
        private bool CanEditSelectRings() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanSelectRings(); }
        private bool CanEditSelectAll() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanSelectAll(); }
        /// <summary>
        /// The selection level can change whenever a molecule exists, unless the explorer is open.
        /// This asks the model's molecule count rather than the editor.
        /// </summary>
        private bool CanEditSetSelectLevel() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.MolecularModel.CountMolecules > 0; }
        /// <summary>
        /// The marker is passed straight to the editor, so each AtomMarkers value gets its own
        /// enabled state. The menus in this form only use AtomMarkers.Pivot.
        /// </summary>
        private bool CanEditMarkAtoms(AtomMarkers marker) { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanMarkAtoms(marker); }
        private bool CanEditUnmarkAtoms(AtomMarkers marker) { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanUnmarkAtoms(marker); }
        private bool CanEditUnselectAll() { return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanUnselectAll(); }

        /// <summary>
        /// Unlike the other edit actions, this calls the form's own CreateActiveSite rather than a
        /// molecularEditor method. The status text is set only after that call returns, so a
        /// failure leaves the previous action text and shows an error box instead.
        /// </summary>
        private void EditCreateActiveSite()
        {
            try
            {
                // Checking the predicate again means a call that arrives while the command is not
                // allowed does nothing and reports nothing, whatever the menu showed.
                if (CanEditCreateActiveSite())
                {
                    CreateActiveSite();
                    SetStatusLabelText(StatusField.Action, SActionEditCreateActiveSite);
                }
            }
            catch (Exception ex)
            {
                // The message is the command's error prefix followed by the exception text, shown
                // with the form's title as the caption.
                MessageHandler.Error(this, SErrorEditCreateActiveSite + ex.Message, Text, true);
            }
        }
        private void EditComplementSelections()
        {
            try
            {
                if (CanEditComplementSelections())
                {
                    // Toggling inverts the current selection, so the previously selected items
                    // become unselected and the rest become selected.
                    molecularEditor.ToggleSelections();
                    SetStatusLabelText(StatusField.Action, SActionEditComplementSelections);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditComplementSelections + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Renders the editor's visible client area into a bitmap of the same size and places it on
        /// the clipboard in the Bitmap format.
        /// </summary>
        private void EditCopyImage()
        {
            try
            {
                if (CanEditCopyImage())
                {
                    // This Graphics serves only to give the new bitmap the resolution of the
                    // editor's screen surface, through the Bitmap(width, height, Graphics)
                    // constructor.
                    System.Drawing.Graphics graphics = molecularEditor.CreateGraphics();
                    Bitmap image = new Bitmap(molecularEditor.ClientRectangle.Width, molecularEditor.ClientRectangle.Height, graphics);
                    // ClientRectangle starts at 0,0 and matches the bitmap's size, so the drawing
                    // fills the whole image. For example, a 640×480 client area gives a 640×480
                    // bitmap.
                    molecularEditor.DrawToBitmap(image, molecularEditor.ClientRectangle);
                    Clipboard.SetData(DataFormats.Bitmap, image);
                    image.Dispose();
                    SetStatusLabelText(StatusField.Action, SActionEditCopyImage);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditCopyImage + ex.Message, Text, true);
            }
        }
        private void EditAlignMoleculesInSpace()
        {
            try
            {
                if (CanEditAlignMoleculesInSpace())
                {
                    molecularEditor.AlignMoleculesInSpace();
                    SetStatusLabelText(StatusField.Action, SActionEditAlignMoleculesInSpace);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditAlignMoleculesInSpace + ex.Message, Text, true);
            }
        }
        private void EditAlignMoleculesToOrigin()
        {
            try
            {
                if (CanEditAlignMoleculesToOrigin())
                {
                    molecularEditor.AlignMoleculesToOrigin();
                    SetStatusLabelText(StatusField.Action, SActionEditAlignMoleculesToOrigin);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditAlignMoleculesToOrigin + ex.Message, Text, true);
            }
        }
        private void EditCenter()
        {
            try
            {
                if (CanEditCenter())
                {
                    molecularEditor.CenterMolecularSystem();
                    SetStatusLabelText(StatusField.Action, SActionEditCenter);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditCenter + ex.Message, Text, true);
            }
        }
        private void EditSelectAll()
        {
            try
            {
                if (CanEditSelectAll())
                {
                    molecularEditor.SelectAll();
                    SetStatusLabelText(StatusField.Action, SActionEditSelectAll);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditSelectAll + ex.Message, Text, true);
            }
        }
        private void EditSelectRotatableBonds()
        {
            try
            {
                if (CanEditSelectRotatableBonds())
                {
                    molecularEditor.SelectRotatableBonds();
                    SetStatusLabelText(StatusField.Action, SActionEditSelectRotatableBonds);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditSelectRotatableBonds + ex.Message, Text, true);
            }
        }
        private void EditSelectRings()
        {
            try
            {
                if (CanEditSelectRings())
                {
                    molecularEditor.SelectRings();
                    SetStatusLabelText(StatusField.Action, SActionEditSelectRings);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditSelectRings + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Nothing happens when the requested level equals the current one. In that case the
        /// property grid is not refreshed and no status text is written.
        /// </summary>
        private void EditSetSelectLevel(SelectLevel selectLevel)
        {
            try
            {
                if (CanEditSetSelectLevel())
                {
                    if (molecularEditor.SelectLevel != selectLevel)
                    {
                        molecularEditor.SelectLevel = selectLevel;
                        // The property grid is refreshed so that it shows the editor's new
                        // selection level right away.
                        propertyGrid.Refresh();
                        SetStatusLabelText(StatusField.Action, SActionEditSetSelectLevel);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditSetSelectLevel + ex.Message, Text, true);
            }
        }
        private void EditMarkAtoms(AtomMarkers marker)
        {
            try
            {
                if (CanEditMarkAtoms(marker))
                {
                    molecularEditor.MarkAtoms(marker);
                    SetStatusLabelText(StatusField.Action, SActionEditMarkAtoms);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditMarkAtoms + ex.Message, Text, true);
            }
        }
        private void EditUnmarkAtoms(AtomMarkers marker)
        {
            try
            {
                if (CanEditUnmarkAtoms(marker))
                {
                    molecularEditor.UnmarkAtoms(marker);
                    SetStatusLabelText(StatusField.Action, SActionEditUnmarkAtoms);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditUnmarkAtoms + ex.Message, Text, true);
            }
        }
        private void EditUnselectAll()
        {
            try
            {
                if (CanEditUnselectAll())
                {
                    molecularEditor.UnselectAll();
                    SetStatusLabelText(StatusField.Action, SActionEditUnselectAll);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorEditUnselectAll + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Click handlers hold no logic of their own. All checks live in the action methods, so
        /// other code can start the same commands with identical checks.
        /// </summary>
        private void menuItemEditAlignMoleculesInSpace_Click(object sender, EventArgs e)
        {
            EditAlignMoleculesInSpace();
        }
        private void menuItemEditAlignMoleculesToOrigin_Click(object sender, EventArgs e)
        {
            EditAlignMoleculesToOrigin();
        }
        private void menuItemEditCenter_Click(object sender, EventArgs e)
        {
            EditCenter();
        }
        private void menuItemEditComplementSelections_Click(object sender, EventArgs e)
        {
            EditComplementSelections();
        }
        private void menuItemEditCopyImage_Click(object sender, EventArgs e)
        {
            EditCopyImage();
        }
        private void menuItemEditSelectAll_Click(object sender, EventArgs e)
        {
            EditSelectAll();
        }
        private void menuItemEditSelectRotatableBonds_Click(object sender, EventArgs e)
        {
            EditSelectRotatableBonds();
        }
        private void menuItemEditSelectRings_Click(object sender, EventArgs e)
        {
            EditSelectRings();
        }
        private void menuItemEditUnselectAll_Click(object sender, EventArgs e)
        {
            EditUnselectAll();
        }
        /// <summary>
        /// The three select-level items work as a radio group: each passes its SelectLevel value,
        /// and the Edit menu's opening handler checks the one that matches the editor.
        /// </summary>
        private void menuItemEditSelectLevelAtoms_Click(object sender, EventArgs e)
        {
            EditSetSelectLevel(SelectLevel.Atoms);
        }
        private void menuItemEditSelectLevelBonds_Click(object sender, EventArgs e)
        {
            EditSetSelectLevel(SelectLevel.Bonds);
        }
        private void menuItemEditSelectLevelMolecules_Click(object sender, EventArgs e)
        {
            EditSetSelectLevel(SelectLevel.Molecules);
        }
        private void menuItemEditCreateActiveSite_Click(object sender, EventArgs e)
        {
            EditCreateActiveSite();
        }
        /// <summary>
        /// The pivot marker is the only marker this menu sets or clears.
        /// </summary>
        private void menuItemEditMarkAtomsPivot_Click(object sender, EventArgs e)
        {
            EditMarkAtoms(AtomMarkers.Pivot);
        }
        private void menuItemEditUnmarkAtomsPivot_Click(object sender, EventArgs e)
        {
            EditUnmarkAtoms(AtomMarkers.Pivot);
        }
        /// <summary>
        /// Runs each time the Edit menu is about to drop down. Enabled states therefore reflect the
        /// model at that moment and are not updated while the menu stays open.
        /// </summary>
        private void menuItemEdit_DropDownOpening(object sender, EventArgs e)
        {
            menuItemEditCenter.Enabled = CanEditCenter();
            menuItemEditAlignMoleculesInSpace.Enabled = CanEditAlignMoleculesInSpace();
            menuItemEditAlignMoleculesToOrigin.Enabled = CanEditAlignMoleculesToOrigin();
            menuItemEditCopyImage.Enabled = CanEditCopyImage();
            menuItemEditSelectLevelAtoms.Enabled = CanEditSetSelectLevel();
            menuItemEditSelectLevelBonds.Enabled = CanEditSetSelectLevel();
            menuItemEditSelectLevelMolecules.Enabled = CanEditSetSelectLevel();
            // The item whose SelectLevel equals the editor's current level is checked, and the
            // other two are cleared.
            menuItemEditSelectLevelAtoms.Checked = (molecularEditor.SelectLevel == SelectLevel.Atoms);
            menuItemEditSelectLevelBonds.Checked = (molecularEditor.SelectLevel == SelectLevel.Bonds);
            menuItemEditSelectLevelMolecules.Checked = (molecularEditor.SelectLevel == SelectLevel.Molecules);
            menuItemEditSelectRotatableBonds.Enabled = CanEditSelectRotatableBonds();
            menuItemEditSelectRings.Enabled = CanEditSelectRings();
            menuItemEditSelectAll.Enabled = CanEditSelectAll();
            menuItemEditUnselectAll.Enabled = CanEditUnselectAll();
            menuItemEditComplementSelections.Enabled = CanEditComplementSelections();
            menuItemEditCreateActiveSite.Enabled = CanEditCreateActiveSite();
            // Mark and Unmark for Pivot are enabled independently, so both can be enabled at once
            // if the editor allows both.
            menuItemEditMarkAtomsPivot.Enabled = CanEditMarkAtoms(AtomMarkers.Pivot);            
            menuItemEditUnmarkAtomsPivot.Enabled = CanEditUnmarkAtoms(AtomMarkers.Pivot);
        }
        /// <summary>
        /// Of the View predicates, only Hide Selections also checks whether the explorer is open.
        /// The other View predicates defer entirely to the editor.
        /// </summary>
        private bool CanViewScaleToFit()
        {
            return molecularEditor.CanScaleToFit();
        }
        private bool CanViewToggleShowAtomLabels()
        {
            return molecularEditor.CanToggleShowAtomLabels();
        }
        private bool CanViewToggleShowHydrogens()
        {
            return molecularEditor.CanToggleShowHydrogens();
        }
        private bool CanViewToggleShowHydrogenBonds()
        {
            return molecularEditor.CanToggleShowHydrogenBonds();
        }
        private bool CanViewToggleShowSolvent()
        {
            return molecularEditor.CanToggleShowSolvent();
        }
        private bool CanViewHideSelections()
        {
            return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanHideSelections();
        }
        private bool CanViewUnhide()
        {
            return molecularEditor.CanUnhide();
        }
        private bool CanViewUnghost()
        {
            return molecularEditor.CanUnghost();
        }
        private void ViewScaleToFit()
        {
            try
            {
                if (CanViewScaleToFit())
                {
                    molecularEditor.ScaleToFit();
                    SetStatusLabelText(StatusField.Action, SActionViewScaleToFit);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewScaleToFit + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Reads the editor's current flag, writes back its inverse, then updates the property grid
        /// so it shows the new value. The menu item's check mark is taken from the same flag the
        /// next time the View menu opens.
        /// </summary>
        private void ViewToggleShowAtomLabels()
        {
            try
            {
                if (CanViewToggleShowAtomLabels())
                {
                    bool showAtomLabels = !molecularEditor.ShowAtomLabels;
                    molecularEditor.ShowAtomLabels = showAtomLabels;
                    UpdatePropertyGrid();
                    SetStatusLabelText(StatusField.Action, SActionViewToggleShowAtomLabels);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewToggleShowAtomLabels + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Follows the same read, invert and write pattern as the atom-label toggle, applied to
        /// ShowHydrogens.
        /// </summary>
        private void ViewToggleShowHydrogens()
        {
            try
            {
                if (CanViewToggleShowHydrogens())
                {
                    bool showHydrogens = !molecularEditor.ShowHydrogens;
                    molecularEditor.ShowHydrogens = showHydrogens;
                    UpdatePropertyGrid();
                    SetStatusLabelText(StatusField.Action, SActionViewToggleShowHydrogens);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewToggleShowHydrogens + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Follows the same read, invert and write pattern for ShowHydrogenBonds, then updates the
        /// property grid.
        /// </summary>
        private void ViewToggleShowHydrogenBonds()
        {
            try
            {
                if (CanViewToggleShowHydrogenBonds())
                {
                    bool showHydrogenBonds = !molecularEditor.ShowHydrogenBonds;
                    molecularEditor.ShowHydrogenBonds = showHydrogenBonds;
                    UpdatePropertyGrid();
                    SetStatusLabelText(StatusField.Action, SActionViewToggleShowHydrogenBonds);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewToggleShowHydrogenBonds + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Follows the same read, invert and write pattern for ShowSolvent, then updates the
        /// property grid.
        /// </summary>
        private void ViewToggleShowSolvent()
        {
            try
            {
                if (CanViewToggleShowSolvent())
                {
                    bool showSolvent = !molecularEditor.ShowSolvent;
                    molecularEditor.ShowSolvent = showSolvent;
                    UpdatePropertyGrid();
                    SetStatusLabelText(StatusField.Action, SActionViewToggleShowSolvent);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewToggleShowSolvent + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Hides whatever the editor currently has selected. The status and error strings used are
        /// the shorter SActionViewHide and SErrorViewHide.
        /// </summary>
        private void ViewHideSelections()
        {
            try
            {
                if (CanViewHideSelections())
                {
                    molecularEditor.HideSelections();
                    SetStatusLabelText(StatusField.Action, SActionViewHide);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewHide + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// Unhide and Unghost have separate predicates and separate editor calls, so each can be
        /// enabled without the other.
        /// </summary>
        private void ViewUnhide()
        {
            try
            {
                if (CanViewUnhide())
                {
                    molecularEditor.Unhide();
                    SetStatusLabelText(StatusField.Action, SActionViewUnhide);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewUnhide + ex.Message, Text, true);
            }
        }
        private void ViewUnghost()
        {
            try
            {
                if (CanViewUnghost())
                {
                    molecularEditor.Unghost();
                    SetStatusLabelText(StatusField.Action, SActionViewUnghost);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorViewUnghost + ex.Message, Text, true);
            }
        }
        private void menuItemViewScaleToFit_Click(object sender, EventArgs e)
        {
            ViewScaleToFit();
        }
        private void menuItemViewHideSelections_Click(object sender, EventArgs e)
        {
            ViewHideSelections();
        }
        private void menuItemViewUnhide_Click(object sender, EventArgs e)
        {
            ViewUnhide();
        }
        private void menuItemViewUnghost_Click(object sender, EventArgs e)
        {
            ViewUnghost();
        }
        private void menuItemViewShowAtomLabels_Click(object sender, EventArgs e)
        {
            ViewToggleShowAtomLabels();
        }
        private void menuItemViewShowHydrogens_Click(object sender, EventArgs e)
        {
            ViewToggleShowHydrogens();
        }
        private void menuItemViewShowHydrogenBonds_Click(object sender, EventArgs e)
        {
            ViewToggleShowHydrogenBonds();
        }
        private void menuItemViewShowSolvent_Click(object sender, EventArgs e)
        {
            ViewToggleShowSolvent();
        }
        /// <summary>
        /// Each show/hide toggle gets both an Enabled state from its predicate and a Checked state
        /// that mirrors the editor's current flag.
        /// </summary>
        private void menuItemView_DropDownOpening(object sender, EventArgs e)
        {
            menuItemViewScaleToFit.Enabled = CanViewScaleToFit();
            menuItemViewHideSelections.Enabled = CanViewHideSelections();
            menuItemViewUnhide.Enabled = CanViewUnhide();
            menuItemViewUnghost.Enabled = CanViewUnghost();
            menuItemViewShowAtomLabels.Enabled = CanViewToggleShowAtomLabels();
            menuItemViewShowAtomLabels.Checked = molecularEditor.ShowAtomLabels;
            menuItemViewShowHydrogens.Enabled = CanViewToggleShowHydrogens();
            menuItemViewShowHydrogens.Checked = molecularEditor.ShowHydrogens;
            menuItemViewShowHydrogenBonds.Enabled = CanViewToggleShowHydrogenBonds();
            menuItemViewShowHydrogenBonds.Checked = molecularEditor.ShowHydrogenBonds;
            menuItemViewShowSolvent.Enabled = CanViewToggleShowSolvent();
            menuItemViewShowSolvent.Checked = molecularEditor.ShowSolvent;
        }
        /// <summary>
        /// Adding hydrogens and calculating mechanics parameters are blocked while the explorer is
        /// open. Rebuilding or removing hydrogen bonds depends only on the editor.
        /// </summary>
        private bool CanBuildAddHydrogens()
        {
            return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanAddHydrogens();
        }
        private bool CanBuildRebuildHydrogenBonds()
        {
            return molecularEditor.CanRebuildHydrogenBonds();
        }
        private bool CanBuildRemoveHydrogenBonds()
        {
            return molecularEditor.CanRemoveHydrogenBonds();
        }
        private bool CanBuildCalcMechanicsParameters()
        {
            return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanCalcMechanicsParameters();
        }
        /// <summary>
        /// The property grid is updated after hydrogens are added, because that call changes the
        /// model the grid is showing.
        /// </summary>
        private void BuildAddHydrogens()
        {
            try
            {
                if (CanBuildAddHydrogens())
                {
                    molecularEditor.AddHydrogens();
                    UpdatePropertyGrid();
                    SetStatusLabelText(StatusField.Action, SActionBuildAddHydrogens);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorBuildAddHydrogens + ex.Message, Text, true);
            }
        }
        private void BuildRebuildHydrogenBonds()
        {
            try
            {
                if (CanBuildRebuildHydrogenBonds())
                {
                    molecularEditor.RebuildHydrogenBonds();
                    SetStatusLabelText(StatusField.Action, SActionBuildRebuildHydrogenBonds);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorBuildRebuildHydrogenBonds + ex.Message, Text, true);
            }
        }
        private void BuildRemoveHydrogenBonds()
        {
            try
            {
                if (CanBuildRemoveHydrogenBonds())
                {
                    molecularEditor.RemoveHydrogenBonds();
                    SetStatusLabelText(StatusField.Action, SActionBuildRemoveHydrogenBonds);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorBuildRemoveHydrogenBonds + ex.Message, Text, true);
            }
        }
        /// <summary>
        /// After the parameters are calculated, the property grid is updated and the status fields
        /// are reset to their defaults.
        /// </summary>
        private void BuildCalcMechanicsParameters()
        {
            try
            {
                if (CanBuildCalcMechanicsParameters())
                {
                    molecularEditor.CalcMechanicsParameters();
                    UpdatePropertyGrid();
                    SetStatusLabelsDefault();
                    // The action text is written after SetStatusLabelsDefault, so that reset
                    // cannot replace it.
                    SetStatusLabelText(StatusField.Action, SActionBuildCalcMechanicsParameters);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorBuildCalcMechanicsParameters + ex.Message, Text, true);
            }
        }
        private void menuItemBuildAddHydrogens_Click(object sender, EventArgs e)
        {
            BuildAddHydrogens();
        }
        private void menuItemBuildRebuildHydrogenBonds_Click(object sender, EventArgs e)
        {
            BuildRebuildHydrogenBonds();
        }
        private void menuItemBuildRemoveHydrogenBonds_Click(object sender, EventArgs e)
        {
            BuildRemoveHydrogenBonds();
        }
        private void menuItemBuildCalcMechanicsParameters_Click(object sender, EventArgs e)
        {
            BuildCalcMechanicsParameters();
        }
        private void menuItemBuild_DropDownOpening(object sender, EventArgs e)
        {
            menuItemBuildAddHydrogens.Enabled = CanBuildAddHydrogens();
            menuItemBuildRebuildHydrogenBonds.Enabled = CanBuildRebuildHydrogenBonds();
            menuItemBuildRemoveHydrogenBonds.Enabled = CanBuildRemoveHydrogenBonds();
            menuItemBuildCalcMechanicsParameters.Enabled = CanBuildCalcMechanicsParameters();
        }

        /// <summary>
        /// The Compute predicates defer to the editor, except geometry optimization. None of them
        /// checks whether the explorer is open, apart from partial charges.
        /// </summary>
        private bool CanComputeEnergy(ForceField.EnergyType energyType)
        {
            return molecularEditor.CanCalcEnergy(energyType);
        }
        private bool CanComputeSinglePoint()
        {
            return molecularEditor.CanCalcSinglePoint();
        }
        /// <summary>
        /// Optimization needs a force field on the model and at least one movable atom in its
        /// molecular system. It does not ask the editor.
        /// </summary>
        private bool CanComputeGeometryOptimization()
        {
            return molecularEditor.MolecularModel.HasForceField && molecularEditor.MolecularModel.MolecularSystem.CountMovableAtoms > 0;
        }
        private bool CanComputeTotalEnergy()
        {
            return molecularEditor.CanCalcEnergy();
        }
        private bool CanComputePartialCharges()
        {
            return !IsChemSpaceExplorer3DOpen() && molecularEditor.CanCalcPartialCharges();
        }
        private bool CanComputeInterMolecularEnergy()
        {
            return molecularEditor.CanCalcInterMolecularEnergy();
        }
        private bool CanComputeLigandTargetEnergy()
        {
            return molecularEditor.CanCalcLigandTargetEnergy();
        }
        /// <summary>
        /// Like the other energy methods below, this returns 0.0 and leaves the status bar
        /// untouched when its predicate fails. Exceptions from the editor are not caught here and
        /// pass to the caller.
        /// </summary>
        private double ComputeLigandTargetEnergy()
        {
            double E = 0.0;
            if (CanComputeLigandTargetEnergy())
            {
                E = molecularEditor.CalcLigandTargetEnergy();
                SetStatusLabelText(StatusField.Action, "Energy of Ligand/Target Interaction");
                // F6 prints six decimals in the current culture. For example, -12.3456789 becomes
                // "E = -12.345679 kcal/mol".
                SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                // ResultB and ResultC are cleared so that a gradient or cycle count from an
                // earlier computation does not stay next to the new energy.
                SetStatusLabelText(StatusField.ResultB, String.Empty);
                SetStatusLabelText(StatusField.ResultC, String.Empty);
            }

            return E;
        }
        private double ComputeInterMolecularEnergy()
        {
            double E = 0.0;
            if (CanComputeInterMolecularEnergy())
            {
                E = molecularEditor.CalcInterMolecularEnergy();
                SetStatusLabelText(StatusField.Action, "Energy of Intermolecular Interaction");
                SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                SetStatusLabelText(StatusField.ResultB, String.Empty);
                SetStatusLabelText(StatusField.ResultC, String.Empty);
            }

            return E;
        }
        /// <summary>
        /// The Action field shows the energy type's name from ForceField.EnergyTypeToString, so one
        /// method serves every single-term menu entry.
        /// </summary>
        private double ComputeEnergy(ForceField.EnergyType energyType)
        {
            double E = 0.0;
            if (CanComputeEnergy(energyType))
            {
                E = molecularEditor.CalcEnergy(energyType);
                SetStatusLabelText(StatusField.Action, ForceField.EnergyTypeToString(energyType));
                SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                SetStatusLabelText(StatusField.ResultB, String.Empty);
                SetStatusLabelText(StatusField.ResultC, String.Empty);
            }

            return E;
        }
        /// <summary>
        /// Calls the editor's CalcEnergy with no argument and labels the result with the plain text
        /// "Energy".
        /// </summary>
        private double ComputeTotalEnergy()
        {
            double E = 0.0;
            if (CanComputeTotalEnergy())
            {
                E = molecularEditor.CalcEnergy();
                SetStatusLabelText(StatusField.Action, "Energy");
                SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                SetStatusLabelText(StatusField.ResultB, String.Empty);
                SetStatusLabelText(StatusField.ResultC, String.Empty);
            }

            return E;
        }
        /// <summary>
        /// Shows the single-point energy in ResultA and the RMS gradient in ResultB. The gradient
        /// is printed without units, and ResultC is cleared.
        /// </summary>
        private void ComputeSinglePoint()
        {
            if (CanComputeSinglePoint())
            {
                double E = molecularEditor.CalcSinglePoint();
                double G = molecularEditor.CalcRmsGradient();
                SetStatusLabelText(StatusField.Action, "Energy and Gradient");
                SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                SetStatusLabelText(StatusField.ResultB, "G = " + G.ToString("F6"));
                SetStatusLabelText(StatusField.ResultC, String.Empty);
            }
        }
        /// <summary>
        /// Runs the model's energy minimizer one cycle at a time on the UI thread and returns true
        /// only if the minimizer reports a minimum. Between cycles it yields to the message loop,
        /// so the display, the status fields and a cancel request can all be handled while it runs.
        /// </summary>
        private bool ComputeGeometryOptimization()
        {
            bool minimumFound = false;
            try
            {
                if (CanComputeGeometryOptimization())
                {
                    // optimizationCanceled is cleared before the run, so only a cancel made during
                    // this run stops the loop. optimizationRunning tells the finally block that
                    // run state needs resetting.
                    optimizationCanceled = false;
                    optimizationRunning = true;
                    // The cancel button is shown only when no structure search is running.
                    buttonCancel.Visible = !structureSearchRunning;
                    SetStatusLabelText(StatusField.Action, SActionComputeGeometryOptimization);
                    // With inhibitRedisplay set, the GUI stays enabled and the editor is not
                    // redrawn during the run.
                    if (!inhibitRedisplay)
                        EnableGui(false);
                    ShowCursor(Cursors.WaitCursor);
                    // Lets pending messages, such as painting the disabled GUI and the new status
                    // text, be handled before the loop takes over the thread.
                    Application.DoEvents();
                    EnergyMinimizer minimizer = molecularEditor.MolecularModel.EnergyMinimizer;
                    // Running one cycle per Minimize call is what lets the loop check for
                    // cancellation and refresh the display between cycles.
                    int cycles = 1;
                    // Expected to be positive: it is the divisor in the refresh test below.
                    int refreshFrequency = minimizer.EnergyOutputFrequency;
                    int totalCycles = 0;
                    bool aborted = false;
                    bool done = false;
                    // The loop stops at the first of four conditions: the iteration limit is
                    // reached, a minimum is found, the minimizer aborts, or optimizationCanceled
                    // is set by an event handled during one of the DoEvents calls.
                    while (!done && !minimumFound && !aborted && !optimizationCanceled)
                    {
                        // The second argument is false only on the first call and true on every
                        // later one.
                        minimumFound = minimizer.Minimize(cycles, totalCycles > 0);
                        // done is true once the minimizer's iteration count reaches MaxIterations.
                        done = minimizer.Iterations >= minimizer.MaxIterations;
                        aborted = minimizer.Aborted;
                        // Because cycles is 1, totalCycles counts the Minimize calls made in this
                        // run.
                        totalCycles += cycles;
                        Application.DoEvents();
                        // The status is refreshed after the first cycle, every refreshFrequency
                        // cycles, and on the final pass. For example, with refreshFrequency 10 it
                        // is refreshed after cycles 1, 10, 20 and so on, and again at whatever
                        // cycle the loop ends.
                        if (totalCycles == cycles || totalCycles % refreshFrequency == 0 || done || minimumFound || aborted || optimizationCanceled)
                        {
                            if (!inhibitRedisplay)
                                molecularEditor.Refresh();
                            double E = minimizer.CurrentEnergy;
                            SetStatusLabelText(StatusField.ResultA, "E = " + E.ToString("F6") + " kcal/mol");
                            double G = minimizer.RmsGradient;
                            SetStatusLabelText(StatusField.ResultB, "G = " + G.ToString("F6"));
                            // Iterations is shown next to NumberOfSinglePoints, giving text such
                            // as "Cycles = 37 / Points = 52".
                            double cycleCount = minimizer.Iterations;
                            int callCount = minimizer.NumberOfSinglePoints;
                            SetStatusLabelText(StatusField.ResultC, "Cycles = " + cycleCount.ToString() + " / Points = " + callCount.ToString());
                        }
                        Application.DoEvents();
                    }

                    // Only an abort gets its own message. A canceled run or one that hit the
                    // iteration limit reports Converged = YES or NO from IsConverged.
                    if (aborted)
                        SetStatusLabelText(StatusField.Action, "Aborted");
                    else
                        SetStatusLabelText(StatusField.Action, "Converged = " + (minimizer.IsConverged ? "YES" : "NO"));
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorComputeGeometryOptimization + ex.Message, Text, true);
            }
            finally
            {
                // Run state is reset on every path, a failing run included. optimizationCanceled
                // goes back to false so a cancellation does not carry over to the next run.
                if (optimizationRunning)
                {
                    buttonCancel.Visible = false;
                    optimizationCanceled = false;
                    optimizationRunning = false;
                    if (!inhibitRedisplay)
                        EnableGui(true);
                }
                // The cursor is restored on every path, including when the predicate failed and no
                // wait cursor was shown.
                RestoreCursor();
            }
            // Returns false if the predicate failed, if an exception was reported, or if the loop
            // ended without a minimum.
            return minimumFound;
        }
        /// <summary>
        /// Runs behind a wait cursor, which the finally block restores even when the charge
        /// calculation throws.
        /// </summary>
        private void ComputePartialCharges()
        {
            try
            {
                if (CanComputePartialCharges())
                {
                    // Refresh repaints the form synchronously before the charge calculation
                    // occupies the UI thread.
                    Refresh();
                    ShowCursor(Cursors.WaitCursor);
                    // Always computes sigma charges; no other charge type is offered from here.
                    molecularEditor.CalcPartialCharges(PartialChargeType.Sigma);
                    SetStatusLabelText(StatusField.Action, SActionComputePartialCharges);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Error(this, SErrorComputePartialCharges + ex.Message, Text, true);
            }
            finally
            {
                RestoreCursor();
            }
        }
        /// <summary>
        /// Builds a six-line text report of the total energy and five force-field terms, then shows
        /// it through ShowReport. It calls MolecularModel directly, with no predicate check and no
        /// exception handling.
        /// </summary>
        private void ComputeEnergyReport()
        {
            StringBuilder report = new StringBuilder();
            ForceField ff = molecularEditor.MolecularModel.ForceField;
            MolecularModel molecularModel = molecularEditor.MolecularModel;
            // Index 0 holds the total energy, and indices 1 to 5 hold bond stretch, angle bend,
            // torsion, van der Waals and electrostatic energy, in the same order as the report
            // lines.
            double[] energyComponents = new double[6];
            energyComponents[0] = molecularModel.CalcEnergy();
            energyComponents[1] = molecularModel.CalcEnergy(ForceField.EnergyType.BondStretch);
            energyComponents[2] = molecularModel.CalcEnergy(ForceField.EnergyType.AngleBend);
            energyComponents[3] = molecularModel.CalcEnergy(ForceField.EnergyType.Torsional);
            energyComponents[4] = molecularModel.CalcEnergy(ForceField.EnergyType.VanDerWaals);
            energyComponents[5] = molecularModel.CalcEnergy(ForceField.EnergyType.ElectroStatic);
            // Each line has a fixed label and six decimals, for example "E_TOT = 3.141593". No
            // unit is written.
            report.AppendLine("E_TOT = " + energyComponents[0].ToString("F6"));
            report.AppendLine("E_BND = " + energyComponents[1].ToString("F6"));
            report.AppendLine("E_ANG = " + energyComponents[2].ToString("F6"));
            report.AppendLine("E_TOR = " + energyComponents[3].ToString("F6"));
            report.AppendLine("E_VDW = " + energyComponents[4].ToString("F6"));
            report.AppendLine("E_EST = " + energyComponents[5].ToString("F6"));
            ShowReport(report.ToString(), "Energy Report");
        }
        /// <summary>
        /// The energy these handlers compute is discarded. Its only visible effect is the status
        /// bar text.
        /// </summary>
        private void menuItemComputeEnergyTotal_Click(object sender, EventArgs e)
        {
            ComputeTotalEnergy();
        }
        private void menuItemComputeEnergyAngleBend_Click(object sender, EventArgs e)
        {
            ComputeEnergy(ForceField.EnergyType.AngleBend);
        }
        private void menuItemComputeEnergyBondStretch_Click(object sender, EventArgs e)
        {
            ComputeEnergy(ForceField.EnergyType.BondStretch);
        }
    }
}
