/*
 * Checks how PostGLBatches posts the batches that Import created, reading each CONS batch's number
 * and its eighth field. The tests expect that field to be 3 after posting, 7 after a provisional
 * post and 1 when left open. Run signs on, takes the next batch number before Export and Import,
 * and passes it to PostGLBatches as the first batch to post. Two tests instead write the batch
 * file by hand to set up a batch of another ledger or an error batch.
 */
using System.Linq;
using Xunit;
using R = AutomateGLConsolidation.Properties.Resources;

namespace AutomateGLConsolidation.Tests
{
   public class PostTests : HostTest
   {
      /// <summary>
      /// Pairs each batch number with its status, so one array comparison covers every batch in
      /// order.
      /// </summary>
      private string[] Statuses()
      {
         return Records("CONS", "GL0008").Select(batch => batch[0] + ":" + batch[7]).ToArray();
      }

      /// <summary>
      /// The run of the main window: the next batch number, Export, Import, then PostGLBatches.
      /// </summary>
      private Logging Run(ConsolidationSettings settings)
      {
         var log = new Logging();
         var link = SignOn(log);
         // This is taken before the import, so it is the number of the first batch the import will
         // create, 000121 on the sample host.
         var sFirstBatch = settings.GetNextGLBatch(link, log);
         ExportAndImport(settings, link, log);
         Assert.True(settings.PostGLBatches(link, log, sFirstBatch), log.Text);
         link.Logoff();
         return log;
      }

      [Fact]
      public void PostGLBatches_PostsTheBatchesThatTheImportMade()
      {
         var log = Run(Settings());

         Assert.Equal(new[] { "000118:3", "000119:3", "000120:3", "000121:3", "000122:3" }, Statuses());
         Assert.Contains(string.Format(R.MSG_POSTING_GL_BATCH_RANGE, "Post", "000121", "000122"), log.Text);
      }

      [Fact]
      public void PostGLBatches_Separately_PostsEachBatchOnItsOwn()
      {
         var settings = Settings();
         settings.PostHowToGL = ConsolidationSettings.PostBatchesHowInGL.Separately;

         var log = Run(settings);

         // Skip(3) drops the three batches the sample host starts with.
         Assert.Equal(new[] { "000121:3", "000122:3" }, Statuses().Skip(3));
         Assert.Contains(string.Format(R.MSG_POSTING_GL_BATCH, "Post", "000122"), log.Text);
      }

      [Fact]
      public void PostGLBatches_Provisionally_PostsTheRangeProvisionally()
      {
         var settings = Settings();
         settings.PostHowToGL = ConsolidationSettings.PostBatchesHowInGL.Separately;
         settings.ProvisionalPost = true;

         var log = Run(settings);

         Assert.Equal(new[] { "000121:7", "000122:7" }, Statuses().Skip(3));
         Assert.Contains(string.Format(R.MSG_POSTING_GL_BATCH_RANGE, "Provisional Post", "000121", "000122"), log.Text);
      }

      [Fact]
      public void PostGLBatches_WithPostGLOff_LeavesTheBatchesOpen()
      {
         var settings = Settings();
         settings.PostGL = false;

         var log = Run(settings);

         Assert.Equal(new[] { "000121:1", "000122:1" }, Statuses().Skip(3));
         Assert.Contains(R.MSG_POST_GL_BATCHES_NOT_SELECTED, log.Text);
      }

      [Fact]
      public void PostGLBatches_StopsAtAnOpenBatchOfAnotherLedgerInTheRange()
      {
         // Replaces all batches, so that 000122 is an open batch of the GL ledger sitting in the
         // middle of the ZC range.
         WriteRecords("CONS", "GL0008",
            "000121\tZC batch\t20261130\tZC\t2026\t11\t3\t1\t0",
            "000122\tAccruals\t20261130\tGL\t2026\t11\t1\t1\t0",
            "000123\tZC batch\t20261130\tZC\t2026\t11\t3\t1\t0");
         var log = new Logging();

         // The first batch is given without leading zeros, and "121" still has to match 000121.
         Assert.False(Settings().PostGLBatches(SignOn(log), log, "121"));

         Assert.Contains(string.Format(R.WARNING_ACTIVE_GL_BATCH, "000122", "SRCELEDGR", "GL", Helper.AssemblyProduct), log.Text);
         Assert.DoesNotContain(string.Format(R.MSG_SUCCEEDED, string.Format(R.MSG_POSTING, "CONS")), log.Text);
         // Nothing is posted, not even 000121 ahead of the foreign batch, so the whole range is
         // refused.
         Assert.Equal(new[] { "000121:1", "000122:1", "000123:1" }, Statuses());
      }

      [Fact]
      public void PostGLBatches_WarnsOfAnErrorBatch()
      {
         // The only batch has 1 in its last field, and the post is expected to warn of an error
         // batch while still posting it.
         WriteRecords("CONS", "GL0008", "000121\tZC batch\t20261130\tZC\t2026\t11\t3\t1\t1");
         var log = new Logging();

         Assert.True(Settings().PostGLBatches(SignOn(log), log, "121"));

         Assert.Contains(R.WARNING_GL_ERROR_BATCH_CREATED, log.Text);
         Assert.Equal(new[] { "000121:3" }, Statuses());
      }
   }
}
