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
using System.Windows.Forms;

namespace MM4RomEdit
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// 按文件名选择解码器；*.nam 用XlsNamDecode，其它文件用XlsArrDecode
        /// </summary>
        private static readonly Dictionary<string, DataProcessWorker.ProcessDataHandler> decoders = new Dictionary<string, DataProcessWorker.ProcessDataHandler>
        {
            { "itemlist.arr", XlsItemArrDecode.loadData },
            { "btl_actdata.arr", XlsBtlActdataArrDecodse.loadData },
            { "btl_animelist.arr", XlsBtlAnimeListArrDecodse.loadData },
            { "carinit.arr", XlsCarInitArrDecode.loadData },
            { "carwepon.arr", XlsCarWeponArrDecode.loadData },
            { "chassis.arr", XlsChassisArrDecode.loadData },
            { "cunit.arr", XlsCUnitArrDecode.loadData },
            { "engine.arr", XlsEnginArrDecode.loadData },
            { "ene_monster.arr", XlsMonsterArrDecode.loadData },
            { "ningen_buki.arr", XlsNingenBukiArrDecode.loadData },
            { "ningen_bougu.arr", XlsNingenBouguArrDecode.loadData },
        };

        /// <summary>
        /// rom中各数据表的key(ConstanDef)
        /// </summary>
        private readonly string[] tableKeys = typeof(ConstanDef).GetFields().Select(f => (string)f.GetValue(null)).ToArray();
        /// <summary>
        /// 当前rom文件路径，以它为key的广播消息显示在日志中
        /// </summary>
        private string romPath;
        /// <summary>
        /// 数据表菜单列在SearchTree中的数据
        /// </summary>
        private IList currentList;

        public MainForm()
        {
            InitializeComponent();
            // Under Mono the owner-drawn tree paints its selected node without a highlight, so
            // the node that the search box selects could not be seen.
            searchTree1.TreeView.DrawMode = TreeViewDrawMode.Normal;
            foreach (string key in tableKeys)
            {
                tsmiDataTable.DropDownItems.Add(key, null, (s, e) => showDataTable(key));
            }
            BroadCastService.ProgressChange += new BroadCastService.ProgressChangeHandle(BroadCastService_ProgressChange);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            StartupLoad startupLoad = new StartupLoad();
            startupLoad.ProgressChange += (s, args) => addLog(args.Time, args.Code, args.Msg);
            startupLoad.begin(null);
        }

        private void BroadCastService_ProgressChange(object sender, BroadCastService.ProgressHandleArgs e)
        {
            if (e.key == romPath)
            {
                addLog(e.Time, e.Code, e.Msg);
            }
        }

        /// <summary>
        /// 消息来自工作线程，转到界面线程显示
        /// </summary>
        private void addLog(DateTime time, ProcessStateEnum code, string msg)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<DateTime, ProcessStateEnum, string>(addLog), time, code, msg);
                return;
            }
            lstLog.Items.Add(string.Format("{0:HH:mm:ss} [{1}] {2}", time, code, msg));
            lstLog.TopIndex = lstLog.Items.Count - 1;
        }

        private void tsmiOpenRom_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "rom files(*.cci)|*.cci|all files(*.*)|*.*";
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            foreach (string key in tableKeys)
            {
                // A page kept from an earlier ROM has no decoder of its own, so ReLoadData only
                // empties it and the new ROM's rows are not added to the old ones.
                if (tabControl1.TabPages.ContainsKey(key))
                {
                    ((TextListView)tabControl1.TabPages[key].Controls[0]).ReLoadData();
                }
                else
                {
                    addPage(key, null, null);
                }
            }
            romPath = ofd.FileName;
            DataProcessWorker.run(romPath, CCIRomLoad.loadData);
        }

        private void tsmiOpenDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                searchTree1.loadDir(fbd.SelectedPath, new List<string>());
            }
        }

        /// <summary>
        /// 文件节点显示文件内容，数据记录节点显示该记录的原始数据
        /// </summary>
        private void searchTree1_Click(object sender, EventArgs e)
        {
            TreeNode node = clickedNode(e);
            if (node == null)
            {
                return;
            }
            if (node.Tag != null)
            {
                hexBox1.ByteData = ((ModelBase)currentList[Convert.ToInt32(node.Tag)]).Data.ToArray();
            }
            else if (File.Exists(node.Name))
            {
                hexBox1.ByteData = FileOperateHelper.readAllBytes(node.Name);
            }
            else
            {
                return;
            }
            tabControl1.SelectedTab = tabHex;
        }

        /// <summary>
        /// 双击文件节点，按文件名解码到新的数据页
        /// </summary>
        private void searchTree1_DoubleClick(object sender, EventArgs e)
        {
            TreeNode node = clickedNode(e);
            if (node == null || node.Tag != null || !File.Exists(node.Name))
            {
                return;
            }
            string key = Path.GetFileName(node.Name);
            DataProcessWorker.ProcessDataHandler handler;
            if (key.ToLower().EndsWith(".nam"))
            {
                handler = XlsNamDecode.loadData;
            }
            else if (!decoders.TryGetValue(key.ToLower(), out handler))
            {
                handler = XlsArrDecode.loadData;
                key = "16#" + key;
            }
            if (tabControl1.TabPages.ContainsKey(key))
            {
                tabControl1.SelectedTab = tabControl1.TabPages[key];
                return;
            }
            addPage(key, handler, FileOperateHelper.readAllBytes(node.Name)).ReLoadData();
        }

        /// <summary>
        /// The node under the mouse: under Mono the tree's Click comes before its selection moves.
        /// </summary>
        private TreeNode clickedNode(EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            return me == null ? searchTree1.TreeView.SelectedNode : searchTree1.TreeView.GetNodeAt(me.Location);
        }

        /// <summary>
        /// 新建以key命名的数据页，其TextListView接收以key广播的数据
        /// </summary>
        private TextListView addPage(string key, DataProcessWorker.ProcessDataHandler handler, byte[] data)
        {
            TextListView view = new TextListView(handler, data, key);
            view.TopLevel = false;
            view.Dock = DockStyle.Fill;
            view.Visible = true;
            TabPage page = new TabPage(key);
            page.Name = key;
            page.Controls.Add(view);
            tabControl1.TabPages.Add(page);
            tabControl1.SelectedTab = page;
            return view;
        }

        /// <summary>
        /// Under Mono a ListView filled while its page was hidden draws no column headers until
        /// it is resized, so the view of a page is resized when the page is shown.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (TextListView view in tabControl1.SelectedTab.Controls.OfType<TextListView>())
            {
                view.Dock = DockStyle.None;
                view.Width--;
                view.Dock = DockStyle.Fill;
            }
        }

        private void showDataTable(string key)
        {
            IList list = DataBaseService.getData(key) as IList;
            if (list == null)
            {
                MessageBox.Show(string.Format("数据表{0}未加载.", key));
                return;
            }
            currentList = list;
            searchTree1.loadList(list);
        }

        /// <summary>
        /// 码表文件中每个字符以其unicode编码为key
        /// </summary>
        private void tsmiLoadCodeTable_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "charset files(*.txt)|*.txt|all files(*.*)|*.*";
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            try
            {
                Dictionary<int, string> codeTable = new Dictionary<int, string>();
                foreach (KeyValuePair<string, string> item in CodeTableHelper.load(ofd.FileName, null))
                {
                    codeTable[Convert.ToInt32(item.Key.Substring(2), 16)] = item.Value;
                }
                hexBox1.CodeTable = codeTable;
                hexBox1.CodeTableType = 1;
                hexBox1.Invalidate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiReverseCode_CheckedChanged(object sender, EventArgs e)
        {
            hexBox1.ReverseCode = tsmiReverseCode.Checked;
            hexBox1.Invalidate();
        }
    }
}
