using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Skybound.Gecko;
using System.Drawing;

namespace Zalnetra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private Zalnetra.Core.ConversionController converter;

	            bool isReady = false;

	            string startupArg;

		private ConverterState state;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl mainTabs;
		private System.Windows.Forms.TabPage convertPage;
		private System.Windows.Forms.TabControl browserTabs;
		private System.Windows.Forms.TabPage optionsPage;
		private System.Windows.Forms.TabPage aboutPage;
		private System.Windows.Forms.CheckBox autoUpdateCheck;
		private System.Windows.Forms.Button aboutButton;
		private System.Windows.Forms.RichTextBox logBox;
		private System.Windows.Forms.GroupBox queueGroup;
		private System.Windows.Forms.ListView fileList;
		private System.Windows.Forms.ColumnHeader fileNameColumn;
		private System.Windows.Forms.CheckBox overwriteCheck;
		private System.Windows.Forms.Label durationLabel;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.Label bitrateLabel;
		private System.Windows.Forms.Label formatLabel;
		private System.Windows.Forms.ComboBox formatCombo;
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.GroupBox inputGroup;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label inputNameLabel;
		private System.Windows.Forms.Label inputInfoLabel;
		private System.Windows.Forms.Button browseInputButton;
		private System.Windows.Forms.TabPage settingsTab;
		private System.Windows.Forms.TabControl wizardTabs;
		private System.Windows.Forms.TabPage presetsTab;
		private System.Windows.Forms.GroupBox presetGroup;
		private System.Windows.Forms.TableLayoutPanel presetLayout;
		private System.Windows.Forms.Label presetLabel;
		private System.Windows.Forms.Label presetNameLabel;
		private System.Windows.Forms.ComboBox presetCombo;
		private System.Windows.Forms.ComboBox channelCombo;
		private System.Windows.Forms.ComboBox sampleRateCombo;
		private System.Windows.Forms.Label sampleRateLabel;
		private System.Windows.Forms.Button applyPresetButton;
		private System.Windows.Forms.Timer refreshTimer;
		private System.Windows.Forms.TabPage browserTab;
		private System.Windows.Forms.NotifyIcon trayIcon;
		private System.Windows.Forms.ContextMenuStrip trayMenu;
		private System.Windows.Forms.ToolStripMenuItem showMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStrip mainToolbar;
		private System.Windows.Forms.ToolStripButton homeButton;
		private System.Windows.Forms.ToolStripButton convertToolButton;
		private System.Windows.Forms.ToolStripButton presetsToolButton;
		private System.Windows.Forms.GroupBox supportGroup;
		private System.Windows.Forms.Label supportLabel;
		private System.Windows.Forms.GroupBox linksGroup;
		private System.Windows.Forms.LinkLabel donateLink;
		private System.Windows.Forms.Label linksLabel;
		private System.Windows.Forms.ToolStrip browserToolbar;
		private System.Windows.Forms.ToolStripButton backButton;
		private System.Windows.Forms.ToolStripButton forwardButton;
		private System.Windows.Forms.ToolStripButton refreshButton;
		private System.Windows.Forms.ToolStripButton startPageButton;
		private System.Windows.Forms.TabPage wizardPage;
		private System.Windows.Forms.Panel wizardPanel;
		private System.Windows.Forms.GroupBox wizardGroup;
		private System.Windows.Forms.Label wizardLabel;
		private System.Windows.Forms.TabControl wizardModeTabs;
		private System.Windows.Forms.TabPage normalPage;
		private System.Windows.Forms.Button normalStartButton;
		private System.Windows.Forms.TableLayoutPanel normalLayout;
		private System.Windows.Forms.TextBox inputFileNameBox;
		private System.Windows.Forms.Label inputFileNameLabel;
		private System.Windows.Forms.Label inputPathLabel;
		private System.Windows.Forms.ToolStripButton helpToolButton;
		private System.Windows.Forms.GroupBox normalOptionsGroup;
		private System.Windows.Forms.Button browseFileButton;
		private System.Windows.Forms.TableLayoutPanel optionsLayout;
		private System.Windows.Forms.Label optionsLabel;
		private System.Windows.Forms.TextBox outputPrefixBox;
		private System.Windows.Forms.CheckBox normalizeCheck;
		private System.Windows.Forms.Label volumeLabel;
		private System.Windows.Forms.CheckBox stereoCheck;
		private System.Windows.Forms.Button chooseOutputButton;
		private System.Windows.Forms.TextBox defaultFolderBox;
		private System.Windows.Forms.Label defaultFolderLabel;
		private System.Windows.Forms.ToolStripSeparator toolbarSeparator;
		private System.Windows.Forms.ToolStripButton normalToolButton;
		private System.Windows.Forms.TabPage extrasPage;
		private System.Windows.Forms.Button addFilesButton;
		private System.Windows.Forms.Button addFolderButton;
		private System.Windows.Forms.Button clearListButton;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button abortButton;
		private System.Windows.Forms.ListView batchList;
		private System.Windows.Forms.ColumnHeader batchNameColumn;
		private System.Windows.Forms.ColumnHeader batchSizeColumn;
		private System.Windows.Forms.ColumnHeader batchStatusColumn;
		private System.Windows.Forms.ColumnHeader batchPathColumn;
		private System.Windows.Forms.ColumnHeader batchDateColumn;
		private System.Windows.Forms.ColumnHeader batchTypeColumn;
		private System.Windows.Forms.ColumnHeader batchDurationColumn;
		private System.Windows.Forms.GroupBox outputGroup;
		private System.Windows.Forms.GroupBox helpGroup;
		private System.Windows.Forms.Button closeHelpButton;
		private System.Windows.Forms.Label helpLabel;
		private System.Windows.Forms.TableLayoutPanel helpLayout;
		private System.Windows.Forms.TextBox baseNameBox;
		private System.Windows.Forms.Label baseNameLabel;
		private System.Windows.Forms.Button browseOutputButton;
		private System.Windows.Forms.TableLayoutPanel advancedLayout;
		private System.Windows.Forms.TableLayoutPanel audioLayout;
		private System.Windows.Forms.Label audioLabel;
		private System.Windows.Forms.TableLayoutPanel videoLayout;
		private System.Windows.Forms.TableLayoutPanel detailsLayout;
		private System.Windows.Forms.TableLayoutPanel trimLayout;
		private System.Windows.Forms.Label trimStartLabel;
		private System.Windows.Forms.Label trimEndLabel;
		private System.Windows.Forms.Label frameRateLabel;
		private System.Windows.Forms.Label resolutionLabel;
		private System.Windows.Forms.Label aspectLabel;
		private System.Windows.Forms.Label cropLabel;
		private System.Windows.Forms.Label rotationLabel;
		private System.Windows.Forms.TableLayoutPanel effectsLayout;
		private System.Windows.Forms.CheckBox advancedCheck;
		private System.Windows.Forms.Panel videoPanel;
		private System.Windows.Forms.Panel audioPanel;
		private System.Windows.Forms.Label stepOneLabel;
		private System.Windows.Forms.Label stepTwoLabel;
		private System.Windows.Forms.Panel finalPanel;
		private System.Windows.Forms.Label finalLabel;
		private System.Windows.Forms.TabPage settingsPage;
		private System.Windows.Forms.GroupBox settingsGroup;
		private System.Windows.Forms.Button settingsApplyButton;
		private System.Windows.Forms.TableLayoutPanel settingsLayout;
		private System.Windows.Forms.TextBox settingsPathBox;
		private System.Windows.Forms.TextBox settingsNameBox;
		private System.Windows.Forms.Label settingsPathLabel;
		private System.Windows.Forms.Label settingsNameLabel;
		private System.Windows.Forms.CheckBox settingsCheck;
		private System.Windows.Forms.GroupBox profilesGroup;
		private System.Windows.Forms.Button profileSaveButton;
		private System.Windows.Forms.Button profileLoadButton;
		private System.Windows.Forms.Button profileDeleteButton;
		private System.Windows.Forms.TableLayoutPanel profileLayout;
		private System.Windows.Forms.Label profileLabel;
		private System.Windows.Forms.Label profileNameLabel;
		private System.Windows.Forms.ComboBox profileCombo;
		private System.Windows.Forms.ComboBox qualityCombo;
		private System.Windows.Forms.Button profileApplyButton;
		private System.Windows.Forms.TabPage powerTab;
		private System.Windows.Forms.TableLayoutPanel powerLayout;
		private System.Windows.Forms.Label powerLabel;
		private System.Windows.Forms.Label powerOptionLabel;
		private System.Windows.Forms.ComboBox powerVideoCombo;
		private System.Windows.Forms.ComboBox powerAudioCombo;
		private System.Windows.Forms.Panel stepTwoPanel;
		private System.Windows.Forms.TableLayoutPanel powerButtonsLayout;
		private System.Windows.Forms.Label powerStatusLabel;
		private System.Windows.Forms.Label powerPathLabel;
		private System.Windows.Forms.Button powerBrowseButton;
		private System.Windows.Forms.TextBox outputPathBox;
		private System.Windows.Forms.Button powerStartButton;
		private System.Windows.Forms.TabPage advancedTab;
		private System.Windows.Forms.GroupBox devicesGroup;
		private System.Windows.Forms.GroupBox codecsGroup;
		private System.Windows.Forms.TableLayoutPanel codecsLayout;
		private System.Windows.Forms.GroupBox threadsGroup;
		private System.Windows.Forms.CheckBox multiThreadCheck;
		private System.Windows.Forms.Label threadsLabel;
		private System.Windows.Forms.ComboBox modeCombo;
		private System.Windows.Forms.ToolStrip wizardToolbar;
		private System.Windows.Forms.ToolStripButton wizardHomeButton;
		private System.Windows.Forms.ToolStripButton wizardNormalButton;
		private System.Windows.Forms.ToolStripButton wizardPowerButton;
		private System.Windows.Forms.ToolStripButton wizardHelpButton;
		private System.Windows.Forms.Button wizardStartButton;
		private System.Windows.Forms.Label wizardStatusLabel;
		private System.Windows.Forms.ComboBox wizardSourceCombo;
		private System.Windows.Forms.TabPage loadingTab;
		private System.Windows.Forms.ToolStripLabel statusToolLabel;
		private System.Windows.Forms.Label loadingLabel;
		private System.Windows.Forms.Label loadingStatusLabel;
		private System.Windows.Forms.Label loadingDetailLabel;
		private System.Windows.Forms.TextBox loadingPathBox;
		private System.Windows.Forms.TextBox loadingUrlBox;
		private System.Windows.Forms.TextBox loadingNoteBox;
		private System.Windows.Forms.Button loadingCancelButton;
		private System.Windows.Forms.Button loadingRetryButton;
		private System.Windows.Forms.Button loadingOkButton;
		private System.Windows.Forms.Button loadingSkipButton;
		private System.Windows.Forms.Button loadingCloseButton;
		private System.Windows.Forms.TabPage wizardHelpTab;
		private System.Windows.Forms.TableLayoutPanel wizardHelpLayout;
		private System.Windows.Forms.Label helpFormatLabel;
		private System.Windows.Forms.ComboBox helpFormatCombo;
		private System.Windows.Forms.Label helpQualityLabel;
		private System.Windows.Forms.ComboBox helpQualityCombo;
		private System.Windows.Forms.ToolStripButton wizardExtraButton;
		private System.Windows.Forms.Button wizardOpenButton;
		private System.Windows.Forms.GroupBox codecGroup;
		private System.Windows.Forms.Button codecApplyButton;
		private System.Windows.Forms.Label codecLabel;
		private System.Windows.Forms.TextBox outputFolderBox;
		private System.Windows.Forms.TableLayoutPanel codecLayout;
		private System.Windows.Forms.Label codecNameLabel;
		private System.Windows.Forms.ComboBox codecCombo;
		private System.Windows.Forms.TabPage batchTab;
		private System.Windows.Forms.Button batchAddButton;
		private System.Windows.Forms.Button batchRemoveButton;
		private System.Windows.Forms.Button batchClearButton;
		private System.Windows.Forms.Button batchStartButton;
		private System.Windows.Forms.Button batchStopButton;
		private System.Windows.Forms.ListView queueList;
		private System.Windows.Forms.Button batchOpenButton;
		private System.Windows.Forms.ListView resultList;
		private System.Windows.Forms.ColumnHeader resultNameColumn;
		private System.Windows.Forms.ColumnHeader resultSizeColumn;
		private System.Windows.Forms.ColumnHeader resultStatusColumn;
		private System.Windows.Forms.ColumnHeader resultPathColumn;
		private System.Windows.Forms.ColumnHeader resultDateColumn;
		private System.Windows.Forms.ColumnHeader resultTypeColumn;
		private System.Windows.Forms.GroupBox resultGroup;
		private System.Windows.Forms.Button resultOpenButton;
		private System.Windows.Forms.TextBox resultNameBox;
		private System.Windows.Forms.Label resultNameLabel;
		private System.Windows.Forms.Button resultBrowseButton;
		private System.Windows.Forms.TextBox sourceFolderBox;
		private System.Windows.Forms.Button targetBrowseButton;
		private System.Windows.Forms.Label targetFolderLabel;
		private System.Windows.Forms.TextBox targetFolderBox;
		private System.Windows.Forms.ToolStripButton outputToolButton;
		private System.Windows.Forms.Label sourceFolderLabel;
		private System.Windows.Forms.Label targetPathLabel;
		private System.Windows.Forms.TextBox resultPathBox;
		private System.Windows.Forms.GroupBox trayGroup;
		private System.Windows.Forms.CheckBox minimizeToTrayCheck;
		private GeckoWebBrowser mainBrowser;
		private GeckoWebBrowser wizardBrowser;
		private GeckoWebBrowser helpBrowser;
		
		/// <summary>
		/// Builds the form, wires the browser title events and hands the startup argument to the
		/// converter. Any failure here is reported through ReportError instead of being thrown, so
		/// the form can still be created with only part of its setup done.
		/// </summary>
		public MainForm (string[] args)
		{
			try
			{
			InitializeComponent ();

			WireBrowserEvents();

			startupArg = "";

			// With no arguments the device stays the empty string, so LoadDevice always
			// receives a non-null value.
			if (args.Length == 0)
			{
				startupArg = "";
			}
			else
			{
				// Drops the first character of the first argument, so "-abc" becomes "abc".
				// LaunchDownloaderApp passes its version in the same "-" form. An argument exactly
				// one character long becomes the empty string.
				startupArg = args [0].Substring (1, args [0].Length - 1);
			}

			converter = new Zalnetra.Core.ConversionController (this);

			converter.LoadDevice (startupArg);

			isReady = false;

			LoadSettings ();
		}
		catch (FileNotFoundException fnf)
		{
			ReportError(0, "FileNotFoundException", fnf);
		}
		catch (Exception e)
		{
			ReportError(0, "Exception", e);
		}
		}

		public void WireBrowserEvents ()
		{
			this.mainBrowser.DocumentTitleChanged += new System.EventHandler(this.OnMainTitleChanged);
			this.wizardBrowser.DocumentTitleChanged += new System.EventHandler(this.OnWizardTitleChanged);
			this.helpBrowser.DocumentTitleChanged += new System.EventHandler(this.HandleBrowserTitle);
			this.mainBrowser.Navigating += this.OnMainNavigating;
		}

		/// <summary>
		/// The main browser is hidden until its page reports the "Zenromex Converter" title (see
		/// OnMainTitleChanged), so the user does not see a half-loaded page.
		/// </summary>
		void ShowLoadedPage (object sender, System.EventArgs e)
		{
			// The loading tab is selected and then left at once, before the browser tab is shown.
			mainTabs.SelectedTab = loadingTab;
			mainTabs.SelectedTab = browserTab;
			mainBrowser.Visible = false;
			Start (startupArg);
		}

		/// <summary>
		/// Stores the window position, size and first column width on the way out. A failure is
		/// only reported, never rethrown, so it does not cancel the close.
		/// </summary>
		void SaveWindowLayout (object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				converter.SaveWindowLayout(Top, Left, Width, Height, fileNameColumn.Width);
			}
			catch (Exception ex)
			{
				ReportError(1, "Exception", ex);
			}
		}

		/// <summary>
		/// Goes to the tray only when the option is checked and the window has actually been
		/// minimized. Other resize events leave the window alone.
		/// </summary>
		void MinimizeToTray (object sender, System.EventArgs e)
		{
			if ((minimizeToTrayCheck.Checked) && (this.WindowState == FormWindowState.Minimized))
			{
				trayIcon.Visible = true;
				this.Hide ();
			}
		}

		void ShowBrowserTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = browserTab;
			ClearToolbarChecks ();
			homeButton.Checked = true;
		}

		void ShowConvertTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = convertPage;
			ClearToolbarChecks ();
			convertToolButton.Checked = true;
		}

		/// <summary>
		/// Copies the default input and output folders into the batch fields. The converter is only
		/// told about a folder when its text is non-empty.
		/// </summary>
		void ShowBatchTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = batchTab;
			ClearToolbarChecks ();
			outputToolButton.Checked = true;
			
			sourceFolderBox.Text = defaultFolderBox.Text;
			if (sourceFolderBox.Text != "") {
				converter.LoadSourceFolder (sourceFolderBox.Text);
			}
			
			targetFolderBox.Text = outputFolderBox.Text;
			if (targetFolderBox.Text != "") {
				converter.LoadTargetFolder (targetFolderBox.Text);
			}
			
		}

		void ShowPresetsTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = settingsTab;
			ClearToolbarChecks ();
			presetsToolButton.Checked = true;
		}
		
		/// <summary>
		/// Navigates only when the main browser is already visible and not already on a "/help/"
		/// page, so an open help page keeps its place.
		/// </summary>
		void ShowHelp (object sender, System.EventArgs e)
		{
			helpGroup.Visible = true;
			
			mainTabs.SelectedTab = browserTab;

			ClearToolbarChecks ();
			helpToolButton.Checked = true;
			
			if ((mainBrowser.Visible) && (!mainBrowser.Url.ToString().Contains("/help/"))) {
				mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/help/index.php" + GetQueryString());
			}
		}
		
		/// <summary>
		/// Clears every toolbar toggle so exactly one can be checked by the caller. A new toolbar
		/// button must be added here too.
		/// </summary>
		void ClearToolbarChecks ()
		{
			homeButton.Checked = false;
			convertToolButton.Checked = false;
			outputToolButton.Checked = false;
			presetsToolButton.Checked = false;
			helpToolButton.Checked = false;
		}

		void OpenDonatePage (object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.projectsite.example/converter/donate/");
		}

		/// <summary>
		/// The loaded page talks to the form through its document title. Each prefix below is a
		/// command, and several can match the same title.
		/// </summary>
		void OnMainTitleChanged (object sender, System.EventArgs e)
		{
			// Both browsers stay hidden until the start page reports this title.
			if (mainBrowser.DocumentTitle == "Zenromex Converter")
			{
				mainBrowser.Visible = true;
				mainBrowser.Dock = DockStyle.Fill;
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
			}
			
			// This title switches the form to the convert page with the wizard tab selected.
			if (mainBrowser.DocumentTitle == "Go:ConvertAudioFile")
			{
				mainTabs.SelectedTab = convertPage;
				browserTabs.SelectedTab = wizardPage;
				ClearToolbarChecks ();
				convertToolButton.Checked = true;
			}
			
			// Strips the 9 characters of "Redirect:" and loads the rest of the title in the
			// embedded browser.
			if (mainBrowser.DocumentTitle.StartsWith("Redirect:")) {
			   string url = mainBrowser.DocumentTitle.Substring(9);
			   mainBrowser.Navigate(url);
			}
			
			// Strips the 11 characters of "RedirectEx:". The rest of the title is opened outside
			// the application only when it parses as an absolute http or https URL. Anything else
			// is ignored.
			if (mainBrowser.DocumentTitle.StartsWith("RedirectEx:")) {
			   string url = mainBrowser.DocumentTitle.Substring(11);
			   Uri target;
			   if (Uri.TryCreate(url, UriKind.Absolute, out target) && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)) {
			      Process.Start(url);
			   }
			}
		}
		
		void NavigateMainBack (object sender, EventArgs e)
		{
			mainBrowser.GoBack();
		}
		
		void NavigateMainForward (object sender, EventArgs e)
		{
			mainBrowser.GoForward();
		}
		
		void RefreshMainBrowser (object sender, EventArgs e)
		{
			mainBrowser.Refresh ();
		}

		/// <summary>
		/// Looks for the downloader in a "Downloader App" folder next to this executable, with
		/// "EvteNor" in the path replaced by "Torneto". The executable is started by its bare
		/// name with the working directory set to that folder. It receives "-" plus this version,
		/// the same form the constructor strips.
		/// </summary>
		void LaunchDownloaderApp (object sender, EventArgs e)
		{
			string ExeDir = System.IO.Path.GetDirectoryName(GetExecutablePath()) + "\\Downloader App";
			
			ExeDir = ExeDir.Replace("EvteNor", "Torneto");
			
			string ExeName = "DownloaderApp.exe";
			
			WriteLog("EXEC: " + ExeDir + "\\" + ExeName);
			
			// A missing executable and one that fails to start each get their own warning. Neither
			// is rethrown.
			if (File.Exists(ExeDir + "/" + ExeName))
			{
	  			Process downloader = new Process ();
                downloader.StartInfo.FileName = ExeName;
                downloader.StartInfo.WorkingDirectory = ExeDir;
                downloader.StartInfo.Arguments = "-" + GetVersion();
                
                try
                {
                    downloader.Start();
                }
                catch(Exception)
                {
                	string caption = "Downloader App Won't Run";
                	string message = "The Downloader App was found but could not be run.\nPlease try reinstalling the Downloader App.\n";
                 	MessageBoxButtons buttons = MessageBoxButtons.OK;
				 	MessageBox.Show(message, caption, buttons, MessageBoxIcon.Warning);
                }
                downloader.Dispose();
			}
			else
			{
				string caption = "Downloader App Not Found";
				string message = "The Downloader App could not be found.\nPlease Run Downloader App from its Desktop or Start Menu shortcut.\nTo make this button work, please reinstall the Downloader into the following directory.\n" + ExeDir;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
				MessageBox.Show(message, caption, buttons, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// The help toggle decides whether the home button opens the help index or the start index.
		/// </summary>
		void OpenStartPage (object sender, EventArgs e)
		{
			if (helpToolButton.Checked)
			{
				mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/help/index.php" + GetQueryString());
			}
			else
			{
				mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/start/index.php" + GetQueryString());
			}
		}
		
		/// <summary>
		/// The conversion is aborted only when the user confirms with Yes.
		/// </summary>
		void ConfirmAbort (object sender, EventArgs e)
		{
			DialogResult dialogResult = MessageBox.Show("Are you sure?", "Abort Conversion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			if (dialogResult == DialogResult.Yes) {
				converter.AbortConversion();
			}
		}
		
		/// <summary>
		/// The pairs keep the queue group's bottom edge fixed at 643. With the options shown: 169 +
		/// 12 = 181, and 181 + 462 = 643. With them hidden: 117 + 12 = 129, and 129 + 514 = 643.
		/// Change the heights as a pair.
		/// </summary>
		void ToggleAdvancedOptions (object sender, EventArgs e)
		{
			if (advancedCheck.Checked)
			{
				inputGroup.Size = new Size (inputGroup.Size.Width, 169);
				queueGroup.Location = new Point (queueGroup.Location.X, 181);
				// Uses the input group's width so both groups stay the same width.
				queueGroup.Size = new Size (inputGroup.Size.Width, 462);
				advancedLayout.Visible = true;
				detailsLayout.Visible = true;
				trimLayout.Visible = true;
			}
			else
			{
				inputGroup.Size = new Size (inputGroup.Size.Width, 117);
				queueGroup.Location = new Point (queueGroup.Location.X, 129);
				queueGroup.Size = new Size (inputGroup.Size.Width, 514);
				advancedLayout.Visible = false;
				detailsLayout.Visible = false;
				trimLayout.Visible = false;
			}
		}
		
		void FormatChanged (object sender, EventArgs e)
		{
			converter.SetConversionOutput(formatCombo.Text);
		}

		
		/// <summary>
		/// With no selection Remove, Move Up and Move Down are all disabled.
		/// </summary>
		void UpdateQueueButtons (object sender, EventArgs e)
		{
			if (fileList.SelectedItems.Count == 0)
			{
				removeButton.Enabled = false;
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = false;
				return;
			}
			
			removeButton.Enabled = true;
			
			// Moving is only offered for a single selection in a list of two or more items.
			if (fileList.Items.Count < 2  || fileList.SelectedIndices.Count > 1)
			{
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = false;
				return;
			}
			
			// The first item cannot move up, and the last item (below) cannot move down.
			if (fileList.SelectedIndices[0] == 0)
			{
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = true;
				return;
			}
			
			if (fileList.SelectedIndices[0] == fileList.Items.Count - 1)
			{
				moveUpButton.Enabled = true;
				moveDownButton.Enabled = false;
				return;
			}
			
			moveUpButton.Enabled = true;
			moveDownButton.Enabled = true;
		}
		

		/// <summary>
		/// Assumes exactly one selected item not in the first row, which UpdateQueueButtons ensures
		/// by enabling the button only then. The converter entry is moved by the same old index so
		/// both lists stay in the same order.
		/// </summary>
		void MoveItemUp (object sender, EventArgs e)
		{
			int index = fileList.SelectedIndices[0];
			
			ListViewItem item = fileList.Items [index];
			
			fileList.Items.RemoveAt (index);
			
			fileList.Items.Insert (index - 1, item);
			
			converter.MoveEntryUp(index);
		}

		
		/// <summary>
		/// Same as MoveItemUp in the other direction. It relies on the selected item not being in
		/// the last row.
		/// </summary>
		void MoveItemDown (object sender, EventArgs e)
		{
			int index = fileList.SelectedIndices[0];
			
			ListViewItem item = fileList.Items [index];
			
			fileList.Items.RemoveAt (index);
			
			fileList.Items.Insert (index + 1, item);
			
			converter.MoveEntryDown(index);
		}

		
		/// <summary>
		/// Removes the last selected item first, so the remaining selected indices still point at
		/// the same rows. Each converter entry is removed by its index before the row itself goes.
		/// </summary>
		void RemoveSelectedItems (object sender, EventArgs e)
		{
			while (fileList.SelectedItems.Count > 0) {
				converter.RemoveEntry(fileList.SelectedIndices [fileList.SelectedItems.Count - 1]);
				
				fileList.Items.Remove(fileList.SelectedItems [fileList.SelectedItems.Count - 1]);
			}
			
			UpdateQueueButtons (sender, e);
		}

		/// <summary>
		/// Acts only while the wizard tab is shown. "Normal" and "Power" open step 1 of that mode,
		/// and any other text opens the wizard index. A page is loaded only when the wizard browser
		/// is hidden or blank, so a wizard already in progress is not restarted.
		/// </summary>
		void NavigateWizardMode(object sender, System.EventArgs e)
		{
			if (browserTabs.SelectedTab == wizardPage)
			{
				if ((modeCombo.Text == "Normal") || (modeCombo.Text == "Power")) {
					if ((wizardBrowser.Visible == false) || (wizardBrowser.Url.ToString() == "about:blank")) {
						wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/" + modeCombo.Text.ToLower() + "/1.php" + GetQueryString());
					}
					
					if (modeCombo.Text == "Normal") {
						wizardModeTabs.SelectedTab = normalPage;
					}
					
					if (modeCombo.Text == "Power") {
						wizardModeTabs.SelectedTab = powerTab;
					}
				} else {
					if ((wizardBrowser.Visible == false) || (wizardBrowser.Url.ToString() == "about:blank")) {
						wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/index.php" + GetQueryString());
					}
				}
			}
		}
		
		/// <summary>
		/// Loads power step 1 only into a blank browser, then shows the power tab either way.
		/// </summary>
		void ShowPowerWizard (object sender, EventArgs e)
		{
			if (wizardBrowser.Url.ToString() == "about:blank") {
				wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/power/1.php" + GetQueryString());
			}
			
			wizardModeTabs.SelectedTab = powerTab;
		}
		
		/// <summary>
		/// Wizard pages report their step through the title, and each step highlights its panel.
		/// "1R" titles reset the form for that mode.
		/// </summary>
		void OnWizardTitleChanged (object sender, EventArgs e)
		{
			if (wizardBrowser.DocumentTitle == "VideoWizard - Index")
			{
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
				wizardModeTabs.SelectedTab = normalPage;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 1") {
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
				videoPanel.Visible = true;
				videoPanel.BackColor = Color.AliceBlue;
				ResetTabSelections();
				wizardModeTabs.SelectedTab = normalPage;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 1R") {
				ResetUiForMode("normal");
				videoPanel.Visible = true;
				videoPanel.BackColor = Color.AliceBlue;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 2") {
				videoPanel.BackColor = Color.Transparent;
				stepTwoPanel.BackColor = Color.AliceBlue;
				stepTwoPanel.Visible = true;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 3") {
				stepTwoPanel.BackColor = Color.Transparent;
				audioPanel.BackColor = Color.AliceBlue;
				audioPanel.Visible = true;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 4") {
				audioPanel.BackColor = Color.Transparent;
			}
			
			// The last step reads the chosen audio format and quality from the "af" and "aq" query
			// values. When a key is absent, "m4a" and "aac" are used.
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 5") {
				finalPanel.BackColor = Color.AliceBlue;
				finalPanel.Visible = true;
				wizardExtraButton.Visible=false;
				string paramString = wizardBrowser.Url.ToString();
				string[] paramParts = paramString.Split(new Char [] {'?'});
				string paramStr = paramParts[1];
				string[] paramsArray = paramStr.Split(new Char [] {'&'});
				string af = "m4a";
				string aq = "aac";
				for (int i = 0; i < paramsArray.Length; i++) {
				    string paramsNativeStr = paramsArray[i];
				    // Splits each pair on '=' so "af=mp3" gives key "af" and value "mp3".
				    string[] paramsNativeArray = paramsNativeStr.Split(new Char [] {'='});
				    if (paramsNativeArray[0] == "af") {
				        af = paramsNativeArray[1];
				    }
				    if (paramsNativeArray[0] == "aq") {
				        aq = paramsNativeArray[1];
				    }
				}
				ApplyAudioChoice(af, aq);
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Power - 1") {
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
				wizardModeTabs.SelectedTab = powerTab;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Power - 1R") {
				ResetUiForMode("power");
			}
		}

		void NavigateWizardBack (object sender, EventArgs e)
		{
			wizardBrowser.GoBack();
		}

		void NavigateWizardForward (object sender, EventArgs e)
		{
			wizardBrowser.GoForward();
		}

		void RefreshWizardBrowser (object sender, EventArgs e)
		{
			wizardBrowser.Refresh ();
		}
		
		void ShowWizardHelp (object sender, EventArgs e)
		{
			wizardModeTabs.SelectedTab = wizardHelpTab;
		}
		
		/// <summary>
		/// Hides the extra button on every mode change. Only the normal and power tabs reset and
		/// navigate. The help tab does neither.
		/// </summary>
		void OnWizardModeChanged (object sender, EventArgs e)
		{
			wizardExtraButton.Visible=false;
			
			if (wizardModeTabs.SelectedTab == normalPage)
			{
				ResetAndNavigate("normal");
			}
			
			
			if (wizardModeTabs.SelectedTab == powerTab)
			{
				ResetAndNavigate("power");
			}
		}
		
		/// <summary>
		/// Single file only. Choosing a file fills the name and path fields, sets the output folder
		/// to the default folder and selects the file in the converter. Cancelling changes nothing.
		/// </summary>
		void BrowseInputFile (object sender, EventArgs e)
		{
			OpenFileDialog inputDialog = new OpenFileDialog();
			inputDialog.Filter = "Media Files|*.m4a;*.mp3;*.wav;*.wma;*.mp4;*.m4v;*.avi;*.mpg;*.wmv;*.asf;*.vob;*.mov;*.mkv;*.flv;*.tivo;*.avs;"
			+ "|M4A Files|*.m4a"
			+ "|MP3 Files|*.mp3"
			+ "|WAV Files|*.wav"
			+ "|WMA Files|*.wma"
			+ "|MP4 Files|*.mp4;*.m4v;"
			+ "|AVI Files|*.avi"
			+ "|MPEG Files|*.mpg"
			+ "|WMV Files|*.wmv;*.asf;"
			+ "|VOB Files|*.vob"
			+ "|QuickTime Files|*.mov"
			+ "|MKV Files|*.mkv"
			+ "|FLV Files|*.flv"
			+ "|TivoToGo Files|*.tivo"
			+ "|AviSynth Files|*.avs"
			+ "|All Files|*.*";
			inputDialog.Title = "Select Audio or Video to Convert";
			inputDialog.Multiselect = false;
			
			if (inputDialog.ShowDialog() == DialogResult.OK) {
				inputPathLabel.Text = inputDialog.FileName;
				inputFileNameBox.Text = Path.GetFileName(inputDialog.FileName);
				outputPathBox.Text = defaultFolderBox.Text;
				baseNameBox.Text = Path.GetFileNameWithoutExtension(inputDialog.FileName);
				converter.ShowVideoInfo(inputDialog.FileName);
			}
		}
		
		/// <summary>
		/// Replaces the output path with its cleaned form each time this handler runs.
		/// </summary>
		void SanitizeOutputName (object sender, EventArgs e)
		{
			outputPathBox.Text = CleanPath(outputPathBox.Text);
		}
	}
}
