/*
 * Holds a fixed list of words as a public static array with no matching logic of its own. Any
 * filtering based on it belongs to the callers, which decide how strings are compared against
 * these entries.
 */
namespace Norvedex.Common
{
    public static class DirtyWords
    {
        /// <summary>
        /// The field is neither readonly nor copied on access, so any caller can reassign it or
        /// overwrite entries for the whole process. Entries mix lower case with a few capitalised
        /// ones and include several spellings of the same word and some word stems. They also list
        /// script-language names. As a result, case-sensitive exact matching catches far fewer
        /// forms than case-insensitive substring matching would.
        /// </summary>
        public static string[] All = new string[] {"amcik", "arse", "asshole", "assramer", "atouche", "ayir",
                                                    "b17ch", "b1tch", "bastard", "bi7ch", "bitch", "boiolas",
                                                    "bollock", "breast", "c0ck", "cabron", "cawk", "cazzo",
                                                    "chink", "chraa", "chuj", "cipa", "clit", "clits", "cock",
                                                    "cum", "cunt",  "d4mn", "dago", "daygo", "dego", "dick", "dildo",
                                                    "dirsa", "dupa", "dyke", "dziwka", "ekrem", "ekto", "enculer",
                                                    "faen", "fag", "fancul", "fatass", "fcuk", "feces", "ficken",
                                                    "fitta", "fitte", "flikker", "fotze", "fuck", "fuk", "futkretzn",
                                                    "fux0r", "guiena", "h0r", "h4x0r", "helvete", "hoer", "honkey",
                                                    "Huevon", "hui", "injun", "javascript", "jscript",  "kawk", "kike",
                                                    "knulle", "kraut", "kuk", "kuksuger", "Kurac", "kurwa", "kusi",
                                                    "kyrp", "lesbian", "lesbo", "mamhoon", "masturbat", "merd", "merde",
                                                    "mibun", "monkleigh", "motherfucker", "mouliewop", "muie", "mulkku",
                                                    "muschi", "nazis", "nepesaurio", "nigga", "nigger", "nutsack",
                                                    "ootzak", "orospu", "paska", "pendejo", "penisperse", "phuck", 
                                                    "picka", "pierdol", "pillu", "pimmel", "pimpis",
                                                    "pizdapoontsee", "pr0n", "preteen", "preud", "prick", "pula",
                                                    "pule", "pusse", "pussy", "puta", "puto", "qaHbeh", "queef", "queer",
                                                    "qweef", "rautenbergschaffer", "scheiss", "scheisse", "schlampe",
                                                    "schmuck", "scrotum", "sharmuta", "sharmute", "shemale", "shiat", 
                                                    "shipal", "shit", "shiz", "Skribz", "skurwysyn", "slut", "smut",
                                                    "sphencter", "spic", "spierdalaj", "splooge", "suka", "tits",
                                                    "twatty", "vbscript", "suck", "damn", "hell", "jesus", "christ",
                                                    "hate", "disgusting", "rape", "murder" };
	}
}
