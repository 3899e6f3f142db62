// Stand-in for the host program Sage 300 ERP: where the installation named by ACCPAC_HOST lies and
// how its plain-text files are read and written. It is not the real product.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AccpacCOMAPI
{
   internal static class AccpacHost
   {
      public static string Root
      {
         get { return Environment.GetEnvironmentVariable("ACCPAC_HOST"); }
      }

      public static bool IsInstalled
      {
         get { return !string.IsNullOrEmpty(Root) && Directory.Exists(Root); }
      }

      /// <summary>
      /// A host path is relative to the root and may be written with \ or /.
      /// </summary>
      public static string HostPath(string sPath)
      {
         return Path.Combine(Root, sPath.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
      }

      public static List<string[]> ReadTable(string sFile)
      {
         return File.ReadAllLines(sFile).Where(sLine => sLine.Length > 0).Select(sLine => sLine.Split('\t')).ToList();
      }

      public static void WriteTable(string sFile, IEnumerable<string[]> rows)
      {
         File.WriteAllLines(sFile, rows.Select(row => string.Join("\t", row)));
      }

      /// <summary>
      /// The second column of the first line whose first column is sKey, or blank.
      /// </summary>
      public static string Lookup(List<string[]> rows, string sKey)
      {
         var row = rows.FirstOrDefault(r => r.Length > 1 && r[0].Equals(sKey, StringComparison.OrdinalIgnoreCase));
         return row == null ? string.Empty : row[1];
      }

      /// <summary>
      /// Values compare as numbers when both are numbers ("121" equals "000121"), else as text.
      /// </summary>
      public static int Compare(string sLeft, string sRight)
      {
         decimal dLeft;
         decimal dRight;
         if (decimal.TryParse(sLeft, NumberStyles.Number, CultureInfo.InvariantCulture, out dLeft)
             && decimal.TryParse(sRight, NumberStyles.Number, CultureInfo.InvariantCulture, out dRight))
         {
            return dLeft.CompareTo(dRight);
         }
         return string.Compare(sLeft, sRight, StringComparison.OrdinalIgnoreCase);
      }
   }
}
