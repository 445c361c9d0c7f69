using System;
using Zalnetra.Settings;
using Zalnetra.Conversion.Audio;
using Zalnetra.Download;
using Zalnetra.Library.Audio;

namespace Zalnetra.Core {
	/// <summary>
	/// Links the main form to the file manager, the queue and the library. Most members forward one
	/// call, and several apply DeviceCatalog.NormalizePath to device or file paths first, so they
	/// match how those paths are stored.
	/// </summary>
	public class ConversionController {
		
		#region Declaration
		
		// Form for this class
		private MainForm mainForm;
		private FileQueue mainScheduler;
		private LibraryStore mainLibrary;
		private AppController filesManager;
		
		#endregion
		
		/// <summary>
		/// The queue and library are not created here. They must be supplied through SetQueue and
		/// SetLibrary before the members that use them are called.
		/// </summary>
		public ConversionController(MainForm mainForm) {
			this.mainForm = mainForm;
			// The file manager receives this controller so it can report status and progress back
			// through the methods below.
			filesManager = new AppController(this);
		}
		
		
		public void SetSourcePath(string fileInput) {
			filesManager.LoadDevice(fileInput);
		}
		
		public void SetQueue(FileQueue s) {
			mainScheduler = s;
		}
		
		
		public void SetLibrary(LibraryStore l) {
			mainLibrary = l;
		}
		
		
		/// <summary>
		/// The three QueuePathKind methods differ only in the kind number (0, 1 or 2) passed with
		/// the normalized path.
		/// </summary>
		public void QueuePathKindZero(string fileInput) {
			
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.ListProfilesForDevice(fileInput, 0);
		}
		
		public void QueuePathKindOne(string fileInput) {
			
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.ListProfilesForDevice(fileInput, 1);
		}
		
		public void QueuePathKindTwo(string fileInput) {
			
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.ListProfilesForDevice(fileInput, 2);
		}
		
		/// <summary>
		/// Returns false without queuing while no queue has been set, so callers can tell a dropped
		/// item apart from a queued one.
		/// </summary>
		public bool TryQueueItem(string fileInput) {
			
			if (mainScheduler == null) {
				return false;
			}
			mainScheduler.Enqueue(fileInput);
			return true;
		}
		
		
		public void AddFile(string deviceName, string inputFile, string outputFormat) {
			filesManager.UpdateDevice(deviceName, inputFile, outputFormat);
			// Passing null settings refreshes only the input and output type fields; the form's
			// output path and command stay as they are.
			FinishConversion(inputFile, outputFormat, null);
		}
		
		public void AddFileWithSettings(
				string deviceName, string inputFile, string outputFormat, string outputPath, string command) {
			
			filesManager.UpdateDevice(deviceName, inputFile, outputFormat);
			// The output path and command are written into the shared program settings and saved.
			// Only after that is the form refreshed from that same object, so the form shows what
			// was stored.
			ProfileSettings settings = filesManager.GetProgramSettings();
			
			settings.GetOutputOptions().GetOutputSettings().SetOutputPath(outputPath);
			settings.GetOutputOptions().GetProcessSettings().SetCommand(command);
			
			filesManager.SaveProgramSettings();
			FinishConversion(inputFile, outputFormat, settings);
		}
		
		
		public string[] GetStoredNames() {
			return filesManager.GetDeviceNames();
		}
		
		public string GetCurrentDevice() {
			return filesManager.GetCurrentDevice();
		}
		
		public string[] GetStaticNames() {
			return DeviceCatalog.GetStaticNames();
		}
		
		
		public string NormalizePath(string filePath) {
			return DeviceCatalog.NormalizePath(filePath);
		}
		
		
		public string EncodePath(string filePath) {
			return DeviceCatalog.EncodePath(filePath);
		}
		
		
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
		
		
		public void UpdateEntry(
				int dbIndex, string artist, string title, string album) {
			
			filesManager.AddConversion(dbIndex, artist, title, album);
		}
		
		
		public void RemoveEntry(int dbIndex) {
			filesManager.SelectConversion(dbIndex);
		}
		
		
		public void MoveEntryUp(int dbIndex) {
			filesManager.RemoveConversion(dbIndex);
		}
		
		
		public void MoveEntryDown(int dbIndex) {
			filesManager.DequeueConversion(dbIndex);
		}
		
		
		public void ClearEntries() {
			filesManager.ResumeConversion();
		}
		
		
		public void RemoveByName(string fileInput) {
			filesManager.SetConversionOutput(fileInput);
		}
		
		
		public void SelectByName(string entryName) {
			filesManager.ShowVideoInfo(entryName);
		}
		
		
		public string GetEntryValue(string fileInput, string option) {
			return filesManager.GetCodecName(fileInput, option);
		}
		
		
		public string GetEntryField(string fileInput, string option) {
			return filesManager.GetBitrateForQuality(fileInput, option);
		}
		
		
		public bool HasEntry(string fileInput) {
			return filesManager.UsesAlternateDecoder(fileInput);
		}
		
		
		public bool IsEntryActive(string fileInput) {
			return filesManager.UsesAlternateDecoderOne(fileInput);
		}
		
		
		public bool IsEntryReady(string fileInput) {
			return filesManager.IsDecoderSupported(fileInput);
		}
		
		
		public string GetEntryOutput(string entryValue) {
			return filesManager.GetPreviewSeconds(entryValue);
		}
		
		
		public void SelectEntry(string entryName) {
			filesManager.QueueConversion(entryName);
		}
		
		
		public void SetEntries(string[] entries) {
			filesManager.QueueConversions(entries);
		}
		
		
		/// <summary>
		/// Both this method and ReplaceEntry normalize the file path before forwarding it with the
		/// option, format and extra text.
		/// </summary>
		public void UpdateEntrySettings(string entryName, string fileInput, string option, string format, string extra) {
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.QueueConversionWithOptions(entryName, fileInput, option, format, extra);
		}
		
		
		public void ReplaceEntry(string entryName, string fileInput, string option, string format, string extra) {
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.EnqueueConversion(entryName, fileInput, option, format, extra);
		}
		
		
		public void ResetConversion() {
			filesManager.EnsureConverter();
		}
		
		
		public bool IsSupportedFile(string fileName) {
			return filesManager.IsSupportedAudioFile(fileName);
		}
		
		
		public void SetEntryPair(string downloadUrl, string downloadTarget) {
			filesManager.StartDownload(downloadUrl, downloadTarget);
		}
		
		
		public void EnableEntry(int dbIndex) {
			filesManager.CancelDownload(dbIndex);
		}
		
		
		public void DisableEntry(int dbIndex) {
			filesManager.RemoveDownload(dbIndex);
		}
		
		
		/// <summary>
		/// The path is normalized before the option is passed on, as with the other path-keyed
		/// calls.
		/// </summary>
		public void RenameEntry(string fileInput, string option) {
			fileInput = DeviceCatalog.NormalizePath(fileInput);
			filesManager.RemoveProfile(fileInput, option);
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
			
			// Channel mode is stored as a number: "Mono" becomes 1, "Stereo" becomes 2, and any
			// other text, including "Original", stays 0. GetAudioChannelMode maps these numbers
			// back to the same labels.
			int modeValue = 0;
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			
			// "Original" is stored as 0 so that int.Parse can read it. GetAudioChannels and
			// GetAudioQuality turn 0 back into "Original". For example, "Original" becomes 0 and
			// comes back as "Original", while "2" becomes 2 and comes back as "2".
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
			
			// Building the profile uses int.Parse and double.Parse, so a blank or non-numeric
			// field throws FormatException and no profile is added. double.Parse reads the volume
			// using the current culture's decimal separator.
			AudioConversion conversion = new AudioConversion(profileName, format, int.Parse(bitrate), int.Parse(sampleRate), 
					enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
					int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
			filesManager.AddProfile(deviceName, conversion);
		}
		
		
		/// <summary>
		/// This takes the same inputs as AddAudioConversion, but edits an existing profile instead
		/// of adding one. The same "Original" and channel-mode mapping is applied first.
		/// </summary>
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
			
			int modeValue = 0;
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			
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
			// When the name is unchanged, the stored profile is edited in place and written back.
			// Its result from GetProfile is used without a null check, so a profile with this name
			// must already exist for the device.
			if (oldName == profileName) {
				conversion = filesManager.GetProfile(deviceName, profileName);
				conversion.Update(format, int.Parse(bitrate), int.Parse(sampleRate), 
						enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
						int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
				filesManager.UpdateProfile(deviceName, conversion);
				return;
			}
			
			// When the name differs, a complete new profile is built and handed over together with
			// the old name. That way the profile is renamed and re-stored in one call, and its
			// values are not edited in place.
			AudioConversion newConversion = new AudioConversion(profileName, format, int.Parse(bitrate), int.Parse(sampleRate), 
					enabled, normalized, double.Parse(volume), filter, codec, profileOption, 
					int.Parse(channels), modeValue, int.Parse(quality), int.Parse(delay), language);
			filesManager.RenameProfile(deviceName, oldName, newConversion);
		}
		
		
		public bool HasAudioConversion(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			// GetProfile returns null when a device has no profile with this name. Callers can use
			// this check before the getters below, because those getters dereference the result
			// directly.
			if (filesManager.GetProfile(deviceName, profileName) == null) {
				return false;
			}
			return true;
		}
		
		
		public void ClearAudioConversions() {
			filesManager.ShowEncoderFlows();
		}
		
		
		public void RemoveAudioConversion(string deviceName) {
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			filesManager.ShowCodecs(deviceName);
		}
		
		
		public void RenameAudioConversion(string deviceName, string option) {
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			filesManager.ShowEncoderSettings(deviceName, option);
		}
		
		
		/// <summary>
		/// The audio getters below all normalize the device name the same way that stored profiles
		/// are keyed. They expect the profile to exist; a missing one reaches a null dereference.
		/// </summary>
		public string GetAudioFormat(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetFormat();
		}
		
		
		public string GetAudioBitrate(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetBitrate().ToString();
		}
		
		
		public string GetAudioSampleRate(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetSampleRate().ToString();
		}
		
		
		public bool IsAudioEnabled(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.IsEnabled();
		}
		
		
		public bool IsAudioNormalized(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.IsNormalized();
		}
		
		
		public string GetAudioVolume(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetVolume().ToString();
		}
		
		
		public bool HasAudioFilter(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.HasFilter();
		}
		
		
		public string GetAudioCodec(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetCodec();
		}
		
		
		public string GetAudioProfile(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetProfile();
		}
		
		
		public string GetAudioChannels(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			
			// A channel count of 0 means "keep the source", and it is shown as "Original",
			// mirroring the mapping applied when the profile was saved.
			if (conversion.GetChannels() == 0) {
				return "Original";
			}
			
			return conversion.GetChannels().ToString();
		}
		
		
		public string GetAudioChannelMode(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			
			if (conversion.GetChannelMode() == 1) {
				return "Mono";
			}
			if (conversion.GetChannelMode() == 2) {
				return "Stereo";
			}
			// Any mode other than 1 or 2, including 0, is reported as "Original".
			return "Original";
		}
		
		
		public string GetAudioQuality(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			
			// A quality of 0 is shown as "Original" for the same round trip as the channels field.
			if (conversion.GetQuality() == 0) {
				return "Original";
			}
			
			return conversion.GetQuality().ToString();
		}
		
		
		public string GetAudioDelay(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetDelay().ToString();
		}
		
		
		public string GetAudioLanguage(string deviceName, string profileName) {
			
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			AudioConversion conversion = filesManager.GetProfile(deviceName, profileName);
			return conversion.GetLanguage();
		}
		
		
		public bool TryUpdateEntry(string deviceName, string option) {
			
			// The device name is normalized before validation, so it is checked under the same key
			// used for stored profiles.
			deviceName = DeviceCatalog.NormalizePath(deviceName);
			return filesManager.IsBitrateValid(deviceName, option);
		}
		
		
		public void StartEntry(string libraryPath) {
			filesManager.LoadLibrary(libraryPath);
		}
		
		
		public void StopEntry(string libraryPath) {
			filesManager.LoadSecondaryLibrary(libraryPath);
		}
		
		
		public string GetEntryTitle(int tabIndex) {
			return filesManager.GetTrackName(false, tabIndex);
		}
		
		public string GetEntryPath(int tabIndex) {
			return filesManager.GetTrackName(true, tabIndex);
		}
		
		
		public void SetEntryTitle(string fileOutput, int tabIndex, string templateFileText) {
			filesManager.MoveTrackFile(false, fileOutput, tabIndex, templateFileText);
		}
		
		
		public void SetEntryPath(string fileOutput, int tabIndex, string templateFileText) {
			filesManager.MoveTrackFile(true, fileOutput, tabIndex, templateFileText);
		}
		
		
		public void SetEntryIds(string fileOutputLocation, int[] tabLocations) {
			filesManager.RemoveTracks(false, fileOutputLocation, tabLocations);
		}
		
		
		public void AddEntryIds(string fileOutputLocation, int[] tabLocations) {
			filesManager.RemoveTracks(true, fileOutputLocation, tabLocations);
		}
		
		
		public void AddEntriesBatch(string fileOutputDir, string fileOutput, int[] tabLocations) {
			filesManager.CopySecondaryTracks(true, fileOutputDir, fileOutput, tabLocations);
		}
		
		
		public void SetEntriesBatch(string fileOutputDir, string fileOutput, int[] tabLocations) {
			filesManager.CopySecondaryTracks(false, fileOutputDir, fileOutput, tabLocations);
		}
		
		
		public void AddEntriesTo(string fileOutput, string fileOutputDir, int[] tabLocations) {
			filesManager.CopyLibraryTracks(true, fileOutput, fileOutputDir, tabLocations);
		}
		
		
		public void SetEntriesTo(string fileOutput, string fileOutputDir, int[] tabLocations) {
			filesManager.CopyLibraryTracks(false, fileOutput, fileOutputDir, tabLocations);
		}
		
		public void ApplySettings(
				string outputName, 
				string devicePath, 
				string deviceName, 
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
			
			devicePath = DeviceCatalog.NormalizePath(devicePath);
			
			// An empty clip length is treated as 0 before int.Parse, which would otherwise throw
			// on "". Other non-numeric text still throws, and this happens before any setting is
			// changed.
			if (clipLength == "") {
				clipLength = "0";
			}
			int length = int.Parse(clipLength);
			
			// The settings object from GetProgramSettings is changed directly and only persisted
			// by SaveProgramSettings at the end.
			ProfileSettings settings = filesManager.GetProgramSettings();
			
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
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkDownload().SetEnabled(artworkDownload);
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().SetWidth(artworkWidth);
			settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().SetHeight(artworkHeight);
			settings.GetAudioSettings().GetDisplaySettings().SetShowWindow(showWindow);
			
			// The device path and name are updated before saving, so that the save covers both the
			// device and the program settings.
			filesManager.UpdateDevice(devicePath, deviceName);
			filesManager.SaveProgramSettings();
		}
		
		
		public void SetCropRegion(int volumeParameter, int volumeValue, int volumeIncrement, int volumeIterations, int updateMode) {
			
			ProfileSettings localSetting = filesManager.GetProgramSettings();
			
			// -32000 acts as a "leave volume unchanged" marker: all four volume fields are skipped
			// together. The update mode is still set and the settings are still saved.
			if (volumeParameter != -32000) {
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeParameter(volumeParameter);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeValue(volumeValue);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeIncrement(volumeIncrement);
				localSetting.GetAudioSettings().GetVolumeSettings().SetVolumeIterations(volumeIterations);
			}
			
			localSetting.GetAudioSettings().GetUpdateSettings().SetUpdateMode(updateMode);
			
			filesManager.SaveProgramSettings();
		}
		
		
		public string GetStatusText() {
			return filesManager.SelectSingleDevice();
		}
		
		
		public void ShowMessage(string text) {
			mainForm.ShowAlert(text);
		}
		
		
		public void ShowError(string text) {
			mainForm.AddDeviceProfile(text);
		}
		
		
		/// <summary>
		/// Only kinds 0, 1 and 2 reach a status area; any other value is ignored without error.
		/// </summary>
		public void ShowStatus(string text, int kind) {
			if (kind == 0) {
				mainForm.ShowPrimaryStatus(text);
			}
			if (kind == 1) {
				mainForm.ShowSecondaryStatus(text);
			}
			if (kind == 2) {
				mainForm.ShowTertiaryStatus(text);
			}
		}
		
		
		public void ResetProgress() {
			mainForm.ShowOptions();
		}
		
		
		public void SetBusy(bool enabled) {
			mainForm.SetFormEnabled(enabled);
		}
		
		
		/// <summary>
		/// The device must be selected first, because the format, the settings and the current
		/// device read below all come from the selection.
		/// </summary>
		public void LoadSettingsFor(string deviceName) {
			filesManager.SelectDeviceByName(deviceName);
			string deviceFormat = filesManager.GetDeviceFormat();
			ApplyProfile(deviceName, deviceFormat, filesManager.GetProgramSettings());
			mainForm.SetCurrentDevice(filesManager.GetCurrentDevice());
		}
		
		
		public void SetMessageText(string text) {
			mainForm.SetStatusText(text);
		}
		
		
		public void SetProgressLabel(string text) {
			mainForm.SetStatusLabel(text);
		}
		
		
		public void SetProgressValue(int value) {
			mainForm.SetProgress(value);
		}
		
		
		public void SetTimeLabel(string text) {
			mainForm.SetElapsedText(text);
		}
		
		
		public void SetSizeLabel(string text) {
			mainForm.SetRemainingText(text);
		}
		
		
		public void SetRateLabel(string text) {
			mainForm.SetSizeText(text);
		}
		
		
		public void SetFormatLabel(string text) {
			mainForm.SetBitrateText(text);
		}
		
		
		public void SetChannelLabel(string text) {
			mainForm.SetFrameText(text);
		}
		
		
		public void ClearDisplay() {
			mainForm.AppendConversionStats();
		}
		
		
		/// <summary>
		/// Clears every progress field together, and the progress bar goes to 0, so no value from
		/// the previous conversion is left on screen.
		/// </summary>
		public void ShowNoActiveConversion() {
			mainForm.SetStatusText("No Active Conversion");
			mainForm.SetStatusLabel("");
			mainForm.SetProgress(0);
			mainForm.SetElapsedText("");
			mainForm.SetRemainingText("");
			mainForm.SetSizeText("");
			mainForm.SetBitrateText("");
			mainForm.SetFrameText("");
		}
		
		
		public bool IsFormVisible() {
			return mainForm.IsFeatureEnabled();
		}
		
		
		public void ShowAudioProgress(AudioProgress progress) {
			mainForm.AddQueueItem(progress.GetDescription());
		}
		
		
		public void ShowCompleted() {
			mainForm.RemoveFirstQueueItem();
		}
		
		
		public void ShowFileInfo(string mainOption, string extensionOption, string inputFile, 
				string outputDir, string outputFormat, string outputText, string extraText) {
			
			mainForm.NavigateConversionStep(mainOption, extensionOption, inputFile, outputDir, outputFormat, outputText, extraText);
		}
		
		
		public void ShowDownloadInfo(DownloadItem libraryItem) {
			mainForm.AddDownload(libraryItem.GetPercent(), libraryItem.GetArtist(), 
					libraryItem.GetAlbum(), libraryItem.GetTrack(), libraryItem.GetDate(), libraryItem.GetSize(), libraryItem.GetFileType());
		}
		
		
		public void UpdateDownloadInfo(int dbIndex, DownloadItem libraryItem) {
			mainForm.UpdateDownload(dbIndex, libraryItem.GetPercent(), libraryItem.GetArtist(), 
					libraryItem.GetAlbum(), libraryItem.GetTrack(), libraryItem.GetDate(), libraryItem.GetSize(), libraryItem.GetFileType());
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
		/// The library helpers below handle one entry at a time in array order. They need
		/// SetLibrary to have been called, and an empty array does nothing.
		/// </summary>
		public void AddToLibrary(string[] files) {
			foreach (string file in files) {
				mainLibrary.AddFile(file);
			}
		}
		
		
		public void AddPathsToLibrary(string[] paths) {
			foreach (string path in paths) {
				mainLibrary.AddPath(path);
			}
		}
		
		
		public void AddFoldersToLibrary(string[] folders) {
			foreach (string folder in folders) {
				mainLibrary.AddFolder(folder);
			}
		}
		
		
		public void RemoveFromLibrary(string[] files) {
			foreach (string file in files) {
				mainLibrary.RemoveFile(file);
			}
		}
		
		
		public void RemovePathsFromLibrary(string[] paths) {
			foreach (string path in paths) {
				mainLibrary.RemovePath(path);
			}
		}
		
		
		public void RemoveFoldersFromLibrary(string[] folders) {
			foreach (string folder in folders) {
				mainLibrary.RemoveFolder(folder);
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
		
		
		public void RefreshLibraryView() {
			mainForm.RefreshLibrary();
		}
		
		
		public void ShowLibraryTrack(AudioTrack track) {
			mainForm.AddLibraryTrack(track.GetIndex(), track.GetArtist(), track.GetTitle());
		}
		
		
		public void ShowLibraryList() {
			mainForm.ShowLibrary();
		}
		
		
		public void UpdateLibraryTrack(AudioTrack track) {
			mainForm.UpdateLibraryTrack(track.GetIndex(), track.GetArtist(), track.GetTitle());
		}
		
		
		public bool HasLibraryPaths(string[] paths) {
			return mainForm.HasLibraryPaths(paths);
		}
		
		
		public bool ContainsLibraryPaths(string[] paths, string[] otherPaths) {
			return mainForm.ContainsLibraryPaths(paths, otherPaths);
		}
		
		
		public bool CanMergeLibraryPaths(string[] paths, string[] otherPaths) {
			return mainForm.CanMergeLibraryPaths(paths, otherPaths);
		}
		
		
		public void ShowDetails(string title, string downloadPath, string details, string text) {
			mainForm.ShowMessage(title, downloadPath, details, text);
		}
		
		public string GetFormText() {
			return mainForm.GetSelectedText();
		}
		
		/// <summary>
		/// The selected path is normalized before it is returned, so it matches the form used for
		/// stored device paths.
		/// </summary>
		public string GetFormPath() {
			string selectedPath = mainForm.GetSelectedPath();
			selectedPath = DeviceCatalog.NormalizePath(selectedPath);
			return selectedPath;
		}
		
		public string GetFormStatus() {
			return mainForm.GetSelectedStatus();
		}
		
		
		public MainForm GetMainForm() {
			return mainForm;
		}
		
		
		public void ApplyProfile(string inputFile, string outputFormat, ProfileSettings settings) {
			
			// The input path is encoded once and that one value fills the main, primary and
			// secondary input-type fields, so all three stay identical.
			string inputType = DeviceCatalog.EncodePath(inputFile);
			
			mainForm.SetVolumeParameter(settings.GetAudioSettings().GetVolumeSettings().GetVolumeParameter());
			mainForm.SetVolumeValue(settings.GetAudioSettings().GetVolumeSettings().GetVolumeValue());
			mainForm.SetVolumeIncrement(settings.GetAudioSettings().GetVolumeSettings().GetVolumeIncrement());
			mainForm.SetVolumeIterations(settings.GetAudioSettings().GetVolumeSettings().GetVolumeIterations());
			mainForm.SetUpdateMode(settings.GetAudioSettings().GetUpdateSettings().GetUpdateMode());
			mainForm.SetInputType(inputType);
			mainForm.SetOutputType(outputFormat);
			mainForm.SetOutputFolder(settings.GetOutputOptions().GetOutputSettings().GetOutputFolder());
			mainForm.SetOutputName(settings.GetOutputOptions().GetOutputSettings().GetOutputName());
			mainForm.SetOutputPath(settings.GetOutputOptions().GetOutputSettings().GetOutputPath());
			mainForm.SetOverwrite(settings.GetOutputOptions().GetOutputSettings().GetOverwrite());
			mainForm.SetClipEnabled(settings.GetOutputOptions().GetClipSettings().IsClipEnabled());
			mainForm.SetClipStart(settings.GetOutputOptions().GetClipSettings().GetClipStart());
			mainForm.SetClipLength(settings.GetOutputOptions().GetClipSettings().GetClipLength().ToString());
			mainForm.SetTempPath(settings.GetOutputOptions().GetTempSettings().GetTempPath());
			mainForm.SetKeepTemp(settings.GetOutputOptions().GetTempSettings().GetKeepTemp());
			mainForm.SetCommand(settings.GetOutputOptions().GetProcessSettings().GetCommand());
			mainForm.SetPrimaryInputType(inputType);
			mainForm.SetPrimaryOutputType(outputFormat);
			mainForm.SetSecondaryInputType(inputType);
			mainForm.SetSecondaryOutputType(outputFormat);
			mainForm.SetArtworkDownload(settings.GetAudioSettings().GetArtworkSettings().GetArtworkDownload().IsEnabled());
			mainForm.SetArtworkWidth(settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().GetWidth());
			mainForm.SetArtworkHeight(settings.GetAudioSettings().GetArtworkSettings().GetArtworkSize().GetHeight());
			mainForm.SetShowWindow(settings.GetAudioSettings().GetDisplaySettings().GetShowWindow());
			// All fields are set before RefreshSettings, so the form redraws once with a complete
			// profile.
			mainForm.RefreshSettings();
		}
		
		
		public void FinishConversion(string inputFile, string outputFormat, ProfileSettings settings) {
			
			string inputType = DeviceCatalog.EncodePath(inputFile);
			
			mainForm.SetInputType(inputType);
			mainForm.SetOutputType(outputFormat);
			mainForm.SetPrimaryInputType(inputType);
			mainForm.SetPrimaryOutputType(outputFormat);
			mainForm.SetSecondaryInputType(inputType);
			mainForm.SetSecondaryOutputType(outputFormat);
			
			// Settings are optional here. Without them, only the type fields and the output
			// refresh are applied.
			if (settings != null) {
				mainForm.SetOutputPath(settings.GetOutputOptions().GetOutputSettings().GetOutputPath());
				mainForm.SetCommand(settings.GetOutputOptions().GetProcessSettings().GetCommand());
			}
			
			mainForm.RefreshOutput();
		}
	}
}
