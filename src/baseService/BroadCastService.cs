/*
 * Static message bus shared by the decoders and DataProcessWorker: createMessage raises one static
 * event for all subscribers. Each message carries a key so a listener can pick out the job it
 * follows, and isComplete marks a job's last message.
 */
using System;

namespace MM4RomEdit.baseService
{
    class BroadCastService
    {
        public delegate void ProgressChangeHandle(object sender, ProgressHandleArgs e);
        /// <summary>
        /// Being static, the event keeps its subscribers referenced until they unsubscribe. It is
        /// raised on the caller's thread with a null sender.
        /// </summary>
        public static event ProgressChangeHandle ProgressChange;
        public class ProgressHandleArgs : EventArgs
        {
            public readonly string Msg;
            public readonly ProcessStateEnum Code;
            public readonly bool isComplete;
            public readonly Object Data;
            public readonly string key;
            public readonly DateTime Time = DateTime.Now;
            public ProgressHandleArgs(string msg, ProcessStateEnum code, Object data,string key, bool isEnd)
            {
                this.Msg = msg;
                this.Code = code;
                this.Data = data;
                this.isComplete = isEnd;
                this.key = key;
            }
        }
        private static void OnProgressChange(ProgressHandleArgs e)
        {
            if (ProgressChange != null)
                ProgressChange(null, e);
        }

        public static void createMessage(string msg, ProcessStateEnum code, Object data,string key, bool complete = false)
        {
            OnProgressChange(new ProgressHandleArgs(msg, code, data, key,complete));
        }

    }
}
