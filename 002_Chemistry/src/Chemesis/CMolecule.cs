/*
 * Wraps the base Molecule so it can act as an IAbstract network: atoms serve as abstracta, bonds
 * as interactions, and a separately kept COrbital list as interfaces. Molecules grow either by
 * merging two molecules plus a linking bond or by adding CAtom or CMolecule instances. Each growth
 * path renumbers atom Ids and extends the orbital list. Clone and Replicate share a private copy
 * constructor that rebuilds that list from the copied atoms.
 */
using System;
using System.Collections.Generic;
using Evolution.Lorlavia;

namespace Chemistry.Chemesis
{
public class CMolecule : Molecule, IAbstract
  {
  /// <summary>
  /// Kept alongside the base atoms and backs CountInterfaces and GetInterface, so interface indices
  /// follow the order in which orbitals were appended.
  /// </summary>
  private List<COrbital> atomicOrbitals = null;
  // Default constructor
  // Constructs a default CMolecule 'Abstract'
  public CMolecule()
    {
    atomicOrbitals = new List<COrbital>();
    }
  // Constructor
  // Constructs a CMolecule by combining 2 CMolecule instances, linked by one CBond
  public CMolecule(CMolecule moleculeA, CMolecule moleculeB, CBond bondAB)
    {
    if (moleculeA == null)
      throw new ArgumentNullException("moleculeA");

    if (moleculeB == null)
      throw new ArgumentNullException("moleculeB");

    if (bondAB == null)
      throw new ArgumentNullException("bondAB");

    atomicOrbitals = new List<COrbital>(moleculeA.atomicOrbitals.Count + moleculeB.atomicOrbitals.Count);

    // Ids restart at 1 across both inputs: with 3 atoms in A and 2 in B, A's atoms get Ids 1 to 3
    // and B's get 4 and 5.
    int atomId = 1;

    for (int index = 0; index < moleculeA.CountAtoms; index++)
      {
      Atom atomX = moleculeA.GetAtom(index);
      atomX.Id = atomId++;
      base.Add(atomX);
      }


    for (int index = 0; index < moleculeB.CountAtoms; index++)
      {
      Atom atomX = moleculeB.GetAtom(index);
      atomX.Id = atomId++;
      base.Add(atomX);
      }


    // Bonds are added only after every atom from both inputs is in place.
    for (int index = 0; index < moleculeA.CountBonds; index++)
      {
      Bond bondX = moleculeA.GetBond(index);
      base.Add(bondX);
      }


    for (int index = 0; index < moleculeB.CountBonds; index++)
      {
      Bond bondX = moleculeB.GetBond(index);
      base.Add(bondX);
      }


    // (Re)Bond the 2 molecules.
    base.Add(bondAB);

    // Orbitals come from the source molecules' own lists rather than from their atoms, and each is
    // re-associated with the new molecule.
    for (int index = 0; index < moleculeA.atomicOrbitals.Count; index++)
      {
      COrbital orbitalX = moleculeA.atomicOrbitals[index];
      orbitalX.AssociateTo(this);
      atomicOrbitals.Add(orbitalX);
      }


    for (int index = 0; index < moleculeB.atomicOrbitals.Count; index++)
      {
      COrbital orbitalX = moleculeB.atomicOrbitals[index];
      orbitalX.AssociateTo(this);
      atomicOrbitals.Add(orbitalX);
      }
    }
  // Copy constructor

  private CMolecule(CMolecule toCopy)
    : base(toCopy)
    {
    // The list is rebuilt from the atoms the base copy holds, gathering each atom's orbitals in
    // atom order.
    atomicOrbitals = new List<COrbital>(toCopy.atomicOrbitals.Count);

    for (int index = 0; index < toCopy.CountAtoms; index++)
      {
      CAtom atomX = GetAtom(index) as CAtom;

      for (int indexOrbital = 0; indexOrbital < atomX.CountOrbitals; indexOrbital++)
        {
        COrbital orbitalX = atomX.GetOrbital(indexOrbital);
        atomicOrbitals.Add(orbitalX);
        }
      // for
      }
    // for
    }
  public AbstractType AbstractType { get { return AbstractType.Network; } }

  public bool IsInteracting
    {
    get
      {
      bool value = false;

      // Stops at the first interacting atom; a molecule with no atoms reports false.
      for (int index = 0; index < CountAbstracta; index++)
        {
        IAbstract abstractX = GetAbstract(index);

        if (abstractX.IsInteracting)
          {
          value = true;
          break;
          }
        }

      return value;
      }
    }


  public bool IsFinalized
    {
    get
      {
      // True only when every atom is finalized, which includes a molecule with no atoms.
      bool value = true;

      for (int index = 0; index < CountAbstracta; index++)
        {
        IAbstract abstractX = GetAbstract(index);

        if (!abstractX.IsFinalized)
          {
          value = false;
          break;
          }
        }

      return value;
      }
    }


  /// <summary>
  /// Stored as a mark on the molecule through MoleculeProcessed rather than in a field.
  /// </summary>
  public bool Processed { get { return HasMark(MoleculeProcessed); } set { if (value) Mark(MoleculeProcessed); else Unmark(MoleculeProcessed); } }
  public int CountInterfaces { get { return atomicOrbitals.Count; } }
  public double State { get { return 0.0; } }
  public int Type { get { return 3; } }
  public int CountAbstracta { get { return CountAtoms; } }
  public int CountInteractions { get { return CountBonds; } }
  // Clone
  // Clones - that is, makes a non-shallow copy of 'this' CMolecule
  public override Molecule Clone()
    {
    return new CMolecule(this);
    }
  public IAbstract Replicate()
    {
    return new CMolecule(this);
    }
  public IInterface GetInterface(int index)
    {
    return atomicOrbitals[index];
    }
  /// <summary>
  /// Accepts only CAtom or CMolecule and throws InvalidCastException for anything else.
  /// </summary>
  public void Add(IAbstract abstractX)
    {
    if (abstractX == null)
      throw new ArgumentNullException("abstractX");

    int countAtoms = CountAtoms;

    if (abstractX is CAtom)
      {
      Atom atomX = abstractX as Atom;
      // Numbering continues from the current count: a molecule with 4 atoms gives an added atom Id
      // 5.
      atomX.Id = countAtoms + 1;
      base.Add(atomX);

      AddAtomicOrbitals(atomX as CAtom);
      }
    else if (abstractX is CMolecule)
      {
      Molecule moleculeX = abstractX as Molecule;

      // A merged molecule of 2 atoms into one of 4 gets Ids 5 and 6; unlike the merging
      // constructor, no linking bond is added, and orbitals come from each atom without
      // AssociateTo.
      for (int index = 0; index < moleculeX.CountAtoms; index++)
        {
        Atom atomX = moleculeX.GetAtom(index);
        atomX.Id = countAtoms + 1 + index;
        base.Add(atomX);

        AddAtomicOrbitals(atomX as CAtom);
        }

      for (int index = 0; index < moleculeX.CountBonds; index++)
        {
        Bond bondX = moleculeX.GetBond(index);
        base.Add(bondX);
        }
      }
    else
      throw new InvalidCastException("The passed argument 'abstractX' is not of expected type [CAtom] or [CMolecule]");
    }
  public void Add(IInteraction interaction)
    {
    if (interaction == null)
      throw new ArgumentNullException("interaction");

    // Only CBond instances are accepted as interactions.
    if (!(interaction is CBond))
      throw new InvalidCastException("The passed argument 'interaction' is not of expected type [CBond]");

    Bond bond = interaction as Bond;
    base.Add(bond);
    }
  public IAbstract GetAbstract(int index)
    {
    return GetAtom(index) as CAtom;
    }
  public IInteraction GetInteraction(int index)
    {
    return GetBond(index) as CBond;
    }
  // AddAtomicOrbitals
  // Adds the orbitals of an 'atom' to 'this' molecular instance.
  private void AddAtomicOrbitals(CAtom atom)
    {
    // Orbitals are appended in the atom's own interface order.
    for (int index = 0; index < atom.CountInterfaces; index++)
      {
      COrbital orbital = atom.GetInterface(index) as COrbital;
      atomicOrbitals.Add(orbital);
      }
    }
  public void DebugOut()
    {
    }
  }
}
