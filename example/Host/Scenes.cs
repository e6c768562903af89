/*
 * Builds the launcher scene in code. There are three panels, each with child widgets set into its
 * fields by name, and a Lancher object that gets the panel array. The Start scene is only
 * registered here, to be built when it loads. Each object is created inactive, has its fields set
 * and is then activated, so Awake sees the fields already filled. Describe and Click both read the
 * active panels in mPanels, which BuildLauncher resets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Lays out the launcher scene and the Start scene as Unity does from their scene files.
    /// </summary>
    public static class Scenes
    {
        public const string ScriptClass = "HotFix.Main";
        /// <summary>
        /// Panels are kept in build order: Loading, ReleaseUpdate, HotfixUpdate.
        /// </summary>
        private static readonly List<BaseLancherUI> mPanels = new List<BaseLancherUI>();

        public static Lancher BuildLauncher()
        {
            // Clearing the list keeps a second build from holding on to the first build's panels.
            mPanels.Clear();
            // BuildStart runs later, when the Start scene loads, not during this call.
            EngineHost.RegisterScene(Global.strStartSceneName, BuildStart);
            // Only the loading panel starts shown; the other two are built hidden.
            Panel<LoadingPanel>(true, Widget<Text>("mText"), Widget<Slider>("mSlider"));
            Panel<ReleaseUpdatePanel>(false, Widget<Text>("mTittle"), Widget<Text>("mContent"), Widget<UIButtonExtension>("mUpdateBtn"),
                Widget<UIButtonExtension>("mExitBtn"), Widget<Text>("mExitText"));
            Panel<HotfixUpdatePanel>(false, Widget<Text>("mText"), Widget<UIButtonExtension>("mConfirm"), Widget<Text>("mConfirmText", "确定"),
                Widget<UIButtonExtension>("mCancel"), Widget<Text>("mCancelText", "取消"));
            // The array is copied at this point, so panels added to mPanels later do not reach
            // Lancher.
            return Inactive<Lancher>("Lancher", lancher => EngineHost.SetField(lancher, "mPanels", mPanels.ToArray()));
        }

        private static void BuildStart()
        {
            Inactive<BaseBehaviour>("Main", main => main.gameObjectList = new HotFixedObject { hotFixedClassName = ScriptClass });
        }

        /// <summary>
        /// The serialized fields are set before the object wakes, as when a scene loads.
        /// </summary>
        private static T Inactive<T>(string name, System.Action<T> serialize, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            // While the object is inactive, the component's Awake waits until SetActive(true).
            go.SetActive(false);
            var component = go.AddComponent<T>();
            serialize(component);
            // When active is false the object stays inactive; this is how hidden panels are built.
            go.SetActive(active);
            return component;
        }

        private static Component Widget<T>(string field, string text = null) where T : Component
        {
            // The object is named after the field without its first character, so "mUpdateBtn"
            // becomes "UpdateBtn". That is the name Click matches, and Panel puts the "m" back to
            // find the field.
            var widget = new GameObject(field.Substring(1)).AddComponent<T>();
            if (widget is Text label)
            {
                // With no text given the label stays null, and Describe skips it.
                label.text = text;
            }
            return widget;
        }

        private static void Panel<T>(bool shown, params Component[] widgets) where T : BaseLancherUI
        {
            mPanels.Add(Inactive<T>(typeof(T).Name, panel =>
            {
                foreach (var widget in widgets)
                {
                    widget.transform.SetParent(panel.transform);
                    // For example, the widget "Slider" is set into the panel's "mSlider".
                    EngineHost.SetField(panel, "m" + widget.name, widget);
                }
            }, shown));
        }

        /// <summary>
        /// What the shown panels display: their texts, progress and buttons.
        /// </summary>
        public static string Describe()
        {
            var lines = new List<string>();
            foreach (var panel in mPanels.Where(p => p != null && p.gameObject.activeInHierarchy))
            {
                // Line breaks are flattened so each panel stays on one line, because Program
                // compares whole lines.
                var parts = panel.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.text.Replace("\r", "").Replace("\n", " ")).ToList();
                // P0 prints a value of 0.4 as 40 percent, with no decimals.
                parts.AddRange(panel.GetComponentsInChildren<Slider>().Select(s => string.Format("progress {0:P0}", s.value)));
                var buttons = panel.GetComponentsInChildren<UIButtonExtension>().Select(b => b.name).ToArray();
                if (buttons.Length > 0)
                {
                    parts.Add("buttons: " + string.Join(", ", buttons));
                }
                // This gives one line per panel, such as "[HotfixUpdatePanel] ... | buttons:
                // Confirm, Cancel".
                lines.Add(string.Format("[{0}] {1}", panel.name, string.Join(" | ", parts)));
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Clicks the shown button of that name; false when there is none.
        /// </summary>
        public static bool Click(string name)
        {
            // Only active panels are searched; if two buttons share a name, the one in the first
            // panel in list order wins.
            var button = mPanels.Where(p => p != null && p.gameObject.activeInHierarchy)
                .SelectMany(p => p.GetComponentsInChildren<UIButtonExtension>()).FirstOrDefault(b => b.name == name);
            bool found = button != null;
            // Invoke calls the onClick listeners directly, as a real click would.
            if (found) button.onClick.Invoke();
            return found;
        }
    }
}
