using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fluent helpers: each Add returns the same form, so fields can be chained, e.g. form.Add("id",
/// 3).Add("ok", true).
/// </summary>
public static class eXtendsWWWForm
{
    public static WWWForm ToWWWForm(this Dictionary<string, string> dictionary, WWWForm form = null)
    {
        // A null form starts a new one. Passing an existing form appends to it, so several
        // dictionaries can fill one form.
        if (form == default(WWWForm)) form = new WWWForm();

        foreach (KeyValuePair<string, string> values in dictionary)
        {
            form.AddField(values.Key, values.Value);
        }

        return form;
    }

    public static WWWForm ToWWWForm(this Dictionary<string, int> dictionary, WWWForm form)
    {
        if (form == default(WWWForm)) form = new WWWForm();

        foreach (KeyValuePair<string, int> values in dictionary)
        {
            form.AddField(values.Key, values.Value);
        }

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, int value)
    {
        form.AddField(key, value);

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, string value)
    {
        form.AddField(key, value);

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, float value)
    {
        // Written with a '.' decimal point whatever the machine's regional settings.
        form.AddField(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, double value)
    {
        form.AddField(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, bool value)
    {
        // bool.ToString gives "True"/"False"; lowering it sends "true"/"false".
        form.AddField(key, value.ToString().ToLower());

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, Vector2 value)
    {
        form.AddField(key, value.ToString());

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, Vector3 value)
    {
        form.AddField(key, value.ToString());

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, Vector4 value)
    {
        form.AddField(key, value.ToString());

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, Quaternion value)
    {
        form.AddField(key, value.ToString());

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, Color value)
    {
        // Colors are sent as the hex text from eXtendsConvert.ToHEX, not as Color.ToString.
        form.AddField(key, eXtendsConvert.ToHEX(value));

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, DateTime value)
    {
        form.AddField(key, value.ToString());

        return form;
    }

    /// <summary>
    /// Byte arrays go into a binary part of the form, not a text field.
    /// </summary>
    public static WWWForm Add(this WWWForm form, string key, byte[] value)
    {
        form.AddBinaryData(key, value);

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, byte[] value, string file)
    {
        form.AddBinaryData(key, value, file);

        return form;
    }

    public static WWWForm Add(this WWWForm form, string key, byte[] value, string file, string mimeType)
    {
        form.AddBinaryData(key, value, file, mimeType);

        return form;
    }
}
