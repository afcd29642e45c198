/*
 * Holds the application settings in one static Settings object, serialized as XML to
 * "settings.xml" in the personal folder. Load replaces that object with the file's contents, and
 * Save writes it back. If reading or writing fails, the exception is only logged, so a failed Load
 * keeps the existing object. The static AppSettings property reads through the current object, so
 * callers see loaded values only after Load.
 */
using System.Xml.Serialization;
using System.IO;

namespace ShogiExplorer.Setting
{
	/// <summary>
	///     設定管理クラス
	/// </summary>
	public sealed class Settings
	{
		[XmlElement("AppSettings")]
		public AppSettings App = new AppSettings();

		public static AppSettings AppSettings
		{
			get { return settings.App; }
		}

		public static void Load()
		{
			var serializer = new XmlSerializer(typeof(Settings));
			try
			{
				using (var stream = new FileStream(Path.Combine(LocalFile.PersonalFolderPath, "settings.xml"), FileMode.Open, FileAccess.Read))
				{
					settings = (Settings)serializer.Deserialize(stream);
				}
			}
			catch (System.Exception e)
			{
				AppDebug.Log.Error(e.Message);
			}
			// The column width list is then padded with -1 up to StatsColumnCount. For example, a
			// file with 5 widths gains two entries of -1, while a longer list is left as it is.
			if (settings.App.StatsColumnWidth == null)
			{
				settings.App.StatsColumnWidth = new System.Collections.Generic.List<int>();
			}
			for (int i = settings.App.StatsColumnWidth.Count;i < AppSettings.StatsColumnCount;i++)
			{
				settings.App.StatsColumnWidth.Add(-1);
			}
		}
		public static void Save()
		{
			var serializer = new XmlSerializer(typeof(Settings));
			try
			{
				// FileMode.Create truncates any existing file before the settings are written.
				using (var stream = new FileStream(Path.Combine(LocalFile.PersonalFolderPath, "settings.xml"), FileMode.Create))
				{
					serializer.Serialize(stream, settings);
				}
			}
			catch (System.Exception e)
			{
				AppDebug.Log.Error(e.Message);
			}
		}
		public static void Reset()
		{
			settings = new Settings();
		}

		public static Settings GetSettings()
		{
			return settings;
		}

		private static Settings settings = new Settings();
	}
}
