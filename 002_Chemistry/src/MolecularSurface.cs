/*
 * Builds a molecular surface as a cloud of points, with one subdomain per atom of the ensemble,
 * for the van der Waals, solvent-accessible or Connolly kind. Changing a parameter property
 * recalculates through Calculate, which clears the old subdomains, runs the builder for the
 * current type and then raises OnSubDomainsChanged. Each builder walks the atoms and places points
 * from a cached per-element sphere around each atom. It keeps a point only when a validity check
 * against the other atoms passes. These checks share one filter domain, reset before each use, to
 * skip atoms that are too far away to matter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Represents a molecular surface, such as a van der Waals surface or a Connolly surface.
	/// </summary>
	public class MolecularSurface : CompositeSurface3D
	{
		#region Private Data

		/// <summary>
		/// Used to size the filter region, so that any neighbour whose sphere could reach the
		/// tested point stays inside it.
		/// </summary>
		private const double MaxVanDerWaalsRadius = 2.75;

		private IAtomicEnsemble atomicEnsemble = null;

		private MolecularSurfaceType surfaceType = MolecularSurfaceType.None;

		/// <summary>
		/// Passed to the spheres as their point density; the setter limits it to 1 to 25.
		/// </summary>
		private int pointDensity = 10;

		/// <summary>
		/// Added to each van der Waals radius to place the probe centre; 0 is accepted because only
		/// negative values are rejected.
		/// </summary>
		private double solventRadius = 1.4;

		private bool ignoreHydrogens = false;

		/// <summary>
		/// Shared by all instances and keyed only by element, so every surface reuses the same unit
		/// spheres; a surface sets its own point density on a sphere when it takes it.
		/// </summary>
		private static List<SphereCacheEntry> atomicSphereCache =
			new List<SphereCacheEntry>(15);

		/// <summary>
		/// Applied to squared radii, so a neighbour blocks a point only when the distance is below
		/// about 0.995 r. For example, with r = 1.7, r² = 2.89 and the limit is 2.8611, or a
		/// distance of about 1.691. Points lying exactly on a neighbour's sphere therefore survive.
		/// </summary>
		private static double distanceCompareTolerance = 0.99;

		/// <summary>
		/// Reused by all three validity checks, so each check sets Extent and Center again before
		/// it tests any atom.
		/// </summary>
		private Space3D.Domain3D<Atom> filterDomain = new Domain3D<Atom>();

		#endregion

		#region Construction and Destruction

		public MolecularSurface(IAtomicEnsemble atomicEnsemble)
		{
			if (atomicEnsemble == null) throw new ArgumentNullException("atomicEnsemble");
			this.atomicEnsemble = atomicEnsemble;
		}

		#endregion

		#region Public Interface

		#region Properties

		[Description("The method used to calculate the molecular surface.")]
		[Category("Parameters")]
		public MolecularSurfaceType SurfaceType
		{
			get { return surfaceType; }
			// Recalculates even when set to None, which clears the surface.
			set {
				if (surfaceType != value)
				{
					surfaceType = value;
					Calculate();
					OnPropertyChanged();
				}
			}
		}

		[Description("The density of points on the molecular surface.")]
		[Category("Parameters")]
		public int PointDensity
		{
			get { return this.pointDensity; }
			set
			{
				// Range is checked before the equality test, so out-of-range values throw even
				// when the type is None.
				if ((value < 1) || (value > 25))
					throw new System.ArgumentOutOfRangeException("PointDensity",
						"The point density must satisfy condition: p e [1, 25]");
				if (pointDensity != value)
				{
					pointDensity = value;
					// With no surface type the density is only stored; the cached spheres take it
					// when the next surface is calculated.
					if (surfaceType != MolecularSurfaceType.None)
					{
						UpdatePointDensityOfAtomicSphereCache(pointDensity);
						Calculate();
						OnPropertyChanged();
					}
				}
			}
		}

		[Description("The radius of the solvent probe sphere.")]
		[Category("Parameters")]
		public double SolventRadius
		{
			get { return solventRadius; }
			set {
				if (value < 0.0) 
					throw new ArgumentOutOfRangeException("SolventRadius", 
						"The solvent radius must satisfy condition: r > 0");
				if (solventRadius != value)
				{
					solventRadius = value;
					if (surfaceType != MolecularSurfaceType.None)
					{
						Calculate();
						OnPropertyChanged();
					}
				}
			}
		}

		[Category("Parameters")]
		[Description("Indicates whether to ignore hydrogen atoms when calculating the molecular surface.")]
		public bool IgnoreHydrogens
		{
			get { return ignoreHydrogens; }
			// Recalculates whatever the surface type, because Calculate with None just clears.
			set {
				if (ignoreHydrogens != value)
				{
					ignoreHydrogens = value;
					Calculate();
					OnPropertyChanged();
				}
			}
		}

		#endregion

		#region Methods

		protected override CompositeSurfaceShape3D DoCreateShape()
		{
			return new MolecularSurfaceShape(this);
		}

		public void Calculate()
		{
			// Every case clears first, so points from an earlier type never mix with the new ones.
			switch (surfaceType)
			{
				case MolecularSurfaceType.None:
					Clear();
					OnSubDomainsChanged();
					break;
				case MolecularSurfaceType.VanDerWaals:
					Clear();
					CalculateVanDerWaalsSurface();
					OnSubDomainsChanged();
					break;
				case MolecularSurfaceType.SolventAccessible:
					Clear();
					CalculateSolventAccessibleSurface();
					OnSubDomainsChanged();
					break;
				case MolecularSurfaceType.Connolly:
					Clear();
					CalculateConnollySurface();
					OnSubDomainsChanged();
					break;
				default:
					throw new InvalidOperationException(
						"MolecularSurface.Calculate: This type of molecular surface is not available: " + surfaceType.ToString());
			}
		}

		#endregion

		#endregion


		#region Implementation

		private void CalculateConnollySurface()
		{
			Vector3D radiusVector = new Vector3D();
			Vector3D solventPosition = new Vector3D();
			List<Atom> penetratedAtoms = new List<Atom>();

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomA = atomicEnsemble.GetAtom(i);
				// When hydrogens are ignored they still get an empty subdomain (the else branch),
				// which keeps exactly one subdomain per atom in ensemble order.
				bool condition =
					ignoreHydrogens ? atomA.Element != PeriodicTable.Element.H : true;
				if (condition)
				{
					MolecularSurfaceDomain subDomain =
						new MolecularSurfaceDomain(atomA);
					Sphere3D atomicSphere = GetAtomicSphere(atomA.Element);
					for (int j = 0; j < atomicSphere.CountPoints; j++)
					{
						radiusVector.Set(atomicSphere.GetPoint(j));
						// The probe centre lies along the sphere direction at the van der Waals
						// radius plus the probe radius.
						radiusVector.SetLength(atomA.VanDerWaalsRadius + solventRadius);
						solventPosition.SetToSum(atomA, radiusVector);
						// A probe that touches no other atom gives a contact point, which is the
						// atom's own sphere point.
						if (IsValidSolventPositionConnolly(solventPosition, atomA, penetratedAtoms))
						{
							SurfacePoint3D newSurfacePoint = new SurfacePoint3D();
							// Ids are 1-based and sequential within each subdomain.
							newSurfacePoint.Id = subDomain.CountPoints + 1;
							newSurfacePoint.SetToSum(atomA,
								atomicSphere.GetPoint(j));
							subDomain.Add(newSurfacePoint);
						}
						else if (penetratedAtoms.Count == 1)
						{
							// Is this a van der Waals point...
							radiusVector.SetToSum(atomA, atomicSphere.GetPoint(j));
							// With exactly one blocking neighbour, the point becomes a re-entrant
							// point between the two atoms, but only if the plain sphere point is
							// not buried. Points blocked by two or more atoms are dropped.
							if (IsValidVanDerWaalsSurfacePoint(radiusVector, atomA))
							{
								radiusVector.Set(atomicSphere.GetPoint(j));
								SurfacePoint3D newSurfacePoint = CalculateSurfacePointConnolly(atomA, 
									penetratedAtoms[0], radiusVector);
								if (newSurfacePoint != null)
								{
									newSurfacePoint.Id = subDomain.CountPoints + 1;
									subDomain.Add(newSurfacePoint);
								}
							}
						}
					}
					// The subdomain is added even when no point survived.
					Add(subDomain);
				}
				else Add(new MolecularSurfaceDomain(atomA));
			}

		}

		private void CalculateVanDerWaalsSurface()
		{
			Vector3D vector = new Vector3D();
			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atom = atomicEnsemble.GetAtom(i);
				bool condition =
					ignoreHydrogens ? atom.Element != PeriodicTable.Element.H : true;
				if (condition)
				{
					MolecularSurfaceDomain subDomain =
						new MolecularSurfaceDomain(atom);
					Sphere3D atomicSphere = GetAtomicSphere(atom.Element);
					for (int j = 0; j < atomicSphere.CountPoints; j++)
					{
						// Sphere points are offsets, so adding the atom position gives the
						// world-space point.
						vector.SetToSum(atom, atomicSphere.GetPoint(j));
						if (IsValidVanDerWaalsSurfacePoint(vector, atom))
						{
							subDomain.Add(new SurfacePoint3D(subDomain.CountPoints + 1,
								vector.X, vector.Y, vector.Z));
						}
					}
					Add(subDomain);
				}
				else Add(new MolecularSurfaceDomain(atom));
			}
		}

		private void CalculateSolventAccessibleSurface()
		{
			Vector3D radiusVector = new Vector3D();
			Vector3D solventPosition = new Vector3D();
			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atom = atomicEnsemble.GetAtom(i);
				bool condition =
					ignoreHydrogens ? atom.Element != PeriodicTable.Element.H : true;
				if (condition)
				{
					MolecularSurfaceDomain subDomain =
						new MolecularSurfaceDomain(atom);
					Sphere3D atomicSphere = GetAtomicSphere(atom.Element);
					for (int j = 0; j < atomicSphere.CountPoints; j++)
					{
						radiusVector.Set(atomicSphere.GetPoint(j));
						// Unlike the other builders, this one stores the probe centre itself,
						// giving a surface inflated by the solvent radius.
						radiusVector.SetLength(atom.VanDerWaalsRadius + solventRadius);
						solventPosition.SetToSum(atom, radiusVector);
						if (IsValidSolventPosition(solventPosition, atom))
						{
							SurfacePoint3D newSurfacePoint = new SurfacePoint3D(
								subDomain.CountPoints + 1,
								solventPosition.X, solventPosition.Y, solventPosition.Z);
							subDomain.Add(newSurfacePoint);
						}
					}
					Add(subDomain);
				}
				else Add(new MolecularSurfaceDomain(atom));
			}
		}

		/// <summary>
		/// Finds a probe position touching the expanded spheres of both A and B, and returns the
		/// point on the probe sphere facing A's sphere point. It returns null when no such triangle
		/// exists or another atom blocks the probe.
		/// </summary>
		private SurfacePoint3D CalculateSurfacePointConnolly(
			Atom atomA, Atom atomB, Vector3D radiusVectorA)
		{
			SurfacePoint3D connollyPoint = null;

			double distance = Vector3D.CalcDistance(atomA, atomB);
			double rA = atomA.VanDerWaalsRadius + solventRadius;
			double rB = atomB.VanDerWaalsRadius + solventRadius;
			// The sides are rB, rA and the centre distance; if the two expanded spheres do not
			// intersect, there is no probe position.
			if (Mathematics.Triangle.IsValidTriangle(rB, rA, distance))
			{
				double alpha = Mathematics.Triangle.CalcAlpha(rB, rA, distance);
				Vector3D vectorAB = Vector3D.CalcDifference(atomB, atomA);
				Vector3D rotationAxis = new Vector3D();
				rotationAxis.SetToVectorProduct(vectorAB, radiusVectorA);
				double testAngle = vectorAB.GetInternalAngle(radiusVectorA);
				// Turns the A-to-B direction by alpha within the plane of AB and the radius
				// vector, then scales it to rA to get the probe centre.
				vectorAB.Rotate(rotationAxis, alpha);
				vectorAB.SetLength(rA);
				SurfacePoint3D solventPosition = new SurfacePoint3D();
				solventPosition.SetToSum(atomA, vectorAB);
				// The probe touches B's expanded sphere at about rB, and the 0.99 tolerance lets
				// that contact pass the check.
				if (IsValidSolventPosition(solventPosition, atomA))
				{
					// rotationAxis is reused here to hold A's sphere point in world space.
					rotationAxis.SetToSum(atomA, radiusVectorA);
					Vector3D connollyVector = Vector3D.CalcDifference(
						rotationAxis, solventPosition);
					// Moving solventRadius from the probe centre toward that point gives a point
					// on the probe surface.
					connollyVector.SetLength(solventRadius);

					connollyPoint = new SurfacePoint3D();
					connollyPoint.SetToSum(solventPosition, connollyVector);
				}
			}			

			return connollyPoint;
		}

		private bool IsValidSolventPositionConnolly(
			Vector3D solventPosition, Atom atom, List<Atom> penetratedAtoms)
		{
			// The list is an out parameter that the caller reads, so it is emptied on every call.
			penetratedAtoms.Clear();

			// For example, with the default 1.4 probe, the extent is 2 × (1.4 + 2.75) = 8.3.
			filterDomain.Extent = 2 * (solventRadius + MaxVanDerWaalsRadius);
			filterDomain.Center = solventPosition;

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomB = atomicEnsemble.GetAtom(i);
				bool condition =
					ignoreHydrogens ? atomB.Element != PeriodicTable.Element.H : true;
				if (condition && atomB != atom)
				{
					if (filterDomain.IsInside(atomB))
					{
						double radiusB = atomB.VanDerWaalsRadius + solventRadius;
						double squareDistance = Vector3D.CalcSquareDistance(
							atomB, solventPosition);

						// Unlike IsValidSolventPosition, this check does not stop at the first
						// hit, because the caller needs the full count.
						if (squareDistance < distanceCompareTolerance * (radiusB * radiusB))
						{
							penetratedAtoms.Add(atomB);
						}
					}
				}
			}

			return (penetratedAtoms.Count == 0);
		}

		/// <summary>
		/// Returns false at the first non-ignored atom, other than the given one, whose expanded
		/// sphere contains the probe centre.
		/// </summary>
		private bool IsValidSolventPosition(Vector3D solventPosition, Atom atom)
		{
			bool isValid = true;

			filterDomain.Extent = 2 * (solventRadius + MaxVanDerWaalsRadius);
			filterDomain.Center = solventPosition;

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomB = atomicEnsemble.GetAtom(i);
				bool condition =
					ignoreHydrogens ? atomB.Element != PeriodicTable.Element.H : true;
				if (condition && atomB != atom)
				{
					if (filterDomain.IsInside(atomB))
					{
						double radiusB = atomB.VanDerWaalsRadius + solventRadius;
						double squareDistance = Vector3D.CalcSquareDistance(
							atomB, solventPosition);

						if (squareDistance < distanceCompareTolerance * (radiusB * radiusB))
						{
							isValid = false;
							break;
						}
					}
				}
			}

			return isValid;
		}

		private bool IsValidVanDerWaalsSurfacePoint(Vector3D surfacePoint, Atom atom)
		{
			bool isValid = true;

			// The region is centred on the atom rather than the point, with room for the atom's
			// radius plus the largest neighbour radius.
			filterDomain.Extent = 2 * (atom.VanDerWaalsRadius + MaxVanDerWaalsRadius);
			filterDomain.Center = atom;

			for (int i = 0; i < atomicEnsemble.CountAtoms; i++)
			{
				Atom atomB = atomicEnsemble.GetAtom(i);
				bool condition =
					ignoreHydrogens ? atomB.Element != PeriodicTable.Element.H : true;
				if (condition && atomB != atom)
				{
					if (filterDomain.IsInside(atomB))
					{
						// Tests against the bare van der Waals radius, with no probe added.
						double radiusB = atomB.VanDerWaalsRadius;
						double squareDistance = Vector3D.CalcSquareDistance(
							atomB, surfacePoint);
												
						if (squareDistance < distanceCompareTolerance * (radiusB * radiusB))
						{
							isValid = false;
							break;
						}
					}
				}
			}

			return isValid;
		}

		/// <summary>
		/// Looks the sphere up in the cache by element and creates it when missing. Spheres are given
		/// the current point density, and new ones Mayo90 radii.
		/// </summary>
		private Sphere3D GetAtomicSphere(PeriodicTable.Element element)
		{
			// Linear search of the static cache, which holds one entry per element. A hit is given
			// this instance's density, because other instances may have set a different one.
			Sphere3D atomicSphere = null;

			for (int i = 0; i < atomicSphereCache.Count; i++)
			{
				SphereCacheEntry entry = atomicSphereCache[i];
				if (entry.element == element)
				{
					atomicSphere = entry.sphere;
					atomicSphere.PointDensity = pointDensity;
					break;
				}
			}

			if (atomicSphere == null)
			{
				double radius = 
					ChemicalData.GetAtomicRadius(element, ChemicalData.AtomicRadiusSet.Mayo90);
				atomicSphere = new Sphere3D(radius, pointDensity, true, true);
				SphereCacheEntry entry = new SphereCacheEntry(atomicSphere, element);
				atomicSphereCache.Add(entry);
			}

			return atomicSphere;
		}

		/// <summary>
		/// Changes the cached spheres for every instance, because the cache is static.
		/// </summary>
		private static void UpdatePointDensityOfAtomicSphereCache(int newPointDensity)
		{
			for (int i = 0; i < atomicSphereCache.Count; i++)
				atomicSphereCache[i].sphere.PointDensity = newPointDensity;
		}

		private class SphereCacheEntry
		{
			public Sphere3D sphere;
			public PeriodicTable.Element element;
			public SphereCacheEntry(Sphere3D sphere, PeriodicTable.Element element)
			{
				this.sphere = sphere;
				this.element = element;
			}
		}

		#endregion
	}
}
