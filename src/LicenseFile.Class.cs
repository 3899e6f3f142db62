/*
 * Holds a licensee name and license key for XML serialization under a LicenseFile root; both start
 * empty, and the key is stored without dashes, with null kept as null.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace AutomateGLConsolidation
{
   [Obfuscation(Exclude = true, ApplyToMembers = true)]
   [XmlRoot("LicenseFile")]
   public class LicenseFile
   {
      private String _licenseKey;

      public LicenseFile()
      {
         Licensee = String.Empty;
         LicenseKey = String.Empty;
      }

      [XmlElement("Licensee")]
      public String Licensee { get; set; }

      [XmlElement("LicenseKey")]
      public String LicenseKey
      {
         get { return _licenseKey; }
         set
         {
            _licenseKey = (value != null) ? value.Replace("-", String.Empty) : null;
         }
      }
   }
}
