/*
 * Appends one tab-separated line per call to Transcription.log under the local application data
 * folder. The static Output method does the writing under a lock, while the instance methods on
 * the shared Logging object only format the message.
 */
using System;
using System.IO;

namespace DSS
{
	/// <summary>
	/// プログラムのログファイルに1行ずつ出力します。
	/// </summary>
	public class Log
	{
		public enum LogType { INF, WRN, ERR }

		public static readonly Log Logging = new Log();
		private static readonly string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TranscriptionModule", "Transcription.log");
		private static readonly object lockFile = new object();

		public static void Output(LogType type, string className, string methodName, string message)
		{
			try
			{
				lock(lockFile)
				{
					// Creates the folder on every write, so the first entry works on a fresh
					// profile.
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));
					// For example: "2024-01-02
					// 09:30:05.123<TAB>INF<TAB>FileOperationProcessor.RegisterStorageDeviceFolder<TAB>3
					// folders, 2 voice files".
					File.AppendAllText(filePath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}.{3}\t{4}{5}", DateTime.Now, type, className, methodName, message, Environment.NewLine));
				}
			}
			catch(Exception) {}
		}

		public void Info(string className, string methodName, string format, params object[] args)
		{
			// The text is a composite format string, so literal braces in it must be doubled.
			Output(LogType.INF, className, methodName, string.Format(format, args));
		}

		public void Warn(string className, string methodName, string format, params object[] args)
		{
			Output(LogType.WRN, className, methodName, string.Format(format, args));
		}

		public void Error(string className, string methodName, string message, Exception ex)
		{
			// The exception is written with its ToString text, which includes the stack trace.
			Output(LogType.ERR, className, methodName, message + " " + ex);
		}

		public string Args(params object[] args)
		{
			// Joins values with ", ", for example (1, "a") gives "1, a".
			return string.Join(", ", args);
		}
	}
}
