namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 战斗动作
    /// </summary>
    public class XlsBattleActData : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int NameOffAddr { get; set; }
        public int ActionCode { get; set; }
        public int Unknown1 { get; set; }
        public int AnimeId { get; set; }
        public int WordsOffAdr { get; set; }
        public string Words { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
