/*
 * Keeps a list of molecular models, one of which is active, and routes the workbench's commands to
 * the shapes of that model, usually followed by a redraw. The display settings are stored in
 * fields. Their setters push each value to every shape of every model, and ApplyDisplaySettings
 * gives the same values to new or merged models. Most commands walk the active model's shapes
 * through the lazy ActiveShapes and VisibleShapes iterators, and the matching Can methods tell
 * whether a command applies. The spatial area is a sphere whose centre and radius live here:
 * PrepareRendering projects it and Render draws it with that projection. The events tell listeners
 * about a new active model, a changed geometry, a click or a spatial area operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Space3D;

namespace Chemistry
{
	/// <summary>
	/// The 3D molecular editor of the workbench. It holds the molecular models with their shapes,
	/// renders the active model, and passes selection, display, editing and energy requests on to
	/// the shapes, molecules and the active model. The mouse tools drive it.
	/// </summary>
	public class MolecularEditor3D : MolecularViewer3D
	{
		/// <summary>
		/// Raised by Clear, by CreateMolecularModel, and by SetActiveMolecularModel when the active
		/// model really changes. The empty model that EnsureMolecularModel makes does not raise it.
		/// </summary>
		public event EventHandler ActiveMolecularModelChanged;
		/// <summary>
		/// Raised after a molecule is rotated or translated. After a bond length, angle or torsion
		/// is set, it is raised only when some atom is selected.
		/// </summary>
		public event EventHandler GeometryChanged;
		/// <summary>
		/// Raised on every Select call, including a click that hit nothing, with a flag telling
		/// whether any shape took it.
		/// </summary>
		public event EventHandler<SelectClickEventArgs> SelectClick;
		/// <summary>
		/// Raised at the end of PerformSpatialAreaOperation with the centre, radius, operation and
		/// inverse flag that were used.
		/// </summary>
		public event EventHandler<SpatialAreaOperationEventArgs> SpatialAreaOperationPerformed;

		/// <summary>
		/// Every loaded model in load order; activeModel is one of them or null. Clear empties
		/// both.
		/// </summary>
		private List<MolecularModel> molecularModels = new List<MolecularModel>();
		private MolecularModel activeModel = null;
		/// <summary>
		/// Made in the constructor with a reference back to this editor.
		/// </summary>
		private MolecularEditor3DOptions editorOptions = null;

		private bool centerOnLoad = true;
		/// <summary>
		/// Pushed to the shapes through the property. SelectRings, SelectRotatableBonds and
		/// PerformSpatialAreaOperation assign the field directly, which records the level the
		/// shapes already use without pushing it again.
		/// </summary>
		private SelectLevel selectLevel = SelectLevel.Atoms;
		private bool showAtomLabels = true;
		private bool showHydrogens = true;
		private bool showHydrogenBonds = true;
		private bool showSolvent = true;

		private bool showSpatialArea = false;
		/// <summary>
		/// The centre is in model coordinates. CenterAtActiveSite moves it together with the
		/// molecules, and PositionSpatialAreaCenter puts it on an atom.
		/// </summary>
		private Point3D spatialAreaCenter = new Point3D();
		/// <summary>
		/// The radius is in model units. ExpandSpatialArea keeps it above zero.
		/// </summary>
		private double spatialAreaRadius = 5.0;
		/// <summary>
		/// The radius in device units, recomputed in PrepareRendering only while the area is shown.
		/// Render draws the circle with it.
		/// </summary>
		private int spatialAreaDeviceRadius = 0;
		private Color spatialAreaColor = Color.Yellow;
		private SpatialAreaCenter spatialAreaCenterMode = SpatialAreaCenter.ToAtom;
		private SpatialAreaOperation spatialAreaOperation = SpatialAreaOperation.SelectInside;

		/// <summary>
		/// The editor draws through the MolecularGraphics3D set here.
		/// </summary>
		public MolecularEditor3D()
		{
			editorOptions = new MolecularEditor3DOptions(this);
			SetGraphics3D(new MolecularGraphics3D());
		}

		#region Properties

		/// <summary>
		/// Hidden from property grids by Browsable(false).
		/// </summary>
		[Browsable(false)]
		public MolecularEditor3DOptions EditorOptions
		{
			get { return editorOptions; }
		}

		/// <summary>
		/// The active model. Until a system is loaded an empty model stands in, made on first use
		/// because its force field reads the parameter files.
		/// </summary>
		[Browsable(false)]
		public MolecularModel MolecularModel
		{
			// On an empty editor the first read makes the empty model and adds it to the list, so
			// callers never get null here.
			get
			{
				EnsureMolecularModel();
				return activeModel;
			}
		}

		[Browsable(false)]
		public int CountMolecularModels
		{
			// Reading the count also makes the empty model, so it returns at least 1. After Clear,
			// for example, it gives 1, not 0.
			get
			{
				EnsureMolecularModel();
				return molecularModels.Count;
			}
		}

		[Browsable(false)]
		public int CountSelectedAtoms
		{
			get
			{
				// Sums over the active model only. With no active model GetShapes yields nothing,
				// so the result is 0.
				int count = 0;
				foreach (MolecularShape3D shape in ActiveShapes)
					count += shape.CountSelectedAtoms;
				return count;
			}
		}

		public bool CenterOnLoad
		{
			// Only CreateMolecularModel reads this. MergeWithMolecularModel does not centre.
			get { return centerOnLoad; }
			set { centerOnLoad = value; }
		}

		public SelectLevel SelectLevel
		{
			get { return selectLevel; }
			set
			{
				selectLevel = value;
				// Every shape of every model gets the value, not only the active model's shapes,
				// so switching models keeps the setting.
				foreach (MolecularShape3D shape in AllShapes)
					shape.SelectLevel = value;
				Refresh();
			}
		}

		public bool ShowAtomLabels
		{
			get { return showAtomLabels; }
			set
			{
				showAtomLabels = value;
				foreach (MolecularShape3D shape in AllShapes)
					shape.ShowAtomLabels = value;
				Refresh();
			}
		}

		public bool ShowHydrogens
		{
			get { return showHydrogens; }
			set
			{
				showHydrogens = value;
				foreach (MolecularShape3D shape in AllShapes)
					shape.ShowHydrogens = value;
				Refresh();
			}
		}

		public bool ShowHydrogenBonds
		{
			get { return showHydrogenBonds; }
			set
			{
				showHydrogenBonds = value;
				foreach (MolecularShape3D shape in AllShapes)
					shape.ShowHydrogenBonds = value;
				Refresh();
			}
		}

		public bool ShowSolvent
		{
			get { return showSolvent; }
			set
			{
				showSolvent = value;
				foreach (MolecularShape3D shape in AllShapes)
				{
					// Only solvent shapes change visibility. Any other shape keeps its own Visible
					// flag, so a molecule hidden by hand stays hidden.
					if (shape.Molecule.MoleculeType == MoleculeType.Solvent)
						shape.Visible = value;
				}
				Refresh();
			}
		}

		public bool ShowSpatialArea
		{
			get { return showSpatialArea; }
			set
			{
				// Only the flag changes here. The device radius is computed at the next
				// PrepareRendering, which the refresh brings about.
				showSpatialArea = value;
				Refresh();
			}
		}

		public SpatialAreaCenter SpatialAreaCenter
		{
			get { return spatialAreaCenterMode; }
			set { spatialAreaCenterMode = value; }
		}

		public SpatialAreaOperation SpatialAreaOperation
		{
			// The operation selects the branch in PerformSpatialAreaOperation and enables
			// CanCreateActiveSite. Setting it does not redraw.
			get { return spatialAreaOperation; }
			set { spatialAreaOperation = value; }
		}

		#endregion

		#region Molecular models

		public override void Clear()
		{
			// The spatial area is hidden, but its centre and radius are kept. The event fires
			// after base.Clear, so handlers see an empty editor.
			molecularModels.Clear();
			activeModel = null;
			showSpatialArea = false;
			base.Clear();
			OnActiveMolecularModelChanged();
		}

		/// <summary>
		/// Makes a model of the system, centred when CenterOnLoad is set, and makes it active.
		/// </summary>
		public void CreateMolecularModel(MolecularSystem molecularSystem)
		{
			MolecularModel molecularModel = new MolecularModel(molecularSystem);
			// Centring moves the system's centre to the zero vector before the model is listed and
			// shown.
			if (centerOnLoad)
				molecularSystem.SetCenter(new Vector3D());
			molecularModels.Add(molecularModel);
			// The settings are applied before the model becomes active and before the event, so
			// handlers already see configured shapes.
			ApplyDisplaySettings(molecularModel);
			activeModel = molecularModel;
			OnActiveMolecularModelChanged();
			Refresh();
		}

		public void MergeWithMolecularModel(MolecularSystem molecularSystem)
		{
			// Goes through the MolecularModel property, so merging into an empty editor first
			// makes the empty model. No ActiveMolecularModelChanged is raised, and the settings
			// are reapplied to all shapes of the model, including the older ones.
			MolecularModel.Merge(molecularSystem);
			ApplyDisplaySettings(activeModel);
			Refresh();
		}

		public void SetActiveMolecularModel(MolecularSystem molecularSystem)
		{
			// An unknown system, or the one already active, changes nothing: there is no event and
			// no redraw.
			MolecularModel molecularModel = FindMolecularModel(molecularSystem);
			if (molecularModel != null && molecularModel != activeModel)
			{
				activeModel = molecularModel;
				OnActiveMolecularModelChanged();
				Refresh();
			}
		}

		public MolecularModel GetMolecularModel(int index)
		{
			// Index range follows List: 0 to CountMolecularModels minus 1, otherwise
			// ArgumentOutOfRangeException.
			return molecularModels[index];
		}

		public MolecularModel FindMolecularModel(MolecularSystem molecularSystem)
		{
			// Returns the first model whose system matches, or null.
			return molecularModels.Find(model => model.MolecularSystem == molecularSystem);
		}

		public MolecularModel FindMolecularModel(Molecule molecule)
		{
			return molecularModels.Find(model => model.Contains(molecule));
		}

		public bool CanRemoveFromMolecularModel(Molecule molecule)
		{
			return FindMolecularModel(molecule) != null;
		}

		public bool CanRemoveFromMolecularModel(MolecularCalculator<double> calculator)
		{
			// Searches all models, while the MoleculeType overload looks only at the active model.
			return molecularModels.Exists(model => model.Contains(calculator));
		}

		public bool CanRemoveFromMolecularModel(MoleculeType moleculeType)
		{
			return activeModel != null && activeModel.Contains(moleculeType);
		}

		public void RemoveFromMolecularModel(Molecule molecule)
		{
			// Requires CanRemoveFromMolecularModel(molecule) to be true. Otherwise
			// FindMolecularModel returns null and the call throws NullReferenceException.
			FindMolecularModel(molecule).Remove(molecule);
			Refresh();
		}

		public void RemoveFromMolecularModel(MolecularCalculator<double> calculator)
		{
			// Requires the calculator to be in some model, or Find returns null and this throws.
			// No redraw is done here.
			molecularModels.Find(model => model.Contains(calculator)).Remove(calculator);
		}

		public void RemoveFromMolecularModel(MoleculeType moleculeType)
		{
			// Goes through the property, so with no active model it acts on a new empty one. The
			// matching Can method checks activeModel.
			MolecularModel.Remove(moleculeType);
			Refresh();
		}

		#endregion

		#region Selection

		/// <summary>
		/// Selects at the pointer position in the first shape hit, as the select level says.
		/// </summary>
		public void Select(int x, int y)
		{
			bool selected = false;
			// Shapes are tried in molecule order. The first shape that accepts the click ends the
			// search, so molecules drawn over one another never get selected together.
			foreach (MolecularShape3D shape in VisibleShapes)
			{
				if (shape.Select(x, y))
				{
					selected = true;
					break;
				}
			}
			Refresh();
			if (SelectClick != null)
				SelectClick(this, new SelectClickEventArgs(x, y, selected));
		}

		public bool CanSelectAll() { return HasMolecules; }
		/// <summary>
		/// Enabled whenever any atom of the active model is selected.
		/// </summary>
		public bool CanUnselectAll() { return CountSelectedAtoms > 0; }
		public bool CanToggleSelections() { return HasMolecules; }

		public bool CanSelectRings()
		{
			// Returns true as soon as one shape of the active model reports rings.
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.RingsExist) return true;
			return false;
		}

		public bool CanSelectRotatableBonds()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.RotatableBondsExist) return true;
			return false;
		}

		public void SelectAll()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SelectAll();
			Refresh();
		}

		public void UnselectAll()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.UnselectAll();
			Refresh();
		}

		public void ToggleSelections()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.ToggleSelections();
			Refresh();
		}

		/// <summary>
		/// The shapes select ring bonds at the bond level, so the editor follows.
		/// </summary>
		public void SelectRings()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SelectRings();
			selectLevel = SelectLevel.Bonds;
			Refresh();
		}

		public void SelectRotatableBonds()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SelectRotatableBonds();
			selectLevel = SelectLevel.Bonds;
			Refresh();
		}

		/// <summary>
		/// The marker is not checked: any selected atom enables marking.
		/// </summary>
		public bool CanMarkAtoms(AtomMarkers marker) { return CountSelectedAtoms > 0; }

		public bool CanUnmarkAtoms(AtomMarkers marker)
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.MarkedAtomsExist(marker)) return true;
			return false;
		}

		public void MarkAtoms(AtomMarkers marker)
		{
			// Marks only the selected atoms. UnmarkAtoms, by contrast, clears the marker from all
			// atoms.
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.MarkSelectedAtoms(marker, true);
			Refresh();
		}

		public void UnmarkAtoms(AtomMarkers marker)
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.MarkAllAtoms(marker, false);
			Refresh();
		}

		#endregion

		#region Display

		public bool CanScaleToFit() { return HasMolecules; }
		public bool CanToggleShowAtomLabels() { return HasMolecules; }
		public bool CanToggleShowHydrogenBonds() { return HasMolecules; }
		public bool CanHideSelections() { return CountSelectedAtoms > 0; }

		public bool CanToggleShowHydrogens()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.CountHydrogens > 0) return true;
			return false;
		}

		public bool CanToggleShowSolvent()
		{
			// Needs a solvent molecule in the active model; solvent in other models doesn't count.
			return activeModel != null && activeModel.Contains(MoleculeType.Solvent);
		}

		public bool CanUnhide()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.HiddenAtomsExist) return true;
			return false;
		}

		public bool CanUnghost()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.GhostedAtomsExist) return true;
			return false;
		}

		/// <summary>
		/// Moves the viewer along its line of sight until the visible atoms fill the view.
		/// </summary>
		public void ScaleToFit()
		{
			List<Point3D> points = new List<Point3D>();
			// Only shapes shown on screen add their atoms, so hidden molecules don't widen the
			// view.
			foreach (MolecularShape3D shape in VisibleShapes)
				points.AddRange(shape.Molecule.GetAtoms());
			Viewer.EnsureVisible(points);
			Refresh();
		}

		public void HideSelections()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.HideSelectedAtoms();
			Refresh();
		}

		public void Unhide()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.Unhide();
			Refresh();
		}

		public void Unghost()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.Unghost();
			Refresh();
		}

		public void ToggleVisible(Molecule molecule)
		{
			// Throws NullReferenceException when the molecule is in no model, because
			// FindMolecularShape then returns null. IsShowingHydrogens and both highlighting
			// methods rely on the same precondition.
			MolecularShape3D shape = FindMolecularShape(molecule);
			shape.Visible = !shape.Visible;
			Refresh();
		}

		public bool CanHideAll(MolecularSystem molecularSystem)
		{
			// An unknown system gives a null model and GetShapes yields nothing, so this returns
			// false and HideAll or ShowAll only redraw.
			foreach (MolecularShape3D shape in GetShapes(FindMolecularModel(molecularSystem)))
				if (shape.Visible) return true;
			return false;
		}

		public bool CanShowAll(MolecularSystem molecularSystem)
		{
			foreach (MolecularShape3D shape in GetShapes(FindMolecularModel(molecularSystem)))
				if (!shape.Visible) return true;
			return false;
		}

		public void HideAll(MolecularSystem molecularSystem)
		{
			foreach (MolecularShape3D shape in GetShapes(FindMolecularModel(molecularSystem)))
				shape.Visible = false;
			Refresh();
		}

		public void ShowAll(MolecularSystem molecularSystem)
		{
			foreach (MolecularShape3D shape in GetShapes(FindMolecularModel(molecularSystem)))
				shape.Visible = true;
			Refresh();
		}

		public bool CanToggleShowHydrogens(Molecule molecule)
		{
			MolecularShape3D shape = FindMolecularShape(molecule);
			// Unlike the methods around it, this checks for null, so a molecule outside every
			// model gives false.
			return shape != null && shape.CountHydrogens > 0;
		}

		public bool IsShowingHydrogens(Molecule molecule)
		{
			return FindMolecularShape(molecule).ShowHydrogens;
		}

		public void ToggleShowHydrogens(Molecule molecule)
		{
			MolecularShape3D shape = FindMolecularShape(molecule);
			shape.ShowHydrogens = !shape.ShowHydrogens;
			Refresh();
		}

		public void HighlightAminoAcids(Molecule molecule, bool highlight)
		{
			FindMolecularShape(molecule).HighlightAminoAcids(highlight);
			Refresh();
		}

		public void HighlightActiveSiteAminoAcids(Molecule molecule, bool highlight)
		{
			FindMolecularShape(molecule).HighlightActiveSiteAminoAcids(highlight);
			Refresh();
		}

		public void ToggleHighlighting(AminoAcid aminoAcid)
		{
			// Every model is searched because the amino acid can sit in a model that is not
			// active. Each model holding it toggles it once.
			foreach (MolecularModel molecularModel in molecularModels)
			{
				MolecularShape3D shape = molecularModel.FindMolecularShape(aminoAcid);
				if (shape != null)
					shape.ToggleHighlighting(aminoAcid);
			}
			Refresh();
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Moves the centre of the active system to the origin.
		/// </summary>
		public void CenterMolecularSystem()
		{
			// Acts on the active system only. On an empty editor the property makes the empty
			// model first.
			MolecularModel.MolecularSystem.SetCenter(new Vector3D());
			Refresh();
		}

		public void AlignMoleculesInSpace()
		{
			MolecularModel.MolecularSystem.AlignMoleculesInSpace();
			Refresh();
		}

		public void AlignMoleculesToOrigin()
		{
			MolecularModel.MolecularSystem.AlignMoleculesToOrigin();
			Refresh();
		}

		public bool CanCenterAtActiveSite(Molecule molecule)
		{
			Peptide peptide = molecule as Peptide;
			// A molecule that is not a Peptide, or a peptide without an active site, gives false.
			return peptide != null && peptide.ActiveSite != null;
		}

		/// <summary>
		/// Moves the peptide's system, and the spatial area with it, so that the active site's
		/// centre lies at the origin.
		/// </summary>
		public void CenterAtActiveSite(Molecule molecule)
		{
			// Requires CanCenterAtActiveSite to be true, otherwise the cast or ActiveSite lookup
			// throws. Example: an active site centred at (2, -1, 3) gives the shift (-2, 1, -3),
			// and that shift is added to each molecule and to the spatial area centre.
			Vector3D shift = new Vector3D((molecule as Peptide).ActiveSite.Center);
			shift.Invert();
			// The system belongs to the model holding the peptide, which need not be the active
			// one. No GeometryChanged is raised here.
			MolecularSystem molecularSystem = FindMolecularModel(molecule).MolecularSystem;
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
				molecularSystem[i].Translate(shift);
			spatialAreaCenter.Add(shift);
			Refresh();
		}

		public MolecularShape3D MolecularShapeHit(int x, int y)
		{
			// Returns the first visible shape in molecule order that reports a hit, or null.
			foreach (MolecularShape3D shape in VisibleShapes)
				if (shape.Hit(x, y)) return shape;
			return null;
		}

		public void RotateMolecularObject(Molecule molecule, Vector3D axis, double angle)
		{
			molecule.Rotate(axis, angle);
			// Redraws before raising GeometryChanged, so listeners see the drawn state.
			Refresh();
			OnGeometryChanged();
		}

		public void TranslateMolecularObject(Molecule molecule, Vector3D direction)
		{
			molecule.Translate(direction);
			Refresh();
			OnGeometryChanged();
		}

		public void SelectDeterministicBond(int x, int y)
		{
			// The shape's own pick method runs inside SelectInOneShape, which then clears the
			// other shapes' selections.
			SelectInOneShape(shape => shape.SelectGeometricBond(x, y));
		}

		public void SelectDeterministicBondAngle(int x, int y)
		{
			SelectInOneShape(shape => shape.SelectGeometricBondAngle(x, y));
		}

		public void SelectDeterministicBondTorsion(int x, int y)
		{
			SelectInOneShape(shape => shape.SelectDeterministicBondTorsion(x, y));
		}

		public void SetSelectedBondLengthValue(double value, bool increment)
		{
			// Every active shape is asked, but after SelectInOneShape only one holds a selection,
			// so the change reaches one molecule.
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SetSelectedBondLengthValue(value, increment);
			OnSelectedGeometryChanged();
		}

		public void SetSelectedBondAngleValue(double value, bool increment)
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SetSelectedBondAngleValue(value, increment);
			OnSelectedGeometryChanged();
		}

		public void SetSelectedBondTorsionValue(double value, bool increment)
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.SetSelectedBondTorsionValue(value, increment);
			OnSelectedGeometryChanged();
		}

		#endregion

		#region Spatial area

		/// <summary>
		/// Puts the centre of the spatial area on the visible atom under the pointer, if any.
		/// </summary>
		public void PositionSpatialAreaCenter(int x, int y)
		{
			foreach (MolecularShape3D shape in VisibleShapes)
			{
				// AtomHit gives at most one atom per shape. If that atom is marked Hidden, the
				// next shape is tried. When nothing qualifies the centre stays put, and no redraw
				// is done here.
				Atom atom = shape.AtomHit(x, y);
				if (atom != null && !atom.HasMark(AtomMarkers.Hidden))
				{
					spatialAreaCenter.Set(atom);
					break;
				}
			}
		}

		public void TranslateSpatialArea(Vector3D direction, bool relative)
		{
			// Example: centre (1, 2, 3) and direction (0, 0, 1) gives (1, 2, 4) when relative, and
			// (0, 0, 1) when absolute.
			if (relative)
				spatialAreaCenter.Add(direction);
			else
				spatialAreaCenter.Set(direction);
			Refresh();
		}

		/// <summary>
		/// Grows or shrinks the radius, or sets it; a result not above zero is ignored.
		/// </summary>
		public void ExpandSpatialArea(double radius, bool relative)
		{
			// Example: radius 5 with relative -2 gives 3, which is taken. Relative -6 gives -1,
			// which is ignored, and the radius stays 5. An absolute 0 is ignored as well.
			double newRadius = relative ? spatialAreaRadius + radius : radius;
			if (newRadius > 0.0)
				spatialAreaRadius = newRadius;
			Refresh();
		}

		/// <summary>
		/// Applies the chosen operation with the spatial area to every shape of the active model;
		/// inverse undoes it (unselect, unghost, unhide). Defining the active site makes the target
		/// atoms inside the area the ones that the ligand-target energy counts.
		/// </summary>
		public void PerformSpatialAreaOperation(bool inverse)
		{
			// ActiveShapes includes hidden molecules, so the operation also reaches shapes that
			// are not shown.
			foreach (MolecularShape3D shape in ActiveShapes)
			{
				switch (spatialAreaOperation)
				{
					case SpatialAreaOperation.SelectInside:
						shape.SelectInsideSpatialArea(spatialAreaCenter, spatialAreaRadius, inverse);
						break;
					case SpatialAreaOperation.GhostOutside:
						shape.GhostOutsideSpatialArea(spatialAreaCenter, spatialAreaRadius, inverse);
						break;
					case SpatialAreaOperation.HideOutside:
						shape.HideOutsideSpatialArea(spatialAreaCenter, spatialAreaRadius, inverse);
						break;
					case SpatialAreaOperation.DefineActiveSite:
						shape.SelectTargetInsideSpatialArea(spatialAreaCenter, spatialAreaRadius, inverse);
						// Marking comes after the target selection because it acts on the atoms
						// just selected.
						shape.MarkSelectedAtomsAsTarget(true);
						break;
				}
			}
			// Both selecting operations leave the shapes at the atom level.
			if (spatialAreaOperation == SpatialAreaOperation.SelectInside || spatialAreaOperation == SpatialAreaOperation.DefineActiveSite)
				selectLevel = SelectLevel.Atoms;
			Refresh();
			if (SpatialAreaOperationPerformed != null)
				SpatialAreaOperationPerformed(this, new SpatialAreaOperationEventArgs(spatialAreaCenter, spatialAreaRadius, spatialAreaOperation, inverse));
		}

		public bool CanCreateActiveSite()
		{
			// Peptides is rebuilt from the active shapes on each call.
			return spatialAreaOperation == SpatialAreaOperation.DefineActiveSite && Peptides.Length > 0;
		}

		/// <summary>
		/// Makes the active site of each peptide of the active model from the spatial area.
		/// </summary>
		public void CreateActiveSite()
		{
			// Every peptide gets the same sphere, the current centre and radius.
			foreach (Peptide peptide in Peptides)
				peptide.MakeActiveSite(spatialAreaCenter, spatialAreaRadius);
			Refresh();
		}

		public bool CanSearchActiveSites() { return Peptides.Length > 0; }

		/// <summary>
		/// Searches the peptides of the active model for cavities with the settings of the given
		/// finder. Returns null when none is found.
		/// </summary>
		public CavityFinder SearchActiveSites(CavityFinder settings)
		{
			// A new finder over the active peptides copies four settings from the argument. The
			// argument itself is never run.
			CavityFinder cavityFinder = new CavityFinder(Peptides);
			cavityFinder.IgnoreHydrogens = settings.IgnoreHydrogens;
			cavityFinder.MaxCavities = settings.MaxCavities;
			cavityFinder.RadiusInner = settings.RadiusInner;
			cavityFinder.RadiusOffset = settings.RadiusOffset;
			cavityFinder.FindCavities();
			// Zero cavities give null, so callers must check before using the result.
			return (cavityFinder.CountCavities > 0) ? cavityFinder : null;
		}

		#endregion

		#region Building and molecular mechanics

		public bool CanAddHydrogens() { return HasMolecules; }
		public bool CanRebuildHydrogenBonds() { return HasMolecules; }
		public bool CanCalcPartialCharges() { return HasMolecules; }
		public bool CanCalcMechanicsParameters() { return CanCalcEnergy(); }
		/// <summary>
		/// HasMolecules also guards against a null activeModel before HasForceField is read.
		/// </summary>
		public bool CanCalcEnergy() { return HasMolecules && activeModel.HasForceField; }
		/// <summary>
		/// The energy type is not looked at: every type is enabled exactly when CanCalcEnergy is.
		/// </summary>
		public bool CanCalcEnergy(ForceField.EnergyType energyType) { return CanCalcEnergy(); }
		public bool CanCalcSinglePoint() { return CanCalcEnergy(); }
		/// <summary>
		/// Needs at least two molecules in the active model.
		/// </summary>
		public bool CanCalcInterMolecularEnergy() { return CanCalcEnergy() && activeModel.CountMolecules > 1; }

		public bool CanCalcLigandTargetEnergy()
		{
			return CanCalcEnergy() && activeModel.MolecularSystem.IsLigandTargetSystem(false);
		}

		public bool CanRemoveHydrogenBonds()
		{
			// True as soon as one molecule of the active model has a hydrogen bond.
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.Molecule.CountHydrogenBonds > 0) return true;
			return false;
		}

		public void AddHydrogens()
		{
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.AddHydrogens();
			Refresh();
		}

		public void RebuildHydrogenBonds()
		{
			// Rebuilt for the whole active system at once rather than shape by shape.
			MolecularModel.MolecularSystem.RebuildHydrogenBonds();
			Refresh();
		}

		public void RemoveHydrogenBonds()
		{
			MolecularModel.MolecularSystem.RemoveHydrogenBonds();
			Refresh();
		}

		public void CalcMechanicsParameters()
		{
			MolecularModel.ForceField.CalcMechanicsParameters();
			Refresh();
		}

		public void CalcPartialCharges(PartialChargeType partialChargeType)
		{
			MolecularSystem molecularSystem = MolecularModel.MolecularSystem;
			// Charges are computed molecule by molecule, by index, with the same charge type for
			// each.
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
				ChemistryCalculator.CalcPartialCharges(molecularSystem[i], partialChargeType);
			Refresh();
		}

		/// <summary>
		/// Each calculation goes through the MolecularModel property, so on an empty editor it runs
		/// on the empty model. The Can methods above guard this.
		/// </summary>
		public double CalcEnergy() { return MolecularModel.CalcEnergy(); }
		public double CalcEnergy(ForceField.EnergyType energyType) { return MolecularModel.CalcEnergy(energyType); }
		public double CalcInterMolecularEnergy() { return MolecularModel.CalcInterMolecularEnergy(); }
		public double CalcLigandTargetEnergy() { return MolecularModel.CalcLigandTargetEnergy(); }
		public double CalcSinglePoint() { return MolecularModel.CalcSinglePoint(); }
		public double CalcRmsGradient() { return MolecularModel.CalcRmsGradient(); }

		/// <summary>
		/// Checks the force field of the model holding the molecule, which need not be the active
		/// one.
		/// </summary>
		public bool CanToggleMechanicsActive(Molecule molecule) { return HasForceField(molecule); }
		public bool CanToggleMechanicsStationary(Molecule molecule) { return HasForceField(molecule); }
		public bool IsMechanicsActive(Molecule molecule) { return molecule.MechanicsActive; }
		public bool IsMechanicsStationary(Molecule molecule) { return molecule.MechanicsStationary; }

		public void ToggleMechanicsActive(Molecule molecule)
		{
			// Only the flag flips: no redraw and no event.
			molecule.MechanicsActive = !molecule.MechanicsActive;
		}

		public void ToggleMechanicsStationary(Molecule molecule)
		{
			molecule.MechanicsStationary = !molecule.MechanicsStationary;
		}

		public bool CanSetMechanicsActiveAll(bool active)
		{
			// Without a force field this gives false. Otherwise it is true when some active
			// molecule differs from the wanted state. Example: one of two molecules active and
			// active set to true gives true.
			if (!CanCalcEnergy())
				return false;
			foreach (MolecularShape3D shape in ActiveShapes)
				if (shape.Molecule.MechanicsActive != active) return true;
			return false;
		}

		public void SetMechanicsActiveAll(bool active)
		{
			// Sets the flag on every molecule of the active model, without a redraw.
			foreach (MolecularShape3D shape in ActiveShapes)
				shape.Molecule.MechanicsActive = active;
		}

		#endregion

		#region Rendering

		protected override void PrepareRendering(Graphics3D graphics)
		{
			// Base preparation comes first, then the shapes, then the area.
			base.PrepareRendering(graphics);
			foreach (IShape3D shape in VisibleModelShapes)
				shape.PrepareRendering(graphics);
			if (showSpatialArea)
			{
				// The centre is projected here and the model radius turned into device units at
				// that centre. Render draws with both, so it depends on this having run for the
				// current view.
				graphics.Viewer.DoProjection(spatialAreaCenter);
				spatialAreaDeviceRadius = graphics.Viewer.DoProjection(spatialAreaRadius, spatialAreaCenter);
			}
		}

		/// <summary>
		/// Renders the shapes of the active model, the distances between selected atoms of any two
		/// molecules, and the spatial area as a circle.
		/// </summary>
		protected override void Render(Graphics3D graphics)
		{
			base.Render(graphics);
			foreach (IShape3D shape in VisibleModelShapes)
				shape.Render(graphics);
			// Copying into a list allows indexing. Each unordered pair is drawn once: 3 visible
			// shapes give the pairs (0,1), (0,2) and (1,2), three calls.
			List<MolecularShape3D> shapes = new List<MolecularShape3D>(VisibleShapes);
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
					shapes[i].Render(graphics, shapes[j]);
			if (showSpatialArea)
			{
				// The circle is drawn between BeginDraw and EndDraw with width 1.
				graphics.BeginDraw();
				graphics.DrawCircle(spatialAreaCenter, spatialAreaColor, spatialAreaDeviceRadius, 1);
				graphics.EndDraw();
			}
		}

		#endregion

		#region Private helpers

		private void EnsureMolecularModel()
		{
			// Makes an empty model without raising ActiveMolecularModelChanged.
			if (activeModel == null)
			{
				activeModel = new MolecularModel(new MolecularSystem());
				molecularModels.Add(activeModel);
			}
		}

		private bool HasMolecules
		{
			// The empty model, with no molecules, counts as having none.
			get { return activeModel != null && activeModel.CountMolecules > 0; }
		}

		private Peptide[] Peptides
		{
			get
			{
				List<Peptide> peptides = new List<Peptide>();
				// Keeps only Peptide molecules of the active model, in molecule order.
				foreach (MolecularShape3D shape in ActiveShapes)
					if (shape.Molecule is Peptide) peptides.Add(shape.Molecule as Peptide);
				return peptides.ToArray();
			}
		}

		private static IEnumerable<MolecularShape3D> GetShapes(MolecularModel molecularModel)
		{
			// A null model yields an empty sequence. The loop is lazy, so the count is read again
			// on each step while the sequence is walked.
			for (int i = 0; molecularModel != null && i < molecularModel.CountMolecules; i++)
				yield return molecularModel.GetMolecularShape(i);
		}

		private IEnumerable<MolecularShape3D> ActiveShapes
		{
			get { return GetShapes(activeModel); }
		}

		private IEnumerable<MolecularShape3D> VisibleShapes
		{
			get
			{
				// Hidden molecules are skipped lazily, on each enumeration.
				foreach (MolecularShape3D shape in ActiveShapes)
					if (shape.Visible) yield return shape;
			}
		}

		/// <summary>
		/// The visible molecular and surface shapes of the active model.
		/// </summary>
		private IEnumerable<IShape3D> VisibleModelShapes
		{
			get
			{
				// For each molecule, the molecular shape comes first and then its surface shape.
				// Each is yielded only if visible, so a surface can be drawn while its molecule is
				// hidden.
				for (int i = 0; activeModel != null && i < activeModel.CountMolecules; i++)
				{
					if (activeModel.GetMolecularShape(i).Visible)
						yield return activeModel.GetMolecularShape(i);
					if (activeModel.GetMolecularSurfaceShape(i).Visible)
						yield return activeModel.GetMolecularSurfaceShape(i);
				}
			}
		}

		private IEnumerable<MolecularShape3D> AllShapes
		{
			get
			{
				// Walks all models in list order. The display setters use it so that inactive
				// models keep in step.
				foreach (MolecularModel molecularModel in molecularModels)
					foreach (MolecularShape3D shape in GetShapes(molecularModel))
						yield return shape;
			}
		}

		private MolecularShape3D FindMolecularShape(Molecule molecule)
		{
			MolecularModel molecularModel = FindMolecularModel(molecule);
			// Returns null when the molecule is in no model. Several public callers don't check
			// for that.
			return (molecularModel != null) ? molecularModel.FindMolecularShape(molecule) : null;
		}

		private bool HasForceField(Molecule molecule)
		{
			MolecularModel molecularModel = FindMolecularModel(molecule);
			// A molecule in no model gives false.
			return molecularModel != null && molecularModel.HasForceField;
		}

		/// <summary>
		/// Gives the shapes of a new or merged model the editor's display settings.
		/// </summary>
		private void ApplyDisplaySettings(MolecularModel molecularModel)
		{
			foreach (MolecularShape3D shape in GetShapes(molecularModel))
			{
				shape.SelectLevel = selectLevel;
				shape.ShowAtomLabels = showAtomLabels;
				shape.ShowHydrogens = showHydrogens;
				shape.ShowHydrogenBonds = showHydrogenBonds;
				// Only solvent visibility follows the editor; other shapes keep their Visible
				// flag.
				if (shape.Molecule.MoleculeType == MoleculeType.Solvent)
					shape.Visible = showSolvent;
			}
		}

		/// <summary>
		/// Lets the first shape that takes the pick keep it and clears the selections of the
		/// others, so that a following modification acts on one molecule.
		/// </summary>
		private void SelectInOneShape(Func<MolecularShape3D, bool> select)
		{
			MolecularShape3D selectedShape = null;
			// The pick is tried on visible shapes, but the clearing covers all active shapes,
			// hidden ones included. When no shape takes the pick, all selections stay as they
			// were.
			foreach (MolecularShape3D shape in VisibleShapes)
			{
				if (select(shape))
				{
					selectedShape = shape;
					break;
				}
			}
			if (selectedShape != null)
			{
				foreach (MolecularShape3D shape in ActiveShapes)
					if (shape != selectedShape) shape.UnselectAll();
			}
			Refresh();
		}

		private void OnSelectedGeometryChanged()
		{
			Refresh();
			// GeometryChanged is raised only when atoms are selected, because the setters change
			// only selected geometry.
			if (CountSelectedAtoms > 0)
				OnGeometryChanged();
		}

		private void OnGeometryChanged()
		{
			// Raised only when a handler is attached.
			if (GeometryChanged != null)
				GeometryChanged(this, EventArgs.Empty);
		}

		private void OnActiveMolecularModelChanged()
		{
			if (ActiveMolecularModelChanged != null)
				ActiveMolecularModelChanged(this, EventArgs.Empty);
		}

		#endregion
	}
}
