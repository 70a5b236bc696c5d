namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 未知结构的数据块
    /// </summary>
    public class XlsArr : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int BlockLen { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
