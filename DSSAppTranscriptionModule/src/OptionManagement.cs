/*
 * Keeps the user's option settings as one lazily loaded shared object. XmlSerializer fills it from
 * a per-user Options.xml, or from an options document embedded in the assembly when that file does
 * not exist yet. Callers read and change the public fields of the object that GetInstance returns,
 * then call Save to write the whole object back to the per-user file. Later loads prefer that file
 * over the embedded copy. The nested classes hold numeric flags and display orders for the main
 * window, its two toolbars and the other settings.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace OptionManagement
{
    /// <summary>
    /// 利用者のオプションを保持します。利用者のオプションファイルが無ければ、
    /// プログラムと共に配布する既定のオプションファイルから読み込みます。
    /// </summary>
    public class UtilDataManager
    {
        /// <summary>
        /// Resolves under the current user's local application data folder. Because it is private
        /// and static, XmlSerializer does not write it into the XML.
        /// </summary>
        private static readonly string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TranscriptionModule", "Options.xml");
        /// <summary>
        /// Set by the first GetInstance call and returned from then on. Nothing in this class
        /// clears it, so options changed in memory stay for the life of the process whether or not
        /// Save is called.
        /// </summary>
        private static UtilDataManager instance;

        /// <summary>
        /// XmlSerializer reads and writes public instance fields, so each of these becomes an
        /// element of the options file.
        /// </summary>
        public UsrWcMainWindow UserMainWindow;
        public UsrOtherSettings UserOtherSettings;

        /// <summary>
        /// The first call picks the source: an existing user file always wins over the embedded
        /// defaults. Later calls skip loading entirely.
        /// </summary>
        public static UtilDataManager GetInstance()
        {
            if (instance == null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UtilDataManager));
                // The using block disposes whichever stream was opened, the user file or the
                // manifest resource, once deserialization ends.
                using (Stream stream = File.Exists(filePath) ? File.OpenRead(filePath)
                    : typeof(UtilDataManager).Assembly.GetManifestResourceStream("TranscriptionModule.DefaultOptions.xml"))
                {
                    instance = (UtilDataManager)serializer.Deserialize(stream);
                }
            }
            return instance;
        }

        /// <summary>
        /// 利用者のオプションファイルに保存します。
        /// </summary>
        public void Save()
        {
            // CreateDirectory does nothing when the folder already exists, so Save works on the
            // first run and on later ones alike.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // File.Create truncates an existing file, so the new XML replaces the previous options
            // completely instead of merging with them.
            using (Stream stream = File.Create(filePath))
            {
                new XmlSerializer(typeof(UtilDataManager)).Serialize(stream, this);
            }
        }
    }

    /// <summary>
    /// メインウィンドウの位置、大きさ、表示状態とツールバーの配置
    /// </summary>
    public class UsrWcMainWindow
    {
        /// <summary>
        /// Window position and size in pixels; the two bar fields are 1/0 flags for whether the
        /// status bar and the playback control bar are shown.
        /// </summary>
        public UInt32 uiPositionX;
        public UInt32 uiPositionY;
        public UInt32 uiSizeWidth;
        public UInt32 uiSizeHeight;
        public UInt32 uiStatusBar;
        public UInt32 uiPlaybackControlBar;
        public UsrTbStandard clsTbStandard;
        public UsrTbEdit clsTbEdit;
    }

    /// <summary>
    /// 標準ツールバーの各ボタンの表示(1)/非表示(0)と表示順
    /// </summary>
    public class UsrTbStandard
    {
        /// <summary>
        /// Each line is a pair: the first field is the button's 1/0 visibility flag and the second
        /// is its place in the toolbar order.
        /// </summary>
        public UInt32 uiStartTranscription, uiStartTranscriptionOrder;
        public UInt32 uiConvertDictasion, uiConvertDictasionOrder;
        public UInt32 uiStartVoiceRecognition, uiStartVoiceRecognitionOrder;
        public UInt32 uiImportDictasion, uiImportDictasionOrder;
        public UInt32 uiExportDictasion, uiExportDictasionOrder;
        public UInt32 uiSplit, uiSplitOrder;
        public UInt32 uiJoin, uiJoinOrder;
        public UInt32 uiInsertIndexMark, uiInsertIndexMarkOrder;
        public UInt32 uiDeleteIndexMark, uiDeleteIndexMarkOrder;
        public UInt32 uiViewAllIndexMark, uiViewAllIndexMarkOrder;
        public UInt32 uiIntroScan, uiIntroScanOrder;
        public UInt32 uiRefresh, uiRefreshOrder;
        public UInt32 uiSwitchToPlaybackControlWindow, uiSwitchToPlaybackControlWindowOrder;
        public UInt32 uiHotKeys, uiHotKeysOrder;
        public UInt32 uiSelectSpeaker, uiSelectSpeakerOrder;
        public UInt32 uiFootSwitchSettings, uiFootSwitchSettingsOrder;
    }

    /// <summary>
    /// 編集ツールバーの各ボタンの表示(1)/非表示(0)と表示順
    /// </summary>
    public class UsrTbEdit
    {
        /// <summary>
        /// Same flag-and-order pairs as the standard toolbar, for the six edit buttons.
        /// </summary>
        public UInt32 uiCut, uiCutOrder;
        public UInt32 uiCopy, uiCopyOrder;
        public UInt32 uiPaste, uiPasteOrder;
        public UInt32 uiDelete, uiDeleteOrder;
        public UInt32 uiCopyToFolder, uiCopyToFolderOrder;
        public UInt32 uiMoveToFolder, uiMoveToFolderOrder;
    }

    /// <summary>
    /// その他の設定(1:オン 0:オフ)。uiOptionDisable が1ならオプション設定を使用不可にします。
    /// </summary>
    public class UsrOtherSettings
    {
        public UInt32 uiGridlines;
        public UInt32 uiHotKey;
        public UInt32 uiFilter;
        public UInt32 uiInlineEdit;
        public UInt32 uiOptionDisable;
    }
}
