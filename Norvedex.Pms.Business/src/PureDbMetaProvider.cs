/*
 * Settings provider that answers only from the cache MetaProvider fills from the database and
 * returns null for unknown names, where the base falls back to its file lookup. DoInitialize
 * caches the given default only when neither the cache nor a stored MetaAttribute has that name,
 * and writes nothing to the database.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class PureDbMetaProvider : MetaProvider
    {
        public PureDbMetaProvider(Enum settingsCategory, StateToken token)
            : base(settingsCategory, token)
        {
        }

        protected override string DoLoad(Enum category, string parameterName)
        {
            UpdateCacheValues();
            if (_cache.Contains(parameterName) && _cache[parameterName] != null)
            {
                return (string) _cache[parameterName];
            }
            return null;
        }

        protected override void DoInitialize(Enum category, string parameterName, string value)
        {
            UpdateCacheValues();
            MetaAttribute metaAttribute;
            lock (this)
            {
                if (DoLoad(category, parameterName) == null)
                {
                    metaAttribute = MetaAttribute.Get((MetaCategory) category, parameterName);

                    if (metaAttribute == null)
                    {
                        SetDbCacheValue(parameterName, value);
                    }
                }
            }
        }
    }
}
