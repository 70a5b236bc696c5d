namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 战斗文字表现和动作的关系
    /// </summary>
    public class XlsBattleAnimeList : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int NameOffAddr { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
