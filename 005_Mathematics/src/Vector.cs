using System;
using System.Diagnostics;

namespace Mathematics
{
	/// <summary>Implements a simple container class for vector elements</summary>
	public class Vector<T>
	{
		/// <summary>The individual elements of this vector</summary>
		private T[] elements = new T[0];


		/// <summary>Constructs an instance of this class</summary>
		public Vector()
		{
			// Do nothing
		}

		/// <summary>Constructs an instance of this class</summary>
		/// <param name="dimension">The dimension of this vector</param>
		public Vector(int dimension)
		{
			if (dimension < 0)
				throw new ArgumentOutOfRangeException("dimension", "The dimension dim(v) of a vector v must satisfy condition: dim(v) ≥ 0");

			SetDimension(dimension, true);
		}

		/// <summary>Gets or sets an element of this vector</summary>
		public T this[int index]
		{
			get { return elements[index]; }
			set { elements[index] = value; }
		}

		/// <summary>Gets or sets the dimension of this vector</summary>
		public int Dimension
		{
			get { return elements.Length; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Dimension", "The dimension dim(v) of a vector v must satisfy condition: dim(v) ≥ 0");

				// Changing the dimension replaces the array, so existing elements are lost;
				// setting the same dimension keeps the array but resets its contents.
				SetDimension(value, true);
			}
		}

		/// <summary>Copies all the vector elements of another vector to this one</summary>
		/// <param name="toCopy">The other vector whose elements to copy</param>
		public void CopyFrom(Vector<T> toCopy)
		{
			if (toCopy == null)
				throw new ArgumentNullException("toCopy");

			if (toCopy.Dimension != Dimension)
				throw new ArgumentException("The vector to copy elements from must be of equal dimension: " + Dimension.ToString(), "toCopy");

			// Dimensions are checked equal first, so the target array never has to grow.
			toCopy.elements.CopyTo(elements, 0);
		}

		/// <summary>Ensures a vector of specified dimension</summary>
		/// <param name="vector">The vector whose dimension to ensure</param>
		/// <param name="dimension">The required dimension of the vector</param>
		public static void EnsureVectorDimension(Vector<T> vector, int dimension)
		{
			// The dimension is only assigned on a mismatch, because assigning it resets every
			// element.
			if (vector.Dimension != dimension)
				vector.Dimension = dimension;
		}

		/// <summary>Removes and initializes all elements of this vector</summary>
		public void Reinitialize()
		{
			// Array.Initialize only runs parameterless constructors of value types; for reference
			// types and primitives it leaves the elements unchanged.
			Array.Clear(this.elements, 0, this.elements.Length);
			this.elements.Initialize();
		}

		/// <summary>Reverses the elements of this vector</summary>
		public void Reverse()
		{
			Array.Reverse(this.elements);
		}

		/// <summary>Sets the dimension of this vector</summary>
		/// <param name="dimension">The dimension of the vector</param>
		/// <param name="initialize">true: Initializes the elements of this vector; false: Otherwise</param>
		private void SetDimension(int dimension, bool initialize)
		{
			// Zero and negative dimensions both fall through to an empty array; the public callers
			// reject negatives first.
			if (dimension > 0)
			{
				if (dimension != this.elements.Length)
					this.elements = new T[dimension];

				if (initialize)
					this.elements.Initialize();
			}
			else
				this.elements = new T[0];
		}

		/// <summary>Shifts the elements of this vector</summary>
		/// <param name="increment">The shift Δ of the elements of vector v</param>
		/// <remarks>The boundary condition Δ ϵ [0, dim(v)] is enforced for <paramref name="increment"/>.</remarks>
		public void Shift(int increment)
		{
			// A shift of 0 or of the full length leaves the order unchanged, so both pass the
			// check and do nothing.
			if (increment < 0 || increment > elements.Length)
				throw new ArgumentOutOfRangeException("increment", "The increment Δ for shifting the elements of a vector v of dimension dim(v) must satisfy condition: Δ ϵ [0, dim(v)]");

			int cc = this.elements.Length;

			if (cc > 1)
			{
				if (increment > 0 && increment < cc)
				{
					// Rotates right by one position per pass, costing increment * dimension moves.
					// Example: (1, 2, 3) shifted by 1 becomes (3, 1, 2).
					for (int k = 1; k <= increment; k++)
					{
						T lastElement = this.elements[cc - 1];
						for (int i = cc - 1; i > 0; i--)
						{
							this.elements[i] = this.elements[i - 1];
						}

						this.elements[0] = lastElement;
					}
				}
			}
		}

		/// <summary>Outputs the elements of this vector</summary>
		public void DebugOut()
		{
			Debug.WriteLine("dim(v) = " + elements.Length.ToString());
			Debug.Write("v = (");
			for (int i = 0; i < this.elements.Length; i++)
			{
				if (i == this.elements.Length - 1)
					Debug.Write(elements[i].ToString() + ")");
				else
					Debug.Write(elements[i].ToString() + ", ");
			}

			Debug.WriteLine(String.Empty);
		}
	}
}
