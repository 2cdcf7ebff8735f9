using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class StringExtensions
{
    /// <summary>
    /// Base64 of the UTF-8 bytes. Deterministic, because prefs keys are built with it.
    /// </summary>
    public static string EncryptToBase64(this string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// Logs the text in the given colour (rich text, as the editor console shows it).
    /// </summary>
    public static void LogEditor(this string text, Color color)
    {
        Color32 rgb = color;
        Debug.Log($"<color=#{rgb.r:X2}{rgb.g:X2}{rgb.b:X2}>{text}</color>");
    }

    /// <summary>
    /// The characters in reverse order, for right-to-left text.
    /// </summary>
    public static string ArabicReverseText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        var chars = text.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }
}

public static class CollectionExtensions
{
    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    /// <summary>
    /// A random element, or default for an empty list.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }

        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Removes a random element and returns it; default for an empty list.
    /// </summary>
    public static T RemoveRandomItem<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }

        var index = Random.Range(0, list.Count);
        var item = list[index];
        list.RemoveAt(index);
        return item;
    }
}

public static class UnityObjectExtensions
{
    /// <summary>
    /// A copy of the prefab under parent, keeping the prefab's own local position, rotation and
    /// scale relative to the new parent.
    /// </summary>
    public static GameObject InstantiateAsChild(this Transform parent, GameObject prefab)
    {
        var instance = Object.Instantiate(prefab);
        instance.transform.SetParent(parent);
        instance.transform.localPosition = prefab.transform.localPosition;
        instance.transform.localRotation = prefab.transform.localRotation;
        instance.transform.localScale = prefab.transform.localScale;
        return instance;
    }

    /// <summary>
    /// Sets the layer on the object and all of its children, inactive ones included.
    /// </summary>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        foreach (var child in gameObject.transform.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }
}

public static class TK2DExtensions
{
    /// <summary>
    /// Fades the sprite's alpha over time. With no time the alpha is set at once; a tween is still
    /// returned (and runs the callback when it completes) so callers can chain and keep it.
    /// </summary>
    public static Tween SetAlpha(this tk2dBaseSprite sprite, float alpha, float time = 0f, Action callback = null)
    {
        Tweener tween;
        if (time <= 0f)
        {
            var color = sprite.color;
            color.a = alpha;
            sprite.color = color;
            tween = DOTween.To(() => 0f, value => { }, 1f, 0f);
        }
        else
        {
            tween = DOTween.ToAlpha(() => sprite.color, value => sprite.color = value, alpha, time);
        }

        if (callback != null)
        {
            tween.OnComplete(() => callback());
        }

        return tween;
    }

    /// <summary>
    /// Tweens the whole colour, from the colour the sprite has now to the given one.
    /// </summary>
    public static Tween SetColor(this tk2dBaseSprite sprite, Color color, float time)
    {
        var startColor = sprite.color;
        return DOTween.To(() => 0f, value => sprite.color = Color.LerpUnclamped(startColor, color, value), 1f, time);
    }
}

public static class TextMeshProExtensions
{
    /// <summary>
    /// Fades the text's alpha over time. With no time the alpha is set at once and a zero-length
    /// tween is still returned.
    /// </summary>
    public static Tween SetAlpha(this TMP_Text text, float alpha, float time = 0f)
    {
        if (time <= 0f)
        {
            var color = text.color;
            color.a = alpha;
            text.color = color;
            return DOTween.To(() => 0f, value => { }, 1f, 0f);
        }

        return DOTween.ToAlpha(() => text.color, value => text.color = value, alpha, time);
    }
}
