using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using AccpacCOMAPI;

namespace AutomateGLConsolidation
{
   /// <summary>
   /// The log of a run. Each line is indented by Nesting, kept in Text and handed to Appended as it
   /// is written.
   /// </summary>
   public class Logging
   {
      public enum LogLevel
      {
         Normal, Detail
      }

      private readonly StringBuilder _text = new StringBuilder();

      public event Action<string> Appended;

      public int Nesting { get; set; }

      public LogLevel Level { get; set; }

      public bool CancelButtonPressed { get; set; }

      public string Text
      {
         get
         {
            lock (_text)
            {
               return _text.ToString();
            }
         }
      }

      public void Append(string sText)
      {
         Append(sText, EventLogEntryType.Information);
      }

      /// <summary>
      /// Errors and warnings are marked as such; each line of a text of several lines is indented.
      /// </summary>
      public void Append(string sText, EventLogEntryType entryType)
      {
         if (entryType == EventLogEntryType.Error)
         {
            sText = Properties.Resources.MSG_TITLE_ERROR + ": " + sText;
         }
         else if (entryType == EventLogEntryType.Warning)
         {
            sText = Properties.Resources.MSG_TITLE_WARNING + ": " + sText;
         }
         var sIndent = new string(' ', 3 * Math.Max(Nesting, 0));
         var sLines = string.Concat(sText.Split('\n').Select(sLine => (sIndent + sLine).TrimEnd() + Environment.NewLine));
         lock (_text)
         {
            _text.Append(sLines);
         }
         if (Appended != null)
         {
            Appended(sLines);
         }
      }

      public void Append(string sMethod, Exception ex)
      {
         Append(string.Format(Properties.Resources.ERROR_EXCEPTION, ex.Message, sMethod), EventLogEntryType.Error);
      }

      public void Append(AccpacSession session, string sMethod, Exception ex)
      {
         Append(sMethod, ex);
         Append(session);
      }

      /// <summary>
      /// Writes the session's errors, then clears them.
      /// </summary>
      public void Append(AccpacSession session)
      {
         if (session == null)
         {
            return;
         }
         foreach (var sError in session.Errors)
         {
            Append(sError, EventLogEntryType.Error);
         }
         session.Errors.Clear();
      }

      /// <summary>
      /// Writes the titles when bHeader is set, then the record's values of the fields in
      /// indexes, each under its title.
      /// </summary>
      public void ViewRecord(AccpacView view, string[] titles, int[] indexes, bool bHeader)
      {
         if (bHeader)
         {
            Append(string.Join("  ", titles));
         }
         Append(string.Join("  ", indexes.Select((iIndex, i) => Convert.ToString(view.Field(iIndex).Value).PadRight(titles[i].Length))));
      }
   }
}
