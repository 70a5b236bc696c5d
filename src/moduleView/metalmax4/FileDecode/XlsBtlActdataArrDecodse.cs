/*
 * Decodes the battle action table into 10-byte records, each with five little-endian 16-bit
 * fields, a name and words text looked up in the battle message table, and its raw bytes. Each
 * record is broadcast as it is made, and the list is stored in DataBaseService under the key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System.Collections.Generic;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    /// <summary>
    /// 战斗动作数据解析
    /// </summary>
    class XlsBtlActdataArrDecodse
    {
        public static List<model.XlsBattleActData> loadData(byte[] datas, string key)
        {
            var msgList = DataBaseService.getData("btl_act_msg.nam") as List<XlsNam>;


            List<XlsBattleActData> xlsItemArr = new List<model.XlsBattleActData>();
            int blockLen = 10;
            int seqNo = 0;

            for (int offset = 0; offset < datas.Length;)
            {
                XlsBattleActData item;
                // Trailing bytes too few for a whole record are dropped: 25 bytes give records at
                // 0 and 10, and the last 5 bytes are ignored.
                if ((offset + blockLen - 1) >= datas.Length)
                {
                    //不足一块则丢弃
                    break;
                }
                else
                {
                    //正常计算块
                    item = new XlsBattleActData();
                    xlsItemArr.Add(item);
                    item.SeqNo = seqNo;
                    item.Offset = offset;

                    // Each field is low byte first, high byte second, so bytes 34 12 give 0x1234.
                    // They are read before the copy loop below moves offset on.
                    item.NameOffAddr = datas[offset + 1] * 256 + datas[offset];
                    item.ActionCode = datas[offset + 3] * 256 + datas[offset + 2];
                    item.Unknown1 = datas[offset + 5] * 256 + datas[offset + 4];
                    item.AnimeId = datas[offset + 7] * 256 + datas[offset + 6];
                    item.WordsOffAdr = datas[offset + 9] * 256 + datas[offset + 8];

                    // The first message whose offset matches is used; "unknown" is shown when none
                    // matches or no message table is loaded yet.
                    var xlsNam = msgList == null ? null : msgList.FirstOrDefault(x => x.Offset == item.NameOffAddr);
                    var xlsWordInfo = msgList == null ? null : msgList.FirstOrDefault(x => x.Offset == item.WordsOffAdr);
                    item.Name = xlsNam == null ? "unknown" : xlsNam.Text;
                    item.Words = xlsWordInfo == null ? "unknown" : xlsWordInfo.Text;

                    for (int i = 0; i < blockLen; i++)
                    {
                        if (offset < datas.Length)
                        {
                            item.Data.Add(datas[offset++]);
                        }
                    }

                }

                seqNo++;

                // The percentage uses integer division on the offset already past this record, so
                // 10 of 25 bytes reports 40%.
                BroadCastService.createMessage(string.Format("已完成:{0}%", (offset * 100) / datas.Length), ProcessStateEnum.NORMAL, item, key);

            }
            BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
            DataBaseService.addData(key, xlsItemArr);
            return xlsItemArr;
        }
    }
}
