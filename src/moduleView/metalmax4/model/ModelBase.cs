using System.Collections.Generic;

namespace MM4RomEdit.moduleView.metalmax4.model
{
    /// <summary>
    /// 数据记录的基类
    /// </summary>
    public abstract class ModelBase
    {
        /// <summary>
        /// 原始二进制数据
        /// </summary>
        public List<byte> Data { get; } = new List<byte>();

        /// <summary>
        /// 列表中显示的名称
        /// </summary>
        public abstract string getText();
    }
}
