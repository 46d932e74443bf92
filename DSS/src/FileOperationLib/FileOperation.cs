/*
 * Registers a recorder's storage folders and copies its voice files into a local download folder.
 * FileOperationProcessor walks the storage tree and records the device's folders in a locked map.
 * When a download is asked for, it hands the .dss and .ds2 files it found to a DownloadCommand
 * started through CommandManager. That command copies them on a background thread, holding the
 * device lock through AutoCriticalSection for each file, and adds each new file to the download
 * folder's index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DSS.DictationLib;
using DSS.FolderLib;
using DSS.FolderXMLLib;
using DSS.DeviceOperation;

namespace DSS.FileOperationLib
{
	/// <summary>
	/// ファイル操作の入口です。
	/// </summary>
	internal class FileOperation
	{
		/// <summary>
		/// Single shared entry point, so the processor, the device connection and the download
		/// folder are the same everywhere.
		/// </summary>
		internal static readonly FileOperation Instance = new FileOperation();

		internal readonly FileOperationProcessor Processor = new FileOperationProcessor();
		internal readonly DeviceConnect DeviceConnect = new DeviceConnect();
		// レコーダーの音声ファイルのダウンロード先
		internal string DownloadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TranscriptionModule", "Download");
	}

	/// <summary>
	/// ストレージデバイス(レコーダー)のフォルダを登録し、音声ファイルをダウンロードします。
	/// </summary>
	internal class FileOperationProcessor
	{
		private const string className = "FileOperationProcessor";
		private static readonly string[] voiceExtensions = { ".dss", ".ds2" };
		/// <summary>
		/// Registered folders per device, guarded by locking this dictionary itself, because
		/// registration and lookups can run on different threads.
		/// </summary>
		private Dictionary<Device, List<FolderReference>> deviceFolders = new Dictionary<Device, List<FolderReference>>();

		/// <summary>
		/// The out values are set to null and InValid before any check, so every failure path
		/// leaves them defined; a device whose storage path does not exist gives SMART_ERROR_FAIL,
		/// and success yields a Download root at that path with Storage media.
		/// </summary>
		internal ResultCode RegisterStorageDeviceInfo(Device device, bool propChange, out FolderReference rootFolder, out MediaSetting media)
		{
			rootFolder = null;
			media = MediaSetting.InValid;
			if(device == null) return ResultCode.SMART_ERROR_DEO_INVALID_DEVICE;
			if(!Directory.Exists(device.StoragePath)) return ResultCode.SMART_ERROR_FAIL;

			rootFolder = new FolderReference(FolderType.Download, device.StoragePath);
			media = MediaSetting.Storage;
			return ResultCode.SMART_SUCCESS;
		}

		/// <summary>
		/// Collects folders in a local list and publishes it only after the whole walk, so a
		/// cancelled walk returns SMART_ERROR_FAIL without touching any earlier registration for
		/// the device.
		/// </summary>
		internal ResultCode RegisterStorageDeviceFolder(Device device, MediaSetting media, FolderReference rootFolder, bool download, bool propChange, bool syncNotify, IsCancelProc isCancel)
		{
			if(device == null || rootFolder == null || media == MediaSetting.InValid) return ResultCode.SMART_ERROR_INVALID_PARAMETER;

			List<FolderReference> folders = new List<FolderReference>();
			List<string> voiceFiles = new List<string>();
			List<string> paths = new List<string>(Directory.GetDirectories(rootFolder.FolderPath, "*", SearchOption.AllDirectories));
			// The root goes first because GetDirectories returns only the subdirectories below it.
			paths.Insert(0, rootFolder.FolderPath);
			foreach(string path in paths)
			{
				// Cancellation is polled once per folder, before that folder is registered or
				// scanned.
				if(isCancel()) return ResultCode.SMART_ERROR_FAIL;

				folders.Add(new FolderReference(FolderType.Download, path));
				new VoiceFolderXml(path).UpdateFilePath();
				new VoiceEFolderXml(path).UpdateFilePath();
				if(download)
				{
					foreach(string file in Directory.GetFiles(path))
					{
						// Extensions are compared in lower case, so "REC01.DS2" becomes ".ds2" and
						// matches, while "memo.wav" is skipped.
						if(Array.IndexOf(voiceExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0) voiceFiles.Add(file);
					}
				}
			}
			lock(deviceFolders)
			{
				// Replaces any earlier list for the same device instead of merging into it.
				deviceFolders[device] = folders;
			}
			Log.Logging.Info(className, "RegisterStorageDeviceFolder", "{0} folders, {1} voice files", folders.Count, voiceFiles.Count);

			// With nothing to download the call succeeds without creating a command; otherwise its
			// result is whatever CommandManager returns for starting the download.
			if(voiceFiles.Count == 0) return ResultCode.SMART_SUCCESS;
			return CommandManager.GetInstance().Start(new DownloadCommand(device, voiceFiles, FileOperation.Instance.DownloadFolder));
		}

		internal ResultCode UnRegisterStorageDeviceFolder(Device device)
		{
			lock(deviceFolders)
			{
				// A null device or one never registered gives SMART_ERROR_FAIL.
				return device != null && deviceFolders.Remove(device) ? ResultCode.SMART_SUCCESS : ResultCode.SMART_ERROR_FAIL;
			}
		}

		/// <summary>
		/// 登録したデバイスのフォルダを返します。未登録ならnullです。
		/// </summary>
		internal List<FolderReference> GetStorageDeviceFolders(Device device)
		{
			List<FolderReference> folders;
			lock(deviceFolders)
			{
				// Returns a copy, so callers can change the list without changing the registered
				// one; a null device makes TryGetValue throw ArgumentNullException.
				return deviceFolders.TryGetValue(device, out folders) ? new List<FolderReference>(folders) : null;
			}
		}
	}

	/// <summary>
	/// レコーダーの音声ファイルをダウンロードフォルダにコピーし、VoiceFolder.xml に追加するコマンドです。
	/// </summary>
	internal class DownloadCommand : IFoCommand
	{
		private const string className = "DownloadCommand";
		private Device device;
		private List<string> voiceFiles;
		private string downloadFolder;
		/// <summary>
		/// Volatile because the worker thread writes the status while other threads read it through
		/// Status.
		/// </summary>
		private volatile FoCommandStatus status = FoCommandStatus.Ready;
		/// <summary>
		/// Set by Cancel on the caller's thread and read by the worker before each file.
		/// </summary>
		private volatile bool cancel;

		internal DownloadCommand(Device device, List<string> voiceFiles, string downloadFolder)
		{
			this.device = device;
			this.voiceFiles = voiceFiles;
			this.downloadFolder = downloadFolder;
		}

		public FoCommandStatus Status
		{
			get { return this.status; }
		}

		public ResultCode Start()
		{
			// Only a Ready command starts, so a second Start fails, since the first one already
			// moved the status to Processing.
			if(this.status != FoCommandStatus.Ready) return ResultCode.SMART_ERROR_FAIL;
			this.status = FoCommandStatus.Processing;
			Thread thread = new Thread(new ThreadStart(this.Download));
			thread.Name = "DownloadCommand - Download";
			// A background thread does not keep the process alive when the window closes.
			thread.IsBackground = true;
			thread.Start();
			return ResultCode.SMART_SUCCESS;
		}

		public void Cancel()
		{
			this.cancel = true;
		}

		private void Download()
		{
			try
			{
				// Does nothing if the folder already exists.
				Directory.CreateDirectory(this.downloadFolder);
				VoiceFolderXml index = new VoiceFolderXml(this.downloadFolder);
				foreach(string file in this.voiceFiles)
				{
					// Each file is read from the recorder under the device's lock.
					using(AutoCriticalSection criticalsection = new AutoCriticalSection(this.device))
					{
						// Checked per file while the device lock is held; files copied before the
						// cancel stay in the folder and in the index.
						if(this.cancel)
						{
							this.status = FoCommandStatus.Canceled;
							return;
						}
						string fileName = Path.GetFileName(file);
						string target = Path.Combine(this.downloadFolder, fileName);
						// An existing file with the same name is neither overwritten nor added to
						// the index again, so downloading the same recorder twice adds nothing
						// new.
						if(File.Exists(target)) continue;
						File.Copy(file, target);
						VoiceFolderItem item = new VoiceFolderItem();
						item.GUID = Guid.NewGuid();
						item.FileName = fileName;
						item.Status = DictationStatus.Waiting;
						index.Add(item);
					}
				}
				this.status = FoCommandStatus.Completed;
			}
			catch(Exception ex)
			{
				Log.Logging.Error(className, "Download", string.Empty, ex);
				// Any exception stops the remaining files and leaves the status Failed; files
				// copied before it are kept.
				this.status = FoCommandStatus.Failed;
			}
		}
	}

	/// <summary>
	/// usingブロックの間、デバイスのロックを保持します。
	/// </summary>
	internal class AutoCriticalSection : IDisposable
	{
		private Device device;
		private bool locked;

		/// <summary>
		/// Monitor.Enter sets locked only once the lock is taken; with a null device nothing is
		/// locked and IsEnable returns false.
		/// </summary>
		internal AutoCriticalSection(Device device)
		{
			this.device = device;
			if(device != null) Monitor.Enter(device, ref this.locked);
		}

		internal bool IsEnable()
		{
			return this.device != null;
		}

		public void Dispose()
		{
			// Exits only a lock this object took, and clearing the flag makes a second Dispose
			// harmless.
			if(this.locked) Monitor.Exit(this.device);
			this.locked = false;
		}
	}

	partial class DeviceConnect
	{
		partial class ConnectCommand
		{
			private Device device;
		}
	}
}
