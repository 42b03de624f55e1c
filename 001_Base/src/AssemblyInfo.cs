using System.Reflection;

namespace Base
{
	/// <summary>
	/// The product's name, version and copyright, from the assembly attributes that every part of
	/// the suite carries alike.
	/// </summary>
	public static class AssemblyInfo
	{
		private static readonly Assembly assembly = typeof(AssemblyInfo).Assembly;

		public static string Product
		{
			get { return assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
		}

		public static string Version
		{
			get { return assembly.GetName().Version.ToString(); }
		}

		public static string Copyright
		{
			get { return assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
		}
	}
}
