using System.Reflection;

namespace Base
{
	/// <summary>
	/// The name, version and copyright of the running program, from its assembly's attributes.
	/// </summary>
	public static class AssemblyInfo
	{
		private static Assembly Assembly
		{
			get { return Assembly.GetEntryAssembly() ?? typeof(AssemblyInfo).Assembly; }
		}

		public static string Product
		{
			get { return Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Assembly.GetName().Name; }
		}

		public static string Version
		{
			get { return Assembly.GetName().Version.ToString(); }
		}

		public static string Copyright
		{
			get { return Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty; }
		}
	}
}
