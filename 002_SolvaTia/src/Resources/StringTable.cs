/*
 * Serves a fixed set of text entries from one shared byte array, decoding each entry on its first
 * request and returning the kept string on later calls. Each numbered accessor reads its own slot
 * in CachedStrings and, when that slot is still null, calls DecodeAndCache with the slot number
 * and the byte range it owns. DecodeAndCache turns that range into a UTF-8 string, stores it in
 * the slot and returns it. The static constructor runs before any accessor, so both arrays already
 * exist on the first call. Entries sit end to end: entry 0 covers bytes 0–16, and entry 1 starts
 * at 17.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]

internal partial class StringTable
{
    /// <summary>
    /// Holds the bytes of every entry back to back, with no lengths or separators; an entry's
    /// extent comes only from the offset and count its accessor passes. The field is internal,
    /// static and not readonly, so it can be replaced or written after startup. Any slot already
    /// filled in CachedStrings keeps the text decoded from the earlier bytes.
    /// </summary>
    internal static byte[] EncodedData;
    /// <summary>
    /// One slot per entry number, null until that entry is first read. Accessors treat null as "not
    /// decoded yet", so once a slot holds a string, even an empty one, every later call returns it
    /// directly. Nothing in this class sets a slot back to null.
    /// </summary>
    internal static string[] CachedStrings;

    /// <summary>
    /// The packed bytes are not in this source, so the store is zeroed at the sizes the accessors
    /// need (entries 0 through 922, ending at 24959) and every entry decodes to NUL characters.
    /// </summary>
    static StringTable()
    {
        // Sized 923, so valid slot numbers run from 0 to 922. An accessor with a number of 923 or
        // more would throw IndexOutOfRangeException on its cache read, before any decoding starts.
        // Every slot starts null, which is what makes the first call to each accessor decode.
        CachedStrings = new string[923];
        // A new byte array is zero-filled, and a zero byte decodes to one NUL char, so an entry's
        // string length equals its count. For example, entry 3 (offset 66, count 1) yields one
        // char. The last accessor here, Resource363, reads up to 9378 + 6 = 9384, which is inside
        // the 24959 bytes.
        EncodedData = new byte[24959];
    }

    /// <summary>
    /// Shared by every accessor: index selects the cache slot, and offset and count select the
    /// bytes. Callers must pass the same index they just checked. If they passed a different one,
    /// the accessor would miss its cache on every call and overwrite another entry's slot.
    /// </summary>
    private static string DecodeAndCache(int index, int offset, int count)
    {
        // count is a number of bytes, not chars. A two-byte UTF-8 sequence becomes one char, so
        // Length can be smaller than count, and a range that cuts such a sequence in half decodes
        // to U+FFFD. A range that runs past the end of the array throws
        // ArgumentOutOfRangeException, and then nothing is cached.
        string value = Encoding.UTF8.GetString(EncodedData, offset, count);
        // The string is stored before it is returned, so the next call's ?? test finds a non-null
        // value. Two threads that both find the slot null can each decode and write. If the bytes
        // are unchanged, both strings hold the same text and the later write wins.
        CachedStrings[index] = value;
        // Returns the instance just stored, so later cached calls get this same reference unless a
        // concurrent first call replaced it.
        return value;
    }

    /// <summary>
    /// Entry 0 opens the store at byte 0 and spans 17 bytes, 0 through 16. Entry 1's offset of 17
    /// is exactly 0 + 17, the same start-equals-previous-end pattern each following accessor keeps.
    /// </summary>
    public static string Resource0()
    {
        return CachedStrings[0] ?? DecodeAndCache(0, 0, 17);
    }

    /// <summary>
    /// 17 + 27 = 44, which is where Resource2 begins. Adding an entry without overlap means giving
    /// it a range past the current last byte, not slicing into a neighbour's range.
    /// </summary>
    public static string Resource1()
    {
        return CachedStrings[1] ?? DecodeAndCache(1, 17, 27);
    }

    public static string Resource2()
    {
        return CachedStrings[2] ?? DecodeAndCache(2, 44, 22);
    }

    /// <summary>
    /// A one-byte entry at offset 66. With a zeroed store it returns a single NUL char, not an
    /// empty string, and that non-null result is cached like any other.
    /// </summary>
    public static string Resource3()
    {
        return CachedStrings[3] ?? DecodeAndCache(3, 66, 1);
    }

    /// <summary>
    /// Resource4 and Resource5 both have count 4 but use separate ranges, 67–70 and 71–74, so equal
    /// counts do not mean shared bytes.
    /// </summary>
    public static string Resource4()
    {
        return CachedStrings[4] ?? DecodeAndCache(4, 67, 4);
    }

    public static string Resource5()
    {
        return CachedStrings[5] ?? DecodeAndCache(5, 71, 4);
    }

    public static string Resource6()
    {
        return CachedStrings[6] ?? DecodeAndCache(6, 75, 22);
    }

    /// <summary>
    /// 97 + 43 = 140, the offset Resource8 uses, so bytes 97 through 139 belong to entry 7 alone.
    /// </summary>
    public static string Resource7()
    {
        return CachedStrings[7] ?? DecodeAndCache(7, 97, 43);
    }

    public static string Resource8()
    {
        return CachedStrings[8] ?? DecodeAndCache(8, 140, 48);
    }

    /// <summary>
    /// 188 + 13 = 201, where Resource10 starts. The first call decodes 13 bytes, and later calls
    /// only read slot 9.
    /// </summary>
    public static string Resource9()
    {
        return CachedStrings[9] ?? DecodeAndCache(9, 188, 13);
    }

    public static string Resource10()
    {
        return CachedStrings[10] ?? DecodeAndCache(10, 201, 39);
    }

    public static string Resource11()
    {
        return CachedStrings[11] ?? DecodeAndCache(11, 240, 27);
    }

    public static string Resource12()
    {
        return CachedStrings[12] ?? DecodeAndCache(12, 267, 26);
    }

    public static string Resource13()
    {
        return CachedStrings[13] ?? DecodeAndCache(13, 293, 32);
    }

    /// <summary>
    /// 325 + 12 = 337 matches Resource15's offset. Method number, slot index and first
    /// DecodeAndCache argument are all 14 here; the three must match for the cache to hit.
    /// </summary>
    public static string Resource14()
    {
        return CachedStrings[14] ?? DecodeAndCache(14, 325, 12);
    }

    public static string Resource15()
    {
        return CachedStrings[15] ?? DecodeAndCache(15, 337, 16);
    }

    public static string Resource16()
    {
        return CachedStrings[16] ?? DecodeAndCache(16, 353, 29);
    }

    public static string Resource17()
    {
        return CachedStrings[17] ?? DecodeAndCache(17, 382, 36);
    }

    public static string Resource18()
    {
        return CachedStrings[18] ?? DecodeAndCache(18, 418, 7);
    }

    public static string Resource19()
    {
        return CachedStrings[19] ?? DecodeAndCache(19, 425, 16);
    }

    public static string Resource20()
    {
        return CachedStrings[20] ?? DecodeAndCache(20, 441, 30);
    }

    /// <summary>
    /// A one-byte entry at 471 that ends at 472, where Resource22 starts.
    /// </summary>
    public static string Resource21()
    {
        return CachedStrings[21] ?? DecodeAndCache(21, 471, 1);
    }

    public static string Resource22()
    {
        return CachedStrings[22] ?? DecodeAndCache(22, 472, 30);
    }

    /// <summary>
    /// A 77-byte range: 502 + 77 = 579, Resource24's offset. A longer entry only costs more on its
    /// first call, since later calls return the cached string.
    /// </summary>
    public static string Resource23()
    {
        return CachedStrings[23] ?? DecodeAndCache(23, 502, 77);
    }

    public static string Resource24()
    {
        return CachedStrings[24] ?? DecodeAndCache(24, 579, 25);
    }

    public static string Resource25()
    {
        return CachedStrings[25] ?? DecodeAndCache(25, 604, 8);
    }

    public static string Resource26()
    {
        return CachedStrings[26] ?? DecodeAndCache(26, 612, 17);
    }

    /// <summary>
    /// Two bytes at 629, ending at 631 for Resource28. With zero bytes the result is two NUL chars.
    /// </summary>
    public static string Resource27()
    {
        return CachedStrings[27] ?? DecodeAndCache(27, 629, 2);
    }

    public static string Resource28()
    {
        return CachedStrings[28] ?? DecodeAndCache(28, 631, 24);
    }

    /// <summary>
    /// 655 + 89 = 744, which matches Resource30's start.
    /// </summary>
    public static string Resource29()
    {
        return CachedStrings[29] ?? DecodeAndCache(29, 655, 89);
    }

    public static string Resource30()
    {
        return CachedStrings[30] ?? DecodeAndCache(30, 744, 52);
    }

    public static string Resource31()
    {
        return CachedStrings[31] ?? DecodeAndCache(31, 796, 5);
    }

    public static string Resource32()
    {
        return CachedStrings[32] ?? DecodeAndCache(32, 801, 31);
    }

    public static string Resource33()
    {
        return CachedStrings[33] ?? DecodeAndCache(33, 832, 4);
    }

    public static string Resource34()
    {
        return CachedStrings[34] ?? DecodeAndCache(34, 836, 25);
    }

    /// <summary>
    /// One of the two largest counts in this range of accessors: 861 + 135 = 996, where Resource36
    /// begins. If these bytes held multi-byte UTF-8, the returned string would have fewer than 135
    /// chars.
    /// </summary>
    public static string Resource35()
    {
        return CachedStrings[35] ?? DecodeAndCache(35, 861, 135);
    }

    public static string Resource36()
    {
        return CachedStrings[36] ?? DecodeAndCache(36, 996, 31);
    }

    public static string Resource37()
    {
        return CachedStrings[37] ?? DecodeAndCache(37, 1027, 24);
    }

    public static string Resource38()
    {
        return CachedStrings[38] ?? DecodeAndCache(38, 1051, 13);
    }

    public static string Resource39()
    {
        return CachedStrings[39] ?? DecodeAndCache(39, 1064, 14);
    }

    /// <summary>
    /// Resource40 and Resource41 are both three bytes: 1078 to 1081, then 1081 to 1084, where
    /// Resource42 starts.
    /// </summary>
    public static string Resource40()
    {
        return CachedStrings[40] ?? DecodeAndCache(40, 1078, 3);
    }

    public static string Resource41()
    {
        return CachedStrings[41] ?? DecodeAndCache(41, 1081, 3);
    }

    public static string Resource42()
    {
        return CachedStrings[42] ?? DecodeAndCache(42, 1084, 8);
    }

    public static string Resource43()
    {
        return CachedStrings[43] ?? DecodeAndCache(43, 1092, 7);
    }

    public static string Resource44()
    {
        return CachedStrings[44] ?? DecodeAndCache(44, 1099, 27);
    }

    /// <summary>
    /// 1126 + 59 = 1185, Resource46's offset.
    /// </summary>
    public static string Resource45()
    {
        return CachedStrings[45] ?? DecodeAndCache(45, 1126, 59);
    }

    public static string Resource46()
    {
        return CachedStrings[46] ?? DecodeAndCache(46, 1185, 26);
    }

    public static string Resource47()
    {
        return CachedStrings[47] ?? DecodeAndCache(47, 1211, 3);
    }

    public static string Resource48()
    {
        return CachedStrings[48] ?? DecodeAndCache(48, 1214, 27);
    }

    /// <summary>
    /// A one-byte entry at 1241 that ends at 1242 for Resource50.
    /// </summary>
    public static string Resource49()
    {
        return CachedStrings[49] ?? DecodeAndCache(49, 1241, 1);
    }

    public static string Resource50()
    {
        return CachedStrings[50] ?? DecodeAndCache(50, 1242, 21);
    }

    public static string Resource51()
    {
        return CachedStrings[51] ?? DecodeAndCache(51, 1263, 3);
    }

    public static string Resource52()
    {
        return CachedStrings[52] ?? DecodeAndCache(52, 1266, 14);
    }

    public static string Resource53()
    {
        return CachedStrings[53] ?? DecodeAndCache(53, 1280, 21);
    }

    public static string Resource54()
    {
        return CachedStrings[54] ?? DecodeAndCache(54, 1301, 14);
    }

    public static string Resource55()
    {
        return CachedStrings[55] ?? DecodeAndCache(55, 1315, 27);
    }

    public static string Resource56()
    {
        return CachedStrings[56] ?? DecodeAndCache(56, 1342, 29);
    }

    /// <summary>
    /// 1371 + 46 = 1417, the start of Resource58, whose 47 bytes end at 1464 for Resource59.
    /// </summary>
    public static string Resource57()
    {
        return CachedStrings[57] ?? DecodeAndCache(57, 1371, 46);
    }

    public static string Resource58()
    {
        return CachedStrings[58] ?? DecodeAndCache(58, 1417, 47);
    }

    public static string Resource59()
    {
        return CachedStrings[59] ?? DecodeAndCache(59, 1464, 7);
    }

    public static string Resource60()
    {
        return CachedStrings[60] ?? DecodeAndCache(60, 1471, 38);
    }

    public static string Resource61()
    {
        return CachedStrings[61] ?? DecodeAndCache(61, 1509, 14);
    }

    public static string Resource62()
    {
        return CachedStrings[62] ?? DecodeAndCache(62, 1523, 7);
    }

    public static string Resource63()
    {
        return CachedStrings[63] ?? DecodeAndCache(63, 1530, 9);
    }

    public static string Resource64()
    {
        return CachedStrings[64] ?? DecodeAndCache(64, 1539, 8);
    }

    /// <summary>
    /// 1547 + 64 = 1611, which matches Resource66.
    /// </summary>
    public static string Resource65()
    {
        return CachedStrings[65] ?? DecodeAndCache(65, 1547, 64);
    }

    public static string Resource66()
    {
        return CachedStrings[66] ?? DecodeAndCache(66, 1611, 14);
    }

    /// <summary>
    /// 1625 + 69 = 1694, where Resource68 starts.
    /// </summary>
    public static string Resource67()
    {
        return CachedStrings[67] ?? DecodeAndCache(67, 1625, 69);
    }

    public static string Resource68()
    {
        return CachedStrings[68] ?? DecodeAndCache(68, 1694, 64);
    }

    public static string Resource69()
    {
        return CachedStrings[69] ?? DecodeAndCache(69, 1758, 42);
    }

    public static string Resource70()
    {
        return CachedStrings[70] ?? DecodeAndCache(70, 1800, 23);
    }

    public static string Resource71()
    {
        return CachedStrings[71] ?? DecodeAndCache(71, 1823, 38);
    }

    public static string Resource72()
    {
        return CachedStrings[72] ?? DecodeAndCache(72, 1861, 3);
    }

    public static string Resource73()
    {
        return CachedStrings[73] ?? DecodeAndCache(73, 1864, 4);
    }

    public static string Resource74()
    {
        return CachedStrings[74] ?? DecodeAndCache(74, 1868, 22);
    }

    public static string Resource75()
    {
        return CachedStrings[75] ?? DecodeAndCache(75, 1890, 57);
    }

    public static string Resource76()
    {
        return CachedStrings[76] ?? DecodeAndCache(76, 1947, 62);
    }

    public static string Resource77()
    {
        return CachedStrings[77] ?? DecodeAndCache(77, 2009, 54);
    }

    /// <summary>
    /// Resource78 takes two bytes (2063–2064) and Resource79 takes one (2065), so Resource80 starts
    /// at 2066.
    /// </summary>
    public static string Resource78()
    {
        return CachedStrings[78] ?? DecodeAndCache(78, 2063, 2);
    }

    public static string Resource79()
    {
        return CachedStrings[79] ?? DecodeAndCache(79, 2065, 1);
    }

    public static string Resource80()
    {
        return CachedStrings[80] ?? DecodeAndCache(80, 2066, 13);
    }

    public static string Resource81()
    {
        return CachedStrings[81] ?? DecodeAndCache(81, 2079, 9);
    }

    public static string Resource82()
    {
        return CachedStrings[82] ?? DecodeAndCache(82, 2088, 11);
    }

    public static string Resource83()
    {
        return CachedStrings[83] ?? DecodeAndCache(83, 2099, 5);
    }

    public static string Resource84()
    {
        return CachedStrings[84] ?? DecodeAndCache(84, 2104, 9);
    }

    /// <summary>
    /// A one-byte entry at 2113, followed by Resource86 at 2114.
    /// </summary>
    public static string Resource85()
    {
        return CachedStrings[85] ?? DecodeAndCache(85, 2113, 1);
    }

    public static string Resource86()
    {
        return CachedStrings[86] ?? DecodeAndCache(86, 2114, 11);
    }

    public static string Resource87()
    {
        return CachedStrings[87] ?? DecodeAndCache(87, 2125, 5);
    }

    public static string Resource88()
    {
        return CachedStrings[88] ?? DecodeAndCache(88, 2130, 4);
    }

    public static string Resource89()
    {
        return CachedStrings[89] ?? DecodeAndCache(89, 2134, 12);
    }

    public static string Resource90()
    {
        return CachedStrings[90] ?? DecodeAndCache(90, 2146, 15);
    }

    public static string Resource91()
    {
        return CachedStrings[91] ?? DecodeAndCache(91, 2161, 15);
    }

    public static string Resource92()
    {
        return CachedStrings[92] ?? DecodeAndCache(92, 2176, 18);
    }

    public static string Resource93()
    {
        return CachedStrings[93] ?? DecodeAndCache(93, 2194, 7);
    }

    public static string Resource94()
    {
        return CachedStrings[94] ?? DecodeAndCache(94, 2201, 10);
    }

    public static string Resource95()
    {
        return CachedStrings[95] ?? DecodeAndCache(95, 2211, 7);
    }

    public static string Resource96()
    {
        return CachedStrings[96] ?? DecodeAndCache(96, 2218, 55);
    }

    public static string Resource97()
    {
        return CachedStrings[97] ?? DecodeAndCache(97, 2273, 55);
    }

    /// <summary>
    /// 2328 + 111 = 2439, which is exactly Resource99's offset.
    /// </summary>
    public static string Resource98()
    {
        return CachedStrings[98] ?? DecodeAndCache(98, 2328, 111);
    }

    /// <summary>
    /// The largest count among these accessors: 2439 + 216 = 2655, where Resource100 begins. A
    /// failure to decode here would throw on every call, because nothing is stored until GetString
    /// returns.
    /// </summary>
    public static string Resource99()
    {
        return CachedStrings[99] ?? DecodeAndCache(99, 2439, 216);
    }

    /// <summary>
    /// The first three-digit entry keeps the same scheme: the slot number 100 appears both in the
    /// cache read and as DecodeAndCache's first argument.
    /// </summary>
    public static string Resource100()
    {
        return CachedStrings[100] ?? DecodeAndCache(100, 2655, 24);
    }

    public static string Resource101()
    {
        return CachedStrings[101] ?? DecodeAndCache(101, 2679, 26);
    }

    public static string Resource102()
    {
        return CachedStrings[102] ?? DecodeAndCache(102, 2705, 22);
    }

    public static string Resource103()
    {
        return CachedStrings[103] ?? DecodeAndCache(103, 2727, 29);
    }

    /// <summary>
    /// 2756 + 67 = 2823, the offset of Resource105.
    /// </summary>
    public static string Resource104()
    {
        return CachedStrings[104] ?? DecodeAndCache(104, 2756, 67);
    }

    public static string Resource105()
    {
        return CachedStrings[105] ?? DecodeAndCache(105, 2823, 29);
    }

    public static string Resource106()
    {
        return CachedStrings[106] ?? DecodeAndCache(106, 2852, 4);
    }

    public static string Resource107()
    {
        return CachedStrings[107] ?? DecodeAndCache(107, 2856, 31);
    }

    public static string Resource108()
    {
        return CachedStrings[108] ?? DecodeAndCache(108, 2887, 8);
    }

    public static string Resource109()
    {
        return CachedStrings[109] ?? DecodeAndCache(109, 2895, 39);
    }

    public static string Resource110()
    {
        return CachedStrings[110] ?? DecodeAndCache(110, 2934, 12);
    }

    public static string Resource111()
    {
        return CachedStrings[111] ?? DecodeAndCache(111, 2946, 16);
    }

    public static string Resource112()
    {
        return CachedStrings[112] ?? DecodeAndCache(112, 2962, 16);
    }

    public static string Resource113()
    {
        return CachedStrings[113] ?? DecodeAndCache(113, 2978, 23);
    }

    public static string Resource114()
    {
        return CachedStrings[114] ?? DecodeAndCache(114, 3001, 20);
    }

    public static string Resource115()
    {
        return CachedStrings[115] ?? DecodeAndCache(115, 3021, 32);
    }

    public static string Resource116()
    {
        return CachedStrings[116] ?? DecodeAndCache(116, 3053, 33);
    }

    public static string Resource117()
    {
        return CachedStrings[117] ?? DecodeAndCache(117, 3086, 9);
    }

    public static string Resource118()
    {
        return CachedStrings[118] ?? DecodeAndCache(118, 3095, 16);
    }

    public static string Resource119()
    {
        return CachedStrings[119] ?? DecodeAndCache(119, 3111, 13);
    }

    public static string Resource120()
    {
        return CachedStrings[120] ?? DecodeAndCache(120, 3124, 5);
    }

    public static string Resource121()
    {
        return CachedStrings[121] ?? DecodeAndCache(121, 3129, 7);
    }

    public static string Resource122()
    {
        return CachedStrings[122] ?? DecodeAndCache(122, 3136, 3);
    }

    public static string Resource123()
    {
        return CachedStrings[123] ?? DecodeAndCache(123, 3139, 20);
    }

    public static string Resource124()
    {
        return CachedStrings[124] ?? DecodeAndCache(124, 3159, 3);
    }

    public static string Resource125()
    {
        return CachedStrings[125] ?? DecodeAndCache(125, 3162, 15);
    }

    public static string Resource126()
    {
        return CachedStrings[126] ?? DecodeAndCache(126, 3177, 6);
    }

    public static string Resource127()
    {
        return CachedStrings[127] ?? DecodeAndCache(127, 3183, 23);
    }

    public static string Resource128()
    {
        return CachedStrings[128] ?? DecodeAndCache(128, 3206, 7);
    }

    public static string Resource129()
    {
        return CachedStrings[129] ?? DecodeAndCache(129, 3213, 14);
    }

    public static string Resource130()
    {
        return CachedStrings[130] ?? DecodeAndCache(130, 3227, 3);
    }

    public static string Resource131()
    {
        return CachedStrings[131] ?? DecodeAndCache(131, 3230, 30);
    }

    public static string Resource132()
    {
        return CachedStrings[132] ?? DecodeAndCache(132, 3260, 60);
    }

    public static string Resource133()
    {
        return CachedStrings[133] ?? DecodeAndCache(133, 3320, 43);
    }

    public static string Resource134()
    {
        return CachedStrings[134] ?? DecodeAndCache(134, 3363, 60);
    }

    public static string Resource135()
    {
        return CachedStrings[135] ?? DecodeAndCache(135, 3423, 41);
    }

    public static string Resource136()
    {
        return CachedStrings[136] ?? DecodeAndCache(136, 3464, 50);
    }

    public static string Resource137()
    {
        return CachedStrings[137] ?? DecodeAndCache(137, 3514, 72);
    }

    /// <summary>
    /// 3586 + 97 = 3683, where Resource139 starts.
    /// </summary>
    public static string Resource138()
    {
        return CachedStrings[138] ?? DecodeAndCache(138, 3586, 97);
    }

    public static string Resource139()
    {
        return CachedStrings[139] ?? DecodeAndCache(139, 3683, 62);
    }

    public static string Resource140()
    {
        return CachedStrings[140] ?? DecodeAndCache(140, 3745, 50);
    }

    public static string Resource141()
    {
        return CachedStrings[141] ?? DecodeAndCache(141, 3795, 52);
    }

    public static string Resource142()
    {
        return CachedStrings[142] ?? DecodeAndCache(142, 3847, 16);
    }

    public static string Resource143()
    {
        return CachedStrings[143] ?? DecodeAndCache(143, 3863, 22);
    }

    public static string Resource144()
    {
        return CachedStrings[144] ?? DecodeAndCache(144, 3885, 54);
    }

    public static string Resource145()
    {
        return CachedStrings[145] ?? DecodeAndCache(145, 3939, 73);
    }

    public static string Resource146()
    {
        return CachedStrings[146] ?? DecodeAndCache(146, 4012, 6);
    }

    public static string Resource147()
    {
        return CachedStrings[147] ?? DecodeAndCache(147, 4018, 6);
    }

    public static string Resource148()
    {
        return CachedStrings[148] ?? DecodeAndCache(148, 4024, 70);
    }

    /// <summary>
    /// 4094 + 98 = 4192. Resource150 then takes the next two bytes, so Resource151 starts at 4194.
    /// </summary>
    public static string Resource149()
    {
        return CachedStrings[149] ?? DecodeAndCache(149, 4094, 98);
    }

    public static string Resource150()
    {
        return CachedStrings[150] ?? DecodeAndCache(150, 4192, 2);
    }

    public static string Resource151()
    {
        return CachedStrings[151] ?? DecodeAndCache(151, 4194, 32);
    }

    public static string Resource152()
    {
        return CachedStrings[152] ?? DecodeAndCache(152, 4226, 43);
    }

    public static string Resource153()
    {
        return CachedStrings[153] ?? DecodeAndCache(153, 4269, 11);
    }

    /// <summary>
    /// A one-byte entry at 4280 that ends at 4281 for Resource155.
    /// </summary>
    public static string Resource154()
    {
        return CachedStrings[154] ?? DecodeAndCache(154, 4280, 1);
    }

    public static string Resource155()
    {
        return CachedStrings[155] ?? DecodeAndCache(155, 4281, 18);
    }

    public static string Resource156()
    {
        return CachedStrings[156] ?? DecodeAndCache(156, 4299, 7);
    }

    public static string Resource157()
    {
        return CachedStrings[157] ?? DecodeAndCache(157, 4306, 16);
    }

    public static string Resource158()
    {
        return CachedStrings[158] ?? DecodeAndCache(158, 4322, 18);
    }

    public static string Resource159()
    {
        return CachedStrings[159] ?? DecodeAndCache(159, 4340, 25);
    }

    public static string Resource160()
    {
        return CachedStrings[160] ?? DecodeAndCache(160, 4365, 11);
    }

    public static string Resource161()
    {
        return CachedStrings[161] ?? DecodeAndCache(161, 4376, 25);
    }

    public static string Resource162()
    {
        return CachedStrings[162] ?? DecodeAndCache(162, 4401, 28);
    }

    public static string Resource163()
    {
        return CachedStrings[163] ?? DecodeAndCache(163, 4429, 26);
    }

    public static string Resource164()
    {
        return CachedStrings[164] ?? DecodeAndCache(164, 4455, 26);
    }

    public static string Resource165()
    {
        return CachedStrings[165] ?? DecodeAndCache(165, 4481, 43);
    }

    public static string Resource166()
    {
        return CachedStrings[166] ?? DecodeAndCache(166, 4524, 19);
    }

    public static string Resource167()
    {
        return CachedStrings[167] ?? DecodeAndCache(167, 4543, 26);
    }

    public static string Resource168()
    {
        return CachedStrings[168] ?? DecodeAndCache(168, 4569, 10);
    }

    public static string Resource169()
    {
        return CachedStrings[169] ?? DecodeAndCache(169, 4579, 21);
    }

    /// <summary>
    /// Two bytes from 4600 to 4602, where Resource171 begins.
    /// </summary>
    public static string Resource170()
    {
        return CachedStrings[170] ?? DecodeAndCache(170, 4600, 2);
    }

    public static string Resource171()
    {
        return CachedStrings[171] ?? DecodeAndCache(171, 4602, 25);
    }

    public static string Resource172()
    {
        return CachedStrings[172] ?? DecodeAndCache(172, 4627, 8);
    }

    public static string Resource173()
    {
        return CachedStrings[173] ?? DecodeAndCache(173, 4635, 28);
    }

    public static string Resource174()
    {
        return CachedStrings[174] ?? DecodeAndCache(174, 4663, 22);
    }

    public static string Resource175()
    {
        return CachedStrings[175] ?? DecodeAndCache(175, 4685, 21);
    }

    public static string Resource176()
    {
        return CachedStrings[176] ?? DecodeAndCache(176, 4706, 5);
    }

    public static string Resource177()
    {
        return CachedStrings[177] ?? DecodeAndCache(177, 4711, 19);
    }

    public static string Resource178()
    {
        return CachedStrings[178] ?? DecodeAndCache(178, 4730, 4);
    }

    public static string Resource179()
    {
        return CachedStrings[179] ?? DecodeAndCache(179, 4734, 27);
    }

    public static string Resource180()
    {
        return CachedStrings[180] ?? DecodeAndCache(180, 4761, 31);
    }

    public static string Resource181()
    {
        return CachedStrings[181] ?? DecodeAndCache(181, 4792, 23);
    }

    public static string Resource182()
    {
        return CachedStrings[182] ?? DecodeAndCache(182, 4815, 13);
    }

    public static string Resource183()
    {
        return CachedStrings[183] ?? DecodeAndCache(183, 4828, 15);
    }

    public static string Resource184()
    {
        return CachedStrings[184] ?? DecodeAndCache(184, 4843, 13);
    }

    public static string Resource185()
    {
        return CachedStrings[185] ?? DecodeAndCache(185, 4856, 14);
    }

    public static string Resource186()
    {
        return CachedStrings[186] ?? DecodeAndCache(186, 4870, 14);
    }

    public static string Resource187()
    {
        return CachedStrings[187] ?? DecodeAndCache(187, 4884, 19);
    }

    public static string Resource188()
    {
        return CachedStrings[188] ?? DecodeAndCache(188, 4903, 31);
    }

    public static string Resource189()
    {
        return CachedStrings[189] ?? DecodeAndCache(189, 4934, 15);
    }

    public static string Resource190()
    {
        return CachedStrings[190] ?? DecodeAndCache(190, 4949, 43);
    }

    /// <summary>
    /// 4992 + 50 = 5042, Resource192's start.
    /// </summary>
    public static string Resource191()
    {
        return CachedStrings[191] ?? DecodeAndCache(191, 4992, 50);
    }

    public static string Resource192()
    {
        return CachedStrings[192] ?? DecodeAndCache(192, 5042, 6);
    }

    public static string Resource193()
    {
        return CachedStrings[193] ?? DecodeAndCache(193, 5048, 3);
    }

    public static string Resource194()
    {
        return CachedStrings[194] ?? DecodeAndCache(194, 5051, 12);
    }

    /// <summary>
    /// A one-byte entry at 5063. Resource196 picks up at 5064.
    /// </summary>
    public static string Resource195()
    {
        return CachedStrings[195] ?? DecodeAndCache(195, 5063, 1);
    }

    public static string Resource196()
    {
        return CachedStrings[196] ?? DecodeAndCache(196, 5064, 40);
    }

    public static string Resource197()
    {
        return CachedStrings[197] ?? DecodeAndCache(197, 5104, 10);
    }

    public static string Resource198()
    {
        return CachedStrings[198] ?? DecodeAndCache(198, 5114, 19);
    }

    /// <summary>
    /// 5133 + 69 = 5202, which matches Resource200.
    /// </summary>
    public static string Resource199()
    {
        return CachedStrings[199] ?? DecodeAndCache(199, 5133, 69);
    }

    public static string Resource200()
    {
        return CachedStrings[200] ?? DecodeAndCache(200, 5202, 5);
    }

    public static string Resource201()
    {
        return CachedStrings[201] ?? DecodeAndCache(201, 5207, 67);
    }

    public static string Resource202()
    {
        return CachedStrings[202] ?? DecodeAndCache(202, 5274, 9);
    }

    public static string Resource203()
    {
        return CachedStrings[203] ?? DecodeAndCache(203, 5283, 35);
    }

    public static string Resource204()
    {
        return CachedStrings[204] ?? DecodeAndCache(204, 5318, 32);
    }

    public static string Resource205()
    {
        return CachedStrings[205] ?? DecodeAndCache(205, 5350, 52);
    }

    public static string Resource206()
    {
        return CachedStrings[206] ?? DecodeAndCache(206, 5402, 65);
    }

    public static string Resource207()
    {
        return CachedStrings[207] ?? DecodeAndCache(207, 5467, 43);
    }

    public static string Resource208()
    {
        return CachedStrings[208] ?? DecodeAndCache(208, 5510, 7);
    }

    public static string Resource209()
    {
        return CachedStrings[209] ?? DecodeAndCache(209, 5517, 41);
    }

    public static string Resource210()
    {
        return CachedStrings[210] ?? DecodeAndCache(210, 5558, 35);
    }

    public static string Resource211()
    {
        return CachedStrings[211] ?? DecodeAndCache(211, 5593, 14);
    }

    public static string Resource212()
    {
        return CachedStrings[212] ?? DecodeAndCache(212, 5607, 64);
    }

    /// <summary>
    /// 5671 + 80 = 5751, the offset of Resource214.
    /// </summary>
    public static string Resource213()
    {
        return CachedStrings[213] ?? DecodeAndCache(213, 5671, 80);
    }

    public static string Resource214()
    {
        return CachedStrings[214] ?? DecodeAndCache(214, 5751, 23);
    }

    public static string Resource215()
    {
        return CachedStrings[215] ?? DecodeAndCache(215, 5774, 45);
    }

    public static string Resource216()
    {
        return CachedStrings[216] ?? DecodeAndCache(216, 5819, 46);
    }

    public static string Resource217()
    {
        return CachedStrings[217] ?? DecodeAndCache(217, 5865, 33);
    }

    public static string Resource218()
    {
        return CachedStrings[218] ?? DecodeAndCache(218, 5898, 2);
    }

    public static string Resource219()
    {
        return CachedStrings[219] ?? DecodeAndCache(219, 5900, 19);
    }

    public static string Resource220()
    {
        return CachedStrings[220] ?? DecodeAndCache(220, 5919, 7);
    }

    public static string Resource221()
    {
        return CachedStrings[221] ?? DecodeAndCache(221, 5926, 17);
    }

    public static string Resource222()
    {
        return CachedStrings[222] ?? DecodeAndCache(222, 5943, 5);
    }

    public static string Resource223()
    {
        return CachedStrings[223] ?? DecodeAndCache(223, 5948, 15);
    }

    public static string Resource224()
    {
        return CachedStrings[224] ?? DecodeAndCache(224, 5963, 7);
    }

    public static string Resource225()
    {
        return CachedStrings[225] ?? DecodeAndCache(225, 5970, 9);
    }

    public static string Resource226()
    {
        return CachedStrings[226] ?? DecodeAndCache(226, 5979, 6);
    }

    public static string Resource227()
    {
        return CachedStrings[227] ?? DecodeAndCache(227, 5985, 4);
    }

    public static string Resource228()
    {
        return CachedStrings[228] ?? DecodeAndCache(228, 5989, 14);
    }

    public static string Resource229()
    {
        return CachedStrings[229] ?? DecodeAndCache(229, 6003, 8);
    }

    public static string Resource230()
    {
        return CachedStrings[230] ?? DecodeAndCache(230, 6011, 54);
    }

    public static string Resource231()
    {
        return CachedStrings[231] ?? DecodeAndCache(231, 6065, 70);
    }

    /// <summary>
    /// One byte at 6135, so Resource233 starts at 6136.
    /// </summary>
    public static string Resource232()
    {
        return CachedStrings[232] ?? DecodeAndCache(232, 6135, 1);
    }

    public static string Resource233()
    {
        return CachedStrings[233] ?? DecodeAndCache(233, 6136, 56);
    }

    public static string Resource234()
    {
        return CachedStrings[234] ?? DecodeAndCache(234, 6192, 33);
    }

    /// <summary>
    /// 6225 + 100 = 6325, where Resource236 begins.
    /// </summary>
    public static string Resource235()
    {
        return CachedStrings[235] ?? DecodeAndCache(235, 6225, 100);
    }

    public static string Resource236()
    {
        return CachedStrings[236] ?? DecodeAndCache(236, 6325, 17);
    }

    public static string Resource237()
    {
        return CachedStrings[237] ?? DecodeAndCache(237, 6342, 13);
    }

    public static string Resource238()
    {
        return CachedStrings[238] ?? DecodeAndCache(238, 6355, 21);
    }

    public static string Resource239()
    {
        return CachedStrings[239] ?? DecodeAndCache(239, 6376, 14);
    }

    public static string Resource240()
    {
        return CachedStrings[240] ?? DecodeAndCache(240, 6390, 26);
    }

    public static string Resource241()
    {
        return CachedStrings[241] ?? DecodeAndCache(241, 6416, 30);
    }

    public static string Resource242()
    {
        return CachedStrings[242] ?? DecodeAndCache(242, 6446, 17);
    }

    public static string Resource243()
    {
        return CachedStrings[243] ?? DecodeAndCache(243, 6463, 32);
    }

    public static string Resource244()
    {
        return CachedStrings[244] ?? DecodeAndCache(244, 6495, 18);
    }

    public static string Resource245()
    {
        return CachedStrings[245] ?? DecodeAndCache(245, 6513, 16);
    }

    public static string Resource246()
    {
        return CachedStrings[246] ?? DecodeAndCache(246, 6529, 17);
    }

    public static string Resource247()
    {
        return CachedStrings[247] ?? DecodeAndCache(247, 6546, 21);
    }

    public static string Resource248()
    {
        return CachedStrings[248] ?? DecodeAndCache(248, 6567, 20);
    }

    public static string Resource249()
    {
        return CachedStrings[249] ?? DecodeAndCache(249, 6587, 25);
    }

    public static string Resource250()
    {
        return CachedStrings[250] ?? DecodeAndCache(250, 6612, 9);
    }

    public static string Resource251()
    {
        return CachedStrings[251] ?? DecodeAndCache(251, 6621, 23);
    }

    /// <summary>
    /// 6644 + 66 = 6710, Resource253's start.
    /// </summary>
    public static string Resource252()
    {
        return CachedStrings[252] ?? DecodeAndCache(252, 6644, 66);
    }

    public static string Resource253()
    {
        return CachedStrings[253] ?? DecodeAndCache(253, 6710, 20);
    }

    public static string Resource254()
    {
        return CachedStrings[254] ?? DecodeAndCache(254, 6730, 5);
    }

    public static string Resource255()
    {
        return CachedStrings[255] ?? DecodeAndCache(255, 6735, 16);
    }

    public static string Resource256()
    {
        return CachedStrings[256] ?? DecodeAndCache(256, 6751, 19);
    }

    public static string Resource257()
    {
        return CachedStrings[257] ?? DecodeAndCache(257, 6770, 17);
    }

    public static string Resource258()
    {
        return CachedStrings[258] ?? DecodeAndCache(258, 6787, 14);
    }

    public static string Resource259()
    {
        return CachedStrings[259] ?? DecodeAndCache(259, 6801, 20);
    }

    public static string Resource260()
    {
        return CachedStrings[260] ?? DecodeAndCache(260, 6821, 22);
    }

    public static string Resource261()
    {
        return CachedStrings[261] ?? DecodeAndCache(261, 6843, 12);
    }

    public static string Resource262()
    {
        return CachedStrings[262] ?? DecodeAndCache(262, 6855, 18);
    }

    public static string Resource263()
    {
        return CachedStrings[263] ?? DecodeAndCache(263, 6873, 12);
    }

    public static string Resource264()
    {
        return CachedStrings[264] ?? DecodeAndCache(264, 6885, 22);
    }

    public static string Resource265()
    {
        return CachedStrings[265] ?? DecodeAndCache(265, 6907, 19);
    }

    public static string Resource266()
    {
        return CachedStrings[266] ?? DecodeAndCache(266, 6926, 23);
    }

    public static string Resource267()
    {
        return CachedStrings[267] ?? DecodeAndCache(267, 6949, 17);
    }

    public static string Resource268()
    {
        return CachedStrings[268] ?? DecodeAndCache(268, 6966, 19);
    }

    public static string Resource269()
    {
        return CachedStrings[269] ?? DecodeAndCache(269, 6985, 19);
    }

    public static string Resource270()
    {
        return CachedStrings[270] ?? DecodeAndCache(270, 7004, 10);
    }

    public static string Resource271()
    {
        return CachedStrings[271] ?? DecodeAndCache(271, 7014, 13);
    }

    public static string Resource272()
    {
        return CachedStrings[272] ?? DecodeAndCache(272, 7027, 17);
    }

    public static string Resource273()
    {
        return CachedStrings[273] ?? DecodeAndCache(273, 7044, 18);
    }

    /// <summary>
    /// The other 135-byte entry: 7062 + 135 = 7197, the start of Resource275.
    /// </summary>
    public static string Resource274()
    {
        return CachedStrings[274] ?? DecodeAndCache(274, 7062, 135);
    }

    public static string Resource275()
    {
        return CachedStrings[275] ?? DecodeAndCache(275, 7197, 14);
    }

    public static string Resource276()
    {
        return CachedStrings[276] ?? DecodeAndCache(276, 7211, 14);
    }

    public static string Resource277()
    {
        return CachedStrings[277] ?? DecodeAndCache(277, 7225, 11);
    }

    /// <summary>
    /// A one-byte entry at 7236 that ends at 7237 for Resource279.
    /// </summary>
    public static string Resource278()
    {
        return CachedStrings[278] ?? DecodeAndCache(278, 7236, 1);
    }

    public static string Resource279()
    {
        return CachedStrings[279] ?? DecodeAndCache(279, 7237, 12);
    }

    public static string Resource280()
    {
        return CachedStrings[280] ?? DecodeAndCache(280, 7249, 13);
    }

    public static string Resource281()
    {
        return CachedStrings[281] ?? DecodeAndCache(281, 7262, 10);
    }

    public static string Resource282()
    {
        return CachedStrings[282] ?? DecodeAndCache(282, 7272, 8);
    }

    public static string Resource283()
    {
        return CachedStrings[283] ?? DecodeAndCache(283, 7280, 15);
    }

    public static string Resource284()
    {
        return CachedStrings[284] ?? DecodeAndCache(284, 7295, 6);
    }

    public static string Resource285()
    {
        return CachedStrings[285] ?? DecodeAndCache(285, 7301, 4);
    }

    public static string Resource286()
    {
        return CachedStrings[286] ?? DecodeAndCache(286, 7305, 13);
    }

    public static string Resource287()
    {
        return CachedStrings[287] ?? DecodeAndCache(287, 7318, 50);
    }

    public static string Resource288()
    {
        return CachedStrings[288] ?? DecodeAndCache(288, 7368, 7);
    }

    public static string Resource289()
    {
        return CachedStrings[289] ?? DecodeAndCache(289, 7375, 6);
    }

    public static string Resource290()
    {
        return CachedStrings[290] ?? DecodeAndCache(290, 7381, 73);
    }

    public static string Resource291()
    {
        return CachedStrings[291] ?? DecodeAndCache(291, 7454, 34);
    }

    /// <summary>
    /// One byte at 7488, followed by Resource293 at 7489.
    /// </summary>
    public static string Resource292()
    {
        return CachedStrings[292] ?? DecodeAndCache(292, 7488, 1);
    }

    public static string Resource293()
    {
        return CachedStrings[293] ?? DecodeAndCache(293, 7489, 14);
    }

    public static string Resource294()
    {
        return CachedStrings[294] ?? DecodeAndCache(294, 7503, 56);
    }

    public static string Resource295()
    {
        return CachedStrings[295] ?? DecodeAndCache(295, 7559, 42);
    }

    public static string Resource296()
    {
        return CachedStrings[296] ?? DecodeAndCache(296, 7601, 54);
    }

    public static string Resource297()
    {
        return CachedStrings[297] ?? DecodeAndCache(297, 7655, 35);
    }

    public static string Resource298()
    {
        return CachedStrings[298] ?? DecodeAndCache(298, 7690, 13);
    }

    public static string Resource299()
    {
        return CachedStrings[299] ?? DecodeAndCache(299, 7703, 14);
    }

    public static string Resource300()
    {
        return CachedStrings[300] ?? DecodeAndCache(300, 7717, 43);
    }

    public static string Resource301()
    {
        return CachedStrings[301] ?? DecodeAndCache(301, 7760, 19);
    }

    /// <summary>
    /// Resource302, 303 and 304 each take 17 bytes: 7779 to 7796, 7796 to 7813, then 7813 to 7830,
    /// where Resource305 starts.
    /// </summary>
    public static string Resource302()
    {
        return CachedStrings[302] ?? DecodeAndCache(302, 7779, 17);
    }

    public static string Resource303()
    {
        return CachedStrings[303] ?? DecodeAndCache(303, 7796, 17);
    }

    public static string Resource304()
    {
        return CachedStrings[304] ?? DecodeAndCache(304, 7813, 17);
    }

    public static string Resource305()
    {
        return CachedStrings[305] ?? DecodeAndCache(305, 7830, 16);
    }

    public static string Resource306()
    {
        return CachedStrings[306] ?? DecodeAndCache(306, 7846, 15);
    }

    public static string Resource307()
    {
        return CachedStrings[307] ?? DecodeAndCache(307, 7861, 15);
    }

    public static string Resource308()
    {
        return CachedStrings[308] ?? DecodeAndCache(308, 7876, 12);
    }

    public static string Resource309()
    {
        return CachedStrings[309] ?? DecodeAndCache(309, 7888, 12);
    }

    public static string Resource310()
    {
        return CachedStrings[310] ?? DecodeAndCache(310, 7900, 31);
    }

    /// <summary>
    /// 7931 + 115 = 8046, the offset of Resource312.
    /// </summary>
    public static string Resource311()
    {
        return CachedStrings[311] ?? DecodeAndCache(311, 7931, 115);
    }

    public static string Resource312()
    {
        return CachedStrings[312] ?? DecodeAndCache(312, 8046, 52);
    }

    public static string Resource313()
    {
        return CachedStrings[313] ?? DecodeAndCache(313, 8098, 40);
    }

    public static string Resource314()
    {
        return CachedStrings[314] ?? DecodeAndCache(314, 8138, 47);
    }

    public static string Resource315()
    {
        return CachedStrings[315] ?? DecodeAndCache(315, 8185, 47);
    }

    public static string Resource316()
    {
        return CachedStrings[316] ?? DecodeAndCache(316, 8232, 54);
    }

    public static string Resource317()
    {
        return CachedStrings[317] ?? DecodeAndCache(317, 8286, 50);
    }

    public static string Resource318()
    {
        return CachedStrings[318] ?? DecodeAndCache(318, 8336, 47);
    }

    public static string Resource319()
    {
        return CachedStrings[319] ?? DecodeAndCache(319, 8383, 56);
    }

    public static string Resource320()
    {
        return CachedStrings[320] ?? DecodeAndCache(320, 8439, 6);
    }

    public static string Resource321()
    {
        return CachedStrings[321] ?? DecodeAndCache(321, 8445, 10);
    }

    public static string Resource322()
    {
        return CachedStrings[322] ?? DecodeAndCache(322, 8455, 15);
    }

    public static string Resource323()
    {
        return CachedStrings[323] ?? DecodeAndCache(323, 8470, 9);
    }

    public static string Resource324()
    {
        return CachedStrings[324] ?? DecodeAndCache(324, 8479, 12);
    }

    public static string Resource325()
    {
        return CachedStrings[325] ?? DecodeAndCache(325, 8491, 15);
    }

    public static string Resource326()
    {
        return CachedStrings[326] ?? DecodeAndCache(326, 8506, 11);
    }

    public static string Resource327()
    {
        return CachedStrings[327] ?? DecodeAndCache(327, 8517, 17);
    }

    public static string Resource328()
    {
        return CachedStrings[328] ?? DecodeAndCache(328, 8534, 17);
    }

    public static string Resource329()
    {
        return CachedStrings[329] ?? DecodeAndCache(329, 8551, 19);
    }

    public static string Resource330()
    {
        return CachedStrings[330] ?? DecodeAndCache(330, 8570, 33);
    }

    public static string Resource331()
    {
        return CachedStrings[331] ?? DecodeAndCache(331, 8603, 56);
    }

    public static string Resource332()
    {
        return CachedStrings[332] ?? DecodeAndCache(332, 8659, 48);
    }

    public static string Resource333()
    {
        return CachedStrings[333] ?? DecodeAndCache(333, 8707, 56);
    }

    /// <summary>
    /// Two bytes at 8763, then Resource335 and Resource336 take four bytes each (8765–8768 and
    /// 8769–8772), so Resource337 starts at 8773.
    /// </summary>
    public static string Resource334()
    {
        return CachedStrings[334] ?? DecodeAndCache(334, 8763, 2);
    }

    public static string Resource335()
    {
        return CachedStrings[335] ?? DecodeAndCache(335, 8765, 4);
    }

    public static string Resource336()
    {
        return CachedStrings[336] ?? DecodeAndCache(336, 8769, 4);
    }

    public static string Resource337()
    {
        return CachedStrings[337] ?? DecodeAndCache(337, 8773, 60);
    }

    public static string Resource338()
    {
        return CachedStrings[338] ?? DecodeAndCache(338, 8833, 56);
    }

    public static string Resource339()
    {
        return CachedStrings[339] ?? DecodeAndCache(339, 8889, 52);
    }

    public static string Resource340()
    {
        return CachedStrings[340] ?? DecodeAndCache(340, 8941, 15);
    }

    /// <summary>
    /// A one-byte entry at 8956. Resource342 follows at 8957.
    /// </summary>
    public static string Resource341()
    {
        return CachedStrings[341] ?? DecodeAndCache(341, 8956, 1);
    }

    public static string Resource342()
    {
        return CachedStrings[342] ?? DecodeAndCache(342, 8957, 9);
    }

    public static string Resource343()
    {
        return CachedStrings[343] ?? DecodeAndCache(343, 8966, 16);
    }

    public static string Resource344()
    {
        return CachedStrings[344] ?? DecodeAndCache(344, 8982, 14);
    }

    public static string Resource345()
    {
        return CachedStrings[345] ?? DecodeAndCache(345, 8996, 52);
    }

    public static string Resource346()
    {
        return CachedStrings[346] ?? DecodeAndCache(346, 9048, 11);
    }

    public static string Resource347()
    {
        return CachedStrings[347] ?? DecodeAndCache(347, 9059, 31);
    }

    public static string Resource348()
    {
        return CachedStrings[348] ?? DecodeAndCache(348, 9090, 46);
    }

    public static string Resource349()
    {
        return CachedStrings[349] ?? DecodeAndCache(349, 9136, 39);
    }

    public static string Resource350()
    {
        return CachedStrings[350] ?? DecodeAndCache(350, 9175, 58);
    }

    /// <summary>
    /// Two bytes from 9233 to 9235, where Resource352 begins.
    /// </summary>
    public static string Resource351()
    {
        return CachedStrings[351] ?? DecodeAndCache(351, 9233, 2);
    }

    public static string Resource352()
    {
        return CachedStrings[352] ?? DecodeAndCache(352, 9235, 10);
    }

    public static string Resource353()
    {
        return CachedStrings[353] ?? DecodeAndCache(353, 9245, 11);
    }

    public static string Resource354()
    {
        return CachedStrings[354] ?? DecodeAndCache(354, 9256, 15);
    }

    public static string Resource355()
    {
        return CachedStrings[355] ?? DecodeAndCache(355, 9271, 11);
    }

    public static string Resource356()
    {
        return CachedStrings[356] ?? DecodeAndCache(356, 9282, 13);
    }

    public static string Resource357()
    {
        return CachedStrings[357] ?? DecodeAndCache(357, 9295, 13);
    }

    public static string Resource358()
    {
        return CachedStrings[358] ?? DecodeAndCache(358, 9308, 11);
    }

    public static string Resource359()
    {
        return CachedStrings[359] ?? DecodeAndCache(359, 9319, 6);
    }

    public static string Resource360()
    {
        return CachedStrings[360] ?? DecodeAndCache(360, 9325, 37);
    }

    public static string Resource361()
    {
        return CachedStrings[361] ?? DecodeAndCache(361, 9362, 11);
    }

    public static string Resource362()
    {
        return CachedStrings[362] ?? DecodeAndCache(362, 9373, 5);
    }

    /// <summary>
    /// The highest-numbered accessor here. It reads bytes 9378 through 9383 (9378 + 6 = 9384) into
    /// slot 363, both well within the 24959-byte store and the 923 slots.
    /// </summary>
    public static string Resource363()
    {
        return CachedStrings[363] ?? DecodeAndCache(363, 9378, 6);
    }
}
