/*
 * Decodes a byte array of fixed 40-byte initial vehicle records into XlsCarInit objects. Every
 * numeric field is two bytes, low byte first, and the chassis, body, engine, hole and item fields
 * are kept as raw indices without being resolved here. The display name comes from the
 * "carinit_initdata.nam" table held by DataBaseService, so that table must be loaded before this
 * runs. Each record is reported as a progress message and the list is stored under the given key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
	/// <summary>
	/// 车辆初始数据数据解析
	/// </summary>
	internal class XlsCarInitArrDecode
	{
		/// <summary>
		/// 加载原始数据
		/// </summary>
		public static List<XlsCarInit> loadData(byte[] datas, string key)
		{
			//拿名称列表
			List<XlsNam> nameList = DataBaseService.getData("carinit_initdata.nam") as List<XlsNam>;
			List<XlsCarInit> list = new List<XlsCarInit>();
			int j = 0;
			int i = 0;
			while (i < datas.Length)
			{
				// Needs bytes i through i+39 so that all 40 bytes of a record exist; a shorter
				// tail is ignored.
				if (i + 39 >= datas.Length)
				{
					break;
				}
				XlsCarInit source = new XlsCarInit();
				list.Add(source);
				source.SeqNo = j;
				source.Offset = i;
				source.NameOffAddr = datas[i + 1] * 256 + datas[i];
				// Names are matched by their byte offset in the name table, not by position; no
				// match, or no name table loaded yet, gives "unknown".
				XlsNam nam = nameList == null ? null : nameList.FirstOrDefault(x => x.Offset == source.NameOffAddr);
				source.Name = nam == null ? "unknown" : nam.Text;
				source.ChassisIdx = datas[i + 3] * 256 + datas[i + 2];
				source.CunitIdx = datas[i + 5] * 256 + datas[i + 4];
				source.EnginIdx = datas[i + 7] * 256 + datas[i + 6];
				source.Hole1Idx = datas[i + 9] * 256 + datas[i + 8];
				source.Hole2Idx = datas[i + 11] * 256 + datas[i + 10];
				source.Hole3Idx = datas[i + 13] * 256 + datas[i + 12];
				source.Hole4Idx = datas[i + 15] * 256 + datas[i + 14];
				source.Hole5Idx = datas[i + 17] * 256 + datas[i + 16];
				source.Hole6Idx = datas[i + 19] * 256 + datas[i + 18];
				source.Item1Idx = datas[i + 21] * 256 + datas[i + 20];
				source.Item2Idx = datas[i + 23] * 256 + datas[i + 22];
				source.Item3Idx = datas[i + 25] * 256 + datas[i + 24];
				source.Item4Idx = datas[i + 27] * 256 + datas[i + 26];
				source.Item5Idx = datas[i + 29] * 256 + datas[i + 28];
				// Bytes 30 to 37 are kept only as two-digit hex text, e.g. "00 1A 00 00 00 00 00
				// 00", not as numbers.
				source.Unknown = string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2}", datas[i + 30], datas[i + 31], datas[i + 32], datas[i + 33], datas[i + 34], datas[i + 35], datas[i + 36], datas[i + 37]);
				source.Sp = datas[i + 39] * 256 + datas[i + 38];
				// Copies the 40 raw bytes, which also advances i to the next record.
				for (int m = 0; m < 40; m++)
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
