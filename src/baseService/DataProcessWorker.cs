/*
 * Runs a handler on a new thread for each call, in two forms: one for an in-memory byte buffer
 * with a broadcast key, and one for a file path that doubles as the key. Only failure is reported
 * here: an exception becomes a final FAILED broadcast under that key. Progress and success
 * messages are left to the handler, as the decoders' loadData methods send them.
 */
using System;
using System.Threading;

namespace MM4RomEdit.baseService
{
    /// <summary>
    /// 数据处理器
    /// </summary>
    public class DataProcessWorker
    {
        public delegate Object ProcessDataHandler(byte[] data, string key);
        public delegate Object ProcessFileHandler(String filePath);


        /// <summary>
        /// 启动数据处理器
        /// </summary>
        /// <param name="key">广播的key值，关联UI界面</param>
        /// <param name="data">准备解码的数据</param>
        /// <param name="processHandler">处理函数</param>
        public static void run(string key ,byte[] data,ProcessDataHandler processHandler)
        {
            // A null handler makes the call a silent no-op with no broadcast, so a listener
            // waiting on the key hears nothing.
            if (processHandler == null)
            {
                return;
            }
            new System.Threading.Thread(()=> {
                try
                {
                    // The handler's return value is dropped; results reach other code only through
                    // what the handler broadcasts or stores.
                    processHandler(data, key);
                }
                catch (Exception ex) {
                    BroadCastService.createMessage("process data error," + ex.Message, ProcessStateEnum.FAILED, null,key, true);
                }
               
            }).Start();
        }
        /// <summary>
        /// 启动数据处理器
        /// </summary>
        /// <param name="filePath">准备处理的文件路径，同时作为广播的key值</param>
        /// <param name="processHandler">处理函数</param>
        public static void run(string filePath, ProcessFileHandler processHandler)
        {
            if (processHandler == null)
            {
                return;
            }
            new System.Threading.Thread(() => {
                try
                {
                    processHandler(filePath);
                }
                catch (Exception ex) {
                    BroadCastService.createMessage("process file error," + ex.Message, ProcessStateEnum.FAILED, null, filePath, true);
                }

            }).Start();
        }

    }
}
