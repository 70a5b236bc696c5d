/*
 * Decodes a byte array of fixed 118-byte monster records into XlsMonster objects. Each record
 * holds two-byte stats read low byte first, single-byte level, hit, parry and resistances, seven
 * 6-byte action codes and four drop pairs. Names come from the "ene_monster.nam" table matched by
 * offset. Drop items are resolved through getDropItemName against the item list held under
 * ConstanDef.ArrFileKey_itemlist, so both tables should be loaded first. Unlike the other
 * decoders, sequence numbers are read from the record itself rather than counted. Each monster is
 * sent as a progress message and the list is stored under the given key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
	/// <summary>
	/// 怪物数据解析
	/// </summary>
	internal class XlsMonsterArrDecode
	{
		public static List<XlsMonster> loadData(byte[] datas, string key)
		{
			//先搜索相关资源
			List<XlsItemList> dbItemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
			List<XlsNam> nameList = DataBaseService.getData("ene_monster.nam") as List<XlsNam>;
			List<XlsMonster> list = new List<XlsMonster>();
			int i = 0;
			while (i < datas.Length)
			{
				// All bytes i through i+117 must exist; a tail shorter than 118 bytes is skipped.
				if (i + 117 >= datas.Length)
				{
					break;
				}
				XlsMonster source = new XlsMonster();
				list.Add(source);
				source.Offset = i;
				source.NameOffsetAddr = datas[i + 1] * 256 + datas[i];
				source.Name = "unknown";
				if (nameList != null)
				{
					XlsNam nam = nameList.FirstOrDefault(x => x.Offset == source.NameOffsetAddr);
					if (nam != null)
					{
						source.Name = nam.Text;
					}
				}
				source.Appearance = datas[i + 3] * 256 + datas[i + 2];
				source.Hp = datas[i + 5] * 256 + datas[i + 4];
				source.Attack = datas[i + 7] * 256 + datas[i + 6];
				source.Defence = datas[i + 9] * 256 + datas[i + 8];
				source.Speed = datas[i + 11] * 256 + datas[i + 10];
				source.Exp = datas[i + 13] * 256 + datas[i + 12];
				source.Gold = datas[i + 15] * 256 + datas[i + 14];
				source.SeqNoSub = datas[i + 17] * 256 + datas[i + 16];
				// SeqNo and SeqNoSub come from bytes 18-19 and 16-17 of the record, so gaps or
				// repeats in the file show up as they are.
				source.SeqNo = datas[i + 19] * 256 + datas[i + 18];
				source.Level = datas[i + 25];
				source.Hit = datas[i + 27];
				source.Parry = datas[i + 28];
				source.ActionTimes = datas[i + 31];
				// Resistances sit on even offsets 42 to 58. The odd bytes 43 to 59 between them,
				// and bytes 20-24, 26, 29-30 and 32-41, are not decoded and survive only in Data.
				source.UnknownResist1 = datas[i + 42];
				source.NormalResist = datas[i + 44];
				source.FireResist = datas[i + 46];
				source.IceResist = datas[i + 48];
				source.ElectriResist = datas[i + 50];
				source.SoundResist = datas[i + 52];
				source.GasResist = datas[i + 54];
				source.LaserRsist = datas[i + 56];
				source.UnknownResist2 = datas[i + 58];
				// Each action is six consecutive bytes, covering offsets 60 to 101, kept raw.
				source.Action1Code.AddRange(new List<byte>
				{
					datas[i + 60],
					datas[i + 61],
					datas[i + 62],
					datas[i + 63],
					datas[i + 64],
					datas[i + 65]
				});
				source.Action2Code.AddRange(new List<byte>
				{
					datas[i + 66],
					datas[i + 67],
					datas[i + 68],
					datas[i + 69],
					datas[i + 70],
					datas[i + 71]
				});
				source.Action3Code.AddRange(new List<byte>
				{
					datas[i + 72],
					datas[i + 73],
					datas[i + 74],
					datas[i + 75],
					datas[i + 76],
					datas[i + 77]
				});
				source.Action4Code.AddRange(new List<byte>
				{
					datas[i + 78],
					datas[i + 79],
					datas[i + 80],
					datas[i + 81],
					datas[i + 82],
					datas[i + 83]
				});
				source.Action5Code.AddRange(new List<byte>
				{
					datas[i + 84],
					datas[i + 85],
					datas[i + 86],
					datas[i + 87],
					datas[i + 88],
					datas[i + 89]
				});
				source.Action6Code.AddRange(new List<byte>
				{
					datas[i + 90],
					datas[i + 91],
					datas[i + 92],
					datas[i + 93],
					datas[i + 94],
					datas[i + 95]
				});
				source.Action7Code.AddRange(new List<byte>
				{
					datas[i + 96],
					datas[i + 97],
					datas[i + 98],
					datas[i + 99],
					datas[i + 100],
					datas[i + 101]
				});
				// Each drop is an item id followed by a rate, both two bytes read low byte first,
				// filling offsets 102 to 117.
				source.Drop1 = datas[i + 103] * 256 + datas[i + 102];
				source.Drop1Rate = datas[i + 105] * 256 + datas[i + 104];
				source.Drop1Remark = getDropItemName(dbItemList, source.Drop1);
				source.Drop2 = datas[i + 107] * 256 + datas[i + 106];
				source.Drop2Rate = datas[i + 109] * 256 + datas[i + 108];
				source.Drop2Remark = getDropItemName(dbItemList, source.Drop2);
				source.Drop3 = datas[i + 111] * 256 + datas[i + 110];
				source.Drop3Rate = datas[i + 113] * 256 + datas[i + 112];
				source.Drop3Remark = getDropItemName(dbItemList, source.Drop3);
				source.Drop4 = datas[i + 115] * 256 + datas[i + 114];
				source.Drop4Rate = datas[i + 117] * 256 + datas[i + 116];
				source.Drop4Remark = getDropItemName(dbItemList, source.Drop4);
				for (int j = 0; j < 118; j++)
				{
					if (i < datas.Length)
					{
						source.Data.Add(datas[i++]);
					}
				}
				BroadCastService.createMessage(string.Format("已完成:{0}%", i * 100 / datas.Length), ProcessStateEnum.NORMAL, source, key);
			}
			BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
			DataBaseService.addData(key, list);
			return list;
		}

		/// <summary>
		/// 根据索引获取对应名称
		/// </summary>
		private static string getDropItemName(List<XlsItemList> itemNames, int data)
		{
			// Id 0 means no drop and gives an empty name. Otherwise, id N is read as the N-th
			// entry of the item list in decode order, so id 5 gives itemNames[4].
			if (data == 0)
			{
				return "";
			}
			if ((itemNames == null) || (itemNames.Count == 0))
			{
				return "unknown";
			}
			return itemNames[data - 1].Name;
		}
	}
}
