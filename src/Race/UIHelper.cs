/*
 * Small UI helpers shared by the views: button listeners, EventTrigger bindings, parenting with a
 * reset local transform, text width from the font's glyphs, and digit sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race
{
    public static class UIHelper
    {
        public static void addListener(Button button, UnityAction action)
        {
            button.onClick.AddListener(action);
        }

        /// <summary>
        /// Parents child under parent with zero local position and rotation and unit scale.
        /// </summary>
        public static void setParent(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }

        public static void ResetTransform(Transform child, Transform slot)
        {
            setParent(child, slot);
        }

        public static void Reset(RectTransform rect, Transform parent)
        {
            setParent(rect, parent);
        }

        /// <summary>
        /// Instantiates the prefab at prefabPath under parent.
        /// </summary>
        public static GameObject addChild(GameObject parent, string prefabPath)
        {
            GameObject obj = MonoSingleton<PrefabPool>.Instance.getObject(prefabPath);
            setParent(obj.transform, parent.transform);
            return obj;
        }

        /// <summary>
        /// Adds an EventTrigger entry of type on target that hands the pointer data to callback.
        /// </summary>
        public static void bindEvent(Component target, EventTriggerType type, _pointEvent callback)
        {
            bindEvent(target.gameObject, type, callback);
        }

        public static void bindEvent(GameObject target, EventTriggerType type, _pointEvent callback)
        {
            addEntry(target, type, delegate(BaseEventData data) { callback((PointerEventData)data); });
        }

        /// <summary>
        /// Adds an EventTrigger entry of type on target that hands the event data to callback.
        /// </summary>
        public static void BindButtonEvent(Component target, EventTriggerType type, _baseEvent callback)
        {
            BindButtonEvent(target.gameObject, type, callback);
        }

        public static void BindButtonEvent(GameObject target, EventTriggerType type, _baseEvent callback)
        {
            addEntry(target, type, delegate(BaseEventData data) { callback(data); });
        }

        private static void addEntry(GameObject target, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            EventTrigger trigger = target.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = target.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = type;
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// Width of text drawn with font at fontSize: the sum of the glyph advances.
        /// </summary>
        public static float getTextWidth(string text, int fontSize, Font font)
        {
            float width = 0;
            if (string.IsNullOrEmpty(text) || font == null)
            {
                return width;
            }
            font.RequestCharactersInTexture(text, fontSize);
            foreach (char c in text)
            {
                CharacterInfo info;
                if (font.GetCharacterInfo(c, out info, fontSize))
                {
                    width += info.advance;
                }
            }
            return width;
        }

        /// <summary>
        /// Shows num with digit sprites (font[d] is digit d). images run right to left, so the
        /// first digit goes to the last image and a shorter number uses the images at the end.
        /// </summary>
        public static void PrintUILabelLeft(int num, List<Image> images, List<Sprite> font)
        {
            string digits = num.ToString();
            for (int i = 0; i < digits.Length && i < images.Count; i++)
            {
                images[images.Count - 1 - i].sprite = font[digits[i] - '0'];
            }
        }
    }
}
