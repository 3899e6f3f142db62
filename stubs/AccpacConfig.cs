// Stand-in for the host program Sage 300 ERP: the installation's client data, read from
// client.txt under the root that ACCPAC_HOST names. It is not the real product.
using System.Collections.Generic;
using System.IO;
using AccpacCOMAPI;

namespace TaiRox.AccpacAPI
{
   public class AccpacConfig
   {
      private static AccpacConfig _instance;
      private readonly string _root;
      private readonly List<string[]> _client = new List<string[]>();

      private AccpacConfig()
      {
         _root = AccpacHost.Root;
         if (AccpacHost.IsInstalled && File.Exists(AccpacHost.HostPath("client.txt")))
         {
            _client = AccpacHost.ReadTable(AccpacHost.HostPath("client.txt"));
         }
      }

      /// <summary>
      /// The configuration of the installation that ACCPAC_HOST names now.
      /// </summary>
      public static AccpacConfig GetInstance()
      {
         if (_instance == null || _instance._root != AccpacHost.Root)
         {
            _instance = new AccpacConfig();
         }
         return _instance;
      }

      public bool IsInstalled
      {
         get { return AccpacHost.IsInstalled; }
      }

      public string ClientID
      {
         get { return AccpacHost.Lookup(_client, "ClientID"); }
      }

      public string ClientName
      {
         get { return AccpacHost.Lookup(_client, "ClientName"); }
      }

      public string GetVersionString(string sLanguage)
      {
         return AccpacHost.Lookup(_client, "Version." + sLanguage);
      }
   }
}
