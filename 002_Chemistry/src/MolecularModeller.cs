/*
 * Builds and edits molecular geometry. It adds missing hydrogens and places hydrogens or given
 * substituents around a central atom using an idealised linear, trigonal planar or tetrahedral
 * frame. It also builds carbon chains and rings, detects hydrogen bonds, randomises torsions and
 * ring coordinates, and guesses bond types from bond lengths. Placement picks a coordination from
 * the central atom's bond types and builds a private CoordinatedCenter skeleton whose point 0 is
 * the centre. It turns that skeleton to match bonds already placed, then copies its free terminal
 * directions onto the new atoms, scales them to a bond length and shifts them onto the central
 * atom. AddHydrogens only creates and connects atoms, so their positions come from a later
 * CalculateHydrogenCoordinates3D call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Base;
using Space3D;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Provides methods for molecular modelling.
	/// </summary>
	public static class MolecularModeller
	{
		#region Add & Remove Hydrogens

		/// <summary>Adds hydrogen atoms to certain non-hydrogen atom to fulfil valence.</summary>
		/// <param name="molecule">The molecule affected.</param>
		/// <returns>True if hydrogens were added, false otherwise.</returns>
		public static bool AddHydrogens(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			bool result = false;
			// The non-hydrogen atoms are fetched once before the loop, so hydrogens added below
			// are never visited as centres.
			Atom[] nonHydrogens = molecule.GetAtomsExcept(PeriodicTable.Element.H);
			for (int i = 0; i < nonHydrogens.Length; i++)
			{
				Atom atom = nonHydrogens[i];				
				// Each free valence electron gets one single-bonded hydrogen; for example, an atom
				// reporting 1 gets one hydrogen, and a count of zero or less adds nothing.
				int countFreeEValence = atom.GetCountFreeValenceElectrons(true);
				if (countFreeEValence > 0)
				{
					for (int h = 0; h < countFreeEValence; h++)
					{
						Atom hydrogen = new Atom(PeriodicTable.Element.H);
						// The new id is one past the current atom count, which is unique only
						// while ids run from 1 without gaps; the atom is added before Connect,
						// which links atoms by id.
						hydrogen.Id = molecule.CountAtoms + 1;
						molecule.Add(hydrogen);
						molecule.Connect(atom.Id, hydrogen.Id, BondType.Single);
						result = true;
					}
				}
			}
			return result;
		}		

		#endregion

		#region Hydrogen Geometry

		/// <summary>Calculates hydrogen coordinates so that they lie along connected tetrahedral geometric center.</summary>
		/// <param name="molecule">The molecule affected.</param>
		public static void CalculateHydrogenCoordinates3D(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");			
			// Hydrogens are placed relative to each heavy atom, so heavy-atom coordinates should
			// already be final; hydrogen atoms are skipped here and move only through the atom
			// they are bonded to.
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.IsNonHydrogen) CalculateHydrogenCoordinates3D(atom);
			}
		}
		
		/// <summary>
		/// Places every hydrogen bonded to atom: the heavy-atom bonds fix the frame's orientation
		/// and the hydrogens fill the remaining terminal slots at distance 1.09 from the atom. An
		/// atom without hydrogens is left unchanged, and an Undefined coordination throws
		/// NotImplementedException.
		/// </summary>
		internal static void CalculateHydrogenCoordinates3D(Atom atom)
		{
			Atom[] hydrogens = atom.GetConnectedAtoms(PeriodicTable.Element.H);
			if (hydrogens.Length > 0)
			{
				Bond[] bondsToNonHydrogens = atom.GetBondsToNonHydrogens();
				// The coordination is judged from all bonds of the atom, including those to
				// hydrogens, while only heavy-atom bonds steer the orientation.
				Coordination geometry = GetCoordination(atom);

				switch (geometry)
				{
					case Coordination.Linear:
						{
							CoordinatedCenter linearCenter = new CoordinatedCenter(Coordination.Linear);
							// With one heavy neighbour the frame is turned so terminal 1 points at
							// it; with none, the default orientation around +Z is kept.
							if (bondsToNonHydrogens.Length == 1)
							{
								Debug.Assert(hydrogens.Length <= 1, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 1 linear hydrogen exceeded!");
								Vector3D vectorToBond = new Vector3D();
								vectorToBond.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
								linearCenter.Align(vectorToBond);
							}
							for (int i = 0; i < hydrogens.Length; i++)
							{
								// GetPoint index 0 is the centre and indices 1..k stand for the k
								// heavy-atom directions, so hydrogen i takes index i+k+1. For
								// example, a tetrahedral atom with one heavy neighbour and three
								// hydrogens uses indices 2, 3 and 4. Set copies the direction from
								// the origin-centred frame, SetLength scales it to 1.09, and Add
								// shifts it onto the central atom.
								hydrogens[i].Set(linearCenter.GetPoint(i + bondsToNonHydrogens.Length + 1));
								hydrogens[i].SetLength(1.09);
								hydrogens[i].Add(atom);
							}
						}
						break;
					case Coordination.TrigonalPlanar:
						{
							CoordinatedCenter trigonalPlanarCenter = new CoordinatedCenter(Coordination.TrigonalPlanar);						
							if (bondsToNonHydrogens.Length == 1)
							{
								Debug.Assert(hydrogens.Length <= 2, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 2 trigonal planar hydrogens exceeded!");
								Vector3D vectorToBond = new Vector3D();
								vectorToBond.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
								trigonalPlanarCenter.Align(vectorToBond);
							}
							// With two heavy neighbours the frame is fitted to both bond vectors,
							// and the single hydrogen then takes index 3.
							if(bondsToNonHydrogens.Length == 2)
							{
								Debug.Assert(hydrogens.Length <= 1, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 1 trigonal planar hydrogen exceeded!");
								Vector3D vectorToBondA = new Vector3D();
								Vector3D vectorToBondB = new Vector3D();							
								vectorToBondA.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
								vectorToBondB.SetToDifference(bondsToNonHydrogens[1].GetAtomConnectedTo(atom), atom);
								trigonalPlanarCenter.Align(vectorToBondA, vectorToBondB);
							}
							for (int i = 0; i < hydrogens.Length; i++)
							{
								hydrogens[i].Set(trigonalPlanarCenter.GetPoint(i + bondsToNonHydrogens.Length + 1));
								hydrogens[i].SetLength(1.09);
								hydrogens[i].Add(atom);
							}
						}
						break;
					case Coordination.Tetrahedral:
						{
							CoordinatedCenter tetrahedralCenter = new CoordinatedCenter(Coordination.Tetrahedral);						
							// Three heavy neighbours leave one slot, so its direction is computed
							// from the three bond vectors instead of from the frame.
							if (bondsToNonHydrogens.Length == 3)
							{
								Debug.Assert(hydrogens.Length <= 1, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 1 tetrahedral hydrogen exceeded!");
								Vector3D vectorToBondA = new Vector3D();
								Vector3D vectorToBondB = new Vector3D();
								Vector3D vectorToBondC = new Vector3D();
								vectorToBondA.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
								vectorToBondB.SetToDifference(bondsToNonHydrogens[1].GetAtomConnectedTo(atom), atom);
								vectorToBondC.SetToDifference(bondsToNonHydrogens[2].GetAtomConnectedTo(atom), atom);								
								Vector3D completalBondVector = new Vector3D();
								// CalcNormalVector writes a normal built from the three bond
								// vectors into completalBondVector. A normal can point either way,
								// so it is inverted when it lies within 90° of bond A, leaving it
								// at least a right angle away from that bond.
								Vector3D.CalcNormalVector(vectorToBondB, vectorToBondC, vectorToBondA, completalBondVector);
								if (completalBondVector.GetInternalAngle(vectorToBondA) < (Math.PI/2)) completalBondVector.Invert();
								if (hydrogens.Length == 1)
								{
									hydrogens[0].Set(completalBondVector);
									hydrogens[0].SetLength(1.09);
									hydrogens[0].Add(atom);
								}
							}
							else
							{
								// With no heavy neighbours, such as an atom bonded only to
								// hydrogens, neither branch runs and the hydrogens take indices 1
								// to 4 of the default frame.
								if (bondsToNonHydrogens.Length == 1)
								{
									Debug.Assert(hydrogens.Length <= 3, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 3 tetrahedral hydrogens exceeded!");
									Vector3D vectorToBond = new Vector3D();
									vectorToBond.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
									tetrahedralCenter.Align(vectorToBond);
								}
								if(bondsToNonHydrogens.Length == 2)
								{
									Debug.Assert(hydrogens.Length <= 2, "MolecularModeller.CalculateHydrogenCoordinates3D: Maximum number of 2 tetrahedral hydrogens exceeded!");
									Vector3D vectorToBondA = new Vector3D();
									Vector3D vectorToBondB = new Vector3D();							
									vectorToBondA.SetToDifference(bondsToNonHydrogens[0].GetAtomConnectedTo(atom), atom);
									vectorToBondB.SetToDifference(bondsToNonHydrogens[1].GetAtomConnectedTo(atom), atom);
									tetrahedralCenter.Align(vectorToBondA, vectorToBondB);
								}
								for (int i = 0; i < hydrogens.Length; i++)
								{
									hydrogens[i].Set(tetrahedralCenter.GetPoint(i + bondsToNonHydrogens.Length + 1));
									hydrogens[i].SetLength(1.09);
									hydrogens[i].Add(atom);
								}
							}
						}
						break;
					default:
						throw new NotImplementedException("MolecularModeller.CalculateHydrogenCoordinates3D: This type of geometric center is not supported: "+geometry.ToString());
				}
			}
		}
		#endregion

		#region CalculateSubstituentCoordinates3D

		/// <summary>
		/// Works like the hydrogen placement, but for caller-given atoms already bonded to atom.
		/// Every bond not leading to one of the substituents serves as a reference, and each
		/// substituent is put at the length of its bond to atom instead of 1.09. substituents must
		/// be non-null, and an empty array does nothing.
		/// </summary>
		internal static void CalculateSubstituentCoordinates3D(Atom atom,Atom[] substituents)
		{
			if (substituents.Length > 0)
			{
				// Reference bonds here may include bonds to hydrogens, unlike the hydrogen method,
				// which uses only heavy-atom bonds.
				Bond[] bondsWithoutSubstituents = atom.GetBondsExceptTo(substituents);
				Coordination geometry = GetCoordination(atom);

				switch (geometry)
				{
					case Coordination.Linear:
						{
							CoordinatedCenter linearCenter = new CoordinatedCenter(Coordination.Linear);
							if (bondsWithoutSubstituents.Length == 1)
							{
								Debug.Assert(substituents.Length <= 1, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 1 linear substituent exceeded!");
								Vector3D vectorToBond = new Vector3D();
								vectorToBond.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
								linearCenter.Align(vectorToBond);
							}
							for (int i = 0; i < substituents.Length; i++)
							{
								Bond substituentBond = atom.FindBondTo(substituents[i]);
								// substituentBond.Value supplies the distance; Debug.Assert checks
								// for the bond only in debug builds.
								Debug.Assert(substituentBond != null, "MolecularModeller.CalculateSubstituentCoordinates3D: Cannot find the bond connecting central atom with substituent: "+atom.ToString()+"-"+substituents[i].ToString());
								double substituentBondValue = substituentBond.Value;							
								// Same slot rule as for hydrogens: substituent i uses frame index
								// i+k+1, where k is the count of reference bonds.
								substituents[i].Set(linearCenter.GetPoint(i + bondsWithoutSubstituents.Length + 1));
								substituents[i].SetLength(substituentBondValue);
								substituents[i].Add(atom);
							}
						}
						break;
					case Coordination.TrigonalPlanar:
						{
							CoordinatedCenter trigonalPlanarCenter = new CoordinatedCenter(Coordination.TrigonalPlanar);						
							if (bondsWithoutSubstituents.Length == 1)
							{
								Debug.Assert(substituents.Length <= 2, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 2 trigonal planar substituents exceeded!");
								Vector3D vectorToBond = new Vector3D();
								vectorToBond.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
								trigonalPlanarCenter.Align(vectorToBond);
							}
							if(bondsWithoutSubstituents.Length == 2)
							{
								Debug.Assert(substituents.Length <= 1, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 1 trigonal planar substituent exceeded!");
								Vector3D vectorToBondA = new Vector3D();
								Vector3D vectorToBondB = new Vector3D();							
								vectorToBondA.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
								vectorToBondB.SetToDifference(bondsWithoutSubstituents[1].GetAtomConnectedTo(atom), atom);
								trigonalPlanarCenter.Align(vectorToBondA, vectorToBondB);
							}
							for (int i = 0; i < substituents.Length; i++)
							{
								Bond substituentBond = atom.FindBondTo(substituents[i]);
								Debug.Assert(substituentBond != null, "MolecularModeller.CalculateSubstituentCoordinates3D: Cannot find the bond connecting central atom with substituent: "+atom.ToString()+"-"+substituents[i].ToString());
								double substituentBondValue = substituentBond.Value;							
								substituents[i].Set(trigonalPlanarCenter.GetPoint(i + bondsWithoutSubstituents.Length + 1));
								substituents[i].SetLength(substituentBondValue);
								substituents[i].Add(atom);
							}
						}
						break;
					case Coordination.Tetrahedral:
						{
							CoordinatedCenter tetrahedralCenter = new CoordinatedCenter(Coordination.Tetrahedral);						
							if (bondsWithoutSubstituents.Length == 3)
							{
								Debug.Assert(substituents.Length <= 1, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 1 tetrahedral substituent exceeded!");
								Vector3D vectorToBondA = new Vector3D();
								Vector3D vectorToBondB = new Vector3D();
								Vector3D vectorToBondC = new Vector3D();
								vectorToBondA.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
								vectorToBondB.SetToDifference(bondsWithoutSubstituents[1].GetAtomConnectedTo(atom), atom);
								vectorToBondC.SetToDifference(bondsWithoutSubstituents[2].GetAtomConnectedTo(atom), atom);								
								Vector3D completalBondVector = new Vector3D();
								// The fourth direction comes from a normal of the three reference
								// bond vectors, flipped when within 90° of bond A, as in the
								// hydrogen case.
								Vector3D.CalcNormalVector(vectorToBondB, vectorToBondC, vectorToBondA, completalBondVector);
								if (completalBondVector.GetInternalAngle(vectorToBondA) < (Math.PI/2)) completalBondVector.Invert();
								if (substituents.Length == 1)
								{
									Bond substituentBond = atom.FindBondTo(substituents[0]);
									Debug.Assert(substituentBond != null, "MolecularModeller.CalculateSubstituentCoordinates3D: Cannot find the bond connecting central atom with substituent: "+atom.ToString()+"-"+substituents[0].ToString());
									double substituentBondValue = substituentBond.Value;							
									substituents[0].Set(completalBondVector);
									substituents[0].SetLength(substituentBondValue);
									substituents[0].Add(atom);
								}
							}
							else
							{
								if (bondsWithoutSubstituents.Length == 1)
								{
									Debug.Assert(substituents.Length <= 3, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 3 tetrahedral substituents exceeded!");
									Vector3D vectorToBond = new Vector3D();
									vectorToBond.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
									tetrahedralCenter.Align(vectorToBond);
								}
								if(bondsWithoutSubstituents.Length == 2)
								{
									Debug.Assert(substituents.Length <= 2, "MolecularModeller.CalculateSubstituentCoordinates3D: Maximum number of 2 tetrahedral substituents exceeded!");
									Vector3D vectorToBondA = new Vector3D();
									Vector3D vectorToBondB = new Vector3D();							
									vectorToBondA.SetToDifference(bondsWithoutSubstituents[0].GetAtomConnectedTo(atom), atom);
									vectorToBondB.SetToDifference(bondsWithoutSubstituents[1].GetAtomConnectedTo(atom), atom);
									tetrahedralCenter.Align(vectorToBondA, vectorToBondB);
								}
								for (int i = 0; i < substituents.Length; i++)
								{
									Bond substituentBond = atom.FindBondTo(substituents[i]);
									Debug.Assert(substituentBond != null, "MolecularModeller.CalculateSubstituentCoordinates3D: Cannot find the bond connecting central atom with substituent: "+atom.ToString()+"-"+substituents[i].ToString());
									double substituentBondValue = substituentBond.Value;							
									substituents[i].Set(tetrahedralCenter.GetPoint(i + bondsWithoutSubstituents.Length + 1));
									substituents[i].SetLength(substituentBondValue);
									substituents[i].Add(atom);
								}
							}
						}
						break;
					default:
						throw new NotImplementedException("MolecularModeller.CalculateSubstituentCoordinates3D: This type of geometric center is not supported: "+geometry.ToString());
				}
			}
		}		

		#endregion

		#region GetCoordination

		/// <summary>
		/// Chooses the frame from bond types in priority order. Exactly one triple bond gives
		/// Linear; otherwise any double or aromatic bond gives TrigonalPlanar; otherwise single
		/// bonds give TrigonalPlanar when IsPartialSp2 holds and Tetrahedral when it does not. An
		/// atom with no bonds is Tetrahedral. Bonds of none of these types, such as two triple
		/// bonds alone, give Undefined, which callers reject. It never returns TrigonalBipyramidal
		/// or Octahedral.
		/// </summary>
		private static Coordination GetCoordination(Atom atom)
		{
			Coordination result = Coordination.Undefined;
			if (atom.CountBonds > 0)
			{
				if (atom.GetCountBonds(BondType.Triple) == 1) result = Coordination.Linear;
				else if (atom.GetCountBonds(BondType.Double) >= 1) result = Coordination.TrigonalPlanar;
				else if (atom.GetCountBonds(BondType.Aromatic) >= 1) result = Coordination.TrigonalPlanar;
				else if (atom.GetCountBonds(BondType.Single) >= 1)
				{
					if (atom.IsPartialSp2) result = Coordination.TrigonalPlanar;
					else result = Coordination.Tetrahedral;
				}
				else result = Coordination.Undefined;
			}
			else
			{
				result = Coordination.Tetrahedral;
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Idealised coordination frame: point 0 at the origin is the centre and the other points
		/// are unit directions to terminals, all connected to the centre. It is created in a
		/// default orientation around +Z and turned onto real bonds by Align.
		/// </summary>
		private class CoordinatedCenter : Skeleton3D<Point3D>
		{
			#region CoordinatedCenter

			/// <summary>
			/// Selects which default layout Initialize and CalculateAlignedToAxisZ build.
			/// </summary>
			private Coordination coordination = Coordination.Undefined;

			/// <summary>Creates a new CoordinatedCenter instance with default internal connectivity.</summary>
			/// <param name="coordination">Geometry of the points around the coordinated center.</param>
			public CoordinatedCenter(Coordination coordination)
			{
				this.coordination = coordination;
				// TrigonalBipyramidal, Octahedral and Undefined add no points, so such a centre
				// stays empty.
				this.Initialize();
			}

			private void Initialize()
			{
				switch (coordination)
				{
					case Coordination.Linear:
						this.InitializeLinear();
						this.CalculateLinear();
						break;
					case Coordination.TrigonalPlanar:
						this.InitializeTrigonalPlanar();
						this.CalculateTrigonalPlanar();
						break;
					case Coordination.Tetrahedral:
						this.InitializeTetrahedral();
						this.CalculateTetrahedral();
						break;
					case Coordination.TrigonalBipyramidal:
						break;
					case Coordination.Octahedral:
						break;
				}
			}

			private void InitializeLinear()
			{
				this.Clear();
				// The integers given to the points match the numbers passed to Connect, so point 1
				// is the centre linked to each terminal.
				this.Add(new Point3D(+1));
				this.Add(new Point3D(+2));
				this.Add(new Point3D(+3));
				base.Connect(1,2);
				base.Connect(1,3);
			}

			private void InitializeTetrahedral()
			{
				this.Clear();
				this.Add(new Point3D(+1));
				this.Add(new Point3D(+2));
				this.Add(new Point3D(+3));
				this.Add(new Point3D(+4));
				this.Add(new Point3D(+5));
				base.Connect(1,2);
				base.Connect(1,3);
				base.Connect(1,4);
				base.Connect(1,5);
			}

			private void InitializeTrigonalPlanar()
			{
				this.Clear();
				this.Add(new Point3D(+1));
				this.Add(new Point3D(+2));
				this.Add(new Point3D(+3));
				this.Add(new Point3D(+4));
				base.Connect(1,2);
				base.Connect(1,3);
				base.Connect(1,4);
			}

			private void CalculateLinear()
			{
				// Centre at the origin and terminals at +Z and -Z, 180° apart.
				Point3D central = this.GetPoint(0);
				central.Set(Vector3D.Null);
				Point3D terminalA = this.GetPoint(1);
				terminalA.Set(0,0,+1);
				Point3D terminalB = this.GetPoint(2);
				terminalB.Set(0,0,-1);
			}

			private void CalculateTetrahedral()
			{
				// Terminal A lies on +Z. B, C and D are each tipped 1.9106 rad (about 109.47°)
				// from +Z about X, and C and D are then turned by +2.0944 and -2.0944 rad (120°)
				// about Z. Rotation about Z keeps the angle to +Z, so all three make the same
				// angle with A and sit 120° apart around the Z axis.
				Point3D central = this.GetPoint(0);
				central.Set(Vector3D.Null);
				Point3D terminalA = this.GetPoint(1);			
				terminalA.Set(0,0,+1);			
				Point3D terminalB = this.GetPoint(2);			
				terminalB.Set(0,0,+1);
				terminalB.Rotate(CartesianAxis3D.X, 1.9106332362490186);
				Point3D terminalC = this.GetPoint(3);		
				terminalC.Set(0,0,+1); 
				terminalC.Rotate(CartesianAxis3D.X, 1.9106332362490186);
				terminalC.Rotate(CartesianAxis3D.Z, 2.0943951023931953);
				Point3D terminalD = this.GetPoint(4);			
				terminalD.Set(0,0,+1);
				terminalD.Rotate(CartesianAxis3D.X, 1.9106332362490186);
				terminalD.Rotate(CartesianAxis3D.Z, -2.0943951023931953);
			}

			private void CalculateTrigonalPlanar()
			{
				// A lies on +Z. B and C are tipped 2.0944 rad (120°) from +Z about X, then turned
				// +90° and -90° about Z. Each turn brings their Y component to zero, so A, B and C
				// all lie in the XZ plane, 120° apart.
				Point3D central = this.GetPoint(0);
				central.Set(Vector3D.Null);
				Point3D terminalA = this.GetPoint(1);
				terminalA.Set(0,0,1);
				Point3D terminalB = this.GetPoint(2);
				terminalB.Set(0,0,1);
				terminalB.Rotate(CartesianAxis3D.X, 2.0943951023931953);
				terminalB.Rotate(CartesianAxis3D.Z, 1.5707963267948966);
				Point3D terminalC = this.GetPoint(3);
				terminalC.Set(0,0,1);
				terminalC.Rotate(CartesianAxis3D.X, 2.0943951023931953);
				terminalC.Rotate(CartesianAxis3D.Z, -1.5707963267948966);
			}

			/// <summary>
			/// Resets the points to the default layout so a following single-vector alignment
			/// starts from a known orientation.
			/// </summary>
			private void CalculateAlignedToAxisZ()
			{
				switch (coordination)
				{
					case Coordination.Linear:
						this.CalculateLinear();
						break;
					case Coordination.TrigonalPlanar:
						this.CalculateTrigonalPlanar();
						break;
					case Coordination.Tetrahedral:
						this.CalculateTetrahedral();
						break;
					case Coordination.TrigonalBipyramidal:
						break;
					case Coordination.Octahedral:
						break;
				}
			}

			/// <summary>
			/// Points terminal 1 along one bond vector: after the reset, the whole frame is rotated
			/// about X by the vector's polar angle Theta, then about Z by its azimuth Phi, as read
			/// from GetSpherics. Rotations about axes through the origin keep the centre at the
			/// origin.
			/// </summary>
			public void Align(Vector3D bondVectorToR)
			{
				this.CalculateAlignedToAxisZ();
				Spherics3D coordinatedBond = bondVectorToR.GetSpherics();
				this.Rotate(CartesianAxis3D.X,coordinatedBond.Theta);
				this.Rotate(CartesianAxis3D.Z,coordinatedBond.Phi);					
			}		

			/// <summary>
			/// Fits the frame to two bond vectors without resetting first, so it relies on the
			/// layout set by the constructor. It moves the plane of points 0, 1 and 2 into a fixed
			/// axis system and rotates the whole frame about Z by half the difference between the
			/// points' angle and the bond vectors' angle. It then maps the frame into an axis
			/// system built from the two bond vectors. For a tetrahedral frame (109.47°) and bonds
			/// 115° apart, the rotation is about +2.77°.
			/// </summary>
			public void Align(Vector3D bondVectorToR1, Vector3D bondVectorToR2)
			{
				CartesianSystem3D fixAxes = new CartesianSystem3D();
				fixAxes.SetupFromXYPlane(this.GetPoint(2),this.GetPoint(0),this.GetPoint(1));
				this.TransformFrom(fixAxes);			
				double coordinatedBondAngle = bondVectorToR1.GetInternalAngle(bondVectorToR2);
				double originalBondAngle = Vector3D.CalcAngle(this.GetPoint(2),this.GetPoint(0),this.GetPoint(1));		
				double rotationAngle = originalBondAngle - coordinatedBondAngle;
				if (rotationAngle!=0) this.Rotate(CartesianAxis3D.Z, -rotationAngle/2);							
				CartesianSystem3D moveAxes = new CartesianSystem3D();
				moveAxes.SetupFromXYPlane(bondVectorToR2,Vector3D.Null,bondVectorToR1);
				this.TransformTo(moveAxes);
			}		

			#endregion
		}	

		#region CreateCarbonChain & CreateCarbonRing

		/// <summary>Creates a carbon chain of certain lenght.</summary>
		/// <param name="chainLength">The number of carbon atoms in the chain.</param>
		/// <returns>A new carbon chain of Molecule type.</returns>
		public static Molecule CreateCarbonChain(int chainLength)
		{
			// Fewer than two carbons throws; a chain of exactly two skips the loop.
			if (chainLength < 2) throw new ArgumentOutOfRangeException("chainLength","The length of a carbon chain must satisfy condition: l ≥ 2");
			// Builds a planar zigzag: C1 keeps its initial coordinates, C2 is set 1.54 along X,
			// and each later carbon is placed from the previous two. All carbons get mechanics
			// type CT, and bonds are collected by id and applied once by ConnectAtoms at the end.
			Molecule result = new Molecule();
			ConnectionTable connections = new ConnectionTable();
			Atom carbon = new Atom(PeriodicTable.Element.C);
			carbon.Id = 1;
			carbon.MechanicsType = "CT";
			result.Add(carbon);
			carbon = new Atom(PeriodicTable.Element.C);
			carbon.Id = 2;
			carbon.X = 1.54;
			carbon.MechanicsType = "CT";
			result.Add(carbon);
			
			connections.AddBondEntry(1,2,BondType.Single);
			for (int i = 2; i < chainLength; i++)
			{
				// Atoms are added in id order, so indices i-2 and i-1 are the two most recent
				// carbons.
				Atom p2 = result.GetAtom(i-2);
				Atom p1 = result.GetAtom(i-1);
				carbon = new Atom(PeriodicTable.Element.C);
				carbon.Id = i+1;
				carbon.MechanicsType = "CT";
				// The new carbon starts as the previous bond vector p1 - p2, is turned about Z by
				// π minus 1.9106 (about 70.53°) with alternating sign, and is shifted onto p1,
				// giving a bond angle near 109.47° at p1. With C1 at the origin and C2 at (1.54,
				// 0, 0), C3 lands near (2.05, ±1.45, 0). The opposite turn for C4 restores the X
				// direction, putting it 1.54 further along X.
				carbon.SetToDifference(p1,p2);
                double alpha = 1.9106332362490186;
                if (i % 2 == 0) carbon.Rotate(CartesianAxis3D.Z, System.Math.PI - alpha);
                else carbon.Rotate(CartesianAxis3D.Z, -(System.Math.PI - alpha));
				carbon.Add(p1);
				result.Add(carbon);
				connections.AddBondEntry(p1.Id,carbon.Id,BondType.Single);
			}
			result.ConnectAtoms(connections);
			return result;
		}

		/// <summary>Creates a carbon ring of certain lenght.</summary>
		/// <param name="ringSize">The number of carbons in the ring.</param>
		/// <returns>A new carbon ring of FlexibleRing type.</returns>
		public static FlexibleRing CreateCarbonRing(int ringSize)
		{		
			// Fewer than three atoms cannot close a ring and throws.
			if (ringSize < 3) throw new ArgumentOutOfRangeException("ringSize","The size of a ring must satisfy condition: N ≥ 3");
			// Ring atoms get ids 1..ringSize, type CT and no coordinates set here. Each atom is
			// bonded to the next and the last back to the first, so ringSize 6 gives 1-2, 2-3,
			// 3-4, 4-5, 5-6 and 6-1.
			FlexibleRing result = new FlexibleRing();
			for (int i = 0; i < ringSize; i++)
			{
				Atom carbon = new Atom(PeriodicTable.Element.C);
				carbon.Id = i+1;
				carbon.MechanicsType = "CT";
				result.Add(carbon);
			}
			ConnectionTable connections = new ConnectionTable();
			for (int i = 0; i < ringSize-1; i++) connections.AddBondEntry(i+1,i+2,BondType.Single);
			connections.AddBondEntry(ringSize,1,BondType.Single);
			result.ConnectAtoms(connections);
			return result;
		}

		#endregion

		#region TryCreateHydrogenBond & FindHydrogenForHydrogenBond

		/// <summary>
		/// Returns the donor hydrogen best suited to bond to the acceptor, or null. The acceptor's
		/// free electron pairs cap its hydrogen bonds, so an acceptor already at that cap gets
		/// none.
		/// </summary>
		internal static Atom FindHydrogenForHydrogenBond(Atom hDonor, Atom hAcceptor)
		{
			if (hDonor == null) throw new ArgumentNullException("hDonor");
			if (hAcceptor == null) throw new ArgumentNullException("hAcceptor");
			Atom result = null;
			// The acceptor may not have enough isolated electron pairs to participate in new hydrogen bond
			int maxHBonds = hAcceptor.GetCountFreeElectronPairs(false);
			if (hAcceptor.CountHydrogenBonds < maxHBonds)
			{
				// Only hydrogens single-bonded to the donor and not yet in a hydrogen bond are
				// candidates.
				Atom[] donorHydrogens = hDonor.GetConnectedAtoms(PeriodicTable.Element.H,BondType.Single);
				double minDistance = double.MaxValue;
				for (int i = 0; i < donorHydrogens.Length; i++)
				{
					Atom donorHydrogen = donorHydrogens[i];
					// The donor hydrogen must not be already engaged in a hydrogen bond
					if (donorHydrogen.CountHydrogenBonds == 0)
					{
						double distance = Space3D.Vector3D.CalcDistance(donorHydrogen,hAcceptor);
						double angle = Space3D.Vector3D.CalcAngle(hDonor,donorHydrogen,hAcceptor);
						// A candidate needs a hydrogen-acceptor distance strictly between 0.8 and
						// 3.0 and a donor-H-acceptor angle at the hydrogen above 120°. Among those
						// the closest wins, and a tie keeps the earlier one. For example, with
						// hydrogens at 1.9 (165°) and 2.4 (150°), the first is returned.
						if (distance > 0.8 
							&& distance < 3.0 
							&& angle > (2*System.Math.PI)/3)
						{
							if (distance < minDistance)
							{
								minDistance = distance;
								result = donorHydrogen;
							}
						}
					}
				}
			}
			return result;
		}		

		/// <summary>Tries to create a new hydrogen bond if possible</summary>
		/// <param name="atomA">First atom participanting in a possible hydrogen bond.</param>
		/// <param name="atomB">Second atom participating in a possible hydrogen bond.</param>
		/// <returns>A new Bond instance if a hydrogen bond was created.</returns>
		public static Bond TryCreateHydrogenBond(Atom atomA, Atom atomB)
		{
			if (atomA == null) throw new ArgumentNullException("atomA");
			if (atomB == null) throw new ArgumentNullException("atomB");
			// Four role checks run in turn, and a later success overwrites an earlier result, so
			// the bond from the last successful check is returned. The first and fourth checks,
			// and the second and third, search the same donor-acceptor pair with the flags
			// swapped. A result is an HBridge bond from the chosen hydrogen to the acceptor; null
			// means no hydrogen qualified.
			Bond result = null;
			Atom hydrogen;
			if (atomA.IsHydrogenDonor(true))
			{
				if (atomB.IsHydrogenAcceptor(false))
				{
					hydrogen = FindHydrogenForHydrogenBond(atomA,atomB);
					if (hydrogen != null) result = new Bond(hydrogen, atomB, BondType.HBridge);
				}
			}
			if (atomA.IsHydrogenAcceptor(true))
			{
				if (atomB.IsHydrogenDonor(false))
				{
					hydrogen = FindHydrogenForHydrogenBond(atomB,atomA);
					if (hydrogen != null) result = new Bond(hydrogen, atomA, BondType.HBridge);
				}
			}
			if (atomB.IsHydrogenDonor(true))
			{
				if (atomA.IsHydrogenAcceptor(false))
				{
					hydrogen = FindHydrogenForHydrogenBond(atomB,atomA);
					if (hydrogen != null) result = new Bond(hydrogen, atomA, BondType.HBridge);
				}
			}
			if (atomB.IsHydrogenAcceptor(true))
			{
				if (atomA.IsHydrogenDonor(false))
				{
					hydrogen = FindHydrogenForHydrogenBond(atomA,atomB);
					if (hydrogen != null) result = new Bond(hydrogen, atomB, BondType.HBridge);
				}
			}
			return result;
		}		

		#endregion

		#region SetRandomConformation

		/// <summary>Gets random value of bond torsion around zero.</summary>
		/// <param name="range">The rotation range in radians.</param>
		/// <param name="resolution">The step resolution of torsional angle in radians.</param>
		public static double GetRandomValueBondTorsion(double range, double resolution)
		{
			// range must lie in [0, π]. The result is -range plus a whole number of resolution
			// steps, with the step count drawn by randomizer.Next over the states MathExt counts
			// for the closed interval. With range 30° and resolution 5°, the values run -30°,
			// -25°, and so on upward.
			if (range < 0 || range > Math.PI) throw new ArgumentOutOfRangeException("range","The range of torsional angles must satisfy condition: Φ e [0°, 180°]");
			int nStates = MathExt.GetCountStatesForClosedSymInterval(range, resolution);
			int no = randomizer.Next(nStates);
			double result = -range + (no*resolution);
			// A value outside [-range, range] is only written to debug output and is still
			// returned.
			if (result < -range || result > range)
			{
				double degreeLimit = MathExt.ToDegrees(range);
				Debug.WriteLine("MoleculeModeller.GetRandomValueBondTorsion: Calculated value is not within interval: "+MathExt.ToDegrees(result)+"!e["+(-degreeLimit).ToString()+","+degreeLimit.ToString()+"]");
			}
			Debug.WriteLine("Generated a random torsional angle: "+MathExt.ToDegrees(result)+"°");
			return result;
		}
	
		/// <summary>Adds a random torsional angle deviation (rotation) to specified bond of the molecule.</summary>
		/// <param name="value">Value of the bond torsion in radians.</param>
		/// <param name="range">The rotation range in radians.</param>
		/// <param name="resolution">The step resolution of torsional angle in radians.</param>
		public static double RandomizeValueBondTorsion(double value, double range, double resolution)
		{
			// Adds a random offset from GetRandomValueBondTorsion and wraps the sum with
			// MathExt.GetSignedAngle.
			double result = value + GetRandomValueBondTorsion(range, resolution);
			result = MathExt.GetSignedAngle(result);
			Debug.WriteLine("Torsional angle randomized from: "+MathExt.ToDegrees(value)+"° to "+MathExt.ToDegrees(result)+"°");
			return result;
		}
		
		/// <summary>Sets the conformation of the molecule to a new random conformation.</summary>
		/// <param name="molecule">The molecule affected.</param>
		/// <param name="doInternalToCartesian">Apply the internal molecular representation to it's cartesian counter-part?</param>
		public static void SetRandomConformation(Molecule molecule, bool doInternalToCartesian)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			// Each rotatable deterministic torsion gets a fresh angle of π times
			// randomizer.NextDouble() with a random sign, replacing its old value; other torsions
			// are left unchanged.
			for (int i = 0; i < molecule.CountDeterministicBondTorsions; i++)
			{
				if (molecule.IsRotatableBondTorsion(i))
				{
					double turnAngle = System.Math.PI*randomizer.NextDouble();
					turnAngle *= randomizer.NextSign();
					molecule.SetValueBondTorsion(i,turnAngle,false);
				}
			}
			// Cartesian coordinates are rebuilt once after all torsions are set, and only when
			// requested.
			if (doInternalToCartesian) molecule.InternalToCartesian();
		}

		/// <summary>Sets the conformation of all rings in the molecule into a random conformation.</summary>
		/// <param name="molecule">The molecule affected.</param>
		/// <param name="ringCoordinateRaster">The count discrete step values within a range of certain coordinate angle.</param>
		/// <param name="doInternalToCartesian">Apply the internal molecular representation to it's cartesian counter-part?</param>
		public static void SetRandomRingConformation(Molecule molecule, int ringCoordinateRaster, bool doInternalToCartesian)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			for (int i = 0; i < molecule.CountRings; i++)
			{
				for (int j = 0; j < molecule.GetCountRingCoordinates(i); j++)
				{
					double[] domain = molecule.GetRingCoordinateDomain(i,j);
					// Ring coordinates are drawn within their domain using ringCoordinateRaster,
					// while pseudo-ring coordinates below use a raster of 1.
					double value = randomizer.NextDouble(domain[0],domain[1],ringCoordinateRaster);
					molecule.SetRingCoordinate(i,j,value);
				}
				for (int j = 0; j < molecule.GetCountPseudoRingCoordinates(i); j++)
				{
					double[] domain = molecule.GetPseudoRingCoordinateDomain(i,j);
					double value = randomizer.NextDouble(domain[0],domain[1],1);
					molecule.SetPseudoRingCoordinate(i,j,value);
				}
				// The conversion sits inside the ring loop, so it runs once after each ring is
				// updated: three times for three rings, and never for a molecule without rings.
				if (doInternalToCartesian) molecule.InternalToCartesian();
			}
		}

		#endregion
		
		#region AssignBondTypes & IdentifyBondType

		/// <summary>Assigns bond types to bonds between non-hydrogen atoms according to common bond lengths.</summary>
		/// <param name="molecule">The molecule affected.</param>
		public static void AssignBondTypes(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			// Only bonds between two non-hydrogen atoms are retyped; bonds touching hydrogen keep
			// their type, and a bond with no matching standard entry falls back to Single.
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				if (bond.AtomA.Element != PeriodicTable.Element.H && bond.AtomB.Element != PeriodicTable.Element.H)
				{
					BondType type = IdentifyBondType(bond);
					if (type == BondType.None) type = BondType.Single;
					bond.BondType = type;
				}
			}
		}

		/// <summary>Analyzes distance between bonded atoms and assigns bond type accordingly.</summary>
		/// <param name="bond">The bond affected.</param>
		public static BondType IdentifyBondType(Bond bond)
		{
			if (bond == null) throw new ArgumentNullException("bond");
			// Recalculates the bond value from current coordinates, then returns the type of the
			// standard bond for the same element pair whose length is nearest. A tie keeps the
			// earlier entry, and no matching entry gives None. If entries for the pair had lengths
			// 1.54 and 1.34, a measured 1.36 differs by 0.18 and 0.02, so the second entry's type
			// is returned.
			BondType result = BondType.None;
			Atom atomA = bond.AtomA;
			Atom atomB = bond.AtomB;
			PeriodicTable.Element elementA = atomA.Element;
			PeriodicTable.Element elementB = atomB.Element;
			bond.Recalculate();
			double actualValue = bond.Value;
			double deltaIdentification = double.MaxValue;
			for (int i = 0; i < ChemicalData.CountStandardBonds; i++)
			{
				Bond standardBond = ChemicalData.GetStandardBond(i);
				if (standardBond.Connects(elementA,elementB))
				{
					double standardBondLength = standardBond.Value;
					double deltaLength = System.Math.Abs(standardBondLength - actualValue);
					if (deltaLength < deltaIdentification)
					{
						deltaIdentification = deltaLength;
						result = standardBond.BondType;
					}
				}
			}
			return result;
		}

		#endregion
		
		#region Fields

		private static List<Substituent> substituents = new List<Substituent>(20);

		/// <summary>
		/// One shared Randomizer serves every random method here, so their draws advance a single
		/// sequence.
		/// </summary>
		private static Randomizer randomizer = new Randomizer();

		#endregion
	}
}
