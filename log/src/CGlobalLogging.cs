/*
 * Static wrappers send messages to one log4net logger named GlobalLogging, prefixing each with its
 * section, so section "Upload" and message "done" give "<<Upload>> done".
 */
using log4net;

public class CGlobalLogging
{
	/// <summary>
	/// Shared by every method, so all entries follow this one logger's configuration.
	/// </summary>
	public static readonly ILog globallogging = LogManager.GetLogger("GlobalLogging");

	// 基本 5個のログ関数を用意（Info Warn Error Debug Fatal）
	// ↓こんな感じで呼び出して使う
	// CGlobalLogging.Info("ファイルアップロード","ファイルアップロードに成功しました。 [ ファイル：" + strFilename + "]");
	public static void Info(string section, string message)
	{
		// Checking the level first skips building the string when Info is off; the other four
		// methods follow this pattern.
		if (CGlobalLogging.globallogging.IsInfoEnabled)
			CGlobalLogging.globallogging.Info(  "<<" + section + ">> " + message );
	}
	public static void Warn(string section, string message)
	{
		if (CGlobalLogging.globallogging.IsWarnEnabled)
			CGlobalLogging.globallogging.Warn(  "<<" + section + ">> " + message );
	}
	public static void Error(string section, string message)
	{
		if (CGlobalLogging.globallogging.IsErrorEnabled)
			CGlobalLogging.globallogging.Error( "<<" + section + ">> " + message );
	}
	public static void Debug(string section, string message)
	{
		if (CGlobalLogging.globallogging.IsDebugEnabled)
			CGlobalLogging.globallogging.Debug( "<<" + section + ">> " + message );
	}
	public static void Fatal(string section, string message)
	{
		if (CGlobalLogging.globallogging.IsFatalEnabled)
			CGlobalLogging.globallogging.Fatal( "<<" + section + ">> " + message );
	}

}
