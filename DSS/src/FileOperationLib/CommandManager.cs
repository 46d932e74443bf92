/*
 * Tracks running file-operation commands in one shared, lazily created instance. Start launches a
 * command and keeps it in the list only if it started successfully. Start, Cancel and ProcessCount
 * each prune commands no longer in the Processing state under the same lock. Cancel can then
 * either signal once or keep polling until nothing is left running. ReleaseInstance disposes the
 * instance, which cancels and waits, so the next GetInstance builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DSS.FileOperationLib
{
	// -----------------------------------------------
	// FoCommand管理クラス
	// -----------------------------------------------
	// ・Singleton

	internal class CommandManager : IDisposable
	{
		// ----- 
		private const string className = "CommandManager";

		// ----- Static

		private static CommandManager instance;
		/// <summary>
		/// Creates the instance on first call and returns the same object until ReleaseInstance
		/// clears it.
		/// </summary>
		public static CommandManager GetInstance()
		{
			if(instance == null)
			{
				instance = new CommandManager();
			}
			return instance;
		}

		/// <summary>
		/// Clearing the field after Dispose lets a later GetInstance start again with an empty
		/// command list.
		/// </summary>
		public static void ReleaseInstance()
		{
			if(instance != null)
			{
				instance.Dispose();
				instance = null;
			}
		}

		// ----- フィールド

		private List<IFoCommand> commandList = new List<IFoCommand>();
		/// <summary>
		/// Guards commandList; every read or change of the list happens inside a lock on this
		/// object.
		/// </summary>
		private Object lockCommandList = new object();


		// ----- コンストラクタ

		private CommandManager()
		{
		}

		~CommandManager()
		{
			this.Dispose();
		}


		// ----- 開放します。

		public void Dispose()
		{
			// Blocks until every registered command has left the Processing state, because Cancel
			// is called with wait set to true.
			Cancel(true);
			GC.SuppressFinalize(this);
		}

		// ----- 

		public ResultCode Start(IFoCommand command)
		{
			if(command == null) return ResultCode.SMART_ERROR_INVALID_PARAMETER;

			ResultCode retObj = ResultCode.SMART_ERROR_FAIL;
			try
			{
				// コマンドリストロック
				lock (lockCommandList)
				{
					// 停止中以外コマンドを削除
					for(int i = commandList.Count - 1; i >= 0; i--)
					{
						if(commandList[i].Status != FoCommandStatus.Processing)
						{
							commandList.RemoveAt(i);
						}
					}

					// コマンドを開始
					retObj = command.Start();
					// A command whose Start does not return success is never registered, so it is
					// neither counted nor cancelled later.
					if(retObj == ResultCode.SMART_SUCCESS)
					{
						commandList.Add(command);							// 実行中のコマンドに登録
					}

				}	// End lock
			}
			catch(Exception ex)
			{
				Log.Logging.Error(className, "Start", string.Empty, ex);
			}

			return retObj;
		}

		public ResultCode Cancel(bool wait)
		{
			ResultCode retObj = ResultCode.SMART_SUCCESS;

			try
			{
				int count = 1;
				// count starts at 1 so the loop body runs at least once, even when the list is
				// already empty.
				while(count > 0)
				{
					// コマンドリストロック
					lock (lockCommandList)
					{
						// 終了中はコマンドを削除。そうでなければキャンセル
						for(int i = commandList.Count - 1; i>=0; i--)
						{
							// Running commands are asked to cancel again on each pass; finished
							// ones are dropped, so the list empties as commands stop.
							if(commandList[i].Status == FoCommandStatus.Processing)
							{
								commandList[i].Cancel();
							}
							else
							{
								commandList.RemoveAt(i);
							}
						}

						count = commandList.Count;
					}	// End lock
	
					// 終了を待つ
					if(wait == false) break;
					// With wait true, the loop polls every 100 ms until the count after pruning is
					// 0. With wait false it makes a single pass and returns without waiting.
					if(count > 0) Thread.Sleep(100);	// wait 100m秒
				}
			}
			catch(Exception ex)
			{
				Log.Logging.Error(className, "Cancel", string.Empty, ex);
				retObj = ResultCode.SMART_ERROR_FAIL;
			}

			return retObj;
		}


		public int ProcessCount
		{
			get
			{
				int count = 0;

				try
				{
					// コマンドリストロック
					lock (lockCommandList)
					{
						// 停止中以外コマンドを削除
						for(int i = commandList.Count - 1; i >= 0; i--)
						{
							// Pruning first makes the returned count cover only commands still in
							// the Processing state.
							if(commandList[i].Status != FoCommandStatus.Processing)
							{
								commandList.RemoveAt(i);
							}
						}
						count = commandList.Count;
					}	// End lock
				}
				catch(Exception ex)
				{
					Log.Logging.Error(className, "ProcessCount", string.Empty, ex);
				}

				return count;
			}
		}
	}
}
