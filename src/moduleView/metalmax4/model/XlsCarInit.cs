namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 车辆初始数据
    /// </summary>
    public class XlsCarInit : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int NameOffAddr { get; set; }
        public int ChassisIdx { get; set; }
        public int CunitIdx { get; set; }
        public int EnginIdx { get; set; }
        public int Hole1Idx { get; set; }
        public int Hole2Idx { get; set; }
        public int Hole3Idx { get; set; }
        public int Hole4Idx { get; set; }
        public int Hole5Idx { get; set; }
        public int Hole6Idx { get; set; }
        public int Item1Idx { get; set; }
        public int Item2Idx { get; set; }
        public int Item3Idx { get; set; }
        public int Item4Idx { get; set; }
        public int Item5Idx { get; set; }
        public string Unknown { get; set; }
        public int Sp { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
