/*
 * Decodes the car weapon table into 24-byte records that mix little-endian 16-bit fields and
 * single-byte fields, adds an attack range name from DataBaseService and a name taken from the
 * item list, and keeps the raw bytes. Records are broadcast as they are made and the list is
 * stored under the key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsCarWeponArrDecode
    {
        public static List<model.XlsCarWepon> loadData(byte[] datas, string key)
        {
            // Null when no item list is stored under that key yet; every name then stays empty.
            var itemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;

            List<XlsCarWepon> xlsItemArr = new List<model.XlsCarWepon>();
            int blockLen = 24;
            int seqNo = 0;

            for (int offset = 0; offset < datas.Length;)
            {
                XlsCarWepon item;
                // Bytes after the last whole 24-byte record are ignored, and no record is skipped,
                // so seqNo equals the record's index.
                if ((offset + blockLen - 1) >= datas.Length)
                {
                    //不足一块则丢弃
                    break;
                }
                else
                {
                    //正常计算块
                    item = new XlsCarWepon();
                    xlsItemArr.Add(item);
                    item.SeqNo = seqNo;
                    item.Offset = offset;
                    // The 16-bit fields sit at offsets 0, 2, 6, 8, 10, 18, 20 and 22, low byte
                    // first, so bytes E8 03 give 1000; the other offsets are single bytes.
                    item.RemodelCost = datas[offset + 1] * 256 + datas[offset + 0];//改造费用
                    item.Weight = datas[offset + 3] * 256 + datas[offset + 2];//重量
                    item.InitDefen = datas[offset + 4];//初始装甲力
                    item.MaxDefen = datas[offset + 5];//最大装甲力
                    item.InitAttack = datas[offset + 7] * 256 + datas[offset + 6];//初始攻击力
                    item.AttAttribute = datas[offset + 9] * 256 + datas[offset + 8];//属性
                    item.AttAnime = datas[offset + 11] * 256 + datas[offset + 10];//攻撃アニメーション
                    item.AttRange = datas[offset + 12];//攻撃範囲(対象)
                    item.InitBombNum = datas[offset + 13];//装填数　
                    item.Unknown1 = datas[offset + 14];
                    item.Unknown2 = datas[offset + 15];
                    // The maximum is never below the initial load: a byte 16 of 2 with an initial
                    // value of 4 gives 4.
                    item.MaxBombNum = Math.Max(datas[offset + 16], item.InitBombNum);
                    item.Unknown3 = datas[offset + 17];
                    item.RemodelWeight = datas[offset + 19] * 256 + datas[offset + 18];
                    item.MaxAttack = datas[offset + 21] * 256 + datas[offset + 20];
                    item.Apperence = datas[offset + 23] * 256 + datas[offset + 22];

                    // The range byte is turned into display text by DataBaseService.
                    item.AttRangeName = DataBaseService.getWeponAttkRange(item.AttRange);

                    item.Name = "";
                    if (itemList !=null)
                    {
                        // Names come from items with TypeId 14 to 19, sorted by offset; the weapon
                        // record numbered n takes the nth of them, and one past their end keeps an
                        // empty name.
                        List<XlsItemList> arr = itemList.Where(x => x.TypeId >= 14 && x.TypeId < 20).OrderBy(x=>x.Offset).ToList();
                        if (seqNo < arr.Count)
                        {
                            item.Name = arr[seqNo].Name;
                        }
                    }

                    // The raw copy moves offset on to the next record, after all fields above have
                    // been read from the old offset.
                    for (int i = 0; i < blockLen; i++)
                    {
                        if (offset < datas.Length)
                        {
                            item.Data.Add(datas[offset++]);
                        }
                    }

                }

                seqNo++;

                BroadCastService.createMessage(string.Format("已完成:{0}%", (offset * 100) / datas.Length), ProcessStateEnum.NORMAL, item, key);

            }
            BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
            DataBaseService.addData(key, xlsItemArr);
            return xlsItemArr;
        }
    }
}
