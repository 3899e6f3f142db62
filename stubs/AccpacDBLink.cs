// Stand-in for the host program Sage 300 ERP: the link to one company's database, that is its
// folder under the root. It is not the real product.
using System;
using System.Collections.Generic;
using System.IO;

namespace AccpacCOMAPI
{
   public class AccpacDBLink
   {
      internal AccpacDBLink(AccpacSession session)
      {
         Session = session;
      }

      internal AccpacSession Session { get; private set; }

      internal string CompanyFolder
      {
         get { return AccpacHost.HostPath(Session.CompanyID); }
      }

      public AccpacView OpenView(string sRotoId)
      {
         return new AccpacView(this, sRotoId);
      }

      public AccpacCompany GetCompany()
      {
         var rows = AccpacHost.ReadTable(Path.Combine(CompanyFolder, "company.txt"));
         var company = new AccpacCompany
         {
            FiscalPeriods = Convert.ToInt32(AccpacHost.Lookup(rows, "Periods")),
            Applications = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
         };
         foreach (var row in rows)
         {
            if (row.Length > 2 && row[0] == "App")
            {
               company.Applications[row[1]] = row[2];
            }
         }
         return company;
      }
   }

   public class AccpacCompany
   {
      public int FiscalPeriods { get; set; }

      /// <summary>
      /// The company's active applications, each with its version.
      /// </summary>
      public Dictionary<string, string> Applications { get; set; }
   }
}
