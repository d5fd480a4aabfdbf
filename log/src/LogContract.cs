/*
 * Defines a WCF data contract carrying user, host and application names, first and last denial
 * times, an OUT time and a denial count.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

/// <summary>
/// Because the class is a DataContract, only members marked DataMember are serialized, and each
/// property below is.
/// </summary>
[DataContract]
public class LogContract
{
    #region Definition

    #region DataMembers
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public string UserName { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public string HostName { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public string AppName { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public DateTime FirstDenial { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public DateTime LastDenial { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public DateTime OUT { get; set; }
    /// <summary>個人情報ログ取得データ</summary>
    [DataMember]
        public int Denials { get; set; }
    #endregion

    #endregion
}
