/*
 * Exposes the BE_Template_Placeholder bitmap from the Images resources through a public static
 * property.
 */
using System.Drawing;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
    public static class ResourceAccessor
    {
        public static Bitmap BE_Template_Placeholder
        {
            get { return Images.BE_Template_Placeholder; }
        }
    }
}
