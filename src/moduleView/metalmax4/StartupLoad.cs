/*
 * Loads the editor's reference tables at startup from CSV files in the namdatabase folder beside
 * the executable. Each table is parsed into a list of model objects and stored with
 * DataBaseService.addData, keyed by the file name without ".csv". run makes three passes in a
 * fixed order: name (.nam) files, then the item list, then the other .arr tables, because the
 * later parsers look up the item list and the monster name table stored earlier to fill in display
 * names. Each parser maps header names to column positions, reads rows by column name and converts
 * hex numbers and space-separated byte strings. A bad row rethrows, so the whole file is reported
 * as failed and nothing is stored for it, while a counter shared by all passes numbers the files
 * in the progress messages.
 */
using MM4RomEdit.baseService;
using MM4RomEdit.moduleView.metalmax4.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MM4RomEdit.moduleView.metalmax4
{
    /// <summary>
    /// Progress goes out only through createMessage, with NORMAL, SUCCESS or FAILED states. The run
    /// override ignores its data argument.
    /// </summary>
    class StartupLoad : AbstractDataProcess
    {
        /// <summary>
        /// Running count of matched files, shared by all three loading passes, so numbering
        /// continues from one pass into the next instead of restarting.
        /// </summary>
        int index;
        /// <summary>
        /// Runs the three loading passes in dependency order. A missing namdatabase folder makes
        /// Directory.GetFiles throw here, and nothing in this method catches it.
        /// </summary>
        protected override void run(object data)
        {
            string dirPath = System.Windows.Forms.Application.StartupPath + "\\namdatabase";
            // Reset on each run so that progress numbering starts again at 1.
            index = 0;
            createMessage(string.Format("正在初始化....", ""), ProcessStateEnum.NORMAL);
            string[] res = Directory.GetFiles(dirPath);
            // Name files must be stored before loadXlsArrCsv runs, because the monster parser
            // looks up "ene_monster.nam" to replace monster names.
            loadXlsNamCsv(dirPath);
            // The item list must be stored before loadXlsArrCsv, because the unit, engine, weapon
            // and chassis parsers take their names from it by position.
            loadPriorityArrData(dirPath);
            loadXlsArrCsv(dirPath);
            createMessage(string.Format("全部加载完毕.", ""), ProcessStateEnum.NORMAL);


        }
        /*
         * 读取硬编码名称(NAM)文件
         */
        private void loadXlsNamCsv(string dirPath)
        {
            createMessage(string.Format("加载系统文字用语....", ""), ProcessStateEnum.NORMAL);
            // The directory is listed again in each pass. res.Length counts every file in the
            // folder, not only the matches, so nine files in total give progress such as "2/9"
            // even when only three are .nam files.
            string[] res = Directory.GetFiles(dirPath);
            foreach (string path in res)
            {
                string fileName = Path.GetFileName(path);
                // The match is a case-insensitive substring test, so "ene_monster.nam.csv"
                // matches, and so does any name containing ".nam" anywhere.
                if (fileName.ToLower().IndexOf(".nam") >= 0)
                {
                    index++;
                    createMessage(string.Format("开始加载数据 {0}/{1}:{2}", index, res.Length, fileName), ProcessStateEnum.NORMAL);
                    try
                    {
                        // Splitting only on '\r' leaves a leading "\n" on each later piece when
                        // the file has CRLF endings. For example, "A,B\r\n1,2\r\n" gives "A,B",
                        // "\n1,2" and "\n", and the parsers skip the final "\n" piece.
                        string[] contens = File.ReadAllText(path).Split('\r');
                        IList dataList = loadXlsNamData(contens);
                        // The key drops ".csv", so "ene_monster.nam.csv" is stored as
                        // "ene_monster.nam", the key that loadXlsEneMonsterArrData reads back.
                        DataBaseService.addData(fileName.Replace(".csv",""), dataList);
                        createMessage(string.Format("加载成功,{0}/{1}.", index, res.Length), ProcessStateEnum.SUCCESS);
                    }
                    catch (Exception e)
                    {
                        // Any read or parse error for this file ends up here. The file is reported
                        // as failed, nothing is stored under its key, and the loop moves on to the
                        // next file.
                        createMessage(string.Format("加载失败,{0}/{1}.{2}", index, res.Length, e.Message), ProcessStateEnum.FAILED);
                    }

                }
            }
            createMessage(string.Format("加载系统文字用语完毕.", ""), ProcessStateEnum.NORMAL);
        }

        /// <summary>
        /// Loads the item list on its own before the other .arr tables. Only the exact name
        /// "itemlist.arr.csv" is parsed, and other names containing "itemlist.arr" are reported as
        /// unsupported.
        /// </summary>
        private void loadPriorityArrData(string dirPath)
        {
            string[] res = Directory.GetFiles(dirPath);
            foreach (string path in res)
            {
                string fileName = Path.GetFileName(path);
                if (fileName.ToLower().IndexOf("itemlist.arr") >= 0)
                {
                    index++;
                    createMessage(string.Format("开始加载数据 {0}/{1}:{2}", index, res.Length, fileName), ProcessStateEnum.NORMAL);
                    try
                    {
                        IList dataList = null;
                        string[] contens = File.ReadAllText(path).Split('\r');

                        // The filter above lowercases the name, but this switch compares the name
                        // exactly. So "ItemList.arr.csv" passes the filter and still falls to
                        // default.
                        switch (fileName)
                        {

                            case "itemlist.arr.csv":
                                dataList = loadXlsItemlistArrData(contens);
                                break;
                            default:
                                createMessage(string.Format("加载失败,{0}/{1}.{2}", index, res.Length, "unsupported data file:" + fileName), ProcessStateEnum.FAILED);
                                // continue skips addData and the success message, so an
                                // unsupported file adds nothing to the store and leaves only its
                                // FAILED message.
                                continue;

                        }
                        // Stored as "itemlist.arr", the key that the four table parsers fetch for
                        // name lookup.
                        DataBaseService.addData(fileName.Replace(".csv", ""), dataList);
                        createMessage(string.Format("加载成功,{0}/{1}.", index, res.Length), ProcessStateEnum.SUCCESS);
                    }
                    catch (Exception e)
                    {
                        createMessage(string.Format("加载失败,{0}/{1}.{2}", index, res.Length, e.Message), ProcessStateEnum.FAILED);
                    }

                }
            }

        }

        /*
         * 读取车体配置(ARR)文件
         */
        private void loadXlsArrCsv(string dirPath)
        {
            string[] res = Directory.GetFiles(dirPath);
            foreach (string path in res)
            {
                string fileName = Path.GetFileName(path);
                // Item list files are excluded here because loadPriorityArrData has already loaded
                // them.
                if (fileName.ToLower().IndexOf(".arr") >= 0 && fileName.ToLower().IndexOf("itemlist.arr") < 0)
                {
                    index++;
                    createMessage(string.Format("开始加载数据 {0}/{1}:{2}", index, res.Length, fileName), ProcessStateEnum.NORMAL);
                    try
                    {
                        IList dataList = null;
                        string[] contens = File.ReadAllText(path).Split('\r');

                        // Each supported table has its own parser. Unknown .arr files are reported
                        // and skipped rather than stored.
                        switch (fileName)
                        {
                            case "cunit.arr.csv":
                                dataList = loadXlsCUnitArrData(contens);
                                break;
                            case "engine.arr.csv":
                                dataList = loadXlsEnginArrData(contens);
                                break;
                            case "carwepon.arr.csv":
                                dataList = loadXlsCarWeponArrData(contens);
                                break;
                            case "chassis.arr.csv":
                                dataList = loadXlsChassisArrData(contens);
                                break;
                            case "ene_monster.arr.csv":
                                dataList = loadXlsEneMonsterArrData(contens);
                                break;
                            default:
                                createMessage(string.Format("加载失败,{0}/{1}.{2}", index, res.Length, "unsupported data file:" + fileName), ProcessStateEnum.FAILED);
                                continue;

                        }
                        // Same key rule as the other passes, for example "engine.arr.csv" becomes
                        // "engine.arr".
                        DataBaseService.addData(fileName.Replace(".csv", ""), dataList);
                        createMessage(string.Format("加载成功,{0}/{1}.", index, res.Length), ProcessStateEnum.SUCCESS);
                    }
                    catch (Exception e)
                    {
                        createMessage(string.Format("加载失败,{0}/{1}.{2}", index, res.Length, e.Message), ProcessStateEnum.FAILED);
                    }

                }
            }
        }
        /// <summary>
        /// Parses a name table. contents[0] is the header row, and each later non-blank piece
        /// becomes one XlsNam read by column name, so column order in the file does not matter and
        /// extra columns are ignored.
        /// </summary>
        private List<XlsNam> loadXlsNamData(string[] contents)
        {
            List<XlsNam> xlsNams = new List<XlsNam>();
            // Maps header text to column position. A duplicate header makes Add throw, and the
            // whole file then fails. A required column missing from the header makes the lookups
            // below throw KeyNotFoundException.
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                // Skips only pieces that are exactly "\n", meaning blank lines. A line holding
                // spaces or other text is parsed and fails if its fields do not convert.
                if (!contents[k].Equals("\n"))
                {

                    try
                    {
                        XlsNam xlsNam = new XlsNam();
                        // The entry is added before its fields are set. Any failure rethrows and
                        // the list is dropped, so a half-filled entry is never stored.
                        xlsNams.Add(xlsNam);
                        string[] arr = contents[k].Split(',');

                        xlsNam.CurrentLength = Convert.ToInt32(arr[cIndex["CurrentLength"]]);
                        xlsNam.MaxLength = Convert.ToInt32(arr[cIndex["MaxLength"]]);
                        // Offset is parsed as base 16 into a long. For example, "1A2B" gives 6699.
                        // loadXlsEneMonsterArrData compares this value with a monster's
                        // NameOffsetAddr.
                        xlsNam.Offset = Convert.ToInt64(arr[cIndex["Offset"]], 16);
                        // Full-width commas become ASCII commas again, because ASCII commas
                        // separate the fields and cannot appear inside the cell itself.
                        xlsNam.Text = arr[cIndex["Text"]].Replace("，", ",");
                        // Data is hex bytes separated by spaces. For example, "0A FF  3" splits
                        // into "0A", "FF", "" and "3", giving bytes 10, 255 and 3, and the empty
                        // piece from the double space is skipped.
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsNam.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the row's exception to the console, then rethrows so the caller
                        // reports the whole file as failed.
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsNams;
        }
        /// <summary>
        /// Parses the item list with the same header-indexed scheme. TypeId and Offset are what the
        /// other parsers use to pick names for their rows.
        /// </summary>
        private List<XlsItemList> loadXlsItemlistArrData(string[] contents)
        {
            List<XlsItemList> xlsItemLists = new List<XlsItemList>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsItemList xlsItemList = new XlsItemList();
                        xlsItemLists.Add(xlsItemList);
                        string[] arr = contents[k].Split(',');


                        xlsItemList.DataId = Convert.ToInt32(arr[cIndex["DataId"]]);
                        xlsItemList.Name = arr[cIndex["Name"]].Replace("，", ",");
                        // NameOffsetAddr is base 16, while DataId, TypeId and Cost are decimal.
                        xlsItemList.NameOffsetAddr = Convert.ToInt32(arr[cIndex["NameOffsetAddr"]], 16);
                        xlsItemList.TypeId = Convert.ToInt32(arr[cIndex["TypeId"]]);
                        xlsItemList.Cost = Convert.ToInt32(arr[cIndex["Cost"]]);
                        // Each flag is true only when the cell equals "是" exactly. Any other text,
                        // including the same character with surrounding spaces, gives false.
                        xlsItemList.StarRandom = arr[cIndex["StarRandom"]].Equals("是");
                        xlsItemList.StarGet = arr[cIndex["StarGet"]].Replace("，", ",");
                        xlsItemList.IsDlc = arr[cIndex["IsDlc"]].Equals("是");

                        // Offset is read as hex. The table parsers sort items of one type by this
                        // value to match names to SeqNo.
                        xlsItemList.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsItemList.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsItemLists;
        }

        /// <summary>
        /// Parses the C unit table. Names come from item list entries of type 13, matched by
        /// position as the comment inside the loop describes.
        /// </summary>
        private List<XlsCUnit> loadXlsCUnitArrData(string[] contents)
        {
            // The lookup returns null when the item list failed to load or was missing, and "as"
            // also gives null if the stored value is not a List<XlsItemList>. In either case every
            // Name stays empty.
            List<XlsItemList> xlsItemLists = getDataFromDataBase("itemlist.arr") as List<XlsItemList>;
            List<XlsCUnit> xlsCUnits = new List<XlsCUnit>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsCUnit xlsCUnit = new XlsCUnit();
                        xlsCUnits.Add(xlsCUnit);
                        string[] arr = contents[k].Split(',');

                        xlsCUnit.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsCUnit.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        xlsCUnit.RemodelCost = Convert.ToInt32(arr[cIndex["RemodelCost"]]);
                        xlsCUnit.Weight = Convert.ToInt32(arr[cIndex["Weight"]]);
                        xlsCUnit.InitDefen = Convert.ToInt32(arr[cIndex["InitDefen"]]);
                        xlsCUnit.MaxDefen = Convert.ToInt32(arr[cIndex["MaxDefen"]]);
                        xlsCUnit.InitHitRate = Convert.ToInt32(arr[cIndex["InitHitRate"]]);
                        xlsCUnit.InitParryRate = Convert.ToInt32(arr[cIndex["InitParryRate"]]);
                        xlsCUnit.MaxHitRate = Convert.ToInt32(arr[cIndex["MaxHitRate"]]);
                        xlsCUnit.MaxParryRate = Convert.ToInt32(arr[cIndex["MaxParryRate"]]);
                        xlsCUnit.InitAbilityNum = Convert.ToInt32(arr[cIndex["InitAbilityNum"]]);
                        xlsCUnit.Ability1 = Convert.ToInt32(arr[cIndex["Ability1"]]);
                        xlsCUnit.Ability2 = Convert.ToInt32(arr[cIndex["Ability2"]]);
                        xlsCUnit.Ability3 = Convert.ToInt32(arr[cIndex["Ability3"]]);
                        xlsCUnit.AbilityName = arr[cIndex["AbilityName"]].Replace("，", ",");
                        // Default name, kept when no item list is available or when SeqNo has no
                        // matching item.
                        xlsCUnit.Name = "";
                        if (xlsItemLists != null)
                        {
                            // The names are matched by position. Type 13 items are sorted by
                            // Offset, and SeqNo indexes that sorted list. For example, if type 13
                            // items sit at offsets 0x200, 0x100 and 0x180, SeqNo 0 takes the name
                            // at 0x100 and SeqNo 1 the name at 0x180. A SeqNo at or beyond the
                            // count keeps an empty Name.
                            List<XlsItemList> namelist = xlsItemLists.Where(x => x.TypeId == 13).OrderBy(x => x.Offset).ToList();
                            if (xlsCUnit.SeqNo < namelist.Count)
                                xlsCUnit.Name = namelist[xlsCUnit.SeqNo].Name;
                        }
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsCUnit.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsCUnits;
        }

        /// <summary>
        /// Parses the engine table. It uses the same positional name match as the C unit parser,
        /// but on item list entries of type 12.
        /// </summary>
        private List<XlsEngine> loadXlsEnginArrData(string[] contents)
        {
            List<XlsItemList> xlsItemLists = getDataFromDataBase("itemlist.arr") as List<XlsItemList>;
            List<XlsEngine> xlsEngines = new List<XlsEngine>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsEngine xlsEngine = new XlsEngine();
                        xlsEngines.Add(xlsEngine);
                        string[] arr = contents[k].Split(',');

                        xlsEngine.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsEngine.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        xlsEngine.RemodelCost = Convert.ToInt32(arr[cIndex["RemodelCost"]]);
                        xlsEngine.Weight = Convert.ToInt32(arr[cIndex["Weight"]]);
                        xlsEngine.InitDefen = Convert.ToInt32(arr[cIndex["InitDefen"]]);
                        xlsEngine.MaxDefen = Convert.ToInt32(arr[cIndex["MaxDefen"]]);
                        xlsEngine.LoadPower = Convert.ToInt32(arr[cIndex["LoadPower"]]);
                        xlsEngine.Name = "";
                        if (xlsItemLists != null)
                        {
                            // Type 12 items are sorted by Offset and SeqNo indexes that list. For
                            // example, SeqNo 2 takes the name of the type 12 item with the
                            // third-lowest Offset, and a SeqNo at or beyond the count leaves Name
                            // empty.
                            List<XlsItemList> namelist = xlsItemLists.Where(x => x.TypeId == 12).OrderBy(x => x.Offset).ToList();
                            if (xlsEngine.SeqNo < namelist.Count)
                            {
                                xlsEngine.Name = namelist[xlsEngine.SeqNo].Name;
                                if (xlsEngine.SeqNo + 1 < namelist.Count)
                                {
                                    try
                                    {
                                        Convert.ToInt32(namelist[i + 1].StarGet);
                                    }
                                    catch (Exception ee)
                                    {
                                        Console.WriteLine(ee);
                                    }
                                }
                            }
                        }
                        // These fields are read after the name lookup. A conversion failure here
                        // still rethrows and fails the whole file.
                        xlsEngine.Ability = Convert.ToInt32(arr[cIndex["Ability"]]);
                        xlsEngine.AbilityName = arr[cIndex["AbilityName"]].Replace("，", ",");
                        xlsEngine.UpdateLimit = Convert.ToInt32(arr[cIndex["UpdateLimit"]]);
                        xlsEngine.UpdateDesc = arr[cIndex["UpdateDesc"]].Replace("，", ",");
                        xlsEngine.Generation = Convert.ToInt32(arr[cIndex["Generation"]]);
                        xlsEngine.Unknown = Convert.ToInt32(arr[cIndex["Unknown"]]);
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsEngine.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsEngines;
        }
        /// <summary>
        /// Parses the car weapon table. Names are matched by position against item list entries of
        /// types 14 to 19 inclusive.
        /// </summary>
        private List<XlsCarWepon> loadXlsCarWeponArrData(string[] contents)
        {
            List<XlsItemList> xlsItemLists = getDataFromDataBase("itemlist.arr") as List<XlsItemList>;
            List<XlsCarWepon> xlsCarWepons = new List<XlsCarWepon>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsCarWepon xlsCarWepon = new XlsCarWepon();
                        xlsCarWepons.Add(xlsCarWepon);
                        string[] arr = contents[k].Split(',');

                        xlsCarWepon.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsCarWepon.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        xlsCarWepon.RemodelCost = Convert.ToInt32(arr[cIndex["RemodelCost"]]);
                        xlsCarWepon.RemodelWeight = Convert.ToInt32(arr[cIndex["RemodelWeight"]]);
                        xlsCarWepon.Weight = Convert.ToInt32(arr[cIndex["Weight"]]);
                        xlsCarWepon.InitDefen = Convert.ToInt32(arr[cIndex["InitDefen"]]);
                        xlsCarWepon.MaxDefen = Convert.ToInt32(arr[cIndex["MaxDefen"]]);
                        xlsCarWepon.InitAttack = Convert.ToInt32(arr[cIndex["InitAttack"]]);
                        xlsCarWepon.AttAttribute = Convert.ToInt32(arr[cIndex["AttAttribute"]]);
                        xlsCarWepon.AttAnime = Convert.ToInt32(arr[cIndex["AttAnime"]]);
                        xlsCarWepon.AttRange = Convert.ToInt32(arr[cIndex["AttRange"]]);
                        xlsCarWepon.InitBombNum = Convert.ToInt32(arr[cIndex["InitBombNum"]]);
                        xlsCarWepon.MaxBombNum = Convert.ToInt32(arr[cIndex["MaxBombNum"]]);
                        xlsCarWepon.MaxAttack = Convert.ToInt32(arr[cIndex["MaxAttack"]]);
                        xlsCarWepon.AttRangeName = arr[cIndex["AttRangeName"]].Replace("，", ",");
                        xlsCarWepon.Name = "";
                        if (xlsItemLists != null)
                        {
                            // All six types form one sequence sorted by Offset. For example, with
                            // a type 14 item at 0x300 and a type 17 item at 0x100, SeqNo 0 takes
                            // the type 17 name and SeqNo 1 the type 14 name.
                            List<XlsItemList> namelist = xlsItemLists.Where(x => x.TypeId >= 14 && x.TypeId < 20).OrderBy(x => x.Offset).ToList();
                            if (xlsCarWepon.SeqNo < namelist.Count)
                                xlsCarWepon.Name = namelist[xlsCarWepon.SeqNo].Name;
                        }
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsCarWepon.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsCarWepons;
        }

        /// <summary>
        /// Parses the chassis table. Names are matched by position against item list entries of
        /// type 11, using the same sorting by Offset.
        /// </summary>
        private List<XlsChassis> loadXlsChassisArrData(string[] contents)
        {
            List<XlsItemList> xlsItemLists = getDataFromDataBase("itemlist.arr") as List<XlsItemList>;
            List<XlsChassis> xlsChassiss = new List<XlsChassis>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsChassis xlsChassis = new XlsChassis();
                        xlsChassiss.Add(xlsChassis);
                        string[] arr = contents[k].Split(',');

                        xlsChassis.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsChassis.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        // DoubleC and DoubleE follow the same rule as the item list flags: they
                        // are true only for the exact "是" cell.
                        xlsChassis.DoubleC = arr[cIndex["DoubleC"]].Equals("是");
                        xlsChassis.DoubleE = arr[cIndex["DoubleE"]].Equals("是");


                        // Each of the six hole numbers is read as decimal and paired with its
                        // free-text remark column, with full-width commas restored.
                        xlsChassis.Hole1 = Convert.ToInt32(arr[cIndex["Hole1"]]);
                        xlsChassis.Hole1Remark = arr[cIndex["Hole1Remark"]].Replace("，", ",");
                        xlsChassis.Hole2 = Convert.ToInt32(arr[cIndex["Hole2"]]);
                        xlsChassis.Hole2Remark = arr[cIndex["Hole2Remark"]].Replace("，", ",");
                        xlsChassis.Hole3 = Convert.ToInt32(arr[cIndex["Hole3"]]);
                        xlsChassis.Hole3Remark = arr[cIndex["Hole3Remark"]].Replace("，", ",");
                        xlsChassis.Hole4 = Convert.ToInt32(arr[cIndex["Hole4"]]);
                        xlsChassis.Hole4Remark = arr[cIndex["Hole4Remark"]].Replace("，", ",");
                        xlsChassis.Hole5 = Convert.ToInt32(arr[cIndex["Hole5"]]);
                        xlsChassis.Hole5Remark = arr[cIndex["Hole5Remark"]].Replace("，", ",");
                        xlsChassis.Hole6 = Convert.ToInt32(arr[cIndex["Hole6"]]);
                        xlsChassis.Hole6Remark = arr[cIndex["Hole6Remark"]].Replace("，", ",");
                        xlsChassis.Remodel = Convert.ToInt32(arr[cIndex["Remodel"]]);
                        xlsChassis.Type = Convert.ToInt32(arr[cIndex["Type"]]);
                        xlsChassis.TypeName = arr[cIndex["TypeName"]].Replace("，", ",");
                        xlsChassis.Level = Convert.ToInt32(arr[cIndex["Level"]]);
                        xlsChassis.Storage = Convert.ToInt32(arr[cIndex["Storage"]]);
                        xlsChassis.Ability = Convert.ToInt32(arr[cIndex["Ability"]]);
                        xlsChassis.AbilityName = arr[cIndex["AbilityName"]].Replace("，", ",");
                        xlsChassis.Name = "";
                        if (xlsItemLists != null)
                        {
                            List<XlsItemList> namelist = xlsItemLists.Where(x => x.TypeId == 11).OrderBy(x => x.Offset).ToList();
                            if (xlsChassis.SeqNo < namelist.Count)
                                xlsChassis.Name = namelist[xlsChassis.SeqNo].Name;
                        }
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsChassis.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsChassiss;
        }

        /// <summary>
        /// Parses the monster table. Unlike the other tables, names come from the monster name
        /// table, matched by offset rather than by position.
        /// </summary>
        private List<XlsMonster> loadXlsEneMonsterArrData(string[] contents)
        {
            List<XlsItemList> xlsItemLists = getDataFromDataBase("itemlist.arr") as List<XlsItemList>;
            // "ene_monster.nam" is stored by loadXlsNamCsv in the first pass. If that file failed
            // or was absent, this is null and the Name column from the CSV is kept.
            List<XlsNam> xlsNams = getDataFromDataBase("ene_monster.nam") as List<XlsNam>;
            List<XlsMonster> xlsMonsters = new List<XlsMonster>();
            Dictionary<string, int> cIndex = new Dictionary<string, int>();
            string title = contents[0];
            int i = 0;
            foreach (string name in title.Split(','))
            {
                cIndex.Add(name, i++);
            }
            for (int k = 1; k < contents.Length; k++)
            {
                if (!contents[k].Equals("\n"))
                {
                    try
                    {
                        XlsMonster xlsMonster = new XlsMonster();
                        xlsMonsters.Add(xlsMonster);
                        string[] arr = contents[k].Split(',');

                        xlsMonster.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsMonster.Offset = Convert.ToInt32(arr[cIndex["Offset"]], 16);
                        xlsMonster.NameOffsetAddr = Convert.ToInt32(arr[cIndex["NameOffsetAddr"]],16);
                        // The CSV's own Name is the fallback, used when no name entry matches the
                        // offset.
                        xlsMonster.Name = arr[cIndex["Name"]];
                        if (xlsNams != null)
                        {
                            // Takes the first name entry whose Offset equals NameOffsetAddr, with
                            // the int widened to long for the comparison. For example,
                            // NameOffsetAddr "3F0" is 1008 and matches the entry whose Offset is
                            // 1008.
                            XlsNam nam = xlsNams.FirstOrDefault(x => x.Offset == xlsMonster.NameOffsetAddr);
                            if (nam!=null)
                            {
                                xlsMonster.Name = nam.Text;
                            }
                        }
                        // The remaining stat columns are decimal integers. Any non-numeric or
                        // empty cell throws and fails the whole file.
                        xlsMonster.Appearance = Convert.ToInt32(arr[cIndex["Appearance"]]);
                        xlsMonster.Hp = Convert.ToInt32(arr[cIndex["Hp"]]);
                        xlsMonster.Attack = Convert.ToInt32(arr[cIndex["Attack"]]);
                        xlsMonster.Defence = Convert.ToInt32(arr[cIndex["Defence"]]);
                        xlsMonster.Speed = Convert.ToInt32(arr[cIndex["Speed"]]);


                        xlsMonster.Exp = Convert.ToInt32(arr[cIndex["Exp"]]);
                        xlsMonster.Gold = Convert.ToInt32(arr[cIndex["Gold"]]);
                        xlsMonster.SeqNoSub = Convert.ToInt32(arr[cIndex["SeqNoSub"]]);
                        xlsMonster.SeqNo = Convert.ToInt32(arr[cIndex["SeqNo"]]);
                        xlsMonster.Level = Convert.ToInt32(arr[cIndex["Level"]]);
                        xlsMonster.Hit = Convert.ToInt32(arr[cIndex["Hit"]]);
                        xlsMonster.Parry = Convert.ToInt32(arr[cIndex["Parry"]]);
                        xlsMonster.ActionTimes = Convert.ToInt32(arr[cIndex["ActionTimes"]]);
                        xlsMonster.Hit = Convert.ToInt32(arr[cIndex["Hit"]]);

                        xlsMonster.UnknownResist1 = Convert.ToInt32(arr[cIndex["UnknownResist1"]]);
                        xlsMonster.UnknownResist2 = Convert.ToInt32(arr[cIndex["UnknownResist2"]]);
                        xlsMonster.NormalResist = Convert.ToInt32(arr[cIndex["NormalResist"]]);
                        xlsMonster.FireResist = Convert.ToInt32(arr[cIndex["FireResist"]]);
                        xlsMonster.IceResist = Convert.ToInt32(arr[cIndex["IceResist"]]);
                        xlsMonster.ElectriResist = Convert.ToInt32(arr[cIndex["ElectriResist"]]);
                        xlsMonster.SoundResist = Convert.ToInt32(arr[cIndex["SoundResist"]]);
                        xlsMonster.GasResist = Convert.ToInt32(arr[cIndex["GasResist"]]);
                        xlsMonster.LaserRsist = Convert.ToInt32(arr[cIndex["LaserRsist"]]);

                        // Each drop has an item number, a rate and a remark. Only the remark gets
                        // its full-width commas restored.
                        xlsMonster.Drop1 = Convert.ToInt32(arr[cIndex["Drop1"]]);
                        xlsMonster.Drop1Rate = Convert.ToInt32(arr[cIndex["Drop1Rate"]]);
                        xlsMonster.Drop1Remark = arr[cIndex["Drop1Remark"]].Replace("，", ",");
                        xlsMonster.Drop2 = Convert.ToInt32(arr[cIndex["Drop2"]]);
                        xlsMonster.Drop2Rate = Convert.ToInt32(arr[cIndex["Drop2Rate"]]);
                        xlsMonster.Drop2Remark = arr[cIndex["Drop2Remark"]].Replace("，", ",");
                        xlsMonster.Drop3 = Convert.ToInt32(arr[cIndex["Drop3"]]);
                        xlsMonster.Drop3Rate = Convert.ToInt32(arr[cIndex["Drop3Rate"]]);
                        xlsMonster.Drop3Remark = arr[cIndex["Drop3Remark"]].Replace("，", ",");
                        xlsMonster.Drop4 = Convert.ToInt32(arr[cIndex["Drop4"]]);
                        xlsMonster.Drop4Rate = Convert.ToInt32(arr[cIndex["Drop4Rate"]]);
                        xlsMonster.Drop4Remark = arr[cIndex["Drop4Remark"]].Replace("，", ",");

                        // The six action columns are parsed like Data: hex bytes separated by
                        // spaces, with empty pieces skipped. An empty cell gives an empty action
                        // list.
                        foreach (string b in arr[cIndex["Action1Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action1Code.Add(Convert.ToByte(b, 16));
                        }
                        foreach (string b in arr[cIndex["Action2Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action2Code.Add(Convert.ToByte(b, 16));
                        }
                        foreach (string b in arr[cIndex["Action3Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action3Code.Add(Convert.ToByte(b, 16));
                        }
                        foreach (string b in arr[cIndex["Action4Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action4Code.Add(Convert.ToByte(b, 16));
                        }
                        foreach (string b in arr[cIndex["Action5Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action5Code.Add(Convert.ToByte(b, 16));
                        }
                        foreach (string b in arr[cIndex["Action6Code"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Action6Code.Add(Convert.ToByte(b, 16));
                        }

                        // Data is parsed last. A bad byte anywhere in it still discards the whole
                        // table.
                        foreach (string b in arr[cIndex["Data"]].Split(' '))
                        {
                            if (!string.IsNullOrEmpty(b))
                                xlsMonster.Data.Add(Convert.ToByte(b, 16));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the row's exception and rethrows, so the file is reported as failed
                        // and no monster list is stored.
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            return xlsMonsters;
        }
    }
}
