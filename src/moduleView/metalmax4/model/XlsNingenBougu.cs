namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 人类防具
    /// </summary>
    public class XlsNingenBougu : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public int Male { get; set; }
        public int Female { get; set; }
        public int Animal { get; set; }
        public int Unknown1 { get; set; }
        public int Attack { get; set; }
        public int Defence { get; set; }
        public int Speed { get; set; }
        public int Man { get; set; }
        public int Unknown2 { get; set; }
        public int FireR { get; set; }
        public int LaserR { get; set; }
        public int ElectriR { get; set; }
        public int SoundR { get; set; }
        public int GasR { get; set; }
        public int IceR { get; set; }
        public int Unknown3 { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
