/*
 * Declares the result codes, list-item commands, module kinds, media settings and command states
 * that the file operation code shares, plus the command contract that CommandManager runs and the
 * delegate used to poll for cancellation.
 */
namespace DSS.FileOperationLib
{
	/// <summary>
	/// 処理結果コード
	/// </summary>
	public enum ResultCode
	{
		/// <summary>
		/// The SMART_ codes are the ones the processor and commands in this library return.
		/// </summary>
		SMART_SUCCESS,
		SMART_ERROR_FAIL,
		SMART_ERROR_INVALID_PARAMETER,
		SMART_ERROR_TIMEOUT,
		SMART_ERROR_DEO_INVALID_DEVICE,
		SMART_ERROR_DEO_ACCESSBLOCK,
		Success,
		Fail,
		FailForb4Process,
		FailForb4ProcessVrInprogress,
		FailForb4ProcessVrWaiting,
		FailForb4ProcessVrInProgressChange,
		FailForb4ProcessVrAdaptInprogress,
		FailForb4ProcessVrAdaptWaiting,
		FailForb4ProcessVrAdaptInProgressChange,
		FailForb4ProcessVrAdaptError,
	}

	/// <summary>
	/// リストアイテムに対する操作コマンド
	/// </summary>
	public enum MainCommand
	{
		OpenDictation, Copy, Cut, Delete, Lock, Unlock, Release, Priority, ApplyLine, Download, ExportData,
		PropertyDialog, UpdateWorkList, ExternalSoftware, AccountManagement, TranscriptionJobReport,
		EditSpeechDictionary, UnlockDictation, SendBack, DeleteFromProgress,
		CmdCut, CmdDelete, CmdLock, CmdRestore, CmdUnlock,
	}

	/// <summary>
	/// モジュール種類
	/// </summary>
	public enum ModuleType
	{
		AuthorModule,
		TranscriptionModule,
	}

	/// <summary>
	/// データのアクセス可能パスの種類
	/// </summary>
	public enum MediaSetting
	{
		/// <summary>
		/// Default for RegisterStorageDeviceInfo's output; RegisterStorageDeviceFolder rejects it
		/// as an invalid parameter.
		/// </summary>
		InValid,
		Storage,
	}

	/// <summary>
	/// FoCommandの状態
	/// </summary>
	public enum FoCommandStatus
	{
		/// <summary>
		/// The only state in which DownloadCommand.Start begins work.
		/// </summary>
		Ready,
		Processing,
		Completed,
		Canceled,
		Failed,
	}

	/// <summary>
	/// CommandManagerが実行するファイル操作コマンド
	/// </summary>
	internal interface IFoCommand
	{
		FoCommandStatus Status { get; }
		/// <summary>
		/// Starts the work and reports whether it began; completion is read later through Status.
		/// </summary>
		ResultCode Start();
		void Cancel();
	}

	/// <summary>
	/// 処理を中断するかを返します。
	/// </summary>
	internal delegate bool IsCancelProc();
}
