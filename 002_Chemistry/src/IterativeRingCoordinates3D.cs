using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Mathematics;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Defines iterative methods for obtaining Cartesian coordinates from generalized
	/// internal coordinates (ring coordinates) of a (x)cycloalkane ring in R³.
	/// <para>
	/// Note: Only 1D mode is currently supported. In an 1D iterative mode a single
	/// (planar) angle between adjacent bonds out of a bond triplet, which defines the
	/// initial ring geometry, may be specified during initialization. That is,
	/// the sequence of specified bond lengths β_i, i = 1, ..., N, can be extended
	/// only by a single angle of the type α_i with i = 1.
	/// </para>
	/// </summary>
	/// <seealso cref="GenericRingCoordinates" />
	/// <seealso cref="Atom" />
	/// <seealso cref="Point3D" />
	/// <seealso cref="Spherics3D" />
	/// <seealso cref="Vector3D" />
	/// <remarks>
	/// Reference: JACS, Vol. 112, 1990, pp. 4759 - 4567
	/// Current changes and modifications are not published.
	/// </remarks>
	public class IterativeRingCoordinates3D : RingCoordinates
	{
		#region Protected / private variables

		// Vector indices.
		private const int _X = 0;
		private const int _Y = 1;
		private const int _Z = 2;

		// Private constants.
		private const int INVALID_CONSTRAINT = -1;
		private const int VALID_CONSTRAINT = 0;
		private const int NO_CONSTRAINT = 1;
		private const int NEG = 0;
		private const int POS = 1;
		private const double M_PI = 3.141592653589793;

		// Cycloalkane local properties.
		/// <summary>Holds the ring vertices Vi via type Point3D.</summary>
		/// <remarks>
		/// Ring vertices store Cartesian coordinates of ring atoms.
		/// This object is created on the ring buffer and serves to store
		/// first the IC of the initial ring and then the Cartesian coordinates
		/// of the other ring vertices.
		/// </remarks>
		private Point3D[] vertices = null;
		/// <summary>Contains the bond lengths βi of the initial polygon Vi.</summary>
		private double[] beta = null;
		/// <summary>Contains the bond angles αi of the initial polygon Vi.</summary>
		private double[] alpha = null;

		// Ring coordinate properties.
		/// <summary>Holds the ring coordinate τi of the corresponding data block Bi.</summary>
		private double[] trParam = null;
		/// <summary>Holds the domain of a single ring coordinate.</summary>
		private double[] ringCoordinateDomain = {0, 1};
		/// <summary>Contains the geminal distance constraints DMAXj-2,j.</summary>
		private double[] dMax = null;

		/// <summary>Flag indicates whether secondary costraints are applied.</summary>
		private bool useSecondaryDistanceConstraint = true;

		/// <summary>Flag indicates whether close contacts should be removed.</summary>
		private bool useRemovalOfCloseContacts = true;

		#endregion // Protected / private variables

		#region Object Creation

		/// <summary>
		/// Order matters: buffers must exist before defaults are assigned, and bond lengths and
		/// angles must be stored before the primary distance constraints are computed from them.
		/// </summary>
		public IterativeRingCoordinates3D(int ringSize, double[] bondLengths, double[] bondAngles)
		{
			// Initialize the object;
			// no ring coordinate defaults assigned at this point.
			Initialize(ringSize, bondLengths, bondAngles);

			// Initialize the current ring position
			// and specify the domain for each ring coordinate.
			AssignRingCoordinateDefaults();

			// Calculate the primary distance constraints.
			CalcPrimaryDistanceConstraints(); // DMAXi,i+2
		}

		/// <summary>
		/// Initializes the current instance.
		/// </summary>
		/// <param name="ringSize">
		/// <para>Type: <see cref="System.Int32"/>.</para>
		/// <para>Specifies the number of ring atoms/bonds N.</para>
		/// </param>
		/// <param name="bondLengths">
		/// <para>Type: array of <see cref="System.Double"/>.</para>
		/// <para>Specifies the bond lengths βi of the initial planar polygon Vi.</para>
		/// </param>
		/// <param name="bondAngles">
		/// <para>Type: array of <see cref="System.Double"/>.</para>
		/// <para>Specifies the bond angles αi (in rad) of the initial planar polygon Vi.</para>
		/// </param>
		/// <exception cref="System.ArgumentOutOfRangeException">The specified ring size is less than 6.</exception>
		/// <exception cref="System.ArgumentNullException">The specified array for the bond lengths is null.</exception>
		/// <exception cref="System.ArgumentNullException">The specified array for the bond angles is null.</exception>
		/// <exception cref="System.ArgumentException">The number of specified bond lengths does not match the ring size.</exception>
		/// <exception cref="System.ArgumentException">The number of specified bond angles does not match the ring size.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">A specified bond length βλ is out of range β ϵ [0.5, 3].</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">A specified bond angle αλ is out of range α ϵ [π/3, π].</exception>
		/// <remarks>
		/// The initial ring is represented as a polygon of ring vertices Vi. The initial ring is defined by the
		/// number of ring atoms N, a sequence of bond lengths βi and a sequence of bond angles αi with i = 1, ..., N.
		/// </remarks>
		private void Initialize(int ringSize, double[] bondLengths, double[] bondAngles)
		{
			// Check arguments.
			if(ringSize < 6)
				throw new ArgumentOutOfRangeException("ringSize", "The size of a flexible ring in R³ must satisfy condition: N > 5");
			if(bondLengths == null)
				throw new ArgumentNullException("bondLengths");
			if(bondAngles == null)
				throw new ArgumentNullException("bondAngles");
			if(ringSize != bondLengths.Length)
				throw new ArgumentException("The number of specified bond lengths must equal the specified ring size", "bondLengths");
			if(ringSize != bondAngles.Length)
				throw new ArgumentException("The number of specified bond angles must equal the specified ring size", "bondAngles");
			for(int i = 0; i < ringSize; i++)
			{
				//Check for range allowed for bond lengths.
				if( !(bondLengths[i] >= 0.5) || !(bondLengths[i] <= 3.0) )
				{
					string min = (0.5).ToString("F2");
					string max = (3.0).ToString("F2");
					throw new ArgumentOutOfRangeException("bondLengths", "The length of a bond must satisfy condition: β ϵ [" + min + ", " + max + "]");
				}
				//Check for range allowed for bond angles.
				if( !(bondAngles[i] >= (Math.PI/3.0)) || !(bondAngles[i] <= Math.PI) )
				{
					string min = MathExt.ToDegrees(Math.PI/3.0).ToString("F2");
					string max = MathExt.ToDegrees(Math.PI).ToString("F2");
					throw new ArgumentOutOfRangeException("bondAngles", "The angle between two bonds must satisfy condition: α ϵ [" + min +", " + max + "]");
				}
			}

			// Initialize object buffers.
			this.vertices = new Point3D[ringSize];
			this.beta = new Double[ringSize];
			this.alpha = new Double[ringSize];
			// Three vertices are fixed, so a ring of N atoms has N-3 coordinates, e.g. 3 for
			// cyclohexane.
			this.trParam = new Double[ringSize-3]; // One ring coordinate per ring vertex V4, ..., VN.
			this.dMax = new Double[ringSize];

			// Initialize ring vertices on ring buffer.
			for(int i = 0; i < ringSize; i ++)
			{
				// The constructor argument of Point3D is the one-based vertex number.
				this.vertices[i] = new Point3D(i+1);
				this.beta[i] = bondLengths[i];
				this.alpha[i] = bondAngles[i];
			}
		}

		/// <summary>
		/// Gets the number of ring atoms (ring size).
		/// </summary>
		public int RingSize { get { return vertices.Length; } }

		#endregion // Object Creation

		#region Properties

		/// <summary>
		/// Gets or sets whether to use the secondary distance constraint.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>. The default is true.
		/// </value>
		/// <remarks>
		/// Using this option results in ring geometries showing a more
		/// uniform distribution wrt generalized ring coordinates.
		/// That is, the planar angle defining the initial ring geometry
		/// will only change by the degree of ring planarity.
		/// </remarks>
		[Category("Ring Coordinates"), Description("Indicates whether to use the secondary distance constraint.")]
		public bool UseSecondaryDistanceConstraint
		{
			get { return useSecondaryDistanceConstraint; }
			set { useSecondaryDistanceConstraint = value; }
		}

		/// <summary>
		/// Gets or sets whether to remove close v.d.W. contacts.
		/// </summary>
		/// <value>
		/// Type: <see cref="System.Boolean"/>. The default is true.
		/// </value>
		[Category("Ring Coordinates"), Description("Indicates whether to remove close v.d.W. contacts.")]
		public bool UseRemovalOfCloseContacts
		{
			get { return useRemovalOfCloseContacts; }
			set { useRemovalOfCloseContacts = value; }
		}

		/// <summary>
		/// Returns the method used for iterative calculation of Cartesian
		/// coordinates from generalized ring coordinates.
		/// </summary>
		/// <value>
		/// Type: <see cref="RingCoordinatesType"/>;
		/// read only property.
		/// </value>
		public override RingCoordinatesType RingCoordinatesType
		{
			get { return RingCoordinatesType.LinearIterative; }
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Returns the current value of a specified ring coordinate.
		/// </summary>
		/// <param name="index">Type: <see cref="System.Int32"/>.
		/// Specifies the zero-based index of a ring coordinate in the current
		/// position of a ring polygon.</param>
		/// <returns>Type: <see cref="System.Double"/>.
		/// Ring coordinate in a specific direction.
		/// <example>
		/// Generalized ring coordinates range from 0 to 1.
		/// </example>
		/// </returns>
		public override double GetRingCoordinate(int index)
		{
			return this.trParam[index];
		}

		/// <summary>
		/// Gets the two ring coordinate bounds for a specific ring coordinate.
		/// </summary>
		/// <param name="index"><para>Type: <see cref="System.Int32"/>.</para>
		/// <para>Specifies the zero-based index of element in the current position
		/// of a flexible ring.</para></param>
		/// <returns><para>Type: an array of two elements of type double.</para>
		/// <para>Lower and upper domain value of a generalized
		/// ring coordinate.</para>
		/// <example>
		/// For generalized ring coordinates, the lower and upper domain values
		/// is equal to [0, 1].
		/// </example></returns>
		public override double[] GetRingCoordinateDomain(int index)
		{
			// Every coordinate shares the same domain array; the index is not used and callers
			// receive the internal array itself.
			return this.ringCoordinateDomain;
		}

		/// <summary>
		/// Gets the total number of ring coordinates defining the current position of the ring.
		/// </summary>
		/// <value>
		/// <para>Type: integer; read only property.</para>
		/// <para>Number of ring coordinates of a flexible ring.</para>
		/// <example>
		/// The number of ring coordinates equals N-3.
		/// </example>
		/// </value>
		public override int CountRingCoordinates
		{
			get { return this.trParam.Length; }
		}

		public override void SetRingCoordinate(int index, double value)
		{
			// Written as negations so NaN is rejected too.
			if(!(value >= 0.0) || !(value <= 1.0))
				throw new ArgumentOutOfRangeException("value", "The value of a generalized ring coordinate must satisfy condition: q ϵ [0, 1]");

			this.trParam[index] = value;
		}

		/// <summary>
		/// Initializes the ring coordinates.
		/// </summary>
		/// <remarks>
		/// Each ring coordinate is set to the upper bound of its domain.
		/// </remarks>
		private void AssignRingCoordinateDefaults()
		{
			// All coordinates start at 1.0, the upper domain bound, which picks the positive
			// torsion half at its outer edge.
			for(int i = 0; i < trParam.Length; i++) trParam[i] = 1.0;
		}

		/// <summary>
		/// Gets the Cartesian coordinates of internal atoms of a ring vertices array
		/// and stores the results in the specified ring vertices array.
		/// </summary>
		/// <param name="ringVertices">Type: <see cref="System.Collections.Generic.IList<>"/> of
		/// type <see cref="Space3D.Point3D"/>.
		/// <para>Specifies an output array holding the transformed Cartesian coordinates
		/// of the initial polygon of ring vertices.</para></param>
		/// <exception cref="System.ArgumentNullException">The specified ring
		/// vertices array is null.</exception>
		/// <exception cref="System.ArgumentException">The size of the specified
		/// output array does not equal the ring size.</exception>
		/// <remarks>
		/// The specified output array must have enough capaticity to store the
		/// Cartesian coordinates of the ring vertices of all internal ring atoms.
		/// </remarks>
		public override void GetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			//Check ring atoms argument.
			if(ringVertices == null)
				throw new ArgumentNullException("ringVertices");
			if(ringVertices.Count != vertices.Length)
				throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "ringVertices");

			//Returns the Cartesian coordinates of the ring vertices.
			for(int i = 0; i < vertices.Length; i++)
				ringVertices[i].Set(vertices[i]);
		}
		/// <summary>
		/// Gets the Cartesian coordinates of internal atoms of a ring buffer
		/// and stores the results in the specified atoms array.
		/// </summary>
		/// <param name="atoms">Type: <see cref="System.Collections.Generic.IList<>"/> of
		/// type <see cref="Atom"/>.
		/// <para>Specifies an output array holding the transformed Cartesian coordinates
		/// of the ring vertices.</para></param>
		/// <exception cref="System.ArgumentNullException">The specified atoms
		///	array is null.</exception>
		/// <exception cref="ArgumentException">The size of the specified
		/// output array does not equal the ring size.</exception>
		/// <remarks>
		/// The specified output array must have enough capacity to store the
		/// Cartesian coordinates of the ring vertices of all internal ring atoms.
		/// </remarks>
		public override void GetCartesianCoordinates(IList<Atom> atoms)
		{
			//Check ring atoms argument.
			if(atoms == null)
				throw new ArgumentNullException("atoms");
			if(atoms.Count != vertices.Length)
				throw new ArgumentException("The size of the specified buffer for the ring atoms does not match the ring size", "atoms");

			//Returns the Cartesian coordinates of the ring vertices.
			for(int i = 0; i < vertices.Length; i++)
				atoms[i].Set(vertices[i]);
		}

		/// <summary>
		/// Sets the current Cartesian coordinates of the ring buffer by the
		/// coordinates contained within the specified ring vertices array,
		/// that must match the number of ring atoms of the cycloalkane ring.
		/// </summary>
		/// <param name="ringVertices">Type: array of <see cref="Space3D.Point3D"/>
		/// instances. Specifies an array of ring vertices holding the Cartesian
		/// coordinates of the current cycloalkane ring.</param>
		/// <exception cref="System.ArgumentNullException">The specified ring
		/// vertices array is null.</exception>
		/// <exception cref="System.ArgumentException">The number of elements
		/// in the specified ring vertices array does not match the ring size</exception>
		public override void SetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			//Check ring atoms argument.
			if(ringVertices == null)
				throw new ArgumentNullException("ringVertices");
			if(ringVertices.Count != vertices.Length)
				throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "ringVertices");

			//Sets the Cartesian coordinates of the ring vertices.
			for(int i = 0; i < vertices.Length; i++)
				vertices[i].Set(ringVertices[i]);
		}

		/// <summary>
		/// Sets the current Cartesian coordinates of the ring buffer by the
		/// coordinates contained within the specified ring atoms array,
		/// that must match the number of internal atoms of the ring.
		/// </summary>
		/// <param name="atoms">Type: array of <see cref="Atom"/> instances.
		/// Specifies an array of ring atoms containing the Cartesian coordinates
		/// of the current cycloalkane ring.</param>
		/// <exception cref="System.ArgumentNullException">The specified array
		/// of ring atoms is null.</exception>
		/// <exception cref="System.ArgumentException">The number of elements
		/// in the specified array of ring atoms does not match the ring size.</exception>
		public override void SetCartesianCoordinates(IList<Atom> atoms)
		{
			//Check ring atoms argument.
			if(atoms == null)
				throw new ArgumentNullException("atoms");
			if(atoms.Count != vertices.Length)
				throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "atoms");

			//Set coordinates of internal ring atoms on ring buffer.
			for(int i = 0; i < vertices.Length; i++)
				vertices[i].Set(atoms[i]);
		}

		/// <summary>
		/// Iterative calculation of Cartesian coordinates from generalized ring
		/// coordinates for the current ring position defining the ring geometry,
		/// starting at the second ring vertex and stopping at the last ring vertex,
		/// which results in a new buffered polygon of Cartesian coordinates.
		/// </summary>
		public override void CalculateCartesianCoordinates()
		{
			DoCalculateCartesianCoordinatesA();
		}

		/// <summary>
		/// Attempts to calculate the Cartesian coordinates from ring torsion parameters
		/// defining the ring vertices.
		/// </summary>
		private void DoCalculateCartesianCoordinatesA()
		{
			// Assign Cartesian coordinates of the initial ring V1 and V2.
			vertices[0].Set(Vector3D.Null);
			vertices[1].Set(beta[0], 0, 0);

			// Assign Cartesian coordinates of the initial ring V3.
			vertices[2].Set(beta[1], 0, 0);
			vertices[2].Invert();
			// Rotating the reversed bond V2→V1 by -α1 gives the bond V2→V3 at angle α1 to the
			// first bond.
			vertices[2].Rotate(CartesianAxis3D.Z, -alpha[1]);
			vertices[2].Add(vertices[1]);

			// Iterative calculation of Cartesian coordinates for flexible rings.
			int N = RingSize;
			for (int n = 3; n < N; n++)
			{
				// Get local coordinates.
				Vector3D[] vE = new Vector3D[3] { new Vector3D(), new Vector3D(), new Vector3D() };
				// h is true when Vn-2, Vn-1 and V1 are collinear; then no torsion limit is derived
				// and the full range ±π is used.
				bool h = !GetLocalCoordinateSystem(n, 0, ref vE, true);
				CartesianSystem3D cs1 = new CartesianSystem3D();
				cs1.SetupFromXYZAxes(vE[0], vE[1], vE[2]);
				Vector3D v1 = new Vector3D(0, 0, -beta[n-1]);
				v1.Rotate(CartesianAxis3D.Y, -alpha[n-1]);

				// Calculate primary torsional ranges for data blocks with single
				// VSEPR at Vn-3 and Vn-2.
				double dc;
				if( h )
				{
					dc = Math.PI;
				}
				else
				{
					// Calculate the position of the current ring vertex Vn-2,
					// which can be done already before considerung bond length Vn-1
					// to Vn.
					int X = N / 2 - 1;
					if( n + 1 > X ) // Lower range [Math.PI, -Math.PI[.
					{
						// Get vector V(n-1)-#(n-2) and transform it to local system.
						Vector3D vR = new Vector3D(vertices[n-1]);
						vR.Invert();
						cs1.TransformTo(CartesianSystem3D.World, vR);

						// Calculate the primary torsional range.
						int validConstraintFlag = -1;
						double dMaxA = dMax[n];
						if( useSecondaryDistanceConstraint )
						{
							if( n < N-1 )
							{
								// The secondary limit only tightens the primary one; a
								// non-positive value means no valid triangle and is ignored.
								double dMaxB = CalcSecondaryDistanceConstraint(n, vR.Length);
								if( dMaxB > 0 )
								{
									if( dMaxB < dMaxA )
										dMaxA = dMaxB;
								}
							}
						}
						dc = CalcTorsionConstraint(vR, v1, dMaxA, true, out validConstraintFlag);
						if( validConstraintFlag == VALID_CONSTRAINT )
							dc = (dc - 1e-6);
					} // Eof range.
					else dc = Math.PI;
				} // Eof second primary torsional range.

				// Calculate ranges for un-ordered returned torsional angles.
				// Un-ordered ranges are denoted τ* and τ+*.
				double[] tauMin = { -dc, 0 };
				double[] tauMax = { 0, dc };

				// Remove close contacts if enabled.
				if( useRemovalOfCloseContacts )
				{
					bool firstConstraintActive = false;
					if( firstConstraintActive == false )
					{
						// Only vertices V1 to Vn-3 are tested, and the loop stops at the first one
						// giving a valid constraint.
						for(int k = 0; k < n-3; k++)
						{
							Vector3D[] vEk = new Vector3D[3] { new Vector3D(), new Vector3D(), new Vector3D() };
							bool g = GetLocalCoordinateSystem(n, k, ref vEk, false);
							if( g )
							{
								CartesianSystem3D lsk = new CartesianSystem3D();
								lsk.SetupFromXYZAxes(vEk[0], vEk[1], vEk[2]);

								Vector3D vCk = new Vector3D();
								vCk.SetToDifference(vertices[n-1], vertices[k]);
								vCk.Invert();
								lsk.TransformTo(CartesianSystem3D.World, vCk);

								// Calculate the primary torsional range.
								int validConstraintFlag = -1;
								// 3.4 is the minimum contact distance passed as a lower bound
								// (distConstraintIsMax false).
								double rA = 3.4;
								double dCk = CalcTorsionConstraint(vCk, v1, rA, false, out validConstraintFlag);
								if( validConstraintFlag == VALID_CONSTRAINT )
								{
									// dVk measures how the k-th local frame is turned against the
									// primary frame so the contact range can be expressed in
									// primary-frame torsions; the sign is flipped when the normals
									// point opposite ways.
									double dVk = vE[0].GetInternalAngle(vEk[0]);
									Vector3D vNV1V1k = new Vector3D();
									vNV1V1k.SetToVectorProduct(vE[0], vEk[0]);
									vNV1V1k.Normalize();
									vNV1V1k.Add(vE[2]);
									if( vNV1V1k.Length < 1 )
										dVk = MathExt.GetNormalizedAngle(-dVk);

									double d1 = MathExt.GetNormalizedAngle(-dCk) + dVk;
									double d2 = d1 + 2*dCk;
									d1 = MathExt.GetSignedAngle(d1);
									d2 = MathExt.GetSignedAngle(d2);

									// Equalize old range with the new one.
									EqualizeTorsionalConstraints(-dc, dc, d1, d2, ref tauMin, ref tauMax);
									firstConstraintActive = true;
									break;
								} // Eof valid constraint.
							}
						} // Eof range.
					} // Eof constraint.
				} // Eof close contacts.

				// Set up selecting and sign of final ring torsion angle.
				int selector = (trParam[n-3] < 0.5)? NEG : POS;
				double range = (selector == NEG)? 2 * trParam[n-3] : 2 * (trParam[n-3] - 0.5);

				// Calculate the ring torsion angle.
				double dResult = 0;
				// For the last two vertices the torsion is pinned to the outer edge of the chosen
				// half, -dc or +dc, so only the sign of q matters there.
				if( n < N-2 )
					dResult = tauMin[selector] + range * (tauMax[selector] - tauMin[selector]);
				else  // n = N-2 (with sign alteration during last polygon flap.
					dResult = (selector == NEG)? tauMin[0] : tauMax[1];

				// Calculate the final position of the current ring vertex Vn.
				v1.Rotate(CartesianAxis3D.Z, dResult);

				// Final actions.
				CartesianSystem3D.World.TransformTo(cs1, v1);
				v1.Add(vertices[n-1]);
				vertices[n].Set(v1);
			} // Eof flexible ring iteration.
		} // Eof method.

		public void DoCalculateCartesianCoordinatesB()
		{
			// Assign Cartesian coordinates of the initial ring V1 and V2.
			vertices[0].Set(Vector3D.Null);
			vertices[1].Set(beta[0], 0, 0);

			// Assign Cartesian coordinates of the initial ring V3.
			vertices[2].Set(beta[1], 0, 0);
			vertices[2].Invert();
			vertices[2].Rotate(CartesianAxis3D.Z, -alpha[1]);
			vertices[2].Add(vertices[1]);

			// Iterative calculation of Cartesian coordinates for flexible rings.
			int N = RingSize;
			int X = N/2 - 1;
			for (int n = 3; n < N; n++)
			{
				// Get local coordinates.
				Vector3D[] vE = new Vector3D[3] { new Vector3D(), new Vector3D(), new Vector3D() };
				bool h = !GetLocalCoordinateSystem(n, 0, ref vE, true);
				CartesianSystem3D cs1 = new CartesianSystem3D();
				cs1.SetupFromXYZAxes(vE[0], vE[1], vE[2]);
				Vector3D v1 = new Vector3D(0, 0, -beta[n-1]);
				v1.Rotate(CartesianAxis3D.Y, -alpha[n-1]);

				// Calculate primary torsional ranges for data blocks with single
				// VSEPR at Vn-3 and Vn-2.
				double dc;
				if( !h )
				{
					// Calculate the position of the current ring vertex Vn-2,
					// which can be done already before considerung bond length Vn-1
					// to Vn.
					if( n + 1 > X ) // Lower range [Math.PI, -Math.PI[.
					{
						// Get vector V(n-1)-#(n-2) and transform it to local system.
						Vector3D vR = new Vector3D(vertices[n-1]);
						vR.Invert();
						cs1.TransformTo(CartesianSystem3D.World, vR);

						// Calculate the primary torsional range.
						int validConstraintFlag = -1;
						double dMaxA = dMax[n];
						if( useSecondaryDistanceConstraint )
						{
							if( n < N-1 )
							{
								double dMaxB = CalcSecondaryDistanceConstraint(n, vR.Length);
								if( dMaxB > 0 )
								{
									if( dMaxB < dMaxA )
										dMaxA = dMaxB;
								}
							}
						}
						dc = CalcTorsionConstraint(vR, v1, dMaxA, true, out validConstraintFlag);
						if( validConstraintFlag == VALID_CONSTRAINT )
							dc = (dc - 1e-6);
					} // Eof range.
					else dc = Math.PI;
				} // Eof first two primary torsional ranges.
				else
				{
					dc = Math.PI;
				} // Eof second primary torsional range.

				// Calculate ranges for un-ordered returned torsional angles.
				// Un-ordered ranges are denoted τ* and τ+*.
				double[] tauMin = { -dc, 0 };
				double[] tauMax = { 0, dc };

				// Set up selecting and sign of final ring torsion angle.
				int selector = (trParam[n-3] < 0.5)? NEG : POS;
				double range = (selector == NEG)? 2 * trParam[n-3] : 2 * (trParam[n-3] - 0.5);

				// Calculate the ring torsion angle.
				double dResult = 0;
				if( n < N-2 )
					dResult = tauMin[selector] + range * (tauMax[selector] - tauMin[selector]);
				else  // n = N-2 (with sign alteration during last polygon flap.
					dResult = (selector == NEG)? tauMin[0] : tauMax[1];

				// Calculate the final position of the current ring vertex Vn.
				v1.Rotate(CartesianAxis3D.Z, dResult);

				// Final actions.
				CartesianSystem3D.World.TransformTo(cs1, v1);
				v1.Add(vertices[n-1]);
				vertices[n].Set(v1);
			} // Eof flexible ring iteration.
		} // Eof method.
		private void DoCalculateCartesianCoordinatesC()
		{
			// Assign Cartesian coordinates of the initial ring V1 and V2.
			vertices[0].Set(Vector3D.Null);
			vertices[1].Set(beta[0], 0, 0);

			// Assign Cartesian coordinates of the initial ring V3.
			vertices[2].Set(vertices[1]);
			vertices[2].Invert();
			vertices[2].Rotate(CartesianAxis3D.Z, -alpha[1]);
			vertices[2].Add(vertices[1]);

			// Iterative calculation of Cartesian coordinates for flexible rings.
			int N = RingSize;
			// X is N/2 rounded down, e.g. N = 7 gives 3, N = 8 gives 4.
			int X = (N%2 > 0)? (N-1)/2 : N/2;
			for (int n = 3; n < N; n++)
			{
				int i = n + 1;
				bool lowerRange = (i > X);

				// Get primary torsion range denoting the distance
				// between Vn and Vn-2 via a bond length βn-1 and an angle αn-1.
				 Vector3D v1 = new Vector3D(0, 0, -beta[n-1]);
				 v1.Rotate(CartesianAxis3D.Y, -alpha[n-1]);
				double dB;

				// Calculate primary torsional ranges for data blocks B1 and B2
				// with single VSEPR at Vn-3.
				double dPhi = 0.0;
				if( lowerRange )
				{
					// Calculate primary torsional ranges for data block B2
					// with VSEPRs at Vn-2 and Vn-3.
					// For Cn(2) point group symmetry we must consider Vn-3 to determine dPhi.
					Vector3D[] vE = new Vector3D[3] { new Vector3D(), new Vector3D(), new Vector3D() };
					bool noConstraint = !GetLocalCoordinateSystem(n, 0, ref vE, true);
					if( noConstraint )
					{
						dB = Math.PI;
					}
					else
					{
						// Get transformation to local system.
						CartesianSystem3D cs1 = new CartesianSystem3D();
						cs1.SetupFromXYZAxes(vE[0], vE[1], vE[2]);

						// Get vector V(n-1)-#(n-2) and transform it to local system.
						Vector3D vR = new Vector3D(vertices[n-1]);
						vR.Invert();
						cs1.TransformTo(CartesianSystem3D.World, vR);

						// Calculate the primary torsional range.
						int validConstraintFlag = -1;
						double dMaxR = dMax[n];
						if( useSecondaryDistanceConstraint )
						{
							if( n < N-1 )
							{
								double dMaxB = CalcSecondaryDistanceConstraint(n, vR.Length);
								if( dMaxB > 0 )
								{
									if( dMaxB < dMaxR )
										dMaxR = dMaxB;
								}
							}
						}
						dB = CalcTorsionConstraint(vR, v1, dMaxR, true, out validConstraintFlag);
						if( validConstraintFlag != NO_CONSTRAINT )
						{
							Vector3D vC = new Vector3D();
							vC.SetToDifference(vertices[n-3], vertices[n-2]);
							cs1.TransformTo(CartesianSystem3D.World, vC);
							vC.Z = 0;

							// dPhi is the signed in-plane angle of Vn-3 about the local X axis,
							// added so the flipped block is measured from Vn-3's direction.
							dPhi = (vC.Y < 0)? vC.GetInternalAngle(Vector3D.Ex) : -vC.GetInternalAngle(Vector3D.Ex);
						}
					} // Eof noConstraint.
				}
				else
				{
					dB = Math.PI;
				} // Eof lower range.

				// Calculate primary torsional range for data block Dn.
				Vector3D[] vE2 = new Vector3D[3] { new Vector3D(), new Vector3D(), new Vector3D()};
				GetLocalCoordinateSystem(n, n-3, ref vE2, true);
				CartesianSystem3D cs2 = new CartesianSystem3D();
				cs2.SetupFromXYZAxes(vE2[0], vE2[1], vE2[2]);
				double dMinA = -Math.PI;
				double dMaxA = Math.PI;
				// q maps linearly onto the full circle: q = 0 gives -π, q = 0.5 gives 0, q = 1
				// gives π.
				double dD = dMinA + trParam[n-3] * Math.Abs(dMaxA - dMinA);
				Vector3D v2 = new Vector3D(v1);
				v2.Rotate(CartesianAxis3D.Z, dD);
				CartesianSystem3D.World.TransformTo(cs2, v2);
				v2.Add(vertices[n-1]);

				// Check for successful Cartesian projection of the data block B3.
				double dVn = v2.Length;
				// The trial position is kept when its distance from the origin V1 is within 10 %
				// of dMax[n]; otherwise the torsion is redrawn from the narrower range ±dB.
				if( dVn <= dMax[n] * 1.1 )
				{
					vertices[n].Set(v2); // OK
					continue;
				}

				// Flip data block B3.
				dMinA = -dB;
				dMaxA = dB;
				dD = dMinA + trParam[n-3] * Math.Abs(dMaxA - dMinA);
				// v1 was not rotated by the trial dD, so rotating it now starts from the same
				// untwisted bond.
				v1.Rotate(CartesianAxis3D.Z, dD);
				v1.Rotate(CartesianAxis3D.Z, dPhi);
				CartesianSystem3D.World.TransformTo(cs2, v1);
				v1.Add(vertices[n-1]);
				vertices[n].Set(v1);
			}
		}

		/// <summary>
		/// Calculates the primary distance constraints.
		/// </summary>
		private void CalcPrimaryDistanceConstraints()
		{
			// All calculations are based on a linear polygon chain ending
			// at the specified start position, which is the position in front
			// of bond βN, that is position (vN-1, vN, vN+1).
			int N = RingSize;
			// The chain is unfolded in the XY plane starting from bond βN, alternating the sign of
			// each bond angle so the chain zigzags; dMax[i] is then the planar end-to-end length
			// reached before adding bond i-1.
			Vector3D v = new Vector3D(this.beta[N-1], 0, 0);
			Vector3D vn = new Vector3D(v);

			// Calculate the corresponding vectors.
			int selector = 0;
			for(int i = N-1; i > 0; i--)
			{
				// ith constraint with i in [2, N-1] is the distance between
				// two vertices vi-2 and vi.
				dMax[i] = v.Length;
				vn.Normalize();
				vn.Invert();
				vn.Stretch(this.beta[i-1]);
				// Alternating sign keeps the chain extended (trans-like), which yields the largest
				// distances for the constraints.
				double alpha = (selector % 2 > 0)? this.alpha[i] : -this.alpha[i];
				vn.Rotate(CartesianAxis3D.Z, alpha);
				v.Add(vn);

				selector ++;
			}
		}

		/// <summary>
		/// Calculates the secondary distance constraint.
		/// </summary>
		/// <returns>Type: Double.
		/// The distance constraint Rmax between atom vk-2 and vk+1.</returns>
		/// <remarks>
		/// The secondary distance constraint is calculated only, if the main
		/// distance constraint to be checked is a maximum.
		/// <seealso cref="CalcPrimaryDistanceConstraints"/>
		/// </remarks>
		private double CalcSecondaryDistanceConstraint(int n, double dR1)
		{
			double dResult = -1;

			double dR2 = dR1; // Distance constraint Rmax to be checked.
			// c is the Vn-1 to Vn+1 distance across angle αn; the triangle with dMax[n+1] and dR2
			// then fixes the largest allowed distance, and -1 is returned when no such triangle
			// exists.
			double c = Triangle.CalcSideC(beta[n-1], beta[n], alpha[n]);
			if( Triangle.IsValidTriangle(c, dMax[n+1], dR2) )
			{
				double a = Triangle.CalcBeta(c, dMax[n+1], dR2);
				// Requires n+1 < N, which callers ensure with the n < N-1 check.
				double b = Triangle.CalcBeta(beta[n-1], beta[n], c);
				double d = a + b;
				dResult = Triangle.CalcSideB(beta[n-1], dR2, d);
			}

			return dResult;
		}

		/// <summary>
		/// Calculates the torsion ranges for local coordinate systems
		/// of data block B2 and B3.
		/// </summary>
		private double CalcTorsionConstraint(Vector3D vR, Vector3D vBn, double aDistanceConstraint, bool distConstraintIsMax, out int result)
		{
			double dResult = 0.0;
			result = NO_CONSTRAINT;

			double a = vR.X;                //d1
			double b = vR.Y;                //d2
			double c = vR.Z;                //dChk
			double d = vBn.X;    //dBn.x
			double e = vBn.Z;    //dBn.z

			// The formula assumes vR lies in the local XZ half-plane with x ≥ 0; any other
			// orientation is reported as invalid and 0 is returned.
			if( a < 0 )
			{
				string message = "Cannot calc torsion range with negative x-component: IterativeRingCoordinates3D.CalcTorsionRange";
				Debug.WriteLine(message);
				result = INVALID_CONSTRAINT;
				return dResult;
			}
			if( Math.Abs(b) > 1e-7 )
			{
				string message = "Cannot calc torsion range with non zero y-component IterativeRingCoordinates3D.CalcTorsionRange";
				Debug.WriteLine(message);
				result = INVALID_CONSTRAINT;
				return dResult;
			}

			// With vR = (a, 0, c) and the bond vector rotated by τ about Z, the squared distance
			// is f1 - 2ad·cos τ; g and h are its values at τ = π and τ = 0.
			double f1 = (a*a)+(c*c)+(d*d)+(e*e)-((2)*c*e);
			double g = Math.Sqrt(f1+((2)*a*d));
			double h = Math.Sqrt(f1-((2)*a*d));
			// Only when the constraint lies between the shortest (h) and longest (g) reachable
			// distance does an angle exist; acos then gives the torsion where the distance equals
			// the constraint exactly.
			if( aDistanceConstraint >= h && aDistanceConstraint <= g )
			{
				// Example: f1 = 10, a·d = 2, constraint 3 gives cos τ = (10 - 9) / 4 = 0.25, so τ
				// ≈ 1.318 rad.
				double dCos = ((f1)-(aDistanceConstraint*aDistanceConstraint))/((2)*a*d);
				dResult = Math.Acos(dCos);
				result = VALID_CONSTRAINT;
			}
			else
			{
				// A maximum that is never reached leaves the full range π open; a minimum that is
				// always exceeded leaves nothing to exclude, so the flags swap with
				// distConstraintIsMax.
				if(g < aDistanceConstraint)
				{
					dResult = Math.PI;
					result = (distConstraintIsMax)? NO_CONSTRAINT : INVALID_CONSTRAINT;
				}
				// Checked after the g test, so if both apply this later result wins.
				if(h > aDistanceConstraint)
				{
					dResult = 0.0;
					result = (distConstraintIsMax)? INVALID_CONSTRAINT : NO_CONSTRAINT;
				}
			}

			return dResult;
		}

		private void EqualizeTorsionalConstraints(double TauDCMinN, double TauDCMaxP, double TauCCMinStar, double TauCCMaxStar, ref double[] TauMin, ref double[] TauMax)
		{
			// Each of the four blocks handles one sign combination of the contact range ends; the
			// overlapping part is cut out of the distance-constraint halves [-dc, 0] and [0, dc].
			if( TauCCMinStar >= 0 && TauCCMinStar <= Math.PI &&
				TauCCMaxStar >= 0 && TauCCMaxStar <= Math.PI )
			{
				if( TauCCMinStar >= TauDCMaxP )
				{
					TauMin[0] = TauDCMinN;
					TauMax[0] = 0;

					TauMin[1] = 0;
					TauMax[1] = TauDCMaxP;
				}
				else
				{
					if( TauCCMaxStar >= TauDCMaxP )
					{
						TauMin[0] = TauDCMinN;
						TauMax[0] = 0;

						TauMin[1] = 0;
						TauMax[1] = TauCCMinStar;
					}
					else
					{
						TauMin[0] = TauDCMinN;
						TauMax[0] = TauCCMinStar;

						TauMin[1] = TauCCMaxStar;
						TauMax[1] = TauDCMaxP;
					}
				}
			}

			if( TauCCMinStar <= 0 && TauCCMinStar >= -Math.PI &&
				TauCCMaxStar <= 0 && TauCCMaxStar >= -Math.PI )
			{
				if( TauCCMaxStar <= TauDCMinN )
				{
					TauMin[0] = TauDCMinN;
					TauMax[0] = 0;

					TauMin[1] = 0;
					TauMax[1] = TauDCMaxP;
				}
				else
				{
					if( TauCCMinStar <= TauDCMinN )
					{
						TauMin[0] = TauCCMaxStar;
						TauMax[0] = 0;

						TauMin[1] = 0;
						TauMax[1] = TauDCMaxP;
					}
					else
					{
						TauMin[0] = TauDCMinN;
						TauMax[0] = TauCCMinStar;

						TauMin[1] = TauCCMaxStar;
						TauMax[1] = TauDCMaxP;
					}
				}
			}

			if( TauCCMinStar <= 0 && TauCCMinStar >= -Math.PI &&
				TauCCMaxStar >=0 && TauCCMaxStar <= Math.PI )
			{
				if( TauCCMaxStar >= TauDCMaxP )
					TauMax[1] = TauMin[1] = TauDCMaxP;
				else
				{
					TauMin[1] = TauCCMaxStar;
					TauMax[1] = TauDCMaxP;
				}

				if( TauCCMinStar <= TauDCMinN )
					TauMax[0] = TauMin[0] = TauDCMinN;
				else
				{
					TauMin[0] = TauDCMinN;
					TauMax[0] = TauCCMinStar;
				}
			}

			if( TauCCMinStar >= 0 && TauCCMinStar <= Math.PI &&
				TauCCMaxStar <= 0 && TauCCMaxStar >= -Math.PI )
			{
				if( TauCCMinStar >= TauDCMaxP )
				{
					TauMin[1] = 0;
					TauMax[1] = TauDCMaxP;
				}
				else
				{
					TauMin[1] = 0;
					TauMax[1] = TauCCMinStar;
				}

				if( TauCCMaxStar <= TauDCMinN )
				{
					TauMin[0] = TauDCMinN;
					TauMax[0] = 0;
				}
				else
				{
					TauMin[0] = TauCCMaxStar;
					TauMax[0] = 0;
				}
			}
		}

		private bool GetLocalCoordinateSystem(int n, int k, ref Vector3D[] vE, bool calcAlternative)
		{
			bool result = false;

			Vector3D v1 = new Vector3D();
			v1.SetToDifference(vertices[n-1], vertices[k]);

			Vector3D v2 = new Vector3D();
			v2.SetToDifference(vertices[n-2], vertices[k]);

			vE[2].SetToDifference(v1, v2);
			vE[2].Normalize();
			v1.Invert();
			v1.Normalize();
			Vector3D v3 = new Vector3D();
			v3.SetToSum(vE[2], v1);
			double len = v3.Length;
			// A sum length near 0 or near 2 means the unit vector Vn-1→Vn-2 is parallel to the
			// reversed unit vector to Vn-1, so the three points are collinear and the cross
			// product cannot define an axis; the method then returns false.
			if( len < 1e-6 || len > 1.999999 )
			{
				if( calcAlternative )
				{
					// Fallback frame: an axis perpendicular to vE[2] is built from its spherical
					// angles, so callers passing calcAlternative still get an orthonormal frame
					// even though false is returned.
					Spherics3D sph = vE[2].GetSpherics();
					vE[0].Set(Vector3D.Ez);
					vE[0].Rotate(CartesianAxis3D.Y, sph.Theta+(Math.PI/2));
					vE[0].Rotate(CartesianAxis3D.Z, sph.Phi);
					vE[1].SetToVectorProduct(vE[2], vE[0]);
					vE[1].Normalize();
				}
				result = false;
			}
			else
			{
				// vE[1] is normal to the plane through Vk, Vn-2 and Vn-1; vE[0] completes a
				// right-handed frame with vE[2] along the bond Vn-2→Vn-1.
				vE[1].SetToVectorProduct(vE[2], v1);
				vE[1].Normalize();
				vE[0].SetToVectorProduct(vE[1], vE[2]);
				vE[0].Normalize();
				result = true;
			}

			return result;
		}


		#endregion // Methods
	}
}
