/*
 * Wraps a theme object whose type is known only at run time and reads its values by calling its
 * methods through reflection. The constructor looks up each method once, by name and parameter
 * types, on the target's runtime type and keeps the MethodInfo objects in fields. Every later call
 * invokes one of these cached methods on the same target, passing the path string. Most getters
 * come in pairs: one calls the target directly, and the other first asks HasValue and returns the
 * caller's default when the path has no value. The theme's format version is read once in the
 * constructor and exposed through FormatVersion.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

internal class ThemeAccessor
{
    /// <summary>
    /// The target's runtime type, not the declared parameter type, decides which methods are found,
    /// so any object with matching method signatures works.
    /// </summary>
    public ThemeAccessor(object target)
    {
        target_ = target;

        var type = target_.GetType();

        // Each lookup accepts public and non-public instance methods and matches the parameter
        // list exactly; _ctor_get_value_t means a single string parameter. A method the type lacks
        // leaves its field null.
        hasValue_ = type.GetMethod("HasValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getBool_ = type.GetMethod("GetBool", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getInt_ = type.GetMethod("GetInt", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getDouble_ = type.GetMethod("GetDouble", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getColor_ = type.GetMethod("GetColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getFont_ = type.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        // These two lookups use a (string, Font) signature. getFont2_ holds the GetFont overload
        // that takes a default font, and getFont_ holds the overload that takes only the path.
        getMergedFont_ = type.GetMethod("GetMergedFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(System.Drawing.Font) }, null);

        getFont2_ = type.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(System.Drawing.Font) }, null);

        getImage_ = type.GetMethod("GetImage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getC1Icon_ = type.GetMethod("GetC1Icon", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getEnumStr_ = type.GetMethod("GetEnumStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getBlend_ = type.GetMethod("GetBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getString_ = type.GetMethod("GetString", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getPoint_ = type.GetMethod("GetPoint", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getColorBlend_ = type.GetMethod("GetColorBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getBackgroundBrushStr_ = type.GetMethod("GetBackgroundBrushStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        // ApplyThemeToObject is matched on one object parameter and ApplyThemeToControlTree on a
        // Control plus a Predicate<Control>. The wrappers check both fields for null before use,
        // so the target may lack either method.
        applyThemeToObject_ = type.GetMethod("ApplyThemeToObject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object) }, null);

        applyThemeToControlTree_ = type.GetMethod("ApplyThemeToControlTree", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Control), typeof(Predicate<Control>) }, null);

        isEmpty_ = type.GetMethod("IsEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        isTreeEmpty_ = type.GetMethod("IsTreeEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getThickness_ = type.GetMethod("GetThickness", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        getCorners_ = type.GetMethod("GetCorners", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        isHidden_ = type.GetMethod("IsHidden", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, _ctor_get_value_t, null);

        // FormatVersion is looked up as a public static property, which is why GetValue gets a
        // null instance. If the property is absent, the version becomes ThemeVersionInfo.v_0_0. If
        // it is present, its value is cast to Version.
        var prop = type.GetProperty("FormatVersion", BindingFlags.Public | BindingFlags.Static);
        if (prop != null)
            theme_version_ = (Version)prop.GetValue(null, null);
        else
            theme_version_ = ThemeVersionInfo.v_0_0;
    }

    public bool IsEmpty(string path)
    {
        // Invoke returns object, and the cast unboxes the target's bool result. An exception
        // thrown inside the target arrives wrapped in a TargetInvocationException.
        return (bool)(isEmpty_.Invoke(target_, new object[] { path }));
    }

    public bool IsTreeEmpty(string path)
    {
        return (bool)(isTreeEmpty_.Invoke(target_, new object[] { path }));
    }

    public bool HasValue(string path)
    {
        return (bool)hasValue_.Invoke(target_, new object[] { path });
    }

    public object GetCorners(string path)
    {
        return getCorners_.Invoke(target_, new object[] { path });
    }

    public object GetCorners(string path, object defaultValue)
    {
        // Each defaulted getter costs one extra reflective HasValue call. For a path with no
        // value, only that call happens and defaultValue is returned unchanged.
        if (HasValue(path))
            return getCorners_.Invoke(target_, new object[] { path });

        return defaultValue;
    }

    public Padding GetThickness(string path)
    {
        return (Padding)getThickness_.Invoke(target_, new object[] { path });
    }

    public Padding GetThickness(string path, Padding defaultValue)
    {
        if (HasValue(path))
            return (Padding)getThickness_.Invoke(target_, new object[] { path });

        return defaultValue;
    }

    public bool GetBool(string path)
    {
        return (bool)getBool_.Invoke(target_, new object[] { path });
    }

    public bool GetBool(string path, bool defaultValue)
    {
        // Example: GetBool("X", true) with X unset in the theme returns true without ever invoking
        // the target's GetBool.
        if (HasValue(path))
            return GetBool(path);
        else
            return defaultValue;
    }

    public int GetInt(string path)
    {
        return (int)getInt_.Invoke(target_, new object[] { path });
    }

    public int GetInt(string path, int defaultValue)
    {
        if (HasValue(path))
            return GetInt(path);
		else
			return defaultValue;
    }

    public double GetDouble(string path)
    {
        return (double)getDouble_.Invoke(target_, new object[] { path });
    }

    public double GetDouble(string path, double defaultValue)
    {
        if (HasValue(path))
            return GetDouble(path);
        else
            return defaultValue;
    }

    public System.Drawing.Color GetColor(string path)
    {
        return (System.Drawing.Color)getColor_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Color GetColor(string path, System.Drawing.Color defaultValue)
    {
        if (HasValue(path))
            return GetColor(path);
        else
            return defaultValue;
    }

    /// <summary>
    /// Returns the color specified by "path" or the "defaultValue" if color is not found or specified color has empty or transparent value in theme.
    /// </summary>
    /// <param name="path">The path to specified theme parameter.</param>
    /// <param name="defaultValue">The default color value.</param>
    /// <returns>The color value specified by "path" or default value if color is not found or specified color has empty or transparent value in theme.</returns>
    public System.Drawing.Color GetVisibleColor(string path, System.Drawing.Color defaultValue)
    {
        // Three outcomes: an unset path gives the default, a set but invisible color also gives
        // the default, and any other color is returned.
        if (!HasValue(path))
            return defaultValue;
        var result = GetColor(path);
        // System.Drawing.Color equality compares more than the ARGB value. A color equal to the
        // named Transparent color or to Color.Empty is replaced by defaultValue, while a color
        // built from ARGB numbers does not compare equal to Transparent.
        if (result == System.Drawing.Color.Transparent || result == System.Drawing.Color.Empty)
            return defaultValue;
        return result;
    }

    public string GetEnumString(string path)
    {
        // Returns the enum member's name as the target stores it, without parsing. GetEnum<T> does
        // the parsing.
        return (string)getEnumStr_.Invoke(target_, new object[] { path });
    }

    public string GetEnumStringOrDefault(string path, string default_val)
    {
        if (HasValue(path))
            return GetEnumString(path);

        return default_val;
    }

    /// <summary>
    /// Returns the enum value specified by "path" or the "defaultValue" if enum is not found or theme parameter is not found or can not be converted to enum type.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <param name="path">The path to specified theme parameter.</param>
    /// <param name="defaultValue">The default enum value.</param>
    /// <returns>The enum value specified by "path" or the "defaultValue" if enum is not found or theme parameter is not found or can not be converted to enum type.</returns>
    public T GetEnum<T>(string path, T defaultValue)
    {
        // HasValue runs outside the try, so an exception from it propagates. Only the read and the
        // parse are guarded.
        if (!HasValue(path))
            return defaultValue;
        try
        {
            string val = (string)getEnumStr_.Invoke(target_, new object[] { path });
            // Enum.Parse here is case-sensitive and also accepts numeric text and comma-separated
            // flag names. Any exception returns defaultValue, including a null string, a name T
            // does not define, or a T that is not an enum. Example: with T = ContentAlignment,
            // "MiddleCenter" parses, but "middlecenter" throws and returns the default.
            return (T)Enum.Parse(typeof(T), val);
        }
        catch
        {
            return defaultValue;
        }
    }

    public System.Drawing.Font GetFont(string path)
    {
        return (System.Drawing.Font)getFont_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Font GetFont(string path, System.Drawing.Font defaultValue)
    {
        // No HasValue check here: the default font is handed to the target's own GetFont overload,
        // and the target decides when to use it.
        return (System.Drawing.Font)getFont2_.Invoke(target_, new object[] { path, defaultValue });
    }

    public System.Drawing.Font GetMergedFont(string path, System.Drawing.Font defaultValue)
    {
        // The merging with defaultValue, and any fallback, happens entirely inside the target.
        return (System.Drawing.Font)getMergedFont_.Invoke(target_, new object[] { path, defaultValue });
    }

    public System.Drawing.Image GetImage(string path)
    {
        return (System.Drawing.Image)getImage_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Image GetImage(string path, System.Drawing.Image defaultValue)
    {
        if (HasValue(path))
            return GetImage(path);
        else
            return defaultValue;
    }

    public object GetC1Icon(string path)
    {
        return getC1Icon_.Invoke(target_, new object[] { path });
    }

    public object GetC1Icon(string path, object defaultValue)
    {
        if (HasValue(path))
            return GetC1Icon(path);
        else
            return defaultValue;
    }

    public System.Drawing.Drawing2D.Blend GetBlend(string path)
    {
        return (System.Drawing.Drawing2D.Blend)getBlend_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Drawing2D.Blend GetBlend(string path, System.Drawing.Drawing2D.Blend defaultValue)
    {
        // Calls the cached method directly instead of going through GetBlend(path); the result is
        // the same.
        if (HasValue(path))
            return (System.Drawing.Drawing2D.Blend)getBlend_.Invoke(target_, new object[] { path });
        return defaultValue;
    }

    public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path)
    {
        return (System.Drawing.Drawing2D.ColorBlend)getColorBlend_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path, System.Drawing.Drawing2D.ColorBlend defaultValue)
    {
        if (HasValue(path))
            return (System.Drawing.Drawing2D.ColorBlend)getColorBlend_.Invoke(target_, new object[] { path });
        return defaultValue;
    }

    public string GetString(string path)
    {
        return (string)getString_.Invoke(target_, new object[] { path });
    }

    public string GetString(string path, string defaultValue)
    {
        if (HasValue(path))
            return GetString(path);
        else
            return defaultValue;
    }

    public System.Drawing.Point GetPoint(string path)
    {
        return (System.Drawing.Point)getPoint_.Invoke(target_, new object[] { path });
    }

    public System.Drawing.Point GetPoint(string path, System.Drawing.Point defaultValue)
    {
        if (HasValue(path))
            return GetPoint(path);
        else
            return defaultValue;
    }

    public BackgroundStyle GetBackgroundBrush(string path, BackgroundStyle defaultValue)
    {
        // No HasValue check here. The fallback covers a target that lacks GetBackgroundBrushStr, a
        // null or empty string, and text that BackgroundStyle cannot parse.
        if (getBackgroundBrushStr_ == null)
            return defaultValue;
        var str = (string)getBackgroundBrushStr_.Invoke(target_, new object[] { path });
        if (string.IsNullOrEmpty(str))
            return defaultValue;
        BackgroundStyle result;
        // BackgroundStyle.TryParse turns the text into a style. Text it rejects gives defaultValue
        // instead of an exception.
        if (!BackgroundStyle.TryParse(str, out result))
            return defaultValue;
        return result;
    }

    public bool IsHidden(string path)
    {
        return (bool)isHidden_.Invoke(target_, new object[] { path });
    }

    public bool ApplyThemeToObject(object obj)
    {
        // Returns false when the target has no ApplyThemeToObject method; otherwise it returns the
        // target's own bool result.
        if (applyThemeToObject_ == null)
            return false;
        return (bool)applyThemeToObject_.Invoke(target_, new object[] { obj });
    }

    /// <summary>
    /// Applies the current theme to the control subtree starting at the specified control.
    /// </summary>
    /// <param name="root">The root control of the subtree to which the current theme is applied.</param>
    public void ApplyThemeToControlTree(Control root)
    {
        // Passes a null predicate through unchanged, so how a missing selector is treated is
        // decided by the target.
        ApplyThemeToControlTree(root, null);
    }

    /// <summary>
    /// Applies the current theme to the control subtree starting at the specified control with the specified applyThemeToControlSubTree function.
    /// </summary>
    /// <param name="root">The root control of the subtree to which the current theme is applied.</param>
    /// <param name="applyThemeToSubTree">The applyThemeToControlSubTree function which selects control's subtrees to which the current theme is to be applied.</param>
    public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
    {
        // A target without ApplyThemeToControlTree makes this call do nothing, and no error is
        // reported.
        if (applyThemeToControlTree_ == null)
            return;
        applyThemeToControlTree_.Invoke(target_, new object[] { root, applyThemeToSubTree });
    }

    public Version FormatVersion { get { return theme_version_; } }

   /// <summary>
   /// A static readonly array, initialized before any instance constructor runs, so the constructor
   /// can use it for every single-string lookup.
   /// </summary>
   static readonly Type[] _ctor_get_value_t = new Type[] { typeof(string) };

    /// <summary>
    /// The theme object on which every cached method is invoked. It is set once in the constructor
    /// and never replaced.
    /// </summary>
    object target_; 

    MethodInfo hasValue_;

    MethodInfo getBool_;

    MethodInfo getInt_;

    MethodInfo getDouble_;

    MethodInfo getColor_;

    MethodInfo getEnumStr_;

    MethodInfo getFont_;

    /// <summary>
    /// Holds the (string, Font) overload of GetFont, used only by GetFont(path, defaultValue).
    /// </summary>
    MethodInfo getFont2_;

    MethodInfo getMergedFont_;

    MethodInfo getImage_;

    MethodInfo getC1Icon_;

    MethodInfo getBlend_;

    MethodInfo getColorBlend_;

    MethodInfo getString_;

    MethodInfo getPoint_;

    MethodInfo getBackgroundBrushStr_;

    MethodInfo applyThemeToObject_ = null;

    MethodInfo applyThemeToControlTree_;

    MethodInfo isEmpty_;

    MethodInfo isTreeEmpty_;

    MethodInfo getThickness_;

    MethodInfo getCorners_;

    MethodInfo isHidden_;

    /// <summary>
    /// Set once in the constructor, from the target type's static FormatVersion property or from
    /// ThemeVersionInfo.v_0_0.
    /// </summary>
    Version theme_version_;
}
