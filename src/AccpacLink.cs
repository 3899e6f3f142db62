using System;
using AccpacCOMAPI;

namespace AutomateGLConsolidation
{
   /// <summary>
   /// A user's sign-on to one company: its session and its company database link.
   /// </summary>
   public class AccpacLink
   {
      public AccpacLink()
      {
         CompanyId = string.Empty;
         UserId = string.Empty;
         Password = string.Empty;
         SystemDate = DateTime.Today;
      }

      public string CompanyId { get; set; }

      public string UserId { get; set; }

      public string Password { get; set; }

      public DateTime SystemDate { get; set; }

      public AccpacSession Session { get; private set; }

      public AccpacDBLink CompanyDbLink { get; private set; }

      public bool IsBlankCompanyId
      {
         get { return string.IsNullOrWhiteSpace(CompanyId); }
      }

      /// <summary>
      /// Signs on to the company and opens its database link. When that fails, the log tells why
      /// and the link stays signed off.
      /// </summary>
      public bool Login(Logging log)
      {
         Session = new AccpacSession();
         try
         {
            Session.Open(UserId, Password, CompanyId, SystemDate);
            CompanyDbLink = Session.OpenDBLink();
            return true;
         }
         catch (Exception ex)
         {
            log.Append(Session, "Login", ex);
            Logoff();
            return false;
         }
      }

      public void Logoff()
      {
         if (Session != null)
         {
            Session.Close();
         }
         Session = null;
         CompanyDbLink = null;
      }

      /// <summary>
      /// True when the company has the application active at exactly this version.
      /// </summary>
      public bool IsAppActive(string sApplication, string sVersion)
      {
         string sActiveVersion;
         return CompanyDbLink.GetCompany().Applications.TryGetValue(sApplication, out sActiveVersion) && sActiveVersion == sVersion;
      }
   }
}
