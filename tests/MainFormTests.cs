/*
 * Drives the main window and its hex view through non-public members found by reflection, running
 * the WinForms message loop by hand so background loads and timers get their turn. Tests build
 * temp folders or files and open a MainForm. They feed it input through the search tree, menu
 * handlers or a timer that answers file dialogs, then read back the hex view, tab pages and log
 * list. pumpUntil is the shared wait, and every test that starts background work calls it before
 * asserting. answerDialogs must be running before a handler opens a modal dialog, since that call
 * blocks until the timer closes the dialog.
 */
using HexBoxControl;
using MM4RomEdit;
using MM4RomEdit.Controls;
using MM4RomEdit.moduleView.metalmax4;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RomTableViewer.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Polls the condition every 10 ms while processing pending window messages, for at most 30
        /// seconds. The final Assert turns a condition still false at the deadline into a test
        /// failure rather than an endless wait.
        /// </summary>
        internal static void pumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Reads a private instance field by name. GetField with these flags searches only the
        /// runtime type's own private fields, so a name that is not found makes GetValue throw on
        /// null.
        /// </summary>
        internal static T field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls a protected Control method such as OnClick with empty args, firing the event as if
        /// the user had acted, with no real input needed.
        /// </summary>
        static void raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Answers Mono's file dialog with the path made from the name that it proposes, and
        /// closes the message box that follows.
        /// </summary>
        internal static System.Windows.Forms.Timer answerDialogs(Func<string, string> pathFor, List<string> proposed)
        {
            // A Windows Forms timer ticks on the UI thread, and a modal dialog keeps pumping
            // messages, so the ticks reach the dialog while the caller is blocked inside it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The list is copied with ToList because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        form.Close();
                    }
                    else if (form.GetType().Name == "DialogForm")
                    {
                        // The dialog form keeps its FileDialog in an owner field, while the
                        // file-name box and the open/save button are private fields of FileDialog.
                        object dialog = field<object>(form, "owner");
                        ComboBox fileName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        // The proposed name is recorded before it is replaced, so callers can
                        // check which default name the dialog offered.
                        proposed.Add(fileName.Text);
                        fileName.Text = pathFor(fileName.Text);
                        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                    }
                }
            };
            timer.Start();
            // The caller owns the timer and disposes it in a using block, which stops the ticks.
            return timer;
        }

        /// <summary>
        /// Shows the main window as Program does and waits for its start-up load to end.
        /// </summary>
        static MainForm showMainForm()
        {
            MainForm form = new MainForm();
            form.Show();
            ListBox log = field<ListBox>(form, "lstLog");
            // Waiting on either the completion line or the error line means a failed start-up load
            // does not hold the test for the full 30 seconds.
            pumpUntil(() => log.Items.Cast<string>().Any(s => s.Contains("全部加载完毕") || s.Contains("process data error")));
            return form;
        }

        static string makeDir(params string[] files)
        {
            // A fresh GUID-named folder under the temp path, with an empty sub folder, keeps tests
            // from seeing each other's files.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string file in files)
            {
                // Every file gets the same five bytes: the zero-terminated strings "A" and "BC",
                // which the table test expects to decode into two rows.
                File.WriteAllBytes(Path.Combine(dir, file), new byte[] { 0x41, 0x00, 0x42, 0x43, 0x00 });
            }
            return dir;
        }

        static void press(HexBox hexBox, int x, int y)
        {
            // Sends a move, a press and a release at the same point, as a real left click would.
            foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            {
                typeof(HexBox).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hexBox, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            }
        }

        [Fact]
        public void hexViewSelectsTheByteUnderTheMouseAfterScrolling()
        {
            HexBox hexBox = new HexBox();
            // m_nArrHexLeftOffset holds each hex column's left x, so one pixel to the right of
            // cells[5] lands inside column 5.
            int[] cells = field<int[]>(hexBox, "m_nArrHexLeftOffset");
            // The y used for the first row of bytes.
            int firstRow = hexBox.Font.Height + 2;
            hexBox.ByteData = new byte[4096];
            // Each click x adds LeftOffset back in, so it is shifted by the same amount the
            // control applies.
            hexBox.LeftOffset = -field<int>(hexBox, "m_nLeftLineOffset");
            press(hexBox, cells[5] + 1 + hexBox.LeftOffset, firstRow);
            Assert.Equal(5, hexBox.SelectedDataIndex);
            hexBox.TopLineStartIndex = 200;
            hexBox.ByteData = new byte[20];
            press(hexBox, cells[3] + 1 + hexBox.LeftOffset, firstRow);
            Assert.Equal(3, hexBox.SelectedDataIndex);
        }

        [Fact]
        public void folderTreeFindsAFileByTypingAndAClickShowsItsBytes()
        {
            string dir = makeDir("a.bin", Path.Combine("sub", "tree_monster.nam"));
            using (MainForm form = showMainForm())
            {
                SearchTree tree = field<SearchTree>(form, "searchTree1");
                // loadDir returns an empty string when it succeeds.
                Assert.Equal("", tree.loadDir(dir, new List<string>()));
                // Typing into the search box alone selects the matching node, here the file in the
                // sub folder.
                tree.TxtSearch.Text = "monster";
                Assert.Equal("tree_monster.nam", tree.TreeView.SelectedNode.Text);
                // A single click loads the selected file's raw bytes into the hex view.
                raise(tree, "OnClick");
                Assert.Equal(new byte[] { 0x41, 0x00, 0x42, 0x43, 0x00 }, field<HexBox>(form, "hexBox1").ByteData);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void doubleClickedFileIsDecodedIntoATablePage()
        {
            string dir = makeDir("page.nam", "page.bin");
            using (MainForm form = showMainForm())
            {
                SearchTree tree = field<SearchTree>(form, "searchTree1");
                TabControl tabs = field<TabControl>(form, "tabControl1");
                tree.loadDir(dir, new List<string>());
                tree.TxtSearch.Text = "page.nam";
                // A double-click opens the selected file as a decoded table page. The .nam tab is
                // keyed by the file name, the .bin tab by the name with a 16# prefix.
                raise(tree, "OnDoubleClick");
                tree.TxtSearch.Text = "page.bin";
                raise(tree, "OnDoubleClick");
                ListView nam = field<ListView>(tabs.TabPages["page.nam"].Controls[0], "listView1");
                ListView bin = field<ListView>(tabs.TabPages["16#page.bin"].Controls[0], "listView1");
                // Decoding finishes in the background, so the rows are awaited: two strings in the
                // .nam file, one row for the .bin.
                pumpUntil(() => nam.Items.Count == 2 && bin.Items.Count == 1);
                // The Text column is found by its header, not by position.
                int text = nam.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => c.Text == "Text");
                Assert.Equal(new[] { "A", "BC" }, nam.Items.Cast<ListViewItem>().Select(i => i.SubItems[text].Text));
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void dataTableMenuListsAStoredTableWhereARecordIsFoundByName()
        {
            XlsItemList knife = DecoderTests.item(1, 0x10, "小刀");
            XlsItemList gun = DecoderTests.item(1, 0x20, "手枪");
            // Adds bytes 3 and 4 to the gun record's Data, the bytes the hex view is expected to
            // show once that record is clicked.
            gun.Data.AddRange(new byte[] { 3, 4 });
            DataBaseService.addData(ConstanDef.ArrFileKey_itemlist, new List<XlsItemList> { knife, gun });
            using (MainForm form = showMainForm())
            {
                SearchTree tree = field<SearchTree>(form, "searchTree1");
                ToolStripMenuItem tables = field<ToolStripMenuItem>(form, "tsmiDataTable");
                // The Data Table menu is expected to list ten tables.
                Assert.Equal(10, tables.DropDownItems.Count);
                // Choosing the item-list entry fills the tree with that table's records by name.
                tables.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == ConstanDef.ArrFileKey_itemlist).PerformClick();
                tree.TxtSearch.Text = "手枪";
                Assert.Equal("手枪", tree.TreeView.SelectedNode.Text);
                raise(tree, "OnClick");
                Assert.Equal(new byte[] { 3, 4 }, field<HexBox>(form, "hexBox1").ByteData);
            }
        }

        [Fact]
        public void romOpenedTwiceFillsEachTablePageOnce()
        {
            string rom = Path.GetTempFileName();
            File.WriteAllBytes(rom, new byte[10 + 12 * 2]);
            // Points the itemlist table at offset 0 with length 22 in the 34-byte ROM. The page is
            // expected to show two rows, numbered 0 and 1.
            DecoderTests.writeSettings("[itemlist]\ndata_offset=0\ndata_length=22\n");
            using (MainForm form = showMainForm())
            using (answerDialogs(name => rom, new List<string>()))
            {
                ListBox log = field<ListBox>(form, "lstLog");
                for (int run = 1; run <= 2; run++)
                {
                    form.GetType().GetMethod("tsmiOpenRom_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // Waiting for the count of ROM-loaded log lines to reach the run number makes
                    // each open finish before the next one starts.
                    pumpUntil(() => log.Items.Cast<string>().Count(s => s.Contains("rom加载完毕")) == run);
                }
                TabPage items = field<TabControl>(form, "tabControl1").TabPages[ConstanDef.ArrFileKey_itemlist];
                // Two rows after two opens shows the second load replaces the rows rather than
                // adding to them.
                Assert.Equal(new[] { "0", "1" }, field<ListView>(items.Controls[0], "listView1").Items.Cast<ListViewItem>().Select(i => i.Text));
            }
            File.Delete(rom);
        }

        [Fact]
        public void charsetFileBecomesTheHexViewsCodeTable()
        {
            string charset = Path.GetTempFileName();
            // The expected keys are the Unicode values of the three distinct characters, so 文,
            // which appears twice, yields one entry.
            File.WriteAllText(charset, "中文\nA\n文\n");
            using (MainForm form = showMainForm())
            using (answerDialogs(name => charset, new List<string>()))
            {
                form.GetType().GetMethod("tsmiLoadCodeTable_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                HexBox hexBox = field<HexBox>(form, "hexBox1");
                Assert.Equal(1, hexBox.CodeTableType);
                Assert.Equal(new[] { 0x41, 0x4E2D, 0x6587 }, hexBox.CodeTable.Keys.OrderBy(k => k));
                Assert.Equal("文", hexBox.CodeTable[0x6587]);
                // The reverse-code menu item switches ReverseCode on in the hex view.
                field<ToolStripMenuItem>(form, "tsmiReverseCode").PerformClick();
                Assert.True(hexBox.ReverseCode);
            }
            File.Delete(charset);
        }
    }
}
