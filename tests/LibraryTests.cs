/*
 * Exercises the dictation libraries without the main window: the command rules of
 * ValidateExecuteCommand and the confirmation dialogs it raises. It also covers connecting and
 * disconnecting a recorder folder through the shared FileOperation instance, the CommandManager's
 * count of running operations, and the XML index kept in a voice folder. FileOperation.Instance
 * and the CommandManager singleton are shared by all tests, so every test that touches files
 * builds its own temporary folders with NewFolder and points DownloadFolder at a fresh one. A test
 * that expects a dialog must call AnswerNextMessageBox before the code that shows it, because the
 * dialog is modal and only a timer set up in advance can answer it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DSS.FileOperationLib;
using DSS.FolderLib;
using DSS.FolderXMLLib;
using Xunit;

namespace DSS.Tests
{
	public class LibraryTests
	{
		internal static string NewFolder()
		{
			// The GUID in the name keeps the folders of separate tests and runs apart.
			string path = Path.Combine(Path.GetTempPath(), "tm-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		internal static void WaitFor(Func<bool> condition)
		{
			// Polls up to 100 times at 50 ms, about five seconds in all, and stops early once the
			// condition holds. The final check is asserted, so a condition that never becomes true
			// fails the test instead of hanging it.
			for(int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
			Assert.True(condition());
		}

		/// <summary>Answers the next message box with the given button; the result tells its buttons and caption.</summary>
		internal static Func<string> AnswerNextMessageBox(DialogResult answer)
		{
			// Stays null until a message box has been seen, so reading the result too early gives
			// null.
			string text = null;
			// A Windows Forms timer ticks on the thread that created it, so it can fire inside the
			// modal loop of a message box that the same test thread shows.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach(Form form in Application.OpenForms)
				{
					// Only a form whose type is named MessageBoxForm counts; any other open
					// window, such as a main window under test, is skipped.
					if(form.GetType().Name != "MessageBoxForm") continue;
					// Stopping before answering makes each call answer exactly one dialog; a
					// second dialog needs a second call.
					timer.Stop();
					// Control texts come first in control order, then the caption. A box with Yes
					// and No buttons and the caption Confirmation therefore reads "Yes No
					// Confirmation".
					text = string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)) + " " + form.Text;
					// Setting DialogResult on a modally shown form closes it, and that value
					// becomes the result of the dialog call.
					form.DialogResult = answer;
					return;
				}
			};
			timer.Start();
			// The closure reads the captured variable when it is called, so the caller sees the
			// text filled in after the dialog appeared.
			return () => text;
		}

		/// <summary>
		/// The default typist differs from Environment.UserName, so the dictation counts as another
		/// typist's unless a test passes the current user name.
		/// </summary>
		static DictationReference Item(DictationProcess process, DictationStatus status, string typist = "someone-else", string fileName = "a.dss")
		{
			return new DictationReference { FileName = fileName, DictationProcess = process, DictationStatus = status, TypistID = typist };
		}

		// ----- which commands are allowed, by folder, module, process and status

		[Theory]
		[InlineData(FolderType.RecordingTray, ModuleType.AuthorModule, MainCommand.Copy, ResultCode.Success)]
		[InlineData(FolderType.RecordingTray, ModuleType.AuthorModule, MainCommand.Delete, ResultCode.Fail)]
		[InlineData(FolderType.RecordingTray, ModuleType.TranscriptionModule, MainCommand.Copy, ResultCode.Fail)]
		[InlineData(FolderType.DictationOutBox, ModuleType.AuthorModule, MainCommand.AccountManagement, ResultCode.Success)]
		[InlineData(FolderType.DocumentOutBox, ModuleType.TranscriptionModule, MainCommand.AccountManagement, ResultCode.Fail)]
		[InlineData(FolderType.DocumentEMail, ModuleType.AuthorModule, MainCommand.Copy, ResultCode.Fail)]
		[InlineData(FolderType.DocumentFTP, ModuleType.TranscriptionModule, MainCommand.TranscriptionJobReport, ResultCode.Success)]
		[InlineData(FolderType.DictationFTP, ModuleType.TranscriptionModule, MainCommand.TranscriptionJobReport, ResultCode.Success)]
		[InlineData(FolderType.SentItem, ModuleType.TranscriptionModule, MainCommand.Lock, ResultCode.Success)]
		[InlineData(FolderType.Forwarded, ModuleType.TranscriptionModule, MainCommand.Cut, ResultCode.Fail)]
		[InlineData(FolderType.Backup, ModuleType.AuthorModule, MainCommand.CmdUnlock, ResultCode.Success)]
		[InlineData(FolderType.Finished, ModuleType.TranscriptionModule, MainCommand.ApplyLine, ResultCode.Success)]
		[InlineData(FolderType.RecycleBox, ModuleType.TranscriptionModule, MainCommand.Lock, ResultCode.Fail)]
		[InlineData(FolderType.SpeechRecognitionQueue, ModuleType.TranscriptionModule, MainCommand.ApplyLine, ResultCode.Fail)]
		[InlineData(FolderType.AdaptationWaitingList, ModuleType.TranscriptionModule, MainCommand.Cut, ResultCode.Success)]
		[InlineData(FolderType.Adaptation, ModuleType.AuthorModule, MainCommand.Priority, ResultCode.Fail)]
		[InlineData(FolderType.Adaptation, ModuleType.TranscriptionModule, MainCommand.Priority, ResultCode.Success)]
		[InlineData(FolderType.AdaptationForwarded, ModuleType.AuthorModule, MainCommand.Copy, ResultCode.Fail)]
		[InlineData(FolderType.TranscriptionistTray, ModuleType.TranscriptionModule, MainCommand.SendBack, ResultCode.Fail)]
		[InlineData(FolderType.TranscriptionistTray, ModuleType.TranscriptionModule, MainCommand.Cut, ResultCode.Success)]
		[InlineData(FolderType.Download, ModuleType.AuthorModule, MainCommand.Cut, ResultCode.Fail)]
		public void FolderRulesForAWaitingTranscription(FolderType folder, ModuleType module, MainCommand command, ResultCode expected)
		{
			// Process and status stay fixed, so each row isolates how the folder type and the
			// module affect one command. The last argument, isCmdCheck, is false throughout.
			WorkItemProperties item = Item(DictationProcess.Transcription, DictationStatus.Waiting);
			Assert.Equal(expected, ValidateExecuteCommand.ValidateCommnad(item, new FolderReference(folder, "f"), command, module, false));
		}

		/// <summary>
		/// Fixes the Download folder and the transcription module so that only process, status and
		/// command vary. The rows show that a Cmd command can pass where its plain form fails, as
		/// CmdCut does against Cut on a transcription in progress.
		/// </summary>
		[Theory]
		[InlineData(DictationProcess.Transcription, DictationStatus.Waiting, MainCommand.Cut, ResultCode.Success)]
		[InlineData(DictationProcess.Transcription, DictationStatus.InProgress, MainCommand.Cut, ResultCode.Fail)]
		[InlineData(DictationProcess.Transcription, DictationStatus.InProgress, MainCommand.CmdCut, ResultCode.Success)]
		[InlineData(DictationProcess.Transcription, DictationStatus.InProgressChange, MainCommand.Copy, ResultCode.Success)]
		[InlineData(DictationProcess.Transcription, DictationStatus.Finished, MainCommand.Copy, ResultCode.Fail)]
		[InlineData(DictationProcess.Recording, DictationStatus.Suspend, MainCommand.CmdDelete, ResultCode.Fail)]
		[InlineData(DictationProcess.Recording, DictationStatus.InProgressChange, MainCommand.CmdUnlock, ResultCode.Fail)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.Error, MainCommand.CmdCut, ResultCode.Success)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.InProgress, MainCommand.CmdUnlock, ResultCode.Success)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.Waiting, MainCommand.Lock, ResultCode.Success)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.InProgressChange, MainCommand.Priority, ResultCode.Success)]
		[InlineData(DictationProcess.Sending, DictationStatus.Waiting, MainCommand.Copy, ResultCode.Fail)]
		[InlineData(DictationProcess.Sending, DictationStatus.Finished, MainCommand.CmdLock, ResultCode.Fail)]
		[InlineData(DictationProcess.Sending, DictationStatus.Error, MainCommand.Copy, ResultCode.Success)]
		[InlineData(DictationProcess.DeleteItem, DictationStatus.InProgressChange, MainCommand.CmdRestore, ResultCode.Fail)]
		[InlineData(DictationProcess.DeleteItem, DictationStatus.InProgressChange, MainCommand.Copy, ResultCode.Success)]
		public void DownloadFolderRulesForTheTranscriptionModule(DictationProcess process, DictationStatus status, MainCommand command, ResultCode expected)
		{
			Assert.Equal(expected, ValidateExecuteCommand.ValidateCommnad(Item(process, status), new FolderReference(FolderType.Download, "f"), command, ModuleType.TranscriptionModule, false));
		}

		[Fact]
		public void ItemGuardsComeBeforeTheFolderRules()
		{
			FolderReference download = new FolderReference(FolderType.Download, "f");
			// A null item comes back as Success, even for Cut.
			Assert.Equal(ResultCode.Success, ValidateExecuteCommand.ValidateCommnad(null, download, MainCommand.Cut, ModuleType.TranscriptionModule, false));
			// A document rather than a dictation passes, even for Delete.
			Assert.Equal(ResultCode.Success, ValidateExecuteCommand.ValidateCommnad(new DocumentReference { FileName = "a.doc" }, download, MainCommand.Delete, ModuleType.TranscriptionModule, false));
			// A .dra file allows only four commands, and those still go through the folder rules.
			Assert.Equal(ResultCode.Fail, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.Transcription, DictationStatus.Waiting, fileName: "a.DRA"), download, MainCommand.Cut, ModuleType.TranscriptionModule, false));
			// Lock is accepted for a .dra file, then passes the Download folder rules.
			Assert.Equal(ResultCode.Success, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.Transcription, DictationStatus.Waiting, fileName: "a.dra"), download, MainCommand.Lock, ModuleType.TranscriptionModule, false));
			// An item with no status can only be unlocked.
			Assert.Equal(ResultCode.Success, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.Transcription, DictationStatus.NOSTATUS), download, MainCommand.UnlockDictation, ModuleType.TranscriptionModule, false));
			// A missing process refuses Copy.
			Assert.Equal(ResultCode.Fail, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.NOPROCESS, DictationStatus.Waiting), download, MainCommand.Copy, ModuleType.TranscriptionModule, false));
			// With isCmdCheck only CmdDelete and CmdUnlock are checked against the status.
			Assert.Equal(ResultCode.Success, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.Transcription, DictationStatus.Finished), download, MainCommand.Copy, ModuleType.TranscriptionModule, true));
			// The same Finished transcription passes Copy but fails CmdDelete when isCmdCheck is
			// true.
			Assert.Equal(ResultCode.Fail, ValidateExecuteCommand.ValidateCommnad(Item(DictationProcess.Transcription, DictationStatus.Finished), download, MainCommand.CmdDelete, ModuleType.TranscriptionModule, true));
		}

		/// <summary>
		/// Called without the isCmdCheck argument, a refusal comes back as a code that names the
		/// process and status. For example, Transcription, Finished, Copy in Download is reported
		/// as plain Fail when false is passed, but here it gives FailForb4Process.
		/// </summary>
		[Theory]
		[InlineData(DictationProcess.Transcription, DictationStatus.InProgress, MainCommand.Copy, ResultCode.FailForb4ProcessVrInprogress)]
		[InlineData(DictationProcess.Transcription, DictationStatus.Waiting, MainCommand.Copy, ResultCode.FailForb4ProcessVrWaiting)]
		[InlineData(DictationProcess.Transcription, DictationStatus.Finished, MainCommand.Copy, ResultCode.FailForb4Process)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.InProgressChange, MainCommand.Cut, ResultCode.FailForb4ProcessVrAdaptInProgressChange)]
		[InlineData(DictationProcess.VoiceRecognition, DictationStatus.Error, MainCommand.Copy, ResultCode.FailForb4ProcessVrAdaptError)]
		[InlineData(DictationProcess.Sending, DictationStatus.InProgress, MainCommand.CmdLock, ResultCode.FailForb4Process)]
		[InlineData(DictationProcess.Transcription, DictationStatus.Waiting, MainCommand.Cut, ResultCode.Success)]
		public void RefusalsGetAProcessAndStatusCode(DictationProcess process, DictationStatus status, MainCommand command, ResultCode expected)
		{
			Assert.Equal(expected, ValidateExecuteCommand.ValidateCommnad(Item(process, status), new FolderReference(FolderType.Download, "f"), command, ModuleType.TranscriptionModule));
		}

		// ----- asking before a command on a busy or someone else's dictation

		[Fact]
		public void AsksBeforeACommandOnAnotherTypistsDictation()
		{
			FolderReference download = new FolderReference(FolderType.Download, "f");
			DictationReference waiting = Item(DictationProcess.Transcription, DictationStatus.Waiting);

			// The answer is armed first because StatusCheckForTranscribe blocks in the dialog
			// until the timer answers it.
			Func<string> text = AnswerNextMessageBox(DialogResult.No);
			// Deleting another typist's waiting transcription asks Yes or No, and No makes the
			// check return false.
			Assert.False(ValidateExecuteCommand.StatusCheckForTranscribe(waiting, download, MainCommand.CmdDelete, ModuleType.TranscriptionModule));
			Assert.Equal("Yes No Confirmation", text());
			AnswerNextMessageBox(DialogResult.Yes);
			// Yes lets the same command go ahead.
			Assert.True(ValidateExecuteCommand.StatusCheckForTranscribe(waiting, download, MainCommand.CmdDelete, ModuleType.TranscriptionModule));

			// The typist's own dictation and a command that needs no warning go on without a dialog.
			Assert.True(ValidateExecuteCommand.StatusCheckForTranscribe(Item(DictationProcess.Transcription, DictationStatus.Waiting, Environment.UserName), download, MainCommand.CmdDelete, ModuleType.TranscriptionModule));
			// Copy raises no question for this dictation; if a dialog did appear, no timer would
			// answer it.
			Assert.True(ValidateExecuteCommand.StatusCheckForTranscribe(waiting, download, MainCommand.Copy, ModuleType.TranscriptionModule));
			// A null item is refused rather than passed.
			Assert.False(ValidateExecuteCommand.StatusCheckForTranscribe(null, download, MainCommand.Copy, ModuleType.TranscriptionModule));
		}

		[Fact]
		public void BusyDictationsWarnOrRefuse()
		{
			FolderReference download = new FolderReference(FolderType.Download, "f");
			// A transcription another typist has in progress cannot be cut: the message only informs.
			Func<string> text = AnswerNextMessageBox(DialogResult.OK);
			// The box offers only OK, and the check returns false.
			Assert.False(ValidateExecuteCommand.StatusCheckForTranscribe(Item(DictationProcess.Transcription, DictationStatus.InProgress), download, MainCommand.CmdCut, ModuleType.TranscriptionModule));
			Assert.Equal("OK Confirmation", text());
			// A recording in progress warns first, and Cancel stops the command.
			text = AnswerNextMessageBox(DialogResult.Cancel);
			// The warning appears even with the current user as typist, unlike the question about
			// another typist's dictation.
			Assert.False(ValidateExecuteCommand.StatusCheckForTranscribe(Item(DictationProcess.Recording, DictationStatus.InProgress, Environment.UserName), download, MainCommand.Copy, ModuleType.TranscriptionModule));
			Assert.Equal("OK Cancel Confirmation", text());
		}

		[Fact]
		public void WarningsDependOnFolderProcessAndModule()
		{
			FolderReference download = new FolderReference(FolderType.Download, "f");
			// A null folder still gives a warning for a suspended recording in the transcription
			// module.
			Assert.True(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.Recording, DictationStatus.Suspend), null, MainCommand.Copy, ModuleType.TranscriptionModule));
			Assert.False(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.Recording, DictationStatus.Waiting), download, MainCommand.Copy, ModuleType.AuthorModule));
			// In the author module the same waiting recording warns for Cut but not for Copy.
			Assert.True(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.Recording, DictationStatus.Waiting), download, MainCommand.Cut, ModuleType.AuthorModule));
			Assert.True(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.Sending, DictationStatus.Error), download, MainCommand.Copy, ModuleType.TranscriptionModule));
			Assert.True(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.DeleteItem, DictationStatus.InProgressChange), download, MainCommand.Copy, ModuleType.TranscriptionModule));
			// In the SentItem folder no warning is shown, even for a recording in progress.
			Assert.False(ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(Item(DictationProcess.Recording, DictationStatus.InProgress), new FolderReference(FolderType.SentItem, "f"), MainCommand.Copy, ModuleType.TranscriptionModule));

			// For another typist's transcription, the author module asks about CmdDelete but not
			// about Cut, and the Backup folder asks about nothing.
			Assert.False(ValidateExecuteCommand.IsShowDialogOfOthersTranscription(Item(DictationProcess.Transcription, DictationStatus.Waiting), download, MainCommand.Cut, ModuleType.AuthorModule));
			Assert.True(ValidateExecuteCommand.IsShowDialogOfOthersTranscription(Item(DictationProcess.Transcription, DictationStatus.Waiting), download, MainCommand.CmdDelete, ModuleType.AuthorModule));
			Assert.True(ValidateExecuteCommand.IsShowDialogOfOthersTranscription(Item(DictationProcess.Transcription, DictationStatus.InProgressChange), download, MainCommand.UnlockDictation, ModuleType.TranscriptionModule));
			Assert.True(ValidateExecuteCommand.IsShowDialogOfOthersTranscription(Item(DictationProcess.VoiceRecognition, DictationStatus.Error), download, MainCommand.UnlockDictation, ModuleType.AuthorModule));
			Assert.False(ValidateExecuteCommand.IsShowDialogOfOthersTranscription(Item(DictationProcess.Transcription, DictationStatus.Waiting), new FolderReference(FolderType.Backup, "f"), MainCommand.Cut, ModuleType.TranscriptionModule));
		}

		[Fact]
		public void AsksBeforeLaunchingOnAnotherPCsDictation()
		{
			// Host and user both taken from the running machine make this PC's own dictation, so
			// no question is asked.
			DictationReference dictation = new DictationReference { Author = new Author { HostName = Environment.MachineName, UserName = Environment.UserName } };
			Assert.False(ValidateExecuteCommand.IsShowDialogOfOthreDictation(dictation));
			dictation.Author.HostName = "other-pc";
			Assert.True(ValidateExecuteCommand.IsShowDialogOfOthreDictation(dictation));
			// A dictation without an Author also counts as another PC's and asks.
			Assert.True(ValidateExecuteCommand.IsShowDialogOfOthreDictation(new DictationReference()));
		}

		// ----- connecting a recorder

		static Device NewRecorder()
		{
			// Builds a recorder folder with one voice file at its root, another in a subfolder and
			// a text file that must not be downloaded. It also gives the shared FileOperation a
			// fresh, empty download folder so that items from earlier tests are not counted.
			string recorder = NewFolder();
			Directory.CreateDirectory(Path.Combine(recorder, "Folder A"));
			File.WriteAllText(Path.Combine(recorder, "Folder A", "b.dss"), "b");
			File.WriteAllText(Path.Combine(recorder, "a.ds2"), "a");
			File.WriteAllText(Path.Combine(recorder, "notes.txt"), "not a voice file");
			FileOperation.Instance.DownloadFolder = NewFolder();
			return new Device(recorder);
		}

		static List<VoiceFolderItem> Downloaded()
		{
			// Reads the download folder's index through a new object on every call, so polling
			// sees the items that the background download adds.
			return new VoiceFolderXml(FileOperation.Instance.DownloadFolder).GetItems();
		}

		/// <summary>
		/// Runs once with the inline flag true and once false; both must give the same download.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ConnectRegistersDownloadsAndIndexesTheVoiceFiles(bool inline)
		{
			Device device = NewRecorder();
			MediaSetting media;
			// Connect returns before the download has finished, which is why the test waits below;
			// its out value reports the recorder as Storage media.
			Assert.Equal(ResultCode.SMART_SUCCESS, FileOperation.Instance.DeviceConnect.Connect(device, true, inline, out media));
			Assert.Equal(MediaSetting.Storage, media);

			// Waits until both voice files are indexed and no command is still running, so the
			// checks below see the finished download.
			WaitFor(() => Downloaded().Count == 2 && CommandManager.GetInstance().ProcessCount == 0);
			// The text file is absent, and the index lists names in order, a.ds2 before b.dss,
			// even though b.dss came from the subfolder.
			Assert.Equal(new[] { "a.ds2", "b.dss" }, Downloaded().Select(i => i.FileName));
			Assert.All(Downloaded(), i => Assert.Equal(DictationStatus.Waiting, i.Status));
			// The file from the subfolder lands at the top of the download folder with its content
			// unchanged.
			Assert.Equal("b", File.ReadAllText(Path.Combine(FileOperation.Instance.DownloadFolder, "b.dss")));
			// The registered storage folders are the recorder root followed by its subfolder.
			Assert.Equal(new[] { device.StoragePath, Path.Combine(device.StoragePath, "Folder A") },
				FileOperation.Instance.Processor.GetStorageDeviceFolders(device).Select(f => f.FolderPath));

			Assert.Equal(ResultCode.SMART_SUCCESS, FileOperation.Instance.DeviceConnect.Disconnect(device));
			// Disconnect drops the registration, so the folder lookup gives null and a second
			// Disconnect fails.
			Assert.Null(FileOperation.Instance.Processor.GetStorageDeviceFolders(device));
			Assert.Equal(ResultCode.SMART_ERROR_FAIL, FileOperation.Instance.DeviceConnect.Disconnect(device));
		}

		[Fact]
		public void AFailedConnectUnregistersTheRecorder()
		{
			Device device = NewRecorder();
			MediaSetting media;
			// The recorder's folders are registered even with false as the second argument.
			Assert.Equal(ResultCode.SMART_SUCCESS, FileOperation.Instance.DeviceConnect.Connect(device, false, true, out media));
			Assert.NotNull(FileOperation.Instance.Processor.GetStorageDeviceFolders(device));

			// Connecting again replaces the first connection; the storage is gone, so it fails.
			Directory.Delete(device.StoragePath, true);
			// The failed Connect leaves the media InValid and no registration at all, and the
			// download folder's index stays empty.
			Assert.Equal(ResultCode.SMART_ERROR_FAIL, FileOperation.Instance.DeviceConnect.Connect(device, false, true, out media));
			Assert.Equal(MediaSetting.InValid, media);
			Assert.Null(FileOperation.Instance.Processor.GetStorageDeviceFolders(device));
			Assert.Empty(Downloaded());

			// A null device is rejected as an invalid parameter.
			Assert.Equal(ResultCode.SMART_ERROR_INVALID_PARAMETER, FileOperation.Instance.DeviceConnect.Connect(null, false, true, out media));
		}

		[Fact]
		public void DisposingCancelsTheBackgroundConnections()
		{
			Device device = NewRecorder();
			// A separate DeviceConnect rather than the shared one, so disposing it leaves
			// FileOperation.Instance.DeviceConnect usable by later tests.
			DeviceConnect deviceConnect = new DeviceConnect();
			MediaSetting media;
			Thread worker;
			// The index lock holds the worker at the index of the recorder's first folder until the connections are disposed.
			Assert.True(new VoiceFolderXml(device.StoragePath).Create());
			// Static fields of a generic class exist once per closed type, so this takes the lock
			// of FolderXml<VoiceFolderItem> only.
			lock(typeof(FolderXml<VoiceFolderItem>).GetField("lockXml", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
			{
				Assert.Equal(ResultCode.SMART_SUCCESS, deviceConnect.Connect(device, true, false, out media));
				// The private connections list and each connection's thread field are read by
				// reflection to get the worker thread before it can finish.
				object connection = ((IList)typeof(DeviceConnect).GetField("connections", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(deviceConnect))[0];
				worker = (Thread)connection.GetType().GetField("thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
				// Dispose runs while the worker is still held by the lock, so it has to cancel a
				// connection in mid-work.
				deviceConnect.Dispose();
			}
			// Join returns once the worker has ended after the lock is released, so the assertion
			// below sees what the cancelled worker left.
			worker.Join();
			Assert.Null(FileOperation.Instance.Processor.GetStorageDeviceFolders(device));
		}

		// ----- running, counting and cancelling file-operation commands

		[Fact]
		public void CommandManagerCountsCancelsAndWaitsForTheDownload()
		{
			Device device = NewRecorder();
			MediaSetting media;
			// AutoCriticalSection keeps the recorder busy for the length of the using block, and
			// the download started inside has to wait for it.
			using(new AutoCriticalSection(device))
			{
				// While the recorder is busy the download waits for it, so it stays running.
				Assert.Equal(ResultCode.SMART_SUCCESS, FileOperation.Instance.DeviceConnect.Connect(device, true, true, out media));
				Assert.Equal(1, CommandManager.GetInstance().ProcessCount);
				// Cancel(false) reports success, yet the waiting download is still counted.
				Assert.Equal(ResultCode.SMART_SUCCESS, CommandManager.GetInstance().Cancel(false));
				Assert.Equal(1, CommandManager.GetInstance().ProcessCount);
			}
			// Released after the recorder is free; the next GetInstance then reports no running
			// command, and no file was copied.
			CommandManager.ReleaseInstance();
			Assert.Equal(0, CommandManager.GetInstance().ProcessCount);
			Assert.Empty(Directory.GetFiles(FileOperation.Instance.DownloadFolder));

			// Start rejects a null command.
			Assert.Equal(ResultCode.SMART_ERROR_INVALID_PARAMETER, CommandManager.GetInstance().Start(null));
			// Unregisters the recorder from the shared FileOperation so that later tests do not
			// see it.
			FileOperation.Instance.DeviceConnect.Disconnect(device);
		}

		// ----- the voice folder index

		[Fact]
		public void VoiceFolderIndexKeepsFileNameOrderAndFollowsItsFolder()
		{
			string folder = NewFolder();
			VoiceFolderXml index = new VoiceFolderXml(folder);
			// UpdateFilePath succeeds on a folder that has no index yet.
			Assert.True(index.UpdateFilePath());
			foreach(string name in new[] { "c.dss", "a.dss", "b.dss" })
			{
				// Items are added out of order, and only b.dss carries a linked document path.
				Assert.True(index.Add(new VoiceFolderItem { GUID = Guid.NewGuid(), FileName = name, Status = DictationStatus.Waiting, LinkFilePath = name == "b.dss" ? "/docs/b.doc" : null }));
			}
			// An item with no file name is refused.
			Assert.False(index.Add(new VoiceFolderItem { GUID = Guid.NewGuid() }));
			// GetItems returns the items sorted by file name, whatever order they were added in.
			Assert.Equal(new[] { "a.dss", "b.dss", "c.dss" }, index.GetItems().Select(i => i.FileName));
			Assert.Equal("/docs/b.doc", index.GetItems()[1].LinkFilePath);

			string moved = folder + "-moved";
			Directory.Move(folder, moved);
			VoiceFolderXml movedIndex = new VoiceFolderXml(moved);
			// A new index over the moved folder calls UpdateFilePath to point the stored path at
			// the new location.
			Assert.True(movedIndex.UpdateFilePath());
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(moved, "VoiceFolder.xml"));
			// The path is stored under /DeviceStatus/ItemList/dictation_file_path, and every item
			// reports it as its FolderPath.
			Assert.Equal(moved, doc.SelectSingleNode("/DeviceStatus/ItemList/dictation_file_path").InnerText);
			Assert.All(movedIndex.GetItems(), i => Assert.Equal(moved, i.FolderPath));

			// The encrypted index lives in its own VoiceEFolder.xml beside VoiceFolder.xml and
			// starts empty.
			VoiceEFolderXml encrypted = new VoiceEFolderXml(moved);
			Assert.True(encrypted.Create());
			Assert.True(File.Exists(Path.Combine(moved, "VoiceEFolder.xml")));
			Assert.Empty(encrypted.GetItems());
		}
	}
}
