/*
 * Carries the Cavity that an event refers to.
 */
using System;

namespace Chemistry
{
	public class CavityEventArgs : EventArgs
	{

		private Cavity cavity;

		public CavityEventArgs( Cavity cavity)
		{
			this.cavity = cavity;
		}

		public Cavity Cavity
		{
			get { return cavity; }
		}

	}
}
