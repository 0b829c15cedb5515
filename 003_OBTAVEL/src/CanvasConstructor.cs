using System;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Builds UI from code: canvases, rectangles, texts and controls. An instance is a window, a
    /// stretched object under a parent, that its controls are added to.
    /// </summary>
    public class CanvasConstructor
    {
        protected readonly GameObject baseObject;
        protected readonly RectTransform baseTran;

        public CanvasConstructor(string name, RectTransform parent)
        {
            baseObject = AddObject(name, parent, out baseTran);
        }

        public static Canvas CreateCanvas(string name, RenderMode mode, out RectTransform rect)
        {
            var canvas = new GameObject(name, typeof(RectTransform)).AddComponent<Canvas>();
            canvas.renderMode = mode;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            rect = (RectTransform)canvas.transform;
            return canvas;
        }

        /// <summary>
        /// A child of parent anchored at anchors (min x, min y, max x, max y), placed at rect's
        /// position with rect's size added, around the pivot.
        /// </summary>
        public static GameObject AddObject(string name, RectTransform parent, out RectTransform rect, Vector4 anchors, Rect position, float pivot_x, float pivot_y)
        {
            var child = new GameObject(name, typeof(RectTransform));
            rect = (RectTransform)child.transform;
            rect.SetParent(parent, false);
            rect.anchorMin = new Vector2(anchors.x, anchors.y);
            rect.anchorMax = new Vector2(anchors.z, anchors.w);
            rect.pivot = new Vector2(pivot_x, pivot_y);
            rect.sizeDelta = position.size;
            rect.anchoredPosition = position.position;
            return child;
        }

        public static GameObject AddObject(string name, RectTransform parent, Vector4 anchors, Rect position, float pivot_x, float pivot_y)
        {
            return AddObject(name, parent, out RectTransform rect, anchors, position, pivot_x, pivot_y);
        }

        /// <summary>
        /// A child stretched over parent.
        /// </summary>
        public static GameObject AddObject(string name, RectTransform parent, out RectTransform rect)
        {
            return AddObject(name, parent, out rect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0.5f);
        }

        public static Text AddText(RectTransform parent, Vector4 anchors, Rect position, float pivot_x, float pivot_y)
        {
            var text = AddObject("Text", parent, anchors, position, pivot_x, pivot_y).AddComponent<Text>();
            text.alignment = TextAnchor.MiddleCenter;
            return text;
        }

        /// <summary>
        /// A text over the part of parent from min to max, kept padding in from its edges.
        /// </summary>
        public static Text AddText(RectTransform parent, Vector2 min, Vector2 max, float padding = 0f)
        {
            return AddText(parent, new Vector4(min.x, min.y, max.x, max.y), new Rect(0f, 0f, -2f * padding, -2f * padding), 0.5f, 0.5f);
        }

        public InputField AddInputField(RectTransform parent)
        {
            return AddControl("InputField", parent).AddComponent<InputField>();
        }

        public Button AddButton(RectTransform parent, string label, Action action)
        {
            GameObject control = AddControl(label, parent);
            AddText((RectTransform)control.transform, Vector2.zero, Vector2.one).text = label;
            var button = control.AddComponent<Button>();
            button.onClick.AddListener(action.Invoke);
            return button;
        }

        /// <summary>
        /// A toggle labelled label; changed gets the toggle's ChangeToggle and its new value.
        /// </summary>
        public Toggle AddToggle(RectTransform parent, string label, bool is_on, Action<ChangeToggle, bool> changed)
        {
            GameObject control = AddControl(label, parent);
            var change = control.AddComponent<ChangeToggle>();
            change.label = AddText((RectTransform)control.transform, Vector2.zero, Vector2.one);
            change.label.text = label;
            var toggle = control.AddComponent<Toggle>();
            toggle.isOn = is_on;
            toggle.onValueChanged.AddListener(value => changed(change, value));
            return toggle;
        }

        /// <summary>
        /// A vertical scroll view stretched over parent; returns its content, height high, at its top.
        /// </summary>
        public RectTransform AddRectView(RectTransform parent, float height, out RectTransform view)
        {
            var scroll = AddObject("ScrollView", parent, out view).AddComponent<ScrollRect>();
            scroll.horizontal = false;
            AddObject("Content", view, out scroll.content, new Vector4(0f, 1f, 1f, 1f), new Rect(0f, 0f, 0f, height), 0.5f, 1f);
            return scroll.content;
        }

        public RectTransform AddVertical(RectTransform parent)
        {
            AddObject("Vertical", parent, out RectTransform rect).AddComponent<VerticalLayoutGroup>();
            return rect;
        }

        public RectTransform AddHorizontal(RectTransform parent)
        {
            AddObject("Horizontal", parent, out RectTransform rect).AddComponent<HorizontalLayoutGroup>();
            return rect;
        }

        static GameObject AddControl(string name, RectTransform parent)
        {
            GameObject control = AddObject(name, parent, Vector4.zero, new Rect(0f, 0f, 160f, 30f), 0.5f, 0.5f);
            control.AddComponent<Image>();
            return control;
        }
    }
}
