/*
 * Drives the real MainWindow on the test thread. It checks how the window restores and saves the
 * option settings, builds its toolbars, enables commands for the selected dictation and closes
 * while a transfer runs. The constructor deletes the user's Options.xml, clears the loaded options
 * and gives the shared FileOperation a fresh download folder, so each test starts from the
 * embedded defaults and an empty index. A test that needs saved options changes the shared
 * UtilDataManager, calls Save, then calls Restart before Start, so the window reads the file back
 * as a new start would. Private controls are reached by reflection through Get, and
 * Application.DoEvents lets queued window messages run between steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DSS.App.TranscriptionModule;
using DSS.CommonGUILib;
using DSS.GUIResourceLib;
using DSS.DictationLib;
using DSS.FileOperationLib;
using DSS.FolderXMLLib;
using DSS.PlayerLib;
using OptionManagement;
using Xunit;

namespace DSS.Tests
{
	public class WindowTests
	{
		public WindowTests()
		{
			// Without this file the next GetInstance falls back to the embedded defaults;
			// File.Delete does nothing when the file is absent.
			File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TranscriptionModule", "Options.xml"));
			// Also clears the cached options; otherwise the object loaded by an earlier test would
			// be reused.
			Restart();
			FileOperation.Instance.DownloadFolder = LibraryTests.NewFolder();
		}

		/// <summary>Forgets the loaded options, as a new start of the program does.</summary>
		static void Restart()
		{
			// Setting the private static instance to null makes the next GetInstance load again,
			// from the file or from the defaults.
			typeof(UtilDataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		static MainWindow Start()
		{
			MainWindow window = new MainWindow();
			// Show followed by DoEvents lets the load handling and first layout run before the
			// test inspects the controls.
			window.Show();
			Application.DoEvents();
			return window;
		}

		static T Get<T>(MainWindow window, string name)
		{
			// Looks for a private instance field first, then for a private property of the same
			// name.
			FieldInfo field = typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
			return (T)(field != null ? field.GetValue(window) : typeof(MainWindow).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window));
		}

		static string[] Texts(ToolStrip toolbar)
		{
			// The toolbar's items in their displayed order, identified by their text.
			return toolbar.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
		}

		static void AddDictation(string fileName, DictationStatus status)
		{
			// Adds straight to the download folder's index, so the window lists the item when it
			// starts; only GUID, name and status are set.
			new VoiceFolderXml(FileOperation.Instance.DownloadFolder).Add(new VoiceFolderItem { GUID = Guid.NewGuid(), FileName = fileName, Status = status });
		}

		static void Select(WorkArea workArea, int index)
		{
			// Clearing first keeps at most one row selected, and a negative index leaves nothing
			// selected. DoEvents then lets the selection handlers update the buttons.
			workArea.ContentsListsGridlines.SelectedItems.Clear();
			if(index >= 0) workArea.ContentsListsGridlines.Items[index].Selected = true;
			Application.DoEvents();
		}

		static ToolStripItem MenuItem(GridlinesPane pane, string text)
		{
			// The menu is opened before the search and closed again, and the item found is
			// returned for the caller to click. First throws if no item has that text.
			pane.ContextMenuStrip.Show(pane, 0, 0);
			ToolStripItem item = pane.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text);
			pane.ContextMenuStrip.Close();
			return item;
		}

		// ----- restoring the window from the saved options

		[Fact]
		public void TheWindowStartsAsTheSavedOptionsSay()
		{
			UsrWcMainWindow main = UtilDataManager.GetInstance().UserMainWindow;
			// Changes the loaded options in memory, then saves and forgets them, so the window has
			// to read the saved file back.
			main.uiSizeWidth = 700;
			main.uiSizeHeight = 450;
			main.uiStatusBar = 0;
			main.uiPlaybackControlBar = 0;
			UtilDataManager.GetInstance().UserOtherSettings.uiGridlines = 1;
			UtilDataManager.GetInstance().UserOtherSettings.uiOptionDisable = 1;
			UtilDataManager.GetInstance().Save();
			Restart();

			MainWindow window = Start();
			// The saved width and height, 700 by 450, become the window size.
			Assert.Equal(new System.Drawing.Size(700, 450), window.Size);
			Assert.False(Get<ToolStripMenuItem>(window, "statusBarMenuItem").Checked);
			// A 0 for the status bar and playback bar hides both and unchecks the status bar menu
			// item.
			Assert.False(Get<StatusStrip>(window, "tmStatusbar").Visible);
			Assert.False(Get<Panel>(window, "playbackControlPanel").Visible);
			Assert.True(Get<ToolStripMenuItem>(window, "gridlinesMenuItem").Checked);
			Assert.True(Get<WorkArea>(window, "wkaDataField").ContentsListsGridlines.GridLines);
			// uiOptionDisable set to 1 disables the foot switch menu item and the device settings
			// of the device tree.
			Assert.False(Get<ToolStripMenuItem>(window, "footSwitchMenuItem").Enabled);
			Assert.False(Get<WorkArea>(window, "wkaDataField").DeviceTreeObj.DeviceSettingsEnable);
			window.Close();
		}

		[Fact]
		public void WithoutSavedOptionsTheDefaultsApply()
		{
			MainWindow window = Start();
			// The embedded defaults show the status bar, nine of the sixteen standard buttons and
			// four of the six edit buttons.
			Assert.True(Get<StatusStrip>(window, "tmStatusbar").Visible);
			Assert.True(Get<ToolStripMenuItem>(window, "footSwitchMenuItem").Enabled);
			Assert.Equal(new[] { "Start transcription", "Convert dictation", "Start speech recognition", "Insert index mark", "Delete index mark",
				"View all index marks", "Refresh", "Playback control", "Select speaker" }, Texts(Get<ToolStrip>(window, "StandardToolbar")));
			Assert.Equal(new[] { "Cut", "Copy", "Paste", "Delete" }, Texts(Get<ToolStrip>(window, "editToolbar")));
			window.Close();
		}

		// ----- restoring the toolbars

		[Fact]
		public void TheToolbarsShowTheSavedButtonsInTheSavedOrder()
		{
			UsrWcMainWindow main = UtilDataManager.GetInstance().UserMainWindow;
			// Orders need not be consecutive: 0, 1 and 3 still give Refresh, Start transcription,
			// Foot switch settings in that order. Buttons whose flag stays 0 are hidden.
			main.clsTbStandard = new UsrTbStandard { uiRefresh = 1, uiRefreshOrder = 0, uiFootSwitchSettings = 1, uiFootSwitchSettingsOrder = 3, uiStartTranscription = 1, uiStartTranscriptionOrder = 1 };
			main.clsTbEdit = new UsrTbEdit();
			UtilDataManager.GetInstance().Save();
			Restart();

			MainWindow window = Start();
			Assert.Equal(new[] { "Refresh", "Start transcription", "Foot switch settings" }, Texts(Get<ToolStrip>(window, "StandardToolbar")));
			ContextMenuStrip menu = Get<ContextMenuStrip>(window, "standardContextMenuStrip");
			// The menu follows the field order of UsrTbStandard, so the checked entries are Start
			// transcription at 0, Refresh at 11 and Foot switch settings at 15.
			Assert.Equal(new[] { 0, 11, 15 }, Enumerable.Range(0, 16).Where(i => ((ToolStripMenuItem)menu.Items[i]).Checked));
			// An emptied toolbar keeps a small stub of the toolbar's height.
			ToolStrip editToolbar = Get<ToolStrip>(window, "editToolbar");
			// A new UsrTbEdit leaves every flag at 0, so the edit toolbar has no buttons at all.
			Assert.Empty(editToolbar.Items);
			Assert.False(editToolbar.AutoSize);
			Assert.Equal(new System.Drawing.Size(5, 25), editToolbar.Size);
			window.Close();
		}

		// ----- customising the toolbars from their menus

		[Fact]
		public void ToolbarMenusHideShowAndResetButtonsAndTheLayoutIsKept()
		{
			MainWindow window = Start();
			ToolStrip standard = Get<ToolStrip>(window, "StandardToolbar");
			ContextMenuStrip standardMenu = Get<ContextMenuStrip>(window, "standardContextMenuStrip");
			// The sixteen button entries come first, and Reset is the last of the eighteen items.
			Assert.Equal(18, standardMenu.Items.Count);
			Assert.Equal("Reset", standardMenu.Items[17].Text);

			// Each click toggles one button: turning it off removes it, and turning it on adds it
			// back at the end rather than at its old place.
			standardMenu.Items[1].PerformClick();
			Assert.DoesNotContain("Convert dictation", Texts(standard));
			Assert.False(((ToolStripMenuItem)standardMenu.Items[1]).Checked);
			standardMenu.Items[1].PerformClick();
			Assert.Equal("Convert dictation", Texts(standard).Last());
			standardMenu.Items[4].PerformClick();
			Assert.Equal("Export dictation", Texts(standard).Last());

			ToolStrip edit = Get<ToolStrip>(window, "editToolbar");
			ContextMenuStrip editMenu = Get<ContextMenuStrip>(window, "editContextMenuStrip");
			// Turns Cut off and Move to folder on.
			editMenu.Items[0].PerformClick();
			editMenu.Items[5].PerformClick();
			Assert.Equal(new[] { "Copy", "Paste", "Delete", "Move to folder" }, Texts(edit));
			// Closing saves the changed layout, which the restart below must show again.
			window.Close();

			Restart();
			window = Start();
			standard = Get<ToolStrip>(window, "StandardToolbar");
			// The default nine minus Convert dictation leave eight, followed by the two buttons
			// added at the end.
			Assert.Equal(new[] { "Convert dictation", "Export dictation" }, Texts(standard).Skip(8));
			Assert.Equal(new[] { "Copy", "Paste", "Delete", "Move to folder" }, Texts(Get<ToolStrip>(window, "editToolbar")));

			// Reset on each menu, item 17 of the standard menu and item 7 of the edit menu,
			// restores the default buttons and order.
			Get<ContextMenuStrip>(window, "standardContextMenuStrip").Items[17].PerformClick();
			Get<ContextMenuStrip>(window, "editContextMenuStrip").Items[7].PerformClick();
			Assert.Equal(9, standard.Items.Count);
			Assert.Equal("Start speech recognition", standard.Items[2].Text);
			Assert.Equal(new[] { "Cut", "Copy", "Paste", "Delete" }, Texts(Get<ToolStrip>(window, "editToolbar")));
			// After the reset, Select speaker, the ninth default button, has order 8 in the
			// options, counting from 0.
			Assert.Equal(8u, UtilDataManager.GetInstance().UserMainWindow.clsTbStandard.uiSelectSpeakerOrder);
			window.Close();
		}

		// ----- the toolbar buttons follow the selected dictation

		[Fact]
		public void ButtonsFollowTheRulesForTheSelectedDictation()
		{
			AddDictation("b.dss", DictationStatus.InProgress);
			AddDictation("a.dss", DictationStatus.Waiting);
			MainWindow window = Start();
			WorkArea workArea = Get<WorkArea>(window, "wkaDataField");
			// The list is sorted by name, so a.dss is row 0 even though it was added second.
			Assert.Equal(new[] { "a.dss", "b.dss" }, workArea.ContentsListsGridlines.Items.Cast<ListViewItem>().Select(i => i.Text));
			Func<string, bool> enabled = name => Get<ToolStripItem>(window, name).Enabled;

			Select(workArea, 0);
			// A waiting dictation allows Cut, Delete and Start transcription, but not Copy.
			Assert.Equal(new[] { true, false, true, true }, new[] { "CutButton", "CopyButton", "DeleteButton", "StartTranscriptionButton" }.Select(enabled));
			Select(workArea, 1);
			// A dictation in progress allows only Delete.
			Assert.Equal(new[] { false, false, true, false }, new[] { "CutButton", "CopyButton", "DeleteButton", "StartTranscriptionButton" }.Select(enabled));
			Select(workArea, -1);
			// With nothing selected, all these commands are disabled.
			Assert.Equal(new[] { false, false, false, false }, new[] { "CutButton", "DeleteButton", "ConvertDictationButton", "SubmitEMailSplitButton" }.Select(enabled));

			// The hot-key and speaker images follow the settings and the speaker in use.
			ToolBarInfo images = Get<ToolBarInfo>(window, "toolBarInfo");
			// Images are compared by reference, so the button must show the exact image that the
			// toolbar info hands out; the default options have the hot key off.
			Assert.Same(images.GetImage(ToolBarInfo.ToolBarType.FooperationOffTool, ToolBarInfo.IconSize.Normal), Get<ToolStripItem>(window, "HotKeyButton").Image);
			Assert.True(Get<ToolStripMenuItem>(window, "pCSpeakerMenuItem").Checked);
			UtilDataManager.GetInstance().UserOtherSettings.uiHotKey = 1;
			// Clicking ContentsInline after the hot key setting is turned on updates the hot key
			// image and turns on label editing in the list.
			workArea.ContentsListsGridlines.ContentsInline.PerformClick();
			Assert.Same(images.GetImage(ToolBarInfo.ToolBarType.FooperationOnTool, ToolBarInfo.IconSize.Normal), Get<ToolStripItem>(window, "HotKeyButton").Image);
			Assert.True(workArea.ContentsListsGridlines.LabelEdit);
			window.Close();
		}

		// ----- the panes' right-click menus run the window's commands

		[Fact]
		public void PaneMenusRunTheWindowsCommandsOnTheSelectedDictation()
		{
			AddDictation("a.dss", DictationStatus.Waiting);
			MainWindow window = Start();
			WorkArea workArea = Get<WorkArea>(window, "wkaDataField");
			Select(workArea, 0);

			// Deleting a waiting dictation that another typist may hold asks first; No stops it.
			LibraryTests.AnswerNextMessageBox(DialogResult.No);
			// No stops the delete and the host label stays empty; Yes lets it run, and the label
			// then names the command and the file.
			MenuItem(workArea.ContentsListsGridlines, "Delete").PerformClick();
			Assert.True(string.IsNullOrEmpty(workArea.HostLabel.Text));
			LibraryTests.AnswerNextMessageBox(DialogResult.Yes);
			MenuItem(workArea.ContentsListsGridlines, "Delete").PerformClick();
			Assert.Equal("Delete: a.dss", workArea.HostLabel.Text);

			// Launching on a dictation from another PC asks too.
			LibraryTests.AnswerNextMessageBox(DialogResult.Yes);
			// Yes lets the launch go on, and the label then names the word processor command and
			// the file.
			MenuItem(workArea.InformationGridlines, "Start transcription").PerformClick();
			Assert.Equal("Word processor: start transcription: a.dss", workArea.HostLabel.Text);
			// The two panes carry different menus, with 15 and 16 items.
			Assert.Equal(15, workArea.InformationGridlines.ContextMenuStrip.Items.Count);
			Assert.Equal(16, workArea.ContentsListsGridlines.ContextMenuStrip.Items.Count);

			// Insert index mark stays off until Play starts playback of the selected dictation.
			Assert.False(Get<ToolStripItem>(window, "insertIndexMarkButton").Enabled);
			MenuItem(workArea.InformationGridlines, "Play").PerformClick();
			Assert.True(Get<ToolStripItem>(window, "insertIndexMarkButton").Enabled);
			window.Close();
		}

		// ----- closing while a transfer runs

		[Fact]
		public void ClosingDuringATransferWaitsForItToStop()
		{
			AddDictation("a.dss", DictationStatus.Waiting);
			MainWindow window = Start();
			WorkArea workArea = Get<WorkArea>(window, "wkaDataField");
			Select(workArea, 0);
			// Submit by e-mail starts a background transfer, and its own button is disabled while
			// the transfer runs.
			MenuItem(workArea.ContentsListsGridlines, "Submit by e-mail").PerformClick();
			Assert.True(workArea.ToolsEvent.IsProcessing);
			Assert.False(Get<ToolStripItem>(window, "SubmitEMailSplitButton").Enabled);

			// Close is held back while the transfer runs: the window stays undisposed, and a wait
			// dialog shows the glossary message the test compares against.
			window.Close();
			Assert.False(window.IsDisposed);
			PopupProcess dialog = Get<PopupProcess>(window, "waitProcessDialog");
			Assert.True(dialog.Visible);
			Assert.Equal(Glossary.GetString(3073), dialog.ProcessMessage);
			// DoEvents inside the wait pumps messages so the transfer can finish and the postponed
			// close can complete. Afterwards the window is disposed, the transfer has stopped and
			// the dialog is hidden.
			LibraryTests.WaitFor(() => { Application.DoEvents(); return window.IsDisposed; });
			Assert.False(workArea.ToolsEvent.IsProcessing);
			Assert.False(dialog.Visible);
		}
	}
}
