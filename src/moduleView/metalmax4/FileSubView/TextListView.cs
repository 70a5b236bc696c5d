/*
 * A borderless window that fills a list view with the records a decoder reports while it runs.
 * ReLoadData starts the decoder with this window's key and data, and every ProgressChange message
 * for that key updates the status text and, when it carries a record, adds one row. Columns come
 * from the public properties of the first record seen. Byte lists show as hex, and the list can be
 * exported to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using System.Reflection;
using MM4RomEdit.moduleView.metalmax4.FileDecode;

namespace MM4RomEdit.moduleView.metalmax4.FileSubView
{
    public partial class TextListView : Form
    {
        private DataProcessWorker.ProcessDataHandler processHandler;
        private byte[] data;
        /// <summary>
        /// Properties of the first record received; they are set once and kept across reloads, so
        /// the columns never change after the first row.
        /// </summary>
        private PropertyInfo[] property;
        /// <summary>
        /// Only broadcasts whose key equals this one, ignoring case, are shown.
        /// </summary>
        string key = "";
        /// <summary>
        /// 新建尝试内容解释窗口
        /// </summary>
        /// <param name="processHandler"></param>
        /// <param name="data"></param>
        /// <param name="key"></param>
        public TextListView(DataProcessWorker.ProcessDataHandler processHandler, byte[] data, string key)
        {
            this.InitializeComponent();
            this.processHandler = processHandler;
            this.key = key;
            this.data = data;
            BroadCastService.ProgressChange += new BroadCastService.ProgressChangeHandle(this.BroadCastService_ProgressChange);
            // The event is static, so a disposed window takes its handler off again.
            this.Disposed += (s, e) => BroadCastService.ProgressChange -= this.BroadCastService_ProgressChange;
        }

        public void ReLoadData()
        {
            // Runs the decoder for this key. Rows arrive one by one through ProgressChange, not
            // through a return value. The rows of an earlier run are cleared first.
            this.listView1.Items.Clear();
            DataProcessWorker.run(key, data, processHandler);
        }

        private void BroadCastService_ProgressChange(object sender, BroadCastService.ProgressHandleArgs e)
        {
            if (!e.key.Equals(key, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // Decoders may report from another thread; the message is passed to the UI thread, and
            // the reporting thread waits until the row is added.
            if (this.InvokeRequired)
            {
                this.Invoke(new BroadCastService.ProgressChangeHandle(this.BroadCastService_ProgressChange), sender, e);
                return;
            }
            this.tsslInfo.Text = e.Msg;
            // Progress-only messages, such as the final 100% one, change just the status text.
            if (e.Data == null)
            {
                return;
            }
            if (property == null)
            {
                this.listView1.Columns.Clear();
                this.listView1.Columns.Add("序号");
                Type type = e.Data.GetType();
                property = type.GetProperties();
                foreach (PropertyInfo p in property)
                {
                    this.listView1.Columns.Add(p.Name);
                }
            }
            ListViewItem listViewItem = new ListViewItem();
            // The first column is the row's zero-based position in the list.
            listViewItem.Text = string.Format("{0}", this.listView1.Items.Count);
            foreach (PropertyInfo p in property)
            {
                try
                {
                    // Byte lists show as two-digit hex with a trailing space, as in "0A FF ".
                    // Properties whose name contains "offset" in any case show as hex, so 300
                    // gives 12C.
                    if (typeof(System.Collections.IList).IsAssignableFrom(p.PropertyType))
                    {
                        var c = (System.Collections.IList)p.GetValue(e.Data, null);
                        StringBuilder sb = new StringBuilder();
                        foreach (var item in c)
                        {
                            sb.Append(string.Format("{0:X2} ", item));
                        }
                        listViewItem.SubItems.Add(sb.ToString());
                    }
                    else if (p.PropertyType == typeof(bool))
                    {
                        var c = (bool)p.GetValue(e.Data, null);
                        listViewItem.SubItems.Add(c ? "是" : "");
                    }
                    else if (p.Name.ToLower().IndexOf("offset") >= 0)
                    {

                        listViewItem.SubItems.Add(string.Format("{0:X2}", p.GetValue(e.Data, null)));
                    }
                    else
                    {
                        listViewItem.SubItems.Add(p.GetValue(e.Data, null).ToString());
                    }
                }
                catch (Exception ex)
                {
                    // A null value, or a record of another type than the first one, makes ToString
                    // or GetValue throw; the cell shows the error and the row is still added.
                    listViewItem.SubItems.Add("error:" + ex.Message);
                }
            }
            this.listView1.Items.Add(listViewItem);
            this.listView1.EnsureVisible(this.listView1.Items.Count - 1);
        }
        /// <summary>
        /// Nothing is written when the list is empty or the dialog is cancelled; write errors are
        /// shown in a message box.
        /// </summary>
        private void tsmiExportCsv_Click(object sender, EventArgs e)
        {
            if (listView1.Items.Count == 0)
            {
                MessageBox.Show("列表中无数据.");
                return;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            //设置文件类型
            sfd.Filter = " csv files(*.csv)|*.csv";
            //设置默认文件名
            string fileName = key + ".csv";
            sfd.FileName = fileName;
            //保存对话框是否记忆上次打开的目录
            sfd.RestoreDirectory = true;
            //点了保存按钮进入
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string localFilePath = sfd.FileName;
                StringBuilder sb = new StringBuilder();
                StringBuilder line = new StringBuilder();
                int columnLen = 0;
                foreach (ColumnHeader ch in listView1.Columns)
                {
                    // The header holds every column, which fixes how many cells each row writes.
                    line.Append(line.Length > 0 ? "," : "").Append(ch.Text);
                    columnLen++;
                }
                sb.Append(line);
                foreach (ListViewItem item in listView1.Items)
                {
                    line.Clear();
                    line.Append(item.Text);
                    for (int i = 1; i < columnLen; i++)
                    {
                        // Commas inside a cell become full-width commas so they do not split the
                        // CSV column.
                        line.Append(",").Append(item.SubItems[i].Text.Replace(",", "，"));
                    }
                    // Rows are separated by a bare carriage return; outputTextFile ends the file
                    // with CRLF.
                    sb.Append("\r").Append(line);
                }
                try
                {
                    FileOperateHelper.outputTextFile(localFilePath, sb.ToString());
                    MessageBox.Show("导出完毕");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
