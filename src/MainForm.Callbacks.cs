/*
 * Connects the form's controls to a shared converter object in both directions. Button, menu and
 * combo handlers read control values, pass them to converter calls for conversion, the queue,
 * downloads, the file manager, profiles and settings, and then switch tabs or send the wizard
 * browser to a new page through ResetAndNavigate. The public callback methods let the converter
 * fill combos and lists, update progress labels and download rows, and run file operations whose
 * failures go to the log. Rows in downloadList, pcList and deviceList are matched to the
 * converter's records by their ListView index, so every removal must shift both sides alike. A
 * single isEditorOpen flag allows only one LibraryStore profile window at a time.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Gecko;
using Skybound.Gecko;


namespace Zalnetra
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        
        
        /// <summary>
        /// Submits the normal wizard. It converts the file in inputPathLabel for the device in
        /// deviceCombo with the fixed "VideoWizard" profile, which is the profile ApplyAudioChoice
        /// writes into. ConvertFile must run before ResetAndNavigate("normal"), because that call
        /// empties the label and boxes it reads; in the other order the converter would get empty
        /// strings.
        /// </summary>
        private void SubmitWizardClick(object sender, System.EventArgs e)
        {
            converter.ConvertFile(inputPathLabel.Text, deviceCombo.Text, "VideoWizard", baseNameBox.Text, outputPathBox.Text);
            BeginConversion("CN");
            ResetAndNavigate("normal");
        }

        /// <summary>
        /// The null guard skips loading while converter is unset. OnEditorClosed calls this with
        /// null arguments only after checking that the combo has a selection, because
        /// SelectedItem.ToString() would throw without one.
        /// </summary>
        private void OnPowerDeviceSelected(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                powerProfileCombo.Items.Clear();
                // The chosen device's profiles are loaded into the power profile combo after it is
                // cleared, so the list never mixes devices.
                converter.LoadPowerProfiles(powerDeviceCombo.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Picks one source file for power mode and fills the three power boxes before moving the
        /// wizard to power step 2. For example, picking "C:\Media\clip.avi" sets the file box to
        /// that path and the name box to "clip".
        /// </summary>
        private void BrowseSourceFile(object sender, System.EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = GetInputFileFilter();
            fileDialog.Title = "Select Audio or Video to Convert";
            fileDialog.Multiselect = false;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                powerFileBox.Text = fileDialog.FileName;
                // The output folder starts from audioFolderBox, the same box that SetOutputName
                // fills and UpdateSettings saves.
                powerFolderBox.Text = audioFolderBox.Text;
                powerNameBox.Text = Path.GetFileNameWithoutExtension(fileDialog.FileName);
                wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/power/2.php" + GetWizardQuery());
            }
        }

        /// <summary>
        /// Reuses CleanPath, so " D:\Out\ " becomes "D:\Out" when the box is left.
        /// </summary>
        private void NormalizeOutputFolder(object sender, System.EventArgs e)
        {
            powerFolderBox.Text = CleanPath(powerFolderBox.Text);
        }

        /// <summary>
        /// With multiple selection on, one chosen file is queued through QueueFile and two or more
        /// through QueueFiles. After that, the progress page is shown and the power boxes are
        /// reset.
        /// </summary>
        private void BrowseSourceFiles(object sender, System.EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = GetInputFileFilter();
            fileDialog.Title = "Select Videos to Convert";
            fileDialog.Multiselect = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                string[] fileNames = fileDialog.FileNames;
                if (fileNames.Length == 1)
                {
                    // With exactly one file chosen, FileName is that file, the same as
                    // FileNames[0].
                    converter.QueueFile(fileDialog.FileName);
                }
                else
                {
                    converter.QueueFiles(fileDialog.FileNames);
                }
                
                BeginConversion("CPOC");
                ResetAndNavigate("power");
                // When the wizard page is blank after navigation, the progress tab is shown instead
                // so the user still sees the conversion.
                if (wizardBrowser.Url.ToString() == "about:blank") { convertTabs.SelectedTab = progressPage; }
            }
        }
        
        /// <summary>
        /// Adds the power-mode file to the converter's queue together with its device, profile,
        /// output name and folder. The following ResetAndNavigate("power") clears the file, folder
        /// and name boxes, so the next file starts with empty fields.
        /// </summary>
        private void QueuePowerConversion(object sender, System.EventArgs e)
        {
            // The power file box empty means no single file was picked, so there is nothing to add
            // to the queue.
            if (powerFileBox.Text == "")
            {
                // ShowError logs the code and shows it in an error box; with empty text and no
                // exception the message is just "Error " and the code.
                ShowError(2222, "", null);
                return;
            }
            converter.AddToQueue(powerFileBox.Text, powerDeviceCombo.Text, powerProfileCombo.Text, powerNameBox.Text, powerFolderBox.Text);
            BeginConversion("CPQ");
            ResetAndNavigate("power");
        }

        /// <summary>
        /// Picks one of two paths. When the power file box is empty the queue is converted, or an
        /// error is shown if queueList has no rows. Otherwise the chosen single file is converted
        /// and the queue is left as it is. For example, an empty box with three queued rows calls
        /// ConvertQueue, while a filled box calls ConvertFile even when rows are queued.
        /// </summary>
        private void StartConversion(object sender, System.EventArgs e)
        {
            if (powerFileBox.Text == "")
            {
                if (queueList.Items.Count == 0)
                {
                    ShowError(2223, "", null);
                    return;
                }
                // The queue path returns on its own, so the single-file code below runs only when
                // powerFileBox has text.
                converter.ConvertQueue();
                BeginConversion("CPCQ");
                ResetAndNavigate("power");
                if (wizardBrowser.Url.ToString() == "about:blank") { convertTabs.SelectedTab = progressPage; }
                return;
            }
            // The power boxes are read here, before ResetAndNavigate("power") clears them.
            converter.ConvertFile(powerFileBox.Text, powerDeviceCombo.Text, powerProfileCombo.Text, powerNameBox.Text, powerFolderBox.Text);
            BeginConversion("CPC");
            ResetAndNavigate("power");
            if (wizardBrowser.Url.ToString() == "about:blank") { convertTabs.SelectedTab = progressPage; }
        }

        private void ShowNormalWizard(object sender, System.EventArgs e)
        {
            wizardModeTabs.SelectedTab = normalPage;
        }
        
        /// <summary>
        /// Opens the selected download only when its percentage column reads "100%". By
        /// AddDownload's column order that is sub-item 4, and sub-item 0 is the file name. The name
        /// is started with downloadFolderBox as the working directory.
        /// </summary>
        private void OpenDownloadedFile(object sender, System.EventArgs e)
        {
            // An empty list returns at once, and a selection of zero or several rows does nothing.
            if (downloadList.Items.Count == 0) { return; }
            if (downloadList.SelectedItems.Count == 1)
            {
                if (downloadList.SelectedItems[0].SubItems[4].Text == "100%")
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.FileName = downloadList.SelectedItems[0].SubItems[0].Text;
                    process.StartInfo.WorkingDirectory = downloadFolderBox.Text;
                    try
                    {
                        process.Start();
                    }
                    catch (Exception)
                    {
                        // A file that fails to start, for example one with no associated program,
                        // is ignored without a message.
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("The selected file is still being downloaded.", "Cannot Open File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes one selected download row together with the converter's record at the same
        /// index. A row counts as removable when its percentage is "100%", its status is anything
        /// but "Downloading..." (for example "Cancelled" after CancelDownloadItem), or its
        /// percentage is empty.
        /// </summary>
        private void RemoveDownloadItem(object sender, System.EventArgs e)
        {
            if (downloadList.Items.Count == 0) { return; }
            if (downloadList.SelectedItems.Count == 1)
            {
                if (downloadList.SelectedItems[0].SubItems[4].Text == "100%" || downloadList.SelectedItems[0].SubItems[3].Text != "Downloading..." || downloadList.SelectedItems[0].SubItems[4].Text == "")
                {
                    int index;
                    try
                    {
                        // The index is read before Remove, because afterwards the removed item is
                        // no longer in the list and SelectedItems no longer holds it.
                        index = downloadList.SelectedItems[0].Index;
                        downloadList.Items.Remove(downloadList.SelectedItems[0]);
                        converter.RemoveDownload(index);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("The file could not be removed from the list. Please try re-selecting it and performing the operation again.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Repaints the list so the removed row disappears at once.
                    downloadList.Invalidate();
                    return;
                }
                else
                {
                    MessageBox.Show("Download must be complete before removing a file from the list.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Cancels the selected download unless it already shows "100%". Writing "Cancelled" into
        /// the status column also makes the row pass the removal test in RemoveDownloadItem and
        /// RemoveFinishedDownloads, since its status is no longer "Downloading...".
        /// </summary>
        private void CancelDownloadItem(object sender, System.EventArgs e)
        {
            if (downloadList.Items.Count == 0) { return; }
            if (downloadList.SelectedItems.Count == 1)
            {
                if (downloadList.SelectedItems[0].SubItems[4].Text == "100%")
                {
                    MessageBox.Show("File has already completed downloading.", "Audioro", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    int index = downloadList.SelectedItems[0].Index;
                    downloadList.SelectedItems[0].SubItems[3].Text = "Cancelled";
                    converter.CancelDownload(index);
                }
            }
        }

        /// <summary>
        /// Starting the folder path opens it in the shell; any exception, such as one from an empty
        /// or missing folder, is ignored.
        /// </summary>
        private void OpenDownloadFolder(object sender, System.EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(downloadFolderBox.Text);
            }
            catch (Exception)
            {
                return;
            }
        }
        
        private void RemoveFinishedDownloads(object sender, System.EventArgs e)
        {
            // The rows are visited from the last one up, so a removal leaves the indices of the
            // rows still to visit unchanged; the list index and the converter index stay in step.
            int count = downloadList.Items.Count;
            if (count == 0) { return; }
            for (int i = count - 1; i >= 0; i--)
            {
                // Uses the same removal test as RemoveDownloadItem. For example, with rows
                // ("100%", "Done"), ("40%", "Downloading..."), ("40%", "Cancelled"), rows 2 and 0
                // are removed in that order. The converter then gets RemoveDownload(2) and
                // RemoveDownload(0), and the middle row stays.
                if (downloadList.Items[i].SubItems[4].Text == "100%" || downloadList.Items[i].SubItems[3].Text != "Downloading..." || downloadList.Items[i].SubItems[4].Text == "")
                {
                    downloadList.Items.RemoveAt(i);
                    converter.RemoveDownload(i);
                }
            }
            downloadList.Invalidate();
        }

        /// <summary>
        /// Copies the log without its lines that start with "frame=". Each kept line ends with
        /// Environment.NewLine, so the "\n" endings written by WriteLog come out as the platform's
        /// line ending; on Windows, "Start\nframe= 10\nDone\n" is copied as "Start\r\nDone\r\n".
        /// </summary>
        private void CopyLogToClipboard(object sender, System.EventArgs e)
        {
            if (logBox.Text == "") { return; }
            string copiedText = "";
            string line = "";
            using (StringReader reader = new StringReader(logBox.Text))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    if (!line.StartsWith("frame="))
                    {
                        copiedText += line + Environment.NewLine;
                    }
                }
            }
            // A log made only of "frame=" lines leaves nothing to copy.
            if (copiedText == "") { return; }
            // Clipboard.SetText rejects an empty string, so it is reached only when some line was
            // kept.
            Clipboard.SetText(copiedText);
        }

        private void ClearLog(object sender, System.EventArgs e)
        {
            logBox.Clear();
        }

        /// <summary>
        /// Cleans the typed folder and loads its files into pcList. Text that is empty after
        /// cleaning, such as "   ", loads nothing.
        /// </summary>
        private void SubmitSourcePath(object sender, System.EventArgs e)
        {
            pcFolderBox.Text = CleanPath(pcFolderBox.Text);
            if (pcFolderBox.Text != "") { converter.LoadSourceFolder(pcFolderBox.Text); }
        }

        /// <summary>
        /// Works like SubmitSourcePath, but for the device folder and deviceList.
        /// </summary>
        private void SubmitTargetPath(object sender, System.EventArgs e)
        {
            deviceFolderBox.Text = CleanPath(deviceFolderBox.Text);
            if (deviceFolderBox.Text != "") { converter.LoadTargetFolder(deviceFolderBox.Text); }
        }

        /// <summary>
        /// Records a single PC selection for ApplySelectedFileChange: the side in
        /// selectedSideLabel, the row index as text in selectedIndexLabel, and the name in
        /// renameBox for editing. A multiple selection leaves the previous record as it was.
        /// </summary>
        private void SelectPcFile(object sender, System.EventArgs e)
        {
            if (pcList.SelectedItems.Count != 1) { return; }
            renameBox.Text = pcList.SelectedItems[0].Text;
            selectedSideLabel.Text = "PC";
            selectedIndexLabel.Text = pcList.SelectedItems[0].Index.ToString();
        }

        /// <summary>
        /// Works like SelectPcFile, but records side "Device" and the deviceList index.
        /// </summary>
        private void SelectDeviceFile(object sender, System.EventArgs e)
        {
            if (deviceList.SelectedItems.Count != 1) { return; }
            renameBox.Text = deviceList.SelectedItems[0].Text;
            selectedSideLabel.Text = "Device";
            selectedIndexLabel.Text = deviceList.SelectedItems[0].Index.ToString();
        }

        private void ApplySelectedFileChange(object sender, System.EventArgs e)
        {
            // Didn't select anything
            if (selectedSideLabel.Text == "DeviceN" || selectedIndexLabel.Text == "IndexN") { return; }
            // int.Parse reads back the index that SelectPcFile or SelectDeviceFile stored as text.
            // The current folder box names the folder that the rename applies to.
            if (selectedSideLabel.Text == "PC") { converter.RenameSourceFile(pcFolderBox.Text, int.Parse(selectedIndexLabel.Text), renameBox.Text); }
            if (selectedSideLabel.Text == "Device") { converter.RenameTargetFile(deviceFolderBox.Text, int.Parse(selectedIndexLabel.Text), renameBox.Text); }
        }

        /// <summary>
        /// Opens a file only when exactly one of the two lists has exactly one selected item. For
        /// example, one PC item and one device item selected together open nothing. The converter
        /// maps the row index to a full path, which is split into name and folder so the process
        /// starts inside the file's folder.
        /// </summary>
        private void OpenSelectedFile(object sender, System.EventArgs e)
        {
            bool pcSelected = false;
            bool deviceSelected = false;

            if (pcList.SelectedItems.Count == 1) { pcSelected = true; }
            if (deviceList.SelectedItems.Count == 1) { deviceSelected = true; }
            if ((!pcSelected && !deviceSelected) || (pcSelected && deviceSelected)) { return; }

            string filePath = "";
            if (pcSelected) { filePath = converter.GetSourceFilePath(pcList.SelectedItems[0].Index); }
            if (deviceSelected) { filePath = converter.GetTargetFilePath(deviceList.SelectedItems[0].Index); }

            // An empty path from the converter means there is nothing to open.
            if (filePath == "") { return; }

            string fileName = Path.GetFileName(filePath);
            string folder = Path.GetDirectoryName(filePath);

            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = fileName;
                process.StartInfo.WorkingDirectory = folder;
                process.Start();
            }
            catch (Exception)
            {
                // A failed start, for example for a file with no associated program, is ignored
                // without a message.
                return;
            }
        }

        /// <summary>
        /// Deletes every selected file on one side only. When both lists have selections, both are
        /// cleared and the user is asked to select again, so one delete never covers both folders.
        /// Afterwards both lists are reloaded from disk.
        /// </summary>
        private void DeleteSelectedFiles(object sender, System.EventArgs e)
        {
            bool pcSelected = true;
            bool deviceSelected = true;
            if (pcList.SelectedItems.Count == 0) { pcSelected = false; }
            if (deviceList.SelectedItems.Count == 0) { deviceSelected = false; }
            if (!pcSelected && !deviceSelected) { return; }
            if (pcSelected && deviceSelected)
            {
                pcList.SelectedItems.Clear();
                deviceList.SelectedItems.Clear();
                MessageBox.Show("Please re-select file to delete again", "Delete Files", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Indexes are ListView positions; selecting rows 0 and 2 passes {0, 2} to the
            // converter together with the PC folder.
            if (pcSelected) { int[] indexes = new int[pcList.SelectedItems.Count]; for (int i = 0; i < pcList.SelectedItems.Count; i++) { indexes[i] = pcList.SelectedItems[i].Index; } converter.DeleteSourceFiles(pcFolderBox.Text, indexes); }
            if (deviceSelected) { int[] indexes = new int[deviceList.SelectedItems.Count]; for (int i = 0; i < deviceList.SelectedItems.Count; i++) { indexes[i] = deviceList.SelectedItems[i].Index; } converter.DeleteTargetFiles(deviceFolderBox.Text, indexes);}
            // Reloads each side whose folder box is not empty, so deleted files drop out of the
            // lists.
            RefreshFileLists();
        }
        
        /// <summary>
        /// Needs a device folder and at least one selected device row. The selected row indexes are
        /// sent with both folder paths to MoveToPc.
        /// </summary>
        private void MoveDeviceFilesToPc(object sender, System.EventArgs e)
        {
            if (deviceFolderBox.Text == "") { return; }
            if (deviceList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[deviceList.SelectedItems.Count]; 
            for (int i = 0; i < deviceList.SelectedItems.Count; i++) 
            { 
                indexes[i] = deviceList.SelectedItems[i].Index; 
            }
            converter.MoveToPc(deviceFolderBox.Text, pcFolderBox.Text, indexes);
            // The lists are refreshed after a move so that both sides show it; after a copy the
            // converter reloads only the list it copied to.
            RefreshFileLists();
        }

        /// <summary>
        /// Takes the same guards and index collection as MoveDeviceFilesToPc, but copies and does
        /// not refresh here.
        /// </summary>
        private void CopyDeviceFilesToPc(object sender, System.EventArgs e)
        {
            if (deviceFolderBox.Text == "") { return; }
            if (deviceList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[deviceList.SelectedItems.Count];
            for (int i = 0; i < deviceList.SelectedItems.Count; i++)
            {
                indexes[i] = deviceList.SelectedItems[i].Index;
            }
            converter.CopyToPc(deviceFolderBox.Text, pcFolderBox.Text, indexes);
        }

        /// <summary>
        /// The mirror of MoveDeviceFilesToPc: the indexes come from pcList and files go from the PC
        /// folder to the device folder.
        /// </summary>
        private void MovePcFilesToDevice(object sender, System.EventArgs e)
        {
            if (deviceFolderBox.Text == "") { return; }
            if (pcList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[pcList.SelectedItems.Count]; 
            for (int i = 0; i < pcList.SelectedItems.Count; i++) 
            { 
                indexes[i] = pcList.SelectedItems[i].Index; 
            }
            converter.MoveToDevice(pcFolderBox.Text, deviceFolderBox.Text, indexes);
            RefreshFileLists();
        }

        /// <summary>
        /// Takes the same guards as MovePcFilesToDevice, but copies and does not refresh here.
        /// </summary>
        private void CopyPcFilesToDevice(object sender, System.EventArgs e)
        {
            if (deviceFolderBox.Text == "") { return; }
            if (pcList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[pcList.SelectedItems.Count];
            for (int i = 0; i < pcList.SelectedItems.Count; i++)
            {
                indexes[i] = pcList.SelectedItems[i].Index;
            }
            converter.CopyToDevice(pcFolderBox.Text, deviceFolderBox.Text, indexes);
        }

        /// <summary>
        /// Sends sixteen control values to UpdateSettings in a fixed order and then calls
        /// ReloadSettings. SaveConfigurationFromMenu, SaveSettings and DeleteProfile pass the same
        /// list, so a change to the parameters must be made at all four calls.
        /// </summary>
        private void SaveConfiguration(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(audioFolderBox.Text, deviceCombo.Text, defaultProfileCombo.Text, outputFolderBox.Text, outputFormatFolderCombo.Text, overwriteFilesCheck.Checked, downloadFolderBox.Text, keepTempCheck.Checked, commandCombo.Text, limitLengthCheck.Checked, lengthStartBox.Text, lengthBox.Text, artworkCheck.Checked, wizardStepsCombo.Text, wizardModeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        private void OnDeviceSelected(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                defaultProfileCombo.Items.Clear();
                // The default profile combo is cleared before loading, so only the selected
                // device's profiles are listed.
                converter.LoadOutputProfiles(deviceCombo.SelectedItem.ToString());
            }
        }

        private void NormalizeAudioFolder(object sender, System.EventArgs e)
        {
            audioFolderBox.Text = CleanPath(audioFolderBox.Text);
        }

        /// <summary>
        /// After cleaning, the output folder is copied into the file manager's device folder box
        /// and its files are loaded. deviceList then follows the output folder whenever it is
        /// edited.
        /// </summary>
        private void NormalizeDeviceFolder(object sender, System.EventArgs e)
        {
            outputFolderBox.Text = CleanPath(outputFolderBox.Text);
            deviceFolderBox.Text = outputFolderBox.Text;
            if (deviceFolderBox.Text != "") { converter.LoadTargetFolder(deviceFolderBox.Text); }
        }

        private void NormalizeDownloadFolder(object sender, System.EventArgs e)
        {
            downloadFolderBox.Text = CleanPath(downloadFolderBox.Text);
        }

        /// <summary>
        /// Does the same as SaveConfiguration for a second control.
        /// </summary>
        private void SaveConfigurationFromMenu(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(audioFolderBox.Text, deviceCombo.Text, defaultProfileCombo.Text, outputFolderBox.Text, outputFormatFolderCombo.Text, overwriteFilesCheck.Checked, downloadFolderBox.Text, keepTempCheck.Checked, commandCombo.Text, limitLengthCheck.Checked, lengthStartBox.Text, lengthBox.Text, artworkCheck.Checked, wizardStepsCombo.Text, wizardModeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        /// <summary>
        /// Clears profileCombo before LoadProfiles, so reloading does not append a second copy of
        /// the names. OnEditorClosed depends on this clear-and-reload when it compares the list
        /// before and after.
        /// </summary>
        private void OnProfileDeviceSelected(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                profileCombo.Items.Clear();
                converter.LoadProfiles(profileDeviceCombo.SelectedItem.ToString());
            }
        }

        private void AddProfile(object sender, System.EventArgs e)
        {
            // isEditorOpen marks that a profile editor is already open; only one editor is allowed at a
            // time.
            if (!isEditorOpen)
            {
                // The two editor handlers differ only in the fourth constructor argument, true
                // here and false in EditProfile. The editor is passed to the converter before it
                // is shown.
                LibraryStore editor = new LibraryStore(converter, profileDeviceCombo.Text, profileCombo.Text, true, false);
                converter.SetProfileEditor(editor);
                // Subscribing before Show makes sure isEditorOpen is reset when the editor closes;
                // without it the flag would stay true and block every later Add or Edit.
                editor.FormClosed += OnEditorClosed;
                editor.Show();
                isEditorOpen = true;
            }
            else
            {
                MessageBox.Show("You may only Add/Edit one profile at a time.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void EditProfile(object sender, System.EventArgs e)
        {
            if (!isEditorOpen) {
                // Works like AddProfile, but the fourth constructor argument is false.
                LibraryStore editor = new LibraryStore(converter, profileDeviceCombo.Text, profileCombo.Text, false, false);
                converter.SetProfileEditor(editor);
                editor.FormClosed += OnEditorClosed;
                editor.Show();
                isEditorOpen = true;
            } else {
                MessageBox.Show("You may only Add/Edit one profile at a time.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Another editor may open, and the profile lists show what the editor saved, keeping
        /// each list's choice; the Profiles group selects a name the editor added or renamed to.
        /// </summary>
        private void OnEditorClosed(object sender, FormClosedEventArgs e)
        {
            isEditorOpen = false;
            // Each selection is kept before reloading, because each On*Selected handler clears its
            // combo and the previous SelectedItem is lost.
            object power = powerProfileCombo.SelectedItem, output = defaultProfileCombo.SelectedItem, saved = profileCombo.SelectedItem;
            // A copy of the names from before the reload; any name missing from it afterwards was
            // created by the editor.
            System.Collections.ArrayList listed = new System.Collections.ArrayList(profileCombo.Items);
            // The SelectedItem checks avoid calling the handlers with no device chosen, where
            // SelectedItem.ToString() would throw.
            if (powerDeviceCombo.SelectedItem != null) { OnPowerDeviceSelected(null, null); powerProfileCombo.SelectedItem = power; }
            if (deviceCombo.SelectedItem != null) { OnDeviceSelected(null, null); defaultProfileCombo.SelectedItem = output; }
            if (profileDeviceCombo.SelectedItem != null) { OnProfileDeviceSelected(null, null); profileCombo.SelectedItem = saved; }
            // For example, names {A, B} before and {A, B, C} after select C. When several names
            // are new, the last one in the list ends up selected.
            foreach (object name in profileCombo.Items) { if (!listed.Contains(name)) { profileCombo.SelectedItem = name; } }
        }

        /// <summary>
        /// Deletes the selected profile from the converter and from every combo that lists profiles
        /// of the same device, keeping a valid selection in each. Deletion is refused for the last
        /// remaining profile and for "VideoWizard", the profile that SubmitWizardClick and
        /// ApplyAudioChoice use.
        /// </summary>
        private void DeleteProfile(object sender, System.EventArgs e)
        {
            if (profileCombo.Items.Count == 1) { MessageBox.Show("There must be at least 1 profile present.", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            if (profileCombo.Text == "VideoWizard") { MessageBox.Show("The VideoWizard profile is required. You may not delete it", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            DialogResult dr = MessageBox.Show("Are you sure you want to delete the profile: " + profileCombo.SelectedItem.ToString(), "Delete Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.No) { return; }
            converter.RemoveProfile(profileDeviceCombo.SelectedItem.ToString(), profileCombo.SelectedItem.ToString());
            string selectedPowerProfile;
            int powerIndex;
            // The power combo holds this device's profiles only when its device matches, so it is
            // edited only in that case.
            if (profileDeviceCombo.Text == powerDeviceCombo.Text)
            {
                selectedPowerProfile = powerProfileCombo.Text;
                powerIndex = powerProfileCombo.Items.IndexOf(profileCombo.SelectedItem);
                powerProfileCombo.Items.RemoveAt(powerIndex);
                // Keeps the index inside the shrunken list. For example, with items {A, B, C},
                // deleting C at index 2 leaves a count of 2, the index becomes 1 and B is
                // selected; deleting A at index 0 leaves index 0, which is now B.
                if (powerProfileCombo.Items.Count == powerIndex) { powerIndex--; }
                // The selection moves only when the deleted profile was the one selected in this
                // combo.
                if (profileCombo.Text == selectedPowerProfile) { powerProfileCombo.SelectedIndex = powerIndex; }
            }
            string selectedOutputProfile;
            int outputIndex;
            if (profileDeviceCombo.Text == deviceCombo.Text)
            {
                selectedOutputProfile = defaultProfileCombo.Text;
                outputIndex = defaultProfileCombo.Items.IndexOf(profileCombo.SelectedItem);
                defaultProfileCombo.Items.RemoveAt(outputIndex);
                if (defaultProfileCombo.Items.Count == outputIndex) { outputIndex--; }
                if (profileCombo.Text == selectedOutputProfile)
                {
                    defaultProfileCombo.SelectedIndex = outputIndex;
                    // The default profile is a saved setting, so the replacement is written at
                    // once through the same sixteen-value call as SaveConfiguration.
                    converter.UpdateSettings(audioFolderBox.Text, deviceCombo.Text, defaultProfileCombo.Text, outputFolderBox.Text, outputFormatFolderCombo.Text, overwriteFilesCheck.Checked, downloadFolderBox.Text, keepTempCheck.Checked, commandCombo.Text, limitLengthCheck.Checked, lengthStartBox.Text, lengthBox.Text, artworkCheck.Checked, wizardStepsCombo.Text, wizardModeCombo.Text, minimizeToTrayCheck.Checked);
                }
            }
            // profileCombo is changed last because the steps above still read its Text and
            // SelectedItem as the deleted profile.
            int profileIndex = profileCombo.Items.IndexOf(profileCombo.SelectedItem);
            profileCombo.Items.RemoveAt(profileIndex);
            if (profileCombo.Items.Count == profileIndex) { profileIndex--; }
            profileCombo.SelectedIndex = profileIndex;
        }

        /// <summary>
        /// When checked, the clip start and length boxes are enabled. When unchecked, they are
        /// emptied and disabled, so the next save passes empty clip values.
        /// </summary>
        private void ToggleLengthOptions(object sender, System.EventArgs e)
        {
            if (limitLengthCheck.Checked == true)
            {
                lengthStartBox.Enabled = true;
                lengthBox.Enabled = true;
                lengthStartBox.Enabled = true;
            }
            if (limitLengthCheck.Checked == false)
            {
                lengthStartBox.Text = "";
                lengthBox.Text = "";
                lengthStartBox.Enabled = false;
                lengthBox.Enabled = false;
                lengthStartBox.Enabled = false;
            }
        }

        /// <summary>
        /// Uses CleanPath for its trimming, so " 00:01:30 " becomes "00:01:30".
        /// </summary>
        private void NormalizeLengthField(object sender, System.EventArgs e)
        {
            lengthStartBox.Text = CleanPath(lengthStartBox.Text);
        }

        /// <summary>
        /// Does the same as SaveConfiguration for a third control.
        /// </summary>
        private void SaveSettings(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(audioFolderBox.Text, deviceCombo.Text, defaultProfileCombo.Text, outputFolderBox.Text, outputFormatFolderCombo.Text, overwriteFilesCheck.Checked, downloadFolderBox.Text, keepTempCheck.Checked, commandCombo.Text, limitLengthCheck.Checked, lengthStartBox.Text, lengthBox.Text, artworkCheck.Checked, wizardStepsCombo.Text, wizardModeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        /// <summary>
        /// Reacts to loadingBrowser's title by its prefix. "Banners" brings up the loading tab.
        /// "Interstitial" also hides the toolbar buttons and shows a status message. Any other
        /// title restores the toolbar, and titles starting with "Close:Convert" return to the
        /// convert page.
        /// </summary>
        private void OnLoadingTitleChanged(object sender, System.EventArgs e)
        {
            if (loadingBrowser.DocumentTitle.StartsWith("Banners"))
            {
                // The tab is set only when it is not already selected, so a repeated title causes
                // no tab change.
                if (mainTabs.SelectedTab != loadingTab) { mainTabs.SelectedTab = loadingTab; }
            }
            else if (loadingBrowser.DocumentTitle.StartsWith("Interstitial"))
            {
                homeButton.Visible = false;
                convertToolButton.Visible = false;
                settingsToolButton.Visible = false;
                helpToolButton.Visible = false;
                statusToolLabel.Text = "Your Conversion has Started - Click Ad or Scroll to the Bottom to Close Page";
                statusToolLabel.Visible = true;
                if (mainTabs.SelectedTab != loadingTab) { mainTabs.SelectedTab = loadingTab; }
            }
            else if (mainBrowser.DocumentTitle.StartsWith("Redirect:"))
            {
                string newURL = mainBrowser.DocumentTitle.Substring(9);
                mainBrowser.Navigate(newURL);
            }
            else
            {
                statusToolLabel.Visible = false;
                statusToolLabel.Text = "Click Ad";
                homeButton.Visible = true;
                convertToolButton.Visible = true;
                settingsToolButton.Visible = true;
                helpToolButton.Visible = true;
                if (loadingBrowser.DocumentTitle.StartsWith("Close:Convert"))
                {
                    // Only these two exact titles pick a subpage; any other "Close:Convert" title
                    // keeps the current convert subpage.
                    if (loadingBrowser.DocumentTitle == "Close:ConvertProgress") { convertTabs.SelectedTab = progressPage; }
                    if (loadingBrowser.DocumentTitle == "Close:ConvertVideoFile") { convertTabs.SelectedTab = wizardPage; }
                    mainTabs.SelectedTab = convertPage;
                    ClearToolbarChecks();
                    convertToolButton.Checked = true;
                    // Blanking the page removes the Close title, so the same page cannot trigger
                    // the switch a second time.
                    loadingBrowser.Navigate("about:blank");
                }
            }
        }
        
        public void ShowFirstRun()
        {
            FileQueue firstRunForm = new FileQueue(converter);
            converter.RegisterFileQueue(firstRunForm);
            // Only the devices already in deviceCombo when this runs are passed on; devices added
            // to the combo later are not.
            foreach (object device in deviceCombo.Items) { converter.AddDeviceChoice(device.ToString()); }
            // The main form stays disabled until SetFormEnabled(true) is called, so the first-run form
            // must re-enable it when it closes. Both wait for the main window to show: under Mono a
            // window shown earlier lies beneath it, and a form disabled before Application.Run is
            // never enabled again.
            Shown += (s, e) => { firstRunForm.Show(this); this.Enabled = false; };
        }

        public void SetFormEnabled(bool value)
        {
            this.Enabled = value;
        }

        public void ShowAbout()
        {
            AboutForm aboutForm = new AboutForm(converter);
            aboutForm.Show();
            // As with the first-run form, the main window stays disabled until re-enabled by a call
            // to SetFormEnabled.
            this.Enabled = false;
        }

        #region "Callback Function"

        public void AddDevice(string deviceName)
        {
            string[] fileManagerDevices;
            int i;
            fileManagerDevices = new string[] { "PSP (PlayStation Portable)", "PS3 (PlayStation 3)", "Wii", "Xbox 360" };
            // Any device from this list makes the File Manager button visible; other devices only
            // add their name to the three combos.
            for (i = 0; i < fileManagerDevices.Length; i++)
            {
                if (deviceName == fileManagerDevices[i])
                {
                    fileManagerToolButton.Visible = true;
                }
            }
            // Each device name goes into all three device combos in the same order, so the three
            // lists match item for item. Names are not checked for duplicates; a name passed twice
            // is listed twice.
            powerDeviceCombo.Items.Add(deviceName);
            profileDeviceCombo.Items.Add(deviceName);
            deviceCombo.Items.Add(deviceName);
        }

        /// <summary>
        /// Maps the string arguments to message box styles. Any buttons value gives OK, and any
        /// icon other than "Exclamation", such as "Error", gives Information.
        /// </summary>
        public void ShowMessage(string title, string message, string buttons, string icon)
        {
            MessageBoxButtons buttonStyle = MessageBoxButtons.OK;
            MessageBoxIcon iconStyle = MessageBoxIcon.Information;
            if (buttons == "OK") { buttonStyle = MessageBoxButtons.OK; }
            if (icon == "Exclamation") { iconStyle = MessageBoxIcon.Exclamation; }
            MessageBox.Show(message, title, buttonStyle, iconStyle);
        }

        public bool IsOverwriteChecked()
        {
            // Reads overwriteCheck, a different control from the overwriteFilesCheck that
            // SetOverwrite and UpdateSettings use.
            return overwriteCheck.Checked;
        }

        public void SetStatusText(string value)
        {
            statusLabel.Text = value;
        }

        /// <summary>
        /// ProgressBar throws when the value is outside Minimum..Maximum. A nonzero value is also
        /// sent to the taskbar as the distance from Minimum out of the whole range; with 0..100 and
        /// a value of 40 that is 40 of 100, and the label shows "40%". Zero empties the label and
        /// leaves the taskbar untouched.
        /// </summary>
        public void SetProgress(int value)
        {
            progressBar.Value = value;
            if (progressBar.Value != 0)
            {
                ulong total = (ulong)(progressBar.Maximum - progressBar.Minimum);
                ulong complete = (ulong)(progressBar.Value - progressBar.Minimum);
                Win32.Taskbar.TaskbarProgress.SetProgressValue(this.Handle, complete, total);
            }
            if (progressBar.Value == 0)
            {
                percentLabel.Text = "";
            }
            else
            {
                percentLabel.Text = progressBar.Value.ToString() + "%";
            }

        }

        public void SetPositionText(string value)
        {
            positionLabel.Text = value;
        }

        public void SetElapsedText(string value)
        {
            elapsedLabel.Text = value;
        }

        public void SetRemainingText(string value)
        {
            remainingLabel.Text = value;
        }

        public void SetSizeText(string value)
        {
            sizeLabel.Text = value;
        }

        public void SetBitrateText(string value)
        {
            bitrateLabel.Text = value;
        }

        public void SetFrameText(string value)
        {
            frameLabel.Text = value;
        }

        /// <summary>
        /// Writes a heading and then five lines, each a caption, a space and the current label
        /// value. It must run before the labels are reset, or the log records the new values.
        /// </summary>
        public void AppendConversionStats()
        {
            WriteLog("Conversion Stats");
            WriteLog(elapsedCaption.Text + " " + elapsedLabel.Text);
            WriteLog(remainingCaption.Text + " " + remainingLabel.Text);
            WriteLog(sizeCaption.Text + " " + sizeLabel.Text);
            WriteLog(bitrateCaption.Text + " " + bitrateLabel.Text);
            WriteLog(frameCaption.Text + " " + frameLabel.Text);
        }

        public void AddQueueItem(string fileName)
        {
            // Each queue row has a single column, the file name. UpdateQueueButtons runs after
            // every add and every removal.
            ListViewItem item = new ListViewItem(new string[]{ fileName });
            queueList.Items.Add(item);
            UpdateQueueButtons(null, EventArgs.Empty);
        }

        public void RemoveFirstQueueItem()
        {
            // RemoveAt(0) throws on an empty list, so this must only be called while the queue has
            // a row.
            queueList.Items.RemoveAt(0);
            UpdateQueueButtons(null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs only while the normal wizard page is selected. The query always starts with the
        /// version from versionLabel and the length; wizardStepsCombo then chooses the next page.
        /// "Show All Steps" goes to step 2 with container, codecs, resolution and aspect, where
        /// width 640 and height 480 give "&amp;res=640x480". "Skip Step 2" goes to step 3 with
        /// skip=O, and "Skip Steps 2 and 3" goes to step 4 with skip=OT. Any other text navigates
        /// nowhere.
        /// </summary>
        public void NavigateConversionStep(string container, string videoCodec, string audioCodec, string length, string width, string height, string aspect)
        {
            string query = "?version=" + versionLabel.Text;
            query += ("&length=" + length);
            if (wizardModeTabs.SelectedTab == normalPage)
            {
                if (wizardStepsCombo.Text == "Show All Steps")
                {
                    query += ("&con=" + container + "&vco=" + videoCodec + "&aco=" + audioCodec + "&res=" + width + "x" + height + "&asp=" + aspect);
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/2.php" + query);
                }
                else if (wizardStepsCombo.Text == "Skip Step 2")
                {
                    query += "&skip=O";
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/3.php" + query);
                    // The panels of the steps that were jumped over are made visible as the page
                    // moves forward.
                    stepOnePanel.BackColor = Color.Transparent;
                    stepTwoPanel.Visible = true;
                }
                else if (wizardStepsCombo.Text == "Skip Steps 2 and 3")
                {
                    query += "&skip=OT";
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/4.php" + query);
                    stepOnePanel.BackColor = Color.Transparent;
                    stepTwoPanel.Visible = true;
                    stepThreePanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// These three adders append without checking for duplicates; the device handlers clear
        /// each combo before the converter fills it again.
        /// </summary>
        public void AddPowerProfile(string profileName)
        {
            powerProfileCombo.Items.Add(profileName);
        }

        public void AddDefaultProfile(string profileName)
        {
            defaultProfileCombo.Items.Add(profileName);
        }

        public void AddListedProfile(string profileName)
        {
            profileCombo.Items.Add(profileName);
        }

        public void SetDefaultDevice(string value) { deviceCombo.SelectedItem = value; }
        public void SetDefaultProfile(string value) { defaultProfileCombo.SelectedItem = value; }
        public void SetPowerDevice(string value) { powerDeviceCombo.SelectedItem = value; }
        public void SetPowerProfile(string value) { powerProfileCombo.SelectedItem = value; }
        public void SetProfileDevice(string value) { profileDeviceCombo.SelectedItem = value; }
        public void SetListedProfile(string value) { profileCombo.SelectedItem = value; }
        public void SetOutputFolder(string value) { outputFormatFolderCombo.Text = value; }
        public void SetOutputName(string value) { audioFolderBox.Text = value; }
        public void SetOutputPath(string value) { outputFolderBox.Text = value; }
        public void SetOverwrite(bool value) { overwriteFilesCheck.Checked = value; }
        public void SetClipEnabled(bool value) { limitLengthCheck.Checked = value; }
        public void SetClipStart(string value) { lengthStartBox.Text = value; }
        public void SetClipLength(string value) { lengthBox.Text = value; }
        public void SetTempPath(string value) { downloadFolderBox.Text = value; }
        public void SetKeepTemp(bool value) { keepTempCheck.Checked = value; }
        public void SetCommand(string value) { commandCombo.Text = value; }
        public void SetArtworkDownload(bool value) { artworkCheck.Checked = value; }
        public void SetArtworkWidth(string value) { wizardStepsCombo.SelectedItem = value; }
        public void SetArtworkHeight(string value) { wizardModeCombo.SelectedItem = value; }
        public void SetShowWindow(bool value) { minimizeToTrayCheck.Checked = value; }
        public void SetVolumeParameter(int value) { Top = value; }
        public void SetVolumeValue(int value) { Left = value; }
        public void SetVolumeIncrement(int value) { Width = value; }
        public void SetVolumeIterations(int value) { Height = value; }
        public void SetUpdateMode(int value) { fileNameColumn.Width = value; }

        public void RefreshSettings()
        {
            settingsTab.Refresh();
        }

        public void RefreshOutput()
        {
            Refresh();
        }

        public void SetCurrentDevice(string device)
        {
            startupArg = device;
        }

        /// <summary>
        /// The form's own Text is used as the caption.
        /// </summary>
        public void ShowAlert(string text)
        {
            MessageBox.Show(text, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public string GetSelectedText()
        {
            return defaultProfileCombo.Text;
        }

        public string GetSelectedPath()
        {
            return deviceCombo.Text;
        }

        public string GetInstallFolder()
        {
            return Path.GetDirectoryName(GetExecutablePath());
        }

        public void ShowLibraryMessage(string text)
        {
            MessageBox.Show(text, "File Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowLibraryStatus(string text)
        {
            resultPathBox.Text = text;
        }

        public void ClearLibrary()
        {
            pcList.Items.Clear();
            deviceList.Items.Clear();
        }

        public void ClearPcFiles()
        {
            pcList.Items.Clear();
        }

        /// <summary>
        /// The row is appended whatever index is given, so after ClearPcFiles a row's position is
        /// the order of the calls. That position is what later handlers send back to the converter
        /// as the file's index.
        /// </summary>
        public void AddPcFile(int index, string name, string info)
        {
            pcList.Items.Add(new ListViewItem(new string[] { name, info }));
        }

        public void ClearDeviceFiles()
        {
            deviceList.Items.Clear();
        }

        /// <summary>
        /// Works like AddPcFile, but for deviceList.
        /// </summary>
        public void AddDeviceFile(int index, string name, string info)
        {
            deviceList.Items.Add(new ListViewItem(new string[] { name, info }));
        }

        /// <summary>
        /// Deletes the files; false when one of them could not be deleted.
        /// </summary>
        public bool DeleteFiles(string[] paths)
        {
            // Stops at the first failure, and files deleted before it stay deleted. For example,
            // with {a, b, c}, where b fails, a is gone, c is not attempted, the error message is
            // logged and false is returned.
            return TryFiles(delegate { foreach (string path in paths) { File.Delete(path); } });
        }

        /// <summary>
        /// Moves each file to the path of the same index; false when one could not be moved.
        /// </summary>
        public bool MoveFiles(string[] paths, string[] otherPaths)
        {
            // Paths are paired by position, so otherPaths needs at least as many entries as paths.
            // File.Move fails when the destination already exists, which gives false.
            return TryFiles(delegate { for (int i = 0; i < paths.Length; i++) { File.Move(paths[i], otherPaths[i]); } });
        }

        /// <summary>
        /// Copies each file to the path of the same index; false when one could not be copied.
        /// </summary>
        public bool CopyFiles(string[] paths, string[] otherPaths)
        {
            // File.Copy here does not overwrite, so an existing destination file stops the loop
            // and gives false; earlier copies remain.
            return TryFiles(delegate { for (int i = 0; i < paths.Length; i++) { File.Copy(paths[i], otherPaths[i]); } });
        }

        /// <summary>
        /// Runs a file operation; a failure goes to the log and gives false.
        /// </summary>
        private bool TryFiles(Action operation)
        {
            try
            {
                operation();
            }
            catch (Exception ex)
            {
                // Only the exception's message is logged; its type and stack are dropped.
                WriteLog(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The row's columns: file name, address, folder, status, percentage, size and type.
        /// </summary>
        public void AddDownload(string percent, string address, string folder, string fileName, string status, string size, string fileType)
        {
            // The parameter order differs from the column order. Percent is the first argument but
            // goes into column 4, the column that OpenDownloadedFile, RemoveDownloadItem and
            // CancelDownloadItem test.
            downloadList.Items.Add(new ListViewItem(new string[] { fileName, address, folder, status, percent, size, fileType }));
        }

        /// <summary>
        /// A row that is no longer in the list (removed meanwhile) is left alone.
        /// </summary>
        public void UpdateDownload(int index, string percent, string address, string folder, string fileName, string status, string size, string fileType)
        {
            if (index < 0 || index >= downloadList.Items.Count) { return; }
            string[] values = new string[] { fileName, address, folder, status, percent, size, fileType };
            // Values are rebuilt in the same column order as AddDownload, so every column keeps
            // its meaning after an update.
            for (int i = 0; i < values.Length; i++) { downloadList.Items[index].SubItems[i].Text = values[i]; }
        }

        public void SetDownloadFolder(string path)
        {
            downloadFolderBox.Text = path;
        }

        public void ShowDownloadName(string text)
        {
            loadingLabel.Text = text;
        }

        public void ShowDownloadUrl(string text)
        {
            loadingStatusLabel.Text = text;
        }

        public void ShowDownloadState(string text)
        {
            loadingDetailLabel.Text = text;
        }
        #endregion

        #region "Functions"

        /// <summary>
        /// "normal" hides and uncolors the four step panels, empties the normal wizard's fields and
        /// selects the normal page. "power" empties the three power boxes and selects the power
        /// page. Any other mode changes nothing.
        /// </summary>
        private void ResetUiForMode(string mode)
        {
            if (mode == "normal")
            {
                stepOnePanel.Visible = false;
                stepTwoPanel.Visible = false;
                stepThreePanel.Visible = false;
                finalPanel.Visible = false;
                inputFileNameBox.Text = "";
                inputPathLabel.Text = "";
                outputPathBox.Text = "";
                baseNameBox.Text = "";
                stepOnePanel.BackColor = Color.Transparent;
                stepTwoPanel.BackColor = Color.Transparent;
                stepThreePanel.BackColor = Color.Transparent;
                finalPanel.BackColor = Color.Transparent;
                wizardModeTabs.SelectedTab = normalPage;
            }
            if (mode == "power")
            {
                powerFileBox.Text = "";
                powerFolderBox.Text = "";
                powerNameBox.Text = "";
                wizardModeTabs.SelectedTab = powerPage;
            }
        }

        /// <summary>
        /// After the reset, wizardModeCombo chooses the start page: "Prompt" the index page,
        /// "Normal" normal step 1 and "Power" power step 1. Any other text leaves the browser on
        /// its current page.
        /// </summary>
        private void ResetAndNavigate(string mode)
        {
            ResetUiForMode(mode);
            if (wizardModeCombo.Text == "Prompt") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/index.php" + GetWizardQuery()); }
            if (wizardModeCombo.Text == "Normal") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/1.php" + GetWizardQuery()); }
            if (wizardModeCombo.Text == "Power") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/power/1.php" + GetWizardQuery()); }
        }


        /// <summary>
        /// Runs the toggle handler directly, so the clip boxes match limitLengthCheck without
        /// waiting for a click.
        /// </summary>
        private void LoadSettings()
        {
            ToggleLengthOptions(this, EventArgs.Empty);
        }

        private void ReloadSettings()
        {
            // Saves the window's Top, Left, Width, Height and the file name column width, then
            // loads the settings of the device currently in deviceCombo.
            converter.SaveWindowLayout(Top, Left, Width, Height, fileNameColumn.Width);
            converter.LoadSettingsFor(deviceCombo.Text);
        }

        /// <summary>
        /// Opens the start page of this version in the main browser.
        /// </summary>
        private void Start(string device)
        {
            mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/start/index.php" + GetQueryString());
        }

        /// <summary>
        /// Forwards unchanged to ShowError.
        /// </summary>
        private void ReportError(int code, string text, Exception ex)
        {
            ShowError(code, text, ex);
        }

        private void ShowError(int code, string text, Exception ex)
        {
            // Builds "Error" plus the code, then ": text" when text is not empty, then a new line
            // and the exception message when one is given. For example, code 5 with text "Disk
            // full" and an exception reading "Access denied" gives "Error 5: Disk full" followed
            // by "Access denied" on the next line.
            string message = "Error " + code + (text == "" ? "" : ": " + text) + (ex == null ? "" : "\n" + ex.Message);
            // The null check lets ShowError run before the log control exists; the message box is
            // still shown.
            if (logBox != null) { WriteLog(message); }
            MessageBox.Show(message, "Audio Converter", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public string GetVersion()
        {
            // The assembly version as dotted text. GetSiteFolder and GetQueryString both use it,
            // so every site address carries the same version.
            return typeof(MainForm).Assembly.GetName().Version.ToString();
        }

        private string GetSiteFolder()
        {
            return GetVersion();
        }

        private string GetQueryString()
        {
            return "?version=" + GetVersion();
        }

        private string GetWizardQuery()
        {
            return GetQueryString();
        }

        private string GetExecutablePath()
        {
            // CodeBase is a URI; LocalPath turns it into a file system path, and GetInstallFolder
            // then drops the file name.
            return new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath;
        }

        private string GetInputFileFilter()
        {
            // Each filter entry is a label, a bar and semicolon-separated patterns; there are two
            // entries, media types and all files.
            return "Media Files|*.m4a;*.mp3;*.wav;*.wma;*.mp4;*.m4v;*.avi;*.mpg;*.wmv;*.asf;*.vob;*.mov;*.mkv;*.flv|All Files|*.*";
        }

        public void WriteLog(string text)
        {
            // Lines end with "\n", which StringReader.ReadLine splits on in CopyLogToClipboard.
            logBox.AppendText(text + "\n");
        }

        /// <summary>
        /// A path without surrounding spaces or closing separators.
        /// </summary>
        private string CleanPath(string path)
        {
            // Trims spaces first and then every trailing separator; "  C:\Music\\ " becomes
            // "C:\Music". A drive root such as "C:\" becomes "C:", and "/" alone becomes an empty
            // string, which the folder handlers treat as no folder.
            return path.Trim().TrimEnd('\\', '/');
        }

        /// <summary>
        /// The wizard's audio choice becomes the format and bitrate of the chosen device's
        /// VideoWizard profile, which the wizard's submit converts with; its other values stay.
        /// </summary>
        private void ApplyAudioChoice(string af, string aq)
        {
            string device = deviceCombo.Text;
            string profile = "VideoWizard";
            // af and aq are passed in opposite orders to GetCodecName and GetBitrateForQuality, so
            // each call's own order must be kept. The getters are read from the same device and
            // profile and fill SetAudioConversion's remaining parameters by position.
            converter.SetAudioConversion(device, profile, profile, converter.GetCodecName(aq, af), converter.GetAudioBitrate(device, profile),
                converter.GetAudioSampleRate(device, profile), converter.IsAudioEnabled(device, profile), converter.IsAudioNormalized(device, profile),
                converter.GetAudioVolume(device, profile), converter.HasAudioFilter(device, profile), converter.GetAudioCodec(device, profile),
                converter.GetAudioProfile(device, profile), converter.GetAudioChannels(device, profile), converter.GetAudioChannelMode(device, profile),
                converter.GetBitrateForQuality(af, aq), converter.GetAudioDelay(device, profile), converter.GetAudioLanguage(device, profile));
        }

        /// <summary>
        /// Shows the progress page, where the queue and the log follow the conversion.
        /// </summary>
        private void BeginConversion(string code)
        {
            mainTabs.SelectedTab = convertPage;
            convertTabs.SelectedTab = progressPage;
        }

        private void RefreshFileLists()
        {
            // A folder box left empty skips reloading its side, so that list keeps its old rows.
            if (pcFolderBox.Text != "") { converter.LoadSourceFolder(pcFolderBox.Text); }
            if (deviceFolderBox.Text != "") { converter.LoadTargetFolder(deviceFolderBox.Text); }
        }

        /// <summary>
        /// A link to an audio file of a handled type is downloaded instead of shown.
        /// </summary>
        private void OnMainNavigating(object sender, GeckoNavigatingEventArgs e)
        {
            // The extension comes from AbsolutePath, which excludes the query, so a path ending in
            // "song.mp3" followed by a query still gives ".mp3".
            string extension = Path.GetExtension(e.Uri.AbsolutePath);
            if (converter.IsSupportedFile(e.Uri.AbsolutePath))
            {
                // Cancelling stops the browser from loading the file; the converter downloads it
                // instead.
                e.Cancel = true;
                converter.StartDownload(e.Uri.ToString(), extension);
            }
        }
        #endregion

#region "App"

        private void ResetTabSelections()
        {
            // SelectedIndex = 0 throws when a combo has no items, so both help combos must be
            // filled before this runs.
            helpFormatCombo.SelectedIndex = 0;
            helpQualityCombo.SelectedIndex = 0;
            wizardRefreshButton.Visible = true;
        }

#endregion
    }
}
