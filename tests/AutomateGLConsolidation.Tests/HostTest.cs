using System;
using System.IO;
using System.Linq;
using Xunit;

// Every test points ACCPAC_HOST at its own copy of stubs/host, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutomateGLConsolidation.Tests
{
   /// <summary>
   /// A copy of the sample installation, an export folder and a settings folder of one test's own.
   /// </summary>
   public abstract class HostTest : IDisposable
   {
      private readonly string _root = Path.Combine(Path.GetTempPath(), "aglc-" + Guid.NewGuid().ToString("N"));
      protected readonly string _host;
      protected readonly string _exportFolder;

      protected HostTest()
      {
         var sSample = AppDomain.CurrentDomain.BaseDirectory;
         while (!Directory.Exists(Path.Combine(sSample, "stubs", "host")))
         {
            sSample = Path.GetDirectoryName(sSample);
         }
         sSample = Path.Combine(sSample, "stubs", "host");
         _host = Path.Combine(_root, "host");
         _exportFolder = Path.Combine(_root, "export");
         foreach (var sFile in Directory.GetFiles(sSample, "*", SearchOption.AllDirectories))
         {
            var sCopy = _host + sFile.Substring(sSample.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
            File.Copy(sFile, sCopy);
         }
         Environment.SetEnvironmentVariable("ACCPAC_HOST", _host);
         Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "config"));
      }

      public void Dispose()
      {
         Directory.Delete(_root, true);
      }

      protected ConsolidationSettings Settings()
      {
         var settings = new ConsolidationSettings()
         {
            ExportFolder = _exportFolder,
            PostGL = true,
            FiscalYear = "2026",
            FiscalPeriod = "11",
            TransactionDate = new DateTime(2026, 11, 30),
            CurrencyRateDate = new DateTime(2026, 11, 30)
         };
         settings.Sources.Add(new Source() { CompanyId = "EAST", ExportProcessid = "EASTBAL" });
         settings.Sources.Add(new Source() { CompanyId = "WEST", ExportProcessid = "WESTSEQ" });
         return settings;
      }

      /// <summary>
      /// Signed on to the consolidation company as the main window does.
      /// </summary>
      protected AccpacLink SignOn(Logging log)
      {
         var link = new AccpacLink() { CompanyId = "CONS", UserId = "ADMIN", Password = "ADMIN", SystemDate = new DateTime(2026, 11, 30) };
         Assert.True(link.Login(log), log.Text);
         return link;
      }

      /// <summary>
      /// Export, then Import between the import locks, as the main window runs them.
      /// </summary>
      protected void ExportAndImport(ConsolidationSettings settings, AccpacLink link, Logging log)
      {
         Assert.True(settings.Export(link, log), log.Text);
         Assert.True(settings.LockImportProcess(link, log, null), log.Text);
         try
         {
            Assert.True(settings.Import(link, log), log.Text);
         }
         finally
         {
            settings.UnlockImportProcess(link, log, null);
         }
      }

      /// <summary>
      /// The records of a view file of the host, without its header.
      /// </summary>
      protected string[][] Records(string sCompany, string sRotoId)
      {
         return File.ReadAllLines(Path.Combine(_host, sCompany, sRotoId + ".txt")).Skip(1).Select(sLine => sLine.Split('\t')).ToArray();
      }

      protected void WriteRecords(string sCompany, string sRotoId, params string[] records)
      {
         var sFile = Path.Combine(_host, sCompany, sRotoId + ".txt");
         File.WriteAllLines(sFile, File.ReadAllLines(sFile).Take(1).Concat(records));
      }
   }
}
