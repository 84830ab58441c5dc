/*
 * Reads and writes lamp and use-factor data through the shared Database.dbCon connection, taking
 * the lamps to save from the form's ListBox. Most methods first call SqLiteHelper or
 * SqlServerHelper, chosen from UtilizationFactor.DatabaseType or fixed to SQLite, and then run
 * queries that reopen dbCon. Reads return a DataTable, a list of DataGroup, or a string that is
 * empty when nothing is found. SaveLampTableData and DataUpOrDownloadServer rewrite whole tables
 * inside one transaction, return false after a rollback, and close and dispose dbCon after a
 * commit. UseFactor rows are tied to their lamp by the LampID column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
namespace LampUseFactorManager
{
    public class DataPublicMethod
    {
        /// <summary>
        /// Returns every Lamp row, or null when the query fails; Local and User go through
        /// SqLiteHelper and any other type through SqlServerHelper.
        /// </summary>
        public  static DataTable SelectLampNameData()
        {
            if (UtilizationFactor.DatabaseType == DatabaseType.Local || UtilizationFactor.DatabaseType == DatabaseType.User)
            {
                SqLiteHelper.SqlLiteDatabase();
            }
            else
            {
                SqlServerHelper.SqlServerDatabsehelper();
            }

            DataTable dt = Database.ExecQuery(string.Format("select * from [Lamp]"));            

            // ExecQuery leaves dbCon open, so it is closed and disposed here before the table is
            // handed back.
            if (Database.dbCon != null && Database.dbCon.State == ConnectionState.Open)
            {
                Database.dbCon.Close();
                Database.dbCon.Dispose();
            }

            return dt;
        }

        /// <summary>
        /// Always goes through SqLiteHelper whatever DatabaseType is set, and returns null rather
        /// than an empty list when the query fails or the lamp has no UseFactor rows.
        /// </summary>
        public static List<DataGroup> GetFactorTable(int num)
        {
            SqLiteHelper.SqlLiteDatabase();

            List<DataGroup> list = new List<DataGroup>();

            // num is formatted into a quoted LampID value, so lamp 3 gives where [LampID]='3'.
            DataTable dt = Database.ExecQuery(string.Format("select [CeilingRef],[WallRef],[FloorRef],[RCR_RI],[UseFactor] from [UseFactor] where [LampID]='{0}'",num ));
                     

            if (dt == null)
                return null;

            if (dt.Rows.Count == 0)
                return null;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // FloorRef is passed as the group argument of the five-argument constructor, so it
                // ends up in GroupRef.
                DataGroup data = new DataGroup(dr["CeilingRef"].ToString(), dr["FloorRef"].ToString(), dr["WallRef"].ToString(), dr["RCR_RI"].ToString(),dr["UseFactor"].ToString());
              
                list.Add(data);
            }
           
            return list;
        }


        public static string GetLampIdByLampName(string lampName)
        {
            SqLiteHelper.SqlLiteDatabase();
            DataTable dt = Database.ExecParamQuery("select [ID] from [Lamp] where [LampName]=@p0", lampName);
            if (dt != null)
            {
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["ID"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The reverse lookup of GetLampIdByLampName, with the same empty-string result when
        /// nothing matches.
        /// </summary>
        public static string GetLampNameByLampId(string lampId)
        {
            SqLiteHelper.SqlLiteDatabase();
            DataTable dt = Database.ExecParamQuery("select [LampName] from [Lamp] where [ID]=@p0", lampId);
            if (dt != null)
            {
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["LampName"].ToString();
                }
            }
            return "";
        }
       

        /// <summary>
        /// Compares each item's LampName with name and returns the first matching index; when no
        /// item matches it returns 0, the same value as a match on the first item.
        /// </summary>
        public static int GetListBoxIndex(ListBox listbox, string name)
        {
            for (int i = 0; i < listbox.Items.Count; i++)
            {
                DataListLamp data = listbox.Items[i] as DataListLamp;
                if (data.LampName == name)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the UseFactorType column of the lamp with ID num, read through SQLite, or an
        /// empty string when there is no such lamp or the query fails.
        /// </summary>
        public static string GetRcr_ri(int num)
        {
            SqLiteHelper.SqlLiteDatabase();

            DataTable dt = Database.ExecQuery(string.Format("select [UseFactorType] from [Lamp] where [ID]='{0}'", num));
            if (dt != null)
            {
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["UseFactorType"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Appends to the caller's lists rather than replacing them, then returns the lamp's full
        /// UseFactor rows. fgList gets one DataGroup per distinct ceiling, wall and floor
        /// combination, and rCR_RIList gets one string per distinct RCR_RI. For rows
        /// (70,50,20,0.6), (70,50,20,1.0) and (70,30,20,0.6) that gives two groups and the values
        /// 0.6 and 1.0. A null return means one of the three queries failed, and the lists may
        /// already hold entries by then.
        /// </summary>
        public static DataTable SelectUtilizationData(ref List<DataGroup> fgList, ref List<string> rCR_RIList,int num)
        {

            DataTable dtFG = null;//存储factorList数据
            DataTable dtRcRi = null;//存储rCR_RIList数据

            if (UtilizationFactor.DatabaseType == DatabaseType.Local || UtilizationFactor.DatabaseType == DatabaseType.User)
            {
                SqLiteHelper.SqlLiteDatabase();
            }
            else
            {
                SqlServerHelper.SqlServerDatabsehelper();                
            }

          
            dtFG = Database.ExecQuery(
                string.Format(
                "select [CeilingRef],[WallRef],[FloorRef] from [UseFactor] where [LampID]='{0}' group by [CeilingRef],[WallRef],[FloorRef]"
                , num));

            if (dtFG == null)
                return null;

            for (int i = 0; i < dtFG.Rows.Count; i++)
            {
               
                // The three-argument constructor takes wall before group, so WallRef and FloorRef
                // land in WallRef and GroupRef.
                DataGroup fg = new DataGroup(dtFG.Rows[i]["CeilingRef"].ToString(), dtFG.Rows[i]["WallRef"].ToString(), dtFG.Rows[i]["FloorRef"].ToString());
                fgList.Add(fg);
            }


            dtRcRi = Database.ExecQuery(string.Format(
                "select [RCR_RI] from [UseFactor] where [LampID]='{0}' group by [RCR_RI]", num));

            if (dtRcRi == null)
                return null;

            for (int k = 0; k < dtRcRi.Rows.Count; k++)
            {
                rCR_RIList.Add(dtRcRi.Rows[k]["RCR_RI"].ToString());
            }

            DataTable dt = null;

            dt = Database.ExecQuery(string.Format("select [CeilingRef],[WallRef],[FloorRef],[RCR_RI],[UseFactor] from [UseFactor] where [LampID]='{0}'", num));

            if (Database.dbCon != null && Database.dbCon.State == ConnectionState.Open)
            {
                Database.dbCon.Close();
                Database.dbCon.Dispose();
            }

            return dt;
        }

        /// <summary>
        /// Replaces the Lamp table with the ListBox items in their order and updates use factors
        /// only for lamps marked Edit or Add; lamps in other states keep their existing UseFactor
        /// rows. The UseFactor rows of each lamp in dll are removed after the loop. Returns false
        /// after rolling back on any exception, and true after a commit.
        /// </summary>
        public static bool SaveLampTableData(ListBox lb, List<DataListLamp> dll)
        {
            System.Data.Common.DbTransaction tr=null;
            List<DataListLamp> savedLamps = new List<DataListLamp>();

            try
            {
                if (UtilizationFactor.DatabaseType == DatabaseType.Local || UtilizationFactor.DatabaseType == DatabaseType.User)
                {
                      SqLiteHelper.SqlLiteDatabase();
                      tr = Database.dbCon.BeginTransaction();
                      // On SQLite this delete runs without tr.
                      Database.ExecuteCommand("delete from Lamp");
                }
                else
                {
                     SqlServerHelper.SqlServerDatabsehelper();
                     tr = Database.dbCon.BeginTransaction();
                     // On SQL Server the truncate is bound to tr, like the later commands.
                     Database.ExecuteCommand(string.Format("truncate table Lamp"), tr);                    
                }
                
                // Items that are not DataListLamp are skipped, and every DataListLamp gets a Lamp
                // row whatever its edit state.
                for (int i = 0; i < lb.Items.Count; i++)//每遍历一个灯具
                {
                    if (lb.Items[i] is DataListLamp)
                    {
                        DataListLamp ldata = lb.Items[i] as DataListLamp;
                        Database.ExecuteParamCommand(tr,
                            "insert into [Lamp] ([ID],[LampName],[UseFactorType]) values (@p0,@p1,@p2)", ldata.EditId, ldata.LampName, ldata.RCR_RI);
                        if (ldata.IsEdit == EditType.Edit || ldata.IsEdit == EditType.Add)
                        {
                            // This lamp's old rows are removed first, so the inserts below replace
                            // them instead of adding duplicates.
                            Database.ExecuteCommand(
                                string.Format("delete from [UseFactor] where [LampID] ='{0}'",
                                ldata.EditId), tr);
                            List<DataUtilizationStruct> dusList =ldata.UtilizationList;

                            for (int j = 0; j < dusList.Count; j++)
                            {
                                DataGroup dg = dusList[j].DataGroupValue;
                                // GroupRef goes to the FloorRef column, and RCR_RI and the value
                                // come from the entry, not from the DataGroup.
                                Database.ExecuteParamCommand(tr,
                                        "insert into [UseFactor] ([CeilingRef],[WallRef],[FloorRef],[LampID],[RCR_RI],[UseFactor]) values(@p0,@p1,@p2,@p3,@p4,@p5)",
                                        dg.CeiRef,
                                        dg.WallRef,
                                        dg.GroupRef,
                                        Convert.ToInt32(ldata.EditId),
                                        dusList[j].RCR_RI,
                                        dusList[j].Value);
                            }
                            // Reset only after the whole save commits, so a failed save leaves
                            // the lamp marked for the next save.
                            savedLamps.Add(ldata);
                        }
                    }
                }

                // Runs after the inserts in the same transaction, so an EditId present both in dll
                // and in the ListBox ends with no UseFactor rows.
                for (int j = 0; j < dll.Count; j++)
                {
                    Database.ExecuteCommand(
                        string.Format("delete from [UseFactor] where [LampID] ='{0}'",
                        dll[j].EditId), tr);
                }

            }
            catch
            {
                // Both database types roll back before the method returns false.
                if (tr != null)
                {
                    tr.Rollback();//抛出异常，则事物回滚
                }
                
                return false;
            }

            //工作全部完成才提交
            if (tr != null)
            {
                tr.Commit();//提交
            }
            foreach (DataListLamp saved in savedLamps)
            {
                saved.IsEdit = EditType.None;
            }

            if (Database.dbCon != null)
            {
                //连接是否已经打开,切正常 
                if (Database.dbCon.State == ConnectionState.Open)
                {
                    Database.dbCon.Close();
                    Database.dbCon.Dispose();
                }
           }

            return true;
        }

        /// <summary>
        /// 客户端和服务器数据同步
        /// </summary>
        public static bool DataUpOrDownloadServer(DatabaseType LocaldbType, string localDataConStr,
            DatabaseType ServerDbType, string serverDataConStr)
        {
            // Copies every Lamp and UseFactor row from the source database to the target,
            // replacing the target's contents. Both tables are read completely from the source
            // before ConnStr is switched to the target, and the copy then runs through the same
            // static Database methods.
            System.Data.Common.DbTransaction tr = null;
            try
            {
                if (LocaldbType == DatabaseType.Local || LocaldbType == DatabaseType.User)
                {
                    UtilizationFactor.ConnStr = localDataConStr;
                    SqLiteHelper.SqlLiteDatabase();

                }
                else
                {
                    UtilizationFactor.ConnStr = localDataConStr;
                    SqlServerHelper.SqlServerDatabsehelper();
                }

                DataTable LampDt = Database.ExecQuery(string.Format("select * from [Lamp]"));

                DataTable FactorDt = Database.ExecQuery(string.Format("select * from [UseFactor]"));

                if (LampDt == null || FactorDt == null)
                    return false;

                // Only DatabaseType.Server as the target uses SqlServerHelper; every other value
                // is handled in the SQLite branch.
                if (ServerDbType == DatabaseType.Server)
                {
                    UtilizationFactor.ConnStr = serverDataConStr;
                    SqlServerHelper.SqlServerDatabsehelper();                                                                              

                    tr = Database.dbCon.BeginTransaction();
                    // Truncate runs inside tr here, so a rollback restores both tables.
                    Database.ExecuteCommand(
                                string.Format("truncate table Lamp"),tr);
                    Database.ExecuteCommand(
                                string.Format("truncate table UseFactor"),tr);
                    
                }
                else
                {
                    UtilizationFactor.ConnStr = serverDataConStr;
                    SqLiteHelper.SqlLiteDatabase();
                    tr = Database.dbCon.BeginTransaction();
                    // These deletes are not bound to tr, unlike the SQL Server truncates.
                    Database.ExecuteCommand(
                                string.Format("delete from Lamp"));
                    Database.ExecuteCommand(
                                string.Format("delete from UseFactor"));

               
                }

                 
                    

                // Both reads succeeded above, so the target is only emptied when its data
                // can be copied.
                if (LampDt != null)
                {

                    // Every column is copied as its string form and bound as @p0 onward; dr["id"]
                    // finds the ID column because DataRow column lookup falls back to a
                    // case-insensitive name match.
                    for (int i = 0; i < LampDt.Rows.Count; i++)
                    {
                        DataRow dr = LampDt.Rows[i];
                        Database.ExecuteParamCommand(tr,
                            "insert into [Lamp] ([ID],[LampName],[UseFactorType]) values (@p0,@p1,@p2)", dr["id"].ToString(), dr["LampName"].ToString(), dr["UseFactorType"].ToString());

                    }
                    if (FactorDt != null)
                    {
                        for (int i = 0; i < FactorDt.Rows.Count; i++)
                        {
                            DataRow dr = FactorDt.Rows[i];
                            Database.ExecuteParamCommand(tr,
                                    "insert into [UseFactor] ([CeilingRef],[WallRef],[FloorRef],[LampID],[RCR_RI],[UseFactor]) values(@p0,@p1,@p2,@p3,@p4,@p5)",
                                    dr["CeilingRef"].ToString(),
                                    dr["WallRef"].ToString(),
                                    dr["FloorRef"].ToString(),
                                    dr["LampID"].ToString(),
                                    dr["RCR_RI"].ToString(),
                                    dr["UseFactor"].ToString());
                        }
                    }
                }               


            }
            catch (Exception ex)
            {
                // Rollback and Commit run for either target, mirroring
                // SaveLampTableData.
                if (tr != null)
                {
                    tr.Rollback();//抛出异常，则事物回滚
                }

                return false;             
            }

            //工作全部完成才提交
            if (tr != null)
            {
                tr.Commit();//提交
            }

            if (Database.dbCon != null)
            {
                //连接是否已经打开,切正常 
                if (Database.dbCon.State == ConnectionState.Open)
                {
                    Database.dbCon.Close();
                    Database.dbCon.Dispose();
                }
            }

            return true;
        }

   


    }
}
