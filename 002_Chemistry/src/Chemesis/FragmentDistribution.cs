using System.Collections.Generic;

using Base;

namespace Chemistry.Chemesis
{

  /// <summary>
  /// Represents a fragment distribution of a chemical compound or a set of chemical compounds.
  /// </summary>
  public class FragmentDistribution
  {

    #region fields

    /// <summary>
    /// Holds clones of the caller's FragmentInfo objects, so changes to the source arrays later on
    /// do not affect this distribution.
    /// </summary>
    private List<FragmentInfo> fragmentInfos = new List<FragmentInfo>( 10 );
    /// <summary>
    /// Stays at 1 when the single-argument constructor is used, which makes the "total" results
    /// equal the per-molecule results.
    /// </summary>
    private int multiplicity = 1;

    #endregion // fields

    /// <summary>
    /// Initializes a new instance of the <see cref="FragmentDistribution"/> class.
    /// </summary>
    /// <param name="fragmentInfos">Information about the chemical fragments.</param>
    public FragmentDistribution( FragmentInfo[] fragmentInfos )
    {
      if (fragmentInfos == null) throw new System.ArgumentNullException( "fragmentInfos" );
      for (int i = 0; i < fragmentInfos.Length; i++)
      {
        FragmentInfo temp = fragmentInfos[i];
        // Each entry is cloned before it is added. This means the instance-duplicate check in Add
        // can never trigger here; only the check for a repeated Fragment value can reject an
        // entry.
        this.Add( temp.Clone() );
      } // i
    } // FragmentDistribution

    /// <summary>
    /// Initializes a new instance of the <see cref="FragmentDistribution"/> class
    /// for the calculation of fragment distributions of chemical compounds.
    /// </summary>
    /// <param name="fragmentInfos">Information about the chemical fragments.</param>
    /// <param name="multiplicity">The multiplicity.</param>
    public FragmentDistribution( FragmentInfo[] fragmentInfos, int multiplicity )
    {
      if (fragmentInfos == null) throw new System.ArgumentNullException( "fragmentInfos" );
      // Validated before any entries are added, so an invalid multiplicity fails without doing any
      // work.
      if (multiplicity < 1) throw new System.ArgumentOutOfRangeException( "multiplicity",
                                                                          "A multiplicity must satisfy condition: m ≥ 1" );
      for (int i = 0; i < fragmentInfos.Length; i++)
      {
        FragmentInfo temp = fragmentInfos[i];
        this.Add( temp.Clone() );
      } // i
      this.multiplicity = multiplicity;
    } // FragmentDistribution

    #region properties

    /// <summary>
    /// Gets the number of managed instances of type FragmentInfo.
    /// </summary>
    public int CountFragmentInfos
    {
      get { return fragmentInfos.Count; }
    } // CountFragmentInfos

    /// <summary>
    /// Provides access to an indexed instance of type FragmentInfo.
    /// </summary>
    public FragmentInfo this[int index]
    {
      get { return fragmentInfos[index]; }
    } // this[]

    #endregion // properties

    /// <summary>
    /// Attaches an instance of the type FragmentInfo to the list.
    /// </summary>
    /// <param name="fragmentInfo">The instance of FragmentInfo to be attached.</param>
    private void Add( FragmentInfo fragmentInfo )
    {
      if (fragmentInfo == null) throw new System.ArgumentNullException( "fragmentInfo" );
      if (Contains( fragmentInfo )) throw new DuplicateObjectException( "The specified information always exists for fragment: " + fragmentInfo.Fragment.ToString(),
                                                                        "fragmentInfo" );
      // Each Fragment value may occur at most once, because GetFrequency(Fragment, bool) returns
      // only the first match. Passing an array that lists a fragment twice throws
      // ArgumentException from the constructor.
      if (Contains( fragmentInfo.Fragment )) throw new System.ArgumentException( "There is already an entry providing information on the specified chemical fragment: " + fragmentInfo.Fragment.ToString(),
                                                                                 "fragmentInfo" );
      fragmentInfos.Add( fragmentInfo );
    } // Add

    /// <summary>
    /// Determines whether the list contains a specific instance of the type FragmentInfo.
    /// </summary>
    /// <param name="fragmentInfo">The item to search in the container.</param>
    /// <returns>true, if the specified instance was found in the list; otherwise, false.</returns>
    private bool Contains( FragmentInfo fragmentInfo )
    {
      return fragmentInfos.Contains( fragmentInfo );
    } // Contains

    /// <summary>
    /// Determines whether the source (or parent) instance contains a specific value.
    /// </summary>
    /// <param name="fragment">A value of type Fragment.</param>
    /// <returns>true, if the specified value was found in the source (or parent) instance; otherwise, false.</returns>
    private bool Contains( Fragment fragment )
    {
      return (FindFragmentInfo( fragment ) != null);
    } // Contains

    /// <summary>
    /// Tries to locate and return the first instance of FragmentInfo, in the collection, that matches the specified search parameters.
    /// </summary>
    /// <param name="fragment">A value of type Fragment.</param>
    /// <returns>The instance of type FragmentInfo, if the item was found; otherwise, null.</returns>
    private FragmentInfo FindFragmentInfo( Fragment fragment )
    {
      FragmentInfo result = null;
      for (int i = 0; i < fragmentInfos.Count; i++)
      {
        FragmentInfo item = fragmentInfos[i];
        if (item.Fragment == fragment)
        {
          result = item;
          break;
        } // if
      } // i
      return result;
    } // FindFragmentInfo

    /// <summary>
    /// Returns the number of non-hydrogen atoms.
    /// </summary>
    /// <param name="total">true, to return the total number of occurrences of chemical fragments;
    /// false, to return the number of occurrences of chemical fragments used to construct the target molecule.</param>
    /// <returns>The number of non-hydrogen atoms.</returns>
    public int GetCountNonHydrogenAtoms( bool total )
    {
      int result = 0;
      for (int i = 0; i < fragmentInfos.Count; i++)
      {
        FragmentInfo temp = fragmentInfos[i];
        // Each fragment contributes its heavy-atom count times its frequency. For example, 2 COOH
        // gives 3 × 2 = 6. A fragment unknown to FragmentInfo makes this method throw.
        result += FragmentInfo.GetCountNonHydrogenAtoms( temp.Fragment ) * temp.Frequency;
      } // i
      // The total is the per-molecule count scaled by multiplicity. For example, 6 atoms with
      // multiplicity 3 gives 18.
      return (total ? multiplicity * result : result);
    } // GetCountNonHydrogenAtoms

    /// <summary>
    /// Returns the fragment at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The fragment at the specified index.</returns>
    public Fragment GetFragment( int index )
    {
      return fragmentInfos[index].Fragment;
    } // GetFragment

    /// <summary>
    /// Returns the frequency of a particular chemical fragment.
    /// </summary>
    /// <param name="fragment">A chemical fragment.</param>
    /// <param name="total">true, to return the total number of occurrences of the specified chemical fragment;
    /// false, to return the frequency of the chemical fragment used to construct the target molecule.</param>
    /// <returns>The frequency of a particular chemical fragment.</returns>
    public int GetFrequency( Fragment fragment, bool total )
    {
      FragmentInfo temp = FindFragmentInfo( fragment );
      // An absent fragment throws instead of returning 0, so callers must only ask for fragments
      // that are in the distribution.
      if (temp != null) return total ? multiplicity * temp.Frequency : temp.Frequency;
      else throw new OperationFailedException( "No information was found on the specified chemical fragment: " + fragment.ToString(),
                                               "FragmentDistribuition.GetFrequency" );
    } // GetFrequency

    /// <summary>
    /// Returns the frequency of occurrences of all chemical fragments.
    /// </summary>
    /// <param name="total">true, to return the total number of occurrences of all chemical fragments;
    /// false, to return the number of occurrences of chemical fragments used to construct the target molecule.</param>
    /// <returns>The frequency of occurrences of all chemical fragments.</returns>
    public int GetFrequency( bool total )
    {
      int result = 0;
      for (int i = 0; i < fragmentInfos.Count; i++)
      {
        FragmentInfo temp = fragmentInfos[i];
        result += temp.Frequency;
      } // i
      return (total ? multiplicity * result : result);
    } // GetFrequency

    /// <summary>
    /// Returns the maximum frequency for all chemical fragments.
    /// </summary>
    /// <param name="total">true, to return the total number of occurrences of the specified chemical fragment;
    /// false, to return the frequency of the chemical fragment used to construct the target molecule.</param>
    /// <returns>The maximum frequency for all chemical fragments.</returns>
    public int GetMaxFrequency( bool total )
    {
      // On an empty distribution this stays int.MinValue, and with total set, multiplying it by a
      // multiplicity above 1 overflows silently.
      int result = int.MinValue;
      for (int i = 0; i < fragmentInfos.Count; i++)
      {
        FragmentInfo temp = fragmentInfos[i];
        if (result < temp.Frequency) result = temp.Frequency;
      } // i
      return (total ? multiplicity * result : result);
    } // GetMaxFrequency

  } // FragmentDistribution
}
