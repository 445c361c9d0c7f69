/*
 * Exercises the profile editor opened from MainForm for a chosen device, and checks that what it
 * saves reaches both the device's profile file and the form's profile combo. Start picks the
 * device, and Open selects a profile and fires the add or edit handler before fetching the
 * LibraryStore editor held by the converter. Save fills the name, format and bitrate boxes and
 * clicks save. File reloads the stored table for a device key. The tests cover add, edit with
 * rename, delete, the per-format choices, the Original and channel-mode labels, the bitrate
 * ceiling and a duplicate name.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Conversion.Audio;
using Zalnetra.Core;
using Zalnetra.XML.RootTypes;

namespace Zalnetra.Tests
{
	public class ProfileTests : TestSupport
	{
		const string Psp = "PSP (PlayStation Portable)";

		MainForm Start(string device)
		{
			MainForm form = new MainForm(new string[0]);
			Field<ComboBox>(form, "profileDeviceCombo").SelectedItem = device;
			return form;
		}

		static LibraryStore Open(MainForm form, string handler, string profile)
		{
			// The profile is selected before the handler fires, so for EditProfile it names the
			// profile to load; the add tests pass VideoWizard here.
			Field<ComboBox>(form, "profileCombo").SelectedItem = profile;
			Click(form, handler);
			return Field<LibraryStore>(Field<ConversionController>(form, "converter"), "profileEditor");
		}

		static string Text(LibraryStore editor, string control)
		{
			return Field<Control>(editor, control).Text;
		}

		static void Save(LibraryStore editor, string name, string format, string bitrate)
		{
			Field<Control>(editor, "nameBox").Text = name;
			Field<Control>(editor, "formatList").Text = format;
			Field<Control>(editor, "bitrateList").Text = bitrate;
			Click(editor, "SaveProfile");
		}

		Hashtable File(string key)
		{
			// Reads the table straight from disk, so the assertions see what was saved rather than
			// the form's lists; keys are profile names and values the AudioConversion settings.
			return ProfileList.loadProfileList(UserSettings, "Profiles\\" + key + ".xml");
		}

		[Fact]
		public void AddEditRenameDeleteReachTheProfileFileAndTheLists()
		{
			MainForm form = Start(Psp);
			Save(Open(form, "AddProfile", "VideoWizard"), "Test1", "AAC-LC", "128");
			// The bitrate text 128 is stored as quality 128 under the PSP key used for the Psp
			// display name.
			Assert.Equal(128, ((AudioConversion)File("PSP")["Test1"]).GetQuality());
			Assert.Contains("Test1", Field<ComboBox>(form, "profileCombo").Items.Cast<object>());
			Assert.True(form.Enabled);

			LibraryStore editor = Open(form, "EditProfile", "Test1");
			Assert.Equal("128", Text(editor, "bitrateList"));
			// Saving under a new name replaces Test1 instead of adding a second entry, closes the
			// editor and selects Test2 in the form.
			Save(editor, "Test2", "AAC-LC", "192");
			Assert.True(editor.IsDisposed);
			Assert.Equal("Test2", Field<ComboBox>(form, "profileCombo").SelectedItem);
			Assert.Equal(192, ((AudioConversion)File("PSP")["Test2"]).GetQuality());
			Assert.False(File("PSP").ContainsKey("Test1"));
			form.Dispose();

			form = Start(Psp);
			Assert.Contains("Test2", Field<ComboBox>(form, "profileCombo").Items.Cast<object>());
			Field<ConversionController>(form, "converter").RemoveProfile(Psp, "Test2");
			Assert.False(File("PSP").ContainsKey("Test2"));
			form.Dispose();
		}

		[Theory]
		[InlineData("AAC-LC", "VBR", "16", 10)]
		[InlineData("WAV", "CBR", "Original", 1)]
		[InlineData("WMA", "ABR", "16", 10)]
		public void FormatChoiceListsItsSettings(string format, string mode, string firstBitrate, int bitrates)
		{
			MainForm form = Start("PS3 (PlayStation 3)");
			LibraryStore editor = Open(form, "AddProfile", "VideoWizard");
			Assert.Equal(new object[] { "AAC-LC", "MP3", "WAV", "WMA" }, Field<ComboBox>(editor, "formatList").Items.Cast<object>());
			Field<ComboBox>(editor, "formatList").Text = format;
			// Each format offers exactly one mode, and its bitrate list starts at the given value:
			// WAV has only Original, while the other three offer ten rates starting at 16.
			Assert.Equal(new object[] { mode }, Field<ComboBox>(editor, "modeList").Items.Cast<object>());
			Assert.Equal(firstBitrate, Text(editor, "bitrateList"));
			Assert.Equal(bitrates, Field<ComboBox>(editor, "bitrateList").Items.Count);
			Assert.Equal(new object[] { "Original", "Mono", "Stereo" }, Field<ComboBox>(editor, "channelModeList").Items.Cast<object>());
			Assert.Equal("Original", Text(editor, "sampleRateList"));
			form.Dispose();
		}

		[Fact]
		public void OriginalBitrateAndSampleRateRoundTrip()
		{
			MainForm form = Start(Psp);
			Save(Open(form, "AddProfile", "VideoWizard"), "Plain", "WAV", "Original");
			AudioConversion stored = (AudioConversion)File("PSP")["Plain"];
			// Original is stored as 0 for both quality and channels, and reopening the profile
			// turns 0 back into Original.
			Assert.Equal(0, stored.GetQuality());
			Assert.Equal(0, stored.GetChannels());
			LibraryStore editor = Open(form, "EditProfile", "Plain");
			Assert.Equal("Original", Text(editor, "bitrateList"));
			Assert.Equal("Original", Text(editor, "sampleRateList"));
			form.Dispose();
		}

		[Theory]
		[InlineData("Original", 0)]
		[InlineData("Mono", 1)]
		[InlineData("Stereo", 2)]
		public void ChannelModeLabelsRoundTrip(string label, int stored)
		{
			MainForm form = Start(Psp);
			LibraryStore editor = Open(form, "AddProfile", "VideoWizard");
			Field<ComboBox>(editor, "channelModeList").Text = label;
			Save(editor, "Mode", "AAC-LC", "128");
			// The labels are stored as 0, 1 and 2 in the listed order, and editing shows the same
			// label again.
			Assert.Equal(stored, ((AudioConversion)File("PSP")["Mode"]).GetChannelMode());
			Assert.Equal(label, Text(Open(form, "EditProfile", "Mode"), "channelModeList"));
			form.Dispose();
		}

		[Fact]
		public void BitrateAbove320IsRefusedAndTheEditorStaysOpen()
		{
			MainForm form = Start(Psp);
			ConversionController converter = Field<ConversionController>(form, "converter");
			Assert.True(converter.IsBitrateValid(Psp, "320"));
			Assert.True(converter.IsBitrateValid(Psp, "Original"));
			LibraryStore editor = Open(form, "AddProfile", "VideoWizard");
			// 321 is one above the ceiling, so the save shows the error, keeps the editor open and
			// writes nothing; the editor is then closed by hand.
			Save(editor, "Loud", "MP3", "321");
			Assert.Equal("Bitrate must be 320 or less", Text(editor, "errorLabel"));
			Assert.False(editor.IsDisposed);
			Assert.False(File("PSP").ContainsKey("Loud"));
			editor.Close();
			form.Dispose();
		}

		[Fact]
		public void DuplicateNameShowsTheErrorAndStoresNothing()
		{
			MainForm form = Start(Psp);
			LibraryStore editor = Open(form, "AddProfile", "VideoWizard");
			// High Quality already exists for PSP as AAC-LC, so a second save under that name is
			// refused and the stored format stays AAC-LC.
			Save(editor, "High Quality", "MP3", "128");
			Assert.NotEqual("", Text(editor, "errorLabel"));
			Assert.False(editor.IsDisposed);
			Assert.Equal("AAC-LC", ((AudioConversion)File("PSP")["High Quality"]).GetFormat());
			Assert.Equal("AAC-LC", Field<ConversionController>(form, "converter").GetAudioFormat(Psp, "High Quality"));
			editor.Close();
			form.Dispose();
		}
	}
}
