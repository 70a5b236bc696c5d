/*
 * Small file helpers: read a whole file, overwrite bytes in place inside a binary file, and write
 * a text file, creating its folder first.
 */
using System;
using System.IO;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    /// <summary>
    /// 文件操作辅助
    /// </summary>
    class FileOperateHelper
    {
        public static byte[] readAllBytes(string filePath)
        {
            // A missing file throws a plain Exception naming the path.
            if (!System.IO.File.Exists(filePath))
            {
                throw new Exception("file not exist:" + filePath);
            }
            using (FileStream fsSource = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] buffer = new byte[fsSource.Length];
                fsSource.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }
        /// <summary>
        /// Writes data over the file at offset without shortening the file, then reads the same
        /// range back and returns it, so a caller can compare it with what was written; an offset
        /// past the end grows the file.
        /// </summary>
        public static byte[] modifyBin(string filePath, int offset, byte[] data)
        {
            using (FileStream fsSource = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite))
            {
                fsSource.Seek(offset, SeekOrigin.Begin); fsSource.Write(data, 0, data.Length);
                fsSource.Flush();

                byte[] thisData = new byte[data.Length];
                fsSource.Seek(offset, SeekOrigin.Begin);
                for (int i = 0; i < data.Length; i++)
                {
                    thisData[i] = (byte)fsSource.ReadByte();
                }
                return thisData;
            }
        }

        /// <summary>
        /// output file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="content"></param>
        public static void outputTextFile(string filePath,string content)
        {
            FileStream fs = null;
            StreamWriter streamWriter = null;
            try
            {
                System.IO.FileInfo fi = new FileInfo(filePath);

                System.IO.DirectoryInfo dirInfo = fi.Directory;
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }


                // FileMode.Create overwrites an existing file; WriteLine adds one CRLF after the
                // content.
                fs = new FileStream(filePath, FileMode.Create);
                streamWriter = new StreamWriter(fs) { NewLine = "\r\n" };
                streamWriter.WriteLine(content);
                streamWriter.Flush();
                return;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Writer and stream are closed here whether writing worked or not; the exception
                // still reaches the caller.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }

        }
    }
}
