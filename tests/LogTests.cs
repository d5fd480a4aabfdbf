/*
 * Checks three things. CGlobalLogging tags each message with its section and drops levels that are
 * switched off. log.Log.WriteException appends to log.txt. LogContract and
 * clsUserDetailLogContract survive a DataContractSerializer round trip. The logging test attaches
 * an in-memory appender to the logger behind CGlobalLogging and removes it afterwards, so no
 * config file is needed.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Xunit;

public class LogTests
{
    [Fact]
    public void CGlobalLogging_tags_the_section_and_writes_only_levels_that_are_on()
    {
        // The cast to the hierarchy Logger gives access to AddAppender and Level, so the test can
        // set up logging in code.
        Logger logger = (Logger)CGlobalLogging.globallogging.Logger;
        MemoryAppender memory = new MemoryAppender();
        logger.AddAppender(memory);
        logger.Level = Level.Info;
        // An unconfigured log4net hierarchy treats every level as disabled, so without this line
        // no event would reach the appender.
        logger.Hierarchy.Configured = true;
        try
        {
            CGlobalLogging.Info("Upload", "done");
            // Debug is below the Info threshold set above. Assert.Single then proves that only the
            // first call was written.
            CGlobalLogging.Debug("Upload", "not written");

            LoggingEvent logged = Assert.Single(memory.GetEvents());
            Assert.Equal(Level.Info, logged.Level);
            // The section is wrapped in << >> and put before the text.
            Assert.Equal("<<Upload>> done", logged.RenderedMessage);
        }
        finally
        {
            // Detaching in finally keeps later tests' events out of this appender even if an
            // assertion fails.
            logger.RemoveAppender(memory);
        }
    }

    [Fact]
    public void WriteException_appends_to_log_txt_beside_the_program()
    {
        string path = ProgramBase.Directory + "log.txt";
        // Seeding a line first shows that WriteException appends rather than overwrites.
        File.WriteAllText(path, "earlier" + Environment.NewLine);

        new log.Log().WriteException("System.Exception: failed");

        Assert.Equal(new[] { "earlier", "System.Exception: failed" }, File.ReadAllLines(path));
    }

    /// <summary>
    /// Serializes to memory and reads the same bytes back, as a service call would.
    /// </summary>
    static T RoundTrip<T>(T contract)
    {
        DataContractSerializer serializer = new DataContractSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream())
        {
            serializer.WriteObject(stream, contract);
            // Rewinding is required. Otherwise ReadObject starts at the end of the written data.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }

    [Fact]
    public void The_contracts_cross_the_wire_with_every_data_member()
    {
        // Every member gets a non-default value, so a member that is not serialized shows up as a
        // mismatch.
        LogContract sent = new LogContract
        {
            UserName = "user", HostName = "host", AppName = "app", Denials = 3,
            FirstDenial = new DateTime(2026, 1, 2), LastDenial = new DateTime(2026, 1, 3), OUT = new DateTime(2026, 1, 4)
        };
        LogContract received = RoundTrip(sent);
        Assert.Equal(new object[] { sent.UserName, sent.HostName, sent.AppName, sent.Denials, sent.FirstDenial, sent.LastDenial, sent.OUT },
            new object[] { received.UserName, received.HostName, received.AppName, received.Denials, received.FirstDenial, received.LastDenial, received.OUT });

        clsUserDetailLogContract details = new clsUserDetailLogContract();
        // A DataTable without a name cannot be serialized, so the name is set before the round
        // trip.
        details.dtLogTable.TableName = "UserLog";
        details.dtLogTable.Columns.Add("UserName");
        details.dtLogTable.Rows.Add("user");
        details.dtLogTable.Rows.Add("other");
        // The table is filled through dtLogTable and read back through DtbLogTable. This checks
        // that both expose the same serialized table.
        DataTable table = RoundTrip(details).DtbLogTable;
        Assert.Equal("UserLog", table.TableName);
        Assert.Equal(new object[] { "user", "other" }, new object[] { table.Rows[0]["UserName"], table.Rows[1]["UserName"] });
    }
}
