/*
 * Wires the right-click actions of two grid panes to this window's menu handlers, and rebuilds the
 * window's visible state from saved user settings: toolbar buttons, their order, the matching
 * check marks in two toolbar context menus, window position and size, status bar, playback panel,
 * gridlines and option-dependent items. Settings come from the UsrWcMainWindow and
 * UsrOtherSettings objects held by UtilDataManager.GetInstance(). Create_ContextMenu fills
 * standardContextMenuStrip and editContextMenuStrip from the toolbar items. RestoreToolBar then
 * reads those menus by fixed position, and Standard_ContextIvent maps a clicked entry back to its
 * position for MuchTBStandard. A separate pair of methods shows a waiting dialog, asks running
 * transfers to stop, and polls once a second until processing ends before closing the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DSS.GUIResourceLib;
using OptionManagement;
using DSS.GUIControlLib;

namespace DSS.App.TranscriptionModule
{
    /// <summary>
    /// メインウィンドウクラス
    /// </summary>
    public partial class MainWindow : Form
    {
        #region メソッド

        /// <summary>
        /// 右クリックメニューを設定
        /// </summary>
        private void SetContextMenuHandler()
        {
            //表示ペインに対して、ディフォルトと違うメソッドを実装させる

            // インフォメーションペインのイベント登録
            // 録音再生(要求)
            wkaDataField.ContentsListsGridlines.PlayHandler =
                this.playStopMenuItem_Click;

            // Each assignment replaces whatever handler the pane held for that action.
            // EditDictation gets no handler from this window, and neither do Restore and PlayCheck
            // further down; what the grid does with a null handler is decided by the grid control.
            wkaDataField.ContentsListsGridlines.EditDictationHandler = null;

            // テキスト化(機能無）
            wkaDataField.ContentsListsGridlines.ConvertDictationHandler =
    		    this.ConvertDictationMenuItem_Click;

            // 音声認識を行う(要求)
            wkaDataField.ContentsListsGridlines.StartVoiceRecognitionHandler =
                this.StartVoiceRecognitionMenuItem_Click;

            // 暗号化
            wkaDataField.ContentsListsGridlines.EncryptHandler =
                this.encryptMenuItem_Click;

            // 暗号解除
            wkaDataField.ContentsListsGridlines.DecryptHandler =
                this.decryptMenuItem_Click;

            // ジョブ情報(要求)
            wkaDataField.ContentsListsGridlines.EditJobDataHandler =
                new EventHandler(editJobData_Click);

            // 提出(依頼)
            wkaDataField.ContentsListsGridlines.SubmitForEmailHandler =
                this.submitForEmailMenuItem_Click;

            // 提出(ＦＴＰ)
            wkaDataField.ContentsListsGridlines.SubmitForFTPHandler =
                this.submitForFTPMenuItem_Click;

            // フォルダ内文書操作
            wkaDataField.ContentsListsGridlines.OpenDocumentHandler =
                this.openDocumentMenuItem_Click;

            // ファイルに対して文書を関連付ける
            wkaDataField.ContentsListsGridlines.AssociateWithDocumenttHandler =
                this.associateWithDocumentMenuItem_Click;

            // ファイルの文書の関連付けを解除する
            wkaDataField.ContentsListsGridlines.RemoveAssociateWithDocumenttHandler =
                this.removeAssociationWithDocumentMenuItem_Click;

            // 複写の宛先を指定して複写の情報を付加し、複写を行わせる
            wkaDataField.ContentsListsGridlines.CopyToFolderHandler =
    	        this.copyToFolderMenuItem_Click;

            // 移動の宛先を指定して複写の情報を付加し、移動を行う
            wkaDataField.ContentsListsGridlines.MoveToFolderHandler =
	            this.moveToFolderMenuItem_Click;

            // 削除(要求)
            wkaDataField.ContentsListsGridlines.DeleteHandler =
                this.deleteMenuItem_Click;

            // Restore is left without a handler on this pane, as it is on the other pane below.
            wkaDataField.ContentsListsGridlines.RestoreHandler = null;

            // 文字起こし
            wkaDataField.ContentsListsGridlines.StartTranscriptionHandler =
	            this.startTranscriptionMenuItem_Click;

            // ステータス変更
            wkaDataField.ContentsListsGridlines.ChangeStatusHandler =
			    this.changeStatusMenuItem_Click;

            // PlayCheck gets no handler; this is the last action set on ContentsListsGridlines
            // before the same list is repeated for InformationGridlines.
            wkaDataField.ContentsListsGridlines.PlayCheckHandler = null;

            // コンテキストペインのイベント登録
            // 録音再生(要求)
            wkaDataField.InformationGridlines.PlayHandler =
                this.playStopMenuItem_Click;

            // InformationGridlines receives the same handlers as ContentsListsGridlines with one
            // difference: EditJobDataHandler is null here, so job data editing is wired only on
            // ContentsListsGridlines. Wrapping editJobData_Click in new EventHandler there is
            // equivalent to the method-group form used for the other handlers.
            wkaDataField.InformationGridlines.EditDictationHandler = null;

            // テキスト化(機能無）
            wkaDataField.InformationGridlines.ConvertDictationHandler =
                this.ConvertDictationMenuItem_Click;

            // 音声認識を行う(要求)
            wkaDataField.InformationGridlines.StartVoiceRecognitionHandler =
                this.StartVoiceRecognitionMenuItem_Click;

            // 暗号化
            wkaDataField.InformationGridlines.EncryptHandler =
                this.encryptMenuItem_Click;

            // 暗号解除
            wkaDataField.InformationGridlines.DecryptHandler =
                this.decryptMenuItem_Click;

            // ジョブ情報(要求)
            wkaDataField.InformationGridlines.EditJobDataHandler = null;

            // 提出(依頼)
            wkaDataField.InformationGridlines.SubmitForEmailHandler =
                this.submitForEmailMenuItem_Click;

            // 提出(ＦＴＰ)
            wkaDataField.InformationGridlines.SubmitForFTPHandler =
                this.submitForFTPMenuItem_Click;

            // フォルダ内文書操作
            wkaDataField.InformationGridlines.OpenDocumentHandler =
                this.openDocumentMenuItem_Click;

            // ファイルに対して文書を関連付ける
            wkaDataField.InformationGridlines.AssociateWithDocumenttHandler =
                this.associateWithDocumentMenuItem_Click;

            // ファイルの文書の関連付けを解除する
            wkaDataField.InformationGridlines.RemoveAssociateWithDocumenttHandler =
                this.removeAssociationWithDocumentMenuItem_Click;

            // 複写の宛先を指定して複写の情報を付加し、複写を行わせる
            wkaDataField.InformationGridlines.CopyToFolderHandler =
                this.copyToFolderMenuItem_Click;

            // 移動の宛先を指定して複写の情報を付加し、移動を行う
            wkaDataField.InformationGridlines.MoveToFolderHandler =
                this.moveToFolderMenuItem_Click;

            // 削除(要求)
            wkaDataField.InformationGridlines.DeleteHandler =
                this.deleteMenuItem_Click;

            // As on the other pane, Restore is not wired.
            wkaDataField.InformationGridlines.RestoreHandler = null;

            // 文字起こし
            wkaDataField.InformationGridlines.StartTranscriptionHandler =
                this.startTranscriptionMenuItem_Click;

            // ステータス変更
            wkaDataField.InformationGridlines.ChangeStatusHandler =
                this.changeStatusMenuItem_Click;
            
            // PlayCheck stays unwired. The log line below is written only after every assignment
            // for both panes has been made.
            wkaDataField.InformationGridlines.PlayCheckHandler = null;
            Log.Output(Log.LogType.INF, "Transcription.MainWindow", "SetContextMenuHandler", "InfomationPane,ContextPaneのイベントハンドラ登録終了");
        }

        /// <summary>
        /// 標準FormStateで保存しているデータを元に、
        /// ツールバーを復元します。
        /// </summary>
        private void RestoreToolBar()
        {
            // Reads the saved main window settings, then for each standard and edit toolbar button
            // decides visibility from a flag that must equal exactly 1. It collects the visible
            // buttons with their saved order into a list, rebuilds each toolbar from its list, and
            // mirrors each choice in the check mark of the matching context menu entry.
            UnitDebug.Write("TMMainWindow", "RestoreToolBar", "コールされた");
            UsrWcMainWindow tmpuserMainWindow = null;
            tmpuserMainWindow = UtilDataManager.GetInstance().UserMainWindow;
            // Without saved settings the method stops here: no button visibility, menu check or
            // toolbar layout is changed, and the toolbars keep their current content.
            if (tmpuserMainWindow == null)
            {
                Log.Output(Log.LogType.ERR, "Transcription.MainWindow", "RestoreToolBar", "メインウィンドウ情報(XML)が取得できない");
                return;
            }
            // この変数にToolStripItemを入れていく(TRUEならToolBarにあらたに加える)
            List<ToolStripItem> tmpToolStripItemList = new List<ToolStripItem>();

            #region ツールバー情報を書き換える
            Log.Output(Log.LogType.INF, "Transcription.MainWindow", "RestoreToolBar", "ツールバー情報書き換え");

            // 標準のツールバー

            #region 「文字起こし開始」くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiStartTranscription == 1)
            {
                // A flag of exactly 1 shows the button; any other value, such as 0 or 2, falls to
                // the else branch and hides it.
                StartTranscriptionButton.Visible = true;
                // Only visible buttons are handed to SetToolButtonIndex together with their saved
                // order value. Hidden buttons therefore never enter tmpToolStripItemList and are
                // not part of what RealizeToolButton receives.
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, StartTranscriptionButton,
                    tmpuserMainWindow.clsTbStandard.uiStartTranscriptionOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[0];
                // Menu positions are fixed: Items[0] through Items[15] of standardContextMenuStrip
                // are treated as the entries for the sixteen standard buttons in the order handled
                // here. The menu must already hold menu items at these positions, as
                // Create_ContextMenu adds them. A missing position throws, and a non-menu item at
                // a position fails the explicit cast.
                tmpMsi.Checked = true;
            }
            else
            {
                // The hidden branch still updates the menu entry, so after a full run each check
                // mark matches its saved flag.
                StartTranscriptionButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[0];
                tmpMsi.Checked = false;
            }

            #endregion

            // 「文書化開始」くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiConvertDictasion == 1)
            {
                ConvertDictationButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, ConvertDictationButton,
                    tmpuserMainWindow.clsTbStandard.uiConvertDictasionOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[1];
                tmpMsi.Checked = true;
            }
            else
            {
                ConvertDictationButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[1];
                tmpMsi.Checked = false;
            }

            // 「音声認識開始」くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiStartVoiceRecognition == 1)
            {
                StartVoiceRecognitionButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, StartVoiceRecognitionButton,
                    tmpuserMainWindow.clsTbStandard.uiStartVoiceRecognitionOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[2];
                tmpMsi.Checked = true;
            }
            else
            {
                StartVoiceRecognitionButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[2];
                tmpMsi.Checked = false;
            }

            // 「文書の読み込み」くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiImportDictasion == 1)
            {
                ImportDictationButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, ImportDictationButton,
                    tmpuserMainWindow.clsTbStandard.uiImportDictasionOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[3];
                tmpMsi.Checked = true;
            }
            else
            {
                ImportDictationButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[3];
                tmpMsi.Checked = false;
            }

            // 「文書の書き出し」くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiExportDictasion == 1)
            {
                ExportDictationButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, ExportDictationButton,
                    tmpuserMainWindow.clsTbStandard.uiExportDictasionOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[4];
                tmpMsi.Checked = true;
            }
            else
            {
                ExportDictationButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[4];
                tmpMsi.Checked = false;
            }

            // 分割くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiSplit == 1)
            {
                // Example: uiSplit of 1 with uiSplitOrder of 4 makes SpritButton visible, passes
                // it with 4 to SetToolButtonIndex and checks menu entry 5. A uiSplit of 0 hides it
                // and unchecks entry 5.
                SpritButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, SpritButton,
                    tmpuserMainWindow.clsTbStandard.uiSplitOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[5];
                tmpMsi.Checked = true;
            }
            else
            {
                SpritButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[5];
                tmpMsi.Checked = false;
            }

            // 統合くらいの処理
            if (tmpuserMainWindow.clsTbStandard.uiJoin == 1)
            {
                JoinButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, JoinButton,
                    tmpuserMainWindow.clsTbStandard.uiJoinOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[6];
                tmpMsi.Checked = true;
            }
            else
            {
                JoinButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[6];
                tmpMsi.Checked = false;
            }

            // インデックスの挿入
            if (tmpuserMainWindow.clsTbStandard.uiInsertIndexMark == 1)
            {
                insertIndexMarkButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, insertIndexMarkButton,
                    tmpuserMainWindow.clsTbStandard.uiInsertIndexMarkOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[7];
                tmpMsi.Checked = true;
            }
            else
            {
                insertIndexMarkButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[7];
                tmpMsi.Checked = false;
            }

            // インデックスの削除
            if (tmpuserMainWindow.clsTbStandard.uiDeleteIndexMark == 1)
            {
                deleteIndexMarkButon.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, deleteIndexMarkButon,
                    tmpuserMainWindow.clsTbStandard.uiDeleteIndexMarkOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[8];
                tmpMsi.Checked = true;
            }
            else
            {
                deleteIndexMarkButon.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[8];
                tmpMsi.Checked = false;
            }

            // インデックスマーク一覧表示
            if (tmpuserMainWindow.clsTbStandard.uiViewAllIndexMark == 1)
            {
                viewAllIndexMarkButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, viewAllIndexMarkButton,
                    tmpuserMainWindow.clsTbStandard.uiViewAllIndexMarkOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[9];
                tmpMsi.Checked = true;
            }
            else
            {
                viewAllIndexMarkButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[9];
                tmpMsi.Checked = false;
            }

            // オートスキャン
            if (tmpuserMainWindow.clsTbStandard.uiIntroScan == 1)
            {
                introScanButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, introScanButton,
                    tmpuserMainWindow.clsTbStandard.uiIntroScanOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[10];
                tmpMsi.Checked = true;
            }
            else
            {
                introScanButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[10];
                tmpMsi.Checked = false;
            }

            // 再表示
            if (tmpuserMainWindow.clsTbStandard.uiRefresh == 1)
            {
                RefreshButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, RefreshButton,
                    tmpuserMainWindow.clsTbStandard.uiRefreshOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[11];
                tmpMsi.Checked = true;
            }
            else
            {
                RefreshButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[11];
                tmpMsi.Checked = false;
            }

            // 再生コントロール選択
            if (tmpuserMainWindow.clsTbStandard.uiSwitchToPlaybackControlWindow == 1)
            {
                switchToPlaybackControlWindowButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, switchToPlaybackControlWindowButton,
                    tmpuserMainWindow.clsTbStandard.uiSwitchToPlaybackControlWindowOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[12];
                tmpMsi.Checked = true;
            }
            else
            {
                switchToPlaybackControlWindowButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[12];
                tmpMsi.Checked = false;
            }

            // ホットキー表示
            if (tmpuserMainWindow.clsTbStandard.uiHotKeys == 1)
            {
                HotKeyButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, HotKeyButton,
                    tmpuserMainWindow.clsTbStandard.uiHotKeysOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[13];
                tmpMsi.Checked = true;
            }
            else
            {
                HotKeyButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[13];
                tmpMsi.Checked = false;
            }

            // 再生スピーカー選択
            if (tmpuserMainWindow.clsTbStandard.uiSelectSpeaker == 1)
            {
                SelectSperkerButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, SelectSperkerButton,
                    tmpuserMainWindow.clsTbStandard.uiSelectSpeakerOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[14];
                tmpMsi.Checked = true;
            }
            else
            {
                SelectSperkerButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[14];
                tmpMsi.Checked = false;
            }

            // フットスイッチ設定
            if (tmpuserMainWindow.clsTbStandard.uiFootSwitchSettings == 1)
            {
                // This is the last standard button, at menu position 15. After this, the collected
                // list is passed to RealizeToolButton for StandardToolbar and then cleared, so the
                // edit toolbar starts from an empty list.
                FootSettingsButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, FootSettingsButton,
                    tmpuserMainWindow.clsTbStandard.uiFootSwitchSettingsOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[15];
                tmpMsi.Checked = true;
            }
            else
            {
                FootSettingsButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)standardContextMenuStrip.Items[15];
                tmpMsi.Checked = false;
            }

            // 標準ツールバーを作る
            CommonMethods.RealizeToolButton(tmpToolStripItemList, StandardToolbar);

            // 前の作業のものをクリアしておく
            tmpToolStripItemList.Clear();

            // 編集ツールバー

            // 「切り取り」くらいの処理
            if (tmpuserMainWindow.clsTbEdit.uiCut == 1)
            {
                // The edit toolbar follows the same rule, using its own settings object clsTbEdit
                // and editContextMenuStrip positions 0 through 5.
                CutButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, CutButton,
                    tmpuserMainWindow.clsTbEdit.uiCutOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[0];
                tmpMsi.Checked = true;
            }
            else
            {
                CutButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[0];
                tmpMsi.Checked = false;
            }

            // 「コピー」くらいの処理
            if (tmpuserMainWindow.clsTbEdit.uiCopy == 1)
            {
                CopyButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, CopyButton,
                    tmpuserMainWindow.clsTbEdit.uiCopyOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[1];
                tmpMsi.Checked = true;
            }
            else
            {
                CopyButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[1];
                tmpMsi.Checked = false;
            }

            // 「貼り付け」くらいの処理
            if (tmpuserMainWindow.clsTbEdit.uiPaste == 1)
            {
                PasteButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, PasteButton,
                    tmpuserMainWindow.clsTbEdit.uiPasteOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[2];
                tmpMsi.Checked = true;
            }
            else
            {
                PasteButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[2];
                tmpMsi.Checked = false;
            }

            // 「削除」くらいの処理
            if (tmpuserMainWindow.clsTbEdit.uiDelete == 1)
            {
                DeleteButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, DeleteButton,
                    tmpuserMainWindow.clsTbEdit.uiDeleteOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[3];
                tmpMsi.Checked = true;
            }
            else
            {
                DeleteButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[3];
                tmpMsi.Checked = false;
            }

            // フォルダにコピー
            if (tmpuserMainWindow.clsTbEdit.uiCopyToFolder == 1)
            {
                CopyToFolderButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, CopyToFolderButton,
                    tmpuserMainWindow.clsTbEdit.uiCopyToFolderOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[4];
                tmpMsi.Checked = true;
            }
            else
            {
                CopyToFolderButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[4];
                tmpMsi.Checked = false;
            }

            // フォルダに移動
            if (tmpuserMainWindow.clsTbEdit.uiMoveToFolder == 1)
            {
                // Position 5 is the last edit entry; the list built so far is then handed to
                // RealizeToolButton for editToolbar.
                MoveToFolderButton.Visible = true;
                CommonMethods.SetToolButtonIndex(tmpToolStripItemList, MoveToFolderButton,
                    tmpuserMainWindow.clsTbEdit.uiMoveToFolderOrder);
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[5];
                tmpMsi.Checked = true;
            }
            else
            {
                MoveToFolderButton.Visible = false;
                // メニュー情報更新
                ToolStripMenuItem tmpMsi = (ToolStripMenuItem)editContextMenuStrip.Items[5];
                tmpMsi.Checked = false;
            }

            // 編集ツールバーを作る
            CommonMethods.RealizeToolButton(tmpToolStripItemList, editToolbar);

            #endregion

            #region ツールバーの表示／非表示
            // This is the height used for an empty toolbar below: 25 for the small icon size held
            // in iconSize, and 35 for any other size.
            int buttonDisplaySize = 0;
            if (iconSize == CommonMethods.IconSize.small)
            {
                buttonDisplaySize = 25;
            }
            else
            {
                buttonDisplaySize = 35;
            }

            // 標準ツールバーが一つも項目がない場合は、バーそのものが表示されない様にします。
            if (StandardToolbar.Items.Count < 1)
            {                
                // With AutoSize on, a ToolStrip sizes itself to its contents, so AutoSize is
                // turned off before the fixed Size is set. Items.Count counts items whether or not
                // they are Visible, so this branch is taken only when the strip holds no items at
                // all after RealizeToolButton.
                StandardToolbar.AutoSize = false;
                // Example: with the small icon size an empty standard toolbar becomes a 5 by 25
                // strip; with any other size it becomes 5 by 35.
                StandardToolbar.Size = new System.Drawing.Size(5, buttonDisplaySize);
            }
            else
            {
                // AutoSize is turned back on here, so a toolbar that an earlier call shrank to a
                // fixed strip grows with its items again.
                StandardToolbar.AutoSize = true;
            }

            // 編集ツールバーが一つも項目がない場合は、バーそのものが表示されない様にします。
            if (editToolbar.Items.Count < 1)
            {
                // The edit toolbar is handled the same way, with the same height.
                editToolbar.AutoSize = false;
                editToolbar.Size = new System.Drawing.Size(5, buttonDisplaySize);
            }
            else
            {
                editToolbar.AutoSize = true;
            }
            #endregion ツールバーの表示／非表示

        }

        /// <summary>
        /// OptionManagerから保存しているデータを元に、
        /// メインウィンドウを復元します。
        /// </summary>
        private void RestoreOptionManagerData()
        {
            // Settings are read from the same UtilDataManager instance as in RestoreToolBar. Each
            // of the two settings objects is applied only when it is not null; a null one leaves
            // the matching controls unchanged, and nothing is logged for it.
            UnitDebug.Write("MainWindow", "RestoreOptionManagerData", "呼ばれた。");
            UsrWcMainWindow tmpuserMainWindow = null;
            tmpuserMainWindow = UtilDataManager.GetInstance().UserMainWindow;
            UsrOtherSettings tmpuserOtherSettings = null;
            tmpuserOtherSettings = UtilDataManager.GetInstance().UserOtherSettings;

            if (tmpuserMainWindow != null)
            {
                // Position and size are cast to int before Point and Size are built. The saved
                // values are applied as stored, with no check that they fit on a screen.
                this.Location = new System.Drawing.Point((int)tmpuserMainWindow.uiPositionX,
                    (int)tmpuserMainWindow.uiPositionY);
                this.Size = new System.Drawing.Size((int)tmpuserMainWindow.uiSizeWidth,
                    (int)tmpuserMainWindow.uiSizeHeight);
                // Only a value of 1 shows the status bar. For other values the bar is hidden only
                // when statusBarMenuItem is currently checked; if that item is already unchecked,
                // neither the item nor tmStatusbar is changed.
                if (tmpuserMainWindow.uiStatusBar == 1)
                {
                    statusBarMenuItem.Checked = true;
                    tmStatusbar.Visible = true;
                }
                else if (statusBarMenuItem.Checked == true)
                {
                    statusBarMenuItem.Checked = false;
                    tmStatusbar.Visible = false;
                }

                //再生コントロールウィンドウ
                if (tmpuserMainWindow.uiPlaybackControlBar == 1)
                {
                    // The playback control panel has no menu check to update; only its Visible
                    // flag follows the saved value, with 1 meaning shown.
                    playbackControlPanel.Visible = true;
                }
                else
                {
                    playbackControlPanel.Visible = false;
                }

            }
            if (tmpuserOtherSettings != null)
            {

                // The gridline setting applies to ContentsListsGridlines only, and
                // InformationGridlines is not touched here. The menu check is kept in step with
                // the grid.
                if (tmpuserOtherSettings.uiGridlines == 1)
                {
                    wkaDataField.ContentsListsGridlines.GridLines = true;
                    gridlinesMenuItem.Checked = true;
                }
                else
                {
                    wkaDataField.ContentsListsGridlines.GridLines = false;
                    gridlinesMenuItem.Checked = false;
                }
            }

            // When IsOptionDisable returns true, the foot switch menu item and the device settings
            // of the device tree are disabled. Otherwise both are enabled again, so a later call
            // can undo an earlier disable.
            bool bOption = CommonMethods.IsOptionDisable();
            if (bOption)
            {
                footSwitchMenuItem.Enabled = false;
                wkaDataField.DeviceTreeObj.DeviceSettingsEnable = false;
            }
            else
            {
                footSwitchMenuItem.Enabled = true;
                wkaDataField.DeviceTreeObj.DeviceSettingsEnable = true;
            }

            // The data field restores its own saved state last, after the window-level settings
            // above.
            wkaDataField.RestoreOptionManagerData();
            Log.Output(Log.LogType.INF, "Transcription.MainWindow", "RestoreOptionManagerData", "OptionManager情報の読み出し終了");
        }

        /// <summary>
        /// ToolBarの情報をもとにしてContextMenuに項目を作り、表示非表示をコントロールできるメニューを作成
        /// </summary>
        private void Create_ContextMenu()
        {
            // Builds one menu entry for each toolbar item with non-empty Text, reusing that item's
            // Text, Image and Name. The entries can therefore be matched back to buttons by Name
            // or by Text.
            Log.Output(Log.LogType.INF, "Transcription.MainWindow", "Create_ContextMenu", "ツールバーコンテキストメニュー作成");
            UnitDebug.Write("TMMainWindow", "Create_ContextMenu", "コールされた");
            // j counts only the entries added, so it is the menu position of the entry just added.
            // This assumes the strip starts empty: items are appended without clearing, and on a
            // second call j would point back at the first entries.
            int j = 0;
            for (int i = 0; i < StandardToolbar.Items.Count; i++)
            {
                // Items whose Text is empty get no entry. Example: toolbar items A, an item with
                // empty Text, and B give menu entries A at 0 and B at 1, followed by the separator
                // at 2 and the reset entry at 3.
                if (StandardToolbar.Items[i].Text != "")
                {
                    this.standardContextMenuStrip.Items.Add(
                        StandardToolbar.Items[i].Text, StandardToolbar.Items[i].Image, this.Standard_ContextIvent);
                    standardContextMenuStrip.Items[j].Name = StandardToolbar.Items[i].Name;
                    j++;
                }
            }
            ToolStripSeparator tsp = new ToolStripSeparator();
            standardContextMenuStrip.Items.Add(tsp);
            // A separator and a final reset entry, labelled with glossary string 1144 and handled
            // by StandardContextReset, close the menu. They come after every button entry, so the
            // button entries keep positions starting at 0, as RestoreToolBar expects.
            standardContextMenuStrip.Items.Add(Glossary.GetString(1144), null, this.StandardContextReset);

            // The edit menu is built the same way from editToolbar, with its counter reset to 0
            // and EditContextReset as the reset handler.
            j = 0;
            for (int i = 0; i < editToolbar.Items.Count; i++)
            {
                if (editToolbar.Items[i].Text != "")
                {
                    this.editContextMenuStrip.Items.Add(
                        editToolbar.Items[i].Text, editToolbar.Items[i].Image, this.Edit_ContextIvent);
                    editContextMenuStrip.Items[j].Name = editToolbar.Items[i].Name;
                    j++;
                }
            }
            ToolStripSeparator tsp2 = new ToolStripSeparator();
            editContextMenuStrip.Items.Add(tsp2);
            editContextMenuStrip.Items.Add(Glossary.GetString(1144), null, this.EditContextReset);
        }

        /// <summary>
        /// タイマーイベントハンドラ
        /// 送受信終了を待って、待機中ダイアログとこの画面を閉じる
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント引数</param>
        private void CloseWaitTimer_Tick(object sender, EventArgs e)
        {
			// Runs on each tick of _closeWaitTimer, every 1000 ms. It stores IsProcessing in
			// sendReceiveFlg on every tick, so the field holds the latest poll.
			sendReceiveFlg = wkaDataField.ToolsEvent.IsProcessing;
            // 送受信終了
            if (sendReceiveFlg == false)
            {
                // 待機中ダイアログを閉じる
                waitProcessDialog.Close();

                // タイマ削除
                _closeWaitTimer.Stop();

                // The dialog is closed and the timer stopped before the window itself is closed,
                // so no further tick runs against a closed window. While processing continues, the
                // tick does nothing and polling repeats.
                Close();
            }
        }

        /// <summary>
        /// 待機中ダイアログ表示する
        /// </summary>
        private void StartWaitingProcess()
        {
            // A new dialog and a new timer are created on each call and stored in
            // waitProcessDialog and _closeWaitTimer, which CloseWaitTimer_Tick later uses to close
            // them.
            waitProcessDialog = new CommonGUILib.PopupProcess();
            // The dialog is placed relative to this window by CalculateShowPoint before it is
            // shown.
            waitProcessDialog.Location =
                CommonMethods.CalculateShowPoint(this, waitProcessDialog);
            waitProcessDialog.ProcessMessage =
                    Glossary.GetString(3073);
            _closeWaitTimer = new System.Windows.Forms.Timer();
            // The timer ticks every 1000 ms. A Windows Forms timer raises Tick on the UI thread,
            // so the first poll cannot run before this method returns.
            _closeWaitTimer.Interval = 1000;
            _closeWaitTimer.Tick += new EventHandler(CloseWaitTimer_Tick);
            waitProcessDialog.Show();
            _closeWaitTimer.Start();

            // The stop request for manual transfers is made after the timer starts. The window
            // closes only once ToolsEvent.IsProcessing reports false on a later tick.
            wkaDataField.ToolsEvent.StopTransferOperation(TransferOperationLib.TransferMode.Manual);
        }

        /// <summary>
        /// 標準ツールバーにチェックを付けるか付けないかを決定します
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント引数</param>
        private void Standard_ContextIvent(object sender, EventArgs e)
        {
            // Handles a click on a standard toolbar menu entry built by Create_ContextMenu. A
            // sender that is not a ToolStripMenuItem is ignored.
            UnitDebug.Write("TMMainWindow", "Standard_ContextIvent", "コールされた");

            ToolStripMenuItem tmpToolStripMenuItem = sender as ToolStripMenuItem;
            if (tmpToolStripMenuItem == null)
            {
                return;
            }

            // Finds the clicked entry's position by comparing Text, and the first entry with equal
            // Text wins. Example: a match at position 3 passes 3 to MuchTBStandard. If nothing
            // matches, index ends equal to Items.Count.
            int index = 0;
            for (index = 0; index < standardContextMenuStrip.Items.Count; index++)
            {
                if (standardContextMenuStrip.Items[index].Text == tmpToolStripMenuItem.Text)
                {
                    break;
                }
            }

            // The entry's current Checked value is passed along with the position, and
            // MuchTBStandard decides what to do with them.
            MuchTBStandard(index, tmpToolStripMenuItem.Checked);
        }
        #endregion メソッド
    }
}
