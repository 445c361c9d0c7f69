namespace Zalnetra.Conversion.Audio
{
	/// <summary>
	/// One conversion profile of a device, as stored in Profiles\&lt;device key&gt;.xml. A channel
	/// count or quality of 0 stands for "Original"; a channel mode of 1 is mono and 2 stereo.
	/// </summary>
	public class AudioConversion
	{
		public string	Name		= "";
		public string	Format		= "";
		public int		Bitrate;
		public int		SampleRate;
		public bool		Enabled;
		public bool		Normalized;
		public double	Volume		= 1;
		public bool		Filter;
		public string	Codec		= "";
		public string	Option		= "";
		public int		Channels;
		public int		ChannelMode;
		public int		Quality;
		public int		Delay;
		public string	Language	= "";

		public AudioConversion()
		{
		}

		public AudioConversion(string name, string format, int bitrate, int sampleRate, bool enabled, bool normalized, double volume,
			bool filter, string codec, string profileOption, int channels, int channelMode, int quality, int delay, string language)
		{
			Name = name;
			Update(format, bitrate, sampleRate, enabled, normalized, volume, filter, codec, profileOption, channels, channelMode, quality, delay, language);
		}

		public void Update(string format, int bitrate, int sampleRate, bool enabled, bool normalized, double volume,
			bool filter, string codec, string profileOption, int channels, int channelMode, int quality, int delay, string language)
		{
			Format		= format;
			Bitrate		= bitrate;
			SampleRate	= sampleRate;
			Enabled		= enabled;
			Normalized	= normalized;
			Volume		= volume;
			Filter		= filter;
			Codec		= codec;
			Option		= profileOption;
			Channels	= channels;
			ChannelMode	= channelMode;
			Quality		= quality;
			Delay		= delay;
			Language	= language;
		}

		public string GetName()		{ return Name; }
		public string GetFormat()		{ return Format; }
		public int GetBitrate()			{ return Bitrate; }
		public int GetSampleRate()		{ return SampleRate; }
		public bool IsEnabled()			{ return Enabled; }
		public bool IsNormalized()		{ return Normalized; }
		public double GetVolume()		{ return Volume; }
		public bool HasFilter()			{ return Filter; }
		public string GetCodec()		{ return Codec; }
		public string GetProfile()		{ return Option; }
		public int GetChannels()		{ return Channels; }
		public int GetChannelMode()		{ return ChannelMode; }
		public int GetQuality()			{ return Quality; }
		public int GetDelay()			{ return Delay; }
		public string GetLanguage()		{ return Language; }
	}
}
