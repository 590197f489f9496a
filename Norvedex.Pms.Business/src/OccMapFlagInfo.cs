/*
 * Serializable holder for one flag on an ID: flag name plus ARGB colours for normal and focused
 * display.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable()]
    public class OccMapFlagInfo
    {
        public string FlaggedID { get; set; }
        public string FlagName { get; set; }
        public int ArgbColor { get; set; }
        public int ArgbColorFocused { get; set; }
    }
}
