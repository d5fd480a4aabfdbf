/*
 * Runs each clsUpdateConfigClass job against working copies of the shipped config files and reads
 * the results back with XPath. xunit builds a new instance per test, and the constructor recopies
 * the files first, so every test starts from the shipped content. Edit makes targeted text changes
 * to build edge cases: extra child nodes, renamed sections, missing entries. Passing "" as the
 * folder makes the jobs use the files beside the test assembly, which is why parallel runs are
 * turned off.
 */
using System;
using System.IO;
using System.Xml;
using SelreVik;
using Xunit;

// The tests share the files beside the test assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UpdateConfigTests
{
    /// <summary>
    /// The service's config, which most jobs below edit.
    /// </summary>
    const string ServiceConfig = "FENROTOR SPLMSelfStartService.exe.config";
    static readonly string Base = ProgramBase.Directory;

    public UpdateConfigTests()
    {
        // Overwriting undoes any edits an earlier test left in the working copies.
        foreach (string file in Directory.GetFiles(Path.Combine(Base, "shipped")))
            File.Copy(file, Path.Combine(Base, Path.GetFileName(file)), true);
        // GetServices reads Services.Xml from the working directory, as the start runs it.
        Directory.SetCurrentDirectory(Base);
    }

    /// <summary>
    /// Returns the attribute of the first node matching the path.
    /// </summary>
    static string Read(string xpath, string attribute)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Base, ServiceConfig));
        return doc.SelectSingleNode(xpath).Attributes[attribute].Value;
    }

    /// <summary>
    /// Plain text replacement of every occurrence. For example, "appSettings" renames both the
    /// opening and the closing tag.
    /// </summary>
    static void Edit(string from, string to)
    {
        string path = Path.Combine(Base, ServiceConfig);
        File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
    }

    [Fact]
    public void SetClientValue_points_app_settings_and_service_endpoints_at_host()
    {
        // Three appSettings values point at the host, and ConnectionStringServer is left at
        // localhost. The service endpoint is rewritten too.
        Assert.True(new clsUpdateConfigClass().SetClientValue("host1"));

        Assert.Equal("http://host1/SPLMService", Read("//appSettings/add[@key='FlexReportService']", "value"));
        Assert.Equal("http://host1/SPLMService/Service.svc", Read("//appSettings/add[@key='SPLMService']", "value"));
        Assert.Equal("http://host1/SPLMService", Read("//appSettings/add[@key='Service']", "value"));
        Assert.StartsWith("server=localhost;", Read("//appSettings/add[@key='ConnectionStringServer']", "value"));
        Assert.Equal("http://host1/GreyhoundSE/SPLMService", Read("//services/service/endpoint", "address"));

        // A comment and a clear element now come before the add entries, and the update must still
        // find its keys.
        Edit("<appSettings>", "<appSettings><!-- endpoints --><clear />");
        Assert.True(new clsUpdateConfigClass().SetClientValue("host4"));
        Assert.Equal("http://host4/SPLMService", Read("//appSettings/add[@key='Service']", "value"));
    }

    [Fact]
    public void SetClientTestValue_points_the_tools_own_settings_at_host()
    {
        // This job writes the tool's own SelreVik.exe.config, not the service config.
        Assert.True(new clsUpdateConfigClass().SetClientTestValue("host2"));

        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Base, "SelreVik.exe.config"));
        Assert.Equal("http://host2/SPLMService/Service.svc", doc.SelectSingleNode("//SelreVik.Properties.Settings/setting/value").InnerText);
    }

    [Fact]
    public void SetValue_points_greyhound_endpoints_and_metadata_at_host()
    {
        Assert.True(new clsUpdateConfigClass().SetValue("host3", ""));

        Assert.Equal("http://host3/GreyhoundSE/SPLMService", Read("//services/service/endpoint", "address"));
        // The metadata URL is the endpoint address with "/mex" added.
        Assert.Equal("http://host3/GreyhoundSE/SPLMService/mex", Read("//serviceBehaviors/behavior/serviceMetadata", "httpGetUrl"));
    }

    [Fact]
    public void UpdateInstance_with_sql_login_writes_the_server_entry_that_ReadConfigValue_parses()
    {
        // Same comment and clear check as for appSettings, here inside connectionStrings.
        Edit("<connectionStrings>", "<connectionStrings><!-- databases --><clear />");
        // With mode "SQL" the entry records the login and integrated security "false", and the
        // default database stays ConnectionStringServer.
        new clsUpdateConfigClass().UpdateInstance("sa", "pw", "db1", "Sales", "", "SQL");

        clsUpdateConfigClass config = new clsUpdateConfigClass();
        config.ReadConfigValue("");
        Assert.Equal(new[] { "db1", "Sales", "sa", "pw", "false" },
            new[] { config.strSqlServerName, config.strSqlDatabase, config.strSqlUserId, config.strSqlPassword, config.strIntSecurity });
        Assert.Equal("ConnectionStringServer", config.ReadDefaultConnectionString());
    }

    [Fact]
    public void UpdateInstance_with_windows_login_writes_the_Connectionstring_entry()
    {
        // Mode "Windows" writes the Connectionstring entry with integrated security and makes it
        // the default. The server entry keeps its shipped localhost value.
        new clsUpdateConfigClass().UpdateInstance("", "", "db2", "Stock", "", "Windows");

        Assert.Equal("server=db2;Initial Catalog=Stock; Integrated Security=true;", Read("//connectionStrings/add[@name='Connectionstring']", "connectionString"));
        Assert.StartsWith("server=localhost;", Read("//connectionStrings/add[@name='ConnectionStringServer']", "connectionString"));
        Assert.Equal("Connectionstring", Read("//dataConfiguration", "defaultDatabase"));
    }

    [Fact]
    public void UpdateInstancemdb_points_the_access_entry_at_the_file_and_makes_it_default()
    {
        new clsUpdateConfigClass().UpdateInstancemdb("/data/shop.mdb", "");

        clsUpdateConfigClass config = new clsUpdateConfigClass();
        config.ReadConfigValue("");
        // strThird carries the database file path read from the Access entry.
        Assert.Equal("/data/shop.mdb", config.strThird);
        Assert.Equal("ConnectionstringAccess", config.ReadDefaultConnectionString());
    }

    [Fact]
    public void InstanceExists_tells_whether_a_connection_string_is_there()
    {
        clsUpdateConfigClass config = new clsUpdateConfigClass();

        // The key is compared with connection string names.
        Assert.True(config.InstanceExists("ConnectionstringAccess", ""));
        Assert.False(config.InstanceExists("Missing", ""));
    }

    [Fact]
    public void GetServices_lists_the_service_names()
    {
        // Relies on the working directory the constructor set.
        Assert.Equal(new object[] { "FENROTOR SPLMSelfStartService" }, new clsUpdateConfigClass().GetServices().ToArray());
    }

    [Fact]
    public void ReadConfigValue_fills_the_fields_from_all_three_connection_strings()
    {
        clsUpdateConfigClass config = new clsUpdateConfigClass();
        config.ReadConfigValue("");

        // These are the shipped values. The SQL login entry has an empty password and integrated
        // security off, and the Windows entry has it on.
        Assert.Equal("SPLM.mdb", config.strThird);
        Assert.Equal(new[] { "localhost", "SPLM", "splm", "", "false" },
            new[] { config.strSqlServerName, config.strSqlDatabase, config.strSqlUserId, config.strSqlPassword, config.strIntSecurity });
        Assert.Equal(new[] { "localhost", "SPLM", "true" },
            new[] { config.strSqlWindowServerName, config.strSqlWindowDatabse, config.strWindowsIntSecurity });
    }

    [Fact]
    public void ReadDefaultConnectionString_names_the_default_and_reads_an_unknown_one_as_empty()
    {
        Assert.Equal("ConnectionStringServer", new clsUpdateConfigClass().ReadDefaultConnectionString());

        Edit("defaultDatabase=\"ConnectionStringServer\"", "defaultDatabase=\"Other\"");
        // An unknown default name gives "" rather than an exception.
        Assert.Equal("", new clsUpdateConfigClass().ReadDefaultConnectionString());
    }

    [Fact]
    public void SetServicePath_puts_the_service_log_beside_the_program()
    {
        new clsUpdateConfigClass().SetServicePath("");

        // With folder "", the log path is the program folder joined with the file name.
        Assert.Equal(Base + "SPLMService.log", Read("//userSettings/log4net/appender/file", "value"));
    }

    [Fact]
    public void A_missing_section_throws()
    {
        Edit("appSettings", "otherSettings");

        // Both section tags are renamed, so the section is missing and SetClientValue throws.
        Assert.Throws<InvalidOperationException>(() => new clsUpdateConfigClass().SetClientValue("host"));
    }

    [Fact]
    public void UpdateInstance_without_the_server_entry_throws_and_saves_nothing()
    {
        Edit("add name=\"ConnectionStringServer\"", "add name=\"Other\"");

        // With the server entry renamed, UpdateInstance throws. The unchanged defaultDatabase then
        // shows nothing was saved.
        Assert.Throws<ArgumentNullException>(() => new clsUpdateConfigClass().UpdateInstance("sa", "pw", "db", "Sales", "", "SQL"));
        Assert.Equal("ConnectionStringServer", Read("//dataConfiguration", "defaultDatabase"));
    }
}
