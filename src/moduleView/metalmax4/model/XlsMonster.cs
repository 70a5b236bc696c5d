using System.Collections.Generic;

namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 怪物
    /// </summary>
    public class XlsMonster : ModelBase
    {
        public int SeqNo { get; set; }
        public int Offset { get; set; }
        public string Name { get; set; }
        public int NameOffsetAddr { get; set; }
        public int SeqNoSub { get; set; }
        public int Appearance { get; set; }
        public int Hp { get; set; }
        public int Attack { get; set; }
        public int Defence { get; set; }
        public int Speed { get; set; }
        public int Exp { get; set; }
        public int Gold { get; set; }
        public int Level { get; set; }
        public int Hit { get; set; }
        public int Parry { get; set; }
        public int ActionTimes { get; set; }
        public int UnknownResist1 { get; set; }
        public int NormalResist { get; set; }
        public int FireResist { get; set; }
        public int IceResist { get; set; }
        public int ElectriResist { get; set; }
        public int SoundResist { get; set; }
        public int GasResist { get; set; }
        public int LaserRsist { get; set; }
        public int UnknownResist2 { get; set; }
        public List<byte> Action1Code { get; } = new List<byte>();
        public List<byte> Action2Code { get; } = new List<byte>();
        public List<byte> Action3Code { get; } = new List<byte>();
        public List<byte> Action4Code { get; } = new List<byte>();
        public List<byte> Action5Code { get; } = new List<byte>();
        public List<byte> Action6Code { get; } = new List<byte>();
        public List<byte> Action7Code { get; } = new List<byte>();
        public int Drop1 { get; set; }
        public int Drop1Rate { get; set; }
        public string Drop1Remark { get; set; }
        public int Drop2 { get; set; }
        public int Drop2Rate { get; set; }
        public string Drop2Remark { get; set; }
        public int Drop3 { get; set; }
        public int Drop3Rate { get; set; }
        public string Drop3Remark { get; set; }
        public int Drop4 { get; set; }
        public int Drop4Rate { get; set; }
        public string Drop4Remark { get; set; }

        public override string getText()
        {
            return Name;
        }
    }
}
