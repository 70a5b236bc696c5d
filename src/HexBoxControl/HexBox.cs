/*
 * Draws a scrollable hex dump as a Windows Forms control: each row shows an address, 16 bytes in
 * hex and a character column, with a header row above and scroll bars painted by hand on the right
 * and bottom edges. Init measures the monospaced font and fixes every column position. OnPaint
 * then draws the rows, the header and the bars, and the bar rectangles it stores are what the
 * mouse handlers hit-test. Mouse, wheel and drag input change TopLineStartIndex, LeftOffset and
 * the selection indexes through clamping setters that call Invalidate. A designer verb sizes the
 * control to the full canvas width.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace HexBoxControl
{
    /// <summary>
    /// Hex数据查看器
    /// </summary>
    [Designer(typeof(HexBoxDesigner))]
    public class HexBox : Control
    {
        #region   Hex数据字符编码及码表
        
        /// <summary>
        /// Any value other than 1 makes DrawHex turn each byte straight into a char; 1 switches it
        /// to codeTable lookups on byte pairs, and DrawHead titles the character column by this
        /// value.
        /// </summary>
        int codeTableType = 0;//0表示系统编码，1表示用户自定义码表

        public int CodeTableType
        {
            get { return codeTableType; }
            set { codeTableType = value; }
        }

        /// <summary>
        /// Maps a 16-bit value built from two adjacent bytes to the text shown for them; it is read
        /// only when CodeTableType is 1, and a null table leaves the character column empty.
        /// </summary>
        Dictionary<int, string> codeTable = null;

        public Dictionary<int, string> CodeTable
        {
            get { return codeTable; }
            set { codeTable = value; }
        }

        /// <summary>
        /// Chooses the byte order of the codeTable key: false puts the earlier byte in the high
        /// half, true puts it in the low half.
        /// </summary>
        bool reverseCode;

        public bool ReverseCode
        {
            get { return reverseCode; }
            set { reverseCode = value; }
        }
        
        #endregion

        #region  属性字段

        byte[] _ByteData;                         //数据源
        private Color _ScrollHighColor = Color.LightGray;//滚动条滑块高亮时颜色
        private Color _ScrollForeColor = Color.Gray;//滚动条前景色
        private Color _ScrollBackColor = Color.Wheat;//滚动条背景色
        private Color _AddrColor = Color.Blue;//地址列颜色
        private Color _HeadColor = Color.Green;//Hex头部颜色
        private Color _HeadLineColor = Color.Orange;//Hex头部分割线颜色
        private Color _HexForeColor = Color.Black;//Hex普通数据颜色
        private Color _HexHighForeColor = Color.White;//Hex高亮数据前景色
        private Color _HexHighBackColor = Color.Blue;//Hex高亮数据背景色        
        private Color _HexSelectedForeColor = Color.DarkCyan;//Hex选中数据前景色
        private Color _HexSelectedBackColor = Color.LightGray; //Hex选中数据背景色
        private Color _ASCIIForeColor = Color.Black;//ASCII普通数据颜色
        private Color _ASCIIHighForeColor = Color.White;//ASCII高亮数据前景色
        private Color _ASCIIHighBackColor = Color.Blue;//ASCII高亮数据背景色        
        private Color _ASCIISelectedForeColor = Color.DarkCyan;//ASCII选中数据前景色
        private Color _ASCIISelectedBackColor = Color.LightGray; //ASCII选中数据背景色
        /// <summary>
        /// _SelectedDataIndex is the single highlighted byte and also the anchor of a mouse drag;
        /// the selection range is inclusive at both ends and is painted in DrawHex.
        /// </summary>
        int _SelectionStartIndex;                            //选中数据开始索引
        int _SelectionEndIndex;                            //选中数据结束索引
        int _SelectedDataIndex;                           //选中数据索引
        /// <summary>
        /// Added to each row's offset only for the address text; it never changes which byte is
        /// read.
        /// </summary>
        int _StartAddr;                                  //起始地址
        /// <summary>
        /// Thickness of both painted scroll bars in pixels; it also shortens the header line and
        /// the horizontal bar so they stop at the vertical bar.
        /// </summary>
        int _ScrollWidth = 5;                            //滚动条的宽度
        /// <summary>
        /// Index of the first data row drawn below the header, counted in 16-byte rows.
        /// </summary>
        int _TopLineStartIndex;                          //起始绘制行
        /// <summary>
        /// Horizontal shift of the whole canvas in pixels; both the setter and OnResize keep it at
        /// zero or below, so content only moves left.
        /// </summary>
        int _LeftOffset;                                 //画布水平位置

        #endregion

        #region 非开放属性字段

        /// <summary>
        /// Full width of the laid-out content in pixels, 79 character widths, computed by Init; the
        /// horizontal bar and BestWidth compare against it.
        /// </summary>
        protected int m_nCanvsWidth;                        //整个画布大小
        protected int m_nCharWidth;//字符宽度
        /// <summary>
        /// m_nLineCount is the number of 16-byte rows; m_nLinesForDraw is the number of rows that
        /// fit under the header, set by Init and OnResize.
        /// </summary>
        protected int m_nLineCount;//总行数
        protected int m_nLinesForDraw;//绘制区域可显示行数
        /// <summary>
        /// Vertical separators around the hex block; these x positions and the two arrays below are
        /// canvas coordinates, before LeftOffset is added.
        /// </summary>
        protected int m_nLeftLineOffset;//第一条竖线位置
        protected int m_nRightLineOffset;//第二条竖线位置
        /// <summary>
        /// One x position per column 0–15 for the hex text and one for the character text, filled
        /// by Init.
        /// </summary>
        protected int[] m_nArrHexLeftOffset;//16进制数据横向位置数组
        protected int[] m_nArrAscLeftOffset;//ASCII数据横向位置数组

        /// <summary>
        /// The hover flags only pick the thumb's highlight colour; the move flags mark a drag that
        /// starts on a bar in OnMouseDown and ends in OnMouseUp.
        /// </summary>
        protected bool m_bMouseOnVScrollTrack;   //鼠标是否在垂直滚动条区域
        protected bool m_bMouseOnHScrollTrack;   //鼠标是否在水平滚动条区域
        protected bool m_bMoveVScroll;   //垂直滚动条正在移动
        protected bool m_bMoveHScroll;   //水平滚动条正在移动
        protected bool m_bRunSelect;//正在选择数据
        /// <summary>
        /// Last pointer position from OnMouseMove; OnMouseDown, OnMouseWheel and
        /// GetSelectedDataIndex all hit-test with this value instead of their own event data.
        /// </summary>
        protected Point m_ptCurrent;            //当前鼠标位置

        /// <summary>
        /// Rebuilt in DrawVScroll and DrawHScroll on each paint, so the mouse handlers test against
        /// the layout of the last paint; before the first paint they are empty and match no point.
        /// </summary>
        Rectangle m_rectVScroll;                    //垂直滚动条区域
        Rectangle m_rectVScrollTrack;            //垂直滚动条滑块区域
        Rectangle m_rectHScroll;                    //水平滚动条区域 
        Rectangle m_rectHScrollTrack;            //水平滚动条滑块区域

        #endregion

        #region  开放属性

        [Description("需要显示的数据")]
        [Category("Customs")]
        public byte[] ByteData
        {
            get
            {
                return _ByteData;
            }
            set
            {
                // Assigning the same array instance returns early, so changes made inside that
                // array need an explicit Invalidate to show.
                if (value == _ByteData)
                {
                    return;
                }
                if (value != null)
                {
                    // Rounds up so a partial last row counts: 33 bytes give Ceiling(2.06) = 3
                    // rows. A null array leaves the previous count in place.
                    m_nLineCount = (int)Math.Ceiling(value.Length / 16d);//16字节一行                    
                }
                _ByteData = value;
                // A new data source resets the top line, the highlight and the selection to index 0,
                // so that old indexes cannot point past the new array.
                _TopLineStartIndex = 0;
                _SelectedDataIndex = 0;
                _SelectionStartIndex = 0;
                _SelectionEndIndex = 0;
                Invalidate();
            }
        }

        [Description("滚动条滑块高亮颜色")]
        [DefaultValue(typeof(Color), "LightGray")]
        [Category("Customs")]
        public Color ScrollHighColor
        {
            get { return this._ScrollHighColor; }
            // The colour setters only store the value; the new colour shows on the next repaint.
            set
            {
                this._ScrollHighColor = value;

            }
        }

        [Description("滚动条滑块默认颜色")]
        [DefaultValue(typeof(Color), "Gray")]
        [Category("Customs")]
        public Color ScrollForeColor
        {
            get { return this._ScrollForeColor; }
            set
            {
                this._ScrollForeColor = value;
                
            }
        }

        [Description("滚动条背景颜色")]
        [DefaultValue(typeof(Color), "Wheat")]
        [Category("Customs")]
        public Color ScrollBackColor
        {
            get { return this._ScrollBackColor; }
            set
            {
                this._ScrollBackColor = value;
              
            }
        }

        [Description("地址列颜色")]
        [DefaultValue(typeof(Color), "Blue")]
        [Category("Customs")]
        public Color AddrColor
        {
            get { return this._AddrColor; }
            set
            {
                this._AddrColor = value;
               
            }
        }

        [Description("行头颜色")]
        [DefaultValue(typeof(Color), "Green")]
        [Category("Customs")]
        public Color HeadColor
        {
            get { return this._HeadColor; }
            set
            {
                this._HeadColor = value;
              
            }
        }

        [Description("线条颜色")]
        [DefaultValue(typeof(Color), "Orange")]
        [Category("Customs")]
        public Color HeadLineColor
        {
            get { return this._HeadLineColor; }
            set
            {
                this._HeadLineColor = value;
               
            }
        }

        [Description("16进制前景颜色")]
        [DefaultValue(typeof(Color), "Black")]
        [Category("Customs")]
        public Color HexForeColor
        {
            get { return this._HexForeColor; }
            set
            {
                this._HexForeColor = value;
               
            }
        }

        [Description("16进制高亮数据前景颜色")]
        [DefaultValue(typeof(Color), "White")]
        [Category("Customs")]
        public Color HexHighForeColor
        {
            get { return this._HexHighForeColor; }
            set
            {
                this._HexHighForeColor = value;
                
            }
        }

        [Description("16进制高亮数据背景颜色")]
        [DefaultValue(typeof(Color), "Blue")]
        [Category("Customs")]
        public Color HexHighBackColor
        {
            get { return this._HexHighBackColor; }
            set
            {
                this._HexHighBackColor = value;
                
            }
        }


        [Description("16进制选中数据前景颜色")]
        [DefaultValue(typeof(Color), "DarkCyan")]
        [Category("Customs")]
        public Color HexSelectedForeColor
        {
            get { return this._HexSelectedForeColor; }
            set
            {
                this._HexSelectedForeColor = value;

            }
        }

        [Description("16进制选中数据背景颜色")]
        [DefaultValue(typeof(Color), "LightGray")]
        [Category("Customs")]
        public Color HexSelectedBackColor
        {
            get { return this._HexSelectedBackColor; }
            set
            {
                this._HexSelectedBackColor = value;

            }
        }


        [Description("ASCII前景颜色")]
        [DefaultValue(typeof(Color), "Black")]
        [Category("Customs")]
        public Color ASCIIForeColor
        {
            get { return this._ASCIIForeColor; }
            set
            {
                this._ASCIIForeColor = value;
               
            }
        }

        [Description("ASCII高亮数据前景颜色")]
        [DefaultValue(typeof(Color), "White")]
        [Category("Customs")]
        public Color ASCIIHighForeColor
        {
            get { return this._ASCIIHighForeColor; }
            set
            {
                this._ASCIIHighForeColor = value;
               
            }
        }

        [Description("ASCII高亮数据背景颜色")]
        [DefaultValue(typeof(Color), "Blue")]
        [Category("Customs")]
        public Color ASCIIHighBackColor
        {
            get { return this._ASCIIHighBackColor; }
            set
            {
                this._ASCIIHighBackColor = value;
             
            }
        }

        [Description("ASCII选中数据前景颜色")]
        [DefaultValue(typeof(Color), "DarkCyan")]
        [Category("Customs")]
        public Color ASCIISelectedForeColor
        {
            get { return this._ASCIISelectedForeColor; }
            set
            {
                this._ASCIISelectedForeColor = value;

            }
        }

        [Description("ASCII选中数据背景颜色")]
        [DefaultValue(typeof(Color), "LightGray")]
        [Category("Customs")]
        public Color ASCIISelectedBackColor
        {
            get { return this._ASCIISelectedBackColor; }
            set
            {
                this._ASCIISelectedBackColor = value;

            }
        }

        [Description("选中数据开始索引")]
        [Browsable(false)]
        [DefaultValue(0)]
        [Category("Customs")]
        public int SelectionStartIndex
        {
            get { return _SelectionStartIndex; }
            // DrawHex marks bytes with start ≤ index ≤ end, so a start above the end marks
            // nothing; OnMouseMove orders the pair before setting it. Each setter repaints only
            // when the value changes.
            set
            {
                if (_SelectionStartIndex == value)
                {
                    return;
                }
                _SelectionStartIndex = value;
                Invalidate();
            }
        }

        [Description("选中数据结束索引")]
        [Browsable(false)]
        [DefaultValue(0)]
        [Category("Customs")]
        public int SelectionEndIndex
        {
            get { return _SelectionEndIndex; }
            set
            {
                if (_SelectionEndIndex == value)
                {
                    return;
                }
                _SelectionEndIndex = value;
                Invalidate();
            }
        }

       
        [Description("选中高亮数据索引")]
        [Browsable(false)]
        [DefaultValue(0)]
        [Category("Customs")]
        public int SelectedDataIndex
        {
            get
            {
                return _SelectedDataIndex;
            }
            set
            {
                // Negative values and a null array are ignored; values past the end are clamped to
                // the last byte, so 25 on a 10-byte array becomes 9.
                if (value < 0)
                {
                    return;
                }
                if (_ByteData == null)
                {
                    return;
                }
                if (value >= _ByteData.Length)
                {
                    value = _ByteData.Length - 1;
                }
                if (_SelectedDataIndex == value)
                {
                    return;
                }
                _SelectedDataIndex = value;
                Invalidate();
            }
        }

        [Description("起始地址")]
        [DefaultValue(0)]
        [Category("Customs")]
        public int StartAddr
        {
            get
            {
                return _StartAddr;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                // Rounds down to a row boundary so addresses stay in step with the 16 columns:
                // 0x1234 becomes 0x1230.
                _StartAddr = value - value % 16;//必须为16的倍数
                Invalidate();
            }
        }

        [Description("滚动条的宽度")]
        [DefaultValue(5)]
        [Category("Customs")]
        public int ScrollWidth
        {
            get
            {
                return _ScrollWidth;
            }
            set
            {
                // Stores the width only; the bar rectangles are rebuilt from it on the next paint.
                _ScrollWidth = value;
            }
        }

        [Description("起始绘制行索引")]
        [Browsable(false)]
        [Category("Customs")]
        public int TopLineStartIndex
        {
            get
            {
                return _TopLineStartIndex;
            }
            set
            {
                // Clamps to 0 … m_nLineCount − m_nLinesForDraw + 1. The lower bound is applied
                // last, so when all rows fit and the upper bound is negative the result is 0. With
                // 100 rows and 20 visible rows the largest value is 81.
                _TopLineStartIndex = value;//以行的16进制为单位
                if (_TopLineStartIndex > m_nLineCount - m_nLinesForDraw + 1)
                {
                    _TopLineStartIndex = m_nLineCount - m_nLinesForDraw + 1;
                }
                if (_TopLineStartIndex < 0)
                {
                    _TopLineStartIndex = 0;
                }
                Invalidate();
            }
        }

        [Description("画布水平位置偏移量")]
        [Browsable(false)]
        [DefaultValue(0)]
        [Category("Customs")]
        public int LeftOffset
        {
            get
            {
                return _LeftOffset;
            }
            set
            {
                // Clamps to m_rectHScroll.Width − m_nCanvsWidth … 0, keeping the canvas's right
                // edge at or beyond the bar's end and its left edge at or left of x = 0. A
                // 495-pixel bar and a 632-pixel canvas give −137 … 0; a canvas narrower than the
                // bar ends at 0 because the upper check runs last.
                _LeftOffset = value;
                if (_LeftOffset < m_rectHScroll.Width - m_nCanvsWidth)//防止滚出底
                {
                    _LeftOffset = m_rectHScroll.Width - m_nCanvsWidth;
                }

                if (_LeftOffset > 0)//防止滚出边界
                {
                    _LeftOffset = 0;
                }
                Invalidate();
            }
        }

        #endregion

        #region  构造函数

        public HexBox()
        {
            // User painting with double buffering inside WM_PAINT only; ResizeRedraw repaints the
            // whole control on each size change.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);  // 调整大小时重绘 
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);// 禁止擦除背景.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);// 双缓冲
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Set before Width because the Font setter runs Init, which computes m_nCanvsWidth; if
            // characters measure 8 pixels this gives 79 × 8 + 5 = 637 pixels wide and 393 high.
            this.Font = new Font("Courier New", 10);
            this.BackColor = Color.White;
            this.Width = m_nCanvsWidth + _ScrollWidth;
            this.Height = (int)(this.Width * 0.618);
        }

        #endregion

        #region 事件处理
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Compares a narrow and a wide glyph; differing widths mean a proportional font,
                // and the exception is thrown before base.Font changes, so the old font stays.
                // Init then rebuilds every column position for the new font.
                if (TextRenderer.MeasureText("i",value).Width != TextRenderer.MeasureText("W",value).Width)
                {
                    throw new ArgumentException("字体必须为等宽字体");
                }
                base.Font = value;
                Init();
            }
        }

        protected override void  OnResize(EventArgs e)
        {
            int n=m_nLinesForDraw;
            // Recomputes the visible row count, one row going to the header: a 200-pixel height
            // with 16-pixel lines gives Ceiling(12.5) − 1 = 12. When k rows are gained, the top
            // row moves up by k so the extra space fills with earlier rows, stopping at 0.
            m_nLinesForDraw = (int)Math.Ceiling((double)Height / Font.Height) - 1;//可绘制行数
            if (m_nLinesForDraw - n > 0)
            {
                _TopLineStartIndex -= m_nLinesForDraw - n; ;
            }
            if (_TopLineStartIndex < 0)
            {
                _TopLineStartIndex = 0;
            }

            // If the visible width less the vertical bar now reaches past the canvas's right edge,
            // the offset is pulled so the right edges meet, capped at 0. Width 500, bar 5, canvas
            // 632, offset −200: 695 ≥ 632, so the offset becomes 495 − 632 = −137.
            if (Width - _ScrollWidth - _LeftOffset >= m_nCanvsWidth)
            {
                _LeftOffset= Width - _ScrollWidth - m_nCanvsWidth;
                if (_LeftOffset > 0)
                {
                    _LeftOffset = 0;
                }
            }
            base.OnResize(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The hover highlight stays on while a drag runs even if the pointer leaves the thumb;
            // Invalidate runs only when a flag actually flips, so plain movement causes no
            // repaint.
            m_ptCurrent = e.Location;
            //1.判断鼠标是否在滚动条滑块上 
            if (m_rectVScrollTrack.Contains(m_ptCurrent) || m_bMoveVScroll)
            {
                if (!m_bMouseOnVScrollTrack)
                {
                    m_bMouseOnVScrollTrack = true;
                    this.Invalidate();
                }
            }
            else if (m_bMouseOnVScrollTrack)
            {
                m_bMouseOnVScrollTrack = false;
                this.Invalidate();
            }
            if (m_rectHScrollTrack.Contains(m_ptCurrent) || m_bMoveHScroll)
            {
                if (!m_bMouseOnHScrollTrack)
                {
                    m_bMouseOnHScrollTrack = true;
                    this.Invalidate();
                }
            }
            else if (m_bMouseOnHScrollTrack)
            {
                m_bMouseOnHScrollTrack = false;
                this.Invalidate();
            }

            // A bar drag takes priority over selection. A selection drag stretches the range
            // between the anchor set on mouse down and the byte under the pointer, ordered low to
            // high, and ignores positions that hit no byte.
            if (m_bMoveVScroll)//正在移动垂直滚动条
            {
                SetVScrollPos(m_ptCurrent.Y);
            }
            else if (m_bMoveHScroll)//正在移动水平滚动条
            {
                SetHScrollPos(m_ptCurrent.X);
            }else if (m_bRunSelect)
            {
                int nIndex=this.GetSelectedDataIndex();
                if (nIndex != -1)
                {
                    if (nIndex < _SelectedDataIndex)
                    {
                        SelectionEndIndex = _SelectedDataIndex;
                        SelectionStartIndex = nIndex;
                    }
                    else
                    {
                        SelectionStartIndex = _SelectedDataIndex;
                        SelectionEndIndex = nIndex;
                    }
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            if (e.Button == MouseButtons.Left)
            {
                // Hit-tests with m_ptCurrent from the last move. A press on a bar jumps the thumb
                // so its centre sits under the pointer and starts a drag; a press on a byte
                // highlights it, collapses the selection onto it and starts a selection drag.
                if (m_rectVScroll.Contains(m_ptCurrent))//垂直滚动
                {
                    SetVScrollPos(m_ptCurrent.Y);
                    m_bMoveVScroll = true;
                }
                else if (m_rectHScroll.Contains(m_ptCurrent))//水平滚动
                {
                    SetHScrollPos(m_ptCurrent.X);
                    m_bMoveHScroll = true;
                }
                else
                {
                    int nIndex=GetSelectedDataIndex();
                    if (nIndex != -1)
                    {
                       SelectedDataIndex=nIndex;
                       SelectionEndIndex = SelectionStartIndex = nIndex;
                       m_bRunSelect = true;
                    }
                    
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release ends every drag and clears both hover highlights.
            m_bMoveVScroll = false;
            m_bMoveHScroll = false;
            m_bMouseOnHScrollTrack = false;
            m_bMouseOnVScrollTrack = false;
            m_bRunSelect = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            m_bMouseOnHScrollTrack = false;
            m_bMouseOnVScrollTrack = false;            
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Over the horizontal bar each notch shifts the canvas 10 pixels, wheel-forward moving
            // it toward offset 0; elsewhere forward scrolls up 3 rows and backward down 3. The
            // setters clamp the result.
            if (m_rectHScroll.Contains(m_ptCurrent))
            {
                LeftOffset += e.Delta > 0 ? 10 : -10;
            }
            else
            {
                TopLineStartIndex += e.Delta > 0 ? -3 : +3;               
            }
            base.OnMouseWheel(e);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // Rows go first, then the header, separator lines and bars on top; drawing the bars
            // also refreshes the rectangles the mouse handlers hit-test. Only the row drawing
            // needs data.
            Graphics g = e.Graphics;
            if (_ByteData != null)
            {
                DrawHex(g);
            }
            DrawHead(g);
            DrawVScroll(g);
            DrawHScroll(g);
            base.OnPaint(e);
        }
        #endregion

        #region 保护方法
        protected virtual void Init()
        {
            if (Font != null)
            {
                // Divides the width of a long run by its length so any fixed padding MeasureText
                // adds is spread thin, leaving a per-character width.
                string str="BBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB";
                // Height less the bottom bar, divided by the line height and rounded up, minus the
                // header row.
                m_nLinesForDraw = (int)Math.Ceiling((double)(Height - _ScrollWidth) / Font.Height) - 1;//可绘制行数
                m_nCharWidth = TextRenderer.MeasureText(str, Font).Width / str.Length;
                // Layout in character widths: 10 for the address column, 51 more to the second
                // separator, 18 after it, 79 in all.
                m_nLeftLineOffset = m_nCharWidth * 10;
                m_nRightLineOffset = m_nCharWidth * 51 + m_nLeftLineOffset;

                m_nCanvsWidth = m_nRightLineOffset + 18 * m_nCharWidth;                
            }
            m_nArrHexLeftOffset = new int[16];
            m_nArrAscLeftOffset = new int[16];
            for (int i = 0; i < 16; i++)
            {
                // Hex column i starts one character past the left line, three characters per byte,
                // with one extra character of gap from column 8 on: with 8-pixel characters
                // columns 0, 7, 8 and 15 start at 88, 256, 288 and 456. Character columns take one
                // width each after the right line, 496 … 616.
                m_nArrHexLeftOffset[i] = m_nLeftLineOffset + m_nCharWidth + (i * m_nCharWidth * 3 + (i > 7 ? m_nCharWidth : 0));
                m_nArrAscLeftOffset[i] = m_nRightLineOffset + m_nCharWidth + i * m_nCharWidth;
            }
        }

        protected virtual void DrawHead(Graphics g)
        {
            //绘制头部
            TextRenderer.DrawText(g, "偏移地址", Font, new Point(_LeftOffset, 0), _HeadColor);
            for (int i = 0; i < 16; i++)
            {
                // Column labels 00 … 0F sit above each hex column and shift with LeftOffset like
                // the rows.
                TextRenderer.DrawText(g, i.ToString("X").PadLeft(2, '0'), Font, new Point(m_nArrHexLeftOffset[i] + _LeftOffset, 0), _HeadColor);
            }
            TextRenderer.DrawText(g, codeTableType == 0 ? "系统编码" : string.Format("用户码表{0}",reverseCode?"(翻转)":""), Font, new Point(m_nRightLineOffset + m_nCharWidth + _LeftOffset, 0), _HeadColor);
            using (Pen p = new Pen(_HeadLineColor))
            {
                // The two vertical separators span the full height; the line under the header
                // stops at the vertical bar and is not shifted by LeftOffset.
                g.DrawLine(p, m_nLeftLineOffset + _LeftOffset, 0, m_nLeftLineOffset + _LeftOffset, Height);
                g.DrawLine(p, m_nRightLineOffset + _LeftOffset, 0, m_nRightLineOffset + _LeftOffset, Height);

                g.DrawLine(p, 0, Font.Height, Width - _ScrollWidth - 1, Font.Height); 
            }

        }

        protected virtual void DrawHex(Graphics g)
        {
            // Draws rows from the top row up to the visible count or the end of data; row r lands
            // at y = (r − top + 1) × line height because the first screen row is the header.
            int nEnd = this._TopLineStartIndex + m_nLinesForDraw; //绘制结束行
            if (nEnd > m_nLineCount)
            {
                nEnd = m_nLineCount;
            }

            for (int i = _TopLineStartIndex; i < nEnd; i++)//绘制每一行
            {
                // With StartAddr 0x1230 the row at index 2 shows 00001250.
                string str = ((_StartAddr + i * 16).ToString("X").PadLeft(8, '0')) + "  ";
                TextRenderer.DrawText(g, str, Font, new Point(_LeftOffset, (i - _TopLineStartIndex + 1) * Font.Height), _AddrColor);
                int nIndex = i * 16;//数据索引
                for (int j = 0; j < 16; j++)//每一行的数据
                {
                    Color c1 = _HexForeColor;
                    Color c2 = Color.Transparent;
                    Color c3 = _ASCIIForeColor;
                    Color c4 = Color.Transparent;

                    // The highlighted byte takes priority over the selection colours.
                    if (nIndex == _SelectedDataIndex)//高亮
                    {
                        c1 = _HexHighForeColor;
                        c2 = _HexHighBackColor;
                        c3 =_ASCIIHighForeColor;
                        c4 = _ASCIIHighBackColor;
                    }
                    else if (nIndex >= _SelectionStartIndex && nIndex <= _SelectionEndIndex)//选中
                    {
                        c1 = _HexSelectedForeColor;
                        c2 = _HexSelectedBackColor;
                        c3  = _ASCIISelectedForeColor;
                        c4 = _ASCIISelectedBackColor;
                    }
                  
                    // Under Mono TextRenderer leaves the back colour unpainted, so it is filled first.
                    using (SolidBrush b = new SolidBrush(c2))
                    {
                        g.FillRectangle(b, m_nArrHexLeftOffset[j] + this._LeftOffset, (i - _TopLineStartIndex + 1) * Font.Height, m_nCharWidth * 2, Font.Height);
                    }
                    TextRenderer.DrawText(g, _ByteData[nIndex].ToString("X").PadLeft(2, '0'), Font, new Point(m_nArrHexLeftOffset[j] + this._LeftOffset, (i - _TopLineStartIndex + 1) * Font.Height), c1, c2);
                    //绘制字符 
                    string c = "";
                    // In code-table mode only odd columns get text: the byte and the one before it
                    // form a key, so bytes B0 A1 give 0xB0A1, or 0xA1B0 with ReverseCode. Missing
                    // keys show '.', and even columns stay empty. Because j is odd, nIndex − 1 is
                    // always in the same row.
                    if (codeTableType == 1)
                    {
                        if (this.codeTable != null)
                        {
                            if (j % 2 == 1)
                            {
                                int n = !reverseCode ? _ByteData[nIndex] + _ByteData[nIndex - 1] * 256 : _ByteData[nIndex] * 256 + _ByteData[nIndex - 1];
                                c = codeTable.ContainsKey(n) ? codeTable[n] : ".";
                            }
                        }
                    }
                    else
                    {
                        // Otherwise each byte becomes the char with the same code, 0 through 255,
                        // and a zero byte shows as '.'.
                        c = ((char)(_ByteData[nIndex] != 0x00 ? _ByteData[nIndex] : 0x2E)).ToString();
                    }

                    using (SolidBrush b = new SolidBrush(c4))
                    {
                        g.FillRectangle(b, m_nArrAscLeftOffset[j] + this._LeftOffset, (i - _TopLineStartIndex + 1) * Font.Height, m_nCharWidth, Font.Height);
                    }
                    TextRenderer.DrawText(g, c, Font, new Point(m_nArrAscLeftOffset[j] + this._LeftOffset, (i - _TopLineStartIndex + 1) * Font.Height), c3, c4);
                    nIndex++;
                    // Only the final row can be partial, so reaching the array's end finishes all
                    // drawing.
                    if (nIndex == _ByteData.Length)
                    {
                        return;
                    }
                }

            }
        }

        protected virtual void DrawVScroll(Graphics g)
        {
            using (SolidBrush b = new SolidBrush(this._ScrollBackColor))
            {
                // Without data only the track background is painted.
                m_rectVScroll = new Rectangle(Width - _ScrollWidth, 0, _ScrollWidth, Height);
                g.FillRectangle(b, m_rectVScroll);
                if (_ByteData == null)
                {
                    return;
                }
                m_rectVScrollTrack = new Rectangle(m_rectVScroll.Left, 0, _ScrollWidth, 10); //10为滑块默认高度，防止滑块消失
                // Thumb top is the share of rows above the view: height 200 with top row 40 of 100
                // gives y = 80. Its height is the visible share less one row: 12 visible rows give
                // Ceiling(200 × 11 / 100) = 22. A thumb taller than the track, when all rows fit,
                // gets height 0 and is not seen.
                m_rectVScrollTrack.Y = (int)(m_rectVScroll.Height * (_TopLineStartIndex / (double)m_nLineCount));
                m_rectVScrollTrack.Height = (int)Math.Ceiling(m_rectVScroll.Height * ((m_nLinesForDraw - 1) / (double)m_nLineCount));
                if (m_rectVScrollTrack.Height > m_rectVScroll.Height)
                {
                    m_rectVScrollTrack.Height = 0;
                }
                b.Color = m_bMouseOnVScrollTrack ? _ScrollHighColor : _ScrollForeColor;
                g.FillRectangle(b, m_rectVScrollTrack);
            }
        }

        protected virtual void DrawHScroll(Graphics g)
        {
            // The horizontal track spans the bottom edge up to the vertical bar. Thumb x and width
            // are the hidden-left and visible shares of the canvas: bar 495, canvas 632, offset
            // −137 give x = 107 and width Ceiling(387.7) = 388, ending at the bar's end. A thumb
            // as wide as the track gets width 0.
            m_rectHScroll = new Rectangle(0, Height - _ScrollWidth, Width - _ScrollWidth, _ScrollWidth);
            m_rectHScrollTrack = new Rectangle(0, m_rectHScroll.Top, 10, _ScrollWidth); 
            m_rectHScrollTrack.X = (int)(m_rectHScroll.Width * (-_LeftOffset / (double)m_nCanvsWidth));
            m_rectHScrollTrack.Width = (int)Math.Ceiling((double)m_rectHScroll.Width / m_nCanvsWidth * m_rectHScroll.Width);
            if (m_rectHScrollTrack.Width >= m_rectHScroll.Width)
            {
                m_rectHScrollTrack.Width = 0;
            }
            using (SolidBrush b = new SolidBrush(_ScrollBackColor))
            {
                g.FillRectangle(b, m_rectHScroll);
                b.Color = m_bMouseOnHScrollTrack ? _ScrollHighColor : _ScrollForeColor;
                g.FillRectangle(b, m_rectHScrollTrack);
            }
        }

        //设置垂直滚动条滑块位置
        protected virtual void SetVScrollPos(int y)
        {
            // Inverts the thumb formula from DrawVScroll with the thumb centred on the pointer: y
            // 100, thumb 22, 100 rows and a 200-pixel track give n = 89 and row 44; the setter
            // clamps the result.
            int n = y - m_rectVScrollTrack.Height / 2;//计算当前Top=(this._TopLineStartIndex/this.m_nLineCount)*this.m_rectVScroll.Height
            TopLineStartIndex = (int)(m_nLineCount * (n / (double)m_rectVScroll.Height));
        }

        //设置水平滚动条滑块位置
        protected virtual void SetHScrollPos(int x)
        {
            // Same inversion for the horizontal thumb: x 300, thumb 388, canvas 632 and bar 495
            // give n = 106 and LeftOffset −135.
            int n = x - m_rectHScrollTrack.Width / 2;
            LeftOffset = -(int)(m_nCanvsWidth * (n / (double)m_rectHScroll.Width));
        }

        //此方法获得当前鼠标位置的具体数据索引
        protected virtual int GetSelectedDataIndex()
        {
            // The mouse X value is moved onto canvas coordinates using the horizontal scroll
            // offset: the canvas is drawn at X + LeftOffset, so the offset is taken back off.
            Point pt = new Point(m_ptCurrent.X - _LeftOffset, m_ptCurrent.Y);         
            // Returns the byte under m_ptCurrent, or −1 without data or past the last byte.
            if (_ByteData == null)
            {
                return -1;
            }

            int nHeadIndex = 0;//行头比如0,1,2....F即最终获得行数据所在的列
            int nRow = 0;//行数
            bool bFind = false;
            // Subtracting one skips the header; integer division rounds toward zero, so any y
            // above the first data row, even a negative one during a drag, becomes row 0 after the
            // clamp below.
            nRow = pt.Y / Font.Height - 1;//很明显如果pt.Y<Font.Height都为首行，首行为表头
            // The edge branches map gaps to the nearest column: the strip after a separator before
            // column 1 gives column 0, and a point past column 15's start in either block gives
            // 15. Otherwise the scan takes the last column starting left of x, so x between hex
            // columns 7 and 8 gives 7. The address column also scans to column 0.
            if (pt.X > m_nLeftLineOffset && pt.X < m_nArrHexLeftOffset[1])//在Hex区域开头按下，默认使用第一个
            {
                bFind = true;
            }
            else if (pt.X > m_nRightLineOffset && pt.X < m_nArrAscLeftOffset[1])//在ASCII区域按下，默认使用第一个
            {
                bFind = true;
            }
            else if (pt.X > m_nArrHexLeftOffset[15] && pt.X < m_nRightLineOffset)//在Hex区域按下，默认使用最后一个
            {
                nHeadIndex = 15;
                bFind = true;

            }
            else if (pt.X > m_nArrAscLeftOffset[15])//在ASCII区域按下，默认使用最后一个
            {
                nHeadIndex = 15;
                bFind = true;

            }
            else
            {
                for (int i = 1; i < m_nArrHexLeftOffset.Length; i++)
                {
                    if (m_nArrHexLeftOffset[i] >= pt.X)//无等号
                    {
                        nHeadIndex = i - 1;
                        bFind = true;
                        break;
                    }
                }
                if (!bFind)
                {
                    for (int i = 1; i < m_nArrAscLeftOffset.Length; i++)
                    {
                        if (m_nArrAscLeftOffset[i] >= pt.X)//无等号
                        {
                            nHeadIndex = i - 1;
                            bFind = true;
                            break;
                        }
                    }
                }
            }
            if (!bFind)
            {
               
                return -1;
            }

            // Rows past the visible area clamp to the last visible row, so dragging below the
            // control keeps extending the selection along the bottom row.
            if (nRow > m_nLinesForDraw - 1)//移动倒底或移动到边界
            {
                nRow = m_nLinesForDraw - 1;
            }
            else if (nRow < 0)
            {
                nRow = 0;
            }

            // With top row 40, screen row 3 and column 5 the index is 43 × 16 + 5 = 693; a spot
            // past the end of a short last row gives −1.
            int nIndex = (this._TopLineStartIndex + nRow) * 16 + nHeadIndex;
            if (nIndex < _ByteData.Length)
            {
                return nIndex;
            }

            return -1;
        }
        #endregion

        #region    公有方法
        public virtual void BestWidth()
        {
            // The horizontal track then equals the canvas width, so its thumb is hidden.
            Width = m_nCanvsWidth + _ScrollWidth;
        }
        #endregion

    }

    /// <summary>
    /// Design-time support that adds a BestWidth verb to the control's designer menu.
    /// </summary>
    class HexBoxDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The ampersand marks the verb's access key.
                DesignerVerb verb = new DesignerVerb("&BestWidth", new EventHandler(OnBestWidth));
                return new DesignerVerbCollection(new DesignerVerb[] { verb });
            }
        }

        private void OnBestWidth(object sender, EventArgs e)
        {
            HexBox c=(HexBox)this.Control;

            // The protected field is not reachable from this class, so it is read by reflection;
            // Width is then set through its property descriptor so the change passes through the
            // designer's property system instead of a direct assignment.
            int v = (int)typeof(HexBox).GetField("m_nCanvsWidth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(c);
            v += c.ScrollWidth;
            TypeDescriptor.GetProperties(c.GetType())["Width"].SetValue(c, v);
        }
    }


}
