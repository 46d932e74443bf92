/*
 * Pairs a folder path with its folder kind; the storage registration builds one for the recorder's
 * root and one for each subdirectory, all typed Download.
 */
namespace DSS.FolderLib
{
	/// <summary>
	/// フォルダの種類。Download は通常のダウンロードフォルダとレコーダーのフォルダです。
	/// </summary>
	public enum FolderType
	{
		Download,
		RecordingTray,
		TranscriptionistTray,
		DictationOutBox,
		DocumentOutBox,
		DictationEmail,
		DictationFTP,
		DocumentEMail,
		DocumentFTP,
		SentItem,
		Forwarded,
		Backup,
		Finished,
		RecycleBox,
		SpeechRecognitionQueue,
		SpeechRecognitionFinished,
		AdaptationWaitingList,
		Adaptation,
		AdaptationForwarded,
	}

	/// <summary>
	/// フォルダの参照
	/// </summary>
	public class FolderReference
	{
		public FolderReference(FolderType folderType, string folderPath)
		{
			FolderType = folderType;
			FolderPath = folderPath;
		}

		/// <summary>
		/// Setters are private, so a reference never changes after construction.
		/// </summary>
		public FolderType FolderType { get; private set; }
		public string FolderPath { get; private set; }
	}
}
