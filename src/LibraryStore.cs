/*
 * Edits one audio profile of a device in a two-column grid of captions and inputs. On load it asks
 * the controller to list the decoders and formats, picks the first of each and, for a stored
 * profile, fills every input from the controller's getters. Choosing a format clears the mode,
 * bitrate, channel-mode and sample-rate lists and has the controller list them again, so the
 * format decides those four lists. Saving asks the controller to check the bitrate, then adds or
 * replaces the profile and closes.
 */
using System;
using System.Windows.Forms;

namespace Zalnetra
{
	/// <summary>
	/// The profile editor: adds a profile to a device or edits one. The controller fills its lists
	/// once the form loads, and saving goes back through the controller.
	/// </summary>
	public class LibraryStore : Form
	{
		Zalnetra.Core.ConversionController	converter;
		string								device;
		string								profile;
		bool								isNew;
		/// <summary>
		/// These two values have no input on the form: a new profile gets "0" for each, and an
		/// edited profile's stored values are read in LoadProfile and passed back unchanged on
		/// save.
		/// </summary>
		string								bitrate		= "0";
		string								sampleRate	= "0";

		TextBox		nameBox			= new TextBox { Width = 200 };
		ComboBox	decoderList		= new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		ComboBox	formatList		= new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		ComboBox	modeList		= new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		ComboBox	bitrateList		= new ComboBox { Width = 200 };
		ComboBox	channelModeList	= new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		ComboBox	sampleRateList	= new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		TextBox		volumeBox		= new TextBox { Text = "1", Width = 200 };
		TextBox		delayBox		= new TextBox { Text = "0", Width = 200 };
		TextBox		languageBox		= new TextBox { Width = 200 };
		CheckBox	enabledCheck	= new CheckBox { Text = "Enabled" };
		CheckBox	normalizeCheck	= new CheckBox { Text = "Normalize" };
		CheckBox	filterCheck		= new CheckBox { Text = "Filter" };
		Label		errorLabel		= new Label { AutoSize = true };

		/// <summary>The bitrate list is editable, so a bitrate outside it can be typed.</summary>
		public LibraryStore(Zalnetra.Core.ConversionController converter, string device, string profile, bool isNew, bool unused)
		{
			this.converter	= converter;
			this.device		= device;
			this.profile	= profile;
			this.isNew		= isNew;
			Text = (isNew ? "Add Profile - " : "Edit Profile - ") + device;
			AutoSize = true;
			Button saveButton = new Button { Text = "Save" };
			Button cancelButton = new Button { Text = "Cancel" };
			TableLayoutPanel layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
			layout.Controls.AddRange(new Control[] { new Label { Text = "Name:" }, nameBox, new Label { Text = "Decoder:" }, decoderList,
				new Label { Text = "Format:" }, formatList, new Label { Text = "Mode:" }, modeList, new Label { Text = "Bitrate:" }, bitrateList,
				new Label { Text = "Channels:" }, channelModeList, new Label { Text = "Sample rate:" }, sampleRateList,
				new Label { Text = "Volume:" }, volumeBox, new Label { Text = "Delay:" }, delayBox, new Label { Text = "Language:" }, languageBox,
				enabledCheck, normalizeCheck, filterCheck, errorLabel, saveButton, cancelButton });
			Controls.Add(layout);
			// This handler is attached before Load, so setting formatList.SelectedIndex to 0 in
			// LoadProfile already fills the four lists that depend on the format.
			formatList.SelectedIndexChanged += ShowFormatSettings;
			saveButton.Click += SaveProfile;
			cancelButton.Click += delegate { Close(); };
			Load += LoadProfile;
			FormClosed += delegate { converter.SetFormEnabled(true); };
		}

		/// <summary>
		/// Lists the decoders and the device's formats, then shows the stored profile, or the first
		/// item of each list for a new one.
		/// </summary>
		void LoadProfile(object sender, EventArgs e)
		{
			converter.ShowEncoderFlows();
			converter.ShowCodecs(device);
			// Setting SelectedIndex to 0 throws on an empty ComboBox, so the controller calls
			// above must have added at least one decoder and one format.
			decoderList.SelectedIndex = 0;
			formatList.SelectedIndex = 0;
			if (isNew || !converter.HasAudioConversion(device, profile))
				return;
			nameBox.Text			= profile;
			bitrate					= converter.GetAudioBitrate(device, profile);
			sampleRate				= converter.GetAudioSampleRate(device, profile);
			// The format is set before the mode, bitrate, channel-mode and sample-rate lists. A
			// different format fires ShowFormatSettings, which clears and resets those lists, so
			// setting them first would lose the stored values.
			formatList.Text			= converter.GetAudioFormat(device, profile);
			decoderList.Text		= converter.GetAudioCodec(device, profile);
			modeList.Text			= converter.GetAudioProfile(device, profile);
			bitrateList.Text		= converter.GetAudioQuality(device, profile);
			channelModeList.Text	= converter.GetAudioChannelMode(device, profile);
			sampleRateList.Text		= converter.GetAudioChannels(device, profile);
			volumeBox.Text			= converter.GetAudioVolume(device, profile);
			delayBox.Text			= converter.GetAudioDelay(device, profile);
			languageBox.Text		= converter.GetAudioLanguage(device, profile);
			enabledCheck.Checked	= converter.IsAudioEnabled(device, profile);
			normalizeCheck.Checked	= converter.IsAudioNormalized(device, profile);
			filterCheck.Checked		= converter.HasAudioFilter(device, profile);
		}

		/// <summary>Relists the mode, bitrates, channel modes and sample rates the chosen format offers.</summary>
		void ShowFormatSettings(object sender, EventArgs e)
		{
			// The lists are cleared first so that each format change lists only the new format's
			// items instead of adding to the old ones.
			modeList.Items.Clear();
			bitrateList.Items.Clear();
			channelModeList.Items.Clear();
			sampleRateList.Items.Clear();
			converter.ShowEncoderSettings(device, formatList.Text);
			// Each of the four lists must have received an item from ShowEncoderSettings, or
			// setting SelectedIndex to 0 throws.
			modeList.SelectedIndex = 0;
			bitrateList.SelectedIndex = 0;
			channelModeList.SelectedIndex = 0;
			sampleRateList.SelectedIndex = 0;
		}

		/// <summary>
		/// The bitrate is checked first; an error from the controller is shown here and the editor
		/// stays open. The bitrate list feeds quality and the sample-rate list channels, as the
		/// encoder reads them.
		/// </summary>
		void SaveProfile(object sender, EventArgs e)
		{
			try
			{
				if (!converter.IsBitrateValid(device, bitrateList.Text))
				{
					// The rule itself lies with the controller; only this message names the limit.
					errorLabel.Text = "Bitrate must be 320 or less";
					return;
				}
				// The profile field keeps the name the editor was opened with, and nameBox holds
				// the name typed now. Passing both lets an edit save under a new name.
				if (isNew)
					converter.AddAudioConversion(device, profile, nameBox.Text, formatList.Text, bitrate, sampleRate, enabledCheck.Checked, normalizeCheck.Checked, volumeBox.Text,
						filterCheck.Checked, decoderList.Text, modeList.Text, sampleRateList.Text, channelModeList.Text, bitrateList.Text, delayBox.Text, languageBox.Text);
				else
					converter.SetAudioConversion(device, profile, nameBox.Text, formatList.Text, bitrate, sampleRate, enabledCheck.Checked, normalizeCheck.Checked, volumeBox.Text,
						filterCheck.Checked, decoderList.Text, modeList.Text, sampleRateList.Text, channelModeList.Text, bitrateList.Text, delayBox.Text, languageBox.Text);
				// Close raises FormClosed, which re-enables the main window and lets MainForm's
				// OnEditorClosed relist the profiles.
				Close();
			}
			catch (Exception ex)
			{
				errorLabel.Text = ex.Message;
			}
		}

		/// <summary>
		/// These append without checking for duplicates. Only the four format-dependent lists are
		/// cleared again, so the decoder and format lists rely on being filled once per load.
		/// </summary>
		public void AddDecoder(string item)		{ decoderList.Items.Add(item); }
		public void AddFormat(string item)		{ formatList.Items.Add(item); }
		public void AddMode(string item)		{ modeList.Items.Add(item); }
		public void AddBitrate(string item)		{ bitrateList.Items.Add(item); }
		public void AddChannelMode(string item)	{ channelModeList.Items.Add(item); }
		public void AddSampleRate(string item)	{ sampleRateList.Items.Add(item); }
	}
}
