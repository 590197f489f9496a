/*
 * Database update step that renames built-in templates called "builtin" to "Standard". It loads
 * the templates of five template types and passes each collection to ProcessTemplates. That method
 * renames the matching entries and saves the collection.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV030 : DbUpdateBase
    {
        public DbUpdateV030(int versionSerialNumber)
            : base(versionSerialNumber)
        { }

        /// <summary>
        /// Rename Templates with Name 'builtin' to 'standard'
        /// </summary>
        /// <param name="stateToken"></param>
        /// <param name="trans">Fake Transaction</param>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // The transaction argument is not used; each collection is saved through its own Save
            // call.
            ProcessTemplates(TemplateCollection.Get(stateToken, TemplateType.BE_AccountInfo, true, true));
            ProcessTemplates(TemplateCollection.Get(stateToken, TemplateType.BE_GuestQuestion, true, true));
            ProcessTemplates(TemplateCollection.Get(stateToken, TemplateType.BE_Itinerary, true, true));
            ProcessTemplates(TemplateCollection.Get(stateToken, TemplateType.BE_RezNotification, true, true));
            ProcessTemplates(TemplateCollection.Get(stateToken, TemplateType.BE_RezReceipt, true, true));
        }

        private static void ProcessTemplates(TemplateCollection templates)
        {
            // A null collection is skipped without error.
            if(templates != null)
            {
                foreach (Template t in templates)
                    if (t != null)
                        if (t.IsBuiltin && t.Name.ToLower() == "builtin")
                            t.Name = "Standard";
                // The collection is saved even when no template was renamed.
                templates.Save();
            }
        }
    }
}
