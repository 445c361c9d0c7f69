/*
 * Coordinates a desktop audio converter: it loads per-device settings and profiles from XML,
 * queues conversions and downloads, and manages two folders of audio files, reporting every change
 * to a ConversionController window. LoadDevice must run first, because it fills deviceHolder,
 * profileHolder and interfaceSettings, which the queue, download and device methods read
 * afterwards. Settings files are read from a per-user copy under the application data folder when
 * that copy exists, and otherwise from the install folder. A running ConversionJob is held in
 * audioConverter, and further requests wait in conversionQueue until StartNextConversion takes
 * them in order.
 */
namespace Zalnetra.Core 
{
	using System;
	using System.Text;
	using System.Collections;
    using System.Windows.Forms;

    using Zalnetra.CommandLine;
    using Zalnetra.CommandLine.ToolItems.Tools;
	using Zalnetra.Library.Audio;

	using Zalnetra.Conversion.Audio;
	using Zalnetra.Conversion.Audio.EncoderFlows;

	using Zalnetra.Download;
	using Zalnetra.Download.Web;

	using Zalnetra.Settings;
	using Zalnetra.ShellProcess;

	using Zalnetra.XML.RootTypes;

	class AppController
	{
		/// <summary>
		/// The window that receives all display updates; it also supplies the install folder and
		/// performs the file moves, copies and deletes.
		/// </summary>
		ConversionController zalnetraGUI;

		/// <summary>
		/// Program settings loaded by loadSettings; it stays null until LoadDevice has run, so the
		/// download and output-path getters depend on that call.
		/// </summary>
		Zalnetra.Settings.ProfileSettings		interfaceSettings;

		/// <summary>
		/// Keyed "deviceKey|profileName" with AudioConversion values, so one holder serves every
		/// device; for example, "X|Default" is profile Default of device X.
		/// </summary>
		Hashtable				profileHolder;
		/// <summary>
		/// DeviceSettings entries from Device.xml; this is null before loadDeviceSettings and also
		/// if DeviceList returns null.
		/// </summary>
		Hashtable				deviceHolder;

		/// <summary>
		/// Conversions waiting behind the running one, in order; index 0 is the next to start.
		/// </summary>
		ConversionQueue	conversionQueue;
		/// <summary>
		/// The active conversion; null means no conversion is running, and the Queue methods test
		/// for this to decide whether to start now or enqueue.
		/// </summary>
		ConversionJob		audioConverter;

		DownloadManager						downloadQueue;

		/// <summary>
		/// Tracks of the first folder, rebuilt on every LoadLibrary; the item indexes used by the
		/// track methods refer to this list.
		/// </summary>
		AudioLibrary						libraryListFiles;
		/// <summary>
		/// Tracks of the second folder, rebuilt on every LoadSecondaryLibrary.
		/// </summary>
		AudioLibrary						libraryListOutputs;

		/// <summary>
		/// The id of the chosen device; "" means none is chosen, and several lookups then take a
		/// fallback path.
		/// </summary>
		string					currentDevice; 
     
		public AppController( ConversionController zalnetraGUI )
		{
			// deviceHolder and interfaceSettings are left unset here; LoadDevice fills them.
			this.zalnetraGUI = zalnetraGUI;

			profileHolder			= new Hashtable();
			conversionQueue			= new ConversionQueue();
			
			downloadQueue			= new DownloadManager();

			currentDevice			= "";
		}

		#region Main Methods

		public void LoadDevice(string device)
		{
			// This is set before loading because loadDeviceSettings and loadSettings both match
			// entries against currentDevice.
			this.currentDevice = device;

			loadDevicesToInterface();

			loadDefaultSettingsToInterface();

			zalnetraGUI.ShowNoActiveConversion();
		}

		/// <summary>
		/// Order matters here. loadDeviceSettings fills deviceHolder and may create the per-user copies
		/// first. loadProfiles and loadSettings then resolve their paths against those copies, and
		/// loadSettings reads deviceHolder.
		/// </summary>
		private void loadDefaultSettingsToInterface()
		{
			loadDeviceSettings();
			loadProfiles();
			loadSettings();
		}

		private void loadDevicesToInterface()
		{
			String[] deviceFilesInDirectory = DeviceCatalog.GetDeviceKeys();

			foreach(String file in deviceFilesInDirectory)
			{
				// A device is offered only if its icon file exists; loadProfiles applies the same
				// test, so profiles are kept only for listed devices.
				if(FileOperations.FileExists(zalnetraGUI.GetInstallFolder() + "\\Icons\\" + file + ".ico") == true)
					zalnetraGUI.AddDevice( DeviceCatalog.GetDisplayName(file) );
			}

		}

		private void loadDeviceSettings()
		{
			// getSettingsFullPath selects the per-user folder when Device.xml exists there, and
			// otherwise the install folder.
			this.deviceHolder		= DeviceList.loadDeviceList	( getSettingsFullPath ( "Settings\\Device.xml" )	, "Settings\\Device.xml" );

			if(this.deviceHolder != null)
			{
				// Hashtable values are copied to an array so the loop works on a snapshot in the
				// table's own enumeration order.
				Zalnetra.Settings.DeviceSettings[] currentDevices = new Zalnetra.Settings.DeviceSettings[this.deviceHolder.Count];

				this.deviceHolder.Values.CopyTo(currentDevices,0);

				Boolean foundMatch = false;
				
				foreach(Zalnetra.Settings.DeviceSettings tempD in currentDevices)
				{
					// A current device with no device chosen, or one not in the list at all,
					// triggers the first-run copy. An empty currentDevice on its own never does.
					if(tempD.GetId() == currentDevice)
					{
						foundMatch = true;

						if(tempD.GetDevice() == "")
						{
							copyUserFiles();
							zalnetraGUI.ShowFirstRun();
							break;
						}
					}
				}

				// Reached when an id was given but no stored entry has it; the break above only
				// ends the loop after a match with an empty device.
				if(foundMatch == false && currentDevice != "")
				{
					copyUserFiles();
					zalnetraGUI.ShowFirstRun();
				}

			}
		}

		private void loadProfiles()
		{
			String[] deviceFilesInDirectory = DeviceCatalog.GetDeviceKeys();

			foreach(String file in deviceFilesInDirectory)
			{
				if(FileOperations.FileExists(zalnetraGUI.GetInstallFolder() + "\\Icons\\" + file + ".ico") == true)
				{
					// Each device has its own profile file, for example Profiles\X.xml for key X,
					// resolved through getSettingsFullPath.
					Hashtable tempItems = ProfileList.loadProfileList( getSettingsFullPath("Profiles\\" + file + ".xml"), "Profiles\\" + file + ".xml" );

					if(tempItems != null)
					{
						Zalnetra.Conversion.Audio.AudioConversion[] tempProfiles = new Zalnetra.Conversion.Audio.AudioConversion[tempItems.Count];

						tempItems.Values.CopyTo(tempProfiles,0);

						foreach(Zalnetra.Conversion.Audio.AudioConversion tempProfile in tempProfiles)
						{
							// Hashtable.Add throws on a key that is already present, so each
							// device|name pair in profileHolder must be unique.
							profileHolder.Add(file + "|" + tempProfile.GetName(), tempProfile);
						}
					}
				}
			}
		}

		private void loadSettings()
		{
			// Whatever Settings.loadSettings returns is dereferenced at once through getSettings,
			// so Program.xml has to load.
			interfaceSettings				= Settings.loadSettings ( getSettingsFullPath ( "Settings\\Program.xml" ), "Settings\\Program.xml" ).getSettings();

			// An empty temp path is read as unconfigured: the download and audio output folders
			// are placed under the user's documents folder and saved straight away.
			if(interfaceSettings.GetOutputOptions().GetTempSettings().GetTempPath() == "")
			{
				string filesLocation = (Environment.GetFolderPath(Environment.SpecialFolder.Personal));

				interfaceSettings.GetOutputOptions().GetTempSettings().SetTempPath(filesLocation + "\\EvteNor\\Downloads");			
				interfaceSettings.GetOutputOptions().GetOutputSettings().SetOutputName(filesLocation + "\\EvteNor\\Audio");
			
				SaveProgramSettings();
			}

			// deviceHolder is used without a null check here, so this relies on loadDeviceSettings
			// having produced a table.
			Zalnetra.Settings.DeviceSettings[] currentDevices = new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
			deviceHolder.Values.CopyTo(currentDevices,0);

			String deviceName = currentDevice;
			// This is the fallback profile whenever a device has no default profile of its own.
			String profileName =  "VideoWizard";

			if(currentDevice != "")
			{
				foreach(Zalnetra.Settings.DeviceSettings tempD in currentDevices)
				{
					if(tempD.GetId() == currentDevice)
					{
						deviceName = tempD.GetDevice();
						profileName = tempD.GetProfile();
				
						// The device falls back to the current-device id, and the profile falls
						// back to the default.
						if(deviceName == "")
							deviceName = tempD.GetId();

						if(profileName == "")
						{
							profileName = "VideoWizard";
						}

						break;
					}
				}
			}
			else
			{
				// With no device chosen, the first entry in Hashtable enumeration order is shown;
				// that order is not the file order, and at least one entry must exist.
				deviceName		= currentDevices[0].GetDevice();
				profileName		= currentDevices[0].GetProfile();

				if(deviceName == "")
					deviceName = currentDevices[0].GetId();

				if(profileName == "")
				{
					profileName = "VideoWizard";
				}
			}
		
			// The window receives the resolved device and profile names, not the device id.
			zalnetraGUI.ShowSettings(deviceName, profileName, interfaceSettings);
		}

		#endregion

		#region Directory Functions

		private void copyUserFiles()
		{
			// All per-user files go under this subfolder of application data; getSettingsFullPath
			// looks in the same place.
			string devicePath			= "\\EvteNor\\AudioConverterApp2";
			string filesLocation		= (Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			string conversionLocation	= (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			string programLocation		= zalnetraGUI.GetInstallFolder();

			//Create new application data directory for new converter
			foreach(string requiredDirectory in new string[] {  filesLocation + "\\EvteNor", 
															    filesLocation + "\\EvteNor\\Downloads",
															    filesLocation + "\\EvteNor\\Audio",
																conversionLocation + "\\EvteNor",
																conversionLocation + devicePath,
																conversionLocation + devicePath + "\\Profiles",
																conversionLocation + devicePath + "\\Settings"})
			{ 
				// Each folder is created only if it is missing, so running this again does not
				// disturb existing folders.
				if(FileOperations.FolderExists(requiredDirectory) == false)
					FileOperations.CreateFolder(requiredDirectory);
			}

			//Copy the application files to the applicaiton data directory
			String destPathFile;

			destPathFile = conversionLocation + devicePath + "\\Settings\\Program.xml";

			// Existing per-user copies are never overwritten, so a user's edited settings survive
			// a later first-run copy.
			if(FileOperations.FileExists(destPathFile) == false)
				FileOperations.CopyFile(programLocation + "\\Settings\\Program.xml", destPathFile);

			destPathFile = conversionLocation + devicePath + "\\Settings\\Device.xml";

			if(FileOperations.FileExists(destPathFile) == false)
				FileOperations.CopyFile(programLocation + "\\Settings\\Device.xml", destPathFile);		

			// Every file in the install Profiles folder is copied, not only the ones for listed
			// devices.
			string[] profileFiles = FileOperations.GetFiles(programLocation + "\\Profiles\\");

			foreach(string file in profileFiles)
			{
				string fileName = FileOperations.GetFileName(file);
				destPathFile	= conversionLocation + devicePath + "\\Profiles\\" + fileName;

				if(FileOperations.FileExists(destPathFile) == false)
					FileOperations.CopyFile(file, destPathFile);
			}
		}

		private string getSettingsFullPath(string filePath)
		{
			// Only the folder is returned; the caller passes the relative file name separately to
			// the load and save functions.
			string settingsPath		= (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) + "\\EvteNor\\AudioConverterApp2\\" ;
			
			// If the per-user copy of the given file exists, that folder wins; otherwise the
			// install folder is used, even for saves.
			if(FileOperations.FileExists(settingsPath + filePath) == true)
				return settingsPath;
			else
				return zalnetraGUI.GetInstallFolder();
		}

		#endregion

		#region Audio Converting
		public void StartNextConversion()
		{
			// An empty queue clears audioConverter, which makes IsConversionIdle true and lets the
			// next Queue call start a job directly.
			if(conversionQueue.IsEmpty() == true)
			{
				audioConverter = null;
				return;
			}

			Zalnetra.Conversion.Audio.AudioProgress currentConversion = conversionQueue.GetItem(0);
			// The head is removed from both the queue and the window list, keeping their indexes
			// aligned.
			conversionQueue.RemoveAt(0);

			zalnetraGUI.RemoveFirstQueueItem();

			audioConverter = new ConversionJob( zalnetraGUI, this, currentConversion );

			return;
		}

		public bool IsConversionIdle()
		{
			// True only when nothing is waiting and nothing is running.
			if(conversionQueue.IsEmpty() == true && audioConverter == null)
				return true;
			else
				return false;
		}

		public void InsertConversion(int index, string file, string device, string profile)
		{
			// Inserts at the given position, so the item starts after all entries ahead of it.
			conversionQueue.Insert(index, file, device, profile);
		}

		public void AbortConversion()
		{
			// With no running job, abort and output-mode requests are ignored.
			if ( audioConverter == null )
				return;

			audioConverter.Abort();
		}

		public void SetConversionOutput(string displayStatus)
		{
			if ( audioConverter == null )
				return;

			audioConverter.SetOutputMode(displayStatus);
		}

		public void RemoveConversion(int queueIndex)
		{
			// These index methods act on conversionQueue only; any window list is left for the
			// caller to update.
			conversionQueue.RemoveAt(queueIndex);
		}
		
		public void MoveConversionUp(int queueIndex)
		{
			conversionQueue.MoveUp(queueIndex);
		}

		public void MoveConversionDown(int queueIndex)
		{
			conversionQueue.MoveDown(queueIndex);
		}


		#endregion

		#region File Loading
		public bool IsOverwriteChecked()
		{
			return zalnetraGUI.IsOverwriteChecked();
		}

		public void ShowVideoInfo(String location)
		{
			new CommandLineJob(zalnetraGUI, this, new InfoTool("VideoInfo", location));		
		}
	
		#endregion

		#region Misc Functions

		public string GetCodecName(string quality, string format)
		{
			// Maps the format key to a codec label; any format other than "aac" yields "MP3".
			if(format == "mp3")
				return "MP3";
			else if(format == "aac")
				return "AAC-LC";
			else
				return "MP3";
		}

		public string GetBitrateForQuality (string format, string quality)
		{
			// Maps a quality label to kbps as a string: basic 96, medium 128, high 192, best 256,
			// anything else 128.
			if(quality == "basic")
				return "96";
			else if(quality == "medium")
				return "128";
			else if(quality == "high")
				return "192";
			else if(quality == "best")
				return "256";
			else
				return "128";
		}

		#region Decoder Settings
	
		#region Decoder Wizard Setting
		public bool UsesAlternateDecoder(string e)
		{
			// True for either alternate decoder and false for the default or any unknown label.
			if(				e  == "Default Decoder"		)
				return false;
			else if (		e  == "Alternate Decoder #1")     
				return true;
			else if (		e  == "Alternate Decoder #2")     
				return true;

			// Defaut return false
			return false;
		}

		public bool UsesAlternateDecoderOne(string e)
		{
			// True only for "Alternate Decoder #1".
			if(					e  == "Default Decoder")		
				return false;
			else if(		e  == "Alternate Decoder #1")     
				return true;
			else if (		e  == "Alternate Decoder #2")     
				return false;

			// Defaut return false
			return false;
		}
		
		#endregion

		#region Default Decoder Setting

		public bool IsDecoderSupported(string e)
		{
			// Same table as UsesAlternateDecoderOne: only "Alternate Decoder #1" returns true.
			if(				e  == "Default Decoder")		
				return false;
			else if (		e  == "Alternate Decoder #1")     
				return true;
			else if (		e  == "Alternate Decoder #2")     
				return false;

			// Defaut return false
			return false;
		}

		#endregion

		#region Stalled timer

		/// <summary>
		/// Turns a menu label into a seconds string, for example "2 Minutes Long" gives "120"; an
		/// unknown label gives "0", the same as Off.
		/// </summary>
		public string GetPreviewSeconds(string selectedTime)
		{
			// these are in seconds
			if(selectedTime == "Off")
				return "0";
			else if (selectedTime == "15 Seconds Long")
				return "15"; 
			else if (selectedTime == "30 Seconds Long")
				return "30";
			else if (selectedTime == "45 Seconds Long")
				return "45";
			else if (selectedTime == "60 Seconds Long")
				return "60";
			else if (selectedTime == "2 Minutes Long")
				return "120";
			else if (selectedTime == "4 Minutes Long")
				return "240";

			// return off
			return "0";
		}

		#endregion
	
		#endregion

		#endregion

		#region Profile Creation
		public void QueueConversion(string inputLocation)
		{
			// If idle, the file starts at once with the current device name and its default
			// profile; otherwise it waits in the queue and is shown.
			if(audioConverter == null)
			{
				audioConverter = new ConversionJob(zalnetraGUI, this, new Zalnetra.Conversion.Audio.AudioProgress(inputLocation,getCurrentDeviceName(),GetDeviceProfile()));
			}
			else
			{
				zalnetraGUI.ShowAudioProgress(conversionQueue.Add(inputLocation,getCurrentDeviceName(),GetDeviceProfile()));
			}
		}

		public void QueueConversions(string[] inputLocation)
		{
			int location = 0;

			if(audioConverter == null)
			{
				// When idle, inputLocation[0] is read, so the array needs at least one path; for
				// three paths the first starts and the loop queues the other two from i = 1.
				audioConverter = new ConversionJob(zalnetraGUI, this, new Zalnetra.Conversion.Audio.AudioProgress(inputLocation[0],getCurrentDeviceName(),GetDeviceProfile()));
				location = 1;
			}

			for(int i = location; i < inputLocation.Length; i++)
			{
				zalnetraGUI.ShowAudioProgress(conversionQueue.Add(inputLocation[i],getCurrentDeviceName(),GetDeviceProfile()));
			}
		}

		/// <summary>
		/// Same split as QueueConversion, but with an explicit device, profile and output instead of
		/// the current device's.
		/// </summary>
		public void QueueConversionWithOptions(string inputLocation, string device, string profile, string outputName, string outputFolder)
		{
			if(audioConverter == null)
			{
				// return is needed so the else branch does not run.
				audioConverter = new ConversionJob(zalnetraGUI, this, new Zalnetra.Conversion.Audio.AudioProgress(inputLocation,device,profile,outputName,outputFolder));
				return;
			}
			else
			{

				zalnetraGUI.ShowAudioProgress(conversionQueue.Add(inputLocation,device,profile,outputName,outputFolder));
			}
		}

		public void EnqueueConversion(string inputLocation, string device, string profile, string outputName, string outputFolder)
		{
			// Only queues and never starts a job; callers call EnsureConverter afterwards to begin
			// processing.
			zalnetraGUI.ShowAudioProgress(conversionQueue.Add(inputLocation,device,profile,outputName,outputFolder));
		}

		public void EnsureConverter()
		{
			// Starts the queue head if nothing is running; if the queue is also empty it just
			// leaves audioConverter null.
			if(audioConverter == null)
				StartNextConversion();
		}

		#endregion

		#region Downloading

		public void StartDownload(string url, string ext)
		{
			// Downloads go to the temp path from the program settings, so loadSettings must have
			// run.
			Zalnetra.Download.DownloadItem tempItem = downloadQueue.Add(url,interfaceSettings.GetOutputOptions().GetTempSettings().GetTempPath(), ext);
		
			zalnetraGUI.ShowDownloadInfo(tempItem);
			// The job gets this controller and the item; RegisterDownload reports progress, using
			// the item's index in downloadQueue.
			new WebDownloadJob(this,tempItem);
		}
		public void RegisterDownload(Zalnetra.Download.DownloadItem downloadItem)
		{
			zalnetraGUI.UpdateDownloadInfo(downloadQueue.IndexOf(downloadItem), downloadItem);
		}

		public void CancelDownload(int itemIndex)
		{
			// Cancellation only marks the item's status; the item stays in downloadQueue until
			// RemoveDownload is called.
			downloadQueue.GetItem(itemIndex).SetStatus("Cancelled");
		}

		public void RemoveDownload(int itemIndex)
		{
			downloadQueue.RemoveAt(itemIndex);
		}

		#endregion

		#region Setting Handling

		public void ListProfilesForDevice(String deviceName, int format)
		{
			String[]	keyList		= new String[profileHolder.Count];

			profileHolder.Keys.CopyTo(keyList,0);
		
			System.Collections.ArrayList	sortedKeys		= new System.Collections.ArrayList();

			sortedKeys.AddRange(keyList);
			// ArrayList.Sort uses the default string comparer, so profiles are shown in key order,
			// and within one device that is name order.
			sortedKeys.Sort();
			keyList			= (string[])sortedKeys.ToArray(typeof(string));

			for(int i = 0; i < profileHolder.Count; i++)
			{
				// The trailing "|" keeps device "X" from matching keys of a device such as "XY".
				if(keyList[i].StartsWith(deviceName + "|"))
				{
					string tempProfileName = ((Zalnetra.Conversion.Audio.AudioConversion)profileHolder[keyList[i]]).GetName();
					zalnetraGUI.ShowProfile(tempProfileName, format);
				}
			}
		}

		public void ShowEncoderFlows()
		{
			zalnetraGUI.AddDecoders(EncoderFlowList.GetFlows());
		}

		public void ShowCodecs(string deviceName)
		{
			// This default, AAC-LC and MP3, is kept when the codec-set string matches none of the
			// cases below.
			string[] newList = new String[] {"AAC-LC", "MP3"};
			String[] AACOnly = new String[1];

			AACOnly[0] = "AAC-LC";

			String[] MP3Only = new String[1];
			MP3Only[0] = "MP3";

			String[] AACandMP3 = new String[2];

			AACandMP3[0] = "AAC-LC";
			AACandMP3[1] = "MP3";

			String[] AACandMP3andWAV = new String[3];

			AACandMP3andWAV[0] = "AAC-LC";
			AACandMP3andWAV[1] = "MP3";
			AACandMP3andWAV[2] = "WAV";

			String[] AACandMP3andWMA = new String[3];

			AACandMP3andWMA[0] = "AAC-LC";
			AACandMP3andWMA[1] = "MP3";
			AACandMP3andWMA[2] = "WMA";

			String[] AACandMP3andWMAandWAV = new String[4];

			AACandMP3andWMAandWAV[0] = "AAC-LC";
			AACandMP3andWMAandWAV[1] = "MP3";
			AACandMP3andWMAandWAV[2] = "WAV";
			AACandMP3andWMAandWAV[3] = "WMA";

			// The checks are independent ifs with distinct strings, so at most one replaces the
			// default.
			string codecSet = DeviceCatalog.GetCodecSet(deviceName);

			if(codecSet == "AAC-LC")
				newList = AACOnly;

			if(codecSet == "MP3")
				newList = MP3Only;

			if(codecSet == "AAC_MP3")
				newList = AACandMP3;

			if(codecSet == "AAC_MP3_WAV")
				newList = AACandMP3andWAV;

			if(codecSet == "AAC_MP3_WMA")
				newList = AACandMP3andWMA;

			if(codecSet == "AAC_MP3_WAV_WMA")
				newList = AACandMP3andWMAandWAV;

			zalnetraGUI.AddFormats(newList);
		}

		public void ShowEncoderSettings(string deviceName, string format)
		{
			// The mode starts as CBR; AAC-LC switches it to VBR and WMA to ABR.
			String[] modeList			= new String[]{"CBR"};
			string[] rateList			= new String[]{"Original"};
			string[] bitRateList		= new String[]{"16","32","48","64","128","160","192","224","256","320"};
			string[] channelList		= new String[]{"Original","Mono","Stereo"};
			string[] sampleRateList		= new String[]{"Original","16000","22050","24000","32000","44100","48000"};

			if(format == "AAC-LC")
				modeList[0] = "VBR";
		
			if(format == "WMA")
				modeList[0] = "ABR";
		
			// WAV has no bitrate choice, so its list becomes just "Original".
			if(format == "WAV")
				bitRateList = rateList;

			zalnetraGUI.AddModes(modeList);
			zalnetraGUI.AddBitrates(bitRateList);
			zalnetraGUI.AddChannelModes(channelList);
			zalnetraGUI.AddSampleRates(sampleRateList);
		}

		#endregion

		#region Profile Creation
		public Zalnetra.Conversion.Audio.AudioConversion GetProfile(string deviceName, string profileName)
		{
			// Returns null when the key is missing, since the Hashtable indexer does that.
			return (Zalnetra.Conversion.Audio.AudioConversion)profileHolder[deviceName + "|" + profileName];
		}

		public void RemoveProfile(string deviceName, string profileName)
		{
			string tempFileName	= "Profiles\\" + deviceName + ".xml";

			// The profile is removed from memory, then Profiles\device.xml is reloaded, edited by
			// name and written back.
			profileHolder.Remove(deviceName + "|" + profileName);

			Hashtable tempHolder = ProfileList.loadProfileList( getSettingsFullPath(tempFileName), tempFileName );

			tempHolder.Remove(profileName);

			ProfileList.saveProfileList(tempHolder, getSettingsFullPath(tempFileName), tempFileName);
		}

		public void AddProfile(string deviceName, Zalnetra.Conversion.Audio.AudioConversion tempProfile)
		{
			string tempFileName	= "Profiles\\" + deviceName + ".xml";
			// Both holders are updated; profileHolder is keyed device|name, while the file table
			// is keyed by name alone.
			profileHolder.Add(deviceName + "|" + tempProfile.GetName(), tempProfile);

			Hashtable tempHolder = ProfileList.loadProfileList( getSettingsFullPath(tempFileName), tempFileName );
			tempHolder.Add(tempProfile.GetName(),tempProfile);

			ProfileList.saveProfileList(tempHolder, getSettingsFullPath(tempFileName), tempFileName);
		}

		public void UpdateProfile(string deviceName, Zalnetra.Conversion.Audio.AudioConversion tempProfile)
		{
			string tempFileName	= "Profiles\\" + deviceName + ".xml";
			Hashtable tempHolder = ProfileList.loadProfileList( getSettingsFullPath(tempFileName), tempFileName );

			// Remove comes before Add because Hashtable.Add throws if the name is still present.
			tempHolder.Remove(tempProfile.GetName());
			tempHolder.Add(tempProfile.GetName(),tempProfile);

			ProfileList.saveProfileList(tempHolder, getSettingsFullPath(tempFileName), tempFileName);
		}

		public void RenameProfile( string deviceName, string originalName, Zalnetra.Conversion.Audio.AudioConversion changedProfile)
		{
			string tempFileName	= "Profiles\\" + deviceName + ".xml";

			// The old key is removed first so that a profile keeping its name can be added again
			// without a duplicate-key error.
			profileHolder.Remove(deviceName + "|" + originalName);
			profileHolder.Add(deviceName + "|" + changedProfile.GetName(), changedProfile);

			Hashtable tempHolder = ProfileList.loadProfileList( getSettingsFullPath(tempFileName), tempFileName );

			tempHolder.Remove(originalName);
			tempHolder.Add(changedProfile.GetName(),changedProfile);

			ProfileList.saveProfileList(tempHolder, getSettingsFullPath(tempFileName), tempFileName);
		}

		public bool IsBitrateValid(string format, string bitrate)
		{
			int value		= 0;

			// "Original" counts as 0 and passes; any other non-numeric text makes int.Parse throw,
			// and values above 320 are rejected.
			if(bitrate != "Original")
				value		= int.Parse(bitrate);

			if(value > 320)
				return false;
			else
				return true;
		}

		#endregion

		#region Library

		public void LoadLibrary(string filePath)
		{
			// The window list and the library are reset before the folder check, so a missing
			// folder leaves both empty.
			zalnetraGUI.ClearPcFiles();

			libraryListFiles	= new Zalnetra.Library.Audio.AudioLibrary();

			if(FileOperations.FolderExists(filePath) == false)
				return;

			string[] libraryFilesInDirectory	= FileOperations.GetFiles(filePath);

			foreach(string currentFile in libraryFilesInDirectory)
			{
				if(IsSupportedAudioFile(currentFile) == true)
				{
					// The first two fields of the row returned by FileOperations.GetLibraryRow are
					// stored with the path for display.
					string[] row	= FileOperations.GetLibraryRow(currentFile);
					Zalnetra.Library.Audio.AudioTrack tempItem = libraryListFiles.Add(currentFile, row[0], row[1]);

					zalnetraGUI.AddPcFile(tempItem);
				}
			}
		}
		
		public void LoadSecondaryLibrary(string deviceFolder)
		{
			zalnetraGUI.ClearDeviceFiles();
			
			libraryListOutputs	= new Zalnetra.Library.Audio.AudioLibrary();

			if(FileOperations.FolderExists(deviceFolder) == false)
				return;

			string[] libraryFilesInDirectory	= FileOperations.GetFiles(deviceFolder);

			foreach(string currentFile in libraryFilesInDirectory)
			{
				if(IsSupportedAudioFile(currentFile) == true)
				{
					string[] row	= FileOperations.GetLibraryRow(currentFile);
					Zalnetra.Library.Audio.AudioTrack tempItem = libraryListOutputs.Add(currentFile, row[0], row[1]);

					zalnetraGUI.AddDeviceFile(tempItem);
				}
			}
		}

		public bool IsSupportedAudioFile(string filename)
		{
			// EndsWith matching is case-sensitive here, so "song.MP3" is not accepted.
			if( filename.EndsWith(".m4a"))
				return true;
			else if( filename.EndsWith(".mp3"))
				return true;
			else if( filename.EndsWith(".wav"))
				return true;
			else if( filename.EndsWith(".wma"))
				return true;
			else
				return false;
		}

		public string GetTrackName(bool isOutput, int itemIndex)
		{
			Zalnetra.Library.Audio.AudioTrack currentItem;

			// isOutput selects the second folder's list; the index must come from the list built
			// by its last load.
			if(isOutput)
				currentItem  = libraryListOutputs.GetTrack(itemIndex);
			else
				currentItem  = libraryListFiles.GetTrack(itemIndex);

			return currentItem.GetFile();
		}

		public void MoveTrackFile(bool isOutput, string libraryLocation, int itemIndex, string displayName)
		{
			System.Collections.ArrayList actualSongs		= new System.Collections.ArrayList();
			System.Collections.ArrayList renamedSongs		= new System.Collections.ArrayList();

			Zalnetra.Library.Audio.AudioTrack tempItem;

			if(isOutput)
				tempItem = libraryListOutputs.GetTrack(itemIndex);
			else
				tempItem = libraryListFiles.GetTrack(itemIndex);

			// The new name keeps the old folder and the extension from
			// FileOperations.GetExtension, changing only the base name.
			string songPath			= FileOperations.GetFolder(tempItem.GetFile());						
			string songExtension	= FileOperations.GetExtension(tempItem.GetFile());

			actualSongs.Add(tempItem.GetFile());
			renamedSongs.Add(songPath + "\\" + displayName + songExtension);

			string[]	actualSongList = new string[actualSongs.Count];
			actualSongs.CopyTo(actualSongList, 0);
					
			string[]	renamedSongList = new string[renamedSongs.Count];
			renamedSongs.CopyTo(renamedSongList, 0);

			// The window performs the rename; the affected library is then reloaded so that
			// indexes match the new folder contents.
			zalnetraGUI.MoveFiles(actualSongList, renamedSongList);

			if(isOutput)
			{
				LoadSecondaryLibrary(libraryLocation);
			}
			else
			{
				LoadLibrary(libraryLocation);
			}
		}

		public void RemoveTracks(bool isOutput, string libraryLocation, int[] songIndex)
		{
			System.Collections.ArrayList songsToMove		= new System.Collections.ArrayList();

			// All paths are collected before anything is deleted, because the reload afterwards
			// makes the old indexes meaningless.
			for(int i = 0; i < songIndex.Length; i++)
			{
				Zalnetra.Library.Audio.AudioTrack tempItem;

				if(isOutput)
					tempItem = libraryListOutputs.GetTrack(songIndex[i]);
				else
					tempItem = libraryListFiles.GetTrack(songIndex[i]);

				songsToMove.Add(tempItem.GetFile());
			}

			string[]	deleteList = new string[songsToMove.Count];
			songsToMove.CopyTo(deleteList, 0);
					
			zalnetraGUI.DeleteFiles(deleteList);

			if(isOutput)
				LoadSecondaryLibrary(libraryLocation);
			else
				LoadLibrary(libraryLocation);
		}

		public void CopyLibraryTracks(bool move, string fileLocation, string outputLocation, int[] songIndex)
		{
			System.Collections.ArrayList songsToMove		= new System.Collections.ArrayList();
			System.Collections.ArrayList moveTo				= new System.Collections.ArrayList();

			string songLocation		= outputLocation;

			// If the target folder is missing, the method returns before any copy or move.
			if(FileOperations.FolderExists(outputLocation) == false)
				return;

			for(int i = 0; i < songIndex.Length; i++)
			{
				Zalnetra.Library.Audio.AudioTrack tempItem;

				tempItem = libraryListFiles.GetTrack(songIndex[i]);

				songsToMove.Add(tempItem.GetFile());

				string songName = FileOperations.GetFileName(tempItem.GetFile());
				// Each file keeps its own name in the target folder.
				moveTo.Add(outputLocation + "\\" + songName);
			}

			string[]	actualSongList = new string[songsToMove.Count];
			songsToMove.CopyTo(actualSongList, 0);

			string[]	moveSongList = new string[moveTo.Count];
			moveTo.CopyTo(moveSongList, 0);

			if(move)
				zalnetraGUI.MoveFiles(actualSongList, moveSongList);
			else
				zalnetraGUI.CopyFiles(actualSongList, moveSongList);

			// A move also changes the source folder, so the first library is reloaded; the target
			// folder is always reloaded.
			if(move)
				LoadLibrary(fileLocation);

			LoadSecondaryLibrary(songLocation);
		}

		public void CopySecondaryTracks(bool move, string outputLocation, string fileLocation,  int[] songIndex)
		{
			System.Collections.ArrayList songsToMove		= new System.Collections.ArrayList();
			System.Collections.ArrayList moveTo				= new System.Collections.ArrayList();

			string songLocation		= outputLocation;

			if(FileOperations.FolderExists(outputLocation) == false)
				return;

			for(int i = 0; i < songIndex.Length; i++)
			{
				Zalnetra.Library.Audio.AudioTrack tempItem;

				// Tracks come from the second library and are placed in fileLocation under their
				// own names.
				tempItem = libraryListOutputs.GetTrack(songIndex[i]);
			
				songsToMove.Add(tempItem.GetFile());

				string songName = FileOperations.GetFileName(tempItem.GetFile());
				moveTo.Add(fileLocation + "\\" + songName);
			}

			string[]	actualSongList = new string[songsToMove.Count];
			songsToMove.CopyTo(actualSongList, 0);

			string[]	moveSongList = new string[moveTo.Count];
			moveTo.CopyTo(moveSongList, 0);

			if(move)
				zalnetraGUI.MoveFiles(actualSongList, moveSongList);
			else
				zalnetraGUI.CopyFiles(actualSongList, moveSongList);

			// The second folder is reloaded only after a move; the first folder, which receives
			// the files, is always reloaded.
			if(move)
				LoadSecondaryLibrary(songLocation);

			LoadLibrary(fileLocation);
		}
		#endregion

		#region Variable Loading
		public Zalnetra.Settings.ProfileSettings GetProgramSettings()
		{
			return interfaceSettings;
		}

		public void SaveProgramSettings()
		{
			// This saves to the per-user Program.xml if one exists, and otherwise to the install
			// copy.
			Settings.saveSettings ( new Settings( interfaceSettings ), getSettingsFullPath ( "Settings\\Program.xml" ), "Settings\\Program.xml" );
		}

		#endregion

		#region Getting Properties

		public string GetAudioOutputPath()
		{
			return interfaceSettings.GetOutputOptions().GetOutputSettings().GetOutputName();
		}

		public string GetVideoOutputPath()
		{
			return interfaceSettings.GetOutputOptions().GetOutputSettings().GetOutputPath();
		}

		public bool IsOverwriteEnabled()
		{
			return interfaceSettings.GetOutputOptions().GetOutputSettings().GetOverwrite();
		}

		public double GetVolumeScale()
		{
			// 3.3 is returned whenever the stored value is missing or cannot be parsed.
			double volumeScale	= 3.3;

			try
			{
				volumeScale = double.Parse( interfaceSettings.GetOutputOptions().GetScaleSettings().GetVolumeScale());
			}
			catch(Exception)
			{
			}

			return volumeScale;
		}
		#endregion

		#region Device Changes

		public void UpdateDevice(string device, string profile)
		{

			// Uses the current device id as the key of the entry to update.
			UpdateDevice(currentDevice, device, profile);
		}

		/// <summary>
		/// Updates the entry whose id matches and saves. If none matches, a new entry is added
		/// under its device.
		/// </summary>
		public void UpdateDevice(string id, string device, string profile)
		{
			bool saveChanges = false;

			if(this.deviceHolder != null)
			{
				Zalnetra.Settings.DeviceSettings[] currentHolder = new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
				this.deviceHolder.Values.CopyTo(currentHolder,0);

				Boolean matchingWasFound = false;

				// The first entry with a matching id is changed in place, since the array holds
				// the same DeviceSettings objects as the table.
				foreach(Zalnetra.Settings.DeviceSettings tempSetting in currentHolder)
				{
					if(tempSetting.GetId() == id)
					{
						matchingWasFound = true;

						tempSetting.SetDevice(device);
						tempSetting.SetProfile(profile);

						saveChanges = true;

						break;
					}
				}

				if(matchingWasFound == false)
				{
					Zalnetra.Settings.DeviceSettings tempSetting;

					tempSetting = new Zalnetra.Settings.DeviceSettings(id, device, profile);

					this.deviceHolder.Add(tempSetting.GetDevice(), tempSetting);
					saveChanges = true;
				}

				if(saveChanges == true)
					DeviceList.saveDeviceList(this.deviceHolder, getSettingsFullPath("Settings\\Device.xml"), "Settings\\Device.xml");
			}
		}

		public string GetCurrentDevice()
		{
			return currentDevice;
		}

		public string SelectSingleDevice()
		{
			if(this.deviceHolder != null)
			{
				// Chooses a device only when exactly one exists; otherwise it returns "" and
				// leaves currentDevice unchanged.
				if(deviceHolder.Count != 1)
					return "";

				Zalnetra.Settings.DeviceSettings[] currentDevices = new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
				this.deviceHolder.Values.CopyTo(currentDevices,0);

				currentDevice = currentDevices[0].GetId();

				return currentDevices[0].GetId();
			}

			return "";
		}

		/// <summary>
		/// Falls back to the current-device id when no device is set.
		/// </summary>
		private String getCurrentDeviceName()
		{
			Zalnetra.Settings.DeviceSettings[] data		= new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
			this.deviceHolder.Values.CopyTo(data,0);

			String name			= currentDevice;

			foreach(Zalnetra.Settings.DeviceSettings tempItem in data)
			{
				
				// An entry whose device is empty is skipped, so the id is returned as the name;
				// for id "A" with device "" the result is "A".
				if(		tempItem.GetId() == currentDevice
					&&	tempItem.GetDevice() != "")
				{
					name = tempItem.GetDevice();
					break;
				}
			}

			return name;
		}

		/// <summary>
		/// Returns the current device's default profile, or "VideoWizard" when it has none.
		/// </summary>
		public String GetDeviceProfile()
		{

			Zalnetra.Settings.DeviceSettings[] data		= new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
			this.deviceHolder.Values.CopyTo(data,0);

			String name			= "VideoWizard";

			foreach(Zalnetra.Settings.DeviceSettings tempItem in data)
			{
				
				if(		tempItem.GetId() == currentDevice
					&&	tempItem.GetProfile() != "")
				{
					name = tempItem.GetProfile();
					break;
				}
			}

			return name;
		}

		public string[] GetDeviceNames()
		{
			Zalnetra.Settings.DeviceSettings[] data		= new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
			this.deviceHolder.Values.CopyTo(data,0);

			String[] device					= new String[deviceHolder.Count];

			// The array follows Hashtable enumeration order, and each slot falls back to the id
			// when no device is stored.
			for(int i = 0; i < deviceHolder.Count; i++)
			{
				if(data[i].GetDevice() != "")
					device[i] = data[i].GetDevice();
				else
					device[i] = data[i].GetId();
			}

			return device;
		}

		/// <summary>
		/// Matches on the stored device only. If nothing matches, currentDevice is left unchanged.
		/// </summary>
		public void SelectDeviceByName(string displayName)
		{
			Zalnetra.Settings.DeviceSettings[] data		= new Zalnetra.Settings.DeviceSettings[deviceHolder.Count];
			this.deviceHolder.Values.CopyTo(data,0);

			foreach(Zalnetra.Settings.DeviceSettings tempItem in data)
			{
				if(tempItem.GetDevice() == displayName)
				{
					currentDevice = tempItem.GetId();
					break;
				}
			}
		}
		#endregion
	}
}
