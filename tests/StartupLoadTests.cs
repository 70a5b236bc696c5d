/*
 * Runs the start-up load against CSV files placed in the namdatabase folder and checks what it
 * stores in DataBaseService. The fixture creates the folder if it is absent and records every file
 * it writes. Dispose deletes those files, and the folder too when the fixture made it. runStartup
 * subscribes to progress events, starts the load and pumps messages until a completion or end
 * message arrives. writeCsv and cell write rows in the same text form a table page exports.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4;
using MM4RomEdit.moduleView.metalmax4.FileDecode;
using MM4RomEdit.moduleView.metalmax4.FileSubView;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace RomTableViewer.Tests
{
    /// <summary>
    /// StartupLoad reads namdatabase/ beside the running exe. Under the test host that is the
    /// host's own folder, so these tests write their files there and remove them afterwards.
    /// </summary>
    public class StartupLoadTests : IDisposable
    {
        static readonly string dbDir = Path.Combine(Application.StartupPath, "namdatabase");
        /// <summary>
        /// Field initializers run before the constructor body, so this is captured before the
        /// folder is created, and Dispose removes only a folder this test made.
        /// </summary>
        readonly bool created = !Directory.Exists(dbDir);
        readonly List<string> written = new List<string>();

        public StartupLoadTests()
        {
            Directory.CreateDirectory(dbDir);
        }

        public void Dispose()
        {
            // Only recorded paths are deleted, and other files in a folder that already existed
            // are left alone.
            written.ForEach(File.Delete);
            if (created)
            {
                Directory.Delete(dbDir, true);
            }
        }

        static List<AbstractDataProcess.ProgressHandleArgs> runStartup()
        {
            List<AbstractDataProcess.ProgressHandleArgs> messages = new List<AbstractDataProcess.ProgressHandleArgs>();
            StartupLoad load = new StartupLoad();
            // Events may arrive from another thread, so the list is locked both when adding and
            // when the wait reads it.
            load.ProgressChange += (s, e) => { lock (messages) messages.Add(e); };
            load.begin(null);
            // Stops on the final message or on any message flagged as the end, so a failed load
            // also returns.
            MainFormTests.pumpUntil(() => { lock (messages) return messages.Any(m => m.Msg.StartsWith("全部加载完毕") || m.isEnd); });
            return messages;
        }

        void write(string fileName, string content)
        {
            string path = Path.Combine(dbDir, fileName);
            written.Add(path);
            FileOperateHelper.outputTextFile(path, content);
        }

        /// <summary>
        /// Writes rows in the table page's CSV form: a header of property names, '\r' between rows.
        /// </summary>
        void writeCsv<T>(string fileName, params T[] rows)
        {
            PropertyInfo[] props = typeof(T).GetProperties();
            // The header row is a sequence column followed by every public property name in
            // reflection order.
            StringBuilder sb = new StringBuilder("序号," + string.Join(",", props.Select(p => p.Name)));
            for (int i = 0; i < rows.Length; i++)
            {
                // Each row begins with its zero-based index, then one cell per property.
                sb.Append("\r").Append(i).Append(",").Append(string.Join(",", props.Select(p => cell(p, p.GetValue(rows[i], null)))));
            }
            write(fileName, sb.ToString());
        }

        static string cell(PropertyInfo p, object value)
        {
            if (value is IList)
            {
                // Byte lists become space-separated two-digit hex, so bytes E9, 87 become "E9 87".
                // True becomes 是 and false an empty cell.
                return string.Join(" ", ((IList)value).Cast<byte>().Select(b => b.ToString("X2")));
            }
            if (value is bool)
            {
                return (bool)value ? "是" : "";
            }
            // Any property whose name contains offset is written as hex, so 0x24 becomes "24".
            return p.Name.ToLower().Contains("offset") ? string.Format("{0:X2}", value) : Convert.ToString(value);
        }

        [Fact]
        public void startupLoadsTablesNamedFromTheItemListAndNamTableAndSkipsABadFile()
        {
            XlsNam dog = DecoderTests.nam(0x24, "野狗");
            dog.Data.AddRange(new byte[] { 0xE9, 0x87, 0x8E });
            writeCsv("ene_monster.nam.csv", dog);
            // Chassis rows are expected to take their names from this item list during the load,
            // not from their own "x": row 0 gets 底盘甲 and row 1 none.
            writeCsv("itemlist.arr.csv", DecoderTests.item(11, 0x40, "底盘甲"), DecoderTests.item(1, 0x10, "小刀"));
            writeCsv("chassis.arr.csv", new XlsChassis { Name = "x" }, new XlsChassis { SeqNo = 1, Name = "x" });
            // The monster row carries only name offset 0x24, where 野狗 sits in the nam table, and
            // is expected to take its name from there.
            writeCsv("ene_monster.arr.csv", new XlsMonster { NameOffsetAddr = 0x24, Name = "x" });
            // A cell that cannot be read as a number, so this table fails to load and nothing is
            // stored for it.
            write("engine.arr.csv", "序号,SeqNo\r0,zz");
            List<AbstractDataProcess.ProgressHandleArgs> messages = runStartup();
            Assert.Equal(new byte[] { 0xE9, 0x87, 0x8E }, ((List<XlsNam>)DataBaseService.getData("ene_monster.nam"))[0].Data);
            Assert.Equal(new[] { "底盘甲", "小刀" }, ((List<XlsItemList>)DataBaseService.getData("itemlist.arr")).Select(x => x.Name));
            Assert.Equal(new[] { "底盘甲", "" }, ((List<XlsChassis>)DataBaseService.getData("chassis.arr")).Select(x => x.Name));
            Assert.Equal("野狗", ((List<XlsMonster>)DataBaseService.getData("ene_monster.arr"))[0].Name);
            Assert.Null(DataBaseService.getData("engine.arr"));
            // One failure message for the bad file, and one success for each of the four good
            // files.
            Assert.Single(messages, m => m.Code == ProcessStateEnum.FAILED && m.Msg.StartsWith("加载失败"));
            Assert.Equal(4, messages.Count(m => m.Code == ProcessStateEnum.SUCCESS));
        }

        static string describe(XlsNam nam)
        {
            // Joins every compared field into one string so decoded and loaded rows compare in a
            // single assertion.
            return string.Join("|", nam.Text, nam.Offset, nam.CurrentLength, nam.MaxLength, BitConverter.ToString(nam.Data.ToArray()));
        }

        [Fact]
        public void tablePageExportedToCsvLoadsBackAtTheNextStart()
        {
            // Two zero-separated strings, one holding a comma and one a three-byte character,
            // exercise CSV quoting and text encoding.
            byte[] bytes = { 0x00, 0x41, 0x2C, 0x42, 0x00, 0x00, 0xE4, 0xB8, 0xAD, 0x00 };
            // A first view is shown and closed. After the reloads its list must still be empty, so
            // a closed page gets no rows.
            TextListView closed = new TextListView(XlsNamDecode.loadData, bytes, "roundtrip.nam");
            closed.Show();
            closed.Close();
            TextListView view = new TextListView(XlsNamDecode.loadData, bytes, "roundtrip.nam");
            // A second run replaces the rows of the first.
            for (int run = 0; run < 2; run++)
            {
                // Clearing the stored entry first lets the wait notice when the reload has stored
                // fresh rows.
                DataBaseService.addData("roundtrip.nam", null);
                view.ReLoadData();
                MainFormTests.pumpUntil(() => DataBaseService.getData("roundtrip.nam") != null);
            }
            Assert.Empty(MainFormTests.field<ListView>(closed, "listView1").Items);
            List<XlsNam> decoded = (List<XlsNam>)DataBaseService.getData("roundtrip.nam");
            // Cleared again so the value read after runStartup can only come from the exported
            // file.
            DataBaseService.addData("roundtrip.nam", null);
            // Registered for cleanup before export, since the dialog answer writes the file into
            // namdatabase.
            written.Add(Path.Combine(dbDir, "roundtrip.nam.csv"));
            List<string> proposed = new List<string>();
            using (MainFormTests.answerDialogs(name => Path.Combine(dbDir, name), proposed))
            {
                typeof(TextListView).GetMethod("tsmiExportCsv_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
            }
            // The dialog proposes the page name plus .csv, the same file name the start-up load
            // reads back.
            Assert.Equal(new[] { "roundtrip.nam.csv" }, proposed);
            runStartup();
            List<XlsNam> loaded = (List<XlsNam>)DataBaseService.getData("roundtrip.nam");
            Assert.Equal(new[] { "A,B", "中" }, loaded.Select(x => x.Text));
            Assert.Equal(decoded.Select(describe), loaded.Select(describe));
        }
    }
}
