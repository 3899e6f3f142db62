/*
 * Runs the export step of the consolidation against a per-test copy of the sample host, signed on
 * to CONS with the EAST and WEST sources from the base class settings. It then checks the files
 * left in the export folder, the log text and the host's record files. Each test changes one
 * input, such as the fiscal year, a source's flags, a company file or a lock held by a second
 * session. It expects the export to skip or refuse only the affected source while still writing
 * the others.
 */
using System.IO;
using System.Linq;
using AccpacCOMAPI;
using Xunit;
using R = AutomateGLConsolidation.Properties.Resources;

namespace AutomateGLConsolidation.Tests
{
   public class ExportTests : HostTest
   {
      /// <summary>
      /// Returns the file names only, sorted, so each test can compare the whole folder against an
      /// ordered array whatever order the file system lists them in.
      /// </summary>
      private string[] ExportedFiles()
      {
         return Directory.GetFiles(_exportFolder).Select(Path.GetFileName).OrderBy(s => s).ToArray();
      }

      [Fact]
      public void Export_WritesTheFileOfEachSourceIntoTheExportFolder()
      {
         var log = new Logging();
         var link = SignOn(log);

         // Passing log.Text as the message makes a failed run show what the export logged.
         Assert.True(Settings().Export(link, log), log.Text);

         // WEST exports with a period offset of 1, so its period 10 stands for the target's 11.
         Assert.Equal(new[] { "EAST_EASTBAL_202611.ZCE", "WEST_WESTSEQ_202610.ZCE" }, ExportedFiles());
         Assert.Contains(string.Format(R.MSG_SUCCEEDED, string.Format(R.MSG_EXPORTING, "WESTSEQ", "WEST")), log.Text);
         // The range runs from one past the last exported sequence (40) to one before the next (51).
         Assert.Contains("PSEQFR=41", File.ReadAllText(Path.Combine(_exportFolder, "WEST_WESTSEQ_202610.ZCE")));
         // The first WEST ZC0011 record is expected to hold 50 afterwards, the end of the exported
         // range 41..50; the next test relies on this to find nothing new on a second run.
         Assert.Equal("50", Records("WEST", "ZC0011")[0][5]);
         // Every lock the export took must be released by the time it returns.
         Assert.Empty(Directory.GetFiles(Path.Combine(_host, "locks")));
      }

      [Fact]
      public void Export_ByPostingSequence_FindsNothingNewTheSecondTime()
      {
         var log = new Logging();
         var settings = Settings();
         settings.Export(SignOn(log), log);
         // Deleting the first run's file means the absence checked below can only reflect the
         // second run.
         File.Delete(Path.Combine(_exportFolder, "WEST_WESTSEQ_202610.ZCE"));

         settings.Export(SignOn(log), log);

         Assert.Contains(R.MSG_NO_TRANSACTIONS_TO_EXPORT, log.Text);
         Assert.DoesNotContain("WEST_WESTSEQ_202610.ZCE", ExportedFiles());
      }

      [Fact]
      public void Export_WithABlankFiscalYear_ExportsNothing()
      {
         var log = new Logging();
         var settings = Settings();
         settings.FiscalYear = string.Empty;

         Assert.False(settings.Export(SignOn(log), log));

         Assert.Contains(string.Format(R.ERROR_CANNOT_BE_BLANK, "Fiscal Year"), log.Text);
         Assert.Empty(ExportedFiles());
      }

      [Fact]
      public void Export_SkipsASourceWithoutConsolidationActive_AndExportsTheRest()
      {
         var sCompany = Path.Combine(_host, "EAST", "company.txt");
         // Dropping every line that starts with App and ZC from EAST's company file makes the ZC
         // application look inactive in EAST.
         File.WriteAllLines(sCompany, File.ReadAllLines(sCompany).Where(sLine => !sLine.StartsWith("App\tZC")));
         var log = new Logging();

         Assert.True(Settings().Export(SignOn(log), log));

         Assert.Contains(string.Format(R.MSG_ZC_NOT_ACTIVE, "56A", "EAST"), log.Text);
         Assert.Equal(new[] { "WEST_WESTSEQ_202610.ZCE" }, ExportedFiles());
      }

      [Fact]
      public void Export_SkipsADisabledSource()
      {
         var log = new Logging();
         var settings = Settings();
         settings.Sources[0].Enabled = false;

         settings.Export(SignOn(log), log);

         Assert.Contains(string.Format(R.MSG_SOURCE_COMPANY_NOT_ENABLED, "EAST"), log.Text);
         Assert.Equal(new[] { "WEST_WESTSEQ_202610.ZCE" }, ExportedFiles());
      }

      [Fact]
      public void Export_OfAProcessLockedByAnotherRun_IsRefused_AndLeavesTheOtherLock()
      {
         var other = new AccpacSession();
         other.Open("ADMIN", "ADMIN", "EAST", System.DateTime.Today);
         // A second session takes the resource lock first, and the assertion makes sure the lock
         // was really held before the export runs.
         Assert.Equal(tagMultiuserStatus.MLTIMULTIUSERSTATUS_OK, other.GetMultiuser().LockRsc("EAST  ZCEXPTEASTBAL", true));
         var log = new Logging();

         Settings().Export(SignOn(log), log);

         Assert.Contains(string.Format(R.ERROR_PROCESS_IN_USE, "EASTBAL", "EAST"), log.Text);
         Assert.Equal(new[] { "WEST_WESTSEQ_202610.ZCE" }, ExportedFiles());
         // A fresh session still gets LOCKED, so the refused export left the other session's lock
         // in place.
         Assert.Equal(tagMultiuserStatus.MLTIMULTIUSERSTATUS_LOCKED, new AccpacSession().GetMultiuser().LockRsc("EAST  ZCEXPTEASTBAL", true));
      }

      [Fact]
      public void Export_LogsWhyASourceCannotBeExported()
      {
         var log = new Logging();
         var settings = Settings();
         settings.Sources[0].ExportProcessid = "NOPROC";
         settings.Sources[1].CompanyId = "NORTH";

         settings.Export(SignOn(log), log);

         Assert.Contains(string.Format(R.ERROR_NOT_EXIST, "NOPROC"), log.Text);
         Assert.Contains("Company NORTH does not exist.", log.Text);
         Assert.Empty(ExportedFiles());
      }

      [Fact]
      public void Export_OfAPeriodPastTheSourceCalendar_IsRefused()
      {
         var log = new Logging();
         var settings = Settings();
         settings.FiscalPeriod = "13";

         settings.Export(SignOn(log), log);

         // Period 13 is past EAST's 12 periods, so EAST is refused, while WEST with its period
         // offset of 1 exports period 12, as the 202612 file name shows.
         Assert.Contains(string.Format(R.ERROR_PERIOD_BETWEEN, 12, "EAST"), log.Text);
         Assert.Equal(new[] { "WEST_WESTSEQ_202612.ZCE" }, ExportedFiles());
      }

      [Fact]
      public void Export_StopsWhenCancelIsPressed()
      {
         // Cancel is already set before the run starts, so Export returns false without writing
         // any file.
         var log = new Logging() { CancelButtonPressed = true };

         Assert.False(Settings().Export(SignOn(log), log));

         Assert.Empty(ExportedFiles());
      }
   }
}
