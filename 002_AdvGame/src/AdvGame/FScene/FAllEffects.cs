/*
 * Declares a fixed list of ninety-three effects as static fields, each built from its id and a
 * second number, and serves them as one cached array. The fields are set when the class is
 * initialized. GetEffects copies their references into the array on its first call and returns
 * that same array every time after. Adding an effect means both declaring a field and placing it
 * in the list, since only the list decides what the array holds and at which slot.
 */
namespace AdvGame.FScene
{
    /// <summary>
    /// 所有的动画清单
    /// </summary>
    public class FAllEffects
    {
        /// <summary>
        /// Null until the first GetEffects call. From then on it is the single shared array, so
        /// writing to one of its slots changes what every caller sees.
        /// </summary>
        private static FEffect[] s_effects;

        /// <summary>
        /// Builds the array lazily on the first call and returns the cached one afterwards. The
        /// array takes the field values present at that moment, so assigning a new effect to a
        /// field later does not reach the array.
        /// </summary>
        public static FEffect[] GetEffects()
        {
            if (s_effects == null)
            {
                // Entries run in id order with none skipped, so slot i holds the effect with id
                // 1001 + i. Slot 0 is _1001, slot 36 is _1037, and the last slot, 92, is _1093.
                s_effects = new FEffect[]
                {
    _1001,
    _1002,
    _1003,
    _1004,
    _1005,
    _1006,
    _1007,
    _1008,
    _1009,
    _1010,
    _1011,
    _1012,
    _1013,
    _1014,
    _1015,
    _1016,
    _1017,
    _1018,
    _1019,
    _1020,
    _1021,
    _1022,
    _1023,
    _1024,
    _1025,
    _1026,
    _1027,
    _1028,
    _1029,
    _1030,
    _1031,
    _1032,
    _1033,
    _1034,
    _1035,
    _1036,
    _1037,
    _1038,
    _1039,
    _1040,
    _1041,
    _1042,
    _1043,
    _1044,
    _1045,
    _1046,
    _1047,
    _1048,
    _1049,
    _1050,
    _1051,
    _1052,
    _1053,
    _1054,
    _1055,
    _1056,
    _1057,
    _1058,
    _1059,
    _1060,
    _1061,
    _1062,
    _1063,
    _1064,
    _1065,
    _1066,
    _1067,
    _1068,
    _1069,
    _1070,
    _1071,
    _1072,
    _1073,
    _1074,
    _1075,
    _1076,
    _1077,
    _1078,
    _1079,
    _1080,
    _1081,
    _1082,
    _1083,
    _1084,
    _1085,
    _1086,
    _1087,
    _1088,
    _1089,
    _1090,
    _1091,
    _1092, 
    _1093
};
            }
            // Every call after the first returns this same instance, not a fresh array.
            return s_effects;
        }
        /// <summary>
        /// Each field name repeats the first constructor argument, the effect id. The second
        /// argument differs per effect and is passed through unchanged.
        /// </summary>
        public static FEffect _1001 = new FEffect(1001, 3);
        public static FEffect _1002 = new FEffect(1002, 11);
        public static FEffect _1003 = new FEffect(1003, 23);
        public static FEffect _1004 = new FEffect(1004, 12);
        public static FEffect _1005 = new FEffect(1005, 8);
        public static FEffect _1006 = new FEffect(1006, 10);
        public static FEffect _1007 = new FEffect(1007, 7);
        public static FEffect _1008 = new FEffect(1008, 7);
        public static FEffect _1009 = new FEffect(1009, 10);
        public static FEffect _1010 = new FEffect(1010, 7);
        public static FEffect _1011 = new FEffect(1011, 11);
        public static FEffect _1012 = new FEffect(1012, 11);
        public static FEffect _1013 = new FEffect(1013, 6);
        public static FEffect _1014 = new FEffect(1014, 29);
        public static FEffect _1015 = new FEffect(1015, 6);
        public static FEffect _1016 = new FEffect(1016, 9);
        public static FEffect _1017 = new FEffect(1017, 26);
        public static FEffect _1018 = new FEffect(1018, 25);
        public static FEffect _1019 = new FEffect(1019, 24);
        public static FEffect _1020 = new FEffect(1020, 7);
        public static FEffect _1021 = new FEffect(1021, 8);
        public static FEffect _1022 = new FEffect(1022, 30);
        public static FEffect _1023 = new FEffect(1023, 10);
        public static FEffect _1024 = new FEffect(1024, 12);
        public static FEffect _1025 = new FEffect(1025, 30);
        public static FEffect _1026 = new FEffect(1026, 26);
        public static FEffect _1027 = new FEffect(1027, 17);
        public static FEffect _1028 = new FEffect(1028, 25);
        public static FEffect _1029 = new FEffect(1029, 30);
        public static FEffect _1030 = new FEffect(1030, 18);
        public static FEffect _1031 = new FEffect(1031, 30);
        public static FEffect _1032 = new FEffect(1032, 22);
        public static FEffect _1033 = new FEffect(1033, 13);
        public static FEffect _1034 = new FEffect(1034, 30);
        public static FEffect _1035 = new FEffect(1035, 9);
        public static FEffect _1036 = new FEffect(1036, 16);
        /// <summary>
        /// The leading zero makes no difference: C# reads 04 as the decimal value 4, the same as a
        /// plain single digit.
        /// </summary>
        public static FEffect _1037 = new FEffect(1037, 04);
        public static FEffect _1038 = new FEffect(1038, 13);
        public static FEffect _1039 = new FEffect(1039, 23);
        public static FEffect _1040 = new FEffect(1040, 15);
        public static FEffect _1041 = new FEffect(1041, 25);
        public static FEffect _1042 = new FEffect(1042, 27);
        public static FEffect _1043 = new FEffect(1043, 30);
        public static FEffect _1044 = new FEffect(1044, 30);
        public static FEffect _1045 = new FEffect(1045, 30);
        public static FEffect _1046 = new FEffect(1046, 30);
        public static FEffect _1047 = new FEffect(1047, 22);
        public static FEffect _1048 = new FEffect(1048, 9);
        public static FEffect _1049 = new FEffect(1049, 11);
        public static FEffect _1050 = new FEffect(1050, 18);
        public static FEffect _1051 = new FEffect(1051, 16);
        public static FEffect _1052 = new FEffect(1052, 16);
        public static FEffect _1053 = new FEffect(1053, 24);
        public static FEffect _1054 = new FEffect(1054, 22);
        public static FEffect _1055 = new FEffect(1055, 26);
        public static FEffect _1056 = new FEffect(1056, 25);
        public static FEffect _1057 = new FEffect(1057, 27);
        public static FEffect _1058 = new FEffect(1058, 27);
        public static FEffect _1059 = new FEffect(1059, 27);
        public static FEffect _1060 = new FEffect(1060, 15);
        public static FEffect _1061 = new FEffect(1061, 25);
        public static FEffect _1062 = new FEffect(1062, 11);
        public static FEffect _1063 = new FEffect(1063, 14);
        public static FEffect _1064 = new FEffect(1064, 6);
        public static FEffect _1065 = new FEffect(1065, 5);
        public static FEffect _1066 = new FEffect(1066, 16);
        public static FEffect _1067 = new FEffect(1067, 16);
        public static FEffect _1068 = new FEffect(1068, 14);
        public static FEffect _1069 = new FEffect(1069, 15);
        public static FEffect _1070 = new FEffect(1070, 10);
        public static FEffect _1071 = new FEffect(1071, 10);
        public static FEffect _1072 = new FEffect(1072, 9);
        public static FEffect _1073 = new FEffect(1073, 14);
        public static FEffect _1074 = new FEffect(1074, 6);
        public static FEffect _1075 = new FEffect(1075, 19);
        public static FEffect _1076 = new FEffect(1076, 14);
        public static FEffect _1077 = new FEffect(1077, 13);
        public static FEffect _1078 = new FEffect(1078, 14);
        public static FEffect _1079 = new FEffect(1079, 24);
        public static FEffect _1080 = new FEffect(1080, 16);
        public static FEffect _1081 = new FEffect(1081, 17);
        public static FEffect _1082 = new FEffect(1082, 25);
        public static FEffect _1083 = new FEffect(1083, 28);
        public static FEffect _1084 = new FEffect(1084, 12);
        public static FEffect _1085 = new FEffect(1085, 6);
        public static FEffect _1086 = new FEffect(1086, 5);
        public static FEffect _1087 = new FEffect(1087, 21);
        public static FEffect _1088 = new FEffect(1088, 15);
        public static FEffect _1089 = new FEffect(1089, 4);
        public static FEffect _1090 = new FEffect(1090, 19);
        public static FEffect _1091 = new FEffect(1091, 14);
        public static FEffect _1092 = new FEffect(1092, 10);
        /// <summary>
        /// The list in GetEffects must end with this field. A field declared here but left out of
        /// the list is reachable only by its name.
        /// </summary>
        public static FEffect _1093 = new FEffect(1093, 28);
    }
}
