using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenviVia.Json.JsonNETConfig
{
	public delegate void UserConfigFileChangedHandler();

	/// <summary>
	/// One settings set: Default from a file or an embedded resource, User from a file that is
	/// watched for changes, and Global, which is User merged over Default.
	/// </summary>
	public class Config
	{
		private string defaultConfFilePath;
		private string defaultConfFileResourceName;
		private string userConfFilePath;
		private FileSystemWatcher userConfWatcher;

		public Config()
		{
			Default = new ConfigObject();
			User = new ConfigObject();
			MergeConfigs();
		}

		/// <summary>
		/// Raised on the watcher's thread after User and Global were reloaded from the changed file.
		/// </summary>
		public event UserConfigFileChangedHandler OnUserConfigFileChanged;

		public dynamic Default { get; private set; }

		public dynamic User { get; private set; }

		public dynamic Global { get; private set; }

		public bool CombineLists { get; set; }

		public bool DistinctLists { get; set; }

		public string DefaultConfFilePath
		{
			get { return defaultConfFilePath; }
			set
			{
				defaultConfFilePath = value;
				SetDefaultConfig(null);
			}
		}

		/// <summary>
		/// The name of an embedded resource of the program that holds the default settings.
		/// </summary>
		public string DefaultConfFileResourceName
		{
			get { return defaultConfFileResourceName; }
			set
			{
				defaultConfFileResourceName = value;
				SetDefaultConfig(null);
			}
		}

		/// <summary>
		/// Loads User from this file, empty when it is absent, and watches it from then on; its
		/// folder is created here, so CreateUserConfigFromDefault can write the file at once.
		/// </summary>
		public string UserConfFilePath
		{
			get { return userConfFilePath; }
			set
			{
				userConfFilePath = value;
				SetUserConfig(ReadConfigFile(value));

				string fullPath = Path.GetFullPath(value);
				Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
				if (userConfWatcher != null)
					userConfWatcher.Dispose();
				userConfWatcher = new FileSystemWatcher(Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath));
				userConfWatcher.Changed += UserConfFile_Changed;
				userConfWatcher.Created += UserConfFile_Changed;
				userConfWatcher.EnableRaisingEvents = true;
			}
		}

		public void CreateUserConfigFromDefault()
		{
			File.WriteAllText(UserConfFilePath, Default.ToJsonString());
		}

		public void UpdateAllConfigs()
		{
			Default = LoadDefaultConfig();
			User = ReadConfigFile(UserConfFilePath);
			MergeConfigs();
		}

		/// <summary>
		/// Replaces Default and merges again; null reloads Default from its file or resource.
		/// </summary>
		public void SetDefaultConfig(dynamic config)
		{
			Default = config ?? LoadDefaultConfig();
			MergeConfigs();
		}

		public void SetUserConfig(dynamic config)
		{
			User = config;
			MergeConfigs();
		}

		public void SaveUserConfig()
		{
			File.WriteAllText(UserConfFilePath, User.ToJsonString());
		}

		private void MergeConfigs()
		{
			Global = ConfigMerger.Merge(User, Default, CombineLists, DistinctLists);
		}

		private void UserConfFile_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				SetUserConfig(ReadConfigFile(userConfFilePath));
			}
			catch (Exception)
			{
				// A file still being written is read again on its next change.
				return;
			}
			if (OnUserConfigFileChanged != null)
				OnUserConfigFileChanged();
		}

		private ConfigObject LoadDefaultConfig()
		{
			if (defaultConfFilePath != null || defaultConfFileResourceName == null)
				return ReadConfigFile(defaultConfFilePath);

			using (Stream stream = Assembly.GetEntryAssembly().GetManifestResourceStream(defaultConfFileResourceName))
			{
				if (stream == null)
					return new ConfigObject();
				using (StreamReader reader = new StreamReader(stream))
				{
					return ParseConfig(reader.ReadToEnd());
				}
			}
		}

		private static ConfigObject ReadConfigFile(string path)
		{
			if (path == null || !File.Exists(path))
				return new ConfigObject();
			// Shared for writing and deleting, so a reload never blocks the program's own save.
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
			{
				return ParseConfig(reader.ReadToEnd());
			}
		}

		private static ConfigObject ParseConfig(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
			{
				return (ConfigObject)ToConfigValue(JToken.ReadFrom(reader));
			}
		}

		/// <summary>
		/// Objects become ConfigObject, arrays ConfigList and whole numbers int; other values stay
		/// as Json.NET reads them.
		/// </summary>
		private static object ToConfigValue(JToken token)
		{
			if (token is JObject)
			{
				ConfigObject configObject = new ConfigObject();
				foreach (JProperty property in ((JObject)token).Properties())
					configObject[property.Name] = ToConfigValue(property.Value);
				return configObject;
			}
			if (token is JArray)
			{
				ConfigList configList = new ConfigList();
				foreach (JToken item in token)
					configList.Add(ToConfigValue(item));
				return configList;
			}
			if (token.Type == JTokenType.Integer)
				return token.ToObject<int>();
			return ((JValue)token).Value;
		}
	}
}
