/*
 * Decodes a byte array of fixed 14-byte records into XlsCUnit objects, reading two-byte values low
 * byte first. Each record is named from the item list that DataBaseService holds under
 * ConstanDef.ArrFileKey_itemlist, so that list must be stored before this runs or every name stays
 * empty. After each record, a progress message carries it to listeners, and the finished list is
 * stored under the given key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
	/// <summary>
	/// 车身数据解析
	/// </summary>
	internal class XlsCUnitArrDecode
	{
		/// <summary>
		/// 加载原始数据
		/// </summary>
		public static List<XlsCUnit> loadData(byte[] datas, string key)
		{
			//先搜索相关资源
			List<XlsItemList> dbItemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
			List<XlsCUnit> list = new List<XlsCUnit>();
			int j = 0;
			int i = 0;
			while (i < datas.Length)
			{
				// A record is read only when all 14 of its bytes, i through i+13, exist; a tail
				// too short for a full record is dropped.
				if (i + 13 >= datas.Length)
				{
					break;
				}
				XlsCUnit source = new XlsCUnit();
				list.Add(source);
				source.SeqNo = j;
				source.Offset = i;
				// Low byte first: bytes 0x10 0x27 give 0x27 * 256 + 0x10 = 10000.
				source.RemodelCost = datas[i + 1] * 256 + datas[i];
				source.Weight = datas[i + 3] * 256 + datas[i + 2];
				source.InitDefen = datas[i + 4];
				source.MaxDefen = datas[i + 5];
				source.InitHitRate = datas[i + 6];
				source.InitParryRate = datas[i + 7];
				source.MaxHitRate = datas[i + 8];
				source.MaxParryRate = datas[i + 9];
				source.InitAbilityNum = datas[i + 10];
				source.Ability1 = datas[i + 11];
				source.Ability2 = datas[i + 12];
				source.Ability3 = datas[i + 13];
				string desc1 = DataBaseService.getTankAbility(source.Ability1);
				string desc2 = DataBaseService.getTankAbility(source.Ability2);
				string desc3 = DataBaseService.getTankAbility(source.Ability3);
				source.AbilityName = "";
				// A zero first ability leaves the ability name empty even when the second or third
				// ability is set.
				if (source.Ability1 != 0)
				{
					source.AbilityName = desc1 +
					                     (string.IsNullOrEmpty(desc2) ? "" : ("," + desc2)) + (string.IsNullOrEmpty(desc3) ? "" : ("," + desc3));
				}
				source.Name = "";
				// Copies the raw record and, by doing so, moves i to the start of the next one.
				for (int m = 0; m < 14; m++)
				{
					if (i < datas.Length)
					{
						source.Data.Add(datas[i++]);
					}
				}
				//是否有名称表
				if (dbItemList != null)
				{
					List<XlsItemList> namelist = dbItemList.Where(x => x.TypeId == 13).OrderBy(x => x.Offset).ToList();
					if (j < namelist.Count)
					{
						source.Name = namelist[j].Name;
					}
				}
				// The name is read from the item of type 13 at the same position j, ordered by
				// offset; a record past the end of that list keeps an empty name.
				j++;
				// Integer percent of bytes consumed so far, e.g. 28 of 100 bytes gives 28.
				BroadCastService.createMessage(string.Format("已完成:{0}%", i * 100 / datas.Length), ProcessStateEnum.NORMAL, source, key);
			}
			BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
			DataBaseService.addData(key, list);
			return list;
		}
	}
}
