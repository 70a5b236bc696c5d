/*
 * Combines a search box and a tree view into one control that lists either model objects or a
 * directory tree, and selects the first node whose text contains what the user types. loadList and
 * loadDir each clear and refill the tree, and enable the search box only when nodes exist. Typing
 * then runs a depth-first search over the filled tree. Clicks and double-clicks on the tree are
 * raised again as the control's own events, so owners subscribe on SearchTree rather than on its
 * inner tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MM4RomEdit.moduleView.metalmax4.model;
using System.Drawing.Drawing2D;
using MM4RomEdit.moduleView.metalmax4;

namespace MM4RomEdit.Controls
{
    public class SearchTree:UserControl
    {
        public TextBox TxtSearch
        {
            get
            {
                return txtSearch;
            }
        }
        public TreeView TreeView
        {
            get
            {
                return treeView;
            }
        }

        

        public SearchTree()
        {
            InitializeComponent();
            treeView.DoubleClick += new EventHandler(treeView_DoubleClick);
            treeView.Click += new EventHandler(treeView_Click);
            // Keeps the found node highlighted while focus stays in the search box, which is where
            // the typing happens.
            treeView.HideSelection = false;
            treeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            treeView.DrawNode += new DrawTreeNodeEventHandler(treeView_DrawNode);
        }

        /// <summary>
        /// Raising the event again here lets a SearchTree owner handle tree clicks through the
        /// control's own Click event, with this control as sender.
        /// </summary>
        private void treeView_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

      
        private void treeView_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }


        /// <summary>
        /// The tree is set to owner-draw text, but this handler hands every node back to the
        /// default renderer, so nodes look as they would without owner drawing.
        /// </summary>
        void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }


        /// <summary>
        /// 加载列表
        /// </summary>
        /// <param name="list"></param>
        public void loadList(IList list)
        {
            // Every element must be a ModelBase, since the foreach casts each one. A node's Tag
            // holds its list index as a string, so the first item gets "0" and callers can map a
            // selected node back to its list entry.
            treeView.Nodes.Clear();
            int i = 0;
            foreach (ModelBase obj in list)
            {
                treeView.Nodes.Add(new TreeNode(obj.getText()) { 
                    Tag = (i++).ToString()
                });
            }
            txtSearch.Enabled = treeView.Nodes.Count > 0;
        }

        public string loadDir(string dirPath, List<String> ignoreExtList)
        {
            treeView.Nodes.Clear();
            if (!Directory.Exists(dirPath))
            {
                return "dir not exist:" + dirPath;
            }
            // Clear leaves the tree empty, so TopNode is null here and loadNode adds the directory
            // as the single root node, which Nodes[0] then expands.
            loadNode(treeView.TopNode, new DirectoryInfo(dirPath), ignoreExtList);
            treeView.Nodes[0].Expand();
            txtSearch.Enabled = treeView.Nodes.Count > 0;
            return String.Empty;
        }

        /// <summary>
        /// Adds dirInfo under parent, or at top level when parent is null, keyed by full path with
        /// the short name as text. It then adds its files and recurses into subdirectories, so
        /// files come before folders at each level. A file is skipped when its Extension, which
        /// keeps the leading dot and its case, is in ignoreExtList.
        /// </summary>
        private void loadNode(TreeNode parent, DirectoryInfo dirInfo, List<String> ignoreExtList)
        {

            TreeNode tn = (parent == null ? treeView.Nodes.Add(dirInfo.FullName, dirInfo.Name) : parent.Nodes.Add(dirInfo.FullName, dirInfo.Name));
            foreach (System.IO.FileInfo fInfo in dirInfo.GetFiles())
            {
                if (!ignoreExtList.Contains(fInfo.Extension))
                {
                    tn.Nodes.Add(fInfo.FullName, fInfo.Name);
                }

            }
            foreach (System.IO.DirectoryInfo dInfo in dirInfo.GetDirectories())
            {
                loadNode(tn, dInfo, ignoreExtList);
            }
        }

        
        /// <summary>
        /// 文本内容改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // An empty tree turns the box off again, matching what the load methods do.
            if (treeView.Nodes.Count == 0)
            {
                txt.Enabled = false;
                return;
            }
            // Skips searching while the box shows the prompt text set in InitializeComponent; this
            // compare ignores case.
            if (txt.Text.Equals("搜索当前列表.....", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // With no match, findNodeByText returns null, which clears the selection. An empty box
            // selects the first top-level node, because every string contains the empty string.
            treeView.SelectedNode = findNodeByText(treeView.Nodes, txtSearch.Text);
        }

        /// <summary>
        /// 文本匹配查询
        /// </summary>
        /// <param name="treeNodeCollection"></param>
        /// <param name="searchContent"></param>
        /// <returns></returns>
        private TreeNode findNodeByText(TreeNodeCollection treeNodeCollection, string searchContent)
        {
            // Pre-order depth-first: a node is tested before its children, and its children before
            // later siblings. So with a root "data" holding "a.bin", a search for "a" returns the
            // root. The Contains test is case-sensitive, and a matching node's children are not
            // searched.
            foreach (TreeNode tNode in treeNodeCollection)
            {
                if (tNode.Text.Contains(searchContent))
                {
                    return tNode;
                }
                else if (tNode.Nodes.Count > 0)
                {
                    TreeNode curNode = findNodeByText(tNode.Nodes, searchContent);
                    if (curNode != null)
                    {
                        return curNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 文本点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_Click(object sender, EventArgs e)
        {
            // Clears the prompt on click so the user types into an empty box; this compare is
            // case-sensitive.
            if (txtSearch.Text.Equals("搜索当前列表....."))
            {
                txtSearch.Text = "";
            }
        }

        private IContainer components;

        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.TreeView treeView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the search box above the tree. The tree is anchored on all four sides so it grows
        /// with the control, while the box only stretches sideways. The box starts disabled until a
        /// load method fills the tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Enabled = false;
            this.txtSearch.ImeMode = System.Windows.Forms.ImeMode.HangulFull;
            this.txtSearch.Location = new System.Drawing.Point(3, 3);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(150, 21);
            this.txtSearch.TabIndex = 4;
            this.txtSearch.Text = "搜索当前列表.....";
            this.txtSearch.Click += new System.EventHandler(this.txtSearch_Click);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.Location = new System.Drawing.Point(3, 30);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(150, 370);
            this.treeView.TabIndex = 5;
            // 
            // SearchTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.txtSearch);
            this.Name = "SearchTree";
            this.Size = new System.Drawing.Size(156, 403);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
 
    }
}
