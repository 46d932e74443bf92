using System;
using System.Windows.Forms;
using DSS.CommonGUILib;
using DSS.DictationLib;
using DSS.FileOperationLib;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.PlayerLib;
using OptionManagement;

namespace DSS.App.TranscriptionModule
{
    public partial class MainWindow
    {
        #region コントロール

        // 標準ツールバー(RestoreToolBar はこの順で0～15として読みます)
        private readonly ToolStrip StandardToolbar = new ToolStrip();
        private readonly ToolStripButton StartTranscriptionButton = new ToolStripButton("Start transcription");
        private readonly ToolStripButton ConvertDictationButton = new ToolStripButton("Convert dictation");
        private readonly ToolStripButton StartVoiceRecognitionButton = new ToolStripButton("Start speech recognition");
        private readonly ToolStripButton ImportDictationButton = new ToolStripButton("Import dictation");
        private readonly ToolStripButton ExportDictationButton = new ToolStripButton("Export dictation");
        private readonly ToolStripButton SpritButton = new ToolStripButton("Split");
        private readonly ToolStripButton JoinButton = new ToolStripButton("Join");
        private readonly ToolStripButton insertIndexMarkButton = new ToolStripButton("Insert index mark");
        private readonly ToolStripButton deleteIndexMarkButon = new ToolStripButton("Delete index mark");
        private readonly ToolStripButton viewAllIndexMarkButton = new ToolStripButton("View all index marks");
        private readonly ToolStripButton introScanButton = new ToolStripButton("Intro scan");
        private readonly ToolStripButton RefreshButton = new ToolStripButton("Refresh");
        private readonly ToolStripButton switchToPlaybackControlWindowButton = new ToolStripButton("Playback control");
        private readonly ToolStripButton HotKeyButton = new ToolStripButton("Hot keys");
        private readonly ToolStripButton SelectSperkerButton = new ToolStripButton("Select speaker");
        private readonly ToolStripButton FootSettingsButton = new ToolStripButton("Foot switch settings");
        private readonly ContextMenuStrip standardContextMenuStrip = new ContextMenuStrip();

        // 編集ツールバー(editContextMenuStrip の0～5)
        private readonly ToolStrip editToolbar = new ToolStrip();
        private readonly ToolStripButton CutButton = new ToolStripButton("Cut");
        private readonly ToolStripButton CopyButton = new ToolStripButton("Copy");
        private readonly ToolStripButton PasteButton = new ToolStripButton("Paste");
        private readonly ToolStripButton DeleteButton = new ToolStripButton("Delete");
        private readonly ToolStripButton CopyToFolderButton = new ToolStripButton("Copy to folder");
        private readonly ToolStripButton MoveToFolderButton = new ToolStripButton("Move to folder");
        private readonly ContextMenuStrip editContextMenuStrip = new ContextMenuStrip();

        // 文書・送信ツールバー
        private readonly ToolStrip documentToolbar = new ToolStrip();
        private readonly ToolStripButton startAudioCaptureButton = new ToolStripButton("Start audio capture");
        private readonly ToolStripButton DecryptButton = new ToolStripButton("Decrypt");
        private readonly ToolStripButton editJobDataButton = new ToolStripButton("Job data");
        private readonly ToolStripButton ChangeStatusButton = new ToolStripButton("Change status");
        private readonly ToolStripSplitButton SubmitEMailSplitButton = new ToolStripSplitButton("Submit by e-mail");
        private readonly ToolStripButton SubmitFTPButton = new ToolStripButton("Submit by FTP");
        private readonly ToolStripButton OpenDocumentButton = new ToolStripButton("Open document");
        private readonly ToolStripButton associateDocumentButton = new ToolStripButton("Associate document");
        private readonly ToolStripButton removeAssociateDocumentButton = new ToolStripButton("Remove association");
        private readonly ToolStripSplitButton SendRecerveSplitButton = new ToolStripSplitButton("Send/Receive");

        // メニュー
        private readonly ToolStripMenuItem statusBarMenuItem = new ToolStripMenuItem("Status bar") { Checked = true };
        private readonly ToolStripMenuItem gridlinesMenuItem = new ToolStripMenuItem("Grid lines");
        private readonly ToolStripMenuItem footSwitchMenuItem = new ToolStripMenuItem("Foot switch settings");
        private readonly ToolStripMenuItem hotkeyOnOffMenuItem = new ToolStripMenuItem("Hot keys");
        private readonly ToolStripMenuItem filterOnOffMenuItem = new ToolStripMenuItem("Filter");
        private readonly ToolStripMenuItem inlineEditMenuItem = new ToolStripMenuItem("Inline edit");
        private readonly ToolStripMenuItem pCSpeakerMenuItem = new ToolStripMenuItem("PC speaker");
        private readonly ToolStripMenuItem minozaDeviceSpeakerMenuItem = new ToolStripMenuItem("Recorder speaker");

        private readonly StatusStrip tmStatusbar = new StatusStrip();
        private readonly Panel playbackControlPanel = new Panel();
        private readonly WorkArea wkaDataField = new WorkArea();

        #endregion

        #region フィールド

        private CommonMethods.IconSize iconSize = CommonMethods.IconSize.Normal;
        private readonly ToolBarInfo toolBarInfo = new ToolBarInfo();
        private PopupProcess waitProcessDialog;
        private Timer _closeWaitTimer;
        private bool sendReceiveFlg;

        private CommonMethods.IconSize IconSize
        {
            get { return iconSize; }
        }

        // UtilDataManager が保持するオプションそのものです。
        private UsrWcMainWindow optionMainData
        {
            get { return UtilDataManager.GetInstance().UserMainWindow; }
        }

        private UsrOtherSettings OptionOtherData
        {
            get { return UtilDataManager.GetInstance().UserOtherSettings; }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindow()
        {
            Text = "Transcription Module";
            StartPosition = FormStartPosition.Manual;

            StandardToolbar.Items.AddRange(new ToolStripItem[] { StartTranscriptionButton, ConvertDictationButton, StartVoiceRecognitionButton,
                ImportDictationButton, ExportDictationButton, SpritButton, JoinButton, insertIndexMarkButton, deleteIndexMarkButon,
                viewAllIndexMarkButton, introScanButton, RefreshButton, switchToPlaybackControlWindowButton, HotKeyButton,
                SelectSperkerButton, FootSettingsButton });
            StandardToolbar.ContextMenuStrip = standardContextMenuStrip;
            editToolbar.Items.AddRange(new ToolStripItem[] { CutButton, CopyButton, PasteButton, DeleteButton, CopyToFolderButton, MoveToFolderButton });
            editToolbar.ContextMenuStrip = editContextMenuStrip;
            documentToolbar.Items.AddRange(new ToolStripItem[] { startAudioCaptureButton, DecryptButton, editJobDataButton, ChangeStatusButton,
                SubmitEMailSplitButton, SubmitFTPButton, OpenDocumentButton, associateDocumentButton, removeAssociateDocumentButton, SendRecerveSplitButton });
            FlowLayoutPanel toolbars = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (ToolStrip toolbar in new[] { StandardToolbar, editToolbar, documentToolbar })
            {
                toolbar.Dock = DockStyle.None;
                toolbars.Controls.Add(toolbar);
            }

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("View", null, statusBarMenuItem, gridlinesMenuItem));
            menu.Items.Add(new ToolStripMenuItem("Tools", null, footSwitchMenuItem, hotkeyOnOffMenuItem, filterOnOffMenuItem, inlineEditMenuItem,
                new ToolStripMenuItem("Speaker", null, pCSpeakerMenuItem, minozaDeviceSpeakerMenuItem)));
            playbackControlPanel.Dock = DockStyle.Bottom;
            playbackControlPanel.Height = 32;
            playbackControlPanel.Controls.Add(new Label { Text = "Playback control", Dock = DockStyle.Fill });
            tmStatusbar.Items.Add(new ToolStripStatusLabel("Ready"));
            wkaDataField.Dock = DockStyle.Fill;
            Controls.AddRange(new Control[] { wkaDataField, playbackControlPanel, tmStatusbar, toolbars, menu });
            MainMenuStrip = menu;

            // ツールバーのボタンは、右クリックメニューと同じコマンドを実行します。
            StartTranscriptionButton.Click += startTranscriptionMenuItem_Click;
            ConvertDictationButton.Click += ConvertDictationMenuItem_Click;
            StartVoiceRecognitionButton.Click += StartVoiceRecognitionMenuItem_Click;
            DecryptButton.Click += decryptMenuItem_Click;
            editJobDataButton.Click += editJobData_Click;
            ChangeStatusButton.Click += changeStatusMenuItem_Click;
            SubmitEMailSplitButton.ButtonClick += submitForEmailMenuItem_Click;
            SubmitFTPButton.Click += submitForFTPMenuItem_Click;
            OpenDocumentButton.Click += openDocumentMenuItem_Click;
            associateDocumentButton.Click += associateWithDocumentMenuItem_Click;
            removeAssociateDocumentButton.Click += removeAssociationWithDocumentMenuItem_Click;
            DeleteButton.Click += deleteMenuItem_Click;
            CopyToFolderButton.Click += copyToFolderMenuItem_Click;
            MoveToFolderButton.Click += moveToFolderMenuItem_Click;

            // メニューはツールバーから作るので、ツールバーの復元より先に作ります。
            Create_ContextMenu();
            SetContextMenuHandler();
            RestoreOptionManagerData();
            RestoreToolBar();
            wkaDataField.StateChanged += delegate { ToolItem_Enable(); };
            ToolItem_Enable();
        }

        /// <summary>
        /// 送受信中は待機中ダイアログを表示し、送受信の終了を待って閉じます。
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (wkaDataField.ToolsEvent.IsProcessing)
            {
                e.Cancel = true;
                StartWaitingProcess();
            }
        }

        /// <summary>
        /// オプションを保存し、デバイスを切断し、ファイル操作コマンドを終了させます。
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            UtilDataManager.GetInstance().Save();
            wkaDataField.Disconnect();
            CommandManager.ReleaseInstance();
            base.OnFormClosed(e);
        }

        #region コマンド

        /// <summary>
        /// 選択した音声ファイルにコマンドを実行してよいかを確認します。
        /// </summary>
        private bool CheckCommand(MainCommand command, bool launch)
        {
            DictationReference dictation = wkaDataField.SelectedDictation;
            if (!ValidateExecuteCommand.StatusCheckForTranscribe(dictation, wkaDataField.Folder, command, ModuleType.TranscriptionModule)) return false;
            // 他PCのオーサーの音声ファイルに対して起動するときは確認します。
            return !launch || !ValidateExecuteCommand.IsShowDialogOfOthreDictation(dictation)
                || MessageBox.Show(string.Format(Glossary.GetString(3059), dictation.FileName), Glossary.GetString(2784),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        private void playStopMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.OpenDictation, false)) wkaDataField.Play();
        }

        private void ConvertDictationMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExternalSoftware, false)) wkaDataField.Execute("Codec: convert");
        }

        private void StartVoiceRecognitionMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExternalSoftware, true)) wkaDataField.Execute("Speech recognition");
        }

        private void encryptMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExternalSoftware, false)) wkaDataField.Execute("Codec: encrypt");
        }

        private void decryptMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExternalSoftware, false)) wkaDataField.Execute("Codec: decrypt");
        }

        private void editJobData_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.PropertyDialog, false)) wkaDataField.Execute("Job data");
        }

        private void submitForEmailMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExportData, false)) wkaDataField.Transfer("E-mail transfer");
        }

        private void submitForFTPMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExportData, false)) wkaDataField.Transfer("FTP transfer");
        }

        private void openDocumentMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.ExternalSoftware, false)) wkaDataField.Execute("Word processor: open document");
        }

        private void associateWithDocumentMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.PropertyDialog, false)) wkaDataField.Execute("Associate with document");
        }

        private void removeAssociationWithDocumentMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.PropertyDialog, false)) wkaDataField.Execute("Remove association with document");
        }

        private void copyToFolderMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.Copy, false)) wkaDataField.Execute("Copy to folder");
        }

        private void moveToFolderMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.CmdCut, false)) wkaDataField.Execute("Move to folder");
        }

        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.CmdDelete, false)) wkaDataField.Execute("Delete");
        }

        private void startTranscriptionMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.Lock, true)) wkaDataField.Execute("Word processor: start transcription");
        }

        private void changeStatusMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckCommand(MainCommand.Release, false)) wkaDataField.Execute("Change status");
        }

        #endregion
    }
}
