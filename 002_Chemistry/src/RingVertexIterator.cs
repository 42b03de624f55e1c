namespace Chemistry
{
    using System.Collections.Generic;

	/// <summary>
	/// Iterates over all (real) vertices of a ring from a given start to a certain end vertex
	/// in clockwise or counter clockwise direction.
	/// </summary>
	public class RingVertexIterator
	{

		private int ringSize;
		private int vertexIdStart;
		private int vertexIdEnd;
		private int vertexId;

		private RotationalDirection rotationalDirection;

		private List<int> vertexIds = new List<int>(); //!< The path of ring vertices to be taken

		public RingVertexIterator(int ringSize, int vertexIdStart, int vertexIdEnd, RotationalDirection rotationalDirection)
		{
			this.ringSize = ringSize;
			this.vertexIdStart = vertexIdStart;
			this.vertexIdEnd = vertexIdEnd;

			this.vertexId = vertexIdStart;
			this.vertexIds.Add(vertexIdStart);

			this.rotationalDirection = rotationalDirection;
		}

		/// <summary>
		/// The size of the ring given as the number of ring vertices.
		/// </summary>
		public int RingSize
		{
			get { return ringSize; }
		}

		/// <summary>
		/// The direction of (cyclic) traversal around the ring.
		/// </summary>
		public RotationalDirection RotationalDirection {
			get { return this.rotationalDirection; }
		}

		/// <summary>
		/// The index of the start ring vertex.
		/// </summary>
		public int VertexIdStart
		{
			get { return vertexIdStart; }
		}

		/// <summary>
		/// The index of the end ring vertex.
		/// </summary>
		public int VertexIdEnd
		{
			get { return vertexIdEnd; }
		}

		/// <summary>
		/// The index of the current ring vertex.
		/// </summary>
		public int VertexId
		{
			get { return vertexId; }
		}

		/// <summary>
		/// The indices of all ring vertices that comprise the entire traversal.
		/// Starting with the start (first) and finishing with the end (last) vertex.
		/// </summary>
		public int[] VertexIds
		{
			get { return vertexIds.ToArray(); }
		}

		/// <summary>
		/// Reached once the current vertex equals the end; if start equals end, iteration ends at
		/// once.
		/// </summary>
		public bool End()
		{
			return this.vertexId == vertexIdEnd;
		}

		/// <summary>
		/// Vertex indices are one-based in 1..ringSize. Clockwise counts down with 1 wrapping to
		/// ringSize; counter-clockwise counts up with ringSize wrapping to 1. For example, size 6
		/// from 5 to 2 counter-clockwise gives 5, 6, 1, 2.
		/// </summary>
		public bool Next()
		{
			if (!this.End())
			{
				switch (rotationalDirection)
				{
					case RotationalDirection.Clockwise:
						if (vertexId == 1)
							vertexId = this.ringSize;
						else
							vertexId = vertexId - 1;
						this.vertexIds.Add(vertexId);
						break;
					case RotationalDirection.CounterClockwise:
						if (vertexId == this.ringSize)
							vertexId = 1;
						else
							vertexId = vertexId + 1;
						this.vertexIds.Add(vertexId);
						break;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Clears the recorded path and starts again at the start vertex.
		/// </summary>
		public void Reset()
		{
			this.vertexIds.Clear();
			this.vertexId = this.vertexIdStart;
			this.vertexIds.Add(vertexId);
		}

		/// <summary>
		/// If the end is never reached, for instance when it lies outside 1..ringSize, this loop
		/// never terminates.
		/// </summary>
		public static int[] GetVertexIds(int ringSize, int vertexIdStart, int vertexIdEnd, RotationalDirection rotationalDirection)
		{
			RingVertexIterator vertexIterator = new RingVertexIterator(ringSize, vertexIdStart, vertexIdEnd, rotationalDirection);
			while (!vertexIterator.End())
				vertexIterator.Next();

			return vertexIterator.VertexIds;
		}

	}
}
