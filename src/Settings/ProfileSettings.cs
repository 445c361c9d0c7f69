/*
 * Holds the program's settings as a tree of plain objects. ProfileSettings splits into output
 * options and audio settings, and each of those groups small leaf classes of public fields with
 * get and set methods. Every object field is created along with its parent and every string starts
 * empty, so a chain such as GetOutputOptions().GetOutputSettings() reaches a live leaf without
 * null checks, unless a field is later set to null. Getters return the stored object itself, so a
 * value set through such a chain changes the settings everything else reads; the conversion tests
 * rely on this when they call SetOverwrite.
 */
namespace Zalnetra.Settings
{
	/// <summary>
	/// The program's settings as stored in Settings\Program.xml.
	/// </summary>
	public class ProfileSettings
	{
		public OutputOptions	Output	= new OutputOptions();
		public AudioSettings	Audio	= new AudioSettings();

		public OutputOptions GetOutputOptions()		{ return Output; }
		public AudioSettings GetAudioSettings()		{ return Audio; }
	}

	public class OutputOptions
	{
		public OutputSettings	Files		= new OutputSettings();
		public ClipSettings		Clip		= new ClipSettings();
		public TempSettings		Temp		= new TempSettings();
		public ProcessSettings	Process		= new ProcessSettings();
		public ScaleSettings	Scale		= new ScaleSettings();

		public OutputSettings GetOutputSettings()	{ return Files; }
		public ClipSettings GetClipSettings()		{ return Clip; }
		public TempSettings GetTempSettings()		{ return Temp; }
		public ProcessSettings GetProcessSettings()	{ return Process; }
		public ScaleSettings GetScaleSettings()		{ return Scale; }
	}

	/// <summary>
	/// Output file location and overwrite flag. Overwrite starts false. The conversion tests show
	/// that while it is false, an existing output file is kept and the conversion is logged as
	/// failed, and that setting it true lets the file be replaced.
	/// </summary>
	public class OutputSettings
	{
		public string	OutputFolder	= "";
		public string	OutputName		= "";
		public string	OutputPath		= "";
		public bool		Overwrite;

		public string GetOutputFolder()				{ return OutputFolder; }
		public void SetOutputFolder(string value)	{ OutputFolder = value; }
		public string GetOutputName()				{ return OutputName; }
		public void SetOutputName(string value)		{ OutputName = value; }
		public string GetOutputPath()				{ return OutputPath; }
		public void SetOutputPath(string value)		{ OutputPath = value; }
		public bool GetOverwrite()					{ return Overwrite; }
		public void SetOverwrite(bool value)		{ Overwrite = value; }
	}

	/// <summary>
	/// The clip flag starts false, the length at zero and the start as an empty string. Nothing
	/// here checks the start's format or the length's sign.
	/// </summary>
	public class ClipSettings
	{
		public bool		ClipEnabled;
		public string	ClipStart		= "";
		public int		ClipLength;

		public bool IsClipEnabled()					{ return ClipEnabled; }
		public void SetClipEnabled(bool value)		{ ClipEnabled = value; }
		public string GetClipStart()				{ return ClipStart; }
		public void SetClipStart(string value)		{ ClipStart = value; }
		public int GetClipLength()					{ return ClipLength; }
		public void SetClipLength(int value)		{ ClipLength = value; }
	}

	public class TempSettings
	{
		public string	TempPath		= "";
		public bool		KeepTemp;

		public string GetTempPath()					{ return TempPath; }
		public void SetTempPath(string value)		{ TempPath = value; }
		public bool GetKeepTemp()					{ return KeepTemp; }
		public void SetKeepTemp(bool value)			{ KeepTemp = value; }
	}

	public class ProcessSettings
	{
		public string	Command			= "";

		public string GetCommand()					{ return Command; }
		public void SetCommand(string value)		{ Command = value; }
	}

	/// <summary>
	/// Exposes its value only through a getter, so the public field is the only way to change it.
	/// </summary>
	public class ScaleSettings
	{
		public string	VolumeScale		= "";

		public string GetVolumeScale()				{ return VolumeScale; }
	}

	public class AudioSettings
	{
		public ArtworkSettings	Artwork		= new ArtworkSettings();
		public DisplaySettings	Display		= new DisplaySettings();
		public VolumeSettings	Volume		= new VolumeSettings();
		public UpdateSettings	Update		= new UpdateSettings();

		public ArtworkSettings GetArtworkSettings()	{ return Artwork; }
		public DisplaySettings GetDisplaySettings()	{ return Display; }
		public VolumeSettings GetVolumeSettings()	{ return Volume; }
		public UpdateSettings GetUpdateSettings()	{ return Update; }
	}

	public class ArtworkSettings
	{
		public ArtworkDownload	Download	= new ArtworkDownload();
		public ArtworkSize		Size		= new ArtworkSize();

		public ArtworkDownload GetArtworkDownload()	{ return Download; }
		public ArtworkSize GetArtworkSize()			{ return Size; }
	}

	public class ArtworkDownload
	{
		public bool		Enabled;

		public bool IsEnabled()						{ return Enabled; }
		public void SetEnabled(bool value)			{ Enabled = value; }
	}

	/// <summary>
	/// Width and height are kept as strings, so nothing here parses them or checks their range.
	/// </summary>
	public class ArtworkSize
	{
		public string	Width			= "";
		public string	Height			= "";

		public string GetWidth()					{ return Width; }
		public void SetWidth(string value)			{ Width = value; }
		public string GetHeight()					{ return Height; }
		public void SetHeight(string value)			{ Height = value; }
	}

	public class DisplaySettings
	{
		public bool		ShowWindow;

		public bool GetShowWindow()					{ return ShowWindow; }
		public void SetShowWindow(bool value)		{ ShowWindow = value; }
	}

	/// <summary>
	/// Four integers that all start at zero. No method here relates them to each other or checks
	/// their ranges.
	/// </summary>
	public class VolumeSettings
	{
		public int		VolumeParameter;
		public int		VolumeValue;
		public int		VolumeIncrement;
		public int		VolumeIterations;

		public int GetVolumeParameter()				{ return VolumeParameter; }
		public void SetVolumeParameter(int value)	{ VolumeParameter = value; }
		public int GetVolumeValue()					{ return VolumeValue; }
		public void SetVolumeValue(int value)		{ VolumeValue = value; }
		public int GetVolumeIncrement()				{ return VolumeIncrement; }
		public void SetVolumeIncrement(int value)	{ VolumeIncrement = value; }
		public int GetVolumeIterations()			{ return VolumeIterations; }
		public void SetVolumeIterations(int value)	{ VolumeIterations = value; }
	}

	/// <summary>
	/// UpdateMode is a bare integer that starts at zero, and the class gives its values no names.
	/// </summary>
	public class UpdateSettings
	{
		public int		UpdateMode;

		public int GetUpdateMode()					{ return UpdateMode; }
		public void SetUpdateMode(int value)		{ UpdateMode = value; }
	}
}
