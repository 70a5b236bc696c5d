/*
 * Status codes carried by progress and broadcast messages; decoders send NORMAL, and failures send
 * FAILED.
 */
namespace MM4RomEdit.baseService
{
    /// <summary>
    /// 处理状态的枚举类别
    /// </summary>
    public enum ProcessStateEnum
    {
        NORMAL, SUCCESS ,WARNING, FAILED 
    }
}
