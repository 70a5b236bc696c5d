namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 车辆底盘
    /// </summary>
    public class XlsChassis : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int Hole1 { get; set; }
        public string Hole1Remark { get; set; }
        public int Hole2 { get; set; }
        public string Hole2Remark { get; set; }
        public int Hole3 { get; set; }
        public string Hole3Remark { get; set; }
        public int Hole4 { get; set; }
        public string Hole4Remark { get; set; }
        public int Hole5 { get; set; }
        public string Hole5Remark { get; set; }
        public int Hole6 { get; set; }
        public string Hole6Remark { get; set; }
        public int Remodel { get; set; }
        public int Type { get; set; }
        public string TypeName { get; set; }
        public int Level { get; set; }
        public int Storage { get; set; }
        public bool DoubleE { get; set; }
        public bool DoubleC { get; set; }
        public int Ability { get; set; }
        public string AbilityName { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
