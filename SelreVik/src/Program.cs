/*
 * Runs one job of clsUpdateConfigClass per start, chosen by the first argument, and prints what
 * that job returns or the fields it fills. Later arguments are passed by position, and optional
 * ones come through a helper that turns a missing argument into "". An unknown command, or a known
 * one with too few arguments, prints the usage text and returns 1. Any exception is written to
 * standard error, the GlobalLogging logger and log.Log, and also gives 1. Only a completed job
 * logs "done" and returns 0.
 */
using System;
using log4net.Config;

namespace SelreVik
{
    /// <summary>
    /// Start of the setup tool: one command runs one job of clsUpdateConfigClass, named after its
    /// method, and prints what the method returns.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Shows the argument order the switch below reads. For UpdateInstance, AUTHMODE is args[5]
        /// and FOLDER is args[6].
        /// </summary>
        const string Usage = "usage: SelreVik SetClientValue HOST | SetClientTestValue HOST | SetValue HOST [FOLDER]"
            + " | UpdateInstance USER PASSWORD SERVER DATABASE AUTHMODE [FOLDER] | UpdateInstancemdb MDBPATH [FOLDER]"
            + " | InstanceExists KEY [FOLDER] | GetServices | ReadConfigValue | ReadDefaultConnectionString | SetServicePath [FOLDER]";

        static int Main(string[] args)
        {
            // The GlobalLogging logger writes to SelreVik.log as SelreVik.exe.config sets it up.
            XmlConfigurator.Configure();
            // With no arguments the command is "", which matches no case and falls to the usage
            // branch.
            string command = args.Length > 0 ? args[0] : string.Empty;
            // FOLDER and other optional arguments default to "".
            Func<int, string> arg = i => i < args.Length ? args[i] : string.Empty;
            try
            {
                // The object is built inside the try, so a failing constructor is reported like
                // any failing job.
                clsUpdateConfigClass config = new clsUpdateConfigClass();
                switch (command)
                {
                    // The when guards send a known command with too few arguments to default.
                    // "SetClientValue" alone prints usage and returns 1.
                    case "SetClientValue" when args.Length >= 2:
                        Console.WriteLine(config.SetClientValue(args[1]));
                        break;
                    case "SetClientTestValue" when args.Length >= 2:
                        Console.WriteLine(config.SetClientTestValue(args[1]));
                        break;
                    case "SetValue" when args.Length >= 2:
                        Console.WriteLine(config.SetValue(args[1], arg(2)));
                        break;
                    case "UpdateInstance" when args.Length >= 6:
                        // The method takes the folder before the mode, so arg(6) is passed ahead
                        // of args[5]. The tests call it as (user, password, server, database,
                        // folder, mode).
                        config.UpdateInstance(args[1], args[2], args[3], args[4], arg(6), args[5]);
                        break;
                    case "UpdateInstancemdb" when args.Length >= 2:
                        config.UpdateInstancemdb(args[1], arg(2));
                        break;
                    case "InstanceExists" when args.Length >= 2:
                        Console.WriteLine(config.InstanceExists(args[1], arg(2)));
                        break;
                    case "GetServices":
                        foreach (object service in config.GetServices())
                            Console.WriteLine(service);
                        break;
                    case "ReadConfigValue":
                        // ReadConfigValue returns nothing and fills public fields, so it must run
                        // before the fields below are printed.
                        config.ReadConfigValue(string.Empty);
                        Console.WriteLine("strThird=" + config.strThird);
                        Console.WriteLine("strSqlServerName=" + config.strSqlServerName);
                        Console.WriteLine("strSqlDatabase=" + config.strSqlDatabase);
                        Console.WriteLine("strSqlUserId=" + config.strSqlUserId);
                        Console.WriteLine("strSqlPassword=" + config.strSqlPassword);
                        Console.WriteLine("strIntSecurity=" + config.strIntSecurity);
                        Console.WriteLine("strSqlWindowServerName=" + config.strSqlWindowServerName);
                        Console.WriteLine("strSqlWindowDatabse=" + config.strSqlWindowDatabse);
                        Console.WriteLine("strWindowsIntSecurity=" + config.strWindowsIntSecurity);
                        break;
                    case "ReadDefaultConnectionString":
                        Console.WriteLine(config.ReadDefaultConnectionString());
                        break;
                    case "SetServicePath":
                        config.SetServicePath(arg(1));
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 1;
                }
                // Reached only when the switch breaks, not after the usage branch returns.
                CGlobalLogging.Info("SelreVik", command + " done");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                CGlobalLogging.Error("SelreVik", command + " failed: " + ex.Message);
                // The full exception text, stack included, goes to log.Log, while the console and
                // GlobalLogging get only the message.
                new log.Log().WriteException(ex.ToString());
                return 1;
            }
        }
    }
}
