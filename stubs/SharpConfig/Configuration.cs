// Stand-in for the SharpConfig library, which NuGet here does not serve: only the members that
// DataBaseService and CCIRomLoad call. The ini-parser-netstandard package parses the file.
using IniParser;
using IniParser.Model;
using System.Text;

namespace SharpConfig
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public class Configuration
    {
        private readonly IniData data;

        private Configuration(IniData data)
        {
            this.data = data;
        }

        public static Configuration LoadFromFile(string filename)
        {
            return new Configuration(new FileIniDataParser().ReadFile(filename, Encoding.UTF8));
        }

        /// <summary>
        /// A section missing from the file gives an empty section.
        /// </summary>
        public Section this[string name]
        {
            get { return new Section(data.Sections[name]); }
        }
    }

    public class Section
    {
        private readonly KeyDataCollection keys;

        internal Section(KeyDataCollection keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// A setting missing from the section gives an empty value.
        /// </summary>
        public Setting this[string name]
        {
            get { return new Setting(keys == null ? null : keys[name]); }
        }
    }

    public class Setting
    {
        private readonly string value;

        internal Setting(string value)
        {
            this.value = value;
        }

        public string StringValue
        {
            get { return value ?? ""; }
        }
    }
}
