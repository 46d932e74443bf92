// Stand-in for the player's work area (wkaDataField): the full work area would outgrow all its callers,
// so this holds only the members the main window calls. It lists the download folder's dictations from
// its VoiceFolder.xml and asks the library's rules about the selected one. What a command would hand to
// its host (playback, speech recognition, the codec, e-mail/FTP transfer, the word processor) is shown
// in the work area instead of done. A transfer started by submit runs until it ends or is stopped.
using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DSS.FileOperationLib;
using DSS.FolderLib;
using DSS.FolderXMLLib;
using DSS.TransferOperationLib;
using OptionManagement;

namespace DSS.TransferOperationLib
{
    public enum TransferMode { Manual }
}

namespace DSS.PlayerLib
{
    /// <summary>
    /// A list pane whose right-click menu offers the commands whose handler is set.
    /// </summary>
    public class GridlinesPane : ListView
    {
        public EventHandler PlayHandler { get; set; }
        public EventHandler EditDictationHandler { get; set; }
        public EventHandler ConvertDictationHandler { get; set; }
        public EventHandler StartVoiceRecognitionHandler { get; set; }
        public EventHandler EncryptHandler { get; set; }
        public EventHandler DecryptHandler { get; set; }
        public EventHandler EditJobDataHandler { get; set; }
        public EventHandler SubmitForEmailHandler { get; set; }
        public EventHandler SubmitForFTPHandler { get; set; }
        public EventHandler OpenDocumentHandler { get; set; }
        public EventHandler AssociateWithDocumenttHandler { get; set; }
        public EventHandler RemoveAssociateWithDocumenttHandler { get; set; }
        public EventHandler CopyToFolderHandler { get; set; }
        public EventHandler MoveToFolderHandler { get; set; }
        public EventHandler DeleteHandler { get; set; }
        public EventHandler RestoreHandler { get; set; }
        public EventHandler StartTranscriptionHandler { get; set; }
        public EventHandler ChangeStatusHandler { get; set; }
        public EventHandler PlayCheckHandler { get; set; }

        public GridlinesPane()
        {
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Opening += Menu_Opening;
        }

        private void Menu_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip.Items.Clear();
            var entries = new (string, EventHandler)[] {
                ("Play", PlayHandler), ("Edit dictation", EditDictationHandler), ("Convert dictation", ConvertDictationHandler),
                ("Start speech recognition", StartVoiceRecognitionHandler), ("Encrypt", EncryptHandler), ("Decrypt", DecryptHandler),
                ("Job data", EditJobDataHandler), ("Submit by e-mail", SubmitForEmailHandler), ("Submit by FTP", SubmitForFTPHandler),
                ("Open document", OpenDocumentHandler), ("Associate with document", AssociateWithDocumenttHandler),
                ("Remove association with document", RemoveAssociateWithDocumenttHandler), ("Copy to folder", CopyToFolderHandler),
                ("Move to folder", MoveToFolderHandler), ("Delete", DeleteHandler), ("Restore", RestoreHandler),
                ("Start transcription", StartTranscriptionHandler), ("Change status", ChangeStatusHandler), ("Play check", PlayCheckHandler) };
            foreach (var entry in entries)
            {
                if (entry.Item2 != null) ContextMenuStrip.Items.Add(entry.Item1, null, entry.Item2);
            }
            e.Cancel = ContextMenuStrip.Items.Count == 0;
        }
    }

    /// <summary>
    /// The content list: the dictations of the download folder.
    /// </summary>
    public class ContentsList : GridlinesPane
    {
        public readonly ToolStripButton ContentsFilter = new ToolStripButton("Waiting only");
        public readonly ToolStripButton ContentsInline = new ToolStripButton("Inline edit");

        public ContentsList()
        {
            Columns.Add("File name", 240);
            Columns.Add("Status", 120);
        }

        /// <summary>
        /// Applies the inline-edit setting to the list.
        /// </summary>
        public void inlineEditButton_Click(object sender, EventArgs e)
        {
            LabelEdit = ContentsInline.Checked = UtilDataManager.GetInstance().UserOtherSettings.uiInlineEdit == 1;
        }
    }

    /// <summary>
    /// The information pane: the selected dictation.
    /// </summary>
    public class InformationPane : GridlinesPane
    {
        public InformationPane()
        {
            Columns.Add("Item", 120);
            Columns.Add("Value", 240);
        }

        public void ShowDictation(DictationReference dictation)
        {
            Items.Clear();
            if (dictation == null) return;
            Items.Add(new ListViewItem(new[] { "File name", dictation.FileName }));
            Items.Add(new ListViewItem(new[] { "Status", dictation.DictationStatus.ToString() }));
            Items.Add(new ListViewItem(new[] { "Process", dictation.DictationProcess.ToString() }));
        }
    }

    /// <summary>
    /// The device tree: the connected recorder and its registered folders.
    /// </summary>
    public class DeviceTree : TreeView
    {
        private readonly ToolStripMenuItem settingsItem = new ToolStripMenuItem("Device settings");

        public DeviceTree()
        {
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add(settingsItem);
        }

        public bool DeviceSettingsEnable
        {
            get { return settingsItem.Enabled; }
            set { settingsItem.Enabled = value; }
        }

        public void ShowDevice(Device device)
        {
            Nodes.Clear();
            TreeNode root = Nodes.Add("Recorder: " + device.StoragePath);
            foreach (FolderReference folder in FileOperation.Instance.Processor.GetStorageDeviceFolders(device))
            {
                root.Nodes.Add(folder.FolderPath);
            }
            root.Expand();
        }
    }

    /// <summary>
    /// The work area. It also serves as its own FileEvent, PlayEvent, EditEvent, ViewEvent and ToolsEvent.
    /// </summary>
    public class WorkArea : UserControl
    {
        public event EventHandler StateChanged;
        public readonly ContentsList ContentsListsGridlines = new ContentsList();
        public readonly InformationPane InformationGridlines = new InformationPane();
        public readonly DeviceTree DeviceTreeObj = new DeviceTree();
        // What the last command would have handed to its host.
        public readonly ToolStripLabel HostLabel = new ToolStripLabel();
        private readonly Timer transferTimer = new Timer { Interval = 10000 };
        private readonly Timer downloadTimer = new Timer { Interval = 500 };
        private Device device;
        private bool playing;

        public WorkArea()
        {
            ToolStrip listBar = new ToolStrip();
            listBar.Items.AddRange(new ToolStripItem[] { ContentsListsGridlines.ContentsFilter, ContentsListsGridlines.ContentsInline, new ToolStripSeparator(), HostLabel });
            ContentsListsGridlines.Dock = DockStyle.Fill;
            InformationGridlines.Dock = DockStyle.Bottom;
            DeviceTreeObj.Dock = DockStyle.Left;
            DeviceTreeObj.Width = 200;
            Controls.AddRange(new Control[] { ContentsListsGridlines, InformationGridlines, listBar, DeviceTreeObj });

            ContentsListsGridlines.SelectedIndexChanged += delegate
            {
                InformationGridlines.ShowDictation(SelectedDictation);
                playing = false;
                OnStateChanged();
            };
            ContentsListsGridlines.ContentsFilter.Click += delegate
            {
                UtilDataManager.GetInstance().UserOtherSettings.uiFilter ^= 1;
                RestoreOptionManagerData();
            };
            ContentsListsGridlines.ContentsInline.Click += delegate
            {
                UtilDataManager.GetInstance().UserOtherSettings.uiInlineEdit ^= 1;
                OnStateChanged();
            };
            transferTimer.Tick += delegate { StopTransferOperation(TransferMode.Manual); };
            downloadTimer.Tick += delegate
            {
                if (CommandManager.GetInstance().ProcessCount > 0) return;
                downloadTimer.Stop();
                RestoreOptionManagerData();
            };
        }

        public WorkArea FileEvent { get { return this; } }
        public WorkArea PlayEvent { get { return this; } }
        public WorkArea EditEvent { get { return this; } }
        public WorkArea ViewEvent { get { return this; } }
        public WorkArea ToolsEvent { get { return this; } }
        public ContentsList ContentList { get { return ContentsListsGridlines; } }

        /// <summary>
        /// The download folder, whose dictations the content list shows.
        /// </summary>
        public FolderReference Folder
        {
            get { return new FolderReference(FolderType.Download, FileOperation.Instance.DownloadFolder); }
        }

        public DictationReference SelectedDictation
        {
            get { return ContentsListsGridlines.SelectedItems.Count == 0 ? null : (DictationReference)ContentsListsGridlines.SelectedItems[0].Tag; }
        }

        /// <summary>
        /// Lists the download folder's dictations again and applies the saved filter and inline-edit settings.
        /// </summary>
        public void RestoreOptionManagerData()
        {
            bool filter = ContentsListsGridlines.ContentsFilter.Checked = UtilDataManager.GetInstance().UserOtherSettings.uiFilter == 1;
            ContentsListsGridlines.inlineEditButton_Click(this, EventArgs.Empty);
            ContentsListsGridlines.Items.Clear();
            foreach (VoiceFolderItem item in new VoiceFolderXml(FileOperation.Instance.DownloadFolder).GetItems())
            {
                if (filter && item.Status != DictationStatus.Waiting) continue;
                DictationReference dictation = new DictationReference { FileName = item.FileName, DictationStatus = item.Status, DictationProcess = DictationProcess.Transcription };
                ContentsListsGridlines.Items.Add(new ListViewItem(new[] { item.FileName, item.Status.ToString() }) { Tag = dictation });
            }
            InformationGridlines.ShowDictation(null);
            OnStateChanged();
        }

        /// <summary>
        /// Connects the recorder that the RecorderFolder setting names, with download on.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string recorder = ConfigurationManager.AppSettings["RecorderFolder"];
            if (string.IsNullOrEmpty(recorder)) return;
            MediaSetting media;
            device = new Device(recorder);
            if (FileOperation.Instance.DeviceConnect.Connect(device, true, true, out media) != ResultCode.SMART_SUCCESS)
            {
                device = null;
                return;
            }
            DeviceTreeObj.ShowDevice(device);
            downloadTimer.Start();
        }

        public void Disconnect()
        {
            if (device != null) FileOperation.Instance.DeviceConnect.Disconnect(device);
            device = null;
        }

        /// <summary>
        /// Takes a command on the selected dictation and shows what it would hand to its host.
        /// </summary>
        public void Execute(string hostAction)
        {
            HostLabel.Text = hostAction + ": " + SelectedDictation.FileName;
            OnStateChanged();
        }

        public void Play()
        {
            playing = !playing;
            Execute(playing ? "Playback started" : "Playback stopped");
        }

        public void Transfer(string hostAction)
        {
            transferTimer.Start();
            Execute(hostAction);
        }

        public bool IsProcessing
        {
            get { return transferTimer.Enabled; }
        }

        public void StopTransferOperation(TransferMode mode)
        {
            transferTimer.Stop();
            OnStateChanged();
        }

        private void OnStateChanged()
        {
            if (StateChanged != null) StateChanged(this, EventArgs.Empty);
        }

        private bool Selected()
        {
            return SelectedDictation != null;
        }

        private bool Allowed(MainCommand command)
        {
            return Selected() && ValidateExecuteCommand.ValidateCommnad(SelectedDictation, Folder, command, ModuleType.TranscriptionModule) == ResultCode.Success;
        }

        // ----- FileEvent
        public bool StartTranscriptionCheck() { return Allowed(MainCommand.Lock); }
        public bool StartAudioCaptureCheck() { return true; }
        public bool ConvertDictationCheck() { return Selected(); }
        public bool StartVoiceRecognitionCheck() { return Selected(); }
        public bool ImportDictationCheck() { return true; }
        public bool ExportDictationCheck() { return Allowed(MainCommand.ExportData); }
        public bool SplitCheck() { return Selected(); }
        public bool joinCheck() { return Selected(); }
        public bool DecryptCheck() { return Selected(); }
        public bool EditJobDataCheck() { return Allowed(MainCommand.PropertyDialog); }
        public bool ChangeStatusCheck() { return Allowed(MainCommand.Release); }
        public bool OpenDocumentCheck() { return Selected(); }
        public bool AssociateWithDocumentCheck(bool toolbar) { return Selected(); }
        public bool RemoveAssociationWithDocumentCheck(bool toolbar) { return Selected(); }

        // ----- PlayEvent
        public bool InsertIndexMarkCheck() { return playing; }
        public bool DeleteIndexMarkCheck() { return playing; }
        public bool ViewAllIndexMarkCheck() { return Selected(); }
        public bool IntroScanCheck() { return Selected(); }

        // ----- EditEvent
        public bool CutCheck() { return Allowed(MainCommand.Cut); }
        public bool CopyCheck() { return Allowed(MainCommand.Copy); }
        public bool PasteCheck() { return false; }
        public bool DeleteCheck() { return Allowed(MainCommand.CmdDelete); }
        public bool CopyToFolderCheck() { return Allowed(MainCommand.Copy); }
        public bool MoveToFolderCheck() { return Allowed(MainCommand.CmdCut); }

        // ----- ViewEvent
        public bool SwitchToPlaybackControlWindowCheck() { return true; }

        // ----- ToolsEvent
        public bool hotKeysOnOffCheck() { return true; }
        public bool SubmitForEmailCheck() { return Selected() && !IsProcessing; }
        public bool SubmitForFTPCheck() { return Selected() && !IsProcessing; }
        public bool SendAndReceiveCheck() { return !IsProcessing; }
        // The recorder's speaker while a recorder is connected, the PC's otherwise.
        public DeviceType SelectSpearkerCheck() { return device != null ? DeviceType.Minoza : DeviceType.Parcorder; }
    }
}
