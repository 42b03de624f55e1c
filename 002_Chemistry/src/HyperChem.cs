/*
 * Binds managed static methods to exports of the native HyperChemAPI.dll through P/Invoke, each
 * found by its exact entry-point name. Two managed helpers translate between BondType and
 * one-letter bond codes. The calls cover connecting, file loading and saving, atom selection,
 * model building and optimization, energy terms, per-atom properties and coordinate transfer. No
 * call takes a connection or system handle, so whatever molecular system they act on is held on
 * the native side, and the caller sets the order of calls. Every import sets SetLastError, so
 * Marshal.GetLastWin32Error can be read right after a call.
 */
using System;
using System.Runtime.InteropServices;

namespace Chemistry
{
	/// <summary>
	/// Summary description for HyperChem.
	/// </summary>
	public static class HyperChem
	{
		#region Connection

		// TOOLBOX FUNCTIONS ////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?Connect@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean Connect();
		/// <summary>
		/// Unlike most imports here, it returns nothing, so the caller gets no success flag from
		/// it.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?Disconnect@THyperChem@@SAXXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern void Disconnect();

		// FILE FUNCTIONS //////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?OpenFile@THyperChem@@SA_NPAD@Z", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern Boolean OpenFile([MarshalAs(UnmanagedType.LPStr), In]String path);
		/// <summary>
		/// The native export returns a bool flag, which this declaration passes back, so a failed
		/// write can be detected from here.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?WriteFile@THyperChem@@SA_NPAD@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern Boolean WriteFile([MarshalAs(UnmanagedType.LPStr), In]String path);

		// SELECTION FUNCTIONS /////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?NameSelection@THyperChem@@SA_NPAD@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean NameSelection([MarshalAs(UnmanagedType.LPStr), In]String name);
		/// <summary>
		/// Atoms are addressed as an atom id within a molecule id; the same pair is used by
		/// UnselectAtom, the atom property calls and the per-atom coordinate and gradient calls.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SelectAtom@THyperChem@@SA_NHH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean SelectAtom(Int32 atomId, Int32 moleculeId);

		/// <summary>
		/// Has no parameters and returns a Double rather than a flag, so its result depends only on
		/// state already held by the native side.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SelectionValue@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Double SelectionValue();

		/// <summary>
		/// The managed name differs in case from the export; only EntryPoint decides which native
		/// function binds, so renaming the C# method does not change the binding.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?UnSelectAtom@THyperChem@@SA_NHH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean UnselectAtom(Int32 atomId, Int32 moleculeId);
		/// <summary>
		/// Has no id parameters, unlike SelectAtom and UnselectAtom.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SelectNone@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean SelectNone();
		/// <summary>
		/// Takes no arguments, so it acts on whatever the native side currently holds and reports
		/// back only a Boolean.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?AddHydrogens@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean AddHydrogens();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?CalculateTypes@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean CalculateTypes();

		// CONFORMATION FUNCTIONS ////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?ModelBuild@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean ModelBuild();
		/// <summary>
		/// The Boolean return has no MarshalAs attribute, so it is read as a four-byte Win32 BOOL,
		/// unlike OpenFile and WriteFile, which are declared with a one-byte return.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?DoOptimization@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean DoOptimization();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?DoSinglePoint@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean DoSinglePoint();

		// PROPERTIES FUNCTIONS ///////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?BendEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double BendEnergy();
		/// <summary>
		/// These energy functions take no arguments and return a bare double with no success flag,
		/// so nothing in their signatures separates a failed query from a real value.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?EStaticEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double EStaticEnergy();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?HBondEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double HBondEnergy();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?NonBondEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double NonBondEnergy();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?StretchEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double StretchEnergy();
		[DllImport("HyperChemAPI.dll", EntryPoint = "?TorsionEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double TorsionEnergy();
		/// <summary>
		/// TotalEnergy is a separate export; nothing in this class sums the individual energy terms
		/// to produce it.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?TotalEnergy@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double TotalEnergy();
		/// <summary>
		/// Takes no atom or molecule id, unlike GetGradients, which returns the components for one
		/// atom.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?RmsGradient@THyperChem@@SANXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double RmsGradient();
		/// <summary>
		/// The native export returns a bool flag, and this declaration reads the result as that
		/// bool.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SetMechanicsMethod@THyperChem@@SA_NH@Z", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern Boolean SetMechanicsMethod(int method);

		// ATOM PROPERTIES FUNCTIONS ////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?AtomCount@THyperChem@@SAHH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		public static extern Int32 AtomCount(Int32 moleculeId);
		/// <summary>
		/// Returns the charge directly as a double, with no flag to report an invalid atom or
		/// molecule id.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetAtomCharge@THyperChem@@SANHH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern double GetAtomCharge(Int32 atomId, Int32 moleculeId);
		/// <summary>
		/// CharSet.Ansi makes each char cross as one byte, and In/Out copies what the native side
		/// writes back into atomType. The native code sees only a pointer, so bufSize is its only
		/// knowledge of the buffer's capacity and should be atomType.Length.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetAtomType@THyperChem@@SA_NHHPADH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern Boolean GetAtomType(Int32 atomId, Int32 moleculeId, [MarshalAs(UnmanagedType.LPArray), In, Out]char[] atomType, Int32 bufSize);
		/// <summary>
		/// Like GetAtomCharge, it returns the value itself with no separate success flag, and the
		/// atom is identified by the same atom id and molecule id pair.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetAtomicNumber@THyperChem@@SAHHH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Int32 GetAtomicNumber(Int32 atomId, Int32 moleculeId);
		//
		// Neighbors returns the number of neighbors of atomId within molecule moleculeId
		// and possibly lists their ids.
		//
		[DllImport("HyperChemAPI.dll", EntryPoint = "?Neighbors@THyperChem@@SAHHHPAH0PAD@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern Int32 Neighbors(Int32 atomId, Int32 moleculeId, [MarshalAs(UnmanagedType.LPArray), In, Out]Int32[] atId, [MarshalAs(UnmanagedType.LPArray), In, Out]Int32[] molId, [MarshalAs(UnmanagedType.LPArray), In, Out]Char[] bondType);

		// MOLECULAR SYSTEM FUNCTIONS //////////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?MoleculeCount@THyperChem@@SAHXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Int32 MoleculeCount();

		// Working with atom coordinates /////////
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetCoordinates@THyperChem@@SA_NHHAAN00@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean GetCoordinates(Int32 atomId, Int32 moleculeId, ref Double x, ref Double y, ref Double z);
		/// <summary>
		/// Takes the new coordinates by value, unlike GetCoordinates, which fills x, y and z
		/// through its ref parameters.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SetCoordinates@THyperChem@@SA_NHHNNN@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean SetCoordinates(Int32 atomId, Int32 moleculeId, Double x, Double y, Double z);
		/// <summary>
		/// Mirrors GetCoordinates: dx, dy and dz come back through the ref parameters, while the
		/// return value is only the Boolean flag.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetGradients@THyperChem@@SA_NHHAAN00@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean GetGradients(Int32 atomId, Int32 moleculeId, ref Double dx, ref Double dy, ref Double dz);
		/// <summary>
		/// The buffer xyz is filled with three values per atom; countElements gives its length, as
		/// for SetMolecularSystemCoordinates.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?GetMolecularSystemCoordinates@THyperChem@@SA_NPANH@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean GetMolecularSystemCoordinates([MarshalAs(UnmanagedType.LPArray), In]Double[] xyz, Int32 countElements);
		/// <summary>
		/// The array is passed as a pointer to its first element, so the native side learns its
		/// size only from countElements, which should not exceed xyz.Length.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SetMolecularSystemCoordinates@THyperChem@@SA_NPANH@Z", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean SetMolecularSystemCoordinates([MarshalAs(UnmanagedType.LPArray), In]Double[] xyz, Int32 countElements);

		// Working with bond torsions
		[DllImport("HyperChemAPI.dll", EntryPoint = "?SetBondTorsion@THyperChem@@SA_NN@Z", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean SetBondTorsion(double value);


		// Miscellaneous functions
		[DllImport("HyperChemAPI.dll", EntryPoint = "?Cancel@THyperChem@@SA_NXZ", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean Cancel();
		/// <summary>
		/// The bool argument has no MarshalAs attribute, so it is marshalled with the default
		/// four-byte Win32 BOOL layout.
		/// </summary>
		[DllImport("HyperChemAPI.dll", EntryPoint = "?InhibitRedisplay@THyperChem@@SA_N_N@Z", ExactSpelling = true, SetLastError = true, CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern Boolean InhibitRedisplay(bool value);
		#endregion

		#region Non-exported specific helper functions

		/// <summary>
		/// Compares with string.Compare, which is case-sensitive, against six lowercase codes.
		/// Anything else, including null, uppercase letters or longer text, falls through to None,
		/// so an unknown code gives the same result as "n". Example: "s" gives Single, "S" gives
		/// None.
		/// </summary>
		public static BondType HyperChemBondTypeToBondType(string bondTypeStr)
		{
			BondType bondType = BondType.None;
			// The comparisons run in turn until one matches; because the start value is already
			// None, the "n" branch only repeats that default.
			if (string.Compare(bondTypeStr, "n") == 0) bondType = BondType.None;
			else if (string.Compare(bondTypeStr, "s") == 0) bondType = BondType.Single;
			else if (string.Compare(bondTypeStr, "d") == 0) bondType = BondType.Double;
			else if (string.Compare(bondTypeStr, "t") == 0) bondType = BondType.Triple;
			else if (string.Compare(bondTypeStr, "h") == 0) bondType = BondType.HBridge;
			else if (string.Compare(bondTypeStr, "a") == 0) bondType = BondType.Aromatic;

			return bondType;
		}

		/// <summary>
		/// Reverses HyperChemBondTypeToBondType for the six handled values, so each round-trips,
		/// for example Aromatic to "a" and back to Aromatic.
		/// </summary>
		public static string BondTypeToHyperChemBondType(BondType bondType)
		{
			// Returned for any BondType the switch does not handle.
			string bondTypeStr = string.Empty;

			switch (bondType)
			{
				case BondType.None:
					bondTypeStr = "n";
					break;
				case BondType.Single:
					bondTypeStr = "s";
					break;
				case BondType.Double:
					bondTypeStr = "d";
					break;
				case BondType.Triple:
					bondTypeStr = "t";
					break;
				case BondType.Aromatic:
					bondTypeStr = "a";
					break;
				case BondType.HBridge:
					bondTypeStr = "h";
					break;
			}

			return bondTypeStr;
		}

		#endregion
	}
}
