using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Xunit;

// Forms share one X display and the Mono WinForms driver: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Reaches the private fields and handlers of a form, as the designer wires them.
	/// </summary>
	internal static class Priv
	{
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, All);
				if (field != null)
					return (T)field.GetValue(target);
				PropertyInfo property = t.GetProperty(name, All);
				if (property != null)
					return (T)property.GetValue(target, null);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static object Call(object target, string name, params object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(All))
				{
					if (method.Name == name && method.GetParameters().Length == args.Length)
					{
						try { return method.Invoke(target, args); }
						catch (TargetInvocationException e) { throw e.InnerException; }
					}
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		/// <summary>
		/// The control's children, their children and so on.
		/// </summary>
		public static Control[] AllControls(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
		}

		/// <summary>
		/// Runs the action and closes each message box it opens, which would otherwise stop the run.
		/// </summary>
		public static void CloseMessageBoxesDuring(Action action)
		{
			EventHandler close = (sender, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
			Application.Idle += close;
			try { action(); }
			finally { Application.Idle -= close; }
		}

		/// <summary>
		/// Lets the form's queued events (timers, paints) run for the given time.
		/// </summary>
		public static void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
		}
	}

	internal static class TestData
	{
		/// <summary>
		/// A file under tests/Data, found from the calling test's source file.
		/// </summary>
		public static string DataPath(string name, [CallerFilePath] string source = "")
		{
			return Path.Combine(Path.GetDirectoryName(source), "Data", name);
		}
	}
}
