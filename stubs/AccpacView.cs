// Stand-in for the host program Sage 300 ERP: a view of one company, kept as the tab-separated
// file ROTOID.txt in the company's folder (a header of field names, then a record a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace AccpacCOMAPI
{
   public partial class AccpacView
   {
      private static readonly Regex _filterTerm = new Regex(@"(\w+)\s*(!=|<=|>=|=|<|>)\s*(""[^""]*""|[^\s()]+)");
      private readonly string _file;
      private readonly string[] _fieldNames;
      private readonly string[][] _fieldTexts;
      private List<string[]> _records;
      private List<string[]> _browsed;
      private int _next;
      private string[] _current;

      internal AccpacView(AccpacDBLink dbLink, string sRotoId)
      {
         DBLink = dbLink;
         Description = sRotoId;
         _file = Path.Combine(dbLink.CompanyFolder, sRotoId + ".txt");
         if (!File.Exists(_file))
         {
            Session.Fail(string.Format("View {0} does not exist in company {1}.", sRotoId, Session.CompanyID));
         }
         var rows = AccpacHost.ReadTable(_file);
         // A header name may carry the texts of its values: PROVPOST:Post|Provisional Post.
         _fieldNames = rows[0].Select(sName => sName.Split(':')[0]).ToArray();
         _fieldTexts = rows[0].Select(sName => sName.Contains(":") ? sName.Split(':')[1].Split('|') : null).ToArray();
         _records = rows.Skip(1).ToList();
         RecordClear();
      }

      internal AccpacDBLink DBLink { get; private set; }

      public AccpacSession Session
      {
         get { return DBLink.Session; }
      }

      public string Description { get; private set; }

      public tagViewReturnCode LastReturnCode { get; private set; }

      public AccpacViewField Field(int iIndex)
      {
         if (iIndex < 1 || iIndex > _fieldNames.Length)
         {
            Fail(string.Format("Field {0} does not exist in view {1}.", iIndex, Description));
         }
         return new AccpacViewField(this, iIndex);
      }

      internal string FieldName(int iIndex)
      {
         return _fieldNames[iIndex - 1];
      }

      internal string Get(int iIndex)
      {
         return _current[iIndex - 1];
      }

      /// <summary>
      /// The position of the value in the field's list of texts, or -1 when it names none.
      /// </summary>
      private int TextIndex(int iIndex, string sValue)
      {
         int iValue;
         var texts = _fieldTexts[iIndex - 1];
         return texts != null && int.TryParse(sValue, out iValue) && iValue >= 0 && iValue < texts.Length ? iValue : -1;
      }

      internal string GetText(int iIndex)
      {
         var iText = TextIndex(iIndex, Get(iIndex));
         return iText < 0 ? Get(iIndex) : _fieldTexts[iIndex - 1][iText];
      }

      internal void Put(int iIndex, object value, bool bVerify)
      {
         var sValue = value is DateTime ? ((DateTime)value).ToString("yyyyMMdd") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
         if (bVerify && _fieldTexts[iIndex - 1] != null && TextIndex(iIndex, sValue) < 0)
         {
            Fail(string.Format("{0} is not a valid value for {1}.", sValue, FieldName(iIndex)));
         }
         _current[iIndex - 1] = sValue;
      }

      public void RecordClear()
      {
         LastReturnCode = tagViewReturnCode.VIEW_SUCCESS;
         _current = _fieldNames.Select(sName => string.Empty).ToArray();
         _browsed = null;
         _next = 0;
      }

      /// <summary>
      /// Reads the record whose key (field 1) equals the key of the current record.
      /// </summary>
      public bool Read()
      {
         var record = _records.FirstOrDefault(r => AccpacHost.Compare(r[0], _current[0]) == 0);
         if (record == null)
         {
            return false;
         }
         _current = (string[])record.Clone();
         return true;
      }

      /// <summary>
      /// Sets Fetch on the records from the current key onward (all of them when it is blank)
      /// that pass the filter: NAME op VALUE terms joined by AND, with parentheses.
      /// </summary>
      public void Browse(string sFilter, bool bAscending)
      {
         var tests = new List<Func<string[], bool>>();
         var sRest = _filterTerm.Replace(sFilter, match =>
         {
            var iField = Array.FindIndex(_fieldNames, sName => sName.Equals(match.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
            var sOperator = match.Groups[2].Value;
            var sValue = match.Groups[3].Value.Trim('"');
            if (iField < 0)
            {
               Fail(string.Format("Field {0} does not exist in view {1}.", match.Groups[1].Value, Description));
            }
            tests.Add(r => Passes(AccpacHost.Compare(r[iField], sValue), sOperator));
            return " ";
         });
         if (Regex.Replace(sRest, @"\bAND\b|[()\s]", string.Empty, RegexOptions.IgnoreCase).Length > 0)
         {
            Fail(string.Format("Filter {0} is not valid.", sFilter));
         }
         var sFrom = _current[0];
         _browsed = _records.Where(r => sFrom.Length == 0 || AccpacHost.Compare(r[0], sFrom) * (bAscending ? 1 : -1) >= 0)
            .Where(r => tests.All(test => test(r)))
            .OrderBy(r => r[0], Comparer<string>.Create(AccpacHost.Compare)).ToList();
         if (!bAscending)
         {
            _browsed.Reverse();
         }
         _next = 0;
      }

      private static bool Passes(int iCompare, string sOperator)
      {
         switch (sOperator)
         {
            case "=": return iCompare == 0;
            case "!=": return iCompare != 0;
            case "<": return iCompare < 0;
            case ">": return iCompare > 0;
            case "<=": return iCompare <= 0;
            default: return iCompare >= 0;
         }
      }

      /// <summary>
      /// The next browsed record; with no Browse, the next of all records.
      /// </summary>
      public bool Fetch()
      {
         var records = _browsed ?? _records;
         if (_next >= records.Count)
         {
            return false;
         }
         _current = (string[])records[_next++].Clone();
         return true;
      }

      /// <summary>
      /// Writes the current record over the record of its key in the view's file.
      /// </summary>
      public void Update()
      {
         var rows = AccpacHost.ReadTable(_file);
         var iRow = rows.FindIndex(1, r => AccpacHost.Compare(r[0], _current[0]) == 0);
         if (iRow < 0)
         {
            Fail(string.Format("Record {0} does not exist in view {1}.", _current[0], Description));
         }
         rows[iRow] = (string[])_current.Clone();
         AccpacHost.WriteTable(_file, rows);
         _records = rows.Skip(1).ToList();
      }

      private void Fail(string sMessage)
      {
         LastReturnCode = tagViewReturnCode.VIEW_ERROR;
         Session.Fail(sMessage);
      }
   }

   public class AccpacViewField
   {
      private readonly AccpacView _view;
      private readonly int _index;

      internal AccpacViewField(AccpacView view, int iIndex)
      {
         _view = view;
         _index = iIndex;
      }

      public string Name
      {
         get { return _view.FieldName(_index); }
      }

      public object Value
      {
         get { return _view.Get(_index); }
      }

      public AccpacPresentationStrings PresentationStrings
      {
         get { return new AccpacPresentationStrings { FieldString = _view.GetText(_index) }; }
      }

      /// <summary>
      /// With bVerify, a field that has a list of texts takes only the number of one of them.
      /// </summary>
      public void PutValue(object value, bool bVerify)
      {
         _view.Put(_index, value, bVerify);
      }
   }

   public class AccpacPresentationStrings
   {
      public string FieldString { get; set; }
   }
}
