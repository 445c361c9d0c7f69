namespace Zalnetra.Conversion.Audio
{
	/// <summary>
	/// One file waiting for or going through conversion: the input, the device key and the
	/// profile, and optionally the output name and folder (empty means the input's name and the
	/// audio folder).
	/// </summary>
	public class AudioProgress
	{
		string file;
		string device;
		string profile;
		string outputName;
		string outputFolder;

		public AudioProgress(string file, string device, string profile)
			: this(file, device, profile, "", "")
		{
		}

		public AudioProgress(string file, string device, string profile, string outputName, string outputFolder)
		{
			this.file			= file;
			this.device			= device;
			this.profile		= profile;
			this.outputName		= outputName;
			this.outputFolder	= outputFolder;
		}

		public string GetFile()			{ return file; }
		public string GetDevice()		{ return device; }
		public string GetProfile()		{ return profile; }
		public string GetOutputName()	{ return outputName; }
		public string GetOutputFolder()	{ return outputFolder; }

		public string GetDescription()
		{
			return file + " (" + device + ", " + profile + ")";
		}
	}
}
