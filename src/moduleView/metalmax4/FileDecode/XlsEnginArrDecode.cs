/*
 * Decodes a byte array of fixed 12-byte engine records into XlsEngine objects, with two-byte
 * fields read low byte first. Each engine is named by position from the items of type 12 in the
 * item list held under ConstanDef.ArrFileKey_itemlist. The upgrade description depends on that
 * list too, so it must be stored first. Each record goes out as a progress message and the list is
 * stored under the given key.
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
	/// 引擎数据解析
	/// </summary>
	internal class XlsEnginArrDecode
	{
		/// <summary>
		/// 加载原始数据
		/// </summary>
		public static List<XlsEngine> loadData(byte[] datas, string key)
		{
			//先搜索相关资源
			List<XlsItemList> dbItemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
			List<XlsEngine> list = new List<XlsEngine>();
			int j = 0;
			int i = 0;
			while (i < datas.Length)
			{
				if (i + 11 >= datas.Length)
				{
					break;
				}
				XlsEngine source = new XlsEngine();
				list.Add(source);
				source.SeqNo = j;
				source.Offset = i;
				source.RemodelCost = datas[i + 1] * 256 + datas[i];
				source.Weight = datas[i + 3] * 256 + datas[i + 2];
				source.InitDefen = datas[i + 4];
				source.MaxDefen = datas[i + 5];
				source.LoadPower = datas[i + 7] * 256 + datas[i + 6];
				source.Name = "";
				int totalStarNum = 0;
				//是否有名称表
				if (dbItemList != null)
				{
					List<XlsItemList> namelist = dbItemList.Where(x => x.TypeId == 12).OrderBy(x => x.Offset).ToList();
					if (j < namelist.Count)
					{
						source.Name = namelist[j].Name;
						// The star threshold is read from the next engine's item, j + 1. It stays
						// 0 for the last engine, or when StarGet is not a plain integer, such as
						// the random range "0,1,2".
						if (j + 1 < namelist.Count)
						{
							try
							{
								totalStarNum = Convert.ToInt32(namelist[j + 1].StarGet);
							}
							catch (Exception)
							{
							}
						}
					}
				}
				source.UpdateLimit = datas[i + 8];
				// Only value 2 uses the star count, e.g. a count of 3 gives the text for three
				// stars and above.
				switch (source.UpdateLimit)
				{
					case 0:
						source.UpdateDesc = "不可升级";
						break;
					case 1:
						source.UpdateDesc = "可升级";
						break;
					case 2:
						source.UpdateDesc = string.Format("{0}星及以上可升级", totalStarNum);
						break;
					default:
						source.UpdateDesc = "unknown";
						break;
				}
				source.Generation = datas[i + 9];
				source.Ability = datas[i + 10];
				source.AbilityName = DataBaseService.getEngineBonusName(source.Ability);
				source.Unknown = datas[i + 11];
				//原始二进制数据
				for (int m = 0; m < 12; m++)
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
	}
}
