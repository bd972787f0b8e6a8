using System;
using UnityEngine;

/// <summary>
/// What a generic prompt shows: title, message ({0} filled with messageFormat), an icon (a sprite
/// name, or a sprite) and one or two buttons; the colour theme is art and is not kept. The
/// callback gets true for the confirm button, false for cancel.
/// </summary>
public class GenericPromptData
{
    public string title;
    public string message;
    public string messageFormat;
    public string iconName;
    public Sprite sprite;
    public ButtonOption buttonOption;
    public Action<bool> callback;

    public GenericPromptData (string title, string message, string format, string icon, PopUpColor color, ButtonOption buttonOption, Action<bool> callback)
    {
        this.title = title;
        this.message = message;
        this.messageFormat = format;
        this.iconName = icon;
        this.buttonOption = buttonOption;
        this.callback = callback;
    }

    public GenericPromptData (string title, string message, string format = null, PopUpColor icon = PopUpColor.TEAL, Sprite sprite = null, ButtonOption buttonOption = ButtonOption.SINGLE, Action<bool> callback = null)
        : this (title, message, format, null, icon, buttonOption, callback)
    {
        this.sprite = sprite;
    }

    /// <summary>
    /// The message as shown: {0} replaced by messageFormat when there is one.
    /// </summary>
    public string GetMessage ()
    {
        string text = message ?? string.Empty;
        return string.IsNullOrEmpty (messageFormat) ? text : text.Replace ("{0}", messageFormat);
    }
}
