namespace MM4RomEdit.moduleView.metalmax4.FileDecode
{
    /// <summary>
    /// 字节辅助
    /// </summary>
    class HexHelper
    {
        /// <summary>
        /// 高4位，0xE4 得 0xE
        /// </summary>
        public static int GetByteHigh(byte data)
        {
            return data >> 4;
        }

        /// <summary>
        /// 低4位，0xE4 得 0x4
        /// </summary>
        public static int GetByteLow(byte data)
        {
            return data & 0x0F;
        }
    }
}
