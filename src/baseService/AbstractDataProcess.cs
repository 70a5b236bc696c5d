/*
 * Base for background jobs: begin runs the subclass's run on a new thread and reports through the
 * ProgressChange event, and a thrown exception becomes a final FAILED message. Subclasses send
 * progress through createMessage and share results through the keyed DataBaseService store.
 */
using MM4RomEdit.moduleView.metalmax4;
using System;

namespace MM4RomEdit.baseService
{
    public abstract class AbstractDataProcess
    {

        public delegate void ProgressChangeHandle(object sender, ProgressHandleArgs e);
        public event ProgressChangeHandle ProgressChange;
        /// <summary>
        /// Event payload; Time is stamped when the args are built, which for messages sent during
        /// run is on the worker thread.
        /// </summary>
        public class ProgressHandleArgs : EventArgs
        {
            public readonly string Msg;
            public readonly ProcessStateEnum Code;
            public readonly bool isEnd;
            public readonly Object Data;
            public readonly DateTime Time = DateTime.Now;
            public ProgressHandleArgs(string msg, ProcessStateEnum code, Object data, bool isEnd)
            {
                this.Msg = msg;
                this.Code = code;
                this.Data = data;
                this.isEnd = isEnd;
            }
        }
        void OnProgressChange(ProgressHandleArgs e)
        {
            // The event is null with no subscribers. Handlers run on the thread that raised the
            // message, usually the worker, so UI code must marshal to its own thread; the sender
            // is always null.
            if (ProgressChange != null)
                ProgressChange(null, e);
        }
        private void pushMessage(string msg, ProcessStateEnum code, Object data, bool complete = false)
        {
            OnProgressChange(new ProgressHandleArgs(msg, code,data, complete));
        }

        private void pushException(Exception ex,Object data, bool complete = false)
        {
            pushMessage(ex.Message,ProcessStateEnum.FAILED,data,complete);
        }

        /// <summary>
        /// Returns at once. isRun is set inside the new thread, so IsRun can still read false right
        /// after begin returns. The finally block resets it whether run finishes or throws, and the
        /// catch sends a message marked as the end, with null data.
        /// </summary>
        public void begin(Object data)
        {
            new System.Threading.Thread(() => {
                try
                {
                    isRun = true;
                    run(data);

                }
                catch (Exception ex)
                {
                    pushMessage("process data error," + ex.Message, ProcessStateEnum.FAILED, null, true);
                }
                finally
                {
                    isRun = false;
                }

                

            }).Start();
        }

        bool isRun=false;
        public bool IsRun
        {
            get
            {
                return this.isRun;
            }
        }
        protected abstract void run(Object data);
        /// <summary>
        /// Messages sent this way are never marked as the end; dataForProcess reaches subscribers
        /// as Data.
        /// </summary>
        protected void createMessage(string msg, ProcessStateEnum code, Object dataForProcess = null)
        {
            pushMessage(msg, code,dataForProcess, false);
        }

        protected void addDataToDataBase(string key,Object data)
        {
            DataBaseService.addData(key, data);
        }
        protected Object getDataFromDataBase(string key)
        {
          return  DataBaseService.getData(key);
        }
    }
}
