namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 人类武器
    /// </summary>
    public class XlsNingenBuki : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int Male { get; set; }
        public int Female { get; set; }
        public int Animal { get; set; }
        public int Attack { get; set; }
        public int Attribute { get; set; }
        public int AnimeId { get; set; }
        public int Range { get; set; }
        public int Unknown { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
