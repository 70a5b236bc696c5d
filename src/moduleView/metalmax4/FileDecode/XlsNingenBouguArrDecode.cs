/*
 * Cuts a buffer into 16-byte records, maps each byte to an XlsNingenBougu field and keeps the raw
 * bytes in Data. Names and a one-character type label come from the item list stored earlier in
 * DataBaseService; if that list is not there, every name stays empty. Each record is broadcast
 * with progress, then a final message is sent and the list is stored under key.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System.Collections.Generic;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsNingenBouguArrDecode
    {

        public static List<XlsNingenBougu> loadData(byte[] datas, string key)
        {
            List<XlsItemList> itemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
            List<XlsNingenBougu> objList = new List<XlsNingenBougu>();
            int arrIndex = 0;
            for (int i = 0; i < datas.Length; )
            {
                // A record needs bytes i through i+15, and a shorter tail is skipped. A 31-byte
                // buffer yields one record, and a 32-byte buffer yields two, at offsets 0 and 16.
                if ((i + 0xF) >= datas.Length)
                {
                    break;
                }
                XlsNingenBougu obj = new XlsNingenBougu();
                objList.Add(obj);
                obj.SeqNo = arrIndex;
                obj.Offset = i;
                // Every value here is one unsigned byte, 0 to 255; unlike XlsNingenBukiArrDecode
                // there are no two-byte values.
                obj.Male = datas[i];
                obj.Female = datas[i + 1];
                obj.Animal = datas[i + 2];
                obj.Unknown1 = datas[i + 3];
                obj.Attack = datas[i + 4];
                obj.Defence = datas[i + 5];
                obj.Speed = datas[i + 6];
                obj.Man = datas[i + 7];
                obj.Unknown2 = datas[i + 8];
                obj.FireR = datas[i + 9];
                obj.LaserR = datas[i + 10];
                obj.ElectriR = datas[i + 11];
                obj.SoundR = datas[i + 12];
                obj.GasR = datas[i + 13];
                obj.IceR = datas[i + 14];
                obj.Unknown3 = datas[i + 15];
                obj.Name = "";
                if (itemList!= null)
                {
                    // Record n takes the name of the n-th item with TypeId 2..6, ordered by
                    // Offset. A record past the end of that list keeps an empty name. The list is
                    // rebuilt for every record.
                    List<XlsItemList> bouguList = itemList.Where(x => x.TypeId >= 2 && x.TypeId <= 6).OrderBy(x => x.Offset).ToList();
                   
                    if (arrIndex < bouguList.Count)
                    {
                       
                        obj.Name = bouguList[arrIndex].Name;
                        // TypeName follows the matched item's TypeId, 2 through 6, each mapped to
                        // its own label.
                        switch (bouguList[arrIndex].TypeId)
                        {
                            case 2:
                                obj.TypeName = "头";
                                break;
                            case 3:
                                obj.TypeName = "衣";
                                break;
                            case 4:
                                obj.TypeName = "脚";
                                break;
                            case 5:
                                obj.TypeName = "手";
                                break;
                            case 6:
                                obj.TypeName = "饰";
                                break;
                            default:
                                obj.TypeName = "unknown";
                                break;

                        }
                    }
                }
                // This copy is what advances i by 16 to the next record.
                for (int k = 0; k < 16; k++)
                {
                    if (i < datas.Length)
                    {
                        obj.Data.Add(datas[i++]);
                    }
                }
                arrIndex++;
                // The percent uses bytes read: after the third record of a 320-byte buffer, i is
                // 48, giving 15%.
                BroadCastService.createMessage(string.Format("已完成:{0}%", (i * 100) / datas.Length),
                           ProcessStateEnum.NORMAL, obj, key);
            }
            BroadCastService.createMessage(string.Format("已完成:{0}%",100),
                           ProcessStateEnum.NORMAL, null, key,true);
            DataBaseService.addData(key, objList);
            return objList;
        }
    }
}
