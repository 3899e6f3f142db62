/*
 * Keeps one ConsolidationSettings object in step with the form's controls: each handler writes its
 * edit into it, it is read from and written to XML in the user's application data folder, and
 * closing the form offers to save it when its Changed flag is set. The licence file is read the
 * same way and judged at start and after each licence dialog. Proceed copies the run's dates and
 * sign-on into the settings and an AccpacLink, then runs Consolidate on a worker thread. Cancel
 * sets a flag on that run's Logging, and log lines reach the text box through Log_Appended.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace AutomateGLConsolidation
{
   /// <summary>
   /// The main window: edits and saves the consolidation settings, holds the licence and runs the
   /// consolidation, showing its log as it grows.
   /// </summary>
   public partial class Form1 : Form
   {
      private readonly string _settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AutomateGLConsolidation");
      internal ConsolidationSettings _settings;
      internal License.LicenseData _licenseData;
      private Logging _log;

      public Form1()
      {
         // The controls must exist before ReadSettings fills them.
         InitializeComponent();
         ReadSettings();
         LicenseFile licenseFile;
         try
         {
            // A missing file gives a blank LicenseFile, and a file that cannot be read also falls
            // back to one, so CheckLicense then judges an empty licence.
            licenseFile = ReadXml<LicenseFile>(LicensePath);
         }
         catch (Exception)
         {
            licenseFile = new LicenseFile();
         }
         _licenseData = new License.LicenseData() { Licensee = licenseFile.Licensee, LicenseKey = licenseFile.LicenseKey };
         CheckLicense();
      }

      private string SettingsPath
      {
         get { return Path.Combine(_settingsFolder, "Settings.xml"); }
      }

      private string LicensePath
      {
         get { return Path.Combine(_settingsFolder, "License.xml"); }
      }

      /// <summary>
      /// A file that does not exist yet gives the defaults.
      /// </summary>
      private static T ReadXml<T>(string sPath) where T : new()
      {
         // A parse failure is not caught here; each caller catches it and chooses its own
         // fallback.
         if (!File.Exists(sPath))
         {
            return new T();
         }
         using (var stream = File.OpenRead(sPath))
         {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
         }
      }

      private void WriteXml<T>(string sPath, T value)
      {
         // The folder may not exist on the first save; File.Create then overwrites any earlier
         // file.
         Directory.CreateDirectory(_settingsFolder);
         using (var stream = File.Create(sPath))
         {
            new XmlSerializer(typeof(T)).Serialize(stream, value);
         }
      }

      private void ReadSettings()
      {
         try
         {
            _settings = ReadXml<ConsolidationSettings>(SettingsPath);
         }
         catch (Exception)
         {
            MessageBox.Show(Properties.Resources.ERROR_READ_SETTINGS, Properties.Resources.MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            _settings = new ConsolidationSettings();
         }
         txtExportFolder.Text = _settings.ExportFolder;
         chkPostGL.Checked = _settings.PostGL;
         chkProvisionalPost.Checked = _settings.ProvisionalPost;
         chkDefaultYearPeriod.Checked = _settings.DefaultYearPeriod;
         (_settings.PostHowToGL == ConsolidationSettings.PostBatchesHowInGL.Separately ? radSeparately : radRange).Checked = true;
         foreach (var source in _settings.Sources)
         {
            // The Tag is set before the row is added, so any cell event for this row finds its
            // source instead of appending a second one.
            var row = new DataGridViewRow() { Tag = source };
            row.CreateCells(gridSources, source.CompanyId, source.CompanyName, source.ExportProcessid, source.Segment, source.Enabled);
            gridSources.Rows.Add(row);
         }
         // Setting the controls above raises their handlers, which write the same values back into
         // _settings. Clearing Changed last makes freshly read settings start out unedited.
         _settings.Changed = false;
      }

      private bool SaveSettings()
      {
         // Commits a cell still being edited, so CellValueChanged copies it into its source before
         // the settings are serialized.
         gridSources.EndEdit();
         try
         {
            WriteXml(SettingsPath, _settings);
            _settings.Changed = false;
            return true;
         }
         catch (Exception)
         {
            MessageBox.Show(Properties.Resources.ERROR_SAVE_SETTINGS, Properties.Resources.MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }
      }

      /// <summary>
      /// The licence holds only when its key is activated and not expired.
      /// </summary>
      private void CheckLicense()
      {
         _licenseData.Crippled = !(_licenseData.Activated() && !_licenseData.Expired(0));
      }

      /// <summary>
      /// An edited row writes its values into its source; the first edit of a new row adds one.
      /// </summary>
      private void gridSources_CellValueChanged(object sender, DataGridViewCellEventArgs e)
      {
         // A negative row index is the header row, which has no source.
         if (e.RowIndex < 0)
         {
            return;
         }
         var row = gridSources.Rows[e.RowIndex];
         var source = row.Tag as Source;
         if (source == null)
         {
            source = new Source();
            _settings.Sources.Add(source);
            row.Tag = source;
         }
         // Convert.ToString turns an empty cell (null) into an empty string.
         source.CompanyId = Convert.ToString(row.Cells[colCompanyId.Index].Value);
         source.CompanyName = Convert.ToString(row.Cells[colCompanyName.Index].Value);
         source.ExportProcessid = Convert.ToString(row.Cells[colExportProcessid.Index].Value);
         source.Segment = Convert.ToString(row.Cells[colSegment.Index].Value);
         // Only a boxed true counts, so an empty or unchecked cell gives false.
         source.Enabled = Equals(row.Cells[colEnabled.Index].Value, true);
      }

      /// <summary>
      /// The Delete key raises RowsRemoved on Windows and under Mono alike: each source that no row
      /// holds any more leaves the settings. Removing a source changes no source's own flag.
      /// </summary>
      private void gridSources_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
      {
         // Sources are matched to rows by reference through Tag. For example, deleting one of
         // three filled rows leaves two tagged rows, so exactly one source is removed. A new row
         // that was never edited has no source.
         if (_settings.Sources.RemoveAll(source => !gridSources.Rows.Cast<DataGridViewRow>().Any(row => row.Tag == source)) > 0)
         {
            _settings.Changed = true;
         }
      }

      private void txtExportFolder_TextChanged(object sender, EventArgs e)
      {
         _settings.ExportFolder = txtExportFolder.Text;
      }

      private void chkPostGL_CheckedChanged(object sender, EventArgs e)
      {
         _settings.PostGL = chkPostGL.Checked;
      }

      private void chkProvisionalPost_CheckedChanged(object sender, EventArgs e)
      {
         _settings.ProvisionalPost = chkProvisionalPost.Checked;
         (_settings.PostHowToGL == ConsolidationSettings.PostBatchesHowInGL.Separately ? radSeparately : radRange).Checked = true;
      }

      private void radSeparately_CheckedChanged(object sender, EventArgs e)
      {
         _settings.PostHowToGL = radSeparately.Checked ? ConsolidationSettings.PostBatchesHowInGL.Separately : ConsolidationSettings.PostBatchesHowInGL.Range;
      }

      private void chkDefaultYearPeriod_CheckedChanged(object sender, EventArgs e)
      {
         _settings.DefaultYearPeriod = chkDefaultYearPeriod.Checked;
         // While the box is checked, Proceed fills both fields from the transaction date, so they
         // are not editable.
         txtFiscalYear.ReadOnly = chkDefaultYearPeriod.Checked;
         txtFiscalPeriod.ReadOnly = chkDefaultYearPeriod.Checked;
      }

      private void btnSave_Click(object sender, EventArgs e)
      {
         SaveSettings();
      }

      private void btnLicense_Click(object sender, EventArgs e)
      {
         // On any result other than OK, nothing is written and the licence is not judged again.
         using (var license = new License(_licenseData))
         {
            if (license.ShowDialog(this) != DialogResult.OK)
            {
               return;
            }
         }
         try
         {
            WriteXml(LicensePath, new LicenseFile() { Licensee = _licenseData.Licensee, LicenseKey = _licenseData.LicenseKey });
         }
         catch (Exception)
         {
            MessageBox.Show(Properties.Resources.ERROR_SAVE_LICENSE, Properties.Resources.MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         // Runs even when writing the file failed, so the licence in memory still takes effect for
         // this session.
         CheckLicense();
      }

      private void Log_Appended(string sLines)
      {
         // Consolidate appends from the worker thread, so lines from there are posted to the UI
         // thread. Lines appended on the UI thread, such as the licence error, are written
         // directly.
         if (txtLog.InvokeRequired)
         {
            txtLog.BeginInvoke((Action)(() => txtLog.AppendText(sLines)));
         }
         else
         {
            txtLog.AppendText(sLines);
         }
      }

      private async void btnProceed_Click(object sender, EventArgs e)
      {
         tabControl.SelectedTab = tabLog;
         txtLog.Clear();
         _log = new Logging() { Level = chkDetailLog.Checked ? Logging.LogLevel.Detail : Logging.LogLevel.Normal };
         _log.Appended += Log_Appended;
         // With an invalid licence, the run stops before anything signs on, and only the error
         // line is logged.
         if (_licenseData.Crippled)
         {
            _log.Append(string.Format(Properties.Resources.MSG_INVALID_LICENSE_KEY, Application.ProductName), EventLogEntryType.Error);
            return;
         }
         gridSources.EndEdit();
         // For example, a transaction date of 2024-03-15 gives fiscal year "2024" and period "03".
         if (_settings.DefaultYearPeriod)
         {
            txtFiscalYear.Text = dateTransaction.Value.Year.ToString("0000");
            txtFiscalPeriod.Text = dateTransaction.Value.Month.ToString("00");
         }
         _settings.FiscalYear = txtFiscalYear.Text.Trim();
         _settings.FiscalPeriod = txtFiscalPeriod.Text.Trim();
         _settings.TransactionDate = dateTransaction.Value.Date;
         _settings.CurrencyRateDate = dateCurrencyRate.Value.Date;
         var link = new AccpacLink()
         {
            CompanyId = txtCompanyId.Text.Trim(),
            UserId = txtUserId.Text.Trim(),
            Password = txtPassword.Text,
            SystemDate = _settings.TransactionDate
         };
         // Proceed stays disabled for the whole run, so one run cannot overlap another. Cancel is
         // only enabled here, which also keeps btnCancel_Click from running before _log exists.
         btnProceed.Enabled = false;
         btnCancel.Enabled = true;
         // The worker gets this run's Logging through a local variable, the same object that
         // Cancel flags through _log.
         var log = _log;
         await Task.Run(() => Consolidate(link, log));
         btnProceed.Enabled = true;
         btnCancel.Enabled = false;
      }

      /// <summary>
      /// Signs on to the consolidation company, exports each source, imports the files between the
      /// import locks, posts the batches that the import made and signs off.
      /// </summary>
      private void Consolidate(AccpacLink link, Logging log)
      {
         var bSucceeded = false;
         try
         {
            if (link.Login(log))
            {
               // The next batch number is taken before any import, so PostGLBatches starts from
               // the first batch that this import creates.
               var sFirstBatch = _settings.GetNextGLBatch(link, log);
               // The && chain stops at the first failure. A cancel that arrives during the export
               // is seen before the import lock is taken.
               if (_settings.Export(link, log) && !log.CancelButtonPressed && _settings.LockImportProcess(link, log, null))
               {
                  bool bImported;
                  try
                  {
                     bImported = _settings.Import(link, log);
                  }
                  finally
                  {
                     // In finally, so the import lock is released even when Import throws.
                     _settings.UnlockImportProcess(link, log, null);
                  }
                  // Posting is skipped when the import failed or the user cancelled.
                  bSucceeded = bImported && !log.CancelButtonPressed && _settings.PostGLBatches(link, log, sFirstBatch);
               }
            }
         }
         catch (Exception ex)
         {
            // Any exception from these stages is logged and leaves bSucceeded false; sign-off
            // still follows in finally.
            log.Append("Consolidate", ex);
         }
         finally
         {
            link.Logoff();
         }
         // Resets any nesting that earlier steps left, so the closing lines are appended at
         // nesting 0.
         log.Nesting = 0;
         log.Append(string.Empty);
         // A cancel takes precedence over success or failure in the final message.
         log.Append(log.CancelButtonPressed ? Properties.Resources.MSG_CANCELED_BY_USER
            : string.Format(bSucceeded ? Properties.Resources.MSG_SUCCEEDED : Properties.Resources.MSG_FAILED, Application.ProductName));
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         // Sets only a flag; Consolidate checks it between stages and does not stop a stage that
         // is already running.
         _log.CancelButtonPressed = true;
      }

      private void Form1_FormClosing(object sender, FormClosingEventArgs e)
      {
         gridSources.EndEdit();
         if (!_settings.Changed)
         {
            return;
         }
         // Answering No falls through and closes without saving. Yes keeps the form open only when
         // saving fails, and Cancel always keeps it open.
         switch (MessageBox.Show("Save the changed settings?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
         {
            case DialogResult.Yes:
               e.Cancel = !SaveSettings();
               break;
            case DialogResult.Cancel:
               e.Cancel = true;
               break;
         }
      }
   }
}
