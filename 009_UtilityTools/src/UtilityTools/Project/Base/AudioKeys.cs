/*
 * Builds asset paths for sound effects, voice clips and background music, and plays audio through
 * a singleton manager. AudioKeys joins three folder prefixes with file names into static string
 * fields, so most keys are full paths under Assets/PackageResources. The voice prefix embeds a
 * language value that is read once, when the type's static fields are initialized. AudioManager
 * creates three named AudioChannel objects on first access and keeps them in static fields shared
 * by all instances. Its tip method rotates through a small array and will not start a tip while
 * the previous one still plays, and its poem method builds a path from a name and plays the loaded
 * clip.
 */
using Talmenix.Uno;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Holds only strings: nothing here loads a file or checks that it exists. Each prefix ends in
    /// a slash, so a key is the prefix followed directly by a bare file name.
    /// </summary>
    public static class AudioKeys
    {
        /// <summary>
        /// Sound effect prefix. Because it is const, each SHP + literal below is a constant
        /// expression folded at compile time, so the nested Sound fields do not depend on the outer
        /// class being initialized first.
        /// </summary>
        public const string SHP = "Assets/PackageResources/Audios/sound/";
        /// <summary>
        /// Evaluated once, during static initialization of AudioKeys, so a later change of language
        /// reaches neither VHP nor the Voice keys built from it. For a language value L, the prefix
        /// is Assets/PackageResources/Audios/voice/L/.
        /// </summary>
        public static readonly string VHP = $"Assets/PackageResources/Audios/voice/{BasicEntryInternalExt.GetLanguage()}/";
        /// <summary>
        /// Background music prefix; unlike SHP it is static readonly rather than const, so BGM keys
        /// read it at run time during their own initialization.
        /// </summary>
        public static readonly string BGMHP = "Assets/PackageResources/Audios/bgm/";

        /// <summary>
        /// Sound effect keys; each field below is SHP plus an .ogg file whose name matches the
        /// field name. For example, sfxSZBB00001 resolves to
        /// Assets/PackageResources/Audios/sound/sfxSZBB00001.ogg. Suffixes such as _1, _2 and _3
        /// are kept in the file name, so each one is a separate file.
        /// </summary>
        public static class Sound
        {
            //公共音效
            public const string sfxcommonclick = "Audios/common/sfxcommonclick.ogg";

            /// <summary>
            /// Unlike sfxcommonclick above, a const path starting at Audios/common/ with no SHP
            /// prefix, this key and every one after it in Sound is built from SHP.
            /// </summary>
            public static readonly string sfxXT000000 = SHP + "sfxXT000000.ogg";
            public static readonly string sfxSZBB00001 = SHP + "sfxSZBB00001.ogg";
            public static readonly string sfxSZBB00002 = SHP + "sfxSZBB00002.ogg";
            public static readonly string sfxSZBB00003 = SHP + "sfxSZBB00003.ogg";
            public static readonly string sfxSZBB00005 = SHP + "sfxSZBB00005.ogg";
            public static readonly string sfxSZBB00006 = SHP + "sfxSZBB00006.ogg";
            public static readonly string sfxSZBB00008 = SHP + "sfxSZBB00008.ogg";
            public static readonly string sfxSZBB00009 = SHP + "sfxSZBB00009.ogg";
            public static readonly string sfxSZBB00010 = SHP + "sfxSZBB00010.ogg";
            public static readonly string sfxSZBB00011_1 = SHP + "sfxSZBB00011_1.ogg";
            public static readonly string sfxSZBB00011_2 = SHP + "sfxSZBB00011_2.ogg";
            public static readonly string sfxSZBB00011_3 = SHP + "sfxSZBB00011_3.ogg";
            public static readonly string sfxSZBB00013 = SHP + "sfxSZBB00013.ogg";
            public static readonly string sfxSZBB00015 = SHP + "sfxSZBB00015.ogg";
            public static readonly string sfxSZBB00017 = SHP + "sfxSZBB00017.ogg";
            public static readonly string sfxSZBB01001 = SHP + "sfxSZBB01001.ogg";
            public static readonly string sfxSZBB01002 = SHP + "sfxSZBB01002.ogg";
            public static readonly string sfxSZBB01003 = SHP + "sfxSZBB01003.ogg";
            public static readonly string sfxSZBB01004 = SHP + "sfxSZBB01004.ogg";
            public static readonly string sfxSZBB01005 = SHP + "sfxSZBB01005.ogg";
            public static readonly string sfxSZBB01007 = SHP + "sfxSZBB01007.ogg";
            public static readonly string sfxSZBB01009 = SHP + "sfxSZBB01009.ogg";
            public static readonly string sfxSZBB01010 = SHP + "sfxSZBB01010.ogg";
            public static readonly string sfxSZBB02001 = SHP + "sfxSZBB02001.ogg";
            public static readonly string sfxSZBB02002 = SHP + "sfxSZBB02002.ogg";
            public static readonly string sfxSZBB02003 = SHP + "sfxSZBB02003.ogg";
            public static readonly string sfxSZBB02004 = SHP + "sfxSZBB02004.ogg";
            public static readonly string sfxSZBB03001 = SHP + "sfxSZBB03001.ogg";
            public static readonly string sfxSZBB04001_1 = SHP + "sfxSZBB04001_1.ogg";
            public static readonly string sfxSZBB04001_2 = SHP + "sfxSZBB04001_2.ogg";
            public static readonly string sfxSZBB04002 = SHP + "sfxSZBB04002.ogg";
            public static readonly string sfxSZBB04013 = SHP + "sfxSZBB04013.ogg";
            public static readonly string sfxSZBB04025 = SHP + "sfxSZBB04025.ogg";
            public static readonly string sfxSZBB04026 = SHP + "sfxSZBB04026.ogg";
            public static readonly string sfxSZBB04027_1 = SHP + "sfxSZBB04027_1.ogg";
            public static readonly string sfxSZBB04027_2 = SHP + "sfxSZBB04027_2.ogg";
            public static readonly string sfxSZBB04028 = SHP + "sfxSZBB04028.ogg";
            public static readonly string sfxSZBB04029 = SHP + "sfxSZBB04029.ogg";
            public static readonly string sfxSZBB04030 = SHP + "sfxSZBB04030.ogg";
            public static readonly string sfxSZBB04031 = SHP + "sfxSZBB04031.ogg";
            public static readonly string sfxSZBB04032 = SHP + "sfxSZBB04032.ogg";
            public static readonly string sfxSZBB05001_1 = SHP + "sfxSZBB05001_1.ogg";
            public static readonly string sfxSZBB05001_3 = SHP + "sfxSZBB05001_3.ogg";
            public static readonly string sfxSZBB05001_4 = SHP + "sfxSZBB05001_4.ogg";
            public static readonly string sfxSZBB05002 = SHP + "sfxSZBB05002.ogg";
            public static readonly string sfxSZBB05003_1 = SHP + "sfxSZBB05003_1.ogg";
            public static readonly string sfxSZBB05003_2 = SHP + "sfxSZBB05003_2.ogg";
            public static readonly string sfxSZBB05004 = SHP + "sfxSZBB05004.ogg";

            /// <summary>
            /// Split over two lines only for layout; the value follows the same SHP plus file name
            /// rule as the one-line entries.
            /// </summary>
            public static readonly string sfxSZBB05005_1 =
                SHP + "sfxSZBB05005_1.ogg";

            public static readonly string sfxSZBB05005_2 =
                SHP + "sfxSZBB05005_2.ogg";

            public static readonly string sfxSZBB05006 = SHP + "sfxSZBB05006.ogg";
            public static readonly string sfxSZBB05007 = SHP + "sfxSZBB05007.ogg";

            public static readonly string sfxSZBB05008_1 =
                SHP + "sfxSZBB05008_1.ogg";

            public static readonly string sfxSZBB05008_2 =
                SHP + "sfxSZBB05008_2.ogg";

            public static readonly string sfxSZBB05009 = SHP + "sfxSZBB05009.ogg";
            public static readonly string sfxSZBB05010 = SHP + "sfxSZBB05010.ogg";
            public static readonly string sfxSZBB05011 = SHP + "sfxSZBB05011.ogg";
            public static readonly string sfxSZBB05012 = SHP + "sfxSZBB05012.ogg";
            public static readonly string sfxSZBB05013 = SHP + "sfxSZBB05013.ogg";
            public static readonly string sfxSZBB05014 = SHP + "sfxSZBB05014.ogg";
            public static readonly string sfxSZBB05015 = SHP + "sfxSZBB05015.ogg";
            public static readonly string sfxSZBB05016 = SHP + "sfxSZBB05016.ogg";
            public static readonly string sfxSZBB05017 = SHP + "sfxSZBB05017.ogg";

            public static readonly string sfxSZBB05018_1 =
                SHP + "sfxSZBB05018_1.ogg";

            public static readonly string sfxSZBB05018_2 =
                SHP + "sfxSZBB05018_2.ogg";

            public static readonly string sfxSZBB05019 = SHP + "sfxSZBB05019.ogg";
            public static readonly string sfxSZBB05020 = SHP + "sfxSZBB05020.ogg";
            public static readonly string sfxSZBB05021 = SHP + "sfxSZBB05021.ogg";

            public static readonly string sfxSZBB05022_1 =
                SHP + "sfxSZBB05022_1.ogg";

            public static readonly string sfxSZBB05022_2 =
                SHP + "sfxSZBB05022_2.ogg";

            public static readonly string sfxSZBB05023 = SHP + "sfxSZBB05023.ogg";

            public static readonly string sfxSZBB05024 =
                SHP + "sfxSZBB05024.ogg";

            public static readonly string sfxSZBB05025 = SHP + "sfxSZBB05025.ogg";
            public static readonly string sfxSZBB05026 = SHP + "sfxSZBB05026.ogg";
            public static readonly string sfxSZBB05027 = SHP + "sfxSZBB05027.ogg";
            public static readonly string sfxSZBB05028 = SHP + "sfxSZBB05028.ogg";

            public static readonly string sfxSZBB05029_1 =
                SHP + "sfxSZBB05029_1.ogg";

            public static readonly string sfxSZBB05029_2 =
                SHP + "sfxSZBB05029_2.ogg";

            public static readonly string sfxSZBB05030 = SHP + "sfxSZBB05030.ogg";
            public static readonly string sfxSZBB05031 = SHP + "sfxSZBB05031.ogg";
            public static readonly string sfxSZBB05032 = SHP + "sfxSZBB05032.ogg";

            public static readonly string sfxSZBB05033_1 =
                SHP + "sfxSZBB05033_1.ogg";

            public static readonly string sfxSZBB05033_2 =
                SHP + "sfxSZBB05033_2.ogg";

            public static readonly string sfxSZBB05034 = SHP + "sfxSZBB05034.ogg";
            public static readonly string sfxSZBB05035 = SHP + "sfxSZBB05035.ogg";

            public static readonly string sfxSZBB05036_1 =
                SHP + "sfxSZBB05036_1.ogg";

            public static readonly string sfxSZBB05036_2 =
                SHP + "sfxSZBB05036_2.ogg";

            public static readonly string sfxSZBB05037 = SHP + "sfxSZBB05037.ogg";
            public static readonly string sfxSZBB05038 = SHP + "sfxSZBB05038.ogg";
            public static readonly string sfxSZBB05039 = SHP + "sfxSZBB05039.ogg";
            public static readonly string sfxSZBB05040 = SHP + "sfxSZBB05040.ogg";
            public static readonly string sfxSZBB05041 = SHP + "sfxSZBB05041.ogg";
            public static readonly string sfxSZBB05042 = SHP + "sfxSZBB05042.ogg";

            public static readonly string sfxSZBB05043_1 =
                SHP + "sfxSZBB05043_1.ogg";

            public static readonly string sfxSZBB05043_2 =
                SHP + "sfxSZBB05043_2.ogg";

            public static readonly string sfxSZBB05043_3 =
                SHP + "sfxSZBB05043_3.ogg";

            public static readonly string sfxSZBB05044 = SHP + "sfxSZBB05044.ogg";
            public static readonly string sfxSZBB05045 = SHP + "sfxSZBB05045.ogg";
            public static readonly string sfxSZBB05046 = SHP + "sfxSZBB05046.ogg";
            public static readonly string sfxSZBB05047 = SHP + "sfxSZBB05047.ogg";
            public static readonly string sfxSZBB05048 = SHP + "sfxSZBB05048.ogg";
            public static readonly string sfxSZBB05049 = SHP + "sfxSZBB05049.ogg";
            public static readonly string sfxSZBB05050 = SHP + "sfxSZBB05050.ogg";

            public static readonly string sfxSZBB05051_1 =
                SHP + "sfxSZBB05051_1.ogg";

            public static readonly string sfxSZBB05051_2 =
                SHP + "sfxSZBB05051_2.ogg";

            public static readonly string sfxSZBB05052 = SHP + "sfxSZBB05052.ogg";
            public static readonly string sfxSZBB05053 = SHP + "sfxSZBB05053.ogg";
            public static readonly string sfxSZBB05054 = SHP + "sfxSZBB05054.ogg";
            public static readonly string sfxSZBB05055 = SHP + "sfxSZBB05055.ogg";
            public static readonly string sfxSZBB05056 = SHP + "sfxSZBB05056.ogg";

            public static readonly string sfxSZBB05057_1 =
                SHP + "sfxSZBB05057_1.ogg";

            public static readonly string sfxSZBB05057_2 =
                SHP + "sfxSZBB05057_2.ogg";

            public static readonly string sfxSZBB05058 = SHP + "sfxSZBB05058.ogg";
            public static readonly string sfxSZBB05059 = SHP + "sfxSZBB05059.ogg";
            public static readonly string sfxSZBB05060 = SHP + "sfxSZBB05060.ogg";
            public static readonly string sfxSZBB05061 = SHP + "sfxSZBB05061.ogg";
            public static readonly string sfxSZBB05062 = SHP + "sfxSZBB05062.ogg";
            public static readonly string sfxSZBB05063 = SHP + "sfxSZBB05063.ogg";

            public static readonly string sfxSZBB05064_1 =
                SHP + "sfxSZBB05064_1.ogg";

            public static readonly string sfxSZBB05064_2 =
                SHP + "sfxSZBB05064_2.ogg";

            public static readonly string sfxSZBB05065 = SHP + "sfxSZBB05065.ogg";

            public static readonly string sfxSZBB05066_1 =
                SHP + "sfxSZBB05066_1.ogg";

            public static readonly string sfxSZBB05066_2 =
                SHP + "sfxSZBB05066_2.ogg";

            public static readonly string sfxSZBB05067 = SHP + "sfxSZBB05067.ogg";
            public static readonly string sfxSZBB05068 = SHP + "sfxSZBB05068.ogg";
            public static readonly string sfxSZBB05069 = SHP + "sfxSZBB05069.ogg";
            public static readonly string sfxSZBB05070 = SHP + "sfxSZBB05070.ogg";
        }

        /// <summary>
        /// Voice keys point to .mp3 files under VHP. Each initializer reads VHP, so the runtime
        /// initializes AudioKeys before it. The language segment in every Voice key is therefore
        /// the value read at that moment, and it stays fixed afterwards.
        /// </summary>
        public static class Voice
        {
            public static readonly string vSZBB001 = $"{VHP}vSZBB001.mp3";
            public static readonly string vSZBB002 = $"{VHP}vSZBB002.mp3";
            public static readonly string vSZBB003 = $"{VHP}vSZBB003.mp3";
            public static readonly string vSZBB005 = $"{VHP}vSZBB005.mp3";
            public static readonly string vSZBB006 = $"{VHP}vSZBB006.mp3";
            public static readonly string vSZBB009 = $"{VHP}vSZBB009.mp3";
            /// <summary>
            /// The four-digit entries follow the same pattern as the three-digit ones above: VHP,
            /// then the field name, then .mp3.
            /// </summary>
            public static readonly string vSZBB9001 = $"{VHP}vSZBB9001.mp3";
            public static readonly string vSZBB9002 = $"{VHP}vSZBB9002.mp3";
            public static readonly string vSZBB9003 = $"{VHP}vSZBB9003.mp3";
            public static readonly string vSZBB9004 = $"{VHP}vSZBB9004.mp3";
            public static readonly string vSZBB9005 = $"{VHP}vSZBB9005.mp3";
            public static readonly string vSZBB9006 = $"{VHP}vSZBB9006.mp3";
            public static readonly string vSZBB9007 = $"{VHP}vSZBB9007.mp3";
            public static readonly string vSZBB9008 = $"{VHP}vSZBB9008.mp3";
            public static readonly string vSZBB9009 = $"{VHP}vSZBB9009.mp3";
            public static readonly string vSZBB9010 = $"{VHP}vSZBB9010.mp3";
            public static readonly string vSZBB9011 = $"{VHP}vSZBB9011.mp3";
            public static readonly string vSZBB9012 = $"{VHP}vSZBB9012.mp3";
            public static readonly string vSZBB9013 = $"{VHP}vSZBB9013.mp3";
            public static readonly string vSZBB9014 = $"{VHP}vSZBB9014.mp3";
            public static readonly string vSZBB9015 = $"{VHP}vSZBB9015.mp3";
            public static readonly string vSZBB9016 = $"{VHP}vSZBB9016.mp3";
            public static readonly string vSZBB9017 = $"{VHP}vSZBB9017.mp3";
            public static readonly string vSZBB9018 = $"{VHP}vSZBB9018.mp3";
            public static readonly string vSZBB9019 = $"{VHP}vSZBB9019.mp3";
            public static readonly string vSZBB9020 = $"{VHP}vSZBB9020.mp3";
            public static readonly string vSZBB9021 = $"{VHP}vSZBB9021.mp3";
            public static readonly string vSZBB9022 = $"{VHP}vSZBB9022.mp3";
            public static readonly string vSZBB9023 = $"{VHP}vSZBB9023.mp3";
            public static readonly string vSZBB9024 = $"{VHP}vSZBB9024.mp3";
            public static readonly string vSZBB9025 = $"{VHP}vSZBB9025.mp3";
            public static readonly string vSZBB9026 = $"{VHP}vSZBB9026.mp3";
            public static readonly string vSZBB9027 = $"{VHP}vSZBB9027.mp3";
            public static readonly string vSZBB9028 = $"{VHP}vSZBB9028.mp3";
            public static readonly string vSZBB9029 = $"{VHP}vSZBB9029.mp3";
            public static readonly string vSZBB9030 = $"{VHP}vSZBB9030.mp3";
            public static readonly string vSZBB9031 = $"{VHP}vSZBB9031.mp3";
            public static readonly string vSZBB9032 = $"{VHP}vSZBB9032.mp3";
            public static readonly string vSZBB9033 = $"{VHP}vSZBB9033.mp3";
            public static readonly string vSZBB9034 = $"{VHP}vSZBB9034.mp3";
            public static readonly string vSZBB9035 = $"{VHP}vSZBB9035.mp3";
            public static readonly string vSZBB9036 = $"{VHP}vSZBB9036.mp3";
            public static readonly string vSZBB9037 = $"{VHP}vSZBB9037.mp3";
            public static readonly string vSZBB9038 = $"{VHP}vSZBB9038.mp3";
            public static readonly string vSZBB9039 = $"{VHP}vSZBB9039.mp3";
            public static readonly string vSZBB9040 = $"{VHP}vSZBB9040.mp3";
            public static readonly string vSZBB9041 = $"{VHP}vSZBB9041.mp3";
            public static readonly string vSZBB9042 = $"{VHP}vSZBB9042.mp3";
            public static readonly string vSZBB9043 = $"{VHP}vSZBB9043.mp3";
            public static readonly string vSZBB9044 = $"{VHP}vSZBB9044.mp3";
            public static readonly string vSZBB9045 = $"{VHP}vSZBB9045.mp3";
            public static readonly string vSZBB9046 = $"{VHP}vSZBB9046.mp3";
            public static readonly string vSZBB9047 = $"{VHP}vSZBB9047.mp3";
            public static readonly string vSZBB9048 = $"{VHP}vSZBB9048.mp3";
            public static readonly string vSZBB9049 = $"{VHP}vSZBB9049.mp3";
            public static readonly string vSZBB9050 = $"{VHP}vSZBB9050.mp3";
            public static readonly string vSZBB9051 = $"{VHP}vSZBB9051.mp3";
            public static readonly string vSZBB9052 = $"{VHP}vSZBB9052.mp3";
            public static readonly string vSZBB9053 = $"{VHP}vSZBB9053.mp3";
            public static readonly string vSZBB9054 = $"{VHP}vSZBB9054.mp3";
            public static readonly string vSZBB9055 = $"{VHP}vSZBB9055.mp3";
            public static readonly string vSZBB9056 = $"{VHP}vSZBB9056.mp3";
            public static readonly string vSZBB9057 = $"{VHP}vSZBB9057.mp3";
            public static readonly string vSZBB9058 = $"{VHP}vSZBB9058.mp3";
            public static readonly string vSZBB9059 = $"{VHP}vSZBB9059.mp3";
            public static readonly string vSZBB9060 = $"{VHP}vSZBB9060.mp3";
            public static readonly string vSZBB9061 = $"{VHP}vSZBB9061.mp3";
            public static readonly string vSZBB9062 = $"{VHP}vSZBB9062.mp3";
            public static readonly string vSZBB9063 = $"{VHP}vSZBB9063.mp3";
            public static readonly string vSZBB9064 = $"{VHP}vSZBB9064.mp3";
            public static readonly string vSZBB9065 = $"{VHP}vSZBB9065.mp3";
            public static readonly string vSZBB9066 = $"{VHP}vSZBB9066.mp3";
            public static readonly string vSZBB9067 = $"{VHP}vSZBB9067.mp3";
            public static readonly string vSZBB9068 = $"{VHP}vSZBB9068.mp3";
            public static readonly string vSZBB9069 = $"{VHP}vSZBB9069.mp3";
            public static readonly string vSZBB9070 = $"{VHP}vSZBB9070.mp3";
            public static readonly string vSZBB9071 = $"{VHP}vSZBB9071.mp3";
            public static readonly string vSZBB9072 = $"{VHP}vSZBB9072.mp3";
            public static readonly string vSZBB9073 = $"{VHP}vSZBB9073.mp3";
            public static readonly string vSZBB9074 = $"{VHP}vSZBB9074.mp3";
            public static readonly string vSZBB9075 = $"{VHP}vSZBB9075.mp3";
            public static readonly string vSZBB9076 = $"{VHP}vSZBB9076.mp3";
            public static readonly string vSZBB9077 = $"{VHP}vSZBB9077.mp3";
            public static readonly string vSZBB9078 = $"{VHP}vSZBB9078.mp3";
            public static readonly string vSZBB9079 = $"{VHP}vSZBB9079.mp3";
            public static readonly string vSZBB9080 = $"{VHP}vSZBB9080.mp3";
            public static readonly string vSZBB9081 = $"{VHP}vSZBB9081.mp3";
            public static readonly string vSZBB9082 = $"{VHP}vSZBB9082.mp3";
            public static readonly string vSZBB9083 = $"{VHP}vSZBB9083.mp3";
            public static readonly string vSZBB9084 = $"{VHP}vSZBB9084.mp3";
            public static readonly string vSZBB9085 = $"{VHP}vSZBB9085.mp3";
            public static readonly string vSZBB9086 = $"{VHP}vSZBB9086.mp3";
            public static readonly string vSZBB9087 = $"{VHP}vSZBB9087.mp3";
            public static readonly string vSZBB9088 = $"{VHP}vSZBB9088.mp3";
            public static readonly string vSZBB9089 = $"{VHP}vSZBB9089.mp3";
            public static readonly string vSZBB9090 = $"{VHP}vSZBB9090.mp3";
            public static readonly string vSZBB9091 = $"{VHP}vSZBB9091.mp3";
            public static readonly string vSZBB9092 = $"{VHP}vSZBB9092.mp3";
            public static readonly string vSZBB9093 = $"{VHP}vSZBB9093.mp3";
            public static readonly string vSZBB9094 = $"{VHP}vSZBB9094.mp3";
            public static readonly string vSZBB9095 = $"{VHP}vSZBB9095.mp3";
            public static readonly string vSZBB9096 = $"{VHP}vSZBB9096.mp3";
            public static readonly string vSZBB9097 = $"{VHP}vSZBB9097.mp3";
            public static readonly string vSZBB9098 = $"{VHP}vSZBB9098.mp3";
            public static readonly string vSZBB9099 = $"{VHP}vSZBB9099.mp3";
            public static readonly string vSZBB9100 = $"{VHP}vSZBB9100.mp3";
        }

        /// <summary>
        /// Background music keys are .ogg files under BGMHP. For example, bgmSZBB001 resolves to
        /// Assets/PackageResources/Audios/bgm/bgmSZBB001.ogg.
        /// </summary>
        public static class BGM
        {
            public static readonly string bgmSZBB001 = $"{BGMHP}bgmSZBB001.ogg";
            public static readonly string bgmSZBB002 = $"{BGMHP}bgmSZBB002.ogg";
            public static readonly string bgmSZBB003 = $"{BGMHP}bgmSZBB003.ogg";
            public static readonly string bgmSZBB004 = $"{BGMHP}bgmSZBB004.ogg";
        }
    }

    /// <summary>
    /// The channels are static, so they exist apart from any one MonoSingleton instance. The tip
    /// rotation state is held per instance, so a newly created instance starts again at index 0
    /// with no current tip.
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        /// <summary>
        /// Backing fields for the lazily created channels; each stays null until its matching
        /// property is first read.
        /// </summary>
        static AudioChannel _voice;
        static AudioChannel _music;
        static AudioChannel _sound;
        /// <summary>
        /// Created on first read and reused on every later read. The channel name is the app name
        /// plus ".Voice", so an AppName of Demo gives Demo.Voice. Reading one property creates only
        /// its own channel, so the three can be first used in any order.
        /// </summary>
        public static AudioChannel Voice => _voice ?? (_voice = Talmenix.Uno.AudioMaster.Create(GlobalConfigManager.AppName + ".Voice", null, AudioPlayMode.SoundEffect));
        /// <summary>
        /// Music is created with AudioPlayMode.SoundEffect, the same mode as Voice and Sound. Among
        /// the arguments passed to Create, only the ".Music" name suffix sets it apart.
        /// </summary>
        public static AudioChannel Music => _music ?? (_music = Talmenix.Uno.AudioMaster.Create(GlobalConfigManager.AppName + ".Music", null, AudioPlayMode.SoundEffect));

        /// <summary>
        /// Same lazy pattern as Voice and Music, with the ".Sound" suffix and the same null second
        /// argument to Create.
        /// </summary>
        public static AudioChannel Sound => _sound ?? (_sound = Talmenix.Uno.AudioMaster.Create(GlobalConfigManager.AppName + ".Sound", null, AudioPlayMode.SoundEffect));

        /// <summary>
        /// Runs as the singleton instance is destroyed. The static channels are not cleared here,
        /// so an instance created later reuses the same channel objects.
        /// </summary>
        protected override void OnDestroying()
        {
            // Calls SetAudioChannelVolume on this instance with AudioType.Null and a volume of 1
            // during teardown. Which channels AudioType.Null selects is decided inside that
            // method.
            this.SetAudioChannelVolume(AudioType.Null, 1);
        }

        /// <summary>
        /// Starts the next tip voice unless the previous one is still playing. With a two-slot
        /// array the index runs 0, 1, 0, 1. The index advances only after a play is started, so a
        /// skipped call does not use up a slot.
        /// </summary>
        public void PlayDownloadCommonTipVoice()
        {
            // Makes sure the array has at least one slot before it is indexed, and before the
            // modulo below, which would throw DivideByZeroException on a length of zero.
            if (_tipDownloadSound == null || _tipDownloadSound.Length == 0)
            {
                _tipDownloadSound = new string[2];
            }
            // While a tip is still playing, both the current tip and the index stay untouched, so
            // repeated calls in quick succession cannot stack overlapping voices.
            if (_curTipAudioData != null && _curTipAudioData.IsPlaying)
            {
                return;
            }
            // PlayVoice is called on this instance in SoundEffect mode. Its AudioData is kept for
            // the IsPlaying check on the next call; if it comes back null, the check at the top
            // passes and the next call plays at once.
            _curTipAudioData = this.PlayVoice(_tipDownloadSound[_tipDownloadSoundIndex], AudioPlayMode.SoundEffect);
            // The index moves on only after a play has been started, never on the early return
            // above.
            _tipDownloadSoundIndex++;
            // Wraps the index back to the first slot. With a length of 2, an index of 1 becomes 2,
            // and 2 % 2 gives 0.
            _tipDownloadSoundIndex %= _tipDownloadSound.Length;
        }

        /// <summary>
        /// Tip clip paths, played in array order. This field is set by PlayDownloadCommonTipVoice
        /// only when it is null or empty.
        /// </summary>
        string[] _tipDownloadSound;
        /// <summary>
        /// Slot of the next tip to play. The modulo after each play keeps it between 0 and the
        /// array length minus 1.
        /// </summary>
        int _tipDownloadSoundIndex;
        /// <summary>
        /// Handle to the most recently started tip; it is null until the first tip plays and is
        /// used only for the IsPlaying check.
        /// </summary>
        AudioData _curTipAudioData;

        /// <summary>
        /// Plays a poem recording chosen by name. The name becomes the file name, so pass it
        /// without a folder or the .mp3 extension: a name X resolves to
        /// Assets/PackageResources/古诗/音频/X.mp3.
        /// </summary>
        public AudioData PlayAncientPoetry(string ancientPoetryName)
        {
            // Unlike the tip voice, this goes through PlaySound rather than PlayVoice and uses
            // AudioPlayMode.RepeatAlways. Nothing here keeps the returned AudioData, so the caller
            // must hold it to refer to this clip later.
            return this.PlaySound(RM.AssetBundleResources.LoadAudioClip("Assets/PackageResources/古诗/音频/" + ancientPoetryName + ".mp3"), AudioPlayMode.RepeatAlways);
        }
    }
}
