// Stand-in for the Unity engine: the UI components, holding what they show; no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color32(50, 50, 50, 255);
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) { calls.Add(call); }
            public void Invoke() { foreach (Action call in calls.ToList()) call(); }
        }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup inGroup;

        /// <summary>Switching one on switches the others of its group off.</summary>
        public bool isOn
        {
            get { return on; }
            set { on = value; if (value && inGroup != null) inGroup.SwitchOthersOff(this); }
        }

        public ToggleGroup group
        {
            get { return inGroup; }
            set
            {
                if (inGroup != null) inGroup.toggles.Remove(this);
                inGroup = value;
                if (inGroup != null) inGroup.toggles.Add(this);
                isOn = on;
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        /// <summary>
        /// Never read here: a toggle of a group can be switched off so that none is on, which Unity
        /// prevents while allowSwitchOff is false.
        /// </summary>
        public bool allowSwitchOff;
        internal List<Toggle> toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }

        internal void SwitchOthersOff(Toggle keep)
        {
            foreach (Toggle t in toggles)
                if (t != keep) t.isOn = false;
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData { public string text; }
        public List<OptionData> options = new List<OptionData>();
        public int value;

        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<string> add) { options.AddRange(add.Select(s => new OptionData { text = s })); }
    }

    /// <summary>
    /// Not clamped here; Unity keeps a slider's value within its minValue and maxValue, 0 to 1 by
    /// default.
    /// </summary>
    public class Slider : Behaviour { public float value; }

    public class Scrollbar : Behaviour { public float value; }

    public class ScrollRect : Behaviour { public bool vertical = true; }

    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
}
