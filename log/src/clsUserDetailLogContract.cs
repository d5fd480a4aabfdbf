/*
 * Exposes one DataTable to WCF through the DtbLogTable data member, which reads and writes
 * dtLogTable, starting as an empty table.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Data;


/// <summary>
/// マネージャークラス
/// 表示ユーザーログデータのリスト保存、取得
/// </summary>
[DataContract]
public class clsUserDetailLogContract
{
    public DataTable dtLogTable = new DataTable();

    
    [DataMember]
    public DataTable DtbLogTable
    {
        get { return dtLogTable; }
        set { dtLogTable = value; }
    }


}
