namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// C装置
    /// </summary>
    public class XlsCUnit : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int RemodelCost { get; set; }
        public int Weight { get; set; }
        public int InitDefen { get; set; }
        public int MaxDefen { get; set; }
        public int InitHitRate { get; set; }
        public int InitParryRate { get; set; }
        public int MaxHitRate { get; set; }
        public int MaxParryRate { get; set; }
        public int InitAbilityNum { get; set; }
        public int Ability1 { get; set; }
        public int Ability2 { get; set; }
        public int Ability3 { get; set; }
        public string AbilityName { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
