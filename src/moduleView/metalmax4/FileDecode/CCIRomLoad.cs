/*
 * Loads a ROM image whole into memory and decodes a fixed series of tables out of it, one after
 * another, reporting progress through BroadCastService under the file path as key. For each table,
 * loadDataRun looks up its offset and length in the offset configuration, copies that slice and
 * hands it to the table's decoder. A table that fails is reported and skipped, so the tables after
 * it still load. The item properties table is decoded first; the car weapon decoder later reads
 * the list stored under the item-list key to name its records.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class CCIRomLoad
    {
        public static object loadData(string filePath)
        {
            BroadCastService.createMessage(string.Format("开始加载rom文件:{0}", filePath), ProcessStateEnum.NORMAL, null, filePath);
            byte[] datas = null;
            // The whole image is read into memory. It is opened for reading only, so a read-only
            // image loads too.
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                datas = new byte[fs.Length];
                fs.Read(datas, 0, datas.Length);
            }
            BroadCastService.createMessage(string.Format("载入bin数据完毕,total:{0} Bytes,src:{1}", datas.Length, filePath), ProcessStateEnum.SUCCESS, null, filePath);
			loadDataRun(datas, ConstanDef.ArrFileKey_itemlist, "道具属性", filePath, XlsItemArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_btl_actdata, "战斗动作", filePath, XlsBtlActdataArrDecodse.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_carinit, "战车初始数据", filePath, XlsCarInitArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_carwepon, "战车武器", filePath, XlsCarWeponArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_chassis, "底盘", filePath, XlsChassisArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_cunit, "C装置", filePath, XlsCUnitArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_engine, "引擎", filePath, XlsEnginArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_monster, "怪物", filePath, XlsMonsterArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_Human_Wepon, "人类武器", filePath, XlsNingenBukiArrDecode.loadData);
            loadDataRun(datas, ConstanDef.ArrFileKey_Human_Armors, "人类防具", filePath, XlsNingenBouguArrDecode.loadData);
            BroadCastService.createMessage(string.Format("rom加载完毕."), ProcessStateEnum.SUCCESS, null, filePath, true);
            return null;
        }
        private static object loadDataRun(byte[] fileBytes, string configSectionName, string remarkInfo, string broadcastKey, DataProcessWorker.ProcessDataHandler processHandler)
        {
            try
            {
                BroadCastService.createMessage(string.Format("加载{0}数据...", remarkInfo), ProcessStateEnum.NORMAL, null, broadcastKey);
                // Both config values are hexadecimal strings: a data_length of "F0" gives a
                // 240-byte buffer, and a data_offset of "1000" starts the copy at byte 4096.
                byte[] tableData = new byte[Convert.ToInt32(DataBaseService.getOffsetConfigSection(configSectionName)["data_length"].StringValue, 16)];
                var tableOffset = Convert.ToInt32(DataBaseService.getOffsetConfigSection(configSectionName)["data_offset"].StringValue, 16);
                // An offset plus length past the end of the image makes BlockCopy throw, which
                // lands in the catch below as a failed table.
                Buffer.BlockCopy(fileBytes, tableOffset, tableData, 0, tableData.Length);
                object table = processHandler(tableData, configSectionName);
                // The count needs the decoder's result to be a list; a null result throws here and
                // is reported as a failure too.
                BroadCastService.createMessage(string.Format("加载{0}数据完毕,total:{1}", remarkInfo, (table as System.Collections.IList).Count), ProcessStateEnum.SUCCESS, null, broadcastKey);
                return table;
            }
            catch (Exception e)
            {
                BroadCastService.createMessage(string.Format("加载{0}数据失败,{1}", remarkInfo, e.Message), ProcessStateEnum.FAILED, null, broadcastKey);
            }
            return null;
        }
    }
}
