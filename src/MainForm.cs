/*
 * Main window of an audio and video converter that passes user actions to a ConversionController
 * and drives three embedded Gecko browsers. The constructor builds the controls, hooks the
 * browsers' title events, creates the controller with a reference to this form, loads the device
 * named by the first command-line argument and then loads settings. Embedded web pages steer the
 * window through their document titles: the title handlers show hidden browsers, switch tabs,
 * highlight wizard step panels, follow redirects and pass the chosen audio format to the form.
 * Toolbar handlers select a tab, clear every toolbar check and then check their own button. Queue
 * edits are applied to the list view and to the controller by index, so the two orders must stay
 * in step.
 */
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
		/// <summary>
		/// Created in the constructor with this form. The queue, folder, device and conversion
		/// handlers below all call into it.
		/// </summary>
		private Zalnetra.Core.ConversionController converter;

	            bool isEditorOpen = false;

	            /// <summary>
	            /// The first command-line argument without its leading character, or the empty
	            /// string when there are no arguments. It is passed to LoadDevice during
	            /// construction and to Start when the loaded page is shown.
	            /// </summary>
	            string startupArg;

		private ConverterState state;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl mainTabs;
		private System.Windows.Forms.TabPage convertPage;
		private System.Windows.Forms.TabControl convertTabs;
		private System.Windows.Forms.TabPage progressPage;
		private System.Windows.Forms.TabPage aboutPage;
		private System.Windows.Forms.CheckBox autoUpdateCheck;
		private System.Windows.Forms.Button aboutButton;
		private System.Windows.Forms.RichTextBox logBox;
		private System.Windows.Forms.GroupBox queueGroup;
		private System.Windows.Forms.ListView queueList;
		private System.Windows.Forms.ColumnHeader fileNameColumn;
		private System.Windows.Forms.CheckBox overwriteCheck;
		private System.Windows.Forms.Label bitrateCaption;
		private System.Windows.Forms.Label elapsedCaption;
		private System.Windows.Forms.Label remainingCaption;
		private System.Windows.Forms.Label sizeCaption;
		private System.Windows.Forms.ComboBox outputCombo;
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.GroupBox conversionGroup;
		private System.Windows.Forms.Label percentLabel;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label inputInfoLabel;
		private System.Windows.Forms.Button browseInputButton;
		private System.Windows.Forms.TabPage settingsTab;
		private System.Windows.Forms.TabControl settingsTabs;
		private System.Windows.Forms.TabPage devicesPage;
		private System.Windows.Forms.GroupBox deviceGroup;
		private System.Windows.Forms.TableLayoutPanel deviceLayout;
		private System.Windows.Forms.Label deviceLabel;
		private System.Windows.Forms.Label defaultProfileLabel;
		private System.Windows.Forms.ComboBox deviceCombo;
		private System.Windows.Forms.ComboBox defaultProfileCombo;
		private System.Windows.Forms.ComboBox outputFormatFolderCombo;
		private System.Windows.Forms.Label outputFormatFolderLabel;
		private System.Windows.Forms.Button deviceSaveButton;
		private System.Windows.Forms.Timer refreshTimer;
		private System.Windows.Forms.TabPage browserTab;
		private System.Windows.Forms.NotifyIcon trayIcon;
		private System.Windows.Forms.ContextMenuStrip trayMenu;
		private System.Windows.Forms.ToolStripMenuItem showMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStrip mainToolbar;
		private System.Windows.Forms.ToolStripButton homeButton;
		private System.Windows.Forms.ToolStripButton convertToolButton;
		private System.Windows.Forms.ToolStripButton settingsToolButton;
		private System.Windows.Forms.GroupBox versionGroup;
		private System.Windows.Forms.Label versionLabel;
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
		private System.Windows.Forms.Button normalConvertButton;
		private System.Windows.Forms.TableLayoutPanel normalLayout;
		private System.Windows.Forms.TextBox inputFileNameBox;
		private System.Windows.Forms.Label inputFileNameLabel;
		private System.Windows.Forms.Label inputPathLabel;
		private System.Windows.Forms.ToolStripButton helpToolButton;
		private System.Windows.Forms.GroupBox normalOutputGroup;
		private System.Windows.Forms.Button browseFileButton;
		private System.Windows.Forms.TableLayoutPanel normalOutputLayout;
		private System.Windows.Forms.Label normalFolderLabel;
		private System.Windows.Forms.TextBox downloadFolderBox;
		private System.Windows.Forms.CheckBox keepTempCheck;
		private System.Windows.Forms.Label volumeLabel;
		private System.Windows.Forms.CheckBox overwriteFilesCheck;
		private System.Windows.Forms.Button chooseOutputButton;
		private System.Windows.Forms.TextBox audioFolderBox;
		private System.Windows.Forms.Label audioFolderLabel;
		private System.Windows.Forms.ToolStripSeparator toolbarSeparator;
		private System.Windows.Forms.ToolStripButton downloaderToolButton;
		private System.Windows.Forms.TabPage downloadsPage;
		private System.Windows.Forms.Button openDownloadButton;
		private System.Windows.Forms.Button openDownloadFolderButton;
		private System.Windows.Forms.Button removeFinishedButton;
		private System.Windows.Forms.Button removeDownloadButton;
		private System.Windows.Forms.Button abortButton;
		private System.Windows.Forms.ListView downloadList;
		private System.Windows.Forms.ColumnHeader downloadFileColumn;
		private System.Windows.Forms.ColumnHeader downloadAddressColumn;
		private System.Windows.Forms.ColumnHeader downloadFolderColumn;
		private System.Windows.Forms.ColumnHeader downloadStatusColumn;
		private System.Windows.Forms.ColumnHeader downloadProgressColumn;
		private System.Windows.Forms.ColumnHeader downloadSizeColumn;
		private System.Windows.Forms.ColumnHeader downloadTypeColumn;
		private System.Windows.Forms.GroupBox foldersGroup;
		private System.Windows.Forms.GroupBox helpGroup;
		private System.Windows.Forms.Button closeHelpButton;
		private System.Windows.Forms.Label helpLabel;
		private System.Windows.Forms.TableLayoutPanel helpLayout;
		private System.Windows.Forms.TextBox baseNameBox;
		private System.Windows.Forms.Label baseNameLabel;
		private System.Windows.Forms.Button browseOutputButton;
		private System.Windows.Forms.TableLayoutPanel timesLayout;
		private System.Windows.Forms.TableLayoutPanel audioLayout;
		private System.Windows.Forms.Label stepThreeLabel;
		private System.Windows.Forms.TableLayoutPanel videoLayout;
		private System.Windows.Forms.TableLayoutPanel detailsLayout;
		private System.Windows.Forms.TableLayoutPanel frameLayout;
		private System.Windows.Forms.Label positionLabel;
		private System.Windows.Forms.Label elapsedLabel;
		private System.Windows.Forms.Label remainingLabel;
		private System.Windows.Forms.Label bitrateLabel;
		private System.Windows.Forms.Label frameCaption;
		private System.Windows.Forms.Label frameLabel;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.TableLayoutPanel effectsLayout;
		private System.Windows.Forms.CheckBox detailsCheck;
		private System.Windows.Forms.Panel stepOnePanel;
		private System.Windows.Forms.Panel stepThreePanel;
		private System.Windows.Forms.Label stepOneLabel;
		private System.Windows.Forms.Label stepTwoLabel;
		private System.Windows.Forms.Panel finalPanel;
		private System.Windows.Forms.Label finalLabel;
		private System.Windows.Forms.TabPage settingsOptionsPage;
		private System.Windows.Forms.GroupBox lengthGroup;
		private System.Windows.Forms.Button lengthSaveButton;
		private System.Windows.Forms.TableLayoutPanel lengthLayout;
		private System.Windows.Forms.TextBox lengthStartBox;
		private System.Windows.Forms.TextBox lengthBox;
		private System.Windows.Forms.Label lengthStartLabel;
		private System.Windows.Forms.Label lengthLabel;
		private System.Windows.Forms.CheckBox limitLengthCheck;
		private System.Windows.Forms.GroupBox profilesGroup;
		private System.Windows.Forms.Button profileAddButton;
		private System.Windows.Forms.Button profileEditButton;
		private System.Windows.Forms.Button profileDeleteButton;
		private System.Windows.Forms.TableLayoutPanel profileLayout;
		private System.Windows.Forms.Label profileDeviceLabel;
		private System.Windows.Forms.Label profileNameLabel;
		private System.Windows.Forms.ComboBox profileDeviceCombo;
		private System.Windows.Forms.ComboBox profileCombo;
		private System.Windows.Forms.Button profileSaveButton;
		private System.Windows.Forms.TabPage powerPage;
		private System.Windows.Forms.TableLayoutPanel powerLayout;
		private System.Windows.Forms.Label powerDeviceLabel;
		private System.Windows.Forms.Label powerProfileLabel;
		private System.Windows.Forms.ComboBox powerDeviceCombo;
		private System.Windows.Forms.ComboBox powerProfileCombo;
		private System.Windows.Forms.Panel stepTwoPanel;
		private System.Windows.Forms.TableLayoutPanel powerButtonsLayout;
		private System.Windows.Forms.Label powerOutputLabel;
		private System.Windows.Forms.Label powerFileLabel;
		private System.Windows.Forms.Button powerBrowseButton;
		private System.Windows.Forms.TextBox outputPathBox;
		private System.Windows.Forms.Button powerConvertButton;
		private System.Windows.Forms.TabPage advancedTab;
		private System.Windows.Forms.GroupBox wizardSettingsGroup;
		private System.Windows.Forms.GroupBox codecsGroup;
		private System.Windows.Forms.TableLayoutPanel codecsLayout;
		private System.Windows.Forms.GroupBox downloadsGroup;
		private System.Windows.Forms.CheckBox artworkCheck;
		private System.Windows.Forms.Label wizardModeLabel;
		private System.Windows.Forms.ComboBox wizardModeCombo;
		private System.Windows.Forms.ToolStrip wizardToolbar;
		private System.Windows.Forms.ToolStripButton wizardHomeButton;
		private System.Windows.Forms.ToolStripButton wizardNormalButton;
		private System.Windows.Forms.ToolStripButton wizardPowerButton;
		private System.Windows.Forms.ToolStripButton wizardHelpButton;
		private System.Windows.Forms.Button wizardForwardButton;
		private System.Windows.Forms.Label wizardStatusLabel;
		private System.Windows.Forms.ComboBox wizardStepsCombo;
		private System.Windows.Forms.TabPage loadingTab;
		private System.Windows.Forms.ToolStripLabel statusToolLabel;
		private System.Windows.Forms.Label loadingLabel;
		private System.Windows.Forms.Label loadingStatusLabel;
		private System.Windows.Forms.Label loadingDetailLabel;
		private System.Windows.Forms.TextBox powerFileBox;
		private System.Windows.Forms.TextBox powerFolderBox;
		private System.Windows.Forms.TextBox powerNameBox;
		private System.Windows.Forms.Button cancelDownloadButton;
		private System.Windows.Forms.Button powerQueueButton;
		private System.Windows.Forms.Button powerAddFilesButton;
		private System.Windows.Forms.Button copyLogButton;
		private System.Windows.Forms.Button clearLogButton;
		private System.Windows.Forms.TabPage wizardHelpTab;
		private System.Windows.Forms.TableLayoutPanel wizardHelpLayout;
		private System.Windows.Forms.Label helpFormatLabel;
		private System.Windows.Forms.ComboBox helpFormatCombo;
		private System.Windows.Forms.Label helpQualityLabel;
		private System.Windows.Forms.ComboBox helpQualityCombo;
		private System.Windows.Forms.ToolStripButton wizardRefreshButton;
		private System.Windows.Forms.Button wizardBackButton;
		private System.Windows.Forms.GroupBox outputFolderGroup;
		private System.Windows.Forms.Button outputFolderSaveButton;
		private System.Windows.Forms.Label outputFolderLabel;
		private System.Windows.Forms.TextBox outputFolderBox;
		private System.Windows.Forms.TableLayoutPanel commandLayout;
		private System.Windows.Forms.Label commandLabel;
		private System.Windows.Forms.ComboBox commandCombo;
		private System.Windows.Forms.TabPage fileManagerTab;
		private System.Windows.Forms.Button copyToDeviceButton;
		private System.Windows.Forms.Button deleteFilesButton;
		private System.Windows.Forms.Button copyToPcButton;
		private System.Windows.Forms.Button moveToDeviceButton;
		private System.Windows.Forms.Button moveToPcButton;
		private System.Windows.Forms.ListView deviceList;
		private System.Windows.Forms.Button openFileButton;
		private System.Windows.Forms.ListView pcList;
		private System.Windows.Forms.ColumnHeader pcNameColumn;
		private System.Windows.Forms.ColumnHeader pcInfoColumn;
		private System.Windows.Forms.ColumnHeader pcStatusColumn;
		private System.Windows.Forms.ColumnHeader pcPathColumn;
		private System.Windows.Forms.ColumnHeader pcDateColumn;
		private System.Windows.Forms.ColumnHeader pcTypeColumn;
		private System.Windows.Forms.GroupBox fileManagerGroup;
		private System.Windows.Forms.Button renameButton;
		private System.Windows.Forms.TextBox renameBox;
		private System.Windows.Forms.Label renameLabel;
		private System.Windows.Forms.Button pcFolderButton;
		private System.Windows.Forms.TextBox pcFolderBox;
		private System.Windows.Forms.Button deviceFolderButton;
		private System.Windows.Forms.Label deviceFolderLabel;
		private System.Windows.Forms.TextBox deviceFolderBox;
		private System.Windows.Forms.ToolStripButton fileManagerToolButton;
		private System.Windows.Forms.Label selectedIndexLabel;
		private System.Windows.Forms.Label selectedSideLabel;
		private System.Windows.Forms.TextBox resultPathBox;
		private System.Windows.Forms.GroupBox trayGroup;
		private System.Windows.Forms.CheckBox minimizeToTrayCheck;
		private GeckoWebBrowser mainBrowser;
		private GeckoWebBrowser wizardBrowser;
		private GeckoWebBrowser loadingBrowser;
		
		public MainForm (string[] args)
		{
			try
			{
			// Must run first, because it creates the browsers and other controls.
			// WireBrowserEvents subscribes to those browsers, so calling it earlier would find the
			// browser fields still null.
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
				// Drops the first character, so an argument such as "-abc" becomes "abc". This is
				// the same form LaunchDownloaderApp produces when it passes "-" followed by the
				// version.
				startupArg = args [0].Substring (1, args [0].Length - 1);
			}

			// Created only after the controls exist, since the controller is handed this form.
			converter = new Zalnetra.Core.ConversionController (this);

			converter.LoadDevice (startupArg);

			isEditorOpen = false;

			LoadSettings ();
		}
		catch (FileNotFoundException fnf)
		{
			// Failures are reported with code 0 and not rethrown, so the form is still constructed
			// when loading the device or the settings fails. A missing file is reported under its
			// own label, and any other exception is reported under the general one.
			ReportError(0, "FileNotFoundException", fnf);
		}
		catch (Exception e)
		{
			ReportError(0, "Exception", e);
		}
		}

		/// <summary>
		/// Without these subscriptions, title changes from the pages would have no effect on the
		/// form, and the main and wizard browsers would stay hidden. The main browser's Navigating
		/// event goes to OnMainNavigating.
		/// </summary>
		public void WireBrowserEvents ()
		{
			this.mainBrowser.DocumentTitleChanged += new System.EventHandler(this.OnMainTitleChanged);
			this.wizardBrowser.DocumentTitleChanged += new System.EventHandler(this.OnWizardTitleChanged);
			this.loadingBrowser.DocumentTitleChanged += new System.EventHandler(this.OnLoadingTitleChanged);
			this.mainBrowser.Navigating += this.OnMainNavigating;
		}

		/// <summary>
		/// The main browser is hidden until its page reports the "Zenromex Converter" title (see
		/// OnMainTitleChanged), so the user does not see a half-loaded page.
		/// </summary>
		void ShowLoadedPage (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = loadingTab;
			mainTabs.SelectedTab = browserTab;
			mainBrowser.Visible = false;
			// Start receives the same startup argument that LoadDevice was given in the
			// constructor.
			Start (startupArg);
		}

		/// <summary>
		/// Passes the form's top, left, width and height, plus the width of the queue's file-name
		/// column. Errors are reported with code 1 and swallowed. e.Cancel is never set, so a
		/// failure here does not cancel the event.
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

		void MinimizeToTray (object sender, System.EventArgs e)
		{
			// Both conditions are required. With the tray option off, or with any window state
			// other than Minimized, the form is left as it is.
			if ((minimizeToTrayCheck.Checked) && (this.WindowState == FormWindowState.Minimized))
			{
				// The tray icon is made visible before the form hides, so the hidden window still
				// has an entry point in the tray.
				trayIcon.Visible = true;
				this.Hide ();
			}
		}

		/// <summary>
		/// Each tab handler follows the same pattern: select the tab, clear the five toolbar
		/// checks, then check its own button.
		/// </summary>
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
		/// Copies the audio and device folders into the file manager's fields. The converter is only
		/// told about a folder when its text is non-empty.
		/// </summary>
		void ShowFileManagerTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = fileManagerTab;
			ClearToolbarChecks ();
			fileManagerToolButton.Checked = true;
			
			// Overwrites whatever was typed into the file manager's folder boxes each time this
			// tab is shown. The PC side takes the audio folder and the device side takes the
			// output folder.
			pcFolderBox.Text = audioFolderBox.Text;
			if (pcFolderBox.Text != "") {
				converter.LoadSourceFolder (pcFolderBox.Text);
			}
			
			deviceFolderBox.Text = outputFolderBox.Text;
			if (deviceFolderBox.Text != "") {
				converter.LoadTargetFolder (deviceFolderBox.Text);
			}
			
		}

		void ShowSettingsTab (object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = settingsTab;
			ClearToolbarChecks ();
			settingsToolButton.Checked = true;
		}
		
		void ShowHelp (object sender, System.EventArgs e)
		{
			// The help panel is made visible even while the browser itself is still hidden.
			helpGroup.Visible = true;
			
			mainTabs.SelectedTab = browserTab;

			ClearToolbarChecks ();
			helpToolButton.Checked = true;
			
			// Navigates only when the browser is already shown and is not on a help page, so
			// repeated clicks do not reload help. The address carries this version and the query
			// string from GetQueryString.
			if ((mainBrowser.Visible) && (!mainBrowser.Url.ToString().Contains("/help/"))) {
				mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/help/index.php" + GetQueryString());
			}
		}
		
		/// <summary>
		/// Unchecks all five toolbar buttons. Each caller then checks the one button that matches
		/// the tab it selected.
		/// </summary>
		void ClearToolbarChecks ()
		{
			homeButton.Checked = false;
			convertToolButton.Checked = false;
			fileManagerToolButton.Checked = false;
			settingsToolButton.Checked = false;
			helpToolButton.Checked = false;
		}

		void OpenDonatePage (object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the donation page through Process.Start rather than in the embedded browser.
			Process.Start("http://www.projectsite.example/converter/donate/");
		}

		/// <summary>
		/// Titles are compared exactly and are case-sensitive, and a title that matches none of the
		/// checks changes nothing. The two redirect prefixes differ at the ninth character, so a
		/// title can trigger at most one of those two branches.
		/// </summary>
		void OnMainTitleChanged (object sender, System.EventArgs e)
		{
			// This title marks a finished load. Only then are both the main and the wizard
			// browsers shown and docked to fill their tabs.
			if (mainBrowser.DocumentTitle == "Zenromex Converter")
			{
				mainBrowser.Visible = true;
				mainBrowser.Dock = DockStyle.Fill;
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
			}
			
			// Lets a page send the user to the wizard. It works like ShowConvertTab, but also
			// selects the wizard sub-tab.
			if (mainBrowser.DocumentTitle == "Go:ConvertAudioFile")
			{
				mainTabs.SelectedTab = convertPage;
				convertTabs.SelectedTab = wizardPage;
				ClearToolbarChecks ();
				convertToolButton.Checked = true;
			}
			
			if (mainBrowser.DocumentTitle.StartsWith("Redirect:")) {
			   // "Redirect:" is 9 characters long, so a title of "Redirect:abc" makes the embedded
			   // browser navigate to "abc". This branch does not check the scheme.
			   string url = mainBrowser.DocumentTitle.Substring(9);
			   mainBrowser.Navigate(url);
			}
			
			if (mainBrowser.DocumentTitle.StartsWith("RedirectEx:")) {
			   // "RedirectEx:" is 11 characters long, and the remainder is opened outside the
			   // embedded browser. It is opened only when it parses as an absolute http or https
			   // URI, so other schemes and relative text are ignored.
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
			// GetDirectoryName strips the executable's file name from the path. The downloader's
			// folder name is then appended with a backslash.
			string ExeDir = System.IO.Path.GetDirectoryName(GetExecutablePath()) + "\\Downloader App";
			
			ExeDir = ExeDir.Replace("EvteNor", "Torneto");
			
			string ExeName = "DownloaderApp.exe";
			
			WriteLog("EXEC: " + ExeDir + "\\" + ExeName);
			
			// Windows accepts both path separators, so this check refers to the same file as the
			// backslash form logged above.
			if (File.Exists(ExeDir + "/" + ExeName))
			{
	  			Process downloader = new Process ();
                downloader.StartInfo.FileName = ExeName;
                downloader.StartInfo.WorkingDirectory = ExeDir;
                downloader.StartInfo.Arguments = "-" + GetVersion();
                
                try
                {
                    // If the start fails, a warning box is shown instead of letting the exception
                    // propagate.
                    downloader.Start();
                }
                catch(Exception)
                {
                	string caption = "Downloader App Won't Run";
                	string message = "The Downloader App was found but could not be run.\nPlease try reinstalling the Downloader App.\n";
                 	MessageBoxButtons buttons = MessageBoxButtons.OK;
				 	MessageBox.Show(message, caption, buttons, MessageBoxIcon.Warning);
                }
                // Disposing releases only the Process object's resources. A downloader that
                // started keeps running.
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
		
		void OpenStartPage (object sender, EventArgs e)
		{
			// The help button's check state decides which page this button loads, so it returns to
			// help while help is the active section and to the start page otherwise.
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
		/// The pairs keep the queue group's bottom edge fixed at 643. With the details shown: 169 +
		/// 12 = 181, and 181 + 462 = 643. With them hidden: 117 + 12 = 129, and 129 + 514 = 643.
		/// Change the heights as a pair.
		/// </summary>
		void ToggleDetails (object sender, EventArgs e)
		{
			if (detailsCheck.Checked)
			{
				conversionGroup.Size = new Size (conversionGroup.Size.Width, 169);
				queueGroup.Location = new Point (queueGroup.Location.X, 181);
				// Uses the conversion group's width so both groups stay the same width.
				queueGroup.Size = new Size (conversionGroup.Size.Width, 462);
				// The times, details and frame tables are shown and hidden together with the
				// resize.
				timesLayout.Visible = true;
				detailsLayout.Visible = true;
				frameLayout.Visible = true;
			}
			else
			{
				conversionGroup.Size = new Size (conversionGroup.Size.Width, 117);
				queueGroup.Location = new Point (queueGroup.Location.X, 129);
				queueGroup.Size = new Size (conversionGroup.Size.Width, 514);
				timesLayout.Visible = false;
				detailsLayout.Visible = false;
				frameLayout.Visible = false;
			}
		}
		
		void OutputChanged (object sender, EventArgs e)
		{
			// Passes the combo box's current text, not its index, to the controller.
			converter.SetConversionOutput(outputCombo.Text);
		}

		
		/// <summary>
		/// With no selection Remove, Move Up and Move Down are all disabled.
		/// </summary>
		void UpdateQueueButtons (object sender, EventArgs e)
		{
			if (queueList.SelectedItems.Count == 0)
			{
				removeButton.Enabled = false;
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = false;
				return;
			}
			
			removeButton.Enabled = true;
			
			// Moving needs at least two items and a single selection. With several items selected,
			// only Remove stays enabled.
			if (queueList.Items.Count < 2  || queueList.SelectedIndices.Count > 1)
			{
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = false;
				return;
			}
			
			// For example, with three items, index 0 allows only moving down, index 2 allows only
			// moving up, and index 1 allows both.
			if (queueList.SelectedIndices[0] == 0)
			{
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = true;
				return;
			}
			
			if (queueList.SelectedIndices[0] == queueList.Items.Count - 1)
			{
				moveUpButton.Enabled = true;
				moveDownButton.Enabled = false;
				return;
			}
			
			moveUpButton.Enabled = true;
			moveDownButton.Enabled = true;
		}
		

		void MoveItemUp (object sender, EventArgs e)
		{
			// UpdateQueueButtons disables this button for the first item and for multiple
			// selections, so exactly one item above the selected one is present here.
			int index = queueList.SelectedIndices[0];
			
			ListViewItem item = queueList.Items [index];
			
			// Removes the item and reinserts it one place earlier, so the item at index 2 moves to
			// 1 and the old item at 1 shifts to 2. The controller receives the original index, 2.
			queueList.Items.RemoveAt (index);
			
			queueList.Items.Insert (index - 1, item);
			
			converter.MoveEntryUp(index);
		}

		
		void MoveItemDown (object sender, EventArgs e)
		{
			int index = queueList.SelectedIndices[0];
			
			ListViewItem item = queueList.Items [index];
			
			queueList.Items.RemoveAt (index);
			
			// Mirrors MoveItemUp: the item at index 1 moves to 2, and MoveEntryDown receives the
			// original index, 1. UpdateQueueButtons disables this button for the last item.
			queueList.Items.Insert (index + 1, item);
			
			converter.MoveEntryDown(index);
		}

		
		void RemoveSelectedItems (object sender, EventArgs e)
		{
			// Works from the last selected item backwards. Each round tells the controller the
			// index before the list item is removed, so the indices of the remaining selected
			// items stay valid. For example, with items 1 and 3 selected, entry 3 is removed
			// first, then entry 1.
			while (queueList.SelectedItems.Count > 0) {
				converter.RemoveEntry(queueList.SelectedIndices [queueList.SelectedItems.Count - 1]);
				
				queueList.Items.Remove(queueList.SelectedItems [queueList.SelectedItems.Count - 1]);
			}
			
			// Once the selection is empty, this leaves Remove, Move Up and Move Down all disabled.
			UpdateQueueButtons (sender, e);
		}

		void NavigateWizardMode(object sender, System.EventArgs e)
		{
			// Does nothing unless the wizard sub-tab is showing.
			if (convertTabs.SelectedTab == wizardPage)
			{
				if ((wizardModeCombo.Text == "Normal") || (wizardModeCombo.Text == "Power")) {
					// Navigates only when the wizard browser is hidden or still blank, so a page
					// already in use is not restarted. The mode text is lowercased into the path,
					// so "Power" loads the first page of the power wizard.
					if ((wizardBrowser.Visible == false) || (wizardBrowser.Url.ToString() == "about:blank")) {
						wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/" + wizardModeCombo.Text.ToLower() + "/1.php" + GetQueryString());
					}
					
					if (wizardModeCombo.Text == "Normal") {
						wizardModeTabs.SelectedTab = normalPage;
					}
					
					if (wizardModeCombo.Text == "Power") {
						wizardModeTabs.SelectedTab = powerPage;
					}
				} else {
					// Any mode other than Normal or Power loads the wizard's index page, under the
					// same hidden-or-blank condition.
					if ((wizardBrowser.Visible == false) || (wizardBrowser.Url.ToString() == "about:blank")) {
						wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/index.php" + GetQueryString());
					}
				}
			}
		}
		
		void ShowPowerWizard (object sender, EventArgs e)
		{
			// Only a blank browser is navigated. The switch to the power tab below happens either
			// way.
			if (wizardBrowser.Url.ToString() == "about:blank") {
				wizardBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/videowizard/power/1.php" + GetQueryString());
			}
			
			wizardModeTabs.SelectedTab = powerPage;
		}
		
		void OnWizardTitleChanged (object sender, EventArgs e)
		{
			// As with the main browser, the wizard browser is revealed only when one of its known
			// titles arrives. Titles are compared exactly, and a title that matches none of the
			// checks changes nothing.
			if (wizardBrowser.DocumentTitle == "VideoWizard - Index")
			{
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
				wizardModeTabs.SelectedTab = normalPage;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 1") {
				wizardBrowser.Visible = true;
				wizardBrowser.Dock = DockStyle.Fill;
				// Step one is shown and highlighted. Each later step moves the highlight forward
				// by clearing the previous panel's colour.
				stepOnePanel.Visible = true;
				stepOnePanel.BackColor = Color.AliceBlue;
				ResetTabSelections();
				wizardModeTabs.SelectedTab = normalPage;
			}
			
			// The "1R" titles reset the form for their mode. For normal mode, step one is shown
			// and highlighted again afterwards.
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 1R") {
				ResetUiForMode("normal");
				stepOnePanel.Visible = true;
				stepOnePanel.BackColor = Color.AliceBlue;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 2") {
				stepOnePanel.BackColor = Color.Transparent;
				stepTwoPanel.BackColor = Color.AliceBlue;
				stepTwoPanel.Visible = true;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 3") {
				stepTwoPanel.BackColor = Color.Transparent;
				stepThreePanel.BackColor = Color.AliceBlue;
				stepThreePanel.Visible = true;
			}
			
			// Step four only removes the highlight from step three. No panel is highlighted again
			// until step five shows the final panel.
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 4") {
				stepThreePanel.BackColor = Color.Transparent;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Normal - 5") {
				finalPanel.BackColor = Color.AliceBlue;
				finalPanel.Visible = true;
				wizardRefreshButton.Visible=false;
				// The chosen format is read from the query part of the page address. For example,
				// "?af=mp3&aq=x" splits into "af=mp3" and "aq=x", which gives af "mp3" and aq "x".
				// Keys other than af and aq are ignored, and a missing key keeps its default of
				// "m4a" or "aac".
				string paramString = wizardBrowser.Url.ToString();
				string[] paramParts = paramString.Split(new Char [] {'?'});
				string paramStr = paramParts[1];
				string[] paramsArray = paramStr.Split(new Char [] {'&'});
				string af = "m4a";
				string aq = "aac";
				for (int i = 0; i < paramsArray.Length; i++) {
				    string paramsNativeStr = paramsArray[i];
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
				wizardModeTabs.SelectedTab = powerPage;
			}
			
			if (wizardBrowser.DocumentTitle == "VideoWizard - Power - 1R") {
				// Unlike the normal branch, the power reset does not touch the step panels.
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
		/// Hides the refresh button on every mode change. Only the normal and power tabs reset and
		/// navigate. The help tab does neither.
		/// </summary>
		void OnWizardModeChanged (object sender, EventArgs e)
		{
			wizardRefreshButton.Visible=false;
			
			if (wizardModeTabs.SelectedTab == normalPage)
			{
				ResetAndNavigate("normal");
			}
			
			
			if (wizardModeTabs.SelectedTab == powerPage)
			{
				ResetAndNavigate("power");
			}
		}
		
		/// <summary>
		/// Single file only. Choosing a file fills the name and path fields, sets the output folder
		/// to the audio folder and shows the file's information in the wizard. Cancelling changes nothing.
		/// </summary>
		void BrowseInputFile (object sender, EventArgs e)
		{
			OpenFileDialog inputDialog = new OpenFileDialog();
			// The filter is a series of description|pattern pairs, with patterns inside a pair
			// separated by semicolons. The first pair, covering all media types, is selected by
			// default.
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
				// The output goes to the audio folder by default. The base name is the file name
				// without its extension, so "clip.avi" gives "clip".
				outputPathBox.Text = audioFolderBox.Text;
				baseNameBox.Text = Path.GetFileNameWithoutExtension(inputDialog.FileName);
				converter.ShowVideoInfo(inputDialog.FileName);
			}
		}
		
		void NormalizeWizardFolder (object sender, EventArgs e)
		{
			// Replaces the typed folder with the result of CleanPath.
			outputPathBox.Text = CleanPath(outputPathBox.Text);
		}
	}
}
