using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using Base;
using Mathematics;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	/// <summary>
	/// Supplies AMBER parameters looked up by atom type. Anything missing from the loaded tables is
	/// derived from hybridization and element rules and then cached under the forward key.
	/// LoadAtomTypes must run before any other Load or Find call, because every key is built from
	/// the atomTypes indices.
	/// </summary>
	public class AmberParams: IForceFieldParamProvider
	{
		// Creates AMBER force field parameters. Since AMBER provides only few params, the remaining params will be calculated by default rules.
		// r0 = ri + rj + rij
		// where
		//  ri  = covalent radius of i'th atom.

		public AmberParams()
		{
		}

		// Default general atom type
		public static string DefaultAtomType
		{
			get { return "**"; }
		}


		public BondStretchParam FindBondStretchParam( Bond bond )
		{
			if ( bond == null )
			{
				throw new ArgumentNullException( "bond" );
			}

			BondStretchParam param = null;

			// The first pass tries A-B and the second tries B-A. The loop breaks on the first hit,
			// so a forward entry wins over a reversed one.
			for ( int k = 0; k < 2; k++ )
			{

				int paramIndex = CalcBondStretchParamIndex( bond.AtomA.MechanicsType, bond.AtomB.MechanicsType, k == 1 );

				if ( bondStretchParams.TryGetValue( paramIndex, out param ) )
				{
					break;
				}

			}

			// On a miss, a default is created and stored under the forward key only, unless an
			// atom has the general type. The next lookup finds it on the first pass.
			// CreateDefaultParam throws for bond types other than single, double, triple and
			// aromatic, so nothing is cached in that case.
			if ( param == null )
			{

				// Create default parameters

				param = CreateDefaultParam( bond );

				if ( param != null && !ContainsDefaultAtomType( bond.AtomA.MechanicsType, bond.AtomB.MechanicsType ) )
				{
					int paramIndex = CalcBondStretchParamIndex( bond.AtomA.MechanicsType, bond.AtomB.MechanicsType, false );
					bondStretchParams.Add( paramIndex, param );
				}
			}

			return param;
		}


		public AngleBendParam FindAngleBendParam( BondAngle bondAngle )
		{
			if ( bondAngle == null )
			{
				throw new ArgumentNullException( "bondAngle" );
			}

			AngleBendParam param = null;

			for ( int k = 0; k < 2; k++ )
			{

				int paramIndex = CalcAngleBendParamIndex
					(bondAngle.AtomA.MechanicsType, bondAngle.AtomB.MechanicsType, bondAngle.AtomC.MechanicsType, k == 1);

				if ( angleBendParams.TryGetValue( paramIndex, out param ) )
				{
					break;
				}

			}

			// Default angles are cached under the forward A-B-C key. If the centre atom's
			// hybridization is not sp, sp2, sp25 or sp3, CreateDefaultParam throws and nothing is
			// cached.
			if ( param == null )
			{

				// Create default parameters

				param = CreateDefaultParam( bondAngle );

				if ( param != null && !ContainsDefaultAtomType( bondAngle.AtomA.MechanicsType, bondAngle.AtomB.MechanicsType, bondAngle.AtomC.MechanicsType ) )
				{
					int paramIndex = CalcAngleBendParamIndex
						(bondAngle.AtomA.MechanicsType, bondAngle.AtomB.MechanicsType, bondAngle.AtomC.MechanicsType, false);
					angleBendParams.Add( paramIndex, param );
				}
			}

			return param;
		}

		public IList<TorsionalParam> FindTorsionalParams( BondTorsion bondTorsion )
		{
			if ( bondTorsion == null )
			{
				throw new ArgumentNullException( "bondTorsion" );
			}

			IList<TorsionalParam> paramSet = null;

			// Search for parameters with the current atom types...

			for ( int k = 0; k < 2; k++ )
			{
				List<TorsionalParam> paramSetTemp = null;

				int paramIndex = CalcTorsionalParamIndex
					(bondTorsion.AtomA.MechanicsType, bondTorsion.AtomB.MechanicsType, bondTorsion.AtomC.MechanicsType, bondTorsion.AtomD.MechanicsType, k == 1);

				if ( torsionalParams.TryGetValue( paramIndex, out paramSetTemp ) )
				{
					paramSet = paramSetTemp;
					break;
				}
			}

			// Search for parameters with the wildcard atom types...
			// **  Xi  Xj  **

			if ( paramSet == null )
			{
				for ( int k = 0; k < 2; k++ )
				{
					List<TorsionalParam> paramSetTemp = null;

					int paramIndex = CalcTorsionalParamIndex(DefaultAtomType, bondTorsion.AtomB.MechanicsType, bondTorsion.AtomC.MechanicsType, DefaultAtomType, k == 1);

					if ( torsionalParams.TryGetValue( paramIndex, out paramSetTemp ) )
					{
						paramSet = paramSetTemp;
						break;
					}
				}
			}

			// The default set can be empty, as for a triple bond or an unhandled bond type. It is
			// still cached, so later lookups return the same empty list instead of warning again.
			if ( paramSet == null )
			{

				// Create default parameters

				paramSet = CreateDefaultParams( bondTorsion );

				// Create a new parameter set in the dictionary with the current atom types

				if ( paramSet != null && !ContainsDefaultAtomType( bondTorsion.AtomA.MechanicsType, bondTorsion.AtomB.MechanicsType,
					bondTorsion.AtomC.MechanicsType, bondTorsion.AtomD.MechanicsType ) )
				{
					int paramIndex = CalcTorsionalParamIndex
						(bondTorsion.AtomA.MechanicsType, bondTorsion.AtomB.MechanicsType, bondTorsion.AtomC.MechanicsType, bondTorsion.AtomD.MechanicsType, false);
					// The cast works because CreateDefaultParams always returns a
					// List<TorsionalParam>. If that return type changed, the cast would give null
					// and a null list would be cached.
					torsionalParams.Add( paramIndex, paramSet as List<TorsionalParam> );
				}
			}

			return paramSet;
		}

		public VanDerWaalsParam FindVanDerWaalsParam( Atom atom )
		{
			// The cast to object forces a reference comparison, in case Atom overloads ==.
			if ( ( object ) atom == null )
			{
				throw new ArgumentNullException( "atom" );
			}

			VanDerWaalsParam param = null;

			int paramIndex = CalcVanDerWaalsParamIndex( atom.MechanicsType );
			// A miss here leaves param null, which then triggers the default branch below.
			vanDerWaalsParams.TryGetValue( paramIndex, out param);

			if ( param == null )
			{

				// Create default parameters

				param = CreateDefaultParam( atom );

				if ( param != null && !ContainsDefaultAtomType( atom.MechanicsType ) )
				{
					paramIndex = CalcVanDerWaalsParamIndex( atom.MechanicsType );
					vanDerWaalsParams.Add( paramIndex, param );
				}
			}

			return param;
		}


		/// <summary>
		/// The first line of the file is read and discarded as a header. After that, the first
		/// token of each line is an atom type, and types are numbered from 0 in file order. A
		/// duplicate type makes Add throw ArgumentException. Calling this method a second time also
		/// throws, when it tries to add "**" again.
		/// </summary>
		public void LoadAtomTypes( string path )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			if ( !File.Exists( path ) )
			{
				throw new FileNotFoundException( "The specified file of AMBER atom types does not exist", path );
			}

			// Parse the PCK file
			using ( StreamReader reader = new StreamReader( path ) )
			{

				TextFileTokenizer tokenizer = new TextFileTokenizer( reader );

				tokenizer.ReadNextLine();

				int atomTypeIndex = 0;

				while ( tokenizer.ReadNextLine() )
				{

					tokenizer.ReadNextToken();
					string atomType = tokenizer.Token;

					// Cache atom types
					atomTypes.Add(atomType, atomTypeIndex++);
				}
			}

			// The wildcard gets the last index, equal to the number of file types. It has to stay
			// below 256 to fit the 8-bit key fields.
			atomTypes.Add(AmberParams.DefaultAtomType, atomTypes.Count ); // for general types
		}

		/// <summary>
		/// Skips the header line. Each remaining line holds typeA typeB forceConstant eqDistance. A
		/// duplicate pair, or an atom type not loaded, is reported and then rethrown as
		/// OperationFailedException, which aborts the rest of the file.
		/// </summary>
		public void LoadBondStretchParams( string path )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			if ( !File.Exists( path ) )
			{
				throw new FileNotFoundException( "The specified file of AMBER bond stretching parameters does not exist", path );
			}

			// Parse the PCK file
			using ( StreamReader reader = new StreamReader( path ) )
			{

				TextFileTokenizer tokenizer = new TextFileTokenizer( reader );

				tokenizer.ReadNextLine();

				while ( tokenizer.ReadNextLine() )
				{

					tokenizer.ReadNextToken();
					string atomTypeA = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeB = tokenizer.Token;

					tokenizer.ReadNextToken();
					double forceConstant = tokenizer.TokenAsDouble;

					tokenizer.ReadNextToken();
					double eqDistance = tokenizer.TokenAsDouble;

					BondStretchParam bondStretchParam = new BondStretchParam( atomTypeA, atomTypeB, forceConstant, eqDistance );

					try
					{
						// Cache bond stretch parameters
						int paramIndex = CalcBondStretchParamIndex( atomTypeA, atomTypeB, false );
						bondStretchParams.Add( paramIndex, bondStretchParam );
					}
					catch ( Exception ex )
					{

						string message = "Bond stretch parameter [" + atomTypeA + " " + atomTypeB + "] caused error: " + ex.Message;
						MessageHandler.Error( message, string.Empty, false );
						throw new OperationFailedException( message );
					}
				}
			}
		}

		/// <summary>
		/// Skips the header line. Each line holds three types, a force constant and an angle in
		/// degrees. The angle is stored in radians, so 120 becomes about 2.0944.
		/// </summary>
		public void LoadAngleBendParams( string path )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			if ( !File.Exists( path ) )
			{
				throw new FileNotFoundException( "The specified file of AMBER angle bending parameters does not exist", path );
			}

			// Parse the PCK file
			using ( StreamReader reader = new StreamReader( path ) )
			{

				TextFileTokenizer tokenizer = new TextFileTokenizer( reader );

				tokenizer.ReadNextLine();

				while ( tokenizer.ReadNextLine() )
				{

					tokenizer.ReadNextToken();
					string atomTypeA = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeB = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeC = tokenizer.Token;

					tokenizer.ReadNextToken();
					double forceConstant = tokenizer.TokenAsDouble;

					tokenizer.ReadNextToken();
					double eqAngle = tokenizer.TokenAsDouble;

					// Convert [Degree] to [Radian] unit
					eqAngle = MathExt.ToRadians( eqAngle );

					AngleBendParam angleBendParam = new AngleBendParam( atomTypeA, atomTypeB, atomTypeC, forceConstant, eqAngle );

					try
					{
						// Cache angle bend parameters
						int paramIndex = CalcAngleBendParamIndex( atomTypeA, atomTypeB, atomTypeC, false );
						angleBendParams.Add( paramIndex, angleBendParam );
					}
					catch ( Exception ex )
					{

						string message = "Angle bend parameter [" + atomTypeA + " " + atomTypeB + " " + atomTypeC + "] caused error: " + ex.Message;
						MessageHandler.Error( message, string.Empty, false );
						throw new OperationFailedException( message );
					}
				}
			}
		}

		/// <summary>
		/// Skips the header line. Each line holds four types followed by forceConstant,
		/// negativeAmplitude, phase in degrees, and frequency. Lines with the same quadruple in the
		/// same order are collected into one list, one term per line. A second line written in
		/// reversed order gets its own key and does not join the list.
		/// </summary>
		public void LoadTorsionalParams( string path )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			if ( !File.Exists( path ) )
			{
				throw new FileNotFoundException( "The specified file of AMBER torsional parameters does not exist", path );
			}

			// Parse the PCK file
			using ( StreamReader reader = new StreamReader( path ) )
			{

				TextFileTokenizer tokenizer = new TextFileTokenizer( reader );

				tokenizer.ReadNextLine();

				while ( tokenizer.ReadNextLine() )
				{

					tokenizer.ReadNextToken();
					string atomTypeA = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeB = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeC = tokenizer.Token;

					tokenizer.ReadNextToken();
					string atomTypeD = tokenizer.Token;

					// Read the energy barrier height

					tokenizer.ReadNextToken();
					double forceConstant = tokenizer.TokenAsDouble;

					tokenizer.ReadNextToken();
					double negativeAmplitude = tokenizer.TokenAsDouble;

					tokenizer.ReadNextToken();
					double phase = tokenizer.TokenAsDouble;

					// Convert [Degree] to [Radian] unit
					phase = MathExt.ToRadians( phase );

					tokenizer.ReadNextToken();
					double frequency = tokenizer.TokenAsDouble;

					TorsionalParam torsionalParam = new TorsionalParam( atomTypeA, atomTypeB, atomTypeC, atomTypeD,
							forceConstant, negativeAmplitude, phase, frequency );

					try
					{
						// Cache torsional parameters
						int paramIndex = CalcTorsionalParamIndex( atomTypeA, atomTypeB, atomTypeC, atomTypeD, false );

						List<TorsionalParam> paramSet = null;

						if ( torsionalParams.TryGetValue( paramIndex, out paramSet ) )
						{

							paramSet.Add( torsionalParam );

							// Two terms in one list with equal Periodicity only trip a Debug.Fail.
							// Release builds keep both terms.
							if ( !IsValidTorsionalParamSet( paramSet ) )
							{
								Debug.Fail( "Detected torsional parameters of same periodicity!" );
							}

						}
						else
						{
							// Create a new list
							paramSet = new List<TorsionalParam>( 4 );
							paramSet.Add( torsionalParam );
							torsionalParams.Add( paramIndex, paramSet );
						}
					}
					catch ( Exception ex )
					{

						string message = "Torsional parameter [" + atomTypeA + " " + atomTypeB + " " + atomTypeC + " " + atomTypeD + "] caused error: " + ex.Message;
						MessageHandler.Error( message, string.Empty, false );
						throw new OperationFailedException( message );
					}
				}
			}
		}

		/// <summary>
		/// Skips the header line. Each line holds type, rStar and epsilon, and a duplicate type is
		/// reported and rethrown.
		/// </summary>
		public void LoadVanDerWaalsParams( string path )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			if ( !File.Exists( path ) )
			{
				throw new FileNotFoundException( "The specified file of AMBER nonbonded parameters does not exist", path );
			}

			// Parse the PCK file
			using ( StreamReader reader = new StreamReader( path ) )
			{

				TextFileTokenizer tokenizer = new TextFileTokenizer( reader );

				tokenizer.ReadNextLine();

				while ( tokenizer.ReadNextLine() )
				{

					tokenizer.ReadNextToken();
					string atomType = tokenizer.Token;

					tokenizer.ReadNextToken();
					double rStar = tokenizer.TokenAsDouble;

					tokenizer.ReadNextToken();
					double epsilon = tokenizer.TokenAsDouble;

					VanDerWaalsParam param = new VanDerWaalsParam( atomType, rStar, epsilon );

					try
					{
						// Cache van der Waals parameters
						int paramIndex = CalcVanDerWaalsParamIndex( atomType );
						vanDerWaalsParams.Add( paramIndex, param );
					}
					catch ( Exception ex )
					{

						string message = "Van der Waals parameter [" + atomType + "] caused error: " + ex.Message;
						MessageHandler.Error( message, string.Empty, false );
						throw new OperationFailedException( message );
					}
				}
			}
		}


		#region Calculating Parameter Index

		//
		// AAAAAAAA BBBBBBBB CCCCCCCC DDDDDDDD
		//  AtomA    AtomB    AtomC   AtomD
		private int CalcTorsionalParamIndex( string atomTypeA, string atomTypeB, string atomTypeC, string atomTypeD, bool inverse )
		{

			// Each type index is packed into 8 bits, so it has to stay below 256. A larger index
			// overlaps the neighbouring field and two different quadruples can share a key. Index
			// 255 in the top byte (shift 24) also makes the key negative, but it is still unique.
			// An unknown type throws KeyNotFoundException from the indexer.
			int indexA = atomTypes[ atomTypeA ];
			int indexB = atomTypes[ atomTypeB ];
			int indexC = atomTypes[ atomTypeC ];
			int indexD = atomTypes[ atomTypeD ];

			// The reversed key lets the quadruple A-B-C-D match a table entry stored as D-C-B-A.
			// For indices A=1, B=2, C=3, D=4 the forward key is 0x04030201 and the reversed key is
			// 0x01020304.
			if ( inverse )
			{
				int paramIndex = indexD;
				paramIndex |= ( indexC << 8 );
				paramIndex |= ( indexB << 16 );
				paramIndex |= ( indexA << 24 );
				return paramIndex;
			}
			else
			{
				int paramIndex = indexA;
				paramIndex |= ( indexB << 8 );
				paramIndex |= ( indexC << 16 );
				paramIndex |= ( indexD << 24 );
				return paramIndex;
			}
		}

		//
		// AAAAAAAA BBBBBBBB CCCCCCCC 
		//   AtomA    AtomB   AtomC
		private int CalcAngleBendParamIndex( string atomTypeA, string atomTypeB, string atomTypeC, bool inverse )
		{

			// Three 8-bit fields. For indices A=5, B=7, C=9 the forward key is 0x090705 and the
			// reversed key is 0x050709. The centre atom B stays in the middle byte in both orders.
			int indexA = atomTypes[ atomTypeA ];
			int indexB = atomTypes[ atomTypeB ];
			int indexC = atomTypes[ atomTypeC ];

			if ( inverse )
			{
				int paramIndex = indexC;
				paramIndex |= ( indexB << 8 );
				paramIndex |= ( indexA << 16 );
				return paramIndex;
			}
			else
			{
				int paramIndex = indexA;
				paramIndex |= ( indexB << 8 );
				paramIndex |= ( indexC << 16 );
				return paramIndex;
			}

		}

		//
		//   AAAAAAAA BBBBBBBB
		//     AtomA    AtomB
		private int CalcBondStretchParamIndex( string atomTypeA, string atomTypeB, bool inverse )
		{

			// For A=3 and B=10 the forward key is 0x0A03 (2563) and the reversed key is 0x030A
			// (778), so a bond is found whichever way round it was listed.
			int indexA = atomTypes[ atomTypeA ];
			int indexB = atomTypes[ atomTypeB ];

			if ( inverse )
			{
				int paramIndex = indexB;
				paramIndex |= ( indexA << 8 );
				return paramIndex;
			}
			else
			{
				int paramIndex = indexA;
				paramIndex |= ( indexB << 8 );
				return paramIndex;
			}
		}

		/// <summary>
		/// The van der Waals key is the bare type index. It cannot collide with another van der
		/// Waals key because the table keyed by it is a separate dictionary.
		/// </summary>
		private int CalcVanDerWaalsParamIndex( string atomType )
		{
			return atomTypes[ atomType ];
		}
		#endregion

		/// <summary>
		/// Defaults are not cached for atoms of the general type: its key would hand the default
		/// derived for one atom to every other atom of that type, whatever its element.
		/// </summary>
		private static bool ContainsDefaultAtomType( params string[] atomTypes )
		{
			return Array.IndexOf( atomTypes, DefaultAtomType ) >= 0;
		}

		#region Checking the Parameter Validity
		public bool IsValidAtomType( string atomType )
		{
			if ( atomType == null )
			{
				throw new ArgumentNullException( "atomType" );
			}

			int paramIndex = -1;
			return atomTypes.TryGetValue( atomType, out paramIndex );
		}

		private static bool IsValidTorsionalParamSet( IList<TorsionalParam> torsionalParamSet )
		{

			// Pairwise check, so it costs O(n²) comparisons. An empty or single-entry set is
			// always valid.
			for ( int i = 0; i < torsionalParamSet.Count - 1; i++ )
			{

				TorsionalParam paramA = torsionalParamSet[ i ];

				for ( int j = i + 1; j < torsionalParamSet.Count; j++ )
				{

					TorsionalParam paramB = torsionalParamSet[ j ];

					// The parameters must NOT have the same periodicity.
					// This will occur when a same set of atom types is detected twice in the file.
					if ( paramA.Periodicity == paramB.Periodicity )
					{
						return false;
					}
				}
			}

			return true;
		}
		#endregion


		#region Creating Default Parameters
		/// <summary>
		/// Derives a default bond stretch parameter. The force constant depends on bond order: 700,
		/// 1400 or 2100, with aromatic treated as double. It is stored halved, so a single bond
		/// gets k=350. The equilibrium length is the sum of the two covalent radii plus
		/// hybridization corrections.
		/// </summary>
		public static BondStretchParam CreateDefaultParam( Bond bond )
		{
			if ( bond == null )
			{
				throw new ArgumentNullException( "bond" );
			}


			BondStretchParam param = null;
		 // we use 1/2 to allow same potential as Hyperchem and at the end pot=1/2*(k*(x-x0)*(x-x0))
			double forceConstant = 0; // kcal/mol/rad (read from table, roughly protein/PCK definition
			switch ( bond.BondType )
			{
				case BondType.Single:
					forceConstant = 700;
					break;
				case BondType.Double:
					forceConstant = 1400;
					break;
				case BondType.Triple:
					forceConstant = 2100;
					break;
				case BondType.Aromatic:
					forceConstant = 1400;
					break;
				default:
					throw new ArgumentException( "Cannot calculate a force constant for bond stretching: Bond type: " + bond.BondType.ToString(), "bond" );
			}

			// r0 = ri + rj + rij

			double eqDistance = 0;

			// Calculate hybridization state of two atoms connected by the bond
			Hybridization hybridA = CalcHybridization( bond.AtomA );
			Hybridization hybridB = CalcHybridization( bond.AtomB );

			// Get covalent radii
			Element elementA = bond.AtomA.Element;
			Element elementB = bond.AtomB.Element;

			// ri and rj
			if ( bond.BondType == BondType.Single )
			{
				// Case where both atoms are sp3. If the neighbour of a sulfonyl S (an sp3 S with a
				// double bond to O) is an N, O, S or P next to a double-bonded or aromatic sp2
				// atom, that neighbour is treated as sp2, and only its correction of 0.06 is
				// added, as for a sulfonyl S bonded to an sp2 atom below.
				if ( ( ( hybridA == Hybridization.sp3 ) && ( hybridB == Hybridization.sp3 ) ) )
				{// the field sometimes use a partial sulfonamide R-S(O2)-X as sp2, 
					bool lRegular = true;
					if ( IsSulfoSp3( bond.AtomA ) )
					{
						if ( IsPartialSp2( bond.AtomB ) )
						{
							hybridB = Hybridization.sp2;
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridB );
							lRegular = false;
						}
					}
					if ( IsSulfoSp3( bond.AtomB ) )
					{
						if ( IsPartialSp2( bond.AtomA ) )
						{
							hybridA = Hybridization.sp2;
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
							lRegular = false;
						}
					}
					if ( lRegular )
						eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
				}
				else
				{
					// When the first atom has s hybridization and the partner is sp2, sp25 or sp,
					// the partner's correction is added. It is added twice unless the first atom
					// is H. For example, a heavy s atom bonded to an sp2 atom gets +0.12, while H
					// bonded to the same atom gets +0.06.
					if ( hybridA == Hybridization.s )
					{ //CH+
						if ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25 || hybridB == Hybridization.sp )
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridB );
							if ( elementA != Element.H )
								eqDistance += GetEqDistanceCorrection( hybridB );

						}
						else
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
					}
					else if ( hybridB == Hybridization.s )
					{
						if ( hybridA == Hybridization.sp2 || hybridA == Hybridization.sp25 || hybridA == Hybridization.sp )
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
							if ( elementB != Element.H )
								eqDistance += GetEqDistanceCorrection( hybridA );

						}
						else
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );

					}

					else if ( ( hybridA == Hybridization.sp3 ) && ( ( hybridB != Hybridization.sp3 ) && ( hybridB != Hybridization.s ) ) )
					{
						if ( IsSulfoSp3( bond.AtomA ) )
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridB );
						}
						else if ( IsPartialSp2( bond.AtomA ) )
						{
							hybridA = Hybridization.sp2;
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
							eqDistance += GetEqDistanceCorrection( hybridB );
						}
						else
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridB );
						}
					}
					else if ( ( hybridB == Hybridization.sp3 ) && ( ( hybridA != Hybridization.sp3 ) && ( hybridA != Hybridization.s ) ) ) // lenghten if B primary etc.
					{
						if ( IsSulfoSp3( bond.AtomB ) )
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
						}
						else if ( IsPartialSp2( bond.AtomB ) )
						{
							hybridB = Hybridization.sp2;
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
							eqDistance += GetEqDistanceCorrection( hybridB );
						}
						else
						{
							eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
							eqDistance += GetEqDistanceCorrection( hybridA );
						}
					}
					else if ( ( ( hybridA == Hybridization.sp2 ) || ( hybridA == Hybridization.sp25 ) ) && ( ( hybridB == Hybridization.sp2 ) || ( hybridB == Hybridization.sp25 ) ) ) // lenghten if both double/triple-bond
					{
						eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
						eqDistance += GetEqDistanceCorrection( hybridA );
						eqDistance += GetEqDistanceCorrection( hybridB );
					}
					else
						eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );
				}
			}
			else
				eqDistance = ChemicalData.GetCovalentRadius( elementA, hybridA ) + ChemicalData.GetCovalentRadius( elementB, hybridB );

			// The halving matches the 1/2·k·(x−x0)² form of the potential.
			param = new BondStretchParam( bond.AtomA.MechanicsType, bond.AtomB.MechanicsType, forceConstant / 2, eqDistance );
			param.IsDefault = true;
			return param;
		}

		/// <summary>
		/// Derives a default angle bend parameter with a fixed k of 50. The equilibrium angle comes
		/// from the hybridization of the centre atom and, for sp3, from its element and its
		/// neighbours. Each angle is converted to radians before it is stored.
		/// </summary>
		public static AngleBendParam CreateDefaultParam( BondAngle bondAngle )
		{
			if ( bondAngle == null )
			{
				throw new ArgumentNullException( "bondAngle" );
			}

			AngleBendParam param = null;

			double forceConstant = 50;

			double eqAngle = 0;

			// Calculate hybridization state of the central atom
			Hybridization centralAtomHybrid = CalcHybridization( bondAngle.AtomB );
			Hybridization atomAHybrid = CalcHybridization( bondAngle.AtomA );
			Hybridization atomCHybrid = CalcHybridization( bondAngle.AtomC );

			// Get covalent radii
			Element elementA = bondAngle.AtomA.Element;
			Element elementB = bondAngle.AtomB.Element;
			Element elementC = bondAngle.AtomC.Element;

			switch ( centralAtomHybrid )
			{
				case Hybridization.sp:
					eqAngle = Math.PI;
					break;

				case Hybridization.sp2:
					eqAngle = MathExt.ToRadians( 120 );
					break;

				case Hybridization.sp25:
					// not clearly specified in the AMBER, so the sp2-value is used
					eqAngle = MathExt.ToRadians( 120 );
					break;

				case Hybridization.sp3:
					// default equilibrium angle
					switch ( elementB )
					{
						case Element.C:
							if ( IsPartialSp2( bondAngle.AtomB ) )
								eqAngle = MathExt.ToRadians( 120 );
							else
								eqAngle = MathExt.ToRadians( 109.471 );
							break;

						case Element.N:
							// An sp3 N counts as planar (120°) when either outer atom is sp2 or
							// sp25, or when N itself is partially sp2. Otherwise it takes the
							// pyramidal 107.3°.
							if ( ( atomAHybrid == Hybridization.sp2 ) || ( atomCHybrid == Hybridization.sp2 ) )
								eqAngle = MathExt.ToRadians( 120 ); // this is determined from the PCK/AMBER
							else if ( ( atomAHybrid == Hybridization.sp25 ) || ( atomCHybrid == Hybridization.sp25 ) )
								eqAngle = MathExt.ToRadians( 120 ); // this is determined from the PCK/AMBER
							else if ( IsPartialSp2( bondAngle.AtomB ) )
								eqAngle = MathExt.ToRadians( 120 );
							else
								eqAngle = MathExt.ToRadians( 107.3 ); // this is determined from the PCK

							break;

						case Element.O:
							// An O between oxygens, or with no sp2 context, takes 104.51°.
							// Otherwise it takes 120°.
							if ( ( elementA == Element.O ) || ( elementC == Element.O ) )
								eqAngle = MathExt.ToRadians( 104.51 );
							else if ( ( atomAHybrid == Hybridization.sp2 ) || ( atomCHybrid == Hybridization.sp2 ) )
								eqAngle = MathExt.ToRadians( 120 );
							else if ( ( atomAHybrid == Hybridization.sp25 ) || ( atomCHybrid == Hybridization.sp25 ) )
								eqAngle = MathExt.ToRadians( 120 );
							else if ( IsPartialSp2( bondAngle.AtomB ) )
								eqAngle = MathExt.ToRadians( 120 );
							else
								eqAngle = MathExt.ToRadians( 104.51 );

							break;

						case Element.Si:
							eqAngle = MathExt.ToRadians( 109.45 ); // this is determined from the PCK
							break;

						case Element.S:
							// At a sulfonyl S, every branch of the inner cascade gives 92.1°.
							if ( IsSulfoSp3( bondAngle.AtomB ) )
							{// tetrahedral salts	XO4^+ or XO4^-
								//               	x--s---x
							   //			   x
							   //			  x	for these the O-S-O angle are used
								// take very small midangle 
							   if (atomAHybrid == Hybridization.sp2 && atomCHybrid == Hybridization.sp2)
									eqAngle = MathExt.ToRadians( 92.1 );
								else if (atomAHybrid == Hybridization.sp2 && atomCHybrid == Hybridization.s)
									eqAngle = MathExt.ToRadians( 92.1 );
								else if (atomCHybrid == Hybridization.sp2 && atomAHybrid == Hybridization.s)
									eqAngle = MathExt.ToRadians( 92.1 );
								else if (atomAHybrid == Hybridization.sp2 && atomCHybrid == Hybridization.sp3)
									eqAngle = MathExt.ToRadians( 92.1 );
								else if (atomCHybrid == Hybridization.sp2 && atomAHybrid == Hybridization.sp3)
									eqAngle = MathExt.ToRadians( 92.1 );
								else
									eqAngle = MathExt.ToRadians( 92.1 );
							}
							else if ( ( elementA == Element.S ) || ( elementC == Element.S ) )
								eqAngle = MathExt.ToRadians( 92.1 ); // this is determined from the PCK
							else if ( ( atomAHybrid == Hybridization.sp2 ) || ( atomCHybrid == Hybridization.sp2 ) )
								eqAngle = MathExt.ToRadians( 120 );
							else if ( ( atomAHybrid == Hybridization.sp25 ) || ( atomCHybrid == Hybridization.sp25 ) )
								eqAngle = MathExt.ToRadians( 120 );
							else if ( IsPartialSp2( bondAngle.AtomB ) )
								eqAngle = MathExt.ToRadians( 120 ); // something stange, this atom is a real sp3 but lets behave as a Si atom
							else
								eqAngle = MathExt.ToRadians( 92.07 ); // this is determined from the PCK

							break;

						default:
							// This constant is 109.47° expressed directly in radians.
							eqAngle = 1.9106332362490186; // ideal tetrahedral angle, this is arbitrary
							break;
					}
					break;
				default:
					throw new ArgumentException( "Cannot calculate a default parameter for angle bending: Hybridization " + centralAtomHybrid.ToString() + " is invalid for the central atom", "bondAngle" );
			}
			// theta = 1/2 k(Theta - Theta0)^2
			// units: kcal/mol/rad^2
			param = new AngleBendParam( bondAngle.AtomA.MechanicsType, bondAngle.AtomB.MechanicsType, bondAngle.AtomC.MechanicsType, forceConstant, eqAngle );
			param.IsDefault = true;

			return param;
		}

		/// <summary>
		/// Derives a default van der Waals parameter. rStar comes from the Mayo90 atomic radius of
		/// the element, and epsilon comes from GetEpsilon.
		/// </summary>
		public static VanDerWaalsParam CreateDefaultParam( Atom atom )
		{
			if ( ( object ) atom == null )
			{
				throw new ArgumentNullException( "atom" );
			}

			VanDerWaalsParam param = null;

			// Rstar: radii less than half of the equilibrium distance between two atoms
			double rStar = ChemicalData.GetAtomicRadius( atom.Element, ChemicalData.AtomicRadiusSet.Mayo90 );

			double epsilon = GetEpsilon( atom );

		  param = new VanDerWaalsParam( atom.MechanicsType, rStar, epsilon );

			param.IsDefault = true;

			return param;
		}

		/// <summary>
		/// Derives a default torsion as a single-term list. For a single central bond, the case is
		/// chosen by the hybridization of B and C and of the end atoms. If no case matches, the
		/// list comes back empty, as it does for triple bonds. An unhandled bond type logs a
		/// warning and also returns an empty list.
		/// </summary>
		public static IList<TorsionalParam> CreateDefaultParams( BondTorsion bondTorsion )
		{
			if ( bondTorsion == null )
			{
				throw new ArgumentNullException( "bondTorsion" );
			}

			Atom atomA = bondTorsion.AtomA;
			Atom atomB = bondTorsion.AtomB;
			Atom atomC = bondTorsion.AtomC;
			Atom atomD = bondTorsion.AtomD;


			// Calculate hybridization state of the atoms
			Hybridization hybridA = CalcHybridization( atomA );
			Hybridization hybridB = CalcHybridization( atomB );
			Hybridization hybridC = CalcHybridization( atomC );
			Hybridization hybridD = CalcHybridization( atomD );

			Bond bondB = bondTorsion.BondB;

			// Create an empty torsional parameter by supposing ideal transition state
			TorsionalParam param = null;

			List<TorsionalParam> paramSet = new List<TorsionalParam>(1);

			// The equation from Weiner suggests two basic forms of torsional potentials:
			//
			//	E = V0 + { V1 * (1 + cos(w)) + V2 * (1 -cos(2w)) + V3 * (1 + cos(3w)) }
			//	E = 1/2 { V1 * (1 + cos(w)) + V2 * (1 -cos(2w)) + V3 * (1 + cos(3w)) }
			//	E = V0 + sum{n > 0}  { Vn * (1 + cos(nw-phase)) }
			//	E = 1/2 sum{n > 0} { Vn * (1 + cos(nw-phase)) }
			// whereas AMBER use the following:
			//	E = V1 * (1 + cos(w)) + V2 * ( 1 - cos(2w) ) + V3 * ( 1 + cos(3w) ) + V4 * ( 1 - cos (4w) )
			//	E = 1/2 sum {n=1~4} ( Vn * ( 1 + cos ( n * w - n * pi ) ) ), all n terms = 0;

			if ( bondB.BondType == BondType.Single )
			{
				// For an sp3-sp3 bond the barrier is k=2, stored as 1. It is twofold when both
				// central atoms are group VIA elements and threefold otherwise.
				if ( hybridB == Hybridization.sp3 && hybridC == Hybridization.sp3 )
				{
					// eclipsed form 

					if ( atomB.IsInPeriodicGroup( Group.VIA ) && atomC.IsInPeriodicGroup( Group.VIA ) )
					{
						double forceConstant = 2;
						param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
							1, forceConstant / 2, 0, 2 );
						param.IsDefault = true;
						paramSet.Add(param);
						return paramSet;
					}
					else
					{
						double forceConstant = 2;
						param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
							1, forceConstant / 2, 0, 3 );
						param.IsDefault = true;
						paramSet.Add(param);
						return paramSet;// add three fold barrier for b..c depending on hybridization
					}
				}
				else if ( ( hybridB == Hybridization.sp3 && ( hybridC == Hybridization.sp2 || hybridC == Hybridization.sp25 ) ) ||
						  ( hybridC == Hybridization.sp3 && ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25 ) )
					   )
				{
					// planar form

					if ( ( hybridB == Hybridization.sp3 && atomB.IsInPeriodicGroup( Group.VIA ) ) ||
						 ( hybridC == Hybridization.sp3 && atomC.IsInPeriodicGroup( Group.VIA ) ) )
					{
						double forceConstant = 5;
						param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
							1, forceConstant / 2, Math.PI, 2 );
						param.IsDefault = true;
						paramSet.Add(param);
						return paramSet;// two fold barrier for b..c depending on hybridization
					}
					else if ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25
							  || hybridC == Hybridization.sp2 || hybridC == Hybridization.sp25 )
					{
						// helping the dihedral rotation... dito carbonyl-drift in peptide bonds
						if ( ( ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25 )
							   && ( hybridA == Hybridization.sp2 || hybridA == Hybridization.sp25 ) )
							 ||
							 ( ( hybridC == Hybridization.sp2 || hybridC == Hybridization.sp25 )
							   && ( hybridD == Hybridization.sp2 || hybridD == Hybridization.sp25 ) )
						   )
						{

							// If C is sp2, its result replaces B's, so the check on atom B takes
							// precedence.
							bool lHomoAllyl = false; // special case

							if ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25 )
								lHomoAllyl = IsPartialSp2( atomC );
							if ( hybridC == Hybridization.sp2 || hybridC == Hybridization.sp25 )
								lHomoAllyl = IsPartialSp2( atomB );

							if ( lHomoAllyl )
							{
								double forceConstant = 5;
								param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
									1, forceConstant / 2, Math.PI, 2 );
								param.IsDefault = true;
								paramSet.Add(param);
								return paramSet;
							}

							{// Normal six fold here

								double forceConstant = 1;

								param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
									1, forceConstant / 2, Math.PI, 6 );
								param.IsDefault = true;
								paramSet.Add(param);
								return paramSet;
							}
						}
						else
						{
							{
								// check for homo-allylic situation...

								bool lHomoAllyl = false; // special case

								if ( hybridB == Hybridization.sp2 || hybridB == Hybridization.sp25 )
									lHomoAllyl = IsPartialSp2( atomC );
								if ( hybridC == Hybridization.sp2 || hybridC == Hybridization.sp25 )
									lHomoAllyl = IsPartialSp2( atomB );

								if ( lHomoAllyl )
								{
									double forceConstant = 5;// planar allowed
									param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
										1, forceConstant / 2, Math.PI, 2 );
									param.IsDefault = true;
									paramSet.Add(param);
									return paramSet;
								}

								{
									double forceConstant = 2;
									param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
										1, forceConstant / 2, 0, 3 );
									param.IsDefault = true;
									paramSet.Add(param);
									return paramSet;// add ordinary three fold barrier for terminal bonds
								}

							}
						}
					}
				}


				// These sp2 cases are reached only when the single-bond branches above did not
				// return. A central pair such as sp-sp falls through to the empty list at the end.
				if ( ( hybridB == Hybridization.sp2 && hybridC == Hybridization.sp2 )
					 || ( hybridB == Hybridization.sp2 && hybridC == Hybridization.sp25 )
					 || ( hybridB == Hybridization.sp25 && hybridC == Hybridization.sp2 )
				   )
				{

					double forceConstant = 5; // 5 !
					param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
						4, forceConstant / 2, Math.PI, 2 );
					param.IsDefault = true;
					paramSet.Add(param);
					return paramSet;
				}
				else if ( hybridB == Hybridization.sp25 && hybridC == Hybridization.sp25 ) // carbodiimide
				{
					// Cumulated sp25-sp25 centre atoms: the barrier is twofold, with k=10 stored
					// as 5.
					double forceConstant = 10; // (5.03284) at least, but take some margin...

					param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
						2, forceConstant / 2, Math.PI, 2 );
					param.IsDefault = true;
					paramSet.Add(param);
					return paramSet;

				}

			}
			else if ( bondB.BondType == BondType.Double )
			{
				// from the dftb2-data, const 40-70

				double forceConstant = 45; // this must be set very very very high. barriers are typically 40-70

				param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
					4, forceConstant / 2, Math.PI, 2 );
				param.IsDefault = true;
				paramSet.Add(param);
				return paramSet;

			}
			else if ( bondB.BondType == BondType.Aromatic )
			{
				// this must be incredible high since aromaticity
				// is something beyond 45 kcal and should always be planar and -fixed-
				double forceConstant = 25;

				param = new TorsionalParam( atomA.MechanicsType, atomB.MechanicsType, atomC.MechanicsType, atomD.MechanicsType,
					2, forceConstant / 2, Math.PI, 2 );
				param.IsDefault = true;
				paramSet.Add(param);
				return paramSet;
			}
			else if ( bondB.BondType == BondType.Triple )
			{
				// ideal triple-bonds XC-CX get no torsional parameter
				return paramSet;
			}
			else
			{
				string message = "Cannot calculate a default parameter for torsional bending: " + bondTorsion.ToString();
				MessageHandler.Warning( message, "Amber", true );
			}

			return paramSet;
		}

		// general parameters for non-specified elements: epsilon=0.1
		public static double GetEpsilon( Atom atom )
		{
			// Van der waals parameters, from:
			// A.R. Leach, "molecular modelling, principles and applications"

			double epsilon = 0.0;

			switch ( atom.Element )
			{
				case Element.H:
					epsilon = 0.0152;
					break;
				case Element.He:
					epsilon = 0.0100;
					break;
				case Element.B:
					epsilon = 0.0950;
					break;
				case Element.C:
					epsilon = 0.0951;
					break;
				case Element.N:
					epsilon = 0.0774;
					break;
				case Element.O:
					epsilon = 0.0957;
					break;
				case Element.F:
					epsilon = 0.0725;
					break;
				case Element.Ne:
					epsilon = 0.0694;
					break;
				case Element.Na:
					epsilon = 0.5000;
					break;
				case Element.Al:
					epsilon = 0.3100;
					break;
				case Element.Si:
					epsilon = 0.3100;
					break;
				case Element.P:
					epsilon = 0.3200;
					break;
				case Element.S:
					epsilon = 0.3440;
					break;
				case Element.Cl:
					epsilon = 0.2833;
					break;
				case Element.Ar:
					epsilon = 0.2380;
					break;
				case Element.Ca:
					epsilon = 0.0500;
					break;
				case Element.Ga:
					epsilon = 0.4000;
					break;
				case Element.Ge:
					epsilon = 0.4000;
					break;
				case Element.As:
					epsilon = 0.4100;
					break;
				case Element.Se:
					epsilon = 0.4300;
					break;
				case Element.Br:
					epsilon = 0.3700;
					break;
				case Element.Kr:
					epsilon = 0.3398;
					break;
				case Element.In:
					epsilon = 0.5500;
					break;
				case Element.Sn:
					epsilon = 0.5500;
					break;
				case Element.Sb:
					epsilon = 0.5500;
					break;
				case Element.Te:
					epsilon = 0.5700;
					break;
				case Element.I:
					epsilon = 0.5100;
					break;
				case Element.Xe:
					epsilon = 0.4390;
					break;
				default:
					epsilon = 0.1000;
					break;
			}

			return epsilon;
		}

		/// <summary>
		/// Returns 0.09 for sp, 0.06 for sp2 and 0.03 for sp25. Any other state, including sp3 and
		/// s, throws.
		/// </summary>
		private static double GetEqDistanceCorrection( Hybridization hybridization )
		{
			switch ( hybridization )
			{
				case Hybridization.sp:
					return 0.09;
				case Hybridization.sp2:
					return 0.06;
				case Hybridization.sp25:
					return 0.03;
				default:
					throw new ArgumentException( "Cannot provide an equilibrium distance correction factor for the specified hybridization state: " + hybridization.ToString(), "hybridization" );
			}
		}

		#endregion

		#region Calculating Atom Hybridization
		/// <summary>
		/// A single static calculator is shared and mutated on every call, including calls from
		/// different instances. Concurrent calls would overwrite each other's Atom, so callers must
		/// not run this from several threads at once.
		/// </summary>
		private static Hybridization CalcHybridization( Atom atom )
		{
			hyperChemHybridizationCalculator.Atom = atom;

			hyperChemHybridizationCalculator.Calculate();

			return hyperChemHybridizationCalculator.GetResult();
		}

		/// <summary>
		/// True only for an sp3 N, O, S or P bonded to an sp2 or sp25 atom that itself has a double
		/// or aromatic bond, such as an amide N next to a carbonyl C.
		/// </summary>
		private static bool IsPartialSp2( Atom atom )
		{
			bool lretval = false;

			Hybridization hybridization = CalcHybridization( atom );

			if ( hybridization == Hybridization.sp3 )
			{ // if the atom is "in a sp2, but hasn't got the bond"
				// for any atom I find a bond with Hybridization.sp2 or .sp25
				// I check if that atom has any sort of double bond...

				for ( int iatom = 0; iatom < atom.CountBonds; iatom++ )
				{
					Bond b = atom.GetBond( iatom );
					Atom atom2 = b.GetAtomConnectedTo( atom );
					Hybridization hybridization2 = CalcHybridization( atom2 );
					if ( ( hybridization2 == Hybridization.sp2 )
						 || ( hybridization2 == Hybridization.sp25 )
					   )
					{
						if ( atom2.GetCountBonds( BondType.Double ) > 0 ||
							atom2.GetCountBonds( BondType.Aromatic ) > 0 
						   )
                        {

							// so it's an sp2-like atom with a non-satisfied bonding partner
							// only N, O, S and P atoms qualify
							if ( atom.Element == Element.N ||
								 atom.Element == Element.O ||
								 atom.Element == Element.S ||
								 atom.Element == Element.P
							   )
							{

								lretval = true;
								break;
							}
                        }
					}
				}
			}
			return lretval;
		}

		/// <summary>
		/// True only for an sp3 sulfur with a double bond to oxygen, that is, a sulfonyl-type S.
		/// </summary>
		private static bool IsSulfoSp3( Atom atom )
		{
			Hybridization hybridization = CalcHybridization( atom );

			if ( ( hybridization == Hybridization.sp3 ) && ( atom.Element == Element.S ) )
				return atom.IsConnectedTo( Element.O, BondType.Double );

			return false;
		}

		#endregion

		//
		// Cache fast finding parameters
		//

		Dictionary<string, int> atomTypes = new Dictionary<string, int>( 100 );

		Dictionary<int, BondStretchParam> bondStretchParams = new Dictionary<int, BondStretchParam>( 200 );
		Dictionary<int, AngleBendParam> angleBendParams = new Dictionary<int, AngleBendParam>( 200 );
		Dictionary<int, List<TorsionalParam>> torsionalParams = new Dictionary<int, List<TorsionalParam>>( 200 );
		Dictionary<int, VanDerWaalsParam> vanDerWaalsParams = new Dictionary<int, VanDerWaalsParam>( 200 );

		static HyperChemHybridizationCalculator hyperChemHybridizationCalculator = new HyperChemHybridizationCalculator();
	}
}
