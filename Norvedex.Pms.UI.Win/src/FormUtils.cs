using System;
using System.Collections.Generic;
using System.Xml;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// Per-user form settings. A form's defaults (the choices it offers again next time) are kept in
    /// memory as they change and written to the user's settings by PushFormSettingsToDatabase, which
    /// the desktop calls when it closes or the user changes. Window and grid positions are stored
    /// when each form closes.
    /// </summary>
    public static class FormUtils
    {
        private static readonly Dictionary<Tuple<UserSettings, string>, SerializableDictionary> _pending = new Dictionary<Tuple<UserSettings, string>, SerializableDictionary>();

        /// <summary>The setting name a form's defaults are kept under.</summary>
        public static string FormDefaultName(string formName)
        {
            return formName + "Defaults";
        }

        /// <summary>The defaults last stored for the form, or null when there are none.</summary>
        public static SerializableDictionary LoadDictionarySetting(UserSettings user, string name)
        {
            SerializableDictionary defaults;
            lock (_pending)
            {
                if (_pending.TryGetValue(Tuple.Create(user, name), out defaults))
                    return defaults;
            }
            string xml = user.GetSetting(name);
            if (string.IsNullOrEmpty(xml))
                return null;
            defaults = new SerializableDictionary(xml);
            return defaults.Data.Count == 0 ? null : defaults;
        }

        /// <summary>Keeps the defaults until PushFormSettingsToDatabase; null keeps nothing.</summary>
        public static void UpdateDictionarySetting(UserSettings user, string name, SerializableDictionary defaults)
        {
            if (defaults == null)
                return;
            lock (_pending)
            {
                _pending[Tuple.Create(user, name)] = defaults;
            }
        }

        public static void PushFormSettingsToDatabase()
        {
            List<KeyValuePair<Tuple<UserSettings, string>, SerializableDictionary>> pending;
            lock (_pending)
            {
                pending = new List<KeyValuePair<Tuple<UserSettings, string>, SerializableDictionary>>(_pending);
                _pending.Clear();
            }
            foreach (var setting in pending)
                setting.Key.Item1.UpdateSetting(setting.Key.Item2, setting.Value.DictionaryToXml());
        }

        /// <summary>Applies the stored layout to the provider's controls and returns it as stored.</summary>
        internal static string LoadPositions(XControlPositionProvider provider, UserSettings user, string name)
        {
            string xml = user.GetSetting(name);
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(xml);
                    provider.SetPositions(doc);
                }
                catch (XmlException)
                {
                    // A damaged setting is replaced when the form closes.
                }
            }
            return xml;
        }

        /// <summary>Stores the provider's current layout when it differs from the stored one, and
        /// returns what is stored now.</summary>
        internal static string SavePositions(XControlPositionProvider provider, UserSettings user, string name, string stored)
        {
            string xml = provider.GetPositioningXml().OuterXml;
            if (xml != stored)
                user.UpdateSetting(name, xml);
            return xml;
        }
    }
}
