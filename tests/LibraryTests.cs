/*
 * Drives the library file operations through a real MainForm and its converter, and checks that
 * each rename, copy, move and delete changes the disk and the visible pc and device lists in step.
 * Scratch folders under Home hold the files, and the form's controls are fetched by name, so the
 * assertions see the lists as they stand after each converter call. A second test checks which
 * extensions count as audio. A third checks that copying or moving into a folder that does not
 * exist leaves everything as it was.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Core;

namespace Zalnetra.Tests
{
	public class LibraryTests : TestSupport
	{
		[Fact]
		public void RenameMoveAndDeleteKeepDiskAndListsAlike()
		{
			string pc = Home + "/pc", device = Home + "/device";
			Directory.CreateDirectory(pc);
			Directory.CreateDirectory(device);
			// Five files are written, but d.txt is not audio and E.MP3 has an upper-case
			// extension, so neither may appear in the list asserted below.
			foreach (string name in new[] { "a.mp3", "b.m4a", "c.wav", "d.txt", "E.MP3" })
				File.WriteAllText(pc + "/" + name, name);
			MainForm form = new MainForm(new string[0]);
			ConversionController converter = Field<ConversionController>(form, "converter");
			ListView pcList = Field<ListView>(form, "pcList"), deviceList = Field<ListView>(form, "deviceList");
			Field<TextBox>(form, "pcFolderBox").Text = pc;
			Field<TextBox>(form, "deviceFolderBox").Text = device;

			Click(form, "SubmitSourcePath");
			Click(form, "SubmitTargetPath");
			Assert.Equal(new[] { "a", "b", "c" }, pcList.Items.Cast<ListViewItem>().Select(i => i.Text));

			// Index 1 is b.m4a, so it becomes bee.m4a: only the base name changes and the
			// extension stays.
			converter.RenameSourceFile(pc, 1, "bee");
			Assert.True(File.Exists(pc + "/bee.m4a"));
			converter.CopyToDevice(pc, device, new[] { 0 });
			// Moving index 2 (c.wav) takes it off the pc side, while the earlier copy of index 0
			// leaves a.mp3 on both sides.
			converter.MoveToDevice(pc, device, new[] { 2 });
			Assert.Equal(new[] { "a", "bee" }, pcList.Items.Cast<ListViewItem>().Select(i => i.Text));
			Assert.Equal(new[] { "a", "c" }, deviceList.Items.Cast<ListViewItem>().Select(i => i.Text));
			Assert.False(File.Exists(pc + "/c.wav"));

			converter.DeleteTargetFiles(device, new[] { 0 });
			Assert.False(File.Exists(device + "/a.mp3"));
			Assert.Equal(new[] { "c" }, deviceList.Items.Cast<ListViewItem>().Select(i => i.Text));
			form.Dispose();
		}
		[Fact]
		public void OnlyLowerCaseAudioExtensionsAreListed()
		{
			AppController app = new AppController(null);
			Assert.True(app.IsSupportedAudioFile("x.wma"));
			Assert.False(app.IsSupportedAudioFile("x.MP3"));
			Assert.False(app.IsSupportedAudioFile("x.txt"));
		}

		[Fact]
		public void CopyToAMissingDeviceFolderDoesNothing()
		{
			string pc = Home + "/pc";
			Directory.CreateDirectory(pc);
			File.WriteAllText(pc + "/a.mp3", "a");
			MainForm form = new MainForm(new string[0]);
			ConversionController converter = Field<ConversionController>(form, "converter");
			converter.LoadSourceFolder(pc);

			converter.CopyToDevice(pc, Home + "/missing", new[] { 0 });
			converter.MoveToDevice(pc, Home + "/missing", new[] { 0 });
			Assert.True(File.Exists(pc + "/a.mp3"));
			Assert.False(Directory.Exists(Home + "/missing"));
			form.Dispose();
		}
	}
}
