/*
 * Splits a buffer of zero-terminated text entries into XlsNam records, keeping each entry's start
 * offset, text byte count, padded capacity and raw bytes. A byte whose high nibble is 0xE starts a
 * three-byte UTF-8 sequence, and any other byte is one character. Each finished entry is broadcast
 * under key with a percent of bytes read. A final message then closes the job, and the list is
 * stored in DataBaseService under the same key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsNamDecode
    {
        public static List<XlsNam> loadData(byte[] datas,string key)
        {
            List<XlsNam> resList = new List<XlsNam>();
            StringBuilder builder = new StringBuilder();
            int currentLength = 0;
            List<byte> namBytes = new List<byte>();
            int offset=0;
            int findex = 0;
            while (findex < datas.Length)
            {
                //end
                while (findex < datas.Length && datas[findex] == 0)
                {
                    // Zero bytes join the entry before them, so padding widens MaxLength. Zeros at
                    // the very start belong to no entry and are dropped when namBytes is cleared
                    // below.
                    namBytes.Add(datas[findex++]);
                    offset++;
                }
                // Example: 41 42 00 00 43 00 gives a first entry with CurrentLength 2, four bytes
                // so MaxLength 3, and Offset 4-4=0. The second entry has CurrentLength 1,
                // MaxLength 1 and Offset 6-2=4.
                if (findex > 0 && datas[findex - 1] == 0)
                {
                    if (builder.Length > 0)
                    {
                        XlsNam objNam = new XlsNam();
                        resList.Add(objNam);
                        objNam.CurrentLength = currentLength;
                        objNam.MaxLength = namBytes.Count-1;
                        objNam.Text = builder.ToString();
                        objNam.Offset = offset - namBytes.Count;
                        objNam.Data.AddRange(namBytes);
                        builder.Clear();
                        currentLength = 0;
                        BroadCastService.createMessage(string.Format("已完成:{0}%", (findex * 100) / datas.Length),
                            ProcessStateEnum.NORMAL, objNam,key);
                    }
                    namBytes.Clear();
                }

                if (findex >= datas.Length)
                {
                    break;
                }
                // src
                if (HexHelper.GetByteHigh(datas[findex]) == 0xE && findex + 2 < datas.Length)
                {
                    //process utf-8
                    StringBuilder hexBuilder = new StringBuilder("\\\\u").Append(string.Format("{0:X}", HexHelper.GetByteLow(datas[findex])));
                    int middleBits = (datas[findex + 1] - 0x80) * 4 + HexHelper.GetByteHigh(datas[findex + 2]) - 8;
                    hexBuilder.Append(string.Format("{0:X2}", middleBits)).Append(string.Format("{0:X}", HexHelper.GetByteLow(datas[findex + 2])));
                    
                    builder.Append(CodeTableHelper.Unicode2String(hexBuilder.ToString()).Replace("\\", ""));

                    namBytes.Add(datas[findex]);
                    namBytes.Add(datas[findex + 1]);
                    namBytes.Add(datas[findex + 2]);
                    currentLength += 3;
                    findex += 3;
                    offset+=3;
                }
                else
                {
                    StringBuilder hexBuilder = new StringBuilder("\\\\u00").Append(string.Format("{0:X2}", datas[findex]));
                    builder.Append(CodeTableHelper.Unicode2String(hexBuilder.ToString()).Replace("\\",""));

                    namBytes.Add(datas[findex]);
                    currentLength++;
                    findex++;
                    offset++;
                }
            }
            // Text left after the last zero run still becomes an entry, with MaxLength worked out
            // the same way from the bytes gathered.
            if (builder.Length > 0)
            {
                XlsNam objNam = new XlsNam();
                resList.Add(objNam);
                objNam.CurrentLength = currentLength;
                objNam.MaxLength = namBytes.Count-1;
                objNam.Text = builder.ToString();
                objNam.Offset = offset - namBytes.Count;
                objNam.Data.AddRange(namBytes);
            }

           
            // Sent with complete set and null data, after all per-entry messages.
            BroadCastService.createMessage(string.Format("已完成:{0}%", 100),
                           ProcessStateEnum.NORMAL,null, key, true);
            DataBaseService.addData(key, resList);
            return resList;
        }
    }
}
