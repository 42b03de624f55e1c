using System;
using System.Collections.Generic;
using System.ComponentModel;
using Base;
using Mathematics;
using Space3D;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	/// <summary>
	/// A molecule that is also its own one-element molecular system (CountMolecules is 1, only
	/// index 0 is valid) and a graph whose nodes are atoms and whose edges are bonds. With
	/// index-based numbering, atom Id equals list position + 1, and several methods index atoms by
	/// Id - 1.
	/// </summary>
	public class Molecule :
		Object3D, IMolecularSystem, IAtomicEnsemble, IGraph /* Composite Pattern */
	{
		////////////////////////////////////////////////////////////////

		#region Events

		// Hydrogens got added
		public event EventHandler<MoleculeEventArgs>
			HydrogensAdded
		{
			// Subscribing is lock-free. Delegate.Combine builds a new delegate, and
			// CompareExchange stores it only if the field still holds the delegate read at the
			// start of this pass. If another thread changed it meanwhile, the loop retries with
			// the fresh value, so no subscription is lost.
			add
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = hydrogensAdded;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> combinedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Combine(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref hydrogensAdded,
						combinedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
			// This is the same retry loop using Delegate.Remove. Removing a handler that is not
			// subscribed leaves the list unchanged.
			remove
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = hydrogensAdded;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> removedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Remove(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref hydrogensAdded,
						removedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
		}
		/// <summary>
		/// Raised only from AddHydrogens, and only when coordinates were calculated.
		/// </summary>
		private EventHandler<MoleculeEventArgs> hydrogensAdded = null;

		// Activation state for geometry optimization has changed 
		public event EventHandler<MoleculeEventArgs>
			MechanicsActiveChanged
		{
			// This uses the same compare-and-swap loops for add and remove as HydrogensAdded.
			add
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = mechanicsActiveChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> combinedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Combine(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref mechanicsActiveChanged,
						combinedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
			remove
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = mechanicsActiveChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> removedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Remove(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref mechanicsActiveChanged,
						removedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
		}
		/// <summary>
		/// Raised by the MechanicsActive setter only when the flag really changes.
		/// </summary>
		private EventHandler<MoleculeEventArgs> mechanicsActiveChanged = null;

		// Stationary state for geometry optimization has changed 
		public event EventHandler<MoleculeEventArgs>
			MechanicsStationaryChanged
		{
			// This uses the same compare-and-swap loops for add and remove as HydrogensAdded.
			add
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = mechanicsStationaryChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> combinedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Combine(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref mechanicsStationaryChanged,
						combinedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
			remove
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = mechanicsStationaryChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> removedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Remove(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref mechanicsStationaryChanged,
						removedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
		}
		/// <summary>
		/// Raised by the MechanicsStationary setter after all atoms were re-marked.
		/// </summary>
		private EventHandler<MoleculeEventArgs> mechanicsStationaryChanged = null;

		// Molecule type has changed
		public event EventHandler<MoleculeEventArgs>
			MoleculeTypeChanged
		{
			// This uses the same compare-and-swap loops for add and remove as HydrogensAdded.
			add
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = moleculeTypeChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> combinedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Combine(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref moleculeTypeChanged,
						combinedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
			remove
			{
				EventHandler<MoleculeEventArgs> savedHandler;
				EventHandler<MoleculeEventArgs> currentHandler = moleculeTypeChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler<MoleculeEventArgs> removedHandler =
						(EventHandler<MoleculeEventArgs>)Delegate.Remove(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler<MoleculeEventArgs>>(ref moleculeTypeChanged,
						removedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
		}
		/// <summary>
		/// Raised by the MoleculeType setter only when the value changes.
		/// </summary>
		private EventHandler<MoleculeEventArgs> moleculeTypeChanged = null;

		// Molecule name has changed
		public event EventHandler
			NameChanged
		{
			// This uses the same compare-and-swap loops for add and remove as HydrogensAdded.
			add
			{
				EventHandler savedHandler;
				EventHandler currentHandler = nameChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler combinedHandler =
						(EventHandler)Delegate.Combine(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler>(ref nameChanged,
						combinedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
			remove
			{
				EventHandler savedHandler;
				EventHandler currentHandler = nameChanged;
				do
				{
					savedHandler = currentHandler;
					EventHandler removedHandler =
						(EventHandler)Delegate.Remove(
						savedHandler, value);
					currentHandler =
						System.Threading.Interlocked.CompareExchange
						<EventHandler>(ref nameChanged,
						removedHandler, savedHandler);
				} while (currentHandler != savedHandler);
			}
		}
		/// <summary>
		/// Raised by the Name setter only on change; Clear resets the name without raising it.
		/// </summary>
		private EventHandler nameChanged = null;

		#endregion

		////////////////////////////////////////////////////////////////

		#region Molecule tags

		/// <summary>
		/// Molecule is selected for manipulation/visualization.
		/// </summary>
		public const long MoleculeSelected = 1;

		/// <summary>
		/// Molecule is inactive for molecular mechanics
		/// (not taken into account for energy calculation);
		/// overall active/inactive state also depends on atom level tagging.
		/// </summary>
		internal const long MoleculeMechanicsInactive = 2;

		/// <summary>
		/// Molecule is fixed [stationary] for molecular mechanics
		/// (not allowed to change);
		/// overall stationary/non-stationary state also depends on atom level tagging.
		/// </summary>
		internal const long MoleculeMechanicsStationary = 4;

		/// <summary>
		/// New hydrogens were added without properly set coordinates.
		/// </summary>
		internal const long MoleculeNeedsHydrogenCoordinates = 8;

		/// <summary>
		/// Hydrogens must be added for geometry optimization.
		/// </summary>
		internal const long MoleculeNeedsHydrogens = 16;

		/// <summary>
		/// Bond types are not properly set in disconnection table.
		/// </summary>
		internal const long MoleculeNeedsBondTypes = 32;

		/// <summary>
		/// Molecule was processed
		/// (tags multi-molecule systems).
		/// </summary>
		public const long MoleculeProcessed = 64;

		#endregion

		////////////////////////////////////////////////////////////////

		#region Private fields

		// The name of the molecule
		private string name = String.Empty;

		// The type of the molecule within a molecular system
		private MoleculeType moleculeType = MoleculeType.Molecule;

		// The atoms the molecule is composed of
		private List<Atom> atoms = new List<Atom>();

		// The method used to calculate atom numbering
		private AtomNumbering atomNumbering = AtomNumbering.IndexBased;

		// Chemical bonds and their internal coordinates
		private InternalCoordinates<Bond> bonds = new InternalCoordinates<Bond>();

		// bond Angles and their internal coordinates
		private InternalCoordinates<BondAngle> bondAngles = new InternalCoordinates<BondAngle>();

		// bond Torsions and their internal coordinates
		private InternalCoordinates<BondTorsion> bondTorsions = new InternalCoordinates<BondTorsion>();

		// The rings of the molecule
		private List<Ring> rings = new List<Ring>();

		// The type of the ring coordinates
		private RingCoordinatesType ringCoordinatesType = RingCoordinatesType.None;

		// The hydrogen bonds (for registration only, cleared after desolvation penalty
		// function was evaluated)
		private List<Bond> hydrogenBonds = new List<Bond>();

		// The molecular surface approximated by convex hulls
		private MolecularSurface molecularSurface = null;

		// The tranformer for conversion between internal and cartesian coordinates
		private CoordinateTransformer coordinateTransformer = null;

		// The markers (temporarily attached user defined tags)
		private long markers = 0;

		/// <summary>
		/// The dictionary for storing arbitrary but unique and permanent (serializable)
		/// user defined properties.
		/// </summary>
		/// <remarks>
		/// Intended for storing custom input for certain algorithms.
		/// </remarks>
		private Dictionary<String, String> properties = null;
	
		#endregion

		////////////////////////////////////////////////////////////////

		#region Constructors

		/// <summary>
		/// Initializes a new molecule to an empty one.
		/// </summary>
		public Molecule()
		{
		}

		/// <summary>
		/// Initializes a new molecule to specified one.
		/// </summary>
		/// 
		/// <param name="toCopy">The molecule to copy.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>toCopy</i> is a null reference.
		/// </exception>
		protected Molecule(Molecule toCopy)
		{
			if (toCopy == null)
				throw new ArgumentNullException("toCopy");

			this.name = toCopy.Name;
			this.moleculeType = toCopy.moleculeType;
			this.atomNumbering = toCopy.atomNumbering;
			// Only capacities are taken over for these lists. Atoms are refilled below and bonds
			// by ConnectAtoms, which finds atoms by Id, so bonds come back only where each clone
			// carries its source atom's Id. Angles, torsions, rings and hydrogen bonds stay empty
			// until SetupInternalCoordinates or the hydrogen-bond calls fill them.
			this.atoms = new List<Atom>(toCopy.atoms.Count);
			this.bonds = new InternalCoordinates<Bond>(toCopy.bonds.Count);
			this.bondAngles = new InternalCoordinates<BondAngle>(toCopy.bondAngles.Count);
			this.bondTorsions = new InternalCoordinates<BondTorsion>(toCopy.bondTorsions.Count);
			this.rings = new List<Ring>(toCopy.rings.Count);
			this.hydrogenBonds = new List<Bond>(toCopy.hydrogenBonds.Count);
			// The markers are copied as a whole, mechanics flags included, and no events fire.
			this.markers = toCopy.markers;

			// This makes a separate dictionary, so adding or removing properties on the copy
			// leaves the source untouched.
			this.properties =
				(toCopy.properties != null) ?
				new Dictionary<string, string>(toCopy.properties) :
				null;

			// Clone the atoms
			for (int i = 0; i < toCopy.atoms.Count; i++)
				this.atoms.Add(toCopy.atoms[i].Clone());

			// Connect the atoms			
			this.ConnectAtoms(toCopy.ConnectionTable);

			// The transformer and surface are tied to one atom set and are not shared with the
			// source. The surface is rebuilt on first access, and the transformer by
			// SetupInternalCoordinates.
			coordinateTransformer = null;
			molecularSurface = null;
		}

		#endregion

		////////////////////////////////////////////////////////////////

		#region Public methods

		/// <summary>
		/// Clears the molecule.
		/// </summary>
		public virtual void Clear()
		{
			// Fields are written directly, so no NameChanged, MoleculeTypeChanged or mechanics
			// event is raised, and clearing the markers drops the inactive and stationary flags
			// silently.
			this.name = String.Empty;
			this.moleculeType = MoleculeType.Molecule;
			this.atomNumbering = AtomNumbering.IndexBased;
			this.atoms.Clear();
			this.bonds.Clear();
			this.bondAngles.Clear();
			this.bondTorsions.Clear();
			this.rings.Clear();
			this.hydrogenBonds.Clear();
			this.markers = 0L;
			this.properties = null;
			this.coordinateTransformer = null;
			this.molecularSurface = null;
		}

		/// <summary>
		/// Creates a deep copy of this molecule.
		/// </summary>
		///
		/// <returns>The new deep copy.</returns>
		public virtual Molecule Clone()
		{
			// This always builds a plain Molecule; a derived type needs its own override to keep
			// its type.
			return (new Molecule(this));
		}

		/// <summary>
		/// Merges the molecule <i>molecule</i> with this molecule instance.
		/// </summary>
		/// 
		/// <param name="molecule">The molecule to be merged.</param>
		/// 
		/// <param name="setupInternalCoordinates">
		/// Specifies whether to process new molecule graph.
		/// </param>
		public virtual void Merge(Molecule molecule, bool setupInternalCoordinates)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			// The source's atom and bond objects themselves are taken over, not copies, so both
			// molecules share them afterwards. No duplicate or Id checks run here.
			for (int i = 0; i < molecule.atoms.Count; i++)
				this.atoms.Add(molecule.atoms[i]);
			// Every merged bond is registered as deterministic, whatever role it had in the
			// source.
			for (int i = 0; i < molecule.bonds.Count; i++)
				this.bonds.Add(molecule.bonds[i], true);

			// Renumbering rewrites Id on the shared atoms as well. For example, merging three
			// atoms into a molecule of five gives them Ids 6 to 8, and the source molecule sees
			// those Ids too.
			this.RecalcAtomNumbering();

			// Without this, angles, torsions, rings and the transformer still describe the
			// molecule as it was before the merge.
			if (setupInternalCoordinates)
				this.SetupInternalCoordinates();
		}

		// For internal use only
		internal IList<Atom> Atoms
		{
			get
			{
				// Returns the live list. Changes made through it bypass Add's checks and the Id
				// numbering.
				return atoms;
			}
		}

		/// <summary>
		/// The method used to calculate an atom numbering.
		/// </summary>
		[Description("The method used to calculate an atom numbering.")]
		[Category("Atoms")]
		public AtomNumbering AtomNumbering
		{
			get
			{
				return atomNumbering;
			}
		}

		/// <summary>
		/// The number of atoms the molecule is composed of.
		/// </summary>
		[Category("Atoms")]
		[Description("The number of atoms the molecule is composed of.")]
		public Int32 CountAtoms
		{
			get
			{
				return atoms.Count;
			}
		}

		/// <summary>
		/// The molecular surface approximated by convex hulls.
		/// </summary>
		[Browsable(false)]
		public MolecularSurface MolecularSurface
		{
			get
			{
				// Built on first access from the current atoms. Moves and rotations update it only
				// once it exists.
				if (molecularSurface == null)
					molecularSurface = new MolecularSurface(this);

				return molecularSurface;
			}
		}

		/// <summary>
		/// The classification of the molecule within a molecular system.
		/// </summary>
		[Category("Classification")]
		[Description("The classification of the molecule within a molecular system.")]
		public MoleculeType MoleculeType
		{
			get
			{
				return moleculeType;
			}
			set
			{
				if (!moleculeType.Equals(value))
				{
					moleculeType = value;
					if (moleculeTypeChanged != null)
						moleculeTypeChanged(this, new MoleculeEventArgs(this));
				}
			}
		}

		/// <summary>
		/// The name of the molecule.
		/// </summary>
		[Category("General")]
		[Description("The name of the molecule.")]
		public String Name
		{
			get
			{
				return name;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Name");

				// String.Compare is culture-sensitive here, so names that compare equal under the
				// current culture raise no event.
				if (String.Compare(name, value) != 0)
				{
					name = value;
					if (nameChanged != null)
						nameChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines whether a molecule is taken into account for molecular mechanics.
		/// </summary>
		/// <remarks>
		/// The value of this property has no effect unless atom level mechanics active status
		/// is set to -true-.
		/// </remarks>
		[Browsable(false)]
		public Boolean MechanicsActive
		{
			get
			{
				// The stored bit records inactivity, so a fresh molecule with no markers reads as
				// active.
				return !HasMark(MoleculeMechanicsInactive);
			}
			set
			{
				if (value)
				{ // Set active status
					if (HasMark(MoleculeMechanicsInactive))
					{
						Unmark(MoleculeMechanicsInactive);
						if (mechanicsActiveChanged != null)
							mechanicsActiveChanged(this, new MoleculeEventArgs(this));
					}
				}
				else
				{ // Set inactive status
					if (!HasMark(MoleculeMechanicsInactive))
					{
						Mark(MoleculeMechanicsInactive);
						if (mechanicsActiveChanged != null)
							mechanicsActiveChanged(this, new MoleculeEventArgs(this));
					}
				}
			}
		}

		/// <summary>
		/// Determines whether a molecule is stationary for molecular mechanics.
		/// </summary>
		/// <remarks>
		/// The value of this property has affects all atoms of the molecule.
		/// </remarks>
		[Browsable(false)]
		public Boolean MechanicsStationary
		{
			set
			{
				// Every atom is marked or unmarked, so clearing this flag also drops Stationary
				// marks that were set on single atoms. The event fires after the atoms are
				// updated.
				if (value)
				{
					if (!HasMark(MoleculeMechanicsStationary))
					{
						Mark(MoleculeMechanicsStationary);
						MarkAtoms(AtomMarkers.Stationary, true);

						if (mechanicsStationaryChanged != null)
							mechanicsStationaryChanged(this, new MoleculeEventArgs(this));
					}
				}
				else
				{
					if (HasMark(MoleculeMechanicsStationary))
					{
						Unmark(MoleculeMechanicsStationary);
						MarkAtoms(AtomMarkers.Stationary, false);

						if (mechanicsStationaryChanged != null)
							mechanicsStationaryChanged(this, new MoleculeEventArgs(this));
					}
				}
			}
			get
			{
				return HasMark(MoleculeMechanicsStationary);
			}
		}

		/// <summary>
		/// Number of the this object and its child objects in the composite.
		/// </summary>
		[Browsable(false)]
		public int CountMolecules { get { return 1; } }

		/// <summary>
		/// Returns a molecule specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the molecule.</param>
		/// 
		/// <returns>The molecule at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		[Browsable(false)]
		public Molecule this[Int32 index]
		{
			get
			{
				// As a composite of one, only index 0 is valid.
				if (index != 0)
					throw new IndexOutOfRangeException("Molecule.this[index]");

				return this;
			}
		}

		/// <summary>
		/// Returns a molecule specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the molecule.</param>
		/// 
		/// <returns>The molecule at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public Molecule GetMolecule(Int32 index)
		{
			if (index != 0)
				throw new IndexOutOfRangeException("Molecule.GetMolecule");

			return this;
		}

		/// <summary>
		/// The number of nodes (i.e. this number equals to the number of atoms).
		/// </summary>
		[Browsable(false)]
		public int CountNodes { get { return CountAtoms; } }

		/// <summary>
		/// The number of edges (i.e. this number equals to the number of bonds).
		/// </summary>
		[Browsable(false)]
		public int CountEdges { get { return CountBonds; } }

		/// <summary>
		/// The connectivity matrix of the molecular graph.
		/// </summary>
		[Browsable(false)]
		public IConnectivityMatrix ConnectivityMatrix { get { return ConnectionTable; } }

		/// <summary>
		/// Gets a graph node at a specified index.
		/// </summary>
		public INode GetNode(int index)
		{
			return GetAtom(index);
		}

		/// <summary>
		/// Gets a graph edge at a specified index.
		/// </summary>
		public IEdge GetEdge(int index)
		{
			return GetBond(index);
		}

		/// <summary>
		/// Adds a new atom to the molecule.
		/// </summary>
		/// 
		/// <param name="atom">The atom to be added.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>atom</i> is a null reference.
		/// </exception>
		///
		/// <exception cref="Base.DuplicateObjectException">
		/// <i>atom</i> is already part of this molecule.
		/// </exception>
		public void Add(Atom atom)
		{
			// Checks run in order: null, same object, then same Id. FindAtom throws
			// ArgumentOutOfRangeException when atom.Id is below 1, so an atom needs a positive Id
			// before it is added.
			if (atom == null)
				throw new ArgumentNullException("atom");
			if (this.Contains(atom))
				throw new DuplicateObjectException("Atom is already part of the molecule: " + atom.ToString(), "atom");
			if (this.FindAtom(atom.Id) != null)
				throw new ArgumentException("An atom with the same identification number is already part of the molecule: " + atom.ToString(), "atom");

			this.atoms.Add(atom);
		}

		// For internal use only: lacks a simple error checking
		internal void AddFast(Atom atom)
		{
			// This skips the reference scan. The same object is still caught by the Id check, but
			// as ArgumentException rather than DuplicateObjectException, and a positive Id is
			// still required.
			if (atom == null)
				throw new ArgumentNullException("atom");
			if (this.FindAtom(atom.Id) != null)
				throw new ArgumentException("An atom with the same identification number is already part of the molecule: " + atom.ToString(), "atom");

			this.atoms.Add(atom);
		}

		/// <summary>
		/// Recalculates numbering of atoms.
		/// </summary>
		/// 
		/// <exception cref="System.NotImplementedException">
		/// Calculation of atom numbering using the method specified by <see cref="atomNumbering"/>
		/// has not been implemented yet.
		/// </exception>
		public void RecalcAtomNumbering()
		{
			// Index-based Ids are position + 1, e.g. atoms [N, C, O] get 1, 2, 3.
			// SetupInternalCoordinates and AddResidue rely on this. Any other numbering method
			// throws before anything changes.
			switch (atomNumbering)
			{
				case AtomNumbering.IndexBased:
					for (int i = 0; i < this.atoms.Count; i++)
					{
						Atom atom = this.atoms[i];
						atom.Id = i + 1;
					}
					return;
			}

			throw new NotImplementedException("Molecule.RecalcAtomNumbering: Cannot calculate an atom numbering using method: " + atomNumbering.ToString());
		}

		/// <summary>
		/// Recalculate Hydrogen donor and acceptor atoms.
		/// </summary>
		public void CalcHydrogenDonorsAndAcceptors()
		{
			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];
				atom.CalcIsHydrogenDonorAcceptor();
			}
		}

		/// <summary>
		/// Checks if all atoms of the molecule have exact number of bonds.
		/// </summary>
		/// 
		/// <returns>-true- if the check passed.</returns>
		public bool CheckElectronicState()
		{
			// && short-circuits, so atoms after the first failure are not checked; an empty
			// molecule passes.
			bool outcome = true;
			for (int i = 0; i < this.atoms.Count; i++)
				outcome = outcome && atoms[i].CheckElectronicState();

			return outcome;
		}

		/// <summary>
		/// Checks if a specified atom is a part of this molecule.
		/// </summary>
		/// 
		/// <param name="atom">The atom to be searched for.</param>
		/// 
		/// <returns>True if <i>atom</i> is a part of this molecule.</returns>
		public bool Contains(Atom atom)
		{
			return atoms.Contains(atom);
		}

		/// <summary>
		/// Finds an atom in the molecule by its <i>atomId</i>.
		/// </summary>
		/// 
		/// <param name="atomId">The identification number of the atom.</param>
		/// 
		/// <returns>The atom found or a null reference.</returns>
		/// 
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <i>atomId</i> is negative or zero.
		/// </exception>
		public Atom FindAtom(int atomId)
		{
			// Ids start at 1, and 0 or a negative value throws instead of returning null. If Ids
			// repeat, the first match wins.
			if (atomId < 1)
				throw new ArgumentOutOfRangeException("atomId", "An identification number must satisfy condition: ID > 0");

			Atom found = null;

			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];
				if (atom.Id == atomId)
				{
					found = atom;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Finds an atom in the molecule by its name.
		/// </summary>
		/// 
		/// <param name="atomName">The name of the atom.</param>
		/// 
		/// <returns>The atom found or a null reference.</returns>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>atomName</i> is a null reference.
		/// </exception>
		public Atom FindAtom(string atomName)
		{
			if (atomName == null)
				throw new ArgumentNullException("atomName");

			Atom found = null;

			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];
				// The compare is culture-sensitive and case-sensitive; the first atom with the
				// name wins.
				if (String.Compare(atom.Name, atomName) == 0)
				{
					found = atom;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Returns an atom specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the atom.</param>
		/// 
		/// <returns>The atom at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public Atom GetAtom(int index)
		{
			return atoms[index];
		}

		/// <summary>
		/// Returns all atoms.
		/// </summary>
		/// 
		/// <returns>All atoms of the molecule.</returns>
		public Atom[] GetAtoms()
		{
			// Returns a copy, so changing the array does not change the molecule.
			return atoms.ToArray();
		}

		/// <summary>
		/// Returns the atoms of specific element.
		/// </summary>
		/// 
		/// <param name="element">The chemical element.</param>
		/// 
		/// <returns>
		/// The collection of atoms of <i>element</i>.
		/// </returns>
		public Atom[] GetAtoms(Element element)
		{
			List<Atom> found = new List<Atom>(this.atoms.Count);

			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];
				if (atom.Element == element)
				{
					found.Add(atom);
				}
			}

			return found.ToArray();
		}

		/// <summary>
		/// Returns the atoms of all elements except the specific one.
		/// </summary>
		/// 
		/// <param name="element">The excluded chemical element.</param>
		/// 
		/// <returns>
		/// The collection of atoms of all elements except <i>element</i>.
		/// </returns>
		public Atom[] GetAtomsExcept(Element element)
		{
			List<Atom> found = new List<Atom>(this.atoms.Count);

			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];
				if (atom.Element != element)
				{
					found.Add(atom);
				}
			}

			return found.ToArray();
		}

		/// <summary>
		/// Counts the atoms of specific element.
		/// </summary>
		/// 
		/// <param name="element">The chemical element.</param>
		/// 
		/// <returns>The number of atoms of <i>element</i>.</returns>
		public int GetCountAtoms(Element element)
		{
			int count = 0;
			for (int i = 0; i < this.atoms.Count; i++)
				if (this.atoms[i].Element == element)
					count++;

			return count;
		}

		/// <summary>
		/// Counts the atoms of all elements except a specific one.
		/// </summary>
		/// 
		/// <param name="element">The excluded chemical element.</param>
		/// 
		/// <returns>
		/// The number of atoms of all elements except <i>element</i>.
		/// </returns>
		public int GetCountAtomsExclusive(Element element)
		{
			int count = 0;
			for (int i = 0; i < this.atoms.Count; i++)
				if (this.atoms[i].Element != element)
					count++;

			return count;
		}

		/// <summary>
		/// Adds hydrogens.
		/// </summary>
		/// 
		/// <param name="calculateCoordinates">If true, hydrogen atom are arranged sp XYZ;
		/// if not, setting up XYZ must be prevoiusly activated by calling: SetNeedsHydrogenCoordinates(true).
		/// </param>
		public void AddHydrogens(bool calculateCoordinates)
		{
			// The local hydrogensAdded hides the event field of the same name; the event is
			// reached through this.hydrogensAdded.
			bool hydrogensAdded = MolecularModeller.AddHydrogens(this);
			if (hydrogensAdded)
			{
				// With false, the hydrogens exist without coordinates. The internal coordinates
				// still describe the old graph, and no event fires.
				if (calculateCoordinates)
				{
					// Order matters. Donors and acceptors are recalculated once the hydrogens are
					// placed, the coordinate lists are rebuilt for the grown graph, and only then
					// are their values read from the new positions.
					MolecularModeller.CalculateHydrogenCoordinates3D(this);
					this.CalcHydrogenDonorsAndAcceptors();
					this.SetupInternalCoordinates();
					this.CartesianToInternal();

					if (this.hydrogensAdded != null)
						this.hydrogensAdded(this, new MoleculeEventArgs(this));
				}
			}
		}

		/// <summary>
		/// Checks if this molecule conatins lone pair atoms.
		/// </summary>
		[Browsable(false)]
		internal Boolean HasLonePairs
		{
			get
			{
				bool found = false;
				for (int i = 0; i < atoms.Count; i++)
				{
					if (atoms[i].Element == Element.Lp)
					{
						found = true; break;
					}
				}
				return found;
			}
		}

		// For internal use only !!! use this.FindAtom instead
		protected virtual void RemoveLonePairAtom(Atom atom)
		{
			if (atom == null)
				throw new ArgumentNullException("atom");
			if (!Contains(atom))
				throw new ArgumentException("The specified atom is not part of this molecule: " +
					atom.ToString(), "atom");
			// These asserts run only in debug builds; release builds go on with whatever atom is
			// passed.
			System.Diagnostics.Debug.Assert(atom.Element == Element.Lp,
				"Molecule.RemoveLonePairAtom: Atom is not a lone pair pseudo atom: " +
				atom.Name);
			System.Diagnostics.Debug.Assert(atom.CountBonds == 1,
				"Molecule.RemoveLonePairAtom: Lone pair pseudo atom has more than one bonds");

			// Remove bond
			int i = 0;
			// A lone pair carries a single bond (asserted above), so the first matching bond is
			// the only one.
			for (; i < bonds.Count; i++)
			{
				Bond bond = bonds[i];
				if (bond.Contains(atom))
				{
					bonds.Remove(bond);
					break;
				}
			}

			// Remove bond angle
			i = 0;
			for (; i < bondAngles.Count; i++)
			{
				BondAngle angle = bondAngles[i];
				if (angle.Contains(atom))
				{
					bondAngles.Remove(angle);
					i--;
				}
			}

			// Remove bond torsion
			i = 0;
			for (; i < bondTorsions.Count; i++)
			{
				BondTorsion torsion = bondTorsions[i];
				if (torsion.Contains(atom))
				{
					bondTorsions.Remove(torsion);
					i--;
				}
			}

			// This is read before RemoveBonds empties the pseudo atom's bond list. The partner
			// atom must drop the bond as well, or it keeps a link to the removed atom.
			Bond bondOfPseudoAtom = atom.GetBond(0);
			Atom mainAtom = bondOfPseudoAtom.GetAtomConnectedTo(atom);
			mainAtom.Remove(bondOfPseudoAtom);
			atom.RemoveBonds();
			atoms.Remove(atom);
		}

		// WARNING !!! Lone pair pseudo atoms are created only for atoms
		//             defined in MolecularModeller.ElementCore.LonePairs
		internal void RemoveLonePairs()
		{
			// This works on a snapshot array, so removing atoms does not disturb the loop. Ids are
			// renumbered afterwards to close the gaps, and only when something was removed.
			Atom[] lonePairAtoms = this.GetAtoms(Element.Lp);

			if (lonePairAtoms.Length > 0)
			{
				for (int i = 0; i < lonePairAtoms.Length; i++)
					this.RemoveLonePairAtom(lonePairAtoms[i]);

				this.RecalcAtomNumbering();
			}
		}

		/// <summary>
		/// Resets forces of all atoms of the molecule.
		/// </summary>
		public void ResetAtomicForces()
		{
			// Force vectors are reset in place, so anything holding them sees zeros.
			for (int i = 0; i < this.atoms.Count; i++)
				this.atoms[i].Force.Set(Vector3D.Null);
		}

		/// <summary>
		/// Resets charges of all atoms of the molecule.
		/// </summary>
		public void ResetAtomicCharges()
		{
			for (int i = 0; i < this.atoms.Count; i++)
				this.atoms[i].Charge = 0.0;
		}

		/// <summary>
		/// Adds a new chemical bond to the molecule.
		/// </summary>
		/// 
		/// <param name="bond">The chemical bond to be added.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>bond</i> is a null reference.
		/// </exception>
		///
		/// <exception cref="System.ArgumentException">
		/// <see cref="Bond.AtomA"/> or <see cref="Bond.AtomB"/> of <i>bond</i> is
		/// not a part of this molecule, or this molecule already defines
		/// a chemical bond between <see cref="Bond.AtomA"/> and <see cref="Bond.AtomB"/>.
		/// </exception>
		/// 
		/// <exception cref="Base.DuplicateObjectException">
		/// <i>bond</i> is already part of this molecule.
		/// </exception>
		protected void Add(Bond bond)
		{
			// The bond is registered with the molecule as deterministic only. The atoms' own bond
			// lists are not touched here, unlike Connect.
			if (bond == null)
				throw new ArgumentNullException("bond");
			if (!atoms.Contains(bond.AtomA))
				throw new ArgumentException("Atom A of the specified bond is not part of this molecule: "
					+ bond.AtomA.ToString(), "bond");
			if (!atoms.Contains(bond.AtomB))
				throw new ArgumentException("Atom B of the specified bond is not part of this molecule: "
					+ bond.AtomB.ToString(), "bond");
			if (bonds.Contains(bond))
				throw new DuplicateObjectException("The specified bond is already part of the molecule: "
					+ bond.ToString(), "bond");
			if (FindBond(bond.AtomA, bond.AtomB) != null)
				throw new ArgumentException("This molecule already defines a bond between atoms: "
					+ bond.AtomA.ToString() + " and " + bond.AtomB.ToString(), "bond");

			bonds.Add(bond, true);
		}

		/// <summary>
		/// Checks if a specified bond is a part of this molecule.
		/// </summary>
		/// 
		/// <param name="bond">The bond to be searched for.</param>
		/// 
		/// <returns>True if <i>bond</i> is a part of this molecule.</returns>
		public bool Contains(Bond bond)
		{
			return bonds.Contains(bond);
		}

		/// <summary>
		/// Finds a chemical bond between two atoms.
		/// </summary>
		/// <param name="atomA">Atom A.</param>
		/// <param name="atomB">Atom B.</param>
		/// <returns>The chemical bond or a null reference if not found.</returns>
		internal Bond FindBond(Atom atomA, Atom atomB)
		{
			Bond found = null;

			for (int i = 0; i < this.bonds.Count; i++)
			{
				Bond bond = this.bonds[i];
				if (bond.Connects(atomA, atomB))
				{
					found = bond;
					break;
				}
			}

			return found;
		}

		// For internal use only.
		// When fast computation is not required use method below.
		private Bond FindBond(int idAtomA, int idAtomB, bool useBondList)
		{
			Bond found = null;

			// The list path compares Ids on the molecule's bond list. The other path asks the atom
			// with idAtomA for its own bonds, so it works while the molecule's list is empty or
			// being rebuilt.
			if (useBondList)
			{ // Much faster for a large number of atoms and bonds
				for (int i = 0; i < this.bonds.Count; i++)
				{
					Bond bond = this.bonds[i];
					if (bond.Connects(idAtomA, idAtomB))
					{
						found = bond;
						break;
					}
				}
			}
			else
			{ // Takes longer time but more accurate
				Atom atom = FindAtom(idAtomA);
				if (atom != null)
				{
					Bond bond = atom.FindBondTo(idAtomB);
					if (bond != null)
					{
						found = bond;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Finds a chemical bond angle.
		/// </summary>
		/// 
		/// <param name="atomA">Atom A.</param>
		/// <param name="atomB">Atom B.</param>
		/// <param name="atomC">Atom C.</param>
		/// 
		/// <returns>The chemical bond angle or a null reference if not found.</returns>
		public BondAngle FindBondAngle(Atom atomA, Atom atomB, Atom atomC)
		{
			BondAngle found = null;

			for (int i = 0; i < this.bondAngles.Count; i++)
			{
				BondAngle angle = this.bondAngles[i];
				if (angle.IsDefinedBy(atomA, atomB, atomC))
				{
					found = angle;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Returns the number of multiple bonds.
		/// </summary>
		/// <returns>The number of double, triple or aromtic bonds.</returns>
		public int GetCountMultipleBonds()
		{
			int count = 0;

			for (int i = 0; i < this.bonds.Count; i++)
			{
				Bond bond = this.bonds[i];
				if (bond.BondType == BondType.Double ||
					bond.BondType == BondType.Triple ||
					bond.BondType == BondType.Aromatic)
					count++;
			}

			return count;
		}

		/// <summary>
		/// Checks if the molecule has selected bonds.
		/// </summary>
		/// <returns>True if there are selected bonds.</returns>
		public bool HasSelectedBonds()
		{
			bool selected = false;

			for (int i = 0; i < CountBonds; i++)
			{
				Bond bond = bonds[i];
				if (bond.HasMark(BondMarkers.Selected))
				{
					selected = true;
					break;
				}
			}

			return selected;
		}

		/// <summary>
		/// The number of hydrogen bonds (counted once per atoms pair).
		/// </summary>
		[Browsable(false)]
		public Int32 CountHydrogenBonds
		{
			get
			{
				return hydrogenBonds.Count;
			}
		}

		internal void AddHydrogenBond(Bond hydrogenBond)
		{
			if (hydrogenBond == null)
				throw new ArgumentNullException("hydrogenBond");
			// Hydrogen bonds are kept apart from the bond list; CountBonds and the internal
			// coordinates do not include them.
			if (hydrogenBonds.Contains(hydrogenBond))
				throw new DuplicateObjectException("The specified hydrogen bond is already part of this molecule: "
					+ hydrogenBond.ToString(), "hydrogenBond");

			hydrogenBonds.Add(hydrogenBond);
		}

		internal bool ContainsHydrogenBond(Bond hydrogenBond)
		{
			return hydrogenBonds.Contains(hydrogenBond);
		}

		public Bond GetHydrogenBond(int index)
		{
			return this.hydrogenBonds[index];
		}

		internal void RemoveHydrogenBond(Bond hydrogenBond)
		{
			if (hydrogenBond == null)
				throw new ArgumentNullException("hydrogenBond");
			if (!hydrogenBonds.Contains(hydrogenBond))
				throw new ArgumentException("The specified hydrogen bond is not part if this molecule",
					"hydrogenBond");

			hydrogenBonds.Remove(hydrogenBond);
		}

		internal void RemoveHydrogenBonds()
		{
			hydrogenBonds.Clear();
		}

		/// <summary>
		/// Connects chemical bonds of the molecule using atom IDs.
		/// </summary>
		/// 
		/// <param name="idAtomA">The identification number of the atom A.</param>
		/// <param name="idAtomB">The identification number of the atom B.</param>
		/// <param name="bondType">The type of the new bond.</param>
		/// 
		/// <exception cref="System.ArgumentException">
		/// Atoms with specified identification numbers are not a part of this molecules,
		/// or are already connected by a chemical bond.
		/// </exception>
		public void Connect(Int32 idAtomA, Int32 idAtomB, BondType bondType)
		{
			Atom a = FindAtom(idAtomA);
			Atom b = FindAtom(idAtomB);
			if (a == null)
				throw new ArgumentException("Atom not found: Id = " + idAtomA.ToString(), "idAtomA");
			if (b == null)
				throw new ArgumentException("Atom not found: Id = " + idAtomB.ToString(), "idAtomB");

			// This is checked before anything is created, so an existing bond leaves the molecule
			// unchanged. The new bond goes into the molecule as deterministic and into both atoms.
			Bond bond = FindBond(a, b);
			if (bond != null)
				throw new ArgumentException("The specified atoms are already connected via a chemical bond: "
					+ bond.ToString());

			bond = new Bond(a, b, bondType);
			bonds.Add(bond, true);
			a.Add(bond);
			b.Add(bond);
		}

		/// <summary>
		/// Connects the bonds of the molecule according to the data of connection table.
		/// </summary>
		/// 
		/// <param name="connectionTable">The connection table.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>connectionTable</i> is a null reference.
		/// </exception>
		/// 
		/// <exception cref="System.ArgumentException">
		/// The molecule does not define all atoms required by the connection table, or
		/// bonds between some of the atoms defined by the table are already set.
		/// </exception>
		public void ConnectAtoms(ConnectionTable connectionTable)
		{
			if (connectionTable == null)
				throw new ArgumentNullException("connectionTable");

			// Entries are applied in order with no rollback; when one fails, the earlier ones stay
			// connected.
			for (int i = 0; i < connectionTable.CountBondEntries; i++)
			{
				BondEntry entry = connectionTable[i];
				Connect(entry.IdAtomA, entry.IdAtomB, entry.BondType);
			}
		}

		/// <summary>
		/// INTERNAL: for use during construction of a molecule using its connection table.
		/// </summary>
		/// 
		/// <param name="connectionTable">The connection table.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">
		/// <i>connectionTable</i> is a null reference.
		/// </exception>
		/// 
		/// <exception cref="System.ArgumentException">
		/// The molecule does not define all atoms required by the connection table, or
		/// bonds between some of the atoms defined by the table are already set.
		/// </exception>
		internal void ConnectAtomsFast(ConnectionTable connectionTable)
		{
			if (connectionTable == null)
				throw new ArgumentNullException("connectionTable");

			// There is no check for an existing bond. Each pair must appear once and not already
			// be bonded, or a second bond object is created for it.
			for (int i = 0; i < connectionTable.CountBondEntries; i++)
			{
				BondEntry entry = connectionTable[i];

				Atom atomA = FindAtom(entry.IdAtomA);
				Atom atomB = FindAtom(entry.IdAtomB);
				if (atomA == null)
					throw new OperationFailedException("Atom not found: Id = " + entry.IdAtomA.ToString(),
						"Molecule.ConnectAtomsFast");
				if (atomB == null)
					throw new OperationFailedException("Atom not found: Id = " + entry.IdAtomB.ToString(),
						"Molecule.ConnectAtomsFast");

				Bond bond = new Bond(atomA, atomB, entry.BondType);
				bonds.Add(bond, true);
				atomA.Add(bond);
				atomB.Add(bond);
			}
		}

		/// <summary>
		/// The connection table of the molecule bonds.
		/// </summary>
		[Browsable(false)]
		public ConnectionTable ConnectionTable
		{
			get
			{
				// Built fresh on every read from the current Ids. Edits to the returned table do
				// not reach the molecule, and later renumbering makes it stale.
				ConnectionTable table = new ConnectionTable();

				for (int i = 0; i < bonds.Count; i++)
				{
					Bond bond = bonds[i];
					table.AddBondEntryFast(bond.AtomA.Id, bond.AtomB.Id, bond.BondType);
				}

				return table;
			}
		}

		/// <summary>
		/// Checks if two atoms of the molecule are connected via a chemical bond.
		/// </summary>
		/// 
		/// <param name="idAtomA">The identification number of the atom A.</param>
		/// <param name="idAtomB">The identification number of the atom B.</param>
		/// 
		/// <returns>True if atoms are connected.</returns>
		public Boolean Connects(Int32 idAtomA, Int32 idAtomB)
		{
			// Uses the molecule's bond list, so only bonds registered there count.
			return FindBond(idAtomA, idAtomB, true) != null;
		}

		/// <summary>
		/// Checks if molecule is Water.
		/// </summary>
		[Browsable(false)]
		public Boolean IsWater
		{
			get
			{
				// Water here means three atoms with one oxygen singly bonded to two hydrogens; any
				// other bond type to those hydrogens disqualifies it.
				if (atoms.Count == 3)
				{ // possible water
					for (int i = 0; i < atoms.Count; i++)
					{
						Atom atom = atoms[i];
						if (atom.Element == Element.O)
							if (atom.GetCountBonds(BondType.Single, Element.H) == 2)
								return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns array of atomic cartesian coordinates.
		/// </summary>
		/// 
		/// <returns>Universal coordinates of all atoms.</returns>
		public double[] GetCartesianCoordinates()
		{
			return GetCartesianCoordinates(false);
		}

		// For internal use only!
		internal double[] GetCartesianCoordinates(bool relativeToCenter)
		{
			if (atoms.Count > 0)
			{
				// The layout is x, y, z per atom in list order, e.g. two atoms give [x0, y0, z0,
				// x1, y1, z1].
				double[] xyz = new double[atoms.Count * 3];
				int j = 0;

				if (relativeToCenter)
				{
					// The center is computed once before the loop, since each read is a full
					// mass-weighted pass.
					Vector3D center = Center;

					for (int i = 0; i < atoms.Count; i++)
					{
						Atom atom = atoms[i];

						xyz[j++] = atom.X - center.X;
						xyz[j++] = atom.Y - center.Y;
						xyz[j++] = atom.Z - center.Z;
					}
				}
				else
				{
					for (int i = 0; i < atoms.Count; i++)
					{
						Atom atom = atoms[i];

						xyz[j++] = atom.X;
						xyz[j++] = atom.Y;
						xyz[j++] = atom.Z;
					}
				}
				return xyz;
			}
			else
				return new double[0];
		}

		/// <summary>
		/// Sets cartesian coordinates of the molecule to specific values.
		/// </summary>
		/// 
		/// <param name="xyz">An array of new universal cartesian coordinates.</param>
		/// 
		/// <exception cref="Base.ArgumentNullException">
		/// <i>xyz</i> is a null reference.
		/// </exception>
		/// 
		/// <exception cref="Base.ArgumentException">
		/// Number of the specified coordinates is not equal to three times the number
		/// of atoms of the molecule.
		/// </exception>
		public void SetCartesianCoordinates(double[] xyz)
		{
			if (xyz == null)
				throw new ArgumentNullException("xyz");

			// With no atoms, any array is accepted, even a non-empty one, and nothing changes.
			// Only positions are written; internal coordinate values stay as they were until
			// CartesianToInternal.
			int count = 3 * atoms.Count;
			if (count > 0)
			{
				if (xyz.Length != count)
					throw new ArgumentException("The number of the specified cartesian coordinates is incorrent", "xyz");

				int j = 0;
				for (int i = 0; i < atoms.Count; i++)
				{
					Atom atom = atoms[i];
					atom.X = xyz[j++];
					atom.Y = xyz[j++];
					atom.Z = xyz[j++];
				}
			}
		}

		/// <summary>
		/// Resets cartesian coordinates of all atoms to zero.
		/// </summary>
		public void ResetCartesianCoordinates()
		{
			for (int i = 0; i < atoms.Count; i++)
				atoms[i].Set(Vector3D.Null);
		}

		/// <summary>
		/// The total number of bonds.
		/// </summary>
		[Category("Internal Coordinates (total)")]
		[Description("The total number of bonds.")]
		public Int32 CountBonds
		{
			get
			{
				return bonds.Count;
			}
		}

		/// <summary>
		/// The number of bonds determining the molecular geometry.
		/// </summary>
		[Category("Internal Coordinates (3N-6)")]
		[Description("The number of bonds determining the molecular geometry.")]
		public Int32 CountDeterministicBonds
		{
			get
			{
				return bonds.CountDeterministics;
			}
		}

		/// <summary>
		/// The total number of bond angles.
		/// </summary>
		[Description("The total number of bond angles.")]
		[Category("Internal Coordinates (total)")]
		public Int32 CountBondAngles
		{
			get
			{
				return bondAngles.Count;
			}
		}

		/// <summary>
		/// The number of bond angles determining the molecular geometry.
		/// </summary>
		[Description("The number of bond angles determining the molecular geometry.")]
		[Category("Internal Coordinates (3N-6)")]
		public Int32 CountDeterministicBondAngles
		{
			get
			{
				return bondAngles.CountDeterministics;
			}
		}

		/// <summary>
		/// The total number of bond torsions.
		/// </summary>
		[Description("The total number of bond torsions.")]
		[Category("Internal Coordinates (total)")]
		public Int32 CountBondTorsions
		{
			get
			{
				return bondTorsions.Count;
			}
		}

		/// <summary>
		/// The number of bond torsions determining the molecular geometry.
		/// </summary>
		[Category("Internal Coordinates (3N-6)")]
		[Description("The number of bond torsions determining the molecular geometry.")]
		public Int32 CountDeterministicBondTorsions
		{
			get
			{
				return bondTorsions.CountDeterministics;
			}
		}

		/// <summary>
		/// Recalculates internal coordinates from collection of cartesian coordinates.
		/// </summary>
		public void CartesianToInternal()
		{
			// Deterministic coordinates are recalculated first, then additional ones; both read
			// the current positions.
			RecalculateDeterministicInternalCoordinates();
			RecalculateAdditionalInternalCoordinates();
		}

		/// <summary>
		/// Regenerates cartesian coordinates from all internal ones.
		/// </summary>
		public void InternalToCartesian()
		{
			// The transformer exists only after SetupInternalCoordinates has run on a molecule
			// with bonds.
			if (coordinateTransformer == null)
				throw new InvalidOperationException("Molecule.InternalToCartesian: No coordinate transformer provided");

			// With ring coordinates active, rings rebuild their positions first, and stereo
			// descriptors are refreshed once before the general transformation.
			if (ringCoordinatesType != RingCoordinatesType.None)
			{
				for (int i = 0; i < rings.Count; i++)
				{
					Ring ring = rings[i];
					if (ring.HasRingCoordinates)
						ring.InternalToCartesian();
				}

				if (!coordinateTransformer.StereoDescriptorsUpdated)
					coordinateTransformer.UpdateStereoDescriptors();
			}

			coordinateTransformer.InternalToCartesian();
		}

		/// <summary>
		/// Returns a bond specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond.</param>
		/// 
		/// <returns>The bond at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public Bond GetBond(int index)
		{
			return bonds[index];
		}

		/// <summary>
		/// Returns a bond angle specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond angle.</param>
		/// 
		/// <returns>The bond angle at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public BondAngle GetBondAngle(int index)
		{
			return bondAngles[index];
		}

		/// <summary>
		/// Returns a bond torsion specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond torsion.</param>
		/// 
		/// <returns>The bond torsion at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public BondTorsion GetBondTorsion(int index)
		{
			return bondTorsions[index];
		}

		/// <summary>
		/// Returns bond torsions <i>bond</i> is the central one of.
		/// </summary>
		/// 
		/// <param name="bond">The central bond.</param>
		/// 
		/// <returns>The bond torsions that <i>bond</i> is the central one of.</returns>
		public BondTorsion[] GetBondTorsions(Bond bond)
		{
			if (bond == null)
				throw new ArgumentNullException("bond");

			List<BondTorsion> found = new List<BondTorsion>();

			for (int i = 0; i < bondTorsions.Count; i++)
			{
				BondTorsion bt = bondTorsions[i];
				if (bt.IsCentralBond(bond))
					found.Add(bt);
			}

			return found.ToArray();
		}

		/// <summary>
		/// Returns a value of internal bond length coordinate specified by its
		/// <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond.</param>
		/// 
		/// <returns>The value of the bond length coordinate related
		/// to the bond at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public double GetValueBondLength(int index)
		{
			return bonds[index].Value;
		}

		/// <summary>
		/// Returns a value of internal bond angle coordinate specified by its
		/// <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond angle.</param>
		/// 
		/// <returns>The value of the bond angle coordinate related
		/// to the bond angle at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public double GetValueBondAngle(int index)
		{
			return bondAngles[index].Value;
		}

		/// <summary>
		/// Returns a value of internal bond torsion coordinate specified by its
		/// <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond torsion.</param>
		/// 
		/// <returns>The value of the bond torsion coordinate related
		/// to the bond torsion at specified <i>index</i>.</returns>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public double GetValueBondTorsion(int index)
		{
			return bondTorsions[index].Value;
		}

		/// <summary>
		/// Returns an array of bond torsion values.
		/// </summary>
		/// 
		/// <param name="values">The numeric array to store found values.</param>
		/// <param name="deterministicsOnly">Only deterministics values are returned if true.</param>
		/// 
		/// <returns>-true- if successful, otherwise there is no bond torsions.</returns>
		public Boolean GetBondTorsionValues(Vector<double> values, Boolean deterministicsOnly)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			// Deterministic torsions occupy the first CountDeterministics positions, so only that
			// prefix is taken.
			int bts = deterministicsOnly ? this.bondTorsions.CountDeterministics : this.bondTorsions.Count;
			if (bts > 0)
			{
				// The vector is resized only when its dimension differs. With no torsions it is
				// left untouched and false is returned.
				if (values.Dimension != bts)
					values.Dimension = bts;

				for (int i = 0; i < bts; i++)
					values[i] = this.bondTorsions[i].Value;

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns an array of bond torsion values.
		/// </summary>
		/// 
		/// <param name="values">The list to store found values.</param>
		/// <param name="deterministicsOnly">Only deterministics values are returned if true.</param>
		/// 
		/// <returns>-true- if successful, otherwise there is no bond torsions.</returns>
		public bool AddBondTorsionValues(IList<double> values, Boolean deterministicsOnly)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			int bts = deterministicsOnly ? this.bondTorsions.CountDeterministics : this.bondTorsions.Count;
			if (bts > 0)
			{
				// Appends to the list without clearing it first.
				for (int i = 0; i < bts; i++)
					values.Add(this.bondTorsions[i].Value);

				return true;
			}
			else
				return false;
		}

		private void RecalculateDeterministicInternalCoordinates()
		{
			// These loops rely on deterministic entries sitting below index CountDeterministics
			// and additional ones at or above it.
			for (int i = 0; i < this.bonds.CountDeterministics; i++)
				this.bonds[i].Recalculate();
			for (int i = 0; i < this.bondAngles.CountDeterministics; i++)
				this.bondAngles[i].Recalculate();
			for (int i = 0; i < this.bondTorsions.CountDeterministics; i++)
				this.bondTorsions[i].Recalculate();
		}

		private void RecalculateAdditionalInternalCoordinates()
		{
			for (int i = this.bonds.CountDeterministics; i < this.bonds.Count; i++)
				this.bonds[i].Recalculate();
			for (int i = this.bondAngles.CountDeterministics; i < this.bondAngles.Count; i++)
				this.bondAngles[i].Recalculate();
			for (int i = this.bondTorsions.CountDeterministics; i < this.bondTorsions.Count; i++)
				this.bondTorsions[i].Recalculate();
		}

		/// <summary>
		/// Determine set of internal coordinates of the molecule.
		/// </summary>
		public void SetupInternalCoordinates()
		{
			// With no bonds the method returns before anything is touched. Angles, torsions, rings
			// and the coordinate transformer keep what they held, and a molecule that never got
			// past this point has no transformer for InternalToCartesian.
			if (this.bonds.Count == 0)
				return;

			try
			{
				// 1) Analyse the molecular graph
				MolecularGraphAnalyser graphAnalyser = new MolecularGraphAnalyser();
				graphAnalyser.Analyse(this,
					MolecularGraphAnalyser.AnalyseLevel.InternalCoordinates
					);

				// 2) Initialize bonds
				this.bonds.Clear();
				int bondIndex = 0;
				int[] bondAtoms;

				// Deterministic bonds are added first and additional ones after, so the first
				// CountDeterministics entries are the ones that fix the geometry. The recalculate
				// loops and the torsion value getters index on that order.
				for (; bondIndex < graphAnalyser.CountDeterministicBonds; bondIndex++)
				{
					bondAtoms = graphAnalyser.GetDeterministicBond(bondIndex);

					// The molecule's bond list was cleared just above, so the lookup has to go
					// through the atoms' own bond lists (useBondList false). Searching this.bonds
					// here would find nothing, and every bond would fail.
					Bond bond = this.FindBond(bondAtoms[0], bondAtoms[1], false);
					if (bond != null)
						this.bonds.Add(bond, true);
					else
						throw new OperationFailedException("Cannot find deterministic bond: " +
							bondAtoms[0].ToString() + "-" + bondAtoms[1].ToString(),
							"Molecule.SetupInternalCoordinates");
				}

				for (int i = 0; i < graphAnalyser.CountAdditionalBonds; i++)
				{
					bondAtoms = graphAnalyser.GetAdditionalBond(i);

					Bond bond = this.FindBond(bondAtoms[0], bondAtoms[1], false);
					if (bond != null)
						this.bonds.Add(bond, false);
					else
						throw new OperationFailedException("Cannot find additional bond: " +
							bondAtoms[0].ToString() + "-" + bondAtoms[1].ToString(),
							"Molecule.SetupInternalCoordinates");
				}

				// 3) Initialize bond angles
				this.bondAngles.Clear();

				int angleIndex = 0;
				int[] angleAtoms;
				Atom atomA, atomB, atomC;
				BondAngle angle;

				for (; angleIndex < graphAnalyser.CountDeterministicBondAngles; angleIndex++)
				{
					angleAtoms = graphAnalyser.GetDeterministicBondAngle(angleIndex);

					// The analyser reports atoms by their 1-based Id, and the Id is taken as list
					// position + 1. That only holds after index-based numbering; with other Ids
					// this picks the wrong atom or throws, and the catch below turns that into
					// OperationFailedException.
					atomA = this.atoms[angleAtoms[0] - 1];
					atomB = this.atoms[angleAtoms[1] - 1];
					atomC = this.atoms[angleAtoms[2] - 1];

					angle = new BondAngle(atomA, atomB, atomC);
					this.bondAngles.Add(angle, true);
				}

				for (int i = 0; i < graphAnalyser.CountAdditionalBondAngles; i++)
				{
					angleAtoms = graphAnalyser.GetAdditionalBondAngle(i);

					atomA = this.atoms[angleAtoms[0] - 1];
					atomB = this.atoms[angleAtoms[1] - 1];
					atomC = this.atoms[angleAtoms[2] - 1];

					angle = new BondAngle(atomA, atomB, atomC);
					this.bondAngles.Add(angle, false);
				}

				// 4) Initialize bond torsions
				this.bondTorsions.Clear();

				int torsionIndex = 0;
				int[] torsionAtoms;
				Atom atomD;
				BondTorsion torsion;

				for (; torsionIndex < graphAnalyser.CountDeterministicBondTorsions; torsionIndex++)
				{
					torsionAtoms = graphAnalyser.GetDeterministicBondTorsion(torsionIndex);

					atomA = this.atoms[torsionAtoms[0] - 1];
					atomB = this.atoms[torsionAtoms[1] - 1];
					atomC = this.atoms[torsionAtoms[2] - 1];
					atomD = this.atoms[torsionAtoms[3] - 1];

					torsion = new BondTorsion(atomA, atomB, atomC, atomD);
					this.bondTorsions.Add(torsion, true);
				}

				for (int i = 0; i < graphAnalyser.CountAdditionalBondTorsions; i++)
				{
					torsionAtoms = graphAnalyser.GetAdditionalBondTorsion(i);

					atomA = this.atoms[torsionAtoms[0] - 1];
					atomB = this.atoms[torsionAtoms[1] - 1];
					atomC = this.atoms[torsionAtoms[2] - 1];
					atomD = this.atoms[torsionAtoms[3] - 1];

					torsion = new BondTorsion(atomA, atomB, atomC, atomD);
					this.bondTorsions.Add(torsion, false);
				}

				// 5) Ring coordinates
				// Initialize rings
				this.rings.Clear();

				int ringIndex = 0;
				int[] ringAtoms;

				for (; ringIndex < graphAnalyser.CountRingsSSSR; ringIndex++)
				{
					ringAtoms = graphAnalyser.GetRingSSSR(ringIndex);
					Ring ring = new Ring(this, ringAtoms);
					this.rings.Add(ring);
				}

				// Mark bonds that form rings
				for (int i = 0; i < this.bonds.Count; i++)
				{
					// Only additional bonds are checked. A ring bond left outside the
					// deterministic set is the one that closes its ring, so only such bonds get
					// RingClosure.
					if (i >= this.bonds.CountDeterministics)
					{
						Bond bond = this.bonds[i];
						if (bond.HasMark(BondMarkers.Ring))
						{
							bond.Mark(BondMarkers.RingClosure);
						}
					}
				}

				// 6) Multivalent atomic centers
				coordinateTransformer = new CoordinateTransformer(this);

				// The transformer is rebuilt on every setup to match the new coordinate lists. It
				// is given multivalent centers only when the analyser found any.
				if (graphAnalyser.CountMultiValentCenters > 0)
				{
					List<Atom> list = new List<Atom>(this.atoms.Count);
					for (int i = 0; i < graphAnalyser.CountMultiValentCenters; i++)
					{
						int atomIndex = graphAnalyser.GetMultiValentCenter(i);
						Atom atom = this.atoms[atomIndex - 1];
						list.Add(atom);
					}
					coordinateTransformer.Initialize(list);
				}
			}
			catch (Exception ex)
			{
				// Every failure, including those from the lookups above, is rethrown as
				// OperationFailedException carrying only the inner message. By then bonds, angles,
				// torsions or rings may already be cleared or partly rebuilt.
				throw new OperationFailedException("Topological analysis of the molecular graph failed: " + ex.Message, "Molecule.SetupInternalCoordinates");
			}
		}

		/// <summary>
		/// Quiet (no exceptions) version of <see cref="SetupInternalCoordinates"/>.
		/// </summary>
		public bool SetupInternalCoordinatesQuiet()
		{
			// Any exception from setup is swallowed and reported as false, and the coordinate
			// lists may then be partly rebuilt.
			try
			{
				SetupInternalCoordinates();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Sets a value of internal bond angle coordinate specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond angle.</param>
		/// <param name="value">A new value.</param>
		/// <param name="updateCartesians">
		/// Specifies whether to recalculate the cartesian coordinates.
		/// </param>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public void SetValueBondAngle(int index, double value, bool updateCartesians)
		{
			SetValueBondAngle(this.bondAngles[index], value, updateCartesians);
		}

		internal void SetValueBondAngle(BondAngle bondAngle, double value, bool updateCartesians)
		{
			if (bondAngle == null)
				throw new ArgumentNullException("bondAngle");
			// The range is π/3 to π radians inclusive, i.e. 60° to 180°; 1.0 rad (57.296°) is
			// rejected. The message shows degrees.
			if (value < Math.PI / 3.0 ||
				value > Math.PI)
				throw new ArgumentOutOfRangeException
					("Bond angle is out of valid range [" +
					MathExt.ToDegrees(Math.PI / 3.0).ToString("F3") + "," +
					MathExt.ToDegrees(Math.PI).ToString("F3") + "] :" +
					MathExt.ToDegrees(value).ToString("F3"));

			// Only the internal value changes unless updateCartesians is set, which needs a
			// transformer.
			bondAngle.Value = value;
			if (updateCartesians)
				this.InternalToCartesian();
		}

		/// <summary>
		/// Sets a value of internal bond length coordinate specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond.</param>
		/// <param name="value">A new value of the coordinate.</param>
		/// <param name="updateCartesians">
		/// Specifies whether to recalculate the cartesian coordinates.
		/// </param>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public void SetValueBondLength(int index, double value, bool updateCartesians)
		{
			SetValueBondLength(this.bonds[index], value, updateCartesians);
		}

		internal void SetValueBondLength(Bond bond, double value, bool updateCartesians)
		{
			if (bond == null)
				throw new ArgumentNullException("bond");
			// The range is 0.5 to 3.0 inclusive, in the units of Bond.Value; 3.2, for example, is
			// rejected.
			if (value < 0.5 ||
				value > 3.0)
				throw new ArgumentOutOfRangeException
					("Bond length is out of valid range [" +
					0.5.ToString("F3") + "," +
					3.0.ToString("F3") + "] :" +
					value.ToString("F3"));

			bond.Value = value;
			if (updateCartesians)
				this.InternalToCartesian();
		}

		/// <summary>
		/// Sets a value of internal bond torsion coordinate specified by its <i>index</i>.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond torsion.</param>
		/// <param name="value">A new value of the coordinate.</param>
		/// <param name="recalcCartesians">
		/// Specifies whether to recalculate the cartesian coordinates.
		/// </param>
		/// 
		/// <exception cref="System.IndexOutOfRangeException">
		/// <i>index</i> is invalid index number.
		/// </exception>
		public void SetValueBondTorsion(int index, double value, bool recalcCartesians)
		{
			SetValueBondTorsion(this.bondTorsions[index], value, recalcCartesians);
		}

		internal void SetValueBondTorsion(BondTorsion bondTorsion, double value, bool recalcCartesians)
		{
			if (bondTorsion == null)
				throw new ArgumentNullException("bondTorsion");
			// The range is −π to π inclusive; a value such as 4.0 has to be wrapped by the caller
			// first.
			if (value < -Math.PI ||
				value > Math.PI)
				throw new ArgumentOutOfRangeException
					("Bond torsion is out of valid range [" +
					MathExt.ToDegrees(-Math.PI).ToString("F3") + "," +
					MathExt.ToDegrees(Math.PI).ToString("F3") + "] :" +
					MathExt.ToDegrees(value).ToString("F3"));

			bondTorsion.Value = value;
			if (recalcCartesians)
				this.InternalToCartesian();
		}

		public BondAngle FindDeterministicBondAngle(Bond bond)
		{
			BondAngle found = null;

			for (int i = 0; i < this.bondAngles.Count; i++)
			{
				BondAngle angle = this.bondAngles[i];
				if (angle.Contains(bond))
				{
					found = angle;
					break;
				}
			}

			return found;
		}

		public BondTorsion FindDeterministicBondTorsion(Bond bond)
		{
			BondTorsion found = null;

			// Only deterministic torsions are scanned, and the first one with bond at its centre
			// is returned.
			for (int i = 0; i < this.bondTorsions.CountDeterministics; i++)
			{
				BondTorsion torsion = this.bondTorsions[i];
				if (torsion.IsCentralBond(bond))
				{
					found = torsion;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// The number of rings based on the SSSR.
		/// </summary>
		/// 
		/// <remarks>The SSSR is the smallest set of smallest rings, commoly also referred as RC.</remarks>
		[Description("The number of rings based on the SSSR.")]
		[Category("Rings")]
		public Int32 CountRings
		{
			get
			{
				return rings.Count;
			}
		}

		public Ring GetRing(Int32 index)
		{
			return rings[index];
		}

		/// <summary>
		/// Determines if a specified atom is a ring atom.
		/// </summary>
		/// 
		/// <param name="atom">The atom of the molecule.</param>
		/// <returns>-true- if <i>atom</i> is part of at least one ring.</returns>
		public bool IsRingAtom(Atom atom)
		{ // Ω(n)
			bool found = false;

			// Rings are filled only by SetupInternalCoordinates; before that, every atom reports
			// false.
			for (int i = 0; i < rings.Count; i++)
			{
				if (rings[i].IsRingAtom(atom))
				{
					found = true;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Determines if a specified bond is a ring bond.
		/// </summary>
		/// 
		/// <param name="bond">The bond of the molecule.</param>
		/// <returns>-true- if <i>bond</i> is part of at least one ring.</returns>
		public bool IsRingBond(Bond bond)
		{ // Ω(n)
			bool found = false;

			// Rings are filled only by SetupInternalCoordinates; before that, every bond reports
			// false.
			for (int i = 0; i < rings.Count; i++)
			{
				if (rings[i].IsRingBond(bond))
				{
					found = true;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// The method for calculating ring coordinates.
		/// </summary>
		[Description("The method for calculating ring coordinates.")]
		[Category("Rings")]
		public RingCoordinatesType RingCoordinatesType
		{
			get
			{
				return ringCoordinatesType;
			}
			set
			{
				// Nothing happens when the value is unchanged. Rings rebuilt by a later setup
				// therefore get no ring coordinates from assigning the same value again.
				if (ringCoordinatesType != value)
				{
					if (value == RingCoordinatesType.None ||
						value == RingCoordinatesType.FractalRecursive ||
						value == RingCoordinatesType.LinearIterative)
					{
						ringCoordinatesType = value;
						for (int i = 0; i < rings.Count; i++)
						{
							Ring ring = rings[i];

							// Only rings found flexible at threshold 0.25 get ring coordinates;
							// rigid rings are left as they are.
							if (ring.IsFlexible(Ring.DefaultFlexibilityLimit))
							{
								System.Diagnostics.Debug.Assert(ring.Size >= 6 /* !!!benzene */,
									"Molecule.RingCoordinatesType: Ring size is too small for a flexible ring");

								ring.SetRingCoordinates(ringCoordinatesType);
							}
						}
					}
					else
					{
						throw new System.ComponentModel.InvalidEnumArgumentException
							("RingCoordinateTypes", (int)value, typeof(RingCoordinatesType));
					}
				}
			}
		}

		/// <summary>
		/// Returns the number of internal coordinates in the selected ring.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// 
		/// <returns>The number of coordinates (Dimension).</returns>
		public int GetCountRingCoordinates(int ringIndex)
		{
			// An out-of-range ringIndex throws ArgumentOutOfRangeException from the list before
			// the coordinate check runs.
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.CountRingCoordinates;
			else
				throw new InvalidOperationException("Molecule.GetCountCoordinates: No ring coordinates available");
		}

		/// <summary>
		/// Returns the number of pseudorotational internal coordinates in the selected ring.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// 
		/// <returns>The number of coordinates in pseudorotational circle (Dimension - 3).</returns>
		public int GetCountPseudoRingCoordinates(int ringIndex)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.CountPseudoRingCoordinates;
			else
				throw new InvalidOperationException("Molecule.GetCountPseudoRingCoordinates: No ring coordinates available");
		}

		/// <summary>
		/// Returns the definition domain of internal ring coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// 
		/// <returns>The value range of ring coordinate.</returns>
		public double[] GetRingCoordinateDomain(int ringIndex, int coordinateIndex)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.GetRingCoordinateDomain(coordinateIndex);
			else
				throw new InvalidOperationException("Molecule.GetRingCoordinateDomain: No ring coordinates available");
		}

		/// <summary>
		/// Returns the type of internal ring coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// 
		/// <returns>The type of given ring coordinate.</returns>
		public RingCoordinateType GetRingCoordinateType(int ringIndex, int coordinateIndex)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.GetRingCoordinateType(coordinateIndex);
			else
				throw new InvalidOperationException("Molecule.GetRingCoordinateType: No ring coordinates available");
		}

		/// <summary>
		/// Returns the type of pseudorotational internal coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// 
		/// <returns>The type of given ring coordinate.</returns>
		public RingCoordinateType GetPseudoRingCoordinateType(int ringIndex, int coordinateIndex)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.GetPseudoRingCoordinateType(coordinateIndex);
			else
				throw new InvalidOperationException("Molecule.GetPseudoRingCoordinateType: No ring coordinates available");
		}

		/// <summary>
		/// Returns the definition domain of internal pseudorotational ring coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// 
		/// <returns>The value range of ring coordinate.</returns>
		public double[] GetPseudoRingCoordinateDomain(int ringIndex, int coordinateIndex)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				return ring.GetPseudoRingCoordinateDomain(coordinateIndex);
			else
				throw new InvalidOperationException("Molecule.GetPseudoRingCoordinateDomain: No ring coordinates available");
		}

		/// <summary>
		/// Sets the value of selected internal ring coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// <param name="value">The new value of the coordinate.</param>
		public void SetRingCoordinate(int ringIndex, int coordinateIndex, double value)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				ring.SetRingCoordinate(coordinateIndex, value);
			else
				throw new InvalidOperationException("Molecule.SetRingCoordinate: No ring coordinates available");
		}

		/// <summary>
		/// Sets the value of selected internal pseudorotational ring coordinate.
		/// </summary>
		/// 
		/// <param name="ringIndex">Ring index (zero-based).</param>
		/// <param name="coordinateIndex">Coordinate index (zero-based).</param>
		/// <param name="value">The new value of the coordinate.</param>
		public void SetPseudoRingCoordinate(int ringIndex, int coordinateIndex, double value)
		{
			Ring ring = this.rings[ringIndex];
			if (ring.HasRingCoordinates)
				ring.SetPseudoRingCoordinate(coordinateIndex, value);
			else
				throw new InvalidOperationException("Molecule.SetPseudoRingCoordinate: No ring coordinates available");
		}

		/// <summary>
		/// Returns the number of rotatable bonds.
		/// </summary>
		public int GetCountRotatableBonds()
		{
			int rb = 0;

			for (int i = 0; i < bonds.Count; i++)
				if (IsRotatableBond(bonds[i]))
					rb++;

			return rb;
		}

		// For internal use only!
		internal int GetCountRotatableBondsExt(bool ignoreTerminalBonds)
		{
			int rb = 0;

			for (int i = 0; i < bonds.Count; i++)
			{
				Bond bond = bonds[i];
				if (IsRotatableBondExt(bond))
				{
					// When asked, bonds touching a terminal non-hydrogen atom are left out of the
					// count.
					if (ignoreTerminalBonds)
					{
						if (!bond.AtomA.IsTerminalNonHydrogen &&
							!bond.AtomB.IsTerminalNonHydrogen)
							rb++;
					}
					else
						rb++;
				}
			}

			return rb;
		}

		/// <summary>
		/// Checks if there are any rotatable bonds.
		/// </summary>
		public bool HasRotatableBonds()
		{
			for (int i = 0; i < bonds.Count; i++)
				if (IsRotatableBond(bonds[i]))
					return true;

			return false;
		}

		// Internal use only!
		private bool HasSelectedRotatableBonds()
		{
			bool selected = false;

			for (int i = 0; i < CountBonds; i++)
			{
				Bond bond = bonds[i];
				if (IsRotatableBond(bond))
				{
					if (bond.HasMark(BondMarkers.Selected))
					{
						selected = true;
						break;
					}
				}
			}

			return selected;
		}

		/// <summary>
		/// Checks if a specified bond is rotatable.
		/// </summary>
		/// 
		/// <param name="bond">The bond which should be checked.</param>
		/// 
		/// <returns>True if rotatable, otherwise false.</returns>
		///
		/// <remarks>
		/// It returns -false- also for 2-valent atomic centers, even if these are potentially rotatable.
		/// However, using IsRotatableBondTorsion it can be determined that the violation arises from the
		/// bond angle parameter and not from the bond torsion parameter.
		/// </remarks>
		public bool IsRotatableBond(Bond bond)
		{ // A bond is rotatable if and only if both atoms are at least 3-valent, d ≥ 2.
			// The rule in code is a single bond, outside any ring, with more than one bond on each
			// atom. A C–H bond is never rotatable, since H has one bond. The ring test uses the
			// rings from the last setup.
			if (bond == null)
				throw new ArgumentNullException("bond");

			bool rb = false;

			if (bond.BondType == BondType.Single)
			{
				if (!IsRingBond(bond))
					rb = (bond.AtomA.CountBonds > 1) && (bond.AtomB.CountBonds > 1);
			}

			return rb;
		}

		// For internal use only
		internal bool IsRotatableBondExt(Bond bond)
		{ // A bond is rotatable if and only if both atoms are at least 3-valent.
			if (bond == null)
				throw new ArgumentNullException("bond");

			bool rb = false;

			if (bond.BondType == BondType.Single)
			{
				if (!IsRingBond(bond))
				{
					Atom atomA = bond.AtomA;
					Atom atomB = bond.AtomB;

					int valenceA = atomA.CountBonds;
					int valenceB = atomB.CountBonds;

					rb = (valenceA > 1) && (valenceB > 1);

					// A one-bond atom still qualifies once its free valence electrons are added,
					// e.g. 1 bond plus 2 free valence electrons gives 3, which passes here but not
					// in IsRotatableBond.
					if (!rb)
					{ // One or both atomic centers have some free valence electrons
						valenceA += atomA.GetCountFreeValenceElectrons(true);
						valenceB += atomB.GetCountFreeValenceElectrons(true);
						rb = (valenceA > 1) && (valenceB > 1);
					}
				}
			}

			return rb;
		}

		/// <summary>
		/// Checks if a specified bond torsion is rotatable.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond torsion which should be checked.</param>
		/// 
		/// <returns>True if rotatable, otherwise false.</returns>
		public bool IsRotatableBondTorsion(int index)
		{
			BondTorsion torsion = GetBondTorsion(index);
			// The central bond is B–C. If it is missing, release builds pass null on, and
			// IsRotatableBond throws ArgumentNullException.
			Bond bond = FindBond(torsion.AtomB, torsion.AtomC);

			System.Diagnostics.Debug.Assert(bond != null, "Molecule.IsRotatableBondTorsion: Cannot find the central bond of bond torsion: " + torsion.ToString());

			return IsRotatableBond(bond);
		}

		/// <summary>
		/// Checks if a specified bond is flexible.
		/// </summary>
		/// 
		/// <param name="bond">The bond which should be checked.</param>
		/// 
		/// <returns>True if flexible, otherwise false.</returns>
		public bool IsFlexibleBond(Bond bond)
		{ // A bond is flexible, if either A or B has at least 2 free valences.
			if (bond == null)
				throw new ArgumentNullException("bond");

			// A rotatable bond is flexible; the remaining cases are decided per bond type below.
			bool fb = true;
			if (!IsRotatableBond(bond))
			{ // Bond can be non-rotatable but flexible, if it is double, or at least
				// one of the atoms has number of d ≥ 2

				if (bond.BondType == BondType.Single ||
					bond.BondType == BondType.Double)
				{
					if (!IsRingBond(bond))
						fb = (bond.AtomA.CountBonds > 1) && (bond.AtomB.CountBonds > 1);
					else
					{ // Bond is defined as a ring bond

						bool hasFlexibleRing = false;
						// The bond is flexible if any ring containing it is flexible at 0.25;
						// rigid rings do not stop the search.
						for (int i = 0; i < rings.Count; i++)
						{
							Ring ring = rings[i];
							if (ring.IsRingBond(bond))
							{
								hasFlexibleRing = ring.IsFlexible(Ring.DefaultFlexibilityLimit);
								if (hasFlexibleRing)
								{
									break;
								}
							}
						}

						// Flexible ring bonds must meet the logical criteria,
						if (hasFlexibleRing)
							fb = (bond.AtomA.CountBonds > 1) && (bond.AtomB.CountBonds > 1);
						else
							fb = false; // apparently a non-flexible (planar sp2 valence version of a non-flexible ring) ring bond
					}
				}
				else
				{ // Rest surely non-flexible

					// This covers triple, aromatic and any other bond types.
					fb = false;
				}

			}

			return fb;
		}

		/// <summary>
		/// Checks if a specified bond torsion is flexible.
		/// </summary>
		/// 
		/// <param name="index">The index of the bond torsion which should be checked.</param>
		/// 
		/// <returns>True if flexible, otherwise false.</returns>
		public bool IsFlexibleBondTorsion(int index)
		{
			BondTorsion torsion = GetBondTorsion(index);
			Bond bond = FindBond(torsion.AtomB, torsion.AtomC);

			System.Diagnostics.Debug.Assert(bond != null, "Molecule.IsFlexibleBondTorsion: Cannot find the " +
				"central bond of bond torsion: " + torsion.ToString());

			return IsFlexibleBond(bond);
		}

		private Vector3D CalcCenter(bool excludeHydrogens)
		{
			// The hydrogen-free center is mass-weighted over non-hydrogens only. With none
			// present, the default vector is returned.
			if (excludeHydrogens)
			{
				double xc = 0.0, yc = 0.0, zc = 0.0;
				double totalMass = 0;

				for (int i = 0; i < atoms.Count; i++)
				{
					Atom atom = atoms[i];
					if (atom.Element != Element.H)
					{
						double mass = atom.Mass;
						xc += mass * atom.X;
						yc += mass * atom.Y;
						zc += mass * atom.Z;
						totalMass += mass;
					}
				}

				return (totalMass > 0.0) ? new Vector3D(xc / totalMass, yc / totalMass, zc / totalMass) : new Vector3D();
			}

			return PointSetOperations3D.CalcCenter<Atom>(atoms);
		}

		/// <summary>
		/// The center of mass of the molecule.
		/// </summary>
		[Browsable(false)]
		public override Vector3D Center
		{
			get
			{
				return CalcCenter(false);
			}
		}

		/// <summary>
		/// The center of mass of the non-hydrogen atoms of the molecule.
		/// </summary>
		[Browsable(false)]
		public Vector3D CenterOfNonHydrogens
		{
			get
			{
				return CalcCenter(true);
			}
		}

		/// <summary>
		/// The total mass of the molecule.
		/// </summary>
		[Category("Physical")]
		[Description("The total mass of the molecule.")]
		public override double Mass
		{
			get
			{
				return PointSetOperations3D.CalcMass<Atom>(atoms);
			}
		}

		/// <summary>
		/// The x-coordinate of the center of mass of the molecule.
		/// </summary>
		[Category("Physical")]
		[Description("The x-coordinate of the center of mass of the molecule.")]
		public double CenterX
		{
			get
			{
				// Each axis re-reads Center, which is a full pass over the atoms; read Center once
				// when all three are needed.
				return Center.X;
			}
		}

		/// <summary>
		/// The y-coordinate of the center of mass of the molecule.
		/// </summary>
		[Category("Physical")]
		[Description("The y-coordinate of the center of mass of the molecule.")]
		public double CenterY
		{
			get
			{
				return Center.Y;
			}
		}

		/// <summary>
		/// The z-coordinate of the center of mass of the molecule.
		/// </summary>
		[Description("The z-coordinate of the center of mass of the molecule.")]
		[Category("Physical")]
		public double CenterZ
		{
			get
			{
				return Center.Z;
			}
		}

		/// <summary>
		/// Sets the center of the object to the specified position i.e.
		/// translates the object to the specified position.
		/// </summary>
		/// 
		/// <param name="position">The position of the center of the object.</param>
		public override void SetCenter(Space3D.Vector3D position)
		{
			PointSetOperations3D.SetCenter<Atom>(atoms, position);
			// The surface is moved only if it exists; otherwise it is built later from the moved
			// atoms.
			if (molecularSurface != null)
				molecularSurface.SetCenter(position);
		}

		/// <summary>
		/// Rotates this object arround the specified axis at the specified angle.
		/// </summary>
		/// 
		/// <param name="axis">The rotation axis.</param>
		/// <param name="angle">The rotation angle (in radians).</param>
		public override void Rotate(CartesianAxis3D axis, double angle)
		{
			// Captured before the atoms move, so atoms and surface turn about the same point.
			Vector3D rotationCenter = Center;
			PointSetOperations3D.Rotate<Atom>(atoms, rotationCenter, axis, angle);
			if (molecularSurface != null)
				molecularSurface.Rotate(rotationCenter, axis, angle);
		}

		/// <summary>
		/// Rotates this object arround the specified point and axis at the specified angle.
		/// </summary>
		/// 
		/// <param name="center">The rotation center.</param>
		/// <param name="axis">The rotation axis.</param>
		/// <param name="angle">The rotation angle (in radians).</param>
		public override void Rotate(Vector3D center, CartesianAxis3D axis, double angle)
		{
			PointSetOperations3D.Rotate<Atom>(atoms, center, axis, angle);
			if (molecularSurface != null)
				molecularSurface.Rotate(center, axis, angle);
		}

		/// <summary>
		/// Rotates this object arround the specified axis at the specified angle.
		/// </summary>
		/// 
		/// <param name="axis">The rotation axis.</param>
		/// <param name="angle">The rotation angle (in radians).</param>
		public override void Rotate(Vector3D axis, double angle)
		{
			Vector3D rotationCenter = Center;
			PointSetOperations3D.Rotate<Atom>(atoms, rotationCenter, axis, angle);
			if (molecularSurface != null)
				molecularSurface.Rotate(rotationCenter, axis, angle);
		}

		/// <summary>
		/// Rotates this object arround the specified point and axis at the specified angle.
		/// </summary>
		/// 
		/// <param name="center">The rotation center.</param>
		/// <param name="axis">The rotation axis.</param>
		/// <param name="angle">The rotation angle (in radians).</param>
		public override void Rotate(Vector3D center, Vector3D axis, double angle)
		{
			PointSetOperations3D.Rotate<Atom>(atoms, center, axis, angle);
			if (molecularSurface != null)
				molecularSurface.Rotate(center, axis, angle);
		}

		/// <summary>
		/// Rotates this object specified by <i>phi</i>, <i>theta</i>, <i>psi</i> euler angles.
		/// </summary>
		/// 
		/// <param name="phi">Euler angle in z axis.</param>
		/// <param name="theta">Euler angle in y' axis.</param>
		/// <param name="psi">Euler angle in z" axis.</param>
		public override void RotateEuler(double phi, double theta, double psi)
		{
			Vector3D rotationCenter = Center;
			PointSetOperations3D.RotateEuler<Atom>(atoms, rotationCenter, phi, theta, psi);
			if (molecularSurface != null)
				molecularSurface.RotateEuler(rotationCenter, phi, theta, psi);
		}

		/// <summary>
		/// Rotates this object specified by <i>phi</i>, <i>theta</i>, <i>psi</i> euler angles.
		/// </summary>
		/// 
		/// <param name="center">The rotation center.</param>
		/// <param name="phi">Euler angle in z axis.</param>
		/// <param name="theta">Euler angle in y' axis.</param>
		/// <param name="psi">Euler angle in z" axis.</param>
		public override void RotateEuler(Vector3D center, double phi, double theta, double psi)
		{
			PointSetOperations3D.RotateEuler<Atom>(atoms, center, phi, theta, psi);
			if (molecularSurface != null)
				molecularSurface.RotateEuler(center, phi, theta, psi);
		}

		/// <summary>
		/// Translates the object into the specified direction i.e. translates the object
		/// by the specified translation vector.
		/// </summary>
		/// 
		/// <param name="direction">The direction vector.</param>
		public override void Translate(Vector3D direction)
		{
			PointSetOperations3D.Translate<Atom>(atoms, direction);
			if (molecularSurface != null)
				molecularSurface.Translate(direction);
		}

		/// <summary>
		/// Transforms the object into the specified Cartesian system.
		/// </summary>
		/// 
		/// <param name="cartesianSystem">The Cartesian system.</param>
		public override void TransformTo(CartesianSystem3D cartesianSystem)
		{
			PointSetOperations3D.TransformTo<Atom>(atoms, cartesianSystem);
			if (molecularSurface != null)
				molecularSurface.TransformTo(cartesianSystem);
		}

		/// <summary>
		/// Transforms the object back from the specified Cartesian system.
		/// </summary>
		/// 
		/// <param name="cartesianSystem">The Cartesian system.</param>
		public override void TransformFrom(CartesianSystem3D cartesianSystem)
		{
			PointSetOperations3D.TransformFrom<Atom>(atoms, cartesianSystem);
			if (molecularSurface != null)
				molecularSurface.TransformFrom(cartesianSystem);
		}

		/// <summary>
		/// Creates the shape of this object.
		/// </summary>
		/// 
		/// <returns>The object's shape.</returns>
		public override IShape3D CreateShape()
		{
			return new MolecularShape3D(this);
		}

		public void AlignToOrigin()
		{
			MolecularAligner.AlignToOrigin(this);
		}

		/// <summary>
		/// Creates a new molecule object from an atomic ensemble.
		/// </summary>
		///
		/// <param name="atomicEnsemble">The atomic ensemble.</param>
		/// 
		/// <returns>The new molecule object.</returns>
		/// 
		/// <exception cref="Base.ArgumentNullException">
		/// <see name="atomicEnsemble"/> is a null reference.
		/// </exception>
		/// 
		/// <exception cref="Base.OperationFailedException">
		/// The molekule graph isn't connected.
		/// </exception>
		public static Molecule FromAtomicEnsemble(IAtomicEnsemble atomicEnsemble)
		{
			if (atomicEnsemble == null)
				throw new ArgumentNullException("atomicEnsemble");

			// An empty ensemble is rejected, and a single atom skips the connectivity test.
			if (atomicEnsemble.CountAtoms == 0)
				throw new ArgumentException("Cannot create a molecule from an empty atomic ensemble", "atomicEnsemble");

			if (atomicEnsemble.CountAtoms > 1)
			{
				if (!CheckForConnectedGraph(atomicEnsemble))
					throw new OperationFailedException("The atomic ensemble does not define a connected molecular graph", "Molecule.CreateFrom");
			}

			Molecule molecule = new Molecule();
			molecule.MoleculeType = MoleculeType.Molecule;

			// Maps source atoms to their clones so bonds can be rebuilt between the clones.
			Dictionary<Atom, Atom> addedAtoms =
				new Dictionary<Atom, Atom>(atomicEnsemble.CountAtoms);
			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atom = atomicEnsemble.GetAtom(i);
				Atom clonedAtom = atom.Clone();
				// Clones are numbered 1..N in ensemble order, overriding their source Ids, so Add
				// and Connect can find them.
				clonedAtom.Id = i + 1;

				molecule.Add(clonedAtom);
				addedAtoms.Add(atom, clonedAtom);
			}

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomA = atomicEnsemble.GetAtom(i);
				for (int j = 0; j < atomA.CountBonds; j++)
				{
					Bond bond = atomA.GetBond(j);
					Atom atomB = bond.GetAtomConnectedTo(atomA);

					// Bonds to atoms outside the ensemble are skipped. Each bond is met from both
					// ends, and Connect would throw on the second visit.
					if (addedAtoms.ContainsKey(atomB))
					{
						Atom clonedAtomA = addedAtoms[atomA];
						Atom clonedAtomB = addedAtoms[atomB];
						// Only bonds not connected yet
						if (molecule.FindBond(clonedAtomA, clonedAtomB) == null)
							molecule.Connect(clonedAtomA.Id, clonedAtomB.Id, bond.BondType);
					}
				}
			}

			return molecule;
		}

		/// <summary>
		/// Creates a new molecule object for its substructure.
		/// </summary>
		/// 
		/// <param name="subStructureAtoms">The atoms the new molecule should be created of.</param>
		/// 
		/// <returns>The new molecule object.</returns>
		/// 
		/// <exception cref="Base.ArgumentNullException">
		/// <see name="subStructureAtoms"/> is a null reference.
		/// </exception>
		/// 
		/// <exception cref="Base.ArgumentException">
		/// <i>subStructureAtoms</i> is empty.
		/// </exception>
		/// 
		/// <exception cref="Base.OperationFailedException">
		/// The substructure graph isn't connected.
		/// </exception>
		public Molecule CreateSubStructure(IList<Atom> subStructureAtoms)
		{
			if (subStructureAtoms == null)
				throw new ArgumentNullException("subStructureAtoms");

			if (subStructureAtoms.Count == 0)
				throw new ArgumentException("Cannot create a molecule from an empty substructure definition", "subStructureAtoms");

			if (subStructureAtoms.Count > 1)
			{
				if (!CheckForConnectedGraph(subStructureAtoms))
					throw new OperationFailedException("The set of substructure atoms does not define a connected molecular graph", "Molecule.CreateSubStructure");
			}

			Molecule substructure = new Molecule();
			substructure.Name = "Substructure of " + this.Name;
			substructure.MoleculeType = MoleculeType.Molecule;

			for (int i = 0; i < subStructureAtoms.Count; i++)
			{
				Atom atom = subStructureAtoms[i];
				// A foreign atom throws partway through, after earlier clones were already added
				// to the new molecule, which is then dropped.
				if (!Contains(atom))
					throw new InvalidOperationException("Molecule.CreateSubStructure: Substructure definition contains an atom that is not a part of the molecule: " + atom.ToString());

				Atom clonedAtom = atom.Clone();
				// Clones are added in list order with Id i + 1, so a list index equals the index
				// in the substructure, which GetAtom(indexA) below relies on.
				clonedAtom.Id = i + 1;

				substructure.Add(clonedAtom);
			}

			for (int i = 0; i < this.CountBonds; i++)
			{
				Bond bond = this.GetBond(i);

				// IndexOf is a linear scan per bond end, so the cost grows with bonds ×
				// substructure atoms. Bonds with one end outside the list are left out.
				int indexA = subStructureAtoms.IndexOf(bond.AtomA);
				int indexB = subStructureAtoms.IndexOf(bond.AtomB);

				if (indexA >= 0 && indexB >= 0)
				{
					Atom clonedAtomA = substructure.GetAtom(indexA);
					Atom clonedAtomB = substructure.GetAtom(indexB);

					substructure.Connect(clonedAtomA.Id, clonedAtomB.Id, bond.BondType);
				}
			}

			return substructure;
		}

		[Browsable(false)]
		public bool IsConnectedGraph
		{
			get
			{
				return CheckForConnectedGraph(atoms);
			}
		}

		internal static bool CheckForConnectedGraph(IList<Atom> atomSet)
		{
			if (atomSet == null)
				throw new ArgumentNullException("atomSet");

			// The check passes when every atom has a bond to at least one other atom of the set;
			// an empty set passes.
			bool outcome = true;

			for (int i = 0; i < atomSet.Count; i++)
			{
				Atom atomA = atomSet[i];
				if (!atomA.IsConnectedToOneOf(atomSet))
				{
					outcome = false;
					break;
				}
			}

			return outcome;
		}

		internal static bool CheckForConnectedGraph(IAtomicEnsemble atomicEnsemble)
		{
			if (atomicEnsemble == null)
				throw new ArgumentNullException("atomicEnsemble");

			bool outcome = true;

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomA = atomicEnsemble.GetAtom(i);

				bool connected = false;
				// Same rule for an ensemble, tested pairwise with O(n²) calls of IsConnectedTo.
				for (int j = 0; j < atomicEnsemble.CountAtoms; j++)
				{
					Atom atomB = atomicEnsemble.GetAtom(j);
					if (atomA != atomB)
					{
						if (atomA.IsConnectedTo(atomB))
						{
							connected = true;
							break;
						}
					}
				}

				if (!connected)
				{
					outcome = false;
					break;
				}
			}

			return outcome;
		}

		// For internal use only
		internal static bool Contains(IList<Atom>[] atoms, Atom atom)
		{
			return ListExt.Contains(atoms, atom);
		}

		// For internal use only
		internal static bool Contains(IList<Bond>[] bonds, Bond bond)
		{
			return ListExt.Contains(bonds, bond);
		}

		private static void GetSubStructure(IList<Atom>[] atoms, IList<Bond>[] bonds, ref int iterations, int maxIterations, bool ignoreHydrogens)
		{
			if (atoms == null)
				throw new ArgumentNullException("atoms");
			if (bonds == null)
				throw new ArgumentNullException("bonds");
			if (maxIterations < 0)
				throw new ArgumentOutOfRangeException("maxIterations", "The maximum number of iterations must satisfy condition: m ≥ 0");

			// This builds levels breadth-first. atoms[k] holds atoms first reached k bonds from
			// the start, and bonds[k] holds the bonds used at that level. iterations is
			// incremented before writing, so new atoms land in the next level.
			if (iterations >= maxIterations)
				return;

			IList<Atom> atoms_i = atoms[iterations++];
			for (int i = 0; i < atoms_i.Count; i++)
			{
				Atom atom = atoms_i[i];
				for (int j = 0; j < atom.CountBonds; j++)
				{
					Bond bond = atom.GetBond(j);
					Atom atom2 = bond.GetAtomConnectedTo(atom);

					// Use or ignore Hydrogens
					bool isAcceptableAtom = ignoreHydrogens ? atom2.Element != Element.H : true;

					// With ignoreHydrogens set, hydrogens are neither collected nor walked
					// through, and their bonds are not recorded.
					if (isAcceptableAtom)
					{
						// Add new atoms and bonds
						if (!Contains(atoms, atom2))
						{
							atoms[iterations].Add(atom2);

							System.Diagnostics.Debug.Assert(!Contains(bonds, bond),
								"Molecule.GetSubStructure: Bond was already processed");
							bonds[iterations].Add(bond);
						}
						else
						{ // Atom2 already doesn't satisfy condition for update
							// Update bonds
							if (!Contains(bonds, bond))
								bonds[iterations].Add(bond);
						}
					}
				}
			}

			// Recursion stops when a level adds nothing or the distance is reached, so its depth
			// is at most maxIterations.
			if ((atoms[iterations].Count > 0) && (iterations < maxIterations))
			{
				GetSubStructure(atoms, bonds, ref iterations, maxIterations, ignoreHydrogens);
			}
		}

		/// <summary>
		/// Returns connected atoms for atom <i>startAtom</i>.
		/// </summary>
		/// 
		/// <param name="startAtom">The atom whose neighbors should be returned.</param>
		/// <param name="bondDistance">The maximum topological distance from this atom.</param>
		/// <param name="ignoreHydrogens">-true- to ignore hydrogen atoms; otherwise -false-.</param>
		/// 
		/// <returns>The neighboring atoms.</returns>
		public static Atom[] GetConnectedAtoms(Atom startAtom, int bondDistance, bool ignoreHydrogens)
		{
			if (startAtom == null)
				throw new ArgumentNullException("startAtom");
			if (bondDistance < 1)
				throw new ArgumentOutOfRangeException("bondDistance", "The bond distance must satisfy condition: b ≥ 1");

			List<Atom> connectedAtoms = new List<Atom>();

			// Initialize atom chains
			int maximumIterations = bondDistance;

			// There is one level per bond distance, plus level 0 for the start atom.
			List<Atom>[] atomChains = new List<Atom>[maximumIterations + 1];
			List<Bond>[] bondChains = new List<Bond>[maximumIterations + 1];
			int capacity = 1;
			for (int i = 0; i <= maximumIterations; i++)
			{
				atomChains[i] = new List<Atom>(capacity);
				bondChains[i] = new List<Bond>(capacity);
				// Initial capacities run 1, 4, 10, 19, ... (each step adds 3 × level) as a guess
				// for 3-valent atoms; the lists still grow past it.
				capacity += (i + 1) * 3; // Growth per level, assuming all atoms are 3-valent
			}

			// Start from the specified atom
			int iterations = 0;
			// The start atom is level 0, so it is part of the result, and atoms come out ordered
			// by distance. For example, bondDistance 1 yields the start atom and its direct
			// neighbours.
			atomChains[0].Add(startAtom);

			IList<Atom>[] atoms = atomChains;
			IList<Bond>[] bonds = bondChains;

			// Build the sub-structure
			GetSubStructure(atoms, bonds, ref iterations, maximumIterations, ignoreHydrogens);

			// Merge all sub-structures 
			for (int i = 0; i <= maximumIterations; i++)
				connectedAtoms.AddRange(atomChains[i]);

			return connectedAtoms.ToArray();
		}

		// For internal use only!
		protected void AddResidue(Molecule residue, int residueIndex)
		{
			if (residue == null)
				throw new ArgumentNullException("residue");

			for (int i = 0; i < residue.atoms.Count; i++)
			{
				// The residue's atom objects themselves are taken, and their Id and ResidueIndex
				// are rewritten, so the residue sees the new values.
				Atom atom = residue.atoms[i];

				// Ids continue after the current count, e.g. with five atoms present the residue
				// atoms get 6, 7 and so on. This stays consistent only while the existing Ids are
				// 1..count.
				atom.Id = atoms.Count + 1;
				atom.ResidueIndex = residueIndex;

				atoms.Add(atom);
			}
			for (int i = 0; i < residue.bonds.Count; i++)
			{
				Bond bond = residue.bonds[i];
				// Each bond keeps its deterministic role from the residue; angles, torsions and
				// rings are not taken over.
				bonds.Add(bond, residue.bonds.IsDeterministic(bond));
			}
		}

		/// <summary>
		/// Checks if this molecule has the specified marker attached.
		/// </summary>
		/// 
		/// <param name="marker">The marker to be checked.</param>
		/// 
		/// <returns>True if the marker is attached.</returns>
		public bool HasMark(long marker)
		{
			// Markers are bit flags, and a mask with several bits passes if any one of them is
			// set.
			return (markers & marker) != 0;
		}

		/// <summary>
		/// Marks (attaches a marker to) this molecule.
		/// </summary>
		/// 
		/// <param name="marker">The marker to be attached.</param>
		public void Mark(long marker)
		{
			// Mark, Unmark and ResetMarks change bits only. Unlike the mechanics properties, no
			// events fire and atom Stationary marks are not touched.
			markers |= marker;
		}

		/// <summary>
		/// Unmarks (cleans up) this molecule.
		/// </summary>
		public void ResetMarks()
		{
			markers = 0L;
		}

		/// <summary>
		/// Unattaches - unmarks specified tag.
		/// </summary>
		/// 
		/// <param name="marker">The tag to be unattached.</param>
		public void Unmark(long marker)
		{
			markers &= ~marker;
		}

		/// <summary>
		/// Marks (attaches a marker to) all atoms of this molecule.
		/// </summary>
		public void MarkAtoms(AtomMarkers marker, bool enable)
		{
			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];
				if (enable)
					atom.Mark(marker);
				else
					atom.Unmark(marker);
			}
		}

		/// <summary>
		/// Returns all atoms of this molecule that have the specified marker attached.
		/// </summary>
		/// 
		/// <param name="marker">The marker to be checked.</param>
		/// 
		/// <returns>The atoms with the specified marker.</returns>
		public Atom[] GetMarkedAtoms(AtomMarkers marker)
		{
			List<Atom> marked = new List<Atom>();

			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];
				if (atom.HasMark(marker))
					marked.Add(atom);
			}

			return marked.ToArray();
		}

		/// <summary>
		/// The dictionary for storing arbitrary but unique and permanent (serializable)
		/// user defined properties.
		/// </summary>
		/// <remarks>
		/// Intended for storing custom input for certain algorithms.
		/// </remarks>
		[Browsable(false)]
		public Dictionary<String, String> Properties
		{
			get
			{
				// Created on first read; Clear sets it back to null.
				if (properties == null)
					properties = new Dictionary<string, string>();

				return properties;
			}
		}

		#region HyperChem interface

		// For internal use only
		private static String NullTerminatedToString(char[] c)
		{
			// Returns the characters before the first '\0', e.g. {'C', 'T', '\0', ...} gives "CT".
			// A leading '\0', or no terminator at all, gives an empty string.
			int pos = -1;
			for (int i = 0; i < c.Length; i++)
				if (c[i] == '\0')
				{
					pos = i;
					break;
				}

			return (pos > 0) ? new string(c, 0, pos) : String.Empty;
		}

		// Internal use only
		public void HyperChemGet(int moleculeId)
		{
			// Atoms are appended to whatever the molecule already holds, with Ids equal to the
			// external atom numbers 1..atomCount, which the connection table below refers to. Only
			// the upper bound of moleculeId is checked.
			int molCount = HyperChem.MoleculeCount();
			if (moleculeId > molCount)
				throw new ArgumentException("The specified molecule ID exceeds number of molecules provided by HyperChem", "moleculeId");

			int atomCount = HyperChem.AtomCount(moleculeId);
			for (int atomId = 1; atomId <= atomCount; atomId++)
			{
				Element element = (Element)HyperChem.GetAtomicNumber(atomId, moleculeId);
				Atom atom = new Atom(element);

				double charge = HyperChem.GetAtomCharge(atomId, moleculeId);
				atom.Charge = charge;

				// The type name is read into an 8-character buffer and cut at its first '\0'.
				char[] type = new char[8];
				HyperChem.GetAtomType(atomId, moleculeId, type, 8);
				atom.MechanicsType = NullTerminatedToString(type);

				double x = 0.0, y = 0.0, z = 0.0;
				HyperChem.GetCoordinates(atomId, moleculeId, ref x, ref y, ref z);
				atom.Set(x, y, z);

				atom.Id = atomId;
				atoms.Add(atom);
			}

			ConnectionTable table = new ConnectionTable();
			for (int atomId = 1; atomId <= atomCount; atomId++)
			{
				int[] nei = new int[8];
				int[] mol = new int[8];
				char[] typ = new char[8];

				// H-Bonds are processed separatly by HyperChem
				int count = HyperChem.Neighbors(atomId, moleculeId, nei, mol, typ);
				for (int j = 0; j < count; j++)
				{
					// if not a bond between molecules
					if (mol[j] == moleculeId)
					{
						string s = new string(typ[j], 1);
						BondType type = HyperChem.HyperChemBondTypeToBondType(s);
						// Entries of type HBridge are not turned into bonds.
						if (type != BondType.HBridge)
						{
							// Each bond is reported from both of its atoms, so this check keeps
							// one entry per pair.
							if (!table.ContainsBondEntry(atomId, nei[j]))
								table.AddBondEntry(atomId, nei[j], type);
						}
					}
				}
			}
			// Stops at the first bad entry, and the atoms already added stay.
			ConnectAtoms(table);
		}
		#endregion

		#endregion

		////////////////////////////////////////////////////////////////

		#region Comparisson

		/// <summary>
		/// Compares two molecules.
		/// </summary>
		/// 
		/// <param name="moleculeA">The first molecule.</param>
		/// <param name="moleculeB">The second molecule.</param>
		/// 
		/// <returns>
		/// The value less than 0 if moleculeA less than moleculeB;
		/// The value 0 if moleculeA is equal to moleculeB;
		/// The value greater than 0 if moleculeA is greater than moleculeB.
		/// </returns>
		public static int Compare(Molecule moleculeA, Molecule moleculeB)
		{
			if (moleculeA == null)
				throw new ArgumentNullException("moleculeA");
			if (moleculeB == null)
				throw new ArgumentNullException("moleculeB");

			throw new NotImplementedException("Molecule.Compare");
		}

		/// <summary>
		/// Checks if two molecules are equal.
		/// </summary>
		/// 
		/// <param name="moleculeA">The first molecule.</param>
		/// <param name="moleculeB">The second molecule.</param>
		/// 
		/// <returns>True if moleculeA is equal to moleculeB.</returns>
		public static bool IsEqual(Molecule moleculeA, Molecule moleculeB)
		{
			// Molecules with different atom counts are unequal without computing any descriptors.
			if (moleculeA.CountAtoms != moleculeB.CountAtoms)
				return false;

			VibrationalDescriptor descA = new VibrationalDescriptor();
			VibrationalDescriptor descB = new VibrationalDescriptor();
			descA.MolecularSystem = moleculeA;
			descB.MolecularSystem = moleculeB;

			descA.Calculate();
			descB.Calculate();

			Vector<double> a = new Vector<double>();
			Vector<double> b = new Vector<double>();
			descA.GetResult(a);
			descB.GetResult(b);

			// Equality needs every descriptor component to be identical; no tolerance is applied.
			return Compare(a, b) == 0;
		}

		static private int Compare(Vector<double> vA, Vector<double> vB)
		{
			// The shorter vector sorts first, then components decide in order, e.g. (1, 2) < (1,
			// 3) and (5) < (0, 0). NaN compares neither less nor greater, so it never decides the
			// order.
			if (vA.Dimension < vB.Dimension)
				return -1;
			if (vA.Dimension > vB.Dimension)
				return 1;

			for (int i = 0, dim = vA.Dimension; i < dim; i++)
			{
				if (vA[i] < vB[i]) return -1;
				if (vA[i] > vB[i]) return 1;
			}

			return 0;
		}
		#endregion
	}
}
