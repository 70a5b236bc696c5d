/*
 * Splits the battle anime list table into 10-byte records, decoding only the first little-endian
 * 16-bit word as NameOffAddr and keeping the full record bytes, while names stay "unknown".
 * Records are broadcast as they are made and the list is stored under the key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System.Collections.Generic;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsBtlAnimeListArrDecodse
    {
        /// <summary>
        /// 战斗文字表现和动作的关系列表
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static List<model.XlsBattleAnimeList> loadData(byte[] datas, string key)
        {
            List<XlsBattleAnimeList> xlsItemArr = new List<model.XlsBattleAnimeList>();
            int blockLen = 0xA;

            int seqNo = 0;

            for (int offset = 0; offset < datas.Length;)
            {
                XlsBattleAnimeList item;
                if ((offset + blockLen - 1) >= datas.Length)
                {
                    //不足一块则丢弃
                    break;
                }
                else
                {
                    //正常计算块
                    item = new XlsBattleAnimeList();
                    xlsItemArr.Add(item);
                    item.SeqNo = seqNo;
                    item.Offset = offset;

                    // Bytes 01 02 at the record start give 0x0201; the other eight bytes are only
                    // kept raw in Data.
                    item.NameOffAddr = datas[offset + 1] * 256 + datas[offset];
                    item.Name = "unknown";

                    for (int i = 0; i < blockLen; i++)
                    {
                        if (offset < datas.Length)
                        {
                            item.Data.Add(datas[offset++]);
                        }
                    }

                }

                seqNo++;

                // Each record message carries the record, which a listening view such as
                // TextListView shows as a row; the final 100% message carries none.
                BroadCastService.createMessage(string.Format("已完成:{0}%", (offset * 100) / datas.Length), ProcessStateEnum.NORMAL, item, key);

            }
            BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
            DataBaseService.addData(key, xlsItemArr);
            return xlsItemArr;
        }
    }
}
