using System;

namespace Zalnetra.Settings
{
	/// <summary>
	/// The devices the program knows. A device key names its profile file and icon; the display
	/// name is what the device lists show. The codec set tells which formats the device plays.
	/// </summary>
	public static class DeviceCatalog
	{
		static readonly string[] keys			= { "PSP", "PS3", "Wii", "Xbox360", "Phone", "MP3Player" };
		static readonly string[] displayNames	= { "PSP (PlayStation Portable)", "PS3 (PlayStation 3)", "Wii", "Xbox 360", "Mobile Phone", "MP3 Player" };
		static readonly string[] codecSets		= { "AAC_MP3_WAV", "AAC_MP3_WAV_WMA", "MP3", "AAC_MP3_WMA", "AAC_MP3", "MP3" };

		public static string[] GetDeviceKeys()	{ return (string[])keys.Clone(); }

		/// <summary>Device key to display name; any other text passes unchanged.</summary>
		public static string GetDisplayName(string key)
		{
			int index = Array.IndexOf(keys, key);
			return index < 0 ? key : displayNames[index];
		}

		/// <summary>Display name to device key; any other text passes unchanged.</summary>
		public static string GetDeviceKey(string displayName)
		{
			int index = Array.IndexOf(displayNames, displayName);
			return index < 0 ? displayName : keys[index];
		}

		/// <summary>The device's codec set, or "" for a text that is no device key.</summary>
		public static string GetCodecSet(string key)
		{
			int index = Array.IndexOf(keys, key);
			return index < 0 ? "" : codecSets[index];
		}

		public static string EscapeText(string text)	{ return Uri.EscapeDataString(text); }
		public static string UnescapeText(string text)	{ return Uri.UnescapeDataString(text); }
		public static string TrimText(string text)		{ return text.Trim(); }
		public static bool IsValidText(string text)		{ return text.Trim() != ""; }
	}
}
