/*
 * Drives the main window and the license classes directly. One test writes a license file and
 * clicks Proceed, one checks expiry and activation on bare license data, and one edits, saves and
 * reloads the settings through three successive windows. The reload test depends on each new Form1
 * reading the saved settings, including the third window, which is never shown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;
using R = AutomateGLConsolidation.Properties.Resources;

namespace AutomateGLConsolidation.Tests
{
   public class FormTests : HostTest
   {
      /// <summary>
      /// Searches child controls recursively and takes the first match, so a misspelled name throws
      /// IndexOutOfRangeException rather than returning null.
      /// </summary>
      private static T Find<T>(Form form, string sName) where T : Control
      {
         return (T)form.Controls.Find(sName, true)[0];
      }

      /// <summary>
      /// File.Create overwrites any License.xml a previous test left in the same folder.
      /// </summary>
      private void WriteLicense(string sKey)
      {
         var sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AutomateGLConsolidation");
         Directory.CreateDirectory(sFolder);
         using (var stream = File.Create(Path.Combine(sFolder, "License.xml")))
         {
            new XmlSerializer(typeof(LicenseFile)).Serialize(stream, new LicenseFile() { Licensee = "Northwind Sample Holdings", LicenseKey = sKey });
         }
      }

      [Fact]
      public void Form1_StartsOnTheSampleHost_AndRefusesToProceedWithAWrongKey()
      {
         WriteLicense("100031-000001-20991231-12345678901234567890123456789012");
         using (var form = new Form1())
         {
            form.Show();
            Find<TextBox>(form, "txtCompanyId").Text = "CONS";

            Find<Button>(form, "btnProceed").PerformClick();

            Assert.True(form._licenseData.Crippled);
            // Only the text before the first placeholder is compared, so the check does not depend
            // on the arguments the message is formatted with.
            Assert.Contains(R.MSG_INVALID_LICENSE_KEY.Split('{')[0], Find<TextBox>(form, "txtLog").Text);
            // No locks folder at all means the refused run stopped before taking any lock.
            Assert.False(Directory.Exists(Path.Combine(_host, "locks")));
         }
      }

      [Fact]
      public void LicenseData_RefusesAnExpiredKey()
      {
         var expired = new License.LicenseData() { LicenseKey = "100031-000001-20200101-12345678901234567890123456789012" };
         var current = new License.LicenseData() { LicenseKey = "100031-000001-20991231-12345678901234567890123456789012" };

         Assert.True(expired.Expired(0));
         Assert.False(current.Expired(0));
         Assert.False(current.Activated());
      }

      [Fact]
      public void Settings_AreSavedAndReadBack_ChangedByAnEditOnly()
      {
         using (var form = new Form1())
         {
            form.Show();
            Find<TextBox>(form, "txtExportFolder").Text = _exportFolder;
            // The company id is lowercase here because the reload below expects it back as EAST.
            form._settings.Sources.Add(new Source() { CompanyId = "east", ExportProcessid = "EASTBAL", Enabled = false });
            Find<CheckBox>(form, "chkProvisionalPost").Checked = true;
            Assert.True(form._settings.Changed);

            Find<Button>(form, "btnSave").PerformClick();
            // Saving clears Changed.
            Assert.False(form._settings.Changed);
         }
         using (var form = new Form1())
         {
            form.Show();
            Assert.False(form._settings.Changed);
            Assert.Equal(_exportFolder, Find<TextBox>(form, "txtExportFolder").Text);
            Assert.Equal("EAST", form._settings.Sources[0].CompanyId);
            Assert.False(form._settings.Sources[0].Enabled);
            Assert.True(form._settings.ProvisionalPost);

            var grid = Find<DataGridView>(form, "gridSources");
            // Editing column 4 goes through the grid binding, and it must both set Enabled on the
            // bound source and mark the settings as changed.
            grid.Rows[0].Cells[4].Value = true;
            Assert.True(form._settings.Sources[0].Enabled);
            Assert.True(form._settings.Changed);

            Find<Button>(form, "btnSave").PerformClick();
            // The Delete key on a selected row header, as the user removes a source.
            grid.Rows[0].Selected = true;
            // ProcessDeleteKey is not public, so reflection triggers the same removal that
            // pressing Delete on a selected row does.
            typeof(DataGridView).GetMethod("ProcessDeleteKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { Keys.Delete });
            Assert.Empty(form._settings.Sources);
            Assert.True(form._settings.Changed);
            Find<Button>(form, "btnSave").PerformClick();
         }
         using (var form = new Form1())
         {
            // This window is never shown, so the empty list proves the settings are loaded at
            // construction, after the last save removed the only source.
            Assert.Empty(form._settings.Sources);
         }
      }
   }
}
