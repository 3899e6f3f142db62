/*
 * Covers the import side. A full export and import between the import locks turns the two source
 * files into new ZC batches of CONS. A stray file in the export folder is moved but not imported,
 * and a second import lock is refused.
 */
using System.IO;
using Xunit;
using R = AutomateGLConsolidation.Properties.Resources;

namespace AutomateGLConsolidation.Tests
{
   public class ImportTests : HostTest
   {
      [Fact]
      public void Import_TurnsTheExportedFilesIntoOpenConsolidationBatches()
      {
         var log = new Logging();

         ExportAndImport(Settings(), SignOn(log), log);

         // Both the export folder and ZCIMPORT end empty, so imported files are consumed and not
         // left for another run.
         Assert.Empty(Directory.GetFiles(_exportFolder));
         Assert.Empty(Directory.GetFiles(Path.Combine(_host, "CONS", "ZCIMPORT")));
         var batches = Records("CONS", "GL0008");
         Assert.Equal(5, batches.Length);
         // The host starts with three batches, so the fourth record, 000121, is the first new one,
         // with ZC in its fourth field and 1 in its eighth, the status the post tests treat as
         // open.
         Assert.Equal(new[] { "000121", "ZC", "3", "1" }, new[] { batches[3][0], batches[3][3], batches[3][6], batches[3][7] });
         Assert.Equal("000122", batches[4][0]);
         Assert.Equal("122", Records("CONS", "GL0005")[0][22]);
         Assert.Contains(string.Format(R.MSG_FILES_IMPORTED, 2, "CONS"), log.Text);
      }

      [Fact]
      public void Import_LeavesAFileThatIsNotAnExportFile_AndListsIt()
      {
         Directory.CreateDirectory(_exportFolder);
         File.WriteAllText(Path.Combine(_exportFolder, "NOTES.ZCE"), "not an export file");
         var log = new Logging() { Level = Logging.LogLevel.Detail };
         var settings = Settings();
         var link = SignOn(log);

         Assert.True(settings.Import(link, log), log.Text);

         // The file was moved out of the export folder into ZCIMPORT and stays there, because it
         // is not an export file.
         Assert.True(File.Exists(Path.Combine(_host, "CONS", "ZCIMPORT", "NOTES.ZCE")));
         Assert.Contains(string.Format(R.MSG_NO_FILES_READY_FOR_IMPORT, "CONS"), log.Text);
         // Only the Detail level makes the import list the waiting files under these titles.
         Assert.Contains(string.Join("  ", ZCIMPTV.RecordTitles), log.Text);
         Assert.Contains(string.Format(R.MSG_FILES_NOT_READY_FOR_IMPORT, 1), log.Text);
         Assert.Equal(3, Records("CONS", "GL0008").Length);
      }

      [Fact]
      public void LockImportProcess_RefusesASecondRun()
      {
         var log = new Logging();
         var settings = Settings();
         Assert.True(settings.LockImportProcess(SignOn(log), log, null));

         // The first lock is never released; the test relies on Dispose deleting the whole host
         // copy.
         Assert.False(settings.LockImportProcess(SignOn(log), log, null));

         Assert.Contains(string.Format(R.ERROR_IMPORT_IN_USE, "CONS"), log.Text);
      }
   }
}
