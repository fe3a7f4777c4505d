namespace VALLEMEX.WebParts.Common {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CommonResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VALLEMEX.WebParts.Common.CommonResources", typeof(CommonResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _10241 {
            get {
                return ResourceManager.GetString("10241", resourceCulture);
            }
        }
        
        public static string _10249 {
            get {
                return ResourceManager.GetString("10249", resourceCulture);
            }
        }
        
        public static string _1025 {
            get {
                return ResourceManager.GetString("1025", resourceCulture);
            }
        }
        
        public static string _10250 {
            get {
                return ResourceManager.GetString("10250", resourceCulture);
            }
        }
        
        public static string _1026 {
            get {
                return ResourceManager.GetString("1026", resourceCulture);
            }
        }
        
        public static string _1027 {
            get {
                return ResourceManager.GetString("1027", resourceCulture);
            }
        }
        
        public static string _1028 {
            get {
                return ResourceManager.GetString("1028", resourceCulture);
            }
        }
        
        public static string _1029 {
            get {
                return ResourceManager.GetString("1029", resourceCulture);
            }
        }
        
        public static string _1030 {
            get {
                return ResourceManager.GetString("1030", resourceCulture);
            }
        }
        
        public static string _1031 {
            get {
                return ResourceManager.GetString("1031", resourceCulture);
            }
        }
        
        public static string _1032 {
            get {
                return ResourceManager.GetString("1032", resourceCulture);
            }
        }
        
        public static string _1033 {
            get {
                return ResourceManager.GetString("1033", resourceCulture);
            }
        }
        
        public static string _1034 {
            get {
                return ResourceManager.GetString("1034", resourceCulture);
            }
        }
        
        public static string _1035 {
            get {
                return ResourceManager.GetString("1035", resourceCulture);
            }
        }
        
        public static string _1036 {
            get {
                return ResourceManager.GetString("1036", resourceCulture);
            }
        }
        
        public static string _1037 {
            get {
                return ResourceManager.GetString("1037", resourceCulture);
            }
        }
        
        public static string _1038 {
            get {
                return ResourceManager.GetString("1038", resourceCulture);
            }
        }
        
        public static string _1039 {
            get {
                return ResourceManager.GetString("1039", resourceCulture);
            }
        }
        
        public static string _1040 {
            get {
                return ResourceManager.GetString("1040", resourceCulture);
            }
        }
        
        public static string _1041 {
            get {
                return ResourceManager.GetString("1041", resourceCulture);
            }
        }
        
        public static string _1042 {
            get {
                return ResourceManager.GetString("1042", resourceCulture);
            }
        }
        
        public static string _1043 {
            get {
                return ResourceManager.GetString("1043", resourceCulture);
            }
        }
        
        public static string _1044 {
            get {
                return ResourceManager.GetString("1044", resourceCulture);
            }
        }
        
        public static string _1045 {
            get {
                return ResourceManager.GetString("1045", resourceCulture);
            }
        }
        
        public static string _1046 {
            get {
                return ResourceManager.GetString("1046", resourceCulture);
            }
        }
        
        public static string _1047 {
            get {
                return ResourceManager.GetString("1047", resourceCulture);
            }
        }
        
        public static string _1048 {
            get {
                return ResourceManager.GetString("1048", resourceCulture);
            }
        }
        
        public static string _1049 {
            get {
                return ResourceManager.GetString("1049", resourceCulture);
            }
        }
        
        public static string _1050 {
            get {
                return ResourceManager.GetString("1050", resourceCulture);
            }
        }
        
        public static string _1051 {
            get {
                return ResourceManager.GetString("1051", resourceCulture);
            }
        }
        
        public static string _1052 {
            get {
                return ResourceManager.GetString("1052", resourceCulture);
            }
        }
        
        public static string _1053 {
            get {
                return ResourceManager.GetString("1053", resourceCulture);
            }
        }
        
        public static string _1054 {
            get {
                return ResourceManager.GetString("1054", resourceCulture);
            }
        }
        
        public static string _1055 {
            get {
                return ResourceManager.GetString("1055", resourceCulture);
            }
        }
        
        public static string _1056 {
            get {
                return ResourceManager.GetString("1056", resourceCulture);
            }
        }
        
        public static string _1057 {
            get {
                return ResourceManager.GetString("1057", resourceCulture);
            }
        }
        
        public static string _1058 {
            get {
                return ResourceManager.GetString("1058", resourceCulture);
            }
        }
        
        public static string _1059 {
            get {
                return ResourceManager.GetString("1059", resourceCulture);
            }
        }
        
        public static string _1060 {
            get {
                return ResourceManager.GetString("1060", resourceCulture);
            }
        }
        
        public static string _1061 {
            get {
                return ResourceManager.GetString("1061", resourceCulture);
            }
        }
        
        public static string _1062 {
            get {
                return ResourceManager.GetString("1062", resourceCulture);
            }
        }
        
        public static string _1063 {
            get {
                return ResourceManager.GetString("1063", resourceCulture);
            }
        }
        
        public static string _1065 {
            get {
                return ResourceManager.GetString("1065", resourceCulture);
            }
        }
        
        public static string _1066 {
            get {
                return ResourceManager.GetString("1066", resourceCulture);
            }
        }
        
        public static string _1067 {
            get {
                return ResourceManager.GetString("1067", resourceCulture);
            }
        }
        
        public static string _1068 {
            get {
                return ResourceManager.GetString("1068", resourceCulture);
            }
        }
        
        public static string _1069 {
            get {
                return ResourceManager.GetString("1069", resourceCulture);
            }
        }
        
        public static string _1070 {
            get {
                return ResourceManager.GetString("1070", resourceCulture);
            }
        }
        
        public static string _1071 {
            get {
                return ResourceManager.GetString("1071", resourceCulture);
            }
        }
        
        public static string _1072 {
            get {
                return ResourceManager.GetString("1072", resourceCulture);
            }
        }
        
        public static string _1073 {
            get {
                return ResourceManager.GetString("1073", resourceCulture);
            }
        }
        
        public static string _1074 {
            get {
                return ResourceManager.GetString("1074", resourceCulture);
            }
        }
        
        public static string _1076 {
            get {
                return ResourceManager.GetString("1076", resourceCulture);
            }
        }
        
        public static string _1077 {
            get {
                return ResourceManager.GetString("1077", resourceCulture);
            }
        }
        
        public static string _1078 {
            get {
                return ResourceManager.GetString("1078", resourceCulture);
            }
        }
        
        public static string _1080 {
            get {
                return ResourceManager.GetString("1080", resourceCulture);
            }
        }
        
        public static string _1081 {
            get {
                return ResourceManager.GetString("1081", resourceCulture);
            }
        }
        
        public static string _1082 {
            get {
                return ResourceManager.GetString("1082", resourceCulture);
            }
        }
        
        public static string _1084 {
            get {
                return ResourceManager.GetString("1084", resourceCulture);
            }
        }
        
        public static string _1085 {
            get {
                return ResourceManager.GetString("1085", resourceCulture);
            }
        }
        
        public static string _1086 {
            get {
                return ResourceManager.GetString("1086", resourceCulture);
            }
        }
        
        public static string _1089 {
            get {
                return ResourceManager.GetString("1089", resourceCulture);
            }
        }
        
        public static string _1091 {
            get {
                return ResourceManager.GetString("1091", resourceCulture);
            }
        }
        
        public static string _1092 {
            get {
                return ResourceManager.GetString("1092", resourceCulture);
            }
        }
        
        public static string _1097 {
            get {
                return ResourceManager.GetString("1097", resourceCulture);
            }
        }
        
        public static string _1102 {
            get {
                return ResourceManager.GetString("1102", resourceCulture);
            }
        }
        
        public static string _1103 {
            get {
                return ResourceManager.GetString("1103", resourceCulture);
            }
        }
        
        public static string _11265 {
            get {
                return ResourceManager.GetString("11265", resourceCulture);
            }
        }
        
        public static string _11273 {
            get {
                return ResourceManager.GetString("11273", resourceCulture);
            }
        }
        
        public static string _11274 {
            get {
                return ResourceManager.GetString("11274", resourceCulture);
            }
        }
        
        public static string _12289 {
            get {
                return ResourceManager.GetString("12289", resourceCulture);
            }
        }
        
        public static string _12297 {
            get {
                return ResourceManager.GetString("12297", resourceCulture);
            }
        }
        
        public static string _12298 {
            get {
                return ResourceManager.GetString("12298", resourceCulture);
            }
        }
        
        public static string _13313 {
            get {
                return ResourceManager.GetString("13313", resourceCulture);
            }
        }
        
        public static string _13321 {
            get {
                return ResourceManager.GetString("13321", resourceCulture);
            }
        }
        
        public static string _13322 {
            get {
                return ResourceManager.GetString("13322", resourceCulture);
            }
        }
        
        public static string _14337 {
            get {
                return ResourceManager.GetString("14337", resourceCulture);
            }
        }
        
        public static string _14346 {
            get {
                return ResourceManager.GetString("14346", resourceCulture);
            }
        }
        
        public static string _15361 {
            get {
                return ResourceManager.GetString("15361", resourceCulture);
            }
        }
        
        public static string _15370 {
            get {
                return ResourceManager.GetString("15370", resourceCulture);
            }
        }
        
        public static string _16385 {
            get {
                return ResourceManager.GetString("16385", resourceCulture);
            }
        }
        
        public static string _16393 {
            get {
                return ResourceManager.GetString("16393", resourceCulture);
            }
        }
        
        public static string _16394 {
            get {
                return ResourceManager.GetString("16394", resourceCulture);
            }
        }
        
        public static string _17417 {
            get {
                return ResourceManager.GetString("17417", resourceCulture);
            }
        }
        
        public static string _17418 {
            get {
                return ResourceManager.GetString("17418", resourceCulture);
            }
        }
        
        public static string _18441 {
            get {
                return ResourceManager.GetString("18441", resourceCulture);
            }
        }
        
        public static string _18442 {
            get {
                return ResourceManager.GetString("18442", resourceCulture);
            }
        }
        
        public static string _19466 {
            get {
                return ResourceManager.GetString("19466", resourceCulture);
            }
        }
        
        public static string _2049 {
            get {
                return ResourceManager.GetString("2049", resourceCulture);
            }
        }
        
        public static string _20490 {
            get {
                return ResourceManager.GetString("20490", resourceCulture);
            }
        }
        
        public static string _2052 {
            get {
                return ResourceManager.GetString("2052", resourceCulture);
            }
        }
        
        public static string _2055 {
            get {
                return ResourceManager.GetString("2055", resourceCulture);
            }
        }
        
        public static string _2057 {
            get {
                return ResourceManager.GetString("2057", resourceCulture);
            }
        }
        
        public static string _2058 {
            get {
                return ResourceManager.GetString("2058", resourceCulture);
            }
        }
        
        public static string _2060 {
            get {
                return ResourceManager.GetString("2060", resourceCulture);
            }
        }
        
        public static string _2064 {
            get {
                return ResourceManager.GetString("2064", resourceCulture);
            }
        }
        
        public static string _2067 {
            get {
                return ResourceManager.GetString("2067", resourceCulture);
            }
        }
        
        public static string _2068 {
            get {
                return ResourceManager.GetString("2068", resourceCulture);
            }
        }
        
        public static string _2070 {
            get {
                return ResourceManager.GetString("2070", resourceCulture);
            }
        }
        
        public static string _2072 {
            get {
                return ResourceManager.GetString("2072", resourceCulture);
            }
        }
        
        public static string _2073 {
            get {
                return ResourceManager.GetString("2073", resourceCulture);
            }
        }
        
        public static string _2074 {
            get {
                return ResourceManager.GetString("2074", resourceCulture);
            }
        }
        
        public static string _2077 {
            get {
                return ResourceManager.GetString("2077", resourceCulture);
            }
        }
        
        public static string _2092 {
            get {
                return ResourceManager.GetString("2092", resourceCulture);
            }
        }
        
        public static string _2108 {
            get {
                return ResourceManager.GetString("2108", resourceCulture);
            }
        }
        
        public static string _2110 {
            get {
                return ResourceManager.GetString("2110", resourceCulture);
            }
        }
        
        public static string _2115 {
            get {
                return ResourceManager.GetString("2115", resourceCulture);
            }
        }
        
        public static string _3073 {
            get {
                return ResourceManager.GetString("3073", resourceCulture);
            }
        }
        
        public static string _3076 {
            get {
                return ResourceManager.GetString("3076", resourceCulture);
            }
        }
        
        public static string _3079 {
            get {
                return ResourceManager.GetString("3079", resourceCulture);
            }
        }
        
        public static string _3081 {
            get {
                return ResourceManager.GetString("3081", resourceCulture);
            }
        }
        
        public static string _3082 {
            get {
                return ResourceManager.GetString("3082", resourceCulture);
            }
        }
        
        public static string _3084 {
            get {
                return ResourceManager.GetString("3084", resourceCulture);
            }
        }
        
        public static string _3098 {
            get {
                return ResourceManager.GetString("3098", resourceCulture);
            }
        }
        
        public static string _4097 {
            get {
                return ResourceManager.GetString("4097", resourceCulture);
            }
        }
        
        public static string _4100 {
            get {
                return ResourceManager.GetString("4100", resourceCulture);
            }
        }
        
        public static string _4103 {
            get {
                return ResourceManager.GetString("4103", resourceCulture);
            }
        }
        
        public static string _4105 {
            get {
                return ResourceManager.GetString("4105", resourceCulture);
            }
        }
        
        public static string _4106 {
            get {
                return ResourceManager.GetString("4106", resourceCulture);
            }
        }
        
        public static string _4108 {
            get {
                return ResourceManager.GetString("4108", resourceCulture);
            }
        }
        
        public static string _5121 {
            get {
                return ResourceManager.GetString("5121", resourceCulture);
            }
        }
        
        public static string _5124 {
            get {
                return ResourceManager.GetString("5124", resourceCulture);
            }
        }
        
        public static string _5127 {
            get {
                return ResourceManager.GetString("5127", resourceCulture);
            }
        }
        
        public static string _5129 {
            get {
                return ResourceManager.GetString("5129", resourceCulture);
            }
        }
        
        public static string _5130 {
            get {
                return ResourceManager.GetString("5130", resourceCulture);
            }
        }
        
        public static string _5132 {
            get {
                return ResourceManager.GetString("5132", resourceCulture);
            }
        }
        
        public static string _6145 {
            get {
                return ResourceManager.GetString("6145", resourceCulture);
            }
        }
        
        public static string _6153 {
            get {
                return ResourceManager.GetString("6153", resourceCulture);
            }
        }
        
        public static string _6154 {
            get {
                return ResourceManager.GetString("6154", resourceCulture);
            }
        }
        
        public static string _7169 {
            get {
                return ResourceManager.GetString("7169", resourceCulture);
            }
        }
        
        public static string _7177 {
            get {
                return ResourceManager.GetString("7177", resourceCulture);
            }
        }
        
        public static string _7178 {
            get {
                return ResourceManager.GetString("7178", resourceCulture);
            }
        }
        
        public static string _8193 {
            get {
                return ResourceManager.GetString("8193", resourceCulture);
            }
        }
        
        public static string _8201 {
            get {
                return ResourceManager.GetString("8201", resourceCulture);
            }
        }
        
        public static string _8202 {
            get {
                return ResourceManager.GetString("8202", resourceCulture);
            }
        }
        
        public static string _9217 {
            get {
                return ResourceManager.GetString("9217", resourceCulture);
            }
        }
        
        public static string _9225 {
            get {
                return ResourceManager.GetString("9225", resourceCulture);
            }
        }
        
        public static string _9226 {
            get {
                return ResourceManager.GetString("9226", resourceCulture);
            }
        }
    }
}
