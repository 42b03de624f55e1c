using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Chemistry
{
	/// <summary>
	/// Provides capabilites to analyse molecular graphs in order to
	/// recognize multi valence centers, sets of smallest rings or perceive
	/// internal coordinates.
	/// </summary>
	public class MolecularGraphAnalyser
	{
		private const int RING_GEFUNDEN = -1; // Constant used by gal_ring_end()
		private const int WEITERSUCHEN = 0; // Constant used by gal_ring_end()
		private const int RING_WEG = -5; // Consatnt used by gal_ring_sssr()
		private const int WEITER = -4; // Consatnt used by gal_ring_sssr()
		private const int OK = 1; // Constant used by gal_next_ring()
		private const int FEHLER = 0; // Constant used by gal_next_ring()
		private const int MAX_RING_SIZE = 500; // Maximum ring size used by EBS
		private const int MAX_ZWEIG = 50; // Maximum number of branches

		// internal structs

		internal class RING
		{
			internal RING	prev = null;
			internal RING	next = null;
			internal int	ringSize = 0;
			internal int[]	ringAtom = null;
		}

		internal struct ANGLES
		{
			internal int		countAnglesGeo;		// number of deterministic bonds in molecule
			internal int		countAnglesAdd;		// number of additional bonds in molecule
			internal int[,]		atomGeo;			// array of atoms deterministic bond angles
			internal int[,]		atomAdd;			// array of atoms additional bond angle
		}

		internal struct ATOM
		{
			internal int		countBonds;			// number of total bonds of the atom
			internal int[]		bondedAtom;			// array of total bonded atoms of the atom
			internal int		countBondsGeo;		// number of deterministic bonds of the atom
			internal int[]		bondedAtomGeo;		// array of atoms of deterministic bond to other atom
			internal int		countMVCs;			// in which of the MVC's the atom is
		}

		internal struct BONDS
		{
			internal int		countBondsGeo;		// number of deterministic bonds in molecule
			internal int		countBondsAdd;		// number of additional bonds in molecule
			internal int[,]		atomGeo;			// array of atoms deterministic bond
			internal int[,]		atomAdd;			// array of atoms additional bond
		}

		internal struct TORSIONS
		{
			internal int		countTorsionsGeo;	// number of deterministic bonds in molecule
			internal int		countTorsionsAdd;	// number of additional bonds in molecule
			internal int[,]		atomGeo;			// array of atoms deterministic bond torsions
			internal int[,]		atomAdd;			// array of atoms additional bond torsions
		}

		internal struct MATRIX_ROW
		{
			internal int countColumns;
			internal int[] columnElement;
		}

		// Enumerations

		/// <summary>
		/// Specifies the type of analysis the GraphAnalyser should do.
		/// </summary>
		public enum AnalyseLevel
		{
			/// <summary>
			/// Performs analysation level multi valent centers:
			///		- Counts atoms
			///		- Determines bonds
			///		- Determines the multi valent centers of the graph
			///		- Determines for each atom how many multi valent centers it is bonded to.
			/// </summary>
			MultiValentCenters	= 0,
			/// <summary>
			/// Performs SSR analysation level:
			///		- Includes MVC analysation level
			///		- Perceives the smallest set of smallest rings
			/// </summary>
			SSR					= 1,
			/// <summary>
			/// Performs SSRR analysation level:
			/// - Includes SSR analysation level
			/// - Reduces the set of smallest rings to the set of smalles smallest rings
			/// </summary>
			SSSR				= 2,
			/// <summary>
			/// Performs IC analysation level:
			/// - Includes SSSR analysation level
			/// - Determines additional bonds, angles and torsions
			/// </summary>
			InternalCoordinates	= 3,
			/// <summary>
			/// Performs IC analysation level:
			/// - Includes IC analysation level
			/// </summary>
			Full				= 4
		}


		// private fields

		/// Number of atoms in graph.
		private int				countAtoms		= 0;

		/// Array of the atom structs.
		private ATOM[]			atoms			= null;

		/// Number of multi valent centers in graph.
		private int				countMVCs		= 0;

		/// Array of multi valent centers, that is determining the non deterministic bonds.
		private int[]			mvcs			= null;

		/// Number of rings found by the ring search.
		private int				countRings		= 0;

		/// Linked list of rings found by the ring search.
		private RING			rings			= null;

		/// List of the rings of the smallest set of smallest rings.
		private List<RING>		ringsSSSR		= null;

		/// Indicates whether ring atoms are included in sorted order.
		private bool			sortedRingAtoms	= false;

		/// Number of bonds to break in order to compute smallest set of smallest rings.
		private int				countBondsToBreak	= 0;

		/// Holds information about bonds in graph.
		private BONDS			bonds;

		/// Holds information about angles in graph.
		private ANGLES			angles;

		/// Holds information about torsions in graph.
		private TORSIONS		torsions;

		/// connectivity matrix of MVC's
		private MATRIX_ROW[]	bondMatrix		= null;


		/// <summary>
		/// Constructor.
		/// </summary>
		public MolecularGraphAnalyser () 
		{
		}


		/// <summary>
		/// Performs structure analysation for the molecular graph. See AnalyseLevel for details.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// Is thrown when <paramref name="molecularGraph"/> is null.
		/// </exception>
		public void Analyse(Mathematics.IGraph molecularGraph, AnalyseLevel analyseLevel)
		{
            // Reset runs before Initialize, so an empty graph leaves the analyser in a cleared
            // state with no results.
            if (molecularGraph == null) throw new ArgumentNullException("molecularGraph");
            Reset();
            if (Initialize(molecularGraph)) {
				// analyse the molecular graph in the desired manner
				switch (analyseLevel)
				{
					case AnalyseLevel.MultiValentCenters:
						gal_mvz_ausw(); // analyse the molecular graph
						break;
					case AnalyseLevel.SSR:
						gal_mvz_ausw(); // analyse the molecular graph
						gal_ring_ssr(); // analyse the molecular graph
						break;
					case AnalyseLevel.SSSR:
						gal_mvz_ausw(); // analyse the molecular graph
						gal_ring_ssr(); // analyse the molecular graph
						gal_ring_sssr(); // analyse the molecular graph
						break;
					case AnalyseLevel.InternalCoordinates:
					case AnalyseLevel.Full:
						gal_mvz_ausw(); // analyse the molecular graph
						gal_ring_ssr(); // analyse the molecular graph
						gal_ring_sssr(); // analyse the molecular graph
						gal_bnd_trenn(); // analyse the molecular graph
						gal_wnk_trenn(); // analyse the molecular graph
						gal_tor_trenn(); // analyse the molecular graph
						break;
				}
			}
		}


		/// <summary>
		/// Reads bonds from the connectivity matrix of the graph and stores the information for internal use.
		/// </summary>
		private bool Initialize(Mathematics.IGraph molecularGraph)
		{
			if (molecularGraph.CountNodes > 0) {
				countAtoms = molecularGraph.CountNodes;
				atoms = new ATOM[countAtoms];
	
				Mathematics.IConnectivityMatrix connMat = molecularGraph.ConnectivityMatrix;
				// The matrix is put into canonical form first; after that every column gives the
				// two atoms of one bond, and these become the geometric bonds.
				connMat.Canonicalize();
				bonds = new BONDS();
				bonds.countBondsGeo = connMat.CountColumns;
				bonds.atomGeo = new int[2,bonds.countBondsGeo];
				for (int i = 0; i<bonds.countBondsGeo; ++i) {
					bonds.atomGeo[0,i] = connMat.GetElement(i,0);
					bonds.atomGeo[1,i] = connMat.GetElement(i,1);
				}
				return true;
			}
			return false;
		}


		/// <summary>
		/// Resets all results from former structure analysation.
		/// </summary>
		private void Reset()
		{
			countAtoms = 0;
			atoms = null;
			countMVCs = 0;
			mvcs = null;
			countRings = 0;
			rings = null;
			ringsSSSR = new List<RING>(30);
			countBondsToBreak = 0;
			bonds.countBondsAdd = 0;
			bonds.countBondsGeo = 0;
			bonds.atomAdd = null;
			bonds.atomGeo = null;
			angles.countAnglesAdd = 0;
			angles.countAnglesGeo = 0;
			angles.atomAdd = null;
			angles.atomGeo = null;
			torsions.countTorsionsAdd = 0;
			torsions.countTorsionsGeo = 0;
			torsions.atomAdd = null;
			torsions.atomGeo = null;
			bondMatrix = null;
		}

		#region Bonds associated methods

		/// <summary>
		/// Gets the number of calculated (non geometric) bonds.
		/// </summary>
		public int CountAdditionalBonds {
			get {return bonds.countBondsAdd;}
		}

		/// <summary>
		/// Gets the number of geometric bonds.
		/// </summary>
		public int CountDeterministicBonds {
			get {return bonds.countBondsGeo;}
		}

		/// <summary>
		/// Gets the atoms of the additional (non geometric) bond specified by the index.
		/// </summary>
		/// <param name="index">The bond number.</param>
		/// <returns>Array containing the two atom indices of the bond.
		/// </returns>
		public int[] GetAdditionalBond (int index) {
			int[] res = new int[2];
			res[0] = bonds.atomAdd[0,index];
			res[1] = bonds.atomAdd[1,index];
			return res;
		}

		/// <summary>
		/// Gets the atoms of the geometric bond specified by the index.
		/// </summary>
		/// <param name="index">The bond number.</param>
		/// <returns>Array containing the two atom indices of the bond.
		/// </returns>
		public int[] GetDeterministicBond (int index) {
			int[] res = new int[2];
			res[0] = bonds.atomGeo[0,index];
			res[1] = bonds.atomGeo[1,index];
			return res;
		}

		#endregion


		#region Bond angle associated methods

		/// <summary>
		/// Gets the number of calculated (non geometric) bond angles.
		/// </summary>
		public int CountAdditionalBondAngles {
			get {return angles.countAnglesAdd;}
		}

		/// <summary>
		/// Gets the number of geometric bond angles.
		/// </summary>
		public int CountDeterministicBondAngles {
			get {return angles.countAnglesGeo;}
		}

		/// <summary>
		/// Gets the atoms of the additional (non geometric) bond angle specified by the index.
		/// </summary>
		/// <param name="index">The angle number.</param>
		/// <returns>Array containing the three atom indices of the bond angle.
		/// </returns>
		public int[] GetAdditionalBondAngle (int index) {
			int[] res = new int[3];
			// Angles are stored with the center atom first; the public getters return them as
			// neighbour, center, neighbour.
			res[0] = angles.atomAdd[1,index];
			res[1] = angles.atomAdd[0,index];
			res[2] = angles.atomAdd[2,index];
			return res;
		}

		/// <summary>
		/// Gets the atoms of the geometric bond angle specified by the index.
		/// </summary>
		/// <param name="index">The angle number.</param>
		/// <returns>Array containing the three atom numbers of the bond angle.
		/// </returns>
		public int[] GetDeterministicBondAngle (int index) {
			int[] res = new int[3];
			res[0] = angles.atomGeo[1,index];
			res[1] = angles.atomGeo[0,index];
			res[2] = angles.atomGeo[2,index];
			return res;
		}

		#endregion


		#region Bond torsions associated methods

		/// <summary>
		/// Gets the number of calculated (non geometric) bond torsions.
		/// </summary>
		public int CountAdditionalBondTorsions {
			get {return torsions.countTorsionsAdd;}
		}

		/// <summary>
		/// Gets the number of geometric bond torsions.
		/// </summary>
		public int CountDeterministicBondTorsions {
			get {return torsions.countTorsionsGeo;}
		}

		/// <summary>
		/// Gets the atoms of the additional (non geometric) torsions specified by the index.
		/// </summary>
		/// <param name="index">The torsion number.</param>
		/// <returns>Array containing the four atom indices of the torsion.
		/// </returns>
		public int[] GetAdditionalBondTorsion (int index) {
			int[] res = new int[4];
			// Torsions are stored with the central bond first; the public getters return outer,
			// center, center, outer.
			res[0] = torsions.atomAdd[2,index];
			res[1] = torsions.atomAdd[0,index];
			res[2] = torsions.atomAdd[1,index];
			res[3] = torsions.atomAdd[3,index];
			return res;
		}

		/// <summary>
		/// Gets the atoms of the geometric bond torsion specified by the index.
		/// </summary>
		/// <param name="index">The torsion number.</param>
		/// <returns>Array containing the four atom indices of the torsion.
		/// </returns>
		public int[] GetDeterministicBondTorsion (int index) {
			int[] res = new int[4];
			res[0] = torsions.atomGeo[2,index];
			res[1] = torsions.atomGeo[0,index];
			res[2] = torsions.atomGeo[1,index];
			res[3] = torsions.atomGeo[3,index];
			return res;
		}

		#endregion


		#region MVC associated methods

		/// <summary>
		/// Gets the number of multi valent centers.
		/// </summary>
		public int CountMultiValentCenters {
			get {return mvcs != null ? mvcs.Length : 0;}
		}

		/// <summary>
		/// Gets the atom index of the multi valent center specified by the index.
		/// </summary>
		/// <param name="index">The multi valent center number.</param>
		/// <returns>The atom index of the multi valent center.
		/// </returns>
		public int GetMultiValentCenter (int index) {
			// Returns a 1-based atom number, or -1 for a slot the walk never reached.
			return mvcs[index];
		}

		#endregion


		#region Ring associated methods

		/// <summary>
		/// Gets the number of perceived smallest set of smallest rings. Each smallest ring represents
		/// one ring in the set described by the atom indices it is formed of.
		/// </summary>
		public int CountRingsSSSR {
			get {return ringsSSSR.Count;}
		}

		/// <summary>
		/// Gets ring from the specified index.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
		public int[] GetRingSSSR (int index) {
			RING ring = ringsSSSR[index];
			int[] res = new int[ring.ringAtom.Length];
			for (int i=0; i<ring.ringAtom.Length; i++) 
				res[i] = ring.ringAtom[i];
			return res;
		}

		#endregion


		/// <summary>
		/// Counts multi valent centers.
		/// </summary>
		private void gal_mvz_ausw ()
		{
			int i=0, j=0, k=0, atom_nr=0;
	
			// Ring closure count from Euler's formula for a connected graph: bonds - atoms + 1.
			// Example: benzene with 6 ring bonds and 6 atoms gives 1; naphthalene with 11 bonds
			// and 10 atoms gives 2. Zero means no ring search is done.
			countBondsToBreak = bonds.countBondsGeo - countAtoms + 1;
	
			for (i=0; i < countAtoms; i++) {
				// Initialisierung
				atoms[i].countBonds    = 0;
				atoms[i].countBondsGeo = 0;
				atoms[i].countMVCs     = 0;
		
				// Atom numbers in the bond table are 1-based while the atoms array is 0-based, so
				// atom i is matched as i + 1 here and every later lookup subtracts 1.
				atom_nr = i + 1;
				for (j=0; j < bonds.countBondsGeo; j++) {
					if (bonds.atomGeo[0,j] == atom_nr) atoms[i].countBonds++;
					if (bonds.atomGeo[1,j] == atom_nr) atoms[i].countBonds++;
				}
				// bondedAtomGeo starts as a copy of bondedAtom; gal_bnd_trenn later moves the
				// partners of broken ring bonds to its end and lowers countBondsGeo, while
				// bondedAtom and countBonds keep the full neighbour set.
				atoms[i].countBondsGeo = atoms[i].countBonds;
				atoms[i].bondedAtom = new int[atoms[i].countBonds];
				atoms[i].bondedAtomGeo = new int[atoms[i].countBonds];
				j=0;
				k=0;
				for (j=0; j < bonds.countBondsGeo; j++) {
					if (bonds.atomGeo[0,j]==atom_nr) {
						atoms[i].bondedAtom[k] = bonds.atomGeo[1,j];
						atoms[i].bondedAtomGeo[k++] = bonds.atomGeo[1,j];
					}
					if (bonds.atomGeo[1,j]==atom_nr) {
						atoms[i].bondedAtom[k] = bonds.atomGeo[0,j];
						atoms[i].bondedAtomGeo[k++] = bonds.atomGeo[0,j];
					}
				}
				
				// zaehlen der MVC's
				if (atoms[i].countBonds > 1) countMVCs++;
			}

			// speicher fuer MVC's reservieren
			mvcs = new int[countMVCs];
			// Slots not reached by the walk below keep -1, which is the marker for unfilled
			// entries.
			for (i=0; i<countMVCs; i++) mvcs[i] = -1;
			// Bestimmen der ersten MVC
			for (i=0; i < countAtoms; i++) {
				if (atoms[i].countBonds > 1) {
					// The walk starts at the lowest-numbered atom with at least two bonds and
					// stays 1-based like the bond table.
					mvcs[0] = i + 1;
					break;
				}
			}
	
			// Bestimmung aller weiteren MVC's
			int branchCount = 1;
			// Breadth-first walk over the MVCs: each center appends its not yet listed MVC
			// neighbours after the entries already queued, so mvcs ends up in visiting order from
			// the first center.
			for (i=0; i < countMVCs; i++) {
				int mvci = mvcs[i];
				for (j=0; j < atoms[mvci-1].countBonds; j++) {
					int atomj = atoms[mvci-1].bondedAtom[j];
					if (atoms[atomj - 1].countBonds < 2) continue;
			
					bool flag = false;
					for (k=0; k<countMVCs; k++) {
						if (atomj == mvcs[k]) {
							flag = true;
							break;
						}
					}
					if (!flag) {
						mvcs[i+branchCount] = atomj;
						branchCount++;
					}
				}
				// branchCount tracks how far the queue extends beyond position i; it is reduced by
				// one because the next iteration advances i.
				--branchCount;
				// Stops once the last queued entry has been processed; entries beyond it stay -1.
				if (i+branchCount == countMVCs-1) {
					// All next mvcs shall be filled with -1!
					break;
				}
			}
    
			// Bestimmen, mit wievielen MVC's ein MVC direkt verbunden ist.
			for (i=0; i<countAtoms; i++) {
				for (k=0; k<atoms[i].countBonds; k++) {
					int mvcIndex = atoms[i].bondedAtom[k]-1;
					// countMVCs of an atom ends up as the number of its direct neighbours that are
					// themselves multi valent centers.
					if (atoms[mvcIndex].countBonds > 1) atoms[i].countMVCs++;
				}
			}
		}


		// ring analysation
		private void gal_ring_ssr () 
		{
			int i,j,k;
			int atomMVCi,atomMVCj;
	
			// reserve memory for ring matrix
			bondMatrix = new MATRIX_ROW[countMVCs];
    
			int free_bond = 0;
			int flag;
			for (i=0; i<countMVCs; i++) {
				atomMVCi = mvcs[i];
				free_bond = 0;
				for (j=0; j<atoms[atomMVCi-1].countBonds; j++) {
					atomMVCj = atoms[atomMVCi-1].bondedAtom[j];
					if ( atoms[atomMVCj-1].countBonds < 2 ) continue;
					free_bond++;
					// First pass only counts the columns so the row array can be sized exactly;
					// the second pass below fills it with the same filter.
					for (k=0; k<i; k++) {
						if (atomMVCj == mvcs[k]) {
							free_bond--;
							break;
						}	
					}
				}
				bondMatrix[i].countColumns = free_bond;
				if ( free_bond > 0 ) {
					bondMatrix[i].columnElement = new int[free_bond];
					int z_zaehl1 = 0;
					for (j=0; j<atoms[atomMVCi-1].countBonds; j++) {
						atomMVCj = atoms[atomMVCi-1].bondedAtom[j];
						if ( atoms[atomMVCj-1].countBonds < 2 ) continue;
						flag = 0;
						for (k=0; k<i; k++) {
							if (atomMVCj == mvcs[k]) {
								flag = 1;
								break;
							}	
						}
						if (flag == 0) {
							bondMatrix[i].columnElement[z_zaehl1] = atomMVCj;
							z_zaehl1++;
						}
					}
				}
			}
	
			// Ringbestimmung ( Ringsuche )
			if ( countBondsToBreak == 0 ) return;
	
			int level;
			int retflag, index1, n;
			// Rows are scanned from the last center back to the first; gal_such_paar looks for the
			// same neighbour in an earlier row, and each such pair is two paths meeting at that
			// atom, which gal_next_ring traces into a ring.
			for( i=countMVCs-1; i>=0 ; i--) {
				for( j=0; j<bondMatrix[i].countColumns; j++) {
					level = bondMatrix[i].columnElement[j];
					retflag = 0;
					index1 = i;
					do {
						int ring2;
						int paar;
						retflag = gal_such_paar( index1, level, out ring2, out paar);
						n = ring2;
						if ( retflag == OK ) gal_next_ring( i, j, ring2 );
						// The next search continues above the row just found, so every earlier row
						// that shares this neighbour is paired once.
						index1 = n;
					}
					while ( retflag == OK );
				}
			}
		}


		// SSSR calculation
		private void gal_ring_sssr ()
		{
			int i, j, k, rehins, rehint;
			int part_counter, max_ring;
			int search_i, search_j;
	
			// No ring was recorded, so the SSSR list stays empty as set by Reset.
			if (countRings == 0) return;
	
			RING[] ringlist = new RING[countRings];
			for (i=0; i<countRings; i++) ringlist[i] = new RING();
			int[] temp_size = new int[countRings];
	
			// back to top of linked list
			while (rings.prev != null) rings = rings.prev;

			i = 0;
			bool flag = true;
			while (flag) {
				ringlist[i].ringSize = rings.ringSize;
				ringlist[i].ringAtom = new int[rings.ringSize];
				for (j=0; j<rings.ringSize; j++) ringlist[i].ringAtom[j] = rings.ringAtom[j];
				i++;
				if (rings.next == null) flag = false;
				else rings = rings.next;
			}
	
			for (i=0; i<countRings; i++) temp_size[i] = ringlist[i].ringSize;
			// sort ring lists and shorten cycle set
			rehins = countRings;
			int satelites, indexi;

			// Repeats once per original ring, each time taking the largest remaining ring by
			// temp_size, since larger rings are the ones that may be composed of smaller ones.
			for (rehint=0; rehint<rehins; rehint++) {
				satelites = RING_WEG;
				indexi = 0;
				max_ring = 0;
				for (i=0; i<countRings; i++) {
					if (temp_size[i] > max_ring) {
						max_ring = temp_size[i];
						indexi = i;
					}
				}
				// Zeroing the size keeps this ring from being picked again.
				temp_size[indexi] = 0;
				part_counter = 0;
				for (j=0; j<ringlist[indexi].ringSize; j++) {
					search_i = j + 1;
					// Wraps the last atom to the first so the closing bond of the ring is also
					// checked.
					if (search_i > ringlist[indexi].ringSize-1) search_i = 0;
					for (i=0;i<countRings;i++) {
						if (i == indexi ) continue;
						for (k=0; k<ringlist[i].ringSize; ++k) {
							search_j = k + 1;
							if (search_j > ringlist[i].ringSize-1) search_j = 0;
							// A ring bond matches a bond of another ring in either direction, and
							// one match per bond is enough, so the remaining rings are skipped.
							if (ringlist[indexi].ringAtom[j] == ringlist[i].ringAtom[k] &&
								ringlist[indexi].ringAtom[search_i] == ringlist[i].ringAtom[search_j]  
								||
								ringlist[indexi].ringAtom[j] == ringlist[i].ringAtom[search_j] &&
								ringlist[indexi].ringAtom[search_i] == ringlist[i].ringAtom[k]
							) {
								part_counter++;
								i = countRings;
								break;
							}
						}
					}
				}    

				// If any bond of the ring belongs to no other ring, the ring is kept; otherwise
				// every bond is shared and it is removed from the set.
				if ( part_counter < ringlist[indexi].ringSize ) satelites = WEITER;
				else if ( satelites == RING_WEG ) {
					ringlist[indexi].ringAtom = null; 
					// Rings after the removed one shift down, together with their sizes, so
					// temp_size stays aligned with ringlist.
					for (; indexi<countRings-1; indexi++) {
						ringlist[indexi] = ringlist[indexi+1];
						temp_size[indexi] = temp_size[indexi+1];
					}
					countRings--;
				}
			}
			// organize rings
			// Back to top of linked list
			while (rings.prev != null) rings = rings.prev;
			// Free all allocated memory for ring atoms
			flag = true;
			// Clears the linked list once its rings have been copied; the result lives only in
			// ringsSSSR afterwards.
			while (flag) {
				if (rings.next == null) {
					rings.ringAtom = null;
					rings = null;
					flag = false;
				}
				else {
					rings.ringAtom = null;
					rings = rings.next;
					rings.prev = null;
				}
			}
			rings = null;
			// Create SSSR
			ringsSSSR.Clear();
			for (indexi=0; indexi<countRings; indexi++) ringsSSSR.Add(ringlist[indexi]);
		}
   

		/// <summary>
		/// Searches rows above row for a column equal to element. On success it gives that row and
		/// column and returns OK; otherwise both outputs stay -1 and FEHLER is returned.
		/// </summary>
		private int gal_such_paar(int row, int element, out int row_next, out int column_next)
		{
			row_next = column_next = -1;
			int count1, count2;
			for (count1=row-1; count1>=0; count1--) {
				for (count2=0; count2<bondMatrix[count1].countColumns; count2++) {
					if (bondMatrix[count1].columnElement[count2] == element) {
						row_next = count1;
						column_next = count2;
						return( OK );
					}
				}
			}
			return (FEHLER);
		}


		/// <summary>
		/// Seeds two paths that share the neighbour atom: the right one continues through
		/// mvcs[x_mvci], the left one through mvcs[row_pair]. gal_ring_end grows both until they
		/// meet.
		/// </summary>
		private void gal_next_ring(int x_mvci, int y_mvcj, int row_pair)
		{
			// Fixed buffers cap the search at MAX_ZWEIG branches of at most MAX_RING_SIZE atoms
			// each.
			int[,] rlist = new int[MAX_ZWEIG, MAX_RING_SIZE];
			int[,] llist = new int[MAX_ZWEIG, MAX_RING_SIZE];
			int counter=0, lukas_wert = 0;
			int rbranch=0, lbranch=0;   

			rlist[0,counter++] = llist[0,lukas_wert++] = bondMatrix[x_mvci].columnElement[y_mvcj];
			rlist[0,counter++] = mvcs[x_mvci];
			llist[0,lukas_wert++] = mvcs[row_pair];
		
			gal_ring_end(rlist,llist,ref counter,ref lukas_wert,ref rbranch,ref lbranch);
		}


		private int gal_ring_end(int[,] rlist, int[,] llist, ref int rpos, ref int lpos, ref int rbranch, ref int lbranch)
		{
			int weiter;
			int i, j;
			int rlast, llast, row_paar, losglei;
			int search_row,search_column;
			int rings;
			int retwert;
			int search_number = 0;

			int temp_row_rbranch = rbranch;
			int temp_row_lbranch = lbranch;
			for (i=0; i <= temp_row_rbranch ; i++) {

				// Each branch is extended by the atom whose matrix row contains its last atom; the
				// first match continues the branch itself and every further match copies the
				// branch so far into a new branch.
				rlast = rlist[i, rpos-1];
				// The search starts at countMVCs - 2 because gal_next_element looks only at rows
				// below the start row.
				search_row = countMVCs - 2;
				weiter = 0;

				do {
					weiter = gal_next_element(ref search_row,rlast);
					if ( (search_number > 0) && (weiter == OK) ) {
						rbranch++;
						for (j=0; j<rpos; j++) rlist[rbranch, j] = rlist[i, j];
						rlist[rbranch, rpos] = mvcs[search_row];
					}
					if ( search_number == 0 ) {
						if ( weiter == OK ) rlist[i, rpos] = mvcs[search_row];
						else rlist[i, rpos] = -1;     
					}
					search_number++;
				}      
				while ( weiter == OK );
			}
     

			search_number = 0;
			temp_row_lbranch = lbranch;
			for (i=0; i<= temp_row_lbranch ; i++) {  

				llast = llist[i, lpos-1];
				search_row = countMVCs - 2;
				weiter = 0;

				do {	
					weiter = gal_next_element(ref search_row,llast);
					if ( (search_number > 0) && (weiter == OK) ) {
						lbranch++;
						for (j=0; j<lpos; j++) llist[lbranch, j] = llist[i, j];
						llist[lbranch, lpos] = mvcs[search_row];
					}
					if ( search_number == 0 ) { 
						if ( weiter == OK ) llist[i, lpos] = mvcs[search_row];
						else llist[i, lpos] = -1;
					}
					search_number++;
				}
				while (weiter == OK);
			}
      
			row_paar = -1;
			search_column = -1;
			retwert = 0;
      
			for (rings = 0; rings <= rbranch; rings++) {
				for (losglei = 0; losglei <= lbranch; losglei++) {
					// Compares the last two positions of every right branch with those of every
					// left branch, so paths meeting on one atom are found whether their lengths
					// are equal or differ by one. The last match found wins.
					for (i = rpos; i >= rpos-1; i--) {
						for (j = lpos; j >= lpos-1; j--) {
							if ( rlist[rings, i] == llist[losglei, j] ) {
								rpos = i;
								lpos = j;
								row_paar = rings;
								search_column = losglei;
								retwert = -1;
							}
						}
					}
				}
			}
      
			// No meeting point yet: both paths grow by one atom and the search recurses.
			if ( retwert == 0 ) {
				rpos++;
				lpos++;

				retwert = gal_ring_end(rlist,llist,ref rpos,ref lpos,ref rbranch,ref lbranch); 
			} else {
			    gal_ring_eintrag(rlist,llist,rpos,lpos,row_paar,search_column);  
				return( RING_GEFUNDEN );
			}
			return( RING_GEFUNDEN ); 
		}


		private int gal_next_element(ref int z, int element)
		{
			int i, j;
			for (i=z-1; i>=0; i--) {
				for (j=0; j<bondMatrix[i].countColumns; j++) {
					if (bondMatrix[i].columnElement[j] == element) {
						z = i;
						return( OK );
					}
				}
			}
			return( FEHLER );
		}

		
		/// <summary>
		/// Appends a ring to the end of the linked list. Its atoms are the right path up to rpos,
		/// followed by the left path backwards without its meeting atom and without the shared
		/// start atom. Size is rpos + lpos; for example rpos 3 and lpos 3 gives a six membered
		/// ring.
		/// </summary>
		private void gal_ring_eintrag(int[,] rlist, int[,] llist, int rpos, int lpos, int rbranch, int lbranch)
		{
			RING rings_temp;
			if (countRings == 0) {
				rings = new RING();
				rings.prev = rings.next = null;
			}
			else {
				while (rings.next != null) rings = rings.next;

				rings.next = new RING();
				rings_temp = rings;
				rings = rings.next;
				rings.prev = rings_temp;
				rings.next = null;
			}
	
			countRings++;
			rings.ringSize = rpos + lpos;
			rings.ringAtom = new int[rings.ringSize];

			int j;
			for (j=0; j<=rpos; j++) rings.ringAtom[j] = rlist[rbranch, j];

			int j2 = j;
			for (int i=lpos-1; i>=1; i--) rings.ringAtom[j2++] = llist[lbranch, i];

			// With sorted atoms the ring order no longer follows the bonds, which is why
			// gal_bnd_trenn uses the first and last atoms in that case.
			if (sortedRingAtoms) System.Array.Sort(rings.ringAtom);
		}


		private void gal_bnd_trenn ()
		{
			int i,j;
			int k = 0;
			int statistik;
			int helpi, helpj,helpk;
			int ringi, ringj;
			int temp;
	
			// One extra bond is taken per ring closure and chosen ring by ring from the SSSR list,
			// wrapping back to the first ring when the number of closures exceeds the number of
			// rings.
			bonds.countBondsAdd = countBondsToBreak;
			if (countBondsToBreak == 0) return;
			bonds.atomAdd = new int[2,countBondsToBreak];
			for (i=0; i < countBondsToBreak; i++) {
				if (k==countRings) k = 0;
				for (j=0; j < ringsSSSR[k].ringSize-1; j++) {
					ringi = 0;
					ringj = 0;
					if ( sortedRingAtoms )
						{
							ringi = ringsSSSR[k].ringAtom[0];
							ringj = ringsSSSR[k].ringAtom[ringsSSSR[k].ringSize-1];
						}
					else 
						{
							ringi = ringsSSSR[k].ringAtom[j];
							ringj = ringsSSSR[k].ringAtom[j+1];
						}
					int[] flag = new int[3];
					bool[] flag2 = new bool[4];
					// flag[0] and flag[1] count how often each end atom was already used by an
					// earlier chosen bond; flag[2] marks a bond that was already chosen.
					for (temp=0; temp<i; temp++) {
						flag2[0] = ringi == bonds.atomAdd[0,temp];
						flag2[1] = ringj == bonds.atomAdd[1,temp];
						flag2[2] = ringi == bonds.atomAdd[1,temp];
						flag2[3] = ringj == bonds.atomAdd[0,temp];
						if ( flag2[0] || flag2[2] ) flag[0]++;
						if ( flag2[1] || flag2[3] ) flag[1]++;
						if ( flag2[0] && flag2[1] || flag2[2] && flag2[3] ) {
							flag[2] = 1;
							break;
						}
					}
					if (flag[2] == 1) continue;
					else {
						// The bond is skipped if breaking it would leave either end atom with
						// fewer than two MVC neighbours, counting bonds already chosen.
						if ( ((atoms[ringi-1].countMVCs - flag[0]) < 2 ||
							(atoms[ringj-1].countMVCs - flag[1]) < 2) ) continue;
						bonds.atomAdd[0,i] = ringi;
						bonds.atomAdd[1,i] = ringj;
						break;
					}			
				}
				k++;
			}
	
			int atoms_help;
			// Each chosen bond is removed from the geometric bond list, and its partners are moved
			// past countBondsGeo in both atoms' bondedAtomGeo.
			for (temp=0; temp<countBondsToBreak; temp++) {
				statistik = bonds.countBondsGeo;
				for (i=0; i<statistik; i++) {
					if ((bonds.atomAdd[0,temp] == bonds.atomGeo[0,i] &&
						bonds.atomAdd[1,temp] == bonds.atomGeo[1,i])
						||
						(bonds.atomAdd[0,temp] == bonds.atomGeo[1,i] &&
						bonds.atomAdd[1,temp] == bonds.atomGeo[0,i])  
						) {   
						for (helpk = i; helpk < bonds.countBondsGeo-1; helpk++) {
							bonds.atomGeo[0,helpk] = bonds.atomGeo[0,helpk+1];
							bonds.atomGeo[1,helpk] = bonds.atomGeo[1,helpk+1];
						}
						bonds.countBondsGeo--;
					}
				}
		
				for (i=0, j=1; i<2; i++,j--) {
					helpi = (bonds.atomAdd[i,temp] - 1);
					helpj = bonds.atomAdd[j,temp];
			
					atoms_help = 0;
					// The partner must be in bondedAtomGeo, because the chosen bond comes from a
					// ring of the molecule.
					while( atoms[helpi].bondedAtomGeo[atoms_help] != helpj ) {
						atoms_help++;
					}
					for ( ; atoms_help < atoms[helpi].countBondsGeo - 1; atoms_help++) {
						atoms[helpi].bondedAtomGeo[atoms_help] = atoms[helpi].bondedAtomGeo[atoms_help+1];
					}
					// The broken partner moves to the end and stays in the array beyond
					// countBondsGeo instead of being dropped.
					atoms[helpi].bondedAtomGeo[atoms_help] = helpj;
					atoms[helpi].countBondsGeo--;
				}
			}
		}

		
		private void gal_wnk_trenn ()
		{
			int i, j, k;
			int counting, mvci, mvcj, mvck, min, max;
			// A bond angle needs at least three atoms.
			if (countAtoms < 3) return;

			angles = new ANGLES();

			for (mvci=0; mvci<countMVCs; mvci++) {
				max = atoms[mvcs[mvci]-1].countBonds;
				min = atoms[mvcs[mvci]-1].countBondsGeo;
				// A center with n geometric bonds gets 2n - 3 deterministic angles, for example 3
				// with n = 3 and 5 with n = 4. The rest of its n(n-1)/2 pairs, for example 6 - 5 =
				// 1 with n = 4, become additional angles.
				if (min > 1) min = 2 * min - 3;
				else min = 0;
				angles.countAnglesGeo += min;
				angles.countAnglesAdd += max * (max-1) / 2 - min;
			}
			angles.atomGeo = new int[3,angles.countAnglesGeo];
			if ( angles.countAnglesAdd > 0 ) angles.atomAdd = new int[3,angles.countAnglesAdd];
    
			counting = 0;
			int pos=0;
			for (mvci=0; mvci<countMVCs; mvci++) {
				mvcj=0;
				mvck = mvcs[mvci]-1;
				max = 2*atoms[mvck].countBondsGeo-3;
				pos=0;
				int pos2=1;
				for (i=0; i<max; i++) {
					// pos and pos2 choose the pair of neighbours for each deterministic angle; the
					// same 2n - 3 bound as above keeps the count consistent with the allocation.
					if (i>1 && pos == 0) pos = 1;
					else pos = 0;
					if (mvcj==1) {
						mvcj=0;
						pos2++;
					}
					else mvcj=1;
					angles.atomGeo[0,counting]=mvcs[mvci];
					angles.atomGeo[1,counting]=atoms[mvck].bondedAtomGeo[pos];
					angles.atomGeo[2,counting]=atoms[mvck].bondedAtomGeo[pos2];
					counting++;
				}	
			}
	
			// non geometrische bindungswinkel
			counting = 0;
			for (mvci=0; mvci<countMVCs; mvci++) {
				mvck=mvcs[mvci]-1;
				for (i=0; i<atoms[mvck].countBonds-1; i++) {
					int bondedi=atoms[mvck].bondedAtom[i];
					for (j=i+1; j<atoms[mvck].countBonds; j++) {
						int bondedj=atoms[mvck].bondedAtom[j];
						bool flag = true;
						// A neighbour pair becomes an additional angle only if no deterministic
						// angle at the same center already uses it in either order.
						for (k=0; k<angles.countAnglesGeo; k++) {
							if (angles.atomGeo[0,k] == mvcs[mvci]) {
								if (  (angles.atomGeo[1,k] == bondedi 
									&& angles.atomGeo[2,k] == bondedj)
									||
									(angles.atomGeo[1,k] == bondedj 
									&& angles.atomGeo[2,k] == bondedi) 
									) {
									flag=false;
									break;
								}
							}
						}
						if ( flag ) {
							angles.atomAdd[0,counting]=mvcs[mvci];	
							angles.atomAdd[1,counting]=bondedi;
							angles.atomAdd[2,counting]=bondedj;
							++counting;
						}
					}
				}
			}
			// The fill must match the count used for the allocation; a mismatch throws instead of
			// returning incomplete results.
			if (counting != angles.countAnglesAdd) {
				throw new Base.OperationFailedException("Different number of calculated and actual non geometric bond angles: " + angles.countAnglesAdd + "<." + counting);
			}
		}


		private void gal_tor_trenn ()
		{
			int	i;

			// initialization
			torsions = new TORSIONS();
			if (countMVCs < 2) return;
			// The count of deterministic torsions is one less than the number of MVCs. The loop
			// below adds one for each geometric bond whose two atoms both have at least two bonds.
			torsions.countTorsionsGeo = countMVCs - 1;
			torsions.countTorsionsAdd = 0;

			// additional torsion angles
			for (i=0; i<bonds.countBondsGeo; i++) {
				int mvci = bonds.atomGeo[0,i]-1;
				int mvcj = bonds.atomGeo[1,i]-1;
				if (atoms[mvci].countBonds < 2 || atoms[mvcj].countBonds < 2) continue;
				// On a geometric bond every pair of outer neighbours gives a torsion, one of them
				// deterministic; for example 3 and 4 bonds give 2 * 3 = 6 pairs, of which 5 are
				// additional.
				torsions.countTorsionsAdd += (atoms[mvci].countBonds-1) * (atoms[mvcj].countBonds-1) - 1;
			}
			for (i=0; i < bonds.countBondsAdd; i++) {
				int mvci = bonds.atomAdd[0,i]-1;
				int mvcj = bonds.atomAdd[1,i]-1;
				if (atoms[mvci].countBonds < 2 || atoms[mvcj].countBonds < 2) continue;
				// On a broken ring bond every pair of outer neighbours is additional.
				torsions.countTorsionsAdd += (atoms[mvci].countBonds -1) * (atoms[mvcj].countBonds-1);
			}

			// get reservation for torsion angles
			torsions.atomGeo = new int[4,torsions.countTorsionsGeo];
			if (torsions.countTorsionsAdd > 0) torsions.atomAdd = new int[4,torsions.countTorsionsAdd];

			// Calculation of torsion angles 
			int geoI=0, addI=0;
			for (i=0; i<bonds.countBondsGeo; i++) {
				int mvci = bonds.atomGeo[0,i]-1;
				int mvcj = bonds.atomGeo[1,i]-1;
				if (atoms[mvci].countBonds < 2 || atoms[mvcj].countBonds < 2) continue;
				torsions.atomGeo[0,geoI] = bonds.atomGeo[0,i];
				torsions.atomGeo[1,geoI] = bonds.atomGeo[1,i];

				// find 1st torsion atom index
				int atom_mvci;
				// The outer atom is the first geometric partner of the bond end that is not the
				// other end of the bond.
				if (bonds.atomGeo[1,i] == atoms[mvci].bondedAtomGeo[0]) {
					torsions.atomGeo[2,geoI] = atom_mvci = atoms[mvci].bondedAtomGeo[1];
				} else {
					torsions.atomGeo[2,geoI] = atom_mvci = atoms[mvci].bondedAtomGeo[0];
				}

				// find 2nd torsion atom index
				int atom_mvcj;
				if (bonds.atomGeo[0,i] == atoms[mvcj].bondedAtomGeo[0]) {
					torsions.atomGeo[3,geoI] = atom_mvcj = atoms[mvcj].bondedAtomGeo[1];
				} else {
					torsions.atomGeo[3,geoI] = atom_mvcj = atoms[mvcj].bondedAtomGeo[0];
				}
				geoI++;

				for (int j=0; j<atoms[mvci].countBonds; j++) {
					if (atoms[mvci].bondedAtom[j] == bonds.atomGeo[1,i]) continue;
					for (int k=0; k<atoms[mvcj].countBonds; k++) {
						// Every outer pair except the one already used for the deterministic
						// torsion is added.
						if (!(atoms[mvcj].bondedAtom[k] == atom_mvcj
							&& atoms[mvci].bondedAtom[j] == atom_mvci)
							&& atoms[mvcj].bondedAtom[k] != bonds.atomGeo[0,i]) {
							torsions.atomAdd[0,addI] = bonds.atomGeo[0,i];
							torsions.atomAdd[1,addI] = bonds.atomGeo[1,i];
							torsions.atomAdd[2,addI] = atoms[mvci].bondedAtom[j];
							torsions.atomAdd[3,addI] = atoms[mvcj].bondedAtom[k];
							addI++;
						}
					}
				}
			}

			for (i=0; i < bonds.countBondsAdd; i++) {
				int mvci = bonds.atomAdd[0,i]-1;
				int mvcj = bonds.atomAdd[1,i]-1;
				if (atoms[mvci].countBonds < 2 || atoms[mvcj].countBonds < 2) continue;
				for (int j=0; j<atoms[mvci].countBonds; j++) {
					if (atoms[mvci].bondedAtom[j] == bonds.atomAdd[1,i]) continue;
					for (int k=0; k<atoms[mvcj].countBonds; k++) {
						if (atoms[mvcj].bondedAtom[k] == bonds.atomAdd[0,i]) continue;
						torsions.atomAdd[0,addI] = bonds.atomAdd[0,i];
						torsions.atomAdd[1,addI] = bonds.atomAdd[1,i];
						torsions.atomAdd[2,addI] = atoms[mvci].bondedAtom[j];
						torsions.atomAdd[3,addI] = atoms[mvcj].bondedAtom[k];
						addI++;
					}
				}
			}
			// Guards that the fill agrees with the count used for the allocation.
			if (addI != torsions.countTorsionsAdd) {
				throw new Base.OperationFailedException("Different number of calculated and actual non geometric torsion angles" + torsions.countTorsionsAdd + "<->" + addI);
			}
		}
	}
}
