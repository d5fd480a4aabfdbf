/*
 * Rewrites and reads the XML .exe.config files kept in the application base directory. Endpoint
 * URLs are pointed at a new host. Connection strings for SQL Server with a SQL or Windows login,
 * or for an Access database, are written and read back, and the log file path is set. Each writing
 * method loads a fresh XmlDocument, edits nodes in memory and writes the whole document back, so
 * nothing changes on disk until a save step runs. The node and xmlDoc fields are shared and are
 * overwritten by each call that uses them. Connection strings are written in a fixed key order,
 * and ReadConfigValue relies on that order when it splits them by position.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.IO;
using System.Web;
using System.Xml;
using System.Collections;
namespace SelreVik
{
    /// <summary>
    /// Inherits AppSettingsReader, yet the methods here read and write the config files directly as
    /// XML. The public string fields are outputs of ReadConfigValue and keep their last values
    /// between calls.
    /// </summary>
    public class clsUpdateConfigClass : AppSettingsReader
    {
        public string docName = String.Empty;
        /// <summary>
        /// Data source path of the Access connection string, taken from its second ';' segment by
        /// ReadConfigValue.
        /// </summary>
        public String strThird = string.Empty;
        /// <summary>
        /// Filled by ReadConfigValue from positions 0 to 4 of the SQL-login connection string. This
        /// field and the next four follow the layout UpdateInstance writes when authmode is SQL.
        /// </summary>
        public String strSqlServerName = string.Empty;
        public String strSqlDatabase = string.Empty;
        public String strSqlUserId = string.Empty;
        public String strSqlPassword = string.Empty;
        public String strIntSecurity = string.Empty;
        /// <summary>
        /// Filled from positions 0 to 2 of the Windows-login connection string, matching what
        /// UpdateInstance writes when authmode is not SQL.
        /// </summary>
        public String strSqlWindowServerName = string.Empty;
        public String strSqlWindowDatabse = string.Empty;
        public String strWindowsIntSecurity = string.Empty;
        /// <summary>
        /// Points at the section a method is working on. SetClientValue, SetValue, GetServices and
        /// ReadConfigValue each overwrite it.
        /// </summary>
        private XmlNode node;
        /// <summary>
        /// Set only by SetClientTestValue, to its applicationSettings section.
        /// </summary>
        private XmlNode nodeservice;
        /// <summary>
        /// Shared by loadFromConfig, InstanceExists, UpdateInstance, UpdateInstancemdb and
        /// SetServicePath. Whichever of them loaded last decides what the others edit and save.
        /// </summary>
        private XmlDocument xmlDoc;
        private int _configType;

        public int ConfigType
        {
            get { return _configType; }
            set { _configType = value; }
        }

        /// <summary>
        /// Points endpoint URLs that match one of three path patterns at ipaddress, first in
        /// appSettings values and then in the services section addresses, and saves once at the
        /// end. Each URL keeps its path after the host, and a bare Service path is renamed
        /// SPLMService. A missing appSettings section throws, because that check sits outside the
        /// try; later failures return false.
        /// </summary>
        public bool SetClientValue(string ipaddress)
        {       
            XmlDocument m_xmld = new XmlDocument();
            // Loads through loadConfigDoc, which also sets docName. A missing or malformed file
            // throws here rather than returning false.
            loadConfigDoc(m_xmld);

            node = m_xmld.SelectSingleNode("configuration/appSettings");
            string strEndpointText = "";

            if (node == null)
                throw new InvalidOperationException("Appsettings section not found");

            try
            {
                foreach (XmlNode nodeaddurl in node)
                {
                    // The server connection string key is skipped so that only endpoint URLs are
                    // rewritten. Comments and entries without a key, such as <clear />, fall to the
                    // per-entry catch below.
                    if (nodeaddurl.Attributes?["key"]?.Value != "ConnectionStringServer")
                    {
                        // A failure for one entry leaves that entry untouched and moves on.
                        // Examples are a missing value attribute, or a URL with no slash after
                        // position 7, where Substring(-1) throws.
                        try
                        {
                            if (nodeaddurl.Attributes["value"].Value.Contains("FENROTORFlexReportSPLMService/"))
                            {
                                strEndpointText = nodeaddurl.Attributes["value"].Value.Substring(nodeaddurl.Attributes["value"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                strEndpointText = strEndpointText.Replace("FENROTORFlexReportSPLMService/", "");
                                if (strEndpointText.Contains(".svc"))
                                { 
                                    strEndpointText = strEndpointText.Replace(".svc", "");
                                }
                                if (strEndpointText == "Service")
                                {
                                    strEndpointText = "SPLMService";
                                }
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeaddurl.Attributes["value"].Value = strEndpointText;
                            }
                            else if (nodeaddurl.Attributes["value"].Value.Contains("/SPLMService"))
                            {
                                strEndpointText = nodeaddurl.Attributes["value"].Value.Substring(nodeaddurl.Attributes["value"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeaddurl.Attributes["value"].Value = strEndpointText;
                            }
                            else if (nodeaddurl.Attributes["value"].Value.Contains("/Service"))
                            {
                                strEndpointText = nodeaddurl.Attributes["value"].Value.Substring(nodeaddurl.Attributes["value"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                if (strEndpointText == "Service")
                                {
                                    strEndpointText = "SPLMService";
                                }
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeaddurl.Attributes["value"].Value = strEndpointText;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // This check sits inside the outer try. A missing system.serviceModel section
                // therefore returns false, and the appSettings edits made in memory are never
                // saved.
                XmlNode mainnode = m_xmld.SelectSingleNode("//system.serviceModel");

                if (mainnode == null)
                    throw new InvalidOperationException("Services section not found");

                // An XPath starting with // searches the whole document from its root, not just
                // below mainnode. If no services element exists, the appSettings edits are still
                // saved.
                XmlNode nodeserviceaddurl = mainnode.SelectSingleNode("//services");

                if (nodeserviceaddurl != null)
                {
                    // Each service child gets the same three rules, applied to the address of its
                    // first endpoint element. A comment child, or a service without an endpoint,
                    // throws and is skipped by the catch.
                    foreach (XmlNode nodeurl in nodeserviceaddurl)
                    {
                        try
                        {
                            if (nodeurl["endpoint"].Attributes["address"].Value.Contains("FENROTORFlexReportSPLMService/"))
                            {
                                strEndpointText = nodeurl["endpoint"].Attributes["address"].Value.Substring(nodeurl["endpoint"].Attributes["address"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                strEndpointText = strEndpointText.Replace("FENROTORFlexReportSPLMService/", "");
                                if (strEndpointText.Contains(".svc"))
                                {
                                    strEndpointText = strEndpointText.Replace(".svc", "");
                                }
                                if (strEndpointText == "Service")
                                {
                                    strEndpointText = "SPLMService";
                                }
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeurl["endpoint"].Attributes["address"].Value = strEndpointText;
                                
                            }
                            else if (nodeurl["endpoint"].Attributes["address"].Value.Contains("/SPLMService"))
                            {
                                strEndpointText = nodeurl["endpoint"].Attributes["address"].Value.Substring(nodeurl["endpoint"].Attributes["address"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeurl["endpoint"].Attributes["address"].Value = strEndpointText;
                            }
                            else if (nodeurl["endpoint"].Attributes["address"].Value.Contains("/Service"))
                            {
                               
                                strEndpointText = nodeurl["endpoint"].Attributes["address"].Value.Substring(nodeurl["endpoint"].Attributes["address"].Value.IndexOf("/", 7));
                                strEndpointText = strEndpointText.Substring(1);
                                if (strEndpointText == "Service")
                                {
                                    strEndpointText = "SPLMService";
                                }
                                strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                                nodeurl["endpoint"].Attributes["address"].Value = strEndpointText;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Written back to the file the document was loaded from. A write failure is
                // rethrown by saveConfigDoc and turned into false here.
                saveConfigDoc(m_xmld, AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the same three URL rules to this application's own settings file, editing the
        /// first child of each setting element. There is no per-entry catch, so the first entry
        /// that fails stops the loop and returns false with nothing saved.
        /// </summary>
        public bool SetClientTestValue(string ipaddress)
        {
            XmlDocument m_xmldClient = new XmlDocument();
            // Loaded outside the try, so a missing or malformed file throws to the caller instead
            // of returning false.
            m_xmldClient.Load(AppDomain.CurrentDomain.BaseDirectory + "//SelreVik.exe.config");
            
            nodeservice = m_xmldClient.SelectSingleNode("//applicationSettings");
            
            string strEndpointText = "";
            if (nodeservice == null)
                throw new InvalidOperationException("applicationSettings section not found");
            
            try
            {
                // The // path searches the whole document, so the settings group is found wherever
                // it sits.
                XmlNode nodeserviceaddurl = nodeservice.SelectSingleNode("//SelreVik.Properties.Settings");
                
                if (nodeserviceaddurl != null)
                {
                    foreach (XmlNode nodeurl in nodeserviceaddurl)
                    {
                        // ChildNodes[0] is the setting's first child; its InnerXml is read as the
                        // URL text and replaced as a whole.
                        if (nodeurl.ChildNodes[0].InnerXml.Contains("FENROTORFlexReportSPLMService/"))
                        {
                            strEndpointText = nodeurl.ChildNodes[0].InnerXml.Substring(nodeurl.ChildNodes[0].InnerXml.IndexOf("/", 7));
                            strEndpointText = strEndpointText.Substring(1);
                            strEndpointText = strEndpointText.Replace("FENROTORFlexReportSPLMService/", "");
                            if (strEndpointText.Contains(".svc"))
                            {
                                strEndpointText = strEndpointText.Replace(".svc", "");
                            }
                            if (strEndpointText == "Service")
                            {
                                strEndpointText = "SPLMService";
                            }
                            strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                            // Assigning InnerXml parses the string as markup, so the new URL text
                            // must not contain characters such as & or <.
                            nodeurl.ChildNodes[0].InnerXml = strEndpointText;
                        }
                        else if (nodeurl.ChildNodes[0].InnerXml.Contains("/SPLMService"))
                        {
                            strEndpointText = nodeurl.ChildNodes[0].InnerXml.Substring(nodeurl.ChildNodes[0].InnerXml.IndexOf("/", 7));
                            strEndpointText = strEndpointText.Substring(1);
                            strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                            nodeurl.ChildNodes[0].InnerXml = strEndpointText;
                        }
                        else if (nodeurl.ChildNodes[0].InnerXml.Contains("/Service"))
                        {
                            strEndpointText = nodeurl.ChildNodes[0].InnerXml.Substring(nodeurl.ChildNodes[0].InnerXml.IndexOf("/", 7));
                            strEndpointText = strEndpointText.Substring(1);
                            if (strEndpointText == "Service")
                            {
                                strEndpointText = "SPLMService";
                            }
                            strEndpointText = "http://" + ipaddress + "/" + strEndpointText;
                            nodeurl.ChildNodes[0].InnerXml = strEndpointText;
                        }
                    }
                }
                // Reached only when every entry was processed without error.
                saveConfigDoc(m_xmldClient, AppDomain.CurrentDomain.BaseDirectory + "SelreVik.exe.config");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// For Self start service configuration file
        /// </summary>
        /// <param name="value">Host address</param>
        /// <param name="foldername">Folder name</param>
        /// <returns></returns>
        public bool SetValue(string value, string foldername)
        {       
            // Works in two passes on one document: first the service endpoint addresses, then the
            // serviceMetadata httpGetUrl values of the service behaviors. Each URL gets host value
            // plus the service folder segment, keeping the rest of its path. The first pass saves
            // to the base-directory file; the second saves the whole document again to a path
            // built with foldername.
            XmlDocument m_xmld = new XmlDocument();
            m_xmld.Load(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");

            node = m_xmld.SelectSingleNode("//system.serviceModel");

            if (node == null)
                throw new InvalidOperationException("applicationSettings section not found");

            try
            {
                //services node
                XmlNode nodeserviceaddurl = node.SelectSingleNode("//services");

                if (nodeserviceaddurl != null)
                {
                    foreach (XmlNode nodeurl in nodeserviceaddurl)
                    {
                        // An entry without an endpoint element or address attribute throws and is
                        // skipped.
                        try
                        {
                            if (nodeurl["endpoint"].Attributes["address"].Value.Contains("GreyhoundSE/"))
                            {
                                nodeurl["endpoint"].Attributes["address"].Value = nodeurl["endpoint"].Attributes["address"].Value.Replace("GreyhoundSE/", "");
                                nodeurl["endpoint"].Attributes["address"].Value = "http://" + value + @"/GreyhoundSE" + nodeurl["endpoint"].Attributes["address"].Value.Substring(nodeurl["endpoint"].Attributes["address"].Value.IndexOf("/", 7));
                            }
                            else
                            {
                                nodeurl["endpoint"].Attributes["address"].Value = "http://" + value + @"/GreyhoundSE" + nodeurl["endpoint"].Attributes["address"].Value.Substring(nodeurl["endpoint"].Attributes["address"].Value.IndexOf("/", 7));
                            }
                        }

                        catch
                        { }
                    }
                }
                // This save happens before the behaviors pass, so a later failure there still
                // leaves the endpoint changes on disk.
                saveConfigDoc(m_xmld, AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
            }
            catch
            {
                return false;
            }

            // If no behaviors element is found, the exception escapes to the caller, unlike the
            // false returned for errors inside the try blocks.
            node = m_xmld.SelectSingleNode("//behaviors");

            if (node == null)
                throw new InvalidOperationException("applicationSettings section not found");


            try
            {
                //Behavior node

                XmlNode nodebehaviorsaddurl = node.SelectSingleNode("//serviceBehaviors");

                if (nodebehaviorsaddurl != null)
                {
                    foreach (XmlNode nodeurl in nodebehaviorsaddurl)
                    {
                        // A behavior without serviceMetadata or httpGetUrl throws and is skipped.
                        try
                        {
                            if (nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.Contains("/GreyhoundSE"))
                            { 
                                nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value = nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.Replace("/GreyhoundSE", "");

                                nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value = "http://" + value + @"/GreyhoundSE" + nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.Substring(nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.IndexOf("/", 7));
                            }
                            else
                            {
                                nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value = "http://" + value + @"/GreyhoundSE" + nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.Substring(nodeurl["serviceMetadata"].Attributes["httpGetUrl"].Value.IndexOf("/", 7));
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The path joins the base directory, foldername and the file name with no
                // separators added, so foldername must carry its own separators. An empty
                // foldername writes over the base-directory file again.
                saveConfigDoc(m_xmld, AppDomain.CurrentDomain.BaseDirectory + foldername + "FENROTOR SPLMSelfStartService.exe.config");
                return true;
            }

            catch
            {
                return false;
            }
        }

        public XmlDocument loadFromConfig(string foldername)
        {
            // Replaces the shared xmlDoc. The path is fixed to the base-directory service config.
            xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
            return xmlDoc;
        }

        /// <summary>
        /// Writes a SQL Server connection string into the service config and makes it the default.
        /// An authmode of exactly SQL fills the ConnectionStringServer entry with user and
        /// password; any other value fills the Connectionstring entry with integrated security. The
        /// existence check needs ConnectionStringServer even in the Windows branch.
        /// </summary>
        public void UpdateInstance(string username, string pwd, string servername, string DBName, string foldername, string authmode)
        {
            string strConnectionString = string.Empty;
            // InstanceExists reloads the file into xmlDoc right after this, so its document is the
            // one edited and saved below.
            loadFromConfig(foldername);
            
            if (!InstanceExists("ConnectionStringServer", foldername))
            {
                throw new System.ArgumentNullException("name", "<" + "ConnectionStringServer" + ">" + " does not exist in the configuration. Update failed.");
            }
            else
            {
                XmlNode nodeConnection = xmlDoc.SelectSingleNode("configuration/connectionStrings");
                if (authmode == "SQL")
                {
                    // Key order matters because ReadConfigValue reads by position. Example:
                    // server=S;Initial Catalog=D;User ID=U;Password=P; Integrated Security=false;
                    // splits into five filled segments and an empty sixth, and position 4 yields
                    // false.
                    strConnectionString = "server=" + servername + ";Initial Catalog=" + DBName
                        + ";User ID=" + username + ";Password=" + pwd + "; Integrated Security=false;";

                    // Only the first entry with the matching name is changed; comments and
                    // nameless entries are passed over.
                    foreach (XmlNode nodeElement in nodeConnection)
                    {
                        if (nodeElement.Attributes?["name"]?.Value == "ConnectionStringServer")
                        {
                            nodeElement.Attributes["connectionString"].Value = strConnectionString;
                            break;
                        }
                    }
                    
                    // Throws NullReferenceException before anything is saved if dataConfiguration
                    // or its defaultDatabase attribute is missing.
                    xmlDoc.SelectSingleNode("configuration/dataConfiguration").Attributes["defaultDatabase"].Value = "ConnectionStringServer";
                }
                else
                {
                    // Produces server=S;Initial Catalog=D; Integrated Security=true;, whose
                    // position 2 later gives true to ReadConfigValue.
                    strConnectionString = "server=" + servername + ";Initial Catalog=" + DBName
                        + "; Integrated Security=true;";
                    
                    // If no Connectionstring entry exists, nothing is replaced, yet
                    // defaultDatabase is still switched to that name.
                    foreach (XmlNode nodeElement in nodeConnection)
                    {
                        if (nodeElement.Attributes?["name"]?.Value == "Connectionstring")
                        {
                            nodeElement.Attributes["connectionString"].Value = strConnectionString;
                            break;
                        }
                    }
                    
                    xmlDoc.SelectSingleNode("configuration/dataConfiguration").Attributes["defaultDatabase"].Value = "Connectionstring";
                }
            }
            // Any exception from the save reaches the caller.
            xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
        }

        public void UpdateInstancemdb(string mdbPath, string folderName)
        {
            // Points the Access entry at mdbPath and makes it the default, with no existence
            // check. Example: C:\data\x.mdb gives Provider=...;Data Source=C:\data\x.mdb; Persist
            // Security Info=false;, whose segment 1 ReadConfigValue later reads as the path.
            string strConnectionString = string.Empty;
            loadFromConfig(folderName);
            // A missing connectionStrings or dataConfiguration section throws before the save.
            XmlNode nodeConnection = xmlDoc.SelectSingleNode("configuration/connectionStrings");

            strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath
                + "; Persist Security Info=false;";
            foreach (XmlNode nodeElement in nodeConnection)
            {
                if (nodeElement.Attributes?["name"]?.Value == "ConnectionstringAccess")
                {
                    nodeElement.Attributes["connectionString"].Value = strConnectionString;
                    break;
                }
            }
            xmlDoc.SelectSingleNode("configuration/dataConfiguration").Attributes["defaultDatabase"].Value = "ConnectionstringAccess";
            xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
        }

        /// <summary>
        /// Reloads the file each time and replaces the shared xmlDoc field. Throws if there is no
        /// connectionStrings section. Comments and entries without a name are passed over.
        /// </summary>
        public bool InstanceExists(string strKey, string foldername)
        {
            // Matching is exact and case-sensitive, so ConnectionStringServer and Connectionstring
            // are different keys.
            xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.Load(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
            XmlNode nodeConnection = xmlDoc.SelectSingleNode("configuration/connectionStrings");
            foreach (XmlNode nodeElement in nodeConnection)
            {
                if (nodeElement.Attributes?["name"]?.Value == strKey)
                {
                    return (true);
                }
            }
            return (false);
        }
        /// <summary>
        /// Method used to read the service names from the services xml file
        /// </summary>
        /// <returns></returns>
        public ArrayList GetServices()
        {
            // Returns the name attribute of each child of the first Services element in
            // Services.Xml, in document order. That path is not joined to the base directory as
            // the other files are. A child without a name ends the loop, and the names gathered so
            // far are returned.
            XmlDocument m_xmld = new XmlDocument();
            ArrayList serviceArray = new ArrayList();
            m_xmld.Load("Services.Xml");

            node = m_xmld.SelectSingleNode("//Services");

            if (node == null)
                throw new InvalidOperationException("Services section not found");
            try
            {
                foreach (XmlNode nodeaddurl in node)
                {
                    serviceArray.Add(nodeaddurl.Attributes["name"].Value);
                }
                return serviceArray;
            }

            catch
            {
                return serviceArray;
            }
        }

        #region Read the Config File
        public void ReadConfigValue(string mdbPath)
        {
            // Parses the three known connection strings into the public fields, splitting first on
            // ';' and then on '='. Any error, such as too few segments, silently ends the whole
            // loop. Fields set earlier in this call or by a previous call keep their values.
            XmlDocument m_xmld = new XmlDocument();
            loadConfigDoc(m_xmld);

            node = m_xmld.SelectSingleNode("configuration/connectionStrings");

            if (node == null)
                throw new InvalidOperationException("connectionStrings section not found");

            try
            {

                foreach (XmlNode nodeaddurl in node)
                {

                    if (nodeaddurl.Attributes?["name"]?.Value == "ConnectionstringAccess")
                    {
                        // Segment 1 is expected to be Data Source=path, the layout
                        // UpdateInstancemdb writes.
                        string[] strAccesConString = nodeaddurl.Attributes["connectionString"].Value.Split(';');
                        string[] strSecond = strAccesConString[1].Split('=');
                        strThird = strSecond[1];

                    }
                    else if (nodeaddurl.Attributes?["name"]?.Value == "ConnectionStringServer")
                    {
                        string[] strSqlConString = nodeaddurl.Attributes["connectionString"].Value.Split(';');
                        string[] strSqlServerNm = strSqlConString[0].Split('=');
                        strSqlServerName = strSqlServerNm[1];
                        string[] strSqlDb = strSqlConString[1].Split('=');
                        strSqlDatabase = strSqlDb[1];
                        string[] strSqlUser = strSqlConString[2].Split('=');
                        strSqlUserId = strSqlUser[1];
                        string[] strSqlpwd = strSqlConString[3].Split('=');
                        strSqlPassword = strSqlpwd[1];
                        // Position 4 is used only when it holds an '='. Example: a string ending
                        // server=S;Initial Catalog=D;User ID=U;Password=P; has an empty fifth
                        // segment, so strIntSecurity is left unchanged.
                        string strSqluidmode = strSqlConString[4];
                        string[] strSqluidFlag = strSqluidmode.Split('=');
                        if (strSqluidmode.Contains("="))
                        {
                            strIntSecurity = strSqluidFlag[1];
                        }
                    }
                    else if (nodeaddurl.Attributes?["name"]?.Value == "Connectionstring")
                    {
                        // Expects server, catalog and security at positions 0 to 2, the layout
                        // UpdateInstance writes for non-SQL mode.
                        string[] strSqlWindowCon = nodeaddurl.Attributes["connectionString"].Value.Split(';');
                        string[] strSqlWindowServerNm = strSqlWindowCon[0].Split('=');
                        strSqlWindowServerName = strSqlWindowServerNm[1];

                        string[] strSqlWindowDb = strSqlWindowCon[1].Split('=');
                        strSqlWindowDatabse = strSqlWindowDb[1];
                        string[] strWindowUIDFlag = strSqlWindowCon[2].Split('=');
                        strWindowsIntSecurity = strWindowUIDFlag[1];
                    }
                }
            }
            catch
            {
            }
        }

        #endregion 

        #region DB Switching
        /// <summary>
        /// Method used to read the name of the default connection string from the
        /// data configuration section of the xml configuration file
        /// </summary>
        /// <returns></returns>
        public string ReadDefaultConnectionString()
        {
            // Returns the defaultDatabase name only when it is one of the three names the update
            // methods write. Any other value, or a missing attribute (caught), gives an empty
            // string. A missing dataConfiguration element throws.
            string defaultconnectionString = string.Empty;
            XmlDocument m_xmld = new XmlDocument();
            loadConfigDoc(m_xmld);
            XmlNode defaultConNode = m_xmld.SelectSingleNode("configuration/dataConfiguration");
            
            if (defaultConNode == null)
                throw new InvalidOperationException("connectionStrings section not found");
            
            try
            {
                if (defaultConNode.Attributes["defaultDatabase"].Value == "ConnectionstringAccess")
                {
                    defaultconnectionString = defaultConNode.Attributes["defaultDatabase"].Value;
                }
                else if (defaultConNode.Attributes["defaultDatabase"].Value == "ConnectionStringServer")
                {
                    defaultconnectionString = defaultConNode.Attributes["defaultDatabase"].Value;
                }
                else if (defaultConNode.Attributes["defaultDatabase"].Value == "Connectionstring")
                {
                    defaultconnectionString = defaultConNode.Attributes["defaultDatabase"].Value;
                }
            }
            catch
            {
            }
            return defaultconnectionString;
        }
        #endregion

        #region Self start service config file
        public void SetServicePath(string FolderName)
        {
            // Sets the log4net file appender under userSettings to SPLMService.log in the base
            // directory. If that node or its value attribute is missing, the
            // NullReferenceException is caught and the file is saved without the change.
            string strServicesFilePath = string.Empty;
            loadFromConfig(FolderName);
            XmlNode logger = xmlDoc.SelectSingleNode("configuration/userSettings/log4net/appender/file");
            try
            {
                strServicesFilePath = AppDomain.CurrentDomain.BaseDirectory + "SPLMService.log";
                logger.Attributes["value"].Value = strServicesFilePath;
            }
            catch
            {
            }
            xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + "\\" + "FENROTOR SPLMSelfStartService.exe.config");
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Load config file to XML document
        /// </summary>
        /// <param name="cfgDoc">XML Document</param>
        /// <returns></returns>
        private XmlDocument loadConfigDoc(XmlDocument cfgDoc)
        {
            // Loads into the caller's document rather than a new one, and returns that same
            // instance.
            docName = "FENROTOR SPLMSelfStartService.exe.config";
            cfgDoc.Load(AppDomain.CurrentDomain.BaseDirectory + "\\" + docName);
            return cfgDoc;
        }
        /// <summary>
        /// Save the configiguration section to disk
        /// </summary>
        /// <param name="cfgDoc">XML Document</param>
        /// <param name="cfgDocPath">File path for the configuration file</param>
        private void saveConfigDoc(XmlDocument cfgDoc, string cfgDocPath)
        {
            // Writes the document to cfgDocPath with indented formatting, replacing the file.
            // Errors from creating or writing the file reach the caller unchanged.
            XmlTextWriter writer = null;
            try
            {
                // A null encoding makes XmlTextWriter write UTF-8.
                writer = new XmlTextWriter(cfgDocPath, null);
                writer.Formatting = Formatting.Indented;

                cfgDoc.WriteTo(writer);
                writer.Flush();
            }
            catch
            {
                // Rethrows with the original stack trace intact.
                throw;
            }
            finally
            {
                // Closed on failure too, so the file is not left locked.
                if (writer != null)
                    writer.Close();
            }
        }
        #endregion
    }
}
