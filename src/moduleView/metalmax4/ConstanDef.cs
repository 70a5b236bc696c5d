/*
 * Holds string constants, each a lowercase key that other code can use by name instead of
 * repeating the literal; const values are copied into referencing code at compile time, so
 * changing one needs those callers rebuilt.
 */
namespace MM4RomEdit.moduleView.metalmax4
{
    public class ConstanDef
    {
        public const string ArrFileKey_itemlist = "itemlist";
        public const string ArrFileKey_btl_actdata = "btl_actdata";
        public const string ArrFileKey_carinit = "carinit";
        public const string ArrFileKey_carwepon = "carwepon";

        public const string ArrFileKey_chassis = "chassis";
        public const string ArrFileKey_cunit = "cunit";
        public const string ArrFileKey_engine = "engine";
        
        public const string ArrFileKey_monster = "monster";


        /// <summary>
        /// These names mix case, but their values stay lowercase like every other key here.
        /// </summary>
        public const string ArrFileKey_Human_Wepon = "human_wepon";
        public const string ArrFileKey_Human_Armors = "human_armors";

    }
}
