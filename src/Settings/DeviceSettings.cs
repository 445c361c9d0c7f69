namespace Zalnetra.Settings
{
	/// <summary>
	/// One entry of Settings\Device.xml, kept per current-device id. Name holds the chosen device
	/// and Icon its default profile; both are empty until the user chooses them.
	/// </summary>
	public class DeviceSettings
	{
		public string	Id		= "";
		public string	Name	= "";
		public string	Icon	= "";

		public DeviceSettings()
		{
		}

		public DeviceSettings(string id, string name, string icon)
		{
			Id		= id;
			Name	= name;
			Icon	= icon;
		}

		public string GetId()					{ return Id; }
		public string GetDevice()				{ return Name; }
		public string GetProfile()				{ return Icon; }
		public void SetDevice(string value)		{ Name = value; }
		public void SetProfile(string value)	{ Icon = value; }
	}
}
