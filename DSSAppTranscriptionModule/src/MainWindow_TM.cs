/*
 * Keeps the standard and edit toolbars of the main form in step with the toolbar options in
 * optionMainData.clsTbStandard and optionMainData.clsTbEdit, and refreshes the Enabled state and
 * icons of the toolbar buttons. Each option is keyed by the position of its entry in
 * standardContextMenuStrip or editContextMenuStrip, and that entry's Text is matched against
 * toolbar button Text. Showing a button sets that entry's flag to 1 and its order to the current
 * toolbar item count, then RestoreToolBar rebuilds the bar. Hiding a button removes it from the
 * toolbar, re-reads every remaining button's position into the option data, and only then
 * rebuilds. The reset handlers write fixed defaults, rebuild, and read the resulting positions
 * back, while ToolItem_Enable polls check methods on wkaDataField's event objects.
 */
namespace DSS.App.TranscriptionModule {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DSS.GUIControlLib;
    using DSS.GUIResourceLib;
    using DSS.PlayerLib;
    using DeviceOperation;

    public partial class MainWindow : System.Windows.Forms.Form {

        /// <summary>
        /// 標準ツールバーの表示、非表示を行う
        /// </summary>
        /// <param name="index">操作対象のToolStripButtonのindex</param>
        /// <param name="check">引数1の表示状態</param>
        private void MuchTBStandard(int index, Boolean check) {
            // MuchTBStandard takes the count before the toolbar changes, so a newly shown button
            // gets an order just past the existing items. For example, with 7 items already on the
            // toolbar the new entry is stored with order 7. The count includes every item on the
            // toolbar, not only buttons.
            UInt32 buttonCount = (UInt32)StandardToolbar.Items.Count;
            // status stays 0 on the hide path, which returns early. The show path below sets it to
            // 1.
            UInt32 status = 0;

            //表示状態の場合は非表示処理
            if (check) {
                // Textプロパティで設定されている文字列で表示判定を行い、対象ボタンを除去する
                for (int i = 0, ic = StandardToolbar.Items.Count; i < ic; i++)
                {
                    // The as-cast yields null for items that are not plain ToolStripButton, such
                    // as separators, so only buttons can be matched and removed.
                    ToolStripButton target = StandardToolbar.Items[i] as ToolStripButton;
                    if (target != null)
                    {
                        // The button is found by display text, not by reference, so the menu entry
                        // at index and its toolbar button must carry identical Text. index must
                        // also be a valid position in standardContextMenuStrip.Items.
                        if (standardContextMenuStrip.Items[index].Text == target.Text)
                        {
                            // Removing while iterating is harmless here because the loop breaks
                            // straight away, so ic and the shifted indices are never used again.
                            // Only the first button with matching text is removed.
                            StandardToolbar.Items.Remove(target);
                            break;
                        }
                    }
                }

                // ReadStandardToolbarInfo has to run before RestoreToolBar. It clears every flag
                // and sets it again only for buttons still present, so the removed entry ends up
                // with flag 0. The rebuild then uses the positions of the remaining buttons.
                ReadStandardToolbarInfo();
                RestoreToolBar();
                return;
            }
    
            // On the show path only the selected entry's flag and order are written. Every other
            // entry keeps the values it already had in optionMainData.
            status = 1;

            //引数1の対象ToolStripButtonにより処理分岐
            switch (index) {
                // The case number is the entry's position in standardContextMenuStrip, so this
                // mapping and the menu's item order must agree. Moving a menu entry would make a
                // click change a different option. ReadStandardToolbarInfo uses the same mapping.
                case 0:
                    optionMainData.clsTbStandard.uiStartTranscription = status;
                    optionMainData.clsTbStandard.uiStartTranscriptionOrder = buttonCount;
                    break;
                case 1:
                    optionMainData.clsTbStandard.uiConvertDictasion = status;
                    optionMainData.clsTbStandard.uiConvertDictasionOrder = buttonCount;
                    break;
                case 2:
                    optionMainData.clsTbStandard.uiStartVoiceRecognition = status;
                    optionMainData.clsTbStandard.uiStartVoiceRecognitionOrder = buttonCount;
                    break;
                case 3:
                    optionMainData.clsTbStandard.uiImportDictasion = status;
                    optionMainData.clsTbStandard.uiImportDictasionOrder = buttonCount;
                    break;
                case 4:
                    optionMainData.clsTbStandard.uiExportDictasion = status;
                    optionMainData.clsTbStandard.uiExportDictasionOrder = buttonCount;
                    break;
                case 5:
                    optionMainData.clsTbStandard.uiSplit = status;
                    optionMainData.clsTbStandard.uiSplitOrder = buttonCount;
                    break;
                case 6:
                    optionMainData.clsTbStandard.uiJoin = status;
                    optionMainData.clsTbStandard.uiJoinOrder = buttonCount;
                    break;
                case 7:
                    optionMainData.clsTbStandard.uiInsertIndexMark = status;
                    optionMainData.clsTbStandard.uiInsertIndexMarkOrder = buttonCount;
                    break;
                case 8:
                    optionMainData.clsTbStandard.uiDeleteIndexMark = status;
                    optionMainData.clsTbStandard.uiDeleteIndexMarkOrder = buttonCount;
                    break;
                case 9:
                    optionMainData.clsTbStandard.uiViewAllIndexMark = status;
                    optionMainData.clsTbStandard.uiViewAllIndexMarkOrder = buttonCount;
                    break;
                case 10:
                    optionMainData.clsTbStandard.uiIntroScan = status;
                    optionMainData.clsTbStandard.uiIntroScanOrder = buttonCount;
                    break;
                case 11:
                    optionMainData.clsTbStandard.uiRefresh = status;
                    optionMainData.clsTbStandard.uiRefreshOrder = buttonCount;
                    break;
                case 12:
                    optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindow = status;
                    optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindowOrder = buttonCount;
                    break;
                case 13:
                    optionMainData.clsTbStandard.uiHotKeys = status;
                    optionMainData.clsTbStandard.uiHotKeysOrder = buttonCount;
                    break;
                case 14:
                    optionMainData.clsTbStandard.uiSelectSpeaker = status;
                    optionMainData.clsTbStandard.uiSelectSpeakerOrder = buttonCount;
                    break;
                case 15:
                    optionMainData.clsTbStandard.uiFootSwitchSettings = status;
                    optionMainData.clsTbStandard.uiFootSwitchSettingsOrder = buttonCount;
                    break;
                // An index outside 0 to 15 changes no option data, but RestoreToolBar still runs
                // afterwards.
                default:
                    break;
            }

            //ツールバーを再構築する
            RestoreToolBar();
        }

        /// <summary>
        /// 標準ツールバー表示順と、表示状態を保存する
        /// </summary>
        private void ReadStandardToolbarInfo() {
            // ReadStandardToolbarInfo rebuilds the standard toolbar options from what is currently
            // on the toolbar. A flag of 1 means the button was found on it.
            UInt32 status = 1;

            // All sixteen flags are cleared first, so any option whose button is no longer on the
            // toolbar ends up hidden. The order fields are not cleared and keep their earlier
            // values for hidden entries.
            optionMainData.clsTbStandard.uiStartTranscription= 0;
            optionMainData.clsTbStandard.uiConvertDictasion = 0;
            optionMainData.clsTbStandard.uiStartVoiceRecognition = 0;
            optionMainData.clsTbStandard.uiImportDictasion = 0; 
            optionMainData.clsTbStandard.uiExportDictasion = 0;
            optionMainData.clsTbStandard.uiSplit = 0; 
            optionMainData.clsTbStandard.uiJoin = 0; 
            optionMainData.clsTbStandard.uiInsertIndexMark = 0;
            optionMainData.clsTbStandard.uiDeleteIndexMark = 0;
            optionMainData.clsTbStandard.uiViewAllIndexMark = 0;
            optionMainData.clsTbStandard.uiIntroScan = 0; 
            optionMainData.clsTbStandard.uiRefresh = 0;
            optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindow = 0;
            optionMainData.clsTbStandard.uiHotKeys = 0;
            optionMainData.clsTbStandard.uiSelectSpeaker = 0;
            optionMainData.clsTbStandard.uiFootSwitchSettings = 0;
 

            // i is the item's position in StandardToolbar.Items, counting every item, so stored
            // orders follow the real layout and can skip numbers. For example, a button sitting
            // after a separator at position 2 gets order 3.
            for (int i = 0; i < StandardToolbar.Items.Count; i++) {
                // Items with empty Text are skipped because they cannot be matched to a menu entry
                // by text.
                if (StandardToolbar.Items[i].Text == "") {
                    continue;
                }

                int j = 0;

                // After this loop, j is the position of the first context menu entry whose Text
                // equals the toolbar item's Text.
                for (j = 0; j < standardContextMenuStrip.Items.Count; j++) {
                    if (standardContextMenuStrip.Items[j].Text == StandardToolbar.Items[i].Text) {
                        break;
                    }
                }

                // The switch uses the same position-to-option mapping as MuchTBStandard, so both
                // methods write the same field for the same menu entry.
                switch (j) {
                    case 0:
                        optionMainData.clsTbStandard.uiStartTranscription= status;
                        optionMainData.clsTbStandard.uiStartTranscriptionOrder = (uint)i;
                        break;
                    case 1:
                        optionMainData.clsTbStandard.uiConvertDictasion = status;
                        optionMainData.clsTbStandard.uiConvertDictasionOrder = (uint)i;
                        break;
                    case 2:
                        optionMainData.clsTbStandard.uiStartVoiceRecognition = status;
                        optionMainData.clsTbStandard.uiStartVoiceRecognitionOrder = (uint)i;
                        break;
                    case 3: 
                        optionMainData.clsTbStandard.uiImportDictasion = status;
                        optionMainData.clsTbStandard.uiImportDictasionOrder = (uint)i; 
                        break;
                    case 4:
                        optionMainData.clsTbStandard.uiExportDictasion = status;
                        optionMainData.clsTbStandard.uiExportDictasionOrder = (uint)i; 
                        break;
                    case 5:
                        optionMainData.clsTbStandard.uiSplit = status;
                        optionMainData.clsTbStandard.uiSplitOrder = (uint)i; 
                        break;
                    case 6:
                        optionMainData.clsTbStandard.uiJoin = status;
                        optionMainData.clsTbStandard.uiJoinOrder = (uint)i;
                        break;
                    case 7:
                        optionMainData.clsTbStandard.uiInsertIndexMark = status;
                        optionMainData.clsTbStandard.uiInsertIndexMarkOrder = (uint)i;
                        break;
                    case 8:
                        optionMainData.clsTbStandard.uiDeleteIndexMark = status;
                        optionMainData.clsTbStandard.uiDeleteIndexMarkOrder = (uint)i; 
                        break;
                    case 9:
                        optionMainData.clsTbStandard.uiViewAllIndexMark = status;
                        optionMainData.clsTbStandard.uiViewAllIndexMarkOrder = (uint)i; 
                        break;
                    case 10:
                        optionMainData.clsTbStandard.uiIntroScan = status;
                        optionMainData.clsTbStandard.uiIntroScanOrder = (uint)i; 
                        break;
                    case 11:
                        optionMainData.clsTbStandard.uiRefresh = status;
                        optionMainData.clsTbStandard.uiRefreshOrder = (uint)i;
                        break;
                    case 12:
                        optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindow = status;
                        optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindowOrder = (uint)i;
                        break;
                    case 13:
                        optionMainData.clsTbStandard.uiHotKeys = status;
                        optionMainData.clsTbStandard.uiHotKeysOrder = (uint)i;
                        break;
                    case 14:
                        optionMainData.clsTbStandard.uiSelectSpeaker = status;
                        optionMainData.clsTbStandard.uiSelectSpeakerOrder = (uint)i;
                        break;
                    case 15:
                        optionMainData.clsTbStandard.uiFootSwitchSettings = status;
                        optionMainData.clsTbStandard.uiFootSwitchSettingsOrder = (uint)i;
                        break;
                }
            }
        }

        /// <summary>
        /// 編集ツールバー表示順と、表示状態を保存する
        /// </summary>
        private void ReadEditToolbarInfo() {
            // ReadEditToolbarInfo is the edit-toolbar counterpart of ReadStandardToolbarInfo. Here
            // only items that are ToolStripButton are considered, instead of filtering by empty
            // text.
            ToolStripButton item;
            // status 1 marks an edit option whose button was found on editToolbar.
            UInt32 status = 1;

            // All six edit flags are cleared first, so anything missing from the toolbar reads as
            // hidden. The order fields keep their old values.
            optionMainData.clsTbEdit.uiCut = 0; 
            optionMainData.clsTbEdit.uiCopy = 0; 
            optionMainData.clsTbEdit.uiPaste = 0;
            optionMainData.clsTbEdit.uiDelete = 0;
            optionMainData.clsTbEdit.uiCopyToFolder = 0;
            optionMainData.clsTbEdit.uiMoveToFolder = 0;
 
            // The order is the item's index in editToolbar.Items, so non-button items still take
            // up positions. For example, Paste after a separator at index 2 gets order 3.
            for (int i = 0; i < editToolbar.Items.Count; i++) {
                item = editToolbar.Items[i] as ToolStripButton;

                // A null result means the item is not a ToolStripButton, so it has no option to
                // record.
                if (item == null) {
                    continue;
                }

                int j = 0;

                // j ends at the first editContextMenuStrip entry whose Text matches the button's
                // Text. That position selects the field to set.
                for (j = 0; j < editContextMenuStrip.Items.Count; j++) {
                    if (editContextMenuStrip.Items[j].Text == item.Text) {
                        break;
                    }
                }

                // Positions 0 to 5 map to Cut, Copy, Paste, Delete, CopyToFolder and MoveToFolder,
                // matching the cases in MuchTBEdit.
                switch (j) {
                    case 0:
                        optionMainData.clsTbEdit.uiCut = status;
                        optionMainData.clsTbEdit.uiCutOrder = (uint)i; 
                        break;
                    case 1:
                        optionMainData.clsTbEdit.uiCopy = status;
                        optionMainData.clsTbEdit.uiCopyOrder = (uint)i; 
                        break;
                    case 2:
                        optionMainData.clsTbEdit.uiPaste = status;
                        optionMainData.clsTbEdit.uiPasteOrder = (uint)i; 
                        break;
                    case 3: 
                        optionMainData.clsTbEdit.uiDelete = status;
                        optionMainData.clsTbEdit.uiDeleteOrder = (uint)i; 
                        break;
                    case 4:
                        optionMainData.clsTbEdit.uiCopyToFolder = status;
                        optionMainData.clsTbEdit.uiCopyToFolderOrder = (uint)i; 
                        break;
                    case 5:
                        optionMainData.clsTbEdit.uiMoveToFolder = status;
                        optionMainData.clsTbEdit.uiMoveToFolderOrder = (uint)i; 
                        break;
                }
            }
        }

        /// <summary>
        /// 標準ツールバー情報をリセットする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StandardContextReset(object sender, EventArgs e) {
            // StandardContextReset puts the standard toolbar back to a fixed default. The debug
            // label passed here is the context-menu handler's name.
            UnitDebug.Write("TMMainWindow", "Standard_ContextIvent", "コールされた", true, null);

            //表示設定
            optionMainData.clsTbStandard.uiStartTranscription= 1; 
            // The defaults show nine entries with orders 0, 1, 2, 4, 5, 6, 8, 9 and 11, and hide
            // the other seven. For hidden entries only the flag is set to 0, so their order fields
            // keep whatever they held before.
            optionMainData.clsTbStandard.uiStartTranscriptionOrder = 0; 
            optionMainData.clsTbStandard.uiConvertDictasion = 1; 
            optionMainData.clsTbStandard.uiConvertDictasionOrder = 1;
            optionMainData.clsTbStandard.uiStartVoiceRecognition = 1; 
            optionMainData.clsTbStandard.uiStartVoiceRecognitionOrder = 2;
            optionMainData.clsTbStandard.uiImportDictasion = 0; 
            optionMainData.clsTbStandard.uiExportDictasion= 0; 
            optionMainData.clsTbStandard.uiSplit= 0; 
            optionMainData.clsTbStandard.uiJoin= 0; 
            optionMainData.clsTbStandard.uiInsertIndexMark= 1; 
            optionMainData.clsTbStandard.uiInsertIndexMarkOrder = 4;
            optionMainData.clsTbStandard.uiDeleteIndexMark= 1; 
            optionMainData.clsTbStandard.uiDeleteIndexMarkOrder = 5;
            optionMainData.clsTbStandard.uiViewAllIndexMark= 1; 
            optionMainData.clsTbStandard.uiViewAllIndexMarkOrder = 6;
            optionMainData.clsTbStandard.uiIntroScan= 0; 
            optionMainData.clsTbStandard.uiRefresh= 1; 
            optionMainData.clsTbStandard.uiRefreshOrder = 8; 
            optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindow= 1; 
            optionMainData.clsTbStandard.uiSwitchToPlaybackControlWindowOrder = 9;
            optionMainData.clsTbStandard.uiHotKeys= 0; 
            optionMainData.clsTbStandard.uiSelectSpeaker= 1; 
            optionMainData.clsTbStandard.uiSelectSpeakerOrder = 11;
            optionMainData.clsTbStandard.uiFootSwitchSettings = 0;

            // RestoreToolBar builds the bar from these defaults first. ReadStandardToolbarInfo
            // then replaces the default orders with the positions the buttons actually occupy on
            // the rebuilt toolbar. Swapping the two calls would read the old toolbar instead.
            RestoreToolBar();
            ReadStandardToolbarInfo();//表示順を保存
        }

        /// <summary>
        /// 編集ツールバー情報をリセットする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditContextReset(object sender, EventArgs e) {
            //表示設定
            optionMainData.clsTbEdit.uiCut= 1; 
            // EditContextReset shows Cut, Copy, Paste and Delete at orders 0 to 3. CopyToFolder
            // and MoveToFolder only get their flags cleared, and their orders stay unchanged.
            optionMainData.clsTbEdit.uiCutOrder = 0; 
            optionMainData.clsTbEdit.uiCopy= 1; 
            optionMainData.clsTbEdit.uiCopyOrder = 1; 
            optionMainData.clsTbEdit.uiPaste = 1; 
            optionMainData.clsTbEdit.uiPasteOrder = 2; 
            optionMainData.clsTbEdit.uiDelete= 1; 
            optionMainData.clsTbEdit.uiDeleteOrder = 3; 
            optionMainData.clsTbEdit.uiCopyToFolder= 0; 
            optionMainData.clsTbEdit.uiMoveToFolder= 0; 

            // As in the standard reset, the rebuild comes first so that ReadEditToolbarInfo
            // records the positions on the new toolbar.
            RestoreToolBar();
            ReadEditToolbarInfo();//表示順を保存
        }

        /// <summary>
        /// 編集ツールバー表示状態変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Edit_ContextIvent(object sender, EventArgs e) {
            // Edit_ContextIvent handles clicks on the edit context menu and forwards them to
            // MuchTBEdit.
            UnitDebug.Write("TMMainWindow", "Edit_ContextIvent", "コールされた", true, null);
            // A sender that is not a ToolStripMenuItem ends the handler without touching the
            // toolbar or the option data.
            ToolStripMenuItem tmpToolStripMenuItem = sender as ToolStripMenuItem;

            if (tmpToolStripMenuItem == null) {
                return;
            }

            int index = 0;

            // The clicked entry's position is found by comparing Text with each entry in
            // editContextMenuStrip, so two entries with the same Text would both resolve to the
            // first one.
            for (index = 0; index < editContextMenuStrip.Items.Count; index++) {
                if (editContextMenuStrip.Items[index].Text == tmpToolStripMenuItem.Text) {
                    break;
                }
            }
            // A Checked value of true sends MuchTBEdit down its hide path, and false down its show
            // path.
            MuchTBEdit(index, tmpToolStripMenuItem.Checked);
        }

        /// <summary>
        /// 編集ツールバーの表示、非表示を行う
        /// </summary>
        /// <param name="index">操作対象のToolStripButtonのindex</param>
        /// <param name="check">引数1の表示状態</param>
        private void MuchTBEdit(int index, Boolean check) {
            // MuchTBEdit records the item count before any change, so a shown edit button is
            // ordered after everything already on editToolbar. For example, with 4 items the new
            // button gets order 4.
            UInt32 buttonCount = (UInt32)editToolbar.Items.Count;
            // status stays 0 unless the show path below is taken.
            UInt32 status = 0;

            //表示状態の場合は非表示処理
            if (check) {
                // Only the first ToolStripButton whose Text equals the selected menu entry's Text
                // is removed. The loop stops right after the removal.
                for (int i = 0, ic = editToolbar.Items.Count; i < ic; i++)
                {
                    ToolStripButton target = editToolbar.Items[i] as ToolStripButton;
                    if (target != null)
                    {
                        // index has to be a valid position in editContextMenuStrip.Items, because
                        // the entry's Text is read before any comparison.
                        if (editContextMenuStrip.Items[index].Text == target.Text)
                        {
                            // The removal happens inside the loop, which is safe only because the
                            // break follows at once.
                            editToolbar.Items.Remove(target);
                            break;
                        }
                    }
                }

                // The read comes before RestoreToolBar so that the removed button's flag is
                // already 0 and the remaining orders are current when the toolbar is rebuilt.
                ReadEditToolbarInfo();
                RestoreToolBar();
                return;
            }
    
            // On the show path only the entry selected by index gets its flag and order written.
            // The other five edit entries keep their values.
            status = 1;

            //引数1の対象ToolStripButtonにより処理分岐
            switch (index) {
                // The case numbers are menu positions in editContextMenuStrip and must stay in
                // step with ReadEditToolbarInfo's switch.
                case 0:
                    optionMainData.clsTbEdit.uiCut = status;
                    optionMainData.clsTbEdit.uiCutOrder = buttonCount; 
                    break;
                case 1:
                    optionMainData.clsTbEdit.uiCopy = status;
                    optionMainData.clsTbEdit.uiCopyOrder = buttonCount; 
                    break;
                case 2:
                    optionMainData.clsTbEdit.uiPaste = status;
                    optionMainData.clsTbEdit.uiPasteOrder = buttonCount; 
                    break;
                case 3:
                    optionMainData.clsTbEdit.uiDelete = status;
                    optionMainData.clsTbEdit.uiDeleteOrder = buttonCount; 
                    break;
                case 4:
                    optionMainData.clsTbEdit.uiCopyToFolder = status;
                    optionMainData.clsTbEdit.uiCopyToFolderOrder = buttonCount; 
                    break;
                case 5:
                    optionMainData.clsTbEdit.uiMoveToFolder = status;
                    optionMainData.clsTbEdit.uiMoveToFolderOrder = buttonCount; 
                    break;
                // An index outside 0 to 5 leaves the option data unchanged, but the toolbar is
                // still rebuilt.
                default:
                    break;
            }

            //ツールバーを再構築する
            RestoreToolBar();
        }

        /// <summary>
        /// ツールバーのボタン制御を行う
        /// </summary>
        private void ToolItem_Enable() {
            //依存
            if (StartTranscriptionButton.Enabled != wkaDataField.FileEvent.StartTranscriptionCheck()) {
                // ToolItem_Enable writes each button's Enabled only when it differs from the check
                // result. The check method therefore runs once when nothing has changed and twice
                // when it has.
                StartTranscriptionButton.Enabled = wkaDataField.FileEvent.StartTranscriptionCheck();
            }

            // The file-related buttons in this block take their state from wkaDataField.FileEvent.
            if (startAudioCaptureButton.Enabled != wkaDataField.FileEvent.StartAudioCaptureCheck()) {
                startAudioCaptureButton.Enabled = wkaDataField.FileEvent.StartAudioCaptureCheck();
            }

            if (ConvertDictationButton.Enabled != wkaDataField.FileEvent.ConvertDictationCheck()) {
                ConvertDictationButton.Enabled = wkaDataField.FileEvent.ConvertDictationCheck();
            }

            if (StartVoiceRecognitionButton.Enabled != wkaDataField.FileEvent.StartVoiceRecognitionCheck()) {
                StartVoiceRecognitionButton.Enabled = wkaDataField.FileEvent.StartVoiceRecognitionCheck();
            }

            if (ImportDictationButton.Enabled != wkaDataField.FileEvent.ImportDictationCheck()) {
                ImportDictationButton.Enabled = wkaDataField.FileEvent.ImportDictationCheck();
            }

            if (ExportDictationButton.Enabled != wkaDataField.FileEvent.ExportDictationCheck()) {
                ExportDictationButton.Enabled = wkaDataField.FileEvent.ExportDictationCheck();
            }

            // SpritButton is driven by SplitCheck, and JoinButton below by joinCheck.
            if (SpritButton.Enabled != wkaDataField.FileEvent.SplitCheck()) {
                SpritButton.Enabled = wkaDataField.FileEvent.SplitCheck();
            }

            if (JoinButton.Enabled != wkaDataField.FileEvent.joinCheck()) {
                JoinButton.Enabled = wkaDataField.FileEvent.joinCheck();
            }

            // DecryptButton follows DecryptCheck on FileEvent, like the buttons above it.
            if (DecryptButton.Enabled != wkaDataField.FileEvent.DecryptCheck()) {
                DecryptButton.Enabled = wkaDataField.FileEvent.DecryptCheck();
            }

            //独立
            if (insertIndexMarkButton.Enabled != wkaDataField.PlayEvent.InsertIndexMarkCheck()) {
                // The index-mark and intro-scan buttons take their state from PlayEvent rather
                // than FileEvent.
                insertIndexMarkButton.Enabled = wkaDataField.PlayEvent.InsertIndexMarkCheck();
            }

            if (deleteIndexMarkButon.Enabled !=  wkaDataField.PlayEvent.DeleteIndexMarkCheck()) {
                deleteIndexMarkButon.Enabled = wkaDataField.PlayEvent.DeleteIndexMarkCheck();
            }

            if (viewAllIndexMarkButton.Enabled !=  wkaDataField.PlayEvent.ViewAllIndexMarkCheck()) {
                viewAllIndexMarkButton.Enabled = wkaDataField.PlayEvent.ViewAllIndexMarkCheck();
            }
            
            if (introScanButton.Enabled != wkaDataField.PlayEvent.IntroScanCheck()) {
                introScanButton.Enabled = wkaDataField.PlayEvent.IntroScanCheck();
            }

            // editJobDataButton and ChangeStatusButton go back to FileEvent checks.
            if (editJobDataButton.Enabled != wkaDataField.FileEvent.EditJobDataCheck()) {
                editJobDataButton.Enabled = wkaDataField.FileEvent.EditJobDataCheck();
            }

            if (ChangeStatusButton.Enabled != wkaDataField.FileEvent.ChangeStatusCheck()) {
                ChangeStatusButton.Enabled = wkaDataField.FileEvent.ChangeStatusCheck();
            }

                if (switchToPlaybackControlWindowButton.Enabled =  wkaDataField.ViewEvent.SwitchToPlaybackControlWindowCheck()) {
                    switchToPlaybackControlWindowButton.Enabled = wkaDataField.ViewEvent.SwitchToPlaybackControlWindowCheck();
                }

            // The hot-key button's Enabled state comes from ToolsEvent.hotKeysOnOffCheck. Its
            // image is set further down from OptionOtherData.uiHotKey.
            if (HotKeyButton.Enabled != wkaDataField.ToolsEvent.hotKeysOnOffCheck()) {
                HotKeyButton.Enabled = wkaDataField.ToolsEvent.hotKeysOnOffCheck();
            }

            // The six edit buttons take their Enabled state from the matching EditEvent checks.
            if (CutButton.Enabled != wkaDataField.EditEvent.CutCheck()) {
                CutButton.Enabled = wkaDataField.EditEvent.CutCheck();
            }

            if (CopyButton.Enabled != wkaDataField.EditEvent.CopyCheck()) {
                CopyButton.Enabled = wkaDataField.EditEvent.CopyCheck();
            }

            if (PasteButton.Enabled != wkaDataField.EditEvent.PasteCheck()) {
                PasteButton.Enabled = wkaDataField.EditEvent.PasteCheck();
            }

            if (DeleteButton.Enabled != wkaDataField.EditEvent.DeleteCheck()) {
                DeleteButton.Enabled = wkaDataField.EditEvent.DeleteCheck();
            }

            if (CopyToFolderButton.Enabled != wkaDataField.EditEvent.CopyToFolderCheck()) {
                CopyToFolderButton.Enabled = wkaDataField.EditEvent.CopyToFolderCheck();
            }

            if (MoveToFolderButton.Enabled != wkaDataField.EditEvent.MoveToFolderCheck()) {
                MoveToFolderButton.Enabled = wkaDataField.EditEvent.MoveToFolderCheck();
            }

            // The e-mail and FTP submit buttons are driven by ToolsEvent checks.
            if (SubmitEMailSplitButton.Enabled != wkaDataField.ToolsEvent.SubmitForEmailCheck()) {
                SubmitEMailSplitButton.Enabled = wkaDataField.ToolsEvent.SubmitForEmailCheck();
            }

            if (SubmitFTPButton.Enabled != wkaDataField.ToolsEvent.SubmitForFTPCheck()) {
                SubmitFTPButton.Enabled = wkaDataField.ToolsEvent.SubmitForFTPCheck();
            }

            // The document buttons use FileEvent checks. Both association checks below are called
            // with true.
            if (OpenDocumentButton.Enabled != wkaDataField.FileEvent.OpenDocumentCheck()) {
                OpenDocumentButton.Enabled = wkaDataField.FileEvent.OpenDocumentCheck();
            }

            if (associateDocumentButton.Enabled != wkaDataField.FileEvent.AssociateWithDocumentCheck(true)) {
                associateDocumentButton.Enabled = wkaDataField.FileEvent.AssociateWithDocumentCheck(true);
            }

            if (removeAssociateDocumentButton.Enabled != wkaDataField.FileEvent.RemoveAssociationWithDocumentCheck(true)) {
                removeAssociateDocumentButton.Enabled = wkaDataField.FileEvent.RemoveAssociationWithDocumentCheck(true);
            }

            // The send-and-receive split button follows ToolsEvent.SendAndReceiveCheck.
            if (SendRecerveSplitButton.Enabled != wkaDataField.ToolsEvent.SendAndReceiveCheck()) {
                SendRecerveSplitButton.Enabled = wkaDataField.ToolsEvent.SendAndReceiveCheck();
            }

            //ここから先は、関係ない処理
            if (OptionOtherData.uiHotKey != 1 && OptionOtherData.uiHotKey != 0) {
                // Any value other than 0 or 1 is written back as 0, so the image branches below
                // only ever see 0 or 1. For example, a uiHotKey of 2 becomes 0 and the off image
                // is shown.
                OptionOtherData.uiHotKey = 0;
            }

            // The same normalization is applied to the filter setting.
            if (OptionOtherData.uiFilter != 1 && OptionOtherData.uiFilter != 0) {
                OptionOtherData.uiFilter = 0;
            }

            // The same normalization is applied to inline edit. After these three steps, every
            // else branch below means the value 0.
            if (OptionOtherData.uiInlineEdit != 1 && OptionOtherData.uiInlineEdit != 0) {
                OptionOtherData.uiInlineEdit = 0;
            }


            //フィルタとインライン編集に関しては、ツールバーボタンからも実行できてしまうので、
            //ボタンの画像設定もここで行う（ツールバーは更新設定だと自分で書き換えないと更新されないため）
                          if (IconSize == CommonMethods.IconSize.Large)
                          {
                              // In large-icon mode, the hot-key menu item and HotKeyButton get the
                              // same image. The comparison uses Image reference equality, and both
                              // images are replaced only when the menu item's image is not the one
                              // GetImage returns.
                              if (OptionOtherData.uiHotKey == 1)
                              {
                                        if (hotkeyOnOffMenuItem.Image !=
                                            toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                                 ToolBarInfo.IconSize.Large))
                                        {
                                            hotkeyOnOffMenuItem.Image =
                                                toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                                     ToolBarInfo.IconSize.Large);
                                            HotKeyButton.Image =
                                                toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                                     ToolBarInfo.IconSize.Large);
                                        }
                              }
                              else if (OptionOtherData.uiHotKey == 0)
                              {
                                        // A uiHotKey of 0 selects the off image, which is applied
                                        // under the same compare-then-assign rule as the on image.
                                        if (hotkeyOnOffMenuItem.Image !=
                                            toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                                 ToolBarInfo.IconSize.Large))
                                        {
                                            hotkeyOnOffMenuItem.Image =
                                                toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                                     ToolBarInfo.IconSize.Large);
                                            HotKeyButton.Image =
                                                toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                                     ToolBarInfo.IconSize.Large);
                                        }
                              }

                              // Filter images are assigned on every call with no comparison. They
                              // go both to the menu item and to the filter control of the contents
                              // list grid.
                              if (OptionOtherData.uiFilter == 1)
                              {
                                  // Both icon sizes use the same 22 resources for the filter and
                                  // inline-edit images. Only the hot-key and speaker images change
                                  // with IconSize.
                                  filterOnOffMenuItem.Image = Accessor.GetImage("DM_TM_Icon_FilterOn1_22");
                                  wkaDataField.ContentsListsGridlines.ContentsFilter.Image =
                                      Accessor.GetImage("DM_TM_Icon_FilterOn1_22");
                              }
                              else if (OptionOtherData.uiFilter == 0)
                              {
                                  filterOnOffMenuItem.Image = Accessor.GetImage("DM_TM_Icon_FilterOff1_22");
                                  wkaDataField.ContentsListsGridlines.ContentsFilter.Image =
                                      Accessor.GetImage("DM_TM_Icon_FilterOff1_22");
                              }

                              // Inline edit follows the filter pattern: the image goes to the menu
                              // item and to the grid's inline control.
                              if (OptionOtherData.uiInlineEdit == 1)
                              {
                                  inlineEditMenuItem.Image = Accessor.GetImage("DM_TM_Icon_InlineEditOn_22");
                                  wkaDataField.ContentsListsGridlines.ContentsInline.Image =
                                      Accessor.GetImage("DM_TM_Icon_InlineEditOn_22");
                              }
                              else
                              {
                                  inlineEditMenuItem.Image = Accessor.GetImage("DM_TM_Icon_InlineEditOff_22");
                                  wkaDataField.ContentsListsGridlines.ContentsInline.Image =
                                      Accessor.GetImage("DM_TM_Icon_InlineEditOff_22");
                              }

                              // Only the Minoza and Parcorder device types change the speaker
                              // image. Any other type leaves the image and menu checks as they
                              // are.
                              if (wkaDataField.ToolsEvent.SelectSpearkerCheck() == DeviceType.Minoza)
                              {
                                  // The two speaker menu checks are set as an exclusive pair, and
                                  // only when the button image is actually replaced. An image that
                                  // already matches leaves the checks as they are.
                                  if (SelectSperkerButton.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.minozaDeviceSpeakerOperationTool,
                                                           ToolBarInfo.IconSize.Large))
                                  {
                                      SelectSperkerButton.Image =
                                          toolBarInfo.GetImage(
                                              ToolBarInfo.ToolBarType.minozaDeviceSpeakerOperationTool,
                                              ToolBarInfo.IconSize.Large);
                                      pCSpeakerMenuItem.Checked = false;
                                      minozaDeviceSpeakerMenuItem.Checked = true;
                                  }
                              }
                              else if (wkaDataField.ToolsEvent.SelectSpearkerCheck() == DeviceType.Parcorder)
                              {
                                  // The Parcorder type selects the PC speaker image and checks
                                  // pCSpeakerMenuItem in place of the other speaker item.
                                  if (SelectSperkerButton.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.pcSpeakerOperationTool,
                                                           ToolBarInfo.IconSize.Large))
                                  {
                                      SelectSperkerButton.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.pcSpeakerOperationTool,
                                                               ToolBarInfo.IconSize.Large);
                                      pCSpeakerMenuItem.Checked = true;
                                      minozaDeviceSpeakerMenuItem.Checked = false;
                                  }
                              }
                          }
                          else if(IconSize == CommonMethods.IconSize.Normal)
                          {
                              // Normal-icon mode repeats the large-icon logic with Normal images.
                              // Its plain else for the hot key is equivalent because uiHotKey is
                              // already 0 or 1 at this point.
                              if (OptionOtherData.uiHotKey == 1)
                              {
                                  if (hotkeyOnOffMenuItem.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                           ToolBarInfo.IconSize.Normal))
                                  {
                                      hotkeyOnOffMenuItem.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                               ToolBarInfo.IconSize.Normal);
                                      HotKeyButton.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool,
                                                               ToolBarInfo.IconSize.Normal);
                                  }
                              }
                              else
                              {
                                  // A uiHotKey of 0 selects the off image at Normal size, replaced
                                  // only when the menu item shows a different image.
                                  if (hotkeyOnOffMenuItem.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                           ToolBarInfo.IconSize.Normal))
                                  {
                                      hotkeyOnOffMenuItem.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                               ToolBarInfo.IconSize.Normal);
                                      HotKeyButton.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool,
                                                               ToolBarInfo.IconSize.Normal);
                                  }
                              }
                              // The filter images are the same ones used in large-icon mode.
                              if (OptionOtherData.uiFilter == 1)
                              {
                                  filterOnOffMenuItem.Image = Accessor.GetImage("DM_TM_Icon_FilterOn1_22");
                                  wkaDataField.ContentsListsGridlines.ContentsFilter.Image =
                                      Accessor.GetImage("DM_TM_Icon_FilterOn1_22");
                              }
                              else
                              {
                                  filterOnOffMenuItem.Image = Accessor.GetImage("DM_TM_Icon_FilterOff1_22");
                                  wkaDataField.ContentsListsGridlines.ContentsFilter.Image =
                                      Accessor.GetImage("DM_TM_Icon_FilterOff1_22");
                              }

                              // The inline-edit images are the same ones used in large-icon mode.
                              if (OptionOtherData.uiInlineEdit == 1)
                              {
                                  inlineEditMenuItem.Image = Accessor.GetImage("DM_TM_Icon_InlineEditOn_22");
                                  wkaDataField.ContentsListsGridlines.ContentsInline.Image =
                                      Accessor.GetImage("DM_TM_Icon_InlineEditOn_22");
                              }
                              else
                              {
                                  inlineEditMenuItem.Image = Accessor.GetImage("DM_TM_Icon_InlineEditOff_22");
                                  wkaDataField.ContentsListsGridlines.ContentsInline.Image =
                                      Accessor.GetImage("DM_TM_Icon_InlineEditOff_22");
                              }

                              // When IconSize is neither Large nor Normal, none of these image or
                              // speaker-check updates run. The normalization above and the
                              // contents-list call that follows still run.
                              if (wkaDataField.ToolsEvent.SelectSpearkerCheck() == DeviceType.Minoza)
                              {
                                  if (SelectSperkerButton.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.minozaDeviceSpeakerOperationTool,
                                                           ToolBarInfo.IconSize.Normal))
                                  {
                                      SelectSperkerButton.Image =
                                          toolBarInfo.GetImage(
                                              ToolBarInfo.ToolBarType.minozaDeviceSpeakerOperationTool,
                                              ToolBarInfo.IconSize.Normal);
                                      pCSpeakerMenuItem.Checked = false;
                                      minozaDeviceSpeakerMenuItem.Checked = true;
                                  }
                              }
                              else if (wkaDataField.ToolsEvent.SelectSpearkerCheck() == DeviceType.Parcorder)
                              {
                                  // The PC speaker image at Normal size goes with checking
                                  // pCSpeakerMenuItem and unchecking the other speaker item.
                                  if (SelectSperkerButton.Image !=
                                      toolBarInfo.GetImage(ToolBarInfo.ToolBarType.pcSpeakerOperationTool,
                                                           ToolBarInfo.IconSize.Normal))
                                  {
                                      SelectSperkerButton.Image =
                                          toolBarInfo.GetImage(ToolBarInfo.ToolBarType.pcSpeakerOperationTool,
                                                               ToolBarInfo.IconSize.Normal);
                                      pCSpeakerMenuItem.Checked = true;
                                      minozaDeviceSpeakerMenuItem.Checked = false;
                                  }
                              }
                          }


            //表示は状態によって、表示非表示で変更する
            wkaDataField.FileEvent.ContentList.inlineEditButton_Click(this, new EventArgs());
        }

        /// <summary>
        /// 音声認識開始ボタン使用可否判定処理
        /// </summary>
        private void SelectSpeakerButtonEnable() {
        }

    }
}
