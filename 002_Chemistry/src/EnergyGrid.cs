using System;
using System.Collections.Generic;

namespace Chemistry
{
	/// <summary>
	/// A cubic grid of precomputed interaction energies, one energy per ligand atom and grid point.
	/// Points are filled on demand, so only visited points take memory.
	/// </summary>
	public class EnergyGrid
	{
		private double xMin;
		private double yMin;
		private double zMin;
		private double delta;
		/// <summary>
		/// The number of grid points along each axis.
		/// </summary>
		private int countPoints;
		private Dictionary<long, double>[] energies;

		/// <summary>
		/// Creates a grid whose lowest corner is (xMin, yMin, zMin) and which spans range Å along
		/// each axis in steps of delta Å.
		/// </summary>
		public EnergyGrid(double xMin, double yMin, double zMin, double range, double delta, int nLigandAtoms)
		{
			this.xMin = xMin;
			this.yMin = yMin;
			this.zMin = zMin;
			this.delta = delta;
			this.countPoints = (int)Math.Floor(range / delta) + 1;
			this.energies = new Dictionary<long, double>[nLigandAtoms];
			for (int i = 0; i < nLigandAtoms; i++)
				energies[i] = new Dictionary<long, double>();
		}

		/// <summary>
		/// Gives the indexes of the grid point nearest to a position; false if it lies outside the grid.
		/// </summary>
		public bool CoordinatesToGridIndexes(double x, double y, double z, ref int ix, ref int iy, ref int iz)
		{
			int i = (int)Math.Round((x - xMin) / delta);
			int j = (int)Math.Round((y - yMin) / delta);
			int k = (int)Math.Round((z - zMin) / delta);

			if (i < 0 || j < 0 || k < 0 || i >= countPoints || j >= countPoints || k >= countPoints)
				return false;

			ix = i;
			iy = j;
			iz = k;
			return true;
		}

		public void GridIndexesToGridCoordinates(int ix, int iy, int iz, ref double x, ref double y, ref double z)
		{
			x = xMin + ix * delta;
			y = yMin + iy * delta;
			z = zMin + iz * delta;
		}

		public bool FindEnergy(int atom, int ix, int iy, int iz, out double energy)
		{
			return energies[atom].TryGetValue(GetPointIndex(ix, iy, iz), out energy);
		}

		public void AddEnergy(int atom, int ix, int iy, int iz, double energy)
		{
			energies[atom][GetPointIndex(ix, iy, iz)] = energy;
		}

		private long GetPointIndex(int ix, int iy, int iz)
		{
			return ((long)iz * countPoints + iy) * countPoints + ix;
		}
	}
}
