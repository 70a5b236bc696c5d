/*
 * Cuts an undecoded table into fixed-size raw blocks, each kept as an XlsArr with its number,
 * offset and bytes, and reports each block through BroadCastService as it goes. The finished list
 * is stored in DataBaseService under the key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsArrDecode
    {
        /// <summary>
        /// unkown data clone
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static List<model.XlsArr> loadData(byte[] datas, string key)
        {
            List<XlsArr> xlsItemArr = new List<model.XlsArr>();
            // The key's text before the first '#' is the block length in decimal, so a key
            // starting "16#" gives 16-byte blocks; a key whose text there is not a number throws
            // FormatException.
            int blockLen = Convert.ToInt32(key.Split('#')[0]);
            int seqNo = 0;

            // An empty input skips the loop, giving an empty list and only the 100% message.
            for (int offset = 0; offset < datas.Length;)
            {
                XlsArr data;
                // A tail shorter than a block becomes one last, shorter block: with 40 bytes and
                // 16-byte blocks, offsets 0 and 16 are full blocks and offset 32 gives an 8-byte
                // block.
                if ((offset + blockLen - 1) >= datas.Length)
                {
                    XlsArr lastlump = new XlsArr();
                    xlsItemArr.Add(lastlump);
                    lastlump.SeqNo = seqNo;
                    lastlump.Offset = offset;
                    lastlump.Name = "unknown";
                    //以剩余长度做成最后一块数据
                    while (offset < datas.Length)
                    {
                        lastlump.Data.Add(datas[offset++]);
                    }
                    lastlump.BlockLen = lastlump.Data.Count;
                    //最后一块
                    BroadCastService.createMessage(string.Format("已完成:{0}%", (offset * 100) / datas.Length), ProcessStateEnum.NORMAL, lastlump, key);
                    break;
                }
                else
                {
                    //正常计算块
                    data = new XlsArr();
                    xlsItemArr.Add(data);
                    data.SeqNo = seqNo;
                    data.Offset = offset;
                    data.BlockLen = blockLen;
                    data.Name = "unknown";
                    for (int i = 0; i < blockLen; i++)
                    {
                        if (offset < datas.Length)
                        {
                            data.Data.Add(datas[offset++]);
                        }
                    }
                }

                seqNo++;

                BroadCastService.createMessage(string.Format("已完成:{0}%", (offset * 100) / datas.Length), ProcessStateEnum.NORMAL, data, key);

            }
            BroadCastService.createMessage(string.Format("已完成:100%"), ProcessStateEnum.NORMAL, null, key, true);
            DataBaseService.addData(key, xlsItemArr);
            return xlsItemArr;
        }
    }
}
