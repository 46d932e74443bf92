/*
 * Reads and writes the XML index file kept inside a voice folder. The file has an item list whose
 * first child is a dictation_file_path element holding the folder path. Each remaining child
 * describes one voice file: GUID, file name, status, an optional linked document path and an
 * optional archive time. NodeToItem and ItemToNode convert between nodes and VoiceFolderItem
 * objects. AddItemNode keeps items ordered by file name, and UpdateFilePath rewrites the stored
 * folder path. VoiceEFolderXml uses the same layout under a different file name.
 */
using System;
using System.Xml;
using System.Data.SQLite;
using System.IO;

using DSS.FolderLib;		// from DssFolder
using DSS.FileOperationLib;	// from FileOperation

namespace DSS.FolderXMLLib
{
	/// <summary>
	/// 音声フォルダXML情報機能を提供します。
	/// </summary>
	internal class VoiceFolderXml : FolderXml<VoiceFolderItem>
	{
		// ----- Const
		protected const string	xnameGuid				= "guid";						// GUID
		protected const string	xnameStatus				= "status";						// 処理状況
		protected const string	xnameDictationFilePath	= "dictation_file_path";		// 保存フォルダパス
		protected const string	xnameDictationFileName	= "dictation_file_name";		// 音声ファイル名
		protected const string	xnameLinkFileName		= "document_file_name";			// 文書ファイル名
		protected const string  xnameLinkFilePath		= "document_file_path";			// 文書フォルダパス
		protected const string	xnameArchiveDate		= "archive";					// アーカイブ日時

		// ----- Constructor
		public VoiceFolderXml(string folderPath)
		{
			// Set..
			if(!string.IsNullOrEmpty(folderPath)) xmlPath = folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "VoiceFolder.xml";
			// xmlPath is the folder with trailing separators trimmed plus one separator and the
			// file name, so "D\F\" and "D\F" both give "D\F\VoiceFolder.xml". An empty folderPath
			// leaves xmlPath as set by the base class.
			xmlComment = "DssPlayer VoiceFolderXml";
		}

		// ----- Public Method


		public virtual bool UpdateFilePath()
		{
			// A missing file counts as success, because there is no stored path to update.
			if(!IsExist) return true;	// Not exist.

			bool retObj = false;
			lock(lockXml)
			{
				try
				{
					// Load
					xmlDoc.Load(xmlPath);						// load xml document

					//------------------
					// Find item node
					//------------------
					XmlNode itemListNode = xmlDoc.SelectSingleNode(xpathItemList);
					// Returning here is still inside the lock, and the lock is released on the way
					// out.
					if(itemListNode == null) return false;		// '<DeviceStatus><ItemList>' node not existed.

					XmlNode itemNode = itemListNode.SelectSingleNode(xnameDictationFilePath);
					if(itemNode != null)
					{
						// Stores the path worked out from the XML file's own directory, so the
						// stored path follows the folder if it was moved or renamed.
						itemNode.InnerText = GetActualFolderPath(Path.GetDirectoryName(xmlPath));
						// Save xml
						retObj = SaveXML(xmlDoc, xmlPath);		// save xml file
					}
				}
				catch(Exception) {}
			}

			return retObj;
		}

		// ----- Protected Method

		/// <summary>
		/// XmlNode を VoiceFolderItem に変換して返します。
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override VoiceFolderItem NodeToItem(XmlNode node)
		{
			// チェック
			if(node == null) return null;

			VoiceFolderItem	item = null;
			try
			{
				// The name comparison ignores case. Any non-item child, such as the
				// dictation_file_path element, gives null, which lets callers skip it.
				if(node.Name.ToLower() == this.xnameItem.ToLower())
				{
					// Get..
					item = new VoiceFolderItem();
					item.FolderPath     = Path.GetDirectoryName(xmlPath);			// ファイルパス（フォルダ）
					item.GUID      		= GetNodeGuid  (node, xnameGuid);			// GUID
					item.FileName 	    = this.GetNodeText(node, xnameDictationFileName);// 音声ファイル名
					item.Status			= GetNodeStatus(node, xnameStatus);			// 処理状況
					item.LinkFilePath	= GetNodeFilePath(node, xnameLinkFilePath, xnameLinkFileName);// 文書ファイル名
					// If a getter throws after the item is created, the item is still returned,
					// with only the fields set before the exception.
					item.ArchiveDate    = this.GetNodeTime(node, xnameArchiveDate);	// アーカイブ日時
				}
			}
			catch(Exception) {}

			return item;
		}

		/// <summary>
		/// VoiceFolderItem を XmlNode に変換して返します。
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		protected override XmlNode ItemToNode(VoiceFolderItem item)
		{
			// チェック
			if(item == null) return null;

			XmlNode newNode = null;
			try
			{
				XmlElement itemNode = xmlDoc.CreateElement(xnameItem);
				if(itemNode != null)
				{
					// ステータスを避けておく
					int result = 0;

					// GUID
					result = result | (this.AppendGuidNode(itemNode, xnameGuid, item.GUID)?0:1);
					// ファイル名
					result = result | (this.AppendTextNode(itemNode, xnameDictationFileName, item.FileName)?0:1);
					// ステータス
					result = result | (this.AppendStatusNode(itemNode, xnameStatus, item.Status)?0:1);

					// 文書ファイルパス
                    if (!string.IsNullOrEmpty(item.LinkFilePath)) AppendFilePathNode(itemNode, xnameLinkFilePath, xnameLinkFileName, item.LinkFilePath);
					// アーカイブ日時
					if(item.ArchiveDate != DateTime.MinValue) AppendTimeNode(itemNode, xnameArchiveDate, item.ArchiveDate);

					// Each of the three required appends (GUID, file name, status) ORs in 1 when
					// it fails, so any failure leaves result at 1 and the method returns null. The
					// optional link and archive nodes do not affect result.
					if(result == 0) newNode = itemNode;
				}
			}
			catch(Exception) {}

			return newNode;
		}

		/// <summary>
		/// ファイル名の文字コード順に挿入されたXmlNodeを返します。
		/// </summary>
		/// <param name="listNode"></param>
		/// <param name="itemListNode"></param>
		/// <returns></returns>
		protected override XmlNode AddItemNode(XmlNode listNode, XmlNode itemNode)
		{
			// Check
			if((listNode == null)||(itemNode == null)) return null;

			XmlNode newNode = null;
			try
			{
				// The new node is parsed only to get its FileName for comparing; a node that is
				// not an item yields null and is not inserted.
				VoiceFolderItem Item = NodeToItem(itemNode);

				if(( listNode.ChildNodes != null) && (Item != null))
				{
					int cnt = listNode.ChildNodes.Count;
					for (int i = 0; i < cnt; i++)
					{
						XmlNode childNode = listNode.ChildNodes.Item(i);
						if(childNode != null)
						{
							VoiceFolderItem childItem = NodeToItem(childNode);
							// The node goes before the first item whose name compares equal or
							// greater. With "a" and "c" present, "b" goes before "c", and a
							// duplicate goes before the existing entry. Children that are not
							// items are skipped.
							if((childItem != null)&&(childItem.FileName.CompareTo(Item.FileName) >= 0))
							{
								newNode = listNode.InsertBefore(itemNode, childNode);		// My ItemNode
								break;
							}
						}
					}
					// No larger or equal name was found, so the item goes at the end of the list.
					if(newNode == null)
					{
						newNode = listNode.AppendChild(itemNode);			// My ItemNode
					}
				}
			}
			catch(Exception) {}

			return newNode;
		}

		/// <summary>
		/// デフォルトのノードを生成し、値をセットします。
		/// </summary>
		/// <param name="rootNode"></param>
		protected override bool AddDefaultNode(XmlNode rootNode)
		{
			bool retObj = false;
			try
			{
				if(rootNode != null)
				{
					//ItemList
					XmlElement itemListNode = xmlDoc.CreateElement(xnameItemList);					// Create element
					rootNode.AppendChild(itemListNode);												// My Node
	
					// The path element is created as the first child of the item list, ahead of
					// every item, and UpdateFilePath later rewrites it.
					XmlElement itemPath = xmlDoc.CreateElement(xnameDictationFilePath);
					itemPath.InnerText = GetActualFolderPath(Path.GetDirectoryName(xmlPath));
					itemListNode.AppendChild(itemPath);
					retObj = true;
				}
			}
			catch(Exception) {}

			return retObj;
		}
	}

	/// <summary>
	/// 音声暗号化フォルダXML情報機能を提供します。
	/// </summary>
	class VoiceEFolderXml : VoiceFolderXml
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="folderPath">フォルダパス</param>
		public VoiceEFolderXml(string folderPath) : base(folderPath)
		{
			// Set..
			if(!string.IsNullOrEmpty(folderPath)) xmlPath = folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "VoiceEFolder.xml";
			// The base constructor has already set VoiceFolder.xml; this replaces it with
			// VoiceEFolder.xml built the same way.
			xmlComment = "DssPlayer Voice Encryption FolderXML";
		}
	}
}
