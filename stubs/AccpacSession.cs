// Stand-in for the host program Sage 300 ERP: a signed-on session of one user in one company of
// the installation that ACCPAC_HOST names. It is not the real product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace AccpacCOMAPI
{
   public class AccpacSession
   {
      internal readonly string SessionId = Guid.NewGuid().ToString();

      public AccpacSession()
      {
         Errors = new List<string>();
      }

      public string CompanyID { get; private set; }

      internal DateTime SessionDate { get; private set; }

      /// <summary>
      /// Messages of the calls that failed, oldest first, until the caller clears them.
      /// </summary>
      public List<string> Errors { get; private set; }

      public void Open(string sUserId, string sPassword, string sCompanyId, DateTime dSessionDate)
      {
         if (!AccpacHost.IsInstalled)
         {
            Fail("Sage 300 ERP is not installed: ACCPAC_HOST names no folder.");
         }
         var users = AccpacHost.ReadTable(AccpacHost.HostPath("users.txt"));
         if (!users.Any(u => u.Length > 1 && u[0].Equals(sUserId, StringComparison.OrdinalIgnoreCase) && u[1] == sPassword))
         {
            Fail(string.Format("Invalid sign-on: user ID {0} or its password is not valid.", sUserId));
         }
         if (string.IsNullOrWhiteSpace(sCompanyId) || !File.Exists(AccpacHost.HostPath(Path.Combine(sCompanyId.ToUpper(), "company.txt"))))
         {
            Fail(string.Format("Company {0} does not exist.", sCompanyId));
         }
         CompanyID = sCompanyId.ToUpper();
         SessionDate = dSessionDate;
      }

      public void Close()
      {
         CompanyID = null;
      }

      public AccpacDBLink OpenDBLink()
      {
         if (CompanyID == null)
         {
            Fail("The session is not signed on.");
         }
         return new AccpacDBLink(this);
      }

      public AccpacMultiuser GetMultiuser()
      {
         return new AccpacMultiuser(this);
      }

      /// <summary>
      /// Copies a file into the destination folder (made if missing), keeping its name.
      /// </summary>
      public void TransferFiles(tagFileLocation fromLocation, string sFromFile, tagFileLocation toLocation, string sToFolder)
      {
         var sFrom = fromLocation == tagFileLocation.FILE_ON_HOST ? AccpacHost.HostPath(sFromFile) : sFromFile;
         var sFolder = toLocation == tagFileLocation.FILE_ON_HOST ? AccpacHost.HostPath(sToFolder) : sToFolder;
         if (!File.Exists(sFrom))
         {
            Fail(string.Format("File {0} does not exist.", sFromFile));
         }
         Directory.CreateDirectory(sFolder);
         File.Copy(sFrom, Path.Combine(sFolder, Path.GetFileName(sFrom)), true);
      }

      /// <summary>
      /// Adds the message to the session's errors and throws, as the host does on a failure.
      /// </summary>
      internal void Fail(string sMessage)
      {
         Errors.Add(sMessage);
         throw new COMException("The host reported an error.");
      }
   }
}
