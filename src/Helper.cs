using System.IO;
using System.Reflection;

namespace AutomateGLConsolidation
{
   /// <summary>
   /// The program's own product data, read from the assembly, and path joining.
   /// </summary>
   internal static class Helper
   {
      private static readonly Assembly _assembly = typeof(Helper).Assembly;

      public static string AssemblyProduct
      {
         get { return _assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
      }

      public static string AssemblyTitle
      {
         get { return _assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title; }
      }

      public static string AssemblyCopyright
      {
         get { return _assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
      }

      public static string BuildNumber
      {
         get { return "Build " + _assembly.GetName().Version; }
      }

      /// <summary>
      /// Joins a folder and a name; a name that is already a full path stays as it is.
      /// </summary>
      public static string AppendPath(string sFolder, string sName)
      {
         return Path.Combine(sFolder, sName);
      }
   }
}
