namespace Zalnetra.Settings
{
	/// <summary>
	/// One entry of Settings\Device.xml, kept per current-device id (ca). cb holds the chosen
	/// device and cc its default profile; both are empty until the user chooses them.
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

		public string ca()				{ return Id; }
		public string cb()				{ return Name; }
		public string cc()				{ return Icon; }
		public void cd(string value)	{ Name = value; }
		public void ce(string value)	{ Icon = value; }
	}
}
