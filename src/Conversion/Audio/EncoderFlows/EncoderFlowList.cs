namespace Zalnetra.Conversion.Audio.EncoderFlows
{
	/// <summary>
	/// The decoders a profile can use, as AppController's decoder rules name them.
	/// </summary>
	public static class EncoderFlowList
	{
		public static string[] GetFlows()
		{
			return new string[] { "Default Decoder", "Alternate Decoder #1", "Alternate Decoder #2" };
		}
	}
}
