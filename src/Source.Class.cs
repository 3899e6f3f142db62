/*
 * Describes one source company entry for XML serialization, with a Changed flag that its setters
 * raise whenever a new value differs from the stored one. This class only ever sets Changed and
 * never clears it after construction, so callers must reset it themselves, for example after
 * saving. The class also serves as an equality comparer over company ID, export process ID, import
 * unit ID, segment and enabled state. The company name and the Changed flag are left out of that
 * comparison.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AutomateGLConsolidation
{
   [Obfuscation(Exclude = true, ApplyToMembers = true)]
   [XmlRoot("SOURCE")]
   public class Source : IEqualityComparer<Source>
   {
      private String _companyId;
      private String _companyName;
      private String _exportProcessid;
      private bool _enabled;
      private String _segment;

      public Source()
      {
         CompanyId = String.Empty;
         CompanyName = String.Empty;
         ExportProcessid = String.Empty;
         ImportUnitid = String.Empty;
         Segment = String.Empty; 
         Enabled = true;
         // The setters above all see unset fields, or an Enabled value going from false to true,
         // and raise Changed, so it is cleared here so that a new instance starts unchanged.
         Changed = false;
      }

      [XmlElement("COMPANYID")]
      public String CompanyId
      {
         get { return _companyId; }
         set
         {
            if (_companyId != null)
            {
               // IDs are stored upper-case, and the comparison uses the upper-cased value, so
               // assigning "abc" over "ABC" does not flag a change.
               SetChanged(_companyId != value.ToUpper());
            }
            else
            {
               SetChanged(true);
            }
            _companyId = value.ToUpper();
         }
      }

      [XmlElement("COMPANYNAME")]
      public String CompanyName
      {
         get { return _companyName; }
         set
         {
            if (_companyId != null)
            {
               SetChanged(_companyName != value);
            }
            else
            {
               SetChanged(true);
            }
            _companyName = value;
         }
      }

      [XmlElement("EXPORTPROCESSID")]
      public String ExportProcessid
      {
         get { return _exportProcessid; }
         set
         {
            if (_exportProcessid != null)
            {
               SetChanged(_exportProcessid != value);
            }
            else
            {
               SetChanged(true);
            }
            _exportProcessid = value;
         }
      }

      /// <summary>
      /// Not serialized, so it is empty after deserialization, yet it still takes part in Equals
      /// and GetHashCode.
      /// </summary>
      [XmlIgnore]
      public String ImportUnitid { get; set; }

      [XmlElement("ENABLED")]
      public bool Enabled
      {
         get { return _enabled; }
         set
         {
            SetChanged(_enabled != value);
            _enabled = value;
         }
      }

      [XmlElement("SEGMENT")]
      public String Segment
      {
         get { return _segment; }
         set
         {
            SetChanged(_segment != value);
            _segment = value;
         }
      }

      [XmlIgnore]
      public bool Changed { get; set; }

      private void SetChanged(bool bChanged)
      {
         if (!bChanged)
         {
            return;
         }
         // Only ever sets the flag; a false argument leaves an earlier true in place.
         Changed = true;
      }

      #region IEqualityComparer<Source> Members

      public bool Equals(Source x, Source y)
      {
         // Also covers the case where both arguments are null.
         if (x == y)
         {
            return true;
         }

         if (x == null || y == null)
         {
            return false;
         }

         return (x.CompanyId == y.CompanyId && x.ExportProcessid == y.ExportProcessid 
                 && x.ImportUnitid == y.ImportUnitid
                 && x.Segment == y.Segment && x.Enabled == y.Enabled);
      }

      public int GetHashCode(Source obj)
      {
         var intCompanyId = (obj.CompanyId == null) ? 0 : obj.CompanyId.GetHashCode();
         var intExportProcessid = (obj.ExportProcessid == null) ? 0 : obj.ExportProcessid.GetHashCode();
         var intImportUnitid = (obj.ImportUnitid == null) ? 0 : obj.ImportUnitid.GetHashCode();
         var intSegment = (obj.Segment == null) ? 0 : obj.Segment.GetHashCode();
         var intEnabled = obj.Enabled.GetHashCode();

         // XOR of the same fields that Equals compares, so equal instances hash equally; null
         // strings count as 0.
         return (intCompanyId ^ intExportProcessid ^ intImportUnitid ^ intSegment ^
                 intEnabled);
      }
      #endregion
   }
}
