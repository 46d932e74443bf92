/*
 * Defines the shared dictation model: enums for a voice file's processing status and the process
 * handling it, a property bag for list items, and the dictation and document references built on
 * it, where a dictation also carries its author's host and user names.
 */
namespace DSS.DictationLib
{
	/// <summary>
	/// 音声ファイルの処理状況
	/// </summary>
	public enum DictationStatus
	{
		/// <summary>
		/// Fallback that the index readers return when a stored status text does not parse as a
		/// member of this enum.
		/// </summary>
		NOSTATUS,
		/// <summary>
		/// Status that DownloadCommand gives every voice file it copies from a recorder.
		/// </summary>
		Waiting,
		InProgress,
		InProgressChange,
		Suspend,
		Finished,
		Error,
	}

	/// <summary>
	/// 音声ファイルの操作担当
	/// </summary>
	public enum DictationProcess
	{
		NOPROCESS,
		Recording,
		Transcription,
		VoiceRecognition,
		Sending,
		DeleteItem,
	}

	/// <summary>
	/// リストアイテムのプロパティ
	/// </summary>
	public class WorkItemProperties
	{
		public string FileName { get; set; }
		public DictationStatus DictationStatus { get; set; }
		public DictationProcess DictationProcess { get; set; }
		public bool IsAdaptationData { get; set; }
		public string TypistID { get; set; }
	}

	/// <summary>
	/// 音声ファイルの参照
	/// </summary>
	public class DictationReference : WorkItemProperties
	{
		public Author Author { get; set; }
	}

	/// <summary>
	/// 音声ファイルを作成したオーサー
	/// </summary>
	public class Author
	{
		public string HostName { get; set; }
		public string UserName { get; set; }
	}

	/// <summary>
	/// 文書ファイルの参照
	/// </summary>
	public class DocumentReference : WorkItemProperties
	{
	}
}
