/*
 * Decodes a byte array of fixed 20-byte chassis records into XlsChassis objects. Each of the six
 * weapon holes is labelled through getHoleRemark, and the chassis is named from the item list held
 * under ConstanDef.ArrFileKey_itemlist, so that list must be stored before this runs. Series and
 * ability names come from DataBaseService lookups. Each record is sent as a progress message and
 * the whole list is stored under the given key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
	/// <summary>
	/// 车辆底盘数据解析
	/// </summary>
	internal class XlsChassisArrDecode
	{
		/// <summary>
		/// 加载原始数据
		/// </summary>
		public static List<XlsChassis> loadData(byte[] datas, string key)
		{
			//先搜索相关资源
			List<XlsItemList> dbItemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
			List<XlsChassis> list = new List<XlsChassis>();
			int j = 0;
			int i = 0;

			while (i < datas.Length)
			{
				if (i + 19 >= datas.Length)
				{
					break;
				}
				XlsChassis source = new XlsChassis();
				list.Add(source);
				source.SeqNo = j;
				source.Offset = i;
				// Each hole is a two-byte code, low byte first, e.g. bytes 0x94 0x00 give 0x94.
				source.Hole1 = datas[i + 1] * 256 + datas[i];
				source.Hole1Remark = getHoleRemark(source.Hole1);
				source.Hole2 = datas[i + 3] * 256 + datas[i + 2];
				source.Hole2Remark = getHoleRemark(source.Hole2);
				source.Hole3 = datas[i + 5] * 256 + datas[i + 4];
				source.Hole3Remark = getHoleRemark(source.Hole3);
				source.Hole4 = datas[i + 7] * 256 + datas[i + 6];
				source.Hole4Remark = getHoleRemark(source.Hole4);
				source.Hole5 = datas[i + 9] * 256 + datas[i + 8];
				source.Hole5Remark = getHoleRemark(source.Hole5);
				source.Hole6 = datas[i + 11] * 256 + datas[i + 10];
				source.Hole6Remark = getHoleRemark(source.Hole6);
				source.Remodel = datas[i + 12];
				source.Type = datas[i + 13];
				source.TypeName = DataBaseService.getChassisSeriesName(source.Type);
				source.Level = datas[i + 14];
				source.Storage = datas[i + 15];
				// Any nonzero byte counts as true; byte 19 is not decoded and survives only in
				// Data.
				source.DoubleE = datas[i + 16] > 0;
				source.DoubleC = datas[i + 17] > 0;
				source.Ability = datas[i + 18];
				source.AbilityName = DataBaseService.getTankAbility(source.Ability);
				source.Name = "";
				//是否有名称表
				if (dbItemList != null)
				{
					//物品表中，该车辆底盘名称记录在数据表中的次序正好是j
					List<XlsItemList> namelist = dbItemList.Where(x => x.TypeId == 11).OrderBy(x => x.Offset).ToList();
					if (j < namelist.Count)
					{
						// The j-th item of type 11, ordered by offset, names the j-th chassis;
						// this relies on both tables keeping the same order, and a chassis past the end
						// of that list keeps an empty name.
						source.Name = namelist[j].Name + "[" + source.TypeName + "]";
					}
				}
				//原始二进制数据
				for (int m = 0; m < 20; m++)
				{
					if (i < datas.Length)
					{
						source.Data.Add(datas[i++]);
					}
				}
				j++;
				BroadCastService.createMessage(string.Format("已完成:{0}%", i * 100 / datas.Length), ProcessStateEnum.NORMAL, source, key);
			}
			BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
			DataBaseService.addData(key, list);
			return list;
		}

		/// <summary>
		/// 获取孔位类型备注
		/// </summary>
		private static string getHoleRemark(int code)
		{
			// Ranges are tested in order, so earlier tests win: 0 is none, 1 to 79 and 0x94 are
			// cannon type, 80 to 0x6F and 0x92 to 0x93 are machine-gun type, 0x70 to 0x91 are SE
			// type, and anything above 0x94 is a fixed weapon.
			if (code == 0)
			{
				return "无";
			}
			if ((code <= 79) || (code == 0x94))
			{
				return "大炮类型";
			}
			// Only codes 80 to 0x6F reach the range part of this test, because 79 and lower have
			// already returned.
			if (((code <= 0x6f) || (code == 0x92)) || (code == 0x93))
			{
				return "机枪类型";
			}
			if (code <= 0x91)
			{
				return "SE类型";
			}
			return "固武";
		}
	}
}
