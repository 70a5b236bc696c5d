namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 物品
    /// </summary>
    public class XlsItemList : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int DataId { get; set; }
        public int NameOffsetAddr { get; set; }
        public int TypeId { get; set; }
        public int Cost { get; set; }
        public bool StarRandom { get; set; }
        public string StarGet { get; set; }
        public bool IsDlc { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
