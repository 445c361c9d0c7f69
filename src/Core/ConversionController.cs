/*
 * Carries traffic in both directions between the main form and AppController. Calls from the form
 * go to AppController, and its results come back through the display methods further down, which
 * write into MainForm, the registered first-run queue window or the profile editor. Device names
 * are turned into keys with GetDeviceKey on the way in and back into display names with
 * GetDisplayName on the way out. Profile editing maps the UI words "Original", "Mono" and "Stereo"
 * to and from the integers an AudioConversion holds. Each settings change reads the shared
 * ProfileSettings object from AppController, changes it in place and then calls
 * SaveProgramSettings.
 */
using System;
using Zalnetra.Settings;
using Zalnetra.Conversion.Audio;
using Zalnetra.Download;
using Zalnetra.Library.Audio;

namespace Zalnetra.Core {
	/// <summary>
	/// Links the main form to the app controller, the first-run window and the profile editor. Most
	/// members forward one call, and several apply DeviceCatalog.GetDeviceKey to device names first,
	/// so they match how those devices are stored.
	/// </summary>
	public class ConversionController {
		
		#region Declaration
		
		// Form for this class
		private MainForm mainForm;
		/// <summary>
		/// Stays null until RegisterFileQueue is called. AddDeviceChoice checks for null and
		/// reports false rather than using it.
		/// </summary>
		private FileQueue firstRunForm;
		/// <summary>
		/// Stays null until SetProfileEditor is called. The Add* list fillers near the end use it
		/// without any null check.
		/// </summary>
		private LibraryStore profileEditor;
		/// <summary>
		/// Created once in the constructor and never replaced. Almost every forwarding member goes
		/// through this one instance.
		/// </summary>
		private AppController app;
		
		#endregion
		
		/// <summary>
		/// The first-run window and the profile editor are not created here. They must be supplied
		/// through RegisterFileQueue and SetProfileEditor before the members that use them are called.
		/// </summary>
		public ConversionController(MainForm mainForm) {
			// The form is stored before AppController is built, so any display call made while
			// that constructor runs already finds a form to write to.
			this.mainForm = mainForm;
			// The app controller receives this controller so it can report status and progress back
			// through the methods below.
			app = new AppController(this);
		}
		
		
		/// <summary>
		/// The name goes to AppController unchanged here, unlike the profile loaders below, which
		/// convert it to a key first.
		/// </summary>
		public void LoadDevice(string device) {
			app.LoadDevice(device);
		}
		
		/// <summary>
		/// A later call replaces the earlier window. Passing null makes AddDeviceChoice return
		/// false again.
		/// </summary>
		public void RegisterFileQueue(FileQueue form) {
			firstRunForm = form;
		}
		
		
		/// <summary>
		/// A later call replaces the earlier editor. Every list filler writes to whichever editor
		/// was set last.
		/// </summary>
		public void SetProfileEditor(LibraryStore editor) {
			profileEditor = editor;
		}
		
		
		/// <summary>
		/// The three profile loaders differ only in the kind number (0, 1 or 2) passed with the
		/// device key.
		/// </summary>
		public void LoadPowerProfiles(string device) {
			
			// ShowProfile further down maps the same numbers onto the form's lists: 0 to power, 1
			// to default, 2 to listed.
			device = DeviceCatalog.GetDeviceKey(device);
			app.ListProfilesForDevice(device, 0);
		}
		
		public void LoadOutputProfiles(string device) {
			
			device = DeviceCatalog.GetDeviceKey(device);
			app.ListProfilesForDevice(device, 1);
		}
		
		public void LoadProfiles(string device) {
			
			device = DeviceCatalog.GetDeviceKey(device);
			app.ListProfilesForDevice(device, 2);
		}
		
		/// <summary>
		/// Returns false and does nothing when no window is registered. The device name is passed
		/// on as given, without key conversion.
		/// </summary>
		public bool AddDeviceChoice(string device) {
			
			if (firstRunForm == null) {
				return false;
			}
			firstRunForm.AddDevice(device);
			return true;
		}
		
		
		/// <summary>
		/// Passing null settings to ShowDevice updates only the device and profile selectors and
		/// leaves the output path and command on the form untouched.
		/// </summary>
		public void ChooseDevice(string id, string device, string profile) {
			app.UpdateDevice(id, device, profile);
			ShowDevice(device, profile, null);
		}
		
		/// <summary>
		/// The order matters. The device is recorded first, then the shared settings are changed
		/// and saved, and only then is the form refreshed, so it shows exactly the saved path and
		/// command.
		/// </summary>
		public void ChooseDeviceWithSettings(
				string id, string device, string profile, string outputPath, string command) {
			
			app.UpdateDevice(id, device, profile);
			ProfileSettings settings = app.GetProgramSettings();
			
			// These setters change the shared settings object in place. Nothing is persisted until
			// SaveProgramSettings runs.
			settings.GetOutputOptions().GetOutputSettings().SetOutputPath(outputPath);
			settings.GetOutputOptions().GetProcessSettings().SetCommand(command);
			
			app.SaveProgramSettings();
			ShowDevice(device, profile, settings);
		}
		
		
		public string[] GetDeviceNames() {
			return app.GetDeviceNames();
		}
		
		public string GetCurrentDevice() {
			return app.GetCurrentDevice();
		}
		
		/// <summary>
		/// Comes from the static catalog, not from AppController, so it is available before any
		/// device has been loaded.
		/// </summary>
		public string[] GetDeviceKeys() {
			return DeviceCatalog.GetDeviceKeys();
		}
		
		
		public string GetDeviceKey(string displayName) {
			return DeviceCatalog.GetDeviceKey(displayName);
		}
		
		
		public string GetDisplayName(string key) {
			return DeviceCatalog.GetDisplayName(key);
		}
		
		
		/// <summary>
		/// These four text helpers are pure forwards to DeviceCatalog and touch no state in this
		/// class or in AppController.
		/// </summary>
		public string EscapeText(string filePath) {
			return DeviceCatalog.EscapeText(filePath);
		}
		
		
		public string UnescapeText(string filePath) {
			return DeviceCatalog.UnescapeText(filePath);
		}
		
		
		public string TrimText(string dirPath) {
			return DeviceCatalog.TrimText(dirPath);
		}
		
		
		public bool IsValidText(string dirPath) {
			return DeviceCatalog.IsValidText(dirPath);
		}
		
		
		/// <summary>
		/// The index, file, device and profile go through unchanged. The device is not converted to
		/// a key here, unlike in ConvertFile and AddToQueue.
		/// </summary>
		public void InsertConversion(
				int index, string file, string device, string profile) {
			
			app.InsertConversion(index, file, device, profile);
		}
		
		
		public void RemoveEntry(int index) {
			app.RemoveConversion(index);
		}
		
		
		public void MoveEntryUp(int index) {
			app.MoveConversionUp(index);
		}
		
		
		public void MoveEntryDown(int index) {
			app.MoveConversionDown(index);
		}
		
		
		public void AbortConversion() {
			app.AbortConversion();
		}
		
		
		public void SetConversionOutput(string displayStatus) {
			app.SetConversionOutput(displayStatus);
		}
		
		
		public void ShowVideoInfo(string file) {
			app.ShowVideoInfo(file);
		}
		
		
		public string GetCodecName(string quality, string format) {
			return app.GetCodecName(quality, format);
		}
		
		
		public string GetBitrateForQuality(string format, string quality) {
			return app.GetBitrateForQuality(format, quality);
		}
		
		
		public bool UsesAlternateDecoder(string decoder) {
			return app.UsesAlternateDecoder(decoder);
		}
		
		
		public bool UsesAlternateDecoderOne(string decoder) {
			return app.UsesAlternateDecoderOne(decoder);
		}
		
		
		public bool IsDecoderSupported(string decoder) {
			return app.IsDecoderSupported(decoder);
		}
		
		
		public string GetPreviewSeconds(string selectedTime) {
			return app.GetPreviewSeconds(selectedTime);
		}
		
		
		/// <summary>
		/// Only the file is forwarded. The device and profile used for it are chosen on the
		/// AppController side.
		/// </summary>
		public void QueueFile(string file) {
			app.QueueConversion(file);
		}
		
		
		public void QueueFiles(string[] files) {
			app.QueueConversions(files);
		}
		
		
		/// <summary>
		/// Both this method and AddToQueue normalize the file path before forwarding it with the
		/// option, format and extra text.
		/// </summary>
		public void ConvertFile(string file, string device, string profile, string outputName, string outputFolder) {
			// Only the device name is converted to a key. The file, profile, output name and
			// folder are forwarded untouched. This method differs from AddToQueue only in calling
			// QueueConversionWithOptions instead of EnqueueConversion.
			device = DeviceCatalog.GetDeviceKey(device);
			app.QueueConversionWithOptions(file, device, profile, outputName, outputFolder);
		}
		
		
		public void AddToQueue(string file, string device, string profile, string outputName, string outputFolder) {
			device = DeviceCatalog.GetDeviceKey(device);
			app.EnqueueConversion(file, device, profile, outputName, outputFolder);
		}
		
		
		/// <summary>
		/// No queue or file is passed along. Whatever has been queued so far through the methods
		/// above is left for EnsureConverter to act on.
		/// </summary>
		public void ConvertQueue() {
			app.EnsureConverter();
		}
		
		
		public bool IsSupportedFile(string fileName) {
			return app.IsSupportedAudioFile(fileName);
		}
		
		
		/// <summary>
		/// Downloads are identified afterwards by list index, the same index that CancelDownload
		/// and RemoveDownload take.
		/// </summary>
		public void StartDownload(string url, string extension) {
			app.StartDownload(url, extension);
		}
		
		
		public void CancelDownload(int index) {
			app.CancelDownload(index);
		}
		
		
		public void RemoveDownload(int index) {
			app.RemoveDownload(index);
		}
		
		
		/// <summary>
		/// The device is converted to a key so the profile is looked up under the same key
		/// AddProfile stored it with.
		/// </summary>
		public void RemoveProfile(string device, string profile) {
			device = DeviceCatalog.GetDeviceKey(device);
			app.RemoveProfile(device, profile);
		}
		
		
		public void AddAudioConversion(
				string deviceName, 
				string oldName, 
				string profileName, 
				string format, 
				string bitrate, 
				string sampleRate, 
				bool enabled, 
				bool normalized, 
				string volume, 
				bool filter, 
				string codec, 
				string profileOption, 
				string channels, 
				string channelMode, 
				string quality, 
				string delay, 
				string language) {
			
			// 0 stands for any channel mode other than "Mono" or "Stereo". GetAudioChannelMode
			// turns 0 back into "Original".
			int modeValue = 0;
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			
			// "Original" is stored as 0 for both channels and quality. For example, the inputs
			// "Original", "Stereo", "Original" become channels 0, mode 2 and quality 0. The
			// getters below map 0 back to "Original".
			if (channels == "Original") {
				channels = "0";
			}
			if (channelMode == "Mono") {
				modeValue = 1;
			}
			if (channelMode == "Stereo") {
				modeValue = 2;
			}
			if (quality == "Original") {
				quality = "0";
			}
			
			// int.Parse and double.Parse use the current culture and throw FormatException on
			// empty or non-numeric text, such as a bitrate of "". In that case AddProfile is never
			// reached.
			AudioConversion conversion = new AudioConversion(profileName, format, int.Parse(bitrate), int.Parse(sampleRate), 
					enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
					int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
			// The profile is stored under the device key computed above, so later lookups must
			// convert the name the same way.
			app.AddProfile(deviceName, conversion);
		}
		
		
		public void SetAudioConversion(
				string deviceName, 
				string oldName, 
				string profileName, 
				string format, 
				string bitrate, 
				string sampleRate, 
				bool enabled, 
				bool normalized, 
				string volume, 
				bool filter, 
				string codec, 
				string profileOption, 
				string channels, 
				string channelMode, 
				string quality, 
				string delay, 
				string language) {
			
			// The text-to-number mapping repeats AddAudioConversion exactly, so a profile saved
			// through either method reads back the same way.
			int modeValue = 0;
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			
			if (channels == "Original") {
				channels = "0";
			}
			if (channelMode == "Mono") {
				modeValue = 1;
			}
			if (channelMode == "Stereo") {
				modeValue = 2;
			}
			if (quality == "Original") {
				quality = "0";
			}
			
			AudioConversion conversion;
			// When the name is unchanged, the stored object is fetched and updated in place before
			// UpdateProfile. This branch expects the profile to exist: a null from GetProfile
			// would make Update throw.
			if (oldName == profileName) {
				conversion = app.GetProfile(deviceName, profileName);
				conversion.Update(format, int.Parse(bitrate), int.Parse(sampleRate), 
						enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
						int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
				app.UpdateProfile(deviceName, conversion);
				return;
			}
			
			// When the name changes, a fresh object carrying the new name is built, and the old
			// name is handed to RenameProfile alongside it.
			AudioConversion newConversion = new AudioConversion(profileName, format, int.Parse(bitrate), int.Parse(sampleRate), 
					enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
					int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
			app.RenameProfile(deviceName, oldName, newConversion);
		}
		
		
		/// <summary>
		/// GetProfile returns null for an unknown device or profile. This is the only member here
		/// that checks for that instead of dereferencing it.
		/// </summary>
		public bool HasAudioConversion(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			if (app.GetProfile(deviceName, profileName) == null) {
				return false;
			}
			return true;
		}
		
		
		public void ShowEncoderFlows() {
			app.ShowEncoderFlows();
		}
		
		
		public void ShowCodecs(string deviceName) {
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			app.ShowCodecs(deviceName);
		}
		
		
		public void ShowEncoderSettings(string deviceName, string format) {
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			app.ShowEncoderSettings(deviceName, format);
		}
		
		
		public string GetAudioFormat(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			// This getter and the ones after it look up the profile again on every call and
			// dereference it at once. Callers should confirm it exists with HasAudioConversion
			// first.
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetFormat();
		}
		
		
		public string GetAudioBitrate(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetBitrate().ToString();
		}
		
		
		public string GetAudioSampleRate(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetSampleRate().ToString();
		}
		
		
		public bool IsAudioEnabled(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.IsEnabled();
		}
		
		
		public bool IsAudioNormalized(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.IsNormalized();
		}
		
		
		public string GetAudioVolume(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			// The volume is a double turned into text with the current culture, matching the
			// double.Parse in AddAudioConversion and SetAudioConversion when both run under the
			// same culture.
			return conversion.GetVolume().ToString();
		}
		
		
		public bool HasAudioFilter(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.HasFilter();
		}
		
		
		public string GetAudioCodec(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetCodec();
		}
		
		
		public string GetAudioProfile(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetProfile();
		}
		
		
		public string GetAudioChannels(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			
			// 0 is the stored form of "Original", so it is shown as that word rather than as "0".
			if (conversion.GetChannels() == 0) {
				return "Original";
			}
			
			return conversion.GetChannels().ToString();
		}
		
		
		public string GetAudioChannelMode(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			
			// 1 maps to "Mono" and 2 to "Stereo". Any other stored value, including the 0 the
			// editors write, is shown as "Original".
			if (conversion.GetChannelMode() == 1) {
				return "Mono";
			}
			if (conversion.GetChannelMode() == 2) {
				return "Stereo";
			}
			return "Original";
		}
		
		
		public string GetAudioQuality(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			
			// A quality of 0 was stored for "Original" and is shown as that word again. Any other
			// value is shown as its number.
			if (conversion.GetQuality() == 0) {
				return "Original";
			}
			
			return conversion.GetQuality().ToString();
		}
		
		
		public string GetAudioDelay(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetDelay().ToString();
		}
		
		
		public string GetAudioLanguage(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			AudioConversion conversion = app.GetProfile(deviceName, profileName);
			return conversion.GetLanguage();
		}
		
		
		public bool IsBitrateValid(string deviceName, string bitrate) {
			
			deviceName = DeviceCatalog.GetDeviceKey(deviceName);
			return app.IsBitrateValid(deviceName, bitrate);
		}
		
		
		/// <summary>
		/// In the track members that follow, a false flag selects the library loaded here and a
		/// true flag selects the one loaded by LoadTargetFolder.
		/// </summary>
		public void LoadSourceFolder(string libraryPath) {
			app.LoadLibrary(libraryPath);
		}
		
		
		public void LoadTargetFolder(string libraryPath) {
			app.LoadSecondaryLibrary(libraryPath);
		}
		
		
		/// <summary>
		/// Source and target lookups share GetTrackName and differ only in the flag.
		/// </summary>
		public string GetSourceFilePath(int index) {
			return app.GetTrackName(false, index);
		}
		
		public string GetTargetFilePath(int index) {
			return app.GetTrackName(true, index);
		}
		
		
		public void RenameSourceFile(string folder, int index, string name) {
			app.MoveTrackFile(false, folder, index, name);
		}
		
		
		public void RenameTargetFile(string folder, int index, string name) {
			app.MoveTrackFile(true, folder, index, name);
		}
		
		
		public void DeleteSourceFiles(string folder, int[] indexes) {
			app.RemoveTracks(false, folder, indexes);
		}
		
		
		public void DeleteTargetFiles(string folder, int[] indexes) {
			app.RemoveTracks(true, folder, indexes);
		}
		
		
		/// <summary>
		/// Move and copy to the PC share CopySecondaryTracks: the first argument is true for a move
		/// and false for a copy. The device folder comes before the PC folder.
		/// </summary>
		public void MoveToPc(string deviceFolder, string pcFolder, int[] indexes) {
			app.CopySecondaryTracks(true, deviceFolder, pcFolder, indexes);
		}
		
		
		public void CopyToPc(string deviceFolder, string pcFolder, int[] indexes) {
			app.CopySecondaryTracks(false, deviceFolder, pcFolder, indexes);
		}
		
		
		/// <summary>
		/// The device-bound pair uses CopyLibraryTracks with the same true-for-move flag, but the
		/// PC folder comes first.
		/// </summary>
		public void MoveToDevice(string pcFolder, string deviceFolder, int[] indexes) {
			app.CopyLibraryTracks(true, pcFolder, deviceFolder, indexes);
		}
		
		
		public void CopyToDevice(string pcFolder, string deviceFolder, int[] indexes) {
			app.CopyLibraryTracks(false, pcFolder, deviceFolder, indexes);
		}
		
		public void UpdateSettings(
				string outputName, 
				string device, 
				string profile, 
				string outputPath, 
				string outputFolder, 
				bool overwrite, 
				string tempPath, 
				bool keepTemp, 
				string command, 
				bool clipEnabled, 
				string clipStart, 
				string clipLength, 
				bool artworkDownload, 
				string artworkWidth, 
				string artworkHeight, 
				bool showWindow) {
			
			// The device key is computed here but used only at the UpdateDevice call near the end.
			device = DeviceCatalog.GetDeviceKey(device);
			
			// An empty clip length becomes "0" so that int.Parse does not throw on it. Any other
			// non-numeric text still throws, and because parsing happens before any setter runs,
			// the settings are left unchanged in that case.
			if (clipLength == "") {
				clipLength = "0";
			}
			int length = int.Parse(clipLength);
			
			// The settings object from GetProgramSettings is changed directly and only persisted
			// by SaveProgramSettings at the end.
			ProfileSettings settings = app.GetProgramSettings();
			
			settings.GetOutputOptions().GetOutputSettings().SetOutputFolder(outputFolder);
			settings.GetOutputOptions().GetOutputSettings().SetOutputName(outputName);
			settings.GetOutputOptions().GetOutputSettings().SetOutputPath(outputPath);
			settings.GetOutputOptions().GetOutputSettings().SetOverwrite(overwrite);
			settings.GetOutputOptions().GetClipSettings().SetClipEnabled(clipEnabled);
			settings.GetOutputOptions().GetClipSettings().SetClipStart(clipStart);
			settings.GetOutputOptions().GetClipSettings().SetClipLength(length);
			settings.GetOutputOptions().GetTempSettings().SetTempPath(tempPath);
			settings.GetOutputOptions().GetTempSettings().SetKeepTemp(keepTemp);
			settings.GetOutputOptions().GetProcessSettings().SetCommand(command);
			// The artwork width and height are passed on as raw strings, with no parsing or range
			// check here.
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkDownload().SetEnabled(artworkDownload);
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().SetWidth(artworkWidth);
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().SetHeight(artworkHeight);
			settings.GetAudioSettings().GetDisplaySettings().SetShowWindow(showWindow);
			
			// The device is updated with the two-argument overload, and saving comes last, after
			// every setter and the device update.
			app.UpdateDevice(device, profile);
			app.SaveProgramSettings();
		}
		
		
		/// <summary>
		/// The window values are stored in the volume-settings fields: top in VolumeParameter, left
		/// in VolumeValue, width in VolumeIncrement and height in VolumeIterations. The column
		/// width goes into UpdateMode. ShowSettings reads these same fields back into the form's
		/// setters of the same names.
		/// </summary>
		public void SaveWindowLayout(int top, int left, int width, int height, int columnWidth) {
			
			ProfileSettings localSetting = app.GetProgramSettings();
			
			// -32000 is the position of a minimized window: the four layout values are skipped
			// together. The column width is still set and the settings are still saved.
			if (top != -32000) {
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeParameter(top);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeValue(left);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeIncrement(width);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeIterations(height);
			}
			
			localSetting.GetAudioSettings().GetUpdateSettings().SetUpdateMode(columnWidth);
			
			app.SaveProgramSettings();
		}
		
		
		public string SelectSingleDevice() {
			return app.SelectSingleDevice();
		}
		
		
		public void ShowMessage(string text) {
			mainForm.ShowAlert(text);
		}
		
		
		public void AddDevice(string deviceName) {
			mainForm.AddDevice(deviceName);
		}
		
		
		/// <summary>
		/// Each kind matches at most one branch. Any number outside 0–2 adds nothing.
		/// </summary>
		public void ShowProfile(string text, int kind) {
			if (kind == 0) {
				mainForm.AddPowerProfile(text);
			}
			if (kind == 1) {
				mainForm.AddDefaultProfile(text);
			}
			if (kind == 2) {
				mainForm.AddListedProfile(text);
			}
		}
		
		
		public void ShowFirstRun() {
			mainForm.ShowFirstRun();
		}
		
		
		public void SetFormEnabled(bool enabled) {
			mainForm.SetFormEnabled(enabled);
		}
		
		
		/// <summary>
		/// SelectDeviceByName must run first, because GetDeviceProfile and GetCurrentDevice both
		/// read the device it selects. The name is passed to ShowSettings as given, where it goes
		/// through GetDisplayName.
		/// </summary>
		public void LoadSettingsFor(string deviceName) {
			app.SelectDeviceByName(deviceName);
			string deviceFormat = app.GetDeviceProfile();
			ShowSettings(deviceName, deviceFormat, app.GetProgramSettings());
			mainForm.SetCurrentDevice(app.GetCurrentDevice());
		}
		
		
		public void SetStatusText(string text) {
			mainForm.SetStatusText(text);
		}
		
		
		public void SetPositionText(string text) {
			mainForm.SetPositionText(text);
		}
		
		
		public void SetProgressValue(int value) {
			mainForm.SetProgress(value);
		}
		
		
		public void SetElapsedText(string text) {
			mainForm.SetElapsedText(text);
		}
		
		
		public void SetRemainingText(string text) {
			mainForm.SetRemainingText(text);
		}
		
		
		public void SetSizeText(string text) {
			mainForm.SetSizeText(text);
		}
		
		
		public void SetBitrateText(string text) {
			mainForm.SetBitrateText(text);
		}
		
		
		public void SetFrameText(string text) {
			mainForm.SetFrameText(text);
		}
		
		
		public void AppendConversionStats() {
			mainForm.AppendConversionStats();
		}
		
		
		/// <summary>
		/// Clears every progress field that the Set* forwards above write: text fields become
		/// empty, progress becomes 0, and the status text becomes the fixed idle message.
		/// </summary>
		public void ShowNoActiveConversion() {
			mainForm.SetStatusText("No Active Conversion");
			mainForm.SetPositionText("");
			mainForm.SetProgress(0);
			mainForm.SetElapsedText("");
			mainForm.SetRemainingText("");
			mainForm.SetSizeText("");
			mainForm.SetBitrateText("");
			mainForm.SetFrameText("");
		}
		
		
		public bool IsOverwriteChecked() {
			return mainForm.IsOverwriteChecked();
		}
		
		
		/// <summary>
		/// Only the progress description reaches the form, added as a new queue item.
		/// </summary>
		public void ShowAudioProgress(AudioProgress progress) {
			mainForm.AddQueueItem(progress.GetDescription());
		}
		
		
		public void RemoveFirstQueueItem() {
			mainForm.RemoveFirstQueueItem();
		}
		
		
		public void ShowFileInfo(string container, string videoCodec, string audioCodec, 
				string length, string width, string height, string aspect) {
			
			// The seven strings are forwarded in the same order to the form's conversion-step
			// view.
			mainForm.NavigateConversionStep(container, videoCodec, audioCodec, length, width, height, aspect);
		}
		
		
		/// <summary>
		/// The add and update paths pass the same seven item fields in the same order. The update
		/// path replaces the row at the given index.
		/// </summary>
		public void ShowDownloadInfo(DownloadItem item) {
			mainForm.AddDownload(item.GetPercent(), item.GetArtist(), 
					item.GetAlbum(), item.GetTrack(), item.GetDate(), item.GetSize(), item.GetFileType());
		}
		
		
		public void UpdateDownloadInfo(int index, DownloadItem item) {
			mainForm.UpdateDownload(index, item.GetPercent(), item.GetArtist(), 
					item.GetAlbum(), item.GetTrack(), item.GetDate(), item.GetSize(), item.GetFileType());
		}
		
		
		public void ShowDownloadPath(string downloadPath) {
			mainForm.SetDownloadFolder(downloadPath);
		}
		
		
		public void SetDownloadName(string text) {
			mainForm.ShowDownloadName(text);
		}
		
		
		public void SetDownloadUrl(string text) {
			mainForm.ShowDownloadUrl(text);
		}
		
		
		public void SetDownloadStatus(string text) {
			mainForm.ShowDownloadState(text);
		}
		
		
		/// <summary>
		/// The editor's list fillers below add one entry at a time in array order. They need
		/// SetProfileEditor to have been called, and an empty array does nothing.
		/// </summary>
		public void AddDecoders(string[] decoders) {
			// A null array, or a profile editor that was never set, throws here. Nothing is
			// cleared first, so repeated calls append duplicates.
			foreach (string decoder in decoders) {
				profileEditor.AddDecoder(decoder);
			}
		}
		
		
		public void AddFormats(string[] formats) {
			foreach (string format in formats) {
				profileEditor.AddFormat(format);
			}
		}
		
		
		public void AddModes(string[] modes) {
			foreach (string mode in modes) {
				profileEditor.AddMode(mode);
			}
		}
		
		
		public void AddBitrates(string[] bitrates) {
			foreach (string bitrate in bitrates) {
				profileEditor.AddBitrate(bitrate);
			}
		}
		
		
		public void AddChannelModes(string[] channelModes) {
			foreach (string channelMode in channelModes) {
				profileEditor.AddChannelMode(channelMode);
			}
		}
		
		
		public void AddSampleRates(string[] sampleRates) {
			foreach (string sampleRate in sampleRates) {
				profileEditor.AddSampleRate(sampleRate);
			}
		}
		
		
		public void ShowLibraryMessage(string text) {
			mainForm.ShowLibraryMessage(text);
		}
		
		
		public void ShowLibraryStatus(string text) {
			mainForm.ShowLibraryStatus(text);
		}
		
		
		public void ClearLibraryView() {
			mainForm.ClearLibrary();
		}
		
		
		public void ClearPcFiles() {
			mainForm.ClearPcFiles();
		}
		
		
		/// <summary>
		/// Only the track's index, artist and title are shown. The device list in AddDeviceFile
		/// uses the same three fields.
		/// </summary>
		public void AddPcFile(AudioTrack track) {
			mainForm.AddPcFile(track.GetIndex(), track.GetArtist(), track.GetTitle());
		}
		
		
		public void ClearDeviceFiles() {
			mainForm.ClearDeviceFiles();
		}
		
		
		public void AddDeviceFile(AudioTrack track) {
			mainForm.AddDeviceFile(track.GetIndex(), track.GetArtist(), track.GetTitle());
		}
		
		
		/// <summary>
		/// The result is the form's own bool, returned unchanged. The same holds for MoveFiles and
		/// CopyFiles.
		/// </summary>
		public bool DeleteFiles(string[] paths) {
			return mainForm.DeleteFiles(paths);
		}
		
		
		public bool MoveFiles(string[] paths, string[] otherPaths) {
			return mainForm.MoveFiles(paths, otherPaths);
		}
		
		
		public bool CopyFiles(string[] paths, string[] otherPaths) {
			return mainForm.CopyFiles(paths, otherPaths);
		}
		
		
		public void ShowDetails(string title, string message, string buttons, string icon) {
			mainForm.ShowMessage(title, message, buttons, icon);
		}
		
		public string GetFormText() {
			return mainForm.GetSelectedText();
		}
		
		public string GetFormPath() {
			// The selected path is run through GetDeviceKey before it is returned, so callers
			// receive the catalog's key form of whatever the form holds.
			string selectedPath = mainForm.GetSelectedPath();
			selectedPath = DeviceCatalog.GetDeviceKey(selectedPath);
			return selectedPath;
		}
		
		public string GetInstallFolder() {
			return mainForm.GetInstallFolder();
		}
		
		
		/// <summary>
		/// Returns the same form instance given to the constructor, not a copy.
		/// </summary>
		public MainForm GetMainForm() {
			return mainForm;
		}
		
		
		public void ShowSettings(string device, string profile, ProfileSettings settings) {
			
			// The display name is computed once and used for all three device selectors. The
			// profile likewise fills all three profile selectors. Unlike ShowDevice, a null
			// settings object is not allowed here.
			string displayName = DeviceCatalog.GetDisplayName(device);
			
			mainForm.SetVolumeParameter(settings.GetAudioSettings().GetVolumeSettings().GetVolumeParameter());
			mainForm.SetVolumeValue(settings.GetAudioSettings().GetVolumeSettings().GetVolumeValue());
			mainForm.SetVolumeIncrement(settings.GetAudioSettings().GetVolumeSettings().GetVolumeIncrement());
			mainForm.SetVolumeIterations(settings.GetAudioSettings().GetVolumeSettings().GetVolumeIterations());
			mainForm.SetUpdateMode(settings.GetAudioSettings().GetUpdateSettings().GetUpdateMode());
			mainForm.SetDefaultDevice(displayName);
			mainForm.SetDefaultProfile(profile);
			mainForm.SetOutputFolder(settings.GetOutputOptions().GetOutputSettings().GetOutputFolder());
			mainForm.SetOutputName(settings.GetOutputOptions().GetOutputSettings().GetOutputName());
			mainForm.SetOutputPath(settings.GetOutputOptions().GetOutputSettings().GetOutputPath());
			mainForm.SetOverwrite(settings.GetOutputOptions().GetOutputSettings().GetOverwrite());
			mainForm.SetClipEnabled(settings.GetOutputOptions().GetClipSettings().IsClipEnabled());
			mainForm.SetClipStart(settings.GetOutputOptions().GetClipSettings().GetClipStart());
			// The clip length is stored as an int and shown as text. UpdateSettings parses it
			// back, with empty text treated as 0.
			mainForm.SetClipLength(settings.GetOutputOptions().GetClipSettings().GetClipLength().ToString());
			mainForm.SetTempPath(settings.GetOutputOptions().GetTempSettings().GetTempPath());
			mainForm.SetKeepTemp(settings.GetOutputOptions().GetTempSettings().GetKeepTemp());
			mainForm.SetCommand(settings.GetOutputOptions().GetProcessSettings().GetCommand());
			mainForm.SetPowerDevice(displayName);
			mainForm.SetPowerProfile(profile);
			mainForm.SetProfileDevice(displayName);
			mainForm.SetListedProfile(profile);
			mainForm.SetArtworkDownload(settings.GetAudioSettings().GetArtworkSettings().GetArtworkDownload().IsEnabled());
			mainForm.SetArtworkWidth(settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().GetWidth());
			mainForm.SetArtworkHeight(settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().GetHeight());
			mainForm.SetShowWindow(settings.GetAudioSettings().GetDisplaySettings().GetShowWindow());
			// RefreshSettings runs once, after every field has been set.
			mainForm.RefreshSettings();
		}
		
		
		/// <summary>
		/// With null settings only the device and profile selectors change. With settings given,
		/// the output path and command are also copied to the form. RefreshOutput runs in both
		/// cases.
		/// </summary>
		public void ShowDevice(string device, string profile, ProfileSettings settings) {
			
			string displayName = DeviceCatalog.GetDisplayName(device);
			
			mainForm.SetDefaultDevice(displayName);
			mainForm.SetDefaultProfile(profile);
			mainForm.SetPowerDevice(displayName);
			mainForm.SetPowerProfile(profile);
			mainForm.SetProfileDevice(displayName);
			mainForm.SetListedProfile(profile);
			
			if (settings != null) {
				mainForm.SetOutputPath(settings.GetOutputOptions().GetOutputSettings().GetOutputPath());
				mainForm.SetCommand(settings.GetOutputOptions().GetProcessSettings().GetCommand());
			}
			
			mainForm.RefreshOutput();
		}
	}
}
