/*
 * Same scheme as XlsNingenBouguArrDecode, with 12-byte records and weapon fields, named from items
 * with TypeId 1 in Offset order. A record past the end of that list keeps an empty name, and so
 * does every record if the item list is not yet stored.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class XlsNingenBukiArrDecode
    {
        public static List<XlsNingenBuki> loadData(byte[] datas, string key)
        {
            List<XlsItemList> itemList = DataBaseService.getData(ConstanDef.ArrFileKey_itemlist) as List<XlsItemList>;
            List<XlsNingenBuki> objList = new List<XlsNingenBuki>();
            int arrIndex = 0;
            for (int i = 0; i < datas.Length; )
            {
                // Bytes i through i+11 must exist; a shorter tail is dropped.
                if ((i + 0xB) >= datas.Length)
                {
                    break;
                }
                XlsNingenBuki obj = new XlsNingenBuki();
                objList.Add(obj);
                obj.SeqNo = arrIndex;
                obj.Offset = i;
                obj.Male = datas[i];
                obj.Female = datas[i + 1];
                obj.Animal = datas[i + 2];

                // Two-byte values are little-endian: bytes 2C 01 give 0x2C + 0x01*256 = 300. Byte
                // 3 is not mapped to a field but is still kept in Data.
                obj.Attack = datas[i + 4] + datas[i + 5] * 256;
                obj.Attribute = datas[i + 6] + datas[i + 7] * 256;
                obj.AnimeId = datas[i + 8]+ datas[i + 9] * 256;
                obj.Range = datas[i + 0xA];
                obj.Unknown = datas[i + 0xB];
                obj.Name = "";
                if (itemList!= null)
                {
                    List<XlsItemList> bukiList = itemList.Where(x => x.TypeId == 1).OrderBy(x => x.Offset).ToList();
                   
                    if (arrIndex < bukiList.Count)
                    {
                        obj.Name = bukiList[arrIndex].Name;
                      
                    }
                }
                // Copying the 12 bytes also advances i to the next record.
                for (int k = 0; k < 12; k++)
                {
                    if (i < datas.Length)
                    {
                        obj.Data.Add(datas[i++]);
                    }
                }
                arrIndex++;
                BroadCastService.createMessage(string.Format("已完成:{0}%", (i * 100) / datas.Length),
                           ProcessStateEnum.NORMAL, obj,key);
            }
            BroadCastService.createMessage(string.Format("已完成:{0}%", 100),
                           ProcessStateEnum.NORMAL, null,key,true);
            DataBaseService.addData(key, objList);
            return objList;
        }
    }
}
