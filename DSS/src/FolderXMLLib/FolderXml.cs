/*
 * Base for the XML index kept per folder. The document is a DeviceStatus root with an ItemList of
 * item nodes. Subclasses convert between items and nodes and add the default nodes, while the base
 * reads and writes whole files. Every public operation runs under one static lock and reloads the
 * file before reading or changing it. Failures return false or an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using DSS.DictationLib;

namespace DSS.FolderXMLLib
{
	/// <summary>
	/// フォルダXML情報(インデックス)の基本機能を提供します。
	/// </summary>
	internal abstract class FolderXml<T> where T : class
	{
		// ----- Const
		protected const string	xnameRoot		= "DeviceStatus";
		protected const string	xnameItemList	= "ItemList";
		/// <summary>
		/// Resolves to "/DeviceStatus/ItemList", the node that Add appends to and GetItems reads.
		/// </summary>
		protected const string	xpathItemList	= "/" + xnameRoot + "/" + xnameItemList;

		// ----- Field
		protected string		xnameItem		= "Item";
		/// <summary>
		/// IsExist is false while this is null or empty, so Add then tries Create first.
		/// </summary>
		protected string		xmlPath;
		protected string		xmlComment;
		protected XmlDocument	xmlDoc			= new XmlDocument();
		// All indexes share one lock, so the download thread and the window never write one file at once.
		protected static readonly object lockXml = new object();

		public bool IsExist
		{
			get { return !string.IsNullOrEmpty(xmlPath) && File.Exists(xmlPath); }
		}

		// ----- Abstract
		protected abstract T NodeToItem(XmlNode node);
		protected abstract XmlNode ItemToNode(T item);
		protected abstract XmlNode AddItemNode(XmlNode listNode, XmlNode itemNode);
		/// <summary>
		/// Must create the ItemList under the root; without it GetItems finds no list, throws
		/// inside its try and returns an empty list.
		/// </summary>
		protected abstract bool AddDefaultNode(XmlNode rootNode);

		// ----- Public Method

		/// <summary>
		/// デフォルトのノードだけを持つXMLファイルを作成します。
		/// </summary>
		public bool Create()
		{
			lock(lockXml)
			{
				try
				{
					// Replaces the in-memory document and overwrites any existing file with one
					// that holds only the default nodes.
					xmlDoc = new XmlDocument();
					xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
					xmlDoc.AppendChild(xmlDoc.CreateComment(xmlComment));
					XmlNode rootNode = xmlDoc.AppendChild(xmlDoc.CreateElement(xnameRoot));
					return AddDefaultNode(rootNode) && SaveXML(xmlDoc, xmlPath);
				}
				catch(Exception) { return false; }
			}
		}

		/// <summary>
		/// アイテムを追加します。XMLファイルが無ければ作成します。
		/// </summary>
		public bool Add(T item)
		{
			// Monitor locks are reentrant, so the Create call below can take lockXml again on the
			// same thread.
			lock(lockXml)
			{
				try
				{
					if(!IsExist && !Create()) return false;
					// Reloading from disk keeps items another instance saved since this one last
					// read the file.
					xmlDoc.Load(xmlPath);
					XmlNode newNode = AddItemNode(xmlDoc.SelectSingleNode(xpathItemList), ItemToNode(item));
					// The file is saved only when the subclass returns the appended node.
					return newNode != null && SaveXML(xmlDoc, xmlPath);
				}
				catch(Exception) { return false; }
			}
		}

		/// <summary>
		/// アイテムをXMLファイルの順に返します。
		/// </summary>
		public List<T> GetItems()
		{
			List<T> items = new List<T>();
			lock(lockXml)
			{
				try
				{
					// A missing file is not an error and gives an empty list.
					if(!IsExist) return items;
					xmlDoc.Load(xmlPath);
					foreach(XmlNode node in xmlDoc.SelectSingleNode(xpathItemList).ChildNodes)
					{
						T item = NodeToItem(node);
						// Nodes that the subclass cannot convert are skipped instead of ending the
						// read.
						if(item != null) items.Add(item);
					}
				}
				catch(Exception) {}
			}
			return items;
		}

		// ----- Protected Method

		protected string GetActualFolderPath(string folderPath)
		{
			return Path.GetFullPath(folderPath);
		}

		protected bool SaveXML(XmlDocument doc, string path)
		{
			try
			{
				doc.Save(path);
				return true;
			}
			catch(Exception) { return false; }
		}

		protected string GetNodeText(XmlNode node, string name)
		{
			XmlNode child = node.SelectSingleNode(name);
			return child == null ? string.Empty : child.InnerText;
		}

		protected Guid GetNodeGuid(XmlNode node, string name)
		{
			Guid guid;
			// A missing or malformed GUID reads as Guid.Empty.
			return Guid.TryParse(GetNodeText(node, name), out guid) ? guid : Guid.Empty;
		}

		protected DictationStatus GetNodeStatus(XmlNode node, string name)
		{
			DictationStatus status;
			return Enum.TryParse(GetNodeText(node, name), out status) ? status : DictationStatus.NOSTATUS;
		}

		protected string GetNodeFilePath(XmlNode node, string pathName, string fileName)
		{
			string file = GetNodeText(node, fileName);
			// FileName "a.dss" with path "D:\Rec" gives "D:\Rec\a.dss"; an empty file name gives
			// an empty string even when a path is stored.
			return file.Length == 0 ? string.Empty : Path.Combine(GetNodeText(node, pathName), file);
		}

		protected DateTime GetNodeTime(XmlNode node, string name)
		{
			DateTime time;
			// RoundtripKind reads back the "o" text that AppendTimeNode writes with its time kind
			// kept; unreadable text becomes DateTime.MinValue.
			return DateTime.TryParse(GetNodeText(node, name), null, System.Globalization.DateTimeStyles.RoundtripKind, out time) ? time : DateTime.MinValue;
		}

		protected bool AppendTextNode(XmlNode parent, string name, string text)
		{
			// A null text writes nothing and returns false, which stops the && chains in the
			// helpers below.
			if(text == null) return false;
			parent.AppendChild(xmlDoc.CreateElement(name)).InnerText = text;
			return true;
		}

		protected bool AppendGuidNode(XmlNode parent, string name, Guid guid)
		{
			return AppendTextNode(parent, name, guid.ToString());
		}

		protected bool AppendStatusNode(XmlNode parent, string name, DictationStatus status)
		{
			return AppendTextNode(parent, name, status.ToString());
		}

		protected bool AppendFilePathNode(XmlNode parent, string pathName, string fileName, string filePath)
		{
			// "C:\Tray\b.ds2" is stored as "C:\Tray" and "b.ds2"; a root path such as "C:\" has a
			// null directory name, so nothing is written and false is returned.
			return AppendTextNode(parent, pathName, Path.GetDirectoryName(filePath)) && AppendTextNode(parent, fileName, Path.GetFileName(filePath));
		}

		protected bool AppendTimeNode(XmlNode parent, string name, DateTime time)
		{
			return AppendTextNode(parent, name, time.ToString("o"));
		}
	}

	/// <summary>
	/// 音声フォルダXMLのアイテム
	/// </summary>
	internal class VoiceFolderItem
	{
		/// <summary>
		/// DownloadCommand fills only GUID, FileName and Status; the other properties keep their
		/// defaults.
		/// </summary>
		public string FolderPath { get; set; }
		public Guid GUID { get; set; }
		public string FileName { get; set; }
		public DictationStatus Status { get; set; }
		public string LinkFilePath { get; set; }
		public DateTime ArchiveDate { get; set; }
	}
}
