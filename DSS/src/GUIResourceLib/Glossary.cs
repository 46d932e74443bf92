/*
 * Looks up display strings by numeric ID in the embedded resource "DSS.Glossary.txt". The first
 * call reads every line, splits it at the first tab into an integer ID and its text, and caches
 * the result for later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DSS.GUIResourceLib
{
	/// <summary>
	/// 表示文字列を、プログラムと共に配布する文字列ファイル(Glossary.txt: "ID&lt;TAB&gt;文字列")から取得します。
	/// </summary>
	public static class Glossary
	{
		private static Dictionary<int, string> strings;

		public static string GetString(int id)
		{
			if(strings == null)
			{
				// The table is filled in a local and published only when complete, so a reader
				// never sees a half-filled table; two threads calling first at once may both load
				// it.
				Dictionary<int, string> read = new Dictionary<int, string>();
				using(StreamReader reader = new StreamReader(typeof(Glossary).Assembly.GetManifestResourceStream("DSS.Glossary.txt")))
				{
					string line;
					while((line = reader.ReadLine()) != null)
					{
						string[] pair = line.Split(new char[] { '\t' }, 2);
						// Splitting into at most two parts keeps any tabs inside the text; a line
						// without a tab is skipped, a non-numeric ID throws from int.Parse, and a
						// repeated ID keeps its last text.
						if(pair.Length == 2) read[int.Parse(pair[0])] = pair[1];
					}
				}
				strings = read;
			}
			string text;
			// An unknown ID gives an empty string, not an exception.
			return strings.TryGetValue(id, out text) ? text : string.Empty;
		}
	}
}
