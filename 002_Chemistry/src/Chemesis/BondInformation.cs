using System;
using System.Collections.Generic;
using System.IO;

using Base;

using static Chemistry.PeriodicTable;

namespace Chemistry.Chemesis
{

  /// <summary>
  /// Contains bond information of chemical bonds.
  /// </summary>
  public class BondInformation
  {

    #region fields

    private List<BondInfo> bondInfos = new List<BondInfo>( 10 );

    #endregion // fields

    /// <summary>
    /// Initializes a new instance of the <see cref="BondInformation"/> class.
    /// </summary>
    public BondInformation()
    {

    } // BondInformation

    /// <summary>
    /// Gets the number of managed instances of type BondInfo.
    /// </summary>
    public int CountBondInfos
    {
      get { return bondInfos.Count; }
    } // CountBondInfos

    /// <summary>
    /// Provides access to an indexed instance of type BondInfo.
    /// </summary>
    public BondInfo this[int index]
    {
      get { return bondInfos[index]; }
    } // this[]

    /// <summary>
    /// Attaches an instance of the type BondInfo to the list.
    /// </summary>
    /// <param name="bondInfo">The instance of BondInfo to be attached.</param>
    public void Add( BondInfo bondInfo )
    {
      if (bondInfo == null) throw new ArgumentNullException( "bondInfo" );
      // Duplicates are detected by List.Contains, so only an instance already in the list (or one
      // that BondInfo's own equality treats as equal) is rejected; a second entry for the same
      // element pair and bond type is still accepted.
      if (this.Contains( bondInfo )) throw new DuplicateObjectException( "The specified instance of an bond information entry always exists",
                                                                         "bondInfo" );
      bondInfos.Add( bondInfo );
    } // Add

    /// <summary>
    /// Determines whether the list contains a specific instance of the type BondInfo.
    /// </summary>
    /// <param name="bondInfo">The item to search in the container.</param>
    /// <returns>true, if the specified instance was found in the list; otherwise, false.</returns>
    private bool Contains( BondInfo bondInfo )
    {
      return bondInfos.Contains( bondInfo );
    } // Contains

    /// <summary>
    /// Determines whether the source (or parent) instance contains a specific value.
    /// </summary>
    /// <param name="elementA">An element value.</param>
    /// <param name="elementB">An element value.</param>
    /// <param name="bondType">A bond type.</param>
    /// <returns>true, if the specified value was found in the source (or parent) instance; otherwise, false.</returns>
    private bool Contains( Element elementA, Element elementB, BondType bondType )
    {
      return (FindBondInfo( elementA, elementB, bondType ) != null);
    } // Contains

    /// <summary>
    /// Tries to locate and return the first instance of BondInfo, in the collection, that matches the specified search parameters.
    /// </summary>
    /// <param name="elementA">An element value.</param>
    /// <param name="elementB">An element value.</param>
    /// <param name="bondType">A bond type.</param>
    /// <returns>The instance of BondInfo, if the item was found; otherwise, null.</returns>
    public BondInfo FindBondInfo( Element elementA, Element elementB, BondType bondType )
    {
      // Returns the first entry in insertion order whose IsDefinedFor matches, so when several
      // entries match, the one added earliest wins.
      BondInfo result = null;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (item.IsDefinedFor( elementA, elementB, bondType ))
        {
          result = item;
          break;
        } // if
      } // i
      return result;
    } // FindBondInfo

    /// <summary>
    /// Returns the maximum value of the Frequency property found in the bond informations.
    /// </summary>
    /// <returns>The maximum value of the Frequency property found in the bond informations.</returns>
    public int GetMaxFrequency()
    {
      // Starts at Int32.MinValue so that any frequency, even a negative one, replaces it; an empty
      // list returns Int32.MinValue rather than zero.
      int result = Int32.MinValue;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (result < item.Frequency) result = item.Frequency;
      } // i
      return result;
    } // GetMaxFrequency

    /// <summary>
    /// Returns the total value of the Frequency property found in the bond informations.
    /// </summary>
    /// <returns>The total value of the Frequency property found in the bond informations.</returns>
    public int GetTotalFrequency()
    {
      // Summed in int without a checked context, so a very large total wraps around instead of
      // throwing.
      int result = 0;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        result += item.Frequency;
      } // i
      return result;
    } // GetTotalFrequency

    /// <summary>
    /// Returns the maximum value of the Energy property found in the bond informations.
    /// </summary>
    /// <returns>The maximum value of the Energy property found in the bond informations.</returns>
    public double GetMaxEnergy()
    {
      // Starts at Double.MinValue; an empty list returns Double.MinValue, which the report prints
      // as a huge negative number.
      double result = Double.MinValue;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (result < item.Energy) result = item.Energy;
      } // i
      return result;
    } // GetMaxEnergy

    /// <summary>
    /// Returns the maximum value of the Energy2eBond property found in the bond informations.
    /// </summary>
    /// <returns>The maximum value of the Energy2eBond property found in the bond informations.</returns>
    public double GetMaxEnergy2eBond()
    {
      double result = Double.MinValue;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (result < item.Energy2eBond) result = item.Energy2eBond;
      } // i
      return result;
    } // GetMaxEnergy2eBond

    /// <summary>
    /// Returns the maximum value of the Energy2eBondRelative property found in the bond informations.
    /// </summary>
    /// <returns>The maximum value of the Energy2eBondRelative property found in the bond informations.</returns>
    public double GetMaxEnergy2eBondRelative()
    {
      double result = Double.MinValue;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (result < item.Energy2eBondRelative) result = item.Energy2eBondRelative;
      } // i
      return result;
    } // GetMaxEnergy2eBondRelative

    /// <summary>
    /// Returns the maximum value of the Length property found in the bond informations.
    /// </summary>
    /// <returns>The maximum value of the Length property found in the bond informations.</returns>
    public double GetMaxLength()
    {
      double result = Double.MinValue;
      for (int i = 0; i < bondInfos.Count; i++)
      {
        BondInfo item = bondInfos[i];
        if (result < item.Length) result = item.Length;
      } // i
      return result;
    } // GetMaxLength

    /// <summary>
    /// Performs a couple of necessary precalculations.
    /// </summary>
    public void PerformPrecalculations()
    {
      // Two passes are needed: the first sets the per-pair energy of every entry, and the second
      // sets the relative energy by looking up lower-order entries of the same element pair.
      int i = 0;
      BondInfo item;
      while ( i < bondInfos.Count )
      {
        item = bondInfos[i];
        // Divides by the numeric value of the bond type, taken as the number of electron pairs.
        // With Double = 2, an energy of 614 gives 307. Because Energy is a double, a bond type of
        // value 0 gives Infinity or NaN rather than an exception.
        item.Energy2eBond = item.Energy / (int) item.BondType;
        i++;
      } // while
      i = 0; 
      while ( i < bondInfos.Count )
      {
        item = bondInfos[i];
        // Stays at 0 for single bonds and for any bond whose lower-order partner is missing, so
        // the relative energy then equals the full bond energy.
        double energy = 0.0;
        if (item.BondType == BondType.Double)
        { // double bond
          // For a double bond the matching single-bond energy is subtracted, leaving the
          // contribution of the extra pair. For example, 614 − 348 = 266.
          BondInfo preorder = FindBondInfo( item.ElementA, item.ElementB, BondType.Single );
          if (preorder != null) energy = preorder.Energy;
        } // if
        if (item.BondType == BondType.Triple)
        { // pi-component of triple bond, relative method
          // For a triple bond the double-bond energy is subtracted, not the single-bond energy, so
          // only the last added pair counts. For example, 839 − 614 = 225.
          BondInfo preorder = FindBondInfo( item.ElementA, item.ElementB, BondType.Double );
          if (preorder != null) energy = preorder.Energy;
        } // if
        item.Energy2eBondRelative = item.Energy - energy;
        i++;
      } // while
    } // PerformPrecalculations

    /// <summary>
    /// Writes properties of contained bond informations to a file.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    public void DebugOut( string path )
    {
      if (path == null) throw new ArgumentNullException( "path" );
      // StreamWriter creates the file or overwrites an existing one, and disposing it at the end
      // of the using block flushes the output.
      using (StreamWriter stream = new StreamWriter( path ))
      {
        stream.WriteLine( "BOND ENTHALPIES / BOND DISSOCIATION ENERGIES ΔH°b OF CHEMICAL BONDS" );
        stream.WriteLine();
        // Column layout is tab-separated, with four tabs between columns; each data row below
        // follows the same layout.
        stream.WriteLine( "BOND\t\t\t\tE°b[kl/mol]\t\t\t\tE°2eb[kl/mol]\t\t\t\tE°2eb(rel)[kl/mol]" );
        for (int i = 0; i < bondInfos.Count; i++)
        {
          BondInfo item = bondInfos[i];
          // The per-pair and relative columns only hold meaningful values after
          // PerformPrecalculations has run; before that they print whatever values the entries
          // already carry.
          stream.WriteLine( item.Symbol + "\t\t\t\t" + item.Energy.ToString( "F2" ) + "\t\t\t\t" +
                            item.Energy2eBond.ToString( "F2" ) + "\t\t\t\t" + item.Energy2eBondRelative.ToString( "F2" ) );
        } // i
        stream.WriteLine();
        // The summary lines recompute the maxima over the full list, so an empty list prints
        // Double.MinValue here.
        stream.WriteLine( "maxE°b[kl/mol] = " + GetMaxEnergy().ToString( "F2" ) );
        stream.WriteLine( "maxE°2eb[kl/mol] = " + GetMaxEnergy2eBond().ToString( "F2" ) );
        stream.WriteLine( "maxE°2eb(rel)[kl/mol] = " + GetMaxEnergy2eBondRelative().ToString( "F2" ) );
      } // stream
    } // DebugOut

  } // BondInformation

} // Chemistry.Chemesis
