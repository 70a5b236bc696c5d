/*
 * Decodes the item table into XlsItemList objects of fixed 12-byte records that start after a
 * 10-byte header. Two-byte fields are read low byte first, and each item is named from the
 * "itemlist.nam" table by name offset. When stored under ConstanDef.ArrFileKey_itemlist, the list
 * supplies the names, star counts and drop items read by the body, chassis, engine and monster
 * decoders, so it must be loaded before them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
	/// <summary>
	/// 物品数据解析
	/// </summary>
	internal class XlsItemArrDecode
	{
		/// <summary>
		/// 加载原始数据
		/// </summary>
		public static List<XlsItemList> loadData(byte[] datas, string key)
		{
			List<XlsNam> itemNames = DataBaseService.getData("itemlist.nam") as List<XlsNam>;
			List<XlsItemList> list = new List<XlsItemList>();
			int j = 0;
			// The first record starts at byte 10, so bytes 0 to 9 are never decoded.
			int i = 10;
			while (i < datas.Length)
			{
				if (i + 11 >= datas.Length)
				{
					break;
				}
				XlsItemList source = new XlsItemList();
				list.Add(source);
				source.SeqNo = j++;
				source.Offset = i;
				source.DataId = datas[i + 1] * 256 + datas[i];
				//名称偏移地址
				source.NameOffsetAddr = datas[i + 3] * 256 + datas[i + 2];
				//对应[Item_Metadata]
				source.TypeId = datas[i + 5] * 256 + datas[i + 4];
				source.Cost = datas[i + 7] * 256 + datas[i + 6];
				source.IsDlc = datas[i + 11] == 1;
				//星数表示，偏移10
				byte flag = datas[i + 10];
				// 0x0D, 0x0E and 0x0F are matched before the range test, so they are not treated
				// as random even though they are 8 or more.
				switch (flag)
				{
					case 0x0E:
						source.StarRandom = false;
						source.StarGet = "宇宙玩偶机能";
						break;
					case 0x0D:
						source.StarRandom = false;
						source.StarGet = "剧情物品，周目不继承";
						break;
					case 0x0F:
						source.StarRandom = false;
						source.StarGet = "其它物品";
						break;
					default:
						//等级对应星数[Item_Rank]
						source.StarRandom = datas[i + 10] >= 8;
						//不随机的用数字表示
						if (!source.StarRandom)
						{
							source.StarGet = datas[i + 10].ToString();							
						}
						else
						{
							//随机量
							int addCount = datas[i + 10] - 8;
							source.StarGet = "0";
							StringBuilder starRanges = new StringBuilder("0");
							for (int m = 1; m <= addCount; m++)
							{
								starRanges.Append(",").Append(m.ToString());
							}
							source.StarGet = starRanges.ToString();
						}
						break;
				}

				// Names are matched by offset in the name table; a missing entry, or no name table
				// loaded yet, gives "unknown".
				XlsNam itemName = itemNames == null ? null : itemNames.FirstOrDefault(x => x.Offset == source.NameOffsetAddr);
				source.Name = itemName == null ? "unknown" : itemName.Text;
				//原始二进制数据
				for (int m = 0; m < 12; m++)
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
	}
}
