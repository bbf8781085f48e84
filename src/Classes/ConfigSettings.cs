using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Configuration;

namespace SmartView.Classes
{
    /// <summary>
    /// Keeps track of all settings that are stored in the SmartView config file.
    /// </summary>
    public class ConfigSettings
    {
        #region GetBooleanSetting
        public static Boolean GetBooleanSetting(String key)
        {
            // A missing key reads as empty, which gives false.
            return ReadSetting(key).ToUpper().Trim() == "TRUE";
        }
        #endregion

        #region GetNumberSetting
        public static short GetNumberSetting(String key)
        {
            // A missing or non-numeric value makes Int16.Parse throw.
            return Int16.Parse(ReadSetting(key));
        }
        #endregion

        // Returns the value of the specified setting
        #region ReadSetting
        public static String ReadSetting(String key)
        {
            // Any failure while reading returns an empty string, so a bad setting cannot be told
            // apart from a missing one.
            try
            {
                String[] values = ConfigurationManager.AppSettings.GetValues(key);
                if (values != null && values.Length > 0)
                    return values[0];

                return String.Empty;
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
        }
        #endregion

        // Update the key if it already exists, or create it if it does not.
        #region WriteSetting
        public static void WriteSetting(String key, String value)
        {
            // Do not attempt to update or create a key in the Config if it is read only.
            if (IsConfigReadOnly())
                return;

            XmlDocument myDocument = LoadConfigDocument();
            XmlNode myNode = myDocument.SelectSingleNode("//appSettings");
            if (myNode == null)
                throw new InvalidOperationException("appSettings section not found in config file.");

            // The key is put straight into XPath, so a quote in the key breaks the query. Only the
            // add elements of appSettings are searched.
            XmlElement myElement = (XmlElement)myNode.SelectSingleNode(String.Format("add[@key='{0}']", key));
            if (myElement != null)
                myElement.SetAttribute("value", value);
            else
            {
                myElement = myDocument.CreateElement("add");
                myElement.SetAttribute("key", key);
                myElement.SetAttribute("value", value);
                myNode.AppendChild(myElement);
            }
            // The changes go to the assembly's .config file on disk. ConfigurationManager values
            // already loaded in this process are not refreshed.
            myDocument.Save(GetConfigFilePath());
        }
        #endregion

        // Remove Key if it exists.
        #region RemoveKey
        public static void RemoveSetting(String key)
        {
            XmlDocument myDocument = LoadConfigDocument();
            XmlNode myNode = myDocument.SelectSingleNode("//appSettings");

            try
            {
                if (myNode == null)
                    throw new InvalidOperationException("appSettings section not found in config file.");
                else
                {
                    // If the key is missing, SelectSingleNode returns null and RemoveChild throws.
                    // That exception is caught below and reported as a missing key.
                    myNode.RemoveChild(myNode.SelectSingleNode(String.Format("add[@key='{0}']", key)));
                    myDocument.Save(GetConfigFilePath());
                }
            }
            catch (NullReferenceException e)
            {
                throw new Exception(String.Format("The key {0} does not exist.", key), e);
            }
        }
        #endregion

        // Load the configuration file as an XmlDocument so we can modify and read values.
        #region LoadConfigDocument
        public static XmlDocument LoadConfigDocument()
        {
            try
            {
                XmlDocument myDocument = new XmlDocument();
                myDocument.Load(GetConfigFilePath());
                return myDocument;
            }
            catch (System.IO.FileNotFoundException e)
            {
                throw new Exception("No configuration file found.", e);
            }
        }
        #endregion

        // Is the configuration file read only?
        #region IsConfigReadOnly
        public static Boolean IsConfigReadOnly()
        {
            return new FileInfo(GetConfigFilePath()).IsReadOnly;
        }
        #endregion

        #region GetConfigFilePath
        public static String GetConfigFilePath()
        {
            // The path is the executing assembly's file plus ".config", for example
            // "SmartView.exe.config".
            return System.Reflection.Assembly.GetExecutingAssembly().Location + ".config";
        }
        #endregion
    }
}
