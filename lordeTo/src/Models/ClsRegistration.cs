/*
 * Checks and stores a registration key bound to this machine. A key decrypts to text of the form
 * date|MAC address, and it is valid when the date is not past and the MAC matches the first
 * IP-enabled network adapter found through WMI. FunPubRegister checks a new key and writes it into
 * RegKey.xml in the folder given by the RegKey app setting. FunPubIsRegistered and
 * FunPubIsRegisteredGetLastDate read that file back, so registration must succeed before either
 * check can pass.
 */
namespace lordeTo.Models
{
    using System;
    using CommonClass;
    using System.Management;
    using System.Xml.Linq;
    using System.IO;
    using System.Configuration;

    /// <summary>
    /// Reg for Evaluvation period check.
    /// </summary>
    public class ClsRegistration
    {
        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        /// <returns></returns>
        private string GetMACAddress()
        {
            // Takes the MacAddress of the first adapter whose IPEnabled is true and skips the
            // rest, though every object is still disposed. With no enabled adapter the result is
            // empty. Colons become dashes, so "00:1A:2B:3C:4D:5E" turns into "00-1A-2B-3C-4D-5E",
            // which is the text compared with the key's second part.
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = String.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == String.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MacAddress"].ToString();
                }
                mo.Dispose();
            }

            MACAddress = MACAddress.Replace(":", "-");
            return MACAddress;
        }



        /// <summary>
        /// Determines whether this instance is registered.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is registered; otherwise, <c>false</c>.
        /// </returns>
        public bool FunPubIsRegistered()
        {
            try
            {
                // The path is the setting's value with "RegKey.xml" appended directly, so the
                // setting must end in a path separator. Any failure here, including the exceptions
                // thrown by the overload below, becomes false.
                XDocument Doc = XDocument.Load(System.Configuration.ConfigurationManager.AppSettings["RegKey"] + "RegKey.xml");
                return FunPubIsRegistered(Doc.Root.Value);
            }
            catch
            {

                return false;
            }
        }

        /// <summary>
        /// Fun pub is registered get last date.
        /// </summary>
        /// <returns></returns>
        public DateTime FunPubIsRegisteredGetLastDate()
        {
            DateTime Day = new DateTime();
            try
            {
                XDocument Doc = XDocument.Load(System.Configuration.ConfigurationManager.AppSettings["RegKey"] + "RegKey.xml");
                string actualData = string.Empty;
                actualData = EncryptDecrypt.Decrypt(Doc.Root.Value, "REGISTRATION_KEY_PLACEHOLDER");
                // Only the date before the first '|' is returned. A missing file, an undecryptable
                // key or an unparsable date is rethrown to the caller.
                Day = DateTime.Parse(actualData.Split('|')[0]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Day;
        }

        /// <summary>
        /// Determines whether this instance is registered.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is registered; otherwise, <c>false</c>.
        /// </returns>
        public bool FunPubIsRegistered(string StrRegKey)
        {
            string DecodeDate = string.Empty;
            DateTime Day = new DateTime();
            string MacAddress = string.Empty;
            try
            {
                // A failed decryption, an unparsable date or a missing '|' part all land in this
                // catch and are reported as an invalid key.
                DecodeDate = EncryptDecrypt.Decrypt(StrRegKey, "REGISTRATION_KEY_PLACEHOLDER");
                Day = DateTime.Parse(DecodeDate.Split('|')[0]);
                MacAddress = DecodeDate.Split('|')[1];

            }
            catch
            {

                throw new Exception("Invalid Registration Key!!!");
            }
            // The machine check runs before the expiry check, and each throws its own message, so
            // reaching the return means both passed just before it.
            if (!(MacAddress == GetMACAddress()))
            {
                throw new Exception("Registration not valid for current system!!!");
            }
            // Expiry compares the full date and time with the current moment. A key dated today
            // carries midnight as its time, so it already counts as expired later that same day.
            if (!(Day >= DateTime.Now))
            {
                throw new Exception("Registration Expired!!!");
            }

            return (MacAddress == GetMACAddress() && Day >= DateTime.Now);
        }

        /// <summary>
        /// Registers the specified Paramregvalue.
        /// </summary>
        /// <param name="ParamRegVal">The parameter regvalue.</param>
        /// <returns>1,-1,-2</returns>
        public int FunPubRegister(string ParamRegVal)
        {
            string DecodeDate = string.Empty;
            DateTime Day;

            try
            {
                DecodeDate = EncryptDecrypt.Decrypt(ParamRegVal, "REGISTRATION_KEY_PLACEHOLDER");
            }
            catch
            {

                return -1;
            }
            // Returns -1 for a key whose date does not parse or whose MAC differs from this
            // machine's, and -2 when the date is now or past. A parsable date with no '|' after it
            // throws here, outside the try.
            if (!DateTime.TryParse(DecodeDate.Split('|')[0], out Day) || DecodeDate.Split('|')[1] != GetMACAddress())
            {
                return -1;
            }
            else if (Day <= DateTime.Now)
            {
                return -2;
            }
            else
            {

                string FileName = System.Configuration.ConfigurationManager.AppSettings["RegKey"] + "RegKey.xml";
                XDocument Doc = new XDocument();
                // An existing file keeps its root element with the new key as its value. Without a
                // file, or with a document that has no root, a new RegVal root is created. Save
                // then writes to the same path, overwriting any old file.
                if (File.Exists(FileName))
                {
                    Doc = XDocument.Load(System.Configuration.ConfigurationManager.AppSettings["RegKey"] + "RegKey.xml");
                }
                if (Doc.Root != null)
                {
                    Doc.Root.Value = ParamRegVal;
                }
                else
                {
                    Doc.Add(new XElement("RegVal", ParamRegVal));

                }
                Doc.Save(FileName);

                return 1;
            }
        }


    }
}
