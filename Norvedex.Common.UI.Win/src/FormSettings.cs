/*
 * Saves and restores a form's window state, client size and location as XML. ControlSettingsBase
 * holds the control and an initialized flag. FormSettings keeps cached copies of the three values,
 * and its properties read either the live form or the cache depending on that flag. ReadSettings
 * sets the flag and reads the form's element under the cp root. It applies the values through the
 * property setters, which change the form only in allowed window states, and AppendSettingsXml
 * later writes whatever the properties report.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using Norvedex.Common;
using Norvedex.Common.Xml;

namespace Norvedex.Common.UI.Win
{
    public abstract class ControlSettingsBase
    {
        protected Control _control;
        protected bool _initialized = false;

        public abstract void AppendSettingsXml(XmlDocument doc);
        public abstract void ReadSettings(XmlDocument doc);

        public ControlSettingsBase(Control c)
        {
            _control = c;
        }
    }

    public class FormSettings : ControlSettingsBase
    {
        public FormWindowState WindowState
        {
            // Before ReadSettings runs, the getters report the live form values, except that a
            // minimized form reports Normal with its restore location and the constructor size.
            // After that they report cached values, which the setters update only in the allowed
            // window states.
            get { if (!_initialized) return ((Form)_control).WindowState == FormWindowState.Minimized ? FormWindowState.Normal : ((Form)_control).WindowState; return _state; }
            // Ignored while the form is minimized, so the cached state keeps its previous value.
            set
            {
                if (((Form)_control).WindowState != FormWindowState.Minimized)
                {
                    _state = value;
                    ((Form)_control).WindowState = value;
                }
            }
        }


        public Size ClientSize
        {
            get { if (!_initialized && ((Form)_control).WindowState != FormWindowState.Minimized) return ((Form)_control).ClientSize; return _size; }
            // Ignored unless the form is in the Normal state; the Location setter below follows
            // the same rule.
            set
            {
                if (((Form)_control).WindowState == FormWindowState.Normal)
                {
                    _size = value;
                    ((Form)_control).ClientSize = value;
                }
            }
        }

        public Point Location
        {
            get { if (!_initialized) return ((Form)_control).WindowState == FormWindowState.Minimized ? ((Form)_control).RestoreBounds.Location : ((Form)_control).Location; return _location; }
            set
            {
                if (((Form)_control).WindowState == FormWindowState.Normal)
                {
                    _location = value;
                    ((Form)_control).Location = value;
                }
            }
        }

        /// <summary>
        /// Returns true if any connected screen's bounds contain the point, so a location saved on
        /// a display that is no longer attached can be detected.
        /// </summary>
        static bool PointIsOnScreen(Point value)
        {
            bool result = false;
            foreach (var s in Screen.AllScreens)
            {
                if (s.Bounds.Contains(value))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private FormWindowState _state;
        private Size _size;
        private Point _location;

        public FormSettings(Form f)
            : base(f)
        {
            // Seeds the cache with the form's values at construction; after ReadSettings, the
            // getters report these if no saved values are applied.
            _location = f.Location;
            _size = f.ClientSize;
        }

        public override void AppendSettingsXml(XmlDocument doc)
        {
            Form f = _control as Form;
            XmlElement node = doc.CreateElement(f.Name);
            doc.DocumentElement.AppendChild(node);

            // Values are stored as text: size as width,height and location as x,y, for example
            // 800,600 and 100,50.
            XmlHelper.AppendNode(doc, node, "ws", WindowState.ToString());
            XmlHelper.AppendNode(doc, node, "sz", ClientSize.Width.ToString() + "," + ClientSize.Height.ToString());
            XmlHelper.AppendNode(doc, node, "lc", Location.X.ToString() + "," + Location.Y.ToString());

        }

        public override void ReadSettings(XmlDocument doc)
        {
            if (doc == null) return;
            Form f = _control as Form;
            if (f != null)
            {
                // Set before the document is searched, so even when no saved element exists, later
                // saves report the cached values and not the live form.
                _initialized = true;
                try
                {
                    f.SuspendLayout();
                    XmlNode node = doc.SelectSingleNode("/cp/" + f.Name);
                    if (node != null)
                    {

                        string locStr = XmlHelper.GetValue<string>(node, "./lc");
                        string sizeStr = XmlHelper.GetValue<string>(node, "./sz");
                        FormWindowState winState = Str.ToEnum<FormWindowState>(
                            XmlHelper.GetValue<string>(node, "./ws", FormWindowState.Normal.ToString()),
                            FormWindowState.Normal);
                        // Without both size and location, the form is centered on its parent and
                        // the saved window state is not applied.
                        if (String.IsNullOrEmpty(locStr) || String.IsNullOrEmpty(sizeStr))
                        {
                            f.StartPosition = FormStartPosition.CenterParent;
                        }
                        else
                        {
                            f.StartPosition = FormStartPosition.Manual;
                            string[] values = sizeStr.Split(',');
                            int[] numbers = Array.ConvertAll<string, int>(values, delegate(string val) { return int.Parse(val); });
                            // Size and location are applied before the window state because their
                            // setters act only in the Normal state; restoring a maximized state
                            // first would make them do nothing.
                            ClientSize = new Size(numbers[0], numbers[1]);

                            values = locStr.Split(',');
                            numbers = Array.ConvertAll<string, int>(values, delegate(string val) { return int.Parse(val); });
                            Point p = new Point(numbers[0], numbers[1]);
                            // A point outside every screen is replaced by the top-left corner of
                            // the primary screen's working area.
                            if (!PointIsOnScreen(p))
                                p = Screen.PrimaryScreen.WorkingArea.Location;
                            Location = p;
                            WindowState = winState;
                        }

                    }
                    f.ResumeLayout();
                }
                catch (Exception)
                {
                    // Any failure in parsing or applying, such as size text without a comma or
                    // with a non-numeric part, falls back to centering on the parent.
                    f.StartPosition = FormStartPosition.CenterParent;
                }
            }
        }
    }
}
