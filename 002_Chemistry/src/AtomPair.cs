#region Using Directives


using Base;

#endregion

namespace Chemistry
{
	/// <summary>
	/// The atom pair.
	/// </summary>
	public class AtomPair : Pair<Atom, Atom>
	{
		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of this class. The
		/// <see cref="AtomPair"/> class.
		/// </summary>
		/// <param name="atomA">The first atom.</param>
		/// <param name="atomB">The second atom.</param>
		public AtomPair(Atom atomA, Atom atomB)
			: base(atomA, atomB)
		{
		}

		#endregion
	}
}
