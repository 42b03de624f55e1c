namespace Mathematics
{
	/// <summary>Defines numerical computation functions for 2-dimensional geometry</summary>
	public static class Geometry2D
	{
		public static bool RectContainsPoint(int left, int top, int right, int bottom, int x, int y)
		{
			// Strict comparisons exclude points lying on the edges.
			return (x > left && x < right && y > top && y < bottom);
		}
	}
}
