namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 名称(NAM)表中的一条文字
    /// </summary>
    public class XlsNam : ModelBase
    {
        public int CurrentLength { get; set; }
        public int MaxLength { get; set; }
        public long Offset { get; set; }
        public string Text { get; set; }

        public override string getText()
        {
            return Text;
        }
    }
}
