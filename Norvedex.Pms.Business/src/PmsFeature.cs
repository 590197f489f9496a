/*
 * Decides whether a named feature is switched on. An appSettings entry of the same name takes
 * precedence. Only when that entry is missing or does not parse to a state is the Features.xml
 * resource embedded in this assembly consulted. Any failure along the way is swallowed and reads
 * as disabled.
 */
using System;
using System.Configuration;
using System.Xml;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public static class PmsFeature
    {
        public static bool IsEnabled(params Enum[] nameParts)
        {
            bool result = false;

            try
            {
                // The enum parts are joined into one dotted name, which is then checked the same
                // way as a plain name.
                var fullName = Str.SeparatedList(nameParts, ".");
                result = IsEnabled(fullName);
            }
            catch (Exception) 
            { 
            }

            return result;
        }

        public static bool IsEnabled(string name)
        {
            bool result = false;

            try
            {
                var configuredFeatureState = GetConfiguredFeatureState(name);

                PmsFeatureState embeddedFeatureState = PmsFeatureState.Undefined;

                // An explicit Disabled in configuration stops the embedded lookup, so
                // configuration can turn off a feature the resource enables.
                if (configuredFeatureState == PmsFeatureState.Undefined)
                    embeddedFeatureState = GetEmbeddedFeatureState(name);

                if (embeddedFeatureState == PmsFeatureState.Enabled
                    || configuredFeatureState == PmsFeatureState.Enabled)
                {
                    result = true;
                }
            }
            catch (Exception) 
            { 
            }

            return result;
        }

        private enum PmsFeatureState
        {
            Undefined,
            Enabled,
            Disabled
        }

        private static XmlDocument _features;

        private static XmlDocument Features
        {
            get
            {
                // The document is loaded once and cached for the process. If the resource is
                // absent, an empty document is cached and every embedded lookup stays Undefined.
                if (_features == null)
                {
                    _features = new XmlDocument();
                    _features.XmlResolver = null;

                    var typeLocatedIn = typeof(PmsFeature);
                    var currentAssembly = typeLocatedIn.Assembly;

                    // The type overload scopes the resource name by the type's namespace, so the
                    // resource looked up is "Norvedex.Pms.Business.Features.xml".
                    using (var stream = currentAssembly.GetManifestResourceStream(typeLocatedIn, "Features.xml"))
                    {
                        if (stream != null)
                            _features.Load(stream);
                    }
                }

                return _features;
            }
        }

        private static PmsFeatureState GetEmbeddedFeatureState(string name)
        {
            PmsFeatureState result = PmsFeatureState.Undefined;

            try
            {
                if (Features != null)
                {
                    // The name is inserted into the XPath literal as is. A name containing a
                    // single quote makes the query invalid, and the catch turns that into
                    // Undefined.
                    var feature = Features.SelectSingleNode(string.Format("/Features/Feature[@Name='{0}']", name));

                    if (feature != null)
                    {
                        var state = feature.Attributes["State"];

                        if (state != null)
                        {
                            result = Str.ToEnum(state.Value, PmsFeatureState.Undefined);
                        }
                    }
                }
            }
            catch (Exception) { }

            return result;
        }

        private static PmsFeatureState GetConfiguredFeatureState(string name)
        {
            PmsFeatureState result = PmsFeatureState.Undefined;

            try
            {
                // A missing setting or a value that is not a state name resolves to Undefined.
                result = Str.ToEnum(ConfigurationManager.AppSettings[name], PmsFeatureState.Undefined);
            }
            catch (Exception) { }

            return result;
        }
    }
}
