using Base;

namespace Chemistry
{
	/// <summary>
	/// Represents a shape vector pair of type A and B
	/// </summary>
	public class ShapeVectorPair : Pair<ShapeVector3D, ShapeVector3D>
	{
		/// <summary>
		/// Pairs two shape vectors as ItemA and ItemB.
		/// </summary>
		public ShapeVectorPair(ShapeVector3D shapeVectorA, ShapeVector3D shapeVectorB) :
			base(shapeVectorA, shapeVectorB)
		{
		}
	}
}
