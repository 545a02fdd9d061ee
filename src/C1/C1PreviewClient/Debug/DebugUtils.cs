/*
 * Logging entry points whose bodies are empty, so calls to them do nothing.
 */
namespace C1.C1PreviewClient.Debug
{
  internal class DebugUtils
  {
    public static void LogFormat(string msg, params object[] args)
    {
    }

    public static void Log(string msg)
    {
    }
  }
}
