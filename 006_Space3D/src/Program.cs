#region Using directives
using System;
using System.Windows.Forms;
#endregion Using directives
namespace Space3D
{
  #region Static Class Program

  /// <summary>
  /// The main entry point for the application.
  /// </summary>
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Both settings must come before any window exists; SetCompatibleTextRenderingDefault throws
      // if called afterwards. Run blocks until the viewer closes.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new FrmObjectViewer3D());
    }
  }
  #endregion Static Class Program
}
