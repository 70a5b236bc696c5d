/*
 * Holds decoded data tables in one process-wide dictionary keyed by string, and answers offset and
 * name lookups from settings.ini beside the executable. addData and getData share that dictionary;
 * each name getter goes through getName, which reloads the ini file.
 */
using SharpConfig;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace MM4RomEdit.moduleView.metalmax4
{
    /// <summary>
    /// 数据仓库：按key保存解码后的数据表；从exe旁的settings.ini读取数据位置和名称表
    /// </summary>
    public class DataBaseService
    {
        /// <summary>
        /// Static and concurrent, so all callers in the process share one store, including callers
        /// on different threads.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> dataBase = new ConcurrentDictionary<string, object>();

        public static void addData(string key, object data)
        {
            // The indexer assignment replaces any value already stored under the key instead of
            // throwing on a duplicate.
            dataBase[key] = data;
        }

        /// <summary>
        /// A key never stored gives null.
        /// </summary>
        public static object getData(string key)
        {
            object data;
            dataBase.TryGetValue(key, out data);
            return data;
        }

        /// <summary>
        /// 数据表在rom中的位置：data_offset、data_length，16进制
        /// </summary>
        public static Section getOffsetConfigSection(string name)
        {
            return loadConfig()[name];
        }

        public static string getWeponAttkRange(int code)
        {
            return getName("wepon_attack_range", code);
        }

        public static string getChassisSeriesName(int code)
        {
            return getName("chassis_series", code);
        }

        public static string getTankAbility(int code)
        {
            return getName("tank_ability", code);
        }

        public static string getEngineBonusName(int code)
        {
            return getName("engine_bonus", code);
        }

        /// <summary>
        /// 名称表的一行为 代码=名称，代码为10进制；没有该代码时为""
        /// </summary>
        private static string getName(string sectionName, int code)
        {
            // For example, code 3 in engine_bonus reads key "3"; a missing section also yields "",
            // not an exception.
            return loadConfig()[sectionName][code.ToString()].StringValue;
        }

        /// <summary>
        /// The file is read on every call, so a change to it takes effect without a restart.
        /// </summary>
        private static Configuration loadConfig()
        {
            return Configuration.LoadFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini"));
        }
    }
}
