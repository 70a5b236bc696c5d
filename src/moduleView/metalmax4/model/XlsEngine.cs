namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 引擎
    /// </summary>
    public class XlsEngine : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int RemodelCost { get; set; }
        public int Weight { get; set; }
        public int InitDefen { get; set; }
        public int MaxDefen { get; set; }
        public int LoadPower { get; set; }
        public int UpdateLimit { get; set; }
        public string UpdateDesc { get; set; }
        public int Generation { get; set; }
        public int Ability { get; set; }
        public string AbilityName { get; set; }
        public int Unknown { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
