using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    class CodeTableHelper
    {
        public static Dictionary<string, string> load(string charsetTxtFile, string charsetXlltFile)
        {
            Dictionary<string, string> charList = new Dictionary<string, string>();
            var txtCharList = loadcharsetTxtFile(charsetTxtFile);
            foreach (string item in txtCharList)
            {
                // A character that the file holds more than once keeps one entry.
                charList[String2Unicode(item)] = item;
                Unicode2String(String2Unicode(item));
            }

            return charList;
        }


        public static string String2Unicode(string source)
        {
            var bytes = Encoding.Unicode.GetBytes(source);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i += 2)
                stringBuilder.AppendFormat("\\u{0}{1}", bytes[i + 1].ToString("x").PadLeft(2, '0'), bytes[i].ToString("x").PadLeft(2, '0'));
            return stringBuilder.ToString();
        }
        public static string Unicode2String(string source)
        {
            return new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase | RegexOptions.Compiled)
                .Replace(source, x => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
        }

        /// <summary>
        /// Reads the XML with DTDs allowed but with no resolver, so no outside resource is fetched,
        /// and prints each ';'-separated piece of the first /letter-list/body/letter node; it
        /// throws if that node is absent.
        /// </summary>
        private static List<string> loadcharsetXlltFile(string charsetXlltFile)
        {
            List<string> charList = new List<string>();
            if (!System.IO.File.Exists(charsetXlltFile))
            {
                throw new Exception("file not exist:" + charsetXlltFile);
            }

            XmlReaderSettings setting = new XmlReaderSettings();
            setting.XmlResolver = null;
            setting.ProhibitDtd = false;
            XmlReader reader = XmlReader.Create(charsetXlltFile, setting);
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            foreach (string item in doc.SelectSingleNode("/letter-list/body/letter").InnerText.Split(new char[] { ';' }))
            {

                Console.WriteLine(item);
            }
            return charList;
        }
        /// <summary>
        /// Every character of every line is kept in file order, duplicates included; line breaks
        /// are not, since ReadAllLines strips them, and empty lines add nothing. A missing file
        /// throws with its path.
        /// </summary>
        private static List<string> loadcharsetTxtFile(string charsetTxtFile)
        {
            List<string> charList = new List<string>();
            if (!System.IO.File.Exists(charsetTxtFile))
            {
                throw new Exception("file not exist:"+ charsetTxtFile);
            }
            string[] lines = System.IO.File.ReadAllLines(charsetTxtFile);
            foreach (string item in lines)
            {
                for (int i = 0; i < item.Length; i++)
                {
                    charList.Add(item.Substring(i, 1));
                }
            }
            return charList;
        }
    }
}
