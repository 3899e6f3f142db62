// Stand-in for the host program Sage 300 ERP: what Process does in the three process views that the
// program runs (ZC0007 export, ZC0008 import, GL0030 posting). It is not the real product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AccpacCOMAPI
{
   public partial class AccpacView
   {
      public void Process()
      {
         LastReturnCode = tagViewReturnCode.VIEW_SUCCESS;
         switch (Description)
         {
            case "ZC0007":
               ExportFile();
               break;
            case "ZC0008":
               ImportFiles();
               break;
            case "GL0030":
               PostBatches();
               break;
            default:
               Fail(string.Format("View {0} has no process.", Description));
               break;
         }
      }

      private string CompanyFile(string sName)
      {
         return Path.Combine(DBLink.CompanyFolder, sName);
      }

      /// <summary>
      /// ZC0007: writes COMPANY_PROCESS_YYYYPP.ZCE into the company's folder with the record's
      /// fields as NAME=VALUE lines and puts its name in field 4. By posting sequence (method 1),
      /// the range's end becomes ZC0011's last posting sequence.
      /// </summary>
      private void ExportFile()
      {
         Put(5, Session.CompanyID, false);
         var sName = string.Format("{0}_{1}_{2}{3}.ZCE", Session.CompanyID, Get(1), Get(17), Get(18));
         File.WriteAllLines(CompanyFile(sName), _fieldNames.Select((sField, i) => sField + "=" + _current[i]));
         if (Get(3) == "1")
         {
            var sequences = AccpacHost.ReadTable(CompanyFile("ZC0011.txt"));
            sequences[1][5] = Get(16);
            AccpacHost.WriteTable(CompanyFile("ZC0011.txt"), sequences);
         }
         Put(4, sName, false);
      }

      /// <summary>
      /// The NAME=VALUE lines of an export file, or null when the file does not read as one.
      /// </summary>
      private static Dictionary<string, string> ReadExportFile(string sFile)
      {
         var values = new Dictionary<string, string>();
         foreach (var sLine in File.ReadAllLines(sFile))
         {
            var iEquals = sLine.IndexOf('=');
            if (iEquals <= 0)
            {
               return null;
            }
            values[sLine.Substring(0, iEquals)] = sLine.Substring(iEquals + 1);
         }
         return new[] { "PROCESS", "UNITID", "FISCYR", "FISCPERD" }.All(values.ContainsKey) ? values : null;
      }

      /// <summary>
      /// ZC0008: with field 30 at 1 each ready file of the ZCIMPORT folder becomes a new open GL
      /// batch and is deleted; then (and with field 30 at 0) the files left are listed, a record
      /// each, field 9 at 1 when the file reads as an export file.
      /// </summary>
      private void ImportFiles()
      {
         var sFolder = CompanyFile("ZCIMPORT");
         var files = Directory.Exists(sFolder) ? Directory.GetFiles(sFolder).OrderBy(sFile => sFile).ToList() : new List<string>();
         if (Get(30) == "1")
         {
            foreach (var sFile in files.ToList())
            {
               var values = ReadExportFile(sFile);
               if (values != null)
               {
                  CreateBatch(values);
                  File.Delete(sFile);
                  files.Remove(sFile);
               }
            }
         }
         var header = AccpacHost.ReadTable(_file)[0];
         _records = files.Select(sFile =>
         {
            var values = ReadExportFile(sFile) ?? new Dictionary<string, string>();
            var record = _fieldNames.Select(sName => values.ContainsKey(sName) ? values[sName] : string.Empty).ToArray();
            record[7] = record[8] = values.Count > 0 ? "1" : "0";
            record[9] = Path.GetFileName(sFile);
            return record;
         }).ToList();
         AccpacHost.WriteTable(_file, new[] { header }.Concat(_records));
         _browsed = null;
         _next = 0;
      }

      /// <summary>
      /// Adds an open ZC batch of type 3 to GL0008, numbered one past GL0005's last batch (field 23),
      /// which it raises.
      /// </summary>
      private void CreateBatch(Dictionary<string, string> values)
      {
         var options = AccpacHost.ReadTable(CompanyFile("GL0005.txt"));
         var iBatch = Convert.ToInt32(options[1][22]) + 1;
         options[1][22] = iBatch.ToString();
         AccpacHost.WriteTable(CompanyFile("GL0005.txt"), options);
         var batches = AccpacHost.ReadTable(CompanyFile("GL0008.txt"));
         batches.Add(new[] { iBatch.ToString("000000"), "Consolidation " + values["UNITID"] + " " + values["PROCESS"],
                             Session.SessionDate.ToString("yyyyMMdd"), "ZC", values["FISCYR"], values["FISCPERD"], "3", "1", "0" });
         AccpacHost.WriteTable(CompanyFile("GL0008.txt"), batches);
      }

      /// <summary>
      /// GL0030: the batches from field 3 to field 4 that are ready (status 9) become posted (3),
      /// or provisionally posted (7) when field 2 is 1; field 5 is 1 when one of them had errors.
      /// </summary>
      private void PostBatches()
      {
         var batches = AccpacHost.ReadTable(CompanyFile("GL0008.txt"));
         var bErrors = false;
         foreach (var batch in batches.Skip(1))
         {
            if (AccpacHost.Compare(batch[0], Get(3)) >= 0 && AccpacHost.Compare(batch[0], Get(4)) <= 0 && batch[7] == "9")
            {
               batch[7] = Get(2) == "1" ? "7" : "3";
               bErrors |= batch[8] != "0";
            }
         }
         AccpacHost.WriteTable(CompanyFile("GL0008.txt"), batches);
         Put(5, bErrors ? 1 : 0, false);
      }
   }
}
