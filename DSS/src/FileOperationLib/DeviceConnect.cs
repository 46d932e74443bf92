/*
 * Manages one connection command per device. Connect replaces any existing command for the device.
 * It first registers the device's storage info with up to five attempts, then registers its
 * folders, either on a new thread or inline when propChange is set. Disconnect stops and disposes
 * the command, then unregisters the device folders. When a threaded connect finishes, the command
 * raises ConnectCompleted and DeviceConnect removes and disposes it. Every list change is done
 * while holding both a per-device AutoCriticalSection and lockConnections.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DSS.FolderLib;
using DSS.DeviceOperation;		// from DeviceOperation

namespace DSS.FileOperationLib
{
	/// <summary>
	/// デバイス接続を管理するクラスです。
	/// </summary>
	partial class DeviceConnect: IDisposable
	{
		/// <summary>
		/// Raised with the device when folder registration ends, whether it succeeded or failed.
		/// </summary>
		delegate void ConnectCompletedProc(Device device);

		private const string className = "DeviceConnect";
		/// <summary>
		/// Holds at most one command per device, because Connect removes any earlier entry for the
		/// same device before adding a new one.
		/// </summary>
		private List<ConnectCommand> connections = new List<ConnectCommand>();
		private Object lockConnections = new Object();

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		internal DeviceConnect()
		{
		}

		/// <summary>
		/// 開放します。
		/// </summary>
		public void Dispose()
		{
			lock (lockConnections)
			{
				foreach(ConnectCommand cmd in connections) cmd.Dispose();
				this.connections.Clear();
			}
		}

		/// <summary>
		/// デバイスを接続します。
		/// </summary>
		/// <param name="device"></param>
		/// <param name="propChange"></param>
		/// <param name="media"></param>
		/// <returns></returns>
		internal ResultCode Connect(Device device, bool download, bool modeChange, out MediaSetting media)
		{
			Log.Logging.Info(className, "Connect", "Args: [{0}]", Log.Logging.Args(device, download, modeChange));
			ResultCode resultCode = ResultCode.SMART_ERROR_FAIL;
			media = MediaSetting.InValid;

			// Singleton オブジェクトにロックをかける
			using(AutoCriticalSection criticalsection = new AutoCriticalSection(device))
			{
				// 有効なオブジェクトでなければ考えられる操作はすべて失敗
				if(criticalsection.IsEnable() == false) return ResultCode.SMART_ERROR_INVALID_PARAMETER;
				try
				{
					/// ThreadSafe
					lock (lockConnections)
					{
						// 同じデバイスの接続があれば解除する
						ConnectCommand objToDispose = null;
						// Removing inside the foreach is allowed only because the loop breaks at
						// once, before the enumerator moves again.
						foreach(ConnectCommand cmd in connections)
						{
							if(cmd.Device.Equals(device))
							{
								objToDispose = cmd;
								this.connections.Remove(cmd);
								break;
							}
						}
						if(objToDispose != null)
						{
							objToDispose.Dispose();
						}



						/// Connectionを接続
						ConnectCommand connection = new ConnectCommand(device, download, modeChange);
						// The handler is attached before Start, so a completion raised during
						// Start is not missed.
						connection.ConnectCompleted += new ConnectCompletedProc(ConnectCommand_ConnectCompleted);
						resultCode = connection.Start();
						// On success, media is copied from the info the command registered. On
						// failure, the folders registered for the device are removed again, so a
						// failed connect leaves nothing behind.
						if(resultCode == ResultCode.SMART_SUCCESS)
						{
							connections.Add(connection);
							media = connection.Media;
						}
						else
						{
							// 接続に失敗したのでも登録したフォルダーをはずす。
							FileOperation.Instance.Processor.UnRegisterStorageDeviceFolder(device);
						}
					}	// End lock

				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "Connect", string.Empty, ex);
				}
			}	// End criticalsection
			return resultCode;
		}

		/// <summary>
		/// デバイスを切断します。
		/// </summary>
		/// <param name="device"></param>
		/// <returns></returns>
		internal ResultCode Disconnect(Device device)
		{
			Log.Logging.Info(className, "Disconnect", "Args: [{0}]", Log.Logging.Args(device));
			ResultCode resultCode = ResultCode.SMART_ERROR_FAIL;

			// Singleton オブジェクトにロックをかける
			using(AutoCriticalSection criticalsection = new AutoCriticalSection(device))
			{
				// 有効なオブジェクトでなければ考えられる操作はすべて失敗
				if(criticalsection.IsEnable() == false) return ResultCode.SMART_ERROR_INVALID_PARAMETER;

				try
				{
					/// ThreadSafe
					lock (lockConnections)
					{
						/// Connectionを取得
						ConnectCommand connection = null;
						foreach(ConnectCommand cmd in connections)
						{
							if(cmd.Device.Equals(device))
							{
								connection = cmd;
								connections.Remove(cmd);
								break;
							}
						}
						// Stop waits up to 3000 ms, in 50 ms steps, for the connect thread to
						// clear itself before the command is disposed.
						if(connection != null)
						{
							connection.Stop(3000);
							connection.Dispose();
						}

						// The result comes from unregistering the folders, so it is set even when
						// no connection command was found for the device.
						resultCode = FileOperation.Instance.Processor.UnRegisterStorageDeviceFolder(device);
					}	// End lock
				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "Disconnect", string.Empty, ex);
				}
			}	// End criticalsection
			return resultCode;
		}

		/// <summary>
		/// Runs on the thread that raised the event, usually the connect thread, and drops the
		/// finished command so the list keeps only active connections.
		/// </summary>
		private void ConnectCommand_ConnectCompleted(Device device)
		{
			// Singleton オブジェクトにロックをかける
			using(AutoCriticalSection criticalsection = new AutoCriticalSection(device))
			{
				// 有効なオブジェクトでなければ考えられる操作はすべて失敗
				if(criticalsection.IsEnable() == false) return;

				try
				{
					/// ThreadSafe
					lock (lockConnections)
					{
						/// Connectionを取得
						ConnectCommand connection = null;
						foreach(ConnectCommand cmd in connections)
						{
							if(cmd.Device.Equals(device))
							{
								connection = cmd;
								connections.Remove(cmd);
								break;
							}
						}
						if(connection != null)
						{
							connection.Dispose();
						}
					}	// End lock
				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "ConnectCommand_ConnectCompleted", string.Empty, ex);
				}
			}	// End criticalsection
		}


		/// <summary>
		/// デバイスを接続の実行内容を保持するクラスです。
		/// </summary>
		partial class ConnectCommand : IDisposable
		{
			/// <summary>
			/// Dispose sets this to null, so a command disposed before finishing raises no
			/// completion.
			/// </summary>
			public event ConnectCompletedProc ConnectCompleted;
			private Thread thread;
			private FolderReference rootFolder;
			private MediaSetting media;
			private bool download;
			private bool propChange;
			/// <summary>
			/// Set by Stop; RegisterStorageDeviceFolder reads it through the IsCancel callback.
			/// </summary>
			private bool cancel;
			/// <summary>
			/// Set once Connecting has finished; after that, both Start and Stop return success
			/// without doing anything.
			/// </summary>
			private bool completed;
			/// <summary>
			/// Guards thread, the field Start sets and Connecting clears; Stop polls it to tell
			/// when the work has ended.
			/// </summary>
			private Object lockThread;

			/// <summary>
			/// データのアクセス可能パスの種類を取得します。
			/// </summary>
			public MediaSetting Media
			{
				get{ return this.media; }
			}

			/// <summary>
			/// デフォルトコンストラクタ
			/// </summary>
			internal ConnectCommand(Device device, bool download, bool propChange)
			{
				this.media = MediaSetting.InValid;
				this.lockThread = new Object();
				this.device = device;
				this.download = download;
				this.propChange = propChange;
			}

			~ConnectCommand()
			{
				this.Dispose();
			}

			/// <summary>
			/// 開放します。
			/// </summary>
			public void Dispose()
			{
				this.ConnectCompleted = null;
				this.Stop(0);
				this.device = null;
			}

			/// <summary>
			/// 処理を開始します。
			/// </summary>
			/// <returns></returns>
			internal ResultCode Start()
			{
				// Dispose clears device, so a disposed command rejects any further Start or Stop.
				if(this.device == null) return ResultCode.SMART_ERROR_DEO_INVALID_DEVICE;
				if(this.completed) return ResultCode.SMART_SUCCESS;		// 既に処理は完了しました。
				ResultCode result = ResultCode.SMART_ERROR_FAIL;

				lock(this.lockThread)
				{
					// If a thread already exists, nothing is done and the result stays
					// SMART_ERROR_FAIL.
					if(this.thread == null)
					{
						try
						{
							// ストレージデバイスの情報を登録
							for(int i=0;i<5;i++)
							{
								// Makes up to five attempts, stopping early on success or on
								// SMART_ERROR_DEO_ACCESSBLOCK. Any other result sleeps 100 ms and
								// logs the attempt number 0 to 4, including after the fifth
								// failure.
								result = FileOperation.Instance.Processor.RegisterStorageDeviceInfo(this.device, this.propChange, out this.rootFolder, out this.media);
								if(result == ResultCode.SMART_SUCCESS || result == ResultCode.SMART_ERROR_DEO_ACCESSBLOCK)
								{
									break;
								}
								else
								{
									Thread.Sleep(100);
									Log.Logging.Warn(className, "Start", "RegisterStorageDeviceInfo: retry {0}", i);
								}
							}

							// ストレージデバイスを登録
							if(result == ResultCode.SMART_SUCCESS)
							{
								// Without propChange, folder registration runs on a new thread,
								// and Start returns success before that registration finishes.
								if(this.propChange == false)
								{
									this.thread = new Thread(new ThreadStart(this.ConnectProc));
									this.thread.Name = "ConnectCommand - ConnectProc";
									this.thread.Start();
								}
								else
								{
									// With propChange, registration runs inline and its result is
									// returned. The completion event is raised before Start
									// returns, so before Connect adds this command to the list.
									result = this.Connecting(false);
								}
							}
						}
						catch(Exception)
						{
							this.thread = null;
						}
					}
				}
				return result;
			}

			/// <summary>
			/// 処理を終了します。
			/// </summary>
			/// <param name="waitTime"></param>
			/// <returns></returns>
			internal ResultCode Stop(int waitTime)
			{
				if(this.device == null) return ResultCode.SMART_ERROR_DEO_INVALID_DEVICE;
				// Marking cancel before waiting lets a registration in progress see the request
				// through IsCancel.
				if(this.completed || this.cancel) return ResultCode.SMART_SUCCESS;		// 既に処理は完了したか、操作はキャンセル済み
				this.cancel = true;

				// 終了を待機
				bool wait = true;
				// Each loop checks thread, sleeps 50 ms and subtracts 50. For example, waitTime
				// 3000 allows about 60 checks, while waitTime 0 checks once and returns
				// SMART_ERROR_TIMEOUT if the thread still exists.
				int ticktimeout = waitTime;
				ResultCode result = ResultCode.SMART_ERROR_TIMEOUT;
				while(wait)
				{
					lock(this.lockThread)
					{
						if(this.thread == null)
						{
							wait = false;
							result = ResultCode.SMART_SUCCESS;
						}
					}
					if(ticktimeout <= 0) wait = false;
					if(wait)
					{
						Thread.Sleep(50);
						ticktimeout = ticktimeout - 50;
					}
				}

				return result;
			}

			internal Device Device
			{
				get { return this.device; }
			}

			private void ConnectProc()
			{
				this.Connecting(true);
			}

			private ResultCode Connecting(bool syncNotify)
			{
				ResultCode	result = ResultCode.SMART_ERROR_FAIL;
				try
				{
					// syncNotify is true only on the thread path; IsCancel lets the processor poll
					// the cancel flag.
					result = FileOperation.Instance.Processor.RegisterStorageDeviceFolder(this.device, this.media, this.rootFolder, this.download, this.propChange, syncNotify, new IsCancelProc(this.IsCancel));
				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "ConnectProc", "", ex);
				}

				// 処理を完了させる
				this.completed = true;
				// completed is set first, then thread is cleared under the lock, which releases
				// any Stop loop. The event is raised last, so a handler that disposes the command
				// runs after the state is final.
				lock(this.lockThread)
				{
					this.thread = null;
				}

				try
				{
					// An exception from a handler is logged, so the registration result is still
					// returned.
					if(ConnectCompleted != null)
					{
						ConnectCompleted(device);
					}
				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "ConnectProc", "", ex);
				}

				return result;
			}

			/// <summary>
			/// ConnectCommandのスレッドのコールバックの対象となるメソッドです。
			/// </summary>
			/// <returns></returns>
			private bool IsCancel()
			{
				return this.cancel;
			}
		}
	}
}
