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
        
        
        private void SubmitWizardClick(object sender, System.EventArgs e)
        {
            converter.ConvertFile(inputPathLabel.Text, presetCombo.Text, "VideoWizard", baseNameBox.Text, outputPathBox.Text);
            BeginConversion("CN");
            ResetAndNavigate("normal");
        }

        private void OnConverterSelected(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                powerAudioCombo.Items.Clear();
                // The chosen device's profiles are loaded into the power audio combo after it is
                // cleared, so the list never mixes devices.
                converter.LoadPowerProfiles(powerVideoCombo.SelectedItem.ToString());
            }
        }

        private void BrowseSourceFile(object sender, System.EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = GetInputFileFilter();
            fileDialog.Title = "Select Audio or Video to Convert";
            fileDialog.Multiselect = false;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                loadingPathBox.Text = fileDialog.FileName;
                loadingUrlBox.Text = defaultFolderBox.Text;
                loadingNoteBox.Text = Path.GetFileNameWithoutExtension(fileDialog.FileName);
                wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/power/2.php" + GetWizardQuery());
            }
        }

        private void NormalizeOutputFolder(object sender, System.EventArgs e)
        {
            loadingUrlBox.Text = CleanPath(loadingUrlBox.Text);
        }

        private void BrowseSourceFiles(object sender, System.EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = GetInputFileFilter();
            fileDialog.Title = "Select Videos to Convert";
            fileDialog.Multiselect = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                string[] fileNames = fileDialog.FileNames;
                // A single pick goes through QueueFile and several through QueueFiles; FileName
                // equals the only entry of FileNames in the single case.
                if (fileNames.Length == 1)
                {
                    converter.QueueFile(fileDialog.FileName);
                }
                else
                {
                    converter.QueueFiles(fileDialog.FileNames);
                }
                
                BeginConversion("CPOC");
                ResetAndNavigate("power");
                // When the wizard page is blank after navigation, the options tab is shown instead
                // so the user still sees the conversion.
                if (wizardBrowser.Url.ToString() == "about:blank") { browserTabs.SelectedTab = optionsPage; }
            }
        }
        
        private void QueuePowerConversion(object sender, System.EventArgs e)
        {
            // The power path box empty means no single file was picked, so there is nothing to add
            // to the queue.
            if (loadingPathBox.Text == "")
            {
                ShowError(2222, "", null);
                return;
            }
            converter.AddToQueue(loadingPathBox.Text, powerVideoCombo.Text, powerAudioCombo.Text, loadingNoteBox.Text, loadingUrlBox.Text);
            BeginConversion("CPQ");
            ResetAndNavigate("power");
        }

        private void StartConversion(object sender, System.EventArgs e)
        {
            // With no single file picked, the queued files are converted instead; an empty queue
            // as well is reported as error 2223.
            if (loadingPathBox.Text == "")
            {
                if (fileList.Items.Count == 0)
                {
                    ShowError(2223, "", null);
                    return;
                }
                converter.ConvertQueue();
                BeginConversion("CPCQ");
                ResetAndNavigate("power");
                if (wizardBrowser.Url.ToString() == "about:blank") { browserTabs.SelectedTab = optionsPage; }
                return;
            }
            converter.ConvertFile(loadingPathBox.Text, powerVideoCombo.Text, powerAudioCombo.Text, loadingNoteBox.Text, loadingUrlBox.Text);
            BeginConversion("CPC");
            ResetAndNavigate("power");
            if (wizardBrowser.Url.ToString() == "about:blank") { browserTabs.SelectedTab = optionsPage; }
        }

        private void ShowSetupTab(object sender, System.EventArgs e)
        {
            wizardModeTabs.SelectedTab = normalPage;
        }
        
        private void OpenDownloadedFile(object sender, System.EventArgs e)
        {
            if (batchList.Items.Count == 0) { return; }
            if (batchList.SelectedItems.Count == 1)
            {
                // Column 4 holds the download percentage; only an item showing exactly "100%" is
                // opened.
                if (batchList.SelectedItems[0].SubItems[4].Text == "100%")
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    // The file is launched by name with the download folder as working directory,
                    // so column 0 is expected to hold a bare file name relative to that folder.
                    process.StartInfo.FileName = batchList.SelectedItems[0].SubItems[0].Text;
                    process.StartInfo.WorkingDirectory = outputPrefixBox.Text;
                    try
                    {
                        process.Start();
                    }
                    catch (Exception)
                    {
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

        private void RemoveDownloadItem(object sender, System.EventArgs e)
        {
            if (batchList.Items.Count == 0) { return; }
            if (batchList.SelectedItems.Count == 1)
            {
                // An item may be removed when it shows "100%", when its status is anything other
                // than "Downloading..." (for example "Cancelled"), or when it has no percentage
                // yet.
                if (batchList.SelectedItems[0].SubItems[4].Text == "100%" || batchList.SelectedItems[0].SubItems[3].Text != "Downloading..." || batchList.SelectedItems[0].SubItems[4].Text == "")
                {
                    int index;
                    try
                    {
                        // The index is read before removal, because after Remove the item no
                        // longer has a position; the converter is then told to drop the entry at
                        // that same position so both lists stay aligned.
                        index = batchList.SelectedItems[0].Index;
                        batchList.Items.Remove(batchList.SelectedItems[0]);
                        converter.RemoveDownload(index);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("The file could not be removed from the list. Please try re-selecting it and performing the operation again.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    batchList.Invalidate();
                    return;
                }
                else
                {
                    MessageBox.Show("Download must be complete before removing a file from the list.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void CancelDownloadItem(object sender, System.EventArgs e)
        {
            if (batchList.Items.Count == 0) { return; }
            if (batchList.SelectedItems.Count == 1)
            {
                if (batchList.SelectedItems[0].SubItems[4].Text == "100%")
                {
                    MessageBox.Show("File has already completed downloading.", "Audioro", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    // Only the status column changes here; the row stays in the list so its index
                    // still matches the converter's download entry.
                    int index = batchList.SelectedItems[0].Index;
                    batchList.SelectedItems[0].SubItems[3].Text = "Cancelled";
                    converter.CancelDownload(index);
                }
            }
        }

        private void OpenDownloadFolder(object sender, System.EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(outputPrefixBox.Text);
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
            int count = batchList.Items.Count;
            if (count == 0) { return; }
            for (int i = count - 1; i >= 0; i--)
            {
                if (batchList.Items[i].SubItems[4].Text == "100%" || batchList.Items[i].SubItems[3].Text != "Downloading..." || batchList.Items[i].SubItems[4].Text == "")
                {
                    batchList.Items.RemoveAt(i);
                    converter.RemoveDownload(i);
                }
            }
            batchList.Invalidate();
        }

        private void CopyLogToClipboard(object sender, System.EventArgs e)
        {
            if (logBox.Text == "") { return; }
            string copiedText = "";
            string line = "";
            using (StringReader reader = new StringReader(logBox.Text))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines starting with "frame=" are per-frame progress output and are dropped,
                    // so the copied text keeps only the summary lines. For a log of "a",
                    // "frame=1", "b" the clipboard receives "a" and "b", each followed by a
                    // newline.
                    if (!line.StartsWith("frame="))
                    {
                        copiedText += line + Environment.NewLine;
                    }
                }
            }
            // A log made only of "frame=" lines leaves nothing to copy.
            if (copiedText == "") { return; }
            Clipboard.SetText(copiedText);
        }

        private void ClearLog(object sender, System.EventArgs e)
        {
            logBox.Clear();
        }

        private void SubmitSourcePath(object sender, System.EventArgs e)
        {
            sourceFolderBox.Text = CleanPath(sourceFolderBox.Text);
            if (sourceFolderBox.Text != "") { converter.LoadSourceFolder(sourceFolderBox.Text); }
        }

        private void SubmitTargetPath(object sender, System.EventArgs e)
        {
            targetFolderBox.Text = CleanPath(targetFolderBox.Text);
            if (targetFolderBox.Text != "") { converter.LoadTargetFolder(targetFolderBox.Text); }
        }

        private void SelectPcFile(object sender, System.EventArgs e)
        {
            if (resultList.SelectedItems.Count != 1) { return; }
            resultNameBox.Text = resultList.SelectedItems[0].Text;
            targetPathLabel.Text = "PC";
            // The list index is stored as text in this label and read back with int.Parse when a
            // rename is applied, so the label must hold a plain integer whenever the side label
            // reads "PC" or "Device".
            sourceFolderLabel.Text = resultList.SelectedItems[0].Index.ToString();
        }

        private void SelectDeviceFile(object sender, System.EventArgs e)
        {
            if (queueList.SelectedItems.Count != 1) { return; }
            resultNameBox.Text = queueList.SelectedItems[0].Text;
            // The side label records which list the selection came from; ApplySelectedFileChange
            // renames in the PC folder or the device folder accordingly.
            targetPathLabel.Text = "Device";
            sourceFolderLabel.Text = queueList.SelectedItems[0].Index.ToString();
        }

        private void ApplySelectedFileChange(object sender, System.EventArgs e)
        {
            // Didn't select anything
            if (targetPathLabel.Text == "DeviceN" || sourceFolderLabel.Text == "IndexN") { return; }
            if (targetPathLabel.Text == "PC") { converter.RenameSourceFile(sourceFolderBox.Text, int.Parse(sourceFolderLabel.Text), resultNameBox.Text); }
            if (targetPathLabel.Text == "Device") { converter.RenameTargetFile(targetFolderBox.Text, int.Parse(sourceFolderLabel.Text), resultNameBox.Text); }
        }

        private void OpenSelectedFile(object sender, System.EventArgs e)
        {
            bool pcSelected = false;
            bool deviceSelected = false;

            if (resultList.SelectedItems.Count == 1) { pcSelected = true; }
            if (queueList.SelectedItems.Count == 1) { deviceSelected = true; }
            // Exactly one list must have exactly one selected item; a selection in both lists is
            // ambiguous and is ignored.
            if ((!pcSelected && !deviceSelected) || (pcSelected && deviceSelected)) { return; }

            string filePath = "";
            if (pcSelected) { filePath = converter.GetSourceFilePath(resultList.SelectedItems[0].Index); }
            if (deviceSelected) { filePath = converter.GetTargetFilePath(queueList.SelectedItems[0].Index); }

            // An empty path from the converter means no file could be resolved for that index, so
            // nothing is launched.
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
                return;
            }
        }

        private void DeleteSelectedFiles(object sender, System.EventArgs e)
        {
            bool pcSelected = true;
            bool deviceSelected = true;
            if (resultList.SelectedItems.Count == 0) { pcSelected = false; }
            if (queueList.SelectedItems.Count == 0) { deviceSelected = false; }
            if (!pcSelected && !deviceSelected) { return; }
            // Selections in both lists are cleared rather than guessing which folder to delete
            // from.
            if (pcSelected && deviceSelected)
            {
                resultList.SelectedItems.Clear();
                queueList.SelectedItems.Clear();
                MessageBox.Show("Please re-select file to delete again", "Delete Files", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Indexes are gathered from the selected list items and handed over as a batch, so
            // they must match the converter's own ordering of that folder.
            if (pcSelected) { int[] indexes = new int[resultList.SelectedItems.Count]; for (int i = 0; i < resultList.SelectedItems.Count; i++) { indexes[i] = resultList.SelectedItems[i].Index; } converter.DeleteSourceFiles(sourceFolderBox.Text, indexes); }
            if (deviceSelected) { int[] indexes = new int[queueList.SelectedItems.Count]; for (int i = 0; i < queueList.SelectedItems.Count; i++) { indexes[i] = queueList.SelectedItems[i].Index; } converter.DeleteTargetFiles(targetFolderBox.Text, indexes);}
            RefreshFileLists();
        }
        
        private void CopyDeviceFilesToPc(object sender, System.EventArgs e)
        {
            if (targetFolderBox.Text == "") { return; }
            if (queueList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[queueList.SelectedItems.Count]; 
            for (int i = 0; i < queueList.SelectedItems.Count; i++) 
            { 
                indexes[i] = queueList.SelectedItems[i].Index; 
            }
            converter.CopyToPc(targetFolderBox.Text, sourceFolderBox.Text, indexes);
            // The lists are refreshed after a copy so that new files appear; the silent variants
            // below skip this refresh.
            RefreshFileLists();
        }

        private void CopyDeviceFilesSilently(object sender, System.EventArgs e)
        {
            if (targetFolderBox.Text == "") { return; }
            if (queueList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[queueList.SelectedItems.Count];
            for (int i = 0; i < queueList.SelectedItems.Count; i++)
            {
                indexes[i] = queueList.SelectedItems[i].Index;
            }
            converter.CopyToPcSilently(targetFolderBox.Text, sourceFolderBox.Text, indexes);
        }

        private void CopyPcFilesToDevice(object sender, System.EventArgs e)
        {
            if (targetFolderBox.Text == "") { return; }
            if (resultList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[resultList.SelectedItems.Count]; 
            for (int i = 0; i < resultList.SelectedItems.Count; i++) 
            { 
                indexes[i] = resultList.SelectedItems[i].Index; 
            }
            converter.CopyToDevice(sourceFolderBox.Text, targetFolderBox.Text, indexes);
            RefreshFileLists();
        }

        private void CopyPcFilesToDeviceSilently(object sender, System.EventArgs e)
        {
            if (targetFolderBox.Text == "") { return; }
            if (resultList.SelectedItems.Count == 0) { return; }
            int[] indexes = new int[resultList.SelectedItems.Count];
            for (int i = 0; i < resultList.SelectedItems.Count; i++)
            {
                indexes[i] = resultList.SelectedItems[i].Index;
            }
            converter.CopyToDeviceSilently(sourceFolderBox.Text, targetFolderBox.Text, indexes);
        }

        private void SaveConfiguration(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(defaultFolderBox.Text, presetCombo.Text, channelCombo.Text, outputFolderBox.Text, sampleRateCombo.Text, stereoCheck.Checked, outputPrefixBox.Text, normalizeCheck.Checked, codecCombo.Text, settingsCheck.Checked, settingsPathBox.Text, settingsNameBox.Text, multiThreadCheck.Checked, wizardSourceCombo.Text, modeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        private void OnOutputProfileChanged(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                channelCombo.Items.Clear();
                // The output profile combo is cleared before loading, so only the selected
                // device's profiles are listed.
                converter.LoadOutputProfiles(presetCombo.SelectedItem.ToString());
            }
        }

        private void NormalizeTitle(object sender, System.EventArgs e)
        {
            defaultFolderBox.Text = CleanPath(defaultFolderBox.Text);
        }

        private void ApplyNameToTarget(object sender, System.EventArgs e)
        {
            outputFolderBox.Text = CleanPath(outputFolderBox.Text);
            targetFolderBox.Text = outputFolderBox.Text;
            if (targetFolderBox.Text != "") { converter.LoadTargetFolder(targetFolderBox.Text); }
        }

        private void NormalizeWorkingFolder(object sender, System.EventArgs e)
        {
            outputPrefixBox.Text = CleanPath(outputPrefixBox.Text);
        }

        private void SaveConfigurationFromMenu(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(defaultFolderBox.Text, presetCombo.Text, channelCombo.Text, outputFolderBox.Text, sampleRateCombo.Text, stereoCheck.Checked, outputPrefixBox.Text, normalizeCheck.Checked, codecCombo.Text, settingsCheck.Checked, settingsPathBox.Text, settingsNameBox.Text, multiThreadCheck.Checked, wizardSourceCombo.Text, modeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        private void OnProfileSelected(object sender, System.EventArgs e)
        {
            if (converter != null)
            {
                qualityCombo.Items.Clear();
                converter.LoadProfiles(profileCombo.SelectedItem.ToString());
            }
        }

        private void AddProfile(object sender, System.EventArgs e)
        {
            // isReady marks that a profile editor is already open; only one editor is allowed at a
            // time.
            if (!isReady)
            {
                LibraryStore editor = new LibraryStore(converter, profileCombo.Text, qualityCombo.Text, true, false);
                converter.SetProfileEditor(editor);
                editor.FormClosed += OnEditorClosed;
                editor.Show();
                isReady = true;
            }
            else
            {
                MessageBox.Show("You may only Add/Edit one profile at a time.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void EditProfile(object sender, System.EventArgs e)
        {
            if (!isReady) {
                LibraryStore editor = new LibraryStore(converter, profileCombo.Text, qualityCombo.Text, false, false);
                converter.SetProfileEditor(editor);
                editor.FormClosed += OnEditorClosed;
                editor.Show();
                isReady = true;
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
            isReady = false;
            object power = powerAudioCombo.SelectedItem, output = channelCombo.SelectedItem, saved = qualityCombo.SelectedItem;
            System.Collections.ArrayList listed = new System.Collections.ArrayList(qualityCombo.Items);
            if (powerVideoCombo.SelectedItem != null) { OnConverterSelected(null, null); powerAudioCombo.SelectedItem = power; }
            if (presetCombo.SelectedItem != null) { OnOutputProfileChanged(null, null); channelCombo.SelectedItem = output; }
            if (profileCombo.SelectedItem != null) { OnProfileSelected(null, null); qualityCombo.SelectedItem = saved; }
            foreach (object name in qualityCombo.Items) { if (!listed.Contains(name)) { qualityCombo.SelectedItem = name; } }
        }

        private void DeleteProfile(object sender, System.EventArgs e)
        {
            // The last remaining profile of a device cannot be deleted.
            if (qualityCombo.Items.Count == 1) { MessageBox.Show("There must be at least 1 profile present.", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            // The "VideoWizard" profile is always kept, because the wizard submit converts with
            // that profile name.
            if (qualityCombo.Text == "VideoWizard") { MessageBox.Show("The VideoWizard profile is required. You may not delete it", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            DialogResult dr = MessageBox.Show("Are you sure you want to delete the profile: " + qualityCombo.SelectedItem.ToString(), "Delete Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.No) { return; }
            converter.RemoveProfile(profileCombo.SelectedItem.ToString(), qualityCombo.SelectedItem.ToString());
            string selectedPowerProfile;
            int powerIndex;
            // When the edited device is also the one shown in the power combos, the deleted
            // profile is removed there too. If it was the last item, the index steps back one; for
            // example, deleting index 2 of 3 items leaves 2 items and selects index 1.
            if (profileCombo.Text == powerVideoCombo.Text)
            {
                selectedPowerProfile = powerAudioCombo.Text;
                powerIndex = powerAudioCombo.Items.IndexOf(qualityCombo.SelectedItem);
                powerAudioCombo.Items.RemoveAt(powerIndex);
                if (powerAudioCombo.Items.Count == powerIndex) { powerIndex--; }
                // The selection moves only if the deleted profile was the selected one; otherwise
                // the current choice stays.
                if (qualityCombo.Text == selectedPowerProfile) { powerAudioCombo.SelectedIndex = powerIndex; }
            }
            string selectedOutputProfile;
            int outputIndex;
            if (profileCombo.Text == presetCombo.Text)
            {
                selectedOutputProfile = channelCombo.Text;
                outputIndex = channelCombo.Items.IndexOf(qualityCombo.SelectedItem);
                channelCombo.Items.RemoveAt(outputIndex);
                if (channelCombo.Items.Count == outputIndex) { outputIndex--; }
                if (qualityCombo.Text == selectedOutputProfile)
                {
                    channelCombo.SelectedIndex = outputIndex;
                    // The saved settings are rewritten only when the deleted profile was the
                    // default output profile, so the stored setting never names a removed profile.
                    converter.UpdateSettings(defaultFolderBox.Text, presetCombo.Text, channelCombo.Text, outputFolderBox.Text, sampleRateCombo.Text, stereoCheck.Checked, outputPrefixBox.Text, normalizeCheck.Checked, codecCombo.Text, settingsCheck.Checked, settingsPathBox.Text, settingsNameBox.Text, multiThreadCheck.Checked, wizardSourceCombo.Text, modeCombo.Text, minimizeToTrayCheck.Checked);
                }
            }
            // The index is looked up before RemoveAt so the neighbouring item can be selected
            // afterwards.
            int profileIndex = qualityCombo.Items.IndexOf(qualityCombo.SelectedItem);
            qualityCombo.Items.RemoveAt(profileIndex);
            if (qualityCombo.Items.Count == profileIndex) { profileIndex--; }
            qualityCombo.SelectedIndex = profileIndex;
        }

        private void ToggleLengthOptions(object sender, System.EventArgs e)
        {
            if (settingsCheck.Checked == true)
            {
                settingsPathBox.Enabled = true;
                settingsNameBox.Enabled = true;
                settingsPathBox.Enabled = true;
            }
            if (settingsCheck.Checked == false)
            {
                settingsPathBox.Text = "";
                settingsNameBox.Text = "";
                settingsPathBox.Enabled = false;
                settingsNameBox.Enabled = false;
                settingsPathBox.Enabled = false;
            }
        }

        private void NormalizeLengthField(object sender, System.EventArgs e)
        {
            settingsPathBox.Text = CleanPath(settingsPathBox.Text);
        }

        private void SaveSettings(object sender, System.EventArgs e)
        {
            converter.UpdateSettings(defaultFolderBox.Text, presetCombo.Text, channelCombo.Text, outputFolderBox.Text, sampleRateCombo.Text, stereoCheck.Checked, outputPrefixBox.Text, normalizeCheck.Checked, codecCombo.Text, settingsCheck.Checked, settingsPathBox.Text, settingsNameBox.Text, multiThreadCheck.Checked, wizardSourceCombo.Text, modeCombo.Text, minimizeToTrayCheck.Checked);
            ReloadSettings();
        }

        private void HandleBrowserTitle(object sender, System.EventArgs e)
        {
            // The branches key off page titles set by the loaded pages: banner and interstitial
            // pages force the loading tab, and the interstitial hides the toolbar until a later
            // page restores it.
            if (helpBrowser.DocumentTitle.StartsWith("Banners"))
            {
                if (mainTabs.SelectedTab != loadingTab) { mainTabs.SelectedTab = loadingTab; }
            }
            else if (helpBrowser.DocumentTitle.StartsWith("Interstitial"))
            {
                homeButton.Visible = false;
                convertToolButton.Visible = false;
                presetsToolButton.Visible = false;
                helpToolButton.Visible = false;
                statusToolLabel.Text = "Your Conversion has Started - Click Ad or Scroll to the Bottom to Close Page";
                statusToolLabel.Visible = true;
                if (mainTabs.SelectedTab != loadingTab) { mainTabs.SelectedTab = loadingTab; }
            }
            else if (mainBrowser.DocumentTitle.StartsWith("Redirect:"))
            {
                // "Redirect:" is 9 characters, so Substring(9) leaves the target address; a title
                // of "Redirect:about:blank" navigates to "about:blank".
                string newURL = mainBrowser.DocumentTitle.Substring(9);
                mainBrowser.Navigate(newURL);
            }
            else
            {
                statusToolLabel.Visible = false;
                statusToolLabel.Text = "Click Ad";
                homeButton.Visible = true;
                convertToolButton.Visible = true;
                presetsToolButton.Visible = true;
                helpToolButton.Visible = true;
                // A title of "Close:Convert…" tells the app to leave the page and return to the
                // convert tab; the exact suffix chooses which inner tab is shown.
                if (helpBrowser.DocumentTitle.StartsWith("Close:Convert"))
                {
                    if (helpBrowser.DocumentTitle == "Close:ConvertProgress") { browserTabs.SelectedTab = optionsPage; }
                    if (helpBrowser.DocumentTitle == "Close:ConvertVideoFile") { browserTabs.SelectedTab = wizardPage; }
                    mainTabs.SelectedTab = convertPage;
                    ClearToolbarChecks();
                    convertToolButton.Checked = true;
                    // The page is blanked after handling so the same close title is not acted on
                    // again.
                    helpBrowser.Navigate("about:blank");
                }
            }
        }
        
        public void ShowFirstRun()
        {
            FileQueue queueForm = new FileQueue(converter);
            converter.RegisterFileQueue(queueForm);
            foreach (object device in presetCombo.Items) { converter.AddDeviceChoice(device.ToString()); }
            // The main form stays disabled until SetFormEnabled(true) is called, so the queue form
            // must re-enable it when it closes. Both wait for the main window to show: under Mono a
            // window shown earlier lies beneath it, and a form disabled before Application.Run is
            // never enabled again.
            Shown += (s, e) => { queueForm.Show(this); this.Enabled = false; };
        }

        public void SetFormEnabled(bool value)
        {
            this.Enabled = value;
        }

        public void ShowAbout()
        {
            AboutForm aboutForm = new AboutForm(converter);
            aboutForm.Show();
            // As with the options form, the main window stays disabled until re-enabled by a call
            // to SetFormEnabled.
            this.Enabled = false;
        }

        #region "Callback Function"

        public void AddDevice(string deviceName)
        {
            string[] fileManagerDevices;
            int i;
            fileManagerDevices = new string[] { "PSP (PlayStation Portable)", "PS3 (PlayStation 3)", "Wii", "Xbox 360" };
            // Any device from this list makes the extra output button visible; other devices only
            // add their name to the three combos.
            for (i = 0; i < fileManagerDevices.Length; i++)
            {
                if (deviceName == fileManagerDevices[i])
                {
                    outputToolButton.Visible = true;
                }
            }
            powerVideoCombo.Items.Add(deviceName);
            profileCombo.Items.Add(deviceName);
            presetCombo.Items.Add(deviceName);
        }

        public void ShowMessage(string title, string message, string buttons, string icon)
        {
            MessageBoxButtons buttonStyle = MessageBoxButtons.OK;
            MessageBoxIcon iconStyle = MessageBoxIcon.Information;
            // Only "OK" and "Exclamation" are recognised; any other value falls back to an OK
            // button and an information icon.
            if (buttons == "OK") { buttonStyle = MessageBoxButtons.OK; }
            if (icon == "Exclamation") { iconStyle = MessageBoxIcon.Exclamation; }
            MessageBox.Show(message, title, buttonStyle, iconStyle);
        }

        public bool IsOverwriteChecked()
        {
            return overwriteCheck.Checked;
        }

        public void SetStatusText(string value)
        {
            inputNameLabel.Text = value;
        }

        public void SetProgress(int value)
        {
            // Assigning Value throws if it lies outside the bar's Minimum and Maximum, so callers
            // must pass a value in that range.
            progressBar.Value = value;
            // The taskbar is updated only for a nonzero value; with Minimum 0 and Maximum 100, a
            // value of 40 reports 40 of 100.
            if (progressBar.Value != 0)
            {
                ulong total = (ulong)(progressBar.Maximum - progressBar.Minimum);
                ulong complete = (ulong)(progressBar.Value - progressBar.Minimum);
                Win32.Taskbar.TaskbarProgress.SetProgressValue(this.Handle, complete, total);
            }
            // A zero value clears the percentage text instead of showing "0%".
            if (progressBar.Value == 0)
            {
                titleLabel.Text = "";
            }
            else
            {
                titleLabel.Text = progressBar.Value.ToString() + "%";
            }

        }

        public void SetStatusLabel(string value)
        {
            trimStartLabel.Text = value;
        }

        public void SetElapsedText(string value)
        {
            trimEndLabel.Text = value;
        }

        public void SetRemainingText(string value)
        {
            frameRateLabel.Text = value;
        }

        public void SetSizeText(string value)
        {
            rotationLabel.Text = value;
        }

        public void SetBitrateText(string value)
        {
            resolutionLabel.Text = value;
        }

        public void SetFrameText(string value)
        {
            cropLabel.Text = value;
        }

        public void AppendConversionStats()
        {
            WriteLog("Conversion Stats");
            WriteLog(sizeLabel.Text + " " + trimEndLabel.Text);
            WriteLog(bitrateLabel.Text + " " + frameRateLabel.Text);
            WriteLog(formatLabel.Text + " " + rotationLabel.Text);
            WriteLog(durationLabel.Text + " " + resolutionLabel.Text);
            WriteLog(aspectLabel.Text + " " + cropLabel.Text);
        }

        public void AddQueueItem(string fileName)
        {
            ListViewItem item = new ListViewItem(new string[]{ fileName });
            fileList.Items.Add(item);
            UpdateQueueButtons(null, EventArgs.Empty);
        }

        public void RemoveFirstQueueItem()
        {
            // This assumes the queue list is not empty, because RemoveAt(0) on an empty list
            // throws.
            fileList.Items.RemoveAt(0);
            UpdateQueueButtons(null, EventArgs.Empty);
        }

        public void NavigateConversionStep(string container, string videoCodec, string audioCodec, string length, string width, string height, string aspect)
        {
            // The version and length are sent on every wizard step; the chosen skip mode decides
            // which step page opens and which panels are shown as already done.
            string query = "?version=" + supportLabel.Text;
            query += ("&length=" + length);
            if (wizardModeTabs.SelectedTab == normalPage)
            {
                if (wizardSourceCombo.Text == "Show All Steps")
                {
                    query += ("&con=" + container + "&vco=" + videoCodec + "&aco=" + audioCodec + "&res=" + width + "x" + height + "&asp=" + aspect);
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/2.php" + query);
                }
                else if (wizardSourceCombo.Text == "Skip Step 2")
                {
                    // "&skip=O" opens step 3 directly and marks step two's panel as shown.
                    query += "&skip=O";
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/3.php" + query);
                    videoPanel.BackColor = Color.Transparent;
                    stepTwoPanel.Visible = true;
                }
                else if (wizardSourceCombo.Text == "Skip Steps 2 and 3")
                {
                    query += "&skip=OT";
                    wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/4.php" + query);
                    videoPanel.BackColor = Color.Transparent;
                    stepTwoPanel.Visible = true;
                    audioPanel.Visible = true;
                }
            }
        }

        public void AddPowerProfile(string profileName)
        {
            powerAudioCombo.Items.Add(profileName);
        }

        public void AddDefaultProfile(string profileName)
        {
            channelCombo.Items.Add(profileName);
        }

        public void AddListedProfile(string profileName)
        {
            qualityCombo.Items.Add(profileName);
        }

        public void SetInputType(string value) { presetCombo.SelectedItem = value; }
        public void SetOutputType(string value) { channelCombo.SelectedItem = value; }
        public void SetPrimaryInputType(string value) { powerVideoCombo.SelectedItem = value; }
        public void SetPrimaryOutputType(string value) { powerAudioCombo.SelectedItem = value; }
        public void SetSecondaryInputType(string value) { profileCombo.SelectedItem = value; }
        public void SetSecondaryOutputType(string value) { qualityCombo.SelectedItem = value; }
        public void SetOutputFolder(string value) { sampleRateCombo.Text = value; }
        public void SetOutputName(string value) { defaultFolderBox.Text = value; }
        public void SetOutputPath(string value) { outputFolderBox.Text = value; }
        public void SetOverwrite(bool value) { stereoCheck.Checked = value; }
        public void SetClipEnabled(bool value) { settingsCheck.Checked = value; }
        public void SetClipStart(string value) { settingsPathBox.Text = value; }
        public void SetClipLength(string value) { settingsNameBox.Text = value; }
        public void SetTempPath(string value) { outputPrefixBox.Text = value; }
        public void SetKeepTemp(bool value) { normalizeCheck.Checked = value; }
        public void SetCommand(string value) { codecCombo.Text = value; }
        public void SetArtworkDownload(bool value) { multiThreadCheck.Checked = value; }
        public void SetArtworkWidth(string value) { wizardSourceCombo.SelectedItem = value; }
        public void SetArtworkHeight(string value) { modeCombo.SelectedItem = value; }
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

        public void ShowAlert(string text)
        {
            MessageBox.Show(text, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public string GetSelectedText()
        {
            return channelCombo.Text;
        }

        public string GetSelectedPath()
        {
            return presetCombo.Text;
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
            resultList.Items.Clear();
            queueList.Items.Clear();
        }

        public void ClearPcFiles()
        {
            resultList.Items.Clear();
        }

        public void AddPcFile(int index, string name, string info)
        {
            resultList.Items.Add(new ListViewItem(new string[] { name, info }));
        }

        public void ClearDeviceFiles()
        {
            queueList.Items.Clear();
        }

        public void AddDeviceFile(int index, string name, string info)
        {
            queueList.Items.Add(new ListViewItem(new string[] { name, info }));
        }

        /// <summary>
        /// Deletes the files; false when one of them could not be deleted.
        /// </summary>
        public bool DeleteFiles(string[] paths)
        {
            return TryFiles(delegate { foreach (string path in paths) { File.Delete(path); } });
        }

        /// <summary>
        /// Moves each file to the path of the same index; false when one could not be moved.
        /// </summary>
        public bool MoveFiles(string[] paths, string[] otherPaths)
        {
            return TryFiles(delegate { for (int i = 0; i < paths.Length; i++) { File.Move(paths[i], otherPaths[i]); } });
        }

        /// <summary>
        /// Copies each file to the path of the same index; false when one could not be copied.
        /// </summary>
        public bool CopyFiles(string[] paths, string[] otherPaths)
        {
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
            batchList.Items.Add(new ListViewItem(new string[] { fileName, address, folder, status, percent, size, fileType }));
        }

        /// <summary>
        /// A row that is no longer in the list (removed meanwhile) is left alone.
        /// </summary>
        public void UpdateDownload(int index, string percent, string address, string folder, string fileName, string status, string size, string fileType)
        {
            if (index < 0 || index >= batchList.Items.Count) { return; }
            string[] values = new string[] { fileName, address, folder, status, percent, size, fileType };
            for (int i = 0; i < values.Length; i++) { batchList.Items[index].SubItems[i].Text = values[i]; }
        }

        public void SetDownloadFolder(string path)
        {
            outputPrefixBox.Text = path;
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
        /// "normal" clears all wizard inputs and panels, and "power" clears only the three power
        /// fields; any other value changes nothing.
        /// </summary>
        private void ResetUiForMode(string mode)
        {
            if (mode == "normal")
            {
                videoPanel.Visible = false;
                stepTwoPanel.Visible = false;
                audioPanel.Visible = false;
                finalPanel.Visible = false;
                inputFileNameBox.Text = "";
                inputPathLabel.Text = "";
                outputPathBox.Text = "";
                baseNameBox.Text = "";
                videoPanel.BackColor = Color.Transparent;
                stepTwoPanel.BackColor = Color.Transparent;
                audioPanel.BackColor = Color.Transparent;
                finalPanel.BackColor = Color.Transparent;
                wizardModeTabs.SelectedTab = normalPage;
            }
            if (mode == "power")
            {
                loadingPathBox.Text = "";
                loadingUrlBox.Text = "";
                loadingNoteBox.Text = "";
                wizardModeTabs.SelectedTab = powerTab;
            }
        }

        private void ResetAndNavigate(string mode)
        {
            ResetUiForMode(mode);
            // The wizard start page follows the mode setting; a value other than Prompt, Normal or
            // Power leaves the browser where it is.
            if (modeCombo.Text == "Prompt") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/index.php" + GetWizardQuery()); }
            if (modeCombo.Text == "Normal") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/normal/1.php" + GetWizardQuery()); }
            if (modeCombo.Text == "Power") { wizardBrowser.Navigate("http://www.audioconverter.example/software/audioconverter2/" + GetSiteFolder() + "/videowizard/power/1.php" + GetWizardQuery()); }
        }


        private void LoadSettings()
        {
            ToggleLengthOptions(this, EventArgs.Empty);
        }

        private void ReloadSettings()
        {
            converter.SaveWindowLayout(Top, Left, Width, Height, fileNameColumn.Width);
            converter.LoadSettingsFor(presetCombo.Text);
        }

        /// <summary>
        /// Opens the start page of this version in the main browser.
        /// </summary>
        private void Start(string device)
        {
            mainBrowser.Navigate("http://www.converterhome.example/software/audioconverter2/" + GetVersion() + "/start/index.php" + GetQueryString());
        }

        private void ReportError(int code, string text, Exception ex)
        {
            ShowError(code, text, ex);
        }

        private void ShowError(int code, string text, Exception ex)
        {
            string message = "Error " + code + (text == "" ? "" : ": " + text) + (ex == null ? "" : "\n" + ex.Message);
            if (logBox != null) { WriteLog(message); }
            MessageBox.Show(message, "Audio Converter", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public string GetVersion()
        {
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
            return new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath;
        }

        private string GetInputFileFilter()
        {
            return "Media Files|*.m4a;*.mp3;*.wav;*.wma;*.mp4;*.m4v;*.avi;*.mpg;*.wmv;*.asf;*.vob;*.mov;*.mkv;*.flv|All Files|*.*";
        }

        public void WriteLog(string text)
        {
            logBox.AppendText(text + "\n");
        }

        /// <summary>
        /// A path without surrounding spaces or closing separators.
        /// </summary>
        private string CleanPath(string path)
        {
            return path.Trim().TrimEnd('\\', '/');
        }

        /// <summary>
        /// The wizard's audio choice becomes the format and bitrate of the chosen device's
        /// VideoWizard profile, which the wizard's submit converts with; its other values stay.
        /// </summary>
        private void ApplyAudioChoice(string af, string aq)
        {
            string device = presetCombo.Text;
            string profile = "VideoWizard";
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
            browserTabs.SelectedTab = optionsPage;
        }

        private void RefreshFileLists()
        {
            if (sourceFolderBox.Text != "") { converter.LoadSourceFolder(sourceFolderBox.Text); }
            if (targetFolderBox.Text != "") { converter.LoadTargetFolder(targetFolderBox.Text); }
        }

        /// <summary>
        /// A link to an audio file of a handled type is downloaded instead of shown.
        /// </summary>
        private void OnMainNavigating(object sender, GeckoNavigatingEventArgs e)
        {
            string extension = Path.GetExtension(e.Uri.AbsolutePath);
            if (converter.IsSupportedFile(e.Uri.AbsolutePath))
            {
                e.Cancel = true;
                converter.StartDownload(e.Uri.ToString(), extension);
            }
        }
        #endregion

#region "App"

        private void ResetTabSelections()
        {
            helpFormatCombo.SelectedIndex = 0;
            helpQualityCombo.SelectedIndex = 0;
            wizardExtraButton.Visible = true;
        }

#endregion
    }
}
