using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using Zalnetra.Conversion.Audio;
using Zalnetra.Settings;

namespace Zalnetra.XML.RootTypes
{
	/// <summary>
	/// Settings\Program.xml. folder is the settings folder, with or without a closing
	/// backslash, and file the name relative to it.
	/// </summary>
	public class Settings
	{
		ProfileSettings settings;

		public Settings(ProfileSettings settings)
		{
			this.settings = settings;
		}

		public ProfileSettings getSettings()
		{
			return settings;
		}

		public static Settings loadSettings(string folder, string file)
		{
			return new Settings((ProfileSettings)XmlFile.Read(typeof(ProfileSettings), folder, file));
		}

		public static void saveSettings(Settings settings, string folder, string file)
		{
			XmlFile.Write(settings.getSettings(), folder, file);
		}
	}

	/// <summary>
	/// Settings\Device.xml: one entry per current-device id, loaded into a table by that id.
	/// A missing file gives null.
	/// </summary>
	public static class DeviceList
	{
		public static Hashtable loadDeviceList(string folder, string file)
		{
			if (!File.Exists(XmlFile.Join(folder, file)))
				return null;

			Hashtable table = new Hashtable();
			foreach (DeviceSettings device in (DeviceSettings[])XmlFile.Read(typeof(DeviceSettings[]), folder, file))
				table[device.GetId()] = device;
			return table;
		}

		public static void saveDeviceList(Hashtable table, string folder, string file)
		{
			DeviceSettings[] devices = new DeviceSettings[table.Count];
			table.Values.CopyTo(devices, 0);
			XmlFile.Write(devices, folder, file);
		}
	}

	/// <summary>
	/// Profiles\&lt;device key&gt;.xml: the device's profiles, loaded into a table by profile name.
	/// A missing file gives null.
	/// </summary>
	public static class ProfileList
	{
		public static Hashtable loadProfileList(string folder, string file)
		{
			if (!File.Exists(XmlFile.Join(folder, file)))
				return null;

			Hashtable table = new Hashtable();
			foreach (AudioConversion profile in (AudioConversion[])XmlFile.Read(typeof(AudioConversion[]), folder, file))
				table.Add(profile.GetName(), profile);
			return table;
		}

		public static void saveProfileList(Hashtable table, string folder, string file)
		{
			AudioConversion[] profiles = new AudioConversion[table.Count];
			table.Values.CopyTo(profiles, 0);
			Array.Sort(profiles, (a, b) => string.CompareOrdinal(a.GetName(), b.GetName()));
			XmlFile.Write(profiles, folder, file);
		}
	}

	static class XmlFile
	{
		public static string Join(string folder, string file)
		{
			return folder.TrimEnd('\\', '/') + "\\" + file;
		}

		public static object Read(Type type, string folder, string file)
		{
			using (StreamReader reader = new StreamReader(Join(folder, file)))
				return new XmlSerializer(type).Deserialize(reader);
		}

		public static void Write(object value, string folder, string file)
		{
			using (StreamWriter writer = new StreamWriter(Join(folder, file)))
				new XmlSerializer(value.GetType()).Serialize(writer, value);
		}
	}
}
