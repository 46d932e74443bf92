/*
 * Decides whether a list command may run on a dictation or document item, from the folder that
 * holds it, the item's DictationProcess and DictationStatus, and whether the caller is the author
 * module or another module type. ValidateCommnad first settles early cases: a null item, document
 * references, ".dra" files and items with no status. It then routes to one private per-folder
 * permission table; items in a null folder or an unmatched folder type fall through to the
 * download-folder tables, which branch again on process and status. The four-argument overload
 * turns any refusal into a more specific ResultCode for transcription and voice-recognition items.
 * StatusCheckForTranscribe combines the two IsShowDialog predicates with message boxes and returns
 * whether the caller should go on. The class has no fields; every method is static and depends
 * only on its arguments, Environment values and resource strings.
 */
using DSS.DictationLib;
using DSS.FolderLib;
using System;
using System.Text;
using System.Windows.Forms;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// 操作コマンドの控除条件を定義
    /// </summary>
    internal static class ValidateExecuteCommand
    {
        /// <summary>
        /// コマンド制御が可能かどうか
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="targetFolder">タスクトレイのフォルダ情報</param>
        /// <param name="command">実行するコマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns>ResultCode.Successの場合、可能(上位メソッドで呼び出しを行うこと)。それ以外は不可 </returns>
        internal static ResultCode ValidateCommnad(WorkItemProperties targetWorkItem, FolderReference targetFolder, MainCommand command, ModuleType type)
        {
            // Passes isCmdCheck as false, so the isCmdCheck shortcut near the end of the inner
            // overload never fires from this entry point. Items that reach that step are therefore
            // always judged by the download-folder tables.
            ResultCode result = ValidateCommnad(targetWorkItem, targetFolder, command, type, false);

            // Any refusal is replaced below, including a plain Fail from a folder table or from
            // the ".dra" filter. The caller never sees the inner overload's own failure code, only
            // FailForb4Process or one of its refined forms; Success passes through unchanged.
            if (ResultCode.Success != result)
            {
                // This is the default refusal code. It is kept for every process other than
                // Transcription and VoiceRecognition (for example a refused Recording or Sending
                // item) and for any status not named in the two switches below.
                result = ResultCode.FailForb4Process;
                // targetWorkItem is read here without a null test. A null item cannot arrive at
                // this point, because the inner overload returns Success for null and this block
                // runs only on a non-Success result.
                if (targetWorkItem.DictationProcess == DictationProcess.Transcription)
                {
                    // Transcription refusals are refined by status. Example: a Transcription item
                    // whose status is Waiting, refused for any reason, yields
                    // FailForb4ProcessVrWaiting. Statuses such as Error or Finished keep
                    // FailForb4Process.
                    switch (targetWorkItem.DictationStatus)
                    {
                        case DictationStatus.InProgress:
                            result = ResultCode.FailForb4ProcessVrInprogress;
                            break;

                        case DictationStatus.Waiting:
                            result = ResultCode.FailForb4ProcessVrWaiting;
                            break;

                        case DictationStatus.InProgressChange:
                            result = ResultCode.FailForb4ProcessVrInProgressChange;
                            break;

                        default:
                            break;
                    }
                }
                else if (targetWorkItem.DictationProcess == DictationProcess.VoiceRecognition)
                {
                    // VoiceRecognition refusals map to the Adapt variants. Unlike the
                    // Transcription branch, Error also gets its own code here,
                    // FailForb4ProcessVrAdaptError.
                    switch (targetWorkItem.DictationStatus)
                    {
                        case DictationStatus.InProgress:
                            result = ResultCode.FailForb4ProcessVrAdaptInprogress;
                            break;

                        case DictationStatus.Waiting:
                            result = ResultCode.FailForb4ProcessVrAdaptWaiting;
                            break;

                        case DictationStatus.InProgressChange:
                            result = ResultCode.FailForb4ProcessVrAdaptInProgressChange;
                            break;

                        case DictationStatus.Error:
                            result = ResultCode.FailForb4ProcessVrAdaptError;
                            break;

                        default:
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// コマンド制御が可能かどうか
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="targetFolder">タスクトレイのフォルダ情報</param>
        /// <param name="command">実行するコマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <param name="isCmdCheck">コマンドチェックするか？</param>
        /// <returns>ResultCode.Successの場合、可能(上位メソッドで呼び出しを行うこと)。それ以外は不可 </returns>
        internal static ResultCode ValidateCommnad(WorkItemProperties targetWorkItem, FolderReference targetFolder, MainCommand command, ModuleType type, bool isCmdCheck)
        {
            // A null item is reported as allowed rather than refused. The four-argument overload
            // relies on this so it never reads properties of a null item.
            if (targetWorkItem == null) return ResultCode.Success;

            //Cut&Copy&Paste対応用に文書情報アイテムが渡されたら、無条件でReturnする
            if (targetWorkItem is DocumentReference) return ResultCode.Success;

            // The extension is lowered before comparison, so ".DRA" matches as well as ".dra".
            // FileName must be non-null here, because ToLower is called on the result of
            // GetExtension. For these files only OpenDictation, Copy, ApplyLine and Lock continue;
            // the break does not grant Success, so the status and folder checks below can still
            // refuse them.
            if (System.IO.Path.GetExtension(targetWorkItem.FileName).ToLower() == ".dra")
            {
                switch (command)
                {
                    case MainCommand.OpenDictation:
                    case MainCommand.Copy:
                    case MainCommand.ApplyLine:
                    case MainCommand.Lock:
                        break;
                    default:
                        // Every other command on a ".dra" file is refused here, whatever the
                        // folder, status or module type.
                        return ResultCode.Fail;
                }
            }

            // ステータスが取得できていない場合は制御できない
            if (targetWorkItem.DictationStatus == DictationStatus.NOSTATUS || targetWorkItem.DictationProcess == DictationProcess.NOPROCESS)
            {
                // With no known status or no known process, UnlockDictation is the only command
                // that passes, in any folder. Every other command is refused before the folder is
                // examined, including harmless ones like Copy.
                if (command == MainCommand.UnlockDictation)
                    return ResultCode.Success;
                else
                    return ResultCode.Fail;
            }

            // タスクトレイか、ダウンロードのフォルダによって、制御を思案
            if (targetFolder != null && targetFolder.FolderType == FolderType.RecordingTray)
            {
                // タスクトレイの制御
                return ValidateCommandRecordingFolder(targetWorkItem, command, type);
            }
            else if (targetFolder != null && (targetFolder.FolderType == FolderType.DictationOutBox || targetFolder.FolderType == FolderType.DocumentOutBox))
            {
                // アウトボックスの制御
                return ValidateCommandOutbox(targetWorkItem, command, type);
            }
            else if (targetFolder != null && (targetFolder.FolderType == FolderType.DocumentEMail || targetFolder.FolderType == FolderType.DocumentFTP))
            {
                // E-Mail/FTPアウトボックスの制御
                return ValidateCommandDocOutbox(targetWorkItem, command, type);
            }
            else if (targetFolder != null && (targetFolder.FolderType == FolderType.DictationEmail || targetFolder.FolderType== FolderType.DictationFTP))
            {
                // E-Mail/FTPアウトボックスの制御
                return ValidateCommandDicOutbox(targetWorkItem, command, type);
            }
            else if (targetFolder != null && (targetFolder.FolderType == FolderType.SentItem || targetFolder.FolderType == FolderType.Forwarded))
            {
                // 送信済みフォルダと転送済みフォルダの制御
                return ValidateCommandSentItem(targetWorkItem, command, type);
            }
            else if (targetFolder != null && targetFolder.FolderType == FolderType.Backup)
            {
                // バックアップフォルダの制御
                return ValidateCommandBackup(targetWorkItem, command, type);
            }
            else if (targetFolder != null && targetFolder.FolderType == FolderType.Finished)
            {
                // 完了フォルダの制御
                return ValidateCommandFinished(targetWorkItem, command, type);
            }
            else if (targetFolder != null && targetFolder.FolderType == FolderType.RecycleBox)
            {
                // 削除アイテムフォルダの制御
                return ValidateCommandRecycleBox(targetWorkItem, command, type);
            }

            // Every folder type matched in the chain above returns its own table's result, so
            // nothing below runs for those folders. For the two speech-recognition lists and the
            // adaptation waiting list, ApplyLine is refused. Every other command for them falls
            // through to the later checks; it is not granted Success here.
            if (targetFolder != null && (targetFolder.FolderType == FolderType.SpeechRecognitionQueue || targetFolder.FolderType == FolderType.SpeechRecognitionFinished || targetFolder.FolderType == FolderType.AdaptationWaitingList))
            {
                // コメントあり、適応可能リスト、適応済みリストの制御
                if (command == MainCommand.ApplyLine)
                    return ResultCode.Fail;
            }

            // Adaptation and AdaptationForwarded end the check with their own tables.
            // TranscriptionistTray only blocks two commands and otherwise falls through, like the
            // lists handled just above.
            if (targetFolder != null && targetFolder.FolderType == FolderType.Adaptation)
            {
                // 適応フォルダの制御
                return ValidateCommandAdaptation(targetWorkItem, command, type);
            }
            else if (targetFolder != null && targetFolder.FolderType == FolderType.AdaptationForwarded)
            {
                // 適応転送済みフォルダの制御
                return ValidateCommandAdaptationFwd(targetWorkItem, command, type);
            }
            else if (targetFolder != null && targetFolder.FolderType == FolderType.TranscriptionistTray)
            {
                // タスクトレイ制御
                if (command == MainCommand.SendBack || command == MainCommand.DeleteFromProgress)
                {
                    // SendBack and DeleteFromProgress are refused in the typist tray. All other
                    // commands there continue to the isCmdCheck step and the download-folder
                    // tables, which decide by process and status.
                    return ResultCode.Fail;
                }
            }

            // When isCmdCheck is true, only CmdDelete and CmdUnlock go on to the download-folder
            // tables; every other command is allowed here. Example: an author-module Copy on a
            // Transcription item in InProgress would be refused by the tables, which allow only
            // Download and CmdDelete there, but it returns Success on this path. The null-guarded
            // tests above also send items in a null folder here.
            if (isCmdCheck && command != MainCommand.CmdDelete && command != MainCommand.CmdUnlock)
            {
                // コマンドチェック対象外のコマンドは実行可能
                return ResultCode.Success;
            }

            // ダウンロードフォルダの制御
            return ValidateCommandDownloadFolder(targetWorkItem, command, type);
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（音声記録）
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandRecordingFolder(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // 以下のいずれなら、実行不可
                switch (command)
                {
                    // In the recording tray only the author module may act at all. The return
                    // after this switch refuses every command from any other module type. For the
                    // author, the listed priority, unlock, delete and Cmd commands are refused.
                    case MainCommand.Priority:
                    case MainCommand.UnlockDictation:
                    case MainCommand.Delete:
                    case MainCommand.CmdLock:
                    case MainCommand.CmdRestore:
                    case MainCommand.CmdDelete:
                    case MainCommand.CmdUnlock:
                        return ResultCode.Fail;
                    default:
                        // The default allows, which is the reverse of most folder tables in this
                        // class. Any command not listed above, including values not named anywhere
                        // in this class, is permitted for the author here.
                        return ResultCode.Success;
                }
            }
            // それ以外は実行不可
            return ResultCode.Fail;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（アウトボックスへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandOutbox(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // The outbox tables are allow-lists: only the named commands break out to the
                // Success at the end, and any other value is refused. The author list is the
                // non-author list plus AccountManagement. targetWorkItem is not read by this
                // method.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.AccountManagement :
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }
            else
            {
                // Other module types get the same six commands without AccountManagement.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }

            // Reached only through a break in one of the allowed cases above.
            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（音声メールアウトボックスへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDicOutbox(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // For the author module, the dictation e-mail/FTP outboxes use exactly the same
                // allow-list as ValidateCommandOutbox.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.AccountManagement :
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }
            else
            {
                // For other module types, Copy, PropertyDialog, Download and
                // TranscriptionJobReport are always allowed. TranscriptionJobReport is not allowed
                // for the author in this folder.
                switch (command)
                {
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                    case MainCommand.Download:
                    case MainCommand.TranscriptionJobReport:
                        break;
                    case MainCommand.ExportData:
                    case MainCommand.UpdateWorkList:
                    case MainCommand.ExternalSoftware:
                        // These three commands also depend on the item. Example: ExportData on an
                        // item with IsAdaptationData true gives Fail, and with false gives
                        // Success. No other per-folder table in this class reads a property of the
                        // item.
                        if (targetWorkItem.IsAdaptationData)
                            return ResultCode.Fail;
                        else
                            break;
                    default:
                        return ResultCode.Fail;        // 上記以外はコマンド実行不可。
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（文書ファイルアウトボックスへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDocOutbox(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合は実行不可
            if (type == ModuleType.AuthorModule)
            {
                // The document e-mail/FTP outboxes refuse the author module for every command,
                // before the command is looked at.
                return ResultCode.Fail;
            }
            else
            {
                // Compared with ValidateCommandOutbox, this non-author allow-list adds
                // TranscriptionJobReport and has no AccountManagement.
                switch (command)
                {
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                    case MainCommand.Download:
                    case MainCommand.ExportData:
                    case MainCommand.TranscriptionJobReport:
                    case MainCommand.UpdateWorkList:
                    case MainCommand.ExternalSoftware:
                        break;
                    default:
                        return ResultCode.Fail;        // 上記以外はコマンド実行不可。
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（送信済みフォルダ、転送済みフォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandSentItem(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // Sent and forwarded items allow 11 commands for the author. This adds Lock,
                // Unlock, Release and CmdUnlock to the outbox list.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Lock :
                    case MainCommand.Unlock :
                    case MainCommand.Release :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.AccountManagement :
                    case MainCommand.CmdUnlock :
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }
            else
            {
                // Other module types get the same list without AccountManagement, 10 commands in
                // all.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Lock :
                    case MainCommand.Unlock :
                    case MainCommand.Release :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.CmdUnlock :
                        break;
                    default:
                        return ResultCode.Fail;        // 上記以外はコマンド実行不可。
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（バックアップフォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandBackup(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // 以下のいずれなら、実行可能
                switch (command)
                {
                    // The author branch returns Success directly from the case rather than
                    // breaking. This has the same effect as the break-then-return form used in the
                    // other tables.
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.AccountManagement :
                    case MainCommand.CmdUnlock :
                        return ResultCode.Success;
                    default:
                        return ResultCode.Fail;
                }
            }
            else
            {
                // 以下のコマンドなら、実行可能
                switch (command)
                {
                    // Other module types get the author list without AccountManagement, seven
                    // commands.
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.CmdUnlock :
                        break;
                    default:
                        return ResultCode.Fail;        // 上記以外はコマンド実行不可。
                }
            }

            // Reached only from the non-author branch, because the author branch returns in every
            // case.
            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（完了フォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandFinished(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                switch (command)
                {
                    // The finished folder uses the sent-items lists plus ApplyLine: 12 commands
                    // for the author and 11 for other module types.
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.ApplyLine :
                    case MainCommand.Lock :
                    case MainCommand.Unlock :
                    case MainCommand.Release :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.AccountManagement :
                    case MainCommand.CmdUnlock :
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }
            else
            {
                // Other module types get the same list as the author without AccountManagement.
                switch (command)
                {
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.ApplyLine :
                    case MainCommand.Lock :
                    case MainCommand.Unlock :
                    case MainCommand.Release :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.CmdUnlock :
                        break;
                    default:
                        return ResultCode.Fail;        // 上記以外はコマンド実行不可。
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（削除アイテムフォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandRecycleBox(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // 以下のいずれなら、実行可能
                switch (command)
                {
                    // The deleted-items folder uses the same allow-lists as ValidateCommandBackup,
                    // with the author branch again returning directly.
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                    case MainCommand.Download:
                    case MainCommand.ExportData:
                    case MainCommand.UpdateWorkList:
                    case MainCommand.ExternalSoftware:
                    case MainCommand.AccountManagement:
                    case MainCommand.CmdUnlock:
                        return ResultCode.Success;
                    default:
                        return ResultCode.Fail;
                }
            }
            else
            {
                // 以下のコマンドなら、実行可能
                switch (command)
                {
                    // Other module types get seven commands; AccountManagement is author-only here
                    // too.
                    case MainCommand.Copy :
                    case MainCommand.PropertyDialog :
                    case MainCommand.Download :
                    case MainCommand.ExportData :
                    case MainCommand.UpdateWorkList :
                    case MainCommand.ExternalSoftware :
                    case MainCommand.CmdUnlock :
                        break;
                    default :
                        return ResultCode.Fail ;        // 上記以外はコマンド実行不可。
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（適応フォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandAdaptation(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合
            if (type == ModuleType.AuthorModule)
            {
                // Adaptation items allow the author only Copy, PropertyDialog and
                // EditSpeechDictionary.
                switch (command)
                {
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                    case MainCommand.EditSpeechDictionary:
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }
            else
            {
                // Other module types get Priority in addition to the three author commands.
                switch (command)
                {
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                    case MainCommand.EditSpeechDictionary:
                    case MainCommand.Priority:
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（適応転送済みフォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandAdaptationFwd(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // オーサーモジュールの場合は実行不可
            if (type == ModuleType.AuthorModule)
            {
                // In the adaptation-forwarded folder the author module is refused for every
                // command.
                return ResultCode.Fail;
            }
            else
            {
                // Other module types may only Copy or open PropertyDialog.
                switch (command)
                {
                    case MainCommand.Copy:
                    case MainCommand.PropertyDialog:
                        break;                      // 実行可能
                    default:
                        return ResultCode.Fail;     // 実行不可
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（ダウンロードフォルダへ移動後）
        ///          からアウトボックス7種を見やすくするためにメソッド分割
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolder(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // Reached for items in a null folder, or in a folder type ValidateCommnad did not
            // return on. That includes TranscriptionistTray, the speech-recognition lists and the
            // adaptation waiting list, after their partial checks. The initial Fail is overwritten
            // in every case below.
            ResultCode result = ResultCode.Fail;

            // 1.ダウンロード起動の場合、ステータス毎の制御
            switch (targetWorkItem.DictationProcess)
            {
                // Each process has its own status table. NOPROCESS never arrives here, because
                // ValidateCommnad returns earlier for it.
                case DictationProcess.Recording:
                    result = ValidateCommandDownloadFolderOfRecording(targetWorkItem, command, type);
                    break;
                case DictationProcess.Transcription:
                    result = ValidateCommandDownloadFolderOfTranscription(targetWorkItem, command, type);
                    break;
                case DictationProcess.VoiceRecognition:
                    result = ValidateCommandDownloadFolderOfVoiceRecognition(targetWorkItem, command, type);
                    break;
                case DictationProcess.Sending:
                    result = ValidateCommandDownloadFolderOfSending(targetWorkItem, command, type);
                    break;
                case DictationProcess.DeleteItem:
                    result = ValidateCommandDownloadFolderOfDelete(targetWorkItem, command, type);
                    break;
                default:
                    // Any process value not listed above is refused for every command.
                    result = ResultCode.Fail;
                    break;
            }

            return result;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（DLフォルダへ移動後）からDLフォルダを見やすくするためにメソッド分割
        ///          操作担当：録音
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolderOfRecording(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // In the Recording table, type is never consulted, so the author and other modules
            // follow identical rules.
            ResultCode result = ResultCode.Fail;

            // 1.処理中、待機中、保留の場合
            if (targetWorkItem.DictationStatus == DictationStatus.InProgress
                || targetWorkItem.DictationStatus == DictationStatus.Waiting
                || targetWorkItem.DictationStatus == DictationStatus.Suspend)
            {
                // For InProgress, Waiting and Suspend this is a block-list: CmdLock, CmdRestore
                // and CmdDelete are refused, and every other command returns Success.
                switch (command)
                {
                    case MainCommand.CmdLock:
                    case MainCommand.CmdRestore:
                    case MainCommand.CmdDelete:
                        result = ResultCode.Fail;
                        break;
                    default:
                        result = ResultCode.Success;
                        break;
                }
            }
            // 2.修正中の場合
            else if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
            {
                // InProgressChange uses a different block-list. Example: CmdDelete is refused
                // while Waiting but allowed here, and CmdUnlock is the reverse.
                if (command == MainCommand.CmdRestore || command == MainCommand.CmdUnlock)
                {
                    result = ResultCode.Fail;
                }
                else
                {
                    result = ResultCode.Success;
                }
            }
            else
            {
                // Every other Recording status refuses every command, for example Finished or
                // Error.
                result = ResultCode.Fail;
            }

            return result;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（DLフォルダへ移動後）からDLフォルダを見やすくするためにメソッド分割
        ///          操作担当：タイピスト
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolderOfTranscription(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // The Transcription table is an allow-list per status and module type; any status
            // other than InProgress, Waiting or InProgressChange refuses every command.
            ResultCode result = ResultCode.Fail;

            // 1.処理中の場合
            if (targetWorkItem.DictationStatus == DictationStatus.InProgress)
            {
                // While in progress, the author may only Download or CmdDelete.
                if (type == ModuleType.AuthorModule)
                {
                    if (command == MainCommand.Download || command == MainCommand.CmdDelete)
                    {
                        result = ResultCode.Success;
                    }
                    else
                    {
                        result = ResultCode.Fail;
                    }

                }
                else
                {
                    // その他は、下記コマンド実行可能
                    switch (command)
                    {
                        // Other module types get a different set: the unlock commands, CmdCut and
                        // CmdDelete. Download is not in it, whereas the author is allowed
                        // Download.
                        case MainCommand.Unlock:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdCut:
                        case MainCommand.CmdDelete:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            // 2.待機中の場合
            else if (targetWorkItem.DictationStatus == DictationStatus.Waiting)
            {
                // While waiting, the author gets the same two commands as while in progress.
                if (type == ModuleType.AuthorModule)
                {
                    if (command == MainCommand.Download || command == MainCommand.CmdDelete)
                    {
                        result = ResultCode.Success;
                    }
                    else
                    {
                        result = ResultCode.Fail;
                    }

                }
                else
                {
                    // その他は、下記コマンド実行可能
                    switch (command)
                    {
                        // Other module types may take, lock, release or download a waiting item as
                        // well as unlock it, eight commands in all.
                        case MainCommand.Cut:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdCut:
                        case MainCommand.CmdDelete:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            // 3.修正中の場合
            else if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
            {
                // During InProgressChange the author gets 13 commands, including
                // AccountManagement, CmdRestore and CmdUnlock. Cut and CmdDelete are not among
                // them.
                if (type == ModuleType.AuthorModule)
                {
                    // オーサーは、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Copy:
                        case MainCommand.PropertyDialog:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.ExportData:
                        case MainCommand.UpdateWorkList:
                        case MainCommand.ExternalSoftware:
                        case MainCommand.AccountManagement:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdRestore:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }

                }
                else
                {
                    // その他は、下記コマンドのみ実行可能
                    switch (command)
                    {
                        // Other module types get the same 13-command shape, with Cut in place of
                        // AccountManagement.
                        case MainCommand.Cut:
                        case MainCommand.Copy:
                        case MainCommand.PropertyDialog:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.ExportData:
                        case MainCommand.UpdateWorkList:
                        case MainCommand.ExternalSoftware:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdRestore:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            else
            {
                // Other Transcription statuses refuse every command, for example Error, Finished
                // or Suspend.
                result = ResultCode.Fail;
            }

            return result;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（DLフォルダへ移動後）からDLフォルダを見やすくするためにメソッド分割
        ///          操作担当：音声認識
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolderOfVoiceRecognition(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            // VoiceRecognition has separate lists for Error, InProgress, Waiting and
            // InProgressChange; any other status refuses every command.
            ResultCode result = ResultCode.Fail;

            // 1.エラーのもの
            if (targetWorkItem.DictationStatus == DictationStatus.Error)
            {
                // On an Error item, the author may Download, UnlockDictation, Delete, CmdLock or
                // CmdDelete.
                if (type == ModuleType.AuthorModule)
                {
                    // オーサーは、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Download :
                        case MainCommand.UnlockDictation :
                        case MainCommand.Delete :
                        case MainCommand.CmdLock :
                        case MainCommand.CmdDelete :
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
                else
                {
                    // その他は、下記コマンドのみ実行可能
                    switch (command)
                    {
                        // Other module types get the author's five commands plus CmdCut.
                        case MainCommand.Download :
                        case MainCommand.UnlockDictation :
                        case MainCommand.CmdCut :
                        case MainCommand.Delete :
                        case MainCommand.CmdLock :
                        case MainCommand.CmdDelete :
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            // 2.処理中のもの
            else if (targetWorkItem.DictationStatus == DictationStatus.InProgress)
            {
                // While in progress, both branches allow the same three commands, so the module
                // type makes no difference for this status.
                if (type == ModuleType.AuthorModule)
                {
                    // オーサーは、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Download:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
                else
                {
                    // その他は、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Download:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            // 3.待機中の場合
            else if (targetWorkItem.DictationStatus == DictationStatus.Waiting)
            {
                // A waiting item allows the author five commands. Lock and CmdCut are not among
                // them.
                if (type == ModuleType.AuthorModule)
                {
                    // オーサーは、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Cut:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.UnlockDictation:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
                else
                {
                    // その他は、下記コマンドのみ実行可能
                    switch (command)
                    {
                        // Other module types get the author's five commands plus Lock and CmdCut.
                        case MainCommand.Cut:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdCut:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            // 4.修正中の場合
            else if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
            {
                // During InProgressChange the author gets 16 commands, the widest list in this
                // class. It includes Priority, EditSpeechDictionary and TranscriptionJobReport.
                if (type == ModuleType.AuthorModule)
                {
                    // オーサーは、下記コマンドのみ実行可能
                    switch (command)
                    {
                        case MainCommand.Copy:
                        case MainCommand.PropertyDialog:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.ExportData:
                        case MainCommand.TranscriptionJobReport:
                        case MainCommand.EditSpeechDictionary:
                        case MainCommand.UpdateWorkList:
                        case MainCommand.ExternalSoftware:
                        case MainCommand.Priority:
                        case MainCommand.AccountManagement:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdDelete:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
                else
                {
                    // その他は、下記コマンドのみ実行可能
                    switch (command)
                    {
                        // Other module types get the same 16-command shape, with CmdCut in place
                        // of AccountManagement.
                        case MainCommand.Copy:
                        case MainCommand.PropertyDialog:
                        case MainCommand.Lock:
                        case MainCommand.Unlock:
                        case MainCommand.Release:
                        case MainCommand.Download:
                        case MainCommand.ExportData:
                        case MainCommand.TranscriptionJobReport:
                        case MainCommand.EditSpeechDictionary:
                        case MainCommand.UpdateWorkList:
                        case MainCommand.ExternalSoftware:
                        case MainCommand.Priority:
                        case MainCommand.UnlockDictation:
                        case MainCommand.CmdCut:
                        case MainCommand.CmdDelete:
                        case MainCommand.CmdUnlock:
                            result = ResultCode.Success;
                            break;
                        default:
                            result = ResultCode.Fail;
                            break;
                    }
                }
            }
            else
            {
                // Other VoiceRecognition statuses refuse every command, for example Finished or
                // Suspend.
                result = ResultCode.Fail;
            }

            return result;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（DLフォルダへ移動後）からDLフォルダを見やすくするためにメソッド分割
        ///          操作担当：送信
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolderOfSending(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            ResultCode result = ResultCode.Fail;

            // Sending items accept four statuses, including Finished, which no other download
            // table accepts. Waiting and Suspend refuse every command. type is not consulted.
            if (targetWorkItem.DictationStatus == DictationStatus.Error
                || targetWorkItem.DictationStatus == DictationStatus.InProgress
                || targetWorkItem.DictationStatus == DictationStatus.Finished
                || targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
            {
                // The block-list is CmdLock and CmdRestore; every other command is allowed for the
                // accepted statuses.
                if (command == MainCommand.CmdLock || command == MainCommand.CmdRestore)
                {
                    result = ResultCode.Fail;
                }
                else
                {
                    result = ResultCode.Success;
                }
            }
            else
            {
                result = ResultCode.Fail;
            }

            return result;
        }

        /// <summary>
        /// リストアイテム制御権限確認用メソッド
        ///          リストアイテム制御権限判定シート（DLフォルダへ移動後）からDLフォルダを見やすくするためにメソッド分割
        ///          操作担当：削除アイテム
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        private static ResultCode ValidateCommandDownloadFolderOfDelete(WorkItemProperties targetWorkItem, MainCommand command, ModuleType type)
        {
            ResultCode result = ResultCode.Fail;

            // DeleteItem items are usable only in InProgressChange, with the same
            // CmdLock/CmdRestore block-list as Sending. Every other status refuses every command.
            if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
            {
                if (command == MainCommand.CmdLock || command == MainCommand.CmdRestore)
                {
                    result = ResultCode.Fail;
                }
                else
                {
                    result = ResultCode.Success;
                }
            }
            else
            {
                result = ResultCode.Fail;
            }

            return result;
        }

        /// <summary>
        /// 操作中メッセージ表示要否確認メソッド
        /// </summary>
        /// <param name="targetWorkItem">対象ファイルのプロパティ</param>
        /// <param name="targetFolder">タスクトレイのフォルダ情報</param>
        /// <param name="command">実行コマンド</param>
        /// <param name="type">モジュール種類</param>
        /// <returns></returns>
        internal static bool IsShowDialogOfUnacceptableStatus(WorkItemProperties targetWorkItem, FolderReference targetFolder, MainCommand command, ModuleType type)
        {
            // A null item never needs the status dialog.
            if (targetWorkItem == null) return false;

            //ダウンロードフォルダの場合のみ表示
            if (targetFolder == null || (targetFolder.FolderType != FolderType.RecordingTray
                                        && targetFolder.FolderType != FolderType.DictationOutBox
                                        && targetFolder.FolderType != FolderType.DictationEmail
                                        && targetFolder.FolderType != FolderType.DictationFTP
                                        && targetFolder.FolderType != FolderType.DocumentOutBox
                                        && targetFolder.FolderType != FolderType.DocumentEMail
                                        && targetFolder.FolderType != FolderType.DocumentFTP
                                        && targetFolder.FolderType != FolderType.SentItem
                                        && targetFolder.FolderType != FolderType.Forwarded
                                        && targetFolder.FolderType != FolderType.Backup
                                        && targetFolder.FolderType != FolderType.Backup
                                        && targetFolder.FolderType != FolderType.Finished
                                        && targetFolder.FolderType != FolderType.RecycleBox))
            {
                // The folder test lets through a null folder and every folder type that
                // ValidateCommnad does not send to an outbox, sent, backup, finished, recycle or
                // recording-tray table. The adaptation folders, TranscriptionistTray and the
                // speech-recognition lists therefore all count as download folders here.
                Log.Logging.Info(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "targetWorkItem.DictationProcess=[{0}]", targetWorkItem.DictationProcess);
                // Only Recording, Sending and DeleteItem can yield true. Transcription and
                // VoiceRecognition confirmations come from IsShowDialogOfOthersTranscription
                // instead.
                switch (targetWorkItem.DictationProcess)
                {
                    case DictationProcess.Recording:
                        // A Recording item in progress always asks, for any command and any module
                        // type.
                        if (targetWorkItem.DictationStatus == DictationStatus.InProgress)
                        {
                            return true;
                        }
                        else if (targetWorkItem.DictationStatus == DictationStatus.Waiting || targetWorkItem.DictationStatus == DictationStatus.Suspend)
                        {
                            // For Waiting or Suspend, the author is asked only for Cut, Priority
                            // and Delete. Any other module type is asked for every command.
                            switch (type)
                            {
                                case ModuleType.AuthorModule:
                                    if (command == MainCommand.Cut || command == MainCommand.Priority || command == MainCommand.Delete)
                                    {
                                        return true;
                                    }
                                    // Leaving the inner switch reaches the outer break, which ends
                                    // at the false return.
                                    break;
                                default:
                                    return true;
                            }
                        }
                        break;
                    case DictationProcess.Sending:
                        // Sending items ask when their status is Error or InProgress, two of the
                        // four statuses the Sending download table accepts.
                        if (targetWorkItem.DictationStatus == DictationStatus.Error || targetWorkItem.DictationStatus == DictationStatus.InProgress)
                        {
                            return true;
                        }
                        break;
                    case DictationProcess.DeleteItem:
                        // DeleteItem asks in InProgressChange, the only status its download table
                        // accepts. An allowed command there is therefore always preceded by this
                        // confirmation when StatusCheckForTranscribe is used.
                        if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }
        
        /// <summary>
        /// 他人の音声データに対するダイアログの表示が必要かど うかを判定する
        /// </summary>
        /// <param name="targetWorkItem"></param>
        /// <param name="targetFolder"></param>
        /// <param name="type"></param>
        /// <returns>結果確認ダイアログを出力するか？</returns>
        internal static bool IsShowDialogOfOthersTranscription(WorkItemProperties targetWorkItem, FolderReference targetFolder, MainCommand command,ModuleType type)
        {
            if (targetWorkItem == null) return false;
            // This is an exact, case-sensitive string comparison with the current Windows user
            // name. Example: TypistID "abc" against UserName "ABC" is not a match, so checking
            // continues.
            if (targetWorkItem.TypistID == Environment.UserName) return false;   // 自分自身がオーナの場合もfalse を返す

            //ダウンロードフォルダの場合のみ表示
            if (targetFolder == null || (targetFolder.FolderType != FolderType.RecordingTray
                                        && targetFolder.FolderType != FolderType.DictationOutBox
                                        && targetFolder.FolderType != FolderType.DictationEmail
                                        && targetFolder.FolderType != FolderType.DictationFTP
                                        && targetFolder.FolderType != FolderType.DocumentOutBox
                                        && targetFolder.FolderType != FolderType.DocumentEMail
                                        && targetFolder.FolderType != FolderType.DocumentFTP
                                        && targetFolder.FolderType != FolderType.SentItem
                                        && targetFolder.FolderType != FolderType.Forwarded
                                        && targetFolder.FolderType != FolderType.Backup
                                        && targetFolder.FolderType != FolderType.Backup
                                        && targetFolder.FolderType != FolderType.Finished
                                        && targetFolder.FolderType != FolderType.RecycleBox))
            {
                // The folder filter is the same as in IsShowDialogOfUnacceptableStatus. Only
                // Transcription and VoiceRecognition items can produce true.
                switch(targetWorkItem.DictationProcess)
                {
                    case DictationProcess.Transcription :
                        if (targetWorkItem.DictationStatus == DictationStatus.InProgress)
                        {
                            // For Transcription in progress, only the transcription module's
                            // UnlockDictation asks. CmdCut and CmdDelete on such an item are
                            // stopped earlier, in StatusCheckForTranscribe.
                            if (type == ModuleType.TranscriptionModule && command == MainCommand.UnlockDictation)
                            {
                                return true;
                            }
                        }
                        else if (targetWorkItem.DictationStatus == DictationStatus.Waiting)
                        {
                            // For a waiting item, the transcription module is asked for Cut,
                            // UnlockDictation, CmdCut and CmdDelete. Any other module type, the
                            // author included, is asked only for CmdDelete.
                            if (type == ModuleType.TranscriptionModule)
                            {
                                switch (command)
                                {
                                    case MainCommand.Cut:
                                    case MainCommand.UnlockDictation:
                                    case MainCommand.CmdCut:
                                    case MainCommand.CmdDelete: return true;
                                }
                            }
                            else
                            {
                                if (command == MainCommand.CmdDelete)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
                        {
                            // During InProgressChange, only the transcription module's
                            // UnlockDictation asks.
                            if (type == ModuleType.TranscriptionModule && command == MainCommand.UnlockDictation)
                            {
                                return true;
                            }
                        }
                        break;
                    case DictationProcess.VoiceRecognition :
                        // For InProgress or Error, both branches ask only for UnlockDictation, so
                        // any module type is asked for that one command.
                        if (targetWorkItem.DictationStatus == DictationStatus.InProgress || targetWorkItem.DictationStatus == DictationStatus.Error)
                        {
                            if (type == ModuleType.AuthorModule)
                            {
                                if (command == MainCommand.UnlockDictation)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if (command == MainCommand.UnlockDictation)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (targetWorkItem.DictationStatus == DictationStatus.Waiting)
                        {
                            // For a waiting item, the author is asked only for UnlockDictation.
                            // Every other module type, including the transcription module, is
                            // asked for four commands.
                            if (type == ModuleType.AuthorModule)
                            {
                                if (command == MainCommand.UnlockDictation)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                switch (command)
                                {
                                    case MainCommand.Cut:
                                    case MainCommand.UnlockDictation:
                                    case MainCommand.CmdCut:
                                    case MainCommand.CmdDelete:  return true;
                                }
                            }
                        }
                        else if (targetWorkItem.DictationStatus == DictationStatus.InProgressChange)
                        {
                            // During InProgressChange, only the transcription module's
                            // UnlockDictation asks.
                            if (type == ModuleType.TranscriptionModule && command == MainCommand.UnlockDictation)
                            {
                                return true;
                            }
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 文字起こしのステータスチェックメソッド
        /// </summary>
        /// <param name="targetDictationRef"></param>
        /// <param name="targetFolderReference"></param>
        /// <param name="command"></param>
        /// <param name="type"></param>
        /// <returns>処理を実行するか？</returns>
        internal static bool StatusCheckForTranscribe(DictationReference targetDictationRef, FolderReference targetFolderReference, MainCommand command, ModuleType type)
        {
            // A null reference stops the command here. This is the opposite of ValidateCommnad,
            // which reports Success for a null item.
            if (targetDictationRef == null) return false;

            Log.Logging.Info(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "command=[{0}] type=[{1}]", command, type);

            // The status confirmation comes first. OK continues to the typist checks below, and
            // Cancel stops the command.
            if (IsShowDialogOfUnacceptableStatus(targetDictationRef, targetFolderReference, command, type))
            {
                // The message is resource 3057 formatted with the file name and status, then
                // resource 3058 on a new line. The box title is resource 2784.
                string message = String.Format(GUIResourceLib.Glossary.GetString(3057), targetDictationRef.FileName, targetDictationRef.DictationStatus);

                StringBuilder sb = new StringBuilder();
                sb.Append(message);
                sb.Append(Environment.NewLine);
                sb.Append(GUIResourceLib.Glossary.GetString(3058));
                   
                if (System.Windows.Forms.MessageBox.Show(sb.ToString(), GUIResourceLib.Glossary.GetString(2784), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return false;
                }
                
            }

            Log.Logging.Info(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                            "targetDictationRef.TypistID=[{0}] Environment.UserName=[{1}]", targetDictationRef.TypistID,Environment.UserName);
            // Items whose typist is the current user skip every check below and are allowed,
            // provided any status dialog above was accepted.
            if (targetDictationRef.TypistID == Environment.UserName)
            {
                return true;
            }

            Log.Logging.Info(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                             "targetDictationRef.DictationProcess=[{0}] targetDictationRef.DictationStatus=[{1}]", targetDictationRef.DictationProcess, targetDictationRef.DictationStatus);
            // Another user's Transcription item in progress cannot be cut or deleted. The warning
            // offers only OK and the command always stops, so IsShowDialogOfOthersTranscription is
            // never reached for these two commands in that state.
            if (targetDictationRef.DictationProcess == DictationProcess.Transcription
                && targetDictationRef.DictationStatus == DictationStatus.InProgress
                && (command == MainCommand.CmdCut || command == MainCommand.CmdDelete)
                    )
            {
                MessageBox.Show(String.Format(GUIResourceLib.Glossary.GetString(3395), targetDictationRef.FileName.ToString(), targetDictationRef.TypistID), GUIResourceLib.Glossary.GetString(2784), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Remaining other-typist cases ask Yes/No, using resource 3056 formatted with file
            // name and typist. No stops the command and Yes lets it run.
            if (IsShowDialogOfOthersTranscription(targetDictationRef, targetFolderReference, command, type))
            {
                if (System.Windows.Forms.MessageBox.Show(
                        String.Format(GUIResourceLib.Glossary.GetString(3056), targetDictationRef.FileName,targetDictationRef.TypistID),
                        GUIResourceLib.Glossary.GetString(2784),
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                {
                    return false;
                }

            }

            // Reached when no dialog was needed or every dialog shown was accepted.
            return true;

        }

        /// <summary>
        /// 他PCのオーサーが作成中のファイルに対して、ファイルの文書作成ソフトウェアの起動、音声認識エンジンの起動を実行したときは、確認ダイアログを表示する。動作は、[OK]はコマンドを実行する。
        /// 該当データが同一PCで作成された場合でもfalseを返します
        /// </summary>
        /// <param name="targetDictation"></param>
        /// <returns></returns>
        internal static bool IsShowDialogOfOthreDictation(DictationReference targetDictation)
        {
            // Starts as true, so a null dictation or a null Author both ask for confirmation.
            bool result = true;

            if (targetDictation != null)
            {
                if (targetDictation.Author != null)
                {
                    // Only an exact match of both host name and user name clears the flag.
                    // Example: same machine but a different Windows user still returns true, and
                    // so does the same user on another machine.
                    if (targetDictation.Author.HostName == Environment.MachineName && targetDictation.Author.UserName == Environment.UserName)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }
    }
}
