namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 战车武器
    /// </summary>
    public class XlsCarWepon : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int RemodelCost { get; set; }
        public int Weight { get; set; }
        public int InitDefen { get; set; }
        public int MaxDefen { get; set; }
        public int InitAttack { get; set; }
        public int AttAttribute { get; set; }
        public int AttAnime { get; set; }
        public int AttRange { get; set; }
        public string AttRangeName { get; set; }
        public int InitBombNum { get; set; }
        public int Unknown1 { get; set; }
        public int Unknown2 { get; set; }
        public int MaxBombNum { get; set; }
        public int Unknown3 { get; set; }
        public int RemodelWeight { get; set; }
        public int MaxAttack { get; set; }
        public int Apperence { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
