/*
 * Presents a modal license dialog that shows product and system details, takes a licensee name and
 * activation key, and checks them with the nested LicenseData before accepting them. LicenseData
 * strips dashes from a key and reads it as fixed fields: a six-digit product code, a six-character
 * serial, a yyyyMMdd expiry and a 32-character unlocking code. A key is active when a hash of an
 * identity string plus the first three fields matches the unlocking code. The identity is either
 * the configured client ID and name or the Licensee text. The caller passes in a LicenseData, and
 * the OK handler writes the entered values into it. It closes with OK only when the key activates
 * and has not expired, and otherwise restores the prior values.
 */
using System;
using System.Collections.Generic;

namespace AutomateGLConsolidation
{
   public partial class License : System.Windows.Forms.Form
   {
      /// <summary>
      /// Every LicenseData constructor registers this as a valid product code, so keys carrying it
      /// are accepted without a call to AddProductCode.
      /// </summary>
      const string PRODUCT_CODE = "100031";
      /// <summary>
      /// Fixed-width digit format used both to parse the key's expiry field and to compare dates as
      /// strings in Expired; equal-width digit strings sort in date order.
      /// </summary>
      const String ACCPAC_DATE_FORMAT = "yyyyMMdd";
      /// <summary>
      /// Shared with the caller: the OK handler writes Licensee and LicenseKey into this object, so
      /// the caller reads the accepted values from it after the dialog closes.
      /// </summary>
      internal LicenseData _LicenseData;

      public License()
      {
         InitializeComponent();
      }

      public License(LicenseData licenseData)
      {
         InitializeComponent();

         // License group "xProduct"
         groProduct.Text = Helper.AssemblyProduct;
         lblBuildNumber.Text = Helper.BuildNumber;
         linkLatestFeatures.Text = "The Latest " + Helper.AssemblyTitle + " Features";
         txtClientID.Text = TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientID; ;
         txtCompany.Text = TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName; ;
         txtSystemManagerVersion.Text = TaiRox.AccpacAPI.AccpacConfig.GetInstance().GetVersionString("ENG");
         lblCopyright.Text = Helper.AssemblyCopyright;

         _LicenseData = licenseData;
         txtLicensee.Text = _LicenseData.Licensee;

         // When the stored key is bound to the configured client ID and name, the licensee box
         // shows the client name and is locked, because the Licensee text plays no part in that
         // check.
         if (_LicenseData.ActiveNewMethod)
         {
            txtLicensee.Text = TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName;
            txtLicensee.ReadOnly = true;
            txtLicensee.BackColor = txtClientID.BackColor;
            txtLicensee.TabStop = false;
            if (txtLicensee.Enabled) txtLicensee.Focus();
         }
         else if (string.IsNullOrEmpty(this.txtLicensee.Text))
         {
            // Only an empty stored name falls back to the client name; a stored name is kept,
            // since keys checked against Licensee depend on it.
            txtLicensee.Text = TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName;
         }
            
         // FormattedLicenseKey is empty when the stored key is shorter than 52 characters, so a
         // missing key leaves the box blank; the picker is then set from DateExpired, which falls
         // back to today when the expiry field cannot be parsed.
         txtActivationCode.Text = _LicenseData.FormattedLicenseKey;
         dateExpiry.Value = _LicenseData.DateExpired;
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
         // Save old values
         String old_licensee = _LicenseData.Licensee;
         // Old values are kept so a rejected entry can be rolled back, because _LicenseData is the
         // caller's object and changes made here are visible to it.
         String old_key = _LicenseData.LicenseKey;

         // Set new values
         _LicenseData.Licensee = txtLicensee.Text;
         // The setter strips dashes, so a key typed in formatted or plain form is checked the same
         // way.
         _LicenseData.LicenseKey = txtActivationCode.Text;

         // Validate activation code
         if (!_LicenseData.Activated())
         {
            // Retries with a fresh LicenseData that also accepts the key's own product code. If
            // the signature checks out there, the product code was the only failure, so the user
            // is told the key belongs to another product rather than that it is invalid.
            LicenseData licenseDataOldMethod = new LicenseData() {Licensee = _LicenseData.Licensee, LicenseKey = _LicenseData.LicenseKey};
            licenseDataOldMethod.AddProductCode(_LicenseData.ProductCode);
            System.Windows.Forms.MessageBox.Show((licenseDataOldMethod.Activated() ? string.Format(Properties.Resources.MSG_LICENSE_KEY_FOR_ANOTHER_PRODUCT, System.Windows.Forms.Application.ProductName) : string.Format(Properties.Resources.MSG_INVALID_LICENSE_KEY, System.Windows.Forms.Application.ProductName)),
               Properties.Resources.MSG_TITLE_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            _LicenseData.Licensee = old_licensee;
            _LicenseData.LicenseKey = old_key;
            return;
         }
         // Validate it has not expired
         if (_LicenseData.Expired(0)) // Expired?
         {
            // Expired(0) is true only once today is past the expiry day, so a key is still
            // accepted on its expiry date itself.
            System.Windows.Forms.MessageBox.Show(String.Format(Properties.Resources.MSG_LICENSE_KEY_EXPIRED, System.Windows.Forms.Application.ProductName),
               Properties.Resources.MSG_TITLE_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            _LicenseData.Licensee = old_licensee;
            _LicenseData.LicenseKey = old_key;
            return;
         }
         // Reached only when the key activates and is current; the values written above stay in
         // the caller's object.
         DialogResult = System.Windows.Forms.DialogResult.OK;
         Close();
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         DialogResult = System.Windows.Forms.DialogResult.Cancel;
         Close();
      }

      private void btnPurchase_Click(object sender, EventArgs e)
      {
         System.Diagnostics.Process.Start(AutomateGLConsolidation.Properties.Settings.Default.URLPurchase);
      }

      private void License_Load(object sender, EventArgs e)
      {
         Text = string.Format(Properties.Resources.TITLE_LICENSE_FORM, Helper.AssemblyProduct); ;
      }

      private void txtActivationCode_TextChanged(object sender, EventArgs e)
      {
         try
         {
            // Dashes are removed before slicing so offset 12 lines up with the expiry field
            // however the text was typed; for "100031-000123-yyyyMMdd-…" the stripped characters
            // 12 to 19 are the date.
            String s = txtActivationCode.Text.Replace("-", "").Substring(LicenseData.EXPIRY_DATE_OFFSET, 8);
            dateExpiry.Value = DateTime.ParseExact(s, ACCPAC_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
         }
         catch
         {
            // Any failure, such as text shorter than 20 characters or a slice that is not a date,
            // shows today instead of leaving a stale date.
            dateExpiry.Value = DateTime.Now;
         }
      }

      private void txtActivationCode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Changing Text here raises TextChanged again, so the expiry preview is recomputed from
         // the trimmed key.
         txtActivationCode.Text = txtActivationCode.Text.Trim();
      }

      private static DateTime CurrentDateTime()
      {
         DateTime dt = System.DateTime.Now;
         // Time of day is dropped so LicenseData's day counts and date comparisons depend only on
         // the calendar day.
         return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
      }

      private void License_Shown(object sender, EventArgs e)
      {
         // If the configuration instance reports IsInstalled as false, the dialog shows an error
         // and closes right after appearing, without setting DialogResult itself.
         if (!TaiRox.AccpacAPI.AccpacConfig.GetInstance().IsInstalled)
         {
            System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.MSG_ACCPAC_NOT_INSTALLED, System.Windows.Forms.Application.ProductName),
               Properties.Resources.MSG_TITLE_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            this.Close();
         }
      }

      private void linkLatestFeatures_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
      {
         System.Diagnostics.Process.Start(AutomateGLConsolidation.Properties.Settings.Default.URLLatestFeatures);
      }

      private void linkCompany_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
      {
         System.Diagnostics.Process.Start(AutomateGLConsolidation.Properties.Settings.Default.URLTaiRox);
      }

      
      /// <summary>
      /// This class defines the unique content that constructs an activation (license key).
      /// </summary>
      public class LicenseData
      {
         #region Constants
         /// <summary>
         /// TEN_TO_16 and TEN_TO_15 bound GetHash's running value, and TEN_TO_8 limits the tick
         /// count that GetSalt uses.
         /// </summary>
         const long TEN_TO_16 = 10000000000000000; // 10,000,000,000,000,000
         const long TEN_TO_15 =  1000000000000000; //  1,000,000,000,000,000
         const long TEN_TO_8  =        100000000; //          100,000,000
         const long SEVEN =              9369319;
         const long SIXTEEN =        1678540739916801;
         /// <summary>
         /// Offsets and lengths index the dash-free key: product code 0–5, serial 6–11, expiry
         /// 12–19, unlocking code 20–51.
         /// </summary>
         public const int PRODUCT_CODE_OFFSET = 0;
         public const int PRODUCT_CODE_LENGTH = 6;
         public const int SERIAL_NUMBER_OFFSET = 6;
         public const int SERIAL_NUMBER_LENGTH = 6;
         public const int EXPIRY_DATE_OFFSET = 12;
         public const int EXPIRY_DATE_LENGTH = 8;
         public const int UNLOCKING_CODE_OFFSET = 20;
         public const int UNLOCKING_CODE_LENGTH = 32;
         /// <summary>
         /// Equals the unlocking code's end, 20 + 32; FormattedLicenseKey requires at least this
         /// many characters.
         /// </summary>
         private const int LICENSE_KEY_LENGTH = 52;
         #endregion

         #region Private Data Members

         private string _sActivationCode;
         /// <summary>
         /// Midnight of the day this object was built; a long-lived instance keeps comparing
         /// against that day rather than the current one.
         /// </summary>
         System.DateTime _today;
         /// <summary>
         /// Used as a set of accepted product codes; each key maps to itself.
         /// </summary>
         readonly Dictionary<string, string> _dProductCodes = new Dictionary<string, string>();
         #endregion

         #region Constructors

         /// <summary>
         /// Default construtor. Allows you to set-up an object and initialize its
         /// properties just prior to validation.
         /// </summary>
         public LicenseData()
         {
            _today = License.CurrentDateTime();
            _sActivationCode = String.Empty;
            _dProductCodes.Add(PRODUCT_CODE, PRODUCT_CODE);
         }
         #endregion

         public bool Crippled { get; set; }

         /// <summary>
         /// Adds a product code to the list of valid codes supported by this 
         /// product. All product codes must be six digits long and stored as strings.
         /// </summary>
         /// <param name="sProductCode"></param>
         public void AddProductCode(string sProductCode)
         {
            // Blank codes, including the null ProductCode of a too-short key, are ignored, and
            // duplicates are skipped, so adding a code twice is harmless.
            if (string.IsNullOrWhiteSpace(sProductCode))
            {
               return;
            }

            if (!_dProductCodes.ContainsKey(sProductCode))
            {
               _dProductCodes.Add(sProductCode, sProductCode);
            }
         }


         public bool ActiveNewMethod
         {
            get
            {
               // The substring getters return null when the key is too short for their field, so
               // these checks reject short keys before any hashing.
               if (string.IsNullOrEmpty(TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientID)
                  || string.IsNullOrEmpty(TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName)
                  || ProductCode == null
                  || SerialNumber == null
                  || ExpiryDate == null
                  || UnlockingCode == null)
               {
                  return false;
               }

               if (TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientID.Length == 0
                  || TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName.Length == 0
                  || LicenseKey.Length == 0)
               {
                  return false;
               }

               if (!_dProductCodes.ContainsKey(ProductCode))
               {
                  return false;
               }

               // The identity is the configured client ID followed by the client name. Salinate
               // drops the salt digits that HashItLong interleaves, so both sides reduce to hash
               // digits before the string comparison.
               var salinatedUnlockingCode = Salinate(HashItLong(TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientID + TaiRox.AccpacAPI.AccpacConfig.GetInstance().ClientName, ProductCode, SerialNumber, ExpiryDate));
               var receivedUnlockingCode = Salinate(UnlockingCode);
               return (salinatedUnlockingCode.Equals(receivedUnlockingCode));
            }
         }

         public bool ActiveOldMethod
         {
            get
            {
               if (Licensee == null
                  || ProductCode == null
                  || SerialNumber == null
                  || ExpiryDate == null
                  || UnlockingCode == null)
               {
                  return false;
               }

               if (Licensee.Length == 0
                  || LicenseKey.Length == 0)
               {
                  return false;
               }

               if (!_dProductCodes.ContainsKey(ProductCode))
               {
                  return false;
               }

               // Same check as ActiveNewMethod but keyed on the Licensee text, so changing the
               // licensee name invalidates a key bound this way.
               var salinatedUnlockingCode = Salinate(HashItLong(Licensee, ProductCode, SerialNumber, ExpiryDate));
               var receivedUnlockingCode = Salinate(UnlockingCode);
               return (salinatedUnlockingCode.Equals(receivedUnlockingCode));
            }
         }

         /// <summary>
         /// Check to see if the activation key is valid for this product.
         /// </summary>
         /// <returns>TRUE if all is well, otherwise FALSE.</returns>
         public bool Activated()
         {
            // The client-bound check runs first; the licensee-bound check is the fallback.
            return this.ActiveNewMethod || ActiveOldMethod;
         }

         /// <summary>
         /// Checks to see if the current date has passed the date represented by the provided
         /// integer days. If iDays)=30, this means that the license will expire in 30 days
         /// therefore, since the concern is to provide a warning early we could use this to
         /// give the user 3 or 10 days notice for example.
         /// </summary>
         /// <param name="iDays"></param>
         /// <returns></returns>
         public bool Expired(int iDays)
         {
            if (iDays <= 0)
            {
               // With iDays 0 and an expiry equal to today the comparison is 0, so this returns
               // false; the next day it is positive. A null ExpiryDate makes CompareTo return a
               // positive value, so a short key counts as expired.
               return this._today.AddDays(iDays).ToString(License.ACCPAC_DATE_FORMAT).CompareTo(this.ExpiryDate) > 0;
            }
            else
            {
               // With a positive lead time the boundary day counts: with iDays 3 and the expiry
               // exactly three days ahead the comparison is 0, and this returns true, giving an
               // early warning.
               return this._today.AddDays(iDays).ToString(License.ACCPAC_DATE_FORMAT).CompareTo(this.ExpiryDate) >= 0;
            }
         }

         public bool Expired(int iDays, ref int iDaysToExpire)
         {
            // Both dates are midnight values, so Days is a whole day count. A past expiry is
            // clamped to 0, and an unparseable expiry gives today and therefore 0.
            TimeSpan span = this.DateExpired - this._today;
            iDaysToExpire = span.Days > 0 ? span.Days : 0;
            return Expired(iDays);
         }

         public DateTime DateExpired
         {
            get
            {
               try
               {
                  //Return date value in DateTime format
                  return DateTime.ParseExact(this.ExpiryDate, License.ACCPAC_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
               }
               catch (Exception)
               {
                  // A null or unparseable expiry field yields today instead of throwing, so
                  // callers always get a date.
                  return this._today;
               }
            }
         }

         /// <summary>
         /// LIcensee's name. Usually this is the name of the company.
         /// </summary>
         public string Licensee { get; set; }
         public string ProductCode
         {
            get
            {
               try
               {
                  // Returns null for a key shorter than six characters by catching Substring's
                  // range exception; the other field getters below work the same way.
                  return this.LicenseKey.Substring(PRODUCT_CODE_OFFSET, PRODUCT_CODE_LENGTH);
               }
               catch (Exception)
               {
                  return null;
               }
            }
         }

         public string SerialNumber
         {
            get
            {
               try
               {
                  return this.LicenseKey.Substring(SERIAL_NUMBER_OFFSET, SERIAL_NUMBER_LENGTH);
               }
               catch (Exception)
               {
                  return null;
               }
            }
         }

         private string ExpiryDate
         {
            get
            {
               try
               {
                  return this.LicenseKey.Substring(EXPIRY_DATE_OFFSET, EXPIRY_DATE_LENGTH);
               }
               catch (Exception)
               {
                  return null;
               }
            }
         }

         private string UnlockingCode
         {
            get
            {
               try
               {
                  return this.LicenseKey.Substring(UNLOCKING_CODE_OFFSET, UNLOCKING_CODE_LENGTH);
               }
               catch (Exception)
               {
                  return null;
               }
            }
         }

         /// <summary>
         /// <para>By using this property the class will remove any dashes within the licnese key that it
         /// receives. In the end it will keep only the characters required that represent the actual activation
         /// key. If the passed key is not valid it shoudl adsorb any processing errors and 
         /// generate a false validation anyway.</para>
         /// <para>To place your key you do not need to take into account whether you will pass it with or
         /// without dashes. The class will ignore them either way.</para>
         /// </summary>
         public string LicenseKey
         {
            get
            {
               return this._sActivationCode;
            }

            set
            {
               // Dashes anywhere are removed, so the stored key is exactly what the field offsets
               // index.
               this._sActivationCode = value.Replace("-", "");
            }
         }

         /// <summary>
         /// Allows you to get the licence key and the class will automaitcally insert dashes in the correct places
         /// such that the key will be nicely formatted when you use it to make comparisons or show it to the user
         /// for review.
         /// </summary>
         public string FormattedLicenseKey
         {
            get
            {
               // A 52-character key becomes groups of 6, 6, 8 and 32 characters, 55 with dashes;
               // any characters past 52 are not shown, since each field is a fixed-length slice.
               if (this.LicenseKey.Length >= LICENSE_KEY_LENGTH)
               {
                  return this.ProductCode + "-" + this.SerialNumber + "-" + this.ExpiryDate + "-" + this.UnlockingCode;
               }
               else
               {
                  return string.Empty;
               }
            }
         }

         #region Private methods
         private static string GetHash(string s)
         {
            long result = SIXTEEN;
            foreach (char c in s.ToCharArray())
            {
               long l = (long) c;
               // Each character multiplies the value by 8 and adds its code. The seed and every
               // reduced value are at least 10^15, so each shift reaches 10^16, and the loop
               // subtracts 10^15 until the value lies in [9×10^15, 10^16), e.g.
               // 10,500,000,000,000,000 becomes 9,500,000,000,000,000. The result therefore always
               // has 16 digits and never overflows a long.
               result <<= 3;
               result = result + l;
               while (result >= TEN_TO_16)
               {
                  result = result - TEN_TO_15;
               }
            }
            return Convert.ToString(result);
         }

         private static string GetSalt()
         {
            // The tick count modulo 10^8 times SEVEN plus SIXTEEN lies between SIXTEEN and about
            // 2.6×10^15, so the salt also has 16 digits; it changes from call to call.
            return Convert.ToString((DateTime.Now.Ticks % TEN_TO_8) * SEVEN + SIXTEEN);
         }

         private static string Salinate(string s)
         {
            char[] ch = s.ToCharArray();
            string res = string.Empty;
            // Keeps the characters at even indexes, so "a1b2c3" becomes "abc". On HashItLong
            // output this returns the 16 hash digits, and on the 32-character unlocking code it
            // returns the key's digits in those positions.
            for (int i = 0; i < ch.Length; i += 2)
            {
               char c = ch[i];
               res += c.ToString();
            }
            return res;
         }

         private static string HashItLong(string sName, string sItem, string sSerial, string sExpiry)
         {
            char[] charArray = GetHash(sName + sItem + sSerial + sExpiry).ToCharArray();
            char[] charArray2 = GetSalt().ToCharArray();
            string s = string.Empty;
            // Interleaves hash and salt digit by digit, hash first, giving 32 characters whose
            // even positions hold the hash; both strings have 16 digits, so the indexes line up.
            for (int i = 0; i < charArray.Length; i++)
            {
               char c = charArray[i];
               s += c.ToString();
               c = charArray2[i];
               s += c.ToString();
            }
            return s;
         }
         #endregion

      }
   }
}
