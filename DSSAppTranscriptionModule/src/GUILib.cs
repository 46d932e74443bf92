/*
 * Shared window helpers: ordering and showing toolbar buttons, reading the option that disables
 * settings, centering dialogs, and debug output. The resource classes hand out blank 22x22 images
 * cached by name, and PopupProcess is a small fixed dialog that shows one centered message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OptionManagement;

namespace DSS.GUIControlLib
{
    /// <summary>
    /// 画面共通の処理
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// ツールバーのアイコンの大きさ(small と Normal は同じ大きさです)
        /// </summary>
        public enum IconSize { small, Normal = small, Large }

        /// <summary>
        /// 表示するボタンを、表示順で並ぶようにリストに加えます。
        /// </summary>
        public static void SetToolButtonIndex(List<ToolStripItem> items, ToolStripItem item, UInt32 order)
        {
            // The order is kept in MergeIndex and the button goes before the first item with a
            // larger one; with orders 1 and 3 present, order 2 lands between them, and a second
            // order 3 lands after the first.
            item.MergeIndex = (int)order;
            int index = items.FindIndex(i => i.MergeIndex > order);
            items.Insert(index < 0 ? items.Count : index, item);
        }

        /// <summary>
        /// リストのボタンだけをその順でツールバーに並べます。
        /// </summary>
        public static void RealizeToolButton(List<ToolStripItem> items, ToolStrip toolbar)
        {
            // Clearing first leaves only the listed buttons on the toolbar, in list order.
            toolbar.Items.Clear();
            toolbar.Items.AddRange(items.ToArray());
        }

        /// <summary>
        /// オプション設定が使用不可かをオプションから返します。
        /// </summary>
        public static bool IsOptionDisable()
        {
            // An option value of 1 means settings are disabled; any other value enables them.
            return UtilDataManager.GetInstance().UserOtherSettings.uiOptionDisable == 1;
        }

        /// <summary>
        /// ダイアログを親画面の中央に表示する位置を返します。
        /// </summary>
        public static Point CalculateShowPoint(Form owner, Form dialog)
        {
            // An owner at Left 100 and 800 wide with a 320-wide dialog gives X = 100 + 480 / 2 =
            // 340; a dialog larger than its owner starts above or left of it.
            return new Point(owner.Left + (owner.Width - dialog.Width) / 2, owner.Top + (owner.Height - dialog.Height) / 2);
        }
    }

    /// <summary>
    /// 開発時のデバッグ出力
    /// </summary>
    public static class UnitDebug
    {
        public static void Write(string className, string methodName, string message)
        {
            System.Diagnostics.Debug.WriteLine(className + "." + methodName + ": " + message);
        }

        public static void Write(string className, string methodName, string message, bool output, Exception ex)
        {
            // Writes only when output is true, adding the exception text when one is given.
            if (output) Write(className, methodName, message + (ex == null ? string.Empty : " " + ex));
        }
    }
}

namespace DSS.GUIResourceLib
{
    /// <summary>
    /// ツールバーの画像(空白のプレースホルダ)
    /// </summary>
    public class ToolBarInfo
    {
        public enum ToolBarType { FooperationOnTool, FooperationOffTool, minozaDeviceSpeakerOperationTool, pcSpeakerOperationTool }
        public enum IconSize { Normal, Large }

        public Image GetImage(ToolBarType type, IconSize size)
        {
            // The key joins the two enum names, for example "FooperationOnTool_Large".
            return Accessor.GetImage(type + "_" + size);
        }
    }

    /// <summary>
    /// 名前付きの画像リソース(空白のプレースホルダ)
    /// </summary>
    public static class Accessor
    {
        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

        public static Image GetImage(string name)
        {
            Image image;
            if (!images.TryGetValue(name, out image))
            {
                // Each name gets one blank bitmap, created on first request and returned again on
                // later ones.
                image = new Bitmap(22, 22);
                images.Add(name, image);
            }
            return image;
        }
    }
}

namespace DSS.CommonGUILib
{
    /// <summary>
    /// 処理中のメッセージを表示する小さなダイアログ
    /// </summary>
    public class PopupProcess : Form
    {
        private readonly Label messageLabel = new Label();

        public PopupProcess()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Manual placement lets the caller set Location, for example from CalculateShowPoint.
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            ShowInTaskbar = false;
            Size = new Size(320, 100);
            messageLabel.Dock = DockStyle.Fill;
            messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(messageLabel);
        }

        public string ProcessMessage
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }
    }
}
