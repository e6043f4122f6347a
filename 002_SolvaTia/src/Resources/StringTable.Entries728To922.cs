/*
 * Supplies 195 static string accessors, one for each index from 728 to 922. Each one returns the
 * entry already held in the shared CachedStrings array when that slot is non-null. Otherwise it
 * returns whatever DecodeAndCache produces for the same index and two integer arguments.
 * CachedStrings and DecodeAndCache sit in another part of the partial StringTable class, so
 * callers only deal with the numbered methods. The integer pairs are chained end to end: each
 * call's second argument equals the previous call's second argument plus its third. The file
 * therefore covers one unbroken run from 18438 up to 24959.
 */
namespace Resources
{
    internal partial class StringTable
    {
        /// <summary>
        /// Reads CachedStrings[728] and returns it unless it is null, in which case it returns the
        /// result of DecodeAndCache(728, 18438, 16). The ?? operator tests only for null, so a slot
        /// holding an empty string is returned as is and DecodeAndCache is not called. The index
        /// given to DecodeAndCache matches both the array index and the number in the method name.
        /// All three have to change together, or the method would check one slot and pass a
        /// different index onward.
        /// </summary>
        public static string Resource728()
        {
            // 18438 is where this file's run begins. The next accessor passes 18454, which is
            // 18438 + 16, so the third argument here sets the start of entry 729.
            return CachedStrings[728] ?? DecodeAndCache(728, 18438, 16);
        }

        /// <summary>
        /// The array read here (index 729) and those in every later accessor up to 922 need
        /// CachedStrings to have at least 923 elements. A shorter array makes the read throw
        /// IndexOutOfRangeException before DecodeAndCache is ever reached.
        /// </summary>
        public static string Resource729()
        {
            // Worked chain step: 18454 + 31 = 18485, the second argument used by Resource730. If
            // the 31 is edited without shifting every later second argument, neighbouring pairs
            // would overlap or leave a gap.
            return CachedStrings[729] ?? DecodeAndCache(729, 18454, 31);
        }

        public static string Resource730()
        {
            return CachedStrings[730] ?? DecodeAndCache(730, 18485, 44);
        }

        public static string Resource731()
        {
            // A small third argument follows the same rule as a large one. Here 18529 + 6 = 18535
            // becomes the second argument of Resource732.
            return CachedStrings[731] ?? DecodeAndCache(731, 18529, 6);
        }

        public static string Resource732()
        {
            return CachedStrings[732] ?? DecodeAndCache(732, 18535, 49);
        }

        public static string Resource733()
        {
            return CachedStrings[733] ?? DecodeAndCache(733, 18584, 36);
        }

        public static string Resource734()
        {
            return CachedStrings[734] ?? DecodeAndCache(734, 18620, 10);
        }

        public static string Resource735()
        {
            return CachedStrings[735] ?? DecodeAndCache(735, 18630, 65);
        }

        public static string Resource736()
        {
            return CachedStrings[736] ?? DecodeAndCache(736, 18695, 53);
        }

        public static string Resource737()
        {
            // Whether slot 737 is filled after the first call depends entirely on DecodeAndCache,
            // since this method never writes to CachedStrings itself. If the slot stays null,
            // every call repeats DecodeAndCache(737, 18748, 7).
            return CachedStrings[737] ?? DecodeAndCache(737, 18748, 7);
        }

        public static string Resource738()
        {
            return CachedStrings[738] ?? DecodeAndCache(738, 18755, 8);
        }

        public static string Resource739()
        {
            // 18763 + 4 = 18767, which is the value Resource740 passes.
            return CachedStrings[739] ?? DecodeAndCache(739, 18763, 4);
        }

        public static string Resource740()
        {
            return CachedStrings[740] ?? DecodeAndCache(740, 18767, 27);
        }

        public static string Resource741()
        {
            return CachedStrings[741] ?? DecodeAndCache(741, 18794, 58);
        }

        public static string Resource742()
        {
            return CachedStrings[742] ?? DecodeAndCache(742, 18852, 13);
        }

        public static string Resource743()
        {
            return CachedStrings[743] ?? DecodeAndCache(743, 18865, 47);
        }

        public static string Resource744()
        {
            return CachedStrings[744] ?? DecodeAndCache(744, 18912, 49);
        }

        public static string Resource745()
        {
            return CachedStrings[745] ?? DecodeAndCache(745, 18961, 66);
        }

        public static string Resource746()
        {
            // If DecodeAndCache returns null for index 746, this accessor returns null too. It
            // adds no default or check of its own.
            return CachedStrings[746] ?? DecodeAndCache(746, 19027, 9);
        }

        public static string Resource747()
        {
            return CachedStrings[747] ?? DecodeAndCache(747, 19036, 66);
        }

        public static string Resource748()
        {
            return CachedStrings[748] ?? DecodeAndCache(748, 19102, 10);
        }

        public static string Resource749()
        {
            return CachedStrings[749] ?? DecodeAndCache(749, 19112, 40);
        }

        public static string Resource750()
        {
            return CachedStrings[750] ?? DecodeAndCache(750, 19152, 45);
        }

        public static string Resource751()
        {
            return CachedStrings[751] ?? DecodeAndCache(751, 19197, 43);
        }

        public static string Resource752()
        {
            // This accessor takes no lock. Two threads that both read a null CachedStrings[752]
            // will both reach DecodeAndCache(752, 19240, 3). Any coordination between them has to
            // come from DecodeAndCache or from how CachedStrings is handled elsewhere.
            return CachedStrings[752] ?? DecodeAndCache(752, 19240, 3);
        }

        public static string Resource753()
        {
            return CachedStrings[753] ?? DecodeAndCache(753, 19243, 9);
        }

        public static string Resource754()
        {
            return CachedStrings[754] ?? DecodeAndCache(754, 19252, 21);
        }

        public static string Resource755()
        {
            return CachedStrings[755] ?? DecodeAndCache(755, 19273, 50);
        }

        public static string Resource756()
        {
            return CachedStrings[756] ?? DecodeAndCache(756, 19323, 20);
        }

        public static string Resource757()
        {
            return CachedStrings[757] ?? DecodeAndCache(757, 19343, 11);
        }

        public static string Resource758()
        {
            return CachedStrings[758] ?? DecodeAndCache(758, 19354, 38);
        }

        public static string Resource759()
        {
            return CachedStrings[759] ?? DecodeAndCache(759, 19392, 39);
        }

        public static string Resource760()
        {
            return CachedStrings[760] ?? DecodeAndCache(760, 19431, 48);
        }

        public static string Resource761()
        {
            // Chain step with one of the larger spans: 19479 + 71 = 19550, the second argument
            // passed by Resource762.
            return CachedStrings[761] ?? DecodeAndCache(761, 19479, 71);
        }

        public static string Resource762()
        {
            return CachedStrings[762] ?? DecodeAndCache(762, 19550, 25);
        }

        public static string Resource763()
        {
            return CachedStrings[763] ?? DecodeAndCache(763, 19575, 47);
        }

        public static string Resource764()
        {
            return CachedStrings[764] ?? DecodeAndCache(764, 19622, 26);
        }

        public static string Resource765()
        {
            return CachedStrings[765] ?? DecodeAndCache(765, 19648, 57);
        }

        public static string Resource766()
        {
            return CachedStrings[766] ?? DecodeAndCache(766, 19705, 69);
        }

        public static string Resource767()
        {
            return CachedStrings[767] ?? DecodeAndCache(767, 19774, 30);
        }

        public static string Resource768()
        {
            return CachedStrings[768] ?? DecodeAndCache(768, 19804, 28);
        }

        public static string Resource769()
        {
            return CachedStrings[769] ?? DecodeAndCache(769, 19832, 62);
        }

        public static string Resource770()
        {
            return CachedStrings[770] ?? DecodeAndCache(770, 19894, 29);
        }

        public static string Resource771()
        {
            return CachedStrings[771] ?? DecodeAndCache(771, 19923, 69);
        }

        public static string Resource772()
        {
            return CachedStrings[772] ?? DecodeAndCache(772, 19992, 18);
        }

        public static string Resource773()
        {
            return CachedStrings[773] ?? DecodeAndCache(773, 20010, 20);
        }

        public static string Resource774()
        {
            return CachedStrings[774] ?? DecodeAndCache(774, 20030, 19);
        }

        public static string Resource775()
        {
            return CachedStrings[775] ?? DecodeAndCache(775, 20049, 24);
        }

        public static string Resource776()
        {
            return CachedStrings[776] ?? DecodeAndCache(776, 20073, 45);
        }

        public static string Resource777()
        {
            // 20118 + 5 = 20123, the value Resource778 passes, so entries 777 and 778 sit directly
            // next to each other with nothing between them.
            return CachedStrings[777] ?? DecodeAndCache(777, 20118, 5);
        }

        public static string Resource778()
        {
            return CachedStrings[778] ?? DecodeAndCache(778, 20123, 12);
        }

        public static string Resource779()
        {
            return CachedStrings[779] ?? DecodeAndCache(779, 20135, 13);
        }

        public static string Resource780()
        {
            // The third argument 82 is the second largest in this file, after Resource911's 85.
            // The chain still holds: 20148 + 82 = 20230 for Resource781.
            return CachedStrings[780] ?? DecodeAndCache(780, 20148, 82);
        }

        public static string Resource781()
        {
            return CachedStrings[781] ?? DecodeAndCache(781, 20230, 45);
        }

        public static string Resource782()
        {
            return CachedStrings[782] ?? DecodeAndCache(782, 20275, 59);
        }

        public static string Resource783()
        {
            return CachedStrings[783] ?? DecodeAndCache(783, 20334, 52);
        }

        public static string Resource784()
        {
            return CachedStrings[784] ?? DecodeAndCache(784, 20386, 25);
        }

        public static string Resource785()
        {
            return CachedStrings[785] ?? DecodeAndCache(785, 20411, 26);
        }

        /// <summary>
        /// Resource785 and Resource786 both use 26 as the third argument, but their second
        /// arguments differ by exactly that amount (20411 + 26 = 20437). Equal third arguments do
        /// not mean shared positions.
        /// </summary>
        public static string Resource786()
        {
            return CachedStrings[786] ?? DecodeAndCache(786, 20437, 26);
        }

        public static string Resource787()
        {
            return CachedStrings[787] ?? DecodeAndCache(787, 20463, 22);
        }

        public static string Resource788()
        {
            return CachedStrings[788] ?? DecodeAndCache(788, 20485, 21);
        }

        public static string Resource789()
        {
            return CachedStrings[789] ?? DecodeAndCache(789, 20506, 27);
        }

        public static string Resource790()
        {
            return CachedStrings[790] ?? DecodeAndCache(790, 20533, 38);
        }

        public static string Resource791()
        {
            return CachedStrings[791] ?? DecodeAndCache(791, 20571, 28);
        }

        public static string Resource792()
        {
            return CachedStrings[792] ?? DecodeAndCache(792, 20599, 21);
        }

        public static string Resource793()
        {
            return CachedStrings[793] ?? DecodeAndCache(793, 20620, 34);
        }

        public static string Resource794()
        {
            return CachedStrings[794] ?? DecodeAndCache(794, 20654, 25);
        }

        public static string Resource795()
        {
            return CachedStrings[795] ?? DecodeAndCache(795, 20679, 14);
        }

        public static string Resource796()
        {
            return CachedStrings[796] ?? DecodeAndCache(796, 20693, 26);
        }

        public static string Resource797()
        {
            return CachedStrings[797] ?? DecodeAndCache(797, 20719, 14);
        }

        public static string Resource798()
        {
            return CachedStrings[798] ?? DecodeAndCache(798, 20733, 34);
        }

        public static string Resource799()
        {
            return CachedStrings[799] ?? DecodeAndCache(799, 20767, 14);
        }

        public static string Resource800()
        {
            return CachedStrings[800] ?? DecodeAndCache(800, 20781, 32);
        }

        /// <summary>
        /// Inserting a new accessor between two existing ones, for example after Resource800, would
        /// shift every later index by one. It would also push every later second argument forward
        /// by the new third argument, because both numbering schemes here are strictly consecutive.
        /// </summary>
        public static string Resource801()
        {
            return CachedStrings[801] ?? DecodeAndCache(801, 20813, 16);
        }

        public static string Resource802()
        {
            return CachedStrings[802] ?? DecodeAndCache(802, 20829, 36);
        }

        public static string Resource803()
        {
            return CachedStrings[803] ?? DecodeAndCache(803, 20865, 19);
        }

        public static string Resource804()
        {
            return CachedStrings[804] ?? DecodeAndCache(804, 20884, 20);
        }

        public static string Resource805()
        {
            return CachedStrings[805] ?? DecodeAndCache(805, 20904, 11);
        }

        public static string Resource806()
        {
            return CachedStrings[806] ?? DecodeAndCache(806, 20915, 21);
        }

        public static string Resource807()
        {
            return CachedStrings[807] ?? DecodeAndCache(807, 20936, 16);
        }

        public static string Resource808()
        {
            return CachedStrings[808] ?? DecodeAndCache(808, 20952, 52);
        }

        public static string Resource809()
        {
            return CachedStrings[809] ?? DecodeAndCache(809, 21004, 19);
        }

        public static string Resource810()
        {
            // 21023 + 9 = 21032, the second argument passed by Resource811.
            return CachedStrings[810] ?? DecodeAndCache(810, 21023, 9);
        }

        public static string Resource811()
        {
            return CachedStrings[811] ?? DecodeAndCache(811, 21032, 20);
        }

        public static string Resource812()
        {
            return CachedStrings[812] ?? DecodeAndCache(812, 21052, 33);
        }

        public static string Resource813()
        {
            return CachedStrings[813] ?? DecodeAndCache(813, 21085, 20);
        }

        public static string Resource814()
        {
            return CachedStrings[814] ?? DecodeAndCache(814, 21105, 27);
        }

        public static string Resource815()
        {
            return CachedStrings[815] ?? DecodeAndCache(815, 21132, 42);
        }

        public static string Resource816()
        {
            return CachedStrings[816] ?? DecodeAndCache(816, 21174, 67);
        }

        public static string Resource817()
        {
            return CachedStrings[817] ?? DecodeAndCache(817, 21241, 34);
        }

        public static string Resource818()
        {
            return CachedStrings[818] ?? DecodeAndCache(818, 21275, 46);
        }

        public static string Resource819()
        {
            return CachedStrings[819] ?? DecodeAndCache(819, 21321, 56);
        }

        public static string Resource820()
        {
            return CachedStrings[820] ?? DecodeAndCache(820, 21377, 53);
        }

        public static string Resource821()
        {
            return CachedStrings[821] ?? DecodeAndCache(821, 21430, 62);
        }

        public static string Resource822()
        {
            return CachedStrings[822] ?? DecodeAndCache(822, 21492, 25);
        }

        public static string Resource823()
        {
            return CachedStrings[823] ?? DecodeAndCache(823, 21517, 42);
        }

        public static string Resource824()
        {
            return CachedStrings[824] ?? DecodeAndCache(824, 21559, 9);
        }

        public static string Resource825()
        {
            // Resource824 and Resource825 both pass 9. Their second arguments 21559 and 21568
            // differ by that 9, and Resource826 starts at 21568 + 9 = 21577.
            return CachedStrings[825] ?? DecodeAndCache(825, 21568, 9);
        }

        public static string Resource826()
        {
            return CachedStrings[826] ?? DecodeAndCache(826, 21577, 65);
        }

        public static string Resource827()
        {
            return CachedStrings[827] ?? DecodeAndCache(827, 21642, 46);
        }

        public static string Resource828()
        {
            return CachedStrings[828] ?? DecodeAndCache(828, 21688, 58);
        }

        public static string Resource829()
        {
            return CachedStrings[829] ?? DecodeAndCache(829, 21746, 49);
        }

        public static string Resource830()
        {
            return CachedStrings[830] ?? DecodeAndCache(830, 21795, 56);
        }

        public static string Resource831()
        {
            return CachedStrings[831] ?? DecodeAndCache(831, 21851, 52);
        }

        public static string Resource832()
        {
            return CachedStrings[832] ?? DecodeAndCache(832, 21903, 65);
        }

        public static string Resource833()
        {
            return CachedStrings[833] ?? DecodeAndCache(833, 21968, 47);
        }

        public static string Resource834()
        {
            return CachedStrings[834] ?? DecodeAndCache(834, 22015, 61);
        }

        public static string Resource835()
        {
            return CachedStrings[835] ?? DecodeAndCache(835, 22076, 45);
        }

        public static string Resource836()
        {
            return CachedStrings[836] ?? DecodeAndCache(836, 22121, 62);
        }

        public static string Resource837()
        {
            return CachedStrings[837] ?? DecodeAndCache(837, 22183, 50);
        }

        public static string Resource838()
        {
            return CachedStrings[838] ?? DecodeAndCache(838, 22233, 39);
        }

        public static string Resource839()
        {
            return CachedStrings[839] ?? DecodeAndCache(839, 22272, 44);
        }

        public static string Resource840()
        {
            return CachedStrings[840] ?? DecodeAndCache(840, 22316, 26);
        }

        public static string Resource841()
        {
            return CachedStrings[841] ?? DecodeAndCache(841, 22342, 40);
        }

        public static string Resource842()
        {
            // 22382 + 8 = 22390, the next start, which is used by Resource843.
            return CachedStrings[842] ?? DecodeAndCache(842, 22382, 8);
        }

        public static string Resource843()
        {
            return CachedStrings[843] ?? DecodeAndCache(843, 22390, 24);
        }

        public static string Resource844()
        {
            return CachedStrings[844] ?? DecodeAndCache(844, 22414, 55);
        }

        public static string Resource845()
        {
            return CachedStrings[845] ?? DecodeAndCache(845, 22469, 56);
        }

        public static string Resource846()
        {
            return CachedStrings[846] ?? DecodeAndCache(846, 22525, 21);
        }

        public static string Resource847()
        {
            return CachedStrings[847] ?? DecodeAndCache(847, 22546, 4);
        }

        public static string Resource848()
        {
            return CachedStrings[848] ?? DecodeAndCache(848, 22550, 18);
        }

        public static string Resource849()
        {
            return CachedStrings[849] ?? DecodeAndCache(849, 22568, 39);
        }

        public static string Resource850()
        {
            return CachedStrings[850] ?? DecodeAndCache(850, 22607, 30);
        }

        public static string Resource851()
        {
            return CachedStrings[851] ?? DecodeAndCache(851, 22637, 55);
        }

        public static string Resource852()
        {
            return CachedStrings[852] ?? DecodeAndCache(852, 22692, 34);
        }

        public static string Resource853()
        {
            return CachedStrings[853] ?? DecodeAndCache(853, 22726, 37);
        }

        public static string Resource854()
        {
            return CachedStrings[854] ?? DecodeAndCache(854, 22763, 54);
        }

        /// <summary>
        /// Resource855 passes 1, the smallest third argument in the file, and Resource859 passes
        /// the same value. The chain gives 22817 + 1 = 22818 for Resource856.
        /// </summary>
        public static string Resource855()
        {
            return CachedStrings[855] ?? DecodeAndCache(855, 22817, 1);
        }

        public static string Resource856()
        {
            return CachedStrings[856] ?? DecodeAndCache(856, 22818, 2);
        }

        public static string Resource857()
        {
            return CachedStrings[857] ?? DecodeAndCache(857, 22820, 5);
        }

        /// <summary>
        /// This accessor sits in a run of small third arguments (1, 2, 5, 2, 1) from Resource855 to
        /// Resource859. Here 22825 + 2 = 22827 becomes Resource859's second argument.
        /// </summary>
        public static string Resource858()
        {
            return CachedStrings[858] ?? DecodeAndCache(858, 22825, 2);
        }

        public static string Resource859()
        {
            return CachedStrings[859] ?? DecodeAndCache(859, 22827, 1);
        }

        public static string Resource860()
        {
            return CachedStrings[860] ?? DecodeAndCache(860, 22828, 8);
        }

        public static string Resource861()
        {
            return CachedStrings[861] ?? DecodeAndCache(861, 22836, 7);
        }

        public static string Resource862()
        {
            return CachedStrings[862] ?? DecodeAndCache(862, 22843, 10);
        }

        public static string Resource863()
        {
            return CachedStrings[863] ?? DecodeAndCache(863, 22853, 9);
        }

        public static string Resource864()
        {
            return CachedStrings[864] ?? DecodeAndCache(864, 22862, 31);
        }

        public static string Resource865()
        {
            return CachedStrings[865] ?? DecodeAndCache(865, 22893, 48);
        }

        public static string Resource866()
        {
            return CachedStrings[866] ?? DecodeAndCache(866, 22941, 54);
        }

        public static string Resource867()
        {
            return CachedStrings[867] ?? DecodeAndCache(867, 22995, 20);
        }

        public static string Resource868()
        {
            return CachedStrings[868] ?? DecodeAndCache(868, 23015, 65);
        }

        public static string Resource869()
        {
            // 23080 + 35 = 23115, the second argument used by Resource870.
            return CachedStrings[869] ?? DecodeAndCache(869, 23080, 35);
        }

        public static string Resource870()
        {
            return CachedStrings[870] ?? DecodeAndCache(870, 23115, 11);
        }

        public static string Resource871()
        {
            return CachedStrings[871] ?? DecodeAndCache(871, 23126, 41);
        }

        public static string Resource872()
        {
            return CachedStrings[872] ?? DecodeAndCache(872, 23167, 57);
        }

        public static string Resource873()
        {
            return CachedStrings[873] ?? DecodeAndCache(873, 23224, 61);
        }

        public static string Resource874()
        {
            return CachedStrings[874] ?? DecodeAndCache(874, 23285, 51);
        }

        public static string Resource875()
        {
            return CachedStrings[875] ?? DecodeAndCache(875, 23336, 37);
        }

        public static string Resource876()
        {
            return CachedStrings[876] ?? DecodeAndCache(876, 23373, 39);
        }

        public static string Resource877()
        {
            return CachedStrings[877] ?? DecodeAndCache(877, 23412, 59);
        }

        public static string Resource878()
        {
            return CachedStrings[878] ?? DecodeAndCache(878, 23471, 71);
        }

        public static string Resource879()
        {
            return CachedStrings[879] ?? DecodeAndCache(879, 23542, 30);
        }

        public static string Resource880()
        {
            return CachedStrings[880] ?? DecodeAndCache(880, 23572, 30);
        }

        public static string Resource881()
        {
            return CachedStrings[881] ?? DecodeAndCache(881, 23602, 11);
        }

        public static string Resource882()
        {
            // Resource881 and Resource882 each pass 11, and 23613 + 11 = 23624 feeds Resource883.
            // As elsewhere, the numbers are positional and carry no link to the preceding entry's
            // content.
            return CachedStrings[882] ?? DecodeAndCache(882, 23613, 11);
        }

        public static string Resource883()
        {
            return CachedStrings[883] ?? DecodeAndCache(883, 23624, 4);
        }

        public static string Resource884()
        {
            return CachedStrings[884] ?? DecodeAndCache(884, 23628, 10);
        }

        public static string Resource885()
        {
            return CachedStrings[885] ?? DecodeAndCache(885, 23638, 10);
        }

        public static string Resource886()
        {
            return CachedStrings[886] ?? DecodeAndCache(886, 23648, 5);
        }

        public static string Resource887()
        {
            return CachedStrings[887] ?? DecodeAndCache(887, 23653, 7);
        }

        public static string Resource888()
        {
            return CachedStrings[888] ?? DecodeAndCache(888, 23660, 25);
        }

        public static string Resource889()
        {
            return CachedStrings[889] ?? DecodeAndCache(889, 23685, 39);
        }

        public static string Resource890()
        {
            return CachedStrings[890] ?? DecodeAndCache(890, 23724, 8);
        }

        public static string Resource891()
        {
            return CachedStrings[891] ?? DecodeAndCache(891, 23732, 38);
        }

        public static string Resource892()
        {
            return CachedStrings[892] ?? DecodeAndCache(892, 23770, 67);
        }

        public static string Resource893()
        {
            return CachedStrings[893] ?? DecodeAndCache(893, 23837, 25);
        }

        public static string Resource894()
        {
            return CachedStrings[894] ?? DecodeAndCache(894, 23862, 49);
        }

        public static string Resource895()
        {
            return CachedStrings[895] ?? DecodeAndCache(895, 23911, 14);
        }

        public static string Resource896()
        {
            return CachedStrings[896] ?? DecodeAndCache(896, 23925, 9);
        }

        public static string Resource897()
        {
            // 23934 + 70 = 24004, the second argument of Resource898.
            return CachedStrings[897] ?? DecodeAndCache(897, 23934, 70);
        }

        public static string Resource898()
        {
            return CachedStrings[898] ?? DecodeAndCache(898, 24004, 64);
        }

        public static string Resource899()
        {
            return CachedStrings[899] ?? DecodeAndCache(899, 24068, 9);
        }

        public static string Resource900()
        {
            return CachedStrings[900] ?? DecodeAndCache(900, 24077, 65);
        }

        public static string Resource901()
        {
            // 24142 + 76 = 24218, the value passed by Resource902.
            return CachedStrings[901] ?? DecodeAndCache(901, 24142, 76);
        }

        public static string Resource902()
        {
            return CachedStrings[902] ?? DecodeAndCache(902, 24218, 59);
        }

        public static string Resource903()
        {
            return CachedStrings[903] ?? DecodeAndCache(903, 24277, 20);
        }

        public static string Resource904()
        {
            return CachedStrings[904] ?? DecodeAndCache(904, 24297, 18);
        }

        public static string Resource905()
        {
            return CachedStrings[905] ?? DecodeAndCache(905, 24315, 29);
        }

        public static string Resource906()
        {
            return CachedStrings[906] ?? DecodeAndCache(906, 24344, 46);
        }

        public static string Resource907()
        {
            return CachedStrings[907] ?? DecodeAndCache(907, 24390, 70);
        }

        public static string Resource908()
        {
            return CachedStrings[908] ?? DecodeAndCache(908, 24460, 44);
        }

        public static string Resource909()
        {
            return CachedStrings[909] ?? DecodeAndCache(909, 24504, 44);
        }

        public static string Resource910()
        {
            return CachedStrings[910] ?? DecodeAndCache(910, 24548, 46);
        }

        /// <summary>
        /// Carries the largest third argument in this file, 85. The chain continues at 24594 + 85 =
        /// 24679 for Resource912.
        /// </summary>
        public static string Resource911()
        {
            return CachedStrings[911] ?? DecodeAndCache(911, 24594, 85);
        }

        public static string Resource912()
        {
            return CachedStrings[912] ?? DecodeAndCache(912, 24679, 30);
        }

        public static string Resource913()
        {
            return CachedStrings[913] ?? DecodeAndCache(913, 24709, 61);
        }

        public static string Resource914()
        {
            return CachedStrings[914] ?? DecodeAndCache(914, 24770, 26);
        }

        public static string Resource915()
        {
            return CachedStrings[915] ?? DecodeAndCache(915, 24796, 7);
        }

        public static string Resource916()
        {
            return CachedStrings[916] ?? DecodeAndCache(916, 24803, 13);
        }

        public static string Resource917()
        {
            return CachedStrings[917] ?? DecodeAndCache(917, 24816, 13);
        }

        public static string Resource918()
        {
            // 24829 + 17 = 24846, the start passed by Resource919.
            return CachedStrings[918] ?? DecodeAndCache(918, 24829, 17);
        }

        public static string Resource919()
        {
            return CachedStrings[919] ?? DecodeAndCache(919, 24846, 25);
        }

        public static string Resource920()
        {
            return CachedStrings[920] ?? DecodeAndCache(920, 24871, 25);
        }

        public static string Resource921()
        {
            return CachedStrings[921] ?? DecodeAndCache(921, 24896, 23);
        }

        /// <summary>
        /// Last accessor in this file. Its pair ends the run at 24919 + 40 = 24959, and nothing
        /// here passes a second argument at or beyond that value.
        /// </summary>
        public static string Resource922()
        {
            // Like every accessor above, this line returns CachedStrings[922] when it is non-null.
            // Only on a null slot does it call DecodeAndCache(922, 24919, 40), returning that
            // call's result unchanged.
            return CachedStrings[922] ?? DecodeAndCache(922, 24919, 40);
        }
    }
}
