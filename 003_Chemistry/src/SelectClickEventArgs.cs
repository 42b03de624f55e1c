/*
 * Immutable event data carrying a click's X and Y coordinates and a selection flag, fixed by the
 * constructor and exposed read-only.
 */
using System;

namespace Chemistry
{
	public class SelectClickEventArgs : EventArgs
	{
		int x;
		int y;
		bool selected;

		public SelectClickEventArgs(int x, int y, bool selected)
		{
			this.x = x;
			this.y = y;
			this.selected = selected;
		}

		public bool Selected{
			get { return selected; }
		}

		public int X{
			get { return x; }
		}

		public int Y{
			get { return y; }

		}
	}
}
