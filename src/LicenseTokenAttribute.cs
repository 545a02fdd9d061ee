/*
 * Decides whether the current call comes from a permitted assembly by matching assembly names on
 * the call stack against token patterns. Patterns come from a built-in list and from each
 * LicenseTokenAttribute constructor, all kept in one static dictionary whose value marks the
 * built-in entries. IsLicensedCaller adds the built-in patterns, activates the dictionary only if
 * the executing assembly carries at least one such attribute, and returns true when any frame's
 * assembly matches any active pattern.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

/// <summary>
/// Lists assembly tokens of callers which are allowed to use this assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class LicenseTokenAttribute : Attribute
{
  /// <summary>
  /// Each entry is an assembly name and a token joined by a semicolon, and MatchesToken looks for
  /// the parts in that order.
  /// </summary>
  private static readonly List<string> DefaultTokens = new List<string>()
  {
    "FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
    "FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
    "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
    "GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
    "GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
    "GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
    "FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
    "FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7"
  };

  private static IDictionary<string, bool> _activeTokens = null;
  private static readonly IDictionary<string, bool> _tokens = new Dictionary<string, bool>();

  public LicenseTokenAttribute(params string[] tokens)
  {
    // Attribute tokens are stored as false, marking them as not built-in.
    foreach (string token in tokens)
      Tokens[token] = false;
  }

  private static IDictionary<string, bool> Tokens
  {
    get { return _tokens; }
  }

  internal static bool IsLicensedCaller()
  {
    AddDefaultTokens();
    ActivateTokens();
    // With no LicenseTokenAttribute on this assembly, _activeTokens stays null and every call
    // returns false; once it is set, both setup calls above return at once.
    if (_activeTokens == null || _activeTokens.Count == 0)
      return false;

    string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
    if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
      return false;

    string thisAssemblyToken = GetPublicKeyToken(thisAssemblyQualifiedName);
    if (string.IsNullOrEmpty(thisAssemblyToken))
      return false;

    StackFrame[] frames = new StackTrace().GetFrames();
    if (frames == null || frames.Length == 0)
      return false;

    return frames.Any(stackFrame => MatchesFrame(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
  }

  private static void AddDefaultTokens()
  {
    if (_activeTokens != null)
      return;
    foreach (string token in DefaultTokens)
      Tokens[token] = true;
  }

  private static void ActivateTokens()
  {
    if (_activeTokens != null)
      return;
    LicenseTokenAttribute[] attributes = null;
    try
    {
      attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(LicenseTokenAttribute), false) as LicenseTokenAttribute[];
    }
    catch
    {
    }
    if (attributes == null || attributes.Length == 0)
      return;
    if (Tokens.Count == 0)
      return;
    _activeTokens = Tokens;
  }

  private static bool MatchesFrame(StackFrame frame, string thisAssemblyName, string thisAssemblyToken)
  {
    string stackFrameAssemblyQualifiedName = GetFrameAssemblyName(frame);
    if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
      return false;

    string frameToken = GetPublicKeyToken(stackFrameAssemblyQualifiedName);
    if (string.IsNullOrEmpty(frameToken))
      return false;

    bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyName) && string.Equals(frameToken, thisAssemblyToken);
    return _activeTokens.Any(token => MatchesToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
  }

  private static string GetFrameAssemblyName(StackFrame frame)
  {
    try
    {
      MethodBase method = frame.GetMethod();
      if (method == null)
        return null;
      Type type = method.ReflectedType;
      if (type == null)
        return null;
      Assembly assembly = type.Assembly;
      if (assembly == null)
        return null;
      return assembly.FullName;
    }
    catch
    {
    }
    return null;
  }

  /// <summary>
  /// The result runs from the last "PublicKeyToken=" to the end of the name, prefix included, so an
  /// unsigned assembly's "PublicKeyToken=null" still counts as non-empty.
  /// </summary>
  private static string GetPublicKeyToken(string assemblyName)
  {
    int index = assemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
    if (index == -1)
      return null;
    return assemblyName.Substring(index);
  }

  private static bool MatchesToken(string token, string assemblyName, bool isThisAssembly, bool isDefault)
  {
    // Frames from this assembly can match only built-in patterns, never ones added by an
    // attribute.
    if (isThisAssembly && !isDefault)
      return false;

    string[] parts = token.Split(new[] { ';' }, StringSplitOptions.None);
    if (parts == null || parts.Length == 0)
      return false;

    int pos = 0;
    foreach (string part in parts)
    {
      // Each part is searched case-insensitively from where the previous one ended; for example,
      // "X;PublicKeyToken=t" matches "X.Y, Culture=neutral, PublicKeyToken=t", because parts are
      // substrings.
      pos = assemblyName.IndexOf(part, pos, StringComparison.OrdinalIgnoreCase);
      if (pos == -1)
        break;
      pos += part.Length;
    }
    return pos >= 0;
  }
}
