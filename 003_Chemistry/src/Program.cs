/*
 * Application entry point: installs a Base.Log as the message handler, initializes
 * ChemistryKernel, runs the main form and clears the log handler on exit. The path helpers derive
 * from the entry assembly's location.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace Chemistry
{
    static class Program
    {
      public static string Directory { get { return System.IO.Path.GetDirectoryName(Program.Path); } }
      public static string FileName { get { return System.IO.Path.GetFileName(Program.Path); } }
      public static string Path { get { return Assembly.GetEntryAssembly().Location; } }  

      private static void InitializeMessageHandler()
      {
        Base.MessageHandler.Log = new Base.Log();
      }

      private static void ShutdownMessageHandler()
      {
        Base.MessageHandler.Log = null;
      }

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static void Main()
      {
        // The finally block clears the log even when initialization or the form throws, and
        // otherwise only after Application.Run returns.
        try
        {
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          InitializeMessageHandler();
          ChemistryKernel.Initialize();
          Application.Run(new FrmChemSpace3D());
        }
        finally
        {       
          ShutdownMessageHandler();
        }
      }
    }
}
