using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FileJugglerCore.State;
using FileJugglerCore.Variables;

namespace FileJugglerCore
{
    /// <summary>
    /// What the configuration file holds: the rules, the user's variables and the controller's
    /// state.
    /// </summary>
    [XmlRoot("FileJugglerConfiguration")]
    public class Configuration
    {
        private static string configurationPath;

        public List<Rule> Rules { get; set; } = new List<Rule>();

        public List<Variable> Variables { get; set; } = new List<Variable>();

        public ControllerState ControllerState { get; set; } = new ControllerState();

        /// <summary>
        /// The configuration folder, under the user's application data unless set otherwise. It
        /// is created when first read.
        /// </summary>
        public static string ConfigurationPath
        {
            get
            {
                if (configurationPath == null)
                {
                    configurationPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File Juggler");
                }
                Directory.CreateDirectory(configurationPath);
                return configurationPath;
            }
            set { configurationPath = value; }
        }

        public static string ConfigurationFile
        {
            get { return Path.Combine(ConfigurationPath, "Configuration.xml"); }
        }

        /// <summary>
        /// Reads a configuration file. A file that is missing gives an empty configuration; one
        /// that cannot be read raises ConfigurationReadException.
        /// </summary>
        public static Configuration Read(string fileName, CoreConfig coreConfig)
        {
            if (!File.Exists(fileName))
            {
                return new Configuration();
            }

            try
            {
                using (var stream = File.OpenRead(fileName))
                {
                    return (Configuration)new XmlSerializer(typeof(Configuration), coreConfig.SerializedTypes).Deserialize(stream);
                }
            }
            catch (InvalidOperationException e)
            {
                throw new ConfigurationReadException("The file " + fileName + " could not be read: " +
                                                     (e.InnerException ?? e).Message, e);
            }
        }

        public void Write(string fileName, CoreConfig coreConfig)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(Configuration), coreConfig.SerializedTypes).Serialize(stream, this);
            }
        }
    }

    public class ConfigurationReadException : Exception
    {
        public ConfigurationReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
